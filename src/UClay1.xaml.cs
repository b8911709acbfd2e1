/*
 * Edits the U-Clay1 soil parameters for one zone or layer, chosen by m_id, and stores them in
 * parallel arrays on soilParameters. The constructor fills the bound uClay1Data object with
 * defaults. The caller then sets m_id, soilParameters and plDoc, and Window_Loaded replaces those
 * defaults with the stored values. OK writes the text-box values back through UItoData only when
 * both the data object's Valid flag and CheckValid pass. The other buttons and the material combo
 * fill the fields from helper dialogs or built-in presets, and write to soilParameters only
 * through a later OK.
 */
namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for UClay1.xaml
    /// </summary>
    public partial class UClay1 : System.Windows.Window
    {
        /// <summary>
        /// Index into every m_UClay1_* array. The values 100 to 103 select the pile, interfacing,
        /// outermost and piled-raft zones, and any value below 100 is a soil layer shown to the
        /// user as m_id + 1.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Read in Window_Loaded before it is reassigned there from soilParameters, so the caller
        /// must set it before the window loads.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Holds the parameter arrays that Window_Loaded reads and UItoData writes, all at index
        /// m_id.
        /// </summary>
        public SoilParameters soilParameters;
        /// <summary>
        /// Bound object behind the text boxes, created in the constructor. Its Valid flag is
        /// checked alongside CheckValid before any value is used.
        /// </summary>
        public UClay1Data uClay1Data;

        public UClay1()
        {
            InitializeComponent();

            // The data object is filled before it becomes the DataContext, so the bindings pick up
            // these defaults on first display. Window_Loaded later overwrites them with the stored
            // values.
            uClay1Data = new UClay1Data();

            uClay1Data.MassDensity = "2";
            uClay1Data.MeanConfinement = "80";
            uClay1Data.ConfinementDependenceCoeff = "0.5";
            uClay1Data.Gmax = "1e+5";
            uClay1Data.Bmax = "3e+5";
            uClay1Data.PeakShearStrain = "10";
            uClay1Data.FrictionAngle = "35";
            uClay1Data.Cohesion = "75";
            uClay1Data.FluidMassDensity = "1";
            uClay1Data.CombinedBulkModulus = "2.2e+6";
            uClay1Data.HorizontalPermeability = "1e-4";
            uClay1Data.VerticalPermeability = "1e-4";
            uClay1Data.NumberOfYieldSurfaces = "20";

            // Set after the defaults so that the first binding pass sees populated strings.
            this.DataContext = uClay1Data;
        }

        /// <summary>
        /// Both checks must pass before anything is written. On failure the window stays open and
        /// soilParameters is untouched.
        /// </summary>
        private void btnOK_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!uClay1Data.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // UItoData runs before Close, so the arrays hold the new values by the time ShowDialog
            // returns to the caller.
            UItoData();
            Close();
        }

        /// <summary>
        /// Edits live only in uClay1Data and the controls until OK is pressed, so closing here
        /// discards them and leaves soilParameters unchanged.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Parses each text box the way UItoData will, so that UItoData cannot throw. It returns
        /// false at the first field that throws, including empty text. Parsing uses the current
        /// culture, so "1e+5" passes and "1,5" depends on locale.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                System.Convert.ToDouble(txtMassDensity.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtMeanConfinement.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtGmax.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtBmax.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtPeakShearStrain.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtFrictionAngle.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCohesion.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtFluidMassDensity.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtCombinedBulkModulus.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtHorizontalPermeability.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtVerticalPermeability.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            try
            {
                // The yield-surface count is parsed as Int32, so a value such as "20.0" or "20.5"
                // fails here even though it would pass as a double.
                System.Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            }
            catch (System.Exception er)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the controls directly, not uClay1Data, and writes each value at index m_id. The
        /// modulus reduction curve text is stored as is, even when the checkbox is off, so
        /// switching the curve off keeps its data.
        /// </summary>
        private void UItoData()
        {
            soilParameters.m_UClay1_Rho[m_id] = System.Convert.ToDouble(txtMassDensity.Text);
            soilParameters.m_UClay1_RefPress[m_id] = System.Convert.ToDouble(txtMeanConfinement.Text);
            soilParameters.m_UClay1_PressDependCoeff[m_id] = System.Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            soilParameters.m_UClay1_Gmax[m_id] = System.Convert.ToDouble(txtGmax.Text);
            soilParameters.m_UClay1_Bmax[m_id] = System.Convert.ToDouble(txtBmax.Text);
            soilParameters.m_UClay1_Rmax[m_id] = System.Convert.ToDouble(txtPeakShearStrain.Text);
            soilParameters.m_UClay1_FrictionAngle[m_id] = System.Convert.ToDouble(txtFrictionAngle.Text);
            soilParameters.m_UClay1_Cohesion[m_id] = System.Convert.ToDouble(txtCohesion.Text);
            soilParameters.m_UClay1_FluidRho[m_id] = System.Convert.ToDouble(txtFluidMassDensity.Text);
            soilParameters.m_UClay1_FluidBulk[m_id] = System.Convert.ToDouble(txtCombinedBulkModulus.Text);
            soilParameters.m_UClay1_HoriPerm[m_id] = System.Convert.ToDouble(txtHorizontalPermeability.Text);
            soilParameters.m_UClay1_VertPerm[m_id] = System.Convert.ToDouble(txtVerticalPermeability.Text);
            // IsChecked.Value is read directly, so the checkbox is expected to hold true or false
            // here rather than null.
            soilParameters.m_UClay1_ActivateUBackbone[m_id] = chkUBackbone.IsChecked.Value;
            soilParameters.m_UClay1_ModulusReductionCurve[m_id] = txtUBackbone.Text;
            soilParameters.m_UClay1_NYS[m_id] = System.Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            // For the four special zones, the zone's soil type field is also set to 20. For
            // example, m_id 101 sets m_intInterfacingLayerSoilType. A soil layer below 100 only
            // gets its array entries written.
            if (m_id == 100)
            {
                soilParameters.m_intPileAreaSoilType = 20;
            }
            else if (m_id == 101)
            {
                soilParameters.m_intInterfacingLayerSoilType = 20;
            }
            else if (m_id == 102)
            {
                soilParameters.m_intOutermostZoneSoilType = 20;
            }
            else if (m_id == 103)
            {
                soilParameters.m_intPiledRaftSoilLayerType = 20;
            }
        }

        /// <summary>
        /// Runs once the controls exist and copies the stored values for m_id into the bound object
        /// and the unbound controls. It then builds the title, sets the enable state of the curve
        /// controls and sets the unit labels.
        /// </summary>
        private void Window_Loaded(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // OK is disabled while the model is locked, so the dialog can then only be viewed or
            // cancelled.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            uClay1Data.MassDensity = soilParameters.m_UClay1_Rho[m_id].ToString();
            uClay1Data.MeanConfinement = soilParameters.m_UClay1_RefPress[m_id].ToString();
            uClay1Data.ConfinementDependenceCoeff = soilParameters.m_UClay1_PressDependCoeff[m_id].ToString();
            uClay1Data.Gmax = soilParameters.m_UClay1_Gmax[m_id].ToString();
            uClay1Data.Bmax = soilParameters.m_UClay1_Bmax[m_id].ToString();
            uClay1Data.PeakShearStrain = soilParameters.m_UClay1_Rmax[m_id].ToString();
            uClay1Data.FrictionAngle = soilParameters.m_UClay1_FrictionAngle[m_id].ToString();
            uClay1Data.Cohesion = soilParameters.m_UClay1_Cohesion[m_id].ToString();
            uClay1Data.FluidMassDensity = soilParameters.m_UClay1_FluidRho[m_id].ToString();
            uClay1Data.CombinedBulkModulus = soilParameters.m_UClay1_FluidBulk[m_id].ToString();
            uClay1Data.HorizontalPermeability = soilParameters.m_UClay1_HoriPerm[m_id].ToString();
            uClay1Data.VerticalPermeability = soilParameters.m_UClay1_VertPerm[m_id].ToString();
            // The checkbox, curve text and yield-surface count are set on the controls themselves
            // rather than through uClay1Data.
            chkUBackbone.IsChecked = soilParameters.m_UClay1_ActivateUBackbone[m_id];
            txtUBackbone.Text = soilParameters.m_UClay1_ModulusReductionCurve[m_id];
            txtNumberOfYieldSurfaces.Text = soilParameters.m_UClay1_NYS[m_id].ToString();

            string tmpstr = "";
            // Picks the name shown in the title. For example, m_id 4 gives "Soil Layer 5". Any
            // m_id above 103 leaves the name empty.
            if (m_id == 100)
            {
                // With an empty argument array, Format returns the literal text unchanged.
                tmpstr = string.Format("Pile Zone", new object[] { });
            }
            else if (m_id == 101)
            {
                tmpstr = string.Format("Interfacing Layer", new object[] { });
            }
            else if (m_id == 102)
            {
                tmpstr = string.Format("Outermost Zone", new object[] { });
            }
            else if (m_id == 103)
            {
                tmpstr = string.Format("Piled Raft Zone", new object[] { });
            }
            else if (m_id < 100)
            {
                tmpstr = string.Format("Soil Layer {0:d}", m_id + 1);
            }

            Title = "U-Clay1 (PressureIndependMultiYield) for " + tmpstr;

            // These three controls follow the checkbox state. chkUBackbone_Click keeps them in
            // step after each click.
            btnUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            grpUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            txtDesc.IsEnabled = chkUBackbone.IsChecked.Value;

            // From here on, unit selection and the helper dialogs use the document that belongs to
            // soilParameters.
            plDoc = soilParameters.plDoc;
            string strUnitMassDensity = "Unknown Unit";
            string strUnitConfinement = "Unknown Unit";
            string strUnitBulkModulus = "Unknown Unit";
            string strUnitPermeability = "Unknown Unit";

            // A unit code of 0 selects the SI labels, and any other value selects the English
            // labels.
            if (plDoc.m_intUnit == 0)
            {
                strUnitMassDensity = "[Mg/m3]";
                strUnitConfinement = "[kPa]";
                strUnitBulkModulus = "[kPa]";
                strUnitPermeability = "[m/s]";
            }
            else
            {
                strUnitMassDensity = "[pcf]";
                strUnitConfinement = "[psi]";
                strUnitBulkModulus = "[ksi]";
                strUnitPermeability = "[ft/s]";
            }
            lblMassDensityUnit.Content = strUnitMassDensity;
            lblMeanConfinementUnit.Content = strUnitConfinement;
            // Gmax and Bmax share the bulk-modulus unit label, and cohesion shares the confinement
            // unit label.
            lblGmaxUnit.Content = strUnitBulkModulus;
            lblBmaxUnit.Content = strUnitBulkModulus;
            lblCohesionUnit.Content = strUnitConfinement;
            lblFluidMassDensityUnit.Content = strUnitMassDensity;
            lblCombinedBulkModulusUnit.Content = strUnitBulkModulus;
            lblHorizontalPermeabilityUnit.Content = strUnitPermeability;
            lblVerticalPermeabilityUnit.Content = strUnitPermeability;
        }

        /// <summary>
        /// Mirrors the enable logic in Window_Loaded, so the curve button, group and description
        /// are usable only while the checkbox is ticked.
        /// </summary>
        private void chkUBackbone_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            btnUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            grpUBackbone.IsEnabled = chkUBackbone.IsChecked.Value;
            txtDesc.IsEnabled = chkUBackbone.IsChecked.Value;
        }

        /// <summary>
        /// Opens the SingleElement dialog with the current field values and copies any accepted
        /// changes back into the bound fields. Nothing is stored in soilParameters until OK.
        /// </summary>
        private void btnBackbone_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Validation comes first because every field below is converted without a try block.
            if (!uClay1Data.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            SingleElement singleElement = new SingleElement();
            singleElement.Owner = this;
            singleElement.plDoc = plDoc;
            singleElement.mainWindow = soilParameters.mainWindow;

            singleElement.m_dbMassDensity = System.Convert.ToDouble(txtMassDensity.Text);
            singleElement.m_dbShearModulus = System.Convert.ToDouble(txtGmax.Text);
            singleElement.m_dbBulkModulus = System.Convert.ToDouble(txtBmax.Text);
            singleElement.m_dbFrictionAngle = System.Convert.ToDouble(txtFrictionAngle.Text);
            singleElement.m_dbPeakShearStrain = System.Convert.ToDouble(txtPeakShearStrain.Text);
            singleElement.m_dbReferencePressure = System.Convert.ToDouble(txtMeanConfinement.Text);
            singleElement.m_dbPressureCoeff = System.Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            // m_dbPTAngle is given the same friction-angle text as m_dbFrictionAngle.
            singleElement.m_dbPTAngle = System.Convert.ToDouble(txtFrictionAngle.Text);
            singleElement.m_dbHorizontalPermeability = System.Convert.ToDouble(txtHorizontalPermeability.Text);
            singleElement.m_dbVerticalPermeability = System.Convert.ToDouble(txtVerticalPermeability.Text);
            singleElement.m_dbFluidMassDensity = System.Convert.ToDouble(txtFluidMassDensity.Text);
            singleElement.m_dbCombinedBulkModulus = System.Convert.ToDouble(txtCombinedBulkModulus.Text);
            singleElement.m_dbCohesion = System.Convert.ToDouble(txtCohesion.Text);
            singleElement.m_intNumOfYieldSurfaces = System.Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            singleElement.m_intUnit = plDoc.m_intUnit;
            // These three fixed values are set the same way in btnStressStrainResponse_Click.
            singleElement.m_intSoilModelType = 0;
            singleElement.m_number_points = 0;
            singleElement.m_intUSoilType = 2;
            // The user curve is passed on only when the box is ticked. Otherwise the dialog
            // receives no curve data.
            if (chkUBackbone.IsChecked == true)
            {
                int points = 0;
                double[] prop = null;
                // Parses the curve text into a point count and a number array. If parsing fails, a
                // warning is shown and the dialog is not opened.
                if (!plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref points, ref prop))
                {
                    System.Windows.MessageBox.Show("Wrong data format for the modulus reduction curve!", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                singleElement.m_blActivateUserDefinedBackboneCurve = true;
                singleElement.m_intNumModulusReductionCurvePoints = points;
                singleElement.m_dbModulusReductionCurve = prop;
            }

            bool? dialogResult = singleElement.ShowDialog();
            // Only an accepted dialog changes anything. Values go back through uClay1Data, so the
            // bound text boxes refresh, while the checkbox and curve text are left as they were.
            if (dialogResult == true)
            {
                uClay1Data.MassDensity = singleElement.m_dbMassDensity.ToString();
                uClay1Data.Gmax = singleElement.m_dbShearModulus.ToString();
                uClay1Data.Bmax = singleElement.m_dbBulkModulus.ToString();
                uClay1Data.Cohesion = singleElement.m_dbCohesion.ToString();
                uClay1Data.PeakShearStrain = singleElement.m_dbPeakShearStrain.ToString();
                uClay1Data.MeanConfinement = singleElement.m_dbReferencePressure.ToString();
                uClay1Data.ConfinementDependenceCoeff = singleElement.m_dbPressureCoeff.ToString();
                uClay1Data.FrictionAngle = singleElement.m_dbFrictionAngle.ToString();
                uClay1Data.HorizontalPermeability = singleElement.m_dbHorizontalPermeability.ToString();
                uClay1Data.VerticalPermeability = singleElement.m_dbVerticalPermeability.ToString();
                uClay1Data.FluidMassDensity = singleElement.m_dbFluidMassDensity.ToString();
                uClay1Data.CombinedBulkModulus = singleElement.m_dbCombinedBulkModulus.ToString();
                uClay1Data.NumberOfYieldSurfaces = singleElement.m_intNumOfYieldSurfaces.ToString();
            }
        }

        /// <summary>
        /// Edits the modulus reduction curve text through the ModulusReductionCurve dialog. Only
        /// the curve string comes back, and only when the dialog returns true.
        /// </summary>
        private void btnUBackbone_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!uClay1Data.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            ModulusReductionCurve modulusCurve = new ModulusReductionCurve();
            modulusCurve.Owner = this;
            modulusCurve.plDoc = plDoc;

            modulusCurve.m_dbShearModulus = System.Convert.ToDouble(txtGmax.Text);
            // The cohesion text is passed twice, as m_dbCohesion and as m_dbOrgCohesion.
            modulusCurve.m_dbCohesion = System.Convert.ToDouble(txtCohesion.Text);
            modulusCurve.m_dbReferencePressure = System.Convert.ToDouble(txtMeanConfinement.Text);

            modulusCurve.m_intUnit = plDoc.m_intUnit;
            modulusCurve.m_strModulusReductionCurve = txtUBackbone.Text;
            modulusCurve.m_dbOrgCohesion = System.Convert.ToDouble(txtCohesion.Text);
            modulusCurve.m_dbOrgFrictionAngle = System.Convert.ToDouble(txtFrictionAngle.Text);
            // Always false here, since this dialog is for a clay material with cohesion.
            modulusCurve.m_blCohesionless = false;

            bool? dialogResult = modulusCurve.ShowDialog();
            if (dialogResult == true)
            {
                txtUBackbone.Text = modulusCurve.m_strModulusReductionCurve;
            }
        }

        /// <summary>
        /// Loads a built-in material preset into the fields. Index 0 and any index above 15 are
        /// ignored, so the entries at indices 1 to 15 map to presets 0 to 14.
        /// </summary>
        private void cboSoilMaterial_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cboSoilMaterial.SelectedIndex <= 0 || cboSoilMaterial.SelectedIndex > 15)
            {
                return;
            }

            string zoneName = "";
            if (m_id == 100)
            {
                zoneName = string.Format("Pile Zone", new object[] { });
            }
            else if (m_id == 101)
            {
                zoneName = string.Format("Interfacing Layer", new object[] { });
            }
            else if (m_id == 102)
            {
                zoneName = string.Format("Outermost Zone", new object[] { });
            }
            else if (m_id == 103)
            {
                zoneName = string.Format("Piled Raft Zone", new object[] { });
            }
            else if (m_id < 100)
            {
                zoneName = string.Format("Soil Layer {0:d}", m_id + 1);
            }

            // The zone name comes from the same m_id rules as the title. The user must answer Yes,
            // and any other answer leaves all fields unchanged.
            string promptStr = "The current U-Clay1 data for " + zoneName + " will be overwritten!\n\nDo you want to continue? (Click \"Yes\" to overwrite)";
            System.Windows.MessageBoxResult promptResult = System.Windows.MessageBox.Show(promptStr, "OpenSeesPL", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
            if (promptResult != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            // Subtracting 1 skips the first combo entry. For example, SelectedIndex 3 reads entry
            // 2 of each preset array.
            int intBuildInType = cboSoilMaterial.SelectedIndex - 1;
            uClay1Data.MassDensity = plDoc.m_dbBuildIn_mass2[intBuildInType].ToString();
            uClay1Data.MeanConfinement = plDoc.m_dbBuildIn_ref_press2[intBuildInType].ToString();
            uClay1Data.ConfinementDependenceCoeff = plDoc.m_dbBuildIn_press_depend_coeff2[intBuildInType].ToString();
            uClay1Data.Gmax = plDoc.m_dbBuildIn_G2[intBuildInType].ToString();
            uClay1Data.Bmax = plDoc.m_dbBuildIn_B2[intBuildInType].ToString();
            uClay1Data.PeakShearStrain = plDoc.m_dbBuildIn_rmax2[intBuildInType].ToString();
            uClay1Data.FrictionAngle = plDoc.m_dbBuildIn_friction_angle2[intBuildInType].ToString();
            uClay1Data.Cohesion = plDoc.m_dbBuildIn_cohesion[intBuildInType].ToString();
            uClay1Data.FluidMassDensity = plDoc.m_dbBuildIn_fmass2[intBuildInType].ToString();
            uClay1Data.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedB2[intBuildInType].ToString();
            uClay1Data.HorizontalPermeability = plDoc.m_dbBuildIn_perm2[intBuildInType].ToString();
            // Horizontal and vertical permeability are both read from the same preset array, so
            // they always match after a preset load.
            uClay1Data.VerticalPermeability = plDoc.m_dbBuildIn_perm2[intBuildInType].ToString();
            uClay1Data.NumberOfYieldSurfaces = plDoc.m_dbBuildIn_NYS2[intBuildInType].ToString();
            // A preset comes without a user curve, so the user curve option is switched off.
            chkUBackbone.IsChecked = false;

            // With unit code 1, the fields that carry units are replaced from the English arrays.
            // The pressure coefficient, peak shear strain, friction angle and yield-surface count
            // keep the values read above.
            if (plDoc.m_intUnit == 1)
            {
                uClay1Data.MassDensity = plDoc.m_dbBuildIn_massEn2[intBuildInType].ToString();
                uClay1Data.MeanConfinement = plDoc.m_dbBuildIn_ref_pressEn2[intBuildInType].ToString();
                uClay1Data.Gmax = plDoc.m_dbBuildIn_GEn2[intBuildInType].ToString();
                uClay1Data.Bmax = plDoc.m_dbBuildIn_BEn2[intBuildInType].ToString();
                uClay1Data.Cohesion = plDoc.m_dbBuildIn_cohesionEn[intBuildInType].ToString();
                uClay1Data.FluidMassDensity = plDoc.m_dbBuildIn_fmassEn2[intBuildInType].ToString();
                uClay1Data.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedBEn2[intBuildInType].ToString();
                uClay1Data.HorizontalPermeability = plDoc.m_dbBuildIn_permEn2[intBuildInType].ToString();
                uClay1Data.VerticalPermeability = plDoc.m_dbBuildIn_permEn2[intBuildInType].ToString();
            }
        }

        /// <summary>
        /// Works like btnBackbone_Click but opens the StressStrainResponse dialog. The inputs,
        /// fixed settings, curve handling and copy-back on a true result are the same.
        /// </summary>
        private void btnStressStrainResponse_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // As in the other buttons, this check makes the unguarded conversions below succeed.
            if (!uClay1Data.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            StressStrainResponse singleElement = new StressStrainResponse();
            singleElement.Owner = this;
            singleElement.plDoc = plDoc;
            singleElement.mainWindow = soilParameters.mainWindow;

            singleElement.m_dbMassDensity = System.Convert.ToDouble(txtMassDensity.Text);
            singleElement.m_dbShearModulus = System.Convert.ToDouble(txtGmax.Text);
            singleElement.m_dbBulkModulus = System.Convert.ToDouble(txtBmax.Text);
            singleElement.m_dbFrictionAngle = System.Convert.ToDouble(txtFrictionAngle.Text);
            singleElement.m_dbPeakShearStrain = System.Convert.ToDouble(txtPeakShearStrain.Text);
            singleElement.m_dbReferencePressure = System.Convert.ToDouble(txtMeanConfinement.Text);
            singleElement.m_dbPressureCoeff = System.Convert.ToDouble(txtConfinementDependenceCoeff.Text);
            singleElement.m_dbPTAngle = System.Convert.ToDouble(txtFrictionAngle.Text);
            singleElement.m_dbHorizontalPermeability = System.Convert.ToDouble(txtHorizontalPermeability.Text);
            singleElement.m_dbVerticalPermeability = System.Convert.ToDouble(txtVerticalPermeability.Text);
            singleElement.m_dbFluidMassDensity = System.Convert.ToDouble(txtFluidMassDensity.Text);
            singleElement.m_dbCombinedBulkModulus = System.Convert.ToDouble(txtCombinedBulkModulus.Text);
            singleElement.m_dbCohesion = System.Convert.ToDouble(txtCohesion.Text);
            singleElement.m_intNumOfYieldSurfaces = System.Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            singleElement.m_intUnit = plDoc.m_intUnit;
            singleElement.m_intSoilModelType = 0;
            singleElement.m_number_points = 0;
            singleElement.m_intUSoilType = 2;
            // The curve is parsed and passed the same way as for SingleElement. A parse failure
            // stops the dialog from opening.
            if (chkUBackbone.IsChecked == true)
            {
                int points = 0;
                double[] prop = null;
                if (!plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref points, ref prop))
                {
                    System.Windows.MessageBox.Show("Wrong data format for the modulus reduction curve!", "OpenSeesPL", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                singleElement.m_blActivateUserDefinedBackboneCurve = true;
                singleElement.m_intNumModulusReductionCurvePoints = points;
                singleElement.m_dbModulusReductionCurve = prop;
            }

            bool? dialogResult = singleElement.ShowDialog();
            // Accepted results update uClay1Data only, so the change is saved to soilParameters
            // only if the user then presses OK.
            if (dialogResult == true)
            {
                uClay1Data.MassDensity = singleElement.m_dbMassDensity.ToString();
                uClay1Data.Gmax = singleElement.m_dbShearModulus.ToString();
                uClay1Data.Bmax = singleElement.m_dbBulkModulus.ToString();
                uClay1Data.Cohesion = singleElement.m_dbCohesion.ToString();
                uClay1Data.PeakShearStrain = singleElement.m_dbPeakShearStrain.ToString();
                uClay1Data.MeanConfinement = singleElement.m_dbReferencePressure.ToString();
                uClay1Data.ConfinementDependenceCoeff = singleElement.m_dbPressureCoeff.ToString();
                uClay1Data.FrictionAngle = singleElement.m_dbFrictionAngle.ToString();
                uClay1Data.HorizontalPermeability = singleElement.m_dbHorizontalPermeability.ToString();
                uClay1Data.VerticalPermeability = singleElement.m_dbVerticalPermeability.ToString();
                uClay1Data.FluidMassDensity = singleElement.m_dbFluidMassDensity.ToString();
                uClay1Data.CombinedBulkModulus = singleElement.m_dbCombinedBulkModulus.ToString();
                uClay1Data.NumberOfYieldSurfaces = singleElement.m_intNumOfYieldSurfaces.ToString();
            }
        }
    }
}
