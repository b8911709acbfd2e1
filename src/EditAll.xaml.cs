/*
 * Dialog that lets the user replace a block of numeric data in one edit. The caller sets the
 * public fields, including plDoc, before showing it. Window_Loaded copies the text fields into the
 * controls and disables OK when the document's model is locked. On OK the trimmed text must pass
 * the document's conversion against m_intNumberOfCols and a user confirmation. Only then does
 * m_strData receive the text and the dialog close with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for EditAll.xaml the Window of the EditAll.
    /// </summary>
    public partial class EditAll : Window
    {
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;

        public int m_intNumberOfCols = 1;
        public int m_intNumberOfRows = 4;
        public string m_strData = "";
        public string m_strGroupBoxHeader = "";
        public string m_strNumberInfo = "";
        public string m_strTitle = "";
        
        /// <summary>
        /// constructor.
        /// </summary>
        public EditAll()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Window is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // plDoc must already be assigned here, because it is dereferenced without a check.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            Title = m_strTitle;
            txtData.Text = m_strData;
            txtNumberInfo.Text = m_strNumberInfo;
            grpEditAll.Header = m_strGroupBoxHeader;
        }

        /// <summary>
        /// user clicked on the OK Button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string strData = "";            
            strData = txtData.Text.Trim();
            // Empty or whitespace-only input leaves the dialog open, with no message and no
            // result.
            if (strData.Length <= 0)
            {
                return; 
            }

            int intDataCounter = 0;
            double[] arrResults = new double[1];
            // Only the success flag is used; the counter and array filled by the call are
            // discarded, and on failure the dialog stays open.
            if (plDoc.ConvertStringToNumbers(strData, m_intNumberOfCols, ref intDataCounter, ref arrResults) == false)
            {                
                return;
            }

            string strMessageString = "Existing data will be overwritten\n\nDo you want to continue?";
            MessageBoxResult result = MessageBox.Show(strMessageString, "OpenSeesPL",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }            

            // Once ShowDialog returns true, the caller reads the trimmed text back from m_strData.
            m_strData = strData;
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// user clicked on Cancel Button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
