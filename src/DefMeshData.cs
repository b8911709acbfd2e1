/*
 * Holds the scale factor and step settings of a deformed-mesh view and validates them for data
 * binding. The three settable properties raise PropertyChanged only when their value actually
 * changes. Bound controls then query the string indexer, which checks the named property and
 * records the outcome in a shared flag read through Valid. Because each indexer call overwrites
 * that flag, Valid reflects only the last property checked.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Represents deformed mesh data.
    /// </summary>
    public class DefMeshData : IDataErrorInfo, INotifyPropertyChanged
    {
        private int currentStep;
        private int maxNumOfSteps;
        private double scaleFactor;
        /// <summary>
        /// Written only by the indexer, never by the setters, so it stays false until a binding
        /// first asks for a property's error.
        /// </summary>
        private bool valid;

        /// <summary>
        /// constructor.
        /// </summary>
        public DefMeshData()
        {
        }

        /// <summary>
        /// value.
        /// </summary>
        public OxyPlotDynamicModelData oxyPlotDynamicModelData { get; set; }

        /// <summary>
        /// value.
        /// </summary>
        public double ScaleFactor
        {
            get
            {
                return scaleFactor;
            }
            set
            {
                // Skipping equal values keeps listeners from being notified when nothing has
                // changed.
                if (scaleFactor != value)
                {
                    scaleFactor = value;
                    NotifyPropertyChanged("ScaleFactor");
                }
            }
        }

        /// <summary>
        /// value.
        /// </summary>
        public int CurrentStep
        {
            get
            {
                return currentStep;
            }
            set
            {
                if (currentStep != value)
                {
                    currentStep = value;
                    NotifyPropertyChanged("CurrentStep");
                }
            }
        }

        /// <summary>
        /// value.
        /// </summary>
        public int MaxNumOfSteps
        {
            get
            {
                return maxNumOfSteps;
            }
            set
            {
                if (maxNumOfSteps != value)
                {
                    maxNumOfSteps = value;
                    NotifyPropertyChanged("MaxNumOfSteps");
                }
            }
        }

        /// <summary>
        /// value.
        /// </summary>
        public bool Valid
        {
            get
            {
                return this.valid;
            }
        }

        /// <summary>
        /// property.
        /// </summary>
        public string Error
        {
            // No object-level error is reported; all messages come from the per-property indexer.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                // Reset first so that a passing value, or a name with no rule, reports valid; the
                // flag then holds the result of this call only.
                valid = true;

                switch (name)
                {
                    case "ScaleFactor":
                        // Zero is allowed; only strictly negative factors are rejected.
                        if (this.scaleFactor < 0.0d)
                        {
                            result = "The Scale Factor cannot be negative.";
                            valid = false;
                        }
                        break;

                    case "CurrentStep":
                        // Bounds are inclusive and read maxNumOfSteps at check time; with
                        // MaxNumOfSteps 10, a step of 11 or -1 yields "The current step must be
                        // between 0 and 10.", while 0 and 10 pass.
                        if (this.currentStep < 0 || this.currentStep > this.maxNumOfSteps)
                        {
                            result = string.Format("The current step must be between 0 and {0:d}.", this.maxNumOfSteps);
                            valid = false;
                        }                        
                        break;
                }

                // Null means the property has no error.
                return result;
            }
        }

        /// <summary>
        /// Property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify Property Changed to update datagrid
        /// </summary>
        /// <param name="str"></param>
        private void NotifyPropertyChanged(String str)
        {
            // The null check skips notification when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
