/*
 * Holds the twenty input values of a soil material as raw text and checks each one for a user
 * interface that binds to it through the standard data-binding interfaces. Each property setter
 * stores the text and raises PropertyChanged only when the text actually changes. The string
 * indexer parses the stored text on demand and returns null when the text is acceptable, or a
 * message describing the problem. Valid runs that same indexer over every property name in turn,
 * so one set of rules decides both the per-field messages and the overall verdict.
 */
using System;
using System.ComponentModel;


namespace OpenSeesPL {
    /// <summary>
    /// Implements IDataErrorInfo for per-property error text and INotifyPropertyChanged so edits
    /// reach bound controls. Keeping every value as a string means text that is not a number can
    /// still be stored and then reported on by the indexer, instead of being lost at assignment.
    /// </summary>
    public class USand1AData : IDataErrorInfo, INotifyPropertyChanged {
        /// <summary>
        /// Backing fields for the properties below, all null until set. The indexer parses these
        /// fields directly rather than going through the properties, so a check always sees the
        /// last stored text.
        /// </summary>
        string massDensity;
        string numberOfYieldSurfaces;
        string meanConfinement;
        string confinementDependenceCoeff;
        string gmax;
        string bmax;
        string peakShearStrain;
        string frictionAngle;
        string cohesion;
        string fluidMassDensity;
        string combinedBulkModulus;
        string horizontalPermeability;
        string verticalPermeability;
        string phaseTransformationAngle;
        string contrationParameter;
        string dilationParameter1;
        string dilationParameter2;
        string liquefactionParameter1;
        string liquefactionParameter2;
        string liquefactionParameter3;
        /// <summary>
        /// Written by every indexer lookup: reset to true at its start and set to false when that
        /// lookup yields a message. It therefore reflects only the single property most recently
        /// checked, not the whole object; the Valid property computes its answer separately.
        /// </summary>
        bool valid = false;
        /// <summary>
        /// MassDensity.
        /// </summary>
        public string MassDensity {
            // The inequality test is an ordinary string comparison, so assigning the same text
            // again, or null over null, raises no event; listeners are only notified when the
            // stored text differs.
            set {
                if (massDensity != value) {
                    massDensity = value;
                    // The string passed here must match the property name exactly for a binding to
                    // refresh, and the same text is used as the case label in the indexer and as
                    // an entry in the Valid list.
                    NotifyPropertyChanged("MassDensity");
                }
            }
            get {
                return massDensity;
            }
        }
        /// <summary>
        /// NumberOfYieldSurfaces.
        /// </summary>
        public string NumberOfYieldSurfaces {
            set {
                if (numberOfYieldSurfaces != value) {
                    numberOfYieldSurfaces = value;
                    NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
            get {
                return numberOfYieldSurfaces;
            }
        }
        /// <summary>
        /// ReferenceMeanConfinement.
        /// </summary>
        public string MeanConfinement {
            set {
                if (meanConfinement != value) {
                    meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
            get {
                return meanConfinement;
            }
        }
        /// <summary>
        /// ConfinementDependenceCoeff.
        /// </summary>
        public string ConfinementDependenceCoeff {
            set {
                if (confinementDependenceCoeff != value) {
                    confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
            get {
                return confinementDependenceCoeff;
            }
        }
        /// <summary>
        /// Gmax.
        /// </summary>
        public string Gmax {
            set {
                if (gmax != value) {
                    gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
            get {
                return gmax;
            }
        }

        /// <summary>
        /// Bmax.
        /// </summary>
        public string Bmax {
            set {
                if (bmax != value) {
                    bmax = value;
                    NotifyPropertyChanged("Bmax");
                }
            }
            get {
                return bmax;
            }
        }
        /// <summary>
        /// PeakShearStrain.
        /// </summary>
        public string PeakShearStrain {
            set {
                if (peakShearStrain != value) {
                    peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
            get {
                return peakShearStrain;
            }
        }
        /// <summary>
        /// FrictionAngle.
        /// </summary>
        public string FrictionAngle {
            set {
                if (frictionAngle != value) {
                    frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
            get {
                return frictionAngle;
            }
        }
        /// <summary>
        /// Cohesion.
        /// </summary>
        public string Cohesion {
            set {
                if (cohesion != value) {
                    cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
            get {
                return cohesion;
            }
        }
        /// <summary>
        /// FluidMassDensity.
        /// </summary>
        public string FluidMassDensity {
            set {
                if (fluidMassDensity != value) {
                    fluidMassDensity = value;
                    NotifyPropertyChanged("FluidMassDensity");
                }
            }
            get {
                return fluidMassDensity;
            }
        }
        /// <summary>
        /// CombinedBulkModulus.
        /// </summary>
        public string CombinedBulkModulus {
            set {
                if (combinedBulkModulus != value) {
                    combinedBulkModulus = value;
                    NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
            get {
                return combinedBulkModulus;
            }
        }
        /// <summary>
        /// HorizontalPermeability.
        /// </summary>
        public string HorizontalPermeability {
            set {
                if (horizontalPermeability != value) {
                    horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");
                }
            }
            get {
                return horizontalPermeability;
            }
        }
        /// <summary>
        /// VerticalPermeability.
        /// </summary>
        public string VerticalPermeability {
            set {
                if (verticalPermeability != value) {
                    verticalPermeability = value;
                    NotifyPropertyChanged("VerticalPermeability");
                }
            }
            get {
                return verticalPermeability;
            }
        }
        /// <summary>
        /// PhaseTransformationAngle.
        /// </summary>
        public string PhaseTransformationAngle {
            set {
                if (phaseTransformationAngle != value) {
                    phaseTransformationAngle = value;
                    NotifyPropertyChanged("PhaseTransformationAngle");
                }
            }
            get {
                return phaseTransformationAngle;
            }
        }
        /// <summary>
        /// ContractionParameter.
        /// </summary>
        public string ContrationParameter {
            // The spelling ContrationParameter is shared by the property, the notification string,
            // the indexer case and the Valid list; renaming any one of them alone would break the
            // match between them.
            set {
                if (contrationParameter != value) {
                    contrationParameter = value;
                    NotifyPropertyChanged("ContrationParameter");
                }
            }
            get {
                return contrationParameter;
            }
        }
        /// <summary>
        /// DilationParameter1.
        /// </summary>
        public string DilationParameter1 {
            set {
                if (dilationParameter1 != value) {
                    dilationParameter1 = value;
                    NotifyPropertyChanged("DilationParameter1");
                }
            }
            get {
                return dilationParameter1;
            }
        }
        /// <summary>
        /// DilationParameter2.
        /// </summary>
        public string DilationParameter2 {
            set {
                if (dilationParameter2 != value) {
                    dilationParameter2 = value;
                    NotifyPropertyChanged("DilationParameter2");
                }
            }
            get {
                return dilationParameter2;
            }
        }
        /// <summary>
        /// LiquefactionParameter1.
        /// </summary>
        public string LiquefactionParameter1 {
            set {
                if (liquefactionParameter1 != value) {
                    liquefactionParameter1 = value;
                    NotifyPropertyChanged("LiquefactionParameter1");
                }
            }
            get {
                return liquefactionParameter1;
            }
        }
        /// <summary>
        /// LiquefactionParameter2.
        /// </summary>
        public string LiquefactionParameter2 {
            set {
                if (liquefactionParameter2 != value) {
                    liquefactionParameter2 = value;
                    NotifyPropertyChanged("LiquefactionParameter2");
                }
            }
            get {
                return liquefactionParameter2;
            }
        }
        /// <summary>
        /// LiquefactionParameter3.
        /// </summary>
        public string LiquefactionParameter3 {
            set {
                if (liquefactionParameter3 != value) {
                    liquefactionParameter3 = value;
                    NotifyPropertyChanged("LiquefactionParameter3");
                }
            }
            get {
                return liquefactionParameter3;
            }
        }
        /// <summary>
        /// Returns true only when the indexer gives null for every one of the twenty names,
        /// stopping at the first name whose check returns a message. Because it calls the indexer
        /// each time, it reflects the text stored at the moment of the call, not any earlier
        /// result.
        /// </summary>
        public bool Valid {
            get {
                // Each entry must equal a case label in the indexer exactly; a name that matches
                // no case falls through the switch and returns null, which this loop treats as
                // acceptable. The order here only decides which failing property ends the loop
                // first.
                string[] names = { "MassDensity", "NumberOfYieldSurfaces", "MeanConfinement",
                    "ConfinementDependenceCoeff", "Gmax", "Bmax", "PeakShearStrain", "FrictionAngle",
                    "Cohesion", "FluidMassDensity", "CombinedBulkModulus", "HorizontalPermeability",
                    "VerticalPermeability", "PhaseTransformationAngle", "ContrationParameter",
                    "DilationParameter1", "DilationParameter2", "LiquefactionParameter1",
                    "LiquefactionParameter2", "LiquefactionParameter3" };
                foreach (string n in names) {
                    // Any non-null result, whether from a parse failure or a range failure, makes
                    // the whole set invalid; for example FrictionAngle holding "0" returns a
                    // message, so Valid is false even if every other field is fine.
                    if (this[n] != null) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Always null: no object-wide message is produced, and all error reporting goes through
        /// the per-property indexer.
        /// </summary>
        public string Error {
            get {
                return null;
            }
        }

        /// <summary>
        /// Given a property name, parses the matching backing field and returns null when its text
        /// is acceptable, or a message otherwise. Numbers are read with Convert, which follows the
        /// current culture's number format, so the decimal separator accepted depends on the
        /// machine's settings. Any name that matches no case returns null.
        /// </summary>
        public string this[string name] {
            get {
                // Stays null unless a check below fails, so null is the "no error" answer both for
                // accepted values and for names outside the switch.
                string result = null;
                valid = true;
                // dvalue and ivalue are reset on each call; they are only read after a successful
                // conversion, because every catch block returns first.
                double dvalue = 0.0;
                int ivalue = 0;
                switch (name) {
                    case "MassDensity":
                        try {
                            dvalue = Convert.ToDouble(massDensity);
                        } catch (Exception ) {
                            result = "Please enter a number.";
                            valid = false;
                            // Returning from inside the catch skips the range test, which would
                            // otherwise run against the leftover 0.0 and replace the parse message
                            // with a range message.
                            return result;
                        }
                        // Strictly positive: "0" and "-1" both give the message, while "0.001"
                        // passes. The same greater-than-zero rule applies to MeanConfinement,
                        // Gmax, Bmax, FrictionAngle, PeakShearStrain, FluidMassDensity,
                        // CombinedBulkModulus and both permeabilities.
                        if (dvalue <= 0.0) {
                            result = "Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "MeanConfinement":
                        try {
                            dvalue = Convert.ToDouble(meanConfinement);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }
                        if (dvalue <= 0.0) {
                            result = "Reference Mean Confinement must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "ConfinementDependenceCoeff":
                        try {
                            dvalue = Convert.ToDouble(confinementDependenceCoeff);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }
                        // Unlike the cases using <= 0.0, zero is accepted here: "0" passes and
                        // "-0.5" fails. A never-set field also passes, since a null string
                        // converts to 0.0.
                        if (dvalue < 0.0) {
                            result = "Confinement Dependence Coeff. must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "Gmax":
                        try {
                            dvalue = Convert.ToDouble(gmax);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Shear Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "Bmax":
                        try {
                            dvalue = Convert.ToDouble(bmax);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }
                        if (dvalue <= 0.0) {
                            result = "Bulk Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "FrictionAngle":
                        try {
                            dvalue = Convert.ToDouble(frictionAngle);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }
                        // A friction angle of exactly zero is rejected, while the phase
                        // transformation angle further down accepts zero. Only the lower bound is
                        // checked, so no upper limit applies to either angle.
                        if (dvalue <= 0.0) {
                            result = "Friction Angle must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "Cohesion":
                        try {
                            dvalue = Convert.ToDouble(cohesion);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }
                        // Zero cohesion is allowed; only negative values produce the message.
                        if (dvalue < 0.0) {
                            result = "Cohesion cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    case "PeakShearStrain":
                        try {
                            dvalue = Convert.ToDouble(peakShearStrain);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Peak Shear Strain must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "FluidMassDensity":
                        try {
                            dvalue = Convert.ToDouble(fluidMassDensity);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Fluid Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "CombinedBulkModulus":
                        try {
                            dvalue = Convert.ToDouble(combinedBulkModulus);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Combined Bulk Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "HorizontalPermeability":
                        try {
                            dvalue = Convert.ToDouble(horizontalPermeability);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Horizontal Permeability must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "VerticalPermeability":
                        try {
                            dvalue = Convert.ToDouble(verticalPermeability);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue <= 0.0) {
                            result = "Vertical Permeability must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "PhaseTransformationAngle":
                        try {
                            dvalue = Convert.ToDouble(phaseTransformationAngle);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        // Zero is allowed here, matching the rule for the contraction, dilation
                        // and liquefaction parameters that follow: each of these cases rejects
                        // only values below zero.
                        if (dvalue < 0.0) {
                            result = "Phase Transformation Angle cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    case "ContrationParameter":
                        try {
                            dvalue = Convert.ToDouble(contrationParameter);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Contration Parameter must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "DilationParameter1":
                        try {
                            dvalue = Convert.ToDouble(dilationParameter1);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Dlation Parameter 1 must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "DilationParameter2":
                        try {
                            dvalue = Convert.ToDouble(dilationParameter2);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Dilation Parameter 2 must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter1":
                        try {
                            dvalue = Convert.ToDouble(liquefactionParameter1);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Liquefaction Parameter 1 must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter2":
                        try {
                            dvalue = Convert.ToDouble(liquefactionParameter2);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Liquefaction Parameter 2 must not be less than zero.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter3":
                        try {
                            dvalue = Convert.ToDouble(liquefactionParameter3);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        if (dvalue < 0.0) {
                            result = "Liquefaction Parameter 3 must not be less than zero.";
                            valid = false;
                        }
                        break;
                    // The only integer field. It is converted with Convert.ToInt32, so text with a
                    // fractional part such as "2.5" throws and gets "Please enter a number."
                    // rather than being rounded.
                    case "NumberOfYieldSurfaces":
                        try {
                            // Text outside the Int32 range, such as "3000000000", throws an
                            // overflow exception, which the general catch also turns into "Please
                            // enter a number."; a null field converts to 0 and then fails the
                            // check below.
                            ivalue = Convert.ToInt32(numberOfYieldSurfaces);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            return result;
                        }

                        // At least one yield surface is required: "1" passes, while "0" and "-3"
                        // give the message. No upper bound is checked.
                        if (ivalue < 1) {
                            result = "Number of Yield Surfaces cannot be less than 1.";
                            valid = false;
                        }
                        break;
                }


                // Reached by every case whose text parsed and by unmatched names; result is then
                // either a range message or null.
                return result;
            }
        }
        /// <summary>
        /// Raised by the property setters, carrying the changed property's name, only when a stored
        /// value actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers; otherwise passes this object as the sender
        /// along with the property name.
        /// </summary>
        void NotifyPropertyChanged(string str) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }

        }
    }
}
