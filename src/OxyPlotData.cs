/*
 * Holds two point series and the two axis titles for a plot, and raises PropertyChanged when a
 * property setter assigns a different value so bound views refresh. The IDataErrorInfo members
 * return null, so bindings never see a validation error.
 */
using OxyPlot;
using System.Collections.Generic;
using System.ComponentModel;

namespace OpenSeesPL
{
    public class OxyPlotData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// These public fields back Points and Points2. Assigning them directly bypasses the change
        /// notification.
        /// </summary>
        public IList<DataPoint> points;
        public IList<DataPoint> points2;
        public IList<DataPoint> Points
        {
            get { return points; }
            set
            {
                // The comparison is by reference, so changing items inside the same list raises no
                // notification.
                if (points != value)
                {
                    points = value;
                    NotifyPropertyChanged("Points");
                }
            }
        }
        public IList<DataPoint> Points2
        {
            get { return points2; }
            set
            {
                if (points2 != value)
                {
                    points2 = value;
                    NotifyPropertyChanged("Points2");
                }
            }
        }

        private string xTitle;
        public string XTitle
        {
            get { return xTitle; }
            set
            {
                if (xTitle != value)
                {
                    xTitle = value;
                    NotifyPropertyChanged("XTitle");
                }
            }
        }

        private string yTitle;
        public string YTitle
        {
            get { return yTitle; }
            set
            {
                if (yTitle != value)
                {
                    yTitle = value;
                    NotifyPropertyChanged("YTitle");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always null, so no object-level error is reported.
        /// </summary>
        public string Error
        {
            get { return (null); }
        }

        /// <summary>
        /// Returns null for every property name, so no property is ever flagged invalid.
        /// </summary>
        public string this[string name]
        {
            get
            {

                string result = null;

                return result;
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
