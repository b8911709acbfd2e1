/*
 * Holds three advanced sand parameters as strings for two-way binding and raises PropertyChanged
 * when one of them really changes. Each parameter is validated through the IDataErrorInfo indexer.
 * Valid asks the indexer about all three names, so it reflects the current text every time it is
 * read rather than any stored state. The dialog fills the strings on load and checks Valid before
 * accepting OK.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace OpenSeesPL
{
    public class AdvancedUSand2AData : IDataErrorInfo, INotifyPropertyChanged
    {
        #region Private Member Variables
         /// <summary>
         /// Stored as text so that partial or invalid input can be held and reported instead of
         /// being rejected before validation.
         /// </summary>
         string vuceticPower;
         string peakShear;
         string residualShear;
         
        bool valid;
        #endregion

        #region Public Properties
        public string VuceticPower
        {
            get { return vuceticPower; }
            set
            {
                // Notifies only on a real change, so assigning the same text twice raises no
                // event.
                if (vuceticPower != value)
                {
                    vuceticPower = value;
                    NotifyPropertyChanged("VuceticPower");
                }
            }
        }
        public string PeakShear
        {
            get { return peakShear; }
            set {
                if (peakShear != value)
                {
                    peakShear = value;
                    NotifyPropertyChanged("PeakShear");
                }
            }
        }
        public string ResidualShear
        {
            get { return residualShear; }
            set
            {
                if (residualShear != value)
                {
                    residualShear = value;
                    NotifyPropertyChanged("ResidualShear");
                }
            }
        }
        /// <summary>
        /// Runs the indexer three times. For example "3.8", "0", "0" gives null for each and so
        /// true, while a PeakShear of "-1" returns a message and makes it false.
        /// </summary>
        public bool Valid
        {
            get { return this["VuceticPower"] == null && this["PeakShear"] == null && this["ResidualShear"] == null; }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Always null, so no object-level error is reported; only the per-property messages from
        /// the indexer are used.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        
        /// <summary>
        /// Returns the error message for the named property, or null when its text parses and is in
        /// range; names not listed fall through and yield null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                // Reset on every call, so it records only the outcome for the one property just
                // checked.
                valid = true;

                double d = 0;
                switch (name)
                {

                    #region vVucetic
                    case "VuceticPower":
                        try
                        {
                            d = Convert.ToDouble(vuceticPower);

                            if (d <= 0)
                            {
                                result = "Vucetic Exponential Power must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    #endregion
                    #region peakShearStrength
                    case "PeakShear":
                        try
                        {
                            // Unlike the power, zero is allowed here: "0" passes and "-0.5" fails.
                            d = Convert.ToDouble(peakShear);

                            if (d < 0)
                            {
                                result = "Peak Shear Strength cannot be negative.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    #endregion
                    #region residualShearStrength
                    case "ResidualShear":
                        try
                        {
                            // Same non-negative rule as the peak strength, checked on its own so
                            // each field gets its own message.
                            d = Convert.ToDouble(residualShear);

                            if (d < 0)
                            {
                                result = "Residual Shear Strength cannot be negative.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    #endregion
                }
                return result;
            }
        }

        #endregion

        #region PropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }


        #endregion

    }
}
