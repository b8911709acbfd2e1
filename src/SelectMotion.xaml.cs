using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for SelectMotion.xaml
    /// </summary>
    public partial class SelectMotion : Window
    {
        // m_intMapping  - maps each motion index to its position in the motion selection list
        // m_intReverseMapping  - maps each position in the motion selection list back to its motion index
        private int[] m_intMapping;
        private int[] m_intReverseMapping;
        public OpenSeesPLDoc plDoc;
        
        public SelectMotion()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clear the list
            cboMotion.Items.Clear();

            // Add the options to the list

            int i;
            string wd = "";
            
            m_intMapping = new int[plDoc.m_intMultiMotion_numMotions];
            m_intReverseMapping = new int[plDoc.m_intMultiMotionMotion_numOfSelected];

            // we need to scan through the list for those motions that are selected and then build a selection
            // control for them. We need to keep track

            int c = 0; // build the mapping between selections and motions
            for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] != 0)
                {
                    wd = plDoc.m_strArrMultiMotion_binNames[i] + "/" + plDoc.m_strArrMultiMotion_earthquakeNames[i] + "/" + plDoc.m_strArrMultiMotion_motionNames[i];
                    m_intMapping[i] = c;
                    m_intReverseMapping[c] = i;
                    c++;
                    cboMotion.Items.Add(wd);
                }
            }
            cboMotion.SelectedIndex = m_intMapping[plDoc.m_intMultiMotion_currDisplayedMotion];

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Set the motion to display
            plDoc.m_intMultiMotion_currDisplayedMotion = m_intReverseMapping[cboMotion.SelectedIndex];
            
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
