/*
 * Dialog for editing the advanced parameters of a sand material. On load it copies values from the
 * supplied uSand2AData into the bound AdvancedUSand2AData, the combo box and the checkbox. On OK
 * it validates the text, parses it and writes the results back into the same uSand2AData object.
 * The caller must set plDoc and uSand2AData before the window loads, because Window_Loaded reads
 * both. Cancel closes without touching uSand2AData.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using Microsoft.Win32;

namespace OpenSeesPL
{
    public partial class AdvancedUSand2A : Window
    {
        #region Public Member Variables
        public int m_id;
        /// <summary>
        /// Read for the model-lock flag and the unit code when the window loads.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        public SoilParameters soilParameters;
        /// <summary>
        /// Text copy of the three numeric inputs; its indexer supplies the range rules and error
        /// messages.
        /// </summary>
        public AdvancedUSand2AData advancedUSand2AData;
        /// <summary>
        /// Model object that is read on load and overwritten on OK; the caller supplies it.
        /// </summary>
        public USand2AData uSand2AData;
       
        #endregion
        #region Private Member Variables

        /// <summary>
        /// False until Window_Loaded finishes, so the SelectionChanged event raised while loading
        /// sets SelectedIndex is ignored.
        /// </summary>
        bool m_blLoaded;
        #endregion

        #region Construction and User-Events Methods
        public AdvancedUSand2A()
        {
            InitializeComponent();

            advancedUSand2AData = new AdvancedUSand2AData();
            // Placeholder text so the bound fields hold something before Window_Loaded replaces it
            // with the values from uSand2AData.
            advancedUSand2AData.VuceticPower = "3.8";
            advancedUSand2AData.PeakShear = "0";
            advancedUSand2AData.ResidualShear = "0";
            this.DataContext = advancedUSand2AData;
            m_blLoaded = false;
    
        }

   
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Two checks run here. Valid applies the range rules: power above zero, strengths zero
            // or more. CheckValid only confirms that the text boxes parse as doubles, so the
            // conversions in UItoData succeed.
            if (!advancedUSand2AData.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            UItoData();

            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private bool CheckValid()
        {
           
            try
            {
                Convert.ToDouble(txtVuceticPower.Text);
            }
            catch (Exception)
            {
                return false;
            }

            //peakShearStrength
            try
            {
                Convert.ToDouble(txtPeakShear.Text);
            }
            catch (Exception)
            {
                return false;
            }

            //residualShearStrength
            try
            {
                Convert.ToDouble(txtResidualShear.Text);
            }
            catch (Exception)
            {
                return false;
            }
            

            return true;

        }


       
        /// <summary>
        /// Stores the combo box index directly as dTmax, so the order of its items defines what
        /// each dTmax value means.
        /// </summary>
        private void UItoData()
        {
            uSand2AData.dTmax = cboShearStrengthDegradation.SelectedIndex;
            uSand2AData.vVucetic = Convert.ToDouble(txtVuceticPower.Text);
            uSand2AData.ContractionRule2 = chkNewContractionRule.IsChecked.Value;
            uSand2AData.peakShear = Convert.ToDouble(txtPeakShear.Text);
            uSand2AData.ResidualShear = Convert.ToDouble(txtResidualShear.Text);
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          

            // With a locked model the dialog can still be viewed, but OK is disabled, so nothing
            // is written back.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            cboShearStrengthDegradation.SelectedIndex = uSand2AData.dTmax;
            // Index 2 is the only selection that enables the Vucetic power panel. This is set here
            // because the SelectionChanged handler returns early until loading ends.
            if (cboShearStrengthDegradation != null && pnlVuceticExponentialPower!=null)
                pnlVuceticExponentialPower.IsEnabled = cboShearStrengthDegradation.SelectedIndex == 2;

            chkNewContractionRule.IsChecked = uSand2AData.ContractionRule2;

            advancedUSand2AData.VuceticPower = uSand2AData.vVucetic.ToString();
            advancedUSand2AData.PeakShear = uSand2AData.peakShear.ToString();
            advancedUSand2AData.ResidualShear = uSand2AData.ResidualShear.ToString();

            // Unit code 1 switches both strength labels to psi; any other code leaves them as they
            // are.
            if (plDoc.m_intUnit == 1)
            {
                lblPeakShearUnit.Content = "[psi]";
                lblResidualShearUnit.Content = "[psi]";
            }
            m_blLoaded = true;
        }
        #endregion

        private void chkNewContractionRule_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Once loading is done, keeps the Vucetic power panel enabled only while index 2 is
        /// selected.
        /// </summary>
        private void cboShearStrengthDegradation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           if (!m_blLoaded)
                return;
            pnlVuceticExponentialPower.IsEnabled = cboShearStrengthDegradation.SelectedIndex == 2;
        }
    }
}
