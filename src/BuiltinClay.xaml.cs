/*
 * A WPF dialog that shows and edits the parameters of one built-in clay material, chosen by an
 * index into the document's parallel arrays. The constructor fills a BuiltinClayData object with
 * defaults and makes it the DataContext, so the text boxes bind to its string properties.
 * Window_Loaded then overwrites those values with the document's entries for m_id, using the
 * English-unit arrays when the unit flag is 1, and sets the unit labels. BuiltinClayData reports
 * per-field errors through IDataErrorInfo. The backbone button checks both those errors and the
 * raw text, passes the parsed numbers to a SingleElement dialog, and copies any accepted results
 * back.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for BuiltinClay.xaml
    /// </summary>
    public partial class BuiltinClay : Window
    {
        /// <summary>
        /// Document holding the built-in material arrays and the unit and lock flags. Window_Loaded
        /// reads it at once, so the caller must set it before the window loads; later in that
        /// handler it is replaced by soilParameters.plDoc.
        /// </summary>
        public OpenSeesPLDoc plDoc = null;
        /// <summary>
        /// Supplies the document and main window used by this dialog and by the SingleElement
        /// child. It must be non-null when the window loads and when the backbone button is
        /// pressed.
        /// </summary>
        public SoilParameters soilParameters = null;
        /// <summary>
        /// Every default is a numeric string that passes the indexer's range checks; for example
        /// "1e+5" parses to 100000, which is greater than zero, and "20" yield surfaces is at least
        /// 1. These defaults show only until Window_Loaded overwrites them from the document.
        /// </summary>
        public BuiltinClay()
        {
            InitializeComponent();
            builtinClayData = new BuiltinClayData();
            builtinClayData.MassDensity = "2";
            builtinClayData.MeanConfinement = "80";
            builtinClayData.ConfinementDependenceCoeff = "0.5";
            builtinClayData.Gmax = "1e+5";
            builtinClayData.Bmax = "3e+5";
            builtinClayData.PeakShearStrain = "10";
            builtinClayData.FrictionAngle = "35";
            builtinClayData.Cohesion = "75";
            builtinClayData.FluidMassDensity = "1";
            builtinClayData.CombinedBulkModulus = "2.2e+6";
            builtinClayData.HorizontalPermeability = "1e-4";
            builtinClayData.VerticalPermeability = "1e-4";
            builtinClayData.NumberOfYieldSurfaces = "20";
            // DataContext is set after the object is populated, so the first binding pass reads a
            // complete set of values. Later property sets reach the text boxes through
            // PropertyChanged.
            this.DataContext = this.builtinClayData;
        }

        /// <summary>
        /// Closing is all this handler does; the edited values stay in builtinClayData.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Parses the text boxes' current Text directly, not the bound data, and returns false at
        /// the first one that fails to convert. No ranges are checked here; that is the indexer's
        /// job. Its thirteen conversions match the ones btnBackbone_Click performs, so when this
        /// returns true those calls cannot throw. An empty box throws FormatException and yields
        /// false.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                // The parsed value is discarded; only whether the conversion throws matters.
                Convert.ToDouble(this.txtMassDensity.Text);
            }
            catch(Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtMeanConfinement.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtConfinementDependenceCoeff.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtGmax.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtBmax.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtPeakShearStrain.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtFrictionAngle.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtCohesion.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtFluidMassDensity.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtCombinedBulkModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtHorizontalPermeability.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtVerticalPermeability.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                // This is an integer parse, so "20" passes, but "20.0" or "2e1" throws and makes
                // the whole check fail, unlike the double fields above.
                Convert.ToInt32(this.txtNumberOfYieldSurfaces.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        private void UItoData()
        {
            return;
        }
        /// <summary>
        /// Index used for every array lookup in Window_Loaded. It must be within the bounds of each
        /// of those arrays, or loading throws.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Bound data object. Its string properties are what the text boxes show, and
        /// btnBackbone_Click writes the child dialog's results back into it.
        /// </summary>
        public BuiltinClayData builtinClayData;

        /// <summary>
        /// Runs when the window is shown, so plDoc, soilParameters and m_id must already be
        /// assigned. It reads the metric arrays for every field first. When m_intUnit is 1, it
        /// replaces the unit-dependent fields with the English arrays, while the confinement
        /// coefficient, peak shear strain, friction angle and yield surface count keep the first
        /// values. Each double becomes text through ToString, so 100000 shows as "100000".
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // While the model is locked, OK cannot be pressed.
            this.btnOK.IsEnabled = !this.plDoc.m_blModelLocked;
            this.builtinClayData.MassDensity = this.plDoc.m_dbBuildIn_mass2[m_id].ToString();
            this.builtinClayData.MeanConfinement = this.plDoc.m_dbBuildIn_ref_press2[m_id].ToString();
            this.builtinClayData.ConfinementDependenceCoeff = this.plDoc.m_dbBuildIn_press_depend_coeff2[m_id].ToString();
            this.builtinClayData.Gmax = this.plDoc.m_dbBuildIn_G2[m_id].ToString();
            this.builtinClayData.Bmax = this.plDoc.m_dbBuildIn_B2[m_id].ToString();
            this.builtinClayData.PeakShearStrain = this.plDoc.m_dbBuildIn_rmax2[m_id].ToString();
            this.builtinClayData.FrictionAngle = this.plDoc.m_dbBuildIn_friction_angle2[m_id].ToString();
            this.builtinClayData.Cohesion = this.plDoc.m_dbBuildIn_cohesion[m_id].ToString();
            this.builtinClayData.FluidMassDensity = this.plDoc.m_dbBuildIn_fmass2[m_id].ToString();
            this.builtinClayData.CombinedBulkModulus = this.plDoc.m_dbBuildIn_combinedB2[m_id].ToString();
            this.builtinClayData.HorizontalPermeability = this.plDoc.m_dbBuildIn_perm2[m_id].ToString();
            this.builtinClayData.VerticalPermeability = this.plDoc.m_dbBuildIn_perm2[m_id].ToString();
            // Unlike the lines above, this writes the text box directly rather than the bound
            // property.
            this.txtNumberOfYieldSurfaces.Text = this.plDoc.m_dbBuildIn_NYS2[m_id].ToString();

            // Unit flag 1 swaps in the English-unit arrays for the fields that carry units.
            if (this.plDoc.m_intUnit == 1)
            {
                this.builtinClayData.MassDensity = this.plDoc.m_dbBuildIn_massEn2[m_id].ToString();
                this.builtinClayData.MeanConfinement = this.plDoc.m_dbBuildIn_ref_pressEn2[m_id].ToString();
                this.builtinClayData.Gmax = this.plDoc.m_dbBuildIn_GEn2[m_id].ToString();
                this.builtinClayData.Bmax = this.plDoc.m_dbBuildIn_BEn2[m_id].ToString();
                this.builtinClayData.Cohesion = this.plDoc.m_dbBuildIn_cohesionEn[m_id].ToString();
                this.builtinClayData.FluidMassDensity = this.plDoc.m_dbBuildIn_fmassEn2[m_id].ToString(); ;
                this.builtinClayData.CombinedBulkModulus = this.plDoc.m_dbBuildIn_combinedBEn2[m_id].ToString();
                this.builtinClayData.HorizontalPermeability = this.plDoc.m_dbBuildIn_permEn2[m_id].ToString();
                this.builtinClayData.VerticalPermeability = this.plDoc.m_dbBuildIn_permEn2[m_id].ToString();
            }
            if (m_id == 100)
            {
                string str;
                str = string.Format("Pile Zone");
            }
            else if (m_id == 101)
            {
                string str;
                str = string.Format("Interfacing Layer");
            }
            else if (m_id == 102)
            {
                string str;
                str = string.Format("Outermost Zone");
            }
            else if (m_id == 103)
            {
                string str;
                str = string.Format("Piled Raft Zone");
            }
            else if (m_id < 100)
            {
                string str;
                str = string.Format("Soil Layer {0:d}", m_id + 1);
            }
            // The prefix and suffix wrap whatever title the XAML gave the window.
            this.Title = "Built-in Material: " + this.Title + " (PressureIndependMultiYield)";
            // The OK button is relabelled so its text matches its handler, which only closes the
            // window.
            this.btnOK.Content = "Close";

            // From here on, plDoc is the document held by soilParameters, and the unit flag below
            // is read from it.
            this.plDoc = this.soilParameters.plDoc;

            string unit_density = "";
            string unit_stress = "";
            string unit_pressure = "";
            string unit_permeability = "";
            // Unit 0 selects metric labels; any other value shows English labels. Stress and
            // pressure differ only in the English set (ksi versus psi), so the moduli use
            // unit_stress while confinement and cohesion use unit_pressure.
            if (this.plDoc.m_intUnit==0)
            {
                unit_density = "[Mg/m3]";
                unit_stress = "[kPa]";
                unit_pressure = "[kPa]";
                unit_permeability = "[m/s]";
            }
            else
            {
                unit_density = "[pcf]";
                unit_stress = "[ksi]";
                unit_pressure = "[psi]";
                unit_permeability = "[ft/s]";
            }
            this.lblMassDensityUnit.Content = unit_density;
            this.lblMeanConfinementUnit.Content = unit_pressure;
            this.lblGmaxUnit.Content = unit_stress;
            this.lblBmaxUnit.Content = unit_stress;
            this.lblCohesionUnit.Content = unit_pressure;
            this.lblFluidMassDensityUnit.Content = unit_density;
            this.lblCombinedBulkModulusUnit.Content = unit_stress;
            this.lblHorizontalPermeabilityUnit.Content = unit_permeability;
            this.lblVerticalPermeabilityUnit.Content = unit_permeability;
        }

        /// <summary>
        /// Validation has two layers. Valid runs every range check on the bound strings, and
        /// CheckValid confirms that the raw text boxes parse. Only when both pass are the texts
        /// converted, so none of the Convert calls below can throw.
        /// </summary>
        private void btnBackbone_Click(object sender, RoutedEventArgs e)
        {
            if (!this.builtinClayData.Valid || !this.CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The child is shown modally with this window as Owner and receives the document and
            // main window it works with.
            SingleElement dlg3 = new SingleElement();
            dlg3.Owner = this;
            dlg3.plDoc = this.plDoc;
            dlg3.mainWindow = this.soilParameters.mainWindow;

            // Values are parsed from the text boxes rather than from builtinClayData.
            dlg3.m_dbMassDensity = Convert.ToDouble(this.txtMassDensity.Text);
            dlg3.m_dbShearModulus = Convert.ToDouble(this.txtGmax.Text);
            dlg3.m_dbBulkModulus = Convert.ToDouble(this.txtBmax.Text);
            dlg3.m_dbFrictionAngle = Convert.ToDouble(this.txtFrictionAngle.Text);
            dlg3.m_dbPeakShearStrain = Convert.ToDouble(this.txtPeakShearStrain.Text);
            dlg3.m_dbReferencePressure = Convert.ToDouble(this.txtMeanConfinement.Text);
            dlg3.m_dbPressureCoeff = Convert.ToDouble(this.txtConfinementDependenceCoeff.Text);
            // The same friction-angle text also fills m_dbPTAngle.
            dlg3.m_dbPTAngle = Convert.ToDouble(this.txtFrictionAngle.Text);
            dlg3.m_dbHorizontalPermeability = Convert.ToDouble(this.txtHorizontalPermeability.Text);
            dlg3.m_dbVerticalPermeability = Convert.ToDouble(this.txtVerticalPermeability.Text);
            dlg3.m_dbFluidMassDensity = Convert.ToDouble(this.txtFluidMassDensity.Text);
            dlg3.m_dbCombinedBulkModulus = Convert.ToDouble(this.txtCombinedBulkModulus.Text);
            dlg3.m_dbCohesion = Convert.ToDouble(this.txtCohesion.Text);
            dlg3.m_intNumOfYieldSurfaces = Convert.ToInt32(this.txtNumberOfYieldSurfaces.Text);
            dlg3.m_intUnit = this.plDoc.m_intUnit;
            // These constant settings are sent for every built-in clay: model type 0, zero points,
            // soil type 2 and the built-in flag set.
            dlg3.m_intSoilModelType = 0;
            dlg3.m_number_points = 0;
            dlg3.m_intUSoilType = 2;
            dlg3.m_blBuiltinMaterial = true;
            // ShowDialog blocks until the child closes. Only a true result copies values back;
            // false or null leaves the form as it was.
            bool? res = dlg3.ShowDialog();
            if (res == true)
            {
                // Assigning through the properties raises PropertyChanged, which refreshes the
                // bound text boxes. Doubles turn back into text, so 0.5 becomes "0.5".
                this.builtinClayData.MassDensity = dlg3.m_dbMassDensity.ToString();
                this.builtinClayData.Gmax = dlg3.m_dbShearModulus.ToString();
                this.builtinClayData.Bmax = dlg3.m_dbBulkModulus.ToString();
                this.builtinClayData.Cohesion = dlg3.m_dbCohesion.ToString();
                this.builtinClayData.PeakShearStrain = dlg3.m_dbPeakShearStrain.ToString();
                this.builtinClayData.MeanConfinement = dlg3.m_dbReferencePressure.ToString();
                this.builtinClayData.ConfinementDependenceCoeff = dlg3.m_dbPressureCoeff.ToString();
                this.builtinClayData.FrictionAngle = dlg3.m_dbFrictionAngle.ToString();
                this.builtinClayData.HorizontalPermeability = dlg3.m_dbHorizontalPermeability.ToString();
                this.builtinClayData.VerticalPermeability = dlg3.m_dbVerticalPermeability.ToString();
                this.builtinClayData.FluidMassDensity = dlg3.m_dbFluidMassDensity.ToString();
                this.builtinClayData.CombinedBulkModulus = dlg3.m_dbCombinedBulkModulus.ToString();
                this.builtinClayData.NumberOfYieldSurfaces = dlg3.m_intNumOfYieldSurfaces.ToString();
            }
        }
    }
    /// <summary>
    /// Holding every field as a string lets any typed text be stored and then reported by the
    /// indexer; nothing here converts values for later use. Bindings read errors through
    /// IDataErrorInfo and update through INotifyPropertyChanged.
    /// </summary>
    public class BuiltinClayData : IDataErrorInfo, INotifyPropertyChanged
    {
        private string massDensity;
        private string numberOfYieldSurfaces;
        private string meanConfinement;
        private string confinementDependenceCoeff;
        private string gmax;
        private string bmax;
        private string peakShearStrain;
        private string frictionAngle;
        private string cohesion;
        private string fluidMassDensity;
        private string combinedBulkModulus;
        private string horizontalPermeability;
        private string verticalPermeability;
        /// <summary>
        /// Overwritten by each indexer call with the result for that one field only.
        /// </summary>
        private bool valid;
        public string MassDensity
        {
            get
            {
                return massDensity;
            }
            set
            {
                // The field is assigned and a notification raised only when the text changes, so
                // setting the same string again raises no PropertyChanged. Every setter below
                // follows this pattern.
                if (this.massDensity != value)
                {
                    this.massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }
        public string NumberOfYieldSurfaces
        {
            get
            {
                return numberOfYieldSurfaces;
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
        public string MeanConfinement
        {
            get
            {
                return meanConfinement;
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
        public string ConfinementDependenceCoeff
        {
            get
            {
                return confinementDependenceCoeff;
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
        public string Gmax
        {
            get
            {
                return gmax;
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
        public string Bmax
        {
            get
            {
                return bmax;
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
        public string PeakShearStrain
        {
            get
            {
                return peakShearStrain;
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
        public string FrictionAngle
        {
            get
            {
                return frictionAngle;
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
        public string Cohesion
        {
            get
            {
                return cohesion;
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
        public string FluidMassDensity
        {
            get
            {
                return fluidMassDensity;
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
        public string CombinedBulkModulus
        {
            get
            {
                return combinedBulkModulus;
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
        public string HorizontalPermeability
        {
            get
            {
                return horizontalPermeability;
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
        public string VerticalPermeability
        {
            get
            {
                return verticalPermeability;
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
        /// Calls the indexer for each of the thirteen names and returns false at the first message.
        /// A property missing from this list would not be checked here.
        /// </summary>
        public bool Valid
        {
            get
            {
                string[] names = { "MassDensity", "MeanConfinement", "ConfinementDependenceCoeff", "Gmax", "Bmax", "FrictionAngle", "PeakShearStrain", "Cohesion", "FluidMassDensity", "CombinedBulkModulus", "HorizontalPermeability", "VerticalPermeability", "NumberOfYieldSurfaces" };
                foreach (string n in names)
                {
                    if (this[n] != null)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Returns null, so no object-level error is reported and all messages are per property.
        /// </summary>
        public string Error
        {
            get { return null; }
        }
        public string this[string name]
        {
            get
            {
                string result = null;
                // valid is reset to true first, so a failure from an earlier call does not carry
                // over.
                this.valid = true;
                double val = 0;
                int i = 0;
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
                            break;
                        }
                        // Zero counts as invalid: "0" gives the message, while "0.001" passes.
                        if (val <= 0)
                        {
                            result = "Mass Density must be greater than zero.";
                            this.valid = false;
                        }
                        break;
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
                        // Only negative values fail, so a coefficient of 0 is accepted; the
                        // friction angle uses the same rule.
                        if (val < 0)
                        {
                            result = "Confinement Dependence Coeff. cannot be less than zero.";
                            this.valid = false;
                        }
                        break;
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
                        if (val < 0)
                        {
                            result = "Friction Angle cannot be less than zero.";
                            this.valid = false;
                        }
                        break;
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
                        // Unlike the friction angle, a cohesion of 0 is rejected.
                        if (val <= 0)
                        {
                            result = "Cohesion must be greater than zero.";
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
                    case "NumberOfYieldSurfaces":
                        try
                        {
                            // Convert.ToInt32 rejects decimals such as "2.5" with the number
                            // message; "0" parses but then fails the at-least-1 check.
                            i = Convert.ToInt32(this.numberOfYieldSurfaces);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            this.valid = false;
                            break;
                        }
                        if (i < 1)
                        {
                            result = "Number of Yield Surfaces cannot be less than 1.";
                            this.valid = false;
                        }
                        break;
                }
                return result;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when handlers are attached, so a null event is never invoked.
        /// The name passed must match the property name for bound controls to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(str));
            }

        }
    }
}
