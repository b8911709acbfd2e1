/*
 * Declares, as one part of the partial OpenSeesPLDoc class, a large set of public auto-implemented
 * properties: scalars, rectangular arrays, string collections, flags and two Word interop handles.
 * No member here computes or checks anything; each property returns exactly the value last
 * assigned. Array, collection, string and interop properties start as null, and numeric and bool
 * ones start as zero or false, so an array must be assigned before it is indexed. Arrays are
 * reference types, so a getter hands back the stored array itself, and element writes made through
 * one holder are seen by every other holder of the same instance.
 */
using System.Linq;
using System.Collections.Specialized;
using Microsoft.Office.Interop.Word;

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        /// <summary>
        /// Both are two-dimensional rectangular arrays. The setter stores only the reference, so a
        /// new array of any size replaces the old one with no check that its dimensions agree with
        /// any count property in this class.
        /// </summary>
        public double[,] m_dbStrsHist2 { get; set; }
        public double[,] m_dbStrainHist2 { get; set; }

        #region variable that from initial gravity analysis

        /// <summary>
        /// Each double[,] in this group is rectangular, so every row has the same length and
        /// GetLength(0) and GetLength(1) give its true bounds. The setters do not keep those bounds
        /// in step with count properties such as m_NumLayers or m_intNumOutSteps.
        /// </summary>
        public double[,] m_dbStrain { get; set; }
        public double[,] m_dbStrainGrav { get; set; }
        public double[,] m_dbStrainGrav0 { get; set; }
        public double[,] m_dbPileDisp { get; set; }
        /// <summary>
        /// Unlike m_dbPileDisp just above, this is a one-dimensional double[], so it takes a single
        /// index rather than a row and column pair.
        /// </summary>
        public double[] m_dbPileDispGrav { get; set; }
        public double[,] m_dbPileForce { get; set; }
        public double[,] m_dbPileForce2 { get; set; }
        public double[,] m_dbPileAcc { get; set; }
        public double[,] m_dbPileSectionForce { get; set; }
        public double[,] m_dbPileSectionDeformation { get; set; }
        /// <summary>
        /// Plain doubles that read as 0.0 until assigned, and the setter takes any value, including
        /// negative ones or NaN.
        /// </summary>
        public double m_dbReferenceX { get; set; }
        public double m_dbReferenceY { get; set; }
        public double m_dbReferenceZ { get; set; }
        /// <summary>
        /// These int counts default to 0 and are independent of every array here. Setting
        /// m_NumLayers to 10, for example, neither allocates nor resizes any array, so a loop
        /// bounded by a count can run past an array that was sized for a smaller count.
        /// </summary>
        public int m_NumElementsPerLayer { get; set; }
        public int m_NumNodesPerLayer { get; set; }
        public int m_NumLayers { get; set; }

        /// <summary>
        /// The count and the int[,] table below it are set separately. A loop from 0 to
        /// m_intNumPileEles over m_intPileEles relies on the holder having assigned both to
        /// matching sizes.
        /// </summary>
        public int m_intNumPileEles { get; set; }
        public int[,] m_intPileEles { get; set; }
        public int[] m_intPileNodes { get; set; }
        public double[] m_dbPileNodalMass { get; set; }
        /// <summary>
        /// Bools read as false until set, so a flag that has never been assigned looks the same as
        /// one deliberately switched off.
        /// </summary>
        public bool m_blPileCap { get; set; }
        public double m_dbPileCapLength { get; set; }
        public double m_dbPileCapThickness { get; set; }
        public double m_dbPileCapWidth { get; set; }
        public int m_intPileCapBaseNode { get; set; }
        public bool m_blLinearPile { get; set; }
        public int m_intBeamSectionType { get; set; }
        public int m_intBeamSectionNint { get; set; }
        /// <summary>
        /// m_PileRigidLink and m_PileRigidLinkNew are separate references. Filling or replacing one
        /// leaves the other untouched unless the same array object is assigned to both.
        /// </summary>
        public int[,] m_PileRigidLink { get; set; }
        public int m_PileNodeCount { get; set; }
        public int[,] m_PileRigidLinkNew { get; set; }
        public int m_TotalPileCapLinks { get; set; }
        public int[,] m_ElePileCapLink { get; set; }
        public int m_intNumPilesInMesh { get; set; }
        public int m_intNumPileNodesEachPile { get; set; }
        public double[,] m_dbBeamCoor { get; set; }
        public double[,] m_dbDeformedBeamCoor { get; set; }
        public int m_intNumBeamNodes { get; set; }
        public int m_intNumTiedPileNodes { get; set; }
        public int[,] m_intTiedPileNodes { get; set; }
        public double[] m_dbPileNodeHeights { get; set; }
        public bool m_blNoSolidElementForPile { get; set; }

        /// <summary>
        /// Counts and tables in this group follow the same pattern: each int count is stored apart
        /// from the array it may describe, and nothing here checks that the two agree.
        /// </summary>
        public int m_intNumOfDeckBeamElements { get; set; }
        public double[,] m_dbDeckBeamCoor { get; set; }
        public int m_intNumPileHeadLinkNodes { get; set; }
        public int[] m_intPileHeadLinkNodes { get; set; }
        public int m_intNumDeckTiedNodes { get; set; }
        public int[,] m_intDeckTiedNodes { get; set; }
        public int m_intNumOfDisp { get; set; }
        public int m_intNumOutSteps { get; set; }
        public int m_intNumOutStepsActual { get; set; }
        /// <summary>
        /// Each double[,] below is a separate array object. Assigning the same array to two of
        /// these properties would make writes through either name appear under both.
        /// </summary>
        public double[,] m_dbDisp { get; set; }
        public double[,] m_dbDispGrav { get; set; }
        public double[,] m_dbDispGrav0 { get; set; }
        public double[,] m_dbDisp9N { get; set; }
        public double[,] m_dbDispGrav9N { get; set; }
        public double[,] m_dbDispGrav09N { get; set; }
        public double[,] m_dbPorePressure { get; set; }
        public double[,] m_dbLongStress { get; set; }
        public double[,] m_dbTransStress { get; set; }
        public double[,] m_dbVertStress { get; set; }
        public double[,] m_dbShearStress { get; set; }
        public double[,] m_dbStressRatio { get; set; }
        public double[,] m_dbConfinement { get; set; }
        public double[,] m_dbPorePressureGrav { get; set; }
        public double[,] m_dbLongStressGrav { get; set; }
        public double[,] m_dbTransStressGrav { get; set; }
        public double[,] m_dbVertStressGrav { get; set; }
        public double[,] m_dbShearStressGrav { get; set; }
        public double[,] m_dbStressRatioGrav { get; set; }
        public double[,] m_dbConfinementGrav { get; set; }
        public double[,] m_dbPorePressureGrav0 { get; set; }
        public double[,] m_dbLongStressGrav0 { get; set; }
        public double[,] m_dbTransStressGrav0 { get; set; }
        public double[,] m_dbVertStressGrav0 { get; set; }
        public double[,] m_dbShearStressGrav0 { get; set; }
        public double[,] m_dbStressRatioGrav0 { get; set; }
        public double[,] m_dbConfinementGrav0 { get; set; }
        /// <summary>
        /// An int[,] rather than a bool table, so any integer can be stored per cell, not only 0
        /// and 1.
        /// </summary>
        public int[,] m_intPilePlasticHinge { get; set; }

        public double m_dbMeshScaleFactor { get; set; }
        public int m_intDelayTime { get; set; }
        /// <summary>
        /// An int[] and a double[,] stored separately, so the per-entry counts in the first do not
        /// bound or resize the second.
        /// </summary>
        public int[] m_intNumOf2DViewSlices { get; set; }
        public double[,] m_db2DViewSlices { get; set; }
        public int[] m_intSideNodeFlag { get; set; }
        
        /// <summary>
        /// Ints with a default of 0. Used as a divisor before assignment, 0 would raise
        /// DivideByZeroException in integer division.
        /// </summary>
        public int m_intNumNodesEachPile { get; set; }
        public int m_intNumIntPointsPile { get; set; }
        public int m_intNumberOfPileElementsBetweenSoilSprings { get; set; }

        #endregion

        #region variable that from multimotion file

        /// <summary>
        /// The count is an int stored apart from the collections and arrays below, so it need not
        /// equal their Count or Length.
        /// </summary>
        public int m_intMultiMotion_numMotions { get; set; }
        /// <summary>
        /// StringCollection comes from System.Collections.Specialized. It accepts null entries and
        /// duplicates and is indexed by int from 0, and the property itself is null until assigned,
        /// so calling Add on it first throws NullReferenceException.
        /// </summary>
        public StringCollection m_strArrMultiMotion_motionDirs { get; set; }
        public StringCollection m_strArrMultiMotion_motionNames { get; set; }
        /// <summary>
        /// Three independent arrays, two of int and one of double. Nothing here makes their lengths
        /// equal one another or m_intMultiMotion_numMotions.
        /// </summary>
        public int[] m_intMultiMotionMotion_numOfPoints { get; set; }
        public double[] m_dbMultiMotionMotion_timeStep { get; set; }
        public int[] m_intMultiMotionMotion_numOfSteps { get; set; }
        /// <summary>
        /// Defaults to 0, which is also the first valid index of a zero-based array. An unassigned
        /// value therefore selects entry 0 of any array it indexes, exactly as a deliberate choice
        /// of the first entry would.
        /// </summary>
        public int m_intMultiMotion_currDisplayedMotion { get; set; }


        /// <summary>
        /// Four more StringCollections, each null until assigned and each free to hold duplicates
        /// or nulls.
        /// </summary>
        public StringCollection m_strArrMultiMotion_binDirs { get; set; }
        public StringCollection m_strArrMultiMotion_binNames { get; set; }
        public StringCollection m_strArrMultiMotion_earthquakeDirs { get; set; }
        public StringCollection m_strArrMultiMotion_earthquakeNames { get; set; }
        /// <summary>
        /// The selection array and its count are set separately. With an array of length 5 and the
        /// count left at 0, a loop bounded by the count visits no entry.
        /// </summary>
        public int[] m_intMultiMotionMotion_Selected { get; set; }
        public int m_intMultiMotionMotion_numOfSelected { get; set; }
        public int m_intCurrentMotion { get; set; }
        #endregion

        #region concrete properties

        /// <summary>
        /// Stored as raw doubles with no range enforced, so zero or negative values are kept as
        /// given.
        /// </summary>
        public double m_dbCoreConcreteYoungsModulus { get; set; }
        public double m_dbCoreConcreteCompressiveStrength { get; set; }
        public double m_dbCoreConcreteStrain { get; set; }
        public double m_dbCoreConcreteCrushingStrength { get; set; }

        public double m_dbCoverConcreteYoungsModulus { get; set; }
        public double m_dbCoverConcreteCompressiveStrength { get; set; }
        public double m_dbCoverConcreteCrushingStrength { get; set; }

        #endregion

        #region variable that from single motion file

        /// <summary>
        /// Every property in this group is a two-dimensional double array, null until assigned and
        /// sized entirely by whoever assigns it.
        /// </summary>
        public double[,] m_dbPGA { get; set; }
        public double[,] m_dbPGV { get; set; }
        public double[,] m_dbPGD { get; set; }
        public double[,] m_dbSMD { get; set; }
        public double[,] m_dbCAV { get; set; }
        public double[,] m_dbAriasBracketed { get; set; }

        public double[,] m_dbSa { get; set; }
        public double[,] m_dbSv { get; set; }
        public double[,] m_dbSd { get; set; }
        public double[,] m_dbPSa { get; set; }
        public double[,] m_dbPSv { get; set; }
        
        /// <summary>
        /// Each double[,] here is paired by name with a one-dimensional double[] of the same stem.
        /// The two ranks differ, so the one-dimensional one takes a single index.
        /// </summary>
        public double[,] m_dbMaxDriftRatio { get; set; }
        public double[] m_dbMaxDriftRatioSRSS { get; set; }
        public double[,] m_dbResidualDriftRatio { get; set; }
        public double[] m_dbResidualDriftRatioSRSS { get; set; }
        public double[,] m_dbMaxPilecapDisp { get; set; }
        public double[] m_dbMaxPilecapDispSRSS { get; set; }
        public double[,] m_dbResidualPilecapDisp { get; set; }
        public double[] m_dbResidualPilecapDispSRSS { get; set; }
        public double[,] m_dbMaxPilecapAcc { get; set; }
        public double[,] m_dbMaxBridgeAcc { get; set; }
        public double[,] m_dbMaxBridgeDisp { get; set; }
        public double[,] m_dbMaxFreefieldAcc { get; set; }
        /// <summary>
        /// A single int, defaulting to 0, stored apart from the double[,] arrays around it.
        /// </summary>
        public int m_intFreefieldNode { get; set; }
        public double[,] m_dbFreefieldAcc { get; set; }
        public double[,] m_dbFreefieldDisp { get; set; }
        public double[,] m_dbInputAcc { get; set; }
        public double[] m_dbMaxPilecapAccSRSS { get; set; }
        public double[,] m_dbResidualPilecapAcc { get; set; }
        public double[] m_dbResidualPilecapAccSRSS { get; set; }

        /// <summary>
        /// An int[] rather than a bool[], so each element may hold any integer and reads as 0 until
        /// written.
        /// </summary>
        public int[] m_intMultiMotion_runDone { get; set; }
        public double[,] m_dbMaxRelDeckAbutDisp { get; set; }
        public double[] m_dbMaxRelDeckAbutDispSRSS { get; set; }
        public double[,] m_dbResidualRelDeckAbutDisp { get; set; }
        public double[] m_dbResidualRelDeckAbutDispSRSS { get; set; }
        public double[,] m_dbMaxBearingDisp { get; set; }
        public double[] m_dbMaxBearingDispSRSS { get; set; }
        public double[,] m_dbResidualBearingDisp { get; set; }
        public double[] m_dbResidualBearingDispSRSS { get; set; }
        public double[,] m_dbMaxApproachDisp { get; set; }
        public double[] m_dbMaxApproachDispSRSS { get; set; }
        public double[,] m_dbResidualApproachDisp { get; set; }
        public double[] m_dbResidualApproachDispSRSS { get; set; }
        public double[,] m_dbMaxAbutFoundDisp { get; set; }
        public double[] m_dbMaxAbutFoundDispSRSS { get; set; }
        public double[,] m_dbResidualAbutFoundDisp { get; set; }
        public double[] m_dbResidualAbutFoundDispSRSS { get; set; }
        /// <summary>
        /// Two-dimensional double arrays with no fixed shape. Rows and columns are whatever the
        /// assigned array has.
        /// </summary>
        public double[,] m_dbMaxColForces { get; set; }
        public double[,] m_dbMaxColBendingMoments { get; set; }
        public double[,] m_dbMaxColBaseForces { get; set; }
        public double[,] m_dbMaxColBaseBendingMoments { get; set; }
        public double[,] m_dbMaxAbutForces { get; set; }
        public double[,] m_dbDisp2 { get; set; }
        public double[,] m_dbDispGrav2 { get; set; }
        public double[,] m_dbPileDisp2 { get; set; }
        public double[] m_dbPileDispGrav2 { get; set; }
        /// <summary>
        /// Two int[,] tables, each its own reference, so writing into one does not change the
        /// other.
        /// </summary>
        public int[,] m_intPilePlasticHinge2 { get; set; }
        public int[,] m_intPlasticHingeStatus2 { get; set; }
        public double[,] m_dbPileAcc2 { get; set; }
        public double[,] m_dbPileForceII { get; set; }
        public double[,] m_dbPileForce2II { get; set; }
        public double[,] m_dbPileSectionForce2 { get; set; }
        public double[,] m_dbPileSectionDeformation2 { get; set; }
        /// <summary>
        /// A one-dimensional double[] whose length is independent of the second dimension of any
        /// two-dimensional array here.
        /// </summary>
        public double[] m_dbTimeHist2 { get; set; }
        public double m_dbMultiSpanCurveRadius { get; set; }
        /// <summary>
        /// Declared double, so integer values assigned to it widen implicitly, and using it as an
        /// int index or switch value needs an explicit cast.
        /// </summary>
        public double m_intMultiSpanCurveDirection { get; set; }
        public int m_intMultiMotion_currNum { get; set; }
        /// <summary>
        /// Three int[] arrays. Because a getter returns the stored array, code can change elements
        /// in place through the property without going through the setter.
        /// </summary>
        public int[] m_intMultiMotion_RunningMotionFlag { get; set; }
        public int[] m_intMultiMotion_RunningThreadFlag { get; set; }
        public int[] m_intMultiMotion_currRunningNum { get; set; }
        #endregion

        /// <summary>
        /// Plain doubles, 0.0 until set, with no link to each other enforced by the setters.
        /// </summary>
        public double m_dbIy { get; set; }
        public double m_dbIz { get; set; }
        public double m_dbE { get; set; }
        public double m_dbG { get; set; }

        /// <summary>
        /// Each flag is a separate bool that defaults to false. Setting one has no effect on any
        /// other.
        /// </summary>
        public bool m_blOutputBridgeEDPOpened { get; set; }
        public bool m_blOutputPilePeakAccOpened { get; set; }
        public bool m_blOutputPileMaxForcesOpened { get; set; }
        public bool m_blOutputDeformedMeshOpened { get; set; }
        public bool m_blOutputPileResponseProfileOpened { get; set; }
        public bool m_blOutputPileResponseHistoryOpened { get; set; }
        public bool m_blOutputPileResponseRelationshipOpened { get; set; }
        public bool m_blOutputSoilResponseHistoryOpened { get; set; }
        public bool m_blOutputLinkResponseHistoryOpened { get; set; }
        public bool m_blOutputSoilSpringResponseHistoryOpened { get; set; }
        public bool m_blOutputDeckHingeResponseHistoryOpened { get; set; }
        public bool m_blOutputIsolationBearingResponseHistoryOpened { get; set; }
        
        /// <summary>
        /// Two data-ready flags that are set independently of each other and of any array. A true
        /// value here does not prove any array is non-null.
        /// </summary>
        public bool m_blMultiMotionOutputDataReady { get; set; }
        public bool m_blOutputLongitudinalESAResponseOpened { get; set; }
        public bool m_blOutputTransverseESAResponseOpened { get; set; }
        public bool m_blOutputSoilResponseCompareWithDesraOpened { get; set; }
        

        public bool m_blSingleOutputDataReady { get; set; }

        /// <summary>
        /// Displacement and force tables are separate double[,] arrays. Nothing ties their shapes
        /// together or to m_intTotalNumberOfSoilSprings.
        /// </summary>
        public double[,] m_dbAbutmentDisp { get; set; }
        public double[,] m_dbAbutmentForce { get; set; }
        public double[,] m_dbSoilSpringDisp { get; set; }
        public double[,] m_dbSoilSpringForce { get; set; }
        public int m_intTotalNumberOfSoilSprings { get; set; }

        /// <summary>
        /// Same pairing as above: two double[,] arrays plus an int count, each stored on its own.
        /// </summary>
        public double[,] m_dbDeckHingeDisp { get; set; }
        public double[,] m_dbDeckHingeForce { get; set; }
        public int m_intTotalNumberOfDeckHingeOutput { get; set; }

        /// <summary>
        /// Two double[,] arrays and an int count, again with no check that the count matches either
        /// array.
        /// </summary>
        public double[,] m_dbIsolationBearingDisp { get; set; }
        public double[,] m_dbIsolationBearingForce { get; set; }
        public int m_intTotalNumberOfIsolationBearingOutput { get; set; }

        /// <summary>
        /// Mixed scalars and arrays. Ints and doubles default to 0 and bools to false, and none of
        /// these setters validates its input.
        /// </summary>
        public int m_intNumBridgeNodes { get; set; }
        public int m_intQuickCheckAnalysisType { get; set; }
        public double[] m_dbNaturalFrequencies { get; set; }
        public int m_intEquivalentStaticAnalysisType { get; set; }
        public bool m_blActivateSoilSprings { get; set; }
        public double[,] m_dbMaxInputAcc { get; set; }
        public int m_intUniformPileLayout { get; set; }
        public double m_dbPileHeight { get; set; }
        public int m_intNumActual { get; set; }
        public int[] m_intBinFirstMotion { get; set; }
        public int m_intMultiSpanNumberofSoilSprings { get; set; }
        public int m_intPointLoadNode { get; set; }
        public double m_dbDeckLength { get; set; }
        public double m_dbDeckWidth { get; set; }
        public double m_dbDeckDepth { get; set; }
        public int m_intPileElementType { get; set; }
        public bool m_blLinearDeck { get; set; }
        public bool m_blLinearBentcap { get; set; }
        public double m_dbSpringModelSoilMass { get; set; }
        public double m_dbSpringModelGap { get; set; }
        public bool m_blDisplayFinalStepOnly { get; set; }
        public double m_dbBearingPadVerticalGap { get; set; }
        public bool m_blShowMiddleNodes { get; set; }
        public bool m_blNonUPFormulation { get; set; }
        /// <summary>
        /// Six doubles stored independently, so nothing enforces an order between the 1 and 2
        /// values of each pair.
        /// </summary>
        public double m_dbBcX1 { get; set; }
        public double m_dbBcX2 { get; set; }
        public double m_dbBcY1 { get; set; }
        public double m_dbBcY2 { get; set; }
        public double m_dbBcZ1 { get; set; }
        public double m_dbBcZ2 { get; set; }
        public int m_intNumSoilNodesAtPileEdge { get; set; }
        /// <summary>
        /// The count m_intNumSoilNodesAtPileEdge is separate from this int[] and from the double[,]
        /// below it.
        /// </summary>
        public int[] m_intSoilNodesAtPileEdge { get; set; }
        public double[,] m_dbSoilDispAtPileEdge { get; set; }
        public int m_intPileNodeAtTop { get; set; }
        public int m_intPileNodeAtSurface { get; set; }
        public int m_intNumHoriLayersX { get; set; }
        public int m_intNumHoriLayersY { get; set; }
        public double m_dbHori1LayerX { get; set; }
        public double m_dbHori1LayerY { get; set; }
        public int m_intNumAdjUniformLayersX { get; set; }
        public int m_intNumAdjUniformLayersY { get; set; }
        public double m_dbHoriRateX { get; set; }
        public double m_dbHoriRateY { get; set; }
        public double m_dbRatioAdjacentElementWidthOverDistant { get; set; }
        public int m_intNumLayersBtwnPiles { get; set; }
        public double m_dbGroupSpacing { get; set; }
        public int m_intSoilModulusDistributionType { get; set; }
        public double m_dbSoilE0 { get; set; }
        public double m_dbSoilERate { get; set; }
        public double m_dbSoilv { get; set; }
        /// <summary>
        /// The soil layer count is stored apart from m_dbSoilLayerHeight and m_intMeshLayers, which
        /// may hold any length.
        /// </summary>
        public int m_intNumSoilLayers { get; set; }
        public double[] m_dbSoilLayerHeight { get; set; }
        public int[] m_intMeshLayers { get; set; }
        public bool m_blBeam { get; set; }
        public double m_dbHori1Layer { get; set; }
        public double m_dbHoriRepeatLength { get; set; }
        public int m_intNumAdjUniformLayers { get; set; }
        public double m_dbHoriRate { get; set; }
        public int m_intNumHoriLayers { get; set; }
        public int m_intNumVertLayers { get; set; }
        public double m_dbVert1Layer { get; set; }
        public double m_dbVertRate { get; set; }
        public double m_dbVertRepeatLength { get; set; }
        /// <summary>
        /// These two are ordinary public auto-properties like the others: an int defaulting to 0
        /// and an int[] defaulting to null.
        /// </summary>
        public int iSoilLayer { get; set; }
        public int[] SoilStartLayer { get; set; }
        public int[] m_PileCenterNode { get; set; }
        /// <summary>
        /// A three-dimensional rectangular int array that is read with three subscripts. Its third
        /// bound comes from GetLength(2).
        /// </summary>
        public int[,,] m_PileEdgeNodes { get; set; }
        public int m_NumLinksPerLayer { get; set; }
        /// <summary>
        /// An int[] held alongside the scalar m_NumLinksPerLayer above, and neither is derived from
        /// the other.
        /// </summary>
        public int[] m_NumLinksPerLayer_grp { get; set; }
        public int m_TotalRigidLinks { get; set; }
        public int[,] m_EleRigidLink { get; set; }
        public int[,] m_EleRigidLinkNew { get; set; }
        /// <summary>
        /// A double[,] followed by two one-dimensional double[] arrays, all assigned separately.
        /// </summary>
        public double[,] m_SoilLayerYoungsModulus { get; set; }
        public double[] m_SoilMatPoissonsRatio { get; set; }
        public double[] m_SoilMatYoungsModulus { get; set; }
        public int m_NumSoilMat { get; set; }
        public int m_NumLastRigidNode { get; set; }
        public int[] m_LastRigidNodes { get; set; }
        public int m_PileStartLayer { get; set; }
        
        /// <summary>
        /// Connectivity-style int[,] table. Its count property below is a separate int and does not
        /// track the array's length.
        /// </summary>
        public int[,] m_Ele { get; set; }
        public int m_TotalNumElements { get; set; }
        public int[,] m_RigidNode { get; set; }
        public int m_NumNodesPerRigid { get; set; }
        public int m_TotalNumConstrints { get; set; }
        public int[] m_BcType { get; set; }
        public int[] m_BcNode { get; set; }
        public int m_TotalNumRestrints { get; set; }
        /// <summary>
        /// Four separate double[] arrays. Nothing makes their lengths equal, so indexing all four
        /// with one node index relies on the holder sizing them alike.
        /// </summary>
        public double[] m_Z { get; set; }
        public double[] m_ZwoutInc { get; set; }
        public double[] m_Y { get; set; }
        public double[] m_X { get; set; }
        public double[,] m_BeamCoor { get; set; }
        public int m_NumNodesAboveSurface { get; set; }
        public int m_TotalNumNodes { get; set; }
        public int m_TotalNumNodesUptoSurface { get; set; }
        public double m_dbSoilLength { get; set; }
        public double m_dbSoilWidth { get; set; }
        public double m_dbSoilHeight { get; set; }
        /// <summary>
        /// Two location counts and two node and element counts, each a plain int independent of the
        /// tables that follow.
        /// </summary>
        public int m_NumOutLocations { get; set; }
        public int m_NumOutLocations2 { get; set; }
        public int m_NumOutNodes { get; set; }
        public int m_NumOutEles { get; set; }
        /// <summary>
        /// Four int[,] tables and, below them, two double[] arrays, each assigned and sized on its
        /// own.
        /// </summary>
        public int[,] m_OutNodes { get; set; }
        public int[,] m_OutEles { get; set; }
        public int[,] m_OutNodes2 { get; set; }
        public int[,] m_OutEles2 { get; set; }
        public double[] m_dbLocations { get; set; }
        public double[] m_dbLocations2 { get; set; }
        /// <summary>
        /// The link element count, tables and force and displacement arrays are separate properties
        /// with no enforced agreement between them.
        /// </summary>
        public int m_intNumLinkEles { get; set; }
        public int[,] m_intLinkEles { get; set; }
        public double[,] m_dbLinkDisp { get; set; }
        public double[] m_dbLinkDispGrav { get; set; }
        public double[,] m_dbLinkForce { get; set; }
        public double[] m_dbLinkForceGrav { get; set; }
        public int m_intNumLinksPerLayer { get; set; }
        public double[] m_dbLinkMeshFactor { get; set; }
        public double[] m_dbBottomLayerSize { get; set; }
        public int m_intNumVertHeights { get; set; }
        public double[] m_dbVertHeights { get; set; }
        public int m_intNumTensionCutoffEles { get; set; }
        public int[,] m_intTensionCutoffEles { get; set; }
        public int m_intNumPileElementsAtGroundSurface { get; set; }
        public int[] m_intPileelementsAtGroundSurface { get; set; }
        public int[] m_intSoilElementsAtGroundSurface { get; set; }
        public int m_intDefaultNumNodes { get; set; }
        public int m_intLinkCounter { get; set; }
        public int m_intNumLayersInsidePile { get; set; }
        public int m_intNumLayersOutermostZone { get; set; }
        public int m_intNumHoriLengths { get; set; }
        public bool m_blUseNewHoriMeshing { get; set; }
        /// <summary>
        /// A double[,] and an int point count stored separately, so the count may be smaller or
        /// larger than the array's first dimension.
        /// </summary>
        public double[,] m_dbPushoverProfile { get; set; }
        public int m_intNumPushoverProfilePoints { get; set; }
        public int[] m_intTiedSoilNodes { get; set; }

        public bool m_blLessLinks { get; set; }
        public bool m_blOutputStrains { get; set; }
        public int m_intNumHoriLengthsX { get; set; }
        public int m_intNumHoriLengthsY { get; set; }

        /// <summary>
        /// Declared double while the next property is int, so m_nstep keeps fractional values and
        /// needs a cast wherever an integer is expected.
        /// </summary>
        public double m_nstep { get; set; }
        public int m_numPoints { get; set; }

        /// <summary>
        /// Strings defaulting to null. The setters do not check that a path exists or that a file
        /// name is non-empty.
        /// </summary>
        public string m_strReportFileFullPath { get; set; }
        public string m_strReportFilename { get; set; }

        /// <summary>
        /// _Application and _Document are Word interop COM interface types. Both default to null,
        /// so a call through either before assignment throws, and the setters neither open, close
        /// nor release the underlying COM objects.
        /// </summary>
        public _Application m_oWord { get; set; }
        public _Document m_oDoc { get; set; }
        /// <summary>
        /// Independent bools, all false until set, so any display option reads as off until
        /// assigned.
        /// </summary>
        public bool m_blFinalStepOnly { get; set; }
        public bool m_blDisplacementContour { get; set; }
        public bool m_blPorePressureContour { get; set; }
        public bool m_blLinkForceContour { get; set; }
        public bool m_blStressContour { get; set; }
        public bool m_blStrainContour { get; set; }
        public bool m_blSoilDisplacement { get; set; }
        public bool m_blPorePressure { get; set; }
        public bool m_blSoilAcceleration { get; set; }
        public bool m_blStress { get; set; }
        public bool m_blStrain { get; set; }
        public bool m_blPileDisplacement { get; set; }
        public bool m_blPileForce { get; set; }
        public bool m_blPileAcceleration { get; set; }
        public bool m_blLinkDisplacement { get; set; }
        public bool m_blLinkForce { get; set; }

        /// <summary>
        /// Two double[] arrays, an int[,] and a double[,], each its own reference.
        /// m_dbCenterPlaneNodes is typed int[,], so it stores whole numbers only.
        /// </summary>
        public double[] m_dbCenterPlaneCoorX { get; set; }
        public double[] m_dbCenterPlaneCoorZ { get; set; }
        public int[,] m_dbCenterPlaneNodes { get; set; }
        public double[,] m_dbCenterPlaneValue { get; set; }

        /// <summary>
        /// Two int[] arrays and shear beam tables, each separately assigned. The 9N variants are
        /// distinct arrays from their counterparts, not views of them.
        /// </summary>
        public int[] m_intGroundSurfaceNodes { get; set; }
        public int[] m_intGroundSurfaceNodes9N { get; set; }
        public double[,] m_dbShearBeamCoor { get; set; }
        public int[,] m_intShearBeamConn { get; set; }
        public int[] m_intShearBeamMat { get; set; }
        public int[] m_intShearBeamMatTemp { get; set; }
        public int[] m_intShearBeamMatPerm { get; set; }
        public int[,] m_intShearBeamTiedNodes { get; set; }
        public int m_intShearBeamNumnp9N { get; set; }
        public double[,] m_dbShearBeamCoor9N { get; set; }
        public int[,] m_intShearBeamConn9N { get; set; }

        /// <summary>
        /// Plain double auto-properties like the rest, defaulting to 0.0.
        /// </summary>
        public double dbUrockDensity { get; set; }
        public double dbUrockVelocity { get; set; }

        /// <summary>
        /// Ints defaulting to 0, stored independently, with no range check on the value assigned.
        /// </summary>
        public int m_int20NodeEleStressGaussPointShown { get; set; }
        public int m_int8NodeEleStressGaussPointShown { get; set; }
    }
}
