/*
 * A dialog that edits the soil recorder settings kept in a shared AdvancedOptions object. On load
 * it copies the stored flags and interval into its controls. OK checks that the interval is a
 * positive integer, writes the values back into that same object and closes. Cancel closes without
 * writing anything. The caller must set advancedOptions and plDoc before the window loads, because
 * Window_Loaded reads both.
 */
using Microsoft.Win32;
using System;
using System.Windows;

namespace OpenSeesPL
{
    public partial class OutputRecorder : Window
    {
        public AdvancedOptions advancedOptions;
        public bool m_blLoaded;
        public OpenSeesPLMainWindow mainWindow;

        public OpenSeesPLDoc plDoc;

        public OutputRecorder()
        {
            InitializeComponent();
            // This placeholder is overwritten by the stored interval when the window loads.
            txtOutputInterval.Text = "1";
            m_blLoaded = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The value is parsed only as a test: text such as "abc", or a number too large
                // for an int, throws, so the warning shows and the dialog stays open.
                Convert.ToInt32(txtOutputInterval.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a positive integer for Output Interval.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Input such as "0" or "-3" parses but is still rejected here.
            if (Convert.ToInt32(txtOutputInterval.Text) <= 0)
            {
                MessageBox.Show("Please enter a positive integer for Output Interval.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // These writes go straight into the shared options object, so the caller sees them
            // after the dialog closes.
            advancedOptions.m_blIncludeSoilDisplacement = chkSoilDisplacement.IsChecked.Value;
            advancedOptions.m_blIncludeSoilAcceleration = chkSoilAcceleration.IsChecked.Value;
            advancedOptions.m_blIncludeSoilStress = chkStress.IsChecked.Value;
            advancedOptions.m_blIncludeSoilStrain = chkStrain.IsChecked.Value;
            advancedOptions.m_intOutputInterval = Convert.ToInt32(txtOutputInterval.Text);

            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With a locked model, OK is disabled, so the settings can be viewed but not saved.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;
            chkSoilDisplacement.IsChecked = advancedOptions.m_blIncludeSoilDisplacement;
            chkSoilAcceleration.IsChecked = advancedOptions.m_blIncludeSoilAcceleration;
            chkStress.IsChecked = advancedOptions.m_blIncludeSoilStress;
            chkStrain.IsChecked = advancedOptions.m_blIncludeSoilStrain;
            txtOutputInterval.Text = Convert.ToString(advancedOptions.m_intOutputInterval);

            // Marks that the controls now hold the stored options.
            m_blLoaded = true;
        }
    }
}
