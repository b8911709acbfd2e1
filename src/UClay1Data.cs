/*
 * Holds the soil-material parameters as text, as typed into a form, and checks each one on request
 * through the IDataErrorInfo indexer. Each property setter stores the raw string and raises
 * PropertyChanged only when the text actually changes, so a bound view can re-read it and ask the
 * indexer for its error message. The indexer parses the named field, applies that field's range
 * rule and records the outcome in a shared set of failing field names. The Valid property reports
 * whether that set is empty. It therefore covers only fields that have been checked at least once
 * since they last changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace OpenSeesPL
{
    /// <summary>
    /// Every parameter is stored as a string rather than a number, so the user's unparsed input
    /// survives and can be reported as a parse error instead of being rejected at assignment.
    /// </summary>
    public class UClay1Data : IDataErrorInfo, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name, and does nothing when no handler is
        /// attached. The names passed in must match the property names exactly, or bound views will
        /// not refresh.
        /// </summary>
        void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// Each field below pairs with a property of the same pattern: the setter compares by
        /// string value and notifies only on a real change, so assigning "2.0" over "2.0" raises
        /// nothing, while "2" over "2.0" does.
        /// </summary>
        private String massDensity;
        public String MassDensity
        {
            get { return this.massDensity; }
            set
            {
                if (this.massDensity != value)
                {
                    this.massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }
        /// <summary>
        /// Kept as text like the others, but the indexer parses it as a whole integer, not a
        /// double.
        /// </summary>
        private String numberOfYieldSurfaces;
        public String NumberOfYieldSurfaces
        {
            get { return this.numberOfYieldSurfaces; }
            set
            {
                if (this.numberOfYieldSurfaces != value)
                {
                    this.numberOfYieldSurfaces = value;
                    NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
        }
        private String meanConfinement;
        public String MeanConfinement
        {
            get { return this.meanConfinement; }
            set
            {
                if (this.meanConfinement != value)
                {
                    this.meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }
        private String confinementDependenceCoeff;
        public String ConfinementDependenceCoeff
        {
            get { return this.confinementDependenceCoeff; }
            set
            {
                if (this.confinementDependenceCoeff != value)
                {
                    this.confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
        }
        private String gmax;
        public String Gmax
        {
            get { return this.gmax; }
            set
            {
                if (this.gmax != value)
                {
                    this.gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
        }
        private String bmax;
        public String Bmax
        {
            get { return this.bmax; }
            set
            {
                if (this.bmax != value)
                {
                    this.bmax = value;
                    NotifyPropertyChanged("Bmax");
                }
            }
        }
        private String peakShearStrain;
        public String PeakShearStrain
        {
            get { return this.peakShearStrain; }
            set
            {
                if (this.peakShearStrain != value)
                {
                    this.peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }
        private String frictionAngle;
        public String FrictionAngle
        {
            get { return this.frictionAngle; }
            set
            {
                if (this.frictionAngle != value)
                {
                    this.frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }
        private String cohesion;
        public String Cohesion
        {
            get { return this.cohesion; }
            set
            {
                if (this.cohesion != value)
                {
                    this.cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }
        private String fluidMassDensity;
        public String FluidMassDensity
        {
            get { return this.fluidMassDensity; }
            set
            {
                if (this.fluidMassDensity != value)
                {
                    this.fluidMassDensity = value;
                    NotifyPropertyChanged("FluidMassDensity");
                }
            }
        }
        private String combinedBulkModulus;
        public String CombinedBulkModulus
        {
            get { return this.combinedBulkModulus; }
            set
            {
                if (this.combinedBulkModulus != value)
                {
                    this.combinedBulkModulus = value;
                    NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
        }
        private String horizontalPermeability;
        public String HorizontalPermeability
        {
            get { return this.horizontalPermeability; }
            set
            {
                if (this.horizontalPermeability != value)
                {
                    this.horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");
                }
            }
        }
        private String verticalPermeability;
        public String VerticalPermeability
        {
            get { return this.verticalPermeability; }
            set
            {
                if (this.verticalPermeability != value)
                {
                    this.verticalPermeability = value;
                    NotifyPropertyChanged("VerticalPermeability");
                }
            }
        }
        /// <summary>
        /// Serves two roles. Inside the indexer it first tracks whether the current field passed,
        /// and it is then overwritten with the overall result. It starts as false, so Valid reads
        /// false until the indexer has been queried at least once.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Names of the fields whose last check failed. A name is added on failure and removed on
        /// success, so re-checking a corrected field clears it; duplicates cannot build up because
        /// this is a set.
        /// </summary>
        private HashSet<string> invalidFields = new HashSet<string>();
        /// <summary>
        /// True only when no field that has been checked is currently failing. A field that was
        /// never passed through the indexer counts as passing here.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
        }
        /// <summary>
        /// There is no object-level error; all messages are per field, through the indexer.
        /// </summary>
        public string Error { get { return null; } }
        /// <summary>
        /// Returns the error message for one property, or null when it passes. As a side effect it
        /// updates invalidFields and Valid, so data-binding clients that use IDataErrorInfo keep
        /// Valid current just by asking for messages. An unknown name matches no case, so it yields
        /// null and is simply removed from the set.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string msg = null;
                // Assume success. Each case below sets this to false when its field fails.
                this.valid = true;
                double tempdouble = 0.0;
                int tempint = 0;
                switch (name)
                {
                    case "MassDensity":
                        try { tempdouble = Convert.ToDouble(this.massDensity); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            // This break leaves the switch, not just the catch, so the range check
                            // is skipped after a parse failure and only one message is produced.
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Mass Density must be greater than zero."; this.valid = false; }
                        break;
                    case "MeanConfinement":
                        try { tempdouble = Convert.ToDouble(this.meanConfinement); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Reference Mean Confinement must be greater than zero."; this.valid = false; }
                        break;
                    // Unlike most fields, zero is allowed here: the rule is value >= 0, so "0"
                    // passes and "-0.1" fails.
                    case "ConfinementDependenceCoeff":
                        try { tempdouble = Convert.ToDouble(this.confinementDependenceCoeff); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        // Because the rule is only "not negative", an unset (null) field converts
                        // to 0.0 and passes.
                        if (tempdouble < 0.0) { msg = "Confinement Dependence Coeff. cannot be less than zero."; this.valid = false; }
                        break;
                    case "Gmax":
                        try { tempdouble = Convert.ToDouble(this.gmax); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Shear Modulus must be greater than zero."; this.valid = false; }
                        break;
                    case "Bmax":
                        try { tempdouble = Convert.ToDouble(this.bmax); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Bulk Modulus must be greater than zero."; this.valid = false; }
                        break;
                    // The friction angle also accepts zero, with only negatives rejected. No upper
                    // bound is checked, so "120" passes.
                    case "FrictionAngle":
                        try { tempdouble = Convert.ToDouble(this.frictionAngle); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble < 0.0) { msg = "Friction Angle cannot be less than zero."; this.valid = false; }
                        break;
                    case "PeakShearStrain":
                        try { tempdouble = Convert.ToDouble(this.peakShearStrain); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Peak Shear Strain must be greater than zero."; this.valid = false; }
                        break;
                    case "Cohesion":
                        try { tempdouble = Convert.ToDouble(this.cohesion); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        // Cohesion must be strictly positive, so "0" fails here even though a zero
                        // friction angle is accepted.
                        if (tempdouble <= 0.0) { msg = "Cohesion must be greater than zero."; this.valid = false; }
                        break;
                    case "FluidMassDensity":
                        try { tempdouble = Convert.ToDouble(this.fluidMassDensity); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Fluid Mass Density must be greater than zero."; this.valid = false; }
                        break;
                    case "CombinedBulkModulus":
                        try { tempdouble = Convert.ToDouble(this.combinedBulkModulus); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Combined Bulk Modulus must be greater than zero."; this.valid = false; }
                        break;
                    case "HorizontalPermeability":
                        try { tempdouble = Convert.ToDouble(this.horizontalPermeability); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Horizontal Permeability must be greater than zero."; this.valid = false; }
                        break;
                    case "VerticalPermeability":
                        try { tempdouble = Convert.ToDouble(this.verticalPermeability); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempdouble <= 0.0) { msg = "Vertical Permeability must be greater than zero."; this.valid = false; }
                        break;
                    // Parsed as an Int32, so text like "2.5" throws FormatException and yields
                    // "Please enter a number." A value beyond the Int32 range throws
                    // OverflowException and gives the same message. A null field converts to 0 and
                    // fails the rule that it must be at least 1.
                    case "NumberOfYieldSurfaces":
                        try { tempint = Convert.ToInt32(this.numberOfYieldSurfaces); }
                        catch (Exception)
                        {
                            msg = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (tempint < 1) { msg = "Number of Yield Surfaces cannot be less than 1."; this.valid = false; }
                        break;
                }
                // Records this field's outcome. For example, Gmax = "-3" parses to -3, fails the
                // range check and adds "Gmax". Setting it to "100" and querying again removes it.
                if (this.valid) invalidFields.Remove(name); else invalidFields.Add(name);
                // Turns the per-field flag into the aggregate. If Gmax passes but Cohesion failed
                // earlier and has not been re-checked, Valid is still false.
                this.valid = invalidFields.Count == 0;
                // Null means no error for this field. Otherwise this is the single message chosen
                // above.
                return msg;
            }
        }
    }
}
