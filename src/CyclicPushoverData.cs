/*
 * Holds two text inputs for a cyclic pushover run, the first-cycle step count and the per-cycle
 * step increment, and checks that each is a positive integer through IDataErrorInfo. The setters
 * raise PropertyChanged only when the text changes. Binding calls the indexer once per property.
 * The indexer records each failing property in a shared set, so Valid reflects every field checked
 * so far rather than only the last one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace OpenSeesPL
{
    public class CyclicPushoverData : IDataErrorInfo, INotifyPropertyChanged
    {
        private string numberOfStepsAt1stCycle;

        public string NumberOfStepsAt1stCycle
        {
            get { return numberOfStepsAt1stCycle; }
            set
            {
                if (numberOfStepsAt1stCycle != value)
                {
                    numberOfStepsAt1stCycle = value;
                    this.NotifyPropertyChanged("NumberOfStepsAt1stCycle");
                }
            }
        }

        private string stepIncrement;

        public string StepIncrement
        {
            get { return stepIncrement; }
            set
            {
                if (stepIncrement != value)
                {
                    stepIncrement = value;
                    this.NotifyPropertyChanged("StepIncrement");
                }
            }
        }

        private bool valid;
        /// <summary>
        /// Names of properties whose last check failed; as a set, a field that fails twice is still
        /// counted once.
        /// </summary>
        private HashSet<string> invalidFields = new HashSet<string>();

        /// <summary>
        /// Refreshed only when the indexer runs, so it reflects the latest check of each field, not
        /// the current text.
        /// </summary>
        public bool Valid { get { return this.valid; } }

        public String Error
        {
            // Null means no object-level error; all messages come from the per-property indexer.
            get { return null; }
        }

        public String this[string name]
        {
            get
            {
                String result = null;
                valid = true;
                int number = 0;

                switch (name)
                {
                    case "NumberOfStepsAt1stCycle":
                        try
                        {
                            // Null text converts to 0 and fails the positive check below; empty or
                            // non-integer text such as "2.5" throws and is reported as not a
                            // number.
                            number = Convert.ToInt32(this.numberOfStepsAt1stCycle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // Leaves the switch so the range check is skipped for text that did
                            // not parse.
                            break;
                        }
                        if (number <= 0)
                        {
                            result = "Number of Steps for the First Cycle must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "StepIncrement":
                        try
                        {
                            number = Convert.ToInt32(this.stepIncrement);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (number <= 0)
                        {
                            result = "Step Increment per Cycle must be greater than zero.";
                            valid = false;
                        }
                        break;
                }
                // A name not handled by the switch keeps valid true and is only removed from the
                // set, which changes nothing.
                if (valid) invalidFields.Remove(name); else invalidFields.Add(name);
                valid = invalidFields.Count == 0;
                return result;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
