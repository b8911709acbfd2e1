/*
 * Holds the main window's mode-count text and its file-state flags, and reports changes to bound
 * listeners. Setting NumModes or IsGoodFileName to a new value raises that property's change and
 * then marks the data modified. The indexer checks NumModes and records the outcome in Valid.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
    public class MainWindowData : IDataErrorInfo, INotifyPropertyChanged
    {
        private bool isGoodFileName;
        private bool isModified;

        #region Data
        private string numModes;
        public string NumModes
        {
            get { return numModes; }
            set
            {
                // The equality check avoids raising events, and setting the modified flag, when
                // the same text is assigned again.
                if (numModes != value)
                {
                    numModes = value;
                    NotifyPropertyChanged("NumModes");
                }
            }
        }

        public bool IsModified
        {
            get { return isModified; }
            set
            {
                // Unlike the other setters, this raises its event on every assignment, even an
                // unchanged value.
                isModified = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsModified"));
            }
        }

        public bool IsGoodFileName
        {
            get { return isGoodFileName; }
            set
            {
                if (isGoodFileName != value)
                {
                    isGoodFileName = value;
                    NotifyPropertyChanged("IsGoodFileName");
                }
            }
        }
        #endregion

        #region Error Checking
        private bool valid;
        /// <summary>
        /// Reflects only the most recent indexer call, since each call first resets it to true.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
        }

        public string Error
        {
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                string result = null;
                // Names other than NumModes leave this true and return null.
                valid = true;
                int temp = 0;

                if (name == "NumModes")
                {
                    try
                    {
                        // Convert returns 0 for null text, so an empty field reports the
                        // less-than-1 message. Non-numeric or out-of-range text throws and is
                        // caught.
                        temp = Convert.ToInt32(numModes);
                    }
                    catch (Exception)
                    {
                        result = "Please enter a number.";
                        valid = false;
                        return result;
                    }
                    
                    if (temp < 1)
                    {
                        result = "Number of Modes cannot be less than 1.";
                        valid = false;
                    }
                }

                return result;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
                // The modified flag is set only when a listener is attached, and IsModified is
                // raised after the property itself.
                isModified = true;
                PropertyChanged(this, new PropertyChangedEventArgs("IsModified"));
            }
        }
        #endregion
    }
}
