/*
 * Shows the results of a soil and pile analysis as a deformed 3D finite element mesh drawn with
 * OpenGL in a hosted GLControl. When plDoc.m_intVersion is 9 and the run is not a shear-beam
 * analysis, it also shows a 2D OxyPlot contour of the central symmetry plane. Window_Loaded reads
 * flags from the shared plDoc to fill the response-type and analysis-stage lists, builds a
 * DefMeshView renderer over the same plDoc and defMeshData, and wires the GL events. Mouse, zoom
 * and view buttons write camera angles, zoom and the ortho box into plDoc, then call SetupViewport
 * and Invalidate so Paint redraws. The step slider, text box, spinner and a DispatcherTimer move
 * m_intCurrStep, and each step change repaints and recomputes the contour, while a DeformedMeshBar
 * window shows the legend for contour types.
 */
using Microsoft.Win32;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for DeformedMesh.xaml
    /// </summary>
    public partial class DeformedMesh : Window, IDisposable
    {
        /// <summary>
        /// Drives animation playback; its Tick handler advances one output step per interval, and
        /// the interval is recomputed from the speed slider by RecalculateSliderSpeed.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Live value set by right-button drags in glcDef_MouseMove, kept at or above 2.9;
        /// distanceS holds the value saved at the last mouse-up, and the next drag starts from it.
        /// </summary>
        private float distance = 5.0f;
        private float distanceS = 5.0f;
        /// <summary>
        /// Cleared on the first Paint after loading, so the one-time window height change there
        /// happens only once.
        /// </summary>
        private bool firstTimeGL = true;
        /// <summary>
        /// Pixel position of the last mouse-down in the GL control; rotation and pan measure their
        /// drag distance from this point.
        /// </summary>
        private int _mouseStartX;
        private int _mouseStartY;
        /// <summary>
        /// Legend range handed to deformedMeshBar before each Refresh; this class only reads
        /// m_dbMax and m_dbMin, it never computes them.
        /// </summary>
        public double m_dbMax = 1.0;
        public AnalysisEngine analysisEngine;
        /// <summary>
        /// Live rotation angles in degrees while the left button drags; angleXS and angleYS keep
        /// the angles saved at the last mouse-up, so each new drag adds to the previous rotation
        /// instead of starting over.
        /// </summary>
        private float angleX;
        private float angleXS;
        private float angleY;
        private float angleYS;
        /// <summary>
        /// Bound as the window DataContext; it carries the scale factor, current step, step count
        /// and the OxyPlot model shared with the XAML bindings.
        /// </summary>
        public DefMeshData defMeshData;
        public DefMeshView defMeshView;
        public DeformedMeshBar deformedMeshBar;
        public GLControl glcDef;
        /// <summary>
        /// False until Window_Loaded finishes; Paint and several change handlers return early while
        /// it is false, because WPF can raise them during InitializeComponent before
        /// plDoc-dependent objects exist.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Exactly one of rotate mode and pan mode is on at a time; the two toolbar click handlers
        /// clear the other flag whenever one is switched on.
        /// </summary>
        private bool m_bl3DRatate;
        /// <summary>
        /// This class only reads this flag; it decides whether the legend handlers create a new
        /// DeformedMeshBar or refresh and re-show the existing one.
        /// </summary>
        public bool m_blBarOpened;
        private bool m_blPan;
        /// <summary>
        /// True while the timer is animating; btnPlay_Click toggles it, and the Tick handler clears
        /// it when playback runs past the last step without repeat.
        /// </summary>
        private bool m_blPlaying;
        public double m_dbMin;
        /// <summary>
        /// Index of the displayed output step (or mode number in modal analysis), mirrored into
        /// defMeshView.m_intCurrStep; the timer also uses it as a counter that can run one past the
        /// slider maximum before stopping.
        /// </summary>
        public int m_intCurrStep;
        /// <summary>
        /// Selected index in the analysis-stage combo box; the meaning of each index depends on
        /// which items Window_Loaded put in the list.
        /// </summary>
        public int m_intDefMesh;
        /// <summary>
        /// Index into the response-type list built in Window_Loaded: 0 deformed mesh, 1
        /// displacement fill, 2 to 4 x/y/z displacement, 5 to 7 pore pressures, 8 to 15 stresses,
        /// 16 to 21 strains.
        /// </summary>
        public int m_intGraphType;
        public int m_intUnit;
        /// <summary>
        /// When true, the next plotContourLines call rescans the data for the overall maximum and
        /// minimum and their step numbers; handlers set it again whenever the response type, stage,
        /// tab or dynamic-part option changes.
        /// </summary>
        public bool firstTimeCalcResp = true;
        /// <summary>
        /// Overall extreme values and their step indices, shown in the window title by
        /// plotContourLines.
        /// </summary>
        public double m_dbMaxResp;
        public double m_dbMinResp;
        public int m_intMaxRespStepNo;
        public int m_intMinRespStepNo;
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Seeds defMeshData with placeholder values (scale 100, one step) so the bindings have
        /// something to show; Window_Loaded later replaces the scale and step count from the
        /// renderer and plDoc.
        /// </summary>
        public DeformedMesh()
        {
            InitializeComponent();
            defMeshData = new DefMeshData();
            defMeshData.ScaleFactor = 100;
            defMeshData.CurrentStep = 0;
            defMeshData.MaxNumOfSteps = 1;
            defMeshData.oxyPlotDynamicModelData = new OxyPlotDynamicModelData();
            // Binding to defMeshData lets the scale-factor and step controls in XAML read and
            // write its properties directly.
            DataContext = defMeshData;
            dispatcherTimer = new DispatcherTimer();
            m_blPlaying = false;
            loaded = false;
            m_blBarOpened = false;
        }

        /// <summary>
        /// Only asks the runtime to run a garbage collection; the timer, GL control and legend
        /// window are not released here.
        /// </summary>
        public void Dispose()
        {
            GC.Collect();
        }

        /// <summary>
        /// Runs once plDoc has been assigned and the window is shown, building every list and the
        /// renderer from the analysis flags; loaded is set only at the very end, so handlers fired
        /// by the setup code itself (combo and slider changes) return early or run before the
        /// OpenGL control is ready.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigning Hidden and then Collapsed leaves the element Collapsed, so it takes no
            // layout space; the same pattern recurs throughout this class.
            txtCurrStep.Visibility = Visibility.Hidden;
            txtCurrStep.Visibility = Visibility.Collapsed;
            pnlCurrTime.Visibility = Visibility.Hidden;
            pnlCurrTime.Visibility = Visibility.Collapsed;
            // Type 2 is the only analysis type for which the current-time panel is shown.
            if (plDoc.m_intFEAType == 2)
            {
                pnlCurrTime.Visibility = Visibility.Visible;
            }
            // The order of items added below fixes the index meanings used by m_intGraphType,
            // plotContourLines and cboResponseType_SelectionChanged, so inserting or reordering an
            // item shifts every index test in this class.
            cboResponseType.Items.Clear();
            cboResponseType.Items.Add("Deformed mesh");
            // Displacement contours are enabled only when both soil-displacement flags in plDoc
            // are true; otherwise the items stay in the list but cannot be picked, which keeps
            // indices stable.
            var blDisp = true;
            if (plDoc.m_blIncludeSoilDisplacement == false || plDoc.m_blSoilDisplacement == false)
            {
                blDisp = false;
            }
            var itemU = new ComboBoxItem
            {
                Content = "Displacement contour fill",
                IsEnabled = blDisp
            };
            cboResponseType.Items.Add(itemU);
            var itemUx = new ComboBoxItem
            {
                Content = "Longitudinal (x) Displacement contour",
                IsEnabled = blDisp
            };
            cboResponseType.Items.Add(itemUx);
            var itemUy = new ComboBoxItem
            {
                Content = "Transverse (y) Displacement contour",
                IsEnabled = blDisp
            };
            cboResponseType.Items.Add(itemUy);
            var itemUz = new ComboBoxItem
            {
                Content = "Vertical (z) Displacement contour",
                IsEnabled = blDisp
            };
            cboResponseType.Items.Add(itemUz);
            // Pore-pressure items need both the pore-pressure output and a liquefaction analysis.
            var blPorePressure = true;
            if (plDoc.m_blIncludePorePressure == false || plDoc.m_blLiquefactionAnalysis == false)
            {
                blPorePressure = false;
            }
            var itemPP = new ComboBoxItem
            {
                Content = "Pore pressure (PP) contour",
                IsEnabled = blPorePressure
            };
            cboResponseType.Items.Add(itemPP);
            var itemEPP = new ComboBoxItem
            {
                Content = "Excess PP (EPP) contour",
                IsEnabled = blPorePressure
            };
            cboResponseType.Items.Add(itemEPP);
            var itemRPP = new ComboBoxItem
            {
                Content = "EPP ratio contour",
                IsEnabled = blPorePressure
            };
            cboResponseType.Items.Add(itemRPP);
            // The eight stress items (indices 8 to 15) share one enable flag built from the
            // stress-contour and soil-stress flags.
            var blStress = true;
            if (plDoc.m_blStressContour == false || plDoc.m_blIncludeSoilStress == false)
            {
                blStress = false;
            }
            var itemVx = new ComboBoxItem
            {
                Content = "Longitudinal stress contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemVx);
            var itemVy = new ComboBoxItem
            {
                Content = "Transverse stress contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemVy);
            var itemVz = new ComboBoxItem
            {
                Content = "Vertical stress contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemVz);
            var itemSxy = new ComboBoxItem
            {
                Content = "Shear stress (xy) contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemSxy);
            var itemSyz = new ComboBoxItem
            {
                Content = "Shear stress (yz) contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemSyz);
            var itemSzx = new ComboBoxItem
            {
                Content = "Shear stress (zx) contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemSzx);
            var itemSR = new ComboBoxItem
            {
                Content = "Stress ratio contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemSR);
            var itemEPC = new ComboBoxItem
            {
                Content = "Eff. confinement contour",
                IsEnabled = blStress
            };
            cboResponseType.Items.Add(itemEPC);
            // The six strain items (indices 16 to 21) likewise share one flag built from the
            // strain flags.
            var blStrain = true;
            if (plDoc.m_blStrainContour == false || plDoc.m_blIncludeSoilStrain == false)
            {
                blStrain = false;
            }
            var itemEx = new ComboBoxItem
            {
                Content = "Longitudinal strain contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemEx);
            var itemEy = new ComboBoxItem
            {
                Content = "Transverse strain contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemEy);
            var itemEz = new ComboBoxItem
            {
                Content = "Vertical strain contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemEz);
            var itemGxy = new ComboBoxItem
            {
                Content = "Shear strain (xy) contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemGxy);
            var itemGyz = new ComboBoxItem
            {
                Content = "Shear strain (yz) contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemGyz);
            var itemGzx = new ComboBoxItem
            {
                Content = "Shear strain (zx) contour",
                IsEnabled = blStrain
            };
            cboResponseType.Items.Add(itemGzx);
            // Index 2 is the longitudinal (x) displacement contour, chosen as the starting
            // response; the combo handler returns early here because loaded is still false, so
            // m_intGraphType is copied by hand.
            cboResponseType.SelectedIndex = 2;
            m_intGraphType = cboResponseType.SelectedIndex;
            // FEA type 1 is treated as modal: the response group is hidden and the step controls
            // are relabelled as modes.
            if (plDoc.m_intFEAType == 1)
            {
                grpResponseType.Visibility = Visibility.Hidden;
                grpResponseType.Visibility = Visibility.Collapsed;
                grpCurrStep.Header = "Current Mode";
                lblStep.Content = "Mode";
                Title = "Mode Shapes";
            }
            // The stage list has one, two or three items: one when no gravity step exists, two
            // when piles and rigid links are removed or a shear-beam analysis is run, three
            // otherwise (soil-only gravity, pile-included gravity, then the loading stage); the
            // last item is selected.
            cboAnalysisStage.Items.Clear();
            if (plDoc.m_intFEAType == 0)
            {
                if (plDoc.m_blNoGravityApplied)
                {
                    cboAnalysisStage.Items.Add("Due to Pushover");
                    cboAnalysisStage.SelectedIndex = 0;
                }
                else
                {
                    if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis)
                    {
                        cboAnalysisStage.Items.Add("Due to Gravity");
                        cboAnalysisStage.Items.Add("Due to Pushover");
                        cboAnalysisStage.SelectedIndex = 1;
                    }
                    else
                    {
                        cboAnalysisStage.Items.Add("Due to Gravity (Soil Only)");
                        cboAnalysisStage.Items.Add("Due to Gravity (Pile Included)");
                        cboAnalysisStage.Items.Add("Due to Pushover");
                        cboAnalysisStage.SelectedIndex = 2;
                    }
                }
            }
            else if (plDoc.m_intFEAType == 1)
            {
                cboAnalysisStage.Items.Add("Mode Shape");
                cboAnalysisStage.SelectedIndex = 0;
            }
            else if (plDoc.m_intFEAType == 2 || plDoc.m_intFEAType == 3)
            {
                if (plDoc.m_blNoGravityApplied)
                {
                    cboAnalysisStage.Items.Add("Due to Shaking");
                    cboAnalysisStage.SelectedIndex = 0;
                }
                else
                {
                    if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis)
                    {
                        cboAnalysisStage.Items.Add("Due to Gravity");
                        cboAnalysisStage.Items.Add("Due to Shaking");
                        cboAnalysisStage.SelectedIndex = 1;
                    }
                    else
                    {
                        cboAnalysisStage.Items.Add("Due to Gravity (Soil Only)");
                        cboAnalysisStage.Items.Add("Due to Gravity (Pile Included)");
                        cboAnalysisStage.Items.Add("Due to Shaking");
                        cboAnalysisStage.SelectedIndex = 2;
                    }
                }
            }
            // With two items, index 1 is the loading stage, not pile-included gravity; with one
            // item, index 0 is the loading stage; the override below maps both to renderer stage
            // 2.
            m_intDefMesh = cboAnalysisStage.SelectedIndex;
            glcDef = new GLControl();
            // The renderer shares plDoc and defMeshData with this window and keeps a back
            // reference to it.
            defMeshView = new DefMeshView
            {
                glcDef = glcDef,
                plDoc = plDoc,
                m_blDeformedMesh = true,
                defMeshData = defMeshData,
                deformedMesh = this,
                m_intGrav = m_intDefMesh
            };
            // m_intGrav 2 means the dynamic or loading results for the renderer; every layout
            // whose selected item is the loading stage but whose index is below 2 is forced to 2
            // here. Example: a shear-beam run selects index 1 ("Due to Shaking"), and m_intGrav
            // becomes 2.
            if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_intFEAType == 1 || plDoc.m_blNoGravityApplied ||
                plDoc.m_blShearBeamAnalysis)
            {
                defMeshView.m_intGrav = 2;
            }
            // Output is copied into the renderer before RecalcOrtho, and the renderer's computed
            // scale factor then replaces the placeholder 100 in defMeshData.
            defMeshView.TransferDisplacementOutput();
            defMeshView.TransferStressOutput();
            defMeshView.RecalcOrtho();
            defMeshData.ScaleFactor = defMeshView.m_dbScaleFactor;
            // One row of x, y, z per beam node, kept in plDoc for the renderer to fill with
            // deformed beam coordinates.
            plDoc.m_dbDeformedBeamCoor = new double[plDoc.m_intNumBeamNodes, 3];
            glcDef.Load += glcDef_Load;
            glcDef.Paint += glcDef_Paint;
            glcDef.MouseMove += glcDef_MouseMove;
            glcDef.MouseDown += glcDef_MouseDown;
            glcDef.MouseUp += glcDef_MouseUp;
            glcDef.MouseWheel += glcDef_MouseWheel;
            glcDef.Resize += glcDef_Resize;
            // Putting the WinForms GLControl into the WindowsFormsHost is what creates it and
            // later raises its Load event.
            host.Child = glcDef;
            sldCurrStep.Minimum = 0;
            // Steps run from 0 to m_intNumOutSteps - 1 and the slider starts at the last step; for
            // modal runs it starts at mode 1 and the minimum is raised to 1 further down, because
            // step 0 is not a mode.
            sldCurrStep.Maximum = plDoc.m_intNumOutSteps - 1;
            sldCurrStep.Value = sldCurrStep.Maximum;
            if (plDoc.m_intFEAType == 1)
            {
                sldCurrStep.Value = 1d;
            }
            defMeshData.MaxNumOfSteps = plDoc.m_intNumOutSteps - 1;
            m_intCurrStep = (int)sldCurrStep.Value;
            defMeshView.m_intCurrStep = m_intCurrStep;
            txtCurrStep.Text = string.Format("{0:d}", m_intCurrStep);
            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 100;
            sldSpeed.Value = 100;
            // This interval is overwritten at once by RecalculateSliderSpeed, which maps slider
            // value 100 to 1 ms.
            var ms = (int)sldSpeed.Value;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, ms);
            RecalculateSliderSpeed();
            defMeshView.m_intGraphType = m_intGraphType;
            // For modal runs the first mode uses the first eigen scale factor, and column 0 of
            // plDoc.m_dbDisp at the mode row is read as the frequency in Hz. Both values are
            // rounded to four decimals; for example, a frequency of 2.5 gives a period of 1 / 2.5
            // = 0.4 s.
            if (plDoc.m_intFEAType == 1)
            {
                sldCurrStep.Minimum = 1d;
                defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[0];
                var value = Math.Round(plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                var period = Math.Round(1.0 / plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                Title = string.Format("Deformed Shape - Mode {0:d} - Period = {1:g} sec; Frequency = {2:g} Hz",
                    m_intCurrStep,
                    period, value);
            }
            glcDef.Invalidate();
            m_intUnit = plDoc.m_intUnit;
            // A legend window is created up front so deformedMeshBar is not null; OpenLegendBar
            // shows it only for a contour type on a non-modal run.
            deformedMeshBar = new DeformedMeshBar {Owner = this, deformedMesh = this};
            if (chkShowLegend.IsChecked == true && plDoc.m_intFEAType != 1 && m_intGraphType > 0)
            {
                OpenLegendBar();
            }
            // The symmetry-plane contour tab and its two options exist only when m_intVersion is 9
            // and the run is not a shear-beam analysis; plotContourLines checks the same condition
            // and does nothing otherwise.
            if (plDoc.m_intVersion == 9 && !plDoc.m_blShearBeamAnalysis)
            {
                defMeshData.oxyPlotDynamicModelData.SetUpModel("", "");
                plotContourLines();
            }
            else
            {
                tabSymmetryPlane.Visibility = Visibility.Hidden;
                tabSymmetryPlane.Visibility = Visibility.Collapsed;
                chkDynamicPartOnly.Visibility = Visibility.Hidden;
                chkDynamicPartOnly.Visibility = Visibility.Collapsed;
                chkInteriorBoundaryOnly.Visibility = Visibility.Hidden;
                chkInteriorBoundaryOnly.Visibility = Visibility.Collapsed;
            }
            // Rotate mode starts on and pan off, matching the hand cursor.
            btnThreeDRotate.IsChecked = true;
            m_bl3DRatate = true;
            btnPan.IsChecked = false;
            m_blPan = false;
            glcDef.Cursor = System.Windows.Forms.Cursors.Hand;
            Title = Title + " - " + plDoc.m_strFileName + ".opl";
            // Version 0 is labelled as the educational edition.
            if (plDoc.m_intVersion == 0)
            {
                txtVersion.Text = string.Format("Edu Version {0}", plDoc.m_strVersion);
            }
            else
            {
                txtVersion.Text = string.Format("Version {0}", plDoc.m_strVersion);
            }
            loaded = true;
        }

        /// <summary>
        /// Runs when the GL context exists: it sets a white clear colour and applies the current
        /// deformed-mesh ortho box from plDoc before the first paint.
        /// </summary>
        private void glcDef_Load(object sender, EventArgs e)
        {
            GL.ClearColor(System.Drawing.Color.White);
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.MakeCurrent();
        }

        /// <summary>
        /// Reapplies the same ortho box after a size change so the projection matches the new
        /// control size, then repaints.
        /// </summary>
        private void glcDef_Resize(object sender, EventArgs e)
        {
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        /// <summary>
        /// WinForms mouse events arrive through the shared EventArgs signature, so each handler
        /// casts to MouseEventArgs; the stored start point is the reference for the next drag.
        /// </summary>
        private void glcDef_MouseDown(object sender, EventArgs e)
        {
            var evt = (System.Windows.Forms.MouseEventArgs) e;
            _mouseStartX = evt.X;
            _mouseStartY = evt.Y;
        }

        /// <summary>
        /// Saves the live angles and distance as the base for the next drag. In rotate mode it
        /// copies the angles into plDoc and redraws; in pan mode it shifts the ortho box by the
        /// full drag.
        /// </summary>
        private void glcDef_MouseUp(object sender, EventArgs e)
        {
            float distX = 0, distY = 0;
            var evt = (System.Windows.Forms.MouseEventArgs) e;
            angleXS = angleX;
            angleYS = angleY;
            distanceS = distance;
            if (m_bl3DRatate)
            {
                plDoc.m_dbOffsetPhi = angleYS;
                plDoc.m_dbOffsetTheta = angleXS;
                var ortho = plDoc.m_dbaOrthoDef;
                defMeshView.SetupViewport(ortho);
                glcDef.Invalidate();
            }
            else if (m_blPan && evt.Button == System.Windows.Forms.MouseButtons.Left)
            {
                distX = evt.X - _mouseStartX;
                distY = evt.Y - _mouseStartY;
                glcDef.Cursor = System.Windows.Forms.Cursors.SizeAll;
                // Pixels are converted to model units through the ortho extent. Example: x bounds
                // from -10 to 10 in a 400 px wide control and a 40 px drag right give dX = 20 /
                // 400 * 40 = 2, so both x bounds drop by 2 and the scene moves right.
                var diffOrthoX = Math.Abs(plDoc.m_dbaOrthoDef[1] - plDoc.m_dbaOrthoDef[0]);
                var diffOrthoY = Math.Abs(plDoc.m_dbaOrthoDef[3] - plDoc.m_dbaOrthoDef[2]);
                var dX = diffOrthoX / glcDef.Width * distX;
                var dY = diffOrthoY / glcDef.Height * distY;
                plDoc.m_dbaOrthoDef[0] = plDoc.m_dbaOrthoDef[0] - 1 * dX;
                plDoc.m_dbaOrthoDef[1] = plDoc.m_dbaOrthoDef[1] - 1 * dX;
                // The y bounds are increased rather than decreased because screen y grows downward
                // while model y grows upward.
                plDoc.m_dbaOrthoDef[2] = plDoc.m_dbaOrthoDef[2] + 1 * dY;
                plDoc.m_dbaOrthoDef[3] = plDoc.m_dbaOrthoDef[3] + 1 * dY;
                var ortho = plDoc.m_dbaOrthoDef;
                defMeshView.SetupViewport(ortho);
                glcDef.Invalidate();
            }
        }

        /// <summary>
        /// Rotation updates live while the left button is held, so the view follows the cursor; pan
        /// waits for mouse-up instead.
        /// </summary>
        private void glcDef_MouseMove(object sender, EventArgs e)
        {
            var evt = (System.Windows.Forms.MouseEventArgs) e;
            const float rotationSpeed = 0.5f;
            float distX = 0, distY = 0;
            if (evt.Button == System.Windows.Forms.MouseButtons.Left)
            {
                distX = evt.X - _mouseStartX;
                distY = evt.Y - _mouseStartY;
                // Half a degree per pixel: a 40 px drag right adds 20 degrees to the angle saved
                // at the last mouse-up.
                angleX = angleXS + distX * rotationSpeed;
                angleY = angleYS + distY * rotationSpeed;
                if (m_bl3DRatate)
                {
                    glcDef.Cursor = System.Windows.Forms.Cursors.Hand;
                    plDoc.m_dbOffsetPhiDef = angleY;
                    plDoc.m_dbOffsetThetaDef = angleX;
                    var ortho = plDoc.m_dbaOrthoDef;
                    defMeshView.SetupViewport(ortho);
                    glcDef.Invalidate();
                }
            }
            if (evt.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Right-drag changes distance by a tenth of a unit per pixel, never going below
                // 2.9.
                distance = Math.Max(2.9f, distanceS + (evt.Y - _mouseStartY) / 10.0f);
            }
        }

        private void ZoomOriginal_Click(object sender, EventArgs e)
        {
            ZoomOriginal();
        }

        /// <summary>
        /// Resets zoom to 1 and copies all six saved ortho bounds back, undoing both zoom and pan.
        /// </summary>
        private void ZoomOriginal()
        {
            plDoc.m_dbZoomFactorDef = 1.0f;
            for (var ii = 0; ii < 6; ii++)
                plDoc.m_dbaOrthoDef[ii] = plDoc.m_dbaOrthoOrgDef[ii];
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        private void ZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        /// <summary>
        /// Each step adds 0.1 to the zoom factor with no upper limit; SetupViewport applies it to
        /// the ortho box.
        /// </summary>
        private void ZoomIn()
        {
            plDoc.m_dbZoomFactorDef += 0.1f;
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        private void ZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        /// <summary>
        /// Lowers zoom by 0.1 but clamps at 0.01, so repeated zoom-out never reaches zero or a
        /// negative factor.
        /// </summary>
        private void ZoomOut()
        {
            plDoc.m_dbZoomFactorDef -= 0.1f;
            if (plDoc.m_dbZoomFactorDef < 0.01f)
            {
                plDoc.m_dbZoomFactorDef = 0.01f;
            }
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        /// <summary>
        /// Toggles pan from the toolbar button state; switching pan on switches rotate off and sets
        /// the move cursor, while switching it off leaves both modes off with the default cursor.
        /// </summary>
        private void Pan_Click(object sender, EventArgs e)
        {
            m_blPan = btnPan.IsChecked == true;
            glcDef.Cursor = System.Windows.Forms.Cursors.Default;
            if (m_blPan)
            {
                glcDef.Cursor = System.Windows.Forms.Cursors.SizeAll;
                btnThreeDRotate.IsChecked = false;
                m_bl3DRatate = false;
            }
        }

        /// <summary>
        /// The mirror of Pan_Click: switching rotate on switches pan off.
        /// </summary>
        private void ThreeDRotate_Click(object sender, EventArgs e)
        {
            m_bl3DRatate = btnThreeDRotate.IsChecked == true;
            glcDef.Cursor = System.Windows.Forms.Cursors.Default;
            if (m_bl3DRatate)
            {
                glcDef.Cursor = System.Windows.Forms.Cursors.Hand;
                btnPan.IsChecked = false;
                m_blPan = false;
            }
        }

        /// <summary>
        /// Preset views write fixed phi, theta and kappa angles in degrees into the deformed-mesh
        /// offsets of plDoc; this one gives an oblique 3D view of -60 and 10.
        /// </summary>
        private void ThreeDView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhiDef = -60f;
            plDoc.m_dbOffsetThetaDef = 10f;
            plDoc.m_dbOffsetKappaDef = 0f;
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        /// <summary>
        /// All three angles at zero give the plan (XY) view.
        /// </summary>
        private void XYView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhiDef = 0f;
            plDoc.m_dbOffsetThetaDef = 0f;
            plDoc.m_dbOffsetKappaDef = 0f;
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        /// <summary>
        /// XZ and YZ both tilt by -90 phi and differ only by a 90 degree kappa turn.
        /// </summary>
        private void XZView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhiDef = -90f;
            plDoc.m_dbOffsetThetaDef = 0f;
            plDoc.m_dbOffsetKappaDef = 0f;
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        private void YZView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhiDef = -90f;
            plDoc.m_dbOffsetThetaDef = 0f;
            plDoc.m_dbOffsetKappaDef = 90f;
            var ortho = plDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(ortho);
            glcDef.Invalidate();
        }

        /// <summary>
        /// Every repaint copies the bound scale factor into the renderer first, so edits in the
        /// scale box take effect on the next frame.
        /// </summary>
        private void glcDef_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!loaded) return;
            if (firstTimeGL)
            {
                // On the first real paint the window is made 10 units taller once, which forces
                // WPF to lay out the host again after the GL control has drawn.
                var hh = (int) Height;
                Height = hh + 10;
                firstTimeGL = false;
            }
            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            defMeshView.DrawFiniteElementMeshFinal();
            // The legend is shown only when the box is ticked, the run is not modal and a contour
            // type (index above 0) is chosen; an open bar receives the current min and max and is
            // refreshed.
            if (chkShowLegend.IsChecked == true && plDoc.m_intFEAType != 1 && m_intGraphType > 0)
            {
                if (!m_blBarOpened)
                {
                    deformedMeshBar = new DeformedMeshBar
                    {
                        Owner = this,
                        deformedMesh = this
                    };
                    deformedMeshBar.Show();
                }
                else
                {
                    deformedMeshBar.m_dbMax = m_dbMax;
                    deformedMeshBar.m_dbMin = m_dbMin;
                    deformedMeshBar.Owner = this;
                    deformedMeshBar.Refresh();
                    if (!deformedMeshBar.IsVisible)
                    {
                        deformedMeshBar.Activate();
                    }
                }
                if (m_intGraphType <= 0 && m_blBarOpened)
                {
                    deformedMeshBar.Close();
                }
            }
        }

        /// <summary>
        /// Any positive wheel delta zooms in by one step, and zero or negative zooms out.
        /// </summary>
        private void glcDef_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }
            glcDef.Invalidate();
        }

        /// <summary>
        /// Clears the flag in plDoc that records this window as open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            plDoc.m_blOutputDeformedMeshOpened = false;
        }

        /// <summary>
        /// Fires for every slider change, including those made by the text box and timer handlers;
        /// it syncs step, title, labels and current time, then redraws both views.
        /// </summary>
        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_intCurrStep = (int) sldCurrStep.Value;
            defMeshView.m_intCurrStep = m_intCurrStep;
            if (plDoc.m_intFEAType == 1)
            {
                // Eigen scale factors are stored from mode 1 at index 0, hence the minus one; the
                // slider minimum of 1 in modal runs keeps this index non-negative.
                defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[m_intCurrStep - 1];
                var value = Math.Round(plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                var period = Math.Round(1.0 / plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                Title = string.Format("Deformed Shape - Mode {0:d} - Period = {1:g} sec; Frequency = {2:g} Hz",
                    m_intCurrStep,
                    period, value);
            }
            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            txtCurrStep.Text = string.Format("{0:d}", m_intCurrStep);
            txtCurrTime.Text = string.Format("{0:g}", defMeshView.m_dbTime[m_intCurrStep]);
            sbtCurrStep.Content = m_intCurrStep;
            glcDef.Invalidate();
            plotContourLines();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!loaded) return;
            glcDef.Invalidate();
        }

        /// <summary>
        /// Typed step numbers that fail to parse are ignored and leave the display unchanged; a
        /// valid number is pushed to the slider, which also raises the slider handler.
        /// </summary>
        private void txtCurrStep_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!loaded) return;
            if (defMeshData.Valid)
            {
                try
                {
                    m_intCurrStep = Convert.ToInt32(txtCurrStep.Text);
                }
                catch (Exception)
                {
                    return;
                }
                sldCurrStep.Value = m_intCurrStep;
                defMeshView.m_intCurrStep = m_intCurrStep;
                if (plDoc.m_intFEAType == 1)
                {
                    // Same mode handling as the slider: eigen scale from index step - 1, frequency
                    // from plDoc.m_dbDisp column 0, and period as its inverse.
                    defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[m_intCurrStep - 1];
                    var value = Math.Round(plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                    var period = Math.Round(1.0 / plDoc.m_dbDisp[m_intCurrStep, 0] * 10000) / 10000;
                    Title = string.Format("Deformed Shape - Mode {0:d} - Period = {1:g} sec; Frequency = {2:g} Hz",
                        m_intCurrStep,
                        period, value);
                }
                else
                {
                    defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
                }
                glcDef.Invalidate();
                plotContourLines();
            }
        }

        /// <summary>
        /// Toggles playback. Starting is refused when already at the last step unless Repeat is
        /// ticked, and the step, stage, response and scale controls are disabled while playing.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_blPlaying)
            {
                m_blPlaying = false;
                enableControls(true);
                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
            }
            else
            {
                if (m_intCurrStep >= sldCurrStep.Maximum)
                {
                    if (chkRepeat.IsChecked == false)
                    {
                        return;
                    }
                }
                m_blPlaying = true;
                btnPlay.Content = "Stop";
                enableControls(false);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Shows m_intCurrStep, then increments it, so the counter goes one past the slider maximum
        /// after the last step is shown. On the next tick Repeat restarts at 0 and shows that step
        /// at once; otherwise the timer stops and the controls are enabled again.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (m_intCurrStep > sldCurrStep.Maximum)
            {
                if (chkRepeat.IsChecked == true)
                {
                    m_intCurrStep = 0;
                }
                else
                {
                    dispatcherTimer.Stop();
                    btnPlay.Content = "Play";
                    m_blPlaying = false;
                    enableControls(true);
                    return;
                }
            }
            // Setting the slider raises its own change handler, which also repaints and replots
            // for the same step.
            sldCurrStep.Value = m_intCurrStep;
            txtCurrStep.Text = string.Format("{0:d}", m_intCurrStep);
            sbtCurrStep.Content = m_intCurrStep;
            glcDef.Invalidate();
            plotContourLines();
            m_intCurrStep = m_intCurrStep + 1;
        }

        /// <summary>
        /// Builds the symmetry-plane contour for the chosen response, stage and step. It selects a
        /// result array from defMeshView, reads one value per plane node into contourPlane[layer,
        /// node], tracks that step's min and max for the colour scale, and updates the overall
        /// extremes when firstTimeCalcResp is set.
        /// </summary>
        public void plotContourLines()
        {
            if (!defMeshData.Valid || plDoc.m_intVersion != 9 ||
                plDoc.m_blShearBeamAnalysis)
            {
                return;
            }
            // The header is reset whenever the selection box holds any text.
            var selectedItem = cboResponseType.SelectionBoxItem.ToString();
            if (selectedItem.Length > 0)
            {
                tabSymmetryPlane.Header = "Symmetry Plane";
            }
            // Plane nodes form a grid of m_intNumOutLocations layers by m_intNumOutNodes nodes,
            // and m_dbCenterPlaneNodes gives the 1-based node id of each cell.
            var nNodesPerPile = plDoc.m_intNumOutNodes;
            var nLayersPerPile = plDoc.m_intNumOutLocations;
            var contourCoorsZ = plDoc.m_dbCenterPlaneCoorZ;
            var contourCoorsX = plDoc.m_dbCenterPlaneCoorX;
            // Integer division places the pile band around the middle layer. Example: 11 layers
            // and 2 layers inside the pile give start (10 / 2) - 2 + 1 = 4 and end 5 + 2 + 2 - 1 =
            // 8.
            var pileLocCoor1 = (nLayersPerPile - 1) / 2 - plDoc.m_intNumLayersInsidePile + 1;
            var pileLocCoor2 = (nLayersPerPile - 1) / 2 + 2 + plDoc.m_intNumLayersInsidePile - 1;
            var nPileOut = 0;
            // nPileOut becomes the 1-based position of the first node whose |z| equals the pile
            // depth below the surface within 1e-10, or stays 0 if none matches; with 0, the
            // interior-boundary test jj == nPileOut - 1 never holds.
            for (var ii = 0; ii < nNodesPerPile; ii++)
            {
                if (Math.Abs(plDoc.m_dbPileHeightBelowSurface - Math.Abs(contourCoorsZ[ii])) < 1E-10)
                {
                    nPileOut = ii + 1;
                    break;
                }
            }
            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            var currentTime = m_intCurrStep;
            // Each result array stores nDir values per node in a row per step, read at column (id
            // - 1) * nDir + iDir. Displacement uses 3 per node, shear stress 4 (yDir) and strain 6
            // (zDir); scalar results keep 1 and 0.
            int yDir = 4, zDir = 6;
            double[,] dispGravO = null, dispGrav = null, dispGrav1 = null, dispGrav1O = null;
            var nDir = 1;
            var iDir = 0;
            // Index 0 (mesh only) and 1 (displacement fill) have no plane contour.
            if (defMeshView.m_intGraphType <= 1)
            {
                return;
            }
            // x, y and z displacement are components 0, 1 and 2 of three per node. Example: index
            // 3 (y) at node id 5 reads column (5 - 1) * 3 + 1 = 13.
            if (defMeshView.m_intGraphType >= 2 && defMeshView.m_intGraphType <= 4)
            {
                nDir = 3;
                iDir = defMeshView.m_intGraphType - 2;
                // Each branch sets dispGravO to the soil-only gravity result (used as a baseline)
                // and dispGrav to the array for the chosen stage: stage 0 gives the soil gravity
                // result; stage 1 gives the loading result if piles were removed, else the
                // pile-included gravity result; later stages give the loading result.
                dispGravO = defMeshView.m_dbDispGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbDispGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbDisp;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbDispGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbDisp;
                }
            }
            else if (defMeshView.m_intGraphType == 5)
            {
                dispGravO = defMeshView.m_dbPorePressureGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbPorePressureGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbPorePressure;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbPorePressureGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbPorePressure;
                }
            }
            else if (defMeshView.m_intGraphType == 6)
            {
                dispGravO = defMeshView.m_dbExcessPorePressureGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbExcessPorePressureGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbExcessPorePressure;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbExcessPorePressureGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbExcessPorePressure;
                }
            }
            else if (defMeshView.m_intGraphType == 7)
            {
                dispGravO = defMeshView.m_dbExcessPorePressureRatioGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbExcessPorePressureRatioGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbExcessPorePressureRatio;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbExcessPorePressureRatioGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbExcessPorePressureRatio;
                }
            }
            else if (m_intGraphType == 8)
            {
                // Longitudinal stress is the only response that also loads a second array,
                // vertical stress, into dispGrav1; the interior-boundary option reads that array,
                // which is why its click handler forces this response.
                dispGravO = defMeshView.m_dbLongStressGrav0;
                dispGrav1O = defMeshView.m_dbVertStressGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbLongStressGrav0;
                    dispGrav1 = defMeshView.m_dbVertStressGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (plDoc.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbLongStress;
                        dispGrav1 = defMeshView.m_dbVertStress;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbLongStressGrav;
                        dispGrav1 = defMeshView.m_dbVertStressGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbLongStress;
                    dispGrav1 = defMeshView.m_dbVertStress;
                }
            }
            else if (m_intGraphType == 9)
            {
                dispGravO = defMeshView.m_dbTransStressGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbTransStressGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbTransStress;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbTransStressGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbTransStress;
                }
            }
            else if (defMeshView.m_intGraphType == 10)
            {
                dispGravO = defMeshView.m_dbVertStressGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbVertStressGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbVertStress;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbVertStressGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbVertStress;
                }
            }
            else if (defMeshView.m_intGraphType >= 11 && defMeshView.m_intGraphType <= 13)
            {
                // Shear stresses xy, yz and zx (indices 11 to 13) map to iDir 1 to 3 of four
                // values per node; index 11 at node id 2 reads column 1 * 4 + 1 = 5.
                nDir = yDir;
                iDir = defMeshView.m_intGraphType - 10;
                dispGravO = defMeshView.m_dbShearStressGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbShearStressGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbShearStress;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbShearStressGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbShearStress;
                }
            }
            else if (defMeshView.m_intGraphType == 14)
            {
                dispGravO = defMeshView.m_dbStressRatioGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbStressRatioGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbStressRatio;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbStressRatioGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbStressRatio;
                }
            }
            else if (defMeshView.m_intGraphType == 15)
            {
                dispGravO = defMeshView.m_dbConfinementGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbConfinementGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbConfinement;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbConfinementGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbConfinement;
                }
            }
            else if (defMeshView.m_intGraphType >= 16 && defMeshView.m_intGraphType <= 21)
            {
                // Six strain components per node; index 16 reads component 0 and index 21 reads
                // component 5.
                nDir = zDir;
                iDir = defMeshView.m_intGraphType - 16;
                dispGravO = defMeshView.m_dbStrainGrav0;
                if (defMeshView.m_intGrav == 0)
                {
                    dispGrav = defMeshView.m_dbStrainGrav0;
                }
                else if (defMeshView.m_intGrav == 1)
                {
                    if (defMeshView.m_blRemovePileAndRigidLinks)
                    {
                        dispGrav = defMeshView.m_dbStrain;
                    }
                    else
                    {
                        dispGrav = defMeshView.m_dbStrainGrav;
                    }
                }
                else
                {
                    dispGrav = defMeshView.m_dbStrain;
                }
            }
            // Gravity-only results are read from row 0 whatever step is shown; only stage 1 with
            // piles removed, or a later stage, uses the current step row.
            if (defMeshView.m_intGrav == 0)
            {
                currentTime = 0;
            }
            else if (defMeshView.m_intGrav == 1)
            {
                if (defMeshView.m_blRemovePileAndRigidLinks)
                {
                    currentTime = m_intCurrStep;
                }
                else
                {
                    currentTime = 0;
                }
            }
            else
            {
                currentTime = m_intCurrStep;
            }
            double maxValue = 0, minValue = 0;
            // The grid is rebuilt on every call, so values never carry over between steps.
            var contourPlane = new double[nLayersPerPile, nNodesPerPile];
            for (var ii = 0; ii < nLayersPerPile; ii++)
            {
                for (var jj = 0; jj < nNodesPerPile; jj++)
                {
                    var id = plDoc.m_dbCenterPlaneNodes[ii, jj];
                    if (dispGravO != null)
                    {
                        // With "dynamic part only" ticked on a loading stage, the soil gravity
                        // baseline at row 0 is subtracted for every response above index 4;
                        // displacements (index 4 and below) are shown as read, and gravity stages
                        // also ignore the option.
                        if (chkDynamicPartOnly.IsChecked != null && chkDynamicPartOnly.IsChecked.Value)
                        {
                            if ((defMeshView.m_intGrav == 1 && defMeshView.m_blRemovePileAndRigidLinks) ||
                                defMeshView.m_intGrav > 1)
                            {
                                if (defMeshView.m_intGraphType <= 4)
                                {
                                    contourPlane[ii, jj] = dispGrav[currentTime, (id - 1) * nDir + iDir];
                                }
                                else
                                {
                                    contourPlane[ii, jj] = dispGrav[currentTime, (id - 1) * nDir + iDir] -
                                                           dispGravO[0, (id - 1) * nDir + iDir];
                                }
                                // Min and max come from the value written at [ii, jj] before the
                                // interior-boundary overwrite, so that overwrite does not change
                                // the colour range.
                                var tempValue = contourPlane[ii, jj];
                                if (chkInteriorBoundaryOnly.IsChecked != null &&
                                    chkInteriorBoundaryOnly.IsChecked.Value && jj == nPileOut - 1)
                                {
                                    // At the pile boundary node the previous cell jj - 1 is
                                    // replaced with the vertical-stress value of this node.
                                    contourPlane[ii, jj - 1] = dispGrav1[currentTime, (id - 1) * nDir + iDir] -
                                                               dispGrav1O[0, (id - 1) * nDir + iDir];
                                }
                                // The first cell seeds the range, and every later cell widens it.
                                // Example: values 3, -1 and 5 give min -1 and max 5.
                                if (ii == 0 && jj == 0)
                                {
                                    minValue = tempValue;
                                    maxValue = tempValue;
                                }
                                else
                                {
                                    if (minValue > tempValue)
                                    {
                                        minValue = tempValue;
                                    }
                                    if (maxValue < tempValue)
                                    {
                                        maxValue = tempValue;
                                    }
                                }
                            }
                            else
                            {
                                contourPlane[ii, jj] = dispGrav[currentTime, (id - 1) * nDir + iDir];
                                var tempValue = contourPlane[ii, jj];
                                if (chkInteriorBoundaryOnly.IsChecked != null &&
                                    chkInteriorBoundaryOnly.IsChecked.Value && jj == nPileOut - 1)
                                {
                                    contourPlane[ii, jj - 1] = dispGrav1[currentTime, (id - 1) * nDir + iDir];
                                }

                                if (ii == 0 && jj == 0)
                                {
                                    minValue = tempValue;
                                    maxValue = tempValue;
                                }
                                else
                                {
                                    if (minValue > tempValue)
                                    {
                                        minValue = tempValue;
                                    }
                                    if (maxValue < tempValue)
                                    {
                                        maxValue = tempValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            contourPlane[ii, jj] = dispGrav[currentTime, (id - 1) * nDir + iDir];
                            var tempValue = contourPlane[ii, jj];
                            if (chkInteriorBoundaryOnly.IsChecked != null && chkInteriorBoundaryOnly.IsChecked.Value &&
                                jj == nPileOut - 1)
                            {
                                contourPlane[ii, jj - 1] = dispGrav1[currentTime, (id - 1) * nDir + iDir];
                            }
                            if (ii == 0 && jj == 0)
                            {
                                minValue = tempValue;
                                maxValue = tempValue;
                            }
                            else
                            {
                                if (minValue > tempValue)
                                {
                                    minValue = tempValue;
                                }
                                if (maxValue < tempValue)
                                {
                                    maxValue = tempValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        contourPlane[ii, jj] = dispGrav[currentTime, (id - 1) * nDir + iDir];
                        var tempValue = contourPlane[ii, jj];
                        if (chkInteriorBoundaryOnly.IsChecked != null && chkInteriorBoundaryOnly.IsChecked.Value &&
                            jj == nPileOut - 1)
                        {
                            contourPlane[ii, jj - 1] = dispGrav1[currentTime, (id - 1) * nDir + iDir];
                        }
                        if (ii == 0 && jj == 0)
                        {
                            minValue = tempValue;
                            maxValue = tempValue;
                        }
                        else
                        {
                            if (minValue > tempValue)
                            {
                                minValue = tempValue;
                            }
                            if (maxValue < tempValue)
                            {
                                maxValue = tempValue;
                            }
                        }
                    }
                }
            }

            // Overall extremes are found once per reset. On loading stages every output step of
            // every plane node is scanned and the step of each extreme is kept; on gravity stages
            // only the row in use is scanned and the step numbers stay 0.
            if (firstTimeCalcResp)
            {
                for (var ii = 0; ii < nLayersPerPile; ii++)
                {
                    for (var jj = 0; jj < nNodesPerPile; jj++)
                    {
                        var id = plDoc.m_dbCenterPlaneNodes[ii, jj];
                        if ((defMeshView.m_intGrav == 1 && defMeshView.m_blRemovePileAndRigidLinks) ||
                            defMeshView.m_intGrav > 1)
                        {
                            for (var kk = 0; kk < plDoc.m_intNumOutSteps; kk++)
                            {
                                var tempValue = dispGrav[kk, (id - 1) * nDir + iDir];
                                if (dispGravO != null)
                                {
                                    if (chkDynamicPartOnly.IsChecked != null && chkDynamicPartOnly.IsChecked.Value)
                                    {
                                        // The baseline is removed only when both a baseline exists
                                        // and the dynamic-part box is ticked, so the extremes
                                        // match the plotted quantity.
                                        tempValue -= dispGravO[0, (id - 1) * nDir + iDir];
                                    }
                                }
                                if (ii == 0 && jj == 0 && kk == 0)
                                {
                                    m_dbMaxResp = tempValue;
                                    m_dbMinResp = tempValue;
                                    m_intMaxRespStepNo = 0;
                                    m_intMinRespStepNo = 0;
                                }

                                else
                                {
                                    if (m_dbMaxResp < tempValue)
                                    {
                                        m_dbMaxResp = tempValue;
                                        m_intMaxRespStepNo = kk;
                                    }
                                    else if (m_dbMinResp > tempValue)
                                    {
                                        m_dbMinResp = tempValue;
                                        m_intMinRespStepNo = kk;
                                    }
                                }
                            }
                        }
                        else
                        {
                            var tempValue = dispGrav[currentTime, (id - 1) * nDir + iDir];
                            if (ii == 0 && jj == 0)
                            {
                                m_dbMaxResp = tempValue;
                                m_dbMinResp = tempValue;
                                m_intMaxRespStepNo = 0;
                                m_intMinRespStepNo = 0;
                            }
                            else
                            {
                                if (m_dbMaxResp < tempValue)
                                {
                                    m_dbMaxResp = tempValue;
                                }
                                else if (m_dbMinResp > tempValue)
                                {
                                    m_dbMinResp = tempValue;
                                }
                            }
                        }
                    }
                }
                firstTimeCalcResp = false;
            }
            // The title keeps the overall extremes from the last scan, so it stays the same while
            // the step changes; modal runs keep their mode title instead.
            var title = string.Format("Deformed Mesh (Max: {0:e} @ Step {1:d}; Min: {2:e} @ Step {3:d})", m_dbMaxResp,
                m_intMaxRespStepNo, m_dbMinResp, m_intMinRespStepNo);
            if (plDoc.m_intFEAType != 1)
            {
                Title = title;
            }
            // The series receives the plane geometry, pile band, boundary node position and this
            // step's range; the grid itself is then loaded with the same range, and the plot is
            // redrawn with data updates.
            defMeshData.oxyPlotDynamicModelData.SetUpContourSeries(nNodesPerPile, contourCoorsZ, nLayersPerPile,
                contourCoorsX, pileLocCoor1, pileLocCoor2, nPileOut, chkInteriorBoundaryOnly.IsChecked.Value,
                defMeshView.m_dbScaleFactor, minValue, maxValue);
            defMeshData.oxyPlotDynamicModelData.LoadData(contourPlane, minValue, maxValue);
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Toggles every control that could change step, stage, response or scale, so playback
        /// cannot be disturbed by edits; the play button itself stays enabled to allow stopping.
        /// </summary>
        private void enableControls(bool enable)
        {
            grpAnalysisStage.IsEnabled = enable;
            grpResponseType.IsEnabled = enable;
            grpScaleFactor.IsEnabled = enable;
            chkRepeat.IsEnabled = enable;
            sldCurrStep.IsEnabled = enable;
            txtCurrStep.IsEnabled = enable;
            txtCurrTime.IsEnabled = enable;
        }

        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RecalculateSliderSpeed();
        }

        /// <summary>
        /// Maps the speed slider linearly onto a timer interval from 2000 ms at the minimum down to
        /// 1 ms at the maximum. With the range 1 to 100, step = (1 - 2000) / 99 ≈ -20.19, so value
        /// 50 gives 49 × -20.19 + 2000 ≈ 1010 ms.
        /// </summary>
        private void RecalculateSliderSpeed()
        {
            var max = 1;
            var min = 2000;
            var step = (max - min)/(sldSpeed.Maximum - sldSpeed.Minimum);
            var val = (sldSpeed.Value - sldSpeed.Minimum)*step + min;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int) val);
        }

        /// <summary>
        /// Refuses stress (8 to 15) or strain (16 to 20) choices when that output was not loaded,
        /// restoring the previous index; otherwise it resets the overall extremes, replots, redraws
        /// and updates the legend bar.
        /// </summary>
        private void cboResponseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!loaded) return;
            if (plDoc.m_blStressContour == false &&
                (cboResponseType.SelectedIndex >= 8 && cboResponseType.SelectedIndex <= 15))
            {
                System.Windows.MessageBox.Show(
                    "The stress output data was not loaded! Please change your postprocessing settings and try again (From Menu Display -> Postprocessing Settings).",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                // Setting the index back raises this handler again; the new index is the old
                // m_intGraphType, which passes the checks and reapplies it.
                cboResponseType.SelectedIndex = m_intGraphType;
                return;
            }
            if (plDoc.m_blStrainContour == false &&
                (cboResponseType.SelectedIndex >= 16 && cboResponseType.SelectedIndex <= 20))
            {
                System.Windows.MessageBox.Show(
                    "The strain output data was not loaded! Please change your postprocessing settings and try again (From Menu Display -> Postprocessing Settings).",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                cboResponseType.SelectedIndex = m_intGraphType;
                return;
            }
            m_intGraphType = cboResponseType.SelectedIndex;
            // The null check covers any selection change that arrives before the renderer is
            // built.
            if (defMeshView == null) return;
            defMeshView.m_intGraphType = m_intGraphType;
            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            firstTimeCalcResp = true;
            plotContourLines();
            glcDef.Invalidate();
            defMeshView.DrawFiniteElementMeshFinal();
            
            if (chkShowLegend.IsChecked == true && plDoc.m_intFEAType != 1 && m_intGraphType > 0)
            {
                if (!m_blBarOpened)
                {
                    deformedMeshBar = new DeformedMeshBar
                    {
                        Owner = this,
                        deformedMesh = this
                    };
                    deformedMeshBar.Show();
                }
                else
                {
                    deformedMeshBar.m_dbMax = m_dbMax;
                    deformedMeshBar.m_dbMin = m_dbMin;
                    deformedMeshBar.Owner = this;
                    deformedMeshBar.Refresh();
                    deformedMeshBar.Activate();
                    deformedMeshBar.Show();
                }
            }
            if (m_intGraphType <= 0 && m_blBarOpened)
            {
                deformedMeshBar.Close();
            }
        }

        /// <summary>
        /// Applies a new analysis stage. Animation is disabled on gravity stages, meaning index 0,
        /// or index 1 in the three-item list where it is pile-included gravity; otherwise it is
        /// enabled.
        /// </summary>
        private void cboAnalysisStage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!loaded) return;
            m_intDefMesh = cboAnalysisStage.SelectedIndex;
            if (m_intDefMesh == 0 || (m_intDefMesh == 1 && (plDoc.m_blRemovePileAndRigidLinks == false
                                                              && plDoc.m_blShearBeamAnalysis == false)))
            {
                grpAnimation.IsEnabled = false;
            }
            else
            {
                grpAnimation.IsEnabled = true;
            }
            if (defMeshView != null)
            {
                // The renderer stage follows the index, but in the two-item lists index 1 is the
                // loading stage and is remapped to 2, matching Window_Loaded.
                defMeshView.m_intGrav = m_intDefMesh;
                // The bound scale factor switches to the one precomputed for this stage, because
                // gravity and loading deformations can differ greatly in size.
                defMeshData.ScaleFactor = ScaleFactor(m_intDefMesh);
                if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis)
                {
                    if (m_intDefMesh == 1)
                    {
                        defMeshView.m_intGrav = 2;
                    }
                }
                glcDef.Invalidate();
                defMeshView.DrawFiniteElementMeshFinal();
                if (chkShowLegend.IsChecked == true && plDoc.m_intFEAType != 1 && m_intGraphType > 0)
                {
                    if (!m_blBarOpened)
                    {
                        deformedMeshBar = new DeformedMeshBar
                        {
                            Owner = this,
                            deformedMesh = this
                        };
                        deformedMeshBar.Show();
                    }
                    else
                    {
                        deformedMeshBar.m_dbMax = m_dbMax;
                        deformedMeshBar.m_dbMin = m_dbMin;
                        deformedMeshBar.Owner = this;
                        deformedMeshBar.Refresh();
                        deformedMeshBar.Activate();
                        deformedMeshBar.Show();
                    }
                }
                if (m_intGraphType <= 0 && m_blBarOpened)
                {
                    deformedMeshBar.Close();
                }

                firstTimeCalcResp = true;
                plotContourLines();
            }
        }

        /// <summary>
        /// The scale box is bound to defMeshData, so a repaint and replot is enough for the new
        /// value to reach the renderer and the contour.
        /// </summary>
        private void txtScaleFactor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!loaded) return;
            glcDef.Invalidate();
            plotContourLines();
        }

        private void chkShowLegend_Click(object sender, RoutedEventArgs e)
        {
            OpenLegendBar();
        }

        /// <summary>
        /// Shows or re-shows the legend when its box is ticked, the run is not modal and a contour
        /// type is chosen; otherwise an open bar is only hidden, so it can be shown again without
        /// being rebuilt.
        /// </summary>
        private void OpenLegendBar()
        {
            if (chkShowLegend.IsChecked == true && plDoc.m_intFEAType != 1 && m_intGraphType > 0)
            {
                if (!m_blBarOpened)
                {
                    deformedMeshBar = new DeformedMeshBar()
                    {
                        Owner = this,
                        deformedMesh = this
                    };
                    deformedMeshBar.Show();
                }
                else
                {
                    deformedMeshBar.Owner = this;
                    deformedMeshBar.Activate();
                    deformedMeshBar.Show();
                }
            }
            else
            {
                if (m_blBarOpened)
                {
                    deformedMeshBar.Hide();
                }
            }
            if (m_intGraphType <= 0 && m_blBarOpened)
            {
                deformedMeshBar.Close();
            }
        }

        /// <summary>
        /// Before closing, focus returns to the owner window, and an open legend bar is closed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Owner.Activate();
            if (m_blBarOpened)
            {
                deformedMeshBar.Close();
            }
        }

        /// <summary>
        /// Ctrl with plus, minus or 0 on either the main row or the numeric keypad does zoom in,
        /// zoom out and reset.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    ZoomIn();
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    ZoomOut();
                }
                else if (e.Key == Key.D0 || e.Key == Key.NumPad0)
                {
                    ZoomOriginal();
                }
            }
        }

        /// <summary>
        /// Switching to the symmetry-plane tab hides the GL host and mesh grid, enables the contour
        /// options, rebuilds an empty plot model and recomputes the contour with fresh extremes.
        /// </summary>
        private void tabSymmetryPlane_GotFocus(object sender, RoutedEventArgs e)
        {
            host.Visibility = Visibility.Hidden;
            host.Visibility = Visibility.Collapsed;
            chkDynamicPartOnly.IsEnabled = true;
            chkInteriorBoundaryOnly.IsEnabled = true;
            gdDeformedMesh.Visibility = Visibility.Hidden;
            gdDeformedMesh.Visibility = Visibility.Collapsed;
            defMeshData.oxyPlotDynamicModelData.SetUpModel("", "");
            firstTimeCalcResp = true;
            gdGraph.Visibility = Visibility.Visible;
            pnlOxyModel.Visibility = Visibility.Visible;
            plotContourLines();
        }

        /// <summary>
        /// Returning to the mesh tab shows the GL view again and disables the contour-only options,
        /// which affect only the plane plot.
        /// </summary>
        private void tabDeformedMesh_GotFocus(object sender, RoutedEventArgs e)
        {
            gdDeformedMesh.Visibility = Visibility.Visible;
            host.Visibility = Visibility.Visible;
            chkDynamicPartOnly.IsEnabled = false;
            chkInteriorBoundaryOnly.IsEnabled = false;
        }

        private void chkDynamicPartOnly_Click(object sender, RoutedEventArgs e)
        {
            firstTimeCalcResp = true;
            plotContourLines();
        }

        /// <summary>
        /// Interior-boundary mode needs the vertical-stress array that only the longitudinal-stress
        /// response fills, so it forces index 8 and locks the combo while ticked. A scale factor
        /// above 1 is cut to 0.01.
        /// </summary>
        private void chkInteriorBoundaryOnly_Click(object sender, RoutedEventArgs e)
        {
            firstTimeCalcResp = true;
            cboResponseType.SelectedIndex = 8;
            cboResponseType.IsEnabled = !chkInteriorBoundaryOnly.IsChecked.Value;
            if (defMeshData.ScaleFactor > 1.0)
            {
                defMeshData.ScaleFactor = 0.01;
            }
            plotContourLines();
        }

        /// <summary>
        /// Returns the precomputed renderer scale factor for a stage index, following the same list
        /// layouts as Window_Loaded: soil gravity for index 0, pile gravity for index 1 in the
        /// three-item list, and the loading factor for the loading stage. An index matching no case
        /// returns 1.
        /// </summary>
        private double ScaleFactor(int selection)
        {
            double scaleFactor = 1;
            if (plDoc.m_intFEAType == 0)
            {
                if (plDoc.m_blNoGravityApplied)
                {
                    scaleFactor = defMeshView.m_dbScaleFactorDyn;
                }
                else
                {
                    if (plDoc.m_blRemovePileAndRigidLinks == true || plDoc.m_blShearBeamAnalysis)
                    {
                        if (selection == 0)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav0;
                        }
                        else
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorDyn;
                        }
                    }
                    else
                    {
                        if (selection == 0)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav0;
                        }
                        else if (selection == 1)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav;
                        }
                        else if (selection == 2)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorDyn;
                        }
                    }
                }
            }
            else if (plDoc.m_intFEAType == 1)
            {
                scaleFactor = defMeshView.m_dbScaleFactorDyn;
            }
            else if (plDoc.m_intFEAType == 2 || plDoc.m_intFEAType == 3)
            {
                if (plDoc.m_blNoGravityApplied)
                {
                    scaleFactor = defMeshView.m_dbScaleFactorDyn;
                }
                else
                {
                    if (plDoc.m_blRemovePileAndRigidLinks == true || plDoc.m_blShearBeamAnalysis)
                    {
                        if (selection == 0)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav0;
                        }
                        else
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorDyn;
                        }
                    }
                    else
                    {
                        if (selection == 0)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav0;
                        }
                        else if (selection == 1)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorGrav;
                        }
                        else if (selection == 2)
                        {
                            scaleFactor = defMeshView.m_dbScaleFactorDyn;
                        }
                    }
                }
            }
            return scaleFactor;
        }

        // Spinner
        private void sbtCurrStep_Spin(object sender, SpinEventArgs e)
        {
            // The spinner shows the step as its Content, so the cast assumes an int was stored
            // there, as the slider and timer handlers do.
            var spinner = (ButtonSpinner) sender;
            var value = (int) spinner.Content;
            var newValue = value;
            if (e.Direction == SpinDirection.Increase)
            {
                newValue++;
            }
            else
            {
                newValue--;
            }
            // The lowest step is 0, or 1 in modal runs, and the highest is m_intNumOutSteps - 1; a
            // move outside this range is dropped and leaves everything unchanged.
            var nStep = 0;
            if (plDoc.m_intFEAType == 1)
            {
                nStep = 1;
            }
            if (newValue >= nStep && newValue < plDoc.m_intNumOutSteps)
            {
                spinner.Content = newValue;
                defMeshData.CurrentStep = newValue;
                m_intCurrStep = newValue;
            }
        }

        /// <summary>
        /// Typing into the spinner does not parse the typed text: it takes the current Content and
        /// writes it back, with the same bounds check, into the spinner, defMeshData and
        /// m_intCurrStep.
        /// </summary>
        private void sbtCurrStep_TextInput(object sender, TextCompositionEventArgs e)
        {
            var spinner = (ButtonSpinner) sender;
            var value = (int) spinner.Content;
            var newValue = value;
            var nStep = 0;
            if (plDoc.m_intFEAType == 1)
            {
                nStep = 1;
            }
            if (newValue >= nStep && newValue < plDoc.m_intNumOutSteps)
            {
                spinner.Content = newValue;
                defMeshData.CurrentStep = newValue;
                m_intCurrStep = newValue;
            }
        }
    }
}
