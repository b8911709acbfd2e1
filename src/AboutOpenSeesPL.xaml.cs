/*
 * Fills the About dialog from the document in plDoc, which the caller must assign before the
 * window loads. Version 0 shows the educational notice, version 1 with a non-empty date shows an
 * expiration line, and the version text adds process bitness and the assembly file's date.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Reflection;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for AboutOpenSeesPL.xaml
    /// </summary>
    public partial class AboutOpenSeesPL : Window
    {
        /// <summary>
        /// Read by Window_Loaded and the mouse handler, so it must not be null when the window
        /// loads.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        public AboutOpenSeesPL()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Collapsed is the state that sticks, so the text takes no layout space unless version
            // 1 makes it visible.
            txtExpirationDate.Visibility = Visibility.Hidden;
            txtExpirationDate.Visibility = Visibility.Collapsed;
            
            if (plDoc.m_intVersion == 0) // Educational version?
            {
                txtEduVersion.Visibility = Visibility.Visible;
            }
            else
            {
                txtEduVersion.Visibility = Visibility.Hidden;
                txtEduVersion.Visibility = Visibility.Collapsed;

                // Any version other than 0 and 1 shows neither the educational notice nor an
                // expiration line.
                if (plDoc.m_intVersion == 1 && plDoc.m_strExpDate.Length > 0)
                {
                    txtExpirationDate.Text = "Expiration: " + plDoc.m_strExpDate;
                    txtExpirationDate.Visibility = Visibility.Visible;
                }
            }

            // Get the build date from the assembly file's last write time
            DateTime buildDate = new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
            string strDate = buildDate.ToLongDateString();
            // Drops the leading weekday only when the culture's long date starts with the day name
            // followed by ", ".
            strDate = buildDate.ToLongDateString().Replace(buildDate.DayOfWeek + ", ", "");
            
            string strBitSize = "(32 bit)";
            // Reports the running process's bitness, not the operating system's.
            if (Environment.Is64BitProcess)
            {
                strBitSize = "(64 bit)";
            }

            txtVersion.Text = string.Format("Version {0} {1}, {2} ", plDoc.m_strVersion, strBitSize, strDate);
        }

        

        /// <summary>
        /// Any mouse press on the version text shows the element limit, whatever the version.
        /// </summary>
        private void txtVersion_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string msg = string.Format("In Edu Version, the total number of soil elements must be less than {0} for Pile Group, Outermost Zone, or Piled Raft scenarios. Otherwise, analysis will not be executed and result will not be displayed either.", plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS);
            MessageBox.Show(msg, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information );
        }
    }

}
