/*
 * Holds the four extent entries as text so a WPF view can bind to them. PropertyChanged is raised
 * on each real change, and per-field errors are reported through the IDataErrorInfo indexer. Each
 * entry must parse as a double and be zero or more. The indexer also sets a shared valid flag, so
 * Valid reflects only the field checked most recently; a caller that needs all four must query the
 * indexer for each name.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
    // Extents of the piled raft beyond the pile (group) edge, as lengths [m] or [ft]:
    // the mesh turns the soil within the soil extents, down to the pile base, into the
    // piled raft material; zero means the raft covers the pile (group) only.
    public class PiledRaftExtentsData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Raw text as typed; parsing happens only in the indexer.
        /// </summary>
        private string capLongExtent;
        private string capTranExtent;
        private string soilLongExtent;
        private string soilTranExtent;
        /// <summary>
        /// Every indexer call writes this flag: it is true on entry and false when that field
        /// fails.
        /// </summary>
        private bool valid;

        public string CapLongExtent
        {
            get { return capLongExtent; }
            set
            {
                // Skipping equal values keeps a repeated assignment from raising PropertyChanged.
                if (capLongExtent != value)
                {
                    capLongExtent = value;
                    NotifyPropertyChanged("CapLongExtent");
                }
            }
        }

        public string CapTranExtent
        {
            get { return capTranExtent; }
            set
            {
                if (capTranExtent != value)
                {
                    capTranExtent = value;
                    NotifyPropertyChanged("CapTranExtent");
                }
            }
        }

        public string SoilLongExtent
        {
            get { return soilLongExtent; }
            set
            {
                if (soilLongExtent != value)
                {
                    soilLongExtent = value;
                    NotifyPropertyChanged("SoilLongExtent");
                }
            }
        }

        public string SoilTranExtent
        {
            get { return soilTranExtent; }
            set
            {
                if (soilTranExtent != value)
                {
                    soilTranExtent = value;
                    NotifyPropertyChanged("SoilTranExtent");
                }
            }
        }

        /// <summary>
        /// Read-only outside the class. Its value depends on which name the indexer last checked:
        /// it is true after checking a valid CapTranExtent even if CapLongExtent holds "-1".
        /// </summary>
        public bool Valid
        {
            get { return valid; }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Null means no object-level error; all checks are per field through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null when the named field is valid or the name is unknown; otherwise it returns
        /// a message for the binding to show.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                // Reset first so that a field that passes leaves valid true, even if an earlier
                // call cleared it.
                valid = true;
                double value = 0;

                switch (name)
                {
                    case "CapLongExtent":
                        try
                        {
                            // Text such as "abc" throws here, and the catch reports it as not a
                            // number.
                            value = Convert.ToDouble(capLongExtent);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // This break leaves the switch, so unparsable text never reaches the
                            // sign check.
                            break;
                        }
                        // Zero passes, while "-0.5" parses to -0.5 and gets the direction-specific
                        // message.
                        if (value < 0)
                        {
                            result = "Pile Cap Extent in Longitudinal Direction cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    // The other three cases repeat this pattern with their own field and message.
                    case "CapTranExtent":
                        try
                        {
                            value = Convert.ToDouble(capTranExtent);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value < 0)
                        {
                            result = "Pile Cap Extent in Transverse Direction cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    case "SoilLongExtent":
                        try
                        {
                            value = Convert.ToDouble(soilLongExtent);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value < 0)
                        {
                            result = "Soil Extent in Longitudinal Direction cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    case "SoilTranExtent":
                        try
                        {
                            value = Convert.ToDouble(soilTranExtent);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value < 0)
                        {
                            result = "Soil Extent in Transverse Direction cannot be less than zero.";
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

        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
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
