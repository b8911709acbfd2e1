/*
 * Prepares ground-motion input files and keeps the document's stored parameters consistent when
 * the unit system changes. A two-column time-history file is split into separate files and, when
 * m_intBedrock is positive, a velocity file is also written from the second column integrated over
 * the first. SwitchUnitSystem reads m_intUnit and runs either SItoUS or UStoSI. Each of those
 * rescales the shared m_ fields in place, rewrites the pushover profile string, and rebuilds the
 * Gmax/Bmax values that come from density and shear-wave velocity. The remaining helpers round a
 * data span to tick-friendly bounds, write a '#'-commented header to an open writer, and do
 * piecewise-linear lookup.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Reflection;

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        #region Split Arrays
        /// <summary>
        /// Returns true only when the input was read, every non-blank line had at least two tokens,
        /// and every required write succeeded. Otherwise it returns false. Output files written
        /// before a later failure are left on disk.
        /// </summary>
        public bool SplitFile(String OriginalFile, String File1, String File2, String velFile)
        {

            string[] Lines = null;
            try
            {
                // A read failure such as a missing or locked file is caught here and reported as
                // false rather than thrown.
                Lines = File.ReadAllLines(OriginalFile);
            }
            catch
            {
                return false;
            }

            // Blank and whitespace-only lines are dropped, so all three output arrays hold exactly
            // one entry per data line.
            string[] CoRDataLocal1 = Lines.Where(line1 => line1.Trim().Length > 0).ToArray();

            int numberLines = CoRDataLocal1.Length;

            string[] motion1 = new string[numberLines];
            string[] motion2 = new string[numberLines];
            string[] velocity = new string[numberLines];

            double dt = 0.0, с1 = 0.0, vel = 0.0;
            double g = 9.81;

            for (int i = 0; i < numberLines; i++)
            {
                // Splitting with a null separator breaks on any whitespace, and RemoveEmptyEntries
                // collapses runs of spaces or tabs. Tokens after the second are ignored. A line
                // with fewer than two tokens aborts with false before any file is written.
                string[] OneLine = CoRDataLocal1[i].Split(null as Char[], StringSplitOptions.RemoveEmptyEntries);
                if (OneLine.Length < 2) return false;
                motion1[i] = OneLine[0];
                motion2[i] = OneLine[1];
                // Trapezoidal integration: the previous time, acceleration and velocity are
                // carried between iterations, and the first step starts from time 0, acceleration
                // 0 and velocity 0. For lines "0 0.1" and "0.01 0.3", the velocities are 0 and
                // then (0.3+0.1)*0.01*9.81/2 = 0.01962.
                if (m_intBedrock > 0)
                {
                    velocity[i] = string.Format("{0:g}",
                        vel + (Convert.ToDouble(motion2[i]) + с1) * (Convert.ToDouble(motion1[i]) - dt) * g / 2);
                    dt = Convert.ToDouble(motion1[i]);
                    с1 = Convert.ToDouble(motion2[i]);
                    vel = Convert.ToDouble(velocity[i]);
                }
            }

            // Each file gets its own try block, so a failure on File2 or velFile still leaves
            // File1 written.
            try
            {
                File.WriteAllLines(File1, motion1);
            }
            catch
            {
                return false;
            }
            try
            {
                File.WriteAllLines(File2, motion2);
            }
            catch
            {
                return false;
            }
            // velFile is only touched when m_intBedrock is positive. Otherwise the velocity array
            // stays full of nulls and is discarded.
            if (m_intBedrock > 0)
            {
                try
                {
                    File.WriteAllLines(velFile, velocity);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
        #endregion



        #region Generate a nice range
        /// <summary>
        /// Writes the rounded lower bound to niceRange[0] and the upper bound to niceRange[1], so
        /// the array needs at least two slots. Example: min 3.7 and max 48.2 give a range of 44.5
        /// and a spacing of 10, producing [0, 50].
        /// </summary>
        public void niceRange(double min, double max, int numTicks, double[] niceRange)
        {
            // A zero span would make Log10 return negative infinity. Widening by 0.1 on each side
            // gives a range of 0.2 instead.
            if (min == max)
            {
                min -= 0.1;
                max += 0.1;
            }
            double range = max - min;
            double log = Math.Log10(range);
            // Rounding the logarithm picks the nearest power of ten, and the step is one tenth of
            // it. A range of 44.5 gives log 1.648, rounded to 2, so spacing is 10. A range of 30
            // gives log 1.477, rounded to 1, so spacing is 1.
            double rangeExponent = Math.Round(log);
            double tempSpacing = Math.Pow(10,
            rangeExponent);
            double spacing = tempSpacing / 10;

            // A lower bound within one step of zero snaps to 0, or to minus one step when
            // negative, so ranges near zero start on the axis.
            if (Math.Abs(min) < spacing)
            {
                if (min < 0.0)
                {
                    min = 0 - spacing;
                }
                else
                {
                    min = 0.0;
                }
            }
            else
            {
                // The int cast truncates toward zero, and subtracting one more step keeps the
                // bound below min. For -23 with spacing 10, -2.3 becomes -2, then -3, giving -30.
                // For 23, the result is 10.
                min = (((int)(min / spacing)) - 1) * spacing;
            }
            niceRange[0] = min;
            // The upper bound counts whole steps from the already lowered min and adds one. With
            // min -30 and max 77, 107/10 truncates to 10, plus 1 gives 11, so the bound is 80.
            niceRange[1] = min + (((int)((max - min) / spacing) + 1)) * spacing;
        }
        #endregion

        #region Convert US to SI / SI to US
        /// <summary>
        /// m_intUnit equal to 1 runs SItoUS and any other value runs UStoSI. m_intUnit itself is
        /// not changed here, and the result is always true.
        /// </summary>
        public bool SwitchUnitSystem()
        {
            if (m_intUnit == 1) // from US to SI
            {
                SItoUS();
            }
            else // from SI to US
            {
                UStoSI();
            }
            return true;
        }

        /// <summary>
        /// Every conversion multiplies the stored value in place. Running the same direction twice
        /// therefore scales the values twice.
        /// </summary>
        public void SItoUS()
        {
            // Basic Pile Parameters
            m_dbPileDiameter *= mToin;
            m_dbPileHeightAboveSurface *= mToft;
            m_dbPileHeightBelowSurface *= mToft;
            m_dbTotalPileLength *= mToft;
            m_dbPileHeadNodalMass *= MgTolbm;
            m_dbPileHeadForce *= kNTokip;
            m_dbPierHeight *= mToft;
            m_dbPileBaseRotationX *= kNmTokipft;
            m_dbPileBaseRotationY *= kNmTokipft;
            m_dbPileE *= kPaToksi;
            m_dbPileG *= kPaToksi;
            m_dbPileRou *= ton_m3Topcf;
            // Advanced Pile Parameters
            m_dbPileA *= mToft * mToft;
            m_dbPileIy *= mToft * mToft * mToft * mToft;
            m_dbPileIz *= mToft * mToft * mToft * mToft;
            m_dbPileJx *= mToft * mToft * mToft * mToft;
            // Pile Constitutive Models
            m_dbAggregatorSectionTangentStiffness *= kNTokip * mToft * mToft;
            m_dbAggregatorSectionYieldStress *= kNTokip * mToft;
            m_dbAggregatorSectionVYoungsModulus *= kNTokip;
            m_dbAggregatorSectionTYoungsModulus *= kNTokip * mToft * mToft;
            m_dbAggregatorSectionPYoungsModulus *= kNTokip;
            // Nonlinear Beam-Column Elements
            m_dbTransverseBarSpacing *= mToin;
            m_dbSteelUnitWeight *= kN_m3Topcf;
            m_dbSteelYieldStrength *= kPaTopsi;
            m_dbConcreteUnitWeight *= kN_m3Topcf;
            m_dbConcreteUnconfinedStrength *= kPaTopsi;
            m_dbSteelYoungsModulus *= kPaTopsi;
            m_dbReinforcingSteelUltimateStress *= kPaTopsi;
            m_dbReinforcingSteelYoungModulus *= kPaTopsi;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening *= kPaTopsi;
            m_dbCoreConcreteTensileStrength *= kPaTopsi;
            m_dbCoreConcreteTensileSofteningStiffness *= kPaTopsi;
            m_dbCoverConcreteTensileStrength *= kPaTopsi;
            m_dbCoverConcreteTensileSofteningStiffness *= kPaTopsi;
            // Soil Layers
            m_dbSoilTotalHeight *= mToft;
            // The loop runs to m_intMaximumNumberOfLayers rather than the number of layers in use,
            // so both arrays need at least that many entries.
            for (int i = 0; i < m_intMaximumNumberOfLayers; i++)
            {
                m_dbSoilLayerHeights[i] *= mToft;
                m_dbResidual[i] *= kPaTopsi;
            }
            // This is called after the layer heights are rescaled, so it works from the converted
            // values.
            CalculateVertHeights();
            m_dbWaterTableDepth *= mToft;
            // Pile Spacial Area
            m_dbPileAreaResidual *= kPaTopsi;
            m_dbPileAreaYoungsModulus *= kPaToksi;
            m_dbPileAreaMassDensity *= ton_m3Topcf;
            // Permeabilities here and below are scaled by the length factor alone.
            m_dbPileAreaPermeability *= mToft;
            // Interfacing Layer
            m_dbInterfacingLayerResidual *= kPaTopsi;
            m_dbInterfacingLayerYoungsModulus *= kPaToksi;
            m_dbInterfacingLayerMassDensity *= ton_m3Topcf;
            m_dbInterfacingLayerPermeability *= mToft;
            // Outermost Zone
            m_dbOutermostZoneThickness *= mToft;
            m_dbOutermostZoneResidual *= kPaTopsi;
            m_dbOutermostZoneYoungsModulus *= kPaToksi;
            m_dbOutermostZoneMassDensity *= ton_m3Topcf;
            m_dbOutermostZonePermeability *= mToft;
            // Piled Raft Foundation
            m_dbPiledRaftCapLongExtent *= mToft;
            m_dbPiledRaftCapTranExtent *= mToft;
            m_dbPiledRaftSoilLongExtent *= mToft;
            m_dbPiledRaftSoilTranExtent *= mToft;
            // Soil Constitutive Model
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                // PressureIndependMultiYield  USand1A
                m_USand1A_Rho[i] *= ton_m3Topcf;
                m_USand1A_RefPress[i] *= kPaTopsi;
                // For this model, and also UClay1 and USand2A, Gmax and Bmax are converted
                // directly. For USand1B, UClay2 and USand2B they are rebuilt at the end of the
                // method.
                m_USand1A_Gmax[i] *= kPaToksi;
                m_USand1A_Bmax[i] *= kPaToksi;
                m_USand1A_FluidRho[i] *= ton_m3Topcf;
                m_USand1A_FluidBulk[i] *= kPaToksi;
                m_USand1A_HoriPerm[i] *= mToft;
                m_USand1A_VertPerm[i] *= mToft;
                m_USand1A_y1[i] *= kPaTopsi;
                m_USand1A_Cohesion[i] *= kPaTopsi;
                // PressureIndependMultiYield  USand1B
                m_USand1B_Rho[i] *= ton_m3Topcf;
                m_USand1B_RefPress[i] *= kPaTopsi;
                // Vs is scaled as a length per time, and the converted value feeds the Gmax
                // rebuild below.
                m_USand1B_Vs[i] *= mToft;
                m_USand1B_Cohesion[i] *= kPaTopsi;
                // PressureIndependMultiYield UClay1
                m_UClay1_Rho[i] *= ton_m3Topcf;
                m_UClay1_RefPress[i] *= kPaTopsi;
                m_UClay1_Gmax[i] *= kPaToksi;
                m_UClay1_Bmax[i] *= kPaToksi;
                m_UClay1_Cohesion[i] *= kPaTopsi;
                m_UClay1_FluidRho[i] *= ton_m3Topcf;
                m_UClay1_FluidBulk[i] *= kPaToksi;
                m_UClay1_HoriPerm[i] *= mToft;
                m_UClay1_VertPerm[i] *= mToft;
                // PressureIndependMultiYield UClay2
                m_UClay2_Rho[i] *= ton_m3Topcf;
                m_UClay2_Vs[i] *= mToft;
                m_UClay2_Cohesion[i] *= kPaTopsi;
                // PressureDependMultiYield  USand2A
                m_USand2A_Rho[i] *= ton_m3Topcf;
                m_USand2A_RefPress[i] *= kPaTopsi;
                m_USand2A_Gmax[i] *= kPaToksi;
                m_USand2A_Bmax[i] *= kPaToksi;
                m_USand2A_FluidRho[i] *= ton_m3Topcf;
                m_USand2A_FluidBulk[i] *= kPaToksi;
                m_USand2A_HoriPerm[i] *= mToft;
                m_USand2A_VertPerm[i] *= mToft;
                m_USand2A_Cohesion[i] *= kPaTopsi;
                m_USand2A_AdvancedPar_peakShear[i] *= kPaTopsi;
                m_USand2A_AdvancedPar_ResidualShear[i] *= kPaTopsi;
                // PressureDependMultiYield USand2B
                m_USand2B_Rho[i] *= ton_m3Topcf;
                m_USand2B_RefPress[i] *= kPaTopsi;
                m_USand2B_Vs[i] *= mToft;
                m_USand2B_Cohesion[i] *= kPaTopsi;
                // PressureSensitiveSand
                m_builtinSand_Cohesion[i] *= kPaTopsi;
            }
            // Soil Profile
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                // These per-model arrays follow m_intOpenSeesPLModelSize, not the layer count used
                // above.
                m_dbHoriLayerLength[i] *= mToft;
                m_dbHoriLayerLengthX[i] *= mToft;
                m_dbHoriLayerLengthY[i] *= mToft;
            }

            m_dbModelLength *= mToft;
            m_dbModelWidth *= mToft;
            m_dbUrockMassDensity *= ton_m3Topcf;
            m_dbUrockShearWaveVelocity *= mToft;
            // Tied Flexible Base (Global Model Parameters)
            m_dbGlobalE *= kPaToksi;
            m_dbGlobalPermH *= mToft;
            m_dbGlobalPermV *= mToft;

            //Loads
            m_dbForceX *= kNTokip;
            m_dbForceY *= kNTokip;
            m_dbForceZ *= kNTokip;
            m_dbMomentX *= kNmTokipft;
            m_dbMomentY *= kNmTokipft;
            m_dbMomentZ *= kNmTokipft;
            m_dbDisplacementX *= mToin;
            m_dbDisplacementY *= mToin;
            m_dbDisplacementZ *= mToin;
            m_dbSurfaceLoadX *= kPaTopsi;
            m_dbSurfaceLoadY *= kPaTopsi;
            m_dbSurfaceLoadZ *= kPaTopsi;
            m_dbDistributionLength *= mToft;
            // PushOver Profile
            int i1 = 0;
            double[] profile = null;
            String sLine1 = "";
            String sLine2 = "";
            // The profile is parsed into number pairs, with the pair count returned in i1. If
            // parsing fails, the method returns here, so m_dbPileRadiusExpansion and the rebuilt
            // Gmax/Bmax below are left unchanged.
            if (!ConvertStringToNumbers(m_strPushoverProfile, 2, ref i1, ref profile))
            {
                return;
            }
            for (int i = 0; i < i1; i++)
            {
                // Only the first value of each pair is rescaled by length, and the second is
                // written back as it was.
                profile[i * 2] *= mToft;
                if (i == 0)
                {
                    sLine1 = string.Format("{0:g} {1:g}", profile[i * 2], profile[i * 2 + 1]);
                    sLine2 = sLine1;
                }
                else
                {
                    // The string is rebuilt pair by pair with CRLF between lines. For pairs (10,
                    // 0.5) and (20, 1) it becomes "10 0.5\r\n20 1".
                    sLine2 = string.Format("{0}\r\n{1:g} {2:g}", sLine1, profile[i * 2], profile[i * 2 + 1]);
                }
                sLine1 = sLine2;
            }
            m_strPushoverProfile = sLine1;
            // Parameter of Test
            m_dbPileRadiusExpansion *= mToin;
            // Calculate All Gmax and Bmax
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                // The combined divisor is 12000 × 386.4 = 4636800. For example, Rho 120 and Vs 600
                // give 120*360000/4636800 ≈ 9.317.
                m_USand1B_Gmax[i] = m_USand1B_Rho[i] * m_USand1B_Vs[i] * m_USand1B_Vs[i] / 12000 / 386.4;
                // Bmax = Gmax*2(1+ν)/(3(1−2ν)). For ν = 0.3 that is 2.1667×Gmax. At ν = 0.5 the
                // denominator is zero and the result is infinity.
                m_USand1B_Bmax[i] = m_USand1B_Gmax[i] * 2.0 / 3.0 * (1.0 + m_USand1B_PoissonsRatio[i]) / (1.0 - 2.0 * m_USand1B_PoissonsRatio[i]);
                m_UClay2_Gmax[i] = m_UClay2_Rho[i] * m_UClay2_Vs[i] * m_UClay2_Vs[i] / 12000 / 386.4;
                m_UClay2_Bmax[i] = m_UClay2_Gmax[i] * 2.0 / 3.0 * (1.0 + m_UClay2_PoissonsRatio[i]) / (1.0 - 2.0 * m_UClay2_PoissonsRatio[i]);
                m_USand2B_Gmax[i] = m_USand2B_Rho[i] * m_USand2B_Vs[i] * m_USand2B_Vs[i] / 12000 / 386.4;
                m_USand2B_Bmax[i] = m_USand2B_Gmax[i] * 2.0 / 3.0 * (1.0 + m_USand2B_PoissonsRatio[i]) / (1.0 - 2.0 * m_USand2B_PoissonsRatio[i]);
            }

        }

        /// <summary>
        /// This mirrors SItoUS field by field with the inverse factors, and the same in-place and
        /// early-return behaviour applies.
        /// </summary>
        public void UStoSI()
        {
            // Basic Pile Parameters
            m_dbPileDiameter *= inTom;
            m_dbPileHeightAboveSurface *= ftTom;
            m_dbPileHeightBelowSurface *= ftTom;
            m_dbTotalPileLength *= ftTom;
            m_dbPileHeadNodalMass *= lbmToMg;
            m_dbPileHeadForce *= kipTokN;
            m_dbPierHeight *= ftTom;
            m_dbPileBaseRotationX *= kipftTokNm;
            m_dbPileBaseRotationY *= kipftTokNm;
            m_dbPileE *= ksiTokPa;
            m_dbPileG *= ksiTokPa;
            m_dbPileRou *= pcfToton_m3;
            // Advanced Pile Parameters
            m_dbPileA *= ftTom * ftTom;
            m_dbPileIy *= ftTom * ftTom * ftTom * ftTom;
            m_dbPileIz *= ftTom * ftTom * ftTom * ftTom;
            m_dbPileJx *= ftTom * ftTom * ftTom * ftTom;
            // Pile Constitutive Models
            m_dbAggregatorSectionTangentStiffness *= kipTokN * ftTom * ftTom;
            m_dbAggregatorSectionYieldStress *= kipTokN * ftTom;
            m_dbAggregatorSectionVYoungsModulus *= kipTokN;
            m_dbAggregatorSectionTYoungsModulus *= kipTokN * ftTom * ftTom;
            m_dbAggregatorSectionPYoungsModulus *= kipTokN;
            // Nonlinear Beam-Column Elements
            m_dbTransverseBarSpacing *= inTom;
            m_dbSteelUnitWeight *= pcfTokN_m3;
            m_dbSteelYieldStrength *= psiTokPa;
            m_dbConcreteUnitWeight *= pcfTokN_m3;
            m_dbConcreteUnconfinedStrength *= psiTokPa;
            m_dbSteelYoungsModulus *= psiTokPa;
            m_dbReinforcingSteelUltimateStress *= psiTokPa;
            m_dbReinforcingSteelYoungModulus *= psiTokPa;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening *= psiTokPa;
            m_dbCoreConcreteTensileStrength *= psiTokPa;
            m_dbCoreConcreteTensileSofteningStiffness *= psiTokPa;
            m_dbCoverConcreteTensileStrength *= psiTokPa;
            m_dbCoverConcreteTensileSofteningStiffness *= psiTokPa;
            // Soil Layers
            m_dbSoilTotalHeight *= ftTom;
            for (int i = 0; i < m_intMaximumNumberOfLayers; i++)
            {
                m_dbSoilLayerHeights[i] *= ftTom;
                m_dbResidual[i] *= psiTokPa;
            }
            CalculateVertHeights();
            m_dbWaterTableDepth *= ftTom;
            // Pile Spacial Area
            m_dbPileAreaResidual *= psiTokPa;
            m_dbPileAreaYoungsModulus *= ksiTokPa;
            m_dbPileAreaMassDensity *= pcfToton_m3;
            m_dbPileAreaPermeability *= ftTom;
            // Interfacing Layer
            m_dbInterfacingLayerResidual *= psiTokPa;
            m_dbInterfacingLayerYoungsModulus *= ksiTokPa;
            m_dbInterfacingLayerMassDensity *= pcfToton_m3;
            m_dbInterfacingLayerPermeability *= ftTom;
            // Outermost Zone
            m_dbOutermostZoneThickness *= ftTom;
            m_dbOutermostZoneResidual *= psiTokPa;
            m_dbOutermostZoneYoungsModulus *= ksiTokPa;
            m_dbOutermostZoneMassDensity *= pcfToton_m3;
            m_dbOutermostZonePermeability *= ftTom;
            // Piled Raft Foundation
            m_dbPiledRaftCapLongExtent *= ftTom;
            m_dbPiledRaftCapTranExtent *= ftTom;
            m_dbPiledRaftSoilLongExtent *= ftTom;
            m_dbPiledRaftSoilTranExtent *= ftTom;
            // Soil Constitutive Model
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                // PressureIndependMultiYield  USand1A
                m_USand1A_Rho[i] *= pcfToton_m3;
                m_USand1A_RefPress[i] *= psiTokPa;
                m_USand1A_Gmax[i] *= ksiTokPa;
                m_USand1A_Bmax[i] *= ksiTokPa;
                m_USand1A_FluidRho[i] *= pcfToton_m3;
                m_USand1A_FluidBulk[i] *= ksiTokPa;
                m_USand1A_HoriPerm[i] *= ftTom;
                m_USand1A_VertPerm[i] *= ftTom;
                m_USand1A_y1[i] *= psiTokPa;
                m_USand1A_Cohesion[i] *= psiTokPa;
                // PressureIndependMultiYield  USand1B
                m_USand1B_Rho[i] *= pcfToton_m3;
                m_USand1B_RefPress[i] *= psiTokPa;
                m_USand1B_Vs[i] *= ftTom;
                m_USand1B_Cohesion[i] *= psiTokPa;
                // PressureIndependMultiYield UClay1
                m_UClay1_Rho[i] *= pcfToton_m3;
                m_UClay1_RefPress[i] *= psiTokPa;
                m_UClay1_Gmax[i] *= ksiTokPa;
                m_UClay1_Bmax[i] *= ksiTokPa;
                m_UClay1_Cohesion[i] *= psiTokPa;
                m_UClay1_FluidRho[i] *= pcfToton_m3;
                m_UClay1_FluidBulk[i] *= ksiTokPa;
                m_UClay1_HoriPerm[i] *= ftTom;
                m_UClay1_VertPerm[i] *= ftTom;
                // PressureIndependMultiYield UClay2
                m_UClay2_Rho[i] *= pcfToton_m3;
                m_UClay2_Vs[i] *= ftTom;
                m_UClay2_Cohesion[i] *= psiTokPa;
                // PressureDependMultiYield  USand2A
                m_USand2A_Rho[i] *= pcfToton_m3;
                m_USand2A_RefPress[i] *= psiTokPa;
                m_USand2A_Gmax[i] *= ksiTokPa;
                m_USand2A_Bmax[i] *= ksiTokPa;
                m_USand2A_FluidRho[i] *= pcfToton_m3;
                m_USand2A_FluidBulk[i] *= ksiTokPa;
                m_USand2A_HoriPerm[i] *= ftTom;
                m_USand2A_VertPerm[i] *= ftTom;
                m_USand2A_Cohesion[i] *= psiTokPa;
                m_USand2A_AdvancedPar_peakShear[i] *= psiTokPa;
                m_USand2A_AdvancedPar_ResidualShear[i] *= psiTokPa;
                // PressureDependMultiYield USand2B
                m_USand2B_Rho[i] *= pcfToton_m3;
                m_USand2B_RefPress[i] *= psiTokPa;
                m_USand2B_Vs[i] *= ftTom;
                m_USand2B_Cohesion[i] *= psiTokPa;
                // PressureSensitiveSand
                m_builtinSand_Cohesion[i] *= psiTokPa;
            }

            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_dbHoriLayerLength[i] *= ftTom;
                m_dbHoriLayerLengthX[i] *= ftTom;
                m_dbHoriLayerLengthY[i] *= ftTom;
            }

            m_dbModelLength *= ftTom;
            m_dbModelWidth *= ftTom;
            m_dbUrockMassDensity *= pcfToton_m3;
            m_dbUrockShearWaveVelocity *= ftTom;
            // Tied Flexible Base (Global Model Parameters)
            m_dbGlobalE *= ksiTokPa;
            m_dbGlobalPermH *= ftTom;
            m_dbGlobalPermV *= ftTom;
 
            //Loads
            m_dbForceX *= kipTokN;
            m_dbForceY *= kipTokN;
            m_dbForceZ *= kipTokN;
            m_dbMomentX *= kipftTokNm;
            m_dbMomentY *= kipftTokNm;
            m_dbMomentZ *= kipftTokNm;
            m_dbDisplacementX *= inTom;
            m_dbDisplacementY *= inTom;
            m_dbDisplacementZ *= inTom;
            m_dbSurfaceLoadX *= psiTokPa;
            m_dbSurfaceLoadY *= psiTokPa;
            m_dbSurfaceLoadZ *= psiTokPa;
            m_dbDistributionLength *= ftTom;
            // PushOver Profile
            int i1 = 0;
            double[] profile = null;
            String sLine1 = "";
            String sLine2 = "";
            // A failed parse returns here, skipping the pile-radius conversion and the Gmax/Bmax
            // rebuild.
            if (!ConvertStringToNumbers(m_strPushoverProfile, 2, ref i1, ref profile))
            {
                return;
            }
            for (int i = 0; i < i1; i++)
            {
                profile[i * 2] *= ftTom;
                if (i == 0)
                {
                    sLine1 = string.Format("{0:g} {1:g}", profile[i * 2], profile[i * 2 + 1]);
                    sLine2 = sLine1;
                }
                else
                {
                    sLine2 = string.Format("{0}\r\n{1:g} {2:g}", sLine1, profile[i * 2], profile[i * 2 + 1]);
                }
                sLine1 = sLine2;
            }
            m_strPushoverProfile = sLine1;
            // Parameter of Test
            m_dbPileRadiusExpansion *= inTom;
            // Calculate All Gmax and Bmax
            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                // In this direction Gmax is the plain product with no divisor. For example, Rho
                // 2.0 and Vs 200 give 80000.
                m_USand1B_Gmax[i] = m_USand1B_Rho[i] * m_USand1B_Vs[i] * m_USand1B_Vs[i];
                m_UClay2_Gmax[i] = m_UClay2_Rho[i] * m_UClay2_Vs[i] * m_UClay2_Vs[i];
                m_USand2B_Gmax[i] = m_USand2B_Rho[i] * m_USand2B_Vs[i] * m_USand2B_Vs[i];
                // This division by the same 4636800 used in SItoUS only happens when m_intUnit is
                // 1. When UStoSI is reached through SwitchUnitSystem, m_intUnit is not 1, so the
                // division is skipped.
                if (m_intUnit == 1)
                {
                    m_USand1B_Gmax[i] /= 4636800.0;
                    m_UClay2_Gmax[i] /= 4636800.0;
                    m_USand2B_Gmax[i] /= 4636800.0;
                }
                // Bmax is rebuilt after any division, so it always matches the final Gmax.
                m_USand1B_Bmax[i] = m_USand1B_Gmax[i] * 2.0 / 3.0 * (1.0 + m_USand1B_PoissonsRatio[i]) / (1.0 - 2.0 * m_USand1B_PoissonsRatio[i]);
                m_UClay2_Bmax[i] = m_UClay2_Gmax[i] * 2.0 / 3.0 * (1.0 + m_UClay2_PoissonsRatio[i]) / (1.0 - 2.0 * m_UClay2_PoissonsRatio[i]);
                m_USand2B_Bmax[i] = m_USand2B_Gmax[i] * 2.0 / 3.0 * (1.0 + m_USand2B_PoissonsRatio[i]) / (1.0 - 2.0 * m_USand2B_PoissonsRatio[i]);
            }
        }
        #endregion

        #region Write Header
        /// <summary>
        /// The header is written to the caller's open writer, which is neither flushed nor closed
        /// here.
        /// </summary>
        public void WriteProductInfo(StreamWriter fp, string strFilename, string strShortDesc)
        {
            // Get the version number      
            String sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The date and time use the current culture's short date and long time formats.
            String strCreateDate = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString();

            // Write the standard two lines
            fp.Write("# {0} --\n",
                strFilename);
            fp.Write("#\n");
            // An empty description skips its two lines. A null description throws
            // NullReferenceException.
            if (strShortDesc.Length > 0)
            {
                fp.Write("#        {0}\n",
                    strShortDesc);
                fp.Write("#\n");
            }
            fp.Write("# Created on: {0}\n",
                strCreateDate);
            fp.Write("#\n");
            // Write the Credits lines
            fp.Write("# Created by: \n");
            // An m_intVersion of 0 selects the Edu label, and any other value selects the plain
            // label.
            if (m_intVersion == 0)
            {
                fp.Write("#       OpenSeesPL (Edu Version {0})\n",
                    sVersion);
            }
            else
            {
                fp.Write("#            OpenSeesPL (Version {0})\n",
                   sVersion);
            }
            fp.Write("# OpenSees Analysis of 3D Lateral Pile-Ground Interaction\n");
            fp.Write("#      Copyright (c) 2008-2015 All Rights Reserved.\n");
            fp.Write("#\n");
        }
        #endregion

        #region Interp
        /// <summary>
        /// Linearly interpolates y at xx over the first n points. x must be ascending, and n must
        /// be at least 1 and no larger than either array.
        /// </summary>
        public double Interp(double[] x, double[] y, double xx, int n)
        {
            // Values outside [x[0], x[n-1]] return 0.0 rather than being clamped to the end
            // values.
            if (xx < x[0])
            {
                return 0.0;
            }
            if (xx == x[0])
            {
                return y[0];
            }
            if (xx == x[n - 1])
            {
                return y[n - 1];
            }
            if (xx > x[n - 1])
            {
                return 0.0;
            }
            // By this point xx is above x[0], so the first index with x[i] >= xx is at least 1 and
            // x[i-1] is valid.
            for (int i = 0; i < n; i++)
            {
                if (x[i] >= xx)
                {
                    // Example: x = {0, 1, 2}, y = {0, 10, 40}, xx = 1.5 stops at i = 2, giving 10
                    // + 0.5*30/1 = 25.
                    return ((y[i - 1] + (((xx - x[i - 1]) * (y[i] - y[i - 1])) / (x[i] - x[i - 1]))));
                }
            }
            // With ascending x this is reached only when every comparison fails, as with a NaN xx.
            return 0.0;
        }
        #endregion
    }
}
