/*
 * Holds the text-form inputs of one soil element's constitutive model, plus plot data (points and
 * axis titles), as bindable properties. Each setter stores the new value and raises
 * PropertyChanged only when it differs from the old one. WPF calls the IDataErrorInfo indexer per
 * bound field; the indexer parses that field, checks its sign or lower bound, and adds the field
 * name to invalidFields on failure or removes it on success. Valid then reports whether that set
 * is empty, so it reflects only the fields the indexer has been asked about so far.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using OxyPlot;

namespace OpenSeesPL
{
    /// <summary>
    /// The input data class of a soil constitutive model for a soil element.
    /// </summary>
    public class SoilElementData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Like every string property here, the setter compares text with string !=, so writing the
        /// same value again raises no PropertyChanged. The indexer requires a double strictly above
        /// zero, so "0" and "-1" both get the greater-than-zero message.
        /// </summary>
        private string massDensity;
        public string MassDensity
        {
            get
            {
                return this.massDensity;
            }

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
        /// Gets or sets the reference mean confinement.
        /// </summary>
        private string meanConfinement;
        /// <summary>
        /// Indexer rule: must parse as a double and be greater than zero; an empty box fails
        /// parsing and shows "Please enter a number.".
        /// </summary>
        public string MeanConfinement
        {
            get
            {
                return this.meanConfinement;
            }

            set
            {
                if (this.meanConfinement != value)
                {
                    this.meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }

        private string confinementDependenceCoeff;
        public string ConfinementDependenceCoeff
        {
            get
            {
                return this.confinementDependenceCoeff;
            }

            set
            {
                if (this.confinementDependenceCoeff != value)
                {
                    this.confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
        }
        
        private string gmax;
        /// <summary>
        /// Must parse as a double greater than zero; e.g. "0" and "-3" both yield the
        /// greater-than-zero message, while "abc" yields the parse message instead.
        /// </summary>
        public string Gmax
        {
            get
            {
                return this.gmax;
            }

            set
            {
                if (this.gmax != value)
                {
                    this.gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
        }

        private string bmax;
        /// <summary>
        /// Same rule as Gmax: a double strictly above zero, with no upper bound checked.
        /// </summary>
        public string Bmax
        {
            get
            {
                return this.bmax;
            }

            set
            {
                if (this.bmax != value)
                {
                    this.bmax = value;
                    NotifyPropertyChanged("Bmax");
                }
            }
        }

        /// <summary>
        /// Gets or sets the peak shear strain.
        /// </summary>
        private string peakShearStrain;
        public string PeakShearStrain
        {
            get
            {
                return this.peakShearStrain;
            }

            set
            {
                if (this.peakShearStrain != value)
                {
                    this.peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }

        private string frictionAngle;
        /// <summary>
        /// Zero or more; only a negative value is rejected and no upper bound is checked, so "120"
        /// passes.
        /// </summary>
        public string FrictionAngle
        {
            get
            {
                return this.frictionAngle;
            }

            set
            {
                if (this.frictionAngle != value)
                {
                    this.frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the fluid mass density.
        /// </summary>
        private string fluidMassDensity;
        /// <summary>
        /// Strictly positive double; a null value converts to 0 and is therefore rejected by the
        /// range test rather than the parse test.
        /// </summary>
        public string FluidMassDensity
        {
            get
            {
                return this.fluidMassDensity;
            }

            set
            {
                if (this.fluidMassDensity != value)
                {
                    this.fluidMassDensity = value;
                    NotifyPropertyChanged("FluidMassDensity");
                }
            }
        }


        /// <summary>
        /// Gets or sets the combined bulk modulus of the bulk material (i.e., solid grains and
        /// fluid that are mixed in different proportions).
        /// </summary>
        private string combinedBulkModulus;
        /// <summary>
        /// Strictly positive double, checked the same way as the other moduli.
        /// </summary>
        public string CombinedBulkModulus
        {
            get
            {
                return this.combinedBulkModulus;
            }

            set
            {
                if (this.combinedBulkModulus != value)
                {
                    this.combinedBulkModulus = value;
                    NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
        }

        /// <summary>
        /// Gets or sets the hydraulic conductivities in x.
        /// </summary>
        private string horizontalPermeability;
        /// <summary>
        /// Strictly positive double; a zero value is rejected even though it parses.
        /// </summary>
        public string HorizontalPermeability
        {
            get
            {
                return this.horizontalPermeability;
            }

            set
            {
                if (this.horizontalPermeability != value)
                {
                    this.horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");
                }
            }
        }

        /// <summary>
        /// Gets or sets the hydraulic conductivities in y.
        /// </summary>
        /// <value>The hydraulic conductivities in y.</value>
        private string verticalPermeability;
        /// <summary>
        /// Strictly positive double, checked independently of HorizontalPermeability; nothing
        /// compares the two values.
        /// </summary>
        public string VerticalPermeability
        {
            get
            {
                return this.verticalPermeability;
            }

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
        /// Gets or sets the phase transformation angle.
        /// </summary>
        private string phaseTransformationAngle;
        /// <summary>
        /// Zero or more with no upper bound, the same rule as FrictionAngle; nothing checks the two
        /// angles against each other.
        /// </summary>
        public string PhaseTransformationAngle
        {
            get
            {
                return this.phaseTransformationAngle;
            }

            set
            {
                if (this.phaseTransformationAngle != value)
                {
                    this.phaseTransformationAngle = value;
                    NotifyPropertyChanged("PhaseTransformationAngle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the contraction parameter.
        /// </summary>
        private string contrationParameter;
        /// <summary>
        /// Zero or more; a negative value gives the must-not-be-less-than-zero message.
        /// </summary>
        public string ContrationParameter
        {
            get
            {
                return this.contrationParameter;
            }

            set
            {
                if (this.contrationParameter != value)
                {
                    this.contrationParameter = value;
                    NotifyPropertyChanged("ContrationParameter");
                }
            }
        }

        /// <summary>
        /// Gets or sets the dilation parameter1.
        /// </summary>
        private string dilationParameter1;
        /// <summary>
        /// Zero or more, checked independently of DilationParameter2.
        /// </summary>
        public string DilationParameter1
        {
            get
            {
                return this.dilationParameter1;
            }

            set
            {
                if (this.dilationParameter1 != value)
                {
                    this.dilationParameter1 = value;
                    NotifyPropertyChanged("DilationParameter1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the dilation parameter2.
        /// </summary>
        private string dilationParameter2;
        /// <summary>
        /// Zero or more, checked independently of DilationParameter1.
        /// </summary>
        public string DilationParameter2
        {
            get
            {
                return this.dilationParameter2;
            }

            set
            {
                if (this.dilationParameter2 != value)
                {
                    this.dilationParameter2 = value;
                    NotifyPropertyChanged("DilationParameter2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the liquefaction parameter1.
        /// </summary>
        private string liquefactionParameter1;
        /// <summary>
        /// Zero or more; like the other two liquefaction values it has only a lower bound.
        /// </summary>
        public string LiquefactionParameter1
        {
            get
            {
                return this.liquefactionParameter1;
            }

            set
            {
                if (this.liquefactionParameter1 != value)
                {
                    this.liquefactionParameter1 = value;
                    NotifyPropertyChanged("LiquefactionParameter1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the liquefaction parameter2.
        /// </summary>
        private string liquefactionParameter2;
        /// <summary>
        /// Zero or more.
        /// </summary>
        public string LiquefactionParameter2
        {
            get
            {
                return this.liquefactionParameter2;
            }

            set
            {
                if (this.liquefactionParameter2 != value)
                {
                    this.liquefactionParameter2 = value;
                    NotifyPropertyChanged("LiquefactionParameter2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the liquefaction parameter3.
        /// </summary>
        private string liquefactionParameter3;
        /// <summary>
        /// Zero or more.
        /// </summary>
        public string LiquefactionParameter3
        {
            get
            {
                return this.liquefactionParameter3;
            }

            set
            {
                if (this.liquefactionParameter3 != value)
                {
                    this.liquefactionParameter3 = value;
                    NotifyPropertyChanged("LiquefactionParameter3");
                }
            }
        }

        private string cohesion;
        /// <summary>
        /// Zero or more; "0" passes, "-0.5" is rejected.
        /// </summary>
        public string Cohesion
        {
            get
            {
                return this.cohesion;
            }

            set
            {
                if (this.cohesion != value)
                {
                    this.cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }

        private string numberOfYieldSurfaces;
        /// <summary>
        /// Parsed with Convert.ToInt32, so text with a fraction such as "20.5" fails with "Please
        /// enter a number."; a parsed integer must be at least 1.
        /// </summary>
        public string NumberOfYieldSurfaces
        {
            get
            {
                return this.numberOfYieldSurfaces;
            }

            set
            {
                if (this.numberOfYieldSurfaces != value)
                {
                    this.numberOfYieldSurfaces = value;
                    NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
        }

        private string contrationParameter3;
        /// <summary>
        /// Zero or more, the same rule as ContrationParameter but validated under its own name.
        /// </summary>
        public string ContrationParameter3
        {
            get
            {
                return this.contrationParameter3;
            }

            set
            {
                if (this.contrationParameter3 != value)
                {
                    this.contrationParameter3 = value;
                    NotifyPropertyChanged("ContrationParameter3");
                }
            }
        }

        private string numberOfSteps;
        /// <summary>
        /// Integer greater than zero parsed with Convert.ToInt32; "0" fails the range test and
        /// "3.0" fails parsing.
        /// </summary>
        public string NumberOfSteps
        {
            get
            {
                return this.numberOfSteps;
            }

            set
            {
                if (this.numberOfSteps != value)
                {
                    this.numberOfSteps = value;
                    NotifyPropertyChanged("NumberOfSteps");
                }
            }
        }

        private string loadIncrementPerStep;
        /// <summary>
        /// Strictly positive double.
        /// </summary>
        public string LoadIncrementPerStep
        {
            get
            {
                return this.loadIncrementPerStep;
            }

            set
            {
                if (this.loadIncrementPerStep != value)
                {
                    this.loadIncrementPerStep = value;
                    NotifyPropertyChanged("LoadIncrementPerStep");
                }
            }
        }

        private string modulusReductionCurve;
        /// <summary>
        /// Has no case in the indexer, so any text, including null, is accepted and never adds to
        /// invalidFields.
        /// </summary>
        public string ModulusReductionCurve
        {
            get
            {
                return this.modulusReductionCurve;
            }

            set
            {
                if (this.modulusReductionCurve != value)
                {
                    this.modulusReductionCurve = value;
                    NotifyPropertyChanged("ModulusReductionCurve");
                }
            }
        }

        /// <summary>
        /// Holds the plotted curve; the property setter compares list references, so assigning a
        /// new list raises PropertyChanged but adding to or editing the current list does not, and
        /// writing this public field directly skips the notification.
        /// </summary>
        public IList<DataPoint> points;
        public IList<DataPoint> Points
        {
            get
            {
                return this.points;
            }

            set
            {
                if (this.points != value)
                {
                    this.points = value;
                    NotifyPropertyChanged("Points");
                }
            }
        }

        private string xTitle;
        /// <summary>
        /// Not validated by the indexer; changing it raises PropertyChanged so a bound plot can
        /// refresh its axis title.
        /// </summary>
        public string XTitle
        {
            get
            {
                return xTitle;
            }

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
        /// <summary>
        /// Same as XTitle, for the other axis.
        /// </summary>
        public string YTitle
        {
            get
            {
                return yTitle;
            }

            set
            {
                if (yTitle != value)
                {
                    yTitle = value;
                    NotifyPropertyChanged("YTitle");
                }
            }
        }

        /// <summary>
        /// Starts true, so an object whose fields have never been checked reports valid.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// Names of fields whose most recent indexer check failed; a HashSet ignores duplicate
        /// adds, so a field that fails repeatedly is listed once.
        /// </summary>
        private readonly HashSet<string> invalidFields = new HashSet<string>();
        /// <summary>
        /// Changes only as a side effect of indexer calls; reading it triggers no validation.
        /// </summary>
        public bool Valid
        {
            get
            {
                return this.valid;
            }
        }

        // Added to support IDataErrorInfo interface.
        public string Error
        {
            get { return null; }
        }

        // Validate data members declared above - invoked by WPF databinding.
        public string this[string name]
        {
            get
            {
                // Each case parses the field text through Convert using the current culture, then
                // applies its sign rule; a failed parse breaks out of the switch from inside
                // catch, skipping the range test.
                string result = null;
                valid = true; // Each time simply assume valid; if invalid will be set by below switch code.

                double xVar = 0;
                int xVarInt = 0;
                switch (name)
                {
                    case "MassDensity":
                        try
                        {
                            xVar = Convert.ToDouble(this.massDensity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "MeanConfinement":
                        try
                        {
                            xVar = Convert.ToDouble(this.meanConfinement);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Reference Mean Confinement must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "ConfinementDependenceCoeff":
                        try
                        {
                            xVar = Convert.ToDouble(this.confinementDependenceCoeff);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Confinement Dependence Coeff. must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "Gmax":
                        try
                        {
                            xVar = Convert.ToDouble(this.gmax);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Shear Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "Bmax":
                        try
                        {
                            xVar = Convert.ToDouble(this.bmax);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Bulk Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "FrictionAngle":
                        try
                        {
                            xVar = Convert.ToDouble(this.frictionAngle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Friction Angle cannot be less than zero.";
                            valid = false;
                        }
                        break;

                    case "PeakShearStrain":
                        try
                        {
                            xVar = Convert.ToDouble(this.peakShearStrain);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Peak Shear Strain must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "FluidMassDensity":
                        try
                        {
                            xVar = Convert.ToDouble(this.fluidMassDensity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Fluid Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "CombinedBulkModulus":
                        try
                        {
                            xVar = Convert.ToDouble(this.combinedBulkModulus);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Combined Bulk Modulus must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "HorizontalPermeability":
                        try
                        {
                            xVar = Convert.ToDouble(this.horizontalPermeability);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Horizontal Permeability must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "VerticalPermeability":
                        try
                        {
                            xVar = Convert.ToDouble(this.verticalPermeability);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Vertical Permeability must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "PhaseTransformationAngle":
                        try
                        {
                            xVar = Convert.ToDouble(this.phaseTransformationAngle);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Phase Transformation Angle cannot be less than zero.";
                            valid = false;
                        }
                        break;

                    case "ContrationParameter":
                        try
                        {
                            xVar = Convert.ToDouble(this.contrationParameter);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Contration Parameter must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "DilationParameter1":
                        try
                        {
                            xVar = Convert.ToDouble(this.dilationParameter1);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Dilation Parameter 1 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "DilationParameter2":
                        try
                        {
                            xVar = Convert.ToDouble(this.dilationParameter2);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Dilation Parameter 2 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "LiquefactionParameter1":
                        try
                        {
                            xVar = Convert.ToDouble(this.liquefactionParameter1);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Liquefaction Parameter 1 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "LiquefactionParameter2":
                        try
                        {
                            xVar = Convert.ToDouble(this.liquefactionParameter2);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Liquefaction Parameter 2 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "LiquefactionParameter3":
                        try
                        {
                            xVar = Convert.ToDouble(this.liquefactionParameter3);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Liquefaction Parameter 3 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "Cohesion":
                        try
                        {
                            xVar = Convert.ToDouble(this.cohesion);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Cohesion cannot be less than zero.";
                            valid = false;
                        }
                        break;

                    case "NumberOfYieldSurfaces":
                        try
                        {
                            xVarInt = Convert.ToInt32(this.numberOfYieldSurfaces);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // Lower bound is 1, not 0; e.g. "0" gives the cannot-be-less-than-1
                        // message and "1" passes.
                        if (xVarInt < 1)
                        {
                            result = "Number of Yield Surfaces cannot be less than 1.";
                            valid = false;
                        }
                        break;

                    case "ContrationParameter3":
                        try
                        {
                            xVar = Convert.ToDouble(this.contrationParameter3);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar < 0.0)
                        {
                            result = "Contration Parameter 3 must not be less than zero.";
                            valid = false;
                        }
                        break;

                    case "NumberOfSteps":
                        try
                        {
                            xVarInt = Convert.ToInt32(this.numberOfSteps);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // Zero itself is rejected; e.g. "-2" and "0" both give the
                        // greater-than-zero message.
                        if (xVarInt <= 0)
                        {
                            result = "Number of Steps must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "LoadIncrementPerStep":
                        try
                        {
                            xVar = Convert.ToDouble(this.loadIncrementPerStep);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (xVar <= 0.0)
                        {
                            result = "Load Increment per Step must be greater than zero.";
                            valid = false;
                            break;
                        }
                        break;

                    default:
                        break;
                }
                // Records the outcome for this field only; other fields keep whatever their last
                // check left. E.g. Gmax "0" adds Gmax; a later "5" removes it, but if Bmax is
                // still listed Valid stays false.
                if (result != null)
                    invalidFields.Add(name);
                else
                    invalidFields.Remove(name);
                // Replaces the valid = true set at the start, so the flag reflects every field
                // still listed, not just the one checked now.
                valid = invalidFields.Count == 0;
                return result;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called only from setters after the backing value changed; with no subscribers nothing is
        /// raised.
        /// </summary>
        private void NotifyPropertyChanged (string str)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(str));
        }

    }
}
