/*
 * Edits the U-Sand1A parameter set of one soil zone, chosen by m_id, in a WPF dialog. The caller
 * sets m_id, plDoc and soilParameters before the window shows. On load the window copies that
 * entry's values from the soilParameters arrays into the USand1AData object used as DataContext,
 * labels the units and sets the title. Built-in materials, a single element test, a stress-strain
 * dialog and a modulus reduction curve editor can refill the fields. Each of these, and OK, first
 * needs uSand1AData.Valid and CheckValid to pass, and only OK writes the text boxes back into
 * soilParameters at index m_id.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
	/// <summary>
	/// Interaction logic for USand1A.xaml
	/// </summary>
	public partial class USand1A : Window
	{
		/// <summary>
		/// Fills every field with a default string and sets the data object as DataContext;
		/// Window_Loaded replaces all twenty of these values from soilParameters at m_id.
		/// </summary>
		public USand1A()
		{
			InitializeComponent();
			uSand1AData = new USand1AData();
			uSand1AData.MassDensity = "2";
			uSand1AData.MeanConfinement = "80";
			uSand1AData.ConfinementDependenceCoeff = "0.5";
			uSand1AData.Gmax = "1e+5";
			uSand1AData.Bmax = "3e+5";
			uSand1AData.PeakShearStrain = "10";
			uSand1AData.FrictionAngle = "35";
			uSand1AData.Cohesion = "0";
			uSand1AData.FluidMassDensity = "1";
			uSand1AData.CombinedBulkModulus = "2.2e+6";
			uSand1AData.HorizontalPermeability = "1e-4";
			uSand1AData.VerticalPermeability = "1e-4";
			uSand1AData.PhaseTransformationAngle = "30";
			uSand1AData.ContrationParameter = "0";
			uSand1AData.DilationParameter1 = "0";
			uSand1AData.DilationParameter2 = "0";
			uSand1AData.LiquefactionParameter1 = "0";
			uSand1AData.LiquefactionParameter2 = "0";
			uSand1AData.LiquefactionParameter3 = "0";
			uSand1AData.NumberOfYieldSurfaces = "20";
			this.DataContext = uSand1AData;
		}
		/// <summary>
		/// Index into every m_USand1A_ array in soilParameters. Values below 100 name a soil layer,
		/// shown one-based, so 0 appears as Soil Layer 1. The values 100 to 103 name the pile,
		/// interfacing, outermost and piled raft zones.
		/// </summary>
		public int m_id;
		/// <summary>
		/// Must be set before the window loads, because Window_Loaded reads it before replacing it
		/// with soilParameters.plDoc.
		/// </summary>
		public OpenSeesPLDoc plDoc;
		/// <summary>
		/// Holds the per-zone arrays that Window_Loaded reads and UItoData writes; it must be set
		/// before the window loads.
		/// </summary>
		public SoilParameters soilParameters;
		/// <summary>
		/// Data object behind the form; its Valid flag is checked together with CheckValid before
		/// any action that parses the boxes.
		/// </summary>
		public USand1AData uSand1AData;
		/// <summary>
		/// Validation comes first because UItoData converts each box without catching exceptions;
		/// on failure the window stays open and nothing is written.
		/// </summary>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (uSand1AData.Valid == false || CheckValid() == false)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			UItoData();
			Close();
		}
		/// <summary>
		/// Closes without calling UItoData, so soilParameters keeps the values it had when the
		/// window opened.
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Tries to parse each numeric box in turn and returns false at the first one that throws.
		/// Nineteen boxes must parse as double and the yield surface count as Int32, so "1e+5"
		/// passes for Gmax while "20.5" fails for the count. Only the format is tested, not the
		/// range, so a negative friction angle passes. The backbone curve text is not checked here;
		/// the single element and stress-strain handlers parse it with ConvertStringToNumbers.
		/// </summary>
		private bool CheckValid()
		{
			double dbtmp;
			int intTmp;
			try
			{
				dbtmp = Convert.ToDouble(txtMassDensity.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtMeanConfinement.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtGmax.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtBmax.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtPeakShearStrain.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtFrictionAngle.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtCohesion.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtFluidMassDensity.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtCombinedBulkModulus.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtHorizontalPermeability.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtVerticalPermeability.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtPhaseTransformationAngle.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtContrationParameter.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtDilationParameter1.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtDilationParameter2.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtLiquefactionParameter1.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtLiquefactionParameter2.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				dbtmp = Convert.ToDouble(txtLiquefactionParameter3.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			try
			{
				// Integer parse: a value with a fractional part, or one beyond the Int32 range,
				// fails.
				intTmp = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
			}
			catch (Exception ex)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Copies every box, the backbone checkbox and the raw curve text into the soilParameters
		/// arrays at index m_id. It runs only after validation, so the conversions here are
		/// expected to succeed.
		/// </summary>
		private void UItoData()
		{
			soilParameters.m_USand1A_Rho[m_id] = Convert.ToDouble(txtMassDensity.Text);
			soilParameters.m_USand1A_RefPress[m_id] = Convert.ToDouble(txtMeanConfinement.Text);
			soilParameters.m_USand1A_PressDependCoeff[m_id] = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
			soilParameters.m_USand1A_Gmax[m_id] = Convert.ToDouble(txtGmax.Text);
			soilParameters.m_USand1A_Bmax[m_id] = Convert.ToDouble(txtBmax.Text);
			soilParameters.m_USand1A_Rmax[m_id] = Convert.ToDouble(txtPeakShearStrain.Text);
			soilParameters.m_USand1A_FrictionAngle[m_id] = Convert.ToDouble(txtFrictionAngle.Text);
			soilParameters.m_USand1A_Cohesion[m_id] = Convert.ToDouble(txtCohesion.Text);
			soilParameters.m_USand1A_FluidRho[m_id] = Convert.ToDouble(txtFluidMassDensity.Text);
			soilParameters.m_USand1A_FluidBulk[m_id] = Convert.ToDouble(txtCombinedBulkModulus.Text);
			soilParameters.m_USand1A_HoriPerm[m_id] = Convert.ToDouble(txtHorizontalPermeability.Text);
			soilParameters.m_USand1A_VertPerm[m_id] = Convert.ToDouble(txtVerticalPermeability.Text);
			soilParameters.m_USand1A_PTAngle[m_id] = Convert.ToDouble(txtPhaseTransformationAngle.Text);
			soilParameters.m_USand1A_c1[m_id] = Convert.ToDouble(txtContrationParameter.Text);
			soilParameters.m_USand1A_d1[m_id] = Convert.ToDouble(txtDilationParameter1.Text);
			soilParameters.m_USand1A_d2[m_id] = Convert.ToDouble(txtDilationParameter2.Text);
			soilParameters.m_USand1A_y1[m_id] = Convert.ToDouble(txtLiquefactionParameter1.Text);
			soilParameters.m_USand1A_y2[m_id] = Convert.ToDouble(txtLiquefactionParameter2.Text);
			soilParameters.m_USand1A_y3[m_id] = Convert.ToDouble(txtLiquefactionParameter3.Text);
			soilParameters.m_USand1A_ActivateUBackbone[m_id] = (bool)(chkUBackbone.IsChecked);
			soilParameters.m_USand1A_ModulusReductionCurve[m_id] = txtUBackbone.Text;
			soilParameters.m_USand1A_NYS[m_id] = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
			// For the four special zones, the zone's soil type is also switched to USand_1A. For a
			// soil layer (m_id below 100) no type is set here.
			if (m_id == 100)
			{
				soilParameters.m_intPileAreaSoilType = (int)ConstantObject.OpenSeesPLSoilModelType.USand_1A;
			}
			else if (m_id == 101)
			{
				soilParameters.m_intInterfacingLayerSoilType = (int)ConstantObject.OpenSeesPLSoilModelType.USand_1A;
			}
			else if (m_id == 102)
			{
				soilParameters.m_intOutermostZoneSoilType = (int)ConstantObject.OpenSeesPLSoilModelType.USand_1A;
			}
			else if (m_id == 103)
			{
				soilParameters.m_intPiledRaftSoilLayerType = (int)ConstantObject.OpenSeesPLSoilModelType.USand_1A;
			}
		}
		/// <summary>
		/// Runs when the window loads, so the caller must have set m_id, plDoc and soilParameters
		/// beforehand. OK is disabled while the model is locked. The backbone checkbox is enabled
		/// only when the document's version equals the full version number.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			btnOK.IsEnabled = !plDoc.m_blModelLocked;
			chkUBackbone.IsEnabled = plDoc.m_intVersion == plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER;
			// Stored numbers become strings through ToString in the current culture.
			uSand1AData.MassDensity = soilParameters.m_USand1A_Rho[m_id].ToString();
			uSand1AData.MeanConfinement = soilParameters.m_USand1A_RefPress[m_id].ToString();
			uSand1AData.ConfinementDependenceCoeff = soilParameters.m_USand1A_PressDependCoeff[m_id].ToString();
			uSand1AData.Gmax = soilParameters.m_USand1A_Gmax[m_id].ToString();
			uSand1AData.Bmax = soilParameters.m_USand1A_Bmax[m_id].ToString();
			uSand1AData.PeakShearStrain = soilParameters.m_USand1A_Rmax[m_id].ToString();
			uSand1AData.FrictionAngle = soilParameters.m_USand1A_FrictionAngle[m_id].ToString();
			uSand1AData.Cohesion = soilParameters.m_USand1A_Cohesion[m_id].ToString();
			uSand1AData.FluidMassDensity = soilParameters.m_USand1A_FluidRho[m_id].ToString();
			uSand1AData.CombinedBulkModulus = soilParameters.m_USand1A_FluidBulk[m_id].ToString();
			uSand1AData.HorizontalPermeability = soilParameters.m_USand1A_HoriPerm[m_id].ToString();
			uSand1AData.VerticalPermeability = soilParameters.m_USand1A_VertPerm[m_id].ToString();
			uSand1AData.PhaseTransformationAngle = soilParameters.m_USand1A_PTAngle[m_id].ToString();
			uSand1AData.ContrationParameter = soilParameters.m_USand1A_c1[m_id].ToString();
			uSand1AData.DilationParameter1 = soilParameters.m_USand1A_d1[m_id].ToString();
			uSand1AData.DilationParameter2 = soilParameters.m_USand1A_d2[m_id].ToString();
			uSand1AData.LiquefactionParameter1 = soilParameters.m_USand1A_y1[m_id].ToString();
			uSand1AData.LiquefactionParameter2 = soilParameters.m_USand1A_y2[m_id].ToString();
			uSand1AData.LiquefactionParameter3 = soilParameters.m_USand1A_y3[m_id].ToString();
			chkUBackbone.IsChecked = soilParameters.m_USand1A_ActivateUBackbone[m_id];
			txtUBackbone.Text = soilParameters.m_USand1A_ModulusReductionCurve[m_id];
			uSand1AData.NumberOfYieldSurfaces = soilParameters.m_USand1A_NYS[m_id].ToString();
			// Builds the title suffix: m_id 4 gives Soil Layer 5, and an m_id of 104 or more
			// leaves the name empty, so the title ends in "for ".
			string strName = "";
			if (m_id == 100)
			{
				strName = string.Format("Pile Zone", m_id + 1);
			}
			else if (m_id == 101)
			{
				strName = string.Format("Interfacing Layer", m_id + 1);
			}
			else if (m_id == 102)
			{
				strName = string.Format("Outermost Zone", m_id + 1);
			}
			else if (m_id == 103)
			{
				strName = string.Format("Piled Raft Zone", m_id + 1);
			}
			else if (m_id < 100)
			{
				strName = string.Format("Soil Layer {0:d}", m_id + 1);
			}
			this.Title = "U-Sand1A (PressureDependMultiYield) for " + strName;

			// Same enabling as chkUBackbone_Click, applied to the state just loaded into the
			// checkbox.
			btnUBackbone.IsEnabled = (bool)(chkUBackbone.IsChecked);
			grpUBackbone.IsEnabled = (bool)(chkUBackbone.IsChecked);
			txtDesc.IsEnabled = (bool)(chkUBackbone.IsChecked);

			// From here on the document held by soilParameters is used, including for the unit
			// choice and the later dialogs.
			plDoc = soilParameters.plDoc;
			string stroverrideMassDensity = "";
			string strMeanUnit = "";
			string strGaUnit = "";
			string strVelocity = "";
			// Unit code 0 selects the SI labels and any other value selects the English labels.
			// Only the labels change; the values are not converted.
			if (plDoc.m_intUnit == 0)
			{
				stroverrideMassDensity = "[Mg/m3]";
				strMeanUnit = "[kPa]";
				strGaUnit = "[kPa]";
				strVelocity = "[m/s]";
			}
			else
			{
				stroverrideMassDensity = "[pcf]";
				strMeanUnit = "[psi]";
				strGaUnit = "[ksi]";
				strVelocity = "[ft/s]";
			}
			// Labels are shared by kind: Gmax, Bmax and the combined bulk modulus take the modulus
			// unit. Mean confinement, cohesion and liquefaction parameter 1 take the pressure
			// unit, and both permeabilities take the velocity unit.
			lblMassDensityUnit.Content = stroverrideMassDensity;
			lblMeanConfinementUnit.Content = strMeanUnit;
			lblGmaxUnit.Content = strGaUnit;
			lblBmaxUnit.Content = strGaUnit;
			lblLiquefactionParameter1Unit.Content = strMeanUnit;
			lblFluidMassDensityUnit.Content = stroverrideMassDensity;
			lblCombinedBulkModulusUnit.Content = strGaUnit;
			lblHorizontalPermeabilityUnit.Content = strVelocity;
			lblVerticalPermeabilityUnit.Content = strVelocity;
			lblCohesionUnit.Content = strMeanUnit;
		}
		/// <summary>
		/// Enables or disables the backbone button, its group and the description together with the
		/// checkbox.
		/// </summary>
		private void chkUBackbone_Click(object sender, RoutedEventArgs e)
		{
			btnUBackbone.IsEnabled = (bool)(chkUBackbone.IsChecked);
			grpUBackbone.IsEnabled = (bool)(chkUBackbone.IsChecked);
			txtDesc.IsEnabled = (bool)(chkUBackbone.IsChecked);
		}
		/// <summary>
		/// Opens the single element dialog with all current values. It uses the same validation as
		/// OK, so every conversion below succeeds.
		/// </summary>
		private void btnBackbone_Click(object sender, RoutedEventArgs e)
		{
			if (uSand1AData.Valid == false || CheckValid() == false)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			SingleElement dlg = new SingleElement();
			dlg.Owner = this;
			dlg.plDoc = this.plDoc;
			dlg.mainWindow = soilParameters.mainWindow;
			dlg.m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
			dlg.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
			dlg.m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);
			dlg.m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
			dlg.m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
			dlg.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
			dlg.m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
			dlg.m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
			dlg.m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
			dlg.m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);
			dlg.m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
			dlg.m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);
			dlg.m_dbCohesion = Convert.ToDouble(txtCohesion.Text);
			dlg.m_dbC1 = Convert.ToDouble(txtContrationParameter.Text);
			dlg.m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
			dlg.m_dbD2 = Convert.ToDouble(txtDilationParameter2.Text);
			dlg.m_dbLiq1 = Convert.ToDouble(txtLiquefactionParameter1.Text);
			dlg.m_dbLiq2 = Convert.ToDouble(txtLiquefactionParameter2.Text);
			dlg.m_dbLiq3 = Convert.ToDouble(txtLiquefactionParameter3.Text);
			dlg.m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
			dlg.m_intUnit = this.plDoc.m_intUnit;
			// The same constants are passed by the stress-strain handler.
			dlg.m_intSoilModelType = 1;
			dlg.m_number_points = 0;
			dlg.m_intUSoilType = 0;
			// When the user curve is active, it is parsed with ConvertStringToNumbers. A parse
			// failure shows a message and returns before the dialog opens.
			if ((bool)(chkUBackbone.IsChecked) == true)
			{
				int intNumModulusReductionCurvePoints = 0;
				double[] dbuserModulusReductionCurve = null;
				if (this.plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref intNumModulusReductionCurvePoints, ref dbuserModulusReductionCurve) == false)
				{
					MessageBox.Show("Wrong data format for the modulus reduction curve!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}
				else
				{
					dlg.m_blActivateUserDefinedBackboneCurve = true;
					dlg.m_intNumModulusReductionCurvePoints = intNumModulusReductionCurvePoints;
					dlg.m_dbModulusReductionCurve = dbuserModulusReductionCurve;
				}
			}
			// On acceptance the dialog's values replace the form's. The three liquefaction
			// parameters and the curve are sent but not read back.
			if (dlg.ShowDialog() == true)
			{
				uSand1AData.MassDensity = dlg.m_dbMassDensity.ToString();
				uSand1AData.Gmax = dlg.m_dbShearModulus.ToString();
				uSand1AData.Bmax = dlg.m_dbBulkModulus.ToString();
				uSand1AData.FrictionAngle = dlg.m_dbFrictionAngle.ToString();
				uSand1AData.PeakShearStrain = dlg.m_dbPeakShearStrain.ToString();
				uSand1AData.MeanConfinement = dlg.m_dbReferencePressure.ToString();
				uSand1AData.ConfinementDependenceCoeff = dlg.m_dbPressureCoeff.ToString();
				uSand1AData.HorizontalPermeability = dlg.m_dbHorizontalPermeability.ToString();
				uSand1AData.VerticalPermeability = dlg.m_dbVerticalPermeability.ToString();
				uSand1AData.FluidMassDensity = dlg.m_dbFluidMassDensity.ToString();
				uSand1AData.CombinedBulkModulus = dlg.m_dbCombinedBulkModulus.ToString();
				uSand1AData.PhaseTransformationAngle = dlg.m_dbPTAngle.ToString();
				uSand1AData.ContrationParameter = dlg.m_dbC1.ToString();
				uSand1AData.DilationParameter1 = dlg.m_dbD1.ToString();
				uSand1AData.DilationParameter2 = dlg.m_dbD2.ToString();
				uSand1AData.NumberOfYieldSurfaces = dlg.m_intNumOfYieldSurfaces.ToString();
				uSand1AData.Cohesion = dlg.m_dbCohesion.ToString();
			}
		}
		/// <summary>
		/// Opens the modulus reduction curve editor, seeded with Gmax, mean confinement, friction
		/// angle and the current curve text. Cohesion is passed as 0 with the cohesionless flag
		/// set, whatever the Cohesion box holds. Only on OK does the edited string replace
		/// txtUBackbone.
		/// </summary>
		private void btnUBackbone_Click(object sender, RoutedEventArgs e)
		{
			if (uSand1AData.Valid == false || CheckValid() == false)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			ModulusReductionCurve dlg = new ModulusReductionCurve();
			dlg.Owner = this;
			dlg.plDoc = this.plDoc;
			dlg.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
			dlg.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
			dlg.m_intUnit = this.plDoc.m_intUnit;
			dlg.m_strModulusReductionCurve = txtUBackbone.Text;
			dlg.m_dbOrgCohesion = 0;
			dlg.m_dbOrgFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
			dlg.m_blCohesionless = true;

			if (dlg.ShowDialog() == true)
			{
				txtUBackbone.Text = dlg.m_strModulusReductionCurve;
			}
		}

		/// <summary>
		/// Loads built-in material data when the selection is 1 to 15. Selection 0, -1 or anything
		/// above 15 does nothing.
		/// </summary>
		private void cboSoilMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cboSoilMaterial.SelectedIndex > 0 && cboSoilMaterial.SelectedIndex <= 15)
			{
				string strName = "";
				if (m_id == 100)
				{
					strName = string.Format("Pile Zone", m_id + 1);
				}
				else if (m_id == 101)
				{
					strName = string.Format("Interfacing Layer", m_id + 1);
				}
				else if (m_id == 102)
				{
					strName = string.Format("Outermost Zone", m_id + 1);
				}
				else if (m_id == 103)
				{
					strName = string.Format("Piled Raft Zone", m_id + 1);
				}
				else if (m_id < 100)
				{
					strName = string.Format("Soil Layer {0:d}", m_id + 1);
				}
				// Asks before overwriting; any answer other than Yes leaves every field unchanged.
				string traceString = "The current U-Sand1A data for " + strName + " will be overwritten!\n\nDo you want to continue? (Click \"Yes\" to overwrite)";
				MessageBoxResult result = MessageBox.Show(traceString, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				if (result != MessageBoxResult.Yes)
				{
					return;
				}
				// Combo entries are offset by one from the plDoc tables: selection 1 reads entry 0
				// and selection 15 reads entry 14.
				int intIndex = cboSoilMaterial.SelectedIndex - 1;
				uSand1AData.MassDensity = plDoc.m_dbBuildIn_mass[intIndex].ToString();
				uSand1AData.MeanConfinement = plDoc.m_dbBuildIn_ref_press[intIndex].ToString();
				uSand1AData.ConfinementDependenceCoeff = plDoc.m_dbBuildIn_press_depend_coeff[intIndex].ToString();
				uSand1AData.Gmax = plDoc.m_dbBuildIn_G[intIndex].ToString();
				uSand1AData.Bmax = plDoc.m_dbBuildIn_B[intIndex].ToString();
				uSand1AData.PeakShearStrain = plDoc.m_dbBuildIn_rmax[intIndex].ToString();
				uSand1AData.FrictionAngle = plDoc.m_dbBuildIn_friction_angle[intIndex].ToString();
				// Cohesion is not taken from a table: entries 0 to 2 get 0.2 and the rest get 0.3.
				uSand1AData.Cohesion = "0.3";
				if (intIndex <= 2)
				{
					uSand1AData.Cohesion = "0.2";
				}
				uSand1AData.FluidMassDensity = plDoc.m_dbBuildIn_fmass[intIndex].ToString();
				uSand1AData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedB[intIndex].ToString();
				uSand1AData.HorizontalPermeability = plDoc.m_dbBuildIn_perm[intIndex].ToString();
				// Both permeabilities come from the same table, so they are equal after loading.
				uSand1AData.VerticalPermeability = plDoc.m_dbBuildIn_perm[intIndex].ToString();
				uSand1AData.PhaseTransformationAngle = plDoc.m_dbBuildIn_PT_angle[intIndex].ToString();
				uSand1AData.ContrationParameter = plDoc.m_dbBuildIn_c1[intIndex].ToString();
				uSand1AData.DilationParameter1 = plDoc.m_dbBuildIn_d1[intIndex].ToString();
				uSand1AData.DilationParameter2 = plDoc.m_dbBuildIn_d2[intIndex].ToString();
				uSand1AData.LiquefactionParameter1 = plDoc.m_dbBuildIn_y1[intIndex].ToString();
				uSand1AData.LiquefactionParameter2 = plDoc.m_dbBuildIn_y2[intIndex].ToString();
				uSand1AData.LiquefactionParameter3 = plDoc.m_dbBuildIn_y3[intIndex].ToString();
				uSand1AData.NumberOfYieldSurfaces = plDoc.m_dbBuildIn_NYS[intIndex].ToString();
				// Setting IsChecked in code does not raise Click, so the backbone controls keep
				// their current enabled state.
				chkUBackbone.IsChecked = false;
				// In English units the unit-dependent fields are overwritten from the En tables,
				// and cohesion becomes 0.029 or 0.0435 by the same split. The other fields keep
				// the values set above.
				if (plDoc.m_intUnit == (int)ConstantObject.OpenSeesPLUnit.ENGLISH_UNIT)
				{
					uSand1AData.MassDensity = plDoc.m_dbBuildIn_massEn[intIndex].ToString();
					uSand1AData.MeanConfinement = plDoc.m_dbBuildIn_ref_pressEn[intIndex].ToString();
					uSand1AData.Gmax = plDoc.m_dbBuildIn_GEn[intIndex].ToString();
					uSand1AData.Bmax = plDoc.m_dbBuildIn_BEn[intIndex].ToString();
					uSand1AData.Cohesion = "0.0435";
					if (intIndex <= 2)
					{
						uSand1AData.Cohesion = "0.029";
					}
					uSand1AData.FluidMassDensity = plDoc.m_dbBuildIn_fmassEn[intIndex].ToString();
					uSand1AData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedBEn[intIndex].ToString();
					uSand1AData.HorizontalPermeability = plDoc.m_dbBuildIn_permEn[intIndex].ToString();
					uSand1AData.VerticalPermeability = plDoc.m_dbBuildIn_permEn[intIndex].ToString();
					uSand1AData.LiquefactionParameter1 = plDoc.m_dbBuildIn_y1En[intIndex].ToString();
				}
			}
		}

		/// <summary>
		/// Works like btnBackbone_Click but for the stress-strain dialog. When the user curve is
		/// active, it also passes the raw curve text.
		/// </summary>
		private void btnStressStrainResponse_Click(object sender, RoutedEventArgs e)
		{
			if (uSand1AData.Valid == false || CheckValid() == false)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			StressStrainResponse dlg = new StressStrainResponse();
			dlg.Owner = this;
			dlg.plDoc = this.plDoc;
			dlg.mainWindow = soilParameters.mainWindow;
			dlg.m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
			dlg.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
			dlg.m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);
			dlg.m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
			dlg.m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
			dlg.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
			dlg.m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);
			dlg.m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
			dlg.m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
			dlg.m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);
			dlg.m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
			dlg.m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);
			dlg.m_dbCohesion = Convert.ToDouble(txtCohesion.Text);
			dlg.m_dbC1 = Convert.ToDouble(txtContrationParameter.Text);
			dlg.m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
			dlg.m_dbD2 = Convert.ToDouble(txtDilationParameter2.Text);
			dlg.m_dbLiq1 = Convert.ToDouble(txtLiquefactionParameter1.Text);
			dlg.m_dbLiq2 = Convert.ToDouble(txtLiquefactionParameter2.Text);
			dlg.m_dbLiq3 = Convert.ToDouble(txtLiquefactionParameter3.Text);
			dlg.m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
			dlg.m_intUnit = this.plDoc.m_intUnit;
			dlg.m_intSoilModelType = 1;
			dlg.m_number_points = 0;
			dlg.m_intUSoilType = 0;
			if ((bool)(chkUBackbone.IsChecked) == true)
			{
				int intNumModulusReductionCurvePoints = 0;
				double[] dbuserModulusReductionCurve = null;
				if (this.plDoc.ConvertStringToNumbers(txtUBackbone.Text, 2, ref intNumModulusReductionCurvePoints, ref dbuserModulusReductionCurve) == false)
				{
					MessageBox.Show("Wrong data format for the modulus reduction curve!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}
				else
				{
					dlg.m_blActivateUserDefinedBackboneCurve = true;
					dlg.m_intNumModulusReductionCurvePoints = intNumModulusReductionCurvePoints;
					dlg.m_dbModulusReductionCurve = dbuserModulusReductionCurve;
					dlg.m_strModulusReductionCurve = txtUBackbone.Text;
				}
			}
			// Same write-back as the single element dialog: the liquefaction parameters and the
			// curve are not read back.
			if (dlg.ShowDialog() == true)
			{
				uSand1AData.MassDensity = dlg.m_dbMassDensity.ToString();
				uSand1AData.Gmax = dlg.m_dbShearModulus.ToString();
				uSand1AData.Bmax = dlg.m_dbBulkModulus.ToString();
				uSand1AData.FrictionAngle = dlg.m_dbFrictionAngle.ToString();
				uSand1AData.PeakShearStrain = dlg.m_dbPeakShearStrain.ToString();
				uSand1AData.MeanConfinement = dlg.m_dbReferencePressure.ToString();
				uSand1AData.ConfinementDependenceCoeff = dlg.m_dbPressureCoeff.ToString();
				uSand1AData.HorizontalPermeability = dlg.m_dbHorizontalPermeability.ToString();
				uSand1AData.VerticalPermeability = dlg.m_dbVerticalPermeability.ToString();
				uSand1AData.FluidMassDensity = dlg.m_dbFluidMassDensity.ToString();
				uSand1AData.CombinedBulkModulus = dlg.m_dbCombinedBulkModulus.ToString();
				uSand1AData.PhaseTransformationAngle = dlg.m_dbPTAngle.ToString();
				uSand1AData.ContrationParameter = dlg.m_dbC1.ToString();
				uSand1AData.DilationParameter1 = dlg.m_dbD1.ToString();
				uSand1AData.DilationParameter2 = dlg.m_dbD2.ToString();
				uSand1AData.NumberOfYieldSurfaces = dlg.m_intNumOfYieldSurfaces.ToString();
				uSand1AData.Cohesion = dlg.m_dbCohesion.ToString();
			}
		}
	}
}
