/*
 * Generates the node geometry of a pile–soil finite element mesh. The vertical methods cut each
 * soil block into sublayers, either evenly or with geometric grading. They fill a Height array
 * with cumulative elevations measured up from the base. The main variant also sets the pile start
 * layer and sizes the applied-node arrays on the shared plDoc object. The plan-view methods write
 * one layer of nodes around a circular or square pile into 1-based X, Y and Z arrays, with node 1
 * at the origin, and can stretch the outer rings onto a rectangle of model length by width. Faults
 * are shown in a message box and signalled by returning false or -1.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Windows;
using System.Windows.Controls;
using System;

namespace OpenSeesPL
{
    public partial class FiniteElementMesh
    {
        /// <summary>
        /// Fills Height bottom-up, starting from Height[0] = 0 at the base, and records in
        /// SoilStartLayer the top sublayer index of each block. It sets plDoc.m_PileStartLayer
        /// where the pile tip falls on a sublayer boundary, then counts and allocates the
        /// applied-node arrays. Height needs m_NumLayers + 1 entries. The arrays are passed by ref,
        /// but only their elements are written.
        /// </summary>
        public bool CalculateVerticalLayers2(ref double[] Height, ref int[] SoilStartLayer)
        {
            int j, k, l, m, n;
            double AveLayerThickness = 0, SoilThick = 0, tol = 0.0001;

            // SoilThick is the total thickness of all blocks. It serves both as the reference for
            // pile-tip depth and as the target of the final consistency check.
            SoilThick = 0;
            //first loop is to calculate the total height
            for (j = 0; j < plDoc.m_intNumVertHeights; j++)
            {
                SoilThick += plDoc.m_dbVertHeights[j];
            }
            k = 0;
            // Height[0] is the base elevation. Elevations grow upward as the blocks are visited
            // from the last index to the first.
            Height[k] = 0;

            n = 0;
            // The base itself is tested first. If the pile depth equals the total thickness, the
            // tip sits on the base and the pile starts at layer 1.
            if (Math.Abs(SoilThick - Height[k] - plDoc.m_dbPileHeightBelowSurface) < tol)
            {
                plDoc.m_PileStartLayer = k + 1;
            }
            bool CheckMeshPile = false;

            // get the start layers for each layer
            double LayerThickness = 0, TotalHeightInThisLayer, LayerRatiosTotalHeight;
            // Blocks run from the last index down to 0, so the last entry of m_dbVertHeights
            // becomes the bottom block.
            for (j = plDoc.m_intNumVertHeights - 1; j >= 0; j--)
            {
                CheckMeshPile = false;
                // Graded case: the sublayer thicknesses are t, t·r, t·r², ... with r =
                // m_dbTopLayerSize[j]. The loop sums 1 + r + ... + r^(n-1), so t = H / sum.
                // Example: H = 7, n = 3, r = 2 gives sum 7, t = 1, and sublayers 1, 2, 4 from the
                // bottom up.
                if (!plDoc.m_blUniform[j] && plDoc.m_intNumLayers[j] > 1)
                {
                    TotalHeightInThisLayer = 1;
                    LayerRatiosTotalHeight = 1;
                    for (m = 1; m < plDoc.m_intNumLayers[j]; m++)
                    {
                        LayerRatiosTotalHeight *= plDoc.m_dbTopLayerSize[j];
                        TotalHeightInThisLayer += LayerRatiosTotalHeight;
                    }
                    AveLayerThickness = plDoc.m_dbVertHeights[j] / TotalHeightInThisLayer;
                }
                // The first pass (l = n-1) uses the base thickness t, and each later pass
                // multiplies by r. So r > 1 thickens the sublayers toward the top of the block,
                // and r < 1 thins them.
                for (l = plDoc.m_intNumLayers[j] - 1, m = 0; l >= 0; l--, m++)
                {
                    if (!plDoc.m_blUniform[j] && plDoc.m_intNumLayers[j] > 1)
                    {
                        if (l == plDoc.m_intNumLayers[j] - 1)
                        {
                            LayerThickness = AveLayerThickness;
                        }
                        else
                        {
                            LayerThickness *= plDoc.m_dbTopLayerSize[j];
                        }
                    }
                    else
                    {
                        // Uniform blocks, and blocks with a single sublayer, get equal thickness H
                        // / n.
                        LayerThickness = plDoc.m_dbVertHeights[j] / plDoc.m_intNumLayers[j];
                    }
                    k += 1;
                    Height[k] = Height[k - 1] + LayerThickness;
                    // SoilThick - Height[k] is the depth of this boundary below the top. A match
                    // with the pile depth within tol marks the pile tip, stored 1-based as k + 1.
                    if (Math.Abs(SoilThick - Height[k] - plDoc.m_dbPileHeightBelowSurface) < tol)
                    {
                        plDoc.m_PileStartLayer = k + 1;
                        CheckMeshPile = true;
                    }
                }
                // The block's top index is skipped only when the pile tip fell inside this block
                // and the soil-layer count differs from the block count. In that case the next
                // recorded entry covers both blocks.
                if (!(CheckMeshPile == true && plDoc.m_intNumSoilLayers != plDoc.m_intNumVertHeights))
                {
                    SoilStartLayer[n] = k;
                    n++;
                }
            }
            // The computed top must equal the total thickness. This holds only if
            // plDoc.m_NumLayers equals the sublayer count k. On failure the method returns before
            // the applied-node fields are changed.
            if (Math.Abs(Height[plDoc.m_NumLayers] - SoilThick) > tol)
            {
                string caption = "OpenSeesPL";
                string message = "Error in calculating vertical meshing!";
                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // The list is closed with the top index m_NumLayers.
            SoilStartLayer[n] = plDoc.m_NumLayers;

            double temp = 0;
            // This scans down from the top, where temp is the depth of boundary j. It stops at the
            // first boundary at or below m_dbDistributionLength. If none qualifies, the loop ends
            // with j = -1 and temp holds the total thickness from j = 0.
            for (j = plDoc.m_NumLayers; j >= 0; j--)
            {
                temp = Height[plDoc.m_NumLayers] - Height[j];
                if (temp > plDoc.m_dbDistributionLength || Math.Abs(temp - plDoc.m_dbDistributionLength) < tol)
                {
                    break;
                }
            }
            // An exact match includes boundary j in the count; an overshoot starts one boundary
            // higher. Example with Height 0, 1, 3, 7 and m_NumLayers 3: length 4 stops at j = 2
            // with temp 4, giving 3 - 2 + 1 = 2. Length 5 stops at j = 1 with temp 6, giving 3 - 1
            // = 2.
            if (Math.Abs(temp - plDoc.m_dbDistributionLength) < tol)
            {
                plDoc.m_intNumAppliedNodes = plDoc.m_NumLayers - j + 1;
            }
            else
            {
                if (temp > plDoc.m_dbDistributionLength)
                {
                    plDoc.m_intNumAppliedNodes = plDoc.m_NumLayers - j;
                }
                else
                {
                    plDoc.m_intNumAppliedNodes = plDoc.m_NumLayers + 1;
                }
            }
            // The count is capped at m_NumLayers. With the example heights, length 10 runs past
            // the base and gives 4, which becomes 3. An exact match at the base is capped the same
            // way.
            if (plDoc.m_intNumAppliedNodes == plDoc.m_NumLayers + 1)
            {
                plDoc.m_intNumAppliedNodes = plDoc.m_NumLayers;
            }
            // Both arrays are only allocated here with the final count; this method does not fill
            // them.
            plDoc.m_intAppliedNodes = new int[plDoc.m_intNumAppliedNodes];
            plDoc.m_dbAppliedNodesLoadFactor = new double[plDoc.m_intNumAppliedNodes];

            return true;
        }

        /// <summary>
        /// Same sublayer grading as CalculateVerticalLayers2, but it reads the shear-beam arrays
        /// and sets no pile or load fields. It returns false with a message when the top elevation
        /// does not match the summed soil heights.
        /// </summary>
        public bool CalculateShearBeamVerticalLayers(ref double[] Height)
        {
            int j, k, l, m;
            double AveLayerThickness = 0, SoilThick = 0, tol = 0.0001, LayerThickness = 0, TotalHeightInThisLayer = 0, LayerRatiosTotalHeight = 0;

            SoilThick = 0;
            //first loop is to calculate the total height
            for (j = 0; j < plDoc.m_intNumberOfSoilLayers; j++)
            {
                SoilThick += plDoc.m_dbSoilLayerHeights[j];
            }
            k = 0;
            Height[k] = 0;
            // Blocks are visited from the last index down, so Height grows upward from the bottom
            // block, as in the main variant.
            for (j = plDoc.m_intNumberOfSoilLayers - 1; j >= 0; j--)
            {
                // Geometric grading: base thickness = H / (1 + r + ... + r^(n-1)), with r =
                // m_dbShearBeamTopLayerSize[j]. Example: H = 3, n = 2, r = 2 gives 1 then 2.
                if (!plDoc.m_blShearBeamUniform[j] && plDoc.m_intShearBeamNumLayers[j] > 1)
                {
                    TotalHeightInThisLayer = 1;
                    LayerRatiosTotalHeight = 1;
                    for (m = 1; m < plDoc.m_intShearBeamNumLayers[j]; m++)
                    {
                        LayerRatiosTotalHeight *= plDoc.m_dbShearBeamTopLayerSize[j];
                        TotalHeightInThisLayer += LayerRatiosTotalHeight;
                    }
                    AveLayerThickness = plDoc.m_dbSoilLayerHeights[j] / TotalHeightInThisLayer;
                }
                for (l = plDoc.m_intShearBeamNumLayers[j] - 1, m = 0; l >= 0; l--, m++)
                {
                    if (!plDoc.m_blShearBeamUniform[j] && plDoc.m_intShearBeamNumLayers[j] > 1)
                    {
                        if (l == plDoc.m_intShearBeamNumLayers[j] - 1)
                        {
                            LayerThickness = AveLayerThickness;
                        }
                        else
                        {
                            LayerThickness *= plDoc.m_dbShearBeamTopLayerSize[j];
                        }
                    }
                    else
                    {
                        LayerThickness = plDoc.m_dbSoilLayerHeights[j] / plDoc.m_intShearBeamNumLayers[j];
                    }
                    // k ends at the total sublayer count, so Height[k] is the top elevation.
                    k += 1;
                    Height[k] = Height[k - 1] + LayerThickness;
                }
            }
            // The check reads the last element of Height. It compares the computed top only when
            // the array length is exactly the sublayer count + 1.
            if (Math.Abs(Height[Height.GetLength(0) - 1] - SoilThick) > tol)
            {
                string caption = "OpenSeesPL";
                string message = "Error in meshing for shear beam!";
                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one plan layer of nodes: node 1 at the centre, then NumR rings of NumSeg1 nodes
        /// that change from circles into the square of half-side R0, then a square ring at R0, then
        /// intIncrementAdded outer square rings. It returns the last index written, 1 +
        /// NumSeg1·(NumR + 1 + intIncrementAdded) with NumR taken after the outermost-zone
        /// reduction, or -1 on a node outside R0.
        /// </summary>
        public int CreateLayerNodesForSingleCircularPileMesh(int NumCir, int NumR, int NumSeg, int NumSeg1, double[] Radius, double[] X, double[] Y, double[] Z, int InterfacingLayer, int PileEndNumR)
        {
            // Angles are compared with 1e-4 tolerances, so this rounded value is enough to hit the
            // axis and diagonal branches.
            const double PI = 3.14159265;
            int j, k, l;
            double angle, ratio;
            double[] temp1 = new double[NumSeg1], temp2 = new double[NumSeg1], x1 = new double[NumSeg1], y1 = new double[NumSeg1], x2 = new double[NumSeg1], y2 = new double[NumSeg1];
            double zoneXWidth, zoneYWidth;
            // With rescaling, the full model length and width set the target rectangle; both are
            // halved where they are used.
            if (plDoc.m_blRescaleMesh)
            {
                zoneXWidth = plDoc.m_dbModelLength;
                zoneYWidth = plDoc.m_dbModelWidth;
            }
            else
            {
                zoneXWidth = Radius[NumCir];
                zoneYWidth = Radius[NumCir];
            }

            double R0, R, R2;
            // R0 is the half-side of the inner square and R2 the next radius out. The m_blBeam
            // setting moves both one radius index outward.
            if (plDoc.m_blBeam)
            {
                R0 = Radius[NumCir - 1];
                R2 = Radius[NumCir];
            }
            else
            {
                R0 = Radius[NumCir - 2];
                R2 = Radius[NumCir - 1];
            }
            // additional zones to be moved to excavated zone
            int intIncrementAdded = 1;
            // The last m_intNumLayersOutermostZone rings leave the circular loop and are built
            // later as square rings. intIncrementAdded counts those rings plus one.
            if (plDoc.m_blEnableOutermostZone)
            {
                NumR -= plDoc.m_intNumLayersOutermostZone;
                R0 = Radius[NumCir - 1 - plDoc.m_intNumLayersOutermostZone];
                R2 = Radius[NumCir - plDoc.m_intNumLayersOutermostZone];
                intIncrementAdded += plDoc.m_intNumLayersOutermostZone;
            }

            // R0·√2 is the distance from the centre to a corner of the square of half-side R0.
            double R0d = R0 / Math.Cos(PI / 4);
            // For each segment, (x1, y1) is where the ray at that angle meets the square of
            // half-side R0, with one branch per 45° sector. Example: at π/3, x1 = R0/tan(π/3) ≈
            // 0.577·R0 and y1 = R0.
            for (k = 0; k < NumSeg1; k++)
            {
                angle = k * (2 * PI / NumSeg);
                if (Math.Abs(angle) < 1e-4)
                {
                    x1[k] = R0;
                    y1[k] = 0;
                }
                else if (angle > 0 && angle <= PI / 4)
                {
                    x1[k] = R0;
                    y1[k] = R0 * (Math.Tan(angle));
                }
                else if (angle > (PI / 4) && angle < PI / 2)
                {
                    x1[k] = R0 / (Math.Tan(angle));
                    y1[k] = R0;
                }
                else if (Math.Abs(angle - PI / 2) < 1e-4)
                {
                    x1[k] = 0;
                    y1[k] = R0;
                }
                else if (angle > PI / 2 && angle <= (3 * PI / 4))
                {
                    x1[k] = -R0 * (Math.Tan(angle - PI / 2));
                    y1[k] = R0;
                }
                else if (angle > (3 * PI / 4) && angle < PI)
                {
                    x1[k] = -R0;
                    y1[k] = R0 * (Math.Tan(PI - angle));
                }
                else if (Math.Abs(angle - PI) < 1e-4)
                {
                    x1[k] = -R0;
                    y1[k] = 0;
                }
                else if (angle > PI && angle <= (5 * PI / 4))
                {
                    x1[k] = -R0;
                    y1[k] = -R0 * (Math.Tan(angle - PI));
                }
                else if (angle > (5 * PI / 4) && angle < (3 * PI / 2))
                {
                    x1[k] = -R0 * (Math.Tan(3 * PI / 2 - angle));
                    y1[k] = -R0;
                }
                else if (Math.Abs(angle - (3 * PI / 2)) < 1e-4)
                {
                    x1[k] = 0;
                    y1[k] = -R0;
                }
                else if (angle > (3 * PI / 2) && angle <= (7 * PI / 4))
                {
                    x1[k] = R0 * (Math.Tan(angle - 3 * PI / 2));
                    y1[k] = -R0;
                }
                else if (angle > (7 * PI / 4) && angle < (2 * PI))
                {
                    x1[k] = R0;
                    y1[k] = -R0 * (Math.Tan(2 * PI - angle));
                }
                // Near-zero values are snapped to exact zero, and values are clamped to ±R0 so
                // tangent rounding near the corners cannot push a point past the square.
                if (Math.Abs(x1[k]) < 1e-4)
                {
                    x1[k] = 0;
                }
                else if (Math.Abs(x1[k]) > R0)
                {
                    x1[k] = (x1[k] > 0 ? 1 : -1) * R0;
                }
                if (Math.Abs(y1[k]) < 1e-4)
                {
                    y1[k] = 0;
                }
                else if (Math.Abs(y1[k]) > R0)
                {
                    y1[k] = (y1[k] > 0 ? 1 : -1) * R0;
                }
                // temp1 and temp2 hold the same square point scaled per axis by (width / 2) /
                // Radius[NumCir]. Example: model length 40 and Radius[NumCir] 10 give ratio 2, so
                // x1 = 5 maps to temp1 = 10.
                if (plDoc.m_blRescaleMesh)
                {
                    temp1[k] = 0;
                    temp2[k] = 0;
                    ratio = zoneXWidth / 2 / Radius[NumCir];
                    if (Math.Abs(x1[k]) < 1e-4)
                    {
                        x1[k] = 0; //It is important to check if the coordinates along the x and y axis are equal to zero.

                    }
                    else if (x1[k] > 0)
                    {
                        temp1[k] = Math.Abs(x1[k]) * ratio;
                    }
                    else
                    {
                        temp1[k] = -Math.Abs(x1[k]) * ratio;
                    }
                    ratio = zoneYWidth / 2 / Radius[NumCir];
                    if (Math.Abs(y1[k]) < 1e-4)
                    {
                        y1[k] = 0;
                    }
                    else if (y1[k] > 0)
                    {
                        temp2[k] = Math.Abs(y1[k]) * ratio;
                    }
                    else
                    {
                        temp2[k] = -Math.Abs(y1[k]) * ratio;
                    }
                }
            }

            // Node 1 is the centre; index 0 of X, Y and Z is not written.
            j = 1;
            X[j] = 0;
            Y[j] = 0;
            Z[j] = 0;
            //the third loop is to create the layer nodes of the rest of the zone
            for (l = 0; l < NumR; l++)
            {
                for (k = 0; k < NumSeg1; k++)
                {
                    j += 1;
                    angle = k * (2 * PI / NumSeg);
                    // Past ring InterfacingLayer + PileEndNumR (call its radius Ri), R = Ri + (d −
                    // Ri)·(Radius[l] − Ri)/(R0 − Ri), where d is the distance to the square point.
                    // R is Ri on that ring and would reach d at R0, so the rings turn from circle
                    // into square. Example: Ri 1, R0 5, 45° (d ≈ 7.07), Radius[l] 3 gives R ≈
                    // 4.04.
                    if (l > InterfacingLayer + PileEndNumR)
                    {
                        R = (Math.Sqrt(x1[k] * x1[k] + y1[k] * y1[k]) - Radius[InterfacingLayer + PileEndNumR]) / (R0 - Radius[InterfacingLayer + PileEndNumR]) * (Radius[l] - Radius[InterfacingLayer + PileEndNumR]) + Radius[InterfacingLayer + PileEndNumR];
                    }
                    else
                    {
                        R = Radius[l];
                    }
                    X[j] = R * Math.Cos(angle);
                    Y[j] = R * Math.Sin(angle);
                    Z[j] = 0;

                    if (Math.Abs(X[j]) < 1e-4)
                    {
                        X[j] = 0;
                    }
                    if (Math.Abs(Y[j]) < 1e-4)
                    {
                        Y[j] = 0;
                    }
                    // Ring nodes must stay strictly inside the R0 square that the next step
                    // occupies. Otherwise the method shows a message and returns -1 with the
                    // arrays partly filled.
                    if (Math.Abs(X[j]) >= R0 || Math.Abs(Y[j]) >= R0)
                    {
                        string caption = "OpenSeesPL";
                        string message = "Error in meshing! Please check Horizontal Meshing parameters.";
                        MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                        return -1;
                    }
                    // The interfacing ring is recorded in x2 and y2. Each outer ring is then
                    // stretched linearly about that point so the square point x1 maps to temp1.
                    // This needs l to pass InterfacingLayer first; if InterfacingLayer ≥ NumR, no
                    // stretching happens.
                    if (plDoc.m_blRescaleMesh)
                    {
                        if (l == InterfacingLayer)
                        {
                            x2[k] = X[j];
                            y2[k] = Y[j];
                        }
                        else if (l > InterfacingLayer)
                        {
                            // When x1 and x2 coincide the node lies on the axis and is set to 0,
                            // which also avoids dividing by zero.
                            if (Math.Abs(x1[k] - x2[k]) < 1e-4)
                            {
                                X[j] = 0;
                            }
                            else
                            {
                                ratio = (temp1[k] - x2[k]) / (x1[k] - x2[k]);
                                X[j] = x2[k] + (X[j] - x2[k]) * ratio;
                            }
                            if (Math.Abs(y1[k] - y2[k]) < 1e-4)
                            {
                                Y[j] = 0;
                            }
                            else
                            {
                                ratio = (temp2[k] - y2[k]) / (y1[k] - y2[k]);
                                Y[j] = y2[k] + (Y[j] - y2[k]) * ratio;
                            }
                        }
                    }
                }
            }

            //fourth step is to allocate the rest of the nodes at the outer region
            for (k = 0; k < NumSeg1; k++)
            {
                // This ring lies on a circle of radius R0·√2 clipped to ±R0, giving (R0, 0) at 0°
                // and (R0, R0) at 45°. Between those angles the free coordinate is
                // R0·√2·sin(angle), e.g. 0.707·R0 at 30°, not the tangent point of the first loop.
                j += 1;
                angle = k * (2 * PI / NumSeg);
                X[j] = R0d * Math.Cos(angle);
                Y[j] = R0d * Math.Sin(angle);
                Z[j] = 0;

                if (Math.Abs(X[j]) < 1e-4)
                {
                    X[j] = 0;
                }
                else if (Math.Abs(X[j]) > R0)
                {
                    X[j] = (X[j] > 0 ? 1 : -1) * R0;
                }
                if (Math.Abs(Y[j]) < 1e-4)
                {
                    Y[j] = 0;
                }
                else if (Math.Abs(Y[j]) > R0)
                {
                    Y[j] = (Y[j] > 0 ? 1 : -1) * R0;
                }
                if (plDoc.m_blRescaleMesh)
                {
                    // The same per-axis factor as temp1 and temp2, so this ring lands on the
                    // rectangle the stretched rings aim at.
                    ratio = zoneXWidth / 2 / Radius[NumCir];
                    if (Math.Abs(X[j]) < 1e-4)
                    {
                        X[j] = 0;
                    }
                    else if (X[j] > 0)
                    {
                        X[j] = Math.Abs(X[j]) * ratio;
                    }
                    else
                    {
                        X[j] = -Math.Abs(X[j]) * ratio;
                    }
                    ratio = zoneYWidth / 2 / Radius[NumCir];
                    if (Math.Abs(Y[j]) < 1e-4)
                    {
                        Y[j] = 0;
                    }
                    else if (Y[j] > 0)
                    {
                        Y[j] = Math.Abs(Y[j]) * ratio;
                    }
                    else
                    {
                        Y[j] = -Math.Abs(Y[j]) * ratio;
                    }
                }
            }

            //fifth step is to allocate the rest of the nodes at the outer excavated zone
            int NumHalfSeg = NumSeg / 8;
            // NumHalfSeg is NumSeg / 8 by integer division, the number of segments per 45°; NumSeg
            // 16 gives 2.
            double Ro = R2 / Math.Cos(PI / 4);
            int iLoop, flag = -1;
            int direction = 1;
            for (iLoop = 0; iLoop < intIncrementAdded; iLoop++)
            {
                flag = -1;
                direction = 1;
                double R00, R01;
                if (plDoc.m_blRescaleMesh)
                {
                    // With rescaling, the half-width is the model half-width minus the radial gap
                    // between this ring and the outermost radius, so the ring gaps are kept and
                    // the last ring lies on the model boundary. Example: width 40, Radius[NumCir]
                    // 10, ring radius 8 gives R00 = 20 − 2 = 18.
                    R00 = zoneXWidth / 2 - (Radius[NumCir] - Radius[NumCir - intIncrementAdded + 1 + iLoop]);
                    R01 = zoneYWidth / 2 - (Radius[NumCir] - Radius[NumCir - intIncrementAdded + 1 + iLoop]);
                }
                else
                {
                    R00 = Radius[NumCir - intIncrementAdded + 1 + iLoop];
                    R01 = R00;
                }
                for (k = 0; k < NumSeg1; k++)
                {
                    Ro = R00 / Math.Cos(PI / 4);

                    j += 1;

                    // flag is a triangle wave counting segments from the nearest axis. With
                    // NumHalfSeg 2, k = 0..4 gives 0, 1, 2, 1, 0, peaking at each 45° corner.
                    if (direction == 1)
                    {
                        flag += 1;
                    }
                    else
                    {
                        flag -= 1;
                    }

                    if (flag >= NumHalfSeg)
                    {
                        direction = 0;
                    }
                    else if (flag <= 0)
                    {
                        direction = 1;
                    }

                    angle = k * (2 * PI / NumSeg);
                    X[j] = Ro * Math.Cos(angle);
                    Y[j] = Ro * Math.Sin(angle);
                    Z[j] = 0;

                    // The clamp picks the side coordinate; the other coordinate is replaced by
                    // even spacing flag·half-width/NumHalfSeg. Example with NumHalfSeg 2 at k = 1
                    // (22.5°): X ≈ 1.31·R00 becomes R00, and Y ≈ 0.54·R01 becomes 0.5·R01.
                    if (Math.Abs(X[j]) < 1e-4)
                    {
                        X[j] = 0;
                    }
                    else if (Math.Abs(X[j]) > R00)
                    {
                        X[j] = (X[j] > 0 ? 1 : -1) * R00;
                    }
                    else
                    {
                        X[j] = (X[j] > 0 ? 1 : -1) * flag * R00 / NumHalfSeg;
                    }
                    if (Math.Abs(Y[j]) < 1e-4)
                    {
                        Y[j] = 0;
                    }
                    else if (Math.Abs(Y[j]) > R01)
                    {
                        Y[j] = (Y[j] > 0 ? 1 : -1) * R01;
                    }
                    else
                    {
                        Y[j] = (Y[j] > 0 ? 1 : -1) * flag * R01 / NumHalfSeg;
                    }
                    if (plDoc.m_blRescaleMesh)
                    {
                        //the following if-else statements are to adjust the outer nodal distances
                        if (k <= NumHalfSeg)
                        {
                            X[j] = R00;
                            Y[j] = flag * R01 / NumHalfSeg;
                        }
                        else if (k <= 3 * NumHalfSeg)
                        {
                            X[j] = (X[j] > 0 ? 1 : -1) * flag * R00 / NumHalfSeg;
                            Y[j] = R01;
                        }
                        else if (k <= 5 * NumHalfSeg)
                        {
                            X[j] = -R00;
                            Y[j] = (Y[j] > 0 ? 1 : -1) * flag * R01 / NumHalfSeg;
                        }
                        else if (k <= 7 * NumHalfSeg)
                        {
                            X[j] = (X[j] > 0 ? 1 : -1) * flag * R00 / NumHalfSeg;
                            Y[j] = -R01;
                        }
                        else
                        {
                            X[j] = R00;
                            Y[j] = -flag * R01 / NumHalfSeg;
                        }
                    }
                }
            }
            // j is the last node index written, for the caller to continue numbering from.
            return j;
        }

        /// <summary>
        /// Places nodes on concentric squares of half-side Radius[l] with NumHalfSeg nodes per half
        /// side. m_intMeshScale 2 builds the first quadrant (2N+1 nodes per ring), 1 the upper half
        /// (4N+1), and any other value the full ring (8N). A first pass saves the interfacing and
        /// outer rings, and a second pass writes the final nodes. It returns the last index.
        /// </summary>
        public int CreateLayerNodesForSingleSquarePileMesh(int NumCir, int NumR, int NumSeg, int NumSeg1, double[] Radius, double[] X, double[] Y, double[] Z, int InterfacingLayer, int PileEndNumR)
        {
            int j, k, l, q, p;
            int NumHalfSeg = NumSeg / 8;
            // R1 is half of this class's m_dbPileDiameter and h = R1 / NumHalfSeg. Both Y branches
            // below therefore give p·Radius[l]/NumHalfSeg.
            double R1 = m_dbPileDiameter / 2, h = R1 / NumHalfSeg;
            double ratio;
            double tol = 0.0001;
            // These arrays are 1-based by position along a ring. X1/Y1 hold the interfacing ring,
            // X2/Y2 the ring at NumR, and a/b the unscaled coordinates of the current ring.
            double[] boundaryX1 = new double[NumSeg1 + 1], boundaryY1 = new double[NumSeg1 + 1], boundaryX2 = new double[NumSeg1 + 1], boundaryY2 = new double[NumSeg1 + 1];
            double[] a = new double[NumSeg1 + 1], b = new double[NumSeg1 + 1];
            double zoneXWidth, zoneYWidth;
            if (plDoc.m_blRescaleMesh)
            {
                zoneXWidth = plDoc.m_dbModelLength;
                zoneYWidth = plDoc.m_dbModelWidth;
            }
            else
            {
                zoneXWidth = Radius[NumCir];
                zoneYWidth = Radius[NumCir];
            }

            // The first pass only uses X and Y as scratch space; j is reset later and every node
            // is rewritten.
            j = 1;
            X[j] = 0;
            Y[j] = 0;
            Z[j] = 0;
            //the first step is to calculate the boundary nodes
            for (l = InterfacingLayer; l <= NumR; l += NumR - InterfacingLayer)
            {
                k = 1;
                q = j + 1;
                // The right side runs from the x axis (p = 0) up to the corner (p = N).
                for (p = 0; p <= NumHalfSeg; p++)
                {
                    j += 1;
                    X[j] = Radius[l];
                    if (Radius[l] <= R1)
                    {
                        Y[j] = p * h * Radius[l] / R1;
                    }
                    else
                    {
                        Y[j] = p * Radius[l] / NumHalfSeg;
                    }
                    if (l == InterfacingLayer)
                    {
                        boundaryX1[k] = X[j];
                        boundaryY1[k] = Y[j];
                        k++;
                    }
                    else if (l == NumR)
                    {
                        boundaryX2[k] = X[j];
                        boundaryY2[k] = Y[j];
                        k++;
                    }
                }
                // m1 is the corner node, and Y[m1 − p] walks back down the right side, mirrored
                // onto the top side. Example with N = 2 and Radius 4: right side y = 0, 2, 4, then
                // top side x = 2, 0.
                int m1 = j;
                for (p = 1; p <= NumHalfSeg; p++)
                {
                    j += 1;
                    X[j] = Y[m1 - p];
                    Y[j] = Radius[l];
                    if (l == InterfacingLayer)
                    {
                        boundaryX1[k] = X[j];
                        boundaryY1[k] = Y[j];
                        k++;
                    }
                    else if (l == NumR)
                    {
                        boundaryX2[k] = X[j];
                        boundaryY2[k] = Y[j];
                        k++;
                    }
                }
                // Value 2 stops after the first quadrant; the two blocks below complete the upper
                // half.
                if (plDoc.m_intMeshScale != 2)
                {
                    for (p = 1; p <= NumHalfSeg; p++)
                    {
                        j += 1;
                        X[j] = -Y[q + p];
                        Y[j] = Radius[l];
                        if (l == InterfacingLayer)
                        {
                            boundaryX1[k] = X[j];
                            boundaryY1[k] = Y[j];
                            k++;
                        }
                        else if (l == NumR)
                        {
                            boundaryX2[k] = X[j];
                            boundaryY2[k] = Y[j];
                            k++;
                        }
                    }
                    for (p = 1; p <= NumHalfSeg; p++)
                    {
                        j += 1;
                        Y[j] = Y[m1 - p];
                        X[j] = -Radius[l];
                        if (l == InterfacingLayer)
                        {
                            boundaryX1[k] = X[j];
                            boundaryY1[k] = Y[j];
                            k++;
                        }
                        else if (l == NumR)
                        {
                            boundaryX2[k] = X[j];
                            boundaryY2[k] = Y[j];
                            k++;
                        }
                    }

                    // Value 1 stops at the upper half; the blocks below complete the lower half.
                    if (plDoc.m_intMeshScale != 1)
                    {
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            Y[j] = -Y[q + p];
                            X[j] = -Radius[l];
                            if (l == InterfacingLayer)
                            {
                                boundaryX1[k] = X[j];
                                boundaryY1[k] = Y[j];
                                k++;
                            }
                            else if (l == NumR)
                            {
                                boundaryX2[k] = X[j];
                                boundaryY2[k] = Y[j];
                                k++;
                            }
                        }
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            X[j] = -Y[m1 - p];
                            Y[j] = -Radius[l];
                            if (l == InterfacingLayer)
                            {
                                boundaryX1[k] = X[j];
                                boundaryY1[k] = Y[j];
                                k++;
                            }
                            else if (l == NumR)
                            {
                                boundaryX2[k] = X[j];
                                boundaryY2[k] = Y[j];
                                k++;
                            }
                        }
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            X[j] = Y[q + p];
                            Y[j] = -Radius[l];
                            if (l == InterfacingLayer)
                            {
                                boundaryX1[k] = X[j];
                                boundaryY1[k] = Y[j];
                                k++;
                            }
                            else if (l == NumR)
                            {
                                boundaryX2[k] = X[j];
                                boundaryY2[k] = Y[j];
                                k++;
                            }
                        }
                        // This side stops at p < N so the ring does not repeat its starting node
                        // at y = 0.
                        for (p = 1; p < NumHalfSeg; p++)
                        {
                            j += 1;
                            Y[j] = -Y[m1 - p];
                            X[j] = Radius[l];
                            if (l == InterfacingLayer)
                            {
                                boundaryX1[k] = X[j];
                                boundaryY1[k] = Y[j];
                                k++;
                            }
                            else if (l == NumR)
                            {
                                boundaryX2[k] = X[j];
                                boundaryY2[k] = Y[j];
                                k++;
                            }
                        }
                    }
                }
            }

            j = 1;
            X[j] = 0;
            Y[j] = 0;
            Z[j] = 0;
            //the second step is to allocate nodes within between pile and soil
            for (l = 0; l <= NumR; l++)
            {
                k = 1;
                q = j + 1;

                // With q = k = 1, b[q + p] is p·Radius[l]/N, and m1 = k − 1 below is the corner
                // slot, so b[m1 − p] descends. The ring slots line up with the boundary-array
                // slots.
                q = k;
                for (p = 0; p <= NumHalfSeg; p++)
                {
                    j += 1;
                    X[j] = Radius[l];
                    a[k] = Radius[l];
                    if (Radius[l] <= R1)
                    {
                        Y[j] = p * h * Radius[l] / R1;
                        b[k] = p * h * Radius[l] / R1;
                    }
                    else
                    {
                        b[k] = p * Radius[l] / NumHalfSeg;
                        Y[j] = p * Radius[l] / NumHalfSeg;
                    }
                    // Stretch: X = bX1 + ratio·(a − bX1), with ratio = (target − bX1)/(bX2 − bX1).
                    // Here target is the evenly spaced point on the model rectangle. The NumR ring
                    // lands on the target and the interfacing ring is unchanged. Example: bX1 2,
                    // bX2 10, target 20, a 6 gives ratio 2.25 and X = 11.
                    if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                    {
                        // When both boundary values are near zero the node is on an axis and is
                        // set to 0, which avoids dividing by zero.
                        if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                        {
                            X[j] = 0;
                        }
                        else
                        {
                            ratio = (plDoc.m_dbModelLength / 2 - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                            X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                        }
                        if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                        {
                            Y[j] = 0;
                        }
                        else
                        {
                            ratio = (plDoc.m_dbModelWidth / 2 * p / NumHalfSeg - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                            Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                        }
                    }
                    k += 1;
                }

                int m1 = j;
                m1 = k - 1;
                for (p = 1; p <= NumHalfSeg; p++)
                {
                    j += 1;
                    X[j] = b[m1 - p];
                    Y[j] = Radius[l];
                    a[k] = b[m1 - p];
                    b[k] = Radius[l];

                    if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                    {
                        if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                        {
                            X[j] = 0;
                        }
                        else
                        {
                            // Along the top side the target x falls from half the model length to
                            // 0 as p grows, matching the even outer spacing.
                            ratio = (plDoc.m_dbModelLength / 2 * (NumHalfSeg - p) / NumHalfSeg - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                            X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                        }
                        if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                        {
                            Y[j] = 0;
                        }
                        else
                        {
                            ratio = (plDoc.m_dbModelWidth / 2 - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                            Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                        }
                    }
                    k++;
                }

                if (plDoc.m_intMeshScale != 2)
                {
                    for (p = 1; p <= NumHalfSeg; p++)
                    {
                        j += 1;
                        X[j] = -b[q + p];
                        Y[j] = Radius[l];
                        a[k] = -b[q + p];
                        b[k] = Radius[l];

                        if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                        {
                            if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                            {
                                X[j] = 0;
                            }
                            else
                            {
                                ratio = (-plDoc.m_dbModelLength / 2 * p / NumHalfSeg - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                            }
                            if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                            {
                                Y[j] = 0;
                            }
                            else
                            {
                                ratio = (plDoc.m_dbModelWidth / 2 - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                            }
                        }
                        k++;
                    }
                    for (p = 1; p <= NumHalfSeg; p++)
                    {
                        j += 1;
                        Y[j] = b[m1 - p];
                        X[j] = -Radius[l];
                        b[k] = b[m1 - p];
                        a[k] = -Radius[l];

                        if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                        {
                            if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                            {
                                X[j] = 0;
                            }
                            else
                            {
                                ratio = (-plDoc.m_dbModelLength / 2 - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                            }
                            if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                            {
                                Y[j] = 0;
                            }
                            else
                            {
                                ratio = (plDoc.m_dbModelWidth / 2 * (NumHalfSeg - p) / NumHalfSeg - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                            }
                        }
                        k++;
                    }

                    if (plDoc.m_intMeshScale != 1)
                    {
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            Y[j] = -b[q + p];
                            X[j] = -Radius[l];
                            b[k] = -b[q + p];
                            a[k] = -Radius[l];

                            if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                            {
                                if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                                {
                                    X[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelLength / 2 - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                    X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                                }
                                if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                                {
                                    Y[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelWidth / 2 * p / NumHalfSeg - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                    Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                                }
                            }
                            k++;
                        }
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            X[j] = -b[m1 - p];
                            Y[j] = -Radius[l];
                            a[k] = -b[m1 - p];
                            b[k] = -Radius[l];

                            if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                            {
                                if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                                {
                                    X[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelLength / 2 * (NumHalfSeg - p) / NumHalfSeg - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                    X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                                }
                                if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                                {
                                    Y[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelWidth / 2 - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                    Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                                }
                            }
                            k++;
                        }
                        for (p = 1; p <= NumHalfSeg; p++)
                        {
                            j += 1;
                            X[j] = b[q + p];
                            Y[j] = -Radius[l];
                            a[k] = b[q + p];
                            b[k] = -Radius[l];

                            if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                            {
                                if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                                {
                                    X[j] = 0;
                                }
                                else
                                {
                                    ratio = (plDoc.m_dbModelLength / 2 * p / NumHalfSeg - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                    X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                                }
                                if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                                {
                                    Y[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelWidth / 2 - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                    Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                                }
                            }
                            k++;
                        }
                        for (p = 1; p < NumHalfSeg; p++)
                        {
                            j += 1;
                            Y[j] = -b[m1 - p];
                            X[j] = Radius[l];
                            b[k] = -b[m1 - p];
                            a[k] = Radius[l];

                            if (plDoc.m_blRescaleMesh && l > InterfacingLayer)
                            {
                                if (Math.Abs(boundaryX2[k]) < tol && Math.Abs(boundaryX1[k]) < tol)
                                {
                                    X[j] = 0;
                                }
                                else
                                {
                                    ratio = (plDoc.m_dbModelLength / 2 - boundaryX1[k]) / (boundaryX2[k] - boundaryX1[k]);
                                    X[j] = (boundaryX1[k] + ratio * (a[k] - boundaryX1[k]));
                                }
                                if (Math.Abs(boundaryY2[k]) < tol && Math.Abs(boundaryY1[k]) < tol)
                                {
                                    Y[j] = 0;
                                }
                                else
                                {
                                    ratio = (-plDoc.m_dbModelWidth / 2 * (NumHalfSeg - p) / NumHalfSeg - boundaryY1[k]) / (boundaryY2[k] - boundaryY1[k]);
                                    Y[j] = (boundaryY1[k] + ratio * (b[k] - boundaryY1[k]));
                                }
                            }
                            k++;
                        }
                    }
                }
            }

            // j is the last node index of the final ring.
            return j;
        }

        /// <summary>
        /// Piecewise-linear interpolation of y at xx over the first n points, with x ascending.
        /// Values outside the range are clamped to the end values. Example: x {0, 2, 4}, y {0, 10,
        /// 30}, xx 3 gives 10 + 1·20/2 = 20.
        /// </summary>
        public double Interp(double[] x, double[] y, double xx, int n)
        {
            if (xx <= x[0])
            {
                return y[0];
            }
            if (xx >= x[n - 1])
            {
                return y[n - 1];
            }
            // Since xx > x[0] here, the first i with x[i] ≥ xx is at least 1, so i − 1 is a valid
            // index.
            for (int i = 0; i < n; i++)
            {
                if (x[i] >= xx)
                {
                    return (y[i - 1] + (xx - x[i - 1]) * (y[i] - y[i - 1]) / (x[i] - x[i - 1]));
                }
            }
            // With ascending x and xx < x[n − 1], the loop always returns first, so this line is
            // not reached.
            return 0;
        }
    }
}
