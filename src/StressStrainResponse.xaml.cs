/*
 * Lets the user edit soil-material parameters, runs a one-element OpenSees test for each
 * confinement level and plots the response. Window_Loaded copies the public m_ fields into the
 * bound StressStrainResponseData strings, so those fields must be set before the window loads. It
 * then calls Recalculate and updatePlot. Recalculate writes OneEle.tcl through CreateTclFile and
 * WriteFile for each level and runs openSees.exe in plDoc.m_strTempFolder. CreateBackboneFiles
 * then parses the recorder files into X1 and Backbone1. updatePlot selects columns by
 * m_intSoilResponseType, builds the m_strData text, feeds the plot model and flattens its series
 * into Points, m_x and m_y for report export. btnOK validates with CheckValid and copies the text
 * boxes back into the public fields through UItoData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;


namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for StressStrainResponse.xaml
    /// </summary>
    public partial class StressStrainResponse : Window
    {
        /// <summary>
        /// Two-column text for the current plot, rebuilt by updatePlot and handed to the ViewData
        /// dialog. Confinement blocks are separated by a title line and a blank line.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Together with m_blUse3DElement and m_blUseUPElement, this flag picks the node layout,
        /// fixities, tied DOFs, loads and element command that WriteFile emits. The constructor
        /// sets plane strain, 2D and u-p.
        /// </summary>
        private bool m_blIsPlainStrain = true;
        private bool m_blUse3DElement = false;
        /// <summary>
        /// When true, WriteFile builds the model with one extra DOF per node (ndf 3 in 2D, 4 in 3D)
        /// and emits the 9_4_QuadUP or brickUP element. When false, it emits quad or stdBrick.
        /// </summary>
        private bool m_blUseUPElement = true;
        /// <summary>
        /// Fixed at 0 by the constructor. updatePlot returns early only when this or m_intDistance
        /// is negative.
        /// </summary>
        private readonly int m_intDepth;
        private int m_intDistance;
        private int m_intSoilResponseDirection;
        /// <summary>
        /// Serves as the window's DataContext; the text boxes and plot bind to its string
        /// properties. Values pass through it as strings and are converted back by UItoData.
        /// </summary>
        StressStrainResponseData stressStrainResponseData;
        /// <summary>
        /// For U-Sand1A and U-Clay1 only, Window_Loaded hides the OK button and renames Cancel to
        /// "Close" when this is set, so edits cannot be saved.
        /// </summary>
        public bool m_blBuiltinMaterial = false;



        /// <summary>
        /// Backbone strain per yield surface, filled from the last backbone-recorder record; sized
        /// to nys in CreateBackboneFiles.
        /// </summary>
        private double[] bbStrain;
        /// <summary>
        /// Confinement per analysis run, indexed by iConf in WriteFile. Recalculate rebuilds it
        /// from the ConfinementLevels text, listing each level twice (undrained, then drained) when
        /// both boxes are checked.
        /// </summary>
        public double[] m_dbConfinementLevels;
        /// <summary>
        /// Mean confinement per output step (negated average of the three normal stresses), stored
        /// in X1 column 2.
        /// </summary>
        private double[] conf;


        /// <summary>
        /// Horizontal and vertical displacement of the monitored top node per step, measured from
        /// its state at the end of consolidation.
        /// </summary>
        private double[] hDisp;
        private double[] hStress;
        /// <summary>
        /// Point count and coordinate arrays that btnAddtoReport passes to createGNUPLOTeps.
        /// updatePlot rebuilds them from the plotted series, with undefined points between curves.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Holds the x and y axis titles for the EPS export. Window_Loaded allocates it before
        /// updatePlot writes to it.
        /// </summary>
        private string[] m_axisLabel;
        /// <summary>
        /// When set and m_intNumModulusReductionCurvePoints is positive, the material gets the user
        /// curve via WriteBackboneCurve instead of $nys. The same condition sizes the backbone
        /// arrays. When clear, the modulus-reduction tab is collapsed.
        /// </summary>
        public bool m_blActivateUserDefinedBackboneCurve = false;
        private bool m_blIsModified;
        private bool m_blLinearAnalysis = false;
        private bool m_blLoaded;
        /// <summary>
        /// Input bulk modulus for display. WriteFile overwrites it with the value derived from Gmax
        /// and a Poisson's ratio of 0.49 before writing B.
        /// </summary>
        public double m_dbBulkModulus;
        public double m_dbC1;
        public double m_dbC3;

        public double m_dbCohesion;
        public double m_dbCombinedBulkModulus;
        public double m_dbD1;
        public double m_dbD2;
        public double m_dbFluidMassDensity;


        public double m_dbFrictionAngle;
        /// <summary>
        /// Horizontal and vertical permeability. WriteFile uses them only when neither the drained
        /// nor the undrained box is checked; otherwise fixed values replace them.
        /// </summary>
        public double m_dbHorizontalPermeability = 1;

        public double m_dbLiq1;
        public double m_dbLiq2;
        public double m_dbLiq3;



        /// <summary>
        /// Window_Loaded scales this by 0.2248 when m_intUnit is 1, and it does so on every load.
        /// </summary>
        private double m_dbLoadIncrement = 1.0;


        public double m_dbMassDensity;
        private double m_dbMaxDispAtElementTop = 0.2;
        /// <summary>
        /// Curve values written into the material command when the user-defined backbone is active.
        /// </summary>
        public double[] m_dbModulusReductionCurve;

        public double m_dbPTAngle;
        public double m_dbPeakShearStrain;
        public double m_dbPoissonsRatio;
        public double m_dbPressureCoeff;


        public double m_dbReferencePressure;
        public double m_dbShearModulus;
        public double m_dbVerticalPermeability = 1;
        private string m_figTitle;
        private int m_intLocation;

        public int m_intNumModulusReductionCurvePoints;
        /// <summary>
        /// Starts at 100, but CreateBackboneFiles replaces it with the number of output records
        /// read. The progress total that WriteFile writes on the next run uses that count.
        /// </summary>
        private int m_intNumOfSteps = 100;
        private int m_intNumOfOutputSteps;
        /// <summary>
        /// Count of yield surfaces written as $nys. It also sets how many strain/modulus pairs are
        /// read from the backbone record when no user curve is active.
        /// </summary>
        public int m_intNumOfYieldSurfaces;


        /// <summary>
        /// Selects the material command in WriteFile: 0 gives PressureIndependMultiYield, 1 gives
        /// PressureDependMultiYield and 2 gives PressureDependMultiYield02 (or the 02Res variant).
        /// Type 0 also limits the default confinement text to one level.
        /// </summary>
        public int m_intSoilModelType;
        /// <summary>
        /// Plot selector: 0 is backbone, 1 shear stress vs strain, 2 shear stress vs confinement, 3
        /// volumetric strain, 4 and 5 horizontal and vertical displacement, 6 and 7 horizontal and
        /// vertical normal stress. Columns 1 to 7 of X1 line up with types 1 to 7, except that type
        /// 2 plots column 2 against column 1.
        /// </summary>
        private int m_intSoilResponseType;
        /// <summary>
        /// Material variant: 0 U-Sand1A, 1 U-Sand1B, 2 U-Clay1, 3 U-Clay2, 4 U-Sand2A, 5 U-Sand2B.
        /// It controls the window title and the hidden tabs, forces a phase-transformation angle of
        /// 85 for 1 and 5, and decides whether Poisson's ratio is recomputed from B and G.
        /// </summary>
        public int m_intUSoilType;
        /// <summary>
        /// Unit system for the generated script and parsed results. When 1, inputs are wrapped in
        /// conversion expressions and results are converted to psf and inches. Labels follow
        /// plDoc.m_intUnit instead.
        /// </summary>
        public int m_intUnit;


        /// <summary>
        /// Not read by any of the methods shown here.
        /// </summary>
        public int m_number_points;



        public string m_strModulusReductionCurve;

        private string m_strTempFolder;


        private double[] m_x;
        private double[] m_y;
        public OpenSeesPLMainWindow mainWindow;

        /// <summary>
        /// Number of backbone points: the user-curve point count when active, otherwise the
        /// yield-surface count. Backbone1 rows are nys plus 2.
        /// </summary>
        private int nys;


        /// <summary>
        /// Octahedral shear stress and strain per output step, in percent for strain. They are
        /// computed but not copied into X1.
        /// </summary>
        private double[] octStrain;

        private double[] octStress;
        public OxyPlotData oxyPlotData;



        /// <summary>
        /// Owning document; supplies the temp and model folders, the unit flag, conversion factors,
        /// the executable path and the report session.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        private double[] secantModulus;




        private double[] vDisp;
        private double[] vStress;
        private double[] volStrain;
        private double[] volStrain0;
        private double[] xzStrain;
        private double[] xzStress;

        /// <summary>
        /// One matrix per confinement run. Rows are output steps and there are 8 columns: shear
        /// strain %, shear stress, confinement, volumetric strain %, horizontal disp, vertical
        /// disp, horizontal stress, vertical stress. Rows are allocated from the raw line count of
        /// the strain file, so trailing rows can stay zero.
        /// </summary>
        public double[][,] X1;
        /// <summary>
        /// One matrix per confinement run with nys plus 2 rows of (strain %, stress). The rows are
        /// the origin, one row per yield surface and a final extension row.
        /// </summary>
        public double[][,] Backbone1;
        /// <summary>
        /// Legend and data-file title per run, such as "100 kPa Undrained".
        /// </summary>
        public string[] Title1;

        /// <summary>
        /// Selects PressureDependMultiYield02Res and adds the dTmax, vVucetic, cRule, peakShear and
        /// residualShear variables and arguments.
        /// </summary>
        public bool m_blPDMY02Res;
        public int m_USand2A_AdvancedPar_dTmax;
        public double m_USand2A_AdvancedPar_vVucetic;
        public bool contractRule;
        public double m_USand2A_AdvancedPar_peakShear;
        public double m_USand2A_AdvancedPar_ResidualShear;

        public double m_dbDisplacementIncrementPerSecond;
        public double m_dbComputationTime;
        public double m_dbStrainIncrementPerSecond;
        /// <summary>
        /// Target shear strain as a fraction. The UI shows it times 100, the script loop stops when
        /// it is reached, and updatePlot stops each listing just past it.
        /// </summary>
        public double m_dbLevelOfShearStrain;

        /// <summary>
        /// Set by Recalculate when both drained and undrained are checked. WriteFile then treats
        /// even iConf as undrained and odd as drained.
        /// </summary>
        private bool m_blDrainedAndUndrained;



        public StressStrainResponse()
        {
            // Builds the XAML controls before any field is pushed into them.
            InitializeComponent();

            m_intSoilResponseType = 1;
            m_intSoilResponseDirection = 0;
            m_intLocation = 0;
            m_intDistance = 0;
            m_intDepth = 0;

            m_blLoaded = false;

            // Points is bound through stressStrainResponseData, so it must exist before the data
            // object is assigned as DataContext.
            Points = new List<DataPoint>();

            oxyModel.PlotAreaBackground = Brushes.White;

            m_blPDMY02Res = false;

            m_blLinearAnalysis = false;

            m_dbHorizontalPermeability = 1.0;
            m_dbVerticalPermeability = 1.0;
            m_dbFluidMassDensity = 0.01;

            m_intNumOfSteps = 100;
            m_dbLoadIncrement = 1.0;
            m_dbDisplacementIncrementPerSecond = 0.001;
            m_dbComputationTime = 1;

            m_dbStrainIncrementPerSecond = 0.01;
            m_dbLevelOfShearStrain = 0.01;
            m_dbMaxDispAtElementTop = 0.2;

            m_intUnit = 0;
            m_intSoilModelType = 0;
            m_blUseUPElement = true;

            m_blIsPlainStrain = true;
            m_blUse3DElement = false;

            m_blBuiltinMaterial = false;

            // Placeholder strings shown until Window_Loaded replaces every one of them with the
            // caller's field values.
            stressStrainResponseData = new StressStrainResponseData();
            stressStrainResponseData.MassDensity = "2";
            stressStrainResponseData.MeanConfinement = "80";
            stressStrainResponseData.ConfinementDependenceCoeff = "0.5";
            stressStrainResponseData.Gmax = "1e+5";
            stressStrainResponseData.Bmax = "3e+5";
            stressStrainResponseData.PeakShearStrain = "10";
            stressStrainResponseData.FrictionAngle = "35";
            stressStrainResponseData.FluidMassDensity = "1";

            stressStrainResponseData.CombinedBulkModulus = "2.2e+6";
            stressStrainResponseData.HorizontalPermeability = "1e-4";
            stressStrainResponseData.VerticalPermeability = "1e-4";

            stressStrainResponseData.PhaseTransformationAngle = "30";
            stressStrainResponseData.ContrationParameter = "0";
            stressStrainResponseData.DilationParameter1 = "0";
            stressStrainResponseData.DilationParameter2 = "0";

            stressStrainResponseData.LiquefactionParameter1 = "0";
            stressStrainResponseData.LiquefactionParameter2 = "0";
            stressStrainResponseData.LiquefactionParameter3 = "0";

            stressStrainResponseData.Cohesion = "75";
            stressStrainResponseData.NumberOfYieldSurfaces = "20";
            stressStrainResponseData.ContrationParameter3 = "0";

            stressStrainResponseData.NumberOfSteps = m_intNumOfSteps.ToString();
            stressStrainResponseData.LoadIncrementPerStep = m_dbLoadIncrement.ToString();
            stressStrainResponseData.DisplacementIncrementPerSecond = m_dbDisplacementIncrementPerSecond.ToString();
            stressStrainResponseData.ComputationTime = m_dbComputationTime.ToString();

            // Strain fields are held as fractions but shown in percent, so 0.01 appears as "1".
            // UItoData divides by 100 on the way back.
            stressStrainResponseData.StrainIncrementPerSecond = (m_dbStrainIncrementPerSecond * 100).ToString();
            stressStrainResponseData.LevelOfShearStrain = (m_dbLevelOfShearStrain * 100).ToString();

            // m_strModulusReductionCurve has not been assigned yet, so this starts out null.
            stressStrainResponseData.ModulusReductionCurve = m_strModulusReductionCurve;
            stressStrainResponseData.Points = Points;
            stressStrainResponseData.oxyLinePlotDynamicModelData = new OxyLinePlotDynamicModelData();

            stressStrainResponseData.ConfinementLevels = "100";


            DataContext = stressStrainResponseData;

            // Default levels used only until Recalculate rebuilds the array from the
            // ConfinementLevels text.
            m_dbConfinementLevels = new double[2] { 100, 50 };
        }

        public IList<DataPoint> Points { get; private set; }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model still lets the user view and recalculate, but disables saving.
            btnOK.IsEnabled = (!plDoc.m_blModelLocked);

            // Setting Hidden and then Collapsed leaves the tab collapsed, so it takes no space in
            // the tab strip.
            if (!m_blActivateUserDefinedBackboneCurve)
            {
                tabModulusReductionCurve.Visibility = Visibility.Hidden;
                tabModulusReductionCurve.Visibility = Visibility.Collapsed;
            }

            // Each branch names the variant in the title and collapses the tabs whose parameters
            // that variant does not use. U-Sand2A (4) keeps every tab.
            if (m_intUSoilType == 0)  //U-sand
            {
                if (m_blBuiltinMaterial)
                {
                    Title += " (Built-in Cohesionless Material)";
                    btnOK.Visibility = Visibility.Hidden;
                    btnOK.Visibility = Visibility.Collapsed;
                    btnCancel.Content = "Close";
                }
                else
                {
                    Title += " (U-Sand1A)";
                }

                this.pnlContractionParameter3.Visibility = Visibility.Hidden;
                this.pnlContractionParameter3.Visibility = Visibility.Collapsed;
            }
            else if (m_intUSoilType == 1)  // u-Sand1B
            {
                Title += " (U-Sand1B)";

                this.tabFluidProperties.Visibility = Visibility.Hidden;
                this.tabFluidProperties.Visibility = Visibility.Collapsed;
                this.tabDilatancyProperties.Visibility = Visibility.Hidden;
                this.tabDilatancyProperties.Visibility = Visibility.Collapsed;
                this.tabLiquefactionProperties.Visibility = Visibility.Hidden;
                this.tabLiquefactionProperties.Visibility = Visibility.Collapsed;
            }
            else if (m_intUSoilType == 2)//U-Clay1
            {
                if (m_blBuiltinMaterial)
                {
                    Title += " (Built-in Cohesionsive Material)";
                    btnOK.Visibility = Visibility.Hidden;
                    btnOK.Visibility = Visibility.Collapsed;
                    btnCancel.Content = "Close";
                }
                else
                {
                    Title += " (U-Clay1)";
                }

                this.tabDilatancyProperties.Visibility = Visibility.Hidden;
                this.tabDilatancyProperties.Visibility = Visibility.Collapsed;
                this.tabLiquefactionProperties.Visibility = Visibility.Hidden;
                this.tabLiquefactionProperties.Visibility = Visibility.Collapsed;
            }
            else if (m_intUSoilType == 3)//U-Clay2
            {
                Title += " (U-Clay2)";

                this.tabFluidProperties.Visibility = Visibility.Hidden;
                this.tabFluidProperties.Visibility = Visibility.Collapsed;
                this.tabDilatancyProperties.Visibility = Visibility.Hidden;
                this.tabDilatancyProperties.Visibility = Visibility.Collapsed;
                this.tabLiquefactionProperties.Visibility = Visibility.Hidden;
                this.tabLiquefactionProperties.Visibility = Visibility.Collapsed;
            }
            else if (m_intUSoilType == 4)//PDMY02
            {
                Title += " (U-Sand2A)";
            }
            else if (m_intUSoilType == 5)
            {
                Title += " (U-Sand2B)";

                this.tabFluidProperties.Visibility = Visibility.Hidden;
                this.tabFluidProperties.Visibility = Visibility.Collapsed;
                this.tabDilatancyProperties.Visibility = Visibility.Hidden;
                this.tabDilatancyProperties.Visibility = Visibility.Collapsed;
                this.tabLiquefactionProperties.Visibility = Visibility.Hidden;
                this.tabLiquefactionProperties.Visibility = Visibility.Collapsed;
            }

            // Pushes the caller's numeric fields into the bound strings. This is why every public
            // material field must be set before the window is shown.
            stressStrainResponseData.MassDensity = m_dbMassDensity.ToString();
            stressStrainResponseData.MeanConfinement = m_dbReferencePressure.ToString();
            stressStrainResponseData.ConfinementDependenceCoeff = m_dbPressureCoeff.ToString();
            stressStrainResponseData.Gmax = m_dbShearModulus.ToString();
            stressStrainResponseData.Bmax = m_dbBulkModulus.ToString();
            stressStrainResponseData.PeakShearStrain = m_dbPeakShearStrain.ToString();
            stressStrainResponseData.FrictionAngle = m_dbFrictionAngle.ToString();
            stressStrainResponseData.FluidMassDensity = m_dbFluidMassDensity.ToString();

            stressStrainResponseData.CombinedBulkModulus = m_dbCombinedBulkModulus.ToString();
            stressStrainResponseData.HorizontalPermeability = m_dbHorizontalPermeability.ToString();
            stressStrainResponseData.VerticalPermeability = m_dbVerticalPermeability.ToString();

            stressStrainResponseData.PhaseTransformationAngle = m_dbPTAngle.ToString();
            stressStrainResponseData.ContrationParameter = m_dbC1.ToString();
            stressStrainResponseData.DilationParameter1 = m_dbD1.ToString();
            stressStrainResponseData.DilationParameter2 = m_dbD2.ToString();

            stressStrainResponseData.LiquefactionParameter1 = m_dbLiq1.ToString();
            stressStrainResponseData.LiquefactionParameter2 = m_dbLiq2.ToString();
            stressStrainResponseData.LiquefactionParameter3 = m_dbLiq3.ToString();

            stressStrainResponseData.Cohesion = m_dbCohesion.ToString();
            stressStrainResponseData.NumberOfYieldSurfaces = m_intNumOfYieldSurfaces.ToString();
            stressStrainResponseData.ContrationParameter3 = m_dbC3.ToString();

            stressStrainResponseData.NumberOfSteps = m_intNumOfSteps.ToString();
            // This conversion is applied to the field itself, so each load multiplies the stored
            // value again.
            if (m_intUnit == 1)
            {
                m_dbLoadIncrement = m_dbLoadIncrement * 0.2248;
            }
            stressStrainResponseData.LoadIncrementPerStep = m_dbLoadIncrement.ToString();
            stressStrainResponseData.DisplacementIncrementPerSecond = m_dbDisplacementIncrementPerSecond.ToString();
            stressStrainResponseData.ComputationTime = m_dbComputationTime.ToString();

            stressStrainResponseData.ModulusReductionCurve = m_strModulusReductionCurve;

            // Builds the default confinement text from the reference pressure. For example, 80
            // gives "80 40" for model types 1 and 2, and just "80" for type 0 because the loop
            // breaks after the first level.
            double[] dbConfMultiplers = new double[2] { 1.0, 0.5 };
            string conf = "";
            for (int i = 0; i < dbConfMultiplers.GetLength(0); i++)
            {
                conf += string.Format("{0:g4}", m_dbReferencePressure * dbConfMultiplers[i]);

                if (this.m_intSoilModelType == 0)
                {
                    break;
                }
                if (i < dbConfMultiplers.GetLength(0) - 1)
                {
                    conf += " ";
                }
            }
            stressStrainResponseData.ConfinementLevels = conf;


            // Unit suffixes for labels follow plDoc.m_intUnit: SI uses Mg/m3, kPa and m/s, and
            // imperial uses pcf, ksi for moduli, psi for pressures and ft/s.
            string unit0 = "";
            string unit1 = "";
            string unit2 = "";
            string unit3 = "";
            if (plDoc.m_intUnit == 0)
            {
                unit0 = "[Mg/m3]";
                unit1 = "[kPa]";
                unit2 = "[kPa]";
                unit3 = "[m/s]";
            }
            else
            {
                unit0 = "[pcf]";
                unit1 = "[ksi]";
                unit2 = "[psi]";
                unit3 = "[ft/s]";
            }

            lblMassDensityUnit.Content = unit0;
            lblMeanConfinementUnit.Content = unit2;
            lblGmaxUnit.Content = unit1;
            lblBmaxUnit.Content = unit1;
            lblLiquefactionParameter1Unit.Content = unit2;

            lblFluidMassDensityUnit.Content = unit0;
            lblCombinedBulkModulusUnit.Content = unit1;
            lblHorizontalPermeabilityUnit.Content = unit3;
            lblVerticalPermeabilityUnit.Content = unit3;

            lblCohesionUnit.Content = unit2;

            m_axisLabel = new string[2];
            if (plDoc.m_intUnit == 1)
            {
                grpConfinement.Header = "Confinement Levels [psi]";
            }
            // Disables the strain-rate inputs when either drainage box is checked, because
            // WriteFile then uses fixed rates.
            pnlStrainIncrement.IsEnabled = (!(bool)chkUndrained.IsChecked) && (!(bool)chkDrained.IsChecked);

            m_intLocation = 0;

            // Runs the analyses before drawing: updatePlot reads X1, Backbone1 and Title1, which
            // only Recalculate fills.
            Recalculate();
            updatePlot();

            // From here on, radio-button changes trigger replotting.
            m_blLoaded = true;
        }

        private void updatePlot()
        {
            // Guards against negative location indices, which never occur with the values set in
            // the constructor.
            if (m_intDistance < 0 || m_intDepth < 0)
            {
                return;
            }

            int type = m_intSoilResponseType;

            string axisTitle0 = "";
            string axisUnit0 = "";
            string axisTitle1 = "";
            string axisUnit1 = "";
            // This test stands apart from the else-if chain below, so type 0 sets the backbone
            // titles and matches none of the later branches.
            if (type == 0)
            {
                axisTitle0 = "Shear Stress";
                axisUnit0 = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(psf)";
                }
                axisTitle1 = "Shear Strain";
                axisUnit1 = "(%)";
            }
            if (type == 1)
            {
                axisTitle0 = "Shear Stress xz";
                axisUnit0 = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(psf)";
                }

                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }
            else if (type == 2)
            {
                axisTitle0 = "Shear Stress xz";
                axisUnit0 = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(psf)";
                }
                axisTitle1 = "Confinement";
                // Confinement shares the stress unit, so both axes read kPa or psf.
                axisUnit1 = axisUnit0;
            }
            else if (type == 3)
            {
                axisTitle0 = "Volumetric Strain";
                axisUnit0 = "(%)";
                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }
            else if (type == 4)
            {
                axisTitle0 = "Horizontal Displacement";
                axisUnit0 = "(m)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(in)";
                }
                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }
            else if (type == 5)
            {
                axisTitle0 = "Vertical Displacement";
                axisUnit0 = "(m)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(in)";
                }
                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }
            else if (type == 6)
            {
                axisTitle0 = "Horizontal Stress";
                axisUnit0 = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(psf)";
                }
                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }
            else if (type == 7)
            {
                axisTitle0 = "Vertical Stress";
                axisUnit0 = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    axisUnit0 = "(psf)";
                }

                axisTitle1 = "Shear Strain γ xz";
                axisUnit1 = "(%)";
            }


            // Axis strings are shared by the live plot, the bound titles and the EPS export.
            string yAxis = string.Format("{0} {1}", axisTitle0, axisUnit0);
            string xAxis = string.Format("{0} {1}", axisTitle1, axisUnit1);

            stressStrainResponseData.oxyLinePlotDynamicModelData.SetUpModel(xAxis, yAxis);

            stressStrainResponseData.XTitle = xAxis;
            stressStrainResponseData.YTitle = yAxis;

            m_axisLabel[0] = xAxis;
            m_axisLabel[1] = yAxis;

            // The figure title is built from the y-axis quantity, e.g. "Shear Stress xz Response
            // Time History".
            m_figTitle = axisTitle0 + " Response Time History";

            // A fresh list replaces the one bound earlier. It is reassigned to the data object
            // below so bindings see the new instance.
            Points = new List<DataPoint>();


            int intType = this.m_intSoilResponseType;
            m_strData = "";
            stressStrainResponseData.oxyLinePlotDynamicModelData.ResetSeries();
            stressStrainResponseData.Points = this.Points;
            int i, k;
            // Backbone text comes only from the first run's curve, Backbone1[0], even when several
            // confinements were computed.
            if (m_intSoilResponseType == 0)
            {
                for (k = 0; k < this.Backbone1[0].GetLength(0); k++)
                {
                    m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.Backbone1[0][k, 0], this.Backbone1[0][k, 1]);
                }
            }
            else
            {
                // Lists each confinement run in turn; the title line is added only when there is
                // more than one run.
                for (i = 0; i < this.X1.GetLength(0); i++)
                {
                    if (this.X1.GetLength(0) > 1)
                    {
                        m_strData += string.Format("{0}\r\n", Title1[i]);
                    }
                    // Column 0 (shear strain %) is the x value for every type except 2, which
                    // pairs confinement with shear stress.
                    if (intType == 1)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 1]);
                            // Stops each run's listing after the first row whose strain exceeds
                            // the target percent, and includes that row. For example, with a 1%
                            // target and strains 0.5, 0.98, 1.02, 1.3, three rows are written.
                            if(this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 2)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 2], this.X1[i][k, 1]);
                            // The cut-off still tests shear strain in column 0, even though
                            // confinement is the written x value.
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 3)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 3]);
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 4)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 4]);
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 5)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 5]);
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 6)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 6]);
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    else if (intType == 7)
                    {
                        for (k = 0; k < this.X1[i].GetLength(0); k++)
                        {
                            m_strData += string.Format("{0:g6}  {1:g6}\r\n", this.X1[i][k, 0], this.X1[i][k, 7]);
                            if (this.X1[i][k, 0] > this.m_dbLevelOfShearStrain * 100)
                            {
                                break;
                            }
                        }
                    }
                    // Inserts a blank line between runs, but not after the last one.
                    if ((this.X1.GetLength(0) > 1) && (i < (this.X1.GetLength(0) - 1)))
                    {
                        m_strData += string.Format("\r\n", new object[0]);
                    }
                }
            }
            //Stress/strain for response history, backbone and data file
            stressStrainResponseData.oxyLinePlotDynamicModelData.LoadData(this.m_intSoilResponseType, this.X1, this.Backbone1, this.Title1, this.m_dbLevelOfShearStrain * 100);
            //Plotted curves for Add to Report, an undefined point between two curves
            foreach (OxyPlot.Series.LineSeries lnser in stressStrainResponseData.oxyLinePlotDynamicModelData.PlotModel.Series)
            {
                // A DataPoint.Undefined is placed between consecutive series so the exported
                // single polyline breaks between curves instead of joining them.
                if (Points.Count > 0) Points.Add(DataPoint.Undefined);
                foreach (DataPoint pt in lnser.Points) Points.Add(pt);
            }
            // Copies the flattened points into plain arrays, because createGNUPLOTeps takes x and
            // y arrays with a count.
            m_N = Points.Count;
            m_x = new double[m_N];
            m_y = new double[m_N];
            for (i = 0; i < m_N; i++)
            {
                m_x[i] = Points[i].X;
                m_y[i] = Points[i].Y;
            }
            oxyModel.InvalidatePlot(true);
        }



        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores check events until Window_Loaded completes; before that, X1 and m_axisLabel
            // are not ready for updatePlot.
            if (!m_blLoaded)
            {
                return;
            }

            // This is a really helpful code to determine what radiobutton
            // was checked/unchecked.
            RadioButton radiobutton = sender as RadioButton;

            if (radiobutton != null)
            {
                // Matches the uppercased button text. The first test that matches wins, so a label
                // containing both CONFINEMENT and SHEAR STRESS selects type 2. Text matching none
                // of the tests leaves the previous type and replots it.
                string strTitle = radiobutton.Content.ToString().ToUpper();
                if (strTitle.IndexOf("BACKBONE") != -1)
                {
                    m_intSoilResponseType = 0;
                }
                else if (strTitle.IndexOf("CONFINEMENT") != -1)
                {
                    m_intSoilResponseType = 2;
                }
                else if (strTitle.IndexOf("SHEAR STRESS") != -1)
                {
                    m_intSoilResponseType = 1;
                }
                else if (strTitle.IndexOf("VOLUMETRIC") != -1)
                {
                    m_intSoilResponseType = 3;
                }
                else if (strTitle.IndexOf("HORIZONTAL DISP") != -1)
                {
                    m_intSoilResponseType = 4;
                }
                else if (strTitle.IndexOf("VERTICAL DISP") != -1)
                {
                    m_intSoilResponseType = 5;
                }
                else if (strTitle.IndexOf("HORIZONTAL NORMAL STRESS") != -1)
                {
                    m_intSoilResponseType = 6;
                }
                else if (strTitle.IndexOf("VERTICAL NORMAL STRESS") != -1)
                {
                    m_intSoilResponseType = 7;
                }
                updatePlot();
            }

        }


        /// <summary>
        /// Tries to convert each material-property text box in turn and returns false at the first
        /// one that throws. An empty box or text that the current culture can't parse fails.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtMassDensity.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtMeanConfinement.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtConfinementDependenceCoeff.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtGmax.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtBmax.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtPeakShearStrain.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtFrictionAngle.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtFluidMassDensity.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtCombinedBulkModulus.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtHorizontalPermeability.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtVerticalPermeability.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtPhaseTransformationAngle.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtContrationParameter.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtDilationParameter1.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtDilationParameter2.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtLiquefactionParameter1.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtLiquefactionParameter2.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtLiquefactionParameter3.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtCohesion.Text);
            }
            catch
            {
                return false;
            }
            try
            {
                // The yield-surface count must parse as a whole number, so "20.0" is rejected
                // here.
                Convert.ToInt32(this.txtNumberOfYieldSurfaces.Text);
            }
            catch
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtContrationParameter3.Text);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the text boxes into the public fields. Callers run CheckValid first, because any
        /// unparsable value here would throw.
        /// </summary>
        private void UItoData()
        {
            m_dbMassDensity = Convert.ToDouble(this.txtMassDensity.Text);

            m_dbReferencePressure = Convert.ToDouble(this.txtMeanConfinement.Text);
            m_dbPressureCoeff = Convert.ToDouble(this.txtConfinementDependenceCoeff.Text);

            m_dbShearModulus = Convert.ToDouble(this.txtGmax.Text);
            m_dbBulkModulus = Convert.ToDouble(this.txtBmax.Text);
            m_dbPeakShearStrain = Convert.ToDouble(this.txtPeakShearStrain.Text);
            m_dbFrictionAngle = Convert.ToDouble(this.txtFrictionAngle.Text);
            m_dbFluidMassDensity = Convert.ToDouble(this.txtFluidMassDensity.Text);

            m_dbCombinedBulkModulus = Convert.ToDouble(this.txtCombinedBulkModulus.Text);
            m_dbHorizontalPermeability = Convert.ToDouble(this.txtHorizontalPermeability.Text);
            m_dbVerticalPermeability = Convert.ToDouble(this.txtVerticalPermeability.Text);

            m_dbPTAngle = Convert.ToDouble(this.txtPhaseTransformationAngle.Text);
            m_dbC1 = Convert.ToDouble(this.txtContrationParameter.Text);
            m_dbD1 = Convert.ToDouble(this.txtDilationParameter1.Text);
            m_dbD2 = Convert.ToDouble(this.txtDilationParameter2.Text);

            m_dbLiq1 = Convert.ToDouble(this.txtLiquefactionParameter1.Text);
            m_dbLiq2 = Convert.ToDouble(this.txtLiquefactionParameter2.Text);
            m_dbLiq3 = Convert.ToDouble(this.txtLiquefactionParameter3.Text);

            m_dbCohesion = Convert.ToDouble(this.txtCohesion.Text);
            m_intNumOfYieldSurfaces = Convert.ToInt32(this.txtNumberOfYieldSurfaces.Text);
            m_dbC3 = Convert.ToDouble(this.txtContrationParameter3.Text);

            // The percent inputs are stored as fractions, e.g. "1" becomes 0.01. WriteFile and
            // updatePlot rely on that scale.
            m_dbLevelOfShearStrain = Convert.ToDouble(this.txtLevelOfShearStrain.Text) / 100.0;
            m_dbStrainIncrementPerSecond = Convert.ToDouble(this.txtStrainIncrementPerSecond.Text) / 100.0;

            // The raw curve text is kept as entered; m_dbModulusReductionCurve is not rebuilt from
            // it here.
            m_strModulusReductionCurve = this.txtModulusReductionCurve.Text;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text that updatePlot last built, so it reflects the selected response
            // type.
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;
            viewData.ShowDialog();
        }

        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            // Export needs an open report session: a report path plus live Word application and
            // document objects.
            if ((plDoc.m_strReportFileFullPath.Length == 0) || (plDoc.m_oWord == null) || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string strDir;

            // createGNUPLOTeps is called with the model's output folder as the current directory.
            // Afterwards the model folder, not the prior directory, is made current.
            strDir = plDoc.m_strModelFolder + @"\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;

            System.IO.Directory.SetCurrentDirectory(strDir);

            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle))
            {
                MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            System.IO.Directory.SetCurrentDirectory(plDoc.m_strModelFolder);

            return;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Brings the owner window forward on close; this requires Owner to have been set by
            // whoever opened this window.
            this.Owner.Activate();
        }

        /// <summary>
        /// Writes the whole Tcl script for one confinement run: units, variables, mesh, fixities,
        /// material, element, consolidation and plastic stages, recorders and a strain-controlled
        /// loop. iConf picks the confinement level and suffixes the output file names. The method
        /// returns true on every path shown.
        /// </summary>
        private bool WriteFile(StreamWriter fp, int iConf, int numConfLevels)
        {

            // Deletes the per-level output files first so CreateBackboneFiles cannot read a
            // previous run's results if this one fails early.
            fp.Write("# remove any existing old files so post-processing would not read wrong files\n");
            fp.Write("file delete disp_conf{0:d}.txt\n", iConf);
            fp.Write("file delete stress_conf{0:d}.txt\n", iConf);
            fp.Write("file delete strain_conf{0:d}.txt\n", iConf);

            fp.Write("# one element mesh;");
            if (this.m_intSoilModelType > 0)
            {
                fp.Write("#plastic pressure dependent material\n");
            }
            else
            {
                fp.Write("#plastic pressure independent material\n");
            }
            fp.Write("#plane strain,  single element, monotonic pushover.  \n");
            // SI runs give g directly. Imperial runs define base units in inches and kips plus the
            // conversion variables that the expressions below use.
            if (m_intUnit == 0)
            {
                fp.Write("#SI units (m, s, KN, ton)\n");
                fp.Write("set g 9.81\n");
            }
            else
            {
                fp.Write("# define UNITS ---------------------------------------------\n");
                fp.Write("# Modified from Jane Roe & John Doe, 2006\n");
                fp.Write("set in 1.;              # define basic units -- output units\n");
                fp.Write("set kip 1.;              # define basic units -- output units\n");
                fp.Write("set sec 1.;             # define basic units -- output units\n");

                fp.Write("set ft [expr 12.*$in];          # define engineering units\n");
                fp.Write("set ft2 [expr $ft*$ft];                 \n");
                fp.Write("set ft4 [expr $ft2*$ft2]; \n");
                fp.Write("set ksi [expr $kip/pow($in,2)];\n");
                fp.Write("set psi [expr $ksi/1000.];\n");
                fp.Write("set lbf [expr $psi*$in*$in];                    # pounds force\n");
                fp.Write("set pcf [expr $lbf/pow($ft,3)];         # pounds per cubic foot\n");
                fp.Write("set psf [expr $lbf/pow($ft,2)];         # pounds per square foot\n");
                fp.Write("set in2 [expr $in*$in];                                 # inch^2\n");
                fp.Write("set in4 [expr $in*$in*$in*$in];                 # inch^4\n");
                fp.Write("set g [expr 32.2*$ft/pow($sec,2)];      # gravitational acceleration\n");

                fp.Write("\n");
                fp.Write("set psfTokPa   4.788000e-002\n");
                fp.Write("set psiTokPa   6.894757e+000\n");
                fp.Write("set ksiTokPa   6.894757e+003\n");
                fp.Write("set ftTom   3.048000e-001\n");
                fp.Write("set inTom   2.540000e-002\n");
                fp.Write("set kipsTokN   4.448222e+000\n");
                fp.Write("set lbsTokN 4.448222e-3\n");
                fp.Write("set kipsftTokNm   1.355818e+000\n");
                fp.Write("set pcfToton_m3   1.601800e-002\n");
                fp.Write("\n");

                fp.Write("set kPaTopsf  [expr 1./$psfTokPa];\n");
                fp.Write("set kPaTopsi  [expr 1./$psiTokPa];\n");
                fp.Write("set kPaToksi  [expr 1./$ksiTokPa];\n");
                fp.Write("set mToft [expr 1./$ftTom];\n");
                fp.Write("set mToin [expr 1./$inTom];\n");
                fp.Write("set kNTokips [expr 1./$kipsTokN];  \n");
                fp.Write("set kNTolbs [expr 1./$lbsTokN];\n");
                fp.Write("set kNmTokipsft  [expr 1./$kipsftTokNm];\n");
                fp.Write("set ton_m3Topcf  [expr 1./$pcfToton_m3];\n");
                fp.Write("set kkg_m3Toslug_ft3 1.94055\n");
            }

            fp.Write("#\n");
            fp.Write("#         5     6   & 7 8 \n");
            fp.Write("#         ------- --> F  (loads applied to node 3)\n");
            fp.Write("#         |     |\n");
            fp.Write("#         |     |\n");
            fp.Write("#         |     |\n");
            fp.Write("#        1-------2   (nodes 1, 2, 3 and 4 fixed)\n");
            fp.Write("#         ^     ^\n");
            fp.Write("wipe\n");
            fp.Write("#\n");

            fp.Write("#some user defined variables\n");
            fp.Write("# \n");

            string temp = "";
            string temp0 = "";
            string temp1 = "";
            string temp2 = "";
            string temp3 = "";
            // In imperial mode, inputs are written as expressions such as "[expr 11.6*$psiTokPa]",
            // so the script works in kPa and metres. In SI the suffix is empty and the value is
            // written as is.
            if (m_intUnit == 1)
            {
                temp = @"*$pcfToton_m3";
                temp0 = @"*$ksiTokPa";
                temp1 = @"*$psiTokPa";
                temp2 = @"*$inTom";
                temp3 = @"*$ftTom";
            }

            fp.Write("set massDen  [expr {0:g}{1}]      ;# mass density\n", m_dbMassDensity, temp);
            fp.Write(string.Format("set massProportionalDamping   {0:g}\n", (double)0));
            fp.Write(string.Format("set InitStiffnessProportionalDamping {0:g}\n", (double)1));
            fp.Write("set fangle {0:g}         ;#friction angle\n", m_dbFrictionAngle);

            // U-Sand1B and U-Sand2B use a fixed phase-transformation angle of 85. The field itself
            // is overwritten, so the new value persists after this run.
            if ((m_intUSoilType == 1) || (m_intUSoilType == 5))
            {
                m_dbPTAngle = 85.0;
            }

            if (m_intSoilModelType > 0)
            {
                fp.Write("set ptangle {0:g}        ;#phase transformation angle\n", m_dbPTAngle);
            }
            fp.Write("set G  [expr    {0,15:e5}{1}]      ;#Shear modulus\n", m_dbShearModulus, temp0);

            // Derives B from G assuming Poisson's ratio 0.49: B = G·(2/3)·1.49/0.02 ≈ 49.67·G, so
            // G = 1e5 gives about 4.97e6. The result is stored in m_dbBulkModulus.
            m_dbPoissonsRatio = 0.49;
            m_dbBulkModulus = m_dbShearModulus * (2.0 / 3.0) * (1.0 + m_dbPoissonsRatio) / (1.0 - 2.0 * m_dbPoissonsRatio);
            fp.Write("set B   [expr   {0,15:e5}{1}]      ;#Modulus modulus\n", m_dbBulkModulus, temp0);

            // Peak shear strain is entered in percent, so 10 is written as 0.1.
            fp.Write("set rmax {0:g}\n", m_dbPeakShearStrain / 100.0);
            fp.Write("set refP [expr {0:g}{1}]\n", m_dbReferencePressure, temp1);
            fp.Write("set refPcoeff {0:g}\n", m_dbPressureCoeff);

            // Type 1 writes c1, d1, d2 and three liquefaction parameters. Type 2 writes c1, c3, d1
            // and d3, taking d3 from m_dbD2. Type 0 writes neither set.
            if (this.m_intSoilModelType == 1)
            {
                fp.Write("set c1 {0:g}\n", m_dbC1);
                fp.Write("set d1 {0:g}\n", m_dbD1);
                fp.Write("set d2 {0:g}\n", m_dbD2);
                fp.Write("set liq1 [expr {0:g}{1}]\n", m_dbLiq1, temp1);
                fp.Write("set liq2 {0:g}\n", m_dbLiq2);
                fp.Write("set liq3 {0:g}\n", m_dbLiq3);
            }
            else if (this.m_intSoilModelType == 2)
            {
                fp.Write("set c1 {0:g}\n", m_dbC1);
                fp.Write("set c3 {0:g}\n", m_dbC3);
                fp.Write("set d1 {0:g}\n", m_dbD1);
                fp.Write("set d3 {0:g}\n", m_dbD2);
            }

            fp.Write("set nys {0:d}\n", m_intNumOfYieldSurfaces);
            fp.Write("set cohesion [expr {0:g}{1}]\n", m_dbCohesion, temp1);
            double pval;
            // Atmospheric reference pressure in the entered unit: 101 in SI, or 14.65 times
            // psiTokPa in imperial.
            pval = 101.0;
            if (m_intUnit == 1)
            {
                pval = 14.65;
            }
            fp.Write("set atm [expr {0:g}{1}]\n", pval, temp1);

            if (m_blPDMY02Res)
            {
                fp.Write("set dTmax {0:d}\n", m_USand2A_AdvancedPar_dTmax);
                fp.Write("set vVucetic {0:g}\n", m_USand2A_AdvancedPar_vVucetic);
                fp.Write("set cRule {0:d}\n", contractRule ? 1 : 0);
                fp.Write("set peakShear [expr {0:g}{1}]\n", m_USand2A_AdvancedPar_peakShear, temp1);
                fp.Write("set residualShear [expr {0:g}{1}]\n", m_USand2A_AdvancedPar_ResidualShear, temp1);
            }

            fp.Write("set press   0.0 ;# isotropic consolidation pressure on quad element(s)\n");

            // The strain rate, horizontal permeability and vertical permeability used for this
            // run. They start from the user's values and are replaced when a drainage mode
            // applies.
            double theta_rs_0 = m_dbStrainIncrementPerSecond;
            double hperm = m_dbHorizontalPermeability;
            double vperm = m_dbVerticalPermeability;

            // In combined mode, runs alternate: even iConf uses the undrained setup (rate 0.01,
            // permeability 1e-10) and odd iConf the drained setup (rate 0.001, permeability 100).
            if (m_blDrainedAndUndrained)
            {
                if (iConf % 2 == 0)
                {
                    //Undrained
                    theta_rs_0 = 0.01;
                    hperm = 1e-10;
                    vperm = 1e-10;
                }
                else
                {
                    theta_rs_0 = 0.001;
                    hperm = 100;
                    vperm = 100;
                }
            }
            else
            {
                if ((bool)chkUndrained.IsChecked)
                {
                    theta_rs_0 = 0.01;
                    hperm = 1e-10;
                    vperm = 1e-10;
                }
                else if ((bool)chkDrained.IsChecked)
                {
                    theta_rs_0 = 0.001;
                    hperm = 100;
                    vperm = 100;
                }
            }

            double deltaT_0 = 0.01;
            fp.Write(string.Format("set deltaT   {0:g}   ;# time step for analysis\n", deltaT_0));
            // Rounds target strain ÷ rate ÷ time step. With a target of 0.01, rate 0.01 and dt
            // 0.01 this gives 100 steps; the drained rate of 0.001 gives 1000. The result only
            // sizes the load time series.
            int numSteps = (int)(m_dbLevelOfShearStrain / theta_rs_0 / deltaT_0 + 0.5);
            fp.Write("set numSteps {0:d}   ;# Number of analysis steps\n", numSteps);
            fp.Write("set gamma    1.5    ;# Newmark integration parameter\n");

            fp.Write("set pi 3.1415926535     ;\n");
            fp.Write("set rhoF  [expr {0:g}{1}]          ;# fluid mass density\n", m_dbFluidMassDensity, temp);
            fp.Write("set Bfluid [expr {0,15:e5}{1}]        ;# fluid shear modulus\n", m_dbCombinedBulkModulus, temp0);
            fp.Write("set hperm  [expr {0,15:e5}{1}]    ;#permeability (m/s)\n", hperm, temp3);
            fp.Write("set vperm  [expr {0,15:e5}{1}]    ;#permeability (m/s)\n", vperm, temp3);
            fp.Write("set accGravity $g  ;#acceleration of gravity\n");
            // The script divides the entered permeability by g and fluid density before use.
            fp.Write("set hperm   [expr $hperm/$accGravity/$rhoF]    ;# actual value used in computation\n");
            fp.Write("set vperm   [expr $vperm/$accGravity/$rhoF]    ;# actual value used in computation\n");
            fp.Write("set gravityX 0. ;# gravity acceleration in X direction\n");
            fp.Write("set gravityY 0. ;# gravity acceleration in Y direction\n");
            fp.Write("set gravityZ 0. ; #[expr -$accGravity]  ;# gravity acceleration in Z direction\n");
            fp.Write("set unitWeightX 0.\n");
            fp.Write("set unitWeightY 0.\n");

            fp.Write("#############################################################\n");
            fp.Write("\n");
            fp.Write("#create the ModelBuilder\n");
            // u-p elements add a pore-pressure DOF to each corner node, hence ndf 3 in 2D and 4 in
            // 3D.
            if (m_blUseUPElement)
            {
                if (m_blUse3DElement)
                {
                    fp.Write("set nd 3\n");
                    fp.Write("model basic -ndm $nd -ndf 4\n");
                }
                else
                {
                    fp.Write("set nd 2\n");
                    fp.Write("model basic -ndm $nd -ndf 3\n");
                }
            }
            else
            {
                if (m_blUse3DElement)
                {
                    fp.Write("set nd 3\n");
                    fp.Write("model basic -ndm $nd -ndf 3\n");
                }
                else
                {
                    fp.Write("set nd 2\n");
                    fp.Write("model basic -ndm $nd -ndf 2\n");
                }
            }
            fp.Write("\n");

            fp.Write("    \n");

            fp.Write("# define the nodes\n");
            // The mesh is a unit cube or square. In imperial mode, side length $onem is 39.37
            // times $inTom, which converts back to one metre in script units.
            if (m_intUnit == 0)
            {
                if (m_blUse3DElement)
                {
                    fp.Write("node        1      0.00000     0.0000    0.00000\n");
                    fp.Write("node        2      1.00000     0.0000    0.00000\n");
                    fp.Write("node        3      1.00000     1.0000    0.00000\n");
                    fp.Write("node        4      0.00000     1.0000    0.00000\n");

                    fp.Write("node        5      0.00000     0.0000    1.00000\n");
                    fp.Write("node        6      1.00000     0.0000    1.00000\n");
                    fp.Write("node        7      1.00000     1.0000    1.00000\n");
                    fp.Write("node        8      0.00000     1.0000    1.00000\n");
                }
                else
                {
                    fp.Write("node        1      0.00000     0.0000\n");
                    fp.Write("node        2      1.00000     0.0000\n");
                    fp.Write("node        3      1.00000     1.0000\n");
                    fp.Write("node        4      0.00000     1.0000\n");
                }
            }
            else
            {
                fp.Write("set onem [expr {0:g}{1}]\n", 39.37, temp2);

                if (m_blUse3DElement)
                {
                    fp.Write("node        1      0.00000     0.0000    0.00000\n");
                    fp.Write("node        2       $onem      0.0000    0.00000\n");
                    fp.Write("node        3       $onem       $onem    0.00000\n");
                    fp.Write("node        4      0.00000      $onem    0.00000\n");

                    fp.Write("node        5      0.00000     0.0000     $onem \n");
                    fp.Write("node        6       $onem      0.0000     $onem \n");
                    fp.Write("node        7       $onem       $onem      $onem \n");
                    fp.Write("node        8      0.00000      $onem      $onem \n");
                }
                else
                {
                    fp.Write("node        1      0.00000     0.0000\n");
                    fp.Write("node        2       $onem      0.0000\n");
                    fp.Write("node        3       $onem       $onem \n");
                    fp.Write("node        4      0.00000      $onem \n");
                }
            }

            fp.Write("# fix the base in vertical direction\n");
            // Plane strain fixes the base nodes in every displacement direction and leaves the top
            // nodes free horizontally. The non-plane-strain branch writes 3D-style, four-DOF
            // fixities.
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
                {
                    if (m_blUseUPElement)
                    {
                        fp.Write("fix      1      1      1      1   0\n");
                        fp.Write("fix      2      1      1      1   0\n");
                        fp.Write("fix      3      1      1      1   0\n");
                        fp.Write("fix      4      1      1      1   0\n");

                        fp.Write("fix      5      0      1      0   1\n");
                        fp.Write("fix      6      0      1      0   1\n");
                        fp.Write("fix      7      0      1      0   1\n");
                        fp.Write("fix      8      0      1      0   1\n");
                    }
                    else
                    {
                        fp.Write("fix      1      1      1      1 \n");
                        fp.Write("fix      2      1      1      1 \n");
                        fp.Write("fix      3      1      1      1 \n");
                        fp.Write("fix      4      1      1      1 \n");

                        fp.Write("fix      5      0      1      0 \n");
                        fp.Write("fix      6      0      1      0 \n");
                        fp.Write("fix      7      0      1      0 \n");
                        fp.Write("fix      8      0      1      0 \n");
                    }
                }
                else
                {
                    if (m_blUseUPElement)
                    {
                        // With the dry-soil box checked, the base pore-pressure DOF is also fixed.
                        // In the saturated case it stays free and the top nodes' pore-pressure DOF
                        // is fixed.
                        if ((bool)chkDrySoil.IsChecked)
                        {//dry soil
                            fp.Write("fix      1      1      1   1\n");
                            fp.Write("fix      2      1      1   1\n");
                        }
                        else //saturated soil
                        {
                            fp.Write("fix      1      1      1   0\n");
                            fp.Write("fix      2      1      1   0\n");
                        }
                        fp.Write("fix      3      0      0   1\n");
                        fp.Write("fix      4      0      0   1\n");
                    }
                    else
                    {
                        fp.Write("fix      1      1      1 \n");
                        fp.Write("fix      2      1      1 \n");
                        fp.Write("fix      3      0      0 \n");
                        fp.Write("fix      4      0      0 \n");
                    }
                }
            }
            else
            {
                if (m_blUseUPElement)
                {
                    fp.Write("fix      1      1      1      1   0\n");
                    fp.Write("fix      2      0      1      1   0\n");
                    fp.Write("fix      3      0      0      1   0\n");
                    fp.Write("fix      4      1      0      1   0\n");

                    fp.Write("fix      5      0      1      0   1\n");
                    fp.Write("fix      6      0      1      0   1\n");
                    fp.Write("fix      7      0      0      0   1\n");
                    fp.Write("fix      8      0      0      0   1\n");
                }
                else
                {
                    fp.Write("fix      1      1      1      1 \n");
                    fp.Write("fix      2      0      1      1 \n");
                    fp.Write("fix      3      0      0      1 \n");
                    fp.Write("fix      4      1      0      1 \n");

                    fp.Write("fix      5      0      1      0 \n");
                    fp.Write("fix      6      0      1      0 \n");
                    fp.Write("fix      7      0      0      0 \n");
                    fp.Write("fix      8      0      0      0 \n");
                }
            }

            fp.Write("# equalDOF\n");
            fp.Write("# tied nodes around\n");

            // Ties the top nodes to move together, so the 2D element deforms in simple shear from
            // node 3. In 3D, node 5 drives 6, 7 and 8.
            if (this.m_blIsPlainStrain)
            {
                if (this.m_blUse3DElement)
                {
                    fp.Write("equalDOF      5  6    1 2 3\n");
                    fp.Write("equalDOF      5  7    1 2 3\n");
                    fp.Write("equalDOF      5  8    1 2 3\n");
                }
                else
                {
                    fp.Write("equalDOF      3  4    1 2\n");
                }
            }
            else
            {
                fp.Write("equalDOF      2  3    1 \n");
                fp.Write("equalDOF      4  3    2 \n");

                fp.Write("equalDOF      5  6    3 \n");
                fp.Write("equalDOF      5  7    3 \n");
                fp.Write("equalDOF      5  8    3 \n");

                fp.Write("equalDOF      7  6    1 \n");
                fp.Write("equalDOF      7  8    2 \n");
                fp.Write("equalDOF      5  8    1 \n");
            }
            fp.Write("\n");

            // Switches to a model builder with fewer DOFs so the following nodes carry
            // displacement only. In 2D these are the mid-side and centre nodes 5 to 9 that
            // 9_4_QuadUP needs.
            if (this.m_blUse3DElement)
            {
                fp.Write("model basic -ndm $nd -ndf 3\n");
            }
            else
            {
                fp.Write("model basic -ndm $nd -ndf 2\n");
            }
            if (this.m_intUnit == 0)
            {
                if (!this.m_blUse3DElement)
                {
                    fp.Write("node        5      0.50000     0.0000\n");
                    fp.Write("node        6      1.00000     0.5000\n");
                    fp.Write("node        7      0.50000     1.0000\n");
                    fp.Write("node        8      0.00000     0.5000\n");
                    fp.Write("node        9      0.50000     0.5000\n");
                }
            }
            else if (!this.m_blUse3DElement)
            {
                fp.Write("node        5      [expr $onem/2.0]     0.0000\n");
                fp.Write("node        6      $onem     [expr $onem/2.0]\n");
                fp.Write("node        7      [expr $onem/2.0]     $onem\n");
                fp.Write("node        8      0.00000     [expr $onem/2.0]\n");
                fp.Write("node        9      [expr $onem/2.0]     [expr $onem/2.0]\n");
            }
            if (this.m_blIsPlainStrain)
            {
                if ((!this.m_blUse3DElement) && this.m_blUseUPElement)
                {
                    // In 2D u-p plane strain, the bottom mid-side node 5 is fixed like base nodes
                    // 1 and 2.
                    fp.Write("fix      5      1      1\n");
                }

            }


            // Ties top mid-node 7 to node 3, and centre node 9 and left node 8 to right node 6,
            // keeping the extra nodes consistent with the corners.
            if ((this.m_blIsPlainStrain && !this.m_blUse3DElement))
            {
                fp.Write("equalDOF      3  7    1 2\n");
                fp.Write("equalDOF      6  8    1 2\n");
                fp.Write("equalDOF      6  9    1 2\n");
            }
            fp.Write("\n");

            fp.Write("# define material and properties\n");

            // The material command spans several lines joined by Tcl backslash continuations. Its
            // next argument is either $nys or a user backbone curve.
            if (m_intSoilModelType == 1)
            {
                fp.Write("nDMaterial PressureDependMultiYield 1 $nd $massDen $G $B  $fangle $rmax $refP $refPcoeff \\\n");
                fp.Write("                                        $ptangle $c1 $d1 $d2  $liq1 $liq2 $liq3");
            }
            else if (m_intSoilModelType == 2)
            {
                if (m_blPDMY02Res)
                {
                    fp.Write("nDMaterial PressureDependMultiYield02Res 1 $nd $massDen $G $B  $fangle $rmax $refP $refPcoeff \\\n");
                }
                else
                {
                    fp.Write("nDMaterial PressureDependMultiYield02 1 $nd $massDen $G $B  $fangle $rmax $refP $refPcoeff \\\n");
                }
                fp.Write("                                        $ptangle $c1 $c3 $d1 $d3 ");
            }
            else
            {
                fp.Write("nDMaterial PressureIndependMultiYield 1 $nd $massDen $G $B  $cohesion $rmax $fangle $refP $refPcoeff");
            }

            if (m_blActivateUserDefinedBackboneCurve && (m_intNumModulusReductionCurvePoints > 0))
            {
                OpenSeesPLDoc.WriteBackboneCurve(fp, m_intNumModulusReductionCurvePoints, m_dbModulusReductionCurve);
            }
            else
            {
                fp.Write(" $nys");
            }

            // The trailing line carries default contraction, dilation and pressure arguments plus
            // $atm and $cohesion. For type 2 it also adds the advanced residual-model arguments
            // when m_blPDMY02Res is set.
            fp.Write("\\\n");
            if (this.m_intSoilModelType == 1)
            {
                fp.Write("                                        0.6 0.9 0.02 0.7 $atm $cohesion\n");
            }
            else if (this.m_intSoilModelType == 2)
            {
                fp.Write("                                        5.0 3.0 1.0 0.0 0.6 0.9 0.02 0.7 $atm $cohesion");
                if (m_blPDMY02Res)
                {
                    fp.Write(" $dTmax $vVucetic $cRule $peakShear $residualShear\n");
                }
                else
                {
                    fp.Write("\n");
                }
            }
            else
            {
                fp.Write("\n");
            }

            // The u-p elements are created with permeability 100/g/rhoF, apart from the brickUP
            // horizontal value which uses $hperm. The run's own permeabilities are applied later
            // through parameters 20 and 21.
            if (this.m_blUse3DElement)
            {
                if (this.m_blUseUPElement)
                {
                    fp.Write("element brickUP  1  1 2 3 4 5 6 7 8  1   $Bfluid $rhoF $hperm [expr 100.0/$accGravity/$rhoF] [expr 100.0/$accGravity/$rhoF] $gravityX $gravityY $gravityZ\n");
                }
                else
                {
                    fp.Write("element stdBrick  1  1 2 3 4 5 6 7 8  1 $gravityX $gravityY $gravityZ\n");
                    fp.Write("#element bbarBrick  1  1 2 3 4 5 6 7 8  1 $gravityX $gravityY $gravityZ\n");
                }
            }
            else if (m_intUnit == 0)
            {
                if (this.m_blUseUPElement)
                {
                    fp.Write("element 9_4_QuadUP  1  1 2 3 4 5 6 7 8 9  1 1 $Bfluid $rhoF [expr 100.0/$accGravity/$rhoF] [expr 100.0/$accGravity/$rhoF] $gravityX $gravityY $press\n");
                }
                else
                {
                    fp.Write("element quad  1  1 2 3 4  1.0 \"PlaneStrain\" 1 $press 0. $unitWeightX $unitWeightY\n");
                }
            }
            else
            {
                if (this.m_blUseUPElement)
                {
                    fp.Write("element 9_4_QuadUP  1  1 2 3 4 5 6 7 8 9  $onem 1 $Bfluid $rhoF [expr 100.0/$accGravity/$rhoF] [expr 100.0/$accGravity/$rhoF] $gravityX $gravityY $press\n");
                }
                else
                {
                    fp.Write("element quad  1  1 2 3 4  $onem \"PlaneStrain\" 1 $press 0. $unitWeightX $unitWeightY\n");
                }
            }
            fp.Write("\n");





            double v;  //Poisson's ratio

            // For U-Sand1A, U-Clay1 and U-Sand2A, ν is recomputed from B and G. Since B was just
            // derived from ν = 0.49, this gives (3·49.67 − 2)/2/(3·49.67 + 1) = 0.49 again.
            if (m_intUSoilType == 0 || m_intUSoilType == 2 || m_intUSoilType == 4)
            {
                m_dbPoissonsRatio = (3.0 * m_dbBulkModulus - 2.0 * m_dbShearModulus) / 2.0 / (3.0 * m_dbBulkModulus + m_dbShearModulus);
            }


            v = m_dbPoissonsRatio;
            double sgm1_;
            double sgm3_;


            // An imperial confinement in psi is multiplied by the same factor the script defines
            // as psiTokPa, so the loads are in kPa.
            double dbConf = m_dbConfinementLevels[iConf];
            if (m_intUnit == 1)
            {
                dbConf = dbConf * 6.894757;
            }
            // Splits the confinement into axial and lateral stresses with σ3 = ν·σ1/(1−ν), so σ1 +
            // 2σ3 = 3·p. For p = 100 and ν = 0.49, σ1 ≈ 102.7 and σ3 ≈ 98.7.
            sgm1_ = dbConf * 3.0 * (1 - v) / (1.0 + v);
            sgm3_ = v * sgm1_ / (1.0 - v);
            fp.Write("#v = {0:g} sgm1 = {1:g} sgm3 = {2:g}\n", v, sgm1_, sgm3_);

            fp.Write("model basic -ndm $nd -ndf 3\n");
            fp.Write("pattern Plain 1 Constant {\n");
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
                {
                    double pload3 = sgm1_ / 4.0;
                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 5 {0:g} {1:g} {2:g} {3:g}\n", pload3, pload3, -pload3, 0.0);
                        fp.Write("    load 6 {0:g} {1:g} {2:g} {3:g}\n", -pload3, pload3, -pload3, 0.0);
                        fp.Write("    load 7 {0:g} {1:g} {2:g} {3:g}\n", -pload3, -pload3, -pload3, 0.0);
                        fp.Write("    load 8 {0:g} {1:g} {2:g} {3:g}\n", pload3, -pload3, -pload3, 0.0);
                    }
                    else
                    {
                        fp.Write("    load 5 {0:g} {1:g} {2:g}\n", pload3, pload3, -pload3);
                        fp.Write("    load 6 {0:g} {1:g} {2:g}\n", -pload3, pload3, -pload3);
                        fp.Write("    load 7 {0:g} {1:g} {2:g}\n", -pload3, -pload3, -pload3);
                        fp.Write("    load 8 {0:g} {1:g} {2:g}\n", pload3, -pload3, -pload3);
                    }
                }
                else
                {
                    // In 2D the vertical load σ1/6 goes on top nodes 3 and 4 for u-p elements. For
                    // the quad element it goes on node 3 alone, whose DOFs node 4 follows.
                    double pload3 = sgm1_ / 6.0;

                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 3 {0:g} {1:g} {2:g}\n", 0.0, -pload3, 0.0);
                        fp.Write("    load 4 {0:g} {1:g} {2:g}\n", 0.0, -pload3, 0.0);
                    }
                    else
                    {
                        fp.Write("    load 3 {0:g} {1:g}\n", 0.0, -pload3);
                    }
                }
            }
            else
            {
                double pload3 = dbConf / 4.0;

                if (m_blUseUPElement)
                {
                    fp.Write("    load 2 {0:g} {1:g} {2:g} {3:g}\n", -pload3, 0.0, 0.0, 0.0);
                    fp.Write("    load 3 {0:g} {1:g} {2:g} {3:g}\n", -pload3, -pload3, 0.0, 0.0);
                    fp.Write("    load 4 {0:g} {1:g} {2:g} {3:g}\n", 0.0, -pload3, 0.0, 0.0);
                    fp.Write("    load 5 {0:g} {1:g} {2:g} {3:g}\n", pload3, 0.0, -pload3, 0.0);
                    fp.Write("    load 6 {0:g} {1:g} {2:g} {3:g}\n", -pload3, 0.0, -pload3, 0.0);
                    fp.Write("    load 7 {0:g} {1:g} {2:g} {3:g}\n", -pload3, -pload3, -pload3, 0.0);
                    fp.Write("    load 8 {0:g} {1:g} {2:g} {3:g}\n", pload3, -pload3, -pload3, 0.0);
                }
                else
                {
                    fp.Write("    load 2 {0:g} {1:g} {2:g}\n", -pload3, 0.0, 0.0);
                    fp.Write("    load 3 {0:g} {1:g} {2:g}\n", -pload3, -pload3, 0.0);
                    fp.Write("    load 4 {0:g} {1:g} {2:g}\n", 0.0, -pload3, 0.0);
                    fp.Write("    load 5 {0:g} {1:g} {2:g}\n", pload3, 0.0, -pload3);
                    fp.Write("    load 6 {0:g} {1:g} {2:g}\n", -pload3, 0.0, -pload3);
                    fp.Write("    load 7 {0:g} {1:g} {2:g}\n", -pload3, -pload3, -pload3);
                    fp.Write("    load 8 {0:g} {1:g} {2:g}\n", pload3, -pload3, -pload3);
                }
            }
            fp.Write("}\n");

            // A second constant pattern applies a downward load of σ1·4/6 to top mid-node 7, which
            // only exists in the 2D mesh.
            fp.Write("model basic -ndm $nd -ndf 2\n");
            double buildtime = sgm1_ * 4.0 / 6.0;
            fp.Write("pattern Plain 2 Constant {\n");
            fp.Write("    load 7 {0:g} {1:g}\n", 0.0, -buildtime);
            fp.Write("}\n");

            // Stage 0 keeps the material elastic during the consolidation steps that follow.
            fp.Write("updateMaterialStage -material 1 -stage 0\n");
            fp.Write("\n");
            fp.Write("\n");


            fp.Write("#############################################################\n");
            fp.Write("# GRAVITY APPLICATION (elastic behavior)\n");
            fp.Write("# create the SOE, ConstraintHandler, Integrator, Algorithm and Numberer\n");
            fp.Write("numberer Plain\n");
            fp.Write("system ProfileSPD\n");
            fp.Write("test NormDispIncr 1.e-6 100 0\n");
            fp.Write("constraints Penalty 1.e18 1.e18\n");
            fp.Write("algorithm KrylovNewton\n");
            fp.Write("#integrator LoadControl 1 1 1 1\n");
            fp.Write("#analysis Static\n");

            // $topnode is both the node whose displacement is imposed and the material point that
            // the recorders read (node/material 5 in 3D, 3 in 2D).
            if (this.m_blUse3DElement)
            {
                fp.Write("set topnode 5\n");
            }
            else
            {
                fp.Write("set topnode 3\n");
            }
            fp.Write("set nw 1.5\n");
            // Newmark with γ = 1.5 and β = (γ + 0.5)²/4 = 1, a strongly damped setting for the
            // quasi-static gravity stages.
            fp.Write("integrator Newmark $nw  [expr pow($nw+0.5, 2)/4] \n");
            fp.Write("analysis Transient \n");


            fp.Write("recorder Element -ele 1 -time -file stress0.txt material $topnode stress \n");
            // strain0_conf<i> holds the consolidation strains; CreateBackboneFiles takes its last
            // record as the reference for volumetric strain.
            fp.Write("recorder Element -ele 1 -time -file strain0_conf{0:d}.txt material $topnode strain \n", iConf);

            fp.Write("recorder Element -ele 1 -time -file stress01.txt material 1 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain01.txt material 1 strain \n");
            fp.Write("recorder Element -ele 1 -time -file stress02.txt material 2 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain02.txt material 2 strain \n");
            fp.Write("recorder Element -ele 1 -time -file stress03.txt material 3 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain03.txt material 3 strain \n");
            fp.Write("recorder Element -ele 1 -time -file stress04.txt material 4 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain04.txt material 4 strain \n");
            if (m_blUse3DElement)
            {
                fp.Write("recorder Element -ele 1 -time -file stress05.txt material 5 stress \n");
                fp.Write("recorder Element -ele 1 -time -file strain05.txt material 5 strain \n");
                fp.Write("recorder Element -ele 1 -time -file stress06.txt material 6 stress \n");
                fp.Write("recorder Element -ele 1 -time -file strain06.txt material 6 strain \n");
                fp.Write("recorder Element -ele 1 -time -file stress07.txt material 7 stress \n");
                fp.Write("recorder Element -ele 1 -time -file strain07.txt material 7 strain \n");
                fp.Write("recorder Element -ele 1 -time -file stress08.txt material 8 stress \n");
                fp.Write("recorder Element -ele 1 -time -file strain08.txt material 8 strain \n");

                // disp0_conf<i> records corner-node displacements during consolidation; its last
                // record gives the baseline for the plotted displacements.
                fp.Write("recorder Node -file disp0_conf{0:d}.txt -time  -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp\n", iConf);
            }
            else
            {
                fp.Write("recorder Node -file disp0_conf{0:d}.txt -time  -node 1 2 3 4 -dof 1 2 disp\n", iConf);
            }

            fp.Write("\n");

            // traceTot and traceCurr hold the stage and progress values for the progress display;
            // each stage rewrites them.
            fp.Write("#create trace file for progress bar display\n");
            fp.Write("set tracefnameTot \"traceTot.txt\"\n");
            fp.Write("set tracefnameCurr \"traceCurr.txt\"\n");
            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            fp.Write("puts $fileId \"1 2\"\n");  //store total number of steps here
            fp.Write("close $fileId\n\n");
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");

            // Elastic consolidation: 2 steps of 100 time units. A nonzero result aborts the script
            // before the plastic stage.
            fp.Write("set ok [analyze 2 100.]\n");
            fp.Write("if {$ok != 0} { return $ok }\n");
            fp.Write("puts \"First run done.\"\n");
            fp.Write("\n");
            fp.Write("# switch the material to plastic\n");
            // Checking the linear-soil box writes stage 2 instead of 1; all other cases switch the
            // material to stage 1.
            if ((bool)chkLinearSoil.IsChecked)
            {
                fp.Write("updateMaterialStage -material 1 -stage 2\n");
            }
            else
            {
                fp.Write("updateMaterialStage -material 1 -stage 1\n");
            }

            fp.Write("updateMaterials -material 1 bulkModulus [expr $G*2/3.];\n");
            fp.Write("\n");

            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            fp.Write("puts $fileId \"2 2\"\n");
            fp.Write("close $fileId\n\n");
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");
            fp.Write("set ok [analyze 5 100.]\n");
            fp.Write("if {$ok != 0} { return $ok }\n");
            fp.Write("puts \"Second run done.\"\n");
            fp.Write("\n");
            fp.Write("\n");
            // Parameters 20 and 21 replace the element permeabilities with this run's
            // drainage-dependent $hperm and $vperm.
            fp.Write("parameter 20 element 1 hPerm\n");
            fp.Write("parameter 21 element 1 vPerm\n");
            fp.Write("updateParameter 20 $hperm\n");
            fp.Write("updateParameter 21 $vperm\n");
            fp.Write("\n");
            fp.Write("#############################################################\n");
            fp.Write("# NOW APPLY LOADING SEQUENCE AND ANALYZE (plastic)\n");
            fp.Write("\n");
            fp.Write("# rezero time\n");
            // Resets time to 0 so the shear loading series starts from zero.
            fp.Write("setTime 0.0\n");

            fp.Write("#loadConst -time 0.0\n");
            fp.Write("wipeAnalysis\n");
            fp.Write("\n");

            fp.Write("\n");
            fp.Write("loadConst -time 0.0\n");
            // Builds a piecewise series whose value trails time by one step. With dt = 0.01 the
            // pairs are (0.01, 0), (0.02, 0.01) and so on, for numSteps + 2 points, so the imposed
            // displacement starts from rest.
            fp.Write("set extraPoints 2\n");
            fp.Write("set seriesTime {}\n");
            fp.Write("for {set i 1} {$i <= $numSteps+$extraPoints} {incr i 1} {\n");
            fp.Write("  lappend seriesTime [expr $i*{0:g}]\n", deltaT_0);
            fp.Write("}\n");
            fp.Write("set seriesValue {}\n");
            fp.Write("for {set i 1} {$i <= $numSteps+$extraPoints} {incr i 1} {\n");
            fp.Write("  lappend seriesValue [expr ($i-1)*{0:g}]\n", deltaT_0);
            fp.Write("}\n");
            fp.Write("set seriesSP \"Series -time {$seriesTime} -values {$seriesValue}\"\n");
            fp.Write("# create a LoadPattern with a Linear time series\n");
            fp.Write("pattern Plain 10 $seriesSP {\n");
            // The shear drive is a horizontal sp constraint on the top node, scaled by the strain
            // rate and written only for plane strain.
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
                {
                    fp.Write("    sp 5 1 [expr {0:g}{1}]\n", theta_rs_0, temp2);
                }
                else
                {
                    fp.Write("    sp 3 1 [expr {0:g}{1}]\n", theta_rs_0, temp2);
                }
            }
            fp.Write("}\n");
            // Drops the consolidation recorders so the stage-one files keep only those records.
            // The recorders below capture the shear stage.
            fp.Write("remove recorders\n");

            if (m_blUse3DElement)
            {
                fp.Write("recorder Node -file disp_conf{0:d}.txt -time  -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp\n", iConf);
            }
            else
            {
                fp.Write("recorder Node -file disp_conf{0:d}.txt -time  -node 1 2 3 4 -dof 1 2 disp\n", iConf);
            }

            fp.Write("recorder Element -ele 1 -time -file stress.txt material $topnode stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain.txt material $topnode strain \n");
            fp.Write("recorder Element -ele 1 -time -file stress_conf{0:d}.txt material $topnode stress \n", iConf);
            fp.Write("recorder Element -ele 1 -time -file strain_conf{0:d}.txt material $topnode strain \n", iConf);
            fp.Write("recorder Element -ele 1 -time -file stressA.txt material 3 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strainA.txt material 3 strain \n");
            // The backbone recorder writes the material's strain/secant-modulus pairs at $refP;
            // CreateBackboneFiles reads only its last record.
            fp.Write("recorder Element -ele 1 -file backbone_conf{0:d}.txt material $topnode backbone $refP\n", iConf);
            fp.Write("\n");


            fp.Write("# create the Analysis\n");
            fp.Write("constraints Transformation;  # Penalty 1.0e18 1.0e18  ;# \n");
            fp.Write("test NormDispIncr 1.e-6 100 0\n");
            fp.Write("algorithm Newton \n");
            fp.Write("numberer RCM\n");
            fp.Write("system ProfileSPD\n");
            fp.Write("rayleigh $massProportionalDamping 0.0 $InitStiffnessProportionalDamping 0.\n");
            fp.Write("integrator Newmark $gamma  [expr pow($gamma+0.5, 2)/4]  \n");
            fp.Write("analysis VariableTransient \n");

            fp.Write("#integrator LoadControl 1 1 1 1\n");
            fp.Write("#analysis Static\n");

            fp.Write("\n");
            fp.Write("#analyze \n");

            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            // The progress total is m_intNumOfSteps × 0.01. That field holds the previous run's
            // output count once results have been read.
            fp.Write("puts $fileId \"4 {0:g}\"\n", m_intNumOfSteps * 0.01);
            fp.Write("close $fileId\n\n");
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");

            fp.Write("set startT [clock seconds]\n");

            // Runs one variable step at a time until the shear strain reaches the target or script
            // time reaches 300. Strain is the relative horizontal displacement of $topnode and
            // node 6 divided by 0.4472.
            fp.Write("set target_shear_strain {0:g}\n",m_dbLevelOfShearStrain);
            fp.Write("set currStrain [expr abs([nodeDisp $topnode 1]-[nodeDisp 6 1])/0.4472]; # Gauss point location: sqrt(0.8)*0.5 = 0.4472\n");
            fp.Write("while { $currStrain <$target_shear_strain && [getTime]<300} {\n");
            fp.Write("  analyze 1 $deltaT [expr $deltaT/100] $deltaT 20\n");
            fp.Write("  set currStrain [expr abs([nodeDisp $topnode 1]-[nodeDisp 6 1])/0.4472]\n");
            fp.Write("}\n");
            fp.Write("#analyze $numSteps\n");

            fp.Write("set endT [clock seconds]\n");
            fp.Write("puts \"Execution time: [expr $endT-$startT] seconds.\"\n");

            fp.Write("\n");
            // wipe closes the recorders, so their files are complete when OpenSees exits.
            fp.Write("wipe;  #flush ouput stream\n");


            fp.Write("\n");
            fp.Write("\n");
            fp.Write("\n");
            fp.Write("\n");

            return true;
        }

        private bool CreateBackboneFiles(int iConf)
        {
            // Sizes the export arrays from the current step count; updatePlot replaces them later.
            m_N = m_intNumOfSteps;
            m_x = new double[m_N];
            m_y = new double[m_N];

            if (m_blActivateUserDefinedBackboneCurve && (m_intNumModulusReductionCurvePoints > 0))
            {
                nys = m_intNumModulusReductionCurvePoints;
            }
            else
            {
                nys = m_intNumOfYieldSurfaces;
            }
            secantModulus = new double[nys];
            bbStrain = new double[nys];

            // File names are appended directly to the temp folder path, so that path must end with
            // a separator.
            string strDir = plDoc.m_strTempFolder;

            //data file
            string strSigmaStrain = strDir + "strain_conf" + string.Format("{0:d}", iConf) + ".txt";

            string strSigma = strDir + "stress_conf" + string.Format("{0:d}", iConf) + ".txt";

            string strSigmaStrain0 = strDir + "strain0_conf" + string.Format("{0:d}", iConf) + ".txt";
            string mMess = strSigmaStrain0;

            string strBackboneCurve = strDir + "backbone_conf" + string.Format("{0:d}", iConf) + ".txt";
            string uMess = strBackboneCurve;

            string strDisp = strDir + "disp_conf" + string.Format("{0:d}", iConf) + ".txt";
            string xMess = strDisp;

            string strDisp0 = strDir + "disp0_conf" + string.Format("{0:d}", iConf) + ".txt";
            string akMess = strDisp0;

            double[] k = new double[7];
            double[] kk0 = new double[6];
            double eInit;
            double valx;

            double xInit, zInit;

            xInit = 0;
            zInit = 0;



            int i, j, k0, j0;
            int numNodes, numDofs;

            string[] lines = null;
            string[] lines1 = null;
            string[] lines2 = null;
            string[] lines3 = null;

            int numRec;
            string[] sLines = null;

            string[] sLines0 = null;
            // Each file gets one retry after a 5-second wait if the first read fails. A second
            // failure shows a message and aborts the parse.
            int wait = 5000;
            try
            {
                // Reading the displacement file here only confirms the analysis produced output;
                // the next read replaces these lines.
                lines = File.ReadAllLines(xMess);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);
                try
                {
                    lines = File.ReadAllLines(xMess);
                }
                catch
                {

                    MessageBox.Show("Output unavailable. Analysis may have failed.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            try
            {
                lines = File.ReadAllLines(mMess);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines = File.ReadAllLines(mMess);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            //initial strain state
            lines2 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
            numRec = lines2.Length;
            sLines0 = lines2[numRec - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                lines = File.ReadAllLines(akMess);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines = File.ReadAllLines(akMess);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            //initial displacement state
            lines2 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
            numRec = lines2.Length;
            sLines = lines2[numRec - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            // Column 0 of each record is time, hence the +1 offsets. eInit is the initial
            // volumetric strain in percent. The baseline displacements come from node 5 in 3D
            // (index 4) and node 3 in 2D (index 2).
            if (m_blUse3DElement)
            {
                for (j = 0; j < 6; j++)
                {
                    kk0[j] = Convert.ToDouble(sLines0[j + 1]);
                }
                eInit = (kk0[0] + kk0[1] + kk0[2]) * 100.0;

                numNodes = 8;
                numDofs = 3;
                for (k0 = 0; k0 < numNodes; k0++)
                {
                    for (j = 0; j < numDofs; j++)
                    {
                        valx = Convert.ToDouble(sLines[k0 * numDofs + j + 1]);
                        if (k0 == 4 && j == 0)
                        {
                            xInit = valx;
                        }
                        else if (k0 == 4 && j == 2)
                        {
                            zInit = valx;
                        }
                    }
                }
            }
            else
            {
                for (j = 0; j < 3; j++)
                {
                    kk0[j] = Convert.ToDouble(sLines0[j + 1]);
                }
                eInit = (kk0[0] + kk0[1]) * 100.0;

                numNodes = 4;
                numDofs = 2;
                for (k0 = 0; k0 < numNodes; k0++)
                {
                    for (j = 0; j < numDofs; j++)
                    {
                        valx = Convert.ToDouble(sLines[k0 * numDofs + j + 1]);
                        if (k0 == 2 && j == 0)
                        {
                            xInit = valx;
                        }
                        else if (k0 == 2 && j == 1)
                        {
                            zInit = valx;
                        }
                    }
                }
            }


            try
            {
                lines1 = File.ReadAllLines(uMess);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines1 = File.ReadAllLines(uMess);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // The backbone record pairs strain and secant modulus starting at column 2, one pair
            // per yield surface, so it must hold at least 2 + 2·nys columns.
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            //------------------------------------------------
            numRec = lines2.Length;
            //backbone curve from the last record
            sLines = lines2[numRec - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            // Row 0 is the origin, rows 1 to nys hold (strain %, modulus × strain), and row nys+1
            // repeats the last stress at 1.2 times the last strain. For example, (5%, 60) adds
            // (6%, 60).
            Backbone1[iConf][0, 0] = 0.0;
            Backbone1[iConf][0, 1] = 0.0;

            for (i = 0; i < nys; i++)
            {
                this.bbStrain[i] = Convert.ToDouble(sLines[i * 2 + 2]); //engineering strain
                this.secantModulus[i] = Convert.ToDouble(sLines[i * 2 + 3]);
                Backbone1[iConf][i + 1, 0] = this.bbStrain[i] * 100.0;
                Backbone1[iConf][i + 1, 1] = this.secantModulus[i] * this.bbStrain[i];
                if (m_intUnit == 1)
                {
                    Backbone1[iConf][i + 1, 1] *= plDoc.kPaTopsf;
                }
            }
            Backbone1[iConf][nys + 1, 0] = Backbone1[iConf][nys, 0] * 1.2;
            Backbone1[iConf][nys + 1, 1] = Backbone1[iConf][nys, 1];

            try
            {
                lines1 = File.ReadAllLines(strSigmaStrain);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines1 = File.ReadAllLines(strSigmaStrain);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // Shear-stage strain records, paired row by row with the stress and displacement
            // records below.
            lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            //------------------------------------------------

            try
            {
                lines1 = File.ReadAllLines(strSigma);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines1 = File.ReadAllLines(strSigma);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            lines3 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
            try
            {
                lines1 = File.ReadAllLines(strDisp);
            }
            catch //file may not be ready yet
            {
                System.Threading.Thread.Sleep(wait);

                try
                {
                    lines1 = File.ReadAllLines(strDisp);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(String.Format("Error in reading file: \n '{0}'", ex2), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            lines = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();

            // Uses the shortest of the three files so that every row index exists in all of them.
            // That length also becomes the new m_intNumOfSteps.
            int len = Math.Min(lines.GetLength(0), lines3.GetLength(0));
            len = Math.Min(len, lines2.GetLength(0));
            m_intNumOfOutputSteps = len;
            m_intNumOfSteps = m_intNumOfOutputSteps;


            octStress = new double[m_intNumOfSteps];
            octStrain = new double[m_intNumOfSteps];
            volStrain = new double[m_intNumOfSteps];
            volStrain0 = new double[m_intNumOfSteps];
            xzStrain = new double[m_intNumOfSteps];
            xzStress = new double[m_intNumOfSteps];
            conf = new double[m_intNumOfSteps];
            hDisp = new double[m_intNumOfSteps];
            vDisp = new double[m_intNumOfSteps];
            hStress = new double[m_intNumOfSteps];
            vStress = new double[m_intNumOfSteps];

            // Each step reads the stress and strain at the monitored material point and the node
            // displacements from the same row index of the three files.
            for (j0 = 0; j0 < m_intNumOfOutputSteps; j0++)
            {
                //read stress/strain at the Gauss point and disp at the nodes.
                string[] sLines5 = lines3[j0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] sLines6 = lines2[j0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string[] sLines7 = lines[j0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Convert.ToDouble(sLines6[0]); //time

                if (m_blUse3DElement)
                {
                    for (j = 0; j < 7; j++)
                    {
                        k[j] = Convert.ToDouble(sLines5[j + 1]);
                    }

                    for (j = 0; j < 6; j++)
                    {
                        kk0[j] = Convert.ToDouble(sLines6[j + 1]);
                    }

                    // Octahedral stress is (1/3)·√(Σ(σi−σj)² + 6Στ²). Strain uses the same form
                    // scaled by 100/3 for percent, with shear strains halved from engineering
                    // values.
                    octStress[j0] = (0.3333333333333333 * Math.Sqrt((k[0] - k[1]) * (k[0] - k[1]) + (k[1] - k[2]) * (k[1] - k[2]) + (k[2] - k[0]) * (k[2] - k[0]) + 6.0 * (k[3] * k[3] + k[4] * k[4] + k[5] * k[5])));
                    octStrain[j0] = (33.333333333333336 * Math.Sqrt((kk0[0] - kk0[1]) * (kk0[0] - kk0[1]) + (kk0[1] - kk0[2]) * (kk0[1] - kk0[2]) + (kk0[2] - kk0[0]) * (kk0[2] - kk0[0]) + 6.0 * (kk0[3] * kk0[3] / 4.0 + kk0[4] * kk0[4] / 4.0 + kk0[5] * kk0[5] / 4.0)));
                    // Volumetric strain is measured from the consolidated state, so the shear
                    // stage starts at zero.
                    volStrain[j0] = (kk0[0] + kk0[1] + kk0[2]) * 100.0 - eInit;   //negative - compressive, positive - dilative


                    xzStrain[j0] = kk0[5] * 100.0;
                    xzStress[j0] = k[5];


                    // Mean confinement is the negated average of the three normal stresses, making
                    // compression positive.
                    conf[j0] = -(k[0] + k[1] + k[2]) / 3.0;


                    for (k0 = 0; k0 < numNodes; k0++)
                    {
                        for (j = 0; j < numDofs; j++)
                        {
                            valx = Convert.ToDouble(sLines7[k0 * numDofs + j + 1]);
                            if (k0 == 4 && j == 0)
                            {
                                hDisp[j0] = valx - xInit;
                            }
                            else if (k0 == 4 && j == 2)
                            {
                                vDisp[j0] = valx - zInit;
                            }

                        }
                    }
                }
                else
                {
                    // The 2D stress record is read as five values (xx, yy, zz, xy, and one more)
                    // and strain as three (xx, yy, xy), with zz strain taken as 0.
                    for (j = 0; j < 5; j++)
                    {
                        k[j] = Convert.ToDouble(sLines5[j + 1]);
                    }

                    for (j = 0; j < 3; j++)
                    {
                        kk0[j] = Convert.ToDouble(sLines6[j + 1]);
                    }

                    octStress[j0] = (0.3333333333333333 * Math.Sqrt((k[0] - k[1]) * (k[0] - k[1]) + (k[1] - k[2]) * (k[1] - k[2]) + (k[2] - k[0]) * (k[2] - k[0]) + 6.0 * (k[3] * k[3])));
                    octStrain[j0] = (33.333333333333336 * Math.Sqrt((kk0[0] - kk0[1]) * (kk0[0] - kk0[1]) + (kk0[1] - 0.0) * (kk0[1] - 0.0) + (0.0 - kk0[0]) * (0.0 - kk0[0]) + 6.0 * (kk0[2] * kk0[2] / 4.0)));
                    volStrain[j0] = (kk0[0] + kk0[1]) * 100.0 - eInit;   //negative - compressive, positive - dilative


                    xzStrain[j0] = kk0[2] * 100.0;
                    xzStress[j0] = k[3];

                    conf[j0] = -(k[0] + k[1] + k[2]) / 3.0;

                    hStress[j0] = k[0];
                    vStress[j0] = k[1];

                    for (k0 = 0; k0 < numNodes; k0++)
                    {
                        for (j = 0; j < numDofs; j++)
                        {
                            valx = Convert.ToDouble(sLines7[k0 * numDofs + j + 1]);
                            if (k0 == 2 && j == 0)
                            {
                                hDisp[j0] = valx - xInit;
                            }
                            else if (k0 == 2 && j == 1)
                            {
                                vDisp[j0] = valx - zInit;
                            }
                        }
                    }
                }
                // Fills the eight X1 columns. Stresses convert with kPaTopsf and displacements
                // with mToin when m_intUnit is 1; strains stay in percent.
                X1[iConf][j0, 0] = xzStrain[j0];
                X1[iConf][j0, 1] = xzStress[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 1] *= plDoc.kPaTopsf;
                }
                X1[iConf][j0, 2] = conf[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 2] *= plDoc.kPaTopsf;
                }
                X1[iConf][j0, 3] = volStrain[j0];
                X1[iConf][j0, 4] = hDisp[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 4] *= plDoc.mToin;
                }
                X1[iConf][j0, 5] = vDisp[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 5] *= plDoc.mToin;
                }

                X1[iConf][j0, 6] = hStress[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 6] *= plDoc.kPaTopsf;
                }
                X1[iConf][j0, 7] = vStress[j0];
                if (m_intUnit == 1)
                {
                    X1[iConf][j0, 7] *= plDoc.kPaTopsf;
                }
            }

            return true;
        }




        private void btnRecalculate_Click(object sender, RoutedEventArgs e)
        {
            // Both the data object's own validation and CheckValid must pass before the fields are
            // overwritten and the analyses rerun.
            if (!stressStrainResponseData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            UItoData();
            if (!Recalculate())
            {
                return;
            }
            // Replotting happens only after a successful recalculation, so a failure leaves the
            // previous curves displayed.
            this.updatePlot();
        }

        private bool Recalculate()
        {
            m_blDrainedAndUndrained = false;
            // Checking both drainage boxes doubles the runs, giving one undrained and one drained
            // analysis per level.
            if ((bool)chkUndrained.IsChecked && (bool)chkDrained.IsChecked)
            {
                m_blDrainedAndUndrained = true;
            }

            // Levels are separated by whitespace. Each must parse as a number before any analysis
            // starts.
            string[] strConfLevels = stressStrainResponseData.ConfinementLevels.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strConfLevels.Length; i++)
            {
                try
                {
                    Convert.ToDouble(strConfLevels[i]);
                }
                catch
                {
                    MessageBox.Show("Invalid Confinement Level input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }
            // The splash window shows which level is running, since each analysis blocks the UI
            // thread.
            Splash.BeginDisplay();

            string iname;
            // The current directory is saved because CreateTclFile and the trace writes change it;
            // it is restored on the failure paths and at the end.
            iname = System.IO.Directory.GetCurrentDirectory();

            int numConfLevels = strConfLevels.Length;
            if (m_blDrainedAndUndrained)
            {
                // With "100 50" and both boxes checked, the runs become 100 undrained, 100
                // drained, 50 undrained and 50 drained.
                numConfLevels = 2 * numConfLevels;
            }

            m_dbConfinementLevels = new double[numConfLevels];
            this.Title1 = new string[numConfLevels];
            X1 = new double[numConfLevels][,]; //num of columns may vary
            if (m_blActivateUserDefinedBackboneCurve && (m_intNumModulusReductionCurvePoints > 0))
            {
                nys = m_intNumModulusReductionCurvePoints;
            }
            else
            {
                nys = m_intNumOfYieldSurfaces;
            }
            Backbone1 = new double[numConfLevels][,];  // fixed num of colomns
            string txt0 = "kPa";
            if (plDoc.m_intUnit == 1)
            {
                txt0 = "psi";
            }
            string txt1 = "";
            for (int i = 0; i < numConfLevels; i++)
            {
                if (m_blDrainedAndUndrained)
                {
                    if (i % 2 == 0)
                    {
                        m_dbConfinementLevels[i] = Convert.ToDouble(strConfLevels[i / 2]);
                        txt1 = " Undrained";
                    }
                    else
                    {
                        m_dbConfinementLevels[i] = Convert.ToDouble(strConfLevels[(i - 1) / 2]);
                        txt1 = " Drained";
                    }
                }
                else
                {
                    m_dbConfinementLevels[i] = Convert.ToDouble(strConfLevels[i]);
                }
                this.Title1[i] = string.Format("{0:g} {1}{2}", m_dbConfinementLevels[i], txt0, txt1);
                Splash.Loading(string.Format("Computing Single Element Response...\nCurrently calculating for {0}...\n\nThis may take some time, please wait...", this.Title1[i]));
                // Imperial titles multiply the level by 144 and label it psf.
                if (plDoc.m_intUnit == 1)
                {
                    this.Title1[i] = string.Format("{0:g} psf", m_dbConfinementLevels[i] * 144);
                }
                // Writes the script and runs OpenSees for this level, blocking until the process
                // exits, so its output files exist before they are sized below.
                if (!CreateTclFile(i, numConfLevels))
                {
                    return false;
                }

                System.IO.Directory.SetCurrentDirectory(plDoc.m_strTempFolder);

                StreamWriter sw;
                try
                {
                    sw = new StreamWriter("traceCurr.txt");
                }
                catch
                {
                    System.IO.Directory.SetCurrentDirectory(iname);
                    return false;
                }
                // Resets the trace files in the temp folder after each run. traceStop "0" means
                // not stopped.
                sw.Write("0");
                sw.Close();

                try
                {
                    sw = new StreamWriter("traceStop.txt");
                }
                catch
                {
                    System.IO.Directory.SetCurrentDirectory(iname);
                    return false;
                }
                sw.Write("0"); //1 - stop 0 - not stop
                sw.Close();

                try
                {
                    sw = new StreamWriter("traceTot.txt");
                }
                catch
                {
                    System.IO.Directory.SetCurrentDirectory(iname);
                    return false;
                }
                sw.Write("1 2.0");
                sw.Close();


                //size result arrays from the strain output
                string strainFile = plDoc.m_strTempFolder + "strain_conf" + string.Format("{0:d}", i) + ".txt";
                // X1 rows are sized from the raw strain-file line count, blank lines included,
                // which is at least the record count CreateBackboneFiles later uses.
                string[] lines = System.IO.File.ReadAllLines(strainFile);
                X1[i] = new double[lines.GetLength(0), 8];
                //cols: 1.Shear strain, 2.shear stress, 3.confining stress, 4.vol strain, 5.hz disp, 6.vertical disp, 7.hz stress, 8.vert stress
                Backbone1[i] = new double[nys + 2, 2];
            }

            // Results are parsed only after all runs finish. Each level's files carry its iConf
            // suffix, so later runs do not overwrite them.
            for (int i = 0; i < numConfLevels; i++)
            {
                if (!CreateBackboneFiles(i))
                {
                    System.IO.Directory.SetCurrentDirectory(iname);
                    return false;
                }
            }

            //restore solving directory
            System.IO.Directory.SetCurrentDirectory(iname);
            Splash.EndDisplay();
            return true;
        }

        private bool CreateTclFile(int iConf, int numConfLevels)
        {
            string iname;
            iname = System.IO.Directory.GetCurrentDirectory();
            // Both the script and OpenSees's relative output paths resolve against the temp
            // folder.
            System.IO.Directory.SetCurrentDirectory(plDoc.m_strTempFolder);

            string strFileName = "OneEle";

            string fileName = strFileName + ".tcl";
            StreamWriter sw;

            try
            {
                // The script is always named OneEle.tcl, so each confinement run overwrites the
                // previous one.
                sw = new StreamWriter(fileName);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Error in writing file: '{0}'", ex);
                MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            // The writer is closed before OpenSees starts, so the script is flushed to disk.
            if (!WriteFile(sw, iConf, numConfLevels))
            {
                sw.Close();
                return false;
            }
            else
            {
                sw.Close();
            }

            ProcessStartInfo psi;

            //run openSees.exe

            string fileName1 = strFileName + ".tcl";
            psi = new System.Diagnostics.ProcessStartInfo();
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            // Runs openSees.exe from the application folder with no window and the script name as
            // its only argument. WaitForExit blocks until the analysis finishes.
            psi.FileName = plDoc.m_appParentPath + @"\openSees.exe";
            psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            psi.Arguments = fileName1;
            try
            {
                using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi))
                {
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error in running analysis: '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                System.IO.Directory.SetCurrentDirectory(iname);
                return false;
            }
            

            System.IO.Directory.SetCurrentDirectory(iname);
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Same validation as Recalculate. On success the edited values go into the public
            // fields and DialogResult true closes the window.
            if (!stressStrainResponseData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            UItoData();
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void chkUndrained_Click(object sender, RoutedEventArgs e)
        {
            // The strain-increment inputs are editable only when neither drainage box is checked,
            // matching the case where WriteFile uses the user's rate.
            pnlStrainIncrement.IsEnabled = (!(bool)chkUndrained.IsChecked) && (!(bool)chkDrained.IsChecked);
        }

        private void chkDrained_Click(object sender, RoutedEventArgs e)
        {
            pnlStrainIncrement.IsEnabled = (!(bool)chkUndrained.IsChecked) && (!(bool)chkDrained.IsChecked);
        }

        private void chkDrySoil_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
