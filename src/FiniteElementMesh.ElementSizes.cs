/*
 * Splits the gap between adjacent piles into NumLayersBtwnPiles element widths that sum to that
 * gap and mirror about its middle. Each outer width is Ratio times its inward neighbour, so Ratio
 * above 1 refines toward the middle. Results go into the caller's array, which needs at least
 * NumLayersBtwnPiles slots.
 */
using System;
//  Finite element mesh class  ///////////////////////////////////////////////////////////////////////////////////////////////////////
namespace OpenSeesPL
{
public partial class FiniteElementMesh
{
private void CalcEleSizeBwtnPiles(int NumLayersBtwnPiles, double GroupSpacing, double Ratio, double[] ElementSizeBwtnPiles)
        {
            // Gap is GroupSpacing minus one, times m_dbPileDiameter; spacing 3 and diameter 0.5
            // give 1.0.
            double PileDistance = (GroupSpacing - 1.0) * m_dbPileDiameter, SmallestEleSize;
            int i, k;

            // Up to two layers are split evenly, and zero layers writes nothing.
            if (NumLayersBtwnPiles <= 2)
            {
                for (k = 0; k < NumLayersBtwnPiles; k++)
                {
                    ElementSizeBwtnPiles[k] = PileDistance / NumLayersBtwnPiles;
                }
                return;
            }
            else if (NumLayersBtwnPiles == 3)
            {
                // Three and four layers are solved directly; with Ratio 2 and gap 5, three layers
                // give 2, 1, 2.
                ElementSizeBwtnPiles[0] = Ratio * PileDistance / (2.0 * Ratio + 1.0);
                ElementSizeBwtnPiles[1] = PileDistance / (2.0 * Ratio + 1.0);
                ElementSizeBwtnPiles[2] = Ratio * PileDistance / (2.0 * Ratio + 1.0);
                return;
            }
            else if (NumLayersBtwnPiles == 4)
            {
                ElementSizeBwtnPiles[0] = Ratio * PileDistance / (2.0 * Ratio + 2.0);
                ElementSizeBwtnPiles[1] = PileDistance / (2.0 * Ratio + 2.0);
                ElementSizeBwtnPiles[2] = PileDistance / (2.0 * Ratio + 2.0);
                ElementSizeBwtnPiles[3] = Ratio * PileDistance / (2.0 * Ratio + 2.0);
                return;
            }

            //  if NumLayersBtwnPiles is an even number
            if (NumLayersBtwnPiles / 2 * 2 == NumLayersBtwnPiles)
            {
                k = NumLayersBtwnPiles / 2;
                // Half the gap is a geometric series of k terms in 1/Ratio; this is its sum per
                // unit first width, or k when Ratio is 1.
                if (Ratio == 1.0)
                    SmallestEleSize = 1.0 * k;
                else
                    SmallestEleSize = (1.0 - Math.Pow(Ratio, -k)) / (1.0 - 1.0 / Ratio);

                // Now the width at index 0: six layers, Ratio 2 and gap 7 give series 1.75, first
                // width 2, widths 2, 1, 0.5.
                SmallestEleSize = PileDistance / 2.0 / SmallestEleSize;

                for (k = 0; k < NumLayersBtwnPiles / 2; k++)
                    ElementSizeBwtnPiles[k] = SmallestEleSize * Math.Pow(Ratio, -1.0 * k);
                
                // Mirrors the first half, giving 2, 1, 0.5, 0.5, 1, 2.
                k = NumLayersBtwnPiles / 2;
                    i = 0;
                while (k > 0)
                {
                    ElementSizeBwtnPiles[NumLayersBtwnPiles / 2 + i] = ElementSizeBwtnPiles[k - 1];
                    k--;
                    i++;
                }
            }
            else // if NumLayersBtwnPiles is an odd number
            {
                k = NumLayersBtwnPiles / 2;
                // The middle element is counted once, so the series has k+1 terms on one side and
                // k on the other.
                if (Ratio == 1.0)
                    SmallestEleSize = (double)NumLayersBtwnPiles;
                else
                    SmallestEleSize = (1.0 - Math.Pow(Ratio, -(k + 1))) / (1.0 - 1.0 / Ratio) 
                        + (1.0 - Math.Pow(Ratio, -k)) / (1.0 - 1.0 / Ratio);

                SmallestEleSize = PileDistance / SmallestEleSize;

                for (k = 0; k <= NumLayersBtwnPiles / 2; k++)
                    ElementSizeBwtnPiles[k] = SmallestEleSize * Math.Pow(Ratio, -1.0 * k);

                // For five layers, slot 3 copies slot 1 and slot 4 copies slot 0.
                k = NumLayersBtwnPiles / 2 + 1;
                i = 1;
                while (k >= 2)
                {
                    ElementSizeBwtnPiles[NumLayersBtwnPiles / 2 + i] = ElementSizeBwtnPiles[k - 2];
                    k--;
                    i++;
                }
            }
        }
}
}
