/*
 * Holds twenty text inputs for an analysis as strings, checks each one on request, and tells
 * listeners when any of them changes. Each setter stores a new value and, through
 * NotifyPropertyChanged, raises a change event for that property and then for EnableApply. A
 * listener such as the binding engine then asks the string indexer for that field's error. The
 * indexer parses the text, applies the field's range rule, and records pass or fail in a shared
 * set of failed field names. Valid only reflects fields that have been checked at least once,
 * because a field is only added to or removed from that set when the indexer is called for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Implements IDataErrorInfo so each property can report its own error text, and
    /// INotifyPropertyChanged so bound controls refresh when a value changes.
    /// </summary>
    public class PushoverData: IDataErrorInfo, INotifyPropertyChanged
    {
        // Private data members
        private string totalNumberOfSteps;
        /// <summary>
        /// The inputs are kept as raw text, not numbers, so text that does not parse can still be
        /// stored, shown and reported as an error instead of being rejected at assignment.
        /// </summary>
        private string computationTime;
        private string timeStep;
        private string loadingDuration;
        private string loadingHeight;
        private string forceX;
        private string forceY;
        private string forceZ;
        private string momentX;
        private string momentY;
        private string momentZ;
        private string displacementX;
        private string displacementY;
        private string displacementZ;
        private string rotationX;
        private string rotationY;
        private string rotationZ;
        private string surfaceLoadX;
        private string surfaceLoadY;
        private string surfaceLoadZ;
        /// <summary>
        /// Set to true whenever a notifying property changes. Nothing in this class sets it back to
        /// false; only the public EnableApply setter can do that.
        /// </summary>
        private bool enableApply;
        /// <summary>
        /// Used as a scratch flag for the single field being checked inside the indexer, then
        /// overwritten with the result for the whole form. It starts false, so Valid is false until
        /// the indexer has run at least once.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Holds the names of fields whose most recent check failed. Because it is a set, failing
        /// the same field twice still leaves a single entry.
        /// </summary>
        private HashSet<string> invalidFields = new HashSet<string>();
        /// <summary>
        /// Backing delegate for the PropertyChanged event. It is read directly by the EnableApply
        /// setter and by NotifyPropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler propertyChangedHandler;

        ////////////////////////////////////////////////////////////////////////////////////////////////
        // Public properties (the widget controls will be bound to these)
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public string TotalNumberOfSteps
        {
            get { return totalNumberOfSteps; }
            // The comparison is by string value, so assigning identical text raises no events and
            // does not enable Apply. Null and the empty string count as different values.
            set { if (totalNumberOfSteps != value) { totalNumberOfSteps = value; NotifyPropertyChanged("TotalNumberOfSteps"); } }
        }
        public string ComputationTime
        { get { return computationTime; }
          set { if (computationTime != value) { computationTime = value; NotifyPropertyChanged("ComputationTime"); }
            }
        }
        public string TimeStep
        {
            get { return timeStep; }
            set { if (timeStep != value) { timeStep = value; NotifyPropertyChanged("TimeStep"); } }
        }
        public string LoadingDuration
        { 
            get { return loadingDuration; }
            set { if (loadingDuration != value) { loadingDuration = value; NotifyPropertyChanged("LoadingDuration"); }
        }
        }
        public string LoadingHeight
        {
            get { return loadingHeight; }
            set { if (loadingHeight != value) { loadingHeight = value; NotifyPropertyChanged("LoadingHeight"); } }
        }
        public string ForceX
        {
            get { return forceX; }
            set { if (forceX != value) { forceX = value; NotifyPropertyChanged("ForceX"); } }
        }
        public string ForceY
        {
            get { return forceY; }
            set { if (forceY != value) { forceY = value; NotifyPropertyChanged("ForceY"); } }
        }
        public string ForceZ
        {
            get { return forceZ; }
            set { if (forceZ != value) { forceZ = value; NotifyPropertyChanged("ForceZ"); } }
        }
        public string MomentX
        {
            get { return momentX; }
            set { if (momentX != value) { momentX = value; NotifyPropertyChanged("MomentX"); } }
        }
        public string MomentY
        {
            get { return momentY; }
            set { if (momentY != value) { momentY = value; NotifyPropertyChanged("MomentY"); } }
        }
        public string MomentZ
        {
            get { return momentZ; }
            set { if (momentZ != value) { momentZ = value; NotifyPropertyChanged("MomentZ"); } }
        }
        public string DisplacementX
        {
            get { return displacementX; }
            set { if (displacementX != value) { displacementX = value; NotifyPropertyChanged("DisplacementX"); } }
        }
        public string DisplacementY
        {
            get { return displacementY; }
            set { if (displacementY != value) { displacementY = value; NotifyPropertyChanged("DisplacementY"); } }
        }
        public string DisplacementZ
        {
            get { return displacementZ; }
            set { if (displacementZ != value) { displacementZ = value; NotifyPropertyChanged("DisplacementZ"); } }
        }
        public string RotationX
        {
            get { return rotationX; }
            set { if (rotationX != value) { rotationX = value; NotifyPropertyChanged("RotationX"); } }
        }
        public string RotationY
        {
            get { return rotationY; }
            set { if (rotationY != value) { rotationY = value; NotifyPropertyChanged("RotationY"); } }
        }
        public string RotationZ
        {
            get { return rotationZ; }
            set { if (rotationZ != value) { rotationZ = value; NotifyPropertyChanged("RotationZ"); } }
        }
        public string SurfaceLoadX
        {
            get { return surfaceLoadX; }
            set { if (surfaceLoadX != value) { surfaceLoadX = value; NotifyPropertyChanged("SurfaceLoadX"); } }
        }
        public string SurfaceLoadY
        {
            get { return surfaceLoadY; }
            set { if (surfaceLoadY != value) { surfaceLoadY = value; NotifyPropertyChanged("SurfaceLoadY"); } }
        }
        public string SurfaceLoadZ
        {
            get { return surfaceLoadZ; }
            set { if (surfaceLoadZ != value) { surfaceLoadZ = value; NotifyPropertyChanged("SurfaceLoadZ"); } }
        }

        public bool EnableApply
        {
            get { return enableApply; }
            set
            {
                // Raises the event directly instead of calling NotifyPropertyChanged. Setting
                // EnableApply to false therefore stays false and is not flipped back to true. The
                // event is raised even when the value is unchanged.
                enableApply = value;
                if (propertyChangedHandler != null)
                {
                    propertyChangedHandler(this, new PropertyChangedEventArgs(nameof(EnableApply)));
                }
            }
        }
        public bool Valid
        { 
            get 
            {
                // Returns the result cached by the last indexer call. It is not recomputed here.
                return valid;
            }
        }

        public string Error
        {
            // Null means there is never an object-level error; all errors are reported per
            // property through the indexer.
            get { return null; }
        }
        public string this[string name]
        {
            get
            {
                string message = null;
                // Each call begins by assuming the named field passes. Only a failed parse or a
                // broken range rule sets this flag to false.
                valid = true;
                double dblValue = 0;
                int intValue = 0;

                // Validate the properties that can be edited
                switch (name)
                {
                    case nameof(TotalNumberOfSteps):
                        // Convert.ToInt32 treats a null string as 0, so an unset field gets past
                        // this parse and then fails the greater-than-zero check. Empty text or
                        // "1.5" throws FormatException, and "3000000000" throws OverflowException;
                        // both are caught below.
                        try { intValue = Convert.ToInt32(totalNumberOfSteps); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";
                            valid = false;
                            // Leaving the switch here skips the range check. Without it, intValue
                            // would still be 0 and the range message would replace "Please enter a
                            // number."
                            break;
                        }
                        
                        // For example, "0" and "-5" fail with the range message, while "10"
                        // passes.
                        if (intValue <= 0)
                        {
                            message = "Total Number of Steps must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case nameof(ComputationTime):
                        try { dblValue = Convert.ToDouble(computationTime); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";
                            valid = false;
                            break;
                        }

                        // The value must be strictly positive, so "0" fails and "0.001" passes.
                        if (dblValue <= 0)
                        {
                            message = "Computation Time must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case nameof(TimeStep):
                        try { dblValue = Convert.ToDouble(timeStep); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        
                        // The time step must be strictly positive, like the computation time. No
                        // relation between the two values is checked.
                        if (dblValue <= 0)
                        {
                            message = "Time Step must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case nameof(LoadingDuration):
                        try { dblValue = Convert.ToDouble(loadingDuration); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        
                        if (dblValue <= 0)
                        {
                            message = "Loading Duration must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case nameof(LoadingHeight):
                        try { dblValue = Convert.ToDouble(loadingHeight); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        
                        // Unlike the fields above, zero is allowed here. "0" passes and "-0.1"
                        // fails.
                        if (dblValue < 0)
                        {
                            message = "Loading Height cannot be less than zero.";
                            valid = false;
                        }
                        break;

                    case nameof(ForceX):
                        // Force, moment, displacement, rotation and surface-load fields are only
                        // required to parse. Negative values and zero are accepted, and a null
                        // field passes as 0. No break is needed in the catch, because nothing
                        // follows the parse in these cases.
                        try { dblValue = Convert.ToDouble(forceX); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                           
                            valid = false;
                        }
                        break;

                    case nameof(ForceY):
                        try { dblValue = Convert.ToDouble(forceY); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(ForceZ):
                        try { dblValue = Convert.ToDouble(forceZ); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(MomentX):
                        try { dblValue = Convert.ToDouble(momentX); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(MomentY):
                        try { dblValue = Convert.ToDouble(momentY); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                           
                            valid = false;
                        }
                        break;

                    case nameof(MomentZ):
                        try { dblValue = Convert.ToDouble(momentZ); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(DisplacementX):
                        try { dblValue = Convert.ToDouble(displacementX); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                          
                            valid = false;
                        }
                        break;

                    case nameof(DisplacementY):
                        try { dblValue = Convert.ToDouble(displacementY); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(DisplacementZ):
                        try { dblValue = Convert.ToDouble(displacementZ); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                           
                            valid = false;
                        }
                        break;

                    case nameof(RotationX):
                        try { dblValue = Convert.ToDouble(rotationX); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(RotationY):
                        try { dblValue = Convert.ToDouble(rotationY); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(RotationZ):
                        try { dblValue = Convert.ToDouble(rotationZ); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                           
                            valid = false;
                        }
                        break;

                    case nameof(SurfaceLoadX):
                        try { dblValue = Convert.ToDouble(surfaceLoadX); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(SurfaceLoadY):
                        try { dblValue = Convert.ToDouble(surfaceLoadY); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                            
                            valid = false;
                        }
                        break;

                    case nameof(SurfaceLoadZ):
                        try { dblValue = Convert.ToDouble(surfaceLoadZ); }
                        catch (Exception ex)
                        {
                            message = "Please enter a number.";                           
                            valid = false;
                        }
                        break;                    
                    // A name with no rule is reported as valid. The bookkeeping below then removes
                    // that name from the failed set, which has no effect if it was never there.
                    default:
                        break;
                }

                // Records this field's result, then turns the flag into the form-wide result. For
                // example, if ForceX failed earlier and TimeStep now passes, the set is still
                // {ForceX}, its count is 1, and Valid stays false until ForceX is checked again
                // and passes.
                if (valid) invalidFields.Remove(name); else invalidFields.Add(name);
                valid = invalidFields.Count == 0;

                // Null tells the binding engine there is no error for this field. A non-null
                // message marks the bound control as invalid.
                return message;
            }
        }

        /// <summary>
        /// Custom accessors that update the handler without a lock. Each pass reads the current
        /// delegate, builds a new one from it, and swaps it in only if the field still holds what
        /// was read. If another thread changed the field in between, CompareExchange returns that
        /// newer delegate and the loop tries again.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this.propertyChangedHandler;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Combine returns a new delegate and leaves handler2 unchanged, so a
                    // failed swap leaves nothing half-updated. Combining with a null value yields
                    // the existing handler.
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, handler2);
                }
                while (handler != handler2);

            }
            remove
            {
                PropertyChangedEventHandler handler = this.propertyChangedHandler;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Remove takes out the last matching subscription. If the value was
                    // never added, the same delegate comes back and the swap leaves the field as
                    // it was.
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Called by every text property setter after the value has changed.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            // Notify changes and enable the apply button when data is updated
            if (propertyChangedHandler != null)
            {
                // The property's own event is raised first, so listeners such as validation see
                // the new value before the EnableApply change is announced.
                propertyChangedHandler(this, new PropertyChangedEventArgs(str));
                // Apply is only enabled when there is at least one subscriber. Values assigned
                // before anything subscribes change the data but leave enableApply untouched.
                enableApply = true;
                // Sets the field and raises the event by hand instead of using the EnableApply
                // setter. The result is the same single EnableApply notification.
                propertyChangedHandler(this, new PropertyChangedEventArgs(nameof(EnableApply)));
            }
        }
    }
}
