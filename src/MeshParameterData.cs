/*
 * Two binding models hold soil-mesh inputs as text. MeshParameterData holds the whole-model values
 * and five tables of SoilMeshingData rows, and each row holds one layer's values. Each property
 * setter goes through NotifyPropertyChanged, which raises the change and then marks the object as
 * having unapplied edits. The IDataErrorInfo indexer parses only the field it is asked about. If
 * that field passes, it re-checks every field through AllValid, stores the outcome in valid and
 * raises "Valid". The parent's EnableApply combines its own flag with the flags of all rows in the
 * five tables.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace OpenSeesPL {
    public class MeshParameterData : IDataErrorInfo, INotifyPropertyChanged {
        /// <summary>
        /// Dirty flag. NotifyPropertyChanged sets it to true, and only the EnableApply setter with
        /// false clears it.
        /// </summary>
        private bool enableApply = false;
        /// <summary>
        /// Numeric inputs are kept as raw text and parsed only in the indexer and AllValid, so text
        /// that fails to parse can still be stored and reported.
        /// </summary>
        private string modelLength;
        private string modelWidth;
        private string numMeshLayersX;
        private string numMeshLayersY;
        private string numOfBeamElementsAboveSurface;
        private string numOfBeamElementsForPier;
        private string ratioX;
        private string ratioY;

        /// <summary>
        /// None of the five tables has an initializer, so each stays null until assigned. Both the
        /// getter and the setter of EnableApply loop over all five, so they throw
        /// NullReferenceException if any table is still null.
        /// </summary>
        public ObservableCollection<SoilMeshingData> dataSourceHoriMeshSinglePile {
            get;
            set;
        }

        public ObservableCollection<SoilMeshingData> dataSourceHoriMeshGroupLong {
            get;
            set;
        }

        public ObservableCollection<SoilMeshingData> dataSourceHoriMeshGroupTran {
            get;
            set;
        }

        public ObservableCollection<SoilMeshingData> dataSourceVertMesh {
            get;
            set;
        }

        public ObservableCollection<SoilMeshingData> dataSourceOutermostZone {
            get;
            set;
        }

        /// <summary>
        /// Every text setter below follows this pattern. It notifies only when the new string
        /// differs by ordinal comparison, so changing "1" to "1.0" counts as an edit and sets the
        /// dirty flag even though the number is the same.
        /// </summary>
        public string NumOfBeamElementsAboveSurface {
            get {
                return numOfBeamElementsAboveSurface;
            }
            set {
                if (numOfBeamElementsAboveSurface != value) {
                    numOfBeamElementsAboveSurface = value;
                    NotifyPropertyChanged("NumOfBeamElementsAboveSurface");
                }
            }
        }

        public string NumOfBeamElementsForPier {
            get {
                return numOfBeamElementsForPier;
            }
            set {
                if (numOfBeamElementsForPier != value) {
                    numOfBeamElementsForPier = value;
                    NotifyPropertyChanged("NumOfBeamElementsForPier");
                }
            }
        }

        public string NumMeshLayersX {
            get {
                return numMeshLayersX;
            }
            set {
                if (numMeshLayersX != value) {
                    numMeshLayersX = value;
                    NotifyPropertyChanged("NumMeshLayersX");
                }
            }
        }

        public string NumMeshLayersY {
            get {
                return numMeshLayersY;
            }
            set {
                if (numMeshLayersY != value) {
                    numMeshLayersY = value;
                    NotifyPropertyChanged("NumMeshLayersY");
                }
            }
        }

        public string RatioX {
            get {
                return ratioX;
            }
            set {
                if (ratioX != value) {
                    ratioX = value;
                    NotifyPropertyChanged("RatioX");
                }
            }
        }

        public string RatioY {
            get {
                return ratioY;
            }
            set {
                if (ratioY != value) {
                    ratioY = value;
                    NotifyPropertyChanged("RatioY");
                }
            }
        }

        public string ModelLength {
            get {
                return modelLength;
            }
            set {
                if (modelLength != value) {
                    modelLength = value;
                    NotifyPropertyChanged("ModelLength");
                }
            }
        }

        public string ModelWidth {
            get {
                return modelWidth;
            }
            set {
                if (modelWidth != value) {
                    modelWidth = value;
                    NotifyPropertyChanged("ModelWidth");
                }
            }
        }

        /// <summary>
        /// Checks the parent's own flag first, then each table in declaration order, and returns
        /// true at the first dirty row. For example, one edited row in dataSourceVertMesh makes
        /// this true even when no parent field has changed.
        /// </summary>
        public bool EnableApply {
            get {
                if (this.enableApply) {
                    return true;
                }
                for (int k = 0; k < dataSourceHoriMeshSinglePile.Count; ++k) {
                    if (dataSourceHoriMeshSinglePile[k].EnableApply) {
                        return true;
                    }
                }
                for (int k = 0; k < dataSourceHoriMeshGroupLong.Count; ++k) {
                    if (dataSourceHoriMeshGroupLong[k].EnableApply) {
                        return true;
                    }
                }
                for (int k = 0; k < dataSourceHoriMeshGroupTran.Count; ++k) {
                    if (dataSourceHoriMeshGroupTran[k].EnableApply) {
                        return true;
                    }
                }
                for (int k = 0; k < dataSourceVertMesh.Count; ++k) {
                    if (dataSourceVertMesh[k].EnableApply) {
                        return true;
                    }
                }
                for (int k = 0; k < dataSourceOutermostZone.Count; ++k) {
                    if (dataSourceOutermostZone[k].EnableApply) {
                        return true;
                    }
                }
                return false;
            }
            set {
                // Clearing sets every row to false in all five tables, and each row raises its own
                // EnableApply event. Passing true does not mark any rows; it sets only the parent
                // flag.
                if (!value) {
                    for (int k = 0; k < dataSourceHoriMeshSinglePile.Count; ++k) {
                        dataSourceHoriMeshSinglePile[k].EnableApply = false;
                    }
                    for (int k = 0; k < dataSourceHoriMeshGroupLong.Count; ++k) {
                        dataSourceHoriMeshGroupLong[k].EnableApply = false;
                    }
                    for (int k = 0; k < dataSourceHoriMeshGroupTran.Count; ++k) {
                        dataSourceHoriMeshGroupTran[k].EnableApply = false;
                    }
                    for (int k = 0; k < dataSourceVertMesh.Count; ++k) {
                        dataSourceVertMesh[k].EnableApply = false;
                    }
                    for (int k = 0; k < dataSourceOutermostZone.Count; ++k) {
                        dataSourceOutermostZone[k].EnableApply = false;
                    }
                }
                // Rows are cleared even when the parent flag is already false, but the parent's
                // own event is raised only when its flag actually changes.
                if (enableApply != value) {
                    this.enableApply = value;
                    if (this.PropertyChanged != null) {
                        PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
                    }
                }
            }
        }

        /// <summary>
        /// Written only as a side effect of the indexer, so it is false until the first validation
        /// query. It reflects the last queried field combined with AllValid.
        /// </summary>
        private bool valid;
        public bool Valid {
            get {
                return valid;
            }
        }

        /// <summary>
        /// No object-level error text is given; the indexer returns all messages field by field.
        /// </summary>
        public string Error {
            get { return null; }
        }

        /// <summary>
        /// Returns the message for one field, or null when that field passes. A break inside a
        /// catch leaves the switch, so the range check is skipped after a parse failure. A null
        /// string converts to 0 rather than throwing. For example, a null NumMeshLayersX gives
        /// "cannot be less than 2" instead of "Please enter a number." A name not listed in the
        /// switch returns null but still runs AllValid and raises "Valid".
        /// </summary>
        public string this[string name] {
            get {
                string result = null;
                // Reset on every query so that a failure from an earlier field does not carry over
                // into this one.
                valid = true;
                double dummyD = 0;
                int dummyI = 0;
                switch (name) {
                    case "NumOfBeamElementsAboveSurface": {
                            try {
                                // Convert.ToInt32 rejects fractional text such as "2.5" with
                                // FormatException and values outside the int range with
                                // OverflowException. The catch handles both and reports "Please
                                // enter a number."
                                dummyI = Convert.ToInt32(numOfBeamElementsAboveSurface);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyI < 1) {
                                result = "Number of Beam Elements for Pile Segment above Ground Surface cannot be less than 1.";
                                valid = false;
                            }
                            break;
                        }
                    case "NumOfBeamElementsForPier": {
                            try {
                                dummyI = Convert.ToInt32(numOfBeamElementsForPier);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyI < 1) {
                                result = "Number of Beam Elements for Pier cannot be less than 1.";
                                valid = false;
                            }
                            break;
                        }
                    case "NumMeshLayersX": {
                            try {
                                dummyI = Convert.ToInt32(numMeshLayersX);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            // Both mesh-layer counts between piles need at least 2. The two
                            // beam-element counts above need only 1.
                            if (dummyI < 2) {
                                result = "Number of Mesh Layers between Piles in the Longitudinal Direction cannot be less than 2.";
                                valid = false;
                            }
                            break;
                        }
                    case "NumMeshLayersY": {
                            try {
                                dummyI = Convert.ToInt32(numMeshLayersY);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyI < 2) {
                                result = "Number of Mesh Layers between Piles in the Transverse Direction cannot be less than 2.";
                                valid = false;
                            }
                            break;
                        }
                    case "RatioX": {
                            try {
                                // Parsed with the current culture's number format. Any value of
                                // zero or less fails, so "0" and "-0.5" are both rejected.
                                dummyD = Convert.ToDouble(ratioX);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD <= 0) {
                                result = "Element Size Ratio in the Longitudinal Direction must be greater than zero.";
                                valid = false;
                            }
                            break;
                        }
                    case "RatioY": {
                            try {
                                dummyD = Convert.ToDouble(ratioY);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD <= 0) {
                                result = "Element Size Ratio in the Transverse Direction must be greater than zero.";
                                valid = false;
                            }
                            break;
                        }
                    case "ModelLength": {
                            try {
                                dummyD = Convert.ToDouble(modelLength);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD <= 0) {
                                result = "Model Length (in the Longitudinal Direction) must be greater than zero.";
                                valid = false;
                            }
                            break;
                        }
                    case "ModelWidth": {
                            try {
                                dummyD = Convert.ToDouble(modelWidth);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD <= 0) {
                                result = "Model Width (in the Transverse Direction) must be greater than zero.";
                                valid = false;
                            }
                            break;
                        }
                }
                // Runs only when the queried field passes. This keeps that field's message null
                // while valid still turns false if any other field is bad. For example, a good
                // RatioX with an empty ModelWidth returns null but leaves Valid false.
                if (valid) {
                    valid = this.AllValid();
                }
                // Raised on every query even when the value is unchanged, because the indexer
                // getter is where valid gets updated.
                if (this.PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("Valid"));
                }
                return result;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The change event, the dirty flag and the EnableApply event all sit inside the subscriber
        /// check. An edit made while nothing is subscribed therefore leaves enableApply unchanged.
        /// </summary>
        private void NotifyPropertyChanged(string str) {
            if (this.PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
                this.enableApply = true;
                PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }
        }

        /// <summary>
        /// Applies the indexer's rules without messages, in the same field order, and returns false
        /// at the first failure. Any rule changed in the indexer must also be changed here, or the
        /// field message and Valid will disagree.
        /// </summary>
        private bool AllValid() {
            double dummyD = 0;
            int dummyI = 0;
            try {
                dummyI = Convert.ToInt32(numOfBeamElementsAboveSurface);
            } catch (Exception) {
                return false;
            }
            if (dummyI < 1) {
                return false;
            }
            try {
                dummyI = Convert.ToInt32(numOfBeamElementsForPier);
            } catch (Exception) {
                return false;
            }
            if (dummyI < 1) {
                return false;
            }
            try {
                dummyI = Convert.ToInt32(numMeshLayersX);
            } catch (Exception) {
                return false;
            }
            if (dummyI < 2) {
                return false;
            }
            try {
                dummyI = Convert.ToInt32(numMeshLayersY);
            } catch (Exception) {
                return false;
            }
            if (dummyI < 2) {
                return false;
            }
            try {
                dummyD = Convert.ToDouble(ratioX);
            } catch (Exception) {
                return false;
            }
            if (dummyD <= 0) {
                return false;
            }
            try {
                dummyD = Convert.ToDouble(ratioY);
            } catch (Exception) {
                return false;
            }
            if (dummyD <= 0) {
                return false;
            }
            try {
                dummyD = Convert.ToDouble(modelLength);
            } catch (Exception) {
                return false;
            }
            if (dummyD <= 0) {
                return false;
            }
            try {
                dummyD = Convert.ToDouble(modelWidth);
            } catch (Exception) {
                return false;
            }
            if (dummyD <= 0) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One row of a soil-meshing table. It uses the same notify, dirty and validate pattern as the
    /// parent. The parent reads and clears this row's EnableApply.
    /// </summary>
    public class SoilMeshingData : IDataErrorInfo, INotifyPropertyChanged {
        private bool enableApply = false;
        /// <summary>
        /// These backing fields are public. Writing them directly skips the notification and the
        /// dirty flag.
        /// </summary>
        public string layerNo;
        public string length;
        public string numMeshLayers;
        /// <summary>
        /// Starts true, unlike the parent's flag, so a row counts as valid before any query.
        /// </summary>
        private bool valid = true;
        public string ratio;
        /// <summary>
        /// UniformMeshing and LayerNo are not checked by the indexer or by AllValid.
        /// </summary>
        public bool uniformMeshing;

        public string LayerNo {
            get {
                return layerNo;
            }
            set {
                if (layerNo != value) {
                    layerNo = value;
                    NotifyPropertyChanged("LayerNo");
                }
            }
        }

        public string Length {
            get {
                return length;
            }
            set {
                if (length != value) {
                    length = value;
                    NotifyPropertyChanged("Length");
                }
            }
        }

        public string NumMeshLayers {
            get {
                return numMeshLayers;
            }
            set {
                if (numMeshLayers != value) {
                    numMeshLayers = value;
                    NotifyPropertyChanged("NumMeshLayers");
                }
            }
        }

        public bool UniformMeshing {
            get {
                return uniformMeshing;
            }
            set {
                if (uniformMeshing != value) {
                    uniformMeshing = value;
                    NotifyPropertyChanged("UniformMeshing");
                }
            }
        }

        public string Ratio {
            get {
                return ratio;
            }
            set {
                if (ratio != value) {
                    ratio = value;
                    NotifyPropertyChanged("Ratio");
                }
            }
        }

        /// <summary>
        /// The setter has no equality check and does not go through NotifyPropertyChanged. Clearing
        /// the flag therefore always raises one event and does not re-mark the row as dirty.
        /// </summary>
        public bool EnableApply {
            get {
                return enableApply;
            }
            set {
                enableApply = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
                }
            }
        }

        /// <summary>
        /// This setter goes through NotifyPropertyChanged, so setting Valid marks the row dirty.
        /// The indexer writes the field directly and does not mark it.
        /// </summary>
        public bool Valid {
            get {
                return valid;
            }
            set {
                if (valid != value) {
                    valid = value;
                    NotifyPropertyChanged("Valid");
                }
            }
        }

        public string Error {
            get { return null; }
        }

        /// <summary>
        /// Length accepts zero and rejects only negative values, so "0" passes and "-1" fails.
        /// NumMeshLayers needs at least 1, and Ratio must be greater than zero. As in the parent,
        /// null text converts to 0, so a null Ratio reports "must be greater than zero."
        /// </summary>
        public string this[string name] {
            get {
                string result = null;
                valid = true;
                double dummyD = 0;
                int dummyI = 0;
                switch (name) {
                    case "Length": {
                            try {
                                dummyD = Convert.ToDouble(length);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD < 0) {
                                result = "Length cannot be less than zero.";
                                valid = false;
                            }
                            break;
                        }
                    case "NumMeshLayers": {
                            try {
                                dummyI = Convert.ToInt32(numMeshLayers);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyI < 1) {
                                result = "Number of Mesh Layers cannot be less than 1.";
                                valid = false;
                            }
                            break;
                        }
                    case "Ratio": {
                            try {
                                dummyD = Convert.ToDouble(ratio);
                            } catch (Exception) {
                                result = "Please enter a number.";
                                valid = false;
                                break;
                            }
                            if (dummyD <= 0) {
                                result = "Element Size Increasing Ratio must be greater than zero.";
                                valid = false;
                            }
                            break;
                        }
                }
                // A passing field still gives Valid false when another field of this row fails
                // AllValid.
                if (valid) {
                    valid = this.AllValid();
                }
                if (this.PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("Valid"));
                }
                return result;
            }
        }

        /** INotifyPropertyChanged **/

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// As in the parent, the row is marked dirty only when a subscriber is attached.
        /// </summary>
        private void NotifyPropertyChanged(string str) {
            if (this.PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
                this.enableApply = true;
                PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
            }
        }

        /// <summary>
        /// Repeats the indexer's three rules in the same order and stops at the first failure. It
        /// must be kept in step with the indexer.
        /// </summary>
        private bool AllValid() {
            double dummyD = 0;
            int dummyI = 0;
            try {
                dummyD = Convert.ToDouble(length);
            } catch (Exception) {
                return false;
            }
            if (dummyD < 0) {
                return false;
            }
            try {
                dummyI = Convert.ToInt32(numMeshLayers);
            } catch (Exception) {
                return false;
            }
            if (dummyI < 1) {
                return false;
            }
            try {
                dummyD = Convert.ToDouble(ratio);
            } catch (Exception) {
                return false;
            }
            if (dummyD <= 0) {
                return false;
            }
            return true;
        }
    }
}
