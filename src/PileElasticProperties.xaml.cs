/*
 * Edits a pile's Young's modulus, shear modulus and unit weight in a WPF dialog bound to a
 * PileElasticPropertiesData instance, whose IDataErrorInfo indexer checks each field's text.
 * Window_Loaded copies the current values from pileParameters into that instance and picks unit
 * labels from the document's unit setting. On OK, both the bound strings and the raw text boxes
 * must pass before UItoData writes the parsed numbers into pileParameters and the window closes;
 * Cancel closes without writing. The caller must assign pileParameters and plDoc before the window
 * loads.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    ///     Interaction logic for PileElasticProperties.xaml
    /// </summary>
    public partial class PileElasticProperties : Window
    {
        public double m_dbPileE;
        public double m_dbPileG;
        public double m_dbPileRho;

        /// <summary>
        /// Bound view model, created in the constructor and set as DataContext; its property names
        /// are the keys its validation indexer checks.
        /// </summary>
        public PileElasticPropertiesData pileElasticPropertiesData;
        /// <summary>
        /// Source of the values shown in Window_Loaded and target of UItoData, so it has to be
        /// assigned before the window is shown.
        /// </summary>
        public PileParameters pileParameters;
        /// <summary>
        /// Read for the lock flag in Window_Loaded before it is reassigned from pileParameters, so
        /// the caller must set it as well.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        public PileElasticProperties()
        {
            InitializeComponent();

            // Starting values only: Window_Loaded overwrites all three with pileParameters' values
            // as soon as the window has loaded.
            pileElasticPropertiesData = new PileElasticPropertiesData();
            pileElasticPropertiesData.YoungsModulus = "3e7";
            pileElasticPropertiesData.ShearModulus = "1.15e7";
            pileElasticPropertiesData.UnitWeight = "2.4";
            DataContext = pileElasticPropertiesData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid re-runs the range checks on the bound strings, while CheckValid parses the
            // text boxes themselves, so UItoData cannot throw on input that gets past this point.
            if (!pileElasticPropertiesData.Valid || !this.CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);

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
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtShearModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtUnitWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses with the current culture, the same culture ToString used when Window_Loaded
        /// filled the form, so unchanged text reads back in the format it was written in.
        /// </summary>
        private void UItoData()
        {
            pileParameters.m_dbPileE = Convert.ToDouble(txtYoungsModulus.Text);
            pileParameters.m_dbPileG = Convert.ToDouble(txtShearModulus.Text);
            pileParameters.m_dbPileRho = Convert.ToDouble(txtUnitWeight.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables OK, so the dialog can be viewed but not applied; Cancel
            // stays active.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            // load data
            pileElasticPropertiesData.YoungsModulus = pileParameters.m_dbPileE.ToString();
            pileElasticPropertiesData.ShearModulus = pileParameters.m_dbPileG.ToString();
            pileElasticPropertiesData.UnitWeight = pileParameters.m_dbPileRho.ToString();

            // Points plDoc at the document that owns these parameters before the unit check below
            // reads it.
            plDoc = pileParameters.plDoc;

            // setup unit
            var strUnitRho = "";
            var strUnitS = "";
            // Unit setting 0 gets the metric labels; any other value gets the pcf and ksi labels.
            if (plDoc.m_intUnit == 0)
            {
                strUnitRho = "[Mg/m3]";
                strUnitS = "[kPa]";
            }
            else
            {
                strUnitRho = "[pcf]";
                strUnitS = "[ksi]";
            }
            lblUnitWeightUnit.Content = strUnitRho;
            lblYoungModulusUnit.Content = strUnitS;
            lblShearModulusUnit.Content = strUnitS;
        }
    }

    /// <summary>
    /// View model for the dialog: keeps the inputs as strings so text that does not parse can stay
    /// in the box and be reported through IDataErrorInfo.
    /// </summary>
    public class PileElasticPropertiesData : IDataErrorInfo, INotifyPropertyChanged
    {
        private string shearModulus;
        private string unitWeight;
        private bool valid;
        private string youngsModulus;

        public string YoungsModulus
        {
            get { return youngsModulus; }
            set
            {
                // Raises PropertyChanged only on a real change, so assigning the same text again
                // sends no notification.
                if (youngsModulus != value)
                {
                    youngsModulus = value;
                    NotifyPropertyChanged("YoungsModulus");
                }
            }
        }

        public string ShearModulus
        {
            get { return shearModulus; }
            set
            {
                if (shearModulus != value)
                {
                    shearModulus = value;
                    NotifyPropertyChanged("ShearModulus");
                }
            }
        }

        public string UnitWeight
        {
            get { return unitWeight; }
            set
            {
                if (unitWeight != value)
                {
                    unitWeight = value;
                    NotifyPropertyChanged("UnitWeight");
                }
            }
        }

        /// <summary>
        /// True only when the indexer returns no message for any of the three fields; each read
        /// repeats every check.
        /// </summary>
        public bool Valid
        {
            get { return this["YoungsModulus"] == null && this["ShearModulus"] == null && this["UnitWeight"] == null; }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            // No object-level error is reported; all checks are per property.
            get { return null; }
        }

        /// <summary>
        /// Returns null when the named field is acceptable, otherwise a message; a name not listed
        /// falls through the switch and also gets null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                valid = true;
                double value = 0;

                switch (name)
                {
                    case "YoungsModulus":
                        try
                        {
                            value = Convert.ToDouble(youngsModulus);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // Leaves the switch so the range test is skipped for text that did not
                            // parse.
                            break;
                        }
                        if (value <= 0)
                        {
                            result = "Youngs Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "ShearModulus":
                        try
                        {
                            value = Convert.ToDouble(shearModulus);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value <= 0)
                        {
                            result = "Shear Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "UnitWeight":
                        try
                        {
                            value = Convert.ToDouble(unitWeight);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // Unlike the two moduli, zero passes here: only negative values are
                        // rejected, so "0" or a null string, which converts to 0, is accepted.
                        if (value < 0)
                        {
                            result = "Mass Density cannot be less than zero.";
                            valid = false;
                        }
                        break;
                }
                return result;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        #endregion
    }
}
