/*
 * Holds nine advanced-option inputs as text and checks them on demand through the IDataErrorInfo
 * indexer, which a binding client calls with a property name. Each setter stores the new text and
 * raises PropertyChanged. When a listener is attached, the setter also switches the Apply flag on
 * and announces it. The indexer parses the named field, applies that field's range rule, and
 * records any failure in a shared set of invalid names. Valid then reports whether every field
 * checked so far passed its latest check, so it depends on the indexer having been queried for
 * each field after its last change.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace OpenSeesPL
{
    public class AdvancedOptionsData : IDataErrorInfo, INotifyPropertyChanged
    {
	#region private members
        private string rigidLinkStiffness;
        private string pileRadiusExpansion;
        private string dampingRatio;
        private string k0;
        private string youngsModulus;
        private string horizontalPermeability;
        private string verticalPermeability;
        private string groundSurfaceInclinationAngle;
        private string modelInclinationAngle;
        /// <summary>
        /// Backs EnableApply. NotifyPropertyChanged writes it directly, bypassing the EnableApply
        /// setter.
        /// </summary>
        private bool enableApply;
        /// <summary>
        /// Reset and recomputed by every indexer call. Outside that call it mirrors whether
        /// invalidFields is empty.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Names of fields whose most recent indexer check failed. Because it is a set, a field
        /// that fails repeatedly is counted once, and it leaves the set on its next passing check.
        /// </summary>
        private readonly HashSet<string> invalidFields = new HashSet<string>();

        #endregion

        #region public members
        public string RigidLinkStiffness
        {
            set
            {
                // Uses ordinal string inequality, so assigning identical text raises no event and
                // leaves the Apply flag untouched. The other option setters below follow the same
                // pattern.
                if (rigidLinkStiffness != value)
                {
                    rigidLinkStiffness = value;
                    NotifyPropertyChanged("RigidLinkStiffness");

                }
            }
            get { return rigidLinkStiffness; }
        }
        public string PileRadiusExpansion
        {
            set
            {
                if (pileRadiusExpansion != value)
                {
                    pileRadiusExpansion = value;
                    NotifyPropertyChanged("PileRadiusExpansion");
                }
            }
            get { return pileRadiusExpansion; }
        }
        public string DampingRatio
        {
            set
            {
                if (dampingRatio != value)
                {
                    dampingRatio = value;
                    NotifyPropertyChanged("DampingRatio");

                }
            }
            get { return dampingRatio; }
        }
        public string K0
        {
            set
            {
                if (k0 != value)
                {
                    k0 = value;
                    NotifyPropertyChanged("K0");

                }
            }
            get { return k0; }
        }
        public string YoungsModulus
        {
            set
            {
                if (youngsModulus != value)
                {
                    youngsModulus = value;
                    NotifyPropertyChanged("YoungsModulus");

                }
            }
            get { return youngsModulus; }
        }
        public string HorizontalPermeability
        {
            set
            {
                if (horizontalPermeability != value)
                {
                    horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");

                }
            }
            get { return horizontalPermeability; }
        }
        public string VerticalPermeability
        {
            set
            {
                if (verticalPermeability != value)
                {
                    verticalPermeability = value;
                    NotifyPropertyChanged("VerticalPermeability");

                }
            }
            get { return verticalPermeability; }
        }
        public string GroundSurfaceInclinationAngle
        {
            set
            {
                if (groundSurfaceInclinationAngle != value)
                {
                    groundSurfaceInclinationAngle = value;
                    NotifyPropertyChanged("GroundSurfaceInclinationAngle");

                }
            }
            get { return groundSurfaceInclinationAngle; }
        }
        public string ModelInclinationAngle
        {
            set
            {
                if (modelInclinationAngle != value)
                {
                    modelInclinationAngle = value;
                    NotifyPropertyChanged("ModelInclinationAngle");

                }
            }
            get { return modelInclinationAngle; }
        }
        /// <summary>
        /// Unlike the option setters, this raises its event on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool EnableApply
        {
            set
            {
                enableApply = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }

            get { return enableApply; }
        }
        /// <summary>
        /// Read-only. Only the indexer updates it, so reading it before any field has been checked
        /// returns false, the field's default.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
        }

        #endregion

        #region IDataErrorInfo implementation
        /// <summary>
        /// Always null, so there is no object-level error message. All messages come from the
        /// per-field indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null when the named field is acceptable, otherwise a message for the user. A
        /// name that matches no case leaves result null, so that name is removed from the invalid
        /// set.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                // Used as this field's pass flag until the case below finishes. After that it is
                // overwritten with the overall result.
                valid = true;

                double value = 0;

                switch (name)
                {
                    case "RigidLinkStiffness":
                        {
                            try
                            {
                                value = Convert.ToDouble(rigidLinkStiffness);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                // Leaves the whole switch, so the range check is skipped and the
                                // parse message is the one returned.
                                break;
                            }

                            // Zero is rejected. For example, "0" parses to 0 and produces this
                            // message, while "0.001" passes.
                            if (value <= 0)
                            {
                                result = "Rigid Link Factor must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "PileRadiusExpansion":
                        {
                            try
                            {
                                value = Convert.ToDouble(pileRadiusExpansion);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // Unlike most fields here, zero is allowed for this one, and only
                            // negative values fail. A null string converts to 0 and therefore
                            // passes.
                            if (value < 0)
                            {
                                result = "Pile Radius Expansion cannot be less than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "DampingRatio":
                        {
                            try
                            {
                                value = Convert.ToDouble(dampingRatio);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // Zero and negative ratios fail. For example, "0.05" passes and
                            // "-0.05" fails.
                            if (value <= 0)
                            {
                                result = "Damping Ratio must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "K0":
                        {
                            try
                            {
                                value = Convert.ToDouble(k0);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // Zero and negative values fail, so "0.5" passes and "0" does not.
                            if (value <= 0)
                            {
                                result = "Initial Lateral/Vertical Confinement Ratio must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "YoungsModulus":
                        {
                            try
                            {
                                value = Convert.ToDouble(youngsModulus);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            if (value <= 0)
                            {
                                result = "Youngs Modulus must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "HorizontalPermeability":
                        {
                            try
                            {
                                value = Convert.ToDouble(horizontalPermeability);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // Zero and negative values fail, and the same rule applies to vertical
                            // permeability below. A null string converts to 0 and fails.
                            if (value <= 0)
                            {
                                result = "Horizontal Permeability must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "VerticalPermeability":
                        {
                            try
                            {
                                value = Convert.ToDouble(verticalPermeability);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            if (value <= 0)
                            {
                                result = "Vertical Permeability must be greater than zero.";
                                valid = false;
                            }
                        }

                        break;
                    case "GroundSurfaceInclinationAngle":
                        {
                            try
                            {
                                value = Convert.ToDouble(groundSurfaceInclinationAngle);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // The limit is exclusive and symmetric. For example, 89.9 and -89.9
                            // pass, while 90 and -90 fail. A null string converts to 0 and passes.
                            if (Math.Abs(value) >= 90)
                            {
                                result = "Ground Surface Inclination Angle must be within 90 degrees.";
                                valid = false;
                            }
                        }

                        break;
                    case "ModelInclinationAngle":
                        {
                            try
                            {
                                value = Convert.ToDouble(modelInclinationAngle);
                            }

                            catch (Exception)
                            {
                                result = "Please enter a number.";
                                valid = false;

                                break;
                            }

                            // Same exclusive ±90 limit as the ground surface angle. For example,
                            // 45 passes and 90 fails.
                            if (Math.Abs(value) >= 90)
                            {
                                result = "Model Inclination Angle must be within 90 degrees.";
                                valid = false;
                            }
                        }

                        break;
                }

                // Updates only the entry for the field just checked. Entries for other fields keep
                // the result of their own last check.
                if (valid)
                    invalidFields.Remove(name);
                else
                    invalidFields.Add(name);

                // Turns the per-field flag into the overall result. For example, if YoungsModulus
                // failed earlier and DampingRatio passes now, Valid stays false until
                // YoungsModulus is checked again and passes.
                valid = invalidFields.Count == 0;

                return result;

            }
        }

        /// <summary>
        /// Raised by the option setters, the EnableApply setter and NotifyPropertyChanged. With no
        /// subscriber, changes are stored silently.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region OnPropertyChanged method
        /// <summary>
        /// Called by each option setter after it has stored the new value. The changed property is
        /// announced first, then the Apply flag.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
                // Set only when a listener exists, because this sits inside the null check.
                // Without subscribers, edits leave the Apply flag as it was. It is never set back
                // to false here, only through the EnableApply setter.
                enableApply = true;

                PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }
        }
        #endregion
    }
}
