/*
 * Holds four soil parameters for a modulus reduction curve as editable strings. It raises
 * PropertyChanged when one of them changes and reports a per-field "enter a number" error through
 * the IDataErrorInfo indexer. Each indexer read also recomputes Valid from all four fields, so
 * Valid is only as current as the last time a binding queried the indexer, and it starts as true.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
    public class ModulusReductionCurveData : IDataErrorInfo, INotifyPropertyChanged
    {


        private string meanConfinement;
        /// <summary>
        /// Kept as text so that non-numeric input can be stored and flagged rather than rejected.
        /// The setter raises PropertyChanged only when the new string differs by value.
        /// </summary>
        public string MeanConfinement
        {
            get { return meanConfinement; }
            set
            {
                if (meanConfinement != value)
                {
                    meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }

        private string gmax;
        public string Gmax
        {
            get { return gmax; }
            set
            {
                if (gmax != value)
                {
                    gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
        }

        private string frictionAngle;
        public string FrictionAngle
        {
            get { return frictionAngle; }
            set
            {
                if (frictionAngle != value)
                {
                    frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }

        private string cohesion;
        public string Cohesion
        {
            get { return cohesion; }
            set
            {
                if (cohesion != value)
                {
                    cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }

        /// <summary>
        /// Starts true and changes only inside the indexer, so it reflects the last validation
        /// pass, not necessarily the current field values.
        /// </summary>
        private bool valid = true;
        public bool Valid
        {
            get { return valid; }
        }
        public string Error
        {
            // Null means there is no object-level error; all messages come per property from the
            // indexer.
            get { return null; }
        }


        public string this[string name]
        {
            get
            {
                string result = null;
                valid = IsNumber(meanConfinement) && IsNumber(gmax) && IsNumber(frictionAngle) && IsNumber(cohesion);
                // A property name not listed here falls through with a null result, which means no
                // error.
                switch (name)
                {
                    case "MeanConfinement":
                        try
                        {
                            Convert.ToDouble(meanConfinement);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "Gmax":
                        try
                        {
                            Convert.ToDouble(gmax);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "FrictionAngle":
                        try
                        {
                            Convert.ToDouble(frictionAngle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "Cohesion":
                        try
                        {
                            Convert.ToDouble(cohesion);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns false whenever the parse throws, for example for "abc" or an empty string.
        /// </summary>
        private static bool IsNumber(string s)
        {
            try
            {
                Convert.ToDouble(s);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string str)
        {
            // The event is null when nothing has subscribed, so it must be checked before it is
            // invoked.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }
    }
}
