/*
 * Lets the user edit a model document's advanced analysis settings in a modal-style window.
 * Window_Loaded copies values from plDoc into the window's public staging fields, its controls and
 * the bound AdvancedOptionsData. The Damping, OpenSeesParameters and OutputRecorder dialogs opened
 * from here are each handed this window and the same document. OK and Apply check combination
 * rules and numeric input, copy everything back through UItoData, mark the document modified and
 * ask the main window to rebuild the finite element mesh. plDoc and mainWindow must be assigned by
 * the caller before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for AdvancedOptions.xaml
    /// </summary>
    public partial class AdvancedOptions : Window
    {
        /// <summary>
        /// Set as the DataContext in the constructor, so XAML bindings read and write its string
        /// properties; Apply also consults its Valid flag and clears EnableApply after committing.
        /// </summary>
        public AdvancedOptionsData advancedOptionsData;

        /// <summary>
        /// Staging copies of document settings with no control in this file: Window_Loaded fills
        /// them from plDoc and UItoData writes them back, so any change in between must come from
        /// code holding a reference to this window.
        /// </summary>
        public bool m_blByDampingRatios;
        public bool m_blIncludeSoilAcceleration;
        public bool m_blIncludeSoilDisplacement;
        public bool m_blIncludeSoilStrain;
        public bool m_blIncludeSoilStress;
        public int m_intOutputInterval;
        public double m_dbAk;
        public double m_dbAm;
        public double m_dbDampingratio1;
        public double m_dbDampingratio2;
        public double m_dbFrequency1;
        public double m_dbFrequency2;
        public double m_dbOpenSees_gamma;
        public double m_dbOpenSees_tol;
        public double m_dbPeriod1;
        public double m_dbPeriod2;

        public int m_intOpenSees_algorithm;
        /// <summary>
        /// Both must be set before the window is shown: Window_Loaded and both commit handlers
        /// dereference plDoc, and OK and Apply call mainWindow.RedrawFEMesh.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;
        public string m_strOpenSeesSystem;
        public string m_strOpenSeesSystemParams;
        public string m_strOpenSeesAlgorithm;
        public string m_strOpenSeesAlgorithmParams;
        public int m_intMassMatrix;
        public AdvancedOptions()
        {
            InitializeComponent();
            // Seeds the bound strings with starting values; Window_Loaded later overwrites all
            // nine from the document.
            advancedOptionsData = new AdvancedOptionsData();
            advancedOptionsData.RigidLinkStiffness = "10000";
            advancedOptionsData.PileRadiusExpansion = "0";
            advancedOptionsData.DampingRatio = "0.05";
            advancedOptionsData.K0 = "0.9";
            advancedOptionsData.YoungsModulus = "6e+5";
            advancedOptionsData.HorizontalPermeability = "100";
            advancedOptionsData.VerticalPermeability = "100";
            advancedOptionsData.GroundSurfaceInclinationAngle = "0";
            advancedOptionsData.ModelInclinationAngle = "0";
            // EnableApply starts false and is set false again after each Apply.
            advancedOptionsData.EnableApply = false;
            this.DataContext = advancedOptionsData;
            
        }

        /// <summary>
        /// Order is three combination rules, then the numeric parse check, then the commit, then
        /// the mesh redraw. The window closes only when the redraw returns true; on failure it
        /// stays open but plDoc already holds the new values and is flagged modified.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Luco damping needs both the 20-node element and the non u-p check box. E.g. Luco
            // with the 8-node element is rejected, and Luco with 20-node but non u-p unchecked is
            // rejected too.
            if (rbtLucoDamping.IsChecked == true
                && (rbt20NodedElement.IsChecked == false
                    || chkNonupElement.IsChecked == false))
            {
                MessageBox.Show("To use Luco Damping, please choose \"20-Node Brick\" and also check \"Non u-p Element for Dry Case\". Other elements not implemented yet (for Luco Damping).", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // With two or more mesh layers inside the pile, the 20-node element is refused.
            if (plDoc.m_intNumLayersInsidePile >= 2
                && rbt20NodedElement.IsChecked == true)
            {
                MessageBox.Show("When the Number of Mesh Layers for the pile zone is larger than 1, 20-Node Brick element cannot be used.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Lumped mass is refused whenever the non u-p formulation is checked.
            if (chkNonupElement.IsChecked == true
                && rbtLumpedMassMatrix.IsChecked == true)
            {
                MessageBox.Show("Lumped Mass Matrix is only available for u-p elements.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Only the text-box parse check runs here; the bound object's Valid flag is not
            // consulted on this path.
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The commit comes before the redraw so RedrawFEMesh runs against the updated
            // document.
            UItoData();

            plDoc.m_blIsModified = true;

            if (mainWindow.RedrawFEMesh() == false)
            {
                MessageBox.Show("Failed to create mesh! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Same rule checks as OK, but the window stays open and the result of RedrawFEMesh is not
        /// checked, so no error is shown when the mesh cannot be built.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (rbtLucoDamping.IsChecked == true
                && (rbt20NodedElement.IsChecked == false
                    || chkNonupElement.IsChecked == false))
            {
                MessageBox.Show("To use Luco Damping, please choose \"20-Node Brick\" and also check \"Non u-p Element for Dry Case\". Other elements not implemented yet (for Luco Damping).", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (plDoc.m_intNumLayersInsidePile >= 2
                && rbt20NodedElement.IsChecked == true)
            {
                MessageBox.Show("When the Number of Mesh Layers for the pile zone is larger than 1, 20-Node Brick element cannot be used.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (chkNonupElement.IsChecked == true
                && rbtLumpedMassMatrix.IsChecked == true)
            {
                MessageBox.Show("Lumped Mass Matrix is only available for u-p elements.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Unlike OK, this path also requires the bound data object to report itself valid.
            if (advancedOptionsData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            UItoData();

            plDoc.m_blIsModified = true;

            mainWindow.RedrawFEMesh();
            advancedOptionsData.EnableApply = false;
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtRigidLinkStiffness.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtPileRadiusExpansion.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtDampingRatio.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtK0.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtHorizontalPermeability.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtVerticalPermeability.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtGroundSurfaceInclinationAngle.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtModelInclinationAngle.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes every setting back into plDoc: parsed text, check box states, radio choices
        /// encoded as integers, and the staging fields. The (bool) casts assume each check box
        /// holds true or false rather than null.
        /// </summary>
        private void UItoData()
        {
            plDoc.m_blRemovePileAndRigidLinks = (bool)chkRemovePileAndRigidLinks.IsChecked;
            plDoc.m_blRemovePileCap = (bool)chkRemovePileCapOnly.IsChecked;
            plDoc.m_dbRigidLinkStiffness = Convert.ToDouble(txtRigidLinkStiffness.Text);
            plDoc.m_dbPileRadiusExpansion = Convert.ToDouble(txtPileRadiusExpansion.Text);
            // 0 means elastic; any other choice is stored as 1.
            if (rbtElastic.IsChecked == true) plDoc.m_intAnalysisType = 0;
            else plDoc.m_intAnalysisType = 1;
            // 8-node is 0, 20-node is 1, 8-node B-bar is 2; if none is checked the document keeps
            // its previous value.
            if (rbt8NodedElement.IsChecked == true) plDoc.m_intElement94 = 0;
            else if (rbt20NodedElement.IsChecked == true) plDoc.m_intElement94 = 1;
            else if (rbt8NodedBBarElement.IsChecked == true) plDoc.m_intElement94 = 2;
            plDoc.m_blNoGravityApplied = (bool)chkNoGravity.IsChecked;
            plDoc.m_blGlobalElasticMat = (bool)chkGlobalElasticMaterial.IsChecked;
            plDoc.m_dbGlobalK0 = Convert.ToDouble(txtK0.Text);
            plDoc.m_dbGlobalE = Convert.ToDouble(txtYoungsModulus.Text);
            plDoc.m_blGlobalPermeabilityMat = (bool)chkGlobalPermeability.IsChecked;
            plDoc.m_dbGlobalPermH = Convert.ToDouble(txtHorizontalPermeability.Text);
            plDoc.m_dbGlobalPermV = Convert.ToDouble(txtVerticalPermeability.Text);
            // Rayleigh is 0, Luco is 1; with neither checked the old value stays, as with the mass
            // matrix below.
            if (rbtRayleighDamping.IsChecked == true) plDoc.m_intDampingType = 0;
            else if (rbtLucoDamping.IsChecked == true) plDoc.m_intDampingType = 1;
            plDoc.m_dbDampingRatio = Convert.ToDouble(txtDampingRatio.Text);
            plDoc.m_dbSurfaceInclination = Convert.ToDouble(txtGroundSurfaceInclinationAngle.Text);
            plDoc.m_dbModelInclination = Convert.ToDouble(txtModelInclinationAngle.Text);
            // Staging fields are copied back whether or not any sub-dialog touched them, so
            // unchanged values round-trip as loaded.
            plDoc.m_blByDampingRatios = m_blByDampingRatios;
            plDoc.m_dbDampingratio1 = m_dbDampingratio1;
            plDoc.m_dbDampingratio2 = m_dbDampingratio2;
            plDoc.m_dbFrequency1 = m_dbFrequency1;
            plDoc.m_dbFrequency2 = m_dbFrequency2;
            plDoc.m_dbAm = m_dbAm;
            plDoc.m_dbAk = m_dbAk;
            // Stores the combo box position directly, which is -1 when nothing is selected.
            plDoc.m_intTangentType = cboStiffnessProportionalTangent.SelectedIndex;
            plDoc.m_intOpenSees_algorithm = m_intOpenSees_algorithm;
            plDoc.m_dbOpenSees_gamma = m_dbOpenSees_gamma;
            plDoc.m_dbOpenSees_tol = m_dbOpenSees_tol;
            plDoc.m_blNonUPFormulation = (bool)chkNonupElement.IsChecked;
            plDoc.m_blIncludeSoilDisplacement = m_blIncludeSoilDisplacement;
            plDoc.m_blIncludeSoilAcceleration = m_blIncludeSoilAcceleration;
            plDoc.m_blIncludeSoilStress = m_blIncludeSoilStress;
            plDoc.m_blIncludeSoilStrain = m_blIncludeSoilStrain;
            plDoc.m_intOutputInterval = m_intOutputInterval;
            plDoc.m_strOpenSeesSystem = m_strOpenSeesSystem;
            plDoc.m_strOpenSeesSystemParams = m_strOpenSeesSystemParams;
            plDoc.m_strOpenSeesAlgorithm = m_strOpenSeesAlgorithm;
            plDoc.m_strOpenSeesAlgorithmParams = m_strOpenSeesAlgorithmParams;
            if (rbtConsistentMassMatrix.IsChecked == true) plDoc.m_intMassMatrix = 0;
            else if (rbtLumpedMassMatrix.IsChecked == true) plDoc.m_intMassMatrix = 1;
        }

        /// <summary>
        /// Reads the whole document into the window. Feature gating and lock state come first, then
        /// staging fields, then control states, then the bound strings and unit labels, with the
        /// element rules applied last.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Unless the version matches the unrestricted full version number, the soil-pile
            // spring option and the mass matrix group are hidden.
            if (plDoc.m_intVersion != plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER)
            {
                chkSoilPileZoneSprings.Visibility = Visibility.Collapsed;
                grpMassMatrix.Visibility = Visibility.Collapsed;
            }
            // A locked model disables OK and hides Apply, leaving Cancel as the only way out
            // without committing.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;
            if (plDoc.m_blModelLocked)
                btnApply.Visibility = Visibility.Collapsed;
            // Shear beam analysis disables the pile group and the surface inclination panel.
            grpPile.IsEnabled = !plDoc.m_blShearBeamAnalysis;
            pnlSurfaceInclination.IsEnabled = !plDoc.m_blShearBeamAnalysis;
            m_blIncludeSoilDisplacement = plDoc.m_blIncludeSoilDisplacement;
            m_blIncludeSoilAcceleration = plDoc.m_blIncludeSoilAcceleration;
            m_blIncludeSoilStress = plDoc.m_blIncludeSoilStress;
            m_blIncludeSoilStrain = plDoc.m_blIncludeSoilStrain;
            m_intOutputInterval = plDoc.m_intOutputInterval;
            m_strOpenSeesSystem = plDoc.m_strOpenSeesSystem;
            m_strOpenSeesSystemParams = plDoc.m_strOpenSeesSystemParams;
            m_strOpenSeesAlgorithm = plDoc.m_strOpenSeesAlgorithm;
            m_strOpenSeesAlgorithmParams = plDoc.m_strOpenSeesAlgorithmParams;

            m_blByDampingRatios = plDoc.m_blByDampingRatios;
            m_dbDampingratio1 = plDoc.m_dbDampingratio1;
            m_dbDampingratio2 = plDoc.m_dbDampingratio2;
            m_dbFrequency1 = plDoc.m_dbFrequency1;
            m_dbFrequency2 = plDoc.m_dbFrequency2;
            m_dbAm = plDoc.m_dbAm;
            m_dbAk = plDoc.m_dbAk;

            m_intOpenSees_algorithm = plDoc.m_intOpenSees_algorithm;
            m_dbOpenSees_gamma = plDoc.m_dbOpenSees_gamma;
            m_dbOpenSees_tol = plDoc.m_dbOpenSees_tol;
            
            chkRemovePileAndRigidLinks.IsChecked = plDoc.m_blRemovePileAndRigidLinks;
            chkRemovePileCapOnly.IsChecked = plDoc.m_blRemovePileCap;
            chkNonupElement.IsChecked = plDoc.m_blNonUPFormulation;
            // Analysis type 0 selects elastic; every other value selects plastic, mirroring
            // UItoData.
            if (plDoc.m_intAnalysisType == 0)
            {
                rbtElastic.IsChecked = true;
            }
            else
            {
                rbtPlastic.IsChecked = true;
            }
            // Values outside 0 to 2 leave the element radio buttons in their XAML default state;
            // the same holds for damping and mass matrix below.
            if (plDoc.m_intElement94 == 0)
            {
                rbt8NodedElement.IsChecked = true;
            }
            else if (plDoc.m_intElement94 == 1)
            {
                rbt20NodedElement.IsChecked = true;
            }
            else if (plDoc.m_intElement94 == 2)
            {
                rbt8NodedBBarElement.IsChecked = true;
            }
            chkNoGravity.IsChecked = plDoc.m_blNoGravityApplied;
            chkGlobalElasticMaterial.IsChecked = plDoc.m_blGlobalElasticMat;
            chkGlobalPermeability.IsChecked = plDoc.m_blGlobalPermeabilityMat;
            if (plDoc.m_intDampingType == 0)
            {
                rbtRayleighDamping.IsChecked = true;
            }
            else if (plDoc.m_intDampingType == 1)
            {
                rbtLucoDamping.IsChecked = true;
            }
            if (plDoc.m_intMassMatrix == 0)
            {
                rbtConsistentMassMatrix.IsChecked = true;
            }
            else if (plDoc.m_intMassMatrix == 1)
            {
                rbtLumpedMassMatrix.IsChecked = true;
            }
            // Restored by index, so the stored integer must match the combo box's item order.
            cboStiffnessProportionalTangent.SelectedIndex = plDoc.m_intTangentType;
            grpGlobalElasticMaterial.IsEnabled = plDoc.m_blGlobalElasticMat;
            grpGlobalPermeability.IsEnabled = plDoc.m_blGlobalPermeabilityMat;
            // Type 0 (Rayleigh) enables the Rayleigh controls; any other type enables the damping
            // ratio box instead.
            EnableDampingControls(plDoc.m_intDampingType == 0);
            advancedOptionsData.RigidLinkStiffness = plDoc.m_dbRigidLinkStiffness.ToString();
            advancedOptionsData.PileRadiusExpansion = plDoc.m_dbPileRadiusExpansion.ToString();
            advancedOptionsData.DampingRatio = plDoc.m_dbDampingRatio.ToString();
            advancedOptionsData.K0 = plDoc.m_dbGlobalK0.ToString();
            advancedOptionsData.YoungsModulus = plDoc.m_dbGlobalE.ToString();
            advancedOptionsData.HorizontalPermeability = plDoc.m_dbGlobalPermH.ToString();
            advancedOptionsData.VerticalPermeability = plDoc.m_dbGlobalPermV.ToString();
            advancedOptionsData.GroundSurfaceInclinationAngle = plDoc.m_dbSurfaceInclination.ToString();
            advancedOptionsData.ModelInclinationAngle = plDoc.m_dbModelInclination.ToString();
            string strLength = "";
            string strPressure = "";
            string strCoefficientOfPermeability = "";
            // Unit system 0 gets metric labels and every other value gets inch, ksi and ft/s
            // labels; only the labels change, not the numbers.
            if (plDoc.m_intUnit == 0)
            {
                strLength = "[m]";
                strPressure = "[kPa]";
                strCoefficientOfPermeability = "[m/s]";
            }
            else
            {
                strLength = "[in]";
                strPressure = "[ksi]";
                strCoefficientOfPermeability = "[ft/s]";
            }
            lblPileRadiusExpansionUnit.Content = strLength;
            lblYoungsModulusUnit.Content = strPressure;
            lblHorizontalPermeabilityUnit.Content = strCoefficientOfPermeability;
            lblVerticalPermeabilityUnit.Content = strCoefficientOfPermeability;
            // Runs after the radio buttons and check box are set, so its enable rules reflect the
            // loaded values.
            CheckForOurOwnVersion();
        }

        /// <summary>
        /// The group's enabled state tracks the check box on each click.
        /// </summary>
        private void chkGlobalElasticMaterial_Click(object sender, RoutedEventArgs e)
        {
            grpGlobalElasticMaterial.IsEnabled = (bool)chkGlobalElasticMaterial.IsChecked;
        }

        private void chkGlobalPermeability_Click(object sender, RoutedEventArgs e)
        {
            grpGlobalPermeability.IsEnabled = (bool)chkGlobalPermeability.IsChecked;
        }

        private void rbtRayleighDamping_Click(object sender, RoutedEventArgs e)
        {
            EnableDampingControls(true);
        }

        /// <summary>
        /// Opens modally with this window as owner, so the dialog can reach the staging fields
        /// through its advancedOptions reference.
        /// </summary>
        private void btnModifyRayleighDamping_Click(object sender, RoutedEventArgs e)
        {
            Damping d = new Damping();
            d.plDoc = plDoc;
            d.advancedOptions = this;
            d.Owner = this;
            d.ShowDialog();
        }

        private void rbtLucoDamping_Click(object sender, RoutedEventArgs e)
        {
            EnableDampingControls(false);
        }

        /// <summary>
        /// true (Rayleigh) enables the Rayleigh modify button and tangent group and disables the
        /// damping ratio; false (Luco) does the reverse.
        /// </summary>
        private void EnableDampingControls(bool enable)
        {
            btnModifyRayleighDamping.IsEnabled = enable;
            grpTangent.IsEnabled = enable;
            lblDampingRatio.IsEnabled = !enable;
            txtDampingRatio.IsEnabled = !enable;
        }

        /// <summary>
        /// Modal, with this window and the document handed over like the damping dialog.
        /// </summary>
        private void btnAnalysisOptions_Click(object sender, RoutedEventArgs e)
        {
            OpenSeesParameters opSeesParams = new OpenSeesParameters();
            opSeesParams.advancedOptions = this;
            opSeesParams.plDoc = plDoc;
            opSeesParams.Owner = this;
            opSeesParams.ShowDialog();
        }

        /// <summary>
        /// Same pattern for the output recorder dialog.
        /// </summary>
        private void btnOutputRecorder_Click(object sender, RoutedEventArgs e)
        {
            OutputRecorder outputRecorder = new OutputRecorder();
            outputRecorder.advancedOptions = this;
            outputRecorder.plDoc = plDoc;
            outputRecorder.Owner = this;
            outputRecorder.ShowDialog();
        }

        /// <summary>
        /// Each element-choice click re-runs the version rules so the 20-node and non u-p controls
        /// stay consistent.
        /// </summary>
        private void rbt20NodedElement_Click(object sender, RoutedEventArgs e)
        {
            CheckForOurOwnVersion();
        }

        private void chkNonupElement_Click(object sender, RoutedEventArgs e)
        {
            CheckForOurOwnVersion();
        }

        private void rbt8NodedElement_Click(object sender, RoutedEventArgs e)
        {
            CheckForOurOwnVersion();
        }

        private void rbt8NodedBBarElement_Click(object sender, RoutedEventArgs e)
        {
            CheckForOurOwnVersion();
        }

        /// <summary>
        /// Acts only when the document version is 0. It hides and disables the tangent group and
        /// Luco damping, then makes 20-node and non u-p mutually exclusive. E.g. with 20-node
        /// selected the non u-p check box is disabled, and with non u-p checked the 20-node button
        /// is disabled. Other versions leave these controls untouched.
        /// </summary>
        private void CheckForOurOwnVersion()
        {
            if (plDoc.m_intVersion == 0)
            {
                grpTangent.IsEnabled = false;
                rbtLucoDamping.IsEnabled = false;
                grpTangent.Visibility = Visibility.Collapsed;
                pnlLucoDamping.Visibility = Visibility.Collapsed;

                if (rbt20NodedElement.IsChecked == true)
                {
                    chkNonupElement.IsEnabled = false;
                }
                else
                {
                    chkNonupElement.IsEnabled = true;
                }

                if (chkNonupElement.IsChecked == true)
                {
                    rbt20NodedElement.IsEnabled = false;
                }
                else
                {
                    rbt20NodedElement.IsEnabled = true;
                }                
            }
        }

        /// <summary>
        /// No action on click; the selection is read in UItoData.
        /// </summary>
        private void rbtConsistentMassMatrix_Click(object sender, RoutedEventArgs e)
        {
            //Consistent Mass Matrix
        }

        private void rbtLumpedMassMatrix_Click(object sender, RoutedEventArgs e)
        {
            //Lumped Mass Matrix
        }
    }
}
