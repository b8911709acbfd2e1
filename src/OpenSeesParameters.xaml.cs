/*
 * Shows a dialog for editing OpenSees solver settings (a system and an algorithm with their
 * parameter strings, gamma and a convergence tolerance) and copies them between an AdvancedOptions
 * object and a bindable OpenSeesParameterData object. The caller sets plDoc and advancedOptions
 * before the window loads. Window_Loaded then fills the data object and both combo boxes from
 * them. btnOK_Click writes the edited values back only after the data object's rules and a direct
 * parse of the gamma and tolerance text boxes both pass. OpenSeesParameterData recomputes Beta
 * whenever Gamma changes and reports per-property errors through IDataErrorInfo, raising
 * PropertyChanged so bound controls refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;

namespace OpenSeesPL {
    public partial class OpenSeesParameters : Window {
        /// <summary>
        /// Must be assigned before the window is shown, because Window_Loaded reads its lock flag
        /// and its system and algorithm lists with no null check.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Source and destination of the settings: it is read on load and written only on OK, so
        /// Cancel leaves it unchanged.
        /// </summary>
        public AdvancedOptions advancedOptions;
        public OpenSeesPLMainWindow mainWindow;

        public OpenSeesParameterData openseesParameterData;

        public OpenSeesParameters() {
            InitializeComponent();
            openseesParameterData = new OpenSeesParameterData();
            // Assigning Gamma also computes Beta: 0.5 gives (1.0)² / 4 = 0.25. Window_Loaded
            // replaces both defaults with the values held in advancedOptions.
            openseesParameterData.Gamma = "0.5";
            openseesParameterData.Tolerance = "1e-6";
            this.DataContext = openseesParameterData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            // Both checks are needed. Valid tests the bound Gamma and Tolerance strings, while
            // CheckValid parses the text boxes' current text, which is what the lines below
            // convert.
            if (openseesParameterData.Valid == false || CheckValid() == false) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The algorithm index and the two numbers are taken from the controls, and the system
            // and algorithm strings from the bound data object.
            advancedOptions.m_intOpenSees_algorithm = cboAlgorithm.SelectedIndex;
            advancedOptions.m_dbOpenSees_gamma = Convert.ToDouble(txtGamma.Text);
            advancedOptions.m_dbOpenSees_tol = Convert.ToDouble(txtTolerance.Text);
            advancedOptions.m_strOpenSeesSystem = openseesParameterData.SystemOS;
            advancedOptions.m_strOpenSeesSystemParams = openseesParameterData.SystemParams;
            advancedOptions.m_strOpenSeesAlgorithm = openseesParameterData.Algorithm;
            advancedOptions.m_strOpenSeesAlgorithmParams = openseesParameterData.AlgorithmParams;

            // A ShowDialog caller gets true here, while Cancel closes without setting
            // DialogResult.
            DialogResult = true;
            this.Close();
        }

        private bool CheckValid() {
            try {
                Convert.ToDouble(txtGamma.Text);
            }
            catch (Exception ) {
                return false;
            }

            try {
                Convert.ToDouble(txtTolerance.Text);
            }
            catch (Exception ) {
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // While the model is locked, the settings can be viewed but not applied. Progress sets
            // this flag while an analysis window is loaded.
            if (plDoc.m_blModelLocked) {
                btnOK.IsEnabled = false;
            }
            else {
                btnOK.IsEnabled = true;
            }

            cboAlgorithm.SelectedIndex = advancedOptions.m_intOpenSees_algorithm;
            // ToString turns the stored doubles into editable text, and assigning Gamma here
            // recomputes Beta from the stored value.
            openseesParameterData.Gamma = advancedOptions.m_dbOpenSees_gamma.ToString();
            openseesParameterData.Tolerance = advancedOptions.m_dbOpenSees_tol.ToString();

            // The list property now refers to the document's own collection object, while each
            // combo box receives its own copy of the items.
            openseesParameterData.SystemList = plDoc.m_lstOpenSeesSystem;
            cboSystem.Items.Clear();
            for (int i = 0; i < plDoc.m_lstOpenSeesSystem.Count; i++) {
                cboSystem.Items.Add(plDoc.m_lstOpenSeesSystem[i]);
            }

            openseesParameterData.AlgorithmList = plDoc.m_lstOpenSeesAlgorithm;
            cboAlgorithm.Items.Clear();
            for (int i = 0; i < plDoc.m_lstOpenSeesAlgorithm.Count; i++) {
                cboAlgorithm.Items.Add(plDoc.m_lstOpenSeesAlgorithm[i]);
            }

            openseesParameterData.SystemOS = advancedOptions.m_strOpenSeesSystem;
            openseesParameterData.SystemParams = advancedOptions.m_strOpenSeesSystemParams;
            openseesParameterData.Algorithm = advancedOptions.m_strOpenSeesAlgorithm;
            openseesParameterData.AlgorithmParams = advancedOptions.m_strOpenSeesAlgorithmParams;

            txtBeta.Background = Brushes.LightGray;
        }
    }


    /// <summary>
    /// Keeps the values as strings so that invalid text can be bound and reported instead of
    /// rejected. Only Gamma and Tolerance have validation rules.
    /// </summary>
    public class OpenSeesParameterData : IDataErrorInfo, INotifyPropertyChanged {

        private string systemOS;
        private string systemParams;
        private string algorithm;
        private string algorithmParams;
        private string gamma;
        private string beta;
        private string tolerance;
        bool valid = false;

        public ObservableCollection<string> SystemList { get; set; }
        public ObservableCollection<string> AlgorithmList { get; set; }

        public OpenSeesParameterData() {
            SystemList = new ObservableCollection<string>();
            AlgorithmList = new ObservableCollection<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for one property name, and does nothing when no handler is
        /// attached.
        /// </summary>
        void NotifyPropertyChanged(String str) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }

        public string Gamma {
            get { return gamma; }
            set {
                if (gamma != value) {
                    gamma = value;
                    double dbGamma = 0;

                    // Beta is (gamma + 0.5)² / 4: gamma 0.5 gives 0.25, and gamma 0.6 gives 1.21 /
                    // 4 = 0.3025. It stays empty when the text is not a number or gamma is zero or
                    // negative. A null string converts to 0, so it also leaves Beta empty.
                    beta = "";
                    try {
                        dbGamma = Convert.ToDouble(gamma);
                        beta = string.Format("{0:g}", (dbGamma + 0.5) * (dbGamma + 0.5) / 4);
                        if (dbGamma <= 0) {
                            beta = "";
                        }
                    }
                    catch (Exception) {
                        beta = "";
                    }

                    NotifyPropertyChanged("Gamma");
                    // Beta was changed through its field rather than its setter, so its
                    // notification has to be raised here.
                    NotifyPropertyChanged("Beta");
                }
            }
        }

        /// <summary>
        /// The setter leaves Gamma alone, and the next Gamma change overwrites whatever is set
        /// here.
        /// </summary>
        public string Beta {
            get { return beta; }
            set {
                if (beta != value) {
                    beta = value;
                    NotifyPropertyChanged("Beta");
                }
            }
        }

        public string Tolerance {
            get { return tolerance; }
            set {
                if (tolerance != value) {
                    tolerance = value;
                    NotifyPropertyChanged("Tolerance");
                }
            }
        }

        public string SystemOS {
            get { return systemOS; }
            set {
                if (systemOS != value) {
                    systemOS = value;
                    NotifyPropertyChanged("SystemOS");
                }
            }
        }

        public string SystemParams {
            get { return systemParams; }
            set {
                if (systemParams != value) {
                    systemParams = value;
                    NotifyPropertyChanged("SystemParams");
                }
            }
        }

        public string Algorithm {
            get { return algorithm; }
            set {
                if (algorithm != value) {
                    algorithm = value;
                    NotifyPropertyChanged("Algorithm");
                }
            }
        }

        public string AlgorithmParams {
            get { return algorithmParams; }
            set {
                if (algorithmParams != value) {
                    algorithmParams = value;
                    NotifyPropertyChanged("AlgorithmParams");
                }
            }
        }

        /// <summary>
        /// True only when the indexer reports no error for both Gamma and Tolerance. The system and
        /// algorithm strings are not checked.
        /// </summary>
        public bool Valid {
            get { return this["Gamma"] == null && this["Tolerance"] == null; }
        }

        public string Error {
            get { return null; }
        }

        /// <summary>
        /// Used by bindings to get a message for one property. Gamma and Tolerance get a message
        /// when their text does not parse or is not greater than zero, and every other name gets
        /// null. For example, Tolerance "0" parses to 0 and yields the tolerance message, while
        /// "abc" yields "Please enter a number."
        /// </summary>
        public string this[string name] {
            get {
                string result = null;
                valid = true;
                double dbGamma = 0;

                if (name == "Gamma") {
                    try {
                        dbGamma = Convert.ToDouble(gamma);
                    }
                    catch (Exception) {
                        result = "Please enter a number.";
                        valid = false;
                        return result;
                    }
                    if (dbGamma <= 0) {
                        result = "Gamma must be greater than zero.";
                        valid = false;
                        return result;
                    }
                }

                if (name == "Tolerance") {
                    try {
                        dbGamma = Convert.ToDouble(tolerance);
                    }
                    catch (Exception) {
                        result = "Please enter a number.";
                        valid = false;
                        return result;
                    }
                    if (dbGamma <= 0) {
                        result = "Convergance Tolerance must be greater than zero.";
                        valid = false;
                        return result;
                    }
                }

                return result;
            }
        }
    }
}
