/*
 * Holds a soil material's parameters as editable text, raises change notifications when a value is
 * replaced, and validates each field on demand through the IDataErrorInfo indexer. Most parameters
 * are kept as strings, so text that does not parse can be stored and reported rather than rejected
 * when it is assigned. A property setter raises PropertyChanged with the same name the indexer
 * uses as a case label. A listener that then reads the indexer with that name gets the field's
 * text parsed, its range checked, and either a message or null back. The indexer records the names
 * of failing fields in a shared set and recomputes the read-only Valid flag from that set after
 * every check.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace OpenSeesPL
{
    /// <summary>
    /// Implements both interfaces, so one object supplies its own values, its change events and its
    /// per-field error text. The state that decides validity lives in invalidFields and changes
    /// only when the indexer is read, never when a property is set.
    /// </summary>
    public class USand2AData : IDataErrorInfo, INotifyPropertyChanged
    {
        #region IDataErrorInfo Members

        /// <summary>
        /// The second contraction and dilation parameters are stored as doubles, unlike the other
        /// numbered parameters. Their properties therefore cannot hold text that fails to parse,
        /// and the indexer has no case for them.
        /// </summary>
        private double contrationParameter2, dilationParameter2;
        /// <summary>
        /// These public fields are read and written directly: assigning them raises no
        /// PropertyChanged event, and the indexer never checks them.
        /// </summary>
        public bool Advanced;
        public int dTmax;
        public double vVucetic, peakShear, ResidualShear;
        public bool ContractionRule2;

        /// <summary>
        /// Backing text for the validated properties. Each holds exactly what was entered, which
        /// may be null or not numeric, until the indexer parses it.
        /// </summary>
        private string bmax;
        private string numberOfYieldSurfaces;
        private string combinedBulkModulus;
        private string confinementDependenceCoeff;
        private string contrationParameter1;
        private string contrationParameter3;
        private string dilationParameter1;
        private string dilationParameter3;
        private string fluidMassDensity;
        private string frictionAngle;

        private string cohesion;
        private string gmax;
        private string horizontalPermeability;
        private string massDensity;
        private string meanConfinement;
        private string peakShearStrain;

        private string phaseTransformationAngle;
        /// <summary>
        /// Starts as false, so Valid reads false until the indexer has been read at least once and
        /// no failing field remains in invalidFields.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Names of fields whose last check failed. Because it is a set, checking the same failing
        /// field twice keeps a single entry. A name is cleared only by a later check of that same
        /// name.
        /// </summary>
        private readonly HashSet<string> invalidFields = new HashSet<string>();
        private string verticalPermeability;


 
        /// <summary>
        /// Like every property setter below, this compares the old and new values first, so
        /// assigning an equal value raises no event. For the string properties the comparison is by
        /// content, so entering "5" over "5" is silent.
        /// </summary>
        public double c2
        {
            get { return this.contrationParameter2; }
            set
            {
                if (this.contrationParameter2 != value)
                {
                    this.contrationParameter2 = value;
                    this.NotifyPropertyChanged("c2");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as c2, with the event carrying the name "d2". The indexer has
        /// no case for "d2" and returns null for it.
        /// </summary>
        public double d2
        {
            get { return this.dilationParameter2; }
            set
            {
                if (this.dilationParameter2 != value)
                {
                    this.dilationParameter2 = value;
                    this.NotifyPropertyChanged("d2");
                }
            }
        }

        /// <summary>
        /// The name passed to NotifyPropertyChanged must match the indexer's case label exactly.
        /// Otherwise a listener that re-queries the indexer with this name would get no check and a
        /// null result.
        /// </summary>
        public string MassDensity
        {
            get { return this.massDensity; }
            set
            {
                if (this.massDensity != value)
                {
                    this.massDensity = value;
                    this.NotifyPropertyChanged("MassDensity");
                }
            }
        }

        /// <summary>
        /// The indexer validates this as a whole number, not a double. Text such as "2.5" is
        /// rejected here, although the double-valued fields accept it.
        /// </summary>
        public string NumberOfYieldSurfaces
        {
            get { return this.numberOfYieldSurfaces; }
            set
            {
                if (this.numberOfYieldSurfaces != value)
                {
                    this.numberOfYieldSurfaces = value;
                    this.NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
        }

        public string MeanConfinement
        {
            get { return this.meanConfinement; }
            set
            {
                if (this.meanConfinement != value)
                {
                    this.meanConfinement = value;
                    this.NotifyPropertyChanged("MeanConfinement");
                }
            }
        }


        public string ConfinementDependenceCoeff
        {
            get { return this.confinementDependenceCoeff; }
            set
            {
                if (this.confinementDependenceCoeff != value)
                {
                    this.confinementDependenceCoeff = value;
                    this.NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
        }

        public string Gmax
        {
            get { return this.gmax; }
            set
            {
                if (this.gmax != value)
                {
                    this.gmax = value;
                    this.NotifyPropertyChanged("Gmax");
                }
            }
        }

        public string Bmax
        {
            get { return this.bmax; }
            set
            {
                if (this.bmax != value)
                {
                    this.bmax = value;
                    this.NotifyPropertyChanged("Bmax");
                }
            }
        }

        public string PeakShearStrain
        {
            get { return this.peakShearStrain; }
            set
            {
                if (this.peakShearStrain != value)
                {
                    this.peakShearStrain = value;
                    this.NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }


        public string FrictionAngle
        {
            get { return this.frictionAngle; }
            set
            {
                if (this.frictionAngle != value)
                {
                    this.frictionAngle = value;
                    this.NotifyPropertyChanged("FrictionAngle");
                }
            }
        }

        public string Cohesion
        {
            get { return this.cohesion; }
            set
            {
                if (this.cohesion != value)
                {
                    this.cohesion = value;
                    this.NotifyPropertyChanged("Cohesion");
                }
            }
        }

        public string FluidMassDensity
        {
            get { return this.fluidMassDensity; }
            set
            {
                if (this.fluidMassDensity != value)
                {
                    this.fluidMassDensity = value;
                    this.NotifyPropertyChanged("FluidMassDensity");
                }
            }
        }

        public string CombinedBulkModulus
        {
            get { return this.combinedBulkModulus; }
            set
            {
                if (this.combinedBulkModulus != value)
                {
                    this.combinedBulkModulus = value;
                    this.NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
        }

        public string HorizontalPermeability
        {
            get { return this.horizontalPermeability; }
            set
            {
                if (this.horizontalPermeability != value)
                {
                    this.horizontalPermeability = value;
                    this.NotifyPropertyChanged("HorizontalPermeability");
                }
            }
        }

        public string VerticalPermeability
        {
            get { return this.verticalPermeability; }
            set
            {
                if (this.verticalPermeability != value)
                {
                    this.verticalPermeability = value;
                    this.NotifyPropertyChanged("VerticalPermeability");
                }
            }
        }

        public string PhaseTransformationAngle
        {
            get { return this.phaseTransformationAngle; }
            set
            {
                if (this.phaseTransformationAngle != value)
                {
                    this.phaseTransformationAngle = value;
                    this.NotifyPropertyChanged("PhaseTransformationAngle");
                }
            }
        }

        public string ContrationParameter1
        {
            get { return this.contrationParameter1; }
            set
            {
                if (this.contrationParameter1 != value)
                {
                    this.contrationParameter1 = value;
                    this.NotifyPropertyChanged("ContrationParameter1");
                }
            }
        }


        public string ContrationParameter3
        {
            get { return this.contrationParameter3; }
            set
            {
                if (this.contrationParameter3 != value)
                {
                    this.contrationParameter3 = value;
                    this.NotifyPropertyChanged("ContrationParameter3");
                }
            }
        }

        public string DilationParameter1
        {
            get { return this.dilationParameter1; }
            set
            {
                if (this.dilationParameter1 != value)
                {
                    this.dilationParameter1 = value;
                    this.NotifyPropertyChanged("DilationParameter1");
                }
            }
        }

        public string DilationParameter3
        {
            get { return this.dilationParameter3; }
            set
            {
                if (this.dilationParameter3 != value)
                {
                    this.dilationParameter3 = value;
                    this.NotifyPropertyChanged("DilationParameter3");
                }
            }
        }

        /// <summary>
        /// Read-only view of the flag the indexer recomputes. Fields never queried through the
        /// indexer do not affect it, so Valid can be true while some field still holds text that
        /// does not parse.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
        }

        /// <summary>
        /// The object-level IDataErrorInfo error. Returning null means no error is reported for the
        /// object as a whole; errors are reported only per field.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Validates one field, named by its property name, and returns the message to show, or
        /// null if it passes. Each read first clears the name from invalidFields and re-adds it
        /// only on failure, so the set follows the current text. Example: Gmax "abc" leaves the set
        /// as {Gmax} with Valid false. A later check of Bmax "5" leaves the set unchanged. A check
        /// of Gmax "100" then empties it, and Valid becomes true.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                // Removing the name before checking lets a field that now passes drop out of the
                // set. Names with no case below are removed and never re-added, so they count as
                // valid.
                invalidFields.Remove(name);

                // val serves the double-valued fields and i the single integer field. Both start
                // at zero, and each case assigns the one it needs before testing it.
                double val = 0;
                int i=0;

                switch (name)
                {

                    case "MassDensity":
                        try
                        {
                            val = Convert.ToDouble(this.massDensity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            // This break leaves the switch from inside the catch, so the range
                            // test is skipped and only the parse message is returned.
                            break;
                        }

                        // Strict lower bound: "0" and negative values fail here, while "12.5"
                        // passes with result still null.
                        if (val <= 0)
                        {
                            result = "Mass Density must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    // Same parse-then-range sequence as MassDensity. The message names the
                    // reference mean confinement, and a null field fails on the zero bound.
                    case "MeanConfinement":
                        try
                        {
                            val = Convert.ToDouble(this.meanConfinement);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Reference Mean Confinement must be greater than zero.";
                            this.valid = false;
                        }

                        break;



                    case "ConfinementDependenceCoeff":
                        try
                        {
                            val = Convert.ToDouble(this.confinementDependenceCoeff);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        // Unlike the strictly positive fields, zero is accepted here and only
                        // negative values fail. A null string converts to 0 and therefore passes.
                        if (val < 0)
                        {
                            result = "Confinement Dependence Coeff. must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    // Gmax and Bmax below follow the strictly positive rule, so a modulus of "0"
                    // is reported even though it parses.
                    case "Gmax":
                        try
                        {
                            val = Convert.ToDouble(this.gmax);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Shear Modulus must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "Bmax":
                        try
                        {
                            val = Convert.ToDouble(this.bmax);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Bulk Modulus must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "FrictionAngle":
                        try
                        {
                            val = Convert.ToDouble(this.frictionAngle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        // The friction angle must be strictly positive, whereas
                        // PhaseTransformationAngle further down may be zero.
                        if (val <= 0)
                        {
                            result = "Friction Angle must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "Cohesion":
                        try
                        {
                            val = Convert.ToDouble(this.cohesion);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        // Cohesion accepts zero: "0" returns null, while "-1" returns the message.
                        if (val < 0)
                        {
                            result = "Cohesion cannot be less than zero.";
                            this.valid = false;
                        }

                        break;

                    // Peak shear strain uses the same strict bound. A value such as "0.1" passes,
                    // and no upper limit is checked.
                    case "PeakShearStrain":
                        try
                        {
                            val = Convert.ToDouble(this.peakShearStrain);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Peak Shear Strain must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "FluidMassDensity":
                        try
                        {
                            val = Convert.ToDouble(this.fluidMassDensity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Fluid Mass Density must be greater than zero.";
                            this.valid = false;
                        }

                        break;


                    case "CombinedBulkModulus":
                        try
                        {
                            val = Convert.ToDouble(this.combinedBulkModulus);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Combined Bulk Modulus must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    // Horizontal and vertical permeability are checked separately with the same
                    // strictly positive rule. A failure in one leaves the other's entry in
                    // invalidFields untouched.
                    case "HorizontalPermeability":
                        try
                        {
                            val = Convert.ToDouble(this.horizontalPermeability);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val <= 0)
                        {
                            result = "Horizontal Permeability must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "VerticalPermeability":
                        try
                        {
                            val = Convert.ToDouble(this.verticalPermeability);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }


                        if (val <= 0)
                        {
                            result = "Vertical Permeability must be greater than zero.";
                            this.valid = false;
                        }

                        break;

                    case "PhaseTransformationAngle":
                        try
                        {
                            val = Convert.ToDouble(this.phaseTransformationAngle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }


                        // Zero is allowed here, so "0" passes while "-5" is reported.
                        if (val < 0)
                        {
                            result = "Phase Transformation Angle must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    // All the numbered contraction and dilation cases share the non-negative rule.
                    // Only parameters 1 and 3 appear in the switch, because the second parameters
                    // are the double-valued c2 and d2.
                    case "ContrationParameter1":
                        try
                        {
                            val = Convert.ToDouble(this.contrationParameter1);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val < 0)
                        {
                            result = "Contration Parameter 1 must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    case "ContrationParameter3":
                        try
                        {
                            val = Convert.ToDouble(this.contrationParameter3);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val < 0)
                        {
                            result = "Contration Parameter 3 must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    case "DilationParameter1":
                        try
                        {
                            val = Convert.ToDouble(this.dilationParameter1);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val < 0)
                        {
                            result = "Dlation Parameter 1 must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    case "DilationParameter3":
                        try
                        {
                            val = Convert.ToDouble(this.dilationParameter3);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }

                        if (val < 0)
                        {
                            result = "Dilation Parameter 3 must not be less than zero.";
                            this.valid = false;
                        }

                        break;

                    // This case parses into i rather than val and is the only integer field in the
                    // switch.
                    case "NumberOfYieldSurfaces":
                    try
                    {
                        // Convert.ToInt32 throws for decimal text and for values beyond the int
                        // range, and both are caught below. A null string converts to 0 and then
                        // fails the lower bound.
                        i = Convert.ToInt32(this.numberOfYieldSurfaces);
                    }
                    catch (Exception)
                    {
                    result = "Please enter a number.";
                    this.valid = false;
                    break;
                    }


                    // At least one surface is required: "0" or "-3" fail here, while "20" passes.
                    if (i < 1)
                    {
                        result = "Number of Yield Surfaces cannot be less than 1.";
                        this.valid = false;
                    }

                        break;




                }
                // Recording the failure after the switch covers both the parse failures and the
                // range failures with one test, whichever case produced the message.
                if (result != null)
                    invalidFields.Add(name);
                // This assignment decides the final value of valid on every path through the
                // switch. Valid reflects every field whose last check failed, not just the field
                // checked now.
                valid = invalidFields.Count == 0;
                return result;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised only by the property setters; the public fields and the indexer never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets each setter raise the event by passing just its property name.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            // Skips raising when there are no subscribers, since invoking a null delegate would
            // throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        #endregion
    }
}
