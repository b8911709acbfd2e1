/*
 * Edits the four piled raft extents in a dialog. Window_Loaded copies the current values from the
 * Soil Parameters window into a PiledRaftExtentsData, which becomes the window's binding source.
 * OK validates all four entries, then writes the parsed text back to that window and enables its
 * Apply. The soilParameters and plDoc fields must be assigned before the window loads, since
 * Window_Loaded reads both. Cancel closes without writing anything.
 */
using System;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for PiledRaftExtents.xaml
    /// </summary>
    public partial class PiledRaftExtents : Window
    {
        /// <summary>
        /// Holds the validation state and text of the four extents; Window_Loaded replaces its "0"
        /// defaults with the Soil Parameters values.
        /// </summary>
        public PiledRaftExtentsData piledRaftExtentsData;
        public SoilParameters soilParameters;
        public OpenSeesPLDoc plDoc;

        public PiledRaftExtents()
        {
            InitializeComponent();

            piledRaftExtentsData = new PiledRaftExtentsData();
            piledRaftExtentsData.CapLongExtent = "0";
            piledRaftExtentsData.CapTranExtent = "0";
            piledRaftExtentsData.SoilLongExtent = "0";
            piledRaftExtentsData.SoilTranExtent = "0";
            this.DataContext = piledRaftExtentsData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid holds only the outcome of the most recent indexer call, so CheckValid also
            // runs the indexer for all four names before anything is written.
            if (piledRaftExtentsData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            UItoData();

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            // A non-null indexer result is an error message, and the first one found ends the
            // scan.
            string[] names = { "CapLongExtent", "CapTranExtent", "SoilLongExtent", "SoilTranExtent" };
            foreach (string name in names)
            {
                if (piledRaftExtentsData[name] != null)
                {
                    return false;
                }
            }

            return true;
        }

        // The values go to the Soil Parameters window, which puts them into plDoc on its OK or Apply.
        private void UItoData()
        {
            soilParameters.m_dbPiledRaftCapLongExtent = Convert.ToDouble(txtCapLongExtent.Text);
            soilParameters.m_dbPiledRaftCapTranExtent = Convert.ToDouble(txtCapTranExtent.Text);
            soilParameters.m_dbPiledRaftSoilLongExtent = Convert.ToDouble(txtSoilLongExtent.Text);
            soilParameters.m_dbPiledRaftSoilTranExtent = Convert.ToDouble(txtSoilTranExtent.Text);
            soilParameters.soilParametersData.EnableApply = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but its extents cannot be accepted.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            piledRaftExtentsData.CapLongExtent = soilParameters.m_dbPiledRaftCapLongExtent.ToString();
            piledRaftExtentsData.CapTranExtent = soilParameters.m_dbPiledRaftCapTranExtent.ToString();
            piledRaftExtentsData.SoilLongExtent = soilParameters.m_dbPiledRaftSoilLongExtent.ToString();
            piledRaftExtentsData.SoilTranExtent = soilParameters.m_dbPiledRaftSoilTranExtent.ToString();

            string strLength = "";
            // Unit 0 labels the lengths in metres and any other value labels them in feet; the
            // numbers themselves are not converted.
            if (plDoc.m_intUnit == 0)
            {
                strLength = "[m]";
            }
            else
            {
                strLength = "[ft]";
            }
            lblCapLongExtentUnit.Content = strLength;
            lblCapTranExtentUnit.Content = strLength;
            lblSoilLongExtentUnit.Content = strLength;
            lblSoilTranExtentUnit.Content = strLength;
        }
    }
}
