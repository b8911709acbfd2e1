/*
 * Resets the document's model state to a fixed set of defaults. With initAll true it also clears
 * the file suffix, names and folders, the modified and locked flags, and the Phi, Theta and Kappa
 * offsets and zoom factor along with their Def copies; with false those survive and everything
 * else is reset. Scalar settings are assigned directly, and loops fill array fields that must
 * already exist with at least m_intMaximumNumberOfLayers or m_intOpenSeesPLModelSize elements. The
 * built-in soil tables, the per-analysis solver arrays and the two option lists are allocated
 * fresh on every call. Some values are derived from fields set earlier in the same call, so
 * statement order matters: the soil total height, the horizontal mesh bands and three groups of
 * moduli each depend on earlier lines.
 */
using System;
using System.Collections.ObjectModel;

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        /// <summary>
        /// Returns nothing and reports no error. If an array field it writes into is null or too
        /// short, the language raises a NullReferenceException or IndexOutOfRangeException partway
        /// through. In that case every field assigned before the failing statement already holds
        /// its new default and every field after it still holds its old value, so the object is
        /// left half reset.
        /// </summary>
        public void initVariables(bool initAll)
        {
            // Only this block depends on initAll. The four Def fields receive the same numbers as
            // the live offsets (Phi -60, Theta 10, Kappa 0, zoom 1), so right after a full reset
            // the live and default views agree. A partial reset leaves all eight untouched, along
            // with the file and folder strings and the lock flag.
            if (initAll)
            {
                m_strFileNameSfx = "_plfiles";
                m_blIsModified = false;
                m_strFileName = "";
                m_strModelFullPath = "";
                m_strModelFolder = "";
                m_strModelWorkingFolder = "";
                m_strWorkingFilename = "";
                m_strLocalUserAppDataPath = "";
                m_blModelLocked = false;
                m_dbOffsetPhi = -60f;
                m_dbOffsetTheta = 10f;
                m_dbOffsetKappa = 0f;
                m_dbZoomFactor = 1f;
                m_dbOffsetPhiDef = -60f;
                m_dbOffsetThetaDef = 10f;
                m_dbOffsetKappaDef = 0f;
                m_dbZoomFactorDef = 1f;
            }

            // These flags are cleared on every call, whatever initAll is. After any reset none of
            // the output-opened or data-ready states survive, so results tied to the model as it
            // was before the reset are marked not open and not ready.
            m_blOutputPilePeakAccOpened = false;
            m_blOutputPileMaxForcesOpened = false;
            m_blOutputDeformedMeshOpened = false;
            m_blOutputPileResponseProfileOpened = false;
            m_blOutputPileResponseHistoryOpened = false;
            m_blOutputPileResponseRelationshipOpened = false;
            m_blOutputSoilResponseHistoryOpened = false;
            m_blMultiMotionOutputDataReady = false;
            m_blSingleOutputDataReady = false;

            // None of the scalar defaults from here down to the soil-layer loop is derived from
            // another field. They can be reordered among themselves without changing the result.
            m_blActivateSoilSprings = false;
            m_intUniformPileLayout = 0;
            m_dbPileHeight = 0;
            m_intNumActual = 0;
            m_intMultiSpanNumberofSoilSprings = 10;
            m_dbDeckLength = 90;
            m_dbDeckWidth = 11.9;
            m_dbDeckDepth = 1.83;
            m_intPileElementType = 0;
            m_blLinearDeck = false;
            m_blLinearBentcap = false;
            m_dbSpringModelSoilMass = 0;
            m_blDisplayFinalStepOnly = false;
            m_dbBearingPadVerticalGap = 2;
            m_blTclUseSI = true;

            m_intNumIntPointsPile = 5;
            m_int20NodeEleStressGaussPointShown = 27;
            m_int8NodeEleStressGaussPointShown = 1;

            m_intUnit = 0;
            // Enum choices are stored as their int values here and throughout the method. A stored
            // number therefore depends on the declared order of the enum, and reordering the
            // members of FEAType, PileType or any other enum used this way changes what an
            // existing int means.
            m_intFEAType = (int)FEAType.ElastoplasticUPwLinearPC;
            m_intNumberOfNaturalFrequencies = 10;

            // The total pile length of 12 equals the 6 above plus the 6 below the surface, but it
            // is a separate literal, not a sum. Editing one of the two heights here leaves
            // m_dbTotalPileLength unchanged unless it is edited as well.
            m_intPileType = (int)PileType.Single;
            m_dbPileDiameter = 1;
            m_dbPileHeightAboveSurface = 6;
            m_dbPileHeightBelowSurface = 6;
            m_dbTotalPileLength = 12;
            m_blFixedHead = true;

            m_dbPileHeadForce = 0;
            m_dbPileHeadNodalMass = 0;

            m_blPileGroup = false;
            m_intNumPilesX = 3;
            m_intNumPilesY = 3;
            m_dbGroupSpacingX = 3;
            m_dbGroupSpacingY = 3;
            m_dbPierHeight = 6;
            m_blNoRotationX = true;
            m_blNoRotationY = false;
            m_blFlexiblePileBaseX = false;
            m_blFlexiblePileBaseY = false;
            m_dbPileBaseRotationX = 1000;
            m_dbPileBaseRotationY = 1000;
            m_intBeamElementType = (int)BeamElementType.ForceBeamColumn;
            m_blLinearPile = true;
            // G is a literal, not computed from E. The pair as given implies a Poisson's ratio of
            // about 0.3, since 30000000 / (2 × 11540000) − 1 ≈ 0.30, so a change to one is usually
            // matched in the other.
            m_dbPileE = 30000000;
            m_dbPileG = 11540000;
            m_dbPileRou = 0;
            // A and the two bending inertias agree with a solid circle of the default diameter 1:
            // π/4 ≈ 0.3927 and π/64 ≈ 0.049. They are literals and are not recomputed when the
            // diameter changes.
            m_dbPileA = 0.3927;
            m_dbPileIy = 0.049;
            m_dbPileIz = 0.049;
            m_dbPileJx = 0.049;
            m_dbPileCrackedAFactor = 1.0;
            m_dbPileCrackedIyFactor = 1.0;
            m_dbPileCrackedIzFactor = 1.0;
            m_dbPileCrackedJxFactor = 1.0;

            m_dbAggregatorSectionTangentStiffness = 158600;
            m_dbAggregatorSectionYieldStress = 1200;
            m_dbAggregatorSectionModulusSlope = 0;
            m_dbAggregatorSectionVYoungsModulus = 3378000;
            m_dbAggregatorSectionTYoungsModulus = 42200;
            m_dbAggregatorSectionPYoungsModulus = 8785000;

            m_intLongitudinalBarSizeNumber = 10;
            m_intNumLongitudinalBars = 30;
            m_intTransverseBarSizeNumber = 7;
            m_dbTransverseBarSpacing = 3.4;
            m_intNonlinearColumnElementType = (int)NonlinearColumnElementType.DispBeamColumn;
            m_dbLongitudinalSteelPercentage = 2.03;
            m_dbTransverseSteelPercentage = 1.60;
            m_dbSteelUnitWeight = 490;
            m_dbSteelYieldStrength = 66717.5;
            m_dbConcreteUnitWeight = 145;
            m_dbConcreteUnconfinedStrength = 4000;
            m_intSteelMaterialType = (int)SteelMaterialType.SteelBilinear;
            m_intCoverMaterialType = (int)ConcreteMaterialType.ConfinedConcrete_Ca;
            m_intCoreMaterialType = (int)ConcreteMaterialType.ConfinedConcrete_Ca;
            m_dbSteelYoungsModulus = 29000000;
            m_dbSteelStrainHardeningRatio = 0.01;
            m_dbSteel02_R0 = 15;
            m_dbSteel02_cR1 = 0.925;
            m_dbSteel02_cR2 = 0.15;
            m_dbSteelStrainLimit = 0.12;

            m_dbReinforcingSteelUltimateStress = 76900;
            m_dbReinforcingSteelYoungModulus = 29000000;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = 1200000;
            m_dbReinforcingSteelStrainAtInitStrainHardening = 0.005;
            m_dbReinforcingSteelStrainAtPeakStress = 0.135;
            // The concrete crushing and cover strains are entered as negative numbers, while the
            // tensile strengths and softening stiffnesses are positive.
            m_dbCoreConcreteCrushingStrain = -0.03609;
            m_dbCoreConcreteUnloadingRatio = 0.1;
            m_dbCoreConcreteTensileStrength = 943.49;
            m_dbCoreConcreteTensileSofteningStiffness = 255090.32;
            m_dbCoverConcreteStrain = -0.002;
            m_dbCoverConcreteCrushingStrain = -0.006;
            m_dbCoverConcreteUnloadingRatio = 0.1;
            m_dbCoverConcreteTensileStrength = 560;
            m_dbCoverConcreteTensileSofteningStiffness = 280000;

            // Every one of the m_intMaximumNumberOfLayers slots gets soil type Sand_1, height 0,
            // residual 0.2 and a uniform modulus distribution. Slot 0 is then given height 10 and
            // the layer count is set to 1, so the default profile is one layer of height 10. All
            // four arrays must hold at least m_intMaximumNumberOfLayers elements.
            for (int i = 0; i < m_intMaximumNumberOfLayers; i++)
            {
                m_intSoilLayerTypes[i] = (int)BuiltInSoilType.Sand_1;
                m_dbSoilLayerHeights[i] = 0;
                m_dbResidual[i] = 0.2;
                m_intLayerModulusDistributionType[i] = (int)ModulusDistributionType.Uniform;
            }
            m_dbSoilLayerHeights[0] = 10;
            m_intNumberOfSoilLayers = 1;

            // Only the first m_intNumberOfSoilLayers heights are summed, so values left in unused
            // slots never count. With the defaults, one layer of height 10 gives
            // m_dbSoilTotalHeight = 10. A layer count of 0 would give a total of 0.
            double dbTotalHeight = 0.0;
            for (int i = 0; i < m_intNumberOfSoilLayers; i++)
            {
                dbTotalHeight += m_dbSoilLayerHeights[i];
            }
            m_dbSoilTotalHeight = dbTotalHeight;
            // Called only after the layer heights, the layer count and m_dbSoilTotalHeight all
            // hold their new values in this call, so it sees the fresh one-layer profile rather
            // than the previous model's.
            CalculateVertHeights();

            m_blLiquefactionAnalysis = false;
            // The water table depth is a literal 10, which happens to equal the default soil
            // height. It is not linked to m_dbSoilTotalHeight.
            m_dbWaterTableDepth = 10;

            // The pile zone, the interfacing layer and the outermost zone all start disabled, with
            // the same soil parameters: Sand_1, residual 0.2, uniform distribution, modulus
            // 100000, Poisson's ratio 0.3, mass density 1.5 and permeability 0.00001. Their
            // material location numbers are set separately near the end of the method.
            m_blEnablePileZone = false;
            m_blTopLayerSameAsSoil_PileZone = false;
            m_intPileAreaSoilType = (int)BuiltInSoilType.Sand_1;
            m_dbPileAreaResidual = 0.2;
            m_intPileAreaModulusDistributionType = (int)ModulusDistributionType.Uniform;
            m_dbPileAreaYoungsModulus = 100000;
            m_dbPileAreaPoissonsRatio = 0.3;
            m_dbPileAreaMassDensity = 1.5;
            m_dbPileAreaPermeability = 0.00001;

            // The interfacing layer defaults to a thickness of 0.1 and the outermost zone to 1.
            // Apart from that, the soil parameters below repeat the pile-zone defaults.
            m_blEnableInterfacingLayer = false;
            m_dbInterfacingLayerThickness = 0.1;
            m_blTopLayerSameAsSoil_InterfacingLayer = false;
            m_intInterfacingLayerSoilType = (int)BuiltInSoilType.Sand_1;
            m_dbInterfacingLayerResidual = 0.2;
            m_intInterfacingLayerModulusDistributionType = (int)ModulusDistributionType.Uniform;
            m_dbInterfacingLayerYoungsModulus = 100000;
            m_dbInterfacingLayerPoissonsRatio = 0.3;
            m_dbInterfacingLayerMassDensity = 1.5;
            m_dbInterfacingLayerPermeability = 0.00001;

            m_blEnableOutermostZone = false;
            m_dbOutermostZoneThickness = 1;
            m_blTopLayerSameAsSoil_OutermostZone = false;
            m_intOutermostZoneSoilType = (int)BuiltInSoilType.Sand_1;
            m_dbOutermostZoneResidual = 0.2;
            m_intOutermostZoneModulusDistributionType = (int)ModulusDistributionType.Uniform;
            m_dbOutermostZoneYoungsModulus = 100000;
            m_dbOutermostZonePoissonsRatio = 0.3;
            m_dbOutermostZoneMassDensity = 1.5;
            m_dbOutermostZonePermeability = 0.00001;

            m_blActivateTensionCutoff = false;
            // The piled raft starts disabled. All four cap and soil extents are 0.
            m_blEnablePiledRaft = false;
            m_intPiledRaftSoilLayerType = (int)BuiltInSoilType.Sand_1;
            m_dbPiledRaftCapLongExtent = 0;
            m_dbPiledRaftCapTranExtent = 0;
            m_dbPiledRaftSoilLongExtent = 0;
            m_dbPiledRaftSoilTranExtent = 0;

            // Each of the m_intOpenSeesPLModelSize material slots receives the same defaults for
            // every soil family below. Any slot a layer or zone points at therefore starts
            // identical to every other. Every array written in this loop must hold at least
            // m_intOpenSeesPLModelSize elements.
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_USand1A_Rho[i] = 1.9;
                m_USand1A_RefPress[i] = 80;
                m_USand1A_PressDependCoeff[i] = 0.5;
                m_USand1A_Gmax[i] = 75000;
                m_USand1A_Bmax[i] = 200000;
                m_USand1A_Rmax[i] = 10;
                m_USand1A_FrictionAngle[i] = 33;
                m_USand1A_Cohesion[i] = 0.3;
                m_USand1A_FluidRho[i] = 1.0;
                m_USand1A_FluidBulk[i] = 2.2e6;
                m_USand1A_HoriPerm[i] = 0.000066;
                m_USand1A_VertPerm[i] = 0.000066;
                m_USand1A_PTAngle[i] = 27;
                m_USand1A_c1[i] = 0.07;
                m_USand1A_d1[i] = 0.4;
                m_USand1A_d2[i] = 2;
                m_USand1A_y1[i] = 10;
                m_USand1A_y2[i] = 0.01;
                m_USand1A_y3[i] = 1;
                m_USand1A_ActivateUBackbone[i] = false;
                // The curve is one string of 19 lines separated by CR LF, each line holding two
                // space-separated numbers. The first column rises from 0.0001 to 5 and the second
                // falls from 1 to 0.0085.
                m_USand1A_ModulusReductionCurve[i] =
                    "0.0001 1\r\n0.0003 1\r\n0.0006 0.985\r\n0.001 0.96\r\n0.002 0.91\r\n0.003 0.875\r\n0.006 0.79\r\n0.01 0.71\r\n0.02 0.58\r\n0.03 0.5\r\n0.06 0.345\r\n0.1 0.255\r\n0.2 0.155\r\n0.3 0.112\r\n0.4 0.089\r\n0.6 0.063\r\n1 0.04\r\n2 0.021\r\n5 0.0085";
                m_USand1A_NYS[i] = 20;

                m_USand1B_Rho[i] = 1.9;
                m_USand1B_RefPress[i] = 80;
                m_USand1B_Vs[i] = 200;
                m_USand1B_PressDependCoeff[i] = 0.5;
                m_USand1B_PoissonsRatio[i] = 0.4;
                m_USand1B_Cohesion[i] = 0;
                m_USand1B_FrictionAngle[i] = 33;
                m_USand1B_Rmax[i] = 3;
                m_USand1B_NYS[i] = 20;

                m_UClay1_Rho[i] = 1.8;
                m_UClay1_RefPress[i] = 100;
                m_UClay1_PressDependCoeff[i] = 0.0;
                m_UClay1_Gmax[i] = 150000;
                m_UClay1_Bmax[i] = 750000;
                m_UClay1_Rmax[i] = 10;
                m_UClay1_FrictionAngle[i] = 0;
                m_UClay1_Cohesion[i] = 75;
                m_UClay1_FluidRho[i] = 1.0;
                m_UClay1_FluidBulk[i] = 2.2e6;
                m_UClay1_HoriPerm[i] = 1.0e-9;
                m_UClay1_VertPerm[i] = 1.0e-9;
                m_UClay1_ActivateUBackbone[i] = false;
                // Reuses the curve assigned a few lines earlier in the same iteration, so the
                // USand1A assignment must stay above this line. Because .NET strings are
                // immutable, sharing the reference means that later replacing one slot's curve
                // does not alter the other.
                m_UClay1_ModulusReductionCurve[i] = m_USand1A_ModulusReductionCurve[i];
                m_UClay1_NYS[i] = 20;

                m_UClay2_Rho[i] = 1.8;
                m_UClay2_Vs[i] = 300;
                m_UClay2_PoissonsRatio[i] = 0.4;
                m_UClay2_Cohesion[i] = 75;
                m_UClay2_Rmax[i] = 3;
                m_UClay2_NYS[i] = 20;

                m_USand2A_Rho[i] = 1.9;
                m_USand2A_RefPress[i] = 101;
                m_USand2A_PressDependCoeff[i] = 0.5;
                m_USand2A_Gmax[i] = 100000;
                m_USand2A_Bmax[i] = 233000;
                m_USand2A_Rmax[i] = 10;
                m_USand2A_FrictionAngle[i] = 33.5;
                m_USand2A_Cohesion[i] = 0.1;
                m_USand2A_FluidRho[i] = 1.0;
                m_USand2A_FluidBulk[i] = 2.2e6;
                m_USand2A_HoriPerm[i] = 0.000066;
                m_USand2A_VertPerm[i] = 0.000066;
                m_USand2A_PTAngle[i] = 25.5;
                m_USand2A_c1[i] = 0.045;
                m_USand2A_c3[i] = 0.15;
                m_USand2A_d1[i] = 0.06;
                m_USand2A_d3[i] = 0.15;
                m_USand2A_ActivateUBackbone[i] = false;
                // Takes the same USand1A curve as the UClay1 family above, with the same ordering
                // requirement within the loop body.
                m_USand2A_ModulusReductionCurve[i] = m_USand1A_ModulusReductionCurve[i];
                m_USand2A_NYS[i] = 20;
                m_USand2A_c2[i] = 5;
                m_USand2A_d2[i] = 3;

                // The advanced USand2A options start off. Their parameters get fixed values: 0 for
                // dTmax, peak shear and residual shear, 3.8 for vVucetic, and false for
                // ContractionRule2.
                m_USand2A_Advanced[i] = false;
                m_USand2A_AdvancedPar_dTmax[i] = 0;
                m_USand2A_AdvancedPar_vVucetic[i] = 3.8;
                m_USand2A_AdvancedPar_ContractionRule2[i] = false;
                m_USand2A_AdvancedPar_peakShear[i] = 0;
                m_USand2A_AdvancedPar_ResidualShear[i] = 0;

                m_USand2B_Rho[i] = 1.9;
                m_USand2B_RefPress[i] = 101;
                m_USand2B_Vs[i] = 230;
                m_USand2B_PressDependCoeff[i] = 0.5;
                m_USand2B_PoissonsRatio[i] = 0.4;
                m_USand2B_Cohesion[i] = 0;
                m_USand2B_FrictionAngle[i] = 33.5;
                m_USand2B_Rmax[i] = 3;
                m_USand2B_NYS[i] = 20;
            }

            m_intMeshScale = 1;

            m_intNumSlices = 1;
            m_intNumPileElesAboveSurface = 4;
            m_intNumPierBeamElements = 4;

            // The outermost zone's horizontal meshing starts as one uniform layer with a top layer
            // size of 1.0.
            m_intOutermostZone_HoriNumLayers = 1;
            m_blOutermostZone_HoriUniform = true;
            m_dbOutermostZone_HoriTopLayerSize = 1.0;

            m_intNumLayersBtwnPilesX = 2;
            m_intNumLayersBtwnPilesY = 2;
            m_dbRatioAdjEleSizeToDstX = 1.0;
            m_dbRatioAdjEleSizeToDstY = 1.0;

            // With this flag true, the Y-direction band settings filled below mirror the
            // X-direction ones value for value.
            m_blUseHoriParaXForY = true;

            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_dbHoriLayerLength[i] = 0.5;
                m_intHoriNumLayers[i] = 1;
                m_blHoriUniform[i] = true;
                m_dbHoriTopLayerSize[i] = 1.0;

                m_dbHoriLayerLengthX[i] = 1.0;
                m_intHoriNumLayersX[i] = 2;
                m_blHoriUniformX[i] = true;
                m_dbHoriTopLayerSizeX[i] = 1;

                m_dbHoriLayerLengthY[i] = 1.0;
                m_intHoriNumLayersY[i] = 2;
                m_blHoriUniformY[i] = true;
                m_dbHoriTopLayerSizeY[i] = 1;

                m_intNumLayers[i] = 1;
                m_blUniform[i] = true;
                m_dbTopLayerSize[i] = 1.0;
            }

            // The first vertical band gets 3 layers, while every other band keeps the 1 set in the
            // loop above.
            m_intNumLayers[0] = 3;

            // Second pass over the horizontal arrays. It leaves all bands empty, with length 0 and
            // one uniform layer, before the first few bands are filled in explicitly below.
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_dbHoriLayerLength[i] = 0.0;
                m_intHoriNumLayers[i] = 1;
                m_blHoriUniform[i] = true;
                m_dbHoriTopLayerSize[i] = 1.0;

                m_dbHoriLayerLengthX[i] = 0.0;
                m_intHoriNumLayersX[i] = 1;
                m_blHoriUniformX[i] = true;
                m_dbHoriTopLayerSizeX[i] = 1;

                m_dbHoriLayerLengthY[i] = 0.0;
                m_intHoriNumLayersY[i] = 1;
                m_blHoriUniformY[i] = true;
                m_dbHoriTopLayerSizeY[i] = 1;
            }

            // Builds the radial bands from the pile outward. Band 0 is half a diameter (0.5) with
            // m_intNumLayersInsidePile layers, band 1 is one diameter (1.0) with
            // m_intNumAdjUniformLayers layers, and band 2 is 18 long with 3 non-uniform layers
            // starting at 0.45. Bands 3 and up stay at length 0, and m_intOpenSeesPLModelSize must
            // be at least 3.
            m_intNumLayersInsidePile = 1;

            m_dbHoriLayerLength[0] = m_dbPileDiameter / 2.0;
            m_intHoriNumLayers[0] = m_intNumLayersInsidePile;
            m_blHoriUniform[0] = true;

            m_dbHoriLayerLength[1] = m_dbPileDiameter;
            m_intNumAdjUniformLayers = 1;
            m_intHoriNumLayers[1] = m_intNumAdjUniformLayers;
            m_blHoriUniform[1] = true;

            m_dbHoriLayerLength[2] = 18;
            m_intHoriNumLayers[2] = 3;
            m_blHoriUniform[2] = false;
            m_dbHoriTopLayerSize[2] = 0.45;

            // X and Y each get two bands. The first is one pile diameter wide with 2 uniform
            // layers; the second is 10 long with 2 non-uniform layers whose top size is 0.5. The Y
            // values repeat the X values exactly.
            m_dbHoriLayerLengthX[0] = m_dbPileDiameter;
            m_intHoriNumLayersX[0] = 2;
            m_blHoriUniformX[0] = true;
            m_dbHoriTopLayerSizeX[0] = 1.0;

            m_dbHoriLayerLengthX[1] = 10;
            m_intHoriNumLayersX[1] = 2;
            m_blHoriUniformX[1] = false;
            m_dbHoriTopLayerSizeX[1] = 0.5;

            m_dbHoriLayerLengthY[0] = m_dbPileDiameter;
            m_intHoriNumLayersY[0] = 2;
            m_blHoriUniformY[0] = true;
            m_dbHoriTopLayerSizeY[0] = 1.0;

            m_dbHoriLayerLengthY[1] = 10;
            m_intHoriNumLayersY[1] = 2;
            m_blHoriUniformY[1] = false;
            m_dbHoriTopLayerSizeY[1] = 0.5;

            // These scalars are literals, set independently of the band arrays above. The model
            // footprint defaults to a length of 200 and a width of 150.
            m_intNumHoriLayers = 4;
            m_intNumLayersInsidePile = 1;
            m_dbHori1Layer = 1;
            m_blRescaleMesh = false;
            m_dbModelLength = 200;
            m_dbModelWidth = 150;

            // The boundary condition defaults to the ASDEqualDOF option with rigid bedrock. The
            // density of 2.5 and shear-wave velocity of 2000 are stored while m_blUrockAsBottom is
            // false, and both inclinations start at 0.
            m_intBoundaryConditionType = (int)BoudaryConditionOption.ASDEqualDOF;
            m_blFixedVert = false;
            m_blFixedVertGrav = false;
            m_intBedrock = (int)BedrockOption.RigidBedrock;
            m_blUrockAsBottom = false;
            m_dbUrockMassDensity = 2.5;
            m_dbUrockShearWaveVelocity = 2000;
            m_dbSurfaceInclination = 0;
            m_dbModelInclination = 0;

            m_blShowMiddleNodes = true;

            // Defaults to a dynamic analysis on four-node quad elements with gravity applied. A
            // global elastic material (E 600000, K0 0.99999) and a global permeability (100
            // horizontal and vertical) are switched on.
            m_intAnalysisType = (int)AnalysisType.Dynamic;
            m_intElement94 = (int)Element94Type.FourNodeQuad;
            m_blNoGravityApplied = false;
            m_blGlobalElasticMat = true;
            m_dbGlobalE = 600000;
            m_dbGlobalK0 = 0.99999;
            m_blGlobalPermeabilityMat = true;
            m_dbGlobalPermH = 100;
            m_dbGlobalPermV = 100;
            m_blRemovePileAndRigidLinks = false;
            m_blRemovePileCap = false;
            m_dbRigidLinkStiffness = 1e4;
            // Rayleigh damping with a ratio of 0.05. The soil stress, acceleration, displacement,
            // pore pressure, strain, profile and link outputs are all on, with an output interval
            // of 1.
            m_intDampingType = (int)DampingType.Rayleigh;
            m_dbDampingRatio = 0.05;
            m_blIncludeSoilStress = true;
            m_blIncludeSoilAcceleration = true;
            m_blIncludeSoilDisplacement = true;
            m_blIncludePorePressure = true;
            m_dbIncludeResponseProfiles = true;
            m_dbIncludeLinkResponses = true;
            m_blIncludeSoilStrain = true;
            m_intOutputInterval = 1;

            // The two stored coefficients agree with the standard Rayleigh pair for a ratio of
            // 0.02 at frequencies 1 and 6: Am = 4π·0.02·1·6/(1+6) ≈ 0.21542 and Ak =
            // 0.02/(π·(1+6)) ≈ 0.00090946. All six are literals, so changing the ratios or
            // frequencies here does not update Am and Ak.
            m_blByDampingRatios = true;
            m_dbDampingratio1 = 2.0;
            m_dbDampingratio2 = 2.0;
            m_dbFrequency1 = 1.0;
            m_dbFrequency2 = 6.0;
            m_dbAm = 0.21542;
            m_dbAk = 0.00090946;

            m_intTangentType = (int)SoilTangentType.NoConsistentTangent;

            m_blDynamicPushover = false;

            m_intPushoverType = (int)PushoverLoadType.ConstDisplacement;

            m_dbSineWaveFrequency = 1.0;
            m_dbSineWaveDuration = 1.0;
            m_dbSineWaveSlope = 0.0;
            // A 40-line CR LF list that steps by 0.1. It rises from 0.1 to 1, returns to 0, falls
            // to -1 and returns to 0, ending where it started.
            m_strUPushInfo = "0.1\r\n0.2\r\n0.3\r\n0.4\r\n0.5\r\n0.6\r\n0.7\r\n0.8\r\n0.9\r\n1\r\n0.9\r\n0.8\r\n0.7\r\n0.6\r\n0.5\r\n0.4\r\n0.3\r\n0.2\r\n0.1\r\n0\r\n-0.1\r\n-0.2\r\n-0.3\r\n-0.4\r\n-0.5\r\n-0.6\r\n-0.7\r\n-0.8\r\n-0.9\r\n-1\r\n-0.9\r\n-0.8\r\n-0.7\r\n-0.6\r\n-0.5\r\n-0.4\r\n-0.3\r\n-0.2\r\n-0.1\r\n0";
            // Pushover timing defaults: a total loading time of 20, with 20 steps per cycle of
            // which 8 are increasing.
            m_dbTotalLoadingTime = 20.0;
            m_intNumberOfStepsPerCycle = 20;
            m_intNumberOfIncreasingStepsPerCycle = 8;

            // The dynamic pushover duration is an exact multiple of its step: 20 / 0.1 = 200. The
            // total compute time also defaults to 20.
            m_dbDynamicPushoverDuration = 20.0;
            m_dbDynamicPushoverTimeStep = 0.1;
            m_dbDynamicTotalComputeTime = 20.0;

            m_blForceBasedPushover = true;

            // In the force-based default only ForceX is nonzero (100). In the displacement set
            // only DisplacementX is nonzero (0.01). All surface loads are 0, and the load is
            // applied at the pile head with a distribution length of 0.
            m_dbForceX = 100;
            m_dbForceY = 0;
            m_dbForceZ = 0;
            m_dbMomentX = 0;
            m_dbMomentY = 0;
            m_dbMomentZ = 0;
            m_dbDisplacementX = 0.01;
            m_dbDisplacementY = 0;
            m_dbDisplacementZ = 0;
            m_dbRotationX = 0;
            m_dbRotationY = 0;
            m_dbRotationZ = 0;
            m_dbSurfaceLoadX = 0;
            m_dbSurfaceLoadY = 0;
            m_dbSurfaceLoadZ = 0;
            m_intAppliedLocation = (int)PushoverLoadLocationType.PileHead;
            m_dbDistributionLength = 0;
            // A four-line CR LF list of space-separated pairs. The first column rises 0, 2, 4, 6
            // while the second falls 1, 0.9, 0.5, 0.2.
            m_strPushoverProfile = "0 1\r\n2 0.9\r\n4 0.5\r\n6 0.2";
            m_intLoadingAfterward = (int)PushoverLoadType.ConstDisplacement;

            // Only the X motion is enabled. X, Y and Z each default to the built-in motion with
            // frequency 1, 5 cycles, scale 1 and an empty motion string, so switching on Y or Z
            // starts from the same settings as X.
            m_blInputMotionX = true;
            m_blInputMotionY = false;
            m_blInputMotionZ = false;
            m_intInputMotion = (int)InputMotionType.BuiltIn;
            m_dbFrequency = 1;
            m_intNumberOfCycles = 5;
            m_dbScaleFactor = 1;
            m_strUShake = "";
            m_intInputMotionY = (int)InputMotionType.BuiltIn;
            m_dbFrequencyY = 1;
            m_intNumberOfCyclesY = 5;
            m_dbScaleFactorY = 1;
            m_strUShakeY = "";
            m_intInputMotionZ = (int)InputMotionType.BuiltIn;
            m_dbFrequencyZ = 1;
            m_intNumberOfCyclesZ = 5;
            m_dbScaleFactorZ = 1;
            m_strUShakeZ = "";
            m_dbFreeVibrationDuration = 0;

            // Multi-motion defaults to a free-field response, starting at time 0, with no free
            // vibration. A total time of 5 at a step of 0.02 spans 250 steps, and 2 threads are
            // used.
            m_strMultiMotion_motionFolder = "";
            m_intMultiMotion_ComputeResponseType = (int)ComputeResponseType.FreeField;
            m_dbMultiMotion_FreeVibrationDuration = 0;
            m_dbComputeStartTime = 0;
            m_dbMultiMotion_TotalTime = 5;
            m_dbMultiMotion_TimeStep = 0.02;
            m_intMultiMotion_numOfThreads = 2;

            // The OpenSees command choices are stored as enum ints. The constraint penalties
            // alphaMP and alphaSP are both 1.0e+18, gamma is 0.6, and the convergence test uses a
            // tolerance of 0.0001 with at most 100 iterations.
            m_intOpenSees_algorithm = (int)OpenSeesAlgorithm.ModifiedNewton;
            m_intOpenSees_constraints = (int)OpenSeesConstraints.Transformation;
            m_intOpenSees_integrator = (int)OpenSeesIntegrator.Newmark;
            m_intOpenSees_numberer = (int)OpenSeesNumberer.RCM;
            m_intOpenSees_system = (int)OpenSeesSystem.SparseGeneral;
            m_intOpenSees_test = (int)OpenSeesTest.NormDispIncr;
            m_dbOpenSees_alphaMP = 1.0e+18;
            m_dbOpenSees_alphaSP = 1.0e+18;
            m_dbOpenSees_gamma = 0.6;
            m_intOpenSees_maxNumIter = 100;
            m_dbOpenSees_tol = 0.0001;

            // Every shear-beam slot starts with 2 uniform layers and a top size of 1. Slot 0 is
            // then raised to 5 layers, and shear-beam analysis starts off.
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_intShearBeamNumLayers[i] = 2;
                m_blShearBeamUniform[i] = true;
                m_dbShearBeamTopLayerSize[i] = 1;
            }
            m_intShearBeamNumLayers[0] = 5;
            m_blShearBeamAnalysis = false;

            // Slots 0, 1 and 2 get a cohesion of 0.2, and every later slot gets 0.3. For example,
            // i = 2 takes the first branch and i = 3 the second.
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                if (i <= 2)
                {
                    m_builtinSand_Cohesion[i] = 0.2;
                }
                else
                {
                    m_builtinSand_Cohesion[i] = 0.3;
                }
            }

            m_blNonUPFormulation = false;
            m_dbComputationTimeStep = 0.01;
            m_blSoilPileSprings = false;
            m_strOpenSeesSystem = "SparseSYM";
            m_strOpenSeesSystemParams = "";
            m_strOpenSeesAlgorithm = "ModifiedNewton";
            m_strOpenSeesAlgorithmParams = "";
            m_blImperviousGroundSurface = false;
            m_intMassMatrix = (int)MassMatrix.Lumped;
            // The four zones receive fixed, distinct material location numbers: 100 for the pile
            // zone, 101 for the interfacing layer, 102 for the outermost zone and 103 for the
            // piled raft.
            m_intPileZoneMatLoc = 100;
            m_intInterfacingLayerMatLoc = 101;
            m_intOutermostZoneMatLoc = 102;
            m_intPiledRaftZoneMatLoc = 103;
            m_dbPileRadiusExpansion = 0;

            // Built-in table one has 15 rows, and index i is the same row in every column array
            // that follows. Rows 0–5 share their values and rows 6–8, 9–11 and 12–14 each share
            // theirs, except permeability, which cycles through 1e-07, 6.6e-05 and 1.0e-02 by i
            // mod 3. Each En mass equals the mass times 62.428, for example 1.7 → 106.13.
            double[] dbtempMass =
            {
                1.7,
                1.7,
                1.7,
                1.7,
                1.7,
                1.7,
                1.9,
                1.9,
                1.9,
                2.0,
                2.0,
                2.0,
                2.1,
                2.1,
                2.1
            };

            double[] dbtempMassEn =
            {
                106.13,
                106.13,
                106.13,
                106.13,
                106.13,
                106.13,
                118.61,
                118.61,
                118.61,
                124.86,
                124.86,
                124.86,
                131.10,
                131.10,
                131.10
            };

            double[] dbtempG =
            {
                55000,
                55000,
                55000,
                55000,
                55000,
                55000,
                75000,
                75000,
                75000,
                100000,
                100000,
                100000,
                130000,
                130000,
                130000
            };

            // The G and B En columns track the G and B columns at close to the kPaToksi factor set
            // later. For example, 55000 gives 7.977 and 150000 gives 21.756.
            double[] dbtempGEn =
            {
                7.977,
                7.977,
                7.977,
                7.977,
                7.977,
                7.977,
                10.878,
                10.878,
                10.878,
                14.504,
                14.504,
                14.504,
                18.855,
                18.855,
                18.855
            };

            double[] dbtempB =
            {
                150000,
                150000,
                150000,
                150000,
                150000,
                150000,
                200000,
                200000,
                200000,
                300000,
                300000,
                300000,
                390000,
                390000,
                390000
            };

            double[] dbtempBEn =
            {
                21.756,
                21.756,
                21.756,
                21.756,
                21.756,
                21.756,
                29.008,
                29.008,
                29.008,
                43.511,
                43.511,
                43.511,
                56.565,
                56.565,
                56.565
            };

            double[] dbtempPT_angle =
            {
                29,
                29,
                29,
                29,
                29,
                29,
                27,
                27,
                27,
                27,
                27,
                27,
                27,
                27,
                27
            };

            double[] dbtempfriction_angle =
            {
                29,
                29,
                29,
                29,
                29,
                29,
                33,
                33,
                33,
                37,
                37,
                37,
                40,
                40,
                40
            };

            double[] dbtempc1 =
            {
                0.21,
                0.21,
                0.21,
                0.21,
                0.21,
                0.21,
                0.07,
                0.07,
                0.07,
                0.05,
                0.05,
                0.05,
                0.03,
                0.03,
                0.03
            };

            double[] dbtempd1 =
            {
                0,
                0,
                0,
                0,
                0,
                0,
                0.4,
                0.4,
                0.4,
                0.6,
                0.6,
                0.6,
                0.8,
                0.8,
                0.8
            };

            double[] dbtempd2 =
            {
                0,
                0,
                0,
                0,
                0,
                0,
                2,
                2,
                2,
                3,
                3,
                3,
                5,
                5,
                5
            };

            double[] dbtempy1 =
            {
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                5,
                5,
                5,
                0,
                0,
                0
            };

            double[] dbtempy1En =
            {
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.00145,
                0.000725,
                0.000725,
                0.000725,
                0,
                0,
                0
            };

            double[] dbtempy2 =
            {
                0.02,
                0.02,
                0.02,
                0.02,
                0.02,
                0.02,
                0.01,
                0.01,
                0.01,
                0.003,
                0.003,
                0.003,
                0,
                0,
                0
            };

            double[] dbtempy3 =
            {
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                1,
                0,
                0,
                0
            };

            double[] dbtempe =
            {
                0.85,
                0.85,
                0.85,
                0.85,
                0.85,
                0.85,
                0.7,
                0.7,
                0.7,
                0.55,
                0.55,
                0.55,
                0.45,
                0.45,
                0.45
            };

            double[] dbtempref_press =
            {
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80,
                80
            };

            double[] dbtempref_pressEn =
            {
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116,
                0.0116
            };

            // In both permeability columns the position inside each group of three picks the
            // value. Each En entry equals its counterpart times 3.281, the same number as mToft:
            // 6.6e-05 × 3.281 ≈ 2.165e-04.
            double[] dbtempperm =
            {
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02
            };

            double[] dbtemppermEn =
            {
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02
            };

            double[] dbtemppress_depend_coeff =
            {
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5
            };

            double[] dbtemprmax =
            {
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10
            };

            // Each table column is allocated anew with 15 entries on every call. Previous arrays
            // are replaced rather than refilled, so code still holding an old array reference
            // keeps the old values.
            m_dbBuildIn_mass = new double[15];
            m_dbBuildIn_massEn = new double[15];
            m_dbBuildIn_G = new double[15];
            m_dbBuildIn_GEn = new double[15];
            m_dbBuildIn_B = new double[15];
            m_dbBuildIn_BEn = new double[15];
            m_dbBuildIn_PT_angle = new double[15];
            m_dbBuildIn_friction_angle = new double[15];
            m_dbBuildIn_c1 = new double[15];
            m_dbBuildIn_d1 = new double[15];
            m_dbBuildIn_d2 = new double[15];
            m_dbBuildIn_y1 = new double[15];
            m_dbBuildIn_y1En = new double[15];
            m_dbBuildIn_y2 = new double[15];
            m_dbBuildIn_y3 = new double[15];
            m_dbBuildIn_e = new double[15];
            m_dbBuildIn_ref_press = new double[15];
            m_dbBuildIn_ref_pressEn = new double[15];
            m_dbBuildIn_perm = new double[15];
            m_dbBuildIn_permEn = new double[15];
            m_dbBuildIn_press_depend_coeff = new double[15];
            m_dbBuildIn_rmax = new double[15];
            m_dbBuildIn_fmass = new double[15];
            m_dbBuildIn_combinedB = new double[15];
            m_dbBuildIn_fmassEn = new double[15];
            m_dbBuildIn_combinedBEn = new double[15];
            m_dbBuildIn_NYS = new int[15];

            // The loop bound of 15 must match every literal array above, or the copy fails with an
            // index error. Only y1En and ref_pressEn are scaled by 1000 on the way in (0.00145 →
            // 1.45, 0.0116 → 11.6). The fmass, combinedB and NYS columns are constants (1.0 or
            // 62.428, 2.2e6 or 319.0, and 20) for every row.
            for (int i = 0; i < 15; i++)
            {
                m_dbBuildIn_mass[i] = dbtempMass[i];
                m_dbBuildIn_massEn[i] = dbtempMassEn[i];
                m_dbBuildIn_G[i] = dbtempG[i];
                m_dbBuildIn_GEn[i] = dbtempGEn[i];
                m_dbBuildIn_B[i] = dbtempB[i];
                m_dbBuildIn_BEn[i] = dbtempBEn[i];
                m_dbBuildIn_PT_angle[i] = dbtempPT_angle[i];
                m_dbBuildIn_friction_angle[i] = dbtempfriction_angle[i];
                m_dbBuildIn_c1[i] = dbtempc1[i];
                m_dbBuildIn_d1[i] = dbtempd1[i];
                m_dbBuildIn_d2[i] = dbtempd2[i];
                m_dbBuildIn_y1[i] = dbtempy1[i];
                m_dbBuildIn_y1En[i] = dbtempy1En[i] * 1000.0;
                m_dbBuildIn_y2[i] = dbtempy2[i];
                m_dbBuildIn_y3[i] = dbtempy3[i];
                m_dbBuildIn_e[i] = dbtempe[i];
                m_dbBuildIn_ref_press[i] = dbtempref_press[i];
                m_dbBuildIn_ref_pressEn[i] = dbtempref_pressEn[i] * 1000.0;
                m_dbBuildIn_perm[i] = dbtempperm[i];
                m_dbBuildIn_permEn[i] = dbtemppermEn[i];
                m_dbBuildIn_press_depend_coeff[i] = dbtemppress_depend_coeff[i];
                m_dbBuildIn_rmax[i] = dbtemprmax[i];
                m_dbBuildIn_fmass[i] = 1.0;
                m_dbBuildIn_fmassEn[i] = 62.428;
                m_dbBuildIn_combinedB[i] = 2.2e6;
                m_dbBuildIn_combinedBEn[i] = 319.0;
                m_dbBuildIn_NYS[i] = 20;
            }

            // Built-in table two also has 15 rows in five groups of three, but its groups differ
            // from table one in mass, moduli, angles and dilation values. Its reference pressure
            // is 101 for all rows, and its permeability columns use the same three-value cycle as
            // table one.
            double[] dbtempMass02 =
            {
                1.7,
                1.7,
                1.7,
                1.8,
                1.8,
                1.8,
                1.9,
                1.9,
                1.9,
                2.0,
                2.0,
                2.0,
                2.1,
                2.1,
                2.1
            };

            double[] dbtempMassEn02 =
            {
                106.13,
                106.13,
                106.13,
                112.37,
                112.37,
                112.37,
                118.61,
                118.61,
                118.61,
                124.86,
                124.86,
                124.86,
                131.10,
                131.10,
                131.10
            };

            double[] dbtempG02 =
            {
                60000,
                60000,
                60000,
                90000,
                90000,
                90000,
                100000,
                100000,
                100000,
                110000,
                110000,
                110000,
                130000,
                130000,
                130000
            };

            double[] dbtempGEn02 =
            {
                8.702,
                8.702,
                8.702,
                13.053,
                13.053,
                13.053,
                14.503,
                14.503,
                14.503,
                15.954,
                15.954,
                15.954,
                18.855,
                18.855,
                18.855
            };

            double[] dbtempB02 =
            {
                160000,
                160000,
                160000,
                220000,
                220000,
                220000,
                233000,
                233000,
                233000,
                240000,
                240000,
                240000,
                260000,
                260000,
                260000
            };

            double[] dbtempBEn02 =
            {
                23.206,
                23.206,
                23.206,
                31.908,
                31.908,
                31.908,
                33.794,
                33.794,
                33.794,
                34.809,
                34.809,
                34.809,
                37.71,
                37.71,
                37.710
            };

            double[] dbtempPT_angle02 =
            {
                31,
                31,
                31,
                26,
                26,
                26,
                25.5,
                25.5,
                25.5,
                26.0,
                26.0,
                26.0,
                26.0,
                26.0,
                26.0
            };

            double[] dbtempfriction_angle02 =
            {
                31,
                31,
                31,
                32,
                32,
                32,
                33.5,
                33.5,
                33.5,
                35,
                35,
                35,
                36.5,
                36.5,
                36.5
            };

            double[] dbtempc102 =
            {
                0.087,
                0.087,
                0.087,
                0.067,
                0.067,
                0.067,
                0.045,
                0.045,
                0.045,
                0.028,
                0.028,
                0.028,
                0.013,
                0.013,
                0.013
            };

            double[] dbtempd102 =
            {
                0.18,
                0.18,
                0.18,
                0.23,
                0.23,
                0.23,
                0.15,
                0.15,
                0.15,
                0.05,
                0.05,
                0.05,
                0.0,
                0.0,
                0
            };

            double[] dbtempd202 =
            {
                0.0,
                0.0,
                0.0,
                0.06,
                0.06,
                0.06,
                0.06,
                0.06,
                0.06,
                0.1,
                0.1,
                0.1,
                0.3,
                0.3,
                0.3
            };

            double[] dbtempy102 =
            {
                0.0,
                0.0,
                0.0,
                0.27,
                0.27,
                0.27,
                0.15,
                0.15,
                0.15,
                0.05,
                0.05,
                0.05,
                0.0,
                0.0,
                0.0
            };

            double[] dbtempe02 =
            {
                0.85,
                0.85,
                0.85,
                0.77,
                0.77,
                0.77,
                0.7,
                0.7,
                0.7,
                0.65,
                0.65,
                0.65,
                0.55,
                0.55,
                0.55
            };

            double[] dbtempref_press02 =
            {
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101,
                101
            };

            double[] dbtempref_pressEn02 =
            {
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465,
                0.01465
            };

            double[] dbtempperm02 =
            {
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02,
                1e-07,
                6.6e-05,
                1.0e-02
            };

            double[] dbtemppermEn02 =
            {
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02,
                3.281e-07,
                2.165e-04,
                3.281e-02
            };

            double[] dbtemppress_depend_coeff02 =
            {
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5,
                0.5
            };

            double[] dbtemprmax02 =
            {
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10,
                10
            };

            m_dbBuildIn02_mass = new double[15];
            m_dbBuildIn02_massEn = new double[15];
            m_dbBuildIn02_G = new double[15];
            m_dbBuildIn02_GEn = new double[15];
            m_dbBuildIn02_B = new double[15];
            m_dbBuildIn02_BEn = new double[15];
            m_dbBuildIn02_PT_angle = new double[15];
            m_dbBuildIn02_friction_angle = new double[15];
            m_dbBuildIn02_c1 = new double[15];
            m_dbBuildIn02_d1 = new double[15];
            m_dbBuildIn02_d2 = new double[15];
            m_dbBuildIn02_y1 = new double[15];
            m_dbBuildIn02_y1En = new double[15];
            m_dbBuildIn02_y2 = new double[15];
            m_dbBuildIn02_y3 = new double[15];
            m_dbBuildIn02_e = new double[15];
            m_dbBuildIn02_ref_press = new double[15];
            m_dbBuildIn02_ref_pressEn = new double[15];
            m_dbBuildIn02_perm = new double[15];
            m_dbBuildIn02_permEn = new double[15];
            m_dbBuildIn02_press_depend_coeff = new double[15];
            m_dbBuildIn02_rmax = new double[15];

            // Copies table two with the same bound of 15. Only ref_pressEn is scaled by 1000, so
            // 0.01465 becomes 14.65.
            for (int i = 0; i < 15; i++)
            {
                m_dbBuildIn02_mass[i] = dbtempMass02[i];
                m_dbBuildIn02_massEn[i] = dbtempMassEn02[i];
                m_dbBuildIn02_G[i] = dbtempG02[i];
                m_dbBuildIn02_GEn[i] = dbtempGEn02[i];
                m_dbBuildIn02_B[i] = dbtempB02[i];
                m_dbBuildIn02_BEn[i] = dbtempBEn02[i];
                m_dbBuildIn02_PT_angle[i] = dbtempPT_angle02[i];
                m_dbBuildIn02_friction_angle[i] = dbtempfriction_angle02[i];
                m_dbBuildIn02_c1[i] = dbtempc102[i];
                m_dbBuildIn02_d1[i] = dbtempd102[i];
                m_dbBuildIn02_d2[i] = dbtempd202[i];
                m_dbBuildIn02_y1[i] = dbtempy102[i];
                m_dbBuildIn02_e[i] = dbtempe02[i];
                m_dbBuildIn02_ref_press[i] = dbtempref_press02[i];
                m_dbBuildIn02_ref_pressEn[i] = dbtempref_pressEn02[i] * 1000.0;
                m_dbBuildIn02_perm[i] = dbtempperm02[i];
                m_dbBuildIn02_permEn[i] = dbtemppermEn02[i];
                m_dbBuildIn02_press_depend_coeff[i] = dbtemppress_depend_coeff02[i];
                m_dbBuildIn02_rmax[i] = dbtemprmax02[i];
            }

            // Built-in table three has 3 rows, with cohesion 18, 37 and 75. Its En columns again
            // follow the mass and permeability factors, for example 1.3 × 62.428 ≈ 81.156.
            double[] dbtempMass2 =
            {
                1.3,
                1.5,
                1.8
            };

            double[] dbtempMassEn2 =
            {
                81.156,
                93.641,
                112.37
            };

            double[] dbtempG2 =
            {
                13000,
                60000,
                150000
            };

            double[] dbtempGEn2 =
            {
                1.8855,
                8.7023,
                21.756
            };

            double[] dbtempB2 =
            {
                65000,
                300000,
                750000
            };

            double[] dbtempBEn2 =
            {
                9.4274,
                43.511,
                108.79
            };

            double[] dbtempref_press2 =
            {
                100,
                100,
                100
            };

            double[] dbtempref_pressEn2 =
            {
                0.0145,
                0.0145,
                0.0145
            };

            double[] dbtemprmax2 =
            {
                10,
                10,
                10
            };

            double[] dbtempcohesion =
            {
                18,
                37,
                75
            };

            double[] dbtempcohesionEn =
            {
                0.002611,
                0.005366,
                0.01088
            };

            m_dbBuildIn_mass2 = new double[3];
            m_dbBuildIn_massEn2 = new double[3];
            m_dbBuildIn_G2 = new double[3];
            m_dbBuildIn_GEn2 = new double[3];
            m_dbBuildIn_B2 = new double[3];
            m_dbBuildIn_BEn2 = new double[3];
            m_dbBuildIn_ref_press2 = new double[3];
            m_dbBuildIn_ref_pressEn2 = new double[3];
            m_dbBuildIn_rmax2 = new double[3];
            m_dbBuildIn_cohesion = new double[3];
            m_dbBuildIn_cohesionEn = new double[3];
            m_dbBuildIn_press_depend_coeff2 = new double[3];
            m_dbBuildIn_friction_angle2 = new double[3];
            m_dbBuildIn_fmass2 = new double[3];
            m_dbBuildIn_combinedB2 = new double[3];
            m_dbBuildIn_fmassEn2 = new double[3];
            m_dbBuildIn_combinedBEn2 = new double[3];
            m_dbBuildIn_NYS2 = new int[3];
            m_dbBuildIn_perm2 = new double[3];
            m_dbBuildIn_permEn2 = new double[3];
            // Row i of every three-entry column is filled together. Cohesion En and
            // reference-pressure En are scaled by 1000 (0.002611 → 2.611, 0.0145 → 14.5). Friction
            // angle and pressure-dependence coefficient are 0 for all three rows, and permeability
            // is 1e-9 with an En value of 3.281e-9.
            for (int i = 0; i < 3; i++)
            {
                m_dbBuildIn_mass2[i] = dbtempMass2[i];
                m_dbBuildIn_massEn2[i] = dbtempMassEn2[i];
                m_dbBuildIn_G2[i] = dbtempG2[i];
                m_dbBuildIn_GEn2[i] = dbtempGEn2[i];
                m_dbBuildIn_B2[i] = dbtempB2[i];
                m_dbBuildIn_BEn2[i] = dbtempBEn2[i];
                m_dbBuildIn_ref_press2[i] = dbtempref_press2[i];
                m_dbBuildIn_ref_pressEn2[i] = dbtempref_pressEn2[i] * 1000.0;
                m_dbBuildIn_rmax2[i] = dbtemprmax2[i];
                m_dbBuildIn_cohesion[i] = dbtempcohesion[i];
                m_dbBuildIn_cohesionEn[i] = dbtempcohesionEn[i] * 1000.0;
                m_dbBuildIn_press_depend_coeff2[i] = 0.0;
                m_dbBuildIn_friction_angle2[i] = 0.0;
                m_dbBuildIn_fmass2[i] = 1.0;
                m_dbBuildIn_fmassEn2[i] = 62.428;
                m_dbBuildIn_combinedB2[i] = 2.2e6;
                m_dbBuildIn_combinedBEn2[i] = 319.0;
                m_dbBuildIn_perm2[i] = 1e-9;
                m_dbBuildIn_permEn2[i] = 3.281e-9;
                m_dbBuildIn_NYS2[i] = 20;
            }

            // Derives moduli from the density, shear-wave velocity and Poisson's ratio assigned in
            // the material loop above, so this loop must stay after it. Gmax = ρ·Vs² and Bmax =
            // 2G(1+ν)/(3(1−2ν)). For USand1B that gives 1.9·200² = 76000 and 76000·(2/3)·1.4/0.2 ≈
            // 354667. A ratio of 0.5 makes the divisor zero, and double division then yields
            // infinity rather than an exception.
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_USand1B_Gmax[i] = m_USand1B_Rho[i] * m_USand1B_Vs[i] * m_USand1B_Vs[i];
                m_USand1B_Bmax[i] = m_USand1B_Gmax[i] * (2.0 / 3.0) * (1.0 + m_USand1B_PoissonsRatio[i]) /
                                    (1 - 2.0 * m_USand1B_PoissonsRatio[i]);
                // With the defaults, UClay2 gives 1.8·300² = 162000 and a bulk modulus of about
                // 756000. USand2B gives 1.9·230² = 100510 and about 469047.
                m_UClay2_Gmax[i] = m_UClay2_Rho[i] * m_UClay2_Vs[i] * m_UClay2_Vs[i];
                m_UClay2_Bmax[i] = m_UClay2_Gmax[i] * (2.0 / 3.0) * (1.0 + m_UClay2_PoissonsRatio[i]) /
                                   (1 - 2.0 * m_UClay2_PoissonsRatio[i]);
                m_USand2B_Gmax[i] = m_USand2B_Rho[i] * m_USand2B_Vs[i] * m_USand2B_Vs[i];
                m_USand2B_Bmax[i] = m_USand2B_Gmax[i] * (2.0 / 3.0) * (1.0 + m_USand2B_PoissonsRatio[i]) /
                                    (1 - 2.0 * m_USand2B_PoissonsRatio[i]);
            }

            m_blDisplayLinkForce = true;
            m_blOutputStrains = true;
            m_blBeam = true;

            m_intBeamSectionType = (int)PileSectionType.elasticSection;

            // The per-stage solver arrays are allocated fresh, sized by m_intNumAnalysisTypes and
            // indexed by casting an AnalysisType value. Every enum value used below must be
            // smaller than that count. Any index not assigned below keeps the default 0 or 0.0.
            m_dbOStestTol1 = new double[m_intNumAnalysisTypes];
            m_intOStestNumIter1 = new int[m_intNumAnalysisTypes];
            m_intOSanalyzeNum1 = new int[m_intNumAnalysisTypes];
            m_dbOStestDt1 = new double[m_intNumAnalysisTypes];
            m_intOSanalyzeNum2 = new int[m_intNumAnalysisTypes];
            m_dbOStestDt2 = new double[m_intNumAnalysisTypes];
            m_dbOStestTol3 = new double[m_intNumAnalysisTypes];
            m_intOStestNumIter3 = new int[m_intNumAnalysisTypes];
            m_intOSanalyzeNum3 = new int[m_intNumAnalysisTypes];
            m_dbOStestDt3 = new double[m_intNumAnalysisTypes];
            m_dbOStestTol4 = new double[m_intNumAnalysisTypes];
            m_intOStestNumIter4 = new int[m_intNumAnalysisTypes];

            // The three analysis types receive identical iteration and step counts except
            // m_intOSanalyzeNum1, which is 1 for the vertical-load-only gravity stage and 5 for
            // the other two.
            m_intOStestNumIter1[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 100;
            m_intOSanalyzeNum1[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 1;
            m_intOSanalyzeNum2[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 5;
            m_intOStestNumIter3[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 150;
            m_intOSanalyzeNum3[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 20;
            m_intOStestNumIter4[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 50;

            m_intOStestNumIter1[(int)AnalysisType.GravityAnalysis] = 100;
            m_intOSanalyzeNum1[(int)AnalysisType.GravityAnalysis] = 5;
            m_intOSanalyzeNum2[(int)AnalysisType.GravityAnalysis] = 5;
            m_intOStestNumIter3[(int)AnalysisType.GravityAnalysis] = 150;
            m_intOSanalyzeNum3[(int)AnalysisType.GravityAnalysis] = 20;
            m_intOStestNumIter4[(int)AnalysisType.GravityAnalysis] = 50;

            m_intOStestNumIter1[(int)AnalysisType.Dynamic] = 100;
            m_intOSanalyzeNum1[(int)AnalysisType.Dynamic] = 5;
            m_intOSanalyzeNum2[(int)AnalysisType.Dynamic] = 5;
            m_intOStestNumIter3[(int)AnalysisType.Dynamic] = 150;
            m_intOSanalyzeNum3[(int)AnalysisType.Dynamic] = 20;
            m_intOStestNumIter4[(int)AnalysisType.Dynamic] = 50;

            // All three stages share a tolerance of 0.0001 in each of the three tolerance arrays
            // and a value of 50000 in each of the three Dt arrays.
            m_dbOStestTol1[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 0.0001;
            m_dbOStestDt1[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 50000;
            m_dbOStestDt2[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 50000;
            m_dbOStestTol3[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 0.0001;
            m_dbOStestDt3[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 50000;
            m_dbOStestTol4[(int)AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly] = 0.0001;

            m_dbOStestTol1[(int)AnalysisType.GravityAnalysis] = 0.0001;
            m_dbOStestDt1[(int)AnalysisType.GravityAnalysis] = 50000;
            m_dbOStestDt2[(int)AnalysisType.GravityAnalysis] = 50000;
            m_dbOStestTol3[(int)AnalysisType.GravityAnalysis] = 0.0001;
            m_dbOStestDt3[(int)AnalysisType.GravityAnalysis] = 50000;
            m_dbOStestTol4[(int)AnalysisType.GravityAnalysis] = 0.0001;

            m_dbOStestTol1[(int)AnalysisType.Dynamic] = 0.0001;
            m_dbOStestDt1[(int)AnalysisType.Dynamic] = 50000;
            m_dbOStestDt2[(int)AnalysisType.Dynamic] = 50000;
            m_dbOStestTol3[(int)AnalysisType.Dynamic] = 0.0001;
            m_dbOStestDt3[(int)AnalysisType.Dynamic] = 50000;
            m_dbOStestTol4[(int)AnalysisType.Dynamic] = 0.0001;

            // These stage settings are single scalars rather than per-analysis arrays: 5, 5, 5 and
            // 50000.0.
            m_intOSanalyzeNum3A = 5;
            m_intOSanalyzeNum_HoriGrav1 = 5;
            m_intOSanalyzeNum_HoriGrav2 = 5;
            m_dbOStestDt_HoriGrav = 50000.0;

            // Each forward conversion factor is a literal, and its reverse is computed as the
            // reciprocal, so editing the forward value updates both. For example, mToft = 3.281
            // gives ftTom ≈ 0.30479, and kPaTopsf = 20.8855 gives psfTokPa ≈ 0.04788.
            kPaTopsf = 20.8855;
            psfTokPa = 1.0 / kPaTopsf;
            kPaToksf = 0.02089;
            ksfTokPa = 1.0 / kPaToksf;
            kPaTopsi = 0.145;
            psiTokPa = 1.0 / kPaTopsi;
            kPaToksi = 0.000145;
            ksiTokPa = 1.0 / kPaToksi;
            mToft = 3.281;
            ftTom = 1.0 / mToft;
            mToin = 39.37;
            inTom = 1.0 / mToin;
            kNTokip = 0.2248;
            kipTokN = 1.0 / kNTokip;
            kNmTokipft = 0.7376;
            kipftTokNm = 1.0 / kNmTokipft;
            kNmTokipin = 8.851;
            kipinTokNm = 1.0 / kNmTokipin;
            ton_m3Topcf = 62.428;
            pcfToton_m3 = 1.0 / ton_m3Topcf;
            kg_m3Topcf = 0.06243;
            pcfTokg_m3 = 1.0 / kg_m3Topcf;
            kN_m3Topcf = 6.366;
            pcfTokN_m3 = 1.0 / kN_m3Topcf;
            MgTolbm = 2204.62;
            lbmToMg = 1.0 / MgTolbm;
            kN_mTokip_ft = 0.06852;
            kip_ftTokN_m = 1.0 / kN_mTokip_ft;
            kN_mTokip_in = 0.00571;
            kip_inTokN_m = 1.0 / kN_mTokip_in;
            // These two factors build on the kN pair with 9.8. ton_mTokip_ft = 9.8 × 0.06852 ≈
            // 0.6715 and kip_ftToton_m = (1 / 0.06852) / 9.8 ≈ 1.4892, and the two remain
            // reciprocals of each other.
            ton_mTokip_ft = 9.8 * kN_mTokip_ft;
            kip_ftToton_m = kip_ftTokN_m / 9.8;

            // The report path is cleared on every call, even when initAll is false.
            m_strReportFileFullPath = "";

            m_lstOpenSeesSystem = new ObservableCollection<string>
            {
                "BandGeneral",
                "BandSPD",
                "ProfileSPD",
                "SparseGEN",
                "UmfPack",
                "FullGeneral",
                "SparseSYM",
                "BandGeneral"
            };
            m_lstOpenSeesAlgorithm = new ObservableCollection<string>
            {
                "Linear",
                "Newton",
                "NewtonLineSearch",
                "ModifiedNewton",
                "KrylovNewton",
                "SecantNewton",
                "BFGS",
                "Broyden"
            };
        }
    }
}
