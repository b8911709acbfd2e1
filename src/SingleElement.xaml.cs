/*
 * Edits the parameters of one soil material in a WPF dialog, runs a one-element OpenSees analysis
 * with them and plots the recorded response. The caller fills the public m_ fields and plDoc
 * before the window loads. Window_Loaded then copies those fields into the bound SoilElementData
 * strings and runs Recalculate once. Recalculate calls CreateTclFile, which uses WriteFile to
 * write OneEle.tcl into the temporary folder and runs openSees.exe there until it exits;
 * CreateBackboneFiles then parses the recorder text files into per-step arrays, and updatePlot
 * turns the selected pair of arrays into plot points, axis titles and a text table. After
 * CheckValid confirms the text parses, UItoData copies the edits back into the fields, both before
 * a recomputation and before the dialog closes with OK. The working directory is process-wide
 * state that Recalculate, CreateTclFile and btnAddtoReport_Click switch to the temporary or model
 * folder and then set back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for SingleElement.xaml
    /// </summary>
    public partial class SingleElement : Window
    {
        /// <summary>
        /// Third contraction parameter. It is read from txtContrationParameter3 and is written as
        /// c3 only for the PressureDependMultiYield02 material (m_intSoilModelType 2).
        /// </summary>
        public double m_dbC3;
        /// <summary>
        /// Peak shear strain, entered and shown in percent.
        /// </summary>
        public double m_dbPeakShearStrain;
        /// <summary>
        /// Readonly and set to 0 in the constructor. Together with m_intDistance it lets updatePlot
        /// skip plotting when either value is negative.
        /// </summary>
        private readonly int m_intDepth;
        private int m_intDistance;
        private int m_intLocation;
        private int m_intSoilResponseDirection;
        /// <summary>
        /// Selects what updatePlot draws. 0 is the backbone, 1 is shear stress against shear strain
        /// and 2 is shear stress against confinement. Types 3 to 7 plot volumetric strain,
        /// horizontal displacement, vertical displacement, horizontal stress and vertical stress,
        /// each against shear strain. It starts at 1 and is changed by ResponseType_Checked.
        /// </summary>
        private int m_intSoilResponseType;
        public int m_number_points;
        private bool m_blIsModified;
        /// <summary>
        /// When true, WriteFile switches the material to stage 2 instead of stage 1 after the two
        /// elastic consolidation steps.
        /// </summary>
        private bool m_blLinearAnalysis;
        /// <summary>
        /// Set at the end of Window_Loaded. Until then ResponseType_Checked ignores radio-button
        /// events, because no output arrays exist yet.
        /// </summary>
        private bool m_blLoaded;

        /// <summary>
        /// Bulk modulus written as B. For soil types 1, 3 and 5, WriteFile overwrites it from the
        /// shear modulus and Poisson's ratio before writing it.
        /// </summary>
        public double m_dbBulkModulus;
        public double m_dbC1;
        public double m_dbCohesion;
        public double m_dbCombinedBulkModulus;
        public double m_dbD1;
        public double m_dbD2;
        public double m_dbFluidMassDensity;
        public double m_dbFrictionAngle;
        public double m_dbHorizontalPermeability;
        public double m_dbLiq1;
        public double m_dbLiq2;
        public double m_dbLiq3;
        /// <summary>
        /// Horizontal load added per analysis step. WriteFile writes it times 100 into a Linear
        /// pattern, which the 0.01 time step turns back into one increment per step.
        /// </summary>
        private double m_dbLoadIncrement;
        public double m_dbMassDensity;
        private double m_dbMaxDispAtElementTop;
        /// <summary>
        /// Flat array of user backbone pairs. Element 2i holds a strain in percent and element 2i+1
        /// its paired value. WriteFile reads the first m_intNumModulusReductionCurvePoints pairs,
        /// so the array needs at least twice that many entries.
        /// </summary>
        public double[] m_dbModulusReductionCurve;
        public double m_dbPTAngle;
        /// <summary>
        /// Poisson's ratio. WriteFile derives it from B and G for soil types 0, 2 and 4; otherwise
        /// it uses the stored value to derive B. In both cases it is then used to split the initial
        /// stresses.
        /// </summary>
        public double m_dbPoissonsRatio;
        public double m_dbPressureCoeff;
        /// <summary>
        /// Reference mean pressure. It is written as refP and also sets the size of the initial
        /// confining loads in WriteFile.
        /// </summary>
        public double m_dbReferencePressure;
        public double m_dbShearModulus;
        public double m_dbVerticalPermeability;

        /// <summary>
        /// Number of pairs in m_dbModulusReductionCurve. When it is positive and the user curve is
        /// active, it replaces the yield-surface count both in the script and in the backbone
        /// read-back.
        /// </summary>
        public int m_intNumModulusReductionCurvePoints;
        /// <summary>
        /// Requested number of load steps. CreateBackboneFiles overwrites it with the number of
        /// rows actually read back, so it has to be refreshed from the form (UItoData) before the
        /// next WriteFile.
        /// </summary>
        private int m_intNumOfSteps;
        /// <summary>
        /// Number of rows read from the plastic-stage recorders. It sets the point count for every
        /// response type except the backbone.
        /// </summary>
        private int m_intNumOfOutputSteps;
        public int m_intNumOfYieldSurfaces;
        /// <summary>
        /// Material choice in WriteFile: 1 gives PressureDependMultiYield, 2 gives
        /// PressureDependMultiYield02, and any other value gives PressureIndependMultiYield. Values
        /// above 0 also add the ptangle variable.
        /// </summary>
        public int m_intSoilModelType;
        /// <summary>
        /// Unit system of the analysis. 0 writes the SI header with g = 9.81; 1 writes the imperial
        /// unit variables and applies the imperial scale factors throughout. The displayed unit
        /// labels follow plDoc.m_intUnit instead.
        /// </summary>
        public int m_intUnit;

        /// <summary>
        /// Soil variant 0 to 5. It chooses the window title and the visible tabs. In WriteFile it
        /// also decides whether B or Poisson's ratio is derived and whether ptangle is forced to
        /// 85.
        /// </summary>
        public int m_intUSoilType;

        /// <summary>
        /// Raw text of the modulus reduction curve, passed between the bound data and the text box.
        /// It is not parsed in this class.
        /// </summary>
        public string m_strModulusReductionCurve;
        private string m_strTempFolder;
        public bool m_blActivateUserDefinedBackboneCurve;



        /// <summary>
        /// Window whose createGNUPLOTeps builds the report figure from m_x and m_y.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;

        public OxyPlotData oxyPlotData;
        /// <summary>
        /// Shared document. It supplies the unit choice for labels, the temporary and model
        /// folders, the OpenSees path, the lock flag and the report session objects.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Table of the plotted pairs, one line per point in g6 format. updatePlot rebuilds it and
        /// btnViewData_Click shows it.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Title of the current plot, kept with the axis labels and coordinates below so
        /// btnAddtoReport_Click can export the same figure.
        /// </summary>
        private string m_figTitle;
        private string[] m_axisLabel;
        /// <summary>
        /// Length of m_x and m_y, set from the output row count in CreateBackboneFiles or to 0
        /// after a failed read.
        /// </summary>
        private int m_N;
        private double[] m_x;
        private double[] m_y;

        /// <summary>
        /// Number of backbone points read from backbone.txt. It is either the user curve count or
        /// the yield-surface count, matching what WriteFile declared.
        /// </summary>
        private int nys;
        /// <summary>
        /// Backbone strain (as a fraction) and secant modulus per point. updatePlot plots the
        /// strain in percent against their product.
        /// </summary>
        private double[] bbStrain;
        private double[] secantModulus;
        private double[] octStress;
        private double[] octStrain;
        /// <summary>
        /// Per-step results of the plastic stage, one entry per output row. volStrain is relative
        /// to the end of consolidation, and hDisp and vDisp are relative to the top node's
        /// consolidation position.
        /// </summary>
        private double[] volStrain;
        private double[] volStrain0;
        private double[] xzStrain;
        private double[] xzStress;
        /// <summary>
        /// Mean normal stress with compression counted positive.
        /// </summary>
        private double[] conf;
        private double[] hDisp;
        private double[] vDisp;
        /// <summary>
        /// First and second normal stress per step. Only the 2D branch of CreateBackboneFiles fills
        /// them; otherwise they keep their zero initial values.
        /// </summary>
        private double[] hStress;
        private double[] vStress;

        /// <summary>
        /// Plot series. updatePlot replaces the list on each call and hands the new list to
        /// soilElementData.
        /// </summary>
        public IList<OxyPlot.DataPoint> Points { get; private set; }

        /// <summary>
        /// Selects u-p elements (quadUP or brickUP), which add a pore-pressure degree of freedom
        /// per node. chkUndrained_Click toggles it.
        /// </summary>
        private bool m_blUseUPElement;
        /// <summary>
        /// Selects an eight-node brick instead of a four-node quad. This changes the node count,
        /// the recorders and the column layouts that CreateBackboneFiles reads back.
        /// </summary>
        private bool m_blUse3DElement;
        /// <summary>
        /// Chooses the plane-strain boundary and load set in WriteFile. False writes eight-node
        /// restraints, ties and loads.
        /// </summary>
        private bool m_blIsPlainStrain;
        /// <summary>
        /// Marks a built-in material. For soil types 0 and 2 the OK button is removed and Cancel is
        /// relabelled Close, so the dialog can only be viewed.
        /// </summary>
        public bool m_blBuiltinMaterial;
        /// <summary>
        /// Binding source for the form. Its Valid flag is checked, together with CheckValid, before
        /// recomputing or accepting.
        /// </summary>
        private SoilElementData soilElementData;

        public bool m_blPDMY02Res;
        public int m_USand2A_AdvancedPar_dTmax; // parameter D_{tmax}

        public double m_USand2A_AdvancedPar_vVucetic;
        // parameter V, (Vucetic 1994) to determine cyclic threshold shear strain

        public bool contractRule;

        public double m_USand2A_AdvancedPar_peakShear;
        // parameter Peak shear strain in the loading direction during full 
        // liquefaction under monotonic loading

        public double m_USand2A_AdvancedPar_ResidualShear;
        // parameter Peak shear strain in the loading direction during zero 
        // liquefaction under monotonic loading


        public SingleElement()
        {
            // Has to run first, because the plot parts and controls used below are created from
            // the XAML.
            InitializeComponent();

            m_intSoilResponseType = 1;
            m_intSoilResponseDirection = 0;
            m_intLocation = 0;
            m_intDistance = 0;
            m_intDepth = 0;

            m_blLoaded = false;

            // Created before soilElementData so the bound data and the window share one list until
            // updatePlot replaces it.
            Points = new System.Collections.Generic.List<OxyPlot.DataPoint>();

            this.Line1.Color = Colors.Red;
            Line1.Width = 3;

            this.XAxis.Font = "Microsoft Sans Serif";
            this.XAxis.FontSize = 12;
            this.XAxis.FontWeight = FontWeights.Regular;

            this.XAxis.TitleFont = "Microsoft Sans Serif";
            this.XAxis.TitleColor = Colors.Black;
            this.XAxis.TitleFontSize = 14;
            this.XAxis.TitleFontWeight = FontWeights.Regular;
            this.XAxis.AxisTitleDistance = 15;

            this.XAxis.MajorGridlineColor = Colors.Gainsboro;
            this.XAxis.MajorGridlineThickness = 1;
            this.XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            this.YAxis.Font = "Microsoft Sans Serif";
            this.YAxis.FontSize = 12;
            this.YAxis.FontWeight = FontWeights.Regular;

            this.YAxis.TitleFont = "Microsoft Sans Serif";
            this.YAxis.TitleColor = Colors.Black;
            this.YAxis.TitleFontSize = 14;
            this.YAxis.TitleFontWeight = FontWeights.Regular;
            this.YAxis.AxisTitleDistance = 15;

            this.YAxis.MajorGridlineColor = Colors.Gainsboro;
            this.YAxis.MajorGridlineThickness = 1;
            this.YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            this.oxyModel.PlotAreaBackground = Brushes.White;

            // Defaults for fields the caller may leave unset. Window_Loaded shows whatever values
            // the fields hold at load time.
            m_blLinearAnalysis = false;
            m_dbHorizontalPermeability = 1.0;
            m_dbVerticalPermeability = 1.0;
            m_dbFluidMassDensity = 0.01;
            m_intNumOfSteps = 200;
            m_dbLoadIncrement = 20;
            m_blPDMY02Res = false;

            m_dbMaxDispAtElementTop = 0.2;
            m_intUnit = 0;
            m_intSoilModelType = 0;
            m_blUseUPElement = false;
            m_blIsPlainStrain = true;
            m_blUse3DElement = false;

            m_blBuiltinMaterial = false;


            // Starting strings for the bound form. Window_Loaded overwrites each of these text
            // values from the fields.
            soilElementData = new SoilElementData();

            soilElementData.MassDensity = "2";
            soilElementData.MeanConfinement = "80";
            soilElementData.ConfinementDependenceCoeff = "0.5";
            soilElementData.Gmax = "1e+5";
            soilElementData.Bmax = "3e+5";
            soilElementData.PeakShearStrain = "10";
            soilElementData.FrictionAngle = "35";

            soilElementData.FluidMassDensity = "1";
            soilElementData.CombinedBulkModulus = "2.2e+6";
            soilElementData.HorizontalPermeability = "1e-4";
            soilElementData.VerticalPermeability = "1e-4";

            soilElementData.PhaseTransformationAngle = "30";
            soilElementData.ContrationParameter = "0";
            soilElementData.DilationParameter1 = "0";
            soilElementData.DilationParameter2 = "0";

            soilElementData.LiquefactionParameter1 = "0";
            soilElementData.LiquefactionParameter2 = "0";
            soilElementData.LiquefactionParameter3 = "0";

            soilElementData.Cohesion = "75";
            soilElementData.NumberOfYieldSurfaces = "20";
            soilElementData.ContrationParameter3 = "0";

            soilElementData.NumberOfSteps = m_intNumOfSteps.ToString();
            soilElementData.LoadIncrementPerStep = m_dbLoadIncrement.ToString();
            // The curve text field has no initializer, so this passes null unless the field was
            // assigned before construction finished.
            soilElementData.ModulusReductionCurve = m_strModulusReductionCurve;
            soilElementData.Points = this.Points;

            // Bindings in the XAML resolve against this object.
            this.DataContext = soilElementData;    
        }

        /// <summary>
        /// Runs after the caller has filled the public fields and plDoc. It adapts the title and
        /// tabs to the soil type, copies the fields into the form, sets the unit labels and runs
        /// the first analysis, and only then enables response switching.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed and recomputed but not accepted.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;
            // Without a user-defined backbone, the curve tab is collapsed so it takes no space in
            // the tab strip.
            if (!m_blActivateUserDefinedBackboneCurve)
            {
                tabModulusReductionCurve.Visibility = System.Windows.Visibility.Hidden;
                tabModulusReductionCurve.Visibility = System.Windows.Visibility.Collapsed;
            }

            // ResponseType_Checked picks the response by searching these labels for keywords. Any
            // new wording must keep CONFINEMENT, SHEAR STRESS, VOLUMETRIC, HORIZONTAL DISP,
            // VERTICAL DISP, HORIZONTAL STRESS and VERTICAL STRESS.
            rbtShearStressvsShearStrain.Content = "Shear Stress xz vs. Shear Strain γ xz";
            rbtShearStressvsConfinement.Content = "Shear Stress xz vs. Confinement";
            rbtVolumetricStrainvsShearStrain.Content = "Volumetric Strain vs. Shear Strain γ xz";
            rbtHorizontalDispvsShearStrain.Content = "Horizontal Displacement vs. Shear Strain γ xz";
            rbtVerticalDispvsShearStrain.Content = "Vertical Displacement vs. Shear Strain γ xz";
            rbtHorizontalStressvsShearStrain.Content = "Horizontal Stress vs. Shear Strain γ xz";
            rbtVerticalStressvsShearStrain.Content = "Vertical Stress vs. Shear Strain γ xz";

            // Each soil type appends a title suffix and collapses the tabs whose parameters that
            // type does not use. Any value outside 0 to 5 leaves the title and all tabs unchanged.
            if (m_intUSoilType == 0)
            {
                //Sand:  NLSoilType::USAND1A 

                if (m_blBuiltinMaterial)
                {
                    Title += " (Built-in Cohesionless Material)";
                    btnOK.Visibility = System.Windows.Visibility.Hidden;
                    btnOK.Visibility = System.Windows.Visibility.Collapsed;
                    btnCancel.Content = "Close";
                }
                else
                {
                    Title += " (U-Sand1A)";
                }

                pnlContractionParameter3.Visibility = System.Windows.Visibility.Hidden;
                pnlContractionParameter3.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (m_intUSoilType == 1)
            {
                //Sand type: NLSoilType::USAND1B 
                Title += " (U-Sand1B)";
                tabFluidProperties.Visibility = System.Windows.Visibility.Hidden;
                tabFluidProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Hidden;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Hidden;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (m_intUSoilType == 2)
            {
                //NLSoilType::CLAY1 
                if (m_blBuiltinMaterial)
                {
                    Title += " (Built-in Cohesionsive Material)";
                    btnOK.Visibility = System.Windows.Visibility.Hidden;
                    btnOK.Visibility = System.Windows.Visibility.Collapsed;
                    btnCancel.Content = "Close";
                }
                else
                {
                    Title += " (U-Clay1)";
                }
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Hidden;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Hidden;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (m_intUSoilType == 3)
            {
                Title += " (U-Clay2)";
                tabFluidProperties.Visibility = System.Windows.Visibility.Hidden;
                tabFluidProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Hidden;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Hidden;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (m_intUSoilType == 4)
            {
                Title += " (U-Sand2A)";
            }
            else if (m_intUSoilType == 5)
            {
                Title += " (U-Sand2B)";
                tabFluidProperties.Visibility = System.Windows.Visibility.Hidden;
                tabFluidProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Hidden;
                tabDilatancyProperties.Visibility = System.Windows.Visibility.Collapsed;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Hidden;
                tabLiquefactionProperties.Visibility = System.Windows.Visibility.Collapsed;
            }


            soilElementData.MassDensity = m_dbMassDensity.ToString();
            soilElementData.MeanConfinement = m_dbReferencePressure.ToString();
            soilElementData.ConfinementDependenceCoeff = m_dbPressureCoeff.ToString();
            soilElementData.Gmax = m_dbShearModulus.ToString();
            soilElementData.Bmax = m_dbBulkModulus.ToString();
            soilElementData.PeakShearStrain = m_dbPeakShearStrain.ToString();
            soilElementData.FrictionAngle = m_dbFrictionAngle.ToString();

            soilElementData.FluidMassDensity = m_dbFluidMassDensity.ToString();
            soilElementData.CombinedBulkModulus = m_dbCombinedBulkModulus.ToString();
            soilElementData.HorizontalPermeability = m_dbHorizontalPermeability.ToString();
            soilElementData.VerticalPermeability = m_dbVerticalPermeability.ToString();

            soilElementData.PhaseTransformationAngle = m_dbPTAngle.ToString();
            soilElementData.ContrationParameter = m_dbC1.ToString();
            soilElementData.DilationParameter1 = m_dbD1.ToString();
            soilElementData.DilationParameter2 = m_dbD2.ToString();

            soilElementData.LiquefactionParameter1 = m_dbLiq1.ToString();
            soilElementData.LiquefactionParameter2 = m_dbLiq2.ToString();
            soilElementData.LiquefactionParameter3 = m_dbLiq3.ToString();

            soilElementData.Cohesion = m_dbCohesion.ToString();
            soilElementData.NumberOfYieldSurfaces = m_intNumOfYieldSurfaces.ToString();
            soilElementData.ContrationParameter3 = m_dbC3.ToString();

            soilElementData.NumberOfSteps = m_intNumOfSteps.ToString();

            // For unit 1 the stored increment is scaled by 0.2248 in place, so the scaled value is
            // both displayed and later written by WriteFile. With the default of 20 this gives
            // 4.496.
            if (m_intUnit == 1) m_dbLoadIncrement *= 0.2248;
            soilElementData.LoadIncrementPerStep = m_dbLoadIncrement.ToString();

            soilElementData.ModulusReductionCurve = m_strModulusReductionCurve;

            // The two checkboxes are set directly rather than through the bound data.
            chkLinearSoil.IsChecked = m_blLinearAnalysis;
            chkUndrained.IsChecked = m_blUseUPElement;

            chkUndrained.IsEnabled = false;
            
            string strMassDensity = "";
            string strPressure = "";
            string strPressure2 = "";
            string strPressurePsi = "";
            string strVelocity = "";

            // Label units come from plDoc.m_intUnit. 0 gives kN, kPa, Mg/m3 and m/s; any other
            // value gives the imperial labels.
            if (plDoc.m_intUnit == 0)
            {
                strPressure = "[kN]";
                strMassDensity = "[Mg/m3]";
                strPressure2 = "[kPa]";
                strPressurePsi = "[kPa]";
                strVelocity = "[m/s]";
            }
            else
            {
                strPressure = "[kip]";
                strMassDensity = "[pcf]";
                strPressure2 = "[ksi]";
                strPressurePsi = "[psi]";
                strVelocity = "[ft/s]";
            }

            this.lblMassDensityUnit.Content = strMassDensity;
            this.lblMeanConfinementUnit.Content = strPressurePsi;
            this.lblGmaxUnit.Content = strPressure2;
            this.lblBmaxUnit.Content = strPressure2;
            this.lblLiquefactionParameter1Unit.Content = strPressurePsi;
            this.lblFluidMassDensityUnit.Content = strMassDensity;
            this.lblCombinedBulkModulusUnit.Content = strPressure2;
            this.lblHorizontalPermeabilityUnit.Content = strVelocity;
            this.lblVerticalPermeabilityUnit.Content = strVelocity;
            this.lblCohesionUnit.Content = strPressurePsi;
            this.lblLoadIncrementPerStepUnit.Content = strPressure;

            m_intLocation = 0;

            // Has to exist before Recalculate, because updatePlot writes both axis labels into it.
            m_axisLabel = new string[2];

            // Runs OpenSees synchronously inside the load handler, so the first plot appears only
            // after the analysis has finished.
            Recalculate();

            m_blLoaded = true;
        }

        /// <summary>
        /// Turns the arrays for m_intSoilResponseType into plot points, axis titles and the
        /// m_strData table, and stores the same pairs in m_x and m_y for report export. It needs
        /// the arrays from CreateBackboneFiles, or the empty state that Recalculate sets after a
        /// failed read.
        /// </summary>
        private void updatePlot()
        {
            // Leaves the previous plot as it is when either index is negative.
            if (m_intDistance < 0 || m_intDepth < 0) return;
            int nOption;
            string strFigTitle, strXAxis, strYAxis, strDataTitle;
            nOption = m_intSoilResponseType;
            strFigTitle = "";
            strYAxis = "";
            strXAxis = "";
            strDataTitle = "";

            // Type 0 is the backbone. It sets its titles here and matches none of the else-if
            // branches that follow.
            if (nOption == 0)
            {
                strFigTitle = "Shear Stress";
                strYAxis = "(kPa)";
                if (plDoc.m_intUnit == 1) strYAxis = "(psf)";
                strXAxis = "Shear Strain";
                strDataTitle = "(%)";
            }

            if (nOption == 1)
            {
                strFigTitle = "Shear Stress xz";
                strYAxis = "(kPa)";
                if (plDoc.m_intUnit == 1) strYAxis = "(psf)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }
            else if (nOption == 2)
            {
                strFigTitle = "Shear Stress xz";
                strYAxis = "(kPa)";
                if (plDoc.m_intUnit == 1) strYAxis = "(psf)";
                strXAxis = "Confinement";
                // The confinement axis uses the stress unit instead of percent.
                strDataTitle = strYAxis;
            }
            else if (nOption == 3)
            {
                strFigTitle = "Volumetric Strain";
                strYAxis = "(%)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }
            else if (nOption == 4)
            {
                strFigTitle = "Horizontal Displacement";
                strYAxis = "(m)";
                if (plDoc.m_intUnit == 1) strYAxis = "(in)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }
            else if (nOption == 5)
            {
                strFigTitle = "Vertical Displacement";
                strYAxis = "(m)";
                if (plDoc.m_intUnit == 1) strYAxis = "(in)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }
            else if (nOption == 6)
            {
                strFigTitle = "Horizontal Stress";
                strYAxis = "(kPa)";
                if (plDoc.m_intUnit == 1) strYAxis = "(psf)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }
            else if (nOption == 7)
            {
                strFigTitle = "Vertical Stress";
                strYAxis = "(kPa)";
                if (plDoc.m_intUnit == 1) strYAxis = "(psf)";
                strXAxis = "Shear Strain γ xz";
                strDataTitle = "(%)";
            }

            // Titles come out like "Shear Stress xz (kPa)" on the vertical axis and "Shear Strain
            // γ xz (%)" on the horizontal one.
            string strYTitle = string.Format("{0} {1}", strFigTitle, strYAxis);

            soilElementData.XTitle = string.Format("{0} {1}", strXAxis, strDataTitle);
            soilElementData.YTitle = strYTitle;

            m_axisLabel[0] = string.Format("{0} {1}", strXAxis, strDataTitle);
            m_axisLabel[1] = strYTitle;
            // Used as the figure title when btnAddtoReport_Click exports the plot.
            m_figTitle = strFigTitle + " Response Time History";

            int i;

            double maxStrain = 0, minStrain = 0, maxStress = 0, minStress = 0;
            double yy = 0, xx = 0;

            ((OxyPlot.Wpf.LinearAxis)(this.XAxis)).InternalAxis.Reset();
            ((OxyPlot.Wpf.LinearAxis)(this.YAxis)).InternalAxis.Reset();
            // The two axis resets above undo any zoom or pan so the new series sets the range. A
            // new list then replaces the old one rather than clearing it, and is handed to
            // soilElementData at the end.
            this.Points = new List<OxyPlot.DataPoint>();

            // The backbone has nys points; every other type has one point per output row.
            int totalNumberOfPoints = m_intNumOfOutputSteps;
            if (m_intSoilResponseType == 0) totalNumberOfPoints = nys;
            m_strData = "";
            for (i = 0; i < totalNumberOfPoints; i++)
            {

                // yy is the horizontal coordinate and xx the vertical one. Backbone stress is
                // secant modulus times strain, so a strain of 0.001 with a modulus of 50000 gives
                // the point (0.1 %, 50).
                if (m_intSoilResponseType == 0)
                {
                    yy = bbStrain[i] * 100;
                    xx = secantModulus[i] * bbStrain[i];
                    // In unit 1, stress values are multiplied by 12 × 12000 = 144000 before
                    // plotting. Strains, confinement and displacements are not scaled.
                    if (m_intUnit == 1) xx *= 12.0 * 12000.0;
                }
                else if (m_intSoilResponseType == 1)
                {
                    // xzStrain is already in percent, from CreateBackboneFiles.
                    yy = xzStrain[i];
                    xx = xzStress[i];
                    if (m_intUnit == 1) xx *= 12.0 * 12000.0;
                }
                else if (m_intSoilResponseType == 2)
                {
                    yy = conf[i];
                    xx = xzStress[i];
                    if (m_intUnit == 1) xx *= 12.0 * 12000.0;
                }
                else if (m_intSoilResponseType == 3)
                {
                    yy = xzStrain[i];
                    xx = volStrain[i];
                }
                else if (m_intSoilResponseType == 4)
                {
                    yy = xzStrain[i];
                    xx = hDisp[i];
                }
                else if (m_intSoilResponseType == 5)
                {
                    yy = xzStrain[i];
                    xx = vDisp[i];
                }
                else if (m_intSoilResponseType == 6)
                {
                    yy = xzStrain[i];
                    xx = hStress[i];
                    if (m_intUnit == 1) xx *= 12.0 * 12000.0;
                }
                else if (m_intSoilResponseType == 7)
                {
                    yy = xzStrain[i];
                    xx = vStress[i];
                    if (m_intUnit == 1) xx *= 12.0 * 12000.0;
                }
                // DataPoint takes (x, y), so strain or confinement ends up on the horizontal axis.
                Points.Add(new OxyPlot.DataPoint(yy, xx));

                // m_x and m_y have m_N entries from CreateBackboneFiles, and the loop index has to
                // stay below that length.
                m_x[i] = yy;
                m_y[i] = xx;


                // Each point adds a line such as "0.1  50" followed by CR LF.
                m_strData = m_strData + string.Format("{0:g6}  {1:g6}\r\n", yy, xx);
                if (i == 0)
                {
                    maxStrain = yy;
                    minStrain = yy;

                    maxStress = xx;
                    minStress = xx;
                }
                else
                {
                    if (maxStrain < yy) maxStrain = yy;
                    if (minStrain > yy) minStrain = yy;

                    if (maxStress < xx) maxStress = xx;
                    if (minStress > xx) minStress = xx;
                }
            }

            // Points the bound data at the series just built.
            soilElementData.Points = this.Points;
                     

        }

        /// <summary>
        /// Maps the checked radio button's label to a response type and replots. Nothing happens
        /// before Window_Loaded finishes, or when the sender is not a RadioButton.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;

            RadioButton radanswer = sender as RadioButton;
            if (radanswer != null)
            {
                string strOption = radanswer.Content.ToString().ToUpper();
                // The order of tests matters. The confinement label also contains SHEAR STRESS, so
                // CONFINEMENT is tested before it. A label that matches no keyword keeps the
                // previous type.
                if (strOption.IndexOf("BACKBONE") != -1)
                {
                    m_intSoilResponseType = 0;
                }
                else if (strOption.IndexOf("CONFINEMENT") != -1)
                {
                    m_intSoilResponseType = 2;
                }
                else if (strOption.IndexOf("SHEAR STRESS") != -1)
                {
                    m_intSoilResponseType = 1;
                }
                else if (strOption.IndexOf("VOLUMETRIC") != -1)
                {
                    m_intSoilResponseType = 3;
                }
                else if (strOption.IndexOf("HORIZONTAL DISP") != -1)
                {
                    m_intSoilResponseType = 4;
                }
                else if (strOption.IndexOf("VERTICAL DISP") != -1)
                {
                    m_intSoilResponseType = 5;
                }
                else if (strOption.IndexOf("HORIZONTAL STRESS") != -1)
                {
                    m_intSoilResponseType = 6;
                }
                else if (strOption.IndexOf("VERTICAL STRESS") != -1)
                {
                    m_intSoilResponseType = 7;
                }
                // Replots from the arrays already in memory; OpenSees is not run again.
                updatePlot();
            }
        }

        /// <summary>
        /// Parses each material parameter box with the same conversions UItoData uses. It returns
        /// false on the first one that throws, for example a FormatException for text with letters
        /// or an OverflowException for a value out of range. The parsed values are discarded.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                double dTemp;

                dTemp = Convert.ToDouble(txtMassDensity.Text);
                dTemp = Convert.ToDouble(txtMeanConfinement.Text);
                dTemp = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

                dTemp = Convert.ToDouble(txtGmax.Text);
                dTemp = Convert.ToDouble(txtBmax.Text);

                dTemp = Convert.ToDouble(txtPeakShearStrain.Text);
                dTemp = Convert.ToDouble(txtFrictionAngle.Text);

                dTemp = Convert.ToDouble(txtFluidMassDensity.Text);
                dTemp = Convert.ToDouble(txtCombinedBulkModulus.Text);
                dTemp = Convert.ToDouble(txtHorizontalPermeability.Text);
                dTemp = Convert.ToDouble(txtVerticalPermeability.Text);

                dTemp = Convert.ToDouble(txtPhaseTransformationAngle.Text);
                dTemp = Convert.ToDouble(txtContrationParameter.Text);
                dTemp = Convert.ToDouble(txtDilationParameter1.Text);
                dTemp = Convert.ToDouble(txtDilationParameter2.Text);

                dTemp = Convert.ToDouble(txtLiquefactionParameter1.Text);
                dTemp = Convert.ToDouble(txtLiquefactionParameter2.Text);
                dTemp = Convert.ToDouble(txtLiquefactionParameter3.Text);

                dTemp = Convert.ToDouble(txtCohesion.Text);
                // The yield-surface count must parse as an integer, so "20.5" fails here.
                int nTemp = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
                dTemp = Convert.ToDouble(txtContrationParameter3.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the form text into the fields, the reverse of the copy in Window_Loaded, and also
        /// reads the step count, load increment, curve text and linear flag. It throws on text that
        /// cannot be parsed, so callers run CheckValid and the Valid check first.
        /// </summary>
        private void UItoData()
        {
            m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
            m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
            m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

            m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
            m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);

            m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
            m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);

            m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
            m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);
            m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
            m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);

            m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
            m_dbC1 = Convert.ToDouble(txtContrationParameter.Text);
            m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
            m_dbD2 = Convert.ToDouble(txtDilationParameter2.Text);

            m_dbLiq1 = Convert.ToDouble(txtLiquefactionParameter1.Text);
            m_dbLiq2 = Convert.ToDouble(txtLiquefactionParameter2.Text);
            m_dbLiq3 = Convert.ToDouble(txtLiquefactionParameter3.Text);

            m_dbCohesion = Convert.ToDouble(txtCohesion.Text);
            m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            m_dbC3 = Convert.ToDouble(txtContrationParameter3.Text);

            m_intNumOfSteps = Convert.ToInt32(txtNumberOfSteps.Text);
            // The increment is taken as displayed, so in unit 1 it is the value that Window_Loaded
            // already scaled.
            m_dbLoadIncrement = Convert.ToDouble(txtLoadIncrementPerStep.Text);
            m_strModulusReductionCurve = txtModulusReductionCurve.Text;
            m_blLinearAnalysis = chkLinearSoil.IsChecked.Value;
        }

        /// <summary>
        /// Shows the table last built by updatePlot in a modal ViewData dialog owned by this
        /// window.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData m_dlgViewData = new ViewData();
            m_dlgViewData.Owner = this;
            m_dlgViewData.m_strData = m_strData;
            m_dlgViewData.ShowDialog();
        }


        /// <summary>
        /// Exports the current plot into the open report through mainWindow.createGNUPLOTeps. A
        /// report path and both the Word application and document objects must exist, otherwise the
        /// user is asked to start a report session.
        /// </summary>
        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                System.Windows.MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string strPath;
            // Before the export, the current directory is switched to the model's output folder
            // (model folder, file name and suffix). On both outcomes it is set to the model
            // folder, not to the directory that was current before.
            strPath = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            Directory.SetCurrentDirectory(strPath);

            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle))
            {
                System.Windows.MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
                return;
            }

            System.Windows.MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
        }

        /// <summary>
        /// Brings the owner back to the front while this window closes. The code that opens the
        /// dialog must set Owner.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Owner.Activate();
        }

        /// <summary>
        /// Writes the whole OpenSees Tcl script for one element: units, material, nodes,
        /// restraints, an elastic and then a plastic consolidation under constant confining loads,
        /// and a horizontal pushover recorded to text files. Depending on the soil type it also
        /// changes m_dbPTAngle, m_dbBulkModulus or m_dbPoissonsRatio. It returns true whenever it
        /// completes.
        /// </summary>
        private bool WriteFile(StreamWriter fp)
        {
            int i;

            fp.Write("# remove any existing old files so post-processing would not read wrong files\n");
            // CreateBackboneFiles reads disp.txt first to decide whether the run produced output.
            fp.Write("file delete disp.txt\n");

            fp.Write("# one element mesh;");
            if (m_intSoilModelType > 0)
            {
                fp.Write("#plastic pressure dependent material\n");
            }
            else
            {
                fp.Write("#plastic pressure independent material\n");
            }
            fp.Write("#plane strain,  single element, monotonic pushover.  \n");

            // Unit 1 defines in, kip and sec as base units and derives the Tcl variables that
            // later expressions refer to, such as $pcf, $ksi and $psi.
            if (m_intUnit == 0)
            {
                fp.Write("#SI units (m, s, KN, ton)\n");
                fp.Write("set g 9.81\n");
            }
            else
            {
                fp.Write("# define UNITS ---------------------------------------------\n");
                fp.Write("# Modified from Jane Doe & John Roe, 2006\n");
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
            //plane strain single element monotonic loading
            fp.Write("#\n");

            fp.Write("#         5     6   & 7 8 \n");
            fp.Write("#         ------- --> F  (loads applied to node 3)\n");
            fp.Write("#         |     |\n");
            fp.Write("#         |     |\n");
            fp.Write("#         |     |\n");
            fp.Write("#        1-------2   (nodes 1, 2, 3 and 4 fixed)\n");
            fp.Write("#         ^     ^\n");
            // wipe clears any model left from an earlier script in the same interpreter.
            fp.Write("wipe\n");
            fp.Write("#\n#some user defined variables\n# \n");
            string units1 = "";
            string units2 = "";
            string pun = "";
            string lun = "";
            // In unit 1 each value gets a Tcl unit suffix, so a mass density of 2 is written as
            // "set massDen  [expr 2*$pcf]". In unit 0 the suffixes are empty.
            if (m_intUnit == 1)
            {
                units1 = "*$pcf";
                units2 = "*$ksi";
                pun = "*$psi";
                lun = "*$in";
            }
            fp.Write("set massDen  [expr {0:g}{1}]      ;# mass density\n", m_dbMassDensity, units1);
            fp.Write("set massProportionalDamping   0.0 ;\n");
            fp.Write("set InitStiffnessProportionalDamping 1. ;\n");
            fp.Write("set fangle {0:g}         ;#friction angle\n", m_dbFrictionAngle);
            // Types 1 and 5 overwrite the stored phase transformation angle with 85 here, and the
            // field keeps that value.
            if (m_intUSoilType == 1 || m_intUSoilType == 5)
                m_dbPTAngle = 85.0;
            if (m_intSoilModelType > 0)
                fp.Write("set ptangle {0:g}        ;#phase transformation angle\n", m_dbPTAngle);
            // {0,15:e5} right-aligns the number in 15 characters with five decimals, so 100000
            // becomes "   1.00000e+005".
            fp.Write("set G  [expr    {0,15:e5}{1}]      ;#Shear modulus\n", m_dbShearModulus, units2);
            // For types 1, 3 and 5, B is derived from G and Poisson's ratio. G = 1e5 and ν = 0.3
            // give 1e5 × 2/3 × 1.3/0.4 ≈ 2.1667e5, and the field keeps the result.
            if (m_intUSoilType == 1 || m_intUSoilType == 3 || m_intUSoilType == 5)
            {
                m_dbBulkModulus = m_dbShearModulus * 2.0 / 3.0 * (1 + m_dbPoissonsRatio) / (1 - 2.0 * m_dbPoissonsRatio);
            }
            fp.Write("set B   [expr   {0,15:e5}{1}]      ;#Modulus modulus\n", m_dbBulkModulus, units2);
            // The percent input is turned into a fraction, so 10 is written as rmax 0.1.
            fp.Write("set rmax {0:g}\n", m_dbPeakShearStrain / 100);
            fp.Write("set refP [expr {0:g}{1}]\n", m_dbReferencePressure, pun);
            fp.Write("set refPcoeff {0:g}\n", m_dbPressureCoeff);

            //Liquefaction parameters

            if (m_intSoilModelType == 1)
            {
                // Type 1 writes the contraction parameter, two dilation parameters and three
                // liquefaction parameters. In unit 1, liq1 carries the pressure suffix.
                fp.Write("set c1 {0:g}\n", m_dbC1);
                fp.Write("set d1 {0:g}\n", m_dbD1);
                fp.Write("set d2 {0:g}\n", m_dbD2);
                fp.Write("set liq1 [expr {0:g}{1}]\n", m_dbLiq1, pun);
                fp.Write("set liq2 {0:g}\n", m_dbLiq2);
                fp.Write("set liq3 {0:g}\n", m_dbLiq3);
            }
            else if (m_intSoilModelType == 2)
            {
                // Type 2 writes c1, c3, d1 and d3, with d3 taken from m_dbD2.
                fp.Write("set c1 {0:g}\n", m_dbC1);
                fp.Write("set c3 {0:g}\n", m_dbC3);
                fp.Write("set d1 {0:g}\n", m_dbD1);
                fp.Write("set d3 {0:g}\n", m_dbD2);
            }
            // nys is written even when a user curve replaces it in the material line.
            fp.Write("set nys {0:d}\n", m_intNumOfYieldSurfaces);
            fp.Write("set cohesion [expr {0:g}{1}]\n", m_dbCohesion, pun);

            fp.Write("set press   0.0 ;# isotropic consolidation pressure on quad element(s)\n");
            fp.Write("set deltaT   0.01   ;# time step for analysis\n");
            fp.Write("set numSteps {0:d}   ;# Number of analysis steps\n", m_intNumOfSteps);
            fp.Write("set gamma    0.500    ;# Newmark integration parameter\n");
            fp.Write("set pi 3.1415926535     ;\n");

            //fluid properties
            fp.Write("set rhoF  [expr {0:g}{1}]          ;# fluid mass density\n", m_dbFluidMassDensity, units1);
            fp.Write("set Bfluid [expr {0,15:e5}{1}]        ;# fluid shear modulus\n", m_dbCombinedBulkModulus, units2);

            // Permeabilities are written with the length suffix and are then divided by g and rhoF
            // inside the script, giving the value the u-p elements use.
            fp.Write("set hperm  [expr {0,15:e5}{1}]    ;#permeability (m/s)\n", m_dbHorizontalPermeability, lun);
            fp.Write("set vperm  [expr {0,15:e5}{1}]    ;#permeability (m/s)\n", m_dbVerticalPermeability, lun);
            fp.Write("set accGravity $g  ;#acceleration of gravity\n");

            fp.Write("set hperm   [expr $hperm/$accGravity/$rhoF]    ;# actual value used in computation\n");
            fp.Write("set vperm   [expr $vperm/$accGravity/$rhoF]    ;# actual value used in computation\n");

            fp.Write("set gravityX 0. ;# gravity acceleration in X direction\n");
            fp.Write("set gravityY 0. ;# gravity acceleration in Y direction\n");
            fp.Write("set gravityZ 0. ; #[expr -$accGravity]  ;# gravity acceleration in Z direction\n");
            fp.Write("set unitWeightX 0.\n");
            fp.Write("set unitWeightY 0.\n");
            fp.Write("#############################################################\n\n");
            fp.Write("#create the ModelBuilder\n");
            // ndf is the number of degrees of freedom per node: the translations plus one pore
            // pressure for u-p elements. 2D therefore gets 2 or 3 and 3D gets 3 or 4, and every
            // fix and load line below must list that many values.
            if (m_blUseUPElement)
            {
                if (m_blUse3DElement)
                {
                    //3D QuadUP 
                    fp.Write("set nd 3\n");
                    fp.Write("model basic -ndm $nd -ndf 4\n");
                }
                else
                {
                    //2D QuadUP 
                    fp.Write("set nd 2\n");
                    fp.Write("model basic -ndm $nd -ndf 3\n");
                }

            }
            else
            {
                if (m_blUse3DElement)
                {
                    //3D stdBrick 
                    fp.Write("set nd 3\n");
                    fp.Write("model basic -ndm $nd -ndf 3\n");
                }
                else
                {
                    //2D quad 
                    fp.Write("set nd 2\n");
                    fp.Write("model basic -ndm $nd -ndf 2\n");
                }
            }
            fp.Write("\n");
            fp.Write("# define material and properties\n");
            // The material line ends with a Tcl backslash so the optional parameters written
            // further down continue it.
            if (m_intSoilModelType == 1)
            {
                fp.Write("nDMaterial PressureDependMultiYield 1 $nd $massDen $G $B  $fangle $rmax $refP $refPcoeff \\\n");
                fp.Write("                                        $ptangle $c1 $d1 $d2  $liq1 $liq2 $liq3");
            }
            else if (m_intSoilModelType == 2)
            {
                fp.Write("nDMaterial PressureDependMultiYield02 1 $nd $massDen $G $B  $fangle $rmax $refP $refPcoeff \\\n");
                fp.Write("                                        $ptangle $c1 $c3 $d1 $d3 ");
            }
            else
            {
                // The pressure-independent form takes cohesion, rmax, fangle, refP and refPcoeff,
                // in that order.
                fp.Write("nDMaterial PressureIndependMultiYield 1 $nd $massDen $G $B  $cohesion $rmax $fangle $refP $refPcoeff");
            }
            // With an active user curve, the count is written with a leading minus in place of
            // $nys, followed by the pairs with strain turned from percent into a fraction. The
            // pairs {0.01, 1.0, 0.1, 0.8} are written as " -2  0.0001 1 0.001 0.8".
            if (m_blActivateUserDefinedBackboneCurve && m_intNumModulusReductionCurvePoints > 0)
            {
                fp.Write(" -{0:d} ", m_intNumModulusReductionCurvePoints);
                for (i = 0; i < m_intNumModulusReductionCurvePoints; i++)
                {
                    fp.Write(" {0:g} {1:g}", m_dbModulusReductionCurve[i * 2] * 0.01, m_dbModulusReductionCurve[i * 2 + 1]);
                }
            }
            else
            {
                fp.Write(" $nys");
            }
            // Another continuation. Types 1 and 2 append fixed trailing parameters ending with
            // $cohesion; other types end the command on an empty line.
            fp.Write("\\\n");

                if (m_intSoilModelType == 1)
                {
                    fp.Write("                                        0.6 0.9 0.02 0.7 101 $cohesion\n");
                }
                else if (m_intSoilModelType == 2)
                {
                    fp.Write("                                        5.0 3.0 1.0 0.0 0.6 0.9 0.02 0.7 101 $cohesion\n");
                }
                else
                {
                    fp.Write("\n");
                }

            fp.Write("    \n");
            fp.Write("# define the nodes\n");
            // The element is a unit square (a cube in 3D) with side 1.0 in unit 0 and 39.37 in
            // unit 1. Node 3 in 2D and node 5 in 3D is the top corner whose motion is read back.
            if (m_intUnit == 0)
            {
                if (m_blUse3DElement)
                {
                    //3D node and fix 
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
                    //2D node and fix
                    fp.Write("node        1      0.00000     0.0000\n");
                    fp.Write("node        2      1.00000     0.0000\n");
                    fp.Write("node        3      1.00000     1.0000\n");
                    fp.Write("node        4      0.00000     1.0000\n");
                }
            }
            else
            {
                if (m_blUse3DElement)
                {
                    //3D node and fix 
                    fp.Write("node        1      0.00000     0.0000    0.00000\n");
                    fp.Write("node        2      39.3700     0.0000    0.00000\n");
                    fp.Write("node        3      39.3700     39.370    0.00000\n");
                    fp.Write("node        4      0.00000     39.370    0.00000\n");
                    fp.Write("node        5      0.00000     0.0000    39.3700\n");
                    fp.Write("node        6      39.3700     0.0000    39.3700\n");
                    fp.Write("node        7      39.3700     39.370    39.3700\n");
                    fp.Write("node        8      0.00000     39.370    39.3700\n");
                }
                else
                {
                    fp.Write("node        1      0.00000     0.0000\n");
                    fp.Write("node        2      39.3700     0.0000\n");
                    fp.Write("node        3      39.3700     39.370\n");
                    fp.Write("node        4      0.00000     39.370\n");
                }
            }
            fp.Write("# fix the base in vertical direction\n");
            // Under plane strain, base nodes are fixed in every translation. Top nodes are fixed
            // only in y in 3D and left free in 2D. For u-p elements, pore pressure is free at the
            // base and fixed at the top.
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
                else if (m_blUseUPElement)
                {
                    fp.Write("fix      1      1      1   0\n");
                    fp.Write("fix      2      1      1   0\n");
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
            else if (m_blUseUPElement)
            {
                // The non-plane-strain set addresses eight nodes whatever m_blUse3DElement holds,
                // adding a fourth value when u-p elements are used.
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
            fp.Write("# equalDOF\n");
            fp.Write("# tied nodes around\n");
            // equalDOF ties the top nodes to one node so the top face moves as a unit: node 4
            // follows node 3 in 2D, and nodes 6 to 8 follow node 5 in 3D.
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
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
            // The element type follows the 3D and u-p flags. In 2D the thickness is 1.0 or 39.37,
            // matching the node spacing of the chosen unit.
            if (m_blUse3DElement)
            {
                if (m_blUseUPElement)
                {
                    fp.Write("element brickUP  1  1 2 3 4 5 6 7 8  1   $Bfluid $rhoF $hperm $hperm $vperm $gravityX $gravityY $gravityZ\n");
                }
                else
                {
                    fp.Write("element stdBrick  1  1 2 3 4 5 6 7 8  1 $gravityX $gravityY $gravityZ\n");
                    fp.Write("#element bbarBrick  1  1 2 3 4 5 6 7 8  1 $gravityX $gravityY $gravityZ\n");
                }

            }
            else
            {
                if (m_intUnit == 0)
                {
                    if (m_blUseUPElement)
                    {
                        fp.Write("element quadUP  1  1 2 3 4  1 1 $Bfluid $rhoF $hperm $vperm $gravityX $gravityY $press\n");
                    }
                    else
                    {
                        fp.Write("element quad  1  1 2 3 4  1.0 \"PlaneStrain\" 1 $press 0. $unitWeightX $unitWeightY\n");
                    }
                }
                else
                {
                    if (m_blUseUPElement)
                    {
                        fp.Write("element quadUP  1  1 2 3 4  39.37 1 $Bfluid $rhoF $hperm $vperm $gravityX $gravityY $press\n");
                    }
                    else
                    {
                        fp.Write("element quad  1  1 2 3 4  39.37 \"PlaneStrain\" 1 $press 0. $unitWeightX $unitWeightY\n");
                    }
                }
            }
            fp.Write("\n");
            // For types 0, 2 and 4, Poisson's ratio is derived from B and G. B = 3e5 and G = 1e5
            // give (9e5 − 2e5) / 2 / 1e6 = 0.35.
            if (m_intUSoilType == 0 || m_intUSoilType == 2 || m_intUSoilType == 4)
            {
                m_dbPoissonsRatio = (3.0 * m_dbBulkModulus - 2.0 * m_dbShearModulus) / 2.0 / (3.0 * m_dbBulkModulus + m_dbShearModulus);
            }
            // k is Poisson's ratio. s1 is the vertical stress and s3 the lateral one, with s3/s1 =
            // k/(1 − k) and (s1 + 2·s3)/3 equal to refP. With refP 80 and k 0.35, s1 ≈ 115.56, s3
            // ≈ 62.22 and the mean is 80.
            double k = m_dbPoissonsRatio;
            //set confining pressure
            double s1 = m_dbReferencePressure * 3.0 * (1 - k) / (1 + k);
            // In unit 1, s1 is divided by 1000 and s3 is derived after that, so both carry the
            // same scale.
            if (m_intUnit == 1) s1 /= 1000.0;
            double s3 = k * s1 / (1 - k);
            fp.Write("#v = {0:g} sgm1 = {1:g} sgm3 = {2:g}\n", k, s1, s3);
            // The Constant pattern holds the confining loads at full value through both
            // consolidation runs and the pushover, because later steps only wipe the analysis
            // objects.
            fp.Write("pattern Plain 1 Constant {\n");
            double confining;
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
                {
                    // Each of the four top nodes carries a quarter of s1: downward, and inward
                    // toward the element centre in x and y. Unit 1 multiplies by the 39.37² face
                    // area.
                    confining = s1 / 4.0;
                    if (m_intUnit == 1) confining *= 39.37 * 39.37;
                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 5 {0:g} {1:g} {2:g} {3:g}\n", confining, confining, -confining, 0.0);
                        fp.Write("    load 6 {0:g} {1:g} {2:g} {3:g}\n", -confining, confining, -confining, 0.0);
                        fp.Write("    load 7 {0:g} {1:g} {2:g} {3:g}\n", -confining, -confining, -confining, 0.0);
                        fp.Write("    load 8 {0:g} {1:g} {2:g} {3:g}\n", confining, -confining, -confining, 0.0);
                    }
                    else
                    {
                        fp.Write("    load 5 {0:g} {1:g} {2:g}\n", confining, confining, -confining);
                        fp.Write("    load 6 {0:g} {1:g} {2:g}\n", -confining, confining, -confining);
                        fp.Write("    load 7 {0:g} {1:g} {2:g}\n", -confining, -confining, -confining);
                        fp.Write("    load 8 {0:g} {1:g} {2:g}\n", confining, -confining, -confining);
                    }
                }
                else
                {
                    // In 2D each top node carries half of s1 downward. With s1 = 115.56 that is
                    // 57.78 per node.
                    confining = s1 / 2.0;
                    if (m_intUnit == 1) confining *= 39.37 * 39.37;
                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 3 {0:g} {1:g} {2:g}\n", 0.0, -confining, 0.0);
                        fp.Write("    load 4 {0:g} {1:g} {2:g}\n", 0.0, -confining, 0.0);
                    }
                    else
                    {
                        fp.Write("    load 3 {0:g} {1:g}\n", 0.0, -confining);
                        fp.Write("    load 4 {0:g} {1:g}\n", 0.0, -confining);
                    }
                }
            }
            else
            {
                // The non-plane-strain set uses refP/4 directly, with the /1000 scale folded in
                // for unit 1. The loads at nodes 2 to 8 point toward the element interior.
                confining = m_dbReferencePressure / 4.0;
                if (m_intUnit == 1) confining *= 39.37 * 39.37 / 1000.0;
                if (m_blUseUPElement)
                {
                    fp.Write("    load 2 {0:g} {1:g} {2:g} {3:g}\n", -confining, 0.0, 0.0, 0.0);
                    fp.Write("    load 3 {0:g} {1:g} {2:g} {3:g}\n", -confining, -confining, 0.0, 0.0);
                    fp.Write("    load 4 {0:g} {1:g} {2:g} {3:g}\n", 0.0, -confining, 0.0, 0.0);
                    fp.Write("    load 5 {0:g} {1:g} {2:g} {3:g}\n", confining, 0.0, -confining, 0.0);
                    fp.Write("    load 6 {0:g} {1:g} {2:g} {3:g}\n", -confining, 0.0, -confining, 0.0);
                    fp.Write("    load 7 {0:g} {1:g} {2:g} {3:g}\n", -confining, -confining, -confining, 0.0);
                    fp.Write("    load 8 {0:g} {1:g} {2:g} {3:g}\n", confining, -confining, -confining, 0.0);
                }
                else
                {
                    fp.Write("    load 2 {0:g} {1:g} {2:g}\n", -confining, 0.0, 0.0);
                    fp.Write("    load 3 {0:g} {1:g} {2:g}\n", -confining, -confining, 0.0);
                    fp.Write("    load 4 {0:g} {1:g} {2:g}\n", 0.0, -confining, 0.0);
                    fp.Write("    load 5 {0:g} {1:g} {2:g}\n", confining, 0.0, -confining);
                    fp.Write("    load 6 {0:g} {1:g} {2:g}\n", -confining, 0.0, -confining);
                    fp.Write("    load 7 {0:g} {1:g} {2:g}\n", -confining, -confining, -confining);
                    fp.Write("    load 8 {0:g} {1:g} {2:g}\n", confining, -confining, -confining);
                }
            }
            fp.Write("}\n");

            // Stage 0 keeps the material elastic for the first consolidation run.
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

            // $topnode names the tied top node. It is also reused below as the integration point
            // number for the main stress and strain recorders.
            if (m_blUse3DElement)
            {
                fp.Write("set topnode 5\n");
            }
            else
            {
                fp.Write("set topnode 3\n");
            }

            // With nw = 1.5, the second Newmark parameter is (1.5 + 0.5)²/4 = 1.
            fp.Write("set nw 1.5\n");
            fp.Write("integrator Newmark $nw  [expr pow($nw+0.5, 2)/4] \n");
            fp.Write("analysis Transient \n");


            // Consolidation-stage recorders. CreateBackboneFiles takes the last rows of
            // strain0.txt and disp0.txt as the starting state.
            fp.Write("recorder Element -ele 1 -time -file stress0.txt material $topnode stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain0.txt material $topnode strain \n");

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

                fp.Write("recorder Node -file disp0.txt -time  -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp\n");
            }
            else
            {
                fp.Write("recorder Node -file disp0.txt -time  -node 1 2 3 4 -dof 1 2 disp\n");
            }

            fp.Write("\n");
            fp.Write("#create trace file for progress bar display\n");
            fp.Write("set tracefnameTot \"traceTot.txt\"\n");
            fp.Write("set tracefnameCurr \"traceCurr.txt\"\n");
            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            fp.Write("puts $fileId \"1 2\"\n");
            fp.Write("close $fileId\n\n");

            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");

            // Two steps of 10 each. On a nonzero result the script returns early, so the
            // plastic-stage recorders are never created and disp.txt stays deleted.
            fp.Write("set ok [analyze 2 10.]\n");
            fp.Write("if {$ok != 0} { return $ok }\n");

            fp.Write("puts \"First run done.\"\n");
            fp.Write("\n");
            fp.Write("# switch the material to plastic\n");
            // Stage 2 is used for a linear analysis and stage 1 otherwise, followed by two more
            // steps under the same confinement.
            if (m_blLinearAnalysis)
            {
                fp.Write("updateMaterialStage -material 1 -stage 2\n");
            }
            else
            {
                fp.Write("updateMaterialStage -material 1 -stage 1\n");
            }

            fp.Write("\n");

            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            fp.Write("puts $fileId \"2 2\"\n");
            fp.Write("close $fileId\n\n");
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");
            fp.Write("set ok [analyze 2 10.]\n");
            fp.Write("if {$ok != 0} { return $ok }\n");
            fp.Write("puts \"Second run done.\"\n");
            fp.Write("\n");

            fp.Write("#############################################################\n");
            fp.Write("# NOW APPLY LOADING SEQUENCE AND ANALYZE (plastic)\n");

            fp.Write("\n");
            fp.Write("# rezero time\n");
            // Time is reset so the Linear pattern below starts from zero load. wipeAnalysis drops
            // the solver objects while the model and pattern 1 remain.
            fp.Write("setTime 0.0\n");
            fp.Write("#loadConst -time 0.0\n");
            fp.Write("wipeAnalysis\n");
            fp.Write("\n");

            fp.Write("# create a LoadPattern with a Linear time series\n");
            // In a Linear pattern the load at time t is the written value times t. Writing 100 ×
            // increment with deltaT 0.01 therefore adds one increment per step. With 20 and 200
            // steps, each loaded node reaches 4000.
            fp.Write("pattern Plain 2 Linear {\n");
            if (m_blIsPlainStrain)
            {
                if (m_blUse3DElement)
                {
                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 5 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 6 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 7 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 8 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                    }
                    else
                    {
                        fp.Write("    load 5 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 6 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 7 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 8 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    }
                }
                else
                {
                    if (m_blUseUPElement)
                    {
                        fp.Write("    load 3 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 4 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    }
                    else
                    {
                        fp.Write("    load 3 {0:g} 0.\n", m_dbLoadIncrement * 100);
                        fp.Write("    load 4 {0:g} 0.\n", m_dbLoadIncrement * 100);
                    }
                }
            }
            else
            {
                // Here nodes 5 to 8 are pushed in +x and nodes 2 and 3 in −x.
                if (m_blUseUPElement)
                {
                    fp.Write("    load 5 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 6 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 7 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 8 {0:g} 0. 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 2 {0:g} 0. 0. 0.\n", -m_dbLoadIncrement * 100);
                    fp.Write("    load 3 {0:g} 0. 0. 0.\n", -m_dbLoadIncrement * 100);
                }
                else
                {
                    fp.Write("    load 5 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 6 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 7 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 8 {0:g} 0. 0.\n", m_dbLoadIncrement * 100);
                    fp.Write("    load 2 {0:g} 0. 0.\n", -m_dbLoadIncrement * 100);
                    fp.Write("    load 3 {0:g} 0. 0.\n", -m_dbLoadIncrement * 100);
                }
            }
            fp.Write("}\n");
            // The consolidation recorders are removed so the plastic-stage files hold only
            // pushover rows.
            fp.Write("remove recorders\n");
            if (m_blUse3DElement)
            {
                fp.Write("recorder Node -file disp.txt -time  -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp\n");
            }
            else
            {
                fp.Write("recorder Node -file disp.txt -time  -node 1 2 3 4 -dof 1 2 disp\n");
            }
            // CreateBackboneFiles reads strain.txt, stress.txt and disp.txt row by row, but only
            // the last row of backbone.txt. The backbone recorder has no -time flag.
            fp.Write("recorder Element -ele 1 -time -file stress.txt material $topnode stress \n");
            fp.Write("recorder Element -ele 1 -time -file strain.txt material $topnode strain \n");

            fp.Write("recorder Element -ele 1 -time -file stressA.txt material 3 stress \n");
            fp.Write("recorder Element -ele 1 -time -file strainA.txt material 3 strain \n");
            fp.Write("recorder Element -ele 1 -file backbone.txt material $topnode backbone $refP\n");

            fp.Write("\n");
            fp.Write("# create the Analysis\n");
            fp.Write("constraints Transformation;  # Penalty 1.0e18 1.0e18  ;# \n");
            fp.Write("test NormDispIncr 1.e-6 100 0\n");

            fp.Write("algorithm Newton \n");
            fp.Write("numberer RCM\n");
            fp.Write("system ProfileSPD\n");
            fp.Write("rayleigh $massProportionalDamping 0.0 $InitStiffnessProportionalDamping 0.\n");
            fp.Write("integrator Newmark $gamma  [expr pow($gamma+0.5, 2)/4]  \n");
            // VariableTransient may shrink the step down to deltaT/100 when convergence is slow,
            // with 10 as the target iteration count.
            fp.Write("analysis VariableTransient \n");
            fp.Write("#integrator LoadControl 1 1 1 1\n");
            fp.Write("#analysis Static\n");
            fp.Write("\n");
            fp.Write("#analyze \n");
            fp.Write("set fileId [open $tracefnameTot \"w\"]\n");
            // The total written is the pushover duration, steps × 0.01, so 200 steps give "4 2".
            fp.Write("puts $fileId \"4 {0:g}\"\n", m_intNumOfSteps * 0.01);
            fp.Write("close $fileId\n\n");
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId 0\n");
            fp.Write("close $fileId\n\n");
            fp.Write("set startT [clock seconds]\n");
            fp.Write("analyze $numSteps $deltaT [expr $deltaT/100] $deltaT 10\n");
            fp.Write("#analyze $numSteps\n");
            fp.Write("set endT [clock seconds]\n");
            fp.Write("puts \"Execution time: [expr $endT-$startT] seconds.\"\n");

            fp.Write("\n");
            fp.Write("wipe;  #flush ouput stream\n");
            fp.Write("\n");
            fp.Write("\n");
            fp.Write("\n");
            fp.Write("\n");

            return true;
        }

        /// <summary>
        /// Reads the OpenSees output from the temporary folder into the backbone and per-step
        /// arrays. It returns false with a message when a file cannot be read or is empty, and
        /// retries each read once after a 5-second sleep. Paths are built by plain concatenation,
        /// so plDoc.m_strTempFolder must end with a separator.
        /// </summary>
        private bool CreateBackboneFiles()
        {
            // The backbone has as many points as the material line declared: the user curve count
            // or the yield-surface count.
            if (m_blActivateUserDefinedBackboneCurve && m_intNumModulusReductionCurvePoints > 0)
            {
                nys = m_intNumModulusReductionCurvePoints;
            }
            else
            {
                nys = m_intNumOfYieldSurfaces;
            }
            secantModulus = new double[nys];
            bbStrain = new double[nys];
            string strPath = plDoc.m_strTempFolder;
            string strFilePath, strFilePath1;
            string strFilePath2, strFilePath3;
            string strFilePath4, strFilePath5;
            string file31, strFilePath31;
            string file51, strFilePath51;
            string file511, strFilePath511;
            string file512, strFilePath512;
            string file5121, strFilePath5121;
            string file5122, strFilePath5122;

            strFilePath = strPath + "strain.txt";
            strFilePath1 = strFilePath;

            strFilePath2 = strPath + "stress.txt";
            strFilePath3 = strFilePath2;

            strFilePath4 = strPath + "strain0.txt";
            strFilePath5 = strFilePath4;

            file31 = "stress0.txt";

            strFilePath31 = strPath + file31;

            file51 = "backbone.txt";

            strFilePath51 = strPath + file51;

            file511 = "disp.txt";

            strFilePath511 = strPath + file511;

            file512 = "disp0.txt";

            strFilePath512 = strPath + file512;

            file5121 = "volStrain.txt";

            strFilePath5121 = strPath + file5121;

            file5122 = "shearStressStrain.txt";

            strFilePath5122 = strPath + file5122;

            string file52221, strFilePath52221;

            file52221 = "xzStress.txt";

            strFilePath52221 = strPath + file52221;

            string file522, strFilePath522;

            file522 = "confStress.txt";

            strFilePath522 = strPath + file522;

            string file5222, strFilePath5222;

            file5222 = "hDispStrain.txt";

            strFilePath5222 = strPath + file5222;

            string file5223, strFilePath5223;

            file5223 = "vDispStrain.txt";

            strFilePath5223 = strPath + file5223;

            string file5224, strFilePath5224;

            file5224 = "hStressStrain.txt";

            strFilePath5224 = strPath + file5224;

            string file5225, strFilePath5225;

            file5225 = "vStressStrain.txt";

            strFilePath5225 = strPath + file5225;

            double[] stressStrain = new double[7];
            double[] strain = new double[6];

            double c;
            double c1;
            double xDisp0 = 0, yDisp0 = 0;
            string[] n1;

            int i, j, k;

            string[] line1 = null;
            string[] line2 = null;
            string[] line3 = null;
            string[] line4 = null;
            
            string[] row3 = null;
            string[] row4 = null;
            int numRows = 0;

            int times = 5000;
            try
            {
                // disp.txt serves as the success check here; its content is read again further
                // down.
                line1 = File.ReadAllLines(strFilePath511);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line1 = File.ReadAllLines(strFilePath511);
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("Output unavailable. Analysis may have failed.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            try
            {
                // The last non-blank row of strain0.txt is the strain at the end of consolidation,
                // following the leading time column.
                line1 = File.ReadAllLines(strFilePath5);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line1 = File.ReadAllLines(strFilePath5);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            // Blank lines are dropped before the last row is taken, so a trailing newline does not
            // yield an empty row.
            row3 = line1.Where(line => line.Trim().Length > 0).ToArray<string>();
            numRows = row3.Length;
            if (numRows == 0)
            {
                System.Windows.MessageBox.Show("Output unavailable. Analysis may have failed.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            n1 = row3[numRows - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);


            try
            {
                line1 = File.ReadAllLines(strFilePath512);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line1 = File.ReadAllLines(strFilePath512);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            row4 = line1.Where(line => line.Trim().Length > 0).ToArray<string>();
            numRows = row4.Length;
            if (numRows == 0)
            {
                System.Windows.MessageBox.Show("Output unavailable. Analysis may have failed.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            var n2 = row4[numRows - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            // c1 is the consolidation volumetric strain in percent, summing three normal strains
            // in 3D and two in 2D. Later volStrain values subtract it.
            if (m_blUse3DElement)
            {
                for (j = 0; j < 6; j++)
                {
                    strain[j] = Convert.ToDouble(n1[j + 1]);
                }
                c1 = (strain[0] + strain[1] + strain[2]) * 100;

                int numPoints, numComponents;
                double cc;
                numPoints = 8;
                numComponents = 3;
                // disp0.txt rows hold the time, then each node's components in node order.
                // Component j of node i is therefore column i × n + j + 1; for node 3's x in 2D
                // that is 2 × 2 + 0 + 1 = 5. The reference is index 4 (x, z) in 3D and index 2 (x,
                // y) in 2D.
                for (i = 0; i < numPoints; i++)
                {
                    for (j = 0; j < numComponents; j++)
                    {
                        cc = Convert.ToDouble(n2[i * numComponents + j + 1]);
                        if (i == 4 && j == 0)
                        {
                            xDisp0 = cc;
                        }
                        else if (i == 4 && j == 2)
                        {
                            yDisp0 = cc;
                        }
                    }
                }
            }
            else
            {
                for (j = 0; j < 3; j++)
                {
                    strain[j] = Convert.ToDouble(n1[j + 1]);
                }
                c1 = (strain[0] + strain[1]) * 100;

                int numPoints, numComponents;
                double cc;
                numPoints = 4;
                numComponents = 2;
                for (i = 0; i < numPoints; i++)
                {
                    for (j = 0; j < numComponents; j++)
                    {
                        cc = Convert.ToDouble(n2[i * numComponents + j + 1]);
                        if (i == 2 && j == 0)
                        {
                            xDisp0 = cc;
                        }
                        else if (i == 2 && j == 1)
                        {
                            yDisp0 = cc;
                        }
                    }
                }
            }



            try
            {
                line2 = File.ReadAllLines(strFilePath51);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line2 = File.ReadAllLines(strFilePath51);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            row3 = line2.Where(line => line.Trim().Length > 0).ToArray<string>();
            numRows = row3.Length;
            if (numRows == 0)
            {
                System.Windows.MessageBox.Show("Output unavailable. Analysis may have failed.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            n1 = row3[numRows - 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            // After two leading columns, the backbone row alternates strain and secant modulus.
            // Point j uses columns 2j + 2 and 2j + 3, so the row needs at least 2·nys + 2 columns.
            for (j = 0; j < nys; j++)
            {
                bbStrain[j] = Convert.ToDouble(n1[j * 2 + 2]);
                secantModulus[j] = Convert.ToDouble(n1[j * 2 + 3]);
            }

            try
            {
                line3 = File.ReadAllLines(strFilePath1);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line3 = File.ReadAllLines(strFilePath1);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            var row11 = line3.Where(line => line.Trim().Length > 0).ToArray<string>();

            try
            {
                line4 = File.ReadAllLines(strFilePath3);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line4 = File.ReadAllLines(strFilePath3);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            var row31 = line4.Where(line => line.Trim().Length > 0).ToArray<string>();

            try
            {
                line4 = File.ReadAllLines(strFilePath511);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(times);
                try
                {
                    line4 = File.ReadAllLines(strFilePath511);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            var row32 = line4.Where(line => line.Trim().Length > 0).ToArray<string>();

            // The step count is the shortest of disp.txt, stress.txt and strain.txt, so every row
            // index is valid in all three files.
            m_intNumOfOutputSteps = Math.Min(row32.GetLength(0), row31.GetLength(0));
            m_intNumOfOutputSteps = Math.Min(m_intNumOfOutputSteps, row11.GetLength(0));
            // m_intNumOfSteps takes the read-back count. btnRecalculate_Click restores it from the
            // form through UItoData before the next WriteFile.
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
            // m_x and m_y match the number of output rows; updatePlot fills them.
            m_N = m_intNumOfSteps;
            m_x = new double[m_N];
            m_y = new double[m_N];

            for (i = 0; i < m_intNumOfOutputSteps; i++)
            {
                n2 = row11[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                n1 = row31[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                var n11 = row32[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                c = Convert.ToDouble(n2[0]);
                // A 3D row has seven stress columns and six strain columns after the time. The
                // shear pair used is index 5 of each.
                if (m_blUse3DElement)
                {
                    for (j = 0; j < 7; j++)
                    {
                        stressStrain[j] = Convert.ToDouble(n1[j + 1]);
                    }
                    for (j = 0; j < 6; j++)
                    {
                        strain[j] = Convert.ToDouble(n2[j + 1]);
                    }

                    octStress[i] = (1.0 / 3.0) * Math.Sqrt((stressStrain[0] - stressStrain[1]) * (stressStrain[0] - stressStrain[1])
                        + (stressStrain[1] - stressStrain[2]) * (stressStrain[1] - stressStrain[2])
                        + (stressStrain[2] - stressStrain[0]) * (stressStrain[2] - stressStrain[0])
                        + 6.0 * (stressStrain[3] * stressStrain[3] + stressStrain[4] * stressStrain[4] + stressStrain[5] * stressStrain[5]));
                    octStrain[i] = (2.0 / 3.0) * 50.0 * Math.Sqrt((strain[0] - strain[1]) * (strain[0] - strain[1])
                        + (strain[1] - strain[2]) * (strain[1] - strain[2])
                        + (strain[2] - strain[0]) * (strain[2] - strain[0])
                        + 6.0 * (strain[3] * strain[3] / 4.0 + strain[4] * strain[4] / 4.0 + strain[5] * strain[5] / 4.0));
                    // Volumetric and shear strain are in percent, and volumetric strain is
                    // relative to consolidation. A total of 0.35 % with c1 at 0.20 % plots as 0.15
                    // %.
                    volStrain[i] = (strain[0] + strain[1] + strain[2]) * 100 - c1;
                    xzStrain[i] = strain[5] * 100;
                    xzStress[i] = stressStrain[5];
                    // Confinement is the negated mean of the three normal stresses, so stresses of
                    // −100, −60 and −60 give 73.33.
                    conf[i] = -(stressStrain[0] + stressStrain[1] + stressStrain[2]) / 3.0;
                    int numPoints, numComponents;
                    double cc;
                    numPoints = 8;
                    numComponents = 3;
                    for (k = 0; k < numPoints; k++)
                    {
                        for (j = 0; j < numComponents; j++)
                        {
                            cc = Convert.ToDouble(n11[k * numComponents + j + 1]);
                            // The displacements are offset by the consolidation reference read
                            // from disp0.txt.
                            if (k == 4 && j == 0)
                            {
                                hDisp[i] = cc - xDisp0;
                            }
                            else if (k == 4 && j == 2)
                            {
                                vDisp[i] = cc - yDisp0;
                            }
                        }
                    }
                }
                else
                {
                    // A 2D row has five stress columns, with shear at index 3, and three strain
                    // columns, with shear at index 2. The first two normal stresses feed the
                    // horizontal and vertical stress plots.
                    for (j = 0; j < 5; j++)
                    {
                        stressStrain[j] = Convert.ToDouble(n1[j + 1]);
                    }
                    for (j = 0; j < 3; j++)
                    {
                        strain[j] = Convert.ToDouble(n2[j + 1]);
                    }

                    octStress[i] = (1.0 / 3.0) * Math.Sqrt((stressStrain[0] - stressStrain[1]) * (stressStrain[0] - stressStrain[1])
                        + (stressStrain[1] - stressStrain[2]) * (stressStrain[1] - stressStrain[2])
                        + (stressStrain[2] - stressStrain[0]) * (stressStrain[2] - stressStrain[0])
                        + 6.0 * (stressStrain[3] * stressStrain[3]));
                    octStrain[i] = (2.0 / 3.0) * 50.0 * Math.Sqrt((strain[0] - strain[1]) * (strain[0] - strain[1])
                        + strain[1] * strain[1]
                        + (-strain[0]) * (-strain[0])
                        + 6.0 * (strain[2] * strain[2] / 4.0));
                    volStrain[i] = (strain[0] + strain[1]) * 100 - c1;
                    xzStrain[i] = strain[2] * 100;
                    xzStress[i] = stressStrain[3];
                    conf[i] = -(stressStrain[0] + stressStrain[1] + stressStrain[2]) / 3.0;
                    hStress[i] = stressStrain[0];
                    vStress[i] = stressStrain[1];
                    int numPoints, numComponents;
                    double cc;
                    numPoints = 4;
                    numComponents = 2;
                    for (k = 0; k < numPoints; k++)
                    {
                        for (j = 0; j < numComponents; j++)
                        {
                            cc = Convert.ToDouble(n11[k * numComponents + j + 1]);
                            if (k == 2 && j == 0)
                            {
                                hDisp[i] = cc - xDisp0;
                            }
                            else if (k == 2 && j == 1)
                            {
                                vDisp[i] = cc - yDisp0;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the form, copies it into the fields and runs the analysis again.
        /// </summary>
        private void btnRecalculate_Click(object sender, RoutedEventArgs e)
        {
            if (!soilElementData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            UItoData();
            Recalculate();
        }

        /// <summary>
        /// Runs the whole cycle: writes and runs the script, writes three trace files, reads the
        /// output and replots. On a read failure, the counts and export arrays are set to empty, so
        /// updatePlot loops zero times and the chart series becomes empty.
        /// </summary>
        private void Recalculate()
        {
            Splash.BeginDisplay();
            Splash.Loading("Computing Single Element Response...\n\nThis may take some time, please wait...");
            string path = Directory.GetCurrentDirectory();
            // CreateTclFile blocks until OpenSees exits, so the output files are complete by the
            // time they are read below.
            if (!CreateTclFile())
            {
                return;
            }

            // The trace files are opened by relative name, so the temporary folder has to be
            // current.
            Directory.SetCurrentDirectory(plDoc.m_strTempFolder);
            StreamWriter f_tcl;

            try
            {
                f_tcl = new StreamWriter("traceCurr.txt");
            }
            catch (Exception)
            {
                Directory.SetCurrentDirectory(path);
                return;
            }
            // traceCurr and traceStop receive 0 and traceTot receives "1 2.0", the same form the
            // script writes at its start.
            f_tcl.Write("0");
            f_tcl.Close();
            try
            {
                f_tcl = new StreamWriter("traceStop.txt");
            }
            catch (Exception)
            {
                Directory.SetCurrentDirectory(path);
                return;
            }
            f_tcl.Write("0");
            f_tcl.Close();
            try
            {
                f_tcl = new StreamWriter("traceTot.txt");
            }
            catch (Exception)
            {
                Directory.SetCurrentDirectory(path);
                return;
            }
            f_tcl.Write("1 2.0");
            f_tcl.Close();

            if (!CreateBackboneFiles())
            {
                m_intNumOfOutputSteps = 0;
                nys = 0;
                m_N = 0;
                m_x = new double[0];
                m_y = new double[0];
            }

            // The directory is restored before updatePlot, which works only on data in memory.
            Directory.SetCurrentDirectory(path);

            updatePlot();

            Splash.EndDisplay();
        }

        /// <summary>
        /// Writes OneEle.tcl in the temporary folder and runs openSees.exe from
        /// plDoc.m_appParentPath on it, waiting for the process to end.
        /// </summary>
        private bool CreateTclFile()
        {
            string path = Directory.GetCurrentDirectory();
            // The script name is passed as a relative path, and the child process starts in the
            // current directory. The temporary folder therefore has to be current both for writing
            // and for running.
            Directory.SetCurrentDirectory(plDoc.m_strTempFolder);

            string base_name;
            base_name = "OneEle";

            string base_extension = base_name + ".tcl";
            StreamWriter f_tcl;

            try
            {
                f_tcl = new StreamWriter(base_extension);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in writing file: '{0}'", ex);
                System.Windows.MessageBox.Show(message, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            if (!WriteFile(f_tcl))
            {
                f_tcl.Close();
                return false;
            }

            f_tcl.Close();
            base_name = "OneEle";

            string openseespath = plDoc.m_appParentPath + "\\openSees.exe";

            string strArguments = base_name + ".tcl";


            ProcessStartInfo psi = new ProcessStartInfo();
            // CreateNoWindow with UseShellExecute false keeps the console hidden; standard output
            // is not redirected.
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.FileName = openseespath;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.Arguments = strArguments;

            try
            {
                using (Process p = Process.Start(psi))
                {
                    // WaitForExit blocks the UI thread for the whole analysis.
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {
            }

            Directory.SetCurrentDirectory(path);

            return true;
        }

        /// <summary>
        /// Accepts the edits. After both checks pass, it copies the form into the public fields and
        /// sets DialogResult to true, which closes a window shown with ShowDialog.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!soilElementData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            UItoData();
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Stores the checkbox state for the next WriteFile. The cast assumes the checkbox is not
        /// in its null (third) state.
        /// </summary>
        private void chkUndrained_Click(object sender, RoutedEventArgs e)
        {
            m_blUseUPElement = (bool)chkUndrained.IsChecked;
        }
    }
}
