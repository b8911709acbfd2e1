/*
 * Unpacks the flat, ordered list of strings in plDoc.m_strParam into the typed fields of plDoc,
 * parsing each entry as an int, a double, a 0/1 flag or raw text. A single cursor walks the list
 * front to back, so the order of reads is the storage layout itself, and fixed-count loops consume
 * repeated blocks per soil layer, per model slot and per analysis type. Near the end, entries that
 * may be empty fall back to built-in defaults instead of being parsed. After every field is
 * loaded, derived values are filled in: the inside-pile layer count, the vertical heights through
 * CalculateVertHeights, and Gmax and Bmax for three soil models from density, shear-wave velocity
 * and Poisson's ratio.
 */
using System;


namespace OpenSeesPL
{
    public partial class TransferParams
    {
        //Transfer data from Param[] to variables
        public void TransferFromParam()
        {            
            // i is the one read cursor shared by every statement below, and each read advances it
            // by one. Adding, removing or reordering a single read shifts every later field onto
            // the wrong entry, so any change here must match the code that writes m_strParam in
            // exactly the same order.
            int i = 0;

            // The unit code is read first and is not used again until the final loop, where 0
            // selects the SI formula for Gmax and 1 selects the US formula.
            plDoc.m_intUnit = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intFEAType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(plDoc.m_strParam[i++]);


            plDoc.m_intPileType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbPileDiameter = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileHeightAboveSurface = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileHeightBelowSurface = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbTotalPileLength = Convert.ToDouble(plDoc.m_strParam[i++]);
            // Flags follow one rule throughout: only an entry that parses to exactly 1 gives true;
            // "0", "2" or "-1" all give false, while an empty or non-numeric entry throws instead
            // of giving false.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blFixedHead = true;
            else plDoc.m_blFixedHead = false;
            plDoc.m_dbPileHeadForce = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileHeadNodalMass = Convert.ToDouble(plDoc.m_strParam[i++]);

            // The group counts and spacings are read whether or not the group flag is set, so they
            // always occupy their slots even for a single pile.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blPileGroup = true;
            else plDoc.m_blPileGroup = false;
            plDoc.m_intNumPilesX = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumPilesY = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbGroupSpacingX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbGroupSpacingY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPierHeight = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Four rotation and base flags come first, then the two base rotation values; both
            // values are read no matter what the flags hold.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blNoRotationX = true;
            else plDoc.m_blNoRotationX = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blNoRotationY = true;
            else plDoc.m_blNoRotationY = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blFlexiblePileBaseX = true;
            else plDoc.m_blFlexiblePileBaseX = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blFlexiblePileBaseY = true;
            else plDoc.m_blFlexiblePileBaseY = false;
            plDoc.m_dbPileBaseRotationX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileBaseRotationY = Convert.ToDouble(plDoc.m_strParam[i++]);

            plDoc.m_intBeamElementType = Convert.ToInt32(plDoc.m_strParam[i++]);

            plDoc.m_dbPileE = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileG = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileRou = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileA = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileIy = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileIz = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileJx = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileCrackedAFactor = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileCrackedIyFactor = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileCrackedIzFactor = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileCrackedJxFactor = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Six aggregator-section values, read unconditionally like everything before the tail
            // section.
            plDoc.m_dbAggregatorSectionTangentStiffness = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAggregatorSectionYieldStress = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAggregatorSectionModulusSlope = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAggregatorSectionVYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAggregatorSectionTYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAggregatorSectionPYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            // The cross-section type is read, yet the circular-style bar entries and all the
            // rectangular-column entries after it are always read too, so both layouts keep their
            // slots whatever the type says.
            plDoc.m_intColumnCrossSectionType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intLongitudinalBarSizeNumber = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumLongitudinalBars = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intTransverseBarSizeNumber = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbTransverseBarSpacing = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRecColumnLongitudinalWidth = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRecColumnTransverseWidth = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intRecColumnLongitudinalBarNumber = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intRecColumnNumberOfBars = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intRecColumnTransverseBarNumber = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbRecColumnTransverseReinforcementSpacing = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Nonlinear column settings: the element type, steel percentages, unit weights,
            // strengths and three material type codes.
            plDoc.m_intNonlinearColumnElementType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbLongitudinalSteelPercentage = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbTransverseSteelPercentage = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteelUnitWeight = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteelYieldStrength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbConcreteUnitWeight = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbConcreteUnconfinedStrength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intSteelMaterialType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intCoverMaterialType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intCoreMaterialType = Convert.ToInt32(plDoc.m_strParam[i++]);

            // The first six values are the Steel02-style parameters and the next five are the
            // reinforcing-steel values; both sets are read whatever m_intSteelMaterialType holds.
            plDoc.m_dbSteelYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteelStrainHardeningRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteel02_R0 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteel02_cR1 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteel02_cR2 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSteelStrainLimit = Convert.ToDouble(plDoc.m_strParam[i++]);

            plDoc.m_dbReinforcingSteelUltimateStress = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbReinforcingSteelYoungModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbReinforcingSteelYoungModulusAtInitStrainHardening = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbReinforcingSteelStrainAtInitStrainHardening = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbReinforcingSteelStrainAtPeakStress = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Core concrete parameters, followed by the cover concrete ones, which have one extra
            // entry (m_dbCoverConcreteStrain) at their head.
            plDoc.m_dbCoreConcreteCrushingStrain = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoreConcreteUnloadingRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoreConcreteTensileStrength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoreConcreteTensileSofteningStiffness = Convert.ToDouble(plDoc.m_strParam[i++]);

            plDoc.m_dbCoverConcreteStrain = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoverConcreteCrushingStrain = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoverConcreteUnloadingRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoverConcreteTensileStrength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCoverConcreteTensileSofteningStiffness = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Circular fiber-section discretisation: radii are doubles, while subdivision and bar
            // counts go through Convert.ToInt32, so a text such as "8.0" throws rather than being
            // truncated.
            plDoc.m_dbCircularAreaOfIndividualBar = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCircularCoreExternalRadius = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCircularCoreInternalRadius = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intCircularCoreNumOfSubdivisionsInRadialDirection = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbCircularCoverExternalRadius = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbCircularCoverInternalRadius = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intCircularCoverNumOfSubdivisionsInRadialDirection = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intCircularNumOfReinforcingBars = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbCircularReinforcingRadius = Convert.ToDouble(plDoc.m_strParam[i++]);
            
            // The declared layer count is stored here but does not limit the loop below.
            plDoc.m_dbSoilTotalHeight = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfSoilLayers = Convert.ToInt32(plDoc.m_strParam[i++]);
            // The loop runs to m_intMaximumNumberOfLayers, not to m_intNumberOfSoilLayers, so
            // every layer slot consumes four entries (type, height, residual, distribution type)
            // even when unused. If the maximum were 10, this loop would take 40 entries, whether
            // one layer or ten are in use.
            for (int j = 0; j < plDoc.m_intMaximumNumberOfLayers; j++)
            {
                plDoc.m_intSoilLayerTypes[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_dbSoilLayerHeights[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_dbResidual[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intLayerModulusDistributionType[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
            }

            // Liquefaction flag and water table depth; the depth is read even when the flag is
            // false.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blLiquefactionAnalysis = true;
            else plDoc.m_blLiquefactionAnalysis = false;
            plDoc.m_dbWaterTableDepth = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Pile-zone block: two flags and then seven soil values, nine entries in all, always
            // read.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blEnablePileZone = true;
            else plDoc.m_blEnablePileZone = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blTopLayerSameAsSoil_PileZone = true;
            else plDoc.m_blTopLayerSameAsSoil_PileZone = false;
            plDoc.m_intPileAreaSoilType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbPileAreaResidual = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intPileAreaModulusDistributionType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbPileAreaYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileAreaPoissonsRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileAreaMassDensity = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileAreaPermeability = Convert.ToDouble(plDoc.m_strParam[i++]);

            // The interfacing-layer block follows the same pattern as the pile zone, with the
            // thickness read between the enable flag and the top-layer flag.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blEnableInterfacingLayer = true;
            else plDoc.m_blEnableInterfacingLayer = false;
            plDoc.m_dbInterfacingLayerThickness = Convert.ToDouble(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blTopLayerSameAsSoil_InterfacingLayer = true;
            else plDoc.m_blTopLayerSameAsSoil_InterfacingLayer = false;
            plDoc.m_intInterfacingLayerSoilType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbInterfacingLayerResidual = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intInterfacingLayerModulusDistributionType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbInterfacingLayerYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbInterfacingLayerPoissonsRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbInterfacingLayerMassDensity = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbInterfacingLayerPermeability = Convert.ToDouble(plDoc.m_strParam[i++]);

            // The outermost-zone block mirrors the interfacing-layer block, with the zone
            // thickness in the same position.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blEnableOutermostZone = true;
            else plDoc.m_blEnableOutermostZone = false;
            plDoc.m_dbOutermostZoneThickness = Convert.ToDouble(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blTopLayerSameAsSoil_OutermostZone = true;
            else plDoc.m_blTopLayerSameAsSoil_OutermostZone = false;
            plDoc.m_intOutermostZoneSoilType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbOutermostZoneResidual = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intOutermostZoneModulusDistributionType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbOutermostZoneYoungsModulus = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbOutermostZonePoissonsRatio = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbOutermostZoneMassDensity = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbOutermostZonePermeability = Convert.ToDouble(plDoc.m_strParam[i++]);

            // A single flag with no value attached.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blActivateTensionCutoff = true;
            else plDoc.m_blActivateTensionCutoff = false;

            // Piled-raft settings: one flag, one soil-type code and four extents.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blEnablePiledRaft = true;
            else plDoc.m_blEnablePiledRaft = false;
            plDoc.m_intPiledRaftSoilLayerType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbPiledRaftCapLongExtent = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPiledRaftCapTranExtent = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPiledRaftSoilLongExtent = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPiledRaftSoilTranExtent = Convert.ToDouble(plDoc.m_strParam[i++]);

            // One pass per model slot reads six soil-model records back to back, 20 + 9 + 14 + 6 +
            // 18 + 9 = 76 entries in all. The records are interleaved by slot rather than grouped
            // by model, so with m_intOpenSeesPLModelSize equal to 2 this loop consumes 152
            // entries, and slot 1's USand1A data starts at entry 76 of the loop.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                // USand1A record: 18 doubles, then the backbone flag and the curve text, 20
                // entries in total. Its Gmax and Bmax are taken directly from the list, unlike
                // those of the B-type models.
                plDoc.m_USand1A_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_RefPress[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_PressDependCoeff[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_Gmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_Bmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_FrictionAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_FluidRho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_FluidBulk[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_HoriPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_VertPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_PTAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_c1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_d1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_d2[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_y1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_y2[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1A_y3[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_USand1A_ActivateUBackbone[j] = true;
                else plDoc.m_USand1A_ActivateUBackbone[j] = false;
                // The modulus-reduction curve is stored as the raw text with no conversion, so any
                // string, including an empty one, is accepted here.
                plDoc.m_USand1A_ModulusReductionCurve[j] = plDoc.m_strParam[i++];

                // USand1B record, nine entries. No Gmax or Bmax is read for this model; both are
                // computed at the end from Rho, Vs and PoissonsRatio.
                plDoc.m_USand1B_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_RefPress[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_Vs[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_PressDependCoeff[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_PoissonsRatio[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_FrictionAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand1B_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                // The yield-surface count must be a whole number, because Convert.ToInt32 rejects
                // fractional text.
                plDoc.m_USand1B_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i++]);

                // UClay1 record: 12 doubles, then the backbone flag and the curve text, 14 entries
                // in total.
                plDoc.m_UClay1_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_RefPress[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_PressDependCoeff[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_Gmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_Bmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_FrictionAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_FluidRho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_FluidBulk[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_HoriPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay1_VertPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_UClay1_ActivateUBackbone[j] = true;
                else plDoc.m_UClay1_ActivateUBackbone[j] = false;
                plDoc.m_UClay1_ModulusReductionCurve[j] = plDoc.m_strParam[i++];

                // UClay2 record, six entries; like USand1B, its Gmax and Bmax are derived later
                // rather than read.
                plDoc.m_UClay2_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay2_Vs[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay2_PoissonsRatio[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay2_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay2_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_UClay2_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i++]);

                // USand2A record: 16 doubles, then the flag and the curve text, 18 entries. Its
                // c2, d2 and NYS values are not part of this record; they come from the optional
                // blocks near the end.
                plDoc.m_USand2A_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_RefPress[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_PressDependCoeff[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_Gmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_Bmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_FrictionAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_FluidRho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_FluidBulk[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_HoriPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_VertPerm[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_PTAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_c1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_c3[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_d1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2A_d3[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_USand2A_ActivateUBackbone[j] = true;
                else plDoc.m_USand2A_ActivateUBackbone[j] = false;
                plDoc.m_USand2A_ModulusReductionCurve[j] = plDoc.m_strParam[i++];

                // USand2B record, nine entries, with the same layout as USand1B.
                plDoc.m_USand2B_Rho[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_RefPress[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_Vs[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_PressDependCoeff[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_PoissonsRatio[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_FrictionAngle[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_Rmax[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_USand2B_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
            }

            // Global mesh controls, four integers.
            plDoc.m_intMeshScale = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumSlices = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumPileElesAboveSurface = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumPierBeamElements = Convert.ToInt32(plDoc.m_strParam[i++]);

            // Horizontal mesh parameters per model slot, four entries each. Element 0 of
            // m_intHoriNumLayers is copied into m_intNumLayersInsidePile at the end.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                plDoc.m_dbHoriLayerLength[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intHoriNumLayers[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blHoriUniform[j] = true;
                else plDoc.m_blHoriUniform[j] = false;
                plDoc.m_dbHoriTopLayerSize[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
            }
            // The outermost zone keeps its own horizontal settings, three entries with no layer
            // length.
            plDoc.m_intOutermostZone_HoriNumLayers = Convert.ToInt32(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blOutermostZone_HoriUniform = true;
            else plDoc.m_blOutermostZone_HoriUniform = false;
            plDoc.m_dbOutermostZone_HoriTopLayerSize = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Mesh density between piles in X and Y, followed by the two adjacent-element size
            // ratios.
            plDoc.m_intNumLayersBtwnPilesX = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumLayersBtwnPilesY = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbRatioAdjEleSizeToDstX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRatioAdjEleSizeToDstY = Convert.ToDouble(plDoc.m_strParam[i++]);

            // X-direction horizontal mesh parameters per model slot, four entries each.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                plDoc.m_dbHoriLayerLengthX[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intHoriNumLayersX[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blHoriUniformX[j] = true;
                else plDoc.m_blHoriUniformX[j] = false;
                plDoc.m_dbHoriTopLayerSizeX[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
            }
            // The "use X for Y" flag sits between the X and Y loops, and the Y entries are still
            // read in full when the flag is true.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blUseHoriParaXForY = true;
            else plDoc.m_blUseHoriParaXForY = false;
            // Y-direction horizontal mesh parameters, with the same four-entry layout as the X
            // loop.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                plDoc.m_dbHoriLayerLengthY[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intHoriNumLayersY[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blHoriUniformY[j] = true;
                else plDoc.m_blHoriUniformY[j] = false;
                plDoc.m_dbHoriTopLayerSizeY[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
            }

            // Vertical layering per model slot: three entries each for the layer count, the
            // uniform flag and the top-layer size.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                plDoc.m_intNumLayers[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blUniform[j] = true;
                else plDoc.m_blUniform[j] = false;
                plDoc.m_dbTopLayerSize[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
            }

            // The rescale flag is followed directly by the model geometry.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blRescaleMesh = true;
            else plDoc.m_blRescaleMesh = false;

            // Model size, boundary and bedrock codes, two flags, the rock properties and the two
            // inclinations, ten entries in total.
            plDoc.m_dbModelLength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbModelWidth = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intBoundaryConditionType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intBedrock = Convert.ToInt32(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blFixedVert = true;
            else plDoc.m_blFixedVert = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blUrockAsBottom = true;
            else plDoc.m_blUrockAsBottom = false;
            plDoc.m_dbUrockMassDensity = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbUrockShearWaveVelocity = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSurfaceInclination = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbModelInclination = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Two removal flags, each with no value attached.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blRemovePileAndRigidLinks = true;
            else plDoc.m_blRemovePileAndRigidLinks = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blRemovePileCap = true;
            else plDoc.m_blRemovePileCap = false;

            // Rigid-link stiffness, radius expansion and damping configuration codes.
            plDoc.m_dbRigidLinkStiffness = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbPileRadiusExpansion = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intDampingType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intTangentType = Convert.ToInt32(plDoc.m_strParam[i++]);
            // Both damping-ratio/frequency pairs and the direct Am/Ak coefficients are read
            // whatever the flag holds, so all six values are always present in the list.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blByDampingRatios = true;
            else plDoc.m_blByDampingRatios = false;
            plDoc.m_dbDampingratio1 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDampingratio2 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbFrequency1 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbFrequency2 = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAm = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbAk = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDampingRatio = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Analysis type and the integer code stored in m_intElement94, followed by the gravity
            // and global elastic flags.
            plDoc.m_intAnalysisType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intElement94 = Convert.ToInt32(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blNoGravityApplied = true;
            else plDoc.m_blNoGravityApplied = false;
            // Each global-material flag is followed by its own two values, which are read even
            // when the flag is false.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blGlobalElasticMat = true;
            else plDoc.m_blGlobalElasticMat = false;
            plDoc.m_dbGlobalE = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbGlobalK0 = Convert.ToDouble(plDoc.m_strParam[i++]);
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blGlobalPermeabilityMat = true;
            else plDoc.m_blGlobalPermeabilityMat = false;
            plDoc.m_dbGlobalPermH = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbGlobalPermV = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Six output-selection flags. The last two go into fields named with a db prefix that
            // nevertheless hold bools.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blIncludeSoilStress = true;
            else plDoc.m_blIncludeSoilStress = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blIncludeSoilAcceleration = true;
            else plDoc.m_blIncludeSoilAcceleration = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blIncludeSoilDisplacement = true;
            else plDoc.m_blIncludeSoilDisplacement = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blIncludePorePressure = true;
            else plDoc.m_blIncludePorePressure = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_dbIncludeResponseProfiles = true;
            else plDoc.m_dbIncludeResponseProfiles = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_dbIncludeLinkResponses = true;
            else plDoc.m_dbIncludeLinkResponses = false;

            // Dynamic pushover settings; m_strUPushInfo is stored as raw text, like the curve
            // strings.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blDynamicPushover = true;
            else plDoc.m_blDynamicPushover = false;
            plDoc.m_intPushoverType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbSineWaveFrequency = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSineWaveDuration = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSineWaveSlope = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intLoadingAfterward = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_strUPushInfo = plDoc.m_strParam[i++];
            plDoc.m_dbTotalLoadingTime = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfStepsPerCycle = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfIncreasingStepsPerCycle = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbDynamicPushoverDuration = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDynamicPushoverTimeStep = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDynamicTotalComputeTime = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDynamicPushoverLoadTimeStep = Convert.ToDouble(plDoc.m_strParam[i++]);

            // Force-based pushover: after the flag come 15 doubles in X/Y/Z triples (force,
            // moment, displacement, rotation and surface load), then the location code, the
            // distribution length and the raw profile text.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blForceBasedPushover = true;
            else plDoc.m_blForceBasedPushover = false;
            plDoc.m_dbForceX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbForceY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbForceZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMomentX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMomentY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMomentZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDisplacementX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDisplacementY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbDisplacementZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRotationX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRotationY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbRotationZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSurfaceLoadX = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSurfaceLoadY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbSurfaceLoadZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intAppliedLocation = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbDistributionLength = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_strPushoverProfile = plDoc.m_strParam[i++];

            // Three direction flags, then one motion block per direction. Each block has five
            // entries ending in a raw text (type, frequency, cycles, scale, text), in X, Y, Z
            // order.
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blInputMotionX = true;
            else plDoc.m_blInputMotionX = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blInputMotionY = true;
            else plDoc.m_blInputMotionY = false;
            if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blInputMotionZ = true;
            else plDoc.m_blInputMotionZ = false;
            plDoc.m_intInputMotion = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbFrequency = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfCycles = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbScaleFactor = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_strUShake = plDoc.m_strParam[i++];            
            plDoc.m_intInputMotionY = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbFrequencyY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfCyclesY = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbScaleFactorY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_strUShakeY = plDoc.m_strParam[i++];
            plDoc.m_intInputMotionZ = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbFrequencyZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intNumberOfCyclesZ = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbScaleFactorZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_strUShakeZ = plDoc.m_strParam[i++];
            // Free-vibration duration, then the multi-motion settings; the motion folder is raw
            // text and the thread count is an integer.
            plDoc.m_dbFreeVibrationDuration = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_strMultiMotion_motionFolder = plDoc.m_strParam[i++];
            plDoc.m_dbMultiMotion_ScaleFactor = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMultiMotion_ScaleFactorY = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMultiMotion_ScaleFactorZ = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intMultiMotion_ComputeResponseType = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbMultiMotion_FreeVibrationDuration = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbComputeStartTime = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbMultiMotion_TotalTime = Convert.ToDouble(plDoc.m_strParam[i++]);            
            plDoc.m_dbMultiMotion_TimeStep = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intMultiMotion_numOfThreads = Convert.ToInt32(plDoc.m_strParam[i++]);

            // The solver step settings repeat once per analysis type, 12 entries each, read in the
            // order tol1, iter1, num1, dt1, num2, dt2, tol3, iter3, num3, dt3, tol4, iter4.
            for (int j = 0; j < plDoc.m_intNumAnalysisTypes; j++)
            {
                plDoc.m_dbOStestTol1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intOStestNumIter1[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_intOSanalyzeNum1[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_dbOStestDt1[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intOSanalyzeNum2[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_dbOStestDt2[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_dbOStestTol3[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intOStestNumIter3[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_intOSanalyzeNum3[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                plDoc.m_dbOStestDt3[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_dbOStestTol4[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                plDoc.m_intOStestNumIter4[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
            }
            // A single extra step count outside the per-type loop.
            plDoc.m_intOSanalyzeNum3A = Convert.ToInt32(plDoc.m_strParam[i++]);

            // Horizontal-gravity step settings, then integer codes for the OpenSees algorithm,
            // constraints, integrator, numberer, system and test, then their numeric parameters.
            plDoc.m_intOSanalyzeNum_HoriGrav1 = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOSanalyzeNum_HoriGrav2 = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbOStestDt_HoriGrav = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_algorithm = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_constraints = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_integrator = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_numberer = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_system = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_test = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbOpenSees_alphaMP = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbOpenSees_alphaSP = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_dbOpenSees_gamma = Convert.ToDouble(plDoc.m_strParam[i++]);
            plDoc.m_intOpenSees_maxNumIter = Convert.ToInt32(plDoc.m_strParam[i++]);
            plDoc.m_dbOpenSees_tol = Convert.ToDouble(plDoc.m_strParam[i++]);


            // From here on, entries are checked for an empty string before parsing. An empty entry
            // gives a fixed default instead of the FormatException that Convert would throw on "",
            // so lists whose trailing entries are blank still load.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_blNonUPFormulation = false;
            else plDoc.m_blNonUPFormulation = (Convert.ToInt32(plDoc.m_strParam[i]) == 1);
            i++;

            // An empty time-step entry gives 0.01; otherwise the text is parsed as a double.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_dbComputationTimeStep = 0.01;
            else plDoc.m_dbComputationTimeStep = Convert.ToDouble(plDoc.m_strParam[i]);
            i++;

            // Soil-pile springs default to false when the entry is empty.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_blSoilPileSprings = false;
            else plDoc.m_blSoilPileSprings = (Convert.ToInt32(plDoc.m_strParam[i]) == 1);
            i++;

            // Unlike the flags around it, an empty soil-strain entry means true, so strain output
            // is on unless an explicit value other than 1 is stored.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_blIncludeSoilStrain = true;
            else plDoc.m_blIncludeSoilStrain = (Convert.ToInt32(plDoc.m_strParam[i]) == 1);
            i++;

            //m_blFixedVertGrav
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_blFixedVertGrav = false;
            else if (Convert.ToInt32(plDoc.m_strParam[i]) == 1) plDoc.m_blFixedVertGrav = true;
            else plDoc.m_blFixedVertGrav = false;
            i++;

            // Yield-surface counts for USand1A, UClay1 and USand2A are stored model by model, one
            // full loop per model, not interleaved by slot as in the main soil loop. With two
            // slots this takes six entries, and each empty entry gives 20.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_USand1A_NYS[j] = 20;
                else plDoc.m_USand1A_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i]);
                i++;
            }
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_UClay1_NYS[j] = 20;
                else plDoc.m_UClay1_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i]);
                i++;
            }
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_USand2A_NYS[j] = 20;
                else plDoc.m_USand2A_NYS[j] = Convert.ToInt32(plDoc.m_strParam[i]);
                i++;
            }
            // An empty output-interval entry gives 1.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_intOutputInterval = 1;
            else plDoc.m_intOutputInterval = Convert.ToInt32(plDoc.m_strParam[i]);
            i++;

            // The shear-beam entry both sets the flag and decides the block size. When it is
            // empty, only that one entry is consumed and each slot gets 2 layers, non-uniform,
            // with a top size of 1.0. When it is present, 1 + 3 per slot entries are read, 7 for
            // two slots.
            if (plDoc.m_strParam[i].Length == 0)
            {
                plDoc.m_blShearBeamAnalysis = false;
                i++;
                for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
                {
                    plDoc.m_intShearBeamNumLayers[j] = 2;
                    plDoc.m_blShearBeamUniform[j] = false;
                    plDoc.m_dbShearBeamTopLayerSize[j] = 1.0;
                }
            }
            else
            {
                plDoc.m_blShearBeamAnalysis = (Convert.ToInt32(plDoc.m_strParam[i]) == 1);
                i++;
                for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
                {
                    // Non-empty path: each slot holds the layer count, the uniform flag and the
                    // top-layer size, in that order.
                    plDoc.m_intShearBeamNumLayers[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                    if (Convert.ToInt32(plDoc.m_strParam[i++]) == 1) plDoc.m_blShearBeamUniform[j] = true;
                    else plDoc.m_blShearBeamUniform[j] = false;
                    plDoc.m_dbShearBeamTopLayerSize[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                }
            }

            // A non-empty first entry means four raw strings follow in the order system, system
            // parameters, algorithm, algorithm parameters. An empty one selects SparseSYM and
            // ModifiedNewton with empty parameter strings. These text settings are kept separately
            // from the integer codes read earlier.
            if (plDoc.m_strParam[i].Length == 0)
            {
                plDoc.m_strOpenSeesSystem         = "SparseSYM";
                plDoc.m_strOpenSeesSystemParams   = "";
                plDoc.m_strOpenSeesAlgorithm      = "ModifiedNewton";
                plDoc.m_strOpenSeesAlgorithmParams= "";
            }
            else
            {
                plDoc.m_strOpenSeesSystem           = plDoc.m_strParam[i++];
                plDoc.m_strOpenSeesSystemParams     = plDoc.m_strParam[i++];
                plDoc.m_strOpenSeesAlgorithm        = plDoc.m_strParam[i++];
                plDoc.m_strOpenSeesAlgorithmParams  = plDoc.m_strParam[i++];
            }

            // USand1A cohesion is read per slot, and an empty entry gives 0.3.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_USand1A_Cohesion[j] = 0.3;
                else plDoc.m_USand1A_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i]);
                i++;
            }            

            // USand2A cohesion is read per slot, and an empty entry gives 0.1.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_USand2A_Cohesion[j] = 0.1;
                else plDoc.m_USand2A_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i]);
                i++;
            }
            // The built-in sand default depends on the slot index: slots 0, 1 and 2 get 0.2 and
            // every later slot gets 0.3. With four slots and all entries empty, the result is 0.2,
            // 0.2, 0.2, 0.3.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0)
                {
                    if (j <= 2) plDoc.m_builtinSand_Cohesion[j] = 0.2;
                    else plDoc.m_builtinSand_Cohesion[j] = 0.3;
                }
                else plDoc.m_builtinSand_Cohesion[j] = Convert.ToDouble(plDoc.m_strParam[i]);
                i++;
            }
            // Per slot, a non-empty first entry starts a seven-entry USand2A block: c2, d2, the
            // advanced flag, dTmax, vVucetic, the contraction-rule flag and peakShear. An empty
            // one gives c2 5.0, d2 3.0, advanced and contraction rule off, vVucetic 3.8, and zeros
            // for dTmax and peakShear.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0)
                {
                    plDoc.m_USand2A_c2[j] = 5.0;
                    plDoc.m_USand2A_d2[j] = 3.0;
                    plDoc.m_USand2A_Advanced[j] = false;
                    plDoc.m_USand2A_AdvancedPar_dTmax[j] = 0;
                    plDoc.m_USand2A_AdvancedPar_vVucetic[j] = 3.8;
                    plDoc.m_USand2A_AdvancedPar_ContractionRule2[j] = false;
                    plDoc.m_USand2A_AdvancedPar_peakShear[j] = 0;
                }
                else
                {
                    plDoc.m_USand2A_c2[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                    plDoc.m_USand2A_d2[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                    // Both advanced flags follow the same rule as elsewhere: only the parsed value
                    // 1 sets them true.
                    plDoc.m_USand2A_Advanced[j] = (Convert.ToInt32(plDoc.m_strParam[i++]) == 1);
                    // dTmax is parsed with Convert.ToInt32, so its text must be a whole number; a
                    // value such as "0.5" throws FormatException.
                    plDoc.m_USand2A_AdvancedPar_dTmax[j] = Convert.ToInt32(plDoc.m_strParam[i++]);
                    plDoc.m_USand2A_AdvancedPar_vVucetic[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                    plDoc.m_USand2A_AdvancedPar_ContractionRule2[j] = (Convert.ToInt32(plDoc.m_strParam[i++]) == 1);
                    plDoc.m_USand2A_AdvancedPar_peakShear[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
                }
            }
            // The impervious-surface flag defaults to false when its entry is empty.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_blImperviousGroundSurface = false;
            else plDoc.m_blImperviousGroundSurface = (Convert.ToInt32(plDoc.m_strParam[i++]) == 1);
            // The residual shear for USand2A is read per slot, and an empty entry gives 0.0.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                if (plDoc.m_strParam[i].Length == 0) plDoc.m_USand2A_AdvancedPar_ResidualShear[j] = 0.0;
                else plDoc.m_USand2A_AdvancedPar_ResidualShear[j] = Convert.ToDouble(plDoc.m_strParam[i++]);
            }
            // The mass-matrix code defaults to 0 when its entry is empty.
            if (plDoc.m_strParam[i].Length == 0) plDoc.m_intMassMatrix = 0;
            else plDoc.m_intMassMatrix = Convert.ToInt32(plDoc.m_strParam[i++]);

            // The number of layers inside the pile is not stored in the list; it is taken from the
            // first slot of the horizontal mesh data. If m_intHoriNumLayers[0] was read as 4, the
            // pile interior gets 4 layers.
            plDoc.m_intNumLayersInsidePile = plDoc.m_intHoriNumLayers[0];
            // Called only after every field has been loaded, so whatever it reads reflects the
            // values just transferred rather than earlier ones.
            plDoc.CalculateVertHeights();

            // The B-type sand and UClay2 models have no stored Gmax or Bmax, so both are rebuilt
            // here for every slot from the density, shear-wave velocity and Poisson's ratio just
            // read.
            for (int j = 0; j < plDoc.m_intOpenSeesPLModelSize; j++)
            {
                // The SI formula is Gmax = Rho * Vs * Vs; for example, Rho 2.0 and Vs 100 give
                // 20000. If m_intUnit is neither 0 nor 1, Gmax is left as it was, but Bmax below
                // is still recomputed from it.
                if (plDoc.m_intUnit == 0) // SI
                {
                    plDoc.m_USand1B_Gmax[j] = plDoc.m_USand1B_Rho[j] * plDoc.m_USand1B_Vs[j] * plDoc.m_USand1B_Vs[j];
                    plDoc.m_UClay2_Gmax[j] = plDoc.m_UClay2_Rho[j] * plDoc.m_UClay2_Vs[j] * plDoc.m_UClay2_Vs[j];
                    plDoc.m_USand2B_Gmax[j] = plDoc.m_USand2B_Rho[j] * plDoc.m_USand2B_Vs[j] * plDoc.m_USand2B_Vs[j];
                }
                else if (plDoc.m_intUnit == 1) // US
                {
                    // The US formula takes the same product and divides it by 12000.0 and then by
                    // 386.4. For example, Rho 120 and Vs 600 give 43,200,000, then 3600 after the
                    // first division, then about 9.317.
                    plDoc.m_USand1B_Gmax[j] = plDoc.m_USand1B_Rho[j] * plDoc.m_USand1B_Vs[j] * plDoc.m_USand1B_Vs[j] / 12000.0 / 386.4;
                    plDoc.m_UClay2_Gmax[j] = plDoc.m_UClay2_Rho[j] * plDoc.m_UClay2_Vs[j] * plDoc.m_UClay2_Vs[j] / 12000.0 / 386.4;
                    plDoc.m_USand2B_Gmax[j] = plDoc.m_USand2B_Rho[j] * plDoc.m_USand2B_Vs[j] * plDoc.m_USand2B_Vs[j] / 12000.0 / 386.4;
                }
                // Bmax = Gmax * 2(1 + v) / (3(1 - 2v)), the usual link between the shear and bulk
                // moduli through Poisson's ratio v. For v = 0.3 the factor is (2/3) * 1.3 / 0.4,
                // about 2.167, so a Gmax of 20000 gives about 43333. For v = 0.5 the divisor is
                // zero, and a positive Gmax gives double infinity.
                plDoc.m_USand1B_Bmax[j] = plDoc.m_USand1B_Gmax[j] * (2.0 / 3.0) * (1.0 + plDoc.m_USand1B_PoissonsRatio[j]) / (1.0 - 2.0 * plDoc.m_USand1B_PoissonsRatio[j]);
                plDoc.m_UClay2_Bmax[j] = plDoc.m_UClay2_Gmax[j] * (2.0 / 3.0) * (1.0 + plDoc.m_UClay2_PoissonsRatio[j]) / (1.0 - 2.0 * plDoc.m_UClay2_PoissonsRatio[j]);
                plDoc.m_USand2B_Bmax[j] = plDoc.m_USand2B_Gmax[j] * (2.0 / 3.0) * (1.0 + plDoc.m_USand2B_PoissonsRatio[j]) / (1.0 - 2.0 * plDoc.m_USand2B_PoissonsRatio[j]);
            }
        }
    };
} // End Of namespace OpenSeesPL
