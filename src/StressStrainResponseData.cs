/*
 * Holds the text entered for a set of material and loading parameters, plus a list of plotted
 * points and two axis titles, and reports per-field errors to a data-bound view. Each public
 * property stores a string (or the point list) and raises PropertyChanged only when the new value
 * differs from the stored one. A view bound through IDataErrorInfo calls the indexer with a
 * property name. The indexer parses that field, checks its range and returns a message or null. It
 * also keeps a set of currently failing names, from which Valid is computed, so Valid only
 * reflects fields that have already been queried.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using OxyPlot;

namespace OpenSeesPL
{
    /// <summary>
    /// Both interfaces work together: a setter raises PropertyChanged, and a binding then re-reads
    /// the value and asks the indexer for that property's error.
    /// </summary>
    public class StressStrainResponseData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Auto-property with no change notification, so replacing it does not refresh bindings.
        /// The indexer never examines it.
        /// </summary>
        public OxyLinePlotDynamicModelData oxyLinePlotDynamicModelData { get; set; }

        #region Properties

        /// <summary>
        /// Checked only for being null or empty, never parsed as a number, so any non-empty text
        /// passes.
        /// </summary>
        private string confinementLevels;

        /// <summary>
        /// All parameters are kept as raw text so the view can hold input that does not parse.
        /// Numbers are produced only inside the indexer for the range check and are discarded
        /// afterwards.
        /// </summary>
        private string bmax;
        private string cohesion;
        private string combinedBulkModulus;
        private string confinementDependenceCoeff;
        private string contrationParameter;
        private string contrationParameter3;
        private string dilationParameter1;
        private string dilationParameter2;
        private string fluidMassDensity;
        private string frictionAngle;
        private string gmax;
        private string horizontalPermeability;
        private string liquefactionParameter1;
        private string liquefactionParameter2;
        private string liquefactionParameter3;
        private string loadIncrementPerStep;
        private string massDensity;
        private string meanConfinement;
        private string numberOfSteps;
        private string numberOfYieldSurfaces;
        private string peakShearStrain;
        private string phaseTransformationAngle;
        /// <summary>
        /// Has no case in the indexer, so it is never reported as invalid.
        /// </summary>
        private string modulusReductionCurve;

        /// <summary>
        /// Public field behind Points; writing it directly skips the PropertyChanged event that the
        /// Points setter raises.
        /// </summary>
        public IList<DataPoint> points;
        private string verticalPermeability;
        private string xTitle;
        private string yTitle;
        private string displacementIncrementPerSecond;
        private string computationTime;
        private string levelOfShearStrain;
        private string strainIncrementPerSecond;

        /// <summary>
        /// Every setter follows the same pattern: compare with the stored text by string value,
        /// store it, and raise PropertyChanged with the literal property name. That literal has to
        /// match the property name and the indexer's case label, or bindings will neither refresh
        /// nor find a validation rule. Setting the same text again raises nothing.
        /// </summary>
        public string MassDensity { get { return this.massDensity; } set { if (this.massDensity != value) { this.massDensity = value; NotifyPropertyChanged("MassDensity"); } } }
        public string MeanConfinement { get { return this.meanConfinement; } set { if (this.meanConfinement != value) { this.meanConfinement = value; NotifyPropertyChanged("MeanConfinement"); } } }
        public string ConfinementDependenceCoeff { get { return this.confinementDependenceCoeff; } set { if (this.confinementDependenceCoeff != value) { this.confinementDependenceCoeff = value; NotifyPropertyChanged("ConfinementDependenceCoeff"); } } }
        public string Gmax { get { return this.gmax; } set { if (this.gmax != value) { this.gmax = value; NotifyPropertyChanged("Gmax"); } } }
        public string Bmax { get { return this.bmax; } set { if (this.bmax != value) { this.bmax = value; NotifyPropertyChanged("Bmax"); } } }
        public string PeakShearStrain { get { return this.peakShearStrain; } set { if (this.peakShearStrain != value) { this.peakShearStrain = value; NotifyPropertyChanged("PeakShearStrain"); } } }
        public string FrictionAngle { get { return this.frictionAngle; } set { if (this.frictionAngle != value) { this.frictionAngle = value; NotifyPropertyChanged("FrictionAngle"); } } }
        public string FluidMassDensity { get { return this.fluidMassDensity; } set { if (this.fluidMassDensity != value) { this.fluidMassDensity = value; NotifyPropertyChanged("FluidMassDensity"); } } }
        public string CombinedBulkModulus { get { return this.combinedBulkModulus; } set { if (this.combinedBulkModulus != value) { this.combinedBulkModulus = value; NotifyPropertyChanged("CombinedBulkModulus"); } } }
        public string HorizontalPermeability { get { return this.horizontalPermeability; } set { if (this.horizontalPermeability != value) { this.horizontalPermeability = value; NotifyPropertyChanged("HorizontalPermeability"); } } }
        public string VerticalPermeability { get { return this.verticalPermeability; } set { if (this.verticalPermeability != value) { this.verticalPermeability = value; NotifyPropertyChanged("VerticalPermeability"); } } }
        public string PhaseTransformationAngle { get { return this.phaseTransformationAngle; } set { if (this.phaseTransformationAngle != value) { this.phaseTransformationAngle = value; NotifyPropertyChanged("PhaseTransformationAngle"); } } }
        public string ContrationParameter { get { return this.contrationParameter; } set { if (this.contrationParameter != value) { this.contrationParameter = value; NotifyPropertyChanged("ContrationParameter"); } } }
        public string DilationParameter1 { get { return this.dilationParameter1; } set { if (this.dilationParameter1 != value) { this.dilationParameter1 = value; NotifyPropertyChanged("DilationParameter1"); } } }
        public string DilationParameter2 { get { return this.dilationParameter2; } set { if (this.dilationParameter2 != value) { this.dilationParameter2 = value; NotifyPropertyChanged("DilationParameter2"); } } }
        public string LiquefactionParameter1 { get { return this.liquefactionParameter1; } set { if (this.liquefactionParameter1 != value) { this.liquefactionParameter1 = value; NotifyPropertyChanged("LiquefactionParameter1"); } } }
        public string LiquefactionParameter2 { get { return this.liquefactionParameter2; } set { if (this.liquefactionParameter2 != value) { this.liquefactionParameter2 = value; NotifyPropertyChanged("LiquefactionParameter2"); } } }
        public string LiquefactionParameter3 { get { return this.liquefactionParameter3; } set { if (this.liquefactionParameter3 != value) { this.liquefactionParameter3 = value; NotifyPropertyChanged("LiquefactionParameter3"); } } }
        public string Cohesion { get { return this.cohesion; } set { if (this.cohesion != value) { this.cohesion = value; NotifyPropertyChanged("Cohesion"); } } }
        /// <summary>
        /// Stored as text like the others, but the indexer parses it as an integer rather than a
        /// double.
        /// </summary>
        public string NumberOfYieldSurfaces { get { return this.numberOfYieldSurfaces; } set { if (this.numberOfYieldSurfaces != value) { this.numberOfYieldSurfaces = value; NotifyPropertyChanged("NumberOfYieldSurfaces"); } } }
        public string ContrationParameter3 { get { return this.contrationParameter3; } set { if (this.contrationParameter3 != value) { this.contrationParameter3 = value; NotifyPropertyChanged("ContrationParameter3"); } } }
        public string NumberOfSteps { get { return this.numberOfSteps; } set { if (this.numberOfSteps != value) { this.numberOfSteps = value; NotifyPropertyChanged("NumberOfSteps"); } } }
        public string LoadIncrementPerStep { get { return this.loadIncrementPerStep; } set { if (this.loadIncrementPerStep != value) { this.loadIncrementPerStep = value; NotifyPropertyChanged("LoadIncrementPerStep"); } } }
        public string ModulusReductionCurve { get { return this.modulusReductionCurve; } set { if (this.modulusReductionCurve != value) { this.modulusReductionCurve = value; NotifyPropertyChanged("ModulusReductionCurve"); } } }

        public string ConfinementLevels { get { return confinementLevels; } set { if (confinementLevels != value) { confinementLevels = value; NotifyPropertyChanged("ConfinementLevels"); } } }

        /// <summary>
        /// This property and ComputationTime are validated as strictly positive numbers.
        /// </summary>
        public string DisplacementIncrementPerSecond { get { return displacementIncrementPerSecond; } set { if (displacementIncrementPerSecond != value) { displacementIncrementPerSecond = value; NotifyPropertyChanged("DisplacementIncrementPerSecond"); } } }
        public string ComputationTime { get { return computationTime; } set { if (computationTime != value) { computationTime = value; NotifyPropertyChanged("ComputationTime"); } } }
        /// <summary>
        /// This property and StrainIncrementPerSecond have no indexer case, so the indexer always
        /// returns null for them.
        /// </summary>
        public string LevelOfShearStrain { get { return levelOfShearStrain; } set { if (levelOfShearStrain != value) { levelOfShearStrain = value; NotifyPropertyChanged("LevelOfShearStrain"); } } }
        public string StrainIncrementPerSecond { get { return strainIncrementPerSecond; } set { if (strainIncrementPerSecond != value) { strainIncrementPerSecond = value; NotifyPropertyChanged("StrainIncrementPerSecond"); } } }

        /// <summary>
        /// Compared by reference: assigning a different list raises PropertyChanged, but adding to
        /// or clearing the same list instance raises nothing.
        /// </summary>
        public IList<DataPoint> Points { get { return points; } set { if (points != value) { points = value; NotifyPropertyChanged("Points"); } } }
        /// <summary>
        /// The axis titles are not validated; any text, including null, is accepted.
        /// </summary>
        public string XTitle { get { return xTitle; } set { if (xTitle != value) { xTitle = value; NotifyPropertyChanged("XTitle"); } } }
        public string YTitle { get { return yTitle; } set { if (yTitle != value) { yTitle = value; NotifyPropertyChanged("YTitle"); } } }
        #endregion

        /// <summary>
        /// Read-only summary: true when no queried property is currently failing. A field that has
        /// never been queried counts as valid, so a new object reports true even while every field
        /// is null.
        /// </summary>
        public bool Valid { get { return valid; } }

        /// <summary>
        /// Starts true and is overwritten on every indexer call.
        /// </summary>
        private bool valid = true;

        /// <summary>
        /// Names whose last check produced a message. A HashSet counts repeated failures of one
        /// field only once, so every failing field must be queried again and pass before Valid
        /// turns true.
        /// </summary>
        private readonly HashSet<string> invalidNames = new HashSet<string>();

        /// <summary>
        /// The object-level error is always null; errors are reported only per property through the
        /// indexer.
        /// </summary>
        public string Error { get { return null; } }

        /// <summary>
        /// Validation entry point for IDataErrorInfo: given a property name, it returns the message
        /// to show, or null when the field is acceptable or has no rule. Reading it has side
        /// effects, because it updates invalidNames and valid.
        /// </summary>
        public string this[string name]
        {
            get
            {
                // Stays null for any name without a case label, such as Points or XTitle, so those
                // names always count as valid.
                string result = null;
                // The valid = false assignments in the cases below are all replaced by the count
                // at the end, so Valid depends only on invalidNames.
                valid = true;
                // Scratch values for the parse, used only for the range comparison. Numeric cases
                // use x and the two integer fields use n.
                double x = 0;
                int n = 0;
                // Each numeric case has the same shape: parse the backing field with Convert under
                // the current culture, compare it against its bound, and report any exception as a
                // non-number. The bound is chosen per field: strictly positive (x <= 0 fails) or
                // non-negative (x < 0 fails).
                switch (name)
                {
                    case "MassDensity":
                        try
                        {
                            x = Convert.ToDouble(massDensity);
                            if (x <= 0)
                            {
                                result = "Mass Density must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            // Any parse exception gives the same message for every field, so the
                            // user is not told which bound applies until the text parses.
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "MeanConfinement":
                        try
                        {
                            x = Convert.ToDouble(meanConfinement);
                            if (x <= 0)
                            {
                                result = "Reference Mean Confinement must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "ConfinementDependenceCoeff":
                        try
                        {
                            x = Convert.ToDouble(confinementDependenceCoeff);
                            // Non-negative bound: "0" passes and "-0.1" fails. A null field also
                            // passes, because it converts to 0.
                            if (x < 0)
                            {
                                result = "Confinement Dependence Coeff. must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    // Gmax and Bmax follow the strictly positive pattern: "1e5" passes, while "0"
                    // and an unset field both fail.
                    case "Gmax":
                        try
                        {
                            x = Convert.ToDouble(gmax);
                            if (x <= 0)
                            {
                                result = "Shear Modulus must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "Bmax":
                        try
                        {
                            x = Convert.ToDouble(bmax);
                            if (x <= 0)
                            {
                                result = "Bulk Modulus must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "FrictionAngle":
                        try
                        {
                            x = Convert.ToDouble(frictionAngle);
                            // Only a lower bound is checked, so any non-negative value passes, for
                            // example "0" or "400".
                            if (x < 0)
                            {
                                result = "Friction Angle cannot be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    // Strictly positive: "0.1" passes and "0" fails with the peak shear strain
                    // message.
                    case "PeakShearStrain":
                        try
                        {
                            x = Convert.ToDouble(peakShearStrain);
                            if (x <= 0)
                            {
                                result = "Peak Shear Strain must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "FluidMassDensity":
                        try
                        {
                            x = Convert.ToDouble(fluidMassDensity);
                            if (x <= 0)
                            {
                                result = "Fluid Mass Density must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "CombinedBulkModulus":
                        try
                        {
                            x = Convert.ToDouble(combinedBulkModulus);
                            if (x <= 0)
                            {
                                result = "Combined Bulk Modulus must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "HorizontalPermeability":
                        try
                        {
                            x = Convert.ToDouble(horizontalPermeability);
                            if (x <= 0)
                            {
                                result = "Horizontal Permeability must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "VerticalPermeability":
                        try
                        {
                            x = Convert.ToDouble(verticalPermeability);
                            if (x <= 0)
                            {
                                result = "Vertical Permeability must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    // Checked on its own; no comparison with FrictionAngle is made.
                    case "PhaseTransformationAngle":
                        try
                        {
                            x = Convert.ToDouble(phaseTransformationAngle);
                            if (x < 0)
                            {
                                result = "Phase Transformation Angle cannot be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "ContrationParameter":
                        try
                        {
                            x = Convert.ToDouble(contrationParameter);
                            if (x < 0)
                            {
                                result = "Contration Parameter must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "DilationParameter1":
                        try
                        {
                            x = Convert.ToDouble(dilationParameter1);
                            if (x < 0)
                            {
                                result = "Dilation Parameter 1 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "DilationParameter2":
                        try
                        {
                            x = Convert.ToDouble(dilationParameter2);
                            if (x < 0)
                            {
                                result = "Dilation Parameter 2 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter1":
                        try
                        {
                            x = Convert.ToDouble(liquefactionParameter1);
                            if (x < 0)
                            {
                                result = "Liquefaction Parameter 1 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter2":
                        try
                        {
                            x = Convert.ToDouble(liquefactionParameter2);
                            if (x < 0)
                            {
                                result = "Liquefaction Parameter 2 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "LiquefactionParameter3":
                        try
                        {
                            x = Convert.ToDouble(liquefactionParameter3);
                            if (x < 0)
                            {
                                result = "Liquefaction Parameter 3 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "Cohesion":
                        try
                        {
                            x = Convert.ToDouble(cohesion);
                            if (x < 0)
                            {
                                result = "Cohesion cannot be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "NumberOfYieldSurfaces":
                        try
                        {
                            // Integer parse: "2.5" throws FormatException and reports "Please
                            // enter a number.". Values outside Int32 range throw
                            // OverflowException, which the same catch handles.
                            n = Convert.ToInt32(numberOfYieldSurfaces);
                            // The lower bound is 1, so "0" fails with its own message while "1"
                            // passes. A null field converts to 0 and fails here.
                            if (n < 1)
                            {
                                result = "Number of Yield Surfaces cannot be less than 1.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "ContrationParameter3":
                        try
                        {
                            x = Convert.ToDouble(contrationParameter3);
                            if (x < 0)
                            {
                                result = "Contration Parameter 3 must not be less than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "NumberOfSteps":
                        try
                        {
                            // Same integer parse as above. "10" passes, while "0", "-3" and a null
                            // field fail the range check.
                            n = Convert.ToInt32(numberOfSteps);
                            if (n <= 0)
                            {
                                result = "Number of Steps must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "LoadIncrementPerStep":
                        try
                        {
                            // Strictly positive: "0.5" passes and "0" fails.
                            x = Convert.ToDouble(loadIncrementPerStep);
                            if (x <= 0)
                            {
                                result = "Load Increment per Step must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "DisplacementIncrementPerSecond":
                        try
                        {
                            x = Convert.ToDouble(displacementIncrementPerSecond);
                            if (x <= 0)
                            {
                                result = "Displacement Increment per Second must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    // Strictly positive: "0" or a negative value fails, and an unset field
                    // converts to 0 and fails too.
                    case "ComputationTime":
                        try
                        {
                            x = Convert.ToDouble(computationTime);
                            if (x <= 0)
                            {
                                result = "Computation Time must be greater than zero.";
                                valid = false;
                            }
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "ConfinementLevels":
                        // Reads through the property, which returns the same field.
                        // Whitespace-only text such as " " is not empty and passes.
                        if (string.IsNullOrEmpty(ConfinementLevels))
                        {
                            result = "Confinement cannot be empty.";
                            valid = false;
                        }
                        break;
                }
                // Records the outcome for this name: a failing field is added (only once, even if
                // it fails repeatedly) and a passing one is removed. Example: Gmax set to "-1" and
                // queried adds Gmax, so Valid becomes false. After setting "5" and querying again,
                // Gmax is removed, and Valid returns to true if no other name is listed.
                if (result != null) invalidNames.Add(name); else invalidNames.Remove(name);
                // Overall validity is recomputed from the set on every call, so the valid = false
                // lines inside the cases have no lasting effect.
                valid = invalidNames.Count == 0;
                // A null result tells the binding that this field has no error.
                return result;
            }
        }

        #region INotifyPropertyChanged

        // Declare the event 
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached. With
        /// no subscribers, the setter still stores its value and nothing else happens.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                // The sender is this object, so handlers can read the new value back through the
                // named property.
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        #endregion

    }
}
