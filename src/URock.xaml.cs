/*
 * Edits the density and shear wave velocity of the underlying rock held in a BoundaryConditions
 * object. Window_Loaded copies the stored values into a URockData instance bound as DataContext
 * and into the checkbox. OK writes back through UItoData only when both URockData.Valid and
 * CheckValid pass; Cancel closes without writing. plDoc must be set before loading, because
 * Window_Loaded reads its lock flag before replacing plDoc with boundaryConditions.plDoc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// URock.xaml 的互動邏輯
    /// </summary>
    public partial class URock : Window
    {
        public URock()
        {
            InitializeComponent();

            // URock Data
            uRockData = new URockData();
            // These two strings are only initial values; Window_Loaded overwrites both from
            // boundaryConditions.
            uRockData.URockRho = "2.5";
            uRockData.URockVs = "2000";
            this.DataContext = uRockData;

        }

        //Data In
        public BoundaryConditions boundaryConditions;

        // Data
        public URockData uRockData;
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Copies of the boundaryConditions values taken in Window_Loaded; only m_blUrockAsBottom
        /// is read afterwards, to set the checkbox and group state.
        /// </summary>
        public bool m_blUrockAsBottom;
        public double m_dbUrockMassDensity;
        public double m_dbUrockShearWaveVelocity;

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // 1. Need to Check if there is error during editing 
            // when there is an error, DataIn.valid will be set to false

            if (uRockData.Valid == false || CheckValid() == false)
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
        /// <summary>
        /// Returns false when either text fails to parse or is zero or negative. For example "0" or
        /// "abc" gives false and "2000" gives true; an empty box throws FormatException and also
        /// gives false.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                if (Convert.ToDouble(txtURockVs.Text) <= 0)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                if (Convert.ToDouble(txtURockRho.Text) <= 0)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs only after CheckValid passed, so these parses do not throw; the values come from
        /// the text boxes rather than the URockData strings.
        /// </summary>
        private void UItoData()
        {
            boundaryConditions.m_dbUrockMassDensity = Convert.ToDouble(txtURockRho.Text);
            boundaryConditions.m_dbUrockShearWaveVelocity = Convert.ToDouble(txtURockVs.Text);
            // Convert.ToBoolean on a null IsChecked returns false. The rock values are written
            // even when the checkbox is checked and the group is disabled.
            boundaryConditions.m_blUrockAsBottom = Convert.ToBoolean(chkSameAsSoil.IsChecked);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // With a locked model OK is disabled, leaving Cancel as the only way out, and nothing
            // is written.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            this.m_blUrockAsBottom = this.boundaryConditions.m_blUrockAsBottom;
            this.m_dbUrockMassDensity = this.boundaryConditions.m_dbUrockMassDensity;
            this.m_dbUrockShearWaveVelocity = this.boundaryConditions.m_dbUrockShearWaveVelocity;

            // Setting through the properties raises PropertyChanged, so the bound text boxes
            // refresh.
            uRockData.URockRho = boundaryConditions.m_dbUrockMassDensity.ToString();
            uRockData.URockVs = boundaryConditions.m_dbUrockShearWaveVelocity.ToString();
            chkSameAsSoil.IsChecked = m_blUrockAsBottom;

            // The group box is disabled if SameAsBoton is checked, otherwise, it is enabled
            grpURock.IsEnabled = !m_blUrockAsBottom;

            // From here on, unit labels come from the document owned by boundaryConditions.
            this.plDoc = boundaryConditions.plDoc;

            //Unit
            string sAccUnit = "";
            string sVelUnit = "";
            // Any unit other than Unit.SI takes the second set of labels.
            if (plDoc.m_intUnit == Unit.SI)
            {
                sAccUnit = "[Mg/m3]";
                sVelUnit = "[m/s]";
            }
            else
            {
                sAccUnit = "[pcf]";
                sVelUnit = "[ft/s]";
            }
            this.lblURockRhoUnit.Content = sAccUnit;
            this.lblURockVsUnit.Content = sVelUnit;
        }

        /// <summary>
        /// Only enables or disables the group; the checkbox state is stored only when OK succeeds.
        /// </summary>
        private void chkSameAsSoil_Click(object sender, RoutedEventArgs e)
        {
            grpURock.IsEnabled = !(Convert.ToBoolean(chkSameAsSoil.IsChecked));
        }
    }


    /// <summary>
    /// Keeps values as strings, so unparsable text stays in the model and the indexer can report
    /// it.
    /// </summary>
    public class URockData : IDataErrorInfo, INotifyPropertyChanged
    {
        private string uRockRho;
        private string uRockVs;
        private bool valid;

        public string URockVs
        {
            get { return uRockVs; }
            set
            {
                // Skips the event when the value is unchanged, so rebinding the same text raises
                // nothing.
                if (uRockVs != value)
                {
                    uRockVs = value;
                    NotifyPropertyChanged("URockVs");
                }
            }
        }
        public string URockRho
        {
            get { return uRockRho; }
            set
            {
                if (uRockRho != value)
                {
                    uRockRho = value;
                    NotifyPropertyChanged("URockRho");
                }
            }
        }

        public bool Valid
        {
            get { return valid; }
        }

        public string Error
        {
            get { return null; }
        }


        /// <summary>
        /// WPF calls this with a bound property name and shows the returned text as the error, or
        /// no error for null. For example "-5" parses and yields the greater-than-zero message;
        /// "abc" yields "Please enter a number."; a null string converts to 0 and yields the
        /// greater-than-zero message.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                // Reset on every call, so Valid describes only the property named in this call.
                valid = true;
                double dTemp = 0;

                switch (name)
                {
                    case "URockRho":
                        try
                        {
                            dTemp = Convert.ToDouble(uRockRho);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // This break leaves the switch, skipping the range test after a failed
                            // parse.
                            break;
                        }
                        if (dTemp <= 0)
                        {
                            result = "Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "URockVs":
                        try
                        {
                            dTemp = Convert.ToDouble(uRockVs);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (dTemp <= 0)
                        {
                            result = "Shear Wave Velocity must be greater than zero.";
                            valid = false;
                        }

                        break;
                    // Names other than the two checked return null and leave valid true.
                    default:
                        break;

                }
                return result;


            }

        }

        #region INotifyPropertyChanged interface

        private PropertyChangedEventHandler propertyChangedHandler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Reads the current delegate, combines or removes the handler, and stores the result
            // only if the field still holds what was read, retrying otherwise, so concurrent
            // subscribe or unsubscribe calls do not drop a handler.
            add { PropertyChangedEventHandler handler = propertyChangedHandler; PropertyChangedEventHandler assumed; do { assumed = handler; PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(assumed, value); handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, value2, assumed); } while (handler != assumed); } remove { PropertyChangedEventHandler handler = propertyChangedHandler; PropertyChangedEventHandler assumed; do { assumed = handler; PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(assumed, value); handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, value2, assumed); } while (handler != assumed); }
        }

        private void NotifyPropertyChanged(String str)
        {
            if (propertyChangedHandler != null)
            { propertyChangedHandler(this, new PropertyChangedEventArgs(str)); }
        }

        #endregion
    }
}
