/*
 * Edits the two cyclic pushover step counts of a Pushover object through a WPF dialog. The
 * constructor binds the form to a CyclicPushoverData with defaults, Window_Loaded replaces those
 * with the Pushover's current values, and OK copies the text boxes back only when both validation
 * checks pass. The caller must assign plDoc and pushover before the window loads, because
 * Window_Loaded reads both at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for cyclicpushover.xaml
    /// </summary>
    public partial class CyclicPushover : Window
    {
        /// <summary>
        /// Bound as the form's DataContext in the constructor; OK also requires its Valid to be
        /// true.
        /// </summary>
        public CyclicPushoverData cyclicPushoverData;
                
        public OpenSeesPLDoc plDoc;  // If arriving here while model is locked: Do not allow OK.
        public Pushover pushover;

        public CyclicPushover()
        {
            InitializeComponent();
            
            cyclicPushoverData = new CyclicPushoverData();
            cyclicPushoverData.NumberOfStepsAt1stCycle = "20";
            cyclicPushoverData.StepIncrement = "10";

            this.DataContext = cyclicPushoverData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both the bound object's rules and CheckValid's parse test must pass; on failure the
            // dialog stays open and nothing is written to pushover.
            if (false == cyclicPushoverData.Valid || false == CheckValid())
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
            try
            {
                Convert.ToDouble(this.txtNumberOfStepsAt1stCycle.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtStepIncrement.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void UItoData()
        {
            // Writes straight into the shared Pushover; Cancel closes without reaching here, so
            // the Pushover keeps its earlier values.
            this.pushover.m_intNumberOfStepsPerCycle = Convert.ToInt32(this.txtNumberOfStepsAt1stCycle.Text);
            this.pushover.m_intNumberOfIncreasingStepsPerCycle = Convert.ToInt32(this.txtStepIncrement.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables OK, leaving the dialog view-only; a null plDoc or pushover
            // throws here.
            this.btnOK.IsEnabled = (!this.plDoc.m_blModelLocked);

            this.cyclicPushoverData.NumberOfStepsAt1stCycle = this.pushover.m_intNumberOfStepsPerCycle.ToString();
            this.cyclicPushoverData.StepIncrement = this.pushover.m_intNumberOfIncreasingStepsPerCycle.ToString();
        }
    }
}
