/*
 * Holds the ten single motion entries as text for WPF binding and validates each through the
 * IDataErrorInfo indexer, which dispatches by property name to three shared checks. Frequencies
 * must parse as doubles above zero, and cycle counts as integers above zero. Scale factors may be
 * any double, and the free vibration duration must be a double of zero or more. Valid runs the
 * indexer over all ten names and fails at the first message; SingleMotion's OK handler relies on
 * this before converting the text. Setters raise PropertyChanged only when the text actually
 * changes.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// No validation state is stored; every check recomputes from the current text.
    /// </summary>
    public class SingleMotionData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Each entry is kept as typed, valid or not; parsing happens only in the checks.
        /// </summary>
        private string frequencyX, frequencyY, frequencyZ;
        private string numberOfCyclesX, numberOfCyclesY, numberOfCyclesZ;
        private string scaleFactorX, scaleFactorY, scaleFactorZ;
        private string freeVibrationDuration;

        public string FrequencyX
        {
            get { return frequencyX; }
            set
            {
                // Equal text raises no event, so assigning a value that is already held stays
                // silent.
                if (frequencyX != value)
                {
                    frequencyX = value;
                    NotifyPropertyChanged("FrequencyX");
                }
            }
        }

        public string FrequencyY
        {
            get { return frequencyY; }
            set
            {
                if (frequencyY != value)
                {
                    frequencyY = value;
                    NotifyPropertyChanged("FrequencyY");
                }
            }
        }

        public string FrequencyZ
        {
            get { return frequencyZ; }
            set
            {
                if (frequencyZ != value)
                {
                    frequencyZ = value;
                    NotifyPropertyChanged("FrequencyZ");
                }
            }
        }

        public string NumberOfCyclesX
        {
            get { return numberOfCyclesX; }
            set
            {
                if (numberOfCyclesX != value)
                {
                    numberOfCyclesX = value;
                    NotifyPropertyChanged("NumberOfCyclesX");
                }
            }
        }

        public string NumberOfCyclesY
        {
            get { return numberOfCyclesY; }
            set
            {
                if (numberOfCyclesY != value)
                {
                    numberOfCyclesY = value;
                    NotifyPropertyChanged("NumberOfCyclesY");
                }
            }
        }

        public string NumberOfCyclesZ
        {
            get { return numberOfCyclesZ; }
            set
            {
                if (numberOfCyclesZ != value)
                {
                    numberOfCyclesZ = value;
                    NotifyPropertyChanged("NumberOfCyclesZ");
                }
            }
        }

        public string ScaleFactorX
        {
            get { return scaleFactorX; }
            set
            {
                if (scaleFactorX != value)
                {
                    scaleFactorX = value;
                    NotifyPropertyChanged("ScaleFactorX");
                }
            }
        }

        public string ScaleFactorY
        {
            get { return scaleFactorY; }
            set
            {
                if (scaleFactorY != value)
                {
                    scaleFactorY = value;
                    NotifyPropertyChanged("ScaleFactorY");
                }
            }
        }

        public string ScaleFactorZ
        {
            get { return scaleFactorZ; }
            set
            {
                if (scaleFactorZ != value)
                {
                    scaleFactorZ = value;
                    NotifyPropertyChanged("ScaleFactorZ");
                }
            }
        }

        public string FreeVibrationDuration
        {
            get { return freeVibrationDuration; }
            set
            {
                if (freeVibrationDuration != value)
                {
                    freeVibrationDuration = value;
                    NotifyPropertyChanged("FreeVibrationDuration");
                }
            }
        }

        // All inputs are checked, not only the last one edited: every one of them is written to plDoc on OK.
        public bool Valid
        {
            get
            {
                // These names must match the indexer's case labels; a name with no case returns
                // null and would never fail.
                string[] names = { "FrequencyX", "FrequencyY", "FrequencyZ",
                                   "NumberOfCyclesX", "NumberOfCyclesY", "NumberOfCyclesZ",
                                   "ScaleFactorX", "ScaleFactorY", "ScaleFactorZ",
                                   "FreeVibrationDuration" };
                foreach (string name in names)
                {
                    // The first non-null message ends the scan; for example, "0" in FrequencyY
                    // fails here whatever the other nine hold.
                    if (this[name] != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Null means no object-level error is reported.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null when the field is valid or the name is not one of the ten; otherwise it
        /// returns the message for that field.
        /// </summary>
        public string this[string name]
        {
            get
            {
                // Unknown names match no case and leave this null.
                string result = null;

                switch (name)
                {
                    case "FrequencyX":
                        result = CheckFrequency(frequencyX);
                        break;

                    case "FrequencyY":
                        result = CheckFrequency(frequencyY);
                        break;

                    case "FrequencyZ":
                        result = CheckFrequency(frequencyZ);
                        break;

                    case "NumberOfCyclesX":
                        result = CheckNumberOfCycles(numberOfCyclesX);
                        break;

                    case "NumberOfCyclesY":
                        result = CheckNumberOfCycles(numberOfCyclesY);
                        break;

                    case "NumberOfCyclesZ":
                        result = CheckNumberOfCycles(numberOfCyclesZ);
                        break;

                    // Scale factors only have to parse; zero and negative values pass.
                    case "ScaleFactorX":
                        result = CheckNumber(scaleFactorX);
                        break;

                    case "ScaleFactorY":
                        result = CheckNumber(scaleFactorY);
                        break;

                    case "ScaleFactorZ":
                        result = CheckNumber(scaleFactorZ);
                        break;

                    case "FreeVibrationDuration":
                        result = CheckNumber(freeVibrationDuration);
                        // The && skips the second conversion when CheckNumber already failed, so
                        // text like "x" yields only the number message. By contrast, "-1" parses
                        // and gets the sign message, and "0" passes.
                        if (result == null && Convert.ToDouble(freeVibrationDuration) < 0.0)
                        {
                            result = "Free Vibration Duration cannot be negative.";
                        }
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Any exception from the conversion, such as a format error, becomes the same message.
        /// </summary>
        private string CheckNumber(string str)
        {
            try
            {
                Convert.ToDouble(str);
            }
            catch (Exception)
            {
                return "Please enter a number.";
            }
            return null;
        }

        /// <summary>
        /// Builds on CheckNumber and converts again only when that passed; "0" and "-3" fail, while
        /// "0.5" passes.
        /// </summary>
        private string CheckFrequency(string str)
        {
            string result = CheckNumber(str);
            if (result == null && Convert.ToDouble(str) <= 0.0)
            {
                result = "Frequency must be greater than zero.";
            }
            return result;
        }

        /// <summary>
        /// Convert.ToInt32 rejects fractional text, so "2.5" gets the integer message, while "0"
        /// and "-4" parse and then get the greater-than-zero message.
        /// </summary>
        private string CheckNumberOfCycles(string str)
        {
            int intVar = 0;
            try
            {
                intVar = Convert.ToInt32(str);
            }
            catch (Exception)
            {
                return "Please enter an integer.";
            }
            if (intVar <= 0)
            {
                return "Number of Cycles must be greater than zero.";
            }
            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string str)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }
    }
}
