/*
 * Edits the single input motion in up to three directions, X, Y and Z. Window_Loaded copies the
 * following from plDoc: the check boxes, motion types, frequency, cycle count, scale factor, free
 * vibration duration and per-direction UShake data. EnableControls then switches fields on or off
 * to match each direction's choices. Each UShake button opens a modal dialog for its direction and
 * hands it this window. OK checks every field through SingleMotionData.Valid, writes them all back
 * to plDoc and marks it modified; plDoc must be assigned before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for SingleMotion.xaml
    /// </summary>
    public partial class SingleMotion : Window
    {
        public SingleMotionData singleMotionData;

        /// <summary>
        /// Per-direction UShake text and point counts, loaded from plDoc and written back by
        /// UItoData unchanged unless altered while the window is open.
        /// </summary>
        public string m_strUShake;
        public string m_strUShakeY;
        public string m_strUShakeZ;
        public int m_intNumInputMotionPoints;
        public int m_intNumInputMotionPointsY;
        public int m_intNumInputMotionPointsZ;
        /// <summary>
        /// False until Window_Loaded finishes, so selection changes during setup do not call
        /// EnableControls early.
        /// </summary>
        private bool m_blLoaded;

        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;

        public SingleMotion()
        {
            InitializeComponent();

            m_blLoaded = false;

            // Defaults for a fresh data object; Window_Loaded replaces every one of them with the
            // plDoc values.
            singleMotionData = new SingleMotionData();
            singleMotionData.FrequencyX = "1";
            singleMotionData.FrequencyY = "1";
            singleMotionData.FrequencyZ = "1";
            singleMotionData.NumberOfCyclesX = "5";
            singleMotionData.NumberOfCyclesY = "5";
            singleMotionData.NumberOfCyclesZ = "5";
            singleMotionData.ScaleFactorX = "1";
            singleMotionData.ScaleFactorY = "1";
            singleMotionData.ScaleFactorZ = "1";
            singleMotionData.FreeVibrationDuration = "0";
            this.DataContext = singleMotionData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed but not accepted.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            chkInputMotionX.IsChecked = plDoc.m_blInputMotionX;
            chkInputMotionY.IsChecked = plDoc.m_blInputMotionY;
            chkInputMotionZ.IsChecked = plDoc.m_blInputMotionZ;

            // Setting these raises SelectionChanged, which m_blLoaded still ignores here;
            // EnableControls runs once at the end instead.
            cboInputMotionX.SelectedIndex = plDoc.m_intInputMotion;
            cboInputMotionY.SelectedIndex = plDoc.m_intInputMotionY;
            cboInputMotionZ.SelectedIndex = plDoc.m_intInputMotionZ;

            singleMotionData.FrequencyX = plDoc.m_dbFrequency.ToString();
            singleMotionData.FrequencyY = plDoc.m_dbFrequencyY.ToString();
            singleMotionData.FrequencyZ = plDoc.m_dbFrequencyZ.ToString();
            singleMotionData.NumberOfCyclesX = plDoc.m_intNumberOfCycles.ToString();
            singleMotionData.NumberOfCyclesY = plDoc.m_intNumberOfCyclesY.ToString();
            singleMotionData.NumberOfCyclesZ = plDoc.m_intNumberOfCyclesZ.ToString();
            singleMotionData.ScaleFactorX = plDoc.m_dbScaleFactor.ToString();
            singleMotionData.ScaleFactorY = plDoc.m_dbScaleFactorY.ToString();
            singleMotionData.ScaleFactorZ = plDoc.m_dbScaleFactorZ.ToString();
            singleMotionData.FreeVibrationDuration = plDoc.m_dbFreeVibrationDuration.ToString();

            m_strUShake = plDoc.m_strUShake;
            m_strUShakeY = plDoc.m_strUShakeY;
            m_strUShakeZ = plDoc.m_strUShakeZ;
            m_intNumInputMotionPoints = plDoc.m_intUshakeNumOfPoints;
            m_intNumInputMotionPointsY = plDoc.m_intUshakeNumOfPointsY;
            m_intNumInputMotionPointsZ = plDoc.m_intUshakeNumOfPointsZ;

            m_blLoaded = true;
            EnableControls();
        }

        private void EnableControls()
        {
            // Comparing with true treats an indeterminate (null) check box as unchecked.
            bool blX = chkInputMotionX.IsChecked == true;
            bool blY = chkInputMotionY.IsChecked == true;
            bool blZ = chkInputMotionZ.IsChecked == true;

            cboInputMotionX.IsEnabled = blX;
            txtScaleFactorX.IsEnabled = blX;
            // Frequency and cycle count apply only to the built-in motion; any other selection
            // uses the UShake button instead. For example, X checked with the built-in type
            // enables frequency and cycles and disables btnUShakeX, while unchecking X disables
            // all five X controls.
            txtFrequencyX.IsEnabled = blX && cboInputMotionX.SelectedIndex == (int)InputMotionType.BuiltIn;
            txtNumberOfCyclesX.IsEnabled = blX && cboInputMotionX.SelectedIndex == (int)InputMotionType.BuiltIn;
            btnUShakeX.IsEnabled = blX && cboInputMotionX.SelectedIndex != (int)InputMotionType.BuiltIn;

            cboInputMotionY.IsEnabled = blY;
            txtScaleFactorY.IsEnabled = blY;
            txtFrequencyY.IsEnabled = blY && cboInputMotionY.SelectedIndex == (int)InputMotionType.BuiltIn;
            txtNumberOfCyclesY.IsEnabled = blY && cboInputMotionY.SelectedIndex == (int)InputMotionType.BuiltIn;
            btnUShakeY.IsEnabled = blY && cboInputMotionY.SelectedIndex != (int)InputMotionType.BuiltIn;

            cboInputMotionZ.IsEnabled = blZ;
            txtScaleFactorZ.IsEnabled = blZ;
            txtFrequencyZ.IsEnabled = blZ && cboInputMotionZ.SelectedIndex == (int)InputMotionType.BuiltIn;
            txtNumberOfCyclesZ.IsEnabled = blZ && cboInputMotionZ.SelectedIndex == (int)InputMotionType.BuiltIn;
            btnUShakeZ.IsEnabled = blZ && cboInputMotionZ.SelectedIndex != (int)InputMotionType.BuiltIn;
        }

        /// <summary>
        /// Both check box clicks and combo changes rerun the whole enabling pass for all three
        /// directions.
        /// </summary>
        private void chkInputMotion_Click(object sender, RoutedEventArgs e)
        {
            EnableControls();
        }

        private void cboInputMotion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded)
            {
                EnableControls();
            }
        }

        /// <summary>
        /// Direction 0, 1 and 2 stand for X, Y and Z, as the three button handlers pass them.
        /// ShowDialog blocks until the dialog closes.
        /// </summary>
        private void ShowUShake(int direction)
        {
            UShake uShake = new UShake();
            uShake.singleMotion = this;
            uShake.plDoc = plDoc;
            uShake.m_intDirection = direction;
            // Owner keeps the dialog above this window.
            uShake.Owner = this;
            uShake.ShowDialog();
        }

        private void btnUShakeX_Click(object sender, RoutedEventArgs e)
        {
            ShowUShake(0);
        }

        private void btnUShakeY_Click(object sender, RoutedEventArgs e)
        {
            ShowUShake(1);
        }

        private void btnUShakeZ_Click(object sender, RoutedEventArgs e)
        {
            ShowUShake(2);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid checks the ten values held in singleMotionData, including those of disabled
            // directions.
            if (singleMotionData.Valid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            UItoData();

            // Set only on OK; Cancel leaves plDoc and its modified flag untouched.
            plDoc.m_blIsModified = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // In the order TransferParams saves them.
        private void UItoData()
        {
            // IsChecked.Value is read directly, so each check box is expected to hold true or
            // false here.
            plDoc.m_blInputMotionX = chkInputMotionX.IsChecked.Value;
            plDoc.m_blInputMotionY = chkInputMotionY.IsChecked.Value;
            plDoc.m_blInputMotionZ = chkInputMotionZ.IsChecked.Value;

            // Every direction is written, checked or not, so an unchecked direction keeps the
            // values shown in its disabled fields.
            plDoc.m_intInputMotion = cboInputMotionX.SelectedIndex;
            plDoc.m_dbFrequency = Convert.ToDouble(txtFrequencyX.Text);
            plDoc.m_intNumberOfCycles = Convert.ToInt32(txtNumberOfCyclesX.Text);
            plDoc.m_dbScaleFactor = Convert.ToDouble(txtScaleFactorX.Text);
            plDoc.m_strUShake = m_strUShake;
            plDoc.m_intUshakeNumOfPoints = m_intNumInputMotionPoints;

            plDoc.m_intInputMotionY = cboInputMotionY.SelectedIndex;
            plDoc.m_dbFrequencyY = Convert.ToDouble(txtFrequencyY.Text);
            plDoc.m_intNumberOfCyclesY = Convert.ToInt32(txtNumberOfCyclesY.Text);
            plDoc.m_dbScaleFactorY = Convert.ToDouble(txtScaleFactorY.Text);
            plDoc.m_strUShakeY = m_strUShakeY;
            plDoc.m_intUshakeNumOfPointsY = m_intNumInputMotionPointsY;

            plDoc.m_intInputMotionZ = cboInputMotionZ.SelectedIndex;
            plDoc.m_dbFrequencyZ = Convert.ToDouble(txtFrequencyZ.Text);
            plDoc.m_intNumberOfCyclesZ = Convert.ToInt32(txtNumberOfCyclesZ.Text);
            plDoc.m_dbScaleFactorZ = Convert.ToDouble(txtScaleFactorZ.Text);
            plDoc.m_strUShakeZ = m_strUShakeZ;
            plDoc.m_intUshakeNumOfPointsZ = m_intNumInputMotionPointsZ;

            // The duration is a single value shared by all three directions.
            plDoc.m_dbFreeVibrationDuration = Convert.ToDouble(txtFreeVibrationDuration.Text);
        }
    }
}
