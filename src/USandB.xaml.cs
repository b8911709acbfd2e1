/*
 * Lets the user edit one entry of soil material parameters, held as strings in a USandBData
 * instance that is the window's binding source and reports per-field errors. The caller sets
 * soilParameters, plDoc, m_id and m_intTag before showing the window. On Loaded, the values at
 * index m_id of one of two parallel array families in soilParameters fill the form, and the title
 * and unit labels are set. OK runs two checks: the bound data object's error set and a direct
 * parse of each text box. UItoData then writes the parsed values back, together with derived shear
 * and bulk moduli and a soil-type code. The backbone and stress-strain buttons pass the same
 * values to a child dialog and, if it returns true, convert its moduli back into velocity and
 * Poisson's ratio for the form only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
namespace OpenSeesPL
{
    public partial class USandB : Window
    {
        /// <summary>
        /// Index into the per-entry parameter arrays of soilParameters. Ids 100 to 103 are the four
        /// zones named in Window_Loaded and UItoData, and ids below 100 are soil layers shown
        /// one-based, so 0 appears as "Soil Layer 1".
        /// </summary>
        public int m_id;
        /// <summary>
        /// Chooses the array family that is read and written: 0 uses the m_USand1B arrays and 1 the
        /// m_USand2B arrays. It also picks the title text, the soil-type code stored in UItoData
        /// and the codes handed to the child dialogs. The caller sets it before the window loads;
        /// the constructor starts it at 0.
        /// </summary>
        public int m_intTag;

        /// <summary>
        /// Read in Window_Loaded before it is refreshed from soilParameters.plDoc, so the caller
        /// must set it too. Its m_intUnit picks the unit labels and the modulus scaling, and
        /// m_blModelLocked disables OK.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Holds the parameter arrays indexed by m_id plus the zone soil-type fields. Only UItoData
        /// changes it, so edits made here or returned from child dialogs reach it only when OK
        /// succeeds.
        /// </summary>
        public SoilParameters soilParameters;

        /// <summary>
        /// Binding source for the text boxes; its indexer records which fields fail its range
        /// rules.
        /// </summary>
        public USandBData uSandBData;

        /// <summary>
        /// Fills the form with default values before any caller data exists. Window_Loaded
        /// overwrites every one of them when m_intTag is 0 or 1, so the defaults stay visible only
        /// for other tag values.
        /// </summary>
        public USandB()
        {
            this.InitializeComponent();
            uSandBData = new USandBData();
            uSandBData.MassDensity = "2.1";
            uSandBData.ShearWaveVelocity = "300";
            uSandBData.PoissonsRatio = "0.4";
            uSandBData.Cohesion = "0";
            uSandBData.PeakShearStrain = "3";
            uSandBData.NumberOfYieldSurfaces = "20";
            uSandBData.MeanConfinement = "80";
            uSandBData.ConfinementDependenceCoeff = "0.5";
            uSandBData.FrictionAngle = "40";
            // The defaults are assigned before the DataContext, so no change notifications fire
            // for them; bindings read them once the context is set.
            this.DataContext = uSandBData;
            m_intTag = 0;
        }

        /// <summary>
        /// The form is accepted only when both checks pass. Valid reflects the range rules recorded
        /// by the data object's indexer, while CheckValid parses the current text box contents
        /// directly, so the same conversions in UItoData cannot throw.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (uSandBData.Valid == false || CheckValid()==false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                UItoData();
                Close();
            }
        }

        /// <summary>
        /// Closes without writing anything, leaving soilParameters unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns false at the first text box that Convert cannot parse. It parses the
        /// yield-surface count as Int32 and the rest as double, and checks no ranges; limits such
        /// as Poisson's ratio below 0.5 are left to the data object's indexer.
        /// </summary>
        private bool CheckValid()
        {
            try { Convert.ToDouble(txtMassDensity.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtShearWaveVelocity.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtPoissonsRatio.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtCohesion.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtPeakShearStrain.Text); }
            catch (Exception) { return false; }
            // An entry such as 2.5 fails here, because Convert.ToInt32 on a string accepts only
            // whole numbers.
            try { Convert.ToInt32(txtNumberOfYieldSurfaces.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtMeanConfinement.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtConfinementDependenceCoeff.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtFrictionAngle.Text); }
            catch (Exception) { return false; }

            return true;
        }

        /// <summary>
        /// Parses each text box again and stores it at index m_id of the array family chosen by
        /// m_intTag, then derives the moduli and records a soil-type code for zone entries. It
        /// relies on CheckValid having passed first, so that none of these conversions throws.
        /// </summary>
        private void UItoData()
        {
            // Stays 0 when m_intTag is neither 0 nor 1. In that case no array is written, and a
            // zone entry receives 0 as its soil type.
            int intUSoilType = 0;
            if (m_intTag == 0)
            {
                soilParameters.m_USand1B_Rho[m_id] = Convert.ToDouble(txtMassDensity.Text);

                soilParameters.m_USand1B_Vs[m_id] = Convert.ToDouble(txtShearWaveVelocity.Text);

                soilParameters.m_USand1B_PoissonsRatio[m_id] = Convert.ToDouble(txtPoissonsRatio.Text);

                soilParameters.m_USand1B_Cohesion[m_id] = Convert.ToDouble(txtCohesion.Text);

                soilParameters.m_USand1B_Rmax[m_id] = Convert.ToDouble(txtPeakShearStrain.Text);

                soilParameters.m_USand1B_NYS[m_id] = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

                soilParameters.m_USand1B_RefPress[m_id] = Convert.ToDouble(txtMeanConfinement.Text);

                soilParameters.m_USand1B_PressDependCoeff[m_id] = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

                soilParameters.m_USand1B_FrictionAngle[m_id] = Convert.ToDouble(txtFrictionAngle.Text);

                // Shear modulus is density times velocity squared. With the unit-0 labels, Mg/m3
                // times (m/s) squared gives kPa, so the defaults 2.1 and 300 yield 189000.
                soilParameters.m_USand1B_Gmax[m_id] = (soilParameters.m_USand1B_Rho[m_id]
                    * soilParameters.m_USand1B_Vs[m_id] * soilParameters.m_USand1B_Vs[m_id]);
                // For unit system 1 the product is divided by the fixed factor 4.6368e6. The
                // child-dialog round trip multiplies velocity by its square root to undo this.
                if (plDoc.m_intUnit == 1)
                {
                    soilParameters.m_USand1B_Gmax[m_id] /= 4.6368e6;
                }

                // Bulk modulus from shear modulus and Poisson's ratio, K = 2G(1+ν)/(3(1−2ν)). With
                // G = 189000 and ν = 0.4 this gives 126000 × 1.4 / 0.2 = 882000. The indexer
                // rejects ν from 0.5 up, which would make the denominator zero or negative.
                soilParameters.m_USand1B_Bmax[m_id] = soilParameters.m_USand1B_Gmax[m_id] * (2d / 3d) * (1d +
                    soilParameters.m_USand1B_PoissonsRatio[m_id]) / (1d - 2d * soilParameters.m_USand1B_PoissonsRatio[m_id]);

                // Soil-type code stored for zone entries when the first family is edited; the
                // second branch stores 23 instead.
                intUSoilType = 19;
            }
            else if (m_intTag == 1)
            {
                soilParameters.m_USand2B_Rho[m_id] = Convert.ToDouble(txtMassDensity.Text);

                soilParameters.m_USand2B_Vs[m_id] = Convert.ToDouble(txtShearWaveVelocity.Text);

                soilParameters.m_USand2B_PoissonsRatio[m_id] = Convert.ToDouble(txtPoissonsRatio.Text);

                soilParameters.m_USand2B_Cohesion[m_id] = Convert.ToDouble(txtCohesion.Text);

                soilParameters.m_USand2B_Rmax[m_id] = Convert.ToDouble(txtPeakShearStrain.Text);

                soilParameters.m_USand2B_NYS[m_id] = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

                soilParameters.m_USand2B_RefPress[m_id] = Convert.ToDouble(txtMeanConfinement.Text);

                soilParameters.m_USand2B_PressDependCoeff[m_id] = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

                soilParameters.m_USand2B_FrictionAngle[m_id] = Convert.ToDouble(txtFrictionAngle.Text);

                // Same derivation as the first branch, applied to the m_USand2B arrays.
                soilParameters.m_USand2B_Gmax[m_id] = (soilParameters.m_USand2B_Rho[m_id]
                    * soilParameters.m_USand2B_Vs[m_id] * soilParameters.m_USand2B_Vs[m_id]);
                if (plDoc.m_intUnit == 1)
                {
                    soilParameters.m_USand2B_Gmax[m_id] /= 4.6368e6;
                }

                soilParameters.m_USand2B_Bmax[m_id] = soilParameters.m_USand2B_Gmax[m_id] * (2d / 3d) * (1d +
                    soilParameters.m_USand2B_PoissonsRatio[m_id]) / (1d - 2d * soilParameters.m_USand2B_PoissonsRatio[m_id]);

                intUSoilType = 23;
            }

            // Only the four zone ids record a soil type. Layer ids below 100 get their parameters
            // stored, but no type field is touched here.
            if (m_id == 100)
            {
                soilParameters.m_intPileAreaSoilType = intUSoilType;
            }
            else if (m_id == 101)
            {
                soilParameters.m_intInterfacingLayerSoilType = intUSoilType;
            }
            else if (m_id == 102)
            {
                soilParameters.m_intOutermostZoneSoilType = intUSoilType;
            }
            else if (m_id == 103)
            {
                soilParameters.m_intPiledRaftSoilLayerType = intUSoilType;
            }
        }

        /// <summary>
        /// Runs after the caller has set soilParameters, m_id, m_intTag and plDoc. It copies the
        /// stored values into the bound data object, then builds the title and unit labels.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fields stay editable while the model is locked, but OK is disabled so nothing can be
            // written back.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            if (m_intTag == 0)
            {
                // Each setter raises PropertyChanged only if the new string differs from the
                // current one.
                uSandBData.MassDensity = soilParameters.m_USand1B_Rho[m_id].ToString();
                uSandBData.ShearWaveVelocity = soilParameters.m_USand1B_Vs[m_id].ToString();
                uSandBData.PoissonsRatio = soilParameters.m_USand1B_PoissonsRatio[m_id].ToString();
                uSandBData.Cohesion = soilParameters.m_USand1B_Cohesion[m_id].ToString();
                uSandBData.PeakShearStrain = soilParameters.m_USand1B_Rmax[m_id].ToString();
                uSandBData.NumberOfYieldSurfaces = soilParameters.m_USand1B_NYS[m_id].ToString();
                uSandBData.MeanConfinement = soilParameters.m_USand1B_RefPress[m_id].ToString();
                uSandBData.ConfinementDependenceCoeff = soilParameters.m_USand1B_PressDependCoeff[m_id].ToString();
                uSandBData.FrictionAngle = soilParameters.m_USand1B_FrictionAngle[m_id].ToString();
            }
            else if (m_intTag == 1)
            {
                uSandBData.MassDensity = soilParameters.m_USand2B_Rho[m_id].ToString();
                uSandBData.ShearWaveVelocity = soilParameters.m_USand2B_Vs[m_id].ToString();
                uSandBData.PoissonsRatio = soilParameters.m_USand2B_PoissonsRatio[m_id].ToString();
                uSandBData.Cohesion = soilParameters.m_USand2B_Cohesion[m_id].ToString();
                uSandBData.PeakShearStrain = soilParameters.m_USand2B_Rmax[m_id].ToString();
                uSandBData.NumberOfYieldSurfaces = soilParameters.m_USand2B_NYS[m_id].ToString();
                uSandBData.MeanConfinement = soilParameters.m_USand2B_RefPress[m_id].ToString();
                uSandBData.ConfinementDependenceCoeff = soilParameters.m_USand2B_PressDependCoeff[m_id].ToString();
                uSandBData.FrictionAngle = soilParameters.m_USand2B_FrictionAngle[m_id].ToString();
            }

            // An id above 103 matches no branch and leaves this empty, giving a title with no zone
            // part.
            string zoneString = "";

            if (m_id == 100)
            {
                zoneString = string.Format("Pile Zone");
            }
            else if (m_id == 101)
            {
                zoneString = string.Format("Interfacing Layer");
            }
            else if (m_id == 102)
            {
                zoneString = string.Format("Outermost Zone");
            }
            else if (m_id == 103)
            {
                zoneString = string.Format("Piled Raft Zone");
            }
            else if (m_id < 100)
            {
                // m_id is zero-based, so id 4 shows as "Soil Layer 5".
                zoneString = string.Format("Soil Layer {0:d}", m_id + 1);
            }

            string strTitle = "";
            if (m_intTag == 0)
            {
                strTitle = "U-Sand1B (PressureDependMultiYield) for ";
            }
            else if (m_intTag == 1)
            {
                strTitle = "U-Sand2B (PressureDependMultiYield02) for ";
            }

            this.Title = strTitle + zoneString;

            // From here on plDoc refers to the document held by soilParameters, which the button
            // handlers then use.
            plDoc = soilParameters.plDoc;

            string strMassDensityUnit = "";
            string strStressUnit = "";
            string strSpeedUnit = "";

            // Unit 0 shows the first label set and any other value shows the second set. The
            // modulus scaling elsewhere applies only when the value is exactly 1.
            if (plDoc.m_intUnit == 0)
            {
                strMassDensityUnit = "[Mg/m3]";
                strStressUnit = "[kPa]";
                strSpeedUnit = "[m/s]";
            }
            else
            {
                strMassDensityUnit = "[pcf]";
                strStressUnit = "[psi]";
                strSpeedUnit = "[ft/s]";
            }

            lblMassDensityUnit.Content = strMassDensityUnit;
            // The stress label goes on both the confinement and cohesion fields, which share the
            // stress unit.
            lblMeanConfinementUnit.Content = strStressUnit;
            lblShearWaveVelocityUnit.Content = strSpeedUnit;
            lblCohesionUnit.Content = strStressUnit;
        }

        /// <summary>
        /// Opens the backbone dialog with the current form values, derived moduli and fixed fluid
        /// and permeability values. On a true result it writes the dialog's values back into the
        /// form only; soilParameters changes only if OK is pressed afterwards.
        /// </summary>
        private void btnBackbone_Click(object sender, RoutedEventArgs e)
        {

            if (uSandBData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                SingleElement singleElement = new SingleElement();

                // Owning the child keeps it above this window; ShowDialog below blocks until the
                // child closes.
                singleElement.Owner = this;

                singleElement.plDoc = plDoc;
                singleElement.mainWindow = soilParameters.mainWindow;

                double dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
                double dbShearWaveVelocity = Convert.ToDouble(txtShearWaveVelocity.Text);
                double dbPoissonsRatio = Convert.ToDouble(txtPoissonsRatio.Text);
                double dbCohesion = Convert.ToDouble(txtCohesion.Text);
                double dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
                int intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
                double dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
                double dbMeanConfinement = Convert.ToDouble(txtMeanConfinement.Text);
                double dbConfinementDependenceCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

                // Same shear and bulk modulus derivation as UItoData, computed from the text boxes
                // without storing anything.
                double dbShearModulus = dbMassDensity * dbShearWaveVelocity * dbShearWaveVelocity;
                if (plDoc.m_intUnit == 1)
                {
                    dbShearModulus /= 4.6368e6;
                }

                double dbBulkModulus = dbShearModulus * (2d / 3d) * (1d + dbPoissonsRatio) / (1d - 2d * dbPoissonsRatio);

                singleElement.m_dbMassDensity = dbMassDensity;
                singleElement.m_dbShearModulus = dbShearModulus;
                singleElement.m_dbBulkModulus = dbBulkModulus;
                singleElement.m_dbFrictionAngle = dbFrictionAngle;
                singleElement.m_dbPeakShearStrain = dbPeakShearStrain;
                singleElement.m_dbReferencePressure = dbMeanConfinement;
                singleElement.m_dbPressureCoeff = dbConfinementDependenceCoeff;
                singleElement.m_dbCohesion = dbCohesion;
                // Fixed values passed to the dialog for every entry; they are neither read from
                // nor written to soilParameters.
                singleElement.m_dbHorizontalPermeability = 1e-9;
                singleElement.m_dbVerticalPermeability = 1e-9;
                singleElement.m_dbFluidMassDensity = 1.0;
                singleElement.m_dbCombinedBulkModulus = 2.2e6;
                singleElement.m_dbPoissonsRatio = dbPoissonsRatio;
                singleElement.m_intNumOfYieldSurfaces = intNumOfYieldSurfaces;
                singleElement.m_intUnit = plDoc.m_intUnit;

                singleElement.m_number_points = 0;

                // The codes sent to the child dialog differ from the ones UItoData stores: tag 0
                // sends 1 and 1, and tag 1 sends 5 and 2.
                if (m_intTag == 0)
                {
                    singleElement.m_intUSoilType = 1;
                    singleElement.m_intSoilModelType = 1;
                }
                else if (m_intTag == 1)
                {
                    singleElement.m_intUSoilType = 5;
                    singleElement.m_intSoilModelType = 2;
                }

                // Nothing in the form changes unless the dialog returns true; a cancelled dialog
                // leaves every field as it was.
                if (singleElement.ShowDialog() == true)
                {
                    uSandBData.MassDensity = singleElement.m_dbMassDensity.ToString();

                    dbShearModulus = singleElement.m_dbShearModulus;

                    dbBulkModulus = singleElement.m_dbBulkModulus;

                    // Inverts the modulus derivation: Vs = sqrt(G/ρ), so G = 189000 with ρ = 2.1
                    // gives back 300. For unit system 1 the result is multiplied by
                    // sqrt(4.6368e6), undoing the division applied when G was formed.
                    dbShearWaveVelocity = Math.Sqrt(dbShearModulus / singleElement.m_dbMassDensity);
                    if (plDoc.m_intUnit == 1)
                    {
                        dbShearWaveVelocity *= Math.Sqrt(4.6368e6);
                    }

                    uSandBData.ShearWaveVelocity = dbShearWaveVelocity.ToString();

                    // Poisson's ratio from the returned moduli, ν = (3K − 2G)/(2(3K + G)). K =
                    // 882000 and G = 189000 give 2268000 / 5670000 = 0.4, recovering the input.
                    dbPoissonsRatio = (3d * dbBulkModulus - 2d * dbShearModulus)
                        / 2.0 / (3.0 * dbBulkModulus + dbShearModulus);

                    uSandBData.PoissonsRatio = dbPoissonsRatio.ToString();

                    // The remaining fields are copied back as returned. They go through the
                    // setters, so bound controls are notified of each change.
                    uSandBData.Cohesion = singleElement.m_dbCohesion.ToString();

                    uSandBData.PeakShearStrain = singleElement.m_dbPeakShearStrain.ToString();

                    uSandBData.NumberOfYieldSurfaces = singleElement.m_intNumOfYieldSurfaces.ToString();

                    uSandBData.MeanConfinement = singleElement.m_dbReferencePressure.ToString();

                    uSandBData.ConfinementDependenceCoeff = singleElement.m_dbPressureCoeff.ToString();

                    uSandBData.FrictionAngle = singleElement.m_dbFrictionAngle.ToString();
                }
            }

        }

        /// <summary>
        /// Same flow as btnBackbone_Click, using the stress-strain dialog: validate, derive the
        /// moduli, pass the values and codes, and on a true result convert the moduli back into
        /// velocity and Poisson's ratio for the form.
        /// </summary>
        private void btnStressStrainResponse_Click(object sender, RoutedEventArgs e)
        {
            if (uSandBData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                StressStrainResponse stressStrainResponse = new StressStrainResponse();

                stressStrainResponse.Owner = this;

                stressStrainResponse.plDoc = plDoc;
                stressStrainResponse.mainWindow = soilParameters.mainWindow;

                double dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
                double dbShearWaveVelocity = Convert.ToDouble(txtShearWaveVelocity.Text);
                double dbPoissonsRatio = Convert.ToDouble(txtPoissonsRatio.Text);
                double dbCohesion = Convert.ToDouble(txtCohesion.Text);
                double dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
                int intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
                double dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
                double dbMeanConfinement = Convert.ToDouble(txtMeanConfinement.Text);
                double dbConfinementDependenceCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

                double dbShearModulus = dbMassDensity * dbShearWaveVelocity * dbShearWaveVelocity;
                if (plDoc.m_intUnit == 1)
                {
                    dbShearModulus /= 4.6368e6;
                }
                double dbBulkModulus = dbShearModulus * (2d / 3d) * (1d + dbPoissonsRatio) / (1d - 2d * dbPoissonsRatio);

                stressStrainResponse.m_dbMassDensity = dbMassDensity;
                stressStrainResponse.m_dbShearModulus = dbShearModulus;
                stressStrainResponse.m_dbBulkModulus = dbBulkModulus;
                stressStrainResponse.m_dbFrictionAngle = dbFrictionAngle;
                stressStrainResponse.m_dbPeakShearStrain = dbPeakShearStrain;
                stressStrainResponse.m_dbReferencePressure = dbMeanConfinement;
                stressStrainResponse.m_dbPressureCoeff = dbConfinementDependenceCoeff;
                stressStrainResponse.m_dbCohesion = dbCohesion;
                stressStrainResponse.m_dbHorizontalPermeability = 1e-9;
                stressStrainResponse.m_dbVerticalPermeability = 1e-9;
                stressStrainResponse.m_dbFluidMassDensity = 1.0;
                stressStrainResponse.m_dbCombinedBulkModulus = 2.2e6;
                stressStrainResponse.m_dbPoissonsRatio = dbPoissonsRatio;
                stressStrainResponse.m_intNumOfYieldSurfaces = intNumOfYieldSurfaces;
                stressStrainResponse.m_intUnit = plDoc.m_intUnit;

                stressStrainResponse.m_number_points = 0;

                if (m_intTag == 0)
                {
                    stressStrainResponse.m_intUSoilType = 1;
                    stressStrainResponse.m_intSoilModelType = 1;
                }
                else if (m_intTag == 1)
                {
                    stressStrainResponse.m_intUSoilType = 5;
                    stressStrainResponse.m_intSoilModelType = 2;
                }

                if (stressStrainResponse.ShowDialog() == true)
                {
                    uSandBData.MassDensity = stressStrainResponse.m_dbMassDensity.ToString();

                    dbShearModulus = stressStrainResponse.m_dbShearModulus;

                    dbBulkModulus = stressStrainResponse.m_dbBulkModulus;

                    // Same inversion as in the backbone handler; a round trip with unchanged
                    // moduli and density returns the entered velocity.
                    dbShearWaveVelocity = Math.Sqrt(dbShearModulus / stressStrainResponse.m_dbMassDensity);
                    if (plDoc.m_intUnit == 1)
                    {
                        dbShearWaveVelocity *= Math.Sqrt(4.6368e6);
                    }

                    uSandBData.ShearWaveVelocity = dbShearWaveVelocity.ToString();

                    dbPoissonsRatio = (3d * dbBulkModulus - 2d * dbShearModulus)
                        / 2.0 / (3.0 * dbBulkModulus + dbShearModulus);

                    uSandBData.PoissonsRatio = dbPoissonsRatio.ToString();

                    uSandBData.Cohesion = stressStrainResponse.m_dbCohesion.ToString();

                    uSandBData.PeakShearStrain = stressStrainResponse.m_dbPeakShearStrain.ToString();

                    uSandBData.NumberOfYieldSurfaces = stressStrainResponse.m_intNumOfYieldSurfaces.ToString();

                    uSandBData.MeanConfinement = stressStrainResponse.m_dbReferencePressure.ToString();

                    uSandBData.ConfinementDependenceCoeff = stressStrainResponse.m_dbPressureCoeff.ToString();

                    uSandBData.FrictionAngle = stressStrainResponse.m_dbFrictionAngle.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Holds the nine form fields as strings, so any typed text can be bound. It raises change
    /// notifications and answers per-field error queries through the IDataErrorInfo indexer,
    /// keeping a set of fields that currently fail.
    /// </summary>
    public class USandBData : IDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
    {
        public string MassDensity
        {
            get { return massDensity; }
            set
            {
                // Assigning an equal string raises no notification.
                if (massDensity != value)
                {
                    this.massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }

        public string ShearWaveVelocity
        {
            get { return shearWaveVelocity; }
            set
            {
                if (shearWaveVelocity != value)
                {
                    this.shearWaveVelocity = value;
                    NotifyPropertyChanged("ShearWaveVelocity");
                }
            }
        }

        public string PoissonsRatio
        {
            get { return poissonsRatio; }
            set
            {
                if (poissonsRatio != value)
                {
                    this.poissonsRatio = value;
                    NotifyPropertyChanged("PoissonsRatio");
                }
            }
        }

        public string Cohesion
        {
            get { return cohesion; }
            set
            {
                if (cohesion != value)
                {
                    this.cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }

        public string PeakShearStrain
        {
            get { return peakShearStrain; }
            set
            {
                if (peakShearStrain != value)
                {
                    this.peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }

        public string NumberOfYieldSurfaces
        {
            get { return numberOfYieldSurfaces; }
            set
            {
                if (numberOfYieldSurfaces != value)
                {
                    this.numberOfYieldSurfaces = value;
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
                    this.meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }

        public string ConfinementDependenceCoeff
        {
            get { return confinementDependenceCoeff; }
            set
            {
                if (confinementDependenceCoeff != value)
                {
                    this.confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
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
                    this.frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }

        /// <summary>
        /// True when no field is recorded as failing. A field counts only after the indexer has
        /// been queried for it, so a fresh object reports valid until its fields are checked.
        /// </summary>
        public bool Valid
        {
            get { return invalidFields.Count == 0; }
        }

        public string Error
        {
            // Returns no object-level error; every message comes from the per-field indexer.
            get { return null; }
        }

        /// <summary>
        /// Validates the named field's current string and returns a message or null. As a side
        /// effect it adds the name to invalidFields or removes it, and Valid reads that set. A
        /// parse failure gives "Please enter a number.", and its break leaves the switch at once.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                // The shared valid flag is reset on every query, so it only describes the most
                // recent name checked; an unknown name leaves it true and removing that name does
                // nothing.
                valid = true;

                double d=0.0;
                int i=0;

                // Mass density, velocity, peak strain, mean confinement and friction angle must be
                // above zero; cohesion and the dependence coefficient may be zero. Poisson's ratio
                // must lie strictly between 0 and 0.5, and the yield-surface count must be at
                // least 1.
                switch (name)
                {
                    case "MassDensity":
                        try { d = Convert.ToDouble(massDensity); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d <= 0.0) { result = "Mass Density must be greater than zero."; valid = false; }
                        break;
                    case "ShearWaveVelocity":
                        try { d = Convert.ToDouble(shearWaveVelocity); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d <= 0.0) { result = "Shear Wave Velocity must be greater than zero."; valid = false; }
                        break;
                    case "PoissonsRatio":
                        try { d = Convert.ToDouble(poissonsRatio); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        // A value of 0.5 is rejected by this second test, while 0.4 passes both.
                        if (d <= 0.0) { result = "Poisson's Ratio must be greater than zero."; valid = false; }
                        else if (d >= 0.5) { result = "Poisson's Ratio must be less than 0.5."; valid = false; }
                        break;
                    case "Cohesion":
                        try { d = Convert.ToDouble(cohesion); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d < 0.0) { result = "Cohesion cannot be less than zero."; valid = false; }
                        break;
                    case "PeakShearStrain":
                        try { d = Convert.ToDouble(peakShearStrain); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d <= 0.0) { result = "Peak Shear Strain must be greater than zero."; valid = false; }
                        break;
                    case "NumberOfYieldSurfaces":
                        // Text such as 20.0 fails here, since Convert.ToInt32 on a string accepts
                        // only whole numbers.
                        try { i = Convert.ToInt32(numberOfYieldSurfaces); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (i < 1) { result = "Number of Yield Surfaces cannot be less than 1."; valid = false; }
                        break;
                    case "MeanConfinement":
                        try { d = Convert.ToDouble(meanConfinement); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d <= 0.0) { result = "Reference Mean Confinement must be greater than zero."; valid = false; }
                        break;
                    case "ConfinementDependenceCoeff":
                        try { d = Convert.ToDouble(confinementDependenceCoeff); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d < 0.0) { result = "Confinement Dependence Coeff. must not be less than zero."; valid = false; }
                        break;
                    case "FrictionAngle":
                        try { d = Convert.ToDouble(frictionAngle); }
                        catch (Exception) { result = "Please enter a number."; valid = false; break; }
                        if (d <= 0.0) { result = "Friction Angle must be greater than zero."; valid = false; }
                        break;
                    default:
                        break;
                }

                // Because this is a HashSet, a repeated failure of one field counts once and
                // removing an absent name is harmless.
                if (valid) { invalidFields.Remove(name); } else { invalidFields.Add(name); }

                return result;
            }
        }

        private string massDensity;
        private string shearWaveVelocity;
        private string poissonsRatio;
        private string cohesion;
        private string peakShearStrain;
        private string numberOfYieldSurfaces;
        private string meanConfinement;
        private string confinementDependenceCoeff;
        private string frictionAngle;

        private bool valid;

        /// <summary>
        /// Names of fields whose last check failed; Valid is true exactly when this set is empty.
        /// </summary>
        private HashSet<string> invalidFields = new HashSet<string>();

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        /// <summary>
        /// The custom add and remove update the handler list without a lock. Each reads the current
        /// delegate, builds a combined or reduced one, and stores it with CompareExchange only if
        /// the field still holds the value read. If another thread changed it meanwhile, the loop
        /// retries with the newer value.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler original;
                System.ComponentModel.PropertyChangedEventHandler newhandler;
                do
                {
                    original = handler;
                    newhandler = (System.ComponentModel.PropertyChangedEventHandler)
                        System.Delegate.Combine(original, value);
                    handler = System.Threading.Interlocked.CompareExchange<
                        System.ComponentModel.PropertyChangedEventHandler>(ref propertyChangedHandler, newhandler, original);
                }
                while ((object)handler != (object)original);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler original;
                System.ComponentModel.PropertyChangedEventHandler newhandler;
                do
                {
                    original = handler;
                    newhandler = (System.ComponentModel.PropertyChangedEventHandler)
                        System.Delegate.Remove(original, value);
                    handler = System.Threading.Interlocked.CompareExchange<
                        System.ComponentModel.PropertyChangedEventHandler>(ref propertyChangedHandler, newhandler, original);
                }
                while ((object)handler != (object)original);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when there are no
        /// subscribers. The name strings passed by the setters must match the property names for
        /// bound controls to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            if (propertyChangedHandler != null)
            {
                propertyChangedHandler(this, new System.ComponentModel.PropertyChangedEventArgs(str));
            }
        }
    }
}
