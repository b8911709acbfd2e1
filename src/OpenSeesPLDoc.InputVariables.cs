/*
 * Holds the class's input settings, mesh arrays and result histories as public auto-properties,
 * grouped under comment headings: soil parameters, meshing, boundary conditions, analysis,
 * pushover, earthquake input, solver, unit factors, mesh topology, output locations and histories.
 * No property has an initializer and no methods are declared. Scalars therefore start at their
 * type default (0, 0.0 or false), and arrays and strings start at null until other code of the
 * class assigns them. Each getter returns the stored array reference, so writing into an array
 * that was read changes the stored data. Nothing here checks ranges or keeps related arrays the
 * same length.
 */
using System.Windows;
using System.Security.Cryptography;

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        #region Member Variables
        //Soils
        public double[] m_USand1A_Bmax { get; set; } //1day1117
        /// <summary>
        /// Each soil-model setting is a separate array, so one model's parameters are spread across
        /// many arrays. No declaration ties their lengths together. An index that is valid for one
        /// array is valid for another only if the code that allocates them gives them equal
        /// lengths; otherwise reading the same index from two of them can throw
        /// IndexOutOfRangeException.
        /// </summary>
        public double[] m_USand1A_Rmax { get; set; } //1day1117
        public double[] m_USand1A_FrictionAngle { get; set; } //1day1117
        public double[] m_USand1A_FluidRho { get; set; } //1day1117
        public double[] m_USand1A_FluidBulk { get; set; } //1day1117
        public double[] m_USand1A_HoriPerm { get; set; } //1day1117
        public double[] m_USand1A_VertPerm { get; set; } //1day1117
        public double[] m_USand1A_PTAngle { get; set; } //1day1117
        public double[] m_USand1A_c1 { get; set; } //1day1117
        public double[] m_USand1A_d1 { get; set; } //1day1117
        public double[] m_USand1A_d2 { get; set; } //1day1117
        public double[] m_USand1A_y1 { get; set; } //1day1117
        public double[] m_USand1A_y2 { get; set; } //1day1117
        public double[] m_USand1A_y3 { get; set; } //1day1117
        /// <summary>
        /// The flag and curve-name arrays are bool[] and string[], unlike the double[] settings
        /// around them. A freshly allocated array therefore reads false and null in every slot
        /// until it is filled. For example, new bool[3] gives {false, false, false} and new
        /// string[3] gives {null, null, null}.
        /// </summary>
        public bool[] m_USand1A_ActivateUBackbone { get; set; }
        public string[] m_USand1A_ModulusReductionCurve { get; set; }
        public double[] m_USand1B_Rho { get; set; } //1day1117
        public double[] m_USand1B_RefPress { get; set; } //1day1117
        public double[] m_USand1B_Vs { get; set; } //1day1117
        public double[] m_USand1B_PressDependCoeff { get; set; } //1day1117
        public double[] m_USand1B_PoissonsRatio { get; set; } //1day1117
        public double[] m_USand1B_Cohesion { get; set; } //1day1117
        public double[] m_USand1B_FrictionAngle { get; set; } //1day1117
        public double[] m_USand1B_Rmax { get; set; } //1day1117
        /// <summary>
        /// The yield-surface count is an int[] rather than a double[], so only whole numbers can be
        /// stored in it. A computed double must be cast or rounded before assignment; for example,
        /// (int)4.7 stores 4.
        /// </summary>
        public int[] m_USand1B_NYS { get; set; } //1day1117
        public double[] m_UClay1_Rho { get; set; } //1day1117
        public double[] m_UClay1_RefPress { get; set; } //1day1117
        public double[] m_UClay1_PressDependCoeff { get; set; } //1day1117
        public double[] m_UClay1_Gmax { get; set; } //1day1117
        public double[] m_UClay1_Bmax { get; set; } //1day1117
        public double[] m_UClay1_Rmax { get; set; } //1day1117
        public double[] m_UClay1_FrictionAngle { get; set; } //1day1117
        public double[] m_UClay1_Cohesion { get; set; } //1day1117
        public double[] m_UClay1_FluidRho { get; set; } //1day1117
        public double[] m_UClay1_FluidBulk { get; set; } //1day1117
        public double[] m_UClay1_HoriPerm { get; set; } //1day1117
        public double[] m_UClay1_VertPerm { get; set; } //1day1117
        public bool[] m_UClay1_ActivateUBackbone { get; set; }
        public string[] m_UClay1_ModulusReductionCurve { get; set; }

        /// <summary>
        /// The second clay model's arrays are declared independently of the first clay model's.
        /// Assigning one set leaves the other at whatever it held, which is null if it was never
        /// set.
        /// </summary>
        public double[] m_UClay2_Rho { get; set; } //1day1117
        public double[] m_UClay2_Vs { get; set; } //1day1117
        public double[] m_UClay2_PoissonsRatio { get; set; } //1day1117
        public double[] m_UClay2_Cohesion { get; set; } //1day1117
        public double[] m_UClay2_Rmax { get; set; } //1day1117
        public int[] m_UClay2_NYS { get; set; } //1day1117
        public double[] m_USand2A_Rho { get; set; } //1day1117
        public double[] m_USand2A_RefPress { get; set; } //1day1117
        public double[] m_USand2A_PressDependCoeff { get; set; } //1day1117
        public double[] m_USand2A_Gmax { get; set; } //1day1117
        public double[] m_USand2A_Bmax { get; set; } //1day1117
        public double[] m_USand2A_Rmax { get; set; } //1day1117
        public double[] m_USand2A_FrictionAngle { get; set; } //1day1117
        public double[] m_USand2A_FluidRho { get; set; } //1day1117
        public double[] m_USand2A_FluidBulk { get; set; } //1day1117
        public double[] m_USand2A_HoriPerm { get; set; } //1day1117
        public double[] m_USand2A_VertPerm { get; set; } //1day1117
        public double[] m_USand2A_PTAngle { get; set; } //1day1117
        public double[] m_USand2A_c1 { get; set; } //1day1117
        public double[] m_USand2A_c3 { get; set; } //1day1117
        public double[] m_USand2A_d1 { get; set; } //1day1117
        public double[] m_USand2A_d3 { get; set; } //1day1117
        /// <summary>
        /// This flag array and the curve-name array on the next line follow the same
        /// bool[]/string[] pattern as the first sand model's pair. Each one is a separate
        /// reference.
        /// </summary>
        public bool[] m_USand2A_ActivateUBackbone { get; set; }
        public string[] m_USand2A_ModulusReductionCurve { get; set; }
        public double[] m_USand2B_Rho { get; set; } //1day1117
        public double[] m_USand2B_RefPress { get; set; } //1day1117
        public double[] m_USand2B_Vs { get; set; } //1day1117
        public double[] m_USand2B_PressDependCoeff { get; set; } //1day1117
        public double[] m_USand2B_PoissonsRatio { get; set; } //1day1117
        public double[] m_USand2B_Cohesion { get; set; } //1day1117
        public double[] m_USand2B_FrictionAngle { get; set; } //1day1117
        public double[] m_USand2B_Rmax { get; set; } //1day1117
        public int[] m_USand2B_NYS { get; set; } //1day1117

        //Meshing
        public int m_intMeshScale { get; set; }
        /// <summary>
        /// The mesh counts are plain ints that start at 0. A loop bounded by one of them runs zero
        /// times until the count is assigned.
        /// </summary>
        public int m_intNumSlices { get; set; }
        public int m_intNumPileElesAboveSurface { get; set; } //7/2/2012
        public int m_intNumPierBeamElements { get; set; } //7/2/2012

        /// <summary>
        /// The horizontal layering is held as four parallel arrays: length, layer count, uniform
        /// flag and top-layer size. The outermost zone has the same count, flag and size, but as
        /// three scalars declared below rather than as one more array entry.
        /// </summary>
        public double[] m_dbHoriLayerLength { get; set; }
        public int[] m_intHoriNumLayers { get; set; }
        public bool[] m_blHoriUniform { get; set; }
        public double[] m_dbHoriTopLayerSize { get; set; }
        public int m_intOutermostZone_HoriNumLayers { get; set; }
        public bool m_blOutermostZone_HoriUniform { get; set; }
        public double m_dbOutermostZone_HoriTopLayerSize { get; set; }

        /// <summary>
        /// The spacing counts and ratios between piles are separate scalars for the X and Y
        /// directions. Setting one direction does not set the other.
        /// </summary>
        public int m_intNumLayersBtwnPilesX { get; set; }
        public int m_intNumLayersBtwnPilesY { get; set; }
        public double m_dbRatioAdjEleSizeToDstX { get; set; }
        public double m_dbRatioAdjEleSizeToDstY { get; set; }

        /// <summary>
        /// The X and Y directions each get their own set of four arrays, with the same element
        /// types as the undirected set above. m_blUseHoriParaXForY is a single bool stored beside
        /// them. The Y arrays exist and keep their contents whatever value that flag has.
        /// </summary>
        public double[] m_dbHoriLayerLengthX { get; set; }
        public int[] m_intHoriNumLayersX { get; set; }
        public bool[] m_blHoriUniformX { get; set; }
        public double[] m_dbHoriTopLayerSizeX { get; set; }
        public bool m_blUseHoriParaXForY { get; set; }
        public double[] m_dbHoriLayerLengthY { get; set; }
        public int[] m_intHoriNumLayersY { get; set; }
        public bool[] m_blHoriUniformY { get; set; }
        public double[] m_dbHoriTopLayerSizeY { get; set; }

        /// <summary>
        /// The vertical layering follows the same element-type pattern as the horizontal sets: an
        /// int count, a bool flag and a double size for each entry. m_blRescaleMesh is one scalar
        /// flag for the whole set.
        /// </summary>
        public int[] m_intNumLayers { get; set; }
        public bool[] m_blUniform { get; set; }
        public double[] m_dbTopLayerSize { get; set; }
        public bool m_blRescaleMesh { get; set; }

        public double m_dbModelLength { get; set; } //width
        public double m_dbModelWidth { get; set; } //thickness

        //Boundary conditions
        //-1 normal, 0 free 2DShearModel, 1 tied 2DShearModel, 2 3DShearModel
        public int m_intBoundaryConditionType { get; set; }
        /// <summary>
        /// This is an int code like the boundary type above it. Its unassigned value is 0, so code
        /// that switches on it sees 0 rather than a distinct "unset" marker.
        /// </summary>
        public int m_intBedrock { get; set; }
        public bool m_blFixedVert { get; set; }
        public bool m_blFixedVertGrav { get; set; }
        /// <summary>
        /// The rock-bottom flag and the two values after it are independent properties. Setting the
        /// flag does not fill them, so they stay 0.0 unless they are assigned separately.
        /// </summary>
        public bool m_blUrockAsBottom { get; set; } //1day0305
        public double m_dbUrockMassDensity { get; set; } //1day0305
        public double m_dbUrockShearWaveVelocity { get; set; } //1day0305
        public double m_dbSurfaceInclination { get; set; } //1day0305
        public double m_dbModelInclination { get; set; } //1day0305

        /// <summary>
        /// The two removal flags and the link stiffness are separate settings. Each starts at false
        /// or 0.0.
        /// </summary>
        public bool m_blRemovePileAndRigidLinks { get; set; } //2012
        public bool m_blRemovePileCap { get; set; } //2012
        public double m_dbRigidLinkStiffness { get; set; } //1day
        //Pile To Soil
        public double m_dbPileRadiusExpansion { get; set; } //2012

        //Analysis
        public int m_intDampingType { get; set; }
        public int m_intTangentType { get; set; }
        /// <summary>
        /// Two forms of damping input sit side by side: two ratio/frequency pairs, and the
        /// coefficients m_dbAm and m_dbAk. m_blByDampingRatios is a separate flag. None of these
        /// declarations derives one form from the other, so whichever form is read must have been
        /// assigned by other code.
        /// </summary>
        public bool m_blByDampingRatios { get; set; }
        public double m_dbDampingratio1 { get; set; }
        public double m_dbDampingratio2 { get; set; }
        public double m_dbFrequency1 { get; set; }
        public double m_dbFrequency2 { get; set; }
        public double m_dbAm { get; set; }
        public double m_dbAk { get; set; }
        public double m_dbDampingRatio { get; set; }

        /// <summary>
        /// The analysis type and m_intElement94 are int codes with a default of 0, the same as the
        /// other integer option fields in this class.
        /// </summary>
        public int m_intAnalysisType { get; set; }
        public int m_intElement94 { get; set; } //10/28/2012

        public bool m_blNoGravityApplied { get; set; }
        /// <summary>
        /// Each global override is a bool flag with its own value properties. The value properties
        /// keep what they hold whether the flag is true or false.
        /// </summary>
        public bool m_blGlobalElasticMat { get; set; }
        public double m_dbGlobalE { get; set; }
        public double m_dbGlobalK0 { get; set; }

        public bool m_blGlobalPermeabilityMat { get; set; }
        public double m_dbGlobalPermH { get; set; }
        public double m_dbGlobalPermV { get; set; }

        //Soil-pile interaction
        public bool m_blSoilPileSprings { get; set; }

        /// <summary>
        /// The response-recording choices are independent bool flags, one per quantity. All of them
        /// start false.
        /// </summary>
        public bool m_blIncludeSoilStress { get; set; }
        public bool m_blIncludeSoilAcceleration { get; set; }
        public bool m_blIncludeSoilDisplacement { get; set; }
        public bool m_blIncludePorePressure { get; set; }
        public bool m_blIncludeSoilStrain { get; set; }

        /// <summary>
        /// These two output switches are bool properties despite their db prefix. Like the other
        /// flags they start false.
        /// </summary>
        public bool m_dbIncludeResponseProfiles { get; set; }
        public bool m_dbIncludeLinkResponses { get; set; }

        //Pushover
        public bool m_blDynamicPushover { get; set; }
        /// <summary>
        /// The pushover scalars combine an int mode code, sine-wave timing doubles and integer step
        /// counts. m_strUPushInfo is a string that is null until it is set.
        /// </summary>
        public int m_intPushoverType { get; set; }
        public double m_dbSineWaveFrequency { get; set; } //Hz
        public double m_dbSineWaveDuration { get; set; } //sec

        public double m_dbSineWaveSlope { get; set; }
        public int m_intLoadingAfterward { get; set; }
        public string m_strUPushInfo { get; set; }
        public double m_dbTotalLoadingTime { get; set; }
        /// <summary>
        /// The step counts per cycle are ints, so a time step derived from them uses integer
        /// values. For example, a cycle time of 1.0 divided by 20 steps gives 0.05 only if the
        /// division is done in double arithmetic.
        /// </summary>
        public int m_intNumberOfStepsPerCycle { get; set; }
        public int m_intNumberOfIncreasingStepsPerCycle { get; set; }
        public double m_dbDynamicPushoverDuration { get; set; }
        public double m_dbDynamicPushoverTimeStep { get; set; }
        public double m_dbDynamicTotalComputeTime { get; set; }
        public double m_dbDynamicPushoverLoadTimeStep { get; set; }

        //Pushover Load
        public bool m_blForceBasedPushover { get; set; }
        /// <summary>
        /// The applied actions come as X/Y/Z triplets of separate doubles, one triplet each for
        /// force, moment, displacement, rotation and surface load. Every component starts at 0.0,
        /// so a component that is never set contributes nothing.
        /// </summary>
        public double m_dbForceX { get; set; }
        public double m_dbForceY { get; set; }
        public double m_dbForceZ { get; set; }

        public double m_dbMomentX { get; set; }
        public double m_dbMomentY { get; set; }
        public double m_dbMomentZ { get; set; }

        public double m_dbDisplacementX { get; set; }
        public double m_dbDisplacementY { get; set; }
        public double m_dbDisplacementZ { get; set; }

        public double m_dbRotationX { get; set; }
        public double m_dbRotationY { get; set; }
        public double m_dbRotationZ { get; set; }

        public double m_dbSurfaceLoadX { get; set; }
        public double m_dbSurfaceLoadY { get; set; }
        public double m_dbSurfaceLoadZ { get; set; }

        /// <summary>
        /// The application location is an int code, while the distribution length is a double.
        /// m_strPushoverProfile is a string that is null until it is assigned.
        /// </summary>
        public int m_intAppliedLocation { get; set; }
        public double m_dbDistributionLength { get; set; }
        public string m_strPushoverProfile { get; set; }

        //EQ
        public bool m_blInputMotionX { get; set; }
        /// <summary>
        /// The motion-on flags are separate for X, Y and Z. Each direction then has its own motion
        /// code, frequency, cycle count, scale factor and file string: the X set has no suffix, and
        /// the other two end in Y and Z.
        /// </summary>
        public bool m_blInputMotionY { get; set; }
        public bool m_blInputMotionZ { get; set; }
        public int m_intInputMotion { get; set; } //0-Harmonic wave,1-custom file
        public double m_dbFrequency { get; set; }
        public int m_intNumberOfCycles { get; set; }
        public double m_dbScaleFactor { get; set; }
        public string m_strUShake { get; set; } //lusas.dat for U implementation

        /// <summary>
        /// The Y-direction motion settings duplicate the X set field for field. Changing the X
        /// values does not change these.
        /// </summary>
        public int m_intInputMotionY { get; set; } //0-Harmonic wave,1-custom file
        public double m_dbFrequencyY { get; set; }
        public int m_intNumberOfCyclesY { get; set; }
        public double m_dbScaleFactorY { get; set; }
        public string m_strUShakeY { get; set; } //lusas.dat for U implementation

        /// <summary>
        /// The Z-direction motion settings form a third independent copy of the same five fields.
        /// </summary>
        public int m_intInputMotionZ { get; set; } //0-Harmonic wave,1-custom file
        public double m_dbFrequencyZ { get; set; }
        public int m_intNumberOfCyclesZ { get; set; }
        public double m_dbScaleFactorZ { get; set; }
        public string m_strUShakeZ { get; set; } //lusas.dat for U implementation

        /// <summary>
        /// The free-vibration duration and computation time step are scalar doubles that apply to
        /// the single-motion settings above.
        /// </summary>
        public double m_dbFreeVibrationDuration { get; set; }
        public double m_dbComputationTimeStep { get; set; }

        /// <summary>
        /// The multi-motion settings have their own folder string and their own per-direction scale
        /// factors. These are separate from m_dbScaleFactor, m_dbScaleFactorY and m_dbScaleFactorZ.
        /// The thread count is an int that starts at 0.
        /// </summary>
        public string m_strMultiMotion_motionFolder { get; set; }
        public double m_dbMultiMotion_ScaleFactor { get; set; }
        public double m_dbMultiMotion_ScaleFactorY { get; set; }
        public double m_dbMultiMotion_ScaleFactorZ { get; set; }
        public int m_intMultiMotion_ComputeResponseType { get; set; }
        public double m_dbMultiMotion_FreeVibrationDuration { get; set; }
        /// <summary>
        /// The start time, total time and time step here are separate doubles. No relation between
        /// them, such as a step count equal to total time divided by time step, is stored or
        /// enforced.
        /// </summary>
        public double m_dbComputeStartTime { get; set; } //5/13/2013
        public double m_dbMultiMotion_TotalTime { get; set; } //5/13/2013
        public double m_dbMultiMotion_TimeStep { get; set; } //5/13/2013
        public int m_intMultiMotion_numOfThreads { get; set; }

        //Solver
        public double[] m_dbOStestTol1 { get; set; }
        /// <summary>
        /// The solver settings come in numbered groups held as arrays. Group 2 has only a
        /// step-count array and a time-step array, without the tolerance and iteration arrays that
        /// groups 1 and 3 carry. Group 4 has tolerance and iteration arrays but no step-count
        /// array; the scalar m_intOSanalyzeNum3A is declared after it.
        /// </summary>
        public int[] m_intOStestNumIter1 { get; set; }
        public int[] m_intOSanalyzeNum1 { get; set; }
        public double[] m_dbOStestDt1 { get; set; }

        public int[] m_intOSanalyzeNum2 { get; set; }
        public double[] m_dbOStestDt2 { get; set; }

        public double[] m_dbOStestTol3 { get; set; }
        public int[] m_intOStestNumIter3 { get; set; }
        public int[] m_intOSanalyzeNum3 { get; set; }
        public double[] m_dbOStestDt3 { get; set; }

        public double[] m_dbOStestTol4 { get; set; }
        public int[] m_intOStestNumIter4 { get; set; }
        public int m_intOSanalyzeNum3A { get; set; }

        /// <summary>
        /// The two step counts and single time step with the HoriGrav suffix are scalars. They are
        /// not entries in the numbered arrays above.
        /// </summary>
        public int m_intOSanalyzeNum_HoriGrav1 { get; set; }
        public int m_intOSanalyzeNum_HoriGrav2 { get; set; }
        public double m_dbOStestDt_HoriGrav { get; set; }

        /// <summary>
        /// Each solver option is an int code, with doubles for the alpha, gamma and tolerance
        /// values. All of them start at 0 or 0.0.
        /// </summary>
        public int m_intOpenSees_algorithm { get; set; }
        public int m_intOpenSees_constraints { get; set; }
        public int m_intOpenSees_integrator { get; set; }
        public int m_intOpenSees_numberer { get; set; }
        public int m_intOpenSees_system { get; set; }
        public int m_intOpenSees_test { get; set; }
        public double m_dbOpenSees_alphaMP { get; set; }
        public double m_dbOpenSees_alphaSP { get; set; }
        public double m_dbOpenSees_gamma { get; set; }
        public int m_intOpenSees_maxNumIter { get; set; }
        public double m_dbOpenSees_tol { get; set; }
        /// <summary>
        /// The yield-surface count arrays for three of the soil models are declared here, apart
        /// from those models' other arrays. Their lengths are still independent of those arrays.
        /// </summary>
        public int[] m_USand1A_NYS { get; set; } //2day0305
        public int[] m_UClay1_NYS { get; set; } //2day0305
        public int[] m_USand2A_NYS { get; set; } //2day0305

        //Output
        public int m_intOutputInterval { get; set; }

        //Shear Beam Analysis
        public bool m_blShearBeamAnalysis { get; set; }
        /// <summary>
        /// The shear-beam layering uses the same count/flag/size array pattern as the vertical mesh
        /// layering. It is stored separately and is not shared with that layering.
        /// </summary>
        public int[] m_intShearBeamNumLayers { get; set; }
        public bool[] m_blShearBeamUniform { get; set; }
        public double[] m_dbShearBeamTopLayerSize { get; set; }

        /// <summary>
        /// These cohesion arrays belong to two of the soil models and the built-in sand. They are
        /// declared apart from those models' other parameters.
        /// </summary>
        public double[] m_USand1A_Cohesion { get; set; } //2day1117
        public double[] m_USand2A_Cohesion { get; set; } //2day1117
        public double[] m_builtinSand_Cohesion { get; set; } //2day1117
        //March 2012
        public double[] m_USand2A_c2 { get; set; }
        /// <summary>
        /// The advanced-parameter arrays mix element types: bool[] flags, an int[] for dTmax and
        /// double[] for the rest. m_blImperviousGroundSurface is a scalar bool placed among them
        /// and is not indexed per entry.
        /// </summary>
        public double[] m_USand2A_d2 { get; set; }
        public bool[] m_USand2A_Advanced { get; set; }
        public int[] m_USand2A_AdvancedPar_dTmax { get; set; }
        public double[] m_USand2A_AdvancedPar_vVucetic { get; set; }
        public bool[] m_USand2A_AdvancedPar_ContractionRule2 { get; set; }
        public double[] m_USand2A_AdvancedPar_peakShear { get; set; }
        public bool m_blImperviousGroundSurface { get; set; }
        public double[] m_USand2A_AdvancedPar_ResidualShear { get; set; }

        /// <summary>
        /// The mass-matrix choice is an int code. m_blTclUseSI is a single flag.
        /// </summary>
        public int m_intMassMatrix { get; set; }
        public bool m_blTclUseSI { get; set; }

        /// <summary>
        /// Each direction's input motion has a step value, a time step and a point count. The step
        /// value is a double while the point count is an int, so the two are stored independently
        /// and are not derived from each other.
        /// </summary>
        public double m_dbUshakeNstep { get; set; }
        public double m_dbUshakeTimestep { get; set; }
        public int m_intUshakeNumOfPoints { get; set; }

        public double m_dbUshakeNstepY { get; set; }
        public double m_dbUshakeTimestepY { get; set; }
        public int m_intUshakeNumOfPointsY { get; set; }

        public double m_dbUshakeNstepZ { get; set; }
        public double m_dbUshakeTimestepZ { get; set; }
        public int m_intUshakeNumOfPointsZ { get; set; }

        //7/30/2012
        public int m_intPileZoneMatLoc { get; set; }
        /// <summary>
        /// These material locations are int values, one for each mesh zone. Each starts at 0.
        /// </summary>
        public int m_intInterfacingLayerMatLoc { get; set; }
        public int m_intOutermostZoneMatLoc { get; set; }
        public int m_intPiledRaftZoneMatLoc { get; set; }

        /// <summary>
        /// The original shear modulus, bulk modulus and density are kept as three separate double
        /// arrays, apart from the soil-model arrays above.
        /// </summary>
        public double[] m_dbOrgShearModulus { get; set; }
        public double[] m_dbOrgBulkModulus { get; set; }
        public double[] m_dbOrgRho { get; set; }

        /// <summary>
        /// In the built-in parameter set, some values have an En-suffixed partner array of the same
        /// type (mass, G, B, y1, ref_press and perm) and the rest do not. Each partner is a
        /// distinct reference with its own length.
        /// </summary>
        public double[] m_dbBuildIn_mass { get; set; } //1day1117
        public double[] m_dbBuildIn_massEn { get; set; } //1day1117
        public double[] m_dbBuildIn_G { get; set; } //1day1117
        public double[] m_dbBuildIn_GEn { get; set; } //1day1117
        public double[] m_dbBuildIn_B { get; set; } //1day1117
        public double[] m_dbBuildIn_BEn { get; set; } //1day1117
        public double[] m_dbBuildIn_PT_angle { get; set; } //1day1117
        public double[] m_dbBuildIn_friction_angle { get; set; } //1day1117
        public double[] m_dbBuildIn_c1 { get; set; } //1day1117
        public double[] m_dbBuildIn_d1 { get; set; } //1day1117
        public double[] m_dbBuildIn_d2 { get; set; } //1day1117
        public double[] m_dbBuildIn_y1 { get; set; } //1day1117
        public double[] m_dbBuildIn_y1En { get; set; } //1day1117
        public double[] m_dbBuildIn_y2 { get; set; } //1day1117
        public double[] m_dbBuildIn_y3 { get; set; } //1day1117
        public double[] m_dbBuildIn_e { get; set; } //1day1117
        public double[] m_dbBuildIn_ref_press { get; set; } //1day1117
        public double[] m_dbBuildIn_ref_pressEn { get; set; } //1day1117
        public double[] m_dbBuildIn_perm { get; set; } //1day1117
        public double[] m_dbBuildIn_permEn { get; set; } //1day1117
        public double[] m_dbBuildIn_press_depend_coeff { get; set; } //1day1117
        public double[] m_dbBuildIn_rmax { get; set; } //1day1117

        /// <summary>
        /// The 02 set repeats the first built-in set name for name with its own arrays. Filling one
        /// set leaves the other unchanged.
        /// </summary>
        public double[] m_dbBuildIn02_mass { get; set; } //1day1117
        public double[] m_dbBuildIn02_massEn { get; set; } //1day1117
        public double[] m_dbBuildIn02_G { get; set; } //1day1117
        public double[] m_dbBuildIn02_GEn { get; set; } //1day1117
        public double[] m_dbBuildIn02_B { get; set; } //1day1117
        public double[] m_dbBuildIn02_BEn { get; set; } //1day1117
        public double[] m_dbBuildIn02_PT_angle { get; set; } //1day1117
        public double[] m_dbBuildIn02_friction_angle { get; set; } //1day1117
        public double[] m_dbBuildIn02_c1 { get; set; } //1day1117
        public double[] m_dbBuildIn02_d1 { get; set; } //1day1117
        public double[] m_dbBuildIn02_d2 { get; set; } //1day1117
        public double[] m_dbBuildIn02_y1 { get; set; } //1day1117
        public double[] m_dbBuildIn02_y1En { get; set; } //1day1117
        public double[] m_dbBuildIn02_y2 { get; set; } //1day1117
        public double[] m_dbBuildIn02_y3 { get; set; } //1day1117
        public double[] m_dbBuildIn02_e { get; set; } //1day1117
        public double[] m_dbBuildIn02_ref_press { get; set; } //1day1117
        public double[] m_dbBuildIn02_ref_pressEn { get; set; } //1day1117
        public double[] m_dbBuildIn02_perm { get; set; } //1day1117
        public double[] m_dbBuildIn02_permEn { get; set; } //1day1117
        public double[] m_dbBuildIn02_press_depend_coeff { get; set; } //1day1117
        public double[] m_dbBuildIn02_rmax { get; set; } //1day1117

        /// <summary>
        /// The 2-suffixed built-in set covers only mass, G, B, ref_press and rmax. All of these
        /// except rmax2 have an En partner.
        /// </summary>
        public double[] m_dbBuildIn_mass2 { get; set; } //1day1117
        public double[] m_dbBuildIn_massEn2 { get; set; } //1day1117
        public double[] m_dbBuildIn_G2 { get; set; } //1day1117
        public double[] m_dbBuildIn_GEn2 { get; set; } //1day1117
        public double[] m_dbBuildIn_B2 { get; set; } //1day1117
        public double[] m_dbBuildIn_BEn2 { get; set; } //1day1117
        public double[] m_dbBuildIn_ref_press2 { get; set; } //1day1117
        public double[] m_dbBuildIn_ref_pressEn2 { get; set; } //1day1117
        public double[] m_dbBuildIn_rmax2 { get; set; } //1day1117

        /// <summary>
        /// The built-in cohesion has its own value array and En partner, separate from
        /// m_builtinSand_Cohesion.
        /// </summary>
        public double[] m_dbBuildIn_cohesion { get; set; } //1day1117
        public double[] m_dbBuildIn_cohesionEn { get; set; } //1day1117

        /// <summary>
        /// These shear and bulk modulus arrays for the remaining soil models are declared here,
        /// apart from the rest of those models' parameters.
        /// </summary>
        public double[] m_USand1B_Gmax { get; set; } //1day1207
        public double[] m_USand1B_Bmax { get; set; } //1day1207
        public double[] m_UClay2_Gmax { get; set; } //1day1207
        public double[] m_UClay2_Bmax { get; set; } //1day1207
        public double[] m_USand2B_Gmax { get; set; } //1day1207
        public double[] m_USand2B_Bmax { get; set; } //1day1207

        /// <summary>
        /// The point count is stored separately from m_dbModulusReductionCurve.Length. The two
        /// agree only if the code that fills the array also sets the count.
        /// </summary>
        public int m_intNumModulusReductionCurvePoints { get; set; }
        public double[] m_dbModulusReductionCurve { get; set; }

        //Unit system
        public double kPaTopsf { get; set; }
        /// <summary>
        /// Each unit conversion is a pair of independently settable doubles. Nothing here makes one
        /// the reciprocal of the other, and each starts at 0.0. For example, 100 kPa times a
        /// kPaTopsf that was never set gives 100 × 0 = 0.
        /// </summary>
        public double psfTokPa { get; set; }
        public double kPaToksf { get; set; }
        public double ksfTokPa { get; set; }
        public double kPaTopsi { get; set; }
        public double psiTokPa { get; set; }
        public double kPaToksi { get; set; }
        public double ksiTokPa { get; set; }
        public double mToft { get; set; }
        public double ftTom { get; set; }
        public double mToin { get; set; }
        public double inTom { get; set; }

        /// <summary>
        /// The force, moment, density, mass and line-load factors follow the same paired pattern.
        /// Each direction of a pair has to be assigned on its own.
        /// </summary>
        public double kNTokip { get; set; }
        public double kipTokN { get; set; }

        public double kNmTokipft { get; set; }
        public double kipftTokNm { get; set; }

        public double kNmTokipin { get; set; }
        public double kipinTokNm { get; set; }

        public double ton_m3Topcf { get; set; }
        public double pcfToton_m3 { get; set; }

        public double kN_m3Topcf { get; set; }
        public double pcfTokN_m3 { get; set; }

        public double MgTolbm { get; set; }
        public double lbmToMg { get; set; }

        public double kg_m3Topcf { get; set; }
        public double pcfTokg_m3 { get; set; }

        public double kN_mTokip_ft { get; set; }
        public double kip_ftTokN_m { get; set; }

        public double kN_mTokip_in { get; set; }
        public double kip_inTokN_m { get; set; }

        public double ton_mTokip_ft { get; set; }
        public double kip_ftToton_m { get; set; }

        //Irregular mesh
        public bool m_blMeshGenerated { get; set; }
        /// <summary>
        /// The node and element counts are separate ints. m_dbCoor.GetLength(0) and
        /// m_intConn.GetLength(0) match them only when they are filled together. Because these are
        /// rectangular [,] arrays, every row of m_intConn has the same width, GetLength(1), and
        /// that width is independent of the m_intNen value.
        /// </summary>
        public int m_intNumnp { get; set; }
        public int m_intNumel { get; set; }
        public int m_intNsd { get; set; }
        public int m_intNumSolidBc { get; set; }
        /// <summary>
        /// Each boundary-condition table is a rectangular int array paired with its own count
        /// field. The count is not read from the array's size.
        /// </summary>
        public int[,] m_intSolidBc { get; set; }
        public int m_intNumFluidBc { get; set; }
        public int[,] m_intFluidBc { get; set; }
        public double[,] m_dbCoor { get; set; }
        /// <summary>
        /// The deformed coordinates and the coordinates without inclination are additional [,]
        /// arrays of the same element type as m_dbCoor, each held as a separate reference.
        /// </summary>
        public double[,] m_dbDeformedCoor { get; set; } //2day1117
        public double[,] m_dbCoorwoutInc { get; set; } //1day1122
        public int m_intNen { get; set; }
        public int m_intNint { get; set; }
        public int[,] m_intConn { get; set; }
        /// <summary>
        /// The material arrays m_intMat and m_intMatFlag are one-dimensional int arrays. Nothing in
        /// their declarations ties their length to m_intNumel.
        /// </summary>
        public int[] m_intMat { get; set; }
        public int[] m_intMatFlag { get; set; }
        public int m_intNumTiedNodes { get; set; }
        public int[,] m_intTiedNodes { get; set; }
        public int[] m_intPileCapNodes { get; set; }

        //temp
        public int[] m_Mat { get; set; }
        /// <summary>
        /// The three int arrays under this heading have the same element type as m_intMat but are
        /// separate references.
        /// </summary>
        public int[] m_MatPerm { get; set; }
        public int[] m_MatTemp { get; set; }

        /// <summary>
        /// The pile-cap centre node and the rigid-link count are int scalars. m_intPierEles is a
        /// rectangular table.
        /// </summary>
        public int m_intPileCapCenterNode { get; set; }
        public int m_numRigidLinksInsidePile { get; set; }
        public int[,] m_intPierEles { get; set; }
        public bool m_blDisplayLinkForce { get; set; }

        //Pushover
        public int m_intNumAppliedNodes { get; set; }
        /// <summary>
        /// The applied-node array and its load-factor array are parallel one-dimensional arrays
        /// beside the count m_intNumAppliedNodes. None of the three is sized from the others here.
        /// </summary>
        public int[] m_intAppliedNodes { get; set; }
        public double[] m_dbAppliedNodesLoadFactor { get; set; }

        //Irregular mesh Gap
        public int m_intNumVertDblNodes { get; set; }
        /// <summary>
        /// The vertical and horizontal double-node tables each have their own count. The dashpot
        /// elements, areas and node coordinates are separate arrays with their own counts.
        /// </summary>
        public int m_intNumHoriDblNodes { get; set; }
        public int[,] m_intVertDblNodes { get; set; }
        public int[,] m_intHoriDblNodes { get; set; }
        public int m_intNumBaseDashpotEles { get; set; }
        public int[,] m_intBaseDashpotEles { get; set; }
        public double[] m_dbBaseDashpotArea { get; set; }
        public double[,] m_dbDashpotNodesCoor { get; set; }
        public int m_intNumBaseDashpotNodes4N { get; set; } //1day1110

        //3x3 mesh
        public int m_intNumnp9N { get; set; }
        /// <summary>
        /// The 9N properties repeat the irregular mesh's node count, boundary table, coordinates,
        /// connectivity and tied-node fields as a second, independent set. There is no 9N element
        /// count. Filling one set leaves the other untouched.
        /// </summary>
        public int m_intNumSolidBc9N { get; set; }
        public int[,] m_intSolidBc9N { get; set; }
        public double[,] m_dbCoor9N { get; set; }
        public int m_intNen9N { get; set; }
        public int m_intNint9N { get; set; }
        public int[,] m_intConn9N { get; set; }
        public int m_intNumTiedNodes9N { get; set; }
        public int[,] m_intTiedNodes9N { get; set; }

        //Irregular mesh Gap
        public int m_intNumVertDblNodes9N { get; set; }
        /// <summary>
        /// The 9N double-node tables mirror the gap tables above as separate arrays and counts.
        /// </summary>
        public int m_intNumHoriDblNodes9N { get; set; }
        public int[,] m_intVertDblNodes9N { get; set; }
        public int[,] m_intHoriDblNodes9N { get; set; }

        /// <summary>
        /// The footing node count and footing node array are a separate count/array pair.
        /// </summary>
        public int m_intNumFootingNodes9N { get; set; }
        public int[] m_intFootingNodes9N { get; set; }

        //output
        public int m_intNumOutLocations { get; set; }
        /// <summary>
        /// The output node and element tables come in a plain set and a 2-suffixed set, each a
        /// rectangular int array. Their counts, m_intNumOutNodes, m_intNumOutEles,
        /// m_intNumOutLocations and m_intNumOutLocations2, are stored as separate ints.
        /// </summary>
        public int m_intNumOutLocations2 { get; set; }
        public int m_intNumOutNodes { get; set; }
        public int m_intNumOutEles { get; set; }
        public int[,] m_intOutNodes { get; set; }
        public int[,] m_intOutEles { get; set; }
        public int[,] m_intOutNodes2 { get; set; }
        public int[,] m_intOutEles2 { get; set; }

        /// <summary>
        /// The depth arrays for output nodes and elements are one-dimensional doubles. They line up
        /// with rows of the output tables only if the code that fills them keeps the same order.
        /// </summary>
        public double[] m_dbOutNodeDepths { get; set; } //2day1117
        public double[] m_dbOutEleDepths { get; set; } //2day1117

        public int[,] m_intOutNodes9N { get; set; } //1day1202
        public double[] m_dbOutEleDepths9N { get; set; } //2day1117
        /// <summary>
        /// The footing, base-acceleration and dam output settings each pair a count with one or
        /// more arrays. m_dbBaseAcc is an int[,] array.
        /// </summary>
        public int m_intNumOutFooting { get; set; } //1day
        public int[] m_intOutFootingNodes { get; set; } //1day
        public int[] m_intOutFootingNodes9N { get; set; } //1day
        public int m_intNumBaseAccPoints { get; set; } //1day
        public int[,] m_dbBaseAcc { get; set; }
        public int m_intNumOutDam { get; set; } //Jan 2012
        public int[] m_intOutDamNodes { get; set; }
        public int[] m_intOutDamNodes9N { get; set; }
        public int[] m_intOutDamEles { get; set; }

        //1day0322
        public double[] m_dbTimeHist { get; set; }
        /// <summary>
        /// m_dbTimeHist is one-dimensional, while each response history is a [,] array. Nothing
        /// here fixes which dimension of a history is time, so the code that fills and reads them
        /// decides how a time index maps to a row or column.
        /// </summary>
        public double[,] m_dbAccHist { get; set; }
        public double[,] m_dbTransAccHist { get; set; }
        public double[,] m_dbVertAccHist { get; set; }
        public double[,] m_dbHoriDispHist { get; set; }
        public double[,] m_dbTransDispHist { get; set; }
        public double[,] m_dbVertDispHist { get; set; }
        public double[,] m_dbEppHist { get; set; }
        public double[,] m_dbEppRatioHist { get; set; }
        public double[,] m_dbStrsHist { get; set; }
        public double[,] m_dbStrainHist { get; set; }

        /// <summary>
        /// The 2-suffixed histories mirror the first set for acceleration, displacement and the two
        /// Epp quantities, but have no stress or strain arrays.
        /// </summary>
        public double[,] m_dbAccHist2 { get; set; }
        public double[,] m_dbTransAccHist2 { get; set; }
        public double[,] m_dbVertAccHist2 { get; set; }
        public double[,] m_dbHoriDispHist2 { get; set; }
        public double[,] m_dbTransDispHist2 { get; set; }
        public double[,] m_dbVertDispHist2 { get; set; }
        public double[,] m_dbEppHist2 { get; set; }
        public double[,] m_dbEppRatioHist2 { get; set; }
        #endregion
    }
}
