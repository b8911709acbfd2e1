using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Collections.Specialized;
using OxyPlot.Wpf;

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        /// <summary>
        /// Rebuilds m_dbVertHeights, the vertical mesh segments from the surface down, and splits
        /// the layer that holds the pile base in two. Returns false after showing a message when
        /// the soil domain is empty or the pile base lies below it.
        /// </summary>
        public bool CalculateVertHeights()
        {
            // Any change of layers invalidates the current mesh, even when this returns false.
            m_blMeshGenerated = false;
            int i;
            // Layers count up to the first height that is zero or negative; later entries are
            // ignored.
            for (i = 0; i < m_intMaximumNumberOfLayers; i++)
            {
                if (m_dbSoilLayerHeights[i] <= 0) break;
            }
            m_intNumberOfSoilLayers = i;
            m_intNumSoilLayers = m_intNumberOfSoilLayers;

            int j;
            double[] tmpLayerH = new double[m_intMaximumNumberOfLayers + 1];
            double smallTolerance = 1.0e-6;
 
            // Clears m_intMaximumNumberOfLayers + 1 entries, the most a pile split can fill.
            for (i = 0; i < m_intMaximumNumberOfLayers + 1; i++)
            {
                m_dbVertHeights[i] = 0;
            }

            // tmpLayerH[i] is the depth of the bottom of layer i. Heights 2, 3 and 5 give 0, 2, 5
            // and 10.
            tmpLayerH[0] = 0;
            for (i = 1; i <= m_intNumberOfSoilLayers; i++)
            {
                tmpLayerH[i] = tmpLayerH[i - 1] + m_dbSoilLayerHeights[i - 1];
            }
            m_dbSoilTotalHeight = tmpLayerH[m_intNumberOfSoilLayers];
            if (m_dbSoilTotalHeight <= 0)
            {
                MessageBox.Show("The soil domain has not been defined.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // A shear beam model has no pile to split at, so m_dbVertHeights stays all zero.
            if (m_blShearBeamAnalysis)
            {
                return true;
            }

            if (m_dbPileHeightBelowSurface > tmpLayerH[m_intNumberOfSoilLayers] + smallTolerance)
            {
                MessageBox.Show("Pile base cannot be outside the soil domain.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Single layer: the equality test here is exact, with no tolerance.
            if (m_intNumberOfSoilLayers <= 1)
            {
                if (m_dbPileHeightBelowSurface == m_dbSoilLayerHeights[0])
                {
                    m_dbVertHeights[0] = m_dbSoilLayerHeights[0];
                    m_intNumVertHeights = 1;
                }
                else if (m_dbPileHeightBelowSurface < m_dbSoilLayerHeights[0])
                {
                    m_dbVertHeights[0] = m_dbPileHeightBelowSurface;
                    m_dbVertHeights[1] = m_dbSoilLayerHeights[0] - m_dbPileHeightBelowSurface;
                    m_intNumVertHeights = 2;
                }
                else if (m_dbPileHeightBelowSurface > m_dbSoilLayerHeights[0])
                {
                    MessageBox.Show("Pile base cannot be outside the soil domain.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else
            {
                // Assumes the pile base falls inside one layer. The count is reduced below when
                // the base sits on a boundary within smallTolerance.
                m_intNumVertHeights = m_intNumberOfSoilLayers + 1;

                i = 1;
                j = 0;
                while (i <= m_intNumberOfSoilLayers)
                {
                    m_dbVertHeights[j] = m_dbSoilLayerHeights[i - 1];

                    // Pile base strictly inside layer i: that layer becomes two segments and j
                    // moves one further. Heights 2, 3, 5 with a pile depth of 4 give 2, 2, 1, 5.
                    if ((m_dbPileHeightBelowSurface > tmpLayerH[i - 1] + smallTolerance)
                        && (m_dbPileHeightBelowSurface < tmpLayerH[i] -  smallTolerance))
                    {
                        m_dbVertHeights[j] = m_dbPileHeightBelowSurface - tmpLayerH[i - 1];
                        j++;
                        m_dbVertHeights[j] = tmpLayerH[i] - m_dbPileHeightBelowSurface;
                    }
                    else if ((Math.Abs(m_dbPileHeightBelowSurface - tmpLayerH[i - 1]) < smallTolerance)
                        || (Math.Abs(m_dbPileHeightBelowSurface - tmpLayerH[i]) < smallTolerance))
                    {
                        m_intNumVertHeights = m_intNumberOfSoilLayers;
                    }
                    i++;
                    j++;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets dbUrockDensity and dbUrockVelocity for the underlying rock. Both are 0 unless
        /// m_intBedrock is 4. Then they come from the user values or, with m_blUrockAsBottom, from
        /// the bottom soil layer.
        /// </summary>
        public void CalculateURock()
        {
 
            double dbDen = 0;
            double dbVs = 0;
            if (m_intBedrock == 4)
            {
                if (m_blUrockAsBottom)
                {
                    double[] dbDenArr = new double[] { 1.7, 1.7, 1.7, 1.7, 1.7, 1.7, 1.9, 1.9, 1.9, 2.0, 2.0, 2.0, 2.1, 2.1, 2.1, 1.3, 1.5, 1.8 };
                    // k is the one-based soil type of the bottom layer. This needs at least one
                    // layer, and a k above 24 runs past the tables.
                    int k = m_intSoilLayerTypes[m_intNumberOfSoilLayers - 1] + 1;
                    // Types 16 to 18 use fixed velocities of 100, 200 and 300 in SI, converted
                    // with mToft in English units.
                    if (k == 16)
                    {
                        dbDen = dbDenArr[15];
                        dbVs = 100;
                        if (m_intUnit == 1)
                        {
                            dbDen = dbDenArr[15] * ton_m3Topcf;
                            dbVs = 100 * mToft;
                        }
                    }
                    else if (k == 17)
                    {
                        dbDen = dbDenArr[16];
                        dbVs = 200;
                        if (m_intUnit == 1)
                        {
                            dbDen = dbDenArr[16] * ton_m3Topcf;
                            dbVs = 200 * mToft;
                        }
                    }
                    else if (k == 18)
                    {
                        dbDen = dbDenArr[17];
                        dbVs = 300;
                        if (m_intUnit == 1)
                        {
                            dbDen = dbDenArr[17] * ton_m3Topcf;
                            dbVs = 300 * mToft;
                        }
                    }
                    else if (k == 21)
                    {
                        dbDen = m_UClay1_Rho[m_intNumberOfSoilLayers - 1];
                        dbVs = Math.Sqrt(m_UClay1_Gmax[m_intNumberOfSoilLayers - 1] / dbDen);

                        if (m_intUnit == 1)
                        {
                            dbVs = Math.Sqrt(m_UClay1_Gmax[m_intNumberOfSoilLayers - 1]
                                / Math.Sqrt(4.6368e+06) / dbDen);
                        }
                    }
                    else if (k == 22)
                    {
                        dbDen = m_UClay2_Rho[m_intNumberOfSoilLayers - 1];
                        dbVs = m_UClay2_Vs[m_intNumberOfSoilLayers - 1];
                    }
                    else
                    {
                        double dbAveSigVPrime = m_dbSoilTotalHeight * 0.5;
                        int tempk = k;

                        double[] dbDenArr2 = new double[] { 5.5, 5.5, 5.5, 5.5, 5.5, 5.5, 7.5, 7.5, 7.5, 10.0, 
                            10.0, 10.0, 13.0, 13.0, 13.0, 1.3, 6.0, 15};
                        if (k == 19)
                        {
                            dbDen = m_USand1A_Rho[m_intNumberOfSoilLayers - 1];
                            dbVs = Math.Sqrt(m_USand1A_Gmax[m_intNumberOfSoilLayers - 1] / dbDen);
                            if (m_intUnit == 1)
                            {
                                dbVs = Math.Sqrt(m_USand1A_Gmax[m_intNumberOfSoilLayers - 1]
                                    / Math.Sqrt(4.6368e+06) / dbDen);
                            }
                        }
                        else if (k == 20)
                        {
                            dbDen = m_USand1B_Rho[m_intNumberOfSoilLayers - 1];
                            dbVs = m_USand1B_Vs[m_intNumberOfSoilLayers - 1];
                        }
                        else if (k == 23)
                        {
                            dbDen = m_USand2A_Rho[m_intNumberOfSoilLayers - 1];
                            dbVs = Math.Sqrt(m_USand2A_Gmax[m_intNumberOfSoilLayers - 1] / dbDen);
                            if (m_intUnit == 1)
                            {
                                dbVs = Math.Sqrt(m_USand2A_Gmax[m_intNumberOfSoilLayers - 1]
                                    / Math.Sqrt(4.6368e+06) / dbDen);
                            }
                        }
                        else if (k == 24)
                        {
                            dbDen = m_USand2B_Rho[m_intNumberOfSoilLayers - 1];
                            dbVs = m_USand2B_Vs[m_intNumberOfSoilLayers - 1];
                        }
                        else
                        {
                            // Types 1 to 15: dbDenArr2 times 10000 acts as the shear modulus. Type
                            // 1 gives rho 1.7 and Vs = sqrt(55000 / 1.7), about 179.9.
                            dbDen = dbDenArr[tempk - 1];
                            dbVs = Math.Sqrt(dbDenArr2[tempk - 1] * 10000 / dbDen);
                            if (m_intUnit == 1)
                            {
                                dbVs = Math.Sqrt(dbDenArr2[tempk - 1] * 10000.0 * kPaToksi
                                    / Math.Sqrt(4.6368e+06) / dbDen);
                            }
                        }
                    }
                }
                else
                {
                    dbDen = m_dbUrockMassDensity;
                    dbVs = m_dbUrockShearWaveVelocity;
                }
            }
            dbUrockDensity = dbDen;
            dbUrockVelocity = dbVs;
        }

        /// <summary>
        /// Fills m_dbEleMassDensity, m_dbEleHoriPerm and m_dbEleVertPerm with one value per
        /// element, taken from the soil type behind the element's material index. Uses the shear
        /// beam materials and count when m_blShearBeamAnalysis is set.
        /// </summary>
        public void eleMassDensity()
        {
            int k;

            double[] dbOtherDenArr = new double[] { 1.7, 1.7, 1.7, 1.7, 1.7, 1.7, 1.9, 1.9, 1.9, 2.0, 2.0, 
                2.0, 2.1, 2.1, 2.1, 1.3, 1.5, 1.8 };

            double dbRho = 0;

            // English units: densities become pounds per cubic foot (1 ton/m3 = 62.427962 lb/ft3).
            if (m_intUnit == 1)
            {
                for (k = 0; k < 18; k++)
                {
                    dbOtherDenArr[k] *= 62.427962;
                }
            }


            int numEles = m_intNumel;
            if (m_blShearBeamAnalysis)
            {
                numEles = m_intShearBeamConn.GetLength(0);
            }

            double smallGmaxPerm = 1E-2;

            double[] dbVertPermArr = new double[numEles];
            double[] dbHoriPermArr = new double[numEles];
            double[] dbArrPermY = new double[numEles];
            double[] dbArrPermX = new double[numEles];
        
            double[] dbArrRho = new double[numEles];

            // The members point at these arrays, so the loop below fills them in place.
            m_dbEleMassDensity = dbArrRho;
            m_dbEleHoriPerm = dbArrPermX;
            m_dbEleVertPerm = dbArrPermY;

            int intMatIdx;

            int intEleTypeM1 = -1;
            int intEleRemainder;

            double dbPermH = 0;
            double dbPermV = 0;
            // Permeabilities for types 0 to 14 are picked by type % 3: remainders 0, 1 and 2 give
            // 1e-7, 6.6e-5 and 1e-2. Type 7 gives 6.6e-5.
            double[] dbMudCokePerm = new double[] {1.0e-7, 6.6e-5, 1.0e-2};
            if (m_intUnit == 1)
            {
                for (k = 0; k < 3; ++k)
                {
                    dbMudCokePerm[k] = dbMudCokePerm[k] * mToft;
                }
            }
            
            for (k = 0; k < numEles; k++)
            {
                if (m_blShearBeamAnalysis)
                {
                    intMatIdx = m_intShearBeamMat[k]; 
                }
                else
                {
                    intMatIdx = m_intMat[k]; 
                }
                // Indices 1 to 100 are one-based soil layers. Indices 101 to 104 are the pile,
                // interfacing, outermost and piled raft zones, each with its own type and material
                // slot. Any other index keeps the previous element's values, or 0 for the first
                // element.
                if (intMatIdx >= 1 && intMatIdx <= 100)
                {
                    // Zero-based types: 18 USand1A, 19 USand1B, 20 UClay1, 21 UClay2, 22 USand2A,
                    // 23 USand2B. A type above 23 indexes dbOtherDenArr past its 18 entries and
                    // throws.
                    intEleTypeM1 = m_intSoilLayerTypes[intMatIdx - 1];
                    intEleRemainder = intEleTypeM1 % 3;
                    // The same type branches repeat for every zone below; a change to one must be
                    // made to all five.
                    if (intEleTypeM1 == 18)
                    {
                        dbPermH = m_USand1A_HoriPerm[intMatIdx - 1];
                        dbPermV = m_USand1A_VertPerm[intMatIdx - 1];
                        double dummy = m_USand1A_FluidBulk[intMatIdx - 1];
                        dummy = m_USand1A_FluidRho[intMatIdx - 1];
                        dbRho = m_USand1A_Rho[intMatIdx - 1];
                    }
                    else if (intEleTypeM1 == 19)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand1B_Rho[intMatIdx - 1];
                    }
                    else if (intEleTypeM1 == 22)
                    {
                        dbPermH = m_USand2A_HoriPerm[intMatIdx - 1];
                        dbPermV = m_USand2A_VertPerm[intMatIdx - 1];
                        double dummy = m_USand2A_FluidBulk[intMatIdx - 1];
                        dummy = m_USand2A_FluidRho[intMatIdx - 1];
                        dbRho = m_USand2A_Rho[intMatIdx - 1];
                    }
                    else if (intEleTypeM1 == 23)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand2B_Rho[intMatIdx - 1];
                    }
                    else if (intEleTypeM1 == 20)
                    {
                        dbPermH = m_UClay1_HoriPerm[intMatIdx - 1];
                        dbPermV = m_UClay1_VertPerm[intMatIdx - 1];
                        double dummy = m_UClay1_FluidBulk[intMatIdx - 1];
                        dummy = m_UClay1_FluidRho[intMatIdx - 1];
                        dbRho = m_UClay1_Rho[intMatIdx - 1];
                    }
                    else if (intEleTypeM1 >= 15 || intEleTypeM1 == 21)
                    {
                        dbPermH = 1e-9;
                        if (m_intUnit == 1)
                        {
                            dbPermH *= mToft;
                        }
                        dbPermV = dbPermH;
                        
                        if (intEleTypeM1 == 21)
                        {
                            dbRho = m_UClay2_Rho[intMatIdx - 1];
                        }
                        else
                        {
                            dbRho = dbOtherDenArr[intEleTypeM1];
                        }
                    }
                    else
                    {
                        dbPermH = dbMudCokePerm[intEleRemainder];
                        dbPermV = dbMudCokePerm[intEleRemainder];
                        dbRho = dbOtherDenArr[intEleTypeM1];
                    }
                }
                else if (intMatIdx == 102)  //interfacing layer
                {
                    intEleTypeM1 = m_intInterfacingLayerSoilType;
                    intEleRemainder = intEleTypeM1 % 3;

                    if (intEleTypeM1 == 18)
                    {
                        dbPermH = m_USand1A_HoriPerm[m_intInterfacingLayerMatLoc];
                        dbPermV = m_USand1A_VertPerm[m_intInterfacingLayerMatLoc];
                        double dummy = m_USand1A_FluidBulk[m_intInterfacingLayerMatLoc];
                        dummy = m_USand1A_FluidRho[m_intInterfacingLayerMatLoc];
                        dbRho = m_USand1A_Rho[m_intInterfacingLayerMatLoc];
                    }
                    else if (intEleTypeM1 == 19)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand1B_Rho[m_intInterfacingLayerMatLoc];
                    }
                    else if (intEleTypeM1 == 22)
                    {
                        dbPermH = m_USand2A_HoriPerm[m_intInterfacingLayerMatLoc];
                        dbPermV = m_USand2A_VertPerm[m_intInterfacingLayerMatLoc];
                        double dummy = m_USand2A_FluidBulk[m_intInterfacingLayerMatLoc];
                        dummy = m_USand2A_FluidRho[m_intInterfacingLayerMatLoc];
                        dbRho = m_USand2A_Rho[m_intInterfacingLayerMatLoc];
                    }
                    else if (intEleTypeM1 == 23)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand2B_Rho[m_intInterfacingLayerMatLoc];
                    }
                    else if (intEleTypeM1 == 20)
                    {
                        dbPermH = m_UClay1_HoriPerm[m_intInterfacingLayerMatLoc];
                        dbPermV = m_UClay1_VertPerm[m_intInterfacingLayerMatLoc];
                        double dummy = m_UClay1_FluidBulk[m_intInterfacingLayerMatLoc];
                        dummy = m_UClay1_FluidRho[m_intInterfacingLayerMatLoc];
                        dbRho = m_UClay1_Rho[m_intInterfacingLayerMatLoc];
                    }
                    else if (intEleTypeM1 >= 15 || intEleTypeM1 == 21)
                    {
                        dbPermH = 1e-9;
                        if (m_intUnit == 1)
                        {
                            dbPermH *= mToft;
                        }
                        dbPermV = dbPermH;
                        if (intEleTypeM1 == 21)
                        {
                            dbRho = m_UClay2_Rho[m_intInterfacingLayerMatLoc];
                        }
                        else
                        {
                            dbRho = dbOtherDenArr[intEleTypeM1];
                        }
                    }
                    else
                    {
                        dbPermH = dbMudCokePerm[intEleRemainder];
                        dbPermV = dbMudCokePerm[intEleRemainder];
                        dbRho = dbOtherDenArr[intEleTypeM1];
                    }
                }
                else if (intMatIdx == 101)  //pile
                {
                    intEleTypeM1 = m_intPileAreaSoilType;
                    intEleRemainder = intEleTypeM1 % 3;
                    if (intEleTypeM1 == 18)
                    {
                        dbPermH = m_USand1A_HoriPerm[m_intPileZoneMatLoc];
                        dbPermV = m_USand1A_VertPerm[m_intPileZoneMatLoc];
                        double dummy = m_USand1A_FluidBulk[m_intPileZoneMatLoc];
                        dummy = m_USand1A_FluidRho[m_intPileZoneMatLoc];
                        dbRho = m_USand1A_Rho[m_intPileZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 19)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand1B_Rho[m_intPileZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 22)
                    {
                        dbPermH = m_USand2A_HoriPerm[m_intPileZoneMatLoc];
                        dbPermV = m_USand2A_VertPerm[m_intPileZoneMatLoc];
                        double dummy = m_USand2A_FluidBulk[m_intPileZoneMatLoc];
                        dummy = m_USand2A_FluidRho[m_intPileZoneMatLoc];
                        dbRho = m_USand2A_Rho[m_intPileZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 23)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand2B_Rho[m_intPileZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 20)
                    {
                        dbPermH = m_UClay1_HoriPerm[m_intPileZoneMatLoc];
                        dbPermV = m_UClay1_VertPerm[m_intPileZoneMatLoc];
                        double dummy = m_UClay1_FluidBulk[m_intPileZoneMatLoc];
                        dummy = m_UClay1_FluidRho[m_intPileZoneMatLoc];
                        dbRho = m_UClay1_Rho[m_intPileZoneMatLoc];
                    }
                    else if (intEleTypeM1 >= 15 || intEleTypeM1 == 21)
                    {
                        dbPermH = 1e-9;
                        if (m_intUnit == 1)
                        {
                            dbPermH *= mToft;
                        }
                        dbPermV = dbPermH;
                        if (intEleTypeM1 == 21)
                        {
                            dbRho = m_UClay2_Rho[m_intPileZoneMatLoc];
                        }
                        else
                        {
                            dbRho = dbOtherDenArr[intEleTypeM1];
                        }
                    }
                    else
                    {
                        dbPermH = dbMudCokePerm[intEleRemainder];
                        dbPermV = dbMudCokePerm[intEleRemainder];
                        dbRho = dbOtherDenArr[intEleTypeM1];
                    }
                }
                else if (intMatIdx == 103)  //outermost zone
                {
                    intEleTypeM1 = m_intOutermostZoneSoilType;
                    intEleRemainder = intEleTypeM1 % 3;
                    if (intEleTypeM1 == 18)
                    {
                        dbPermH = m_USand1A_HoriPerm[m_intOutermostZoneMatLoc];
                        dbPermV = m_USand1A_VertPerm[m_intOutermostZoneMatLoc];
                        double dummy = m_USand1A_FluidBulk[m_intOutermostZoneMatLoc];
                        dummy = m_USand1A_FluidRho[m_intOutermostZoneMatLoc];
                        dbRho = m_USand1A_Rho[m_intOutermostZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 19)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand1B_Rho[m_intOutermostZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 22)
                    {
                        dbPermH = m_USand2A_HoriPerm[m_intOutermostZoneMatLoc];
                        dbPermV = m_USand2A_VertPerm[m_intOutermostZoneMatLoc];
                        double dummy = m_USand2A_FluidBulk[m_intOutermostZoneMatLoc];
                        dummy = m_USand2A_FluidRho[m_intOutermostZoneMatLoc];
                        dbRho = m_USand2A_Rho[m_intOutermostZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 23)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand2B_Rho[m_intOutermostZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 20)
                    {
                        dbPermH = m_UClay1_HoriPerm[m_intOutermostZoneMatLoc];
                        dbPermV = m_UClay1_VertPerm[m_intOutermostZoneMatLoc];
                        double dummy = m_UClay1_FluidBulk[m_intOutermostZoneMatLoc];
                        dummy = m_UClay1_FluidRho[m_intOutermostZoneMatLoc];
                        dbRho = m_UClay1_Rho[m_intOutermostZoneMatLoc];
                    }
                    else if (intEleTypeM1 >= 15 || intEleTypeM1 == 21)
                    {
                        dbPermH = 1e-9;
                        if (m_intUnit == 1)
                        {
                            dbPermH *= mToft;
                        }
                        dbPermV = dbPermH;
                        if (intEleTypeM1 == 21)
                        {
                            dbRho = m_UClay2_Rho[m_intOutermostZoneMatLoc];
                        }
                        else
                        {
                            dbRho = dbOtherDenArr[intEleTypeM1];
                        }
                    }
                    else
                    {
                        dbPermH = dbMudCokePerm[intEleRemainder];
                        dbPermV = dbMudCokePerm[intEleRemainder];
                        dbRho = dbOtherDenArr[intEleTypeM1];
                    }
                }

                else if (intMatIdx == 104) // piled raft sand layer under RC footing and raft slab
                {
                    intEleTypeM1 = m_intPiledRaftSoilLayerType;
                    intEleRemainder = intEleTypeM1 % 3;
                    if (intEleTypeM1 == 18)
                    {
                        dbPermH = m_USand1A_HoriPerm[m_intPiledRaftZoneMatLoc];
                        dbPermV = m_USand1A_VertPerm[m_intPiledRaftZoneMatLoc];
                        double dummy = m_USand1A_FluidBulk[m_intPiledRaftZoneMatLoc];
                        dummy = m_USand1A_FluidRho[m_intPiledRaftZoneMatLoc];
                        dbRho = m_USand1A_Rho[m_intPiledRaftZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 19)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand1B_Rho[m_intPiledRaftZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 22)
                    {
                        dbPermH = m_USand2A_HoriPerm[m_intPiledRaftZoneMatLoc];
                        dbPermV = m_USand2A_VertPerm[m_intPiledRaftZoneMatLoc];
                        double dummy = m_USand2A_FluidBulk[m_intPiledRaftZoneMatLoc];
                        dummy = m_USand2A_FluidRho[m_intPiledRaftZoneMatLoc];
                        dbRho = m_USand2A_Rho[m_intPiledRaftZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 23)
                    {
                        dbPermH = dbMudCokePerm[1];
                        dbPermV = dbPermH;
                        dbRho = m_USand2B_Rho[m_intPiledRaftZoneMatLoc];
                    }
                    else if (intEleTypeM1 == 20)
                    {
                        dbPermH = m_UClay1_HoriPerm[m_intPiledRaftZoneMatLoc];
                        dbPermV = m_UClay1_VertPerm[m_intPiledRaftZoneMatLoc];
                        double dummy = m_UClay1_FluidBulk[m_intPiledRaftZoneMatLoc];
                        dummy = m_UClay1_FluidRho[m_intPiledRaftZoneMatLoc];
                        dbRho = m_UClay1_Rho[m_intPiledRaftZoneMatLoc];
                    }
                    else if (intEleTypeM1 >= 15 || intEleTypeM1 == 21)
                    {
                        dbPermH = 1e-9;
                        if (m_intUnit == 1)
                        {
                            dbPermH *= mToft;
                        }
                        dbPermV = dbPermH;
                        if (intEleTypeM1 == 21)
                        {
                            dbRho = m_UClay2_Rho[m_intPiledRaftZoneMatLoc];
                        }
                        else
                        {
                            dbRho = dbOtherDenArr[intEleTypeM1];
                        }
                    }
                    else
                    {
                        dbPermH = dbMudCokePerm[intEleRemainder];
                        dbPermV = dbMudCokePerm[intEleRemainder];
                        dbRho = dbOtherDenArr[intEleTypeM1];
                    }
                }
                dbArrRho[k] = dbRho;
                dbArrPermY[k] = dbPermV;
                dbArrPermX[k] = dbPermH;
                if (m_blGlobalPermeabilityMat)
                {
                    dbVertPermArr[k] = m_dbGlobalPermV;
                    dbHoriPermArr[k] = m_dbGlobalPermH;
                }
                else
                {
                    dbVertPermArr[k] = dbPermV;
                    dbHoriPermArr[k] = dbPermH;
                }
                if (dbPermV < smallGmaxPerm)
                {
                    smallGmaxPerm = dbPermV;
                }
                if (dbPermH < smallGmaxPerm)
                {
                    smallGmaxPerm = dbPermH;
                }
            }
        }

        // user backbone curve of a multi-yield material: -n, then n pairs of shear strain (given in %) and G/Gmax
        public static void WriteBackboneCurve(StreamWriter fp, int n, double[] curve)
        {
            // curve holds 2n values, and the strain is divided by 100 on output. n = 2 with 0.1,
            // 0.9, 1, 0.5 writes -2 0.001 0.9 0.01 0.5.
            fp.Write(" -{0:d} ", n);
            for (int i = 0; i < n; i++)
            {
                fp.Write(" {0:g} {1:g}", curve[i * 2] * 0.01, curve[i * 2 + 1]);
            }
        }

        public bool ConvertStringToNumbers(string str, int intNumPiles, ref int intNumPoints, ref double[] dbNumbers)
        {
            int i = 0;
            string strMsg;
            char[] stringSeparators = new char[] { '\r', '\n' };
            string[] result = str.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            i = result.Length;
            int lenOfPoints = i;
            // dbNumbers is replaced even on failure; intNumPoints is set only on success.
            dbNumbers = new double[lenOfPoints * intNumPiles];
            int j, k;
            string[] strTemp;
            if (intNumPiles == 1)
            {
                // With one pile, the whole line must be a single number.
                for (j = 0; j < lenOfPoints; j++)
                {
                    dbNumbers[j] = Convert.ToDouble(result[j]);
                }
            }
            else
            {
                for (j = 0; j < lenOfPoints; j++)
                {
                    strTemp = result[j].Split(null as string[], StringSplitOptions.RemoveEmptyEntries);
                    if (strTemp.Length < intNumPiles)
                    {
                        strMsg =
                            string.Format("Please enter {0} number(s) for each line.\n" +
                            "Line # {1} has less than {2} number(s).", intNumPiles, (j + 1), intNumPiles);
                        System.Windows.Forms.MessageBox.Show(strMsg, "OpenSeesPL", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                        return false;
                    }

                    for (k = 0; k < intNumPiles; k++)
                    {
                        dbNumbers[j * intNumPiles + k] = Convert.ToDouble(strTemp[k]);
                    }
                }
            }
            intNumPoints = lenOfPoints;
            return true;
        }

        /// <summary>
        /// Same parsing as ConvertStringToNumbers, but a short line returns false without a
        /// message.
        /// </summary>
        public bool ConvertStringToNumbersQuiet(string str, int intNumPiles, ref int intNumPoints, ref double[] dbNumbers)
        {
            int i = 0;
            char[] stringSeparators = new char[] { '\r', '\n' };
            string[] result = str.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            i = result.Length;
            int lenOfPoints = i;
            dbNumbers = new double[lenOfPoints * intNumPiles];
            int j, k;
            string[] strTemp;
            if (intNumPiles == 1)
            {
                for (j = 0; j < lenOfPoints; j++)
                {
                    dbNumbers[j] = Convert.ToDouble(result[j]);
                }
            }
            else
            {
                for (j = 0; j < lenOfPoints; j++)
                {
                    strTemp = result[j].Split(null as string[], StringSplitOptions.RemoveEmptyEntries);
                    if (strTemp.Length < intNumPiles)
                    {
                        return false;
                    }
                    for (k = 0; k < intNumPiles; k++)
                    {
                        dbNumbers[j * intNumPiles + k] = Convert.ToDouble(strTemp[k]);
                    }
                }
            }
            intNumPoints = lenOfPoints;
            return true;
        }

        /// <summary>
        /// Scans root\bin\earthquake\motion folders and skips motion folders whose name ends in
        /// m_strFileNameSfx. A folder is taken only if it has exactly three .info and three .data
        /// files, ignoring extension case. The six collections are appended together, so one index
        /// refers to the same motion in all of them. They are not cleared here.
        /// </summary>
        public void SearchDirectory(string pszRootPath, StringCollection arrBinPaths, StringCollection arrBinNames, StringCollection arrEarthquakePaths, StringCollection arrEarthquakeNames, StringCollection arrFiles, StringCollection arrNames)
        {
            int intLenNamePath;
            int pos;
            string tempStr;
            int i;
            string rootPath = pszRootPath;
            int j;
            int m;
            string[] binDirs = Directory.GetDirectories(@rootPath);
            foreach (string bin in binDirs)
            {
                string[] eqDirs = Directory.GetDirectories(@bin);
                foreach (string eq in eqDirs)
                {
                    string[] israndom = Directory.GetDirectories(@eq);
                    foreach (string rand in israndom)
                    {
                        intLenNamePath = m_strFileNameSfx.Length;
                        if (rand.Substring(rand.Length - intLenNamePath) == m_strFileNameSfx)
                        {
                            continue;
                        }
                        string[] filenames = Directory.GetFiles(@rand);
                        i = 0;
                        j = 0;
                        intLenNamePath = 5;
                        for (m = 0; m < filenames.Count(); m++)
                        {
                            if (filenames[m].Substring(filenames[m].Length - intLenNamePath).ToUpper() == ".INFO")
                            {
                                i++;
                            }
                            if (filenames[m].Substring(filenames[m].Length - intLenNamePath).ToUpper() == ".DATA")
                            {
                                j++;
                            }
                        }
                        if (i == 3 && j == 3)
                        {
                            arrFiles.Add(rand);
                            arrBinPaths.Add(bin);
                            arrEarthquakePaths.Add(eq);
                            // Each name is the last path segment after a backslash.
                            pos = rand.LastIndexOf('\\');
                            tempStr = rand.Substring(pos + 1);
                            arrNames.Add(tempStr);
                            pos = bin.LastIndexOf('\\');
                            tempStr = bin.Substring(pos + 1);
                            arrBinNames.Add(tempStr);
                            pos = eq.LastIndexOf('\\');
                            tempStr = eq.Substring(pos + 1);
                            arrEarthquakeNames.Add(tempStr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the motion list and the per-motion arrays, each sized one more than the count,
        /// then restores which motions are selected.
        /// </summary>
        public void ReReadMotions()
        {
            m_strArrMultiMotion_binDirs.Clear();
            m_strArrMultiMotion_binNames.Clear();
            m_strArrMultiMotion_earthquakeDirs.Clear();
            m_strArrMultiMotion_earthquakeNames.Clear();
            m_strArrMultiMotion_motionDirs.Clear();
            m_strArrMultiMotion_motionNames.Clear();
            // A missing folder leaves zero motions, since SearchDirectory would throw on it.
            if (Directory.Exists(m_strMultiMotion_motionFolder))
                SearchDirectory(m_strMultiMotion_motionFolder, m_strArrMultiMotion_binDirs, m_strArrMultiMotion_binNames,
m_strArrMultiMotion_earthquakeDirs, m_strArrMultiMotion_earthquakeNames, m_strArrMultiMotion_motionDirs, m_strArrMultiMotion_motionNames);
            m_intMultiMotion_numMotions = m_strArrMultiMotion_motionDirs.Count;

            m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
            m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
		    m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

		    m_intMultiMotion_runDone = new int[m_intMultiMotion_numMotions + 1];

            if (m_intMultiMotion_numMotions > 0)
            {
                FindMultiMotionMotionDuring(m_intMultiMotion_numMotions, m_strArrMultiMotion_motionDirs,
                    m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep, m_intMultiMotionMotion_numOfSteps);

			    // A document that has no file name yet selects the first two motions.
			    if (m_strFileName == "" && !m_blGoodFileName)
				{
					for(int ii = 0; ii < m_intMultiMotion_numMotions; ++ii)
					{
						if (ii <= 1)
						{
							m_intMultiMotionMotion_Selected[ii] = 1;
						}
						else
						{
							m_intMultiMotionMotion_Selected[ii] = 0;
						}
					}
					m_intMultiMotionMotion_numOfSelected = 2;
                    return;
				}
				// The selection file is <name><suffix>\<name>.SL. Its first line holds the motion
				// count and the selected count, then one integer per motion follows, where 1 or
				// more means selected.
				string motionFolderPath = m_strFileName + m_strFileNameSfx + "\\";
				string motionFilePath = motionFolderPath + m_strFileName + ".SL";

                // A file that cannot be opened is handled like a missing one below.
                StreamReader reader = null;
				try{
					reader = new StreamReader(motionFilePath);
				}
				catch(Exception e)
				{
					
				}
				if (reader != null)
				{
					m_intMultiMotion_currDisplayedMotion = -1;
                    string line = reader.ReadLine();
                    string[] tempStr = line.Split(null as string[], StringSplitOptions.RemoveEmptyEntries);
					int foundMotions = Convert.ToInt32(tempStr[0]);
					int foundSelected = Convert.ToInt32(tempStr[1]);
					// A count mismatch only warns; entries beyond the current list are not read.
					if (foundMotions != m_intMultiMotion_numMotions)
					{
						MessageBox.Show("Warning: motion selection info does match with the current motion list.", "OpenSeesPL", MessageBoxButton.OK,
										MessageBoxImage.Asterisk);
					}
					m_intMultiMotionMotion_numOfSelected = foundSelected;
					foundSelected = 0;
					for (int ii = 0; ii < foundMotions; ++ii)
					{
						if (ii < m_intMultiMotion_numMotions)
						{
							line = reader.ReadLine();
							m_intMultiMotionMotion_Selected[ii] = Convert.ToInt32(line);
							if (m_intMultiMotionMotion_Selected[ii] >= 1)
							{
								foundSelected++;
								// The first selected motion becomes the displayed one; with none
								// selected, motion 0 is shown.
								if (m_intMultiMotion_currDisplayedMotion == -1)
								{
									m_intMultiMotion_currDisplayedMotion = ii;
								}
							}
						}
					}
					if (m_intMultiMotion_currDisplayedMotion == -1)
					{
						m_intMultiMotion_currDisplayedMotion = 0;
					}
					if (foundSelected != m_intMultiMotionMotion_numOfSelected)
					{
						MessageBox.Show("Warning: motion selection info is not consistent.", "OpenSeesPL", MessageBoxButton.OK,
							            MessageBoxImage.Asterisk);
					}
					reader.Close();
				}
				else
				{
					// Without a selection file, only the first motion is selected.
					for(int ii = 0; ii < m_intMultiMotion_numMotions; ++ii)
					{
						if (ii == 0)
						{
							m_intMultiMotionMotion_Selected[ii] = 1;
						}
						else
						{
							m_intMultiMotionMotion_Selected[ii] = 0;
						}
					}
					m_intMultiMotionMotion_numOfSelected = 1;
				}
            }
        }

        /// <summary>
        /// For each motion folder, reads the point count and time step from its first .info file
        /// and derives the number of analysis steps. Returns false at the first folder that fails,
        /// which leaves later entries unset.
        /// </summary>
        public bool FindMultiMotionMotionDuring(int numMotions, StringCollection motionDirs, int[] numOfPoints, 
                                                double[] timeStep, int[] numOfSteps)
        {		
			string fileName = "";

			string temp1File = "";			
			string temp2File = "";

			StringCollection inputMotionNames = null;
			StringCollection inputInfoNames = null;

			string currFile = "";
			int length, temp1, i;

            char[] delimiterChars = { '{', '}' };
            char[] delimiterChars2 = { 'E', 'W', 'N', 'S' };

            inputMotionNames = new StringCollection();
			inputInfoNames = new StringCollection();

			int motions = numMotions;
            if (motions <= 0)
            {
                return false;
            }
			for (int whichMotion = 0; whichMotion < motions; whichMotion++)
			{
				string dir = currFile = motionDirs[whichMotion];
				length = dir.Length;
				temp1 = currFile.LastIndexOf('\\');				
				fileName = currFile.Substring(temp1 + 1);		
                inputMotionNames.Clear();
                inputInfoNames.Clear();
                string[] filenames = Directory.GetFiles(@currFile);
				foreach (string file in filenames)
				{
					currFile = file.Substring(file.Length - 5).ToUpper();
					if (currFile == ".INFO")
                        inputInfoNames.Add(file);
					else if (currFile == ".DATA")
						inputMotionNames.Add(file);
				}

				// Each folder must hold exactly three components.
				if (inputMotionNames.Count != 3 || inputInfoNames.Count != 3)
				{
					MessageBox.Show("Error in locating input motion files.", "OpenSeesPL", MessageBoxButton.OK,
								MessageBoxImage.Asterisk);
					return false;
				}

				temp1File = "";
				temp2File = "";

				for (i = 0; i < 3; i++)
				{
					currFile = inputMotionNames[i];
					currFile = currFile.ToUpper();
					// Names containing UP, DWN or -V before .AT2.DATA count as vertical. The other
					// two become temp1File and temp2File in listing order.
					if (currFile.IndexOf("UP.AT2.DATA") != -1 || currFile.IndexOf("DWN.AT2.DATA") != -1 ||
						currFile.IndexOf("-V.AT2.DATA") != -1)
					{
						//do nothing
						temp1 = 0;
					}					
					else
					{
						if (temp1File == "") temp1File = inputMotionNames[i];
						else temp2File = inputMotionNames[i];
					}
				}

				length = fileName.Length;
				temp1 = temp1File.LastIndexOf(fileName);
				string xyz = temp1File.Substring(temp1 + length, 3);
				temp1 = temp2File.LastIndexOf(fileName);
				string xyz2 = temp2File.Substring(temp1 + length, 3);

				// If the three characters after the folder name contain E, W, N or S and both
				// parse as numbers, the file with the smaller number comes first. A parse failure
				// keeps the listing order.
				if (xyz.ToUpper().IndexOfAny(delimiterChars2) != -1)
				{
					double x1, x2;
					
					x1 = x2 = 0;
					try
					{
						x1 = Convert.ToDouble(xyz);
						x2 = Convert.ToDouble(xyz2);
					}
					catch (System.Exception excpt)
					{
						
					}
					if (x1 > x2)
					{
						string swap_temp = temp2File;
						temp2File = temp1File;
						temp1File = swap_temp;
					}
				}
				StreamReader infoFile;
				try
				{
					infoFile = new StreamReader(inputInfoNames[0]);
				}
				catch (System.Exception excpt)
				{
                    string strErrorMsg = String.Format("Failed to read motion info file. Error: {0}", excpt);
					MessageBox.Show(strErrorMsg, "OpenSeesPL", MessageBoxButton.OK,
									MessageBoxImage.Asterisk);
					return false;
				}
				currFile = infoFile.ReadLine();
				string[] tempStrParts = currFile.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
				numOfPoints[whichMotion] = Convert.ToInt32(tempStrParts[1]);
				currFile = infoFile.ReadLine();
				tempStrParts = currFile.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
				timeStep[whichMotion] = Convert.ToDouble(tempStrParts[1]);
				// Steps at the analysis time step, rounded up. 4000 points at 0.01 with
				// m_dbMultiMotion_TimeStep of 0.005 gives ceil(40 / 0.005) = 8000.
				numOfSteps[whichMotion] = (int)Math.Ceiling(numOfPoints[whichMotion] * timeStep[whichMotion] / m_dbMultiMotion_TimeStep);
				infoFile.Close();
			}
			return true;
        }
    }
}
