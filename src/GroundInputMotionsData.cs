/*
 * Holds the user-editable settings for ground input motions (three per-axis scale factors, a free
 * vibration duration, start and end times and a time step) and exposes them to data binding. Each
 * setter stores a changed value and raises PropertyChanged. The IDataErrorInfo indexer returns a
 * message for one property and also recomputes the Valid flag from all the time fields. Valid
 * therefore reflects the latest values only after the indexer has been queried since they changed.
 */
using System.ComponentModel;

namespace OpenSeesPL
{
    public class GroundInputMotionsData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// The indexer checks only the time-related fields; the three scale factors accept any
        /// value, including zero and negatives.
        /// </summary>
        private double scaleFactorX, scaleFactorY, scaleFactorZ, timeStep, freeVibrationDuration, startTime, endTime;

        /// <summary>
        /// Written only by the indexer. A fresh object reads false, because all fields default to
        /// zero and a zero time step fails the check.
        /// </summary>
        private bool valid;

        public double ScaleFactorX
        {
            get { return scaleFactorX; }
            set
            {
                // Equal assignments raise no event, so listeners, and any validation they trigger,
                // see only real changes.
                if (scaleFactorX != value)
                {
                    scaleFactorX = value;
                    NotifyPropertyChanged("ScaleFactorX");
                }
            }
        }

        public double ScaleFactorY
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

        public double ScaleFactorZ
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

        public double FreeVibrationDuration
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

        public double StartTime
        {
            get { return startTime; }
            set
            {
                if (startTime != value)
                {
                    startTime = value;
                    NotifyPropertyChanged("StartTime");
                }
            }
        }

        public double EndTime
        {
            get { return endTime; }
            set
            {
                if (endTime != value)
                {
                    endTime = value;
                    NotifyPropertyChanged("EndTime");
                }
            }
        }

        public double TimeStep
        {
            get { return timeStep; }
            set
            {
                if (timeStep != value)
                {
                    timeStep = value;
                    NotifyPropertyChanged("TimeStep");
                }
            }
        }

        /// <summary>
        /// Read-only and refreshed as a side effect of the indexer, never by the setters.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
        }

        /// <summary>
        /// Null means no object-level error; all messages come from the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                string result = null;
                // Computed from every time field, whichever name is asked for. For example, start
                // 2 and end 1 make it false even when the query is for TimeStep.
                valid = freeVibrationDuration >= 0.0 && startTime >= 0.0 && endTime > 0.0 && endTime > startTime && timeStep > 0.0;

                switch (name)
                {
                    // The scale factors have no rule, so these cases always return null.
                    case "ScaleFactorX":

                        break;

                    case "ScaleFactorY":

                        break;

                    case "ScaleFactorZ":

                        break;

                    case "FreeVibrationDuration":
                        if (freeVibrationDuration < 0.0)
                        {
                            result = "Free Virbation Duration cannot be negative.";
                            valid = false;
                        }
                        break;

                    case "StartTime":
                        // Negativity is tested first, so a negative start reports only that
                        // message even if it also exceeds the end time.
                        if (startTime < 0.0)
                        {
                            result = "The Starting Time cannot be negative.";
                            valid = false;
                        }
                        else if (endTime <= startTime)
                        {
                            result = "The Starting Time must be less than the Ending Time.";
                            valid = false;
                        }
                        break;

                    case "EndTime":
                        // An end time of 0 fails here before the ordering test. An end of 5 with a
                        // start of 5 passes this test and fails the next one.
                        if (endTime <= 0.0)
                        {
                            result = "The Ending Time must be greater than zero.";
                            valid = false;
                        }
                        else if (endTime <= startTime)
                        {
                            result = "The Ending Time must be greater than the Starting Time.";
                            valid = false;
                        }
                        break;

                    case "TimeStep":
                        if (timeStep <= 0.0)
                        {
                            result = "The Computation Time Step must be greater than zero.";
                            valid = false;
                        }
                        break;
                }

                return result;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string str)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }
    }
}
