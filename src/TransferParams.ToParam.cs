/*
 * Flattens the whole model definition held in plDoc's fields into the string array
 * plDoc.m_strParam, one value per slot, in a fixed order starting at slot 0. One cursor, Index, is
 * advanced after every write, so a value's slot is set only by how many writes come before it,
 * including the loops whose lengths come from plDoc.m_intMaximumNumberOfLayers,
 * plDoc.m_intOpenSeesPLModelSize and plDoc.m_intNumAnalysisTypes. Integers are written with the
 * "d" format, doubles with "g", booleans as "1" or "0", and text values through "{0}" or by direct
 * assignment. No write depends on a flag's value, and m_strParam must already hold enough slots
 * for every write when TransferToParam is called.
 */
using System;

namespace OpenSeesPL
{
    public partial class TransferParams
    {
        // Entire Procedure
        public void TransferToParam()
        {

            // Index is the write cursor for the whole method. Every write uses the current Index
            // and then adds one, so adding, removing or moving a single write shifts the slot of
            // every value after it by one.
            int Index;
            Index = 0;
            // Slot 0. "{0:d}" renders an int as plain decimal digits with a leading minus sign
            // when negative, e.g. 2 gives "2" and -1 gives "-1". None of the String.Format calls
            // in this method pass a format provider, so each uses the current culture.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intUnit);
            Index = Index + 1;
            // Slots 1 to 3 hold three more integers in "d" form. Nothing here checks their range;
            // whatever the fields hold is written.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intFEAType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfNaturalFrequencies);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intPileType);
            Index = Index + 1;
            // "{0:g}" on a double uses the general format: fixed-point for ordinary magnitudes and
            // scientific notation for very small or very large ones, e.g. 0.6 gives "0.6" but
            // 0.00001 gives "1E-05". The decimal separator follows the current culture, so 0.6 is
            // written as "0,6" under a culture that uses a comma.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileDiameter);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileHeightAboveSurface);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileHeightBelowSurface);
            Index = Index + 1;
            // Slot 7. The total length is written as its own value after the two heights in slots
            // 5 and 6, and this method does not derive it from them.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbTotalPileLength);
            Index = Index + 1;
            // Slot 8. Booleans in this first block become "1" or "0" through an if/else. Later
            // blocks produce the same text with a ternary passed to "{0:d}", so the two forms are
            // interchangeable in the output.
            if (plDoc.m_blFixedHead == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            // Slots 9 and 10, both doubles in general format.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileHeadForce);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileHeadNodalMass);
            Index = Index + 1;
            // Slot 11. The pile counts and spacings in slots 12 to 15 are written whether or not
            // this flag is set, so the slot positions never depend on the value of a flag.
            if (plDoc.m_blPileGroup == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            // Counts go out as integers and spacings as doubles, in X then Y order for both pairs.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumPilesX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumPilesY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGroupSpacingX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGroupSpacingY);
            Index = Index + 1;
            // Slot 16.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPierHeight);
            Index = Index + 1;
            // Slots 17 to 20 hold four flags in the order rotation-X, rotation-Y, flexible-base-X,
            // flexible-base-Y. Each if/else writes exactly one slot before the shared increment
            // that follows it.
            if (plDoc.m_blNoRotationX == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            if (plDoc.m_blNoRotationY == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            if (plDoc.m_blFlexiblePileBaseX == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            if (plDoc.m_blFlexiblePileBaseY == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            // Slots 21 and 22 are written even when the flexible-base flags above are "0".
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileBaseRotationX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileBaseRotationY);
            Index = Index + 1;
            // Slot 23.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intBeamElementType);
            Index = Index + 1;
            // Slots 24 to 30 take the seven section properties in the order E, G, Rou, A, Iy, Iz,
            // Jx.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileE);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileG);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileRou);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileA);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileIy);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileIz);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileJx);
            Index = Index + 1;
            // Slots 31 to 34 hold the cracked factors in the same A, Iy, Iz, Jx order as the
            // section properties just before them.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileCrackedAFactor);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileCrackedIyFactor);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileCrackedIzFactor);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileCrackedJxFactor);
            Index = Index + 1;
            // Slots 35 to 40 hold six doubles for the Aggregator section.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionTangentStiffness);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionYieldStress);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionModulusSlope);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionVYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionTYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAggregatorSectionPYoungsModulus);
            Index = Index + 1;
            // Slots 41 to 52 describe the column section, mixing integers in "d" form with doubles
            // in "g" form. A reader of the array must know which slots are integral.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intColumnCrossSectionType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intLongitudinalBarSizeNumber);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumLongitudinalBars);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intTransverseBarSizeNumber);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbTransverseBarSpacing);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRecColumnLongitudinalWidth);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRecColumnTransverseWidth);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intRecColumnLongitudinalBarNumber);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intRecColumnNumberOfBars);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intRecColumnTransverseBarNumber);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRecColumnTransverseReinforcementSpacing);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNonlinearColumnElementType);
            Index = Index + 1;
            // Slots 53 to 58.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbLongitudinalSteelPercentage);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbTransverseSteelPercentage);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteelUnitWeight);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteelYieldStrength);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbConcreteUnitWeight);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbConcreteUnconfinedStrength);
            Index = Index + 1;
            // Slots 59 to 61 hold the three material-type integers in the order steel, cover,
            // core.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intSteelMaterialType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCoverMaterialType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCoreMaterialType);
            Index = Index + 1;
            // Slots 62 to 67.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteelYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteelStrainHardeningRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteel02_R0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteel02_cR1);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteel02_cR2);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSteelStrainLimit);
            Index = Index + 1;

            // Slots 68 to 72 hold the reinforcing-steel values.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbReinforcingSteelUltimateStress);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbReinforcingSteelYoungModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbReinforcingSteelYoungModulusAtInitStrainHardening);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbReinforcingSteelStrainAtInitStrainHardening);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbReinforcingSteelStrainAtPeakStress);
            Index = Index + 1;
            // Slots 73 to 76 hold the four core-concrete values.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoreConcreteCrushingStrain);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoreConcreteUnloadingRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoreConcreteTensileStrength);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoreConcreteTensileSofteningStiffness);
            Index = Index + 1;
            // Slots 77 to 81 hold five cover-concrete values, one more than the core group above.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoverConcreteStrain);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoverConcreteCrushingStrain);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoverConcreteUnloadingRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoverConcreteTensileStrength);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCoverConcreteTensileSofteningStiffness);
            Index = Index + 1;
            // Slots 82 to 92 describe the circular section. The subdivision counts and bar count
            // are integers, and the areas and radii are doubles.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularAreaOfIndividualBar);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularCoreExternalRadius);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularCoreInternalRadius);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCircularCoreNumOfSubdivisionsInRadialDirection);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularCoverExternalRadius);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularCoverInternalRadius);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCircularCoverNumOfSubdivisionsInRadialDirection);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intCircularNumOfReinforcingBars);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbCircularReinforcingRadius);
            Index = Index + 1;
            // Slot 93.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSoilTotalHeight);
            Index = Index + 1;
            // Slot 94, the last fixed slot before the first loop. The count written here does not
            // control the loop that follows.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfSoilLayers);
            Index = Index + 1;
            // The loop starts at slot 95 and writes four slots per layer: type, height, residual
            // and modulus distribution type, interleaved layer by layer. It runs
            // m_intMaximumNumberOfLayers times, not m_intNumberOfSoilLayers times, so unused
            // layers are still emitted and the block length stays fixed for a given maximum. With
            // a maximum of 3 it fills slots 95 to 106. Each of the four per-layer collections must
            // hold at least that many elements.
            for (int i = 0; i < plDoc.m_intMaximumNumberOfLayers; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intSoilLayerTypes[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSoilLayerHeights[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbResidual[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intLayerModulusDistributionType[i]);
                Index = Index + 1;
            }
            // This write lands at slot 95 + 4 × m_intMaximumNumberOfLayers, e.g. slot 107 for a
            // maximum of 3. From here on, slot numbers depend on that maximum.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blLiquefactionAnalysis ? 1 : 0);
            Index = Index + 1;
            // The water table depth is written even when the liquefaction flag is "0".
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbWaterTableDepth);
            Index = Index + 1;
            // The pile-zone group has nine slots: enable flag, same-as-soil flag, soil type,
            // residual, distribution type, then Young's modulus, Poisson's ratio, mass density and
            // permeability.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blEnablePileZone ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blTopLayerSameAsSoil_PileZone ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intPileAreaSoilType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileAreaResidual);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intPileAreaModulusDistributionType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileAreaYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileAreaPoissonsRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileAreaMassDensity);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileAreaPermeability);
            Index = Index + 1;
            // The interfacing-layer group repeats the pile-zone sequence but inserts its thickness
            // right after the enable flag, giving ten slots.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blEnableInterfacingLayer ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerThickness);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blTopLayerSameAsSoil_InterfacingLayer ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intInterfacingLayerSoilType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerResidual);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intInterfacingLayerModulusDistributionType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerPoissonsRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerMassDensity);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbInterfacingLayerPermeability);
            Index = Index + 1;
            // The outermost-zone group follows the same ten-slot pattern as the interfacing layer,
            // with its thickness second.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blEnableOutermostZone ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZoneThickness);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blTopLayerSameAsSoil_OutermostZone ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOutermostZoneSoilType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZoneResidual);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOutermostZoneModulusDistributionType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZoneYoungsModulus);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZonePoissonsRatio);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZoneMassDensity);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZonePermeability);
            Index = Index + 1;
            // The next two writes are single "1"/"0" flags.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blActivateTensionCutoff ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blEnablePiledRaft ? 1 : 0);
            Index = Index + 1;
            // This value is an integer formatted with "{0:g}". For an integer the general format
            // gives the same digits as "d", e.g. 3 gives "3".
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_intPiledRaftSoilLayerType);
            Index = Index + 1;
            // Four extents follow as doubles in the order cap-long, cap-tran, soil-long,
            // soil-tran.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPiledRaftCapLongExtent);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPiledRaftCapTranExtent);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPiledRaftSoilLongExtent);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPiledRaftSoilTranExtent);
            Index = Index + 1;
            // The loop starts at slot 133 + 4 × m_intMaximumNumberOfLayers, e.g. slot 145 for a
            // maximum of 3. Each pass writes 76 slots for entry i: 20 for USand1A, 9 for USand1B,
            // 14 for UClay1, 6 for UClay2, 18 for USand2A and 9 for USand2B. All of them are
            // written before the pass for i+1 begins. The same parameter of consecutive entries
            // therefore sits 76 slots apart, and a model size of 2 adds 152 slots.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            { // USand1A 
                // The first 20 writes of each pass hold the USand1A values, starting with Rho.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_Rho[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_RefPress[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_PressDependCoeff[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_Gmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_Bmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_Rmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_FrictionAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_FluidRho[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_FluidBulk[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_HoriPerm[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_VertPerm[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_PTAngle[i]);
                Index = Index + 1;
                // c1, d1, d2, y1, y2 and y3 follow PTAngle in this fixed order.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_c1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_d1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_d2[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_y1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_y2[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_y3[i]);
                Index = Index + 1;
                // A true backbone flag is written as "1" and a false one as "0".
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand1A_ActivateUBackbone[i] ? 1 : 0);
                Index = Index + 1;
                // "{0}" writes the element's ToString text. A null element is written as an empty
                // string, not as null.
                plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_USand1A_ModulusReductionCurve[i]);
                Index = Index + 1;

                // USand1B
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_Rho[i]);
                Index = Index + 1;
                // USand1B ends its nine-slot group with the integer NYS.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_RefPress[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_Vs[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_PressDependCoeff[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_PoissonsRatio[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_Cohesion[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_FrictionAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1B_Rmax[i]);
                Index = Index + 1;
                // Only the USand1B and USand2B NYS values are written inside this loop. The
                // USand1A, UClay1 and USand2A NYS values are appended much later in their own
                // loops.
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand1B_NYS[i]);
                Index = Index + 1;

                // UClay1
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_Rho[i]);
                Index = Index + 1;
                // UClay1 has 14 slots. It follows the USand1A pattern without PTAngle and the
                // c/d/y set, and adds Cohesion after FrictionAngle.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_RefPress[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_PressDependCoeff[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_Gmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_Bmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_Rmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_FrictionAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_Cohesion[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_FluidRho[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_FluidBulk[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_HoriPerm[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay1_VertPerm[i]);
                Index = Index + 1;
                // As with USand1A, the flag and the curve text close the UClay1 group.
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_UClay1_ActivateUBackbone[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_UClay1_ModulusReductionCurve[i]);
                Index = Index + 1;

                // UClay2
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay2_Rho[i]);
                Index = Index + 1;
                // UClay2 has six slots and no reference pressure.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay2_Vs[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay2_PoissonsRatio[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay2_Cohesion[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_UClay2_Rmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_UClay2_NYS[i]);
                Index = Index + 1;

                // USand2A
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_Rho[i]);
                Index = Index + 1;
                // USand2A has 18 slots.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_RefPress[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_PressDependCoeff[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_Gmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_Bmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_Rmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_FrictionAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_FluidRho[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_FluidBulk[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_HoriPerm[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_VertPerm[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_PTAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_c1[i]);
                Index = Index + 1;
                // Only c1, c3, d1 and d3 are written here. USand2A's c2, d2, cohesion and advanced
                // values are written in later loops, so this material's parameters are split
                // across several places in the array.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_c3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_d1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_d3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2A_ActivateUBackbone[i] ? 1 : 0);
                Index = Index + 1;
                // As with USand1A, a null element is written as an empty string.
                plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_USand2A_ModulusReductionCurve[i]);
                Index = Index + 1;

                // USand2B
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_Rho[i]);
                Index = Index + 1;
                // USand2B repeats the nine-slot USand1B layout exactly.
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_RefPress[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_Vs[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_PressDependCoeff[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_PoissonsRatio[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_Cohesion[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_FrictionAngle[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2B_Rmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2B_NYS[i]);
                Index = Index + 1;
            }
            // Four mesh integers are written right after the per-material loop.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intMeshScale);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumSlices);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumPileElesAboveSurface);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumPierBeamElements);
            Index = Index + 1;
            // Four slots per model entry, interleaved by entry: layer length, layer count, uniform
            // flag and top-layer size. A model size of 2 adds 8 slots.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriLayerLength[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intHoriNumLayers[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blHoriUniform[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriTopLayerSize[i]);
                Index = Index + 1;
            }
            // The outermost zone gets only three of those four values, with no layer length.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOutermostZone_HoriNumLayers);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blOutermostZone_HoriUniform ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOutermostZone_HoriTopLayerSize);
            Index = Index + 1;
            // Two integer layer counts are followed by two ratio doubles, in X then Y order.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumLayersBtwnPilesX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumLayersBtwnPilesY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRatioAdjEleSizeToDstX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRatioAdjEleSizeToDstY);
            Index = Index + 1;
            // This is the X-direction version of the four-slot pattern above, with the same field
            // order and interleaving.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriLayerLengthX[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intHoriNumLayersX[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blHoriUniformX[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriTopLayerSizeX[i]);
                Index = Index + 1;
            }
            // This flag sits between the X and Y loops. The Y loop below writes its values
            // whatever the flag holds.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blUseHoriParaXForY ? 1 : 0);
            Index = Index + 1;
            // The Y-direction loop has the same four-slot layout as the X loop.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriLayerLengthY[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intHoriNumLayersY[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blHoriUniformY[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbHoriTopLayerSizeY[i]);
                Index = Index + 1;
            }
            // Three slots per entry: layer count, uniform flag and top-layer size. A model size of
            // 2 adds 6 slots.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumLayers[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blUniform[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbTopLayerSize[i]);
                Index = Index + 1;
            }
            // The rescale flag comes before the model length and width, which are written even
            // when it is "0".
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blRescaleMesh ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbModelLength);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbModelWidth);
            Index = Index + 1;
            // Boundary condition type, followed by the bedrock integer and two flags.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intBoundaryConditionType);
            Index = Index + 1;

            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intBedrock);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blFixedVert ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blUrockAsBottom ? 1 : 0);
            Index = Index + 1;
            // The two rock properties are written whether or not the rock-as-bottom flag is set.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbUrockMassDensity);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbUrockShearWaveVelocity);
            Index = Index + 1;

            // Both inclinations are doubles in general format.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSurfaceInclination);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbModelInclination);
            Index = Index + 1;

            // Two removal flags, then the rigid-link stiffness and the pile radius expansion.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blRemovePileAndRigidLinks ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blRemovePileCap ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRigidLinkStiffness);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbPileRadiusExpansion);
            Index = Index + 1;
            // The damping block is written in this order: type, tangent type, by-ratios flag, two
            // ratios, two frequencies, Am, Ak and a single damping ratio. All ten are written
            // regardless of the flag.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intDampingType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intTangentType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blByDampingRatios ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDampingratio1);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDampingratio2);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFrequency1);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFrequency2);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAm);
            Index = Index + 1;

            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbAk);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDampingRatio);
            Index = Index + 1;
            // Analysis type.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intAnalysisType);
            Index = Index + 1;

            // This integer is followed by the gravity flag and the global elastic and permeability
            // settings. Each value pair is written even when its flag is "0".
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intElement94);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blNoGravityApplied ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blGlobalElasticMat ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGlobalE);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGlobalK0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blGlobalPermeabilityMat ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGlobalPermH);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbGlobalPermV);
            Index = Index + 1;
            // Six output-selection flags follow, each written as "1" or "0".
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blIncludeSoilStress ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blIncludeSoilAcceleration ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blIncludeSoilDisplacement ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blIncludePorePressure ? 1 : 0);
            Index = Index + 1;
            // m_dbIncludeResponseProfiles and the field after it are tested as booleans in the
            // ternary, so they write "1" or "0" like the neighbouring flags.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_dbIncludeResponseProfiles ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_dbIncludeLinkResponses ? 1 : 0);
            Index = Index + 1;

            // The pushover block starts here and runs through the profile text. Every value in it
            // is written regardless of m_blDynamicPushover.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blDynamicPushover ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intPushoverType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSineWaveFrequency);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSineWaveDuration);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSineWaveSlope);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intLoadingAfterward);
            Index = Index + 1;
            // Text goes through "{0}", so a null string becomes an empty slot value rather than
            // null.
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strUPushInfo);
            Index = Index + 1;
            // A run of timing values follows: total loading time, two per-cycle step counts, then
            // four dynamic-pushover durations and time steps.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbTotalLoadingTime);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfStepsPerCycle);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfIncreasingStepsPerCycle);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDynamicPushoverDuration);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDynamicPushoverTimeStep);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDynamicTotalComputeTime);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDynamicPushoverLoadTimeStep);
            Index = Index + 1;
            // Force-based flag.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blForceBasedPushover ? 1 : 0);
            Index = Index + 1;
            // Twelve doubles follow in the order force, moment, displacement and rotation, each in
            // X, Y, Z order. All are written whatever the force-based flag holds.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbForceX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbForceY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbForceZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMomentX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMomentY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMomentZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDisplacementX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDisplacementY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDisplacementZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRotationX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRotationY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbRotationZ);
            Index = Index + 1;
            // Three surface loads in X, Y, Z order, then the applied location integer and the
            // distribution length.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSurfaceLoadX);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSurfaceLoadY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbSurfaceLoadZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intAppliedLocation);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbDistributionLength);
            Index = Index + 1;
            // As with the other text values, null is written as an empty string.
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strPushoverProfile);
            Index = Index + 1;

            // Three direction flags, one slot each.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blInputMotionX ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blInputMotionY ? 1 : 0);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blInputMotionZ ? 1 : 0);
            Index = Index + 1;
            // The X motion group has five slots: motion type, frequency, cycle count, scale factor
            // and motion text. The Y and Z groups below repeat this layout with their own suffixed
            // fields.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intInputMotion);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFrequency);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfCycles);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbScaleFactor);
            Index = Index + 1;
            // A null motion text is written as an empty string.
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strUShake);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intInputMotionY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFrequencyY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfCyclesY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbScaleFactorY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strUShakeY);
            Index = Index + 1;
            // The Z group ends with its motion text, and then the free-vibration duration is
            // written.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intInputMotionZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFrequencyZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intNumberOfCyclesZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbScaleFactorZ);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strUShakeZ);
            Index = Index + 1;
            // The increment for this slot follows after a blank line, and the multi-motion block
            // begins at the next slot.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbFreeVibrationDuration);

            Index = Index + 1;
            // The folder text is followed by three scale factors in X, Y, Z order.
            plDoc.m_strParam[Index] = String.Format("{0}", plDoc.m_strMultiMotion_motionFolder);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_ScaleFactor);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_ScaleFactorY);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_ScaleFactorZ);
            Index = Index + 1;

            // The response-type integer is followed by four doubles and then the thread count.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intMultiMotion_ComputeResponseType);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_FreeVibrationDuration);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbComputeStartTime);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_TotalTime);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbMultiMotion_TimeStep);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intMultiMotion_numOfThreads);
            Index = Index + 1;
            // Twelve slots per analysis type, interleaved by type. The loop bound is
            // m_intNumAnalysisTypes, not the model size, so 3 analysis types add 36 slots. Every
            // one of the twelve collections must have at least that many elements.
            for (int i = 0; i < plDoc.m_intNumAnalysisTypes; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestTol1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOStestNumIter1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestDt1[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum2[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestDt2[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestTol3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOStestNumIter3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestDt3[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestTol4[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOStestNumIter4[i]);
                Index = Index + 1;
            }
            // Three integer step counts and one time step follow the per-type loop.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum3A);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum_HoriGrav1);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOSanalyzeNum_HoriGrav2);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOStestDt_HoriGrav);
            Index = Index + 1;
            // Six integer solver choices come first: algorithm, constraints, integrator, numberer,
            // system and test.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_algorithm);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_constraints);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_integrator);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_numberer);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_system);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_test);
            Index = Index + 1;
            // Then alphaMP, alphaSP and gamma as doubles, an iteration limit as an integer, and a
            // tolerance as a double.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOpenSees_alphaMP);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOpenSees_alphaSP);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOpenSees_gamma);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOpenSees_maxNumIter);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbOpenSees_tol);
            Index = Index + 1;
            // Like the flags at the top of the method, this if/else writes exactly one slot before
            // the shared increment.
            if (plDoc.m_blNonUPFormulation == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            // Computation time step.
            plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbComputationTimeStep);
            Index = Index + 1;
            // The two flags that follow use if/else and give the same "1"/"0" text as the ternary
            // form.
            if (plDoc.m_blSoilPileSprings == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;
            if (plDoc.m_blIncludeSoilStrain == true)
                plDoc.m_strParam[Index] = String.Format("1");
            else
                plDoc.m_strParam[Index] = String.Format("0");
            Index = Index + 1;

            // Vertical-fixity flag for the gravity stage.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blFixedVertGrav ? 1 : 0);
            Index = Index + 1;
            // Three separate loops each write one NYS integer per entry. All USand1A values come
            // first, then all UClay1 values, then all USand2A values. These are laid out in
            // contiguous blocks, unlike the interleaved per-material loop earlier, so a model size
            // of 2 adds six slots in the order 1A[0], 1A[1], UClay1[0], UClay1[1], 2A[0], 2A[1].
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand1A_NYS[i]);
                Index = Index + 1;
            }

            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_UClay1_NYS[i]);
                Index = Index + 1;
            }

            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2A_NYS[i]);
                Index = Index + 1;
            }
            // Output interval, then the shear-beam flag.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intOutputInterval);
            Index = Index + 1;
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blShearBeamAnalysis ? 1 : 0);
            Index = Index + 1;
            // Three slots per entry: layer count, uniform flag and top-layer size, interleaved by
            // entry. They are written even when the shear-beam flag is "0".
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intShearBeamNumLayers[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blShearBeamUniform[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_dbShearBeamTopLayerSize[i]);
                Index = Index + 1;
            }

            // These four text values are assigned directly, without String.Format. A null field
            // therefore leaves a null slot here, whereas the "{0}" writes elsewhere turn null into
            // an empty string.
            plDoc.m_strParam[Index] = plDoc.m_strOpenSeesSystem;
            Index = Index + 1;
            plDoc.m_strParam[Index] = plDoc.m_strOpenSeesSystemParams;
            Index = Index + 1;
            plDoc.m_strParam[Index] = plDoc.m_strOpenSeesAlgorithm;
            Index = Index + 1;
            plDoc.m_strParam[Index] = plDoc.m_strOpenSeesAlgorithmParams;
            Index = Index + 1;

            // Three contiguous blocks of cohesion doubles follow, one value per entry for each:
            // USand1A, then USand2A, then builtinSand.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand1A_Cohesion[i]);
                Index = Index + 1;
            }

            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_Cohesion[i]);
                Index = Index + 1;
            }

            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_builtinSand_Cohesion[i]);
                Index = Index + 1;
            }

            // Seven slots per entry, interleaved by entry: c2, d2, advanced flag, dTmax, vVucetic,
            // contraction-rule flag and peak shear. These supply the USand2A values left out of
            // the main per-material loop.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_c2[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_d2[i]);
                Index = Index + 1;

                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2A_Advanced[i] ? 1 : 0);
                Index = Index + 1;

                // This value uses "{0:d}", which only accepts integral types. The field must be
                // integral, or String.Format throws a FormatException.
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2A_AdvancedPar_dTmax[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_AdvancedPar_vVucetic[i]);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_USand2A_AdvancedPar_ContractionRule2[i] ? 1 : 0);
                Index = Index + 1;
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_AdvancedPar_peakShear[i]);
                Index = Index + 1;
            }
            // A single flag sits between the two per-entry loops.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_blImperviousGroundSurface ? 1 : 0);
            Index = Index + 1;
            // One residual-shear double per entry, in one contiguous block.
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                plDoc.m_strParam[Index] = String.Format("{0:g}", plDoc.m_USand2A_AdvancedPar_ResidualShear[i]);
                Index = Index + 1;
            }

            // This is the final slot. No increment follows, so on return Index holds the position
            // of this last value, and the number of slots filled is Index + 1.
            plDoc.m_strParam[Index] = String.Format("{0:d}", plDoc.m_intMassMatrix);
        }

    }
}
