/*
 * Edits a Pushover's sine-wave loading settings, namely frequency, duration, amplitude slope and
 * whether the load is kept or removed afterwards, through a WPF dialog. SinewavePushover binds its
 * text boxes to a SinewavePushoverData, which WPF validates field by field through IDataErrorInfo.
 * Window_Loaded fills that object and the radio buttons from the Pushover set by the caller, and
 * OK writes the parsed values back only if both the bound object and CheckValid accept them. plDoc
 * and pushover must be assigned before the window loads, and a locked model leaves the dialog
 * readable but with OK disabled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for sinewavepushover.xaml
    /// </summary>
    public partial class SinewavePushover : Window
    {
        public OpenSeesPLDoc plDoc;  // If arriving here while model is locked: Do not allow OK.
        public Pushover pushover;
        public SinewavePushoverData sinewavePushoverData;

        public SinewavePushover()
        {
            InitializeComponent();

            // These defaults are only seen before loading; Window_Loaded overwrites all three from
            // pushover.
            sinewavePushoverData = new SinewavePushoverData();
            sinewavePushoverData.Frequency = "1";
            sinewavePushoverData.Duration = "1";
            sinewavePushoverData.Slope = "0";

            this.DataContext = sinewavePushoverData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid reruns the bound object's range rules, while CheckValid only tests that each
            // text box parses as a number; either failing keeps the dialog open with pushover
            // untouched.
            if (false == sinewavePushoverData.Valid || false == CheckValid())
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

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtFrequency.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtDuration.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtAmplitudeIncreasingSlope.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void UItoData()
        {
            // Reached only after CheckValid parsed these same three texts, so these conversions
            // succeed.
            this.pushover.m_dbSineWaveFrequency = Convert.ToDouble(this.txtFrequency.Text);
            this.pushover.m_dbSineWaveDuration = Convert.ToDouble(this.txtDuration.Text);
            this.pushover.m_dbSineWaveSlope = Convert.ToDouble(this.txtAmplitudeIncreasingSlope.Text);
            // IsChecked is a nullable bool, so comparing with true maps both false and null to
            // Remove.
            if (true == this.rbtKeepLoad.IsChecked)
                this.pushover.m_intLoadingAfterward = (int)LoadingAfterward.Keep;
            else
                this.pushover.m_intLoadingAfterward = (int)LoadingAfterward.Remove;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = (!this.plDoc.m_blModelLocked);

            this.sinewavePushoverData.Frequency = this.pushover.m_dbSineWaveFrequency.ToString();
            this.sinewavePushoverData.Duration = this.pushover.m_dbSineWaveDuration.ToString();
            this.sinewavePushoverData.Slope = this.pushover.m_dbSineWaveSlope.ToString();

            // Each radio button is set from its own comparison; a stored value matching neither
            // enum member leaves both unchecked.
            this.rbtKeepLoad.IsChecked = (this.pushover.m_intLoadingAfterward == (int)LoadingAfterward.Keep);
            this.rbtRemoveLoad.IsChecked = (this.pushover.m_intLoadingAfterward == (int)LoadingAfterward.Remove);
        }
    }


    /// <summary>
    /// Backs the sine-wave form with three text properties that raise PropertyChanged on change,
    /// and an indexer that WPF calls for each field's error text.
    /// </summary>
    public class SinewavePushoverData : INotifyPropertyChanged, IDataErrorInfo
    {
        private string frequency;
        public string Frequency
        {
            get
            {
                return this.frequency;
            }
            set
            {
                // String != compares text, so assigning the same value again raises no
                // PropertyChanged.
                if (this.frequency != value)
                {
                    this.frequency = value;
                    NotifyPropertyChanged("Frequency");
                }
            }
        }
        
        private string duration;
        public string Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                if (this.duration != value)
                {
                    this.duration = value;
                    NotifyPropertyChanged("Duration");
                }
            }
        }

        private string slope;
        public string Slope
        {
            get
            {
                return this.slope;
            }
            set
            {
                if (this.slope != value)
                {
                    this.slope = value;
                    NotifyPropertyChanged("Slope");
                }
            }
        }

        private bool valid;
        /// <summary>
        /// Computed fresh on each read by running the indexer for all three fields, so it does not
        /// depend on which fields WPF has already validated; e.g. Frequency "0" yields an error
        /// string and Valid is false.
        /// </summary>
        public bool Valid
        {
            get
            {
                return this["Frequency"] == null && this["Duration"] == null && this["Slope"] == null;
            }
        }
        public string Error
        {
            get 
            {
                return null; 
            }
        }
        public string this[string name]
        {
            get
            {
                string result = null;
                valid = true; // Each time simply assume valid; if invalid will be set by below switch code.

                double xVar = 0;
                switch (name)
                {
                    case "Frequency":
                        try
                        {
                            xVar = Convert.ToDouble(this.frequency);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // Breaking inside catch leaves the switch at once, so the range test
                            // is skipped for text that did not parse.
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Frequency must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "Duration":
                        try
                        {
                            xVar = Convert.ToDouble(this.duration);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Duration must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "Slope":
                        try
                        {
                            xVar = Convert.ToDouble(this.slope);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Amplitude Increasing Slope must be not less than zero.";
                            valid = false;
                        }
                        break;
                    default:
                        break;
                }
                return result;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called only from setters that saw a changed value; with no subscribers nothing is
        /// raised.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(str));
        }
    }
}
