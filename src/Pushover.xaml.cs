/*
 * Edits the pushover loading settings of an OpenSeesPL document. Window_Loaded copies the values
 * from plDoc into the bound PushoverData strings and into the public staging fields, and it sets
 * the enabled state, headers and unit labels of the controls to match the stored static/dynamic
 * mode, pushover type, force/displacement method and applied location. The radio-button handlers
 * keep that control state in step as the user changes choices. The editor dialogs change only the
 * staging strings. On OK, the inputs are checked, UItoData writes every value back to plDoc, and
 * the main window redraws the mesh; Cancel just closes, so plDoc is left as it was.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    public partial class Pushover : System.Windows.Window
    {
        #region variales
        //=======================================================
        public OpenSeesPLMainWindow mainWindow;
        /// <summary>
        /// Both this and mainWindow must be assigned by the caller before the window loads.
        /// Window_Loaded reads plDoc at once, and the OK handler writes to plDoc and calls
        /// mainWindow.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// This holds string copies of the numeric inputs and is the window's DataContext, so the
        /// text boxes bind to it. Its Valid flag is the first input check on OK.
        /// </summary>
        public PushoverData pushoverData;

        //=======================================================        
        public string m_strUPushInfo;
        /// <summary>
        /// The staging fields are copied from plDoc on load and copied back only in UItoData. Edits
        /// made in the sub-dialogs are therefore kept only if OK succeeds and are dropped on
        /// Cancel.
        /// </summary>
        public string m_strPushoverProfile;
        public int m_intNumberOfStepsPerCycle;
        public int m_intNumberOfIncreasingStepsPerCycle;
        public double m_dbSineWaveFrequency;
        public double m_dbSineWaveDuration;
        public double m_dbSineWaveSlope;
        public int m_intLoadingAfterward;

        #endregion
        /// <summary>
        /// Builds the bound data object with fixed starting strings. Window_Loaded replaces every
        /// one of these strings with the document's values.
        /// </summary>
        public Pushover()
        {
            InitializeComponent();			

            // Insert code required on object creation below this point.
            pushoverData = new PushoverData();

            pushoverData.TotalNumberOfSteps = "20";
            pushoverData.ComputationTime = "20";
            pushoverData.TimeStep = "0.1";
            pushoverData.LoadingDuration = "20";
            pushoverData.LoadingHeight = "20";

            pushoverData.ForceX = "1";
            pushoverData.ForceY = "0";
            pushoverData.ForceZ = "0";

            pushoverData.MomentX = "0";
            pushoverData.MomentY = "0";
            pushoverData.MomentZ = "0";

            pushoverData.DisplacementX = "0.01";
            pushoverData.DisplacementY = "0";
            pushoverData.DisplacementZ = "0";

            pushoverData.RotationX = "0";
            pushoverData.RotationY = "0";
            pushoverData.RotationZ = "0";

            pushoverData.SurfaceLoadX = "0";
            pushoverData.SurfaceLoadY = "0";
            pushoverData.SurfaceLoadZ = "0";

            // Binding is set after the defaults are filled, so the text boxes show the
            // PushoverData instance created here.
            this.DataContext = this.pushoverData;
        }

        /// <summary>
        /// Runs once plDoc is available. The order of steps matters here: the mode flags are read
        /// first, then the later blocks override the headers and enabled states set by the earlier
        /// ones.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed here, but with OK disabled nothing can be written
            // back.
            btnOK.IsEnabled = !(plDoc.m_blModelLocked);
			
            // The stored double is shown in the whole-number field. For example, 20.0 prints as
            // "20" and passes the Int32 check in CheckValid. A stored 20.5 would print as "20.5"
            // and block OK until it is edited.
            pushoverData.TotalNumberOfSteps = plDoc.m_dbTotalLoadingTime.ToString();

            pushoverData.ComputationTime = plDoc.m_dbDynamicTotalComputeTime.ToString();
            pushoverData.TimeStep = plDoc.m_dbDynamicPushoverTimeStep.ToString();

            pushoverData.LoadingDuration = plDoc.m_dbDynamicPushoverDuration.ToString();
            pushoverData.LoadingHeight = plDoc.m_dbDistributionLength.ToString();

            pushoverData.ForceX = plDoc.m_dbForceX.ToString();
            pushoverData.ForceY = plDoc.m_dbForceY.ToString();
            pushoverData.ForceZ = plDoc.m_dbForceZ.ToString();

            pushoverData.MomentX = plDoc.m_dbMomentX.ToString();
            pushoverData.MomentY = plDoc.m_dbMomentY.ToString();
            pushoverData.MomentZ = plDoc.m_dbMomentZ.ToString();

            pushoverData.DisplacementX = plDoc.m_dbDisplacementX.ToString();
            pushoverData.DisplacementY = plDoc.m_dbDisplacementY.ToString();
            pushoverData.DisplacementZ = plDoc.m_dbDisplacementZ.ToString();

            pushoverData.RotationX = plDoc.m_dbRotationX.ToString();
            pushoverData.RotationY = plDoc.m_dbRotationY.ToString();
            pushoverData.RotationZ = plDoc.m_dbRotationZ.ToString();

            pushoverData.SurfaceLoadX = plDoc.m_dbSurfaceLoadX.ToString();
            pushoverData.SurfaceLoadY = plDoc.m_dbSurfaceLoadY.ToString();
            pushoverData.SurfaceLoadZ = plDoc.m_dbSurfaceLoadZ.ToString();

            // These values are not shown in text boxes. They wait here for the U-Push, profile and
            // cyclic/sine-wave editors and for UItoData.
            m_strUPushInfo = plDoc.m_strUPushInfo;

            m_strPushoverProfile = plDoc.m_strPushoverProfile;

            m_intNumberOfStepsPerCycle = plDoc.m_intNumberOfStepsPerCycle;
            m_intNumberOfIncreasingStepsPerCycle = plDoc.m_intNumberOfIncreasingStepsPerCycle;
            m_dbSineWaveFrequency = plDoc.m_dbSineWaveFrequency;
            m_dbSineWaveDuration = plDoc.m_dbSineWaveDuration;
            m_dbSineWaveSlope = plDoc.m_dbSineWaveSlope;
            m_intLoadingAfterward = plDoc.m_intLoadingAfterward;

            //==============================================
			rbtStaticPushover.IsChecked = !(plDoc.m_blDynamicPushover);
            // The step count applies only to static pushover. Computation time and time step apply
            // only to dynamic pushover.
            txtTotalNumberOfSteps.IsEnabled = !(plDoc.m_blDynamicPushover);

            rbtDynamicPushover.IsChecked = plDoc.m_blDynamicPushover;
            txtComputationTime.IsEnabled = plDoc.m_blDynamicPushover;
            txtTimeStep.IsEnabled = plDoc.m_blDynamicPushover;

            //==============================================            
            btnDefineCyclic.IsEnabled = false;
            // Every pushover-specific control starts disabled, and the type branch below turns on
            // only the one that fits the stored type.
            btnDefineUPush.IsEnabled = false;
            txtLoadingDuration.IsEnabled = false;

            // Headers are set in layers: the per-step wording first, then the per-time-step
            // wording if dynamic, then plain wording for U-Push, which has no increments.
            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
            grpSurfaceLoad.Header = "Surface Load (per Step; Applied at the Ground Surface of the Pile Zone)";
            if (rbtDynamicPushover.IsChecked == true)
            {
                grpForce.Header = "Force Increment (per Time Step)";
                grpDisplacement.Header = "Displacement Increment (per Time Step)";
                grpSurfaceLoad.Header = "Surface Load (per Time Step; Applied at the Ground Surface of the Pile Zone)";
            }
            // The stored codes are 0 for monotonic, 1 for cyclic or sine wave, and 2 for U-Push.
            // Any other value leaves no type radio checked and all define buttons disabled.
            if (plDoc.m_intPushoverType == 0)
            {
                rbtMonotonicPushover.IsChecked = true;
                // Loading duration is editable only for a monotonic pushover that is also dynamic.
                txtLoadingDuration.IsEnabled = plDoc.m_blDynamicPushover;
            }
            else if (plDoc.m_intPushoverType == 1)
            {
                rbtCyclicPushover.IsChecked = true;

                btnDefineCyclic.IsEnabled = true;
            }
            else if (plDoc.m_intPushoverType == 2)
            {
                rbtUPush.IsChecked = true;

                btnDefineUPush.IsEnabled = true;

                grpForce.Header = "Force";
                grpDisplacement.Header = "Displacement";
                grpSurfaceLoad.Header = "Surface Load (Applied at the Ground Surface of the Pile Zone)";
            }

            // Force-based mode allows force and surface-load input. Displacement-based mode allows
            // only the displacement group.
            if(plDoc.m_blForceBasedPushover)
            {
                rbtForcedBasedMethod.IsChecked = true;
                grpForce.IsEnabled = true;
                grpSurfaceLoad.IsEnabled = true;
                grpDisplacement.IsEnabled = false;
            }
            else
            {
                rbtDisplacementBasedMethod.IsChecked = true;
                grpForce.IsEnabled = false;
                grpSurfaceLoad.IsEnabled = false;
                grpDisplacement.IsEnabled = true;
            }

            // The same cyclic radio and button stand for a sine-wave pushover when the mode is
            // dynamic. btnDefineCyclic_Click opens a different dialog on the same condition.
            if(rbtDynamicPushover.IsChecked == true)
            {
                rbtCyclicPushover.Content = "Sine Wave Pushover";
                btnDefineCyclic.Content = "Define Sine Wave...";
            }
            else
            {
                rbtCyclicPushover.Content = "Cyclic Pushover";
                btnDefineCyclic.Content = "Define Cyclic...";
            }
            //============================================================
            txtLoadingHeight.IsEnabled = false;
            // The stored location codes are 0 for pile head, 1 for shear beam (which uses the
            // loading height) and 2 for profile (which uses the profile editor). An unknown code
            // leaves both controls disabled.
            btnDefineProfile.IsEnabled = false;

            if (plDoc.m_intAppliedLocation == 0)
                rbtPileHeadPushover.IsChecked = true;
            else if (plDoc.m_intAppliedLocation == 1)
            {
                rbtShearBeamPushover.IsChecked = true;
                txtLoadingHeight.IsEnabled = true;
            }
            else if (plDoc.m_intAppliedLocation == 2)
            {
                rbtProfilePushover.IsChecked = true;
                btnDefineProfile.IsEnabled = true;
            }

            //===============================================================
            string strDepthUnit = "", strMomentUnit = "", strForceUnit = "", strPressureUnit = "";

            // Unit code 0 gives SI labels. Every other value gives the imperial labels, and only
            // the labels change; the stored numbers are not converted.
            if (plDoc.m_intUnit == 0)
            {
                strDepthUnit = "[m]";

                strMomentUnit = "[kN-m]";

                strForceUnit = "[kN]";
                strPressureUnit = "[kPa]";
            }
            else
            {
                strDepthUnit = "[in]";

                strMomentUnit = "[kip-ft]";

                strForceUnit = "[kips]";
                strPressureUnit = "[psi]";
            }

            lblForceXUnit.Content = strForceUnit;
            lblForceYUnit.Content = strForceUnit;
            lblForceZUnit.Content = strForceUnit;

            lblSurfaceLoadXUnit.Content = strPressureUnit;
            lblSurfaceLoadYUnit.Content = strPressureUnit;
            lblSurfaceLoadZUnit.Content = strPressureUnit;

            lblMomentXUnit.Content = strMomentUnit;
            lblMomentYUnit.Content = strMomentUnit;
            lblMomentZUnit.Content = strMomentUnit;

            lblDisplacementXUnit.Content = strDepthUnit;
            lblDisplacementYUnit.Content = strDepthUnit;
            lblDisplacementZUnit.Content = strDepthUnit;

          

            // The loading height is a length, so it shares the depth unit label.
            lblLoadingHeightUnit.Content = strDepthUnit;   

        }

        /// <summary>
        /// The cast on IsChecked assumes the dynamic radio reports true or false, not null. Loading
        /// duration opens only when dynamic is selected.
        /// </summary>
        private void rbtMonotonicPushover_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingDuration.IsEnabled = (bool)rbtDynamicPushover.IsChecked;

            btnDefineCyclic.IsEnabled = false;
            btnDefineUPush.IsEnabled = false;

            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
        }

        /// <summary>
        /// Cyclic loading is defined in its own dialog, so the duration box is closed and only the
        /// cyclic button is enabled.
        /// </summary>
        private void rbtCyclicPushover_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingDuration.IsEnabled = false;

            btnDefineCyclic.IsEnabled = true;
            btnDefineUPush.IsEnabled = false;

            grpForce.Header = "Force Increment (per Step)";
            grpDisplacement.Header = "Displacement Increment (per Step)";
        }

        /// <summary>
        /// U-Push factors come from the U-Push editor, and the headers drop the increment wording
        /// because the values are not per-step increments.
        /// </summary>
        private void rbtUPush_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingDuration.IsEnabled = false;

            btnDefineCyclic.IsEnabled = false;
            btnDefineUPush.IsEnabled = true;

            grpForce.Header = "Force";
            grpDisplacement.Header = "Displacement";
        }

        /// <summary>
        /// Checks run in a fixed order, and each failure shows a message and returns, leaving plDoc
        /// untouched. The order is the location/method combination first, then the bound data's
        /// Valid flag, then text parsing. Only after all three pass are values written, the
        /// document marked modified, the mesh redrawn and the window closed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Shear-beam and profile pushover are accepted only with the displacement-based
            // method.
            if ((rbtShearBeamPushover.IsChecked == true
                || rbtProfilePushover.IsChecked == true)
                && rbtForcedBasedMethod.IsChecked == true)
            {
                MessageBox.Show("To do Shear Beam or Profile Pushover, please choose Displacement-Based Method.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // This is the bound object's own validity flag. It is checked before the raw text is
            // parsed.
            if (!(pushoverData.Valid))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // This parses the raw text box contents and catches entries that would make the
            // Convert calls in UItoData throw.
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Writes everything to plDoc. It is reached only after CheckValid has passed, because
            // UItoData converts without catching exceptions.
            UItoData();

            // The modified flag and the redraw follow the write so that the main window draws the
            // new loading.
            plDoc.m_blIsModified = true;
            mainWindow.RedrawFEMesh();

            this.Close();
        }

        /// <summary>
        /// Each text box must parse, enabled or not, so a bad value in a greyed-out field still
        /// blocks OK. Parsing uses the current culture, the same as the ToString calls in
        /// Window_Loaded. An empty box fails the check because parsing an empty string throws.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                // The step count must be a whole number. For example, "20" passes, while "20.5" or
                // "" throws and returns false.
                Convert.ToInt32(txtTotalNumberOfSteps.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtComputationTime.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtTimeStep.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtLoadingDuration.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtLoadingHeight.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtForceX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }         

            try
            {
                Convert.ToDouble(txtForceY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtForceZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtMomentZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtDisplacementZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtRotationX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtRotationY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtRotationZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSurfaceLoadX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSurfaceLoadY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtSurfaceLoadZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the radio choices, the parsed text box values and the staging fields into plDoc.
        /// It assumes CheckValid has already passed, because any conversion failure here throws.
        /// </summary>
        void UItoData()
        {
            // Dynamic is stored as "not static", so the dynamic flag depends only on the static
            // radio.
            plDoc.m_blDynamicPushover = !((bool)rbtStaticPushover.IsChecked);

            // If no radio in a group is checked, the matching plDoc code keeps its old value. The
            // same holds for the method and location groups below.
            if ((bool)rbtMonotonicPushover.IsChecked)
                plDoc.m_intPushoverType = 0;
            else if ((bool)rbtCyclicPushover.IsChecked)
                plDoc.m_intPushoverType = 1;
            else if ((bool)rbtUPush.IsChecked)
                plDoc.m_intPushoverType = 2;

            if((bool)rbtForcedBasedMethod.IsChecked)
            {
                plDoc.m_blForceBasedPushover = true;
            }
            else if ((bool)rbtDisplacementBasedMethod.IsChecked)
            {
                plDoc.m_blForceBasedPushover = false;
            }
            //======================================================
            if ((bool)rbtPileHeadPushover.IsChecked)
                plDoc.m_intAppliedLocation = 0;
            else if ((bool)rbtShearBeamPushover.IsChecked)
                plDoc.m_intAppliedLocation = 1;
            else if ((bool)rbtProfilePushover.IsChecked)
                plDoc.m_intAppliedLocation = 2;


            // The values are parsed again from the text boxes, not from pushoverData, so what is
            // saved is exactly what CheckValid parsed.
            plDoc.m_dbForceX = Convert.ToDouble(txtForceX.Text);
            plDoc.m_dbForceY = Convert.ToDouble(txtForceY.Text);
            plDoc.m_dbForceZ = Convert.ToDouble(txtForceZ.Text);

            plDoc.m_dbMomentX = Convert.ToDouble(txtMomentX.Text);
            plDoc.m_dbMomentY = Convert.ToDouble(txtMomentY.Text);
            plDoc.m_dbMomentZ = Convert.ToDouble(txtMomentZ.Text);

            plDoc.m_dbDisplacementX = Convert.ToDouble(txtDisplacementX.Text);
            plDoc.m_dbDisplacementY = Convert.ToDouble(txtDisplacementY.Text);
            plDoc.m_dbDisplacementZ = Convert.ToDouble(txtDisplacementZ.Text);

            plDoc.m_dbRotationX = Convert.ToDouble(txtRotationX.Text);
            plDoc.m_dbRotationY = Convert.ToDouble(txtRotationY.Text);
            plDoc.m_dbRotationZ = Convert.ToDouble(txtRotationZ.Text);

            plDoc.m_dbSurfaceLoadX = Convert.ToDouble(txtSurfaceLoadX.Text);
            plDoc.m_dbSurfaceLoadY = Convert.ToDouble(txtSurfaceLoadY.Text);
            plDoc.m_dbSurfaceLoadZ = Convert.ToDouble(txtSurfaceLoadZ.Text);

            //=======================================================
            plDoc.m_dbTotalLoadingTime = Convert.ToDouble(txtTotalNumberOfSteps.Text);

            plDoc.m_dbDynamicTotalComputeTime = Convert.ToDouble(txtComputationTime.Text);
            plDoc.m_dbDynamicPushoverTimeStep = Convert.ToDouble(txtTimeStep.Text);

            plDoc.m_dbDynamicPushoverDuration = Convert.ToDouble(txtLoadingDuration.Text);
            plDoc.m_dbDistributionLength = Convert.ToDouble(txtLoadingHeight.Text);
            
            // Values from the sub-editors are written back only here, so OK is the only way they
            // reach plDoc.
            plDoc.m_strUPushInfo = m_strUPushInfo;
            plDoc.m_strPushoverProfile = m_strPushoverProfile;
            plDoc.m_intNumberOfStepsPerCycle = m_intNumberOfStepsPerCycle;
            plDoc.m_intNumberOfIncreasingStepsPerCycle = m_intNumberOfIncreasingStepsPerCycle;
            plDoc.m_dbSineWaveFrequency = m_dbSineWaveFrequency;
            plDoc.m_dbSineWaveDuration = m_dbSineWaveDuration;
            plDoc.m_dbSineWaveSlope = m_dbSineWaveSlope;
            plDoc.m_intLoadingAfterward = m_intLoadingAfterward;
        }

        /// <summary>
        /// Closes without calling UItoData, so plDoc and its modified flag are unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Mirrors the force-based branch in Window_Loaded. The groups are only enabled or
        /// disabled, and their values are still validated and saved.
        /// </summary>
        private void rbtForcedBasedMethod_Click(object sender, RoutedEventArgs e)
        {
            grpForce.IsEnabled = true;
            grpSurfaceLoad.IsEnabled = true;
            grpDisplacement.IsEnabled = false;
        }

        private void rbtDisplacementBasedMethod_Click(object sender, RoutedEventArgs e)
        {
            grpForce.IsEnabled = false;
            grpSurfaceLoad.IsEnabled = false;
            grpDisplacement.IsEnabled = true;
        }

        private void rbtStaticPushover_Click(object sender, RoutedEventArgs e)
        {
            enableStaticPushover(true);
        }

        private void rbtDynamicPushover_Click(object sender, RoutedEventArgs e)
        {
            enableStaticPushover(false);
        }

        /// <summary>
        /// The parameter is true for static and false for dynamic. The radio click has already
        /// updated IsChecked, so the dynamic radio reflects the new choice when this runs.
        /// </summary>
        void enableStaticPushover(bool enable)
        {
            txtTotalNumberOfSteps.IsEnabled = enable;
            txtComputationTime.IsEnabled = !enable;
            txtTimeStep.IsEnabled = !enable;

            // The dynamic radio is always checked exactly when enable is false here, so the box
            // opens for dynamic mode.
            txtLoadingDuration.IsEnabled = !enable && (bool)rbtDynamicPushover.IsChecked;
            if((bool)rbtDynamicPushover.IsChecked)
            {
                rbtCyclicPushover.Content = "Sine Wave Pushover";
                btnDefineCyclic.Content = "Define Sine Wave...";
            }
            else
            {
                rbtCyclicPushover.Content = "Cyclic Pushover";
                btnDefineCyclic.Content = "Define Cyclic...";
            }

            if (enable)
            {
                grpForce.Header = "Force Increment (per Step)";
                grpDisplacement.Header = "Displacement Increment (per Step)";
                grpSurfaceLoad.Header = "Surface Load (per Step; Applied at the Ground Surface of the Pile Zone)";
            }
            else
            {
                grpForce.Header = "Force Increment (per Time Step)";
                grpDisplacement.Header = "Displacement Increment (per Time Step)";
                grpSurfaceLoad.Header = "Surface Load (per Time Step; Applied at the Ground Surface of the Pile Zone)";
            }

            // U-Push is checked last so that its plain headers replace either the per-step or
            // per-time-step wording.
            if ((bool)rbtUPush.IsChecked)
            {
                grpForce.Header = "Force";
                grpDisplacement.Header = "Displacement";
                grpSurfaceLoad.Header = "Surface Load (Applied at the Ground Surface of the Pile Zone)";
            }
        }

        /// <summary>
        /// Pile-head loading uses neither the loading height nor a profile.
        /// </summary>
        private void rbtPileHeadPushover_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingHeight.IsEnabled = false;
            btnDefineProfile.IsEnabled = false;
        }

        private void rbtShearBeamPushover_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingHeight.IsEnabled = true;
            btnDefineProfile.IsEnabled = false;
        }

        private void rbtProfilePushover_Click(object sender, RoutedEventArgs e)
        {
            txtLoadingHeight.IsEnabled = false;
            btnDefineProfile.IsEnabled = true;
        }

        /// <summary>
        /// Opens the general editor with one column of U-Push factors, starting from the staging
        /// string. The new text replaces the staging string only if the dialog is accepted and
        /// plDoc.ConvertStringToNumbers accepts it; otherwise the old string stays.
        /// </summary>
        private void btnDefineUPush_Click(object sender, RoutedEventArgs e)
        {
            bool blReturn;
            int i = 0;
            double[] dbArray = new double[1];

            EditAll ea = new EditAll();
            ea.plDoc = this.plDoc;
            ea.Owner = this;

            //===========================================
            string strData = "";
            int intNumberOfCols = 1;

            ea.m_strTitle = "U-Push";
            ea.m_strGroupBoxHeader = "U-Push Factor Data";
            ea.m_strNumberInfo = "Please enter factors below (one number at a line):";
            ea.m_strData = m_strUPushInfo;
            ea.m_intNumberOfCols = intNumberOfCols;
            // ShowDialog returns a nullable bool, and this cast assumes it is true or false.
            blReturn = (bool)ea.ShowDialog();
            if (blReturn == false)
                return;

            strData = ea.m_strData;

            // The parsed count and array are not used afterward. The call only serves as a
            // pass/fail check on the text.
            if (!plDoc.ConvertStringToNumbers(strData, intNumberOfCols, ref i, ref dbArray))
            {
                return;
            }

            // The text is kept as typed, and it reaches plDoc only through UItoData on OK.
            m_strUPushInfo = strData;
        }

       

        /// <summary>
        /// The static radio decides which editor opens: the cyclic editor for static and the
        /// sine-wave editor for dynamic. This matches the relabelling done in Window_Loaded and
        /// enableStaticPushover.
        /// </summary>
        private void btnDefineCyclic_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)rbtStaticPushover.IsChecked)
            {
                CyclicPushover cp = new CyclicPushover() { plDoc = this.plDoc, pushover = this, Owner = this };
                cp.ShowDialog();
            }
            else
            {
                SinewavePushover cp = new SinewavePushover() { plDoc = this.plDoc, pushover = this, Owner = this };
                cp.ShowDialog();
            } 
        }

        /// <summary>
        /// Works the same way as the U-Push editor, but with two columns holding depth and factor
        /// pairs. The prompt asks for ascending depths with 0 at the ground surface.
        /// </summary>
        private void btnDefineProfile_Click(object sender, RoutedEventArgs e)
        {
            bool blReturn;
            int i = 0;
            double[] dbArray = new double[1];

            EditAll ea = new EditAll();
            ea.plDoc = this.plDoc;
            ea.Owner = this;

            //===========================================
            string strData = "";
            // Two columns means each row must give one depth and one factor, and
            // ConvertStringToNumbers receives this count.
            int intNumberOfCols = 2;

            ea.m_strTitle = "Pushover Profile";
            ea.m_strGroupBoxHeader = "Profile Factor Data";
            ea.m_strNumberInfo = "Please enter depths and factors in pairs (depths must be in ascending order; 0-depth is the ground surface):";
            ea.m_strData = m_strPushoverProfile;
            ea.m_intNumberOfCols = intNumberOfCols;
            blReturn = (bool)ea.ShowDialog();
            if (blReturn == false)
                return;

            strData = ea.m_strData;

            if (!plDoc.ConvertStringToNumbers(strData, intNumberOfCols, ref i, ref dbArray))
            {
                return;
            }

            // The profile text is stored only after it parses, and it is saved to plDoc on OK.
            m_strPushoverProfile = strData;
        }
    }
}
