/*
 * Fills the shared plDoc model object with random inputs and then derives the values that depend
 * on them. The inputs span units and analysis type, pile and pier geometry, section and material
 * properties, soil layers and zones, mesh settings, boundaries, damping, pushover loads and input
 * motions. The soil-layer heights drawn first are summed into the total soil height. That total
 * bounds the below-surface pile length, which in turn gives the total pile length, and the pile
 * diameter fixes the first horizontal mesh layer. Once every value is drawn it calls
 * plDoc.CalculateVertHeights, then computes shear and bulk moduli for three soil models from
 * density, shear-wave velocity and Poisson's ratio in the unit system drawn at the start. The
 * soil-layer count and model size are read from plDoc, not drawn, and the arrays indexed by them
 * must already hold at least that many entries.
 */
using System;

namespace OpenSeesPL
{
    public partial class TransferParams
    {
        /// <summary>
        /// Overwrites plDoc fields in place and returns nothing; any field not assigned below keeps
        /// whatever value it had before the call.
        /// </summary>
        public void CreateRandomModel()
        {
            // No seed is passed, so every call yields a different model and a run cannot be
            // repeated from the same seed.
            Random r = new Random();

            // Random.Next(min, max) excludes max, so this draws 0 or 1, the only two unit values
            // the moduli block at the end handles.
            plDoc.m_intUnit = r.Next(0, 2);
            // Draws 0, 1 or 2; the count of natural frequencies below is 1 through 9.
            plDoc.m_intFEAType = r.Next(0, 3);
            plDoc.m_intNumberOfNaturalFrequencies = r.Next(1, 10);

            plDoc.m_intPileType = r.Next(0, 2);
            // Draws a diameter in [0, 100] truncated to two decimals. For example, NextDouble
            // 0.12345 gives 12.345 + 0.001 = 12.346, times 100 is 1234.6, the int cast truncates
            // to 1234, and dividing by 100.0 gives 12.34. Draws below about 0.00009 truncate to 0.
            plDoc.m_dbPileDiameter = (int)((r.NextDouble() * 100 + 0.001) * 100) / 100.0;
            plDoc.m_dbPileHeightAboveSurface = r.NextDouble() * 100;

            plDoc.m_blFixedHead = r.Next(0, 2) == 1;
            plDoc.m_dbPileHeadForce = r.NextDouble() * 100;
            plDoc.m_dbPileHeadNodalMass = r.NextDouble() * 100;

            plDoc.m_blPileGroup = r.Next(0, 2) == 1;
            // Pile counts per direction are 1 through 99, and spacings fall in [1, 11).
            plDoc.m_intNumPilesX = r.Next(1, 100);
            plDoc.m_intNumPilesY = r.Next(1, 100);
            plDoc.m_dbGroupSpacingX = r.NextDouble() * 10 + 1;
            plDoc.m_dbGroupSpacingY = r.NextDouble() * 10 + 1;
            plDoc.m_dbPierHeight = r.NextDouble() * 100;

            plDoc.m_blNoRotationX = r.Next(0, 2) == 1;
            plDoc.m_blNoRotationY = r.Next(0, 2) == 1;
            plDoc.m_blFlexiblePileBaseX = r.Next(0, 2) == 1;
            plDoc.m_blFlexiblePileBaseY = r.Next(0, 2) == 1;
            // Base rotation values are uniform in [0, 1E6) and may be 0.
            plDoc.m_dbPileBaseRotationX = r.NextDouble() * 1E6;
            plDoc.m_dbPileBaseRotationY = r.NextDouble() * 1E6;

            // Draws 0, 1 or 2. Most real-valued properties from here on are NextDouble() * 1E6,
            // uniform in [0, 1E6) and able to be exactly 0.
            plDoc.m_intBeamElementType = r.Next(0, 3);
            plDoc.m_dbPileE = r.NextDouble() * 1E6;
            plDoc.m_dbPileG = r.NextDouble() * 1E6;
            plDoc.m_dbPileRou = r.NextDouble() * 1E6;
            plDoc.m_dbPileA = r.NextDouble() * 1E6;
            plDoc.m_dbPileIy = r.NextDouble() * 1E6;
            plDoc.m_dbPileIz = r.NextDouble() * 1E6;
            plDoc.m_dbPileJx = r.NextDouble() * 1E6;
            plDoc.m_dbPileCrackedAFactor = r.NextDouble() * 1E6;
            plDoc.m_dbPileCrackedIyFactor = r.NextDouble() * 1E6;
            plDoc.m_dbPileCrackedIzFactor = r.NextDouble() * 1E6;
            plDoc.m_dbPileCrackedJxFactor = r.NextDouble() * 1E6;

            plDoc.m_dbAggregatorSectionTangentStiffness = r.NextDouble() * 1E6;
            plDoc.m_dbAggregatorSectionYieldStress = r.NextDouble() * 1E6;
            plDoc.m_dbAggregatorSectionModulusSlope = r.NextDouble() * 1E6;
            plDoc.m_dbAggregatorSectionVYoungsModulus = r.NextDouble() * 1E6;
            plDoc.m_dbAggregatorSectionTYoungsModulus = r.NextDouble() * 1E6;
            plDoc.m_dbAggregatorSectionPYoungsModulus = r.NextDouble() * 1E6;
            // Each Next(0, 2) in this group yields only 0 or 1.
            plDoc.m_intColumnCrossSectionType = r.Next(0, 2);
            plDoc.m_intLongitudinalBarSizeNumber = r.Next(0, 2);
            plDoc.m_intNumLongitudinalBars = r.Next(0, 2);
            plDoc.m_intTransverseBarSizeNumber = r.Next(0, 2);
            plDoc.m_dbTransverseBarSpacing = r.NextDouble() * 1E6;
            plDoc.m_dbRecColumnLongitudinalWidth = r.NextDouble() * 1E6;
            plDoc.m_dbRecColumnTransverseWidth = r.NextDouble() * 1E6;
            // Next(0, 1) can only return 0, so these three bar settings are always 0.
            plDoc.m_intRecColumnLongitudinalBarNumber = r.Next(0, 1);
            plDoc.m_intRecColumnNumberOfBars = r.Next(0, 1);
            plDoc.m_intRecColumnTransverseBarNumber = r.Next(0, 1);
            plDoc.m_dbRecColumnTransverseReinforcementSpacing = r.NextDouble() * 1E6;

            plDoc.m_intNonlinearColumnElementType = r.Next(0, 2);
            plDoc.m_dbLongitudinalSteelPercentage = r.NextDouble() * 1E6;
            plDoc.m_dbTransverseSteelPercentage = r.NextDouble() * 1E6;
            plDoc.m_dbSteelUnitWeight = r.NextDouble() * 1E6;
            plDoc.m_dbSteelYieldStrength = r.NextDouble() * 1E6;
            plDoc.m_dbConcreteUnitWeight = r.NextDouble() * 1E6;
            plDoc.m_dbConcreteUnconfinedStrength = r.NextDouble() * 1E6;
            // Each material type is 0, 1 or 2.
            plDoc.m_intSteelMaterialType = r.Next(0, 3);
            plDoc.m_intCoverMaterialType = r.Next(0, 3);
            plDoc.m_intCoreMaterialType = r.Next(0, 3);

            plDoc.m_dbSteelYoungsModulus = r.NextDouble() * 1E6;
            // The strain hardening ratio stays in [0, 0.5) and the strain limit below in [0, 0.2),
            // unlike the 1E6 scale of their neighbours.
            plDoc.m_dbSteelStrainHardeningRatio = r.NextDouble() * 0.5;
            plDoc.m_dbSteel02_R0 = r.NextDouble() * 1E6;
            plDoc.m_dbSteel02_cR1 = r.NextDouble() * 1E6;
            plDoc.m_dbSteel02_cR2 = r.NextDouble() * 1E6;
            plDoc.m_dbSteelStrainLimit = r.NextDouble() * 0.2;

            plDoc.m_dbReinforcingSteelUltimateStress = r.NextDouble() * 1E6;
            plDoc.m_dbReinforcingSteelYoungModulus = r.NextDouble() * 1E6;
            plDoc.m_dbReinforcingSteelYoungModulusAtInitStrainHardening = r.NextDouble() * 1E6;
            plDoc.m_dbReinforcingSteelStrainAtInitStrainHardening = r.NextDouble() * 1E6;
            plDoc.m_dbReinforcingSteelStrainAtPeakStress = r.NextDouble() * 1E6;
            
            plDoc.m_dbCoreConcreteCrushingStrain = r.NextDouble() * 1E6;
            plDoc.m_dbCoreConcreteUnloadingRatio = r.NextDouble() * 1E6;
            plDoc.m_dbCoreConcreteTensileStrength = r.NextDouble() * 1E6;
            plDoc.m_dbCoreConcreteTensileSofteningStiffness = r.NextDouble() * 1E6;

            plDoc.m_dbCoverConcreteStrain = r.NextDouble() * 1E6;
            plDoc.m_dbCoverConcreteCrushingStrain = r.NextDouble() * 1E6;
            plDoc.m_dbCoverConcreteUnloadingRatio = r.NextDouble() * 1E6;
            plDoc.m_dbCoverConcreteTensileStrength = r.NextDouble() * 1E6;
            plDoc.m_dbCoverConcreteTensileSofteningStiffness = r.NextDouble() * 1E6;

            plDoc.m_dbCircularAreaOfIndividualBar = r.NextDouble() * 1E6;
            plDoc.m_dbCircularCoreExternalRadius = r.NextDouble() * 1E6;
            plDoc.m_dbCircularCoreInternalRadius = r.NextDouble() * 1E6;
            // Subdivision counts are 1 through 19 and the bar count further down is 1 through 49,
            // so none is ever zero.
            plDoc.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = r.Next(1, 20);
            plDoc.m_intCircularCoreNumOfSubdivisionsInRadialDirection = r.Next(1, 20);
            plDoc.m_dbCircularCoverExternalRadius = r.NextDouble() * 1E6;
            plDoc.m_dbCircularCoverInternalRadius = r.NextDouble() * 1E6;
            plDoc.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = r.Next(1, 20);
            plDoc.m_intCircularCoverNumOfSubdivisionsInRadialDirection = r.Next(1, 20);
            plDoc.m_intCircularNumOfReinforcingBars = r.Next(1, 50);
            plDoc.m_dbCircularReinforcingRadius = r.NextDouble() * 1E6;

            // Running sum of the layer heights drawn in the loop; it becomes the total soil
            // height.
            double dbHeight = 0;
            // Runs once per existing soil layer. With zero layers the loop body never runs and the
            // total height stays 0.
            for (int i = 0; i < plDoc.m_intNumberOfSoilLayers; i++)
            {
                // Soil type index is 0 through 22.
                plDoc.m_intSoilLayerTypes[i] = r.Next(0, 23);
                // Layer height lies in [0.1, 100), so every layer has a positive thickness.
                plDoc.m_dbSoilLayerHeights[i] = r.NextDouble() * 99.9 + 0.1;
                // Residual values here and in the zones below lie in [0, 1).
                plDoc.m_dbResidual[i] = r.NextDouble() * 1.0;
                plDoc.m_intLayerModulusDistributionType[i] = r.Next(0, 2);
                dbHeight += plDoc.m_dbSoilLayerHeights[i];
            }
            // Must be set after the loop, because the embedded pile length on the next line is
            // drawn against it.
            plDoc.m_dbSoilTotalHeight = dbHeight;
            // Draws an embedded length in [0.1, H) for total soil height H. For H = 50 and
            // NextDouble 0.5: 0.5 * 49.9 + 0.1 = 25.05. If H is 0, the factor is negative and the
            // result falls in (0, 0.1].
            plDoc.m_dbPileHeightBelowSurface = r.NextDouble() * (plDoc.m_dbSoilTotalHeight - 0.1) + 0.1;
            // Derived only after both parts exist. For example, 30 above plus 25.05 below gives
            // 55.05.
            plDoc.m_dbTotalPileLength = plDoc.m_dbPileHeightAboveSurface + plDoc.m_dbPileHeightBelowSurface;

            // Next(0, 1) returns only 0, so this flag always ends up false; the water table depth
            // is drawn regardless.
            plDoc.m_blLiquefactionAnalysis = r.Next(0, 1) == 1;
            plDoc.m_dbWaterTableDepth = r.NextDouble() * 1E6;

            plDoc.m_blEnablePileZone = r.Next(0, 2) == 1;
            plDoc.m_blTopLayerSameAsSoil_PileZone = r.Next(0, 2) == 1;
            plDoc.m_intPileAreaSoilType = r.Next(0, 23);
            plDoc.m_dbPileAreaResidual = r.NextDouble() * 1.0;
            plDoc.m_intPileAreaModulusDistributionType = r.Next(0, 2);
            plDoc.m_dbPileAreaYoungsModulus = r.NextDouble() * 1E6;
            // Poisson's ratio lies in [0, 0.49), below 0.5.
            plDoc.m_dbPileAreaPoissonsRatio = r.NextDouble() * 0.49;
            plDoc.m_dbPileAreaMassDensity = r.NextDouble() * 1E6;
            // Permeability here and elsewhere lies in [1E-7, 100), so it is never zero.
            plDoc.m_dbPileAreaPermeability = r.NextDouble() * 99.9999999 + 0.0000001;

            plDoc.m_blEnableInterfacingLayer = r.Next(0, 2) == 1;
            // Interfacing layer thickness lies in [0.01, 10).
            plDoc.m_dbInterfacingLayerThickness = r.NextDouble() * 9.99 + 0.01;
            plDoc.m_blTopLayerSameAsSoil_InterfacingLayer = r.Next(0, 2) == 1;
            plDoc.m_intInterfacingLayerSoilType = r.Next(0, 23);
            plDoc.m_dbInterfacingLayerResidual = r.NextDouble() * 1.0;
            plDoc.m_intInterfacingLayerModulusDistributionType = r.Next(0, 2);
            plDoc.m_dbInterfacingLayerYoungsModulus = r.NextDouble() * 1E6;
            plDoc.m_dbInterfacingLayerPoissonsRatio = r.NextDouble() * 0.49;
            plDoc.m_dbInterfacingLayerMassDensity = r.NextDouble() * 1E6;
            plDoc.m_dbInterfacingLayerPermeability = r.NextDouble() * 99.9999999 + 0.0000001;

            plDoc.m_blEnableOutermostZone = r.Next(0, 2) == 1;
            plDoc.m_dbOutermostZoneThickness = r.NextDouble() * 100;
            plDoc.m_blTopLayerSameAsSoil_OutermostZone = r.Next(0, 2) == 1;
            plDoc.m_intOutermostZoneSoilType = r.Next(0, 23);
            plDoc.m_dbOutermostZoneResidual = r.NextDouble() * 1.0;
            plDoc.m_intOutermostZoneModulusDistributionType = r.Next(0, 2);
            plDoc.m_dbOutermostZoneYoungsModulus = r.NextDouble() * 1E6;
            // The added 0.001 moves this Poisson's ratio to [0.001, 0.491), so unlike the other
            // zones it cannot be 0.
            plDoc.m_dbOutermostZonePoissonsRatio = r.NextDouble() * 0.49 + 0.001;
            plDoc.m_dbOutermostZoneMassDensity = r.NextDouble() * 1E6;
            plDoc.m_dbOutermostZonePermeability = r.NextDouble() * 99.9999999 + 0.0000001;

            plDoc.m_blActivateTensionCutoff = r.Next(0, 2) == 1;

            // The piled raft soil type is 0 through 22, and each extent lies in [0, 100).
            plDoc.m_blEnablePiledRaft = r.Next(0, 2) == 1;
            plDoc.m_intPiledRaftSoilLayerType = r.Next(0, 23);
            plDoc.m_dbPiledRaftCapLongExtent = r.NextDouble() * 100;
            plDoc.m_dbPiledRaftCapTranExtent = r.NextDouble() * 100;
            plDoc.m_dbPiledRaftSoilLongExtent = r.NextDouble() * 100;
            plDoc.m_dbPiledRaftSoilTranExtent = r.NextDouble() * 100;

            // Fills every soil-model parameter set for each index up to model size, whatever soil
            // type the layers were given. These arrays must hold at least m_intOpenSeesPLModelSize
            // entries.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; ++i)
            {
                plDoc.m_USand1A_Rho[i] = r.NextDouble() * 100;
                // Reference pressure lies in [1, 1001) here and in the other models, so it is
                // never zero.
                plDoc.m_USand1A_RefPress[i] = r.NextDouble() * 1000 + 1;
                plDoc.m_USand1A_PressDependCoeff[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_Gmax[i] = r.NextDouble() * 1E6;
                plDoc.m_USand1A_Bmax[i] = r.NextDouble() * 1E6;
                plDoc.m_USand1A_Rmax[i] = r.NextDouble() * 1.0;
                // Friction and phase transformation angles lie in [0, 90) degrees.
                plDoc.m_USand1A_FrictionAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand1A_FluidRho[i] = r.NextDouble() * 1E6;
                plDoc.m_USand1A_FluidBulk[i] = r.NextDouble() * 1E6;
                plDoc.m_USand1A_HoriPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_USand1A_VertPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_USand1A_PTAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand1A_c1[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_d1[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_d2[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_y1[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_y2[i] = r.NextDouble() * 1.0;
                plDoc.m_USand1A_y3[i] = r.NextDouble() * 1.0;
                // This flag and the other backbone flags below are always cleared, never drawn.
                plDoc.m_USand1A_ActivateUBackbone[i] = false;

                plDoc.m_USand1B_Rho[i] = r.NextDouble() * 100;
                plDoc.m_USand1B_RefPress[i] = r.NextDouble() * 1000 + 1;
                // Vs lies in [0, 10000) and can be 0. The final loop derives Gmax and Bmax from
                // this value and the density.
                plDoc.m_USand1B_Vs[i] = r.NextDouble() * 10000;
                plDoc.m_USand1B_PressDependCoeff[i] = r.NextDouble() * 1.0;
                // This Poisson's ratio lies in [0, 0.49), which keeps the bulk-modulus denominator
                // in the final loop at least 0.02.
                plDoc.m_USand1B_PoissonsRatio[i] = r.NextDouble() * 0.49;
                plDoc.m_USand1B_Cohesion[i] = r.NextDouble() * 1E6;
                plDoc.m_USand1B_FrictionAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand1B_Rmax[i] = r.NextDouble() * 1.0;
                // Number of yield surfaces is 1 through 49.
                plDoc.m_USand1B_NYS[i] = r.Next(1, 50);

                plDoc.m_UClay1_Rho[i] = r.NextDouble() * 100;
                plDoc.m_UClay1_RefPress[i] = r.NextDouble() * 1000 + 1;
                plDoc.m_UClay1_PressDependCoeff[i] = r.NextDouble() * 1.0;
                plDoc.m_UClay1_Gmax[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_Bmax[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_Rmax[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_FrictionAngle[i] = r.NextDouble() * 90;
                plDoc.m_UClay1_Cohesion[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_FluidRho[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_FluidBulk[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay1_HoriPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_UClay1_VertPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_UClay1_ActivateUBackbone[i] = false;

                plDoc.m_UClay2_Rho[i] = r.NextDouble() * 100;
                // The +1 keeps this Vs in [1, 10001), so its derived Gmax can only be 0 through a
                // zero density.
                plDoc.m_UClay2_Vs[i] = r.NextDouble() * 10000 + 1;
                plDoc.m_UClay2_PoissonsRatio[i] = r.NextDouble() * 0.49;
                plDoc.m_UClay2_Cohesion[i] = r.NextDouble() * 1E6;
                plDoc.m_UClay2_Rmax[i] = r.NextDouble() * 1.0;
                plDoc.m_UClay2_NYS[i] = r.Next(1, 50);

                plDoc.m_USand2A_Rho[i] = r.NextDouble() * 100;
                plDoc.m_USand2A_RefPress[i] = r.NextDouble() * 1000 + 1;
                plDoc.m_USand2A_PressDependCoeff[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_Gmax[i] = r.NextDouble() * 1E6;
                plDoc.m_USand2A_Bmax[i] = r.NextDouble() * 1E6;
                plDoc.m_USand2A_Rmax[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_FrictionAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand2A_FluidRho[i] = r.NextDouble() * 1E6;
                plDoc.m_USand2A_FluidBulk[i] = r.NextDouble() * 1E6;
                plDoc.m_USand2A_HoriPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_USand2A_VertPerm[i] = r.NextDouble() * 99.9999999 + 0.0000001;
                plDoc.m_USand2A_PTAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand2A_c1[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_c3[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_d1[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_d3[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2A_ActivateUBackbone[i] = false;

                plDoc.m_USand2B_Rho[i] = r.NextDouble() * 100;
                plDoc.m_USand2B_RefPress[i] = r.NextDouble() * 1000 + 1;
                // Same Vs range as the model above, [0, 10000), which feeds the final Gmax
                // calculation.
                plDoc.m_USand2B_Vs[i] = r.NextDouble() * 10000;
                plDoc.m_USand2B_PressDependCoeff[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2B_PoissonsRatio[i] = r.NextDouble() * 0.49;
                plDoc.m_USand2B_Cohesion[i] = r.NextDouble() * 1E6;
                plDoc.m_USand2B_FrictionAngle[i] = r.NextDouble() * 90;
                plDoc.m_USand2B_Rmax[i] = r.NextDouble() * 1.0;
                plDoc.m_USand2B_NYS[i] = r.Next(1, 50);
            }

            // Mesh scale is 0 or 1, and the number of slices is 0 through 4.
            plDoc.m_intMeshScale = r.Next(0, 2);
            plDoc.m_intNumSlices = r.Next(0, 5);
			plDoc.m_intNumPileElesAboveSurface = r.Next(1, 10);
			plDoc.m_intNumPierBeamElements = r.Next(1, 10);
            // Fixed count of 10, independent of model size, so these four arrays need at least 10
            // entries.
            for (int i = 0; i < 10; i++)
            {
                // Lengths lie in [0.01, 100.01). Index 0 is drawn here but replaced after the
                // loop.
                plDoc.m_dbHoriLayerLength[i] = r.NextDouble()*100 + 0.01;
                plDoc.m_intHoriNumLayers[i] = r.Next(1, 10);
                plDoc.m_blHoriUniform[i] = r.Next(0, 2) == 1;
                plDoc.m_dbHoriTopLayerSize[i] = r.NextDouble()* 1.0 + 0.01;
            }
            // Runs after the loop so that its value survives: the first horizontal layer length
            // becomes half the pile diameter. A diameter of 12.34 gives 6.17, and a diameter
            // truncated to 0 gives 0.
            plDoc.m_dbHoriLayerLength[0] = plDoc.m_dbPileDiameter / 2;
            // Layer count is 1 through 9; the top layer size lies in [0.01, 1.01).
            plDoc.m_intOutermostZone_HoriNumLayers = r.Next(1, 10);
            plDoc.m_blOutermostZone_HoriUniform = r.Next(0, 2) == 1;
            plDoc.m_dbOutermostZone_HoriTopLayerSize = r.NextDouble() * 1.0 + 0.01;

            // Next(2, 10) gives 2 through 9 layers between piles, so there are always at least
            // two.
            plDoc.m_intNumLayersBtwnPilesX = r.Next(2, 10);
            plDoc.m_intNumLayersBtwnPilesY = r.Next(2, 10);
            plDoc.m_dbRatioAdjEleSizeToDstX = r.NextDouble()*1.0 + 0.01;
            plDoc.m_dbRatioAdjEleSizeToDstY = r.NextDouble()*1.0 + 0.01;
            for (int i = 0; i < 10; i++)
            {
                // These X lengths lie in [0, 100) with no offset, so they can be 0, unlike the Y
                // lengths below.
                plDoc.m_dbHoriLayerLengthX[i] = r.NextDouble()*100;
                plDoc.m_intHoriNumLayersX[i] = r.Next(1, 10);
                plDoc.m_blHoriUniformX[i] = r.Next(0, 2) == 1;
                plDoc.m_dbHoriTopLayerSizeX[i] = r.NextDouble()*1.0 + 0.01;
            }

            plDoc.m_blUseHoriParaXForY = r.Next(0, 2) == 1;
            // The Y-direction loop runs to model size while the X loop stops at 10, so these Y
            // arrays must hold model-size entries.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_dbHoriLayerLengthY[i] = r.NextDouble() * 100 + 0.01;
                plDoc.m_intHoriNumLayersY[i] = r.Next(1, 10);
                plDoc.m_blHoriUniformY[i] = r.Next(0, 2) == 1;
                plDoc.m_dbHoriTopLayerSizeY[i] = r.NextDouble() * 1.0 + 0.01;
            }

            // Vertical layer settings for each index up to model size: 1 through 9 layers and a
            // top size in [0.01, 1.01).
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_intNumLayers[i] = r.Next(1, 10);
                plDoc.m_blUniform[i] = r.Next(0, 2) == 1;
                plDoc.m_dbTopLayerSize[i] = r.NextDouble() * 1.0 + 0.01;
            }

            plDoc.m_blRescaleMesh = r.Next(0, 2) == 1;
            // Model length and width lie in [1000, 1001000).
            plDoc.m_dbModelLength = r.NextDouble() * 1E6 + 1000;
            plDoc.m_dbModelWidth = r.NextDouble() * 1E6 + 1000;

            plDoc.m_intBoundaryConditionType = r.Next(0, 2);
            // Bedrock option is 0 through 3.
            plDoc.m_intBedrock = r.Next(0, 4);
            plDoc.m_blFixedVert = r.Next(0, 2) == 1;
            plDoc.m_blUrockAsBottom = r.Next(0, 2) == 1;
            plDoc.m_dbUrockMassDensity = r.NextDouble() * 100;
            plDoc.m_dbUrockShearWaveVelocity = r.NextDouble() * 10000;
            // Both inclinations lie in [0, 20).
            plDoc.m_dbSurfaceInclination = r.NextDouble() * 20;
            plDoc.m_dbModelInclination = r.NextDouble() * 20;

            plDoc.m_blRemovePileAndRigidLinks = r.Next(0, 2) == 1;
            plDoc.m_blRemovePileCap = r.Next(0, 2) == 1;
            // Rigid link stiffness lies in [1000, 1001000).
            plDoc.m_dbRigidLinkStiffness = r.NextDouble() * 1E6 + 1000;
            plDoc.m_dbPileRadiusExpansion = r.NextDouble() * 100;

            // Next(0, 1) makes the damping type always 0.
            plDoc.m_intDampingType = r.Next(0, 1);
            plDoc.m_intTangentType = r.Next(0, 2);
            plDoc.m_blByDampingRatios = r.Next(0, 2) == 1;
            plDoc.m_dbDampingratio1 = r.NextDouble() * 1;
            plDoc.m_dbDampingratio2 = r.NextDouble() * 1;
            // Frequencies lie in [0.1, 10.1), so they are never zero.
            plDoc.m_dbFrequency1 = r.NextDouble() * 10 + 0.1;
            plDoc.m_dbFrequency2 = r.NextDouble() * 10 + 0.1;
            plDoc.m_dbAm = r.NextDouble() * 1;
            plDoc.m_dbAk = r.NextDouble() * 1;
            plDoc.m_dbDampingRatio = r.NextDouble() * 1;

            // Both of these are always 0 because Next(0, 1) has only one result.
            plDoc.m_intAnalysisType = r.Next(0, 1);
            plDoc.m_intElement94 = r.Next(0, 1);
            plDoc.m_blNoGravityApplied = r.Next(0, 2) == 1;
            plDoc.m_blGlobalElasticMat = r.Next(0, 2) == 1;
            plDoc.m_dbGlobalE = r.NextDouble() * 1E6;
            plDoc.m_dbGlobalK0 = r.NextDouble() * 1E6;
            plDoc.m_blGlobalPermeabilityMat = r.Next(0, 2) == 1;
            plDoc.m_dbGlobalPermH = r.NextDouble() * 99.9999999 + 0.0000001;
            plDoc.m_dbGlobalPermV = r.NextDouble() * 99.9999999 + 0.0000001;

            plDoc.m_blDynamicPushover = r.Next(0, 2) == 1;
            plDoc.m_intPushoverType = r.Next(0, 2);
            plDoc.m_dbSineWaveFrequency = r.NextDouble() * 10 + 0.1;
            plDoc.m_dbSineWaveDuration = r.NextDouble() * 1E6;
            plDoc.m_dbSineWaveSlope = r.NextDouble() * 100;

            plDoc.m_intLoadingAfterward = r.Next(0, 2);
            // Total loading time lies in [1, 51). Steps per cycle are 1 through 99, and increasing
            // steps are 1 through 9.
            plDoc.m_dbTotalLoadingTime = r.NextDouble() * 50 + 1;
            plDoc.m_intNumberOfStepsPerCycle = r.Next(1, 100);
            plDoc.m_intNumberOfIncreasingStepsPerCycle = r.Next(1, 10);
            plDoc.m_dbDynamicPushoverDuration = r.NextDouble() * 100;
            // Both time steps lie in [0.001, 0.101), so they are never zero.
            plDoc.m_dbDynamicPushoverTimeStep = r.NextDouble() * 0.1 + 0.001;
            plDoc.m_dbDynamicTotalComputeTime = r.NextDouble() * 10;
            plDoc.m_dbDynamicPushoverLoadTimeStep = r.NextDouble() * 0.1 + 0.001;

            plDoc.m_blForceBasedPushover = r.Next(0, 2) == 1;
            plDoc.m_dbForceX = r.NextDouble() * 1E6;
            plDoc.m_dbForceY = r.NextDouble() * 1E6;
            plDoc.m_dbForceZ = r.NextDouble() * 1E6;
            plDoc.m_dbMomentX = r.NextDouble() * 1E6;
            plDoc.m_dbMomentY = r.NextDouble() * 1E6;
            plDoc.m_dbMomentZ = r.NextDouble() * 1E6;
            plDoc.m_dbDisplacementX = r.NextDouble() * 1E6;
            plDoc.m_dbDisplacementY = r.NextDouble() * 1E6;
            plDoc.m_dbDisplacementZ = r.NextDouble() * 1E6;
            plDoc.m_dbRotationX = r.NextDouble() * 1E6;
            plDoc.m_dbRotationY = r.NextDouble() * 1E6;
            plDoc.m_dbRotationZ = r.NextDouble() * 1E6;
            plDoc.m_dbSurfaceLoadX = r.NextDouble() * 1E6;
            plDoc.m_dbSurfaceLoadY = r.NextDouble() * 1E6;
            plDoc.m_dbSurfaceLoadZ = r.NextDouble() * 1E6;
            // Applied location is 0 or 1, and the distribution length lies in [0, 1000).
            plDoc.m_intAppliedLocation = r.Next(0, 2);
            plDoc.m_dbDistributionLength = r.NextDouble() * 1000;

            plDoc.m_blInputMotionX = r.Next(0, 2) == 1;
            plDoc.m_blInputMotionY = r.Next(0, 2) == 1;
            plDoc.m_blInputMotionZ = r.Next(0, 2) == 1;

            // Each direction draws a motion index 0 through 8, a frequency in [0.1, 10.1), 1
            // through 9 cycles and a scale factor in [0, 10).
            plDoc.m_intInputMotion = r.Next(0, 9);
            plDoc.m_dbFrequency = r.NextDouble() * 10 + 0.1;
            plDoc.m_intNumberOfCycles = r.Next(1, 10);
            plDoc.m_dbScaleFactor = r.NextDouble() * 10;

            plDoc.m_intInputMotionY = r.Next(0, 9);
            plDoc.m_dbFrequencyY = r.NextDouble() * 10 + 0.1;
            plDoc.m_intNumberOfCyclesY = r.Next(1, 10);
            plDoc.m_dbScaleFactorY = r.NextDouble() * 10;

            plDoc.m_intInputMotionZ = r.Next(0, 9);
            plDoc.m_dbFrequencyZ = r.NextDouble() * 10 + 0.1;
            plDoc.m_intNumberOfCyclesZ = r.Next(1, 10);
            plDoc.m_dbScaleFactorZ = r.NextDouble() * 10;

            plDoc.m_dbFreeVibrationDuration = r.NextDouble() * 10;

            plDoc.m_dbMultiMotion_ScaleFactor = r.NextDouble() * 10;
            plDoc.m_dbMultiMotion_ScaleFactorY = r.NextDouble() * 10;
            plDoc.m_dbMultiMotion_ScaleFactorZ = r.NextDouble() * 10;

            // Always 0, since Next(0, 1) returns only 0.
            plDoc.m_intMultiMotion_ComputeResponseType = r.Next(0, 1);
            plDoc.m_dbMultiMotion_FreeVibrationDuration = r.NextDouble() * 10;
            // Start time is drawn first because the total time on the next line is offset by it.
            plDoc.m_dbComputeStartTime = r.NextDouble() * 1.0;
            // Keeps total time at or above the start time: a start of 0.4 and NextDouble 0.3 give
            // 3 + 0.4 = 3.4.
            plDoc.m_dbMultiMotion_TotalTime = r.NextDouble() * 10 + plDoc.m_dbComputeStartTime;
            // This time step lies in [0, 0.1) and, unlike the pushover steps, can be 0.
            plDoc.m_dbMultiMotion_TimeStep = r.NextDouble() * 0.1;
            // Thread count is 1 through 3.
            plDoc.m_intMultiMotion_numOfThreads = r.Next(1, 4);

            // Called only after every input above has been assigned, and before the moduli
            // derivation below.
            plDoc.CalculateVertHeights();

            // Must follow the model-size parameter loop, because Gmax reads the Rho and Vs drawn
            // there. Unit values other than 0 and 1 would skip both branches and leave Gmax
            // unchanged.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; ++i)
            {
                if (plDoc.m_intUnit == 0)  // set shear modulus of each stiff soil layer
                {
                    // Gmax is Rho times Vs squared. With Rho 2 and Vs 100 this gives 2 * 100 * 100
                    // = 20000.
                    plDoc.m_USand1B_Gmax[i] = plDoc.m_USand1B_Rho[i] * plDoc.m_USand1B_Vs[i] *
                        plDoc.m_USand1B_Vs[i];
                    plDoc.m_UClay2_Gmax[i] = plDoc.m_UClay2_Rho[i] * plDoc.m_UClay2_Vs[i] *
                        plDoc.m_UClay2_Vs[i];
                    plDoc.m_USand2B_Gmax[i] = plDoc.m_USand2B_Rho[i] * plDoc.m_USand2B_Vs[i] *
                        plDoc.m_USand2B_Vs[i];
                }
                else if (plDoc.m_intUnit == 1)
                {
                    // Same product, then divided by 12000.0 and 386.4. With Rho 2 and Vs 100:
                    // 20000 / 12000 / 386.4 ≈ 0.0043133.
                    plDoc.m_USand1B_Gmax[i] = plDoc.m_USand1B_Rho[i] * plDoc.m_USand1B_Vs[i] *
                        plDoc.m_USand1B_Vs[i] / 12000.0 / 386.4;
                    plDoc.m_UClay2_Gmax[i] = plDoc.m_UClay2_Rho[i] * plDoc.m_UClay2_Vs[i] *
                        plDoc.m_UClay2_Vs[i] / 12000.0 / 386.4;
                    plDoc.m_USand2B_Gmax[i] = plDoc.m_USand2B_Rho[i] * plDoc.m_USand2B_Vs[i] *
                        plDoc.m_USand2B_Vs[i] / 12000.0 / 386.4;
                }

                // Bmax = Gmax * (2/3) * (1 + ν) / (1 − 2ν), which needs the Gmax set just above.
                // With Gmax 20000 and ν 0.25: 20000 * 0.6667 * 1.25 / 0.5 ≈ 33333.3. Because ν <
                // 0.49, the denominator never reaches zero.
                plDoc.m_USand1B_Bmax[i] = plDoc.m_USand1B_Gmax[i] * (2.0 / 3.0) * (1.0 + 
                    plDoc.m_USand1B_PoissonsRatio[i]) / (1.0 - 2.0 * plDoc.m_USand1B_PoissonsRatio[i]);
                plDoc.m_UClay2_Bmax[i] = plDoc.m_UClay2_Gmax[i] * (2.0 / 3.0) * (1.0 + 
                    plDoc.m_UClay2_PoissonsRatio[i]) / (1.0 - 2.0 * plDoc.m_UClay2_PoissonsRatio[i]);
                plDoc.m_USand2B_Bmax[i] = plDoc.m_USand2B_Gmax[i] * (2.0 / 3.0) * (1.0 + 
                    plDoc.m_USand2B_PoissonsRatio[i]) / (1.0 - 2.0 * plDoc.m_USand2B_PoissonsRatio[i]);
            }
        }
    }
}
