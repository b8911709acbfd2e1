/*
 * Holds the inputs of a built-in sand material as strings for two-way binding and raises
 * PropertyChanged on each real change. Each property is validated through the IDataErrorInfo
 * indexer. Every indexer call parses one named field, applies its range rule, and adds that name
 * to invalidFields or removes it. Valid therefore reports whether any field failed at its most
 * recent check. Before the first indexer call Valid is false; fields that have never been checked
 * are not counted. Double fields must be either above zero or zero or more, and the yield-surface
 * count must be an integer of at least 1.
 */
using System;

using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.ComponentModel;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Forms;


using Microsoft.Win32;

using System.Windows.Controls.Primitives;

namespace OpenSeesPL
{
    public class BuiltinSandData : IDataErrorInfo, INotifyPropertyChanged
    {
        string massDensity;
        /// <summary>
        /// The only field parsed as an integer; every other field is parsed as a double.
        /// </summary>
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
        /// Inside the indexer this first holds the current field's outcome, then is overwritten
        /// with the overall result that Valid returns.
        /// </summary>
        bool valid;
        /// <summary>
        /// Names of properties whose last check failed. Because it is a set, a field that fails
        /// repeatedly counts once: failing MassDensity twice leaves Count at 1.
        /// </summary>
        System.Collections.Generic.HashSet<string> invalidFields = new System.Collections.Generic.HashSet<string>();

        /// <summary>
        /// Each setter assigns and notifies only when the text differs, so setting the same value
        /// again raises no PropertyChanged.
        /// </summary>
        public string MassDensity
        {
            get { return massDensity; }
            set
            {
                if (massDensity != value)
                {
                    massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }
        /// <summary>
        /// Checked with Convert.ToInt32, so decimal text is rejected for this property.
        /// </summary>
        public string NumberOfYieldSurfaces
        {
            get { return numberOfYieldSurfaces; }
            set
            {
                if (numberOfYieldSurfaces != value)
                {
                    numberOfYieldSurfaces = value;
                    NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
        }
        public string MeanConfinement
        {
            get { return meanConfinement; }
            set
            {
                if (meanConfinement != value)
                {
                    meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }
        /// <summary>
        /// Zero is accepted for this coefficient; only negative values fail.
        /// </summary>
        public string ConfinementDependenceCoeff
        {
            get { return confinementDependenceCoeff; }
            set
            {
                if (confinementDependenceCoeff != value)
                {
                    confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
        }
        /// <summary>
        /// Gmax and Bmax both have to be above zero.
        /// </summary>
        public string Gmax
        {
            get { return gmax; }
            set
            {
                if (gmax != value)
                {
                    gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
        }
        public string Bmax
        {
            get { return bmax; }
            set
            {
                if (bmax != value)
                {
                    bmax = value;
                    NotifyPropertyChanged("Bmax");
                }
            }
        }
        /// <summary>
        /// Has to be above zero; "0" is rejected.
        /// </summary>
        public string PeakShearStrain
        {
            get { return peakShearStrain; }
            set
            {
                if (peakShearStrain != value)
                {
                    peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }
        public string FrictionAngle
        {
            get { return frictionAngle; }
            set
            {
                if (frictionAngle != value)
                {
                    frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }
        /// <summary>
        /// Zero is accepted for cohesion; only negative values fail.
        /// </summary>
        public string Cohesion
        {
            get { return cohesion; }
            set
            {
                if (cohesion != value)
                {
                    cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }
        public string FluidMassDensity
        {
            get { return fluidMassDensity; }
            set
            {
                if (fluidMassDensity != value)
                {
                    fluidMassDensity = value;
                    NotifyPropertyChanged("FluidMassDensity");
                }
            }
        }

        /// <summary>
        /// FluidMassDensity, CombinedBulkModulus and both permeabilities all use the above-zero
        /// rule.
        /// </summary>
        public string CombinedBulkModulus
        {
            get { return combinedBulkModulus; }
            set
            {
                if (combinedBulkModulus != value)
                {
                    combinedBulkModulus = value;
                    NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
        }
        public string HorizontalPermeability
        {
            get { return horizontalPermeability; }
            set
            {
                if (horizontalPermeability != value)
                {
                    horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");
                }
            }
        }
        public string VerticalPermeability
        {
            get { return verticalPermeability; }
            set
            {
                if (verticalPermeability != value)
                {
                    verticalPermeability = value;
                    NotifyPropertyChanged("VerticalPermeability");
                }
            }
        }
        /// <summary>
        /// This and every property after it, up to LiquefactionParameter3, accepts zero and rejects
        /// only negatives.
        /// </summary>
        public string PhaseTransformationAngle
        {
            get { return phaseTransformationAngle; }
            set
            {
                if (phaseTransformationAngle != value)
                {
                    phaseTransformationAngle = value;
                    NotifyPropertyChanged("PhaseTransformationAngle");
                }
            }
        }
        public string ContrationParameter
        {
            get { return contrationParameter; }
            set
            {
                if (contrationParameter != value)
                {
                    contrationParameter = value;
                    NotifyPropertyChanged("ContrationParameter");
                }
            }
        }
        public string DilationParameter1
        {
            get { return dilationParameter1; }
            set
            {
                if (dilationParameter1 != value)
                {
                    dilationParameter1 = value;
                    NotifyPropertyChanged("DilationParameter1");
                }
            }
        }
        public string DilationParameter2
        {
            get { return dilationParameter2; }
            set
            {
                if (dilationParameter2 != value)
                {
                    dilationParameter2 = value;
                    NotifyPropertyChanged("DilationParameter2");
                }
            }
        }
        public string LiquefactionParameter1
        {
            get { return liquefactionParameter1; }
            set
            {
                if (liquefactionParameter1 != value)
                {
                    liquefactionParameter1 = value;
                    NotifyPropertyChanged("LiquefactionParameter1");
                }
            }
        }
        public string LiquefactionParameter2
        {
            get { return liquefactionParameter2; }
            set
            {
                if (liquefactionParameter2 != value)
                {
                    liquefactionParameter2 = value;
                    NotifyPropertyChanged("LiquefactionParameter2");
                }
            }
        }
        public string LiquefactionParameter3
        {
            get { return liquefactionParameter3; }
            set
            {
                if (liquefactionParameter3 != value)
                {
                    liquefactionParameter3 = value;
                    NotifyPropertyChanged("LiquefactionParameter3");
                }
            }
        }
        /// <summary>
        /// Returns the value left by the last indexer call: false before any call, and afterwards
        /// true only when invalidFields is empty.
        /// </summary>
        public bool Valid { get { return valid; } }
        /// <summary>
        /// Always null; errors are reported per property through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }
        /// <summary>
        /// Returns the message for the named property, or null when its text parses and meets the
        /// range rule. Besides the message, each call updates invalidFields and the valid field, so
        /// reading a property's error also changes what Valid returns.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                // Assumed true; each failing branch below clears it before the set is updated at
                // the end.
                valid = true;

                double d = 0;
                // Used only by the yield-surface case; every other case parses into d.
                int V = 0;

                switch (name)
                {
                    // A null field parses to 0 and fails this above-zero rule. An empty or
                    // non-numeric string throws FormatException and is reported as not a number
                    // instead.
                    case "MassDensity":
                        try
                        {
                            d = Convert.ToDouble(massDensity);

                            if (d <= 0)
                            {
                                result = "Mass Density must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Above-zero rule: "0" fails and "0.001" passes.
                    case "MeanConfinement":
                        try
                        {
                            d = Convert.ToDouble(meanConfinement);



                            if (d <= 0)
                            {
                                result = "Reference Mean Confinement must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Non-negative rule: "0" passes and "-0.1" fails.
                    case "ConfinementDependenceCoeff":
                        try
                        {
                            d = Convert.ToDouble(confinementDependenceCoeff);

                            if (d < 0)
                            {
                                result = "Confinement Dependence Coeff. must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }

                        break;
                    // Shear modulus must be above zero, so "0" gives the modulus message rather
                    // than the number message.
                    case "Gmax":
                        try
                        {
                            d = Convert.ToDouble(gmax);


                            if (d <= 0)
                            {
                                result = "Shear Modulus must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Same above-zero rule as Gmax, tracked under its own name in invalidFields.
                    case "Bmax":
                        try
                        {
                            d = Convert.ToDouble(bmax);


                            if (d <= 0)
                            {
                                result = "Bulk Modulus must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Only the lower bound is checked here: "0" fails and any positive number
                    // passes.
                    case "FrictionAngle":
                        try
                        {
                            d = Convert.ToDouble(frictionAngle);

                            if (d <= 0)
                            {
                                result = "Friction Angle must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Cohesion may be zero: "0" passes and "-1" fails.
                    case "Cohesion":
                        try
                        {
                            d = Convert.ToDouble(cohesion);

                            if (d < 0)
                            {
                                result = "Cohesion cannot be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // "0.1" passes and "0" fails with the peak-strain message.
                    case "PeakShearStrain":
                        try
                        {
                            d = Convert.ToDouble(peakShearStrain);

                            if (d <= 0)
                            {
                                result = "Peak Shear Strain must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // A null fluid density parses to 0 and fails, so it must be set before Valid
                    // can become true once it has been checked.
                    case "FluidMassDensity":
                        try
                        {
                            d = Convert.ToDouble(fluidMassDensity);

                            if (d <= 0)
                            {
                                result = "Fluid Mass Density must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Above zero only; for example "2.2e6" parses and passes.
                    case "CombinedBulkModulus":
                        try
                        {
                            d = Convert.ToDouble(combinedBulkModulus);

                            if (d <= 0)
                            {
                                result = "Combined Bulk Modulus must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // The two permeabilities are checked separately, and each adds its own name to
                    // invalidFields on failure.
                    case "HorizontalPermeability":
                        try
                        {
                            d = Convert.ToDouble(horizontalPermeability);

                            if (d <= 0)
                            {
                                result = "Horizontal Permeability must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Same above-zero rule as the horizontal permeability.
                    case "VerticalPermeability":
                        try
                        {
                            d = Convert.ToDouble(verticalPermeability);

                            if (d <= 0)
                            {
                                result = "Vertical Permeability must be greater than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Non-negative rule: zero is accepted, so "0" passes.
                    case "PhaseTransformationAngle":
                        try
                        {
                            d = Convert.ToDouble(phaseTransformationAngle);

                            if (d < 0)
                            {
                                result = "Phase Transformation Angle cannot be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Each case label must match the property name string exactly, because the
                    // name passed to the indexer selects the branch; a mismatch would fall to the
                    // default branch and count as valid.
                    case "ContrationParameter":
                        try
                        {
                            d = Convert.ToDouble(contrationParameter);

                            if (d < 0)
                            {
                                result = "Contration Parameter must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }

                        break;
                    // Both dilation parameters accept zero and reject only negatives.
                    case "DilationParameter1":
                        try
                        {
                            d = Convert.ToDouble(dilationParameter1);

                            if (d < 0)
                            {
                                result = "Dlation Parameter 1 must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Checked independently of DilationParameter1; each keeps its own entry in
                    // invalidFields.
                    case "DilationParameter2":
                        try
                        {
                            d = Convert.ToDouble(dilationParameter2);

                            if (d < 0)
                            {
                                result = "Dilation Parameter 2 must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Each of the three liquefaction parameters is validated and tracked on its
                    // own, all with the non-negative rule.
                    case "LiquefactionParameter1":
                        try
                        {
                            d = Convert.ToDouble(liquefactionParameter1);

                            if (d < 0)
                            {
                                result = "Liquefaction Parameter 1 must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }

                        break;
                    // Non-negative rule: "0" passes and "-0.2" fails.
                    case "LiquefactionParameter2":
                        try
                        {
                            d = Convert.ToDouble(liquefactionParameter2);

                            if (d < 0)
                            {
                                result = "Liquefaction Parameter 2 must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Last of the double fields; the same non-negative rule applies.
                    case "LiquefactionParameter3":
                        try
                        {
                            d = Convert.ToDouble(liquefactionParameter3);

                            if (d < 0)
                            {
                                result = "Liquefaction Parameter 3 must not be less than zero.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Convert.ToInt32 rejects decimals, so "2.5" throws FormatException and gives
                    // "Please enter a number." An out-of-range value such as "99999999999" throws
                    // OverflowException, which is caught the same way. A null field parses to 0
                    // and fails the at-least-1 rule.
                    case "NumberOfYieldSurfaces":
                        try
                        {
                            V = Convert.ToInt32(numberOfYieldSurfaces);

                            if (V < 1)
                            {
                                result = "Number of Yield Surfaces cannot be less than 1.";
                                valid = false;
                            }

                        }

                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        break;
                    // Any other name produces no message and counts as valid, which also removes
                    // it from invalidFields if present.
                    default:
                        break;
                }
                // The set is updated before valid is recomputed, so Valid covers every field
                // checked so far. If MassDensity fails, a later successful check of Gmax still
                // leaves valid false, because MassDensity stays in the set until its own check
                // passes.
                if (valid) invalidFields.Remove(name); else invalidFields.Add(name);
                valid = invalidFields.Count == 0;
                // The message describes only the named property, while valid now describes all
                // fields checked so far.
                return result;
            }

        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

    }
}
