/*
 * Edits one soil zone's U-Sand2A (PressureDependMultiYield) material in a dialog whose fields bind
 * to a string-valued USand2AData object. The caller must set m_id, plDoc and soilParameters before
 * the window loads. Window_Loaded then copies the stored values for index m_id out of the
 * soilParameters arrays, and OK validates and writes them back through UItoData. The other buttons
 * pass the current values to modal dialogs: SingleElement, StressStrainResponse,
 * ModulusReductionCurve and AdvancedUSand2A. Some copy results back into the same data object, but
 * nothing reaches soilParameters until OK succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL {
    public partial class USand2A : Window{
       
        /// <summary>
        /// Index into every m_USand2A_* array of soilParameters. Values below 100 are soil layers,
        /// shown as m_id + 1. Values 100 to 103 are the pile, interfacing layer, outermost and
        /// piled raft zones.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Read by Window_Loaded before it is replaced with soilParameters.plDoc, so the caller
        /// must set it first.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Owner of the per-zone arrays that Window_Loaded reads and UItoData writes; it also
        /// supplies mainWindow and plDoc.
        /// </summary>
        public SoilParameters soilParameters;
        /// <summary>
        /// Bound as DataContext and handed by reference to AdvancedUSand2A, so edits made in that
        /// dialog land directly in this object.
        /// </summary>
        public USand2AData uSand2AData;

        /// <summary>
        /// Fills the data object with starting strings before binding. Window_Loaded overwrites
        /// every one of them with the stored zone values; the yield surface count is overwritten
        /// through its text box.
        /// </summary>
        public USand2A(){
            InitializeComponent();
            uSand2AData = new USand2AData();

            uSand2AData.MassDensity = "2";
            uSand2AData.MeanConfinement = "80";
            uSand2AData.ConfinementDependenceCoeff = "0.5";

            uSand2AData.Gmax = "1e+5";
            uSand2AData.Bmax = "3e+5";
            uSand2AData.PeakShearStrain = "10";
            uSand2AData.FrictionAngle = "35";
            uSand2AData.Cohesion = "0";

            uSand2AData.FluidMassDensity = "1";
            uSand2AData.CombinedBulkModulus = "2.2e+6";
            uSand2AData.HorizontalPermeability = "1e-4";
            uSand2AData.VerticalPermeability = "1e-4";

            uSand2AData.PhaseTransformationAngle = "30";
            uSand2AData.ContrationParameter1 = "0";
            uSand2AData.ContrationParameter3 = "0";
            uSand2AData.DilationParameter1 = "0";
            uSand2AData.DilationParameter3 = "0";
            // Numbers are stored as strings so the text boxes can hold unparsed input; CheckValid
            // does the parsing.
            uSand2AData.NumberOfYieldSurfaces = "20"; //the default value

            // Binding happens after all defaults are set, so the text boxes show them from the
            // first layout.
            this.DataContext = uSand2AData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e){
            // Two gates must pass: the data object's own Valid flag and a parse of every numeric
            // text box. On failure nothing is written and the dialog stays open for correction.
            if (!uSand2AData.Valid || !CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                             MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Writing before Close matters, because UItoData reads the text boxes and checkbox of
            // this window.
            UItoData();
            this.Close();
        }

        /// <summary>
        /// Closes without calling UItoData, so soilParameters keeps its previous values. Edits made
        /// in AdvancedUSand2A live only in uSand2AData and are dropped as well.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e){
            this.Close();
        }

        private bool CheckValid() {
            try { Convert.ToDouble(txtMassDensity.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtMeanConfinement.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtConfinementDependenceCoeff.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtGmax.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtBmax.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtPeakShearStrain.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtFrictionAngle.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtCohesion.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtFluidMassDensity.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtCombinedBulkModulus.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtHorizontalPermeability.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtVerticalPermeability.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtPhaseTransformationAngle.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtContrationParameter1.Text); }
            catch (Exception ex) { return false; }
            try { Convert.ToDouble(txtContrationParameter3.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtDilationParameter1.Text); }
            catch (Exception ex) { return false; }

            try { Convert.ToDouble(txtDilationParameter3.Text); }
            catch (Exception ex) { return false; }

            // Must parse as Int32: "20" passes, but "20.5" or a value past Int32.MaxValue throws
            // and returns false.
            try { Convert.ToInt32(txtNumberOfYieldSurfaces.Text); }
            catch (Exception ex) { return false; }

            return true;
        }

        /// <summary>
        /// Parses the same boxes again; CheckValid has already shown that each parse succeeds. Each
        /// value is written to slot m_id of its array, so every array must be long enough to hold
        /// index 103.
        /// </summary>
        private void UItoData() {
            soilParameters.m_USand2A_Rho[m_id] = Convert.ToDouble(txtMassDensity.Text);
            soilParameters.m_USand2A_RefPress[m_id] = Convert.ToDouble(txtMeanConfinement.Text);
            soilParameters.m_USand2A_PressDependCoeff[m_id] = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            soilParameters.m_USand2A_Gmax[m_id] = Convert.ToDouble(txtGmax.Text);
            soilParameters.m_USand2A_Bmax[m_id] = Convert.ToDouble(txtBmax.Text);
            soilParameters.m_USand2A_Rmax[m_id] = Convert.ToDouble(txtPeakShearStrain.Text);
            soilParameters.m_USand2A_FrictionAngle[m_id] = Convert.ToDouble(txtFrictionAngle.Text);
            soilParameters.m_USand2A_Cohesion[m_id] = Convert.ToDouble(txtCohesion.Text);
            soilParameters.m_USand2A_FluidRho[m_id] = Convert.ToDouble(txtFluidMassDensity.Text);
            soilParameters.m_USand2A_FluidBulk[m_id] = Convert.ToDouble(txtCombinedBulkModulus.Text);
            soilParameters.m_USand2A_HoriPerm[m_id] = Convert.ToDouble(txtHorizontalPermeability.Text);
            soilParameters.m_USand2A_VertPerm[m_id] = Convert.ToDouble(txtVerticalPermeability.Text);
            soilParameters.m_USand2A_PTAngle[m_id] = Convert.ToDouble(txtPhaseTransformationAngle.Text);
            soilParameters.m_USand2A_c1[m_id] = Convert.ToDouble(txtContrationParameter1.Text);
            soilParameters.m_USand2A_c3[m_id] = Convert.ToDouble(txtContrationParameter3.Text);
            soilParameters.m_USand2A_d1[m_id] = Convert.ToDouble(txtDilationParameter1.Text);
            soilParameters.m_USand2A_d3[m_id] = Convert.ToDouble(txtDilationParameter3.Text);
            // Reads the checkbox and curve text straight from the controls, not through the data
            // object.
            soilParameters.m_USand2A_ActivateUBackbone[m_id] = chkUBackbone.IsChecked.Value;
            // The curve string is stored raw and unparsed; its format is checked only when the
            // backbone, curve or response dialogs are opened.
            soilParameters.m_USand2A_ModulusReductionCurve[m_id] = txtUBackbone.Text;
            soilParameters.m_USand2A_NYS[m_id] = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            
            // These values are not shown in the main text boxes; AdvancedUSand2A or the hidden
            // c2/d2 panels edit them. They are copied from uSand2AData as they stand.
            soilParameters.m_USand2A_c2[m_id] = uSand2AData.c2;
            soilParameters.m_USand2A_d2[m_id] = uSand2AData.d2;
            soilParameters.m_USand2A_Advanced[m_id] = uSand2AData.Advanced;
            soilParameters.m_USand2A_AdvancedPar_dTmax[m_id] = uSand2AData.dTmax;
            soilParameters.m_USand2A_AdvancedPar_vVucetic[m_id] = uSand2AData.vVucetic;
            soilParameters.m_USand2A_AdvancedPar_ContractionRule2[m_id] = uSand2AData.ContractionRule2;
            soilParameters.m_USand2A_AdvancedPar_peakShear[m_id] = uSand2AData.peakShear;
            soilParameters.m_USand2A_AdvancedPar_ResidualShear[m_id] = uSand2AData.ResidualShear;

            // Only the four special zones get their soil-type selector set to 22. Layer ids below
            // 100 leave every type field unchanged.
            if (m_id == 100)
                soilParameters.m_intPileAreaSoilType = 22;
            else if (m_id == 101)
                soilParameters.m_intInterfacingLayerSoilType = 22;
            else if (m_id == 102)
                soilParameters.m_intOutermostZoneSoilType = 22;
            else if (m_id == 103)
                soilParameters.m_intPiledRaftSoilLayerType = 22;
        }

        /// <summary>
        /// Loading order matters: controls are enabled or hidden first, then values are copied in,
        /// then unit labels are chosen using plDoc as replaced from soilParameters.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e){
            // A locked model keeps the dialog viewable but disables OK, so UItoData cannot run.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            // Any version other than the unrestricted full one hides the advanced and c2/d2
            // panels. The final Collapsed state also frees their layout space.
            if (plDoc.m_intVersion != plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER) {
                pnlAdvancedParameters.Visibility = Visibility.Hidden;
                pnlAdvancedParameters.Visibility = Visibility.Collapsed;
                pnlContractionParameter2.Visibility = Visibility.Hidden;
                pnlContractionParameter2.Visibility = Visibility.Collapsed;
                pnlDilationParameter2.Visibility = Visibility.Hidden;
                pnlDilationParameter2.Visibility = Visibility.Collapsed;
            }

            // The user backbone checkbox can be toggled only in the unrestricted full version; a
            // stored checked state is still loaded below.
            chkUBackbone.IsEnabled = plDoc.m_intVersion == plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER;

            // Set again after the advanced checkbox is loaded from the stored flag; this first
            // setting reflects only the XAML default.
            btnModifyParameters.IsEnabled = chkAdvancedParameters.IsChecked.Value;
            
            //Read data from the soil zones
            uSand2AData.MassDensity = soilParameters.m_USand2A_Rho[m_id].ToString();
            uSand2AData.MeanConfinement = soilParameters.m_USand2A_RefPress[m_id].ToString();
            uSand2AData.ConfinementDependenceCoeff = soilParameters.m_USand2A_PressDependCoeff[m_id].ToString();
            uSand2AData.Gmax = soilParameters.m_USand2A_Gmax[m_id].ToString();
            uSand2AData.Bmax = soilParameters.m_USand2A_Bmax[m_id].ToString();
            uSand2AData.PeakShearStrain = soilParameters.m_USand2A_Rmax[m_id].ToString();
            uSand2AData.FrictionAngle = soilParameters.m_USand2A_FrictionAngle[m_id].ToString();
            uSand2AData.Cohesion = soilParameters.m_USand2A_Cohesion[m_id].ToString();
            uSand2AData.FluidMassDensity = soilParameters.m_USand2A_FluidRho[m_id].ToString();
            uSand2AData.CombinedBulkModulus = soilParameters.m_USand2A_FluidBulk[m_id].ToString();
            uSand2AData.HorizontalPermeability = soilParameters.m_USand2A_HoriPerm[m_id].ToString();
            uSand2AData.VerticalPermeability = soilParameters.m_USand2A_VertPerm[m_id].ToString();
            uSand2AData.PhaseTransformationAngle = soilParameters.m_USand2A_PTAngle[m_id].ToString();
            uSand2AData.ContrationParameter1 = soilParameters.m_USand2A_c1[m_id].ToString();
            uSand2AData.ContrationParameter3 = soilParameters.m_USand2A_c3[m_id].ToString();
            uSand2AData.DilationParameter1 = soilParameters.m_USand2A_d1[m_id].ToString();
            uSand2AData.DilationParameter3 = soilParameters.m_USand2A_d3[m_id].ToString();
            // Curve state goes to the controls directly, not to the data object.
            chkUBackbone.IsChecked = soilParameters.m_USand2A_ActivateUBackbone[m_id];
            txtUBackbone.Text = soilParameters.m_USand2A_ModulusReductionCurve[m_id];
            // The yield surface count is written into the text box rather than the
            // NumberOfYieldSurfaces property.
            txtNumberOfYieldSurfaces.Text = soilParameters.m_USand2A_NYS[m_id].ToString();

            uSand2AData.c2 = soilParameters.m_USand2A_c2[m_id];
            uSand2AData.d2 = soilParameters.m_USand2A_d2[m_id];
            uSand2AData.Advanced = soilParameters.m_USand2A_Advanced[m_id];
            uSand2AData.dTmax = soilParameters.m_USand2A_AdvancedPar_dTmax[m_id];
            uSand2AData.vVucetic = soilParameters.m_USand2A_AdvancedPar_vVucetic[m_id];
            uSand2AData.ContractionRule2 = soilParameters.m_USand2A_AdvancedPar_ContractionRule2[m_id];
            uSand2AData.peakShear = soilParameters.m_USand2A_AdvancedPar_peakShear[m_id];
            uSand2AData.ResidualShear = soilParameters.m_USand2A_AdvancedPar_ResidualShear[m_id];

            // The advanced checkbox mirrors the stored flag, and the modify button follows it.
            chkAdvancedParameters.IsChecked = uSand2AData.Advanced;
            btnModifyParameters.IsEnabled = chkAdvancedParameters.IsChecked.Value;

            // Builds the zone label for the title. Any m_id above 103 leaves it empty, so the
            // title ends with "for ".
            string strZone = "";
            if (m_id == 100) strZone = string.Format("Pile Zone");
            else if (m_id == 101) strZone = string.Format("Interfacing Layer");
            else if (m_id == 102) strZone = string.Format("Outermost Zone");
            else if (m_id == 103) strZone = string.Format("Piled Raft Zone");
            else if (m_id < 100) strZone = string.Format("Soil Layer {0:d}", m_id + 1);
            this.Title = "U-Sand2A (PressureDependMultiYield) for " + strZone;

            // Enables the curve controls to match the loaded checkbox state, as chkUBackbone_Click
            // does for later clicks.
            btnUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            grpUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            txtDesc.IsEnabled = chkUBackbone.IsChecked.Value;

            // From here on, including in every button handler, plDoc is the document owned by
            // soilParameters.
            plDoc = soilParameters.plDoc;

            //Unit
            string uMassDensity = "";
            string undstrength  = "";
            string undstress = "";
            string uPerm = "";
            // Unit 0 selects SI labels; every other value selects the U.S. labels.
            if (plDoc.m_intUnit == 0) {//SI
                uMassDensity = "[Mg/m3]";
                undstrength = "[kPa]";
                undstress = "[kPa]";
                uPerm = "[m/s]";
            }
            else {
                uMassDensity = "[pcf]";
                undstrength = "[ksi]";
                undstress = "[psi]";
                uPerm = "[ft/s]";
            }
            // Mass density labels serve both soil and fluid density, and the stress labels serve
            // confinement and cohesion.
            lblMassDensityUnit.Content = uMassDensity;
            lblMeanConfinementUnit.Content = undstress;
            lblGmaxUnit.Content = undstrength;
            lblBmaxUnit.Content = undstrength;
            lblFluidMassDensityUnit.Content = uMassDensity;
            lblCombinedBulkModulusUnit.Content = undstrength;
            lblHorizontalPermeabilityUnit.Content = uPerm;
            lblVerticalPermeabilityUnit.Content = uPerm;
            lblCohesionUnit.Content = undstress;
        }

        /// <summary>
        /// Keeps the curve button, group and description enabled exactly when a user-defined curve
        /// is active.
        /// </summary>
        private void chkUBackbone_Click(object sender, RoutedEventArgs e){
            btnUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            grpUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            txtDesc.IsEnabled = chkUBackbone.IsChecked.Value;
        }

        /// <summary>
        /// Validates, then runs a single-element analysis dialog on the current values. If the user
        /// accepts, the values that dialog returns are written back into the bound data object.
        /// </summary>
        private void btnBackbone_Click(object sender, RoutedEventArgs e){
            if (!uSand2AData.Valid || !CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                             MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Owner makes the dialog modal over this window and centred on it as its XAML allows.
            SingleElement window = new SingleElement();
            window.Owner = this;
            window.plDoc = this.plDoc;
            window.mainWindow = soilParameters.mainWindow;
            window.m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
            window.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
            window.m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);
            window.m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
            window.m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
            window.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
            window.m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            window.m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
            window.m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
            window.m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);
            window.m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
            window.m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);
            window.m_dbC1 = Convert.ToDouble(txtContrationParameter1.Text);
            window.m_dbC3 = Convert.ToDouble(txtContrationParameter3.Text);
            window.m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
            // Dilation parameter 3 goes into m_dbD2 here and is read back from m_dbD2 below, so
            // the round trip stays consistent.
            window.m_dbD2 = Convert.ToDouble(txtDilationParameter3.Text);
            window.m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            window.m_intUnit = plDoc.m_intUnit;
            // These fixed constants select the model and soil variant in SingleElement;
            // m_number_points starts at zero.
            window.m_intSoilModelType = 2;
            window.m_number_points = 0;
            window.m_intUSoilType = 4;
            window.m_dbCohesion = Convert.ToDouble(txtCohesion.Text);

            // With a user curve active, its text is parsed into x,y pairs (2 numbers per point). A
            // parse failure shows a warning and stops before the dialog opens.
            if (chkUBackbone.IsChecked == true) {
                int numOfPoints = 0;
                double[] xy = null;
                if (!plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref numOfPoints, ref xy)) {
                    MessageBox.Show("Wrong data format for the modulus reduction curve!",
                                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                window.m_blActivateUserDefinedBackboneCurve = true;
                window.m_intNumModulusReductionCurvePoints = numOfPoints;
                window.m_dbModulusReductionCurve = xy;
                window.m_strModulusReductionCurve = txtUBackbone.Text;
            }
            // Only the residual flag depends on Advanced; the advanced parameter values are passed
            // either way.
            if (uSand2AData.Advanced)
                window.m_blPDMY02Res = true;
            window.m_USand2A_AdvancedPar_dTmax = uSand2AData.dTmax;
            window.m_USand2A_AdvancedPar_vVucetic = uSand2AData.vVucetic;
            window.contractRule = uSand2AData.ContractionRule2;
            window.m_USand2A_AdvancedPar_peakShear = uSand2AData.peakShear;
            window.m_USand2A_AdvancedPar_ResidualShear = uSand2AData.ResidualShear;

            // Only an explicit true DialogResult copies values back; false or null leaves the
            // fields unchanged. The curve string and advanced values are never copied back.
            bool? blBackbone = window.ShowDialog();
            if (blBackbone == true) {
                uSand2AData.MassDensity = window.m_dbMassDensity.ToString();
                uSand2AData.Gmax = window.m_dbShearModulus.ToString();
                uSand2AData.Bmax = window.m_dbBulkModulus.ToString();
                uSand2AData.FrictionAngle = window.m_dbFrictionAngle.ToString();
                uSand2AData.PeakShearStrain = window.m_dbPeakShearStrain.ToString();
                uSand2AData.MeanConfinement = window.m_dbReferencePressure.ToString();
                uSand2AData.ConfinementDependenceCoeff = window.m_dbPressureCoeff.ToString();
                uSand2AData.HorizontalPermeability = window.m_dbHorizontalPermeability.ToString();
                uSand2AData.VerticalPermeability = window.m_dbVerticalPermeability.ToString();
                uSand2AData.FluidMassDensity = window.m_dbFluidMassDensity.ToString();
                uSand2AData.CombinedBulkModulus = window.m_dbCombinedBulkModulus.ToString();
                uSand2AData.PhaseTransformationAngle = window.m_dbPTAngle.ToString();
                uSand2AData.ContrationParameter1 = window.m_dbC1.ToString();
                uSand2AData.ContrationParameter3 = window.m_dbC3.ToString();
                uSand2AData.DilationParameter1 = window.m_dbD1.ToString();
                uSand2AData.DilationParameter3 = window.m_dbD2.ToString();
                uSand2AData.NumberOfYieldSurfaces = window.m_intNumOfYieldSurfaces.ToString();
                uSand2AData.Cohesion = window.m_dbCohesion.ToString();
            }
        }

        /// <summary>
        /// Opens the curve editor seeded with Gmax, reference pressure and the current curve text.
        /// Cohesion is always passed as 0 and the material as cohesionless, whatever the cohesion
        /// field holds.
        /// </summary>
        private void btnUBackbone_Click(object sender, RoutedEventArgs e){
            if (!uSand2AData.Valid || !CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                             MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            ModulusReductionCurve window = new ModulusReductionCurve();
            window.Owner = this;
            window.plDoc = this.plDoc;
            window.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
            window.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
            window.m_intUnit = plDoc.m_intUnit;
            window.m_strModulusReductionCurve = txtUBackbone.Text;
            
            window.m_dbOrgCohesion = 0;
            window.m_dbOrgFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
            window.m_blCohesionless = true;
            
            bool? blCurve = window.ShowDialog();
            // Only the curve text is updated on acceptance; the checkbox and stored data are
            // unchanged until OK.
            if (blCurve == true)
                txtUBackbone.Text = window.m_strModulusReductionCurve;
        }
        
        /// <summary>
        /// Loads a built-in material into the fields after confirmation. Selection 0 and anything
        /// above 15 are ignored. Selections 1 to 15 map to table row SelectedIndex - 1; for
        /// example, selection 3 reads row 2.
        /// </summary>
        private void cboSoilMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (cboSoilMaterial.SelectedIndex <= 0 || cboSoilMaterial.SelectedIndex > 15)
                return;

            string strZone = "";
            if (m_id == 100) strZone = string.Format("Pile Zone");
            else if (m_id == 101) strZone = string.Format("Interfacing Layer");
            else if (m_id == 102) strZone = string.Format("Outermost Zone");
            else if (m_id == 103) strZone = string.Format("Piled Raft Zone");
            else if (m_id < 100) strZone = string.Format("Soil Layer {0:d}", m_id + 1);

            // The warning names the zone with the same labels as the window title.
            string strMessageBox = "The current U-Sand2A data for " + strZone
                                  + " will be overwritten!\n\nDo you want to continue? (Click \"Yes\" to overwrite)";

            MessageBoxResult messageResult = MessageBox.Show(strMessageBox, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            // Declining leaves every field unchanged, though the combo box keeps its new
            // selection.
            if (messageResult != MessageBoxResult.Yes)
                return;


            int index = cboSoilMaterial.SelectedIndex - 1;

            uSand2AData.MassDensity = plDoc.m_dbBuildIn02_mass[index].ToString();
            uSand2AData.MeanConfinement = plDoc.m_dbBuildIn02_ref_press[index].ToString();
            uSand2AData.ConfinementDependenceCoeff = plDoc.m_dbBuildIn02_press_depend_coeff[index].ToString();
            uSand2AData.Gmax = plDoc.m_dbBuildIn02_G[index].ToString();
            uSand2AData.Bmax = plDoc.m_dbBuildIn02_B[index].ToString();
            uSand2AData.PeakShearStrain = plDoc.m_dbBuildIn02_rmax[index].ToString();
            uSand2AData.FrictionAngle = plDoc.m_dbBuildIn02_friction_angle[index].ToString();
            // The built-in tables supply no cohesion, so a small positive value is set to meet the
            // c > 0 requirement.
            uSand2AData.Cohesion = "0.1";//PDMY02 requires c > 0
            uSand2AData.FluidMassDensity = plDoc.m_dbBuildIn_fmass[index].ToString();
            uSand2AData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedB[index].ToString();
            uSand2AData.HorizontalPermeability = plDoc.m_dbBuildIn02_perm[index].ToString();
            // A single table permeability fills both the horizontal and vertical fields.
            uSand2AData.VerticalPermeability = plDoc.m_dbBuildIn02_perm[index].ToString();
            uSand2AData.PhaseTransformationAngle = plDoc.m_dbBuildIn02_PT_angle[index].ToString();
            uSand2AData.ContrationParameter1 = plDoc.m_dbBuildIn02_c1[index].ToString();
            uSand2AData.ContrationParameter3 = plDoc.m_dbBuildIn02_d1[index].ToString();
            uSand2AData.DilationParameter1 = plDoc.m_dbBuildIn02_d2[index].ToString();
            uSand2AData.DilationParameter3 = plDoc.m_dbBuildIn02_y1[index].ToString();
            uSand2AData.NumberOfYieldSurfaces = plDoc.m_dbBuildIn_NYS[index].ToString();
            // Loading a built-in material turns off the user-defined curve.
            chkUBackbone.IsChecked = false;

            // Unit 1 replaces the unit-bearing values with their U.S. table entries. Angles,
            // coefficients, contraction/dilation values and the surface count come from the shared
            // rows above.
            if (plDoc.m_intUnit == 1) {//U.S.
                uSand2AData.MassDensity = plDoc.m_dbBuildIn02_massEn[index].ToString();
                uSand2AData.MeanConfinement = plDoc.m_dbBuildIn02_ref_pressEn[index].ToString();
                uSand2AData.Gmax = plDoc.m_dbBuildIn02_GEn[index].ToString();
                uSand2AData.Bmax = plDoc.m_dbBuildIn02_BEn[index].ToString();
                // The U.S. counterpart of the SI cohesion above, again kept positive.
                uSand2AData.Cohesion = "0.0145";//PDMY02 requires c > 0
                uSand2AData.FluidMassDensity = plDoc.m_dbBuildIn_fmassEn[index].ToString();
                uSand2AData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedBEn[index].ToString();
                uSand2AData.HorizontalPermeability = plDoc.m_dbBuildIn02_permEn[index].ToString();
                uSand2AData.VerticalPermeability = plDoc.m_dbBuildIn02_permEn[index].ToString();
            }
        }

        //Advanced Parameters
        private void chkAdvancedParameters_Click(object sender, RoutedEventArgs e) {
            // The flag is stored at once so UItoData and the analysis dialogs see it without
            // reopening the advanced editor.
            btnModifyParameters.IsEnabled = chkAdvancedParameters.IsChecked.Value;
            uSand2AData.Advanced = chkAdvancedParameters.IsChecked.Value;
        }

        private void btnModifyParameters_Click(object sender, RoutedEventArgs e) {
            // AdvancedUSand2A edits the shared uSand2AData in place, so its ShowDialog result is
            // ignored. The values reach soilParameters only through OK here.
            AdvancedUSand2A advUser = new AdvancedUSand2A();
            advUser.plDoc = plDoc;
            advUser.uSand2AData = uSand2AData;
            advUser.Owner = this;
            advUser.ShowDialog();
        }

        /// <summary>
        /// Same flow as btnBackbone_Click, but the current values go to the stress-strain response
        /// dialog.
        /// </summary>
        private void btnStressStrainResponse_Click(object sender, RoutedEventArgs e){
            if (!uSand2AData.Valid || !CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                             MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            StressStrainResponse window = new StressStrainResponse();
            window.Owner = this;
            window.plDoc = this.plDoc;
            window.mainWindow = soilParameters.mainWindow;
            window.m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
            window.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
            window.m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);
            window.m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
            window.m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
            window.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
            window.m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            window.m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
            window.m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
            window.m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);
            window.m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
            window.m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);
            window.m_dbC1 = Convert.ToDouble(txtContrationParameter1.Text);
            window.m_dbC3 = Convert.ToDouble(txtContrationParameter3.Text);
            window.m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
            window.m_dbD2 = Convert.ToDouble(txtDilationParameter3.Text);
            window.m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            window.m_intUnit = plDoc.m_intUnit;
            window.m_intSoilModelType = 2;
            window.m_number_points = 0;
            window.m_intUSoilType = 4;
            window.m_dbCohesion = Convert.ToDouble(txtCohesion.Text);

            // A bad curve format aborts before the response dialog is created and shown.
            if (chkUBackbone.IsChecked == true) {
                int numOfPoints = 0;
                double[] xy = null;
                if (!plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref numOfPoints, ref xy)) {
                    MessageBox.Show("Wrong data format for the modulus reduction curve!",
                                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                window.m_blActivateUserDefinedBackboneCurve = true;
                window.m_intNumModulusReductionCurvePoints = numOfPoints;
                window.m_dbModulusReductionCurve = xy;
                window.m_strModulusReductionCurve = txtUBackbone.Text;
            }

            if (uSand2AData.Advanced) {
                window.m_blPDMY02Res = true;
            }
            window.m_USand2A_AdvancedPar_dTmax = uSand2AData.dTmax;
            window.m_USand2A_AdvancedPar_vVucetic = uSand2AData.vVucetic;
            window.contractRule = uSand2AData.ContractionRule2;
            window.m_USand2A_AdvancedPar_peakShear = uSand2AData.peakShear;
            window.m_USand2A_AdvancedPar_ResidualShear = uSand2AData.ResidualShear;

            // As with the backbone dialog, only a true result copies values back, and the curve
            // and advanced values are left untouched.
            bool? blBackbone = window.ShowDialog();
            if (blBackbone == true) {
                uSand2AData.MassDensity = window.m_dbMassDensity.ToString();
                uSand2AData.Gmax = window.m_dbShearModulus.ToString();
                uSand2AData.Bmax = window.m_dbBulkModulus.ToString();
                uSand2AData.FrictionAngle = window.m_dbFrictionAngle.ToString();
                uSand2AData.PeakShearStrain = window.m_dbPeakShearStrain.ToString();
                uSand2AData.MeanConfinement = window.m_dbReferencePressure.ToString();
                uSand2AData.ConfinementDependenceCoeff = window.m_dbPressureCoeff.ToString();
                uSand2AData.HorizontalPermeability = window.m_dbHorizontalPermeability.ToString();
                uSand2AData.VerticalPermeability = window.m_dbVerticalPermeability.ToString();
                uSand2AData.FluidMassDensity = window.m_dbFluidMassDensity.ToString();
                uSand2AData.CombinedBulkModulus = window.m_dbCombinedBulkModulus.ToString();
                uSand2AData.PhaseTransformationAngle = window.m_dbPTAngle.ToString();
                uSand2AData.ContrationParameter1 = window.m_dbC1.ToString();
                uSand2AData.ContrationParameter3 = window.m_dbC3.ToString();
                uSand2AData.DilationParameter1 = window.m_dbD1.ToString();
                uSand2AData.DilationParameter3 = window.m_dbD2.ToString();
                uSand2AData.NumberOfYieldSurfaces = window.m_intNumOfYieldSurfaces.ToString();
                uSand2AData.Cohesion = window.m_dbCohesion.ToString();
            }
        }
    }
}
