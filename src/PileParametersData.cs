/*
 * Holds pile-group input values as text for a data-bound form, checks each one on request through
 * IDataErrorInfo, and raises change notifications. Each string setter stores a value only when it
 * differs and then calls NotifyPropertyChanged. That method raises the property's own event and
 * also sets EnableApply to true with a second event, so any edit turns on the apply flag. The
 * indexer parses the named field, checks its range and returns a message or null, recording the
 * outcome in Valid. Valid reflects only the most recent indexer call, so read it right after the
 * field of interest is checked.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL {
    /// <summary>
    /// Values are kept as strings, so any typed text can be stored and the indexer reports parse
    /// failures instead of the setters rejecting them.
    /// </summary>
    public class PileParametersData : IDataErrorInfo, INotifyPropertyChanged {

        private string pileDiameter;

        public string PileDiameter {
            get { return pileDiameter; }
            set {
                // Ordinal string comparison: setting identical text raises no events and leaves
                // EnableApply alone, while "1.0" replacing "1" counts as a change.
                if (pileDiameter != value) {
                    pileDiameter = value;
                    NotifyPropertyChanged("PileDiameter");
                }
            }
        }

        /// <summary>
        /// TotalPileLength and PileLengthAboveSurface are each checked against the other in the
        /// indexer, so both must parse for either to be fully valid.
        /// </summary>
        private string totalPileLength;

        public string TotalPileLength {
            get { return totalPileLength; }
            set {
                if (totalPileLength != value) {
                    totalPileLength = value;
                    NotifyPropertyChanged("TotalPileLength");
                }
            }
        }

        private string pileLengthAboveSurface;

        public string PileLengthAboveSurface {
            get { return pileLengthAboveSurface; }
            set {
                if (pileLengthAboveSurface != value) {
                    pileLengthAboveSurface = value;
                    NotifyPropertyChanged("PileLengthAboveSurface");
                }
            }
        }

        private string pileHeadMass;

        public string PileHeadMass {
            get { return pileHeadMass; }
            set {
                if (pileHeadMass != value) {
                    pileHeadMass = value;
                    NotifyPropertyChanged("PileHeadMass");
                }
            }
        }

        private string axialLoad;

        public string AxialLoad {
            get { return axialLoad; }
            set {
                if (axialLoad != value) {
                    axialLoad = value;
                    NotifyPropertyChanged("AxialLoad");
                }
            }
        }

        /// <summary>
        /// Parsed with Convert.ToInt32, so text such as "2.5" fails with "Please enter a number."
        /// rather than being rounded.
        /// </summary>
        private string numPilesX;

        public string NumPilesX {
            get { return numPilesX; }
            set {
                if (numPilesX != value) {
                    numPilesX = value;
                    NotifyPropertyChanged("NumPilesX");
                }
            }
        }

        private string numPilesY;

        public string NumPilesY {
            get { return numPilesY; }
            set {
                if (numPilesY != value) {
                    numPilesY = value;
                    NotifyPropertyChanged("NumPilesY");
                }
            }
        }

        private string spacingX;

        public string SpacingX {
            get { return spacingX; }
            set {
                if (spacingX != value) {
                    spacingX = value;
                    NotifyPropertyChanged("SpacingX");
                }
            }
        }

        private string spacingY;

        public string SpacingY {
            get { return spacingY; }
            set {
                if (spacingY != value) {
                    spacingY = value;
                    NotifyPropertyChanged("SpacingY");
                }
            }
        }

        private string pierHeight;

        public string PierHeight {
            get { return pierHeight; }
            set {
                if (pierHeight != value) {
                    pierHeight = value;
                    NotifyPropertyChanged("PierHeight");
                }
            }
        }

        private bool enableApply;

        /// <summary>
        /// Raises its event on every set, even if unchanged, and bypasses NotifyPropertyChanged, so
        /// setting it to false does not switch it back on.
        /// </summary>
        public bool EnableApply {
            get { return enableApply; }
            set {
                enableApply = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }
        }

        private bool valid;

        /// <summary>
        /// Read-only; only the indexer writes the backing field, and it keeps the result of the
        /// last field checked.
        /// </summary>
        public bool Valid {
            get { return valid; }
        }

        /// <summary>
        /// Always null, so no object-level error is reported; all messages come from the
        /// per-property indexer.
        /// </summary>
        public string Error {
            get { return null; }
        }

        public string this[string name] {
            get {
                string result = null;

                // Reset to true at each call; a name not handled by the switch, such as
                // "EnableApply", returns null and leaves Valid true.
                valid = true;
                double temp = 0;
                double temp2 = 0;
                int tempInt = 0;
                switch (name) {
                    case "PileDiameter":
                        try {
                            temp = Convert.ToDouble(pileDiameter);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // Example: "0" parses to 0, which is not above 0, so the message is
                        // returned and Valid is false.
                        if (temp <= 0) {
                            result = "Pile Diameter must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "TotalPileLength":
                        try {
                            temp = Convert.ToDouble(totalPileLength);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        if (temp <= 0) {
                            result = "Total Pile Length must be greater than zero.";
                            valid = false;
                        }

                        // If the above-surface text does not parse, Valid becomes false but result
                        // keeps whatever this case has set so far, which is null when the total is
                        // positive.
                        try {
                            temp2 = Convert.ToDouble(pileLengthAboveSurface);
                        } catch (Exception) {
                            valid = false;
                            goto End;
                        }

                        // Example: total 10 with above-surface 2 passes; above-surface 10 fails.
                        // This message replaces the "greater than zero" one when both apply, e.g.
                        // total -1 with above-surface 0.
                        if (temp <= temp2) {
                            result = "Pile Length above Ground Surface must be less than Total Pile Length.";
                            valid = false;
                        }
                        break;
                    case "PileLengthAboveSurface":
                        try {
                            temp = Convert.ToDouble(pileLengthAboveSurface);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // Zero is accepted here, unlike the diameter and total length.
                        if (temp < 0) {
                            result = "Pile Length above Ground Surface cannot be less than zero.";
                            valid = false;
                        }

                        try {
                            temp2 = Convert.ToDouble(totalPileLength);
                        } catch (Exception) {
                            valid = false;
                            goto End;
                        }

                        // With the total unset it parses as 0, so any above-surface value of 0 or
                        // more gets this message until a total is entered.
                        if (temp2 <= temp) {
                            result = "Pile Length above Ground Surface must be less than Total Pile Length.";
                            valid = false;
                        }
                        break;
                    case "PileHeadMass":
                        try {
                            temp = Convert.ToDouble(pileHeadMass);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // A head mass of zero is accepted; only negatives are rejected.
                        if (temp < 0) {
                            result = "Pile Head Mass cannot be less than zero.";
                            valid = false;
                        }
                        break;
                    case "AxialLoad":
                        try {
                            // Only the parse is checked; any sign or size of load is accepted, so
                            // no goto is needed before the break.
                            temp = Convert.ToDouble(axialLoad);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                        }
                        break;
                    case "NumPilesX":
                        try {
                            tempInt = Convert.ToInt32(numPilesX);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // Example: "0" or "-3" parse but fail here; "4" passes.
                        if (tempInt <= 0) {
                            result = "Number of Piles along Longitudinal Direction must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "NumPilesY":
                        try {
                            tempInt = Convert.ToInt32(numPilesY);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        if (tempInt <= 0) {
                            result = "Number of Piles along Transverse Direction must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "SpacingX":
                        try {
                            temp = Convert.ToDouble(spacingX);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // The limit is the fixed value 1, not the PileDiameter field: "1.5" passes
                        // whatever the diameter is, and "1" fails.
                        if (temp <= 1) {
                            result = "Group Spacing in Longitudinal Direction must be greater than Pile Diameter/Side Width.";
                            valid = false;
                        }
                        break;
                    case "SpacingY":
                        try {
                            temp = Convert.ToDouble(spacingY);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // Same fixed threshold as SpacingX, applied to the transverse spacing.
                        if (temp <= 1) {
                            result = "Group Spacing in Transverse Direction must be greater than Pile Diameter/Side Width.";
                            valid = false;
                        }
                        break;
                    case "PierHeight":
                        try {
                            temp = Convert.ToDouble(pierHeight);
                        } catch (Exception) {
                            result = "Please enter a number.";
                            valid = false;
                            goto End;
                        }

                        // Zero pier height is accepted; only negatives are rejected.
                        if (temp < 0) {
                            result = "Pier Height cannot be less than zero.";
                            valid = false;
                        }
                        break;

                }

            // Shared exit for parse failures, so later range checks in the same case are skipped.
            End:
                return result;
            }
        }

        /// <summary>
        /// Raised both for each edited field and for EnableApply; NotifyPropertyChanged and the
        /// EnableApply setter check it for null before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing at all, not even setting enableApply, while no handler is subscribed. When
        /// handlers exist, the field's event is raised first, then the flag is set directly and its
        /// own event follows, so handlers see the field change before the apply flag turns on.
        /// </summary>
        private void NotifyPropertyChanged(string str) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
                enableApply = true;
                PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }
        }

    }
}
