/*
 * Builds the 3D soil mesh for an M×N pile group, together with the pile beam nodes and elements,
 * rigid links, pile-cap links, material numbers, output index tables and lateral load nodes, and
 * writes all of it into the shared plDoc object. The settings are checked first. Then come the
 * vertical heights and the graded X and Y node coordinates, after which every output array is
 * sized. Soil nodes are generated level by level, and the pile blocks are reshaped right after the
 * base level so that every higher level copies the reshaped positions. Tie records, rigid links,
 * pile axis nodes, above-surface pile and pier nodes, cap links, brick connectivity with materials
 * and the load nodes follow. The rigid-link loop and the pile-beam loop must walk piles, levels
 * and perimeter nodes in the same order, because link indices pair up by position. Any rejected
 * check shows a message box and returns false, and whatever plDoc fields were already written stay
 * as they are.
 */
using System;
using System.IO;
using System.Windows;

namespace OpenSeesPL
{
    public partial class FiniteElementMesh
    {
        #region CreateMxNPileGroupMesh
        /// <summary>
        /// Returns true once the whole mesh is built. It returns false after a message when a
        /// setting is rejected or the user declines to continue. Soil nodes are numbered from 1,
        /// fastest along X, then along Y, then by level from the base upward: node =
        /// level*(n+1)*(nt+1) + row*(n+1) + column + 1. Beam nodes get global numbers after all
        /// soil nodes, as beam index + 1 + m_TotalNumNodes.
        /// </summary>
        private bool CreateMxNPileGroupMesh()
        {
            // Angles below, including the surface inclination given in degrees, are converted to
            // radians with this eight-digit value of pi rather than Math.PI.
            const double PI = 3.14159265;
            int i, j, k, n, nt, ee, nn, it;
            int num_links_per_pile;
            double[] temp1;
            double[] temp2;
            double[] nxSize;
            double[] nySize;
            double[] btwnPilesSizeX;
            double[] btwnPilesSizeY;
            // Each pile sits in a square block of soil elements, and this is the number of nodes
            // on the perimeter of the pile's own node block. One slice gives (1+1)*8 = 16, so
            // num_links_per_pile = 4 element columns across the pile, a 5×5 node block and 16
            // perimeter nodes.
            int num_ele_per_pile_cir = (plDoc.m_intNumSlices + 1) * 8;
            num_links_per_pile = num_ele_per_pile_cir / 4;
            int interfacingLayerExist;
            // The interfacing ring counts only when it is enabled and thicker than zero. The
            // resulting 0 or 1 is used as a multiplier throughout, adding one element column and
            // one row on each side of every pile block.
            if (plDoc.m_dbInterfacingLayerThickness > 0 && plDoc.m_blEnableInterfacingLayer)
            {
                interfacingLayerExist = 1;
            }
            else
            {
                interfacingLayerExist = 0;
            }
            // The stored thickness is a fraction of the pile diameter, and this turns it into a
            // length; 0.1 with a diameter of 0.6 gives 0.06.
            double interfacingThickness = plDoc.m_dbInterfacingLayerThickness * m_dbPileDiameter;

            // Mesh scale 0 is the full domain and 1 is the half domain that starts at Y = 0; scale
            // 2 is turned away here.
            if (plDoc.m_intMeshScale == 2)   // quarter mesh
            {
                MessageBox.Show("Quarter mesh for pile group not implemented yet.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            int numAdjUniformLayers = plDoc.m_intNumAdjUniformLayers;
            // The horizontal layer count may not be smaller than the number of adjacent uniform
            // layers.
            if (plDoc.m_intNumHoriLayers < numAdjUniformLayers)
            {
                MessageBox.Show("Number of mesh layers for the horizontal direction is too small.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // calculate number of layers in the vertical direction
            plDoc.m_NumLayers = 0;
            // The vertical layer total is the sum of the per-height counts. Heights split into 4,
            // 6 and 2 layers give 12 layers and 13 node levels in Height.
            for (i = 0; i < plDoc.m_intNumVertHeights; i++)
            {
                plDoc.m_NumLayers += plDoc.m_intNumLayers[i];
            }
            Height = new double[plDoc.m_NumLayers + 1];
            int[] interface_layer = new int[plDoc.m_intNumSoilLayers + 2];
            // CalculateVerticalLayers2 fills Height and interface_layer, and any failure there
            // stops meshing. Below, Height[0] is used for the base level and Height[m_NumLayers]
            // for the ground surface.
            if (!CalculateVerticalLayers2(ref Height, ref interface_layer))
            {
                return false;
            }

            // calculate number of layers in the horizontal direction
            for (i = 0; i < 11; i++)
            {
                // The number of X length segments is the index of the first entry that is zero
                // within 1e-10, checking at most 11 entries. If none is zero, m_intNumHoriLengthsX
                // keeps whatever value it held before.
                if (Math.Abs(plDoc.m_dbHoriLayerLengthX[i]) < 1e-10)
                {
                    plDoc.m_intNumHoriLengthsX = i;
                    break;
                }
            }
            // m_intNumHoriLayersX is the number of element columns in each outer zone, on both
            // sides of the pile zone, summed from the per-segment counts.
            plDoc.m_intNumHoriLayersX = 0;
            for (i = 0; i < plDoc.m_intNumHoriLengthsX; i++)
            {
                plDoc.m_intNumHoriLayersX += plDoc.m_intHoriNumLayersX[i];
            }
            // When Y reuses the X parameters, only the total layer count is copied;
            // m_intNumHoriLengthsY is left unchanged.
            if (plDoc.m_blUseHoriParaXForY)
            {
                plDoc.m_intNumHoriLayersY = plDoc.m_intNumHoriLayersX;
            }
            else
            {
                for (i = 0; i < 11; i++)
                {
                    if (Math.Abs(plDoc.m_dbHoriLayerLengthY[i]) < 1e-10)
                    {
                        plDoc.m_intNumHoriLengthsY = i;
                        break;
                    }
                }
                plDoc.m_intNumHoriLayersY = 0;
                for (i = 0; i < plDoc.m_intNumHoriLengthsY; i++)
                {
                    plDoc.m_intNumHoriLayersY += plDoc.m_intHoriNumLayersY[i];
                }
            }
            // n counts the element columns across the model in X. Each pile block has
            // num_links_per_pile columns plus two interface columns, each gap between neighbouring
            // piles has m_intNumLayersBtwnPilesX, and each outer zone has m_intNumHoriLayersX.
            // With 2 piles, 4 links, no interface, 6 gap columns and 5 outer layers, n = 8 + 6 +
            // 10 = 24, which gives 25 node columns. nt is the same count in Y before any halving.
            n = plDoc.m_intNumPilesX * (num_links_per_pile + interfacingLayerExist * 2) + (plDoc.m_intNumPilesX - 1) * plDoc.m_intNumLayersBtwnPilesX + plDoc.m_intNumHoriLayersX * 2;
            nt = plDoc.m_intNumPilesY * (num_links_per_pile + interfacingLayerExist * 2) + (plDoc.m_intNumPilesY - 1) * plDoc.m_intNumLayersBtwnPilesY + plDoc.m_intNumHoriLayersY * 2;

            // These hold the node coordinates along each axis, one more than the element count.
            // temp1 and temp2 receive the outer-zone element sizes from CalcExtLen2.
            nxSize = new double[n + 1];
            nySize = new double[nt + 1];
            temp1 = new double[plDoc.m_intNumHoriLayersX + 1];
            temp2 = new double[plDoc.m_intNumHoriLayersY + 1];
            double extended_length, extended_width;
            double mesh_scale_factor_X = 1.0;   // mesh scaling ratio X
            double mesh_scale_factor_Y = 1.0;   // mesh scaling ratio Y
            double sum_temp1 = 0;               // sum of horizontal layers temp1
            double sum_temp2 = 0;               // sum of horizontal layers temp2

            // calculate the size of each layer in the horizontal direction
            CalcExtLen2(plDoc.m_dbHoriLayerLengthX, plDoc.m_intHoriNumLayersX, plDoc.m_blHoriUniformX,
                plDoc.m_dbHoriTopLayerSizeX, plDoc.m_intNumHoriLengthsX, ref temp1);
            if (plDoc.m_blUseHoriParaXForY)
            {
                for (i = 0; i < plDoc.m_intNumHoriLayersY; i++)
                {
                    temp2[i] = temp1[i];
                }
            }
            else
            {
                CalcExtLen2(plDoc.m_dbHoriLayerLengthY, plDoc.m_intHoriNumLayersY, plDoc.m_blHoriUniformY,
                    plDoc.m_dbHoriTopLayerSizeY, plDoc.m_intNumHoriLengthsY, ref temp2);
            }

            // Rescaling stretches the outer-zone sizes so the model matches the requested length
            // and width. The group footprint is spacing*D*(piles-1) + D plus both interface
            // thicknesses, and what remains is split equally between the two outer zones. With a
            // model length of 40, D = 1, spacing 3 and 2 piles, the footprint is 4 and each side
            // gets 18, so outer sizes that sum to 9 are all doubled.
            if (plDoc.m_blRescaleMesh)
            {
                extended_length = plDoc.m_dbGroupSpacingX * m_dbPileDiameter * (plDoc.m_intNumPilesX - 1)
                    + m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2;
                for (i = 0; i < plDoc.m_intNumHoriLayersX; i++)
                {
                    sum_temp1 += temp1[i];
                }
                mesh_scale_factor_X = (plDoc.m_dbModelLength - extended_length) / 2;
                // A negative remainder means the pile group alone is wider than the requested
                // model, and scaling would then make the element sizes negative.
                if (mesh_scale_factor_X < 0)
                {
                    MessageBox.Show("Model Length (in the Longitudinal Direction) is too small. Please check Mesh Scaling.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                mesh_scale_factor_X /= sum_temp1;
                for (i = 0; i < plDoc.m_intNumHoriLayersX; i++)
                {
                    temp1[i] *= mesh_scale_factor_X;
                }

                extended_width = plDoc.m_dbGroupSpacingY * m_dbPileDiameter * (plDoc.m_intNumPilesY - 1)
                    + m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2;
                for (i = 0; i < plDoc.m_intNumHoriLayersY; i++)
                {
                    sum_temp2 += temp2[i];
                }
                mesh_scale_factor_Y = (plDoc.m_dbModelWidth - extended_width) / 2;
                if (mesh_scale_factor_Y < 0)
                {
                    MessageBox.Show("Model Width (in the Transverse Direction) is too small. Please check Mesh Scaling.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                mesh_scale_factor_Y /= sum_temp2;
                for (i = 0; i < plDoc.m_intNumHoriLayersY; i++)
                {
                    temp2[i] *= mesh_scale_factor_Y;
                }
            }

            btwnPilesSizeX = new double[plDoc.m_intNumLayersBtwnPilesX];
            btwnPilesSizeY = new double[plDoc.m_intNumLayersBtwnPilesY];
            // Spacing is measured centre to centre in pile diameters, and the interface thickness
            // is in diameters as well. Requiring more than 1.001 after subtracting both interface
            // thicknesses leaves a positive soil gap between neighbouring pile blocks. Spacing 3
            // with an interface of 0.1 gives 2.8, which passes.
            double remainingLength = plDoc.m_dbGroupSpacingX - 2 * plDoc.m_dbInterfacingLayerThickness * interfacingLayerExist;
            if (remainingLength < 1.001)
            {
                MessageBox.Show("Pile group spacing in the longitudinal direction is too small.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // btwnPilesSizeX receives the gap column sizes, and the same array is reused for every
            // gap along X.
            CalcEleSizeBwtnPiles(plDoc.m_intNumLayersBtwnPilesX, remainingLength, plDoc.m_dbRatioAdjEleSizeToDstX, btwnPilesSizeX);
            remainingLength = plDoc.m_dbGroupSpacingY - 2 * plDoc.m_dbInterfacingLayerThickness * interfacingLayerExist;
            if (remainingLength < 1.001)
            {
                MessageBox.Show("Pile group spacing in the transverse direction is too small.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            CalcEleSizeBwtnPiles(plDoc.m_intNumLayersBtwnPilesY, remainingLength, plDoc.m_dbRatioAdjEleSizeToDstY, btwnPilesSizeY);

            // X coordinates are built left to right as running sums. The outer sizes go first in
            // reverse order, so temp1[0] sits next to the pile zone on both sides and the last
            // entry of temp1 sits at the left boundary. Pile blocks and gaps alternate after that,
            // and the outer sizes come last in forward order.
            nxSize[0] = 0;
            for (i = 0; i < plDoc.m_intNumHoriLayersX; i++)
            {
                nxSize[i + 1] = temp1[plDoc.m_intNumHoriLayersX - 1 - i] + nxSize[i];
            }
            j = plDoc.m_intNumHoriLayersX + 1;

            // Every column in a pile block has the same width, (D + 2*interface thickness)/(links
            // + 2*flag). Only the nodes of selected piles are moved off this grid later.
            for (i = 0; i < num_links_per_pile + interfacingLayerExist * 2; i++)
            {
                nxSize[i + j] = nxSize[i + j - 1] + (m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2) / (num_links_per_pile + interfacingLayerExist * 2);
            }
            j += num_links_per_pile + interfacingLayerExist * 2;

            // After the first pile, each further pile is preceded by one gap, so this runs
            // m_intNumPilesX - 1 times. j always points at the next unfilled coordinate.
            for (k = 0; k < plDoc.m_intNumPilesX - 1; k++)
            {
                for (i = 0; i < plDoc.m_intNumLayersBtwnPilesX; i++)
                {
                    nxSize[i + j] = nxSize[i + j - 1] + btwnPilesSizeX[i];
                }
                j += plDoc.m_intNumLayersBtwnPilesX;
                for (i = 0; i < num_links_per_pile + interfacingLayerExist * 2; i++)
                {
                    nxSize[i + j] = nxSize[i + j - 1] + (m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2) / (num_links_per_pile + interfacingLayerExist * 2);
                }
                j += num_links_per_pile + interfacingLayerExist * 2;
            }

            for (i = 0; i < plDoc.m_intNumHoriLayersX; i++)
            {
                nxSize[i + j] = temp1[i] + nxSize[i + j - 1];
            }

            // Subtracting half the total width centres the model on X = 0, which the pile centre,
            // piled-raft and load-node tests further down rely on.
            double sumX = nxSize[n] / 2;
            for (i = 0; i <= n; i++)
            {
                nxSize[i] = nxSize[i] - sumX;
            }

            // Y coordinates follow the same sequence as X, using temp2, the Y pile count and the Y
            // gap sizes.
            nySize[0] = 0;
            for (i = 0; i < plDoc.m_intNumHoriLayersY; i++)
            {
                nySize[i + 1] = temp2[plDoc.m_intNumHoriLayersY - 1 - i] + nySize[i];
            }
            k = plDoc.m_intNumHoriLayersY + 1;

            for (i = 0; i < num_links_per_pile + interfacingLayerExist * 2; i++)
            {
                nySize[i + k] = nySize[i + k - 1] + (m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2) / (num_links_per_pile + interfacingLayerExist * 2);
            }
            k += num_links_per_pile + interfacingLayerExist * 2;

            for (j = 0; j < plDoc.m_intNumPilesY - 1; j++)
            {
                for (i = 0; i < plDoc.m_intNumLayersBtwnPilesY; i++)
                {
                    nySize[i + k] = nySize[i + k - 1] + btwnPilesSizeY[i];
                }
                k += plDoc.m_intNumLayersBtwnPilesY;
                for (i = 0; i < num_links_per_pile + interfacingLayerExist * 2; i++)
                {
                    nySize[i + k] = nySize[i + k - 1] + (m_dbPileDiameter + interfacingThickness * interfacingLayerExist * 2) / (num_links_per_pile + interfacingLayerExist * 2);
                }
                k += num_links_per_pile + interfacingLayerExist * 2;
            }

            for (i = 0; i < plDoc.m_intNumHoriLayersY; i++)
            {
                nySize[i + k] = temp2[i] + nySize[i + k - 1];
            }

            // A half mesh keeps only the upper half of the Y grid. Entries nt/2+1 .. nt move down
            // to 1 .. nt/2 and are shifted so that the centre becomes Y = 0, and then nt is
            // halved. With nt = 20 and a total width of 40, nySize[10] becomes 20 and nySize[0]
            // stays 0. From here on, nt and n*nt describe only the meshed part.
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                sumX = nySize[nt] / 2;
                for (i = 1; i <= nt / 2; i++)
                {
                    nySize[i] = nySize[i + nt / 2] - sumX;
                }
                nt = nt / 2;
            }
            // The full mesh is centred on Y = 0. The half mesh already starts at 0, so its offset
            // is forced to zero.
            sumX = nySize[nt] / 2;
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                sumX = 0;
            }
            for (i = 0; i <= nt; i++)
            {
                nySize[i] = nySize[i] - sumX;
            }

            // A half mesh holds the pile rows on its side of Y = 0, plus, for an odd row count,
            // the row cut by that line: 4 rows give 2 and 3 rows give 2. Piles are numbered row by
            // row from the lowest Y, Npx per row, so in the odd case the cut piles are indices
            // 0..Npx-1.
            int num_pile_in_xsec_mesh = plDoc.m_intNumPilesY;
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                if (plDoc.m_intNumPilesY % 2 == 0)
                {
                    num_pile_in_xsec_mesh = plDoc.m_intNumPilesY / 2;
                }
                else
                {
                    num_pile_in_xsec_mesh = (plDoc.m_intNumPilesY) / 2 + 1;
                }
            }
            plDoc.m_intNumPilesInMesh = plDoc.m_intNumPilesX * num_pile_in_xsec_mesh;
            // pilegroup.cfg in the application folder lists the 1-based numbers of the piles to
            // mark as unselected, one per line. Only the first m_intNumPilesInMesh lines are read,
            // lines that fail to parse are skipped, and numbers outside 1..m_intNumPilesInMesh are
            // ignored. An unselected pile still gets its flagged elements, links and beam, but its
            // soil nodes are not moved onto the pile shape.
            string pileGroupPath = plDoc.m_appParentPath + @"\pilegroup.cfg";
            string[] lineOfText = null;
            if (File.Exists(pileGroupPath))
            {
                lineOfText = File.ReadAllLines(pileGroupPath);
            }
            int[] unselected = new int[plDoc.m_intNumPilesInMesh];
            int tmpInt = 0;
            if (lineOfText != null)
            {
                for (i = 0; i < lineOfText.Length; i++)
                {
                    if (i >= plDoc.m_intNumPilesInMesh)
                    {
                        break;   // pile group editor only includes the selected piles
                    }
                    try
                    {
                        tmpInt = Convert.ToInt32(lineOfText[i].Trim());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (tmpInt <= plDoc.m_intNumPilesInMesh && tmpInt >= 1)
                    {
                        unselected[tmpInt - 1] = 1;
                    }
                }
            }

            // m_PileEdgeNodes holds each pile's block of base-level soil node numbers, indexed
            // [pile, row, column], with row and column running from 0 to links + 2*flag. Entry
            // [pile,0,0] is the lower-left corner found during node generation.
            plDoc.m_PileCenterNode = new int[plDoc.m_intNumPilesInMesh];
            plDoc.m_PileEdgeNodes = new int[plDoc.m_intNumPilesInMesh, num_links_per_pile + 1 + interfacingLayerExist * 2, num_links_per_pile + 1 + interfacingLayerExist * 2];
            // Every level repeats the same (n+1)×(nt+1) node grid, which is what all the index
            // arithmetic below depends on.
            int nodes_per_layer = (n + 1) * (nt + 1);
            plDoc.m_TotalNumNodesUptoSurface = nodes_per_layer * (plDoc.m_NumLayers + 1);
            plDoc.m_TotalNumNodes = plDoc.m_TotalNumNodesUptoSurface;
            plDoc.m_NumNodesPerLayer = nodes_per_layer;
            plDoc.m_intGroundSurfaceNodes = new int[nodes_per_layer];
            int countSurfaceNode = 0;
            // These are the model bounds. m_dbBcZ2 equals the Z that the node loop gives the base
            // level before any inclination is applied.
            plDoc.m_dbBcX1 = nxSize[0];
            plDoc.m_dbBcX2 = nxSize[n];
            plDoc.m_dbBcY1 = nySize[0];
            plDoc.m_dbBcY2 = nySize[nt];
            plDoc.m_dbBcZ1 = Height[0];
            plDoc.m_dbBcZ2 = Height[0] - Height[plDoc.m_NumLayers];
            // These are the slice counts for the 2D views: 3 in the first direction, 3 in the
            // second for a full mesh and 2 otherwise, and one per node level in the third.
            plDoc.m_intNumOf2DViewSlices = new int[3];
            if (plDoc.m_intMeshScale == 2)  // quarter mesh
            {
                plDoc.m_intNumOf2DViewSlices[0] = 2;
            }
            else
            {
                plDoc.m_intNumOf2DViewSlices[0] = 3;
            }
            if (plDoc.m_intMeshScale == 0)  // full mesh
            {
                plDoc.m_intNumOf2DViewSlices[1] = 3;
            }
            else
            {
                plDoc.m_intNumOf2DViewSlices[1] = 2;
            }
            plDoc.m_intNumOf2DViewSlices[2] = plDoc.m_NumLayers + 1;

            plDoc.m_db2DViewSlices = new double[3, plDoc.m_intNumOf2DViewSlices[2]];
            // This is the number of beam elements per pile below the surface, one per soil layer
            // from m_PileStartLayer up to the surface; 12 layers with the pile starting at layer 3
            // give 10. With m_intElement94 each layer is split in two, which gives 20 and adds
            // beam nodes at mid-layer.
            int num_elems_in_Xdir = plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1;
            if (plDoc.m_intElement94 == 1)
            {
                num_elems_in_Xdir = 2 * (plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1);
            }

            // Each pile level gets one rigid link per perimeter node of the pile's own block. A
            // pile cut at Y = 0 in a half mesh (odd row count, first Npx piles) keeps half the
            // perimeter plus one. With 16 perimeter nodes that is 9: the two side columns and the
            // top row of a 5-wide, 3-high node block.
            int countRLinks = 0;
            plDoc.m_NumLinksPerLayer_grp = new int[plDoc.m_intNumPilesInMesh];
            for (i = 0; i < plDoc.m_intNumPilesInMesh; i++)
            {
                plDoc.m_NumLinksPerLayer_grp[i] = num_ele_per_pile_cir;
                if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && i < plDoc.m_intNumPilesX)  // half mesh
                {
                    plDoc.m_NumLinksPerLayer_grp[i] = num_ele_per_pile_cir / 2 + 1;
                }
                countRLinks += plDoc.m_NumLinksPerLayer_grp[i];
            }
            // There is one set of links per beam node level, and there are num_elems_in_Xdir + 1
            // levels.
            plDoc.m_TotalRigidLinks = (num_elems_in_Xdir + 1) * countRLinks;
            int countRLinks2 = 0;
            // With m_intElement94, every even level also gets one link at the midpoint of each
            // perimeter edge, 16 for a full pile and 8 for a cut one. Levels 0, 2, …, 2L give L +
            // 1 = m_NumLayers - m_PileStartLayer + 2 such levels.
            if (plDoc.m_intElement94 == 1)
            {
                for (i = 0; i < plDoc.m_intNumPilesInMesh; i++)
                {
                    if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && i < plDoc.m_intNumPilesX)  // half mesh
                    {
                        countRLinks2 += num_ele_per_pile_cir / 2;
                    }
                    else
                    {
                        countRLinks2 += num_ele_per_pile_cir;
                    }
                }
                plDoc.m_TotalRigidLinks += (plDoc.m_NumLayers - plDoc.m_PileStartLayer + 2) * countRLinks2;
            }

            // At this point every rigid link lies inside a pile, and that count is kept apart from
            // the total.
            plDoc.m_numRigidLinksInsidePile = plDoc.m_TotalRigidLinks;
            plDoc.m_EleRigidLink = new int[plDoc.m_TotalRigidLinks, 2];

            // Cap links join neighbouring pile heads. A single column gives rows-1 links, a single
            // row gives Npx-1, and a grid gives Npx-1 per row plus rows-1 per column. With a pier
            // or fixed head, a kept cap and an even row count, a Y = 0 node splits one link per
            // column, which adds Npx. A kept cap adds one central link in the last slot. For 3×2
            // piles in a full mesh: 4 + 3 + 3 + 1 = 11.
            if (plDoc.m_intNumPilesX <= 1)
            {
                plDoc.m_TotalPileCapLinks = num_pile_in_xsec_mesh - 1;
            }
            else if (plDoc.m_intNumPilesY <= 1)
            {
                plDoc.m_TotalPileCapLinks = plDoc.m_intNumPilesX - 1;
            }
            else
            {
                plDoc.m_TotalPileCapLinks = (plDoc.m_intNumPilesX - 1) * num_pile_in_xsec_mesh + (num_pile_in_xsec_mesh - 1) * plDoc.m_intNumPilesX;
            }
            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                if (!plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                {
                    plDoc.m_TotalPileCapLinks += plDoc.m_intNumPilesX;
                }
            }
            if (!plDoc.m_blRemovePileCap)
            {
                plDoc.m_TotalPileCapLinks += 1;     // central link
            }

            plDoc.m_ElePileCapLink = new int[plDoc.m_TotalPileCapLinks + 1, 2];

            // A free length of zero or less above the surface means no above-surface pile
            // elements, whatever m_numPileElesAboveSurface held before.
            if (plDoc.m_dbPileHeightAboveSurface <= 0)
            {
                m_numPileElesAboveSurface = 0;
            }

            // Beam nodes are laid out in this order: one node per rigid link, the pile axis nodes
            // pile by pile, the above-surface nodes, the Y = 0 cap nodes, the central cap node and
            // finally the pier nodes. The added terms here count the optional groups at the end.
            plDoc.m_intNumBeamNodes = (m_numPileElesAboveSurface + num_elems_in_Xdir + 1) * plDoc.m_intNumPilesInMesh + plDoc.m_TotalRigidLinks;
            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                if (!plDoc.m_blRemovePileCap)
                {
                    plDoc.m_intNumBeamNodes += 1;
                }
            }
            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                if (!plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                {
                    plDoc.m_intNumBeamNodes += plDoc.m_intNumPilesX;
                }
            }
            if (plDoc.m_dbPierHeight > 0 && !plDoc.m_blRemovePileCap)
            {
                plDoc.m_intNumBeamNodes += plDoc.m_intNumPierBeamElements;
                plDoc.m_intPierEles = new int[plDoc.m_intNumPierBeamElements, 2];
            }
            plDoc.m_BeamCoor = new double[plDoc.m_intNumBeamNodes, 3];
            // Below-surface pile elements are stored pile by pile at index level +
            // pile*num_elems_in_Xdir. All above-surface elements come after the below-surface
            // elements of every pile.
            plDoc.m_intNumPileEles = (num_elems_in_Xdir + m_numPileElesAboveSurface) * plDoc.m_intNumPilesInMesh;
            plDoc.m_intPileEles = new int[plDoc.m_intNumPileEles, 2];
            plDoc.m_intNumPileNodesEachPile = plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh + 1;
            plDoc.m_dbPileNodeHeights = new double[plDoc.m_intNumPileNodesEachPile];
            // Each tied pile record pairs a soil node with a beam node. Beam nodes at mid-layer or
            // at edge midpoints have no soil node, and their record holds -1 instead.
            plDoc.m_intNumTiedPileNodes = (num_elems_in_Xdir + 1) * plDoc.m_intNumPilesInMesh + plDoc.m_TotalRigidLinks;
            plDoc.m_intTiedPileNodes = new int[plDoc.m_intNumTiedPileNodes, 5];

            // Elements are 8-node bricks on the n×nt grid of each layer; in a half mesh nt is
            // already halved here.
            plDoc.m_NumElementsPerLayer = nt * n;           // Number of elements in each layer
            plDoc.m_TotalNumElements = plDoc.m_NumElementsPerLayer * plDoc.m_NumLayers;
            int nnelem = 8;
            int NUMELEM = plDoc.m_NumElementsPerLayer;
            int numelems = NUMELEM * plDoc.m_NumLayers;
            plDoc.m_Mat = new int[numelems];
            plDoc.m_MatTemp = new int[numelems];
            plDoc.m_MatPerm = new int[numelems];
            plDoc.m_Ele = new int[numelems, nnelem];
            plDoc.m_NumOutNodes = plDoc.m_NumLayers + 1;
            plDoc.m_NumOutEles = plDoc.m_NumLayers;
            plDoc.m_dbOutNodeDepths = new double[plDoc.m_NumOutNodes];
            plDoc.m_dbOutEleDepths = new double[plDoc.m_NumOutEles];
            // Node output depths are measured down from the surface. Entry i is the surface height
            // minus the height i levels below it, so entry 0 is 0.
            for (i = 0; i < plDoc.m_NumOutNodes; i++)
            {
                plDoc.m_dbOutNodeDepths[i] = Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i];
            }
            double height_diff_upper, height_diff_lower, deformation_ratio;
            // The element output depth for the i-th layer below the surface is lower - (lower -
            // upper)*(1 - r)/2. With r = 0 this is the layer midpoint. With r = 0.57735 it sits
            // about 21% of the thickness above the lower boundary, so upper 0 and lower 2 give
            // 1.577.
            for (i = 0; i < plDoc.m_NumOutEles; i++)
            {
                height_diff_upper = Math.Abs(Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i]);
                height_diff_lower = Math.Abs(Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i - 1]);
                if (plDoc.m_intElement94 == 1)
                {
                    deformation_ratio = 0.0;
                    plDoc.m_dbOutEleDepths[i] = height_diff_lower - (height_diff_lower - height_diff_upper) * (1.0 - deformation_ratio) / 2.0;
                }
                else
                {
                    deformation_ratio = 0.57735;
                    plDoc.m_dbOutEleDepths[i] = height_diff_lower - (height_diff_lower - height_diff_upper) * (1.0 - deformation_ratio) / 2.0;
                }
            }

            // Output table 1 runs along X at the centre row and is stored as [location, depth
            // step]. Entries 0..n/2 go from the centre column out to the largest X, and the
            // remaining entries go from the column left of centre out to the smallest X. With n =
            // 24, entries 0..12 are columns 12..24 and entries 13..24 are columns 11..0.
            plDoc.m_NumOutLocations = n + 1;
            plDoc.m_dbLocations = new double[plDoc.m_NumOutLocations];
            plDoc.m_OutNodes = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutNodes];
            plDoc.m_OutEles = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutEles];

            plDoc.m_NumOutLocations2 = nt + 1;
            plDoc.m_dbLocations2 = new double[plDoc.m_NumOutLocations2];
            plDoc.m_OutNodes2 = new int[plDoc.m_NumOutLocations2, plDoc.m_NumOutNodes];
            plDoc.m_OutEles2 = new int[plDoc.m_NumOutLocations2, plDoc.m_NumOutEles];

            for (i = 0; i <= ((plDoc.m_NumOutLocations - 1) / 2); i++)
            {
                // This is the surface-level node at column n/2 + i, on row nt/2 for a full mesh
                // and on row 0 (Y = 0) for a half mesh.
                plDoc.m_OutNodes[i, 0] = nodes_per_layer * plDoc.m_NumLayers + (n + 1) * nt / 2 + ((plDoc.m_NumOutLocations - 1) / 2) + i + 1;
                if (plDoc.m_intMeshScale == 1)  // half mesh
                {
                    plDoc.m_OutNodes[i, 0] = nodes_per_layer * plDoc.m_NumLayers + ((plDoc.m_NumOutLocations - 1) / 2) + i + 1;
                }
                // Element numbers here are the 0-based column plus one. The boundary node has no
                // element further out, so its entry repeats the element of the entry before it.
                if (i == (plDoc.m_NumOutLocations - 1) / 2)
                {
                    plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + ((plDoc.m_NumOutLocations - 1) / 2) + i + n * nt / 2;
                    if (plDoc.m_intMeshScale == 1)  // half mesh
                    {
                        plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + ((plDoc.m_NumOutLocations - 1) / 2) + i;
                    }
                }
                else
                {
                    plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + ((plDoc.m_NumOutLocations - 1) / 2) + i + 1 + n * nt / 2;
                    if (plDoc.m_intMeshScale == 1)  // half mesh
                    {
                        plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + ((plDoc.m_NumOutLocations - 1) / 2) + i + 1;
                    }
                }
                // Locations are distances from the centre column, positive on this side.
                plDoc.m_dbLocations[i] = nxSize[i + (plDoc.m_NumOutLocations - 1) / 2] - nxSize[(plDoc.m_NumOutLocations - 1) / 2];
            }
            for (i = (plDoc.m_NumOutLocations - 1) / 2 + 1; i < plDoc.m_NumOutLocations; i++)
            {
                // This half walks leftward: node offset n+1-i starts one column left of the
                // centre.
                plDoc.m_OutNodes[i, 0] = nodes_per_layer * plDoc.m_NumLayers + (n + 1) * nt / 2 + plDoc.m_NumOutLocations - i;
                if (plDoc.m_intMeshScale == 1)  // half mesh
                {
                    plDoc.m_OutNodes[i, 0] = nodes_per_layer * plDoc.m_NumLayers + plDoc.m_NumOutLocations - i;
                }
                if (i == plDoc.m_NumOutLocations - 1)
                {
                    plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + plDoc.m_NumOutLocations - i + n * nt / 2;
                    if (plDoc.m_intMeshScale == 1)  // half mesh
                    {
                        plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + plDoc.m_NumOutLocations - i;
                    }
                }
                else
                {
                    plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + plDoc.m_NumOutLocations - i + n * nt / 2;
                    if (plDoc.m_intMeshScale == 1)  // half mesh
                    {
                        plDoc.m_OutEles[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + plDoc.m_NumOutLocations - i;
                    }
                }
                plDoc.m_dbLocations[i] = nxSize[plDoc.m_NumOutLocations - i - 1] - nxSize[(plDoc.m_NumOutLocations - 1) / 2];
            }

            // Output table 2 runs along Y through column n/2. In a half mesh it simply goes from
            // row 0 at Y = 0 out to row nt, and the last row reuses the element row below it.
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                for (i = 0; i < plDoc.m_NumOutLocations2; i++)
                {
                    plDoc.m_OutNodes2[i, 0] = nodes_per_layer * plDoc.m_NumLayers + (n + 1) * i + n / 2 + 1;
                    if (i == plDoc.m_NumOutLocations2 - 1)
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * (i - 1) + n / 2 + 1;
                    }
                    else
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * i + n / 2 + 1;
                    }
                    plDoc.m_dbLocations2[i] = nySize[i];
                }
            }
            else
            {
                // In a full mesh, the entries go first from the centre row up to row nt, then from
                // the row below the centre down to row 0, matching the layout of table 1.
                // Locations are the already-centred Y values.
                for (i = 0; i <= ((plDoc.m_NumOutLocations2 - 1) / 2); i++)
                {
                    plDoc.m_OutNodes2[i, 0] = nodes_per_layer * plDoc.m_NumLayers + (n + 1) * i + n / 2 + 1 + (n + 1) * nt / 2;
                    if (i == ((plDoc.m_NumOutLocations2 - 1) / 2))
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * (i - 1) + n / 2 + 1 + n * nt / 2;
                    }
                    else
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * i + n / 2 + 1 + n * nt / 2;
                    }
                    plDoc.m_dbLocations2[i] = nySize[i + (plDoc.m_NumOutLocations2 - 1) / 2];
                }
                for (i = (plDoc.m_NumOutLocations2 - 1) / 2 + 1; i < plDoc.m_NumOutLocations2; i++)
                {
                    plDoc.m_OutNodes2[i, 0] = nodes_per_layer * plDoc.m_NumLayers + (n + 1) * (plDoc.m_NumOutLocations2 - i - 1) + n / 2 + 1;
                    if (i == plDoc.m_NumOutLocations2 - 1)
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * (plDoc.m_NumOutLocations2 - i - 1) + n / 2 + 1;
                    }
                    else
                    {
                        plDoc.m_OutEles2[i, 0] = NUMELEM * (plDoc.m_NumLayers - 1) + n * (plDoc.m_NumOutLocations2 - i - 1) + n / 2 + 1;
                    }
                    plDoc.m_dbLocations2[i] = nySize[plDoc.m_NumOutLocations2 - i - 1];
                }
            }

            // Later columns step down one node level or one element layer at a time, so column d
            // of each table lies d levels below the surface.
            for (i = 0; i < plDoc.m_NumOutLocations; i++)
            {
                for (j = 1; j < plDoc.m_NumOutNodes; j++)
                {
                    plDoc.m_OutNodes[i, j] = plDoc.m_OutNodes[i, j - 1] - nodes_per_layer;
                }
                for (j = 1; j < plDoc.m_NumOutEles; j++)
                {
                    plDoc.m_OutEles[i, j] = plDoc.m_OutEles[i, j - 1] - NUMELEM;
                }
            }
            for (i = 0; i < plDoc.m_NumOutLocations2; i++)
            {
                for (j = 1; j < plDoc.m_NumOutNodes; j++)
                {
                    plDoc.m_OutNodes2[i, j] = plDoc.m_OutNodes2[i, j - 1] - nodes_per_layer;
                }
                for (j = 1; j < plDoc.m_NumOutEles; j++)
                {
                    plDoc.m_OutEles2[i, j] = plDoc.m_OutEles2[i, j - 1] - NUMELEM;
                }
            }

            // The coordinate arrays are 1-based to match the node numbers, and slot 0 is not used.
            plDoc.m_X = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_Y = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_Z = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_ZwoutInc = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            int n1, n3, n4, n5, n6, ii, jj, kk, ll, mm, nn2, oo, pp, qq, rr;
            int n2 = 0;
            int sumNode = -1;
            // These give the first column and row where a pile block starts, normally right after
            // the outer layers. In a half mesh with an even row count, the first block starts half
            // a gap above Y = 0. With an odd count the cut row is detected separately, so the
            // first whole block row starts after half a block plus one gap.
            int num_hori_layers_in_xsec = 0;
            int num_hori_layers_in_ysec = 0;
            double theta_angle = 0;
            double theta2 = 0, radius = 0;
            double pt1;
            num_hori_layers_in_xsec = plDoc.m_intNumHoriLayersX;
            num_hori_layers_in_ysec = plDoc.m_intNumHoriLayersY;
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                if (plDoc.m_intNumPilesY % 2 == 0)
                {
                    num_hori_layers_in_ysec = plDoc.m_intNumLayersBtwnPilesY / 2;
                }
                else
                {
                    num_hori_layers_in_ysec = plDoc.m_intNumLayersBtwnPilesY + num_links_per_pile / 2 + interfacingLayerExist;
                }
            }
            j = 0;
            // Levels run from the base (i = 0) to the surface (i = m_NumLayers), and j is the
            // running 1-based node number.
            for (i = 0; i <= plDoc.m_NumLayers; i++)
            {
                for (jj = 0; jj <= nt; jj++)
                {
                    for (ii = 0; ii <= n; ii++)
                    {
                        j++;
                        if (i == plDoc.m_NumLayers)  // ground surface node
                        {
                            plDoc.m_intGroundSurfaceNodes[countSurfaceNode] = j;
                            countSurfaceNode++;
                        }
                        // Only the base level computes plan coordinates. Every higher level copies
                        // the node directly below it, so the smoothing and pile shapes made on the
                        // base level carry up through every level.
                        if (i == 0)
                        {
                            plDoc.m_X[j] = nxSize[ii];
                            plDoc.m_Y[j] = nySize[jj];
                            // In the outer X zones the rows are spread out. qq counts columns
                            // outward from the pile zone, and rows strictly between mm and kk get
                            // evenly spaced Y values between nySize[mm] and nySize[kk]. The range
                            // widens by one row on each side per column. With 5 outer rows and nt
                            // = 30, qq = 0 spreads rows 5..25 between rows 4 and 26, and at qq = 4
                            // rows 1..29 span the full width.
                            if (ii >= n - plDoc.m_intNumHoriLayersX + 1)     // for those horizontal layers
                            {
                                qq = ii - (n - plDoc.m_intNumHoriLayersX + 1);
                                kk = Math.Min(nt - plDoc.m_intNumHoriLayersY + 1 + qq, nt);
                                // In a half mesh row 0 is Y = 0, which has no outer zone below it,
                                // so the range always starts at row 0.
                                if (plDoc.m_intMeshScale == 1)  // half mesh
                                {
                                    mm = 0;
                                }
                                else
                                {
                                    mm = Math.Max(plDoc.m_intNumHoriLayersY - 1 - qq, 0);
                                }
                                if (jj > mm && jj < kk)
                                {
                                    plDoc.m_Y[j] = (nySize[kk] - nySize[mm]) * (jj - mm) / (kk - mm) + nySize[mm];
                                }
                            }
                            else if (ii <= plDoc.m_intNumHoriLayersX - 1)    // for those horizontal layers
                            {
                                // The left outer zone mirrors this, with qq counting columns
                                // leftward from the pile zone.
                                qq = plDoc.m_intNumHoriLayersX - 1 - ii;
                                kk = Math.Min(nt - plDoc.m_intNumHoriLayersY + 1 + qq, nt);
                                if (plDoc.m_intMeshScale == 1)  // half mesh
                                {
                                    mm = 0;
                                }
                                else
                                {
                                    mm = Math.Max(plDoc.m_intNumHoriLayersY - 1 - qq, 0);
                                }
                                if (jj > mm && jj < kk)
                                {
                                    plDoc.m_Y[j] = (nySize[kk] - nySize[mm]) * (jj - mm) / (kk - mm) + nySize[mm];
                                }
                            }
                            // The outer Y zones do the same to X: in the top rows, and in a full
                            // mesh also the bottom rows, the columns between rr and oo are spread
                            // evenly between nxSize[rr] and nxSize[oo].
                            if (jj >= nt - plDoc.m_intNumHoriLayersY + 1)    // for those horizontal layers
                            {
                                qq = jj - (nt - plDoc.m_intNumHoriLayersY + 1);
                                oo = Math.Min(n - plDoc.m_intNumHoriLayersX + 1 + qq, n);
                                rr = Math.Max(plDoc.m_intNumHoriLayersX - 1 - qq, 0);
                                if (ii > rr && ii < oo)
                                {
                                    plDoc.m_X[j] = (nxSize[oo] - nxSize[rr]) * (ii - rr) / (oo - rr) + nxSize[rr];
                                }
                            }
                            if (plDoc.m_intMeshScale == 0 && jj <= plDoc.m_intNumHoriLayersY - 1)  // full mesh
                            {
                                qq = plDoc.m_intNumHoriLayersY - 1 - jj;
                                oo = Math.Min(n - plDoc.m_intNumHoriLayersX + 1 + qq, n);
                                rr = Math.Max(plDoc.m_intNumHoriLayersX - 1 - qq, 0);
                                if (ii > rr && ii < oo)
                                {
                                    plDoc.m_X[j] = (nxSize[oo] - nxSize[rr]) * (ii - rr) / (oo - rr) + nxSize[rr];
                                }
                            }
                        }
                        else
                        {
                            plDoc.m_X[j] = plDoc.m_X[j - nodes_per_layer];
                            plDoc.m_Y[j] = plDoc.m_Y[j - nodes_per_layer];
                        }

                        if (i == 0)
                        {
                            // This finds the lower-left corners of pile blocks on the base level.
                            // In a half mesh with an odd row count, the blocks of the cut piles
                            // start on row 0, one every pile-plus-gap column step.
                            if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && jj == 0 && ii >= num_hori_layers_in_xsec && ii <= n - plDoc.m_intNumHoriLayersX + 1
                                && (ii - num_hori_layers_in_xsec) % (num_links_per_pile + interfacingLayerExist * 2 + plDoc.m_intNumLayersBtwnPilesX) == 0)  // pile center column
                            {
                                sumNode++;
                                plDoc.m_PileEdgeNodes[sumNode, 0, 0] = j;
                            }
                            // A whole block's corner sits a whole number of pile-plus-gap steps
                            // past the first block in both directions. sumNode numbers the piles
                            // in scan order: row by row from the lowest Y, left to right within a
                            // row.
                            if (ii >= num_hori_layers_in_xsec && jj >= num_hori_layers_in_ysec && ii <= n - plDoc.m_intNumHoriLayersX + 1 && jj <= nt - plDoc.m_intNumHoriLayersY + 1
                                && (ii - num_hori_layers_in_xsec) % (num_links_per_pile + interfacingLayerExist * 2 + plDoc.m_intNumLayersBtwnPilesX) == 0
                                && (jj - num_hori_layers_in_ysec) % (num_links_per_pile + interfacingLayerExist * 2 + plDoc.m_intNumLayersBtwnPilesY) == 0)   // pile center column
                            {
                                sumNode++;
                                plDoc.m_PileEdgeNodes[sumNode, 0, 0] = j;
                            }
                        }

                        // Z is height relative to the surface level Height[m_NumLayers], so the
                        // surface is 0, and m_ZwoutInc keeps that value. The inclination then
                        // lowers Z by X*tan(angle), scaled by Height[i]/Height[m_NumLayers]. At
                        // the surface with X = 10 and 5 degrees, Z drops by about 0.875.
                        plDoc.m_Z[j] = Height[i] - Height[plDoc.m_NumLayers];
                        plDoc.m_ZwoutInc[j] = plDoc.m_Z[j];
                        plDoc.m_Z[j] -= Height[i] * 1 / Height[plDoc.m_NumLayers] * (plDoc.m_X[j] * Math.Tan(PI * plDoc.m_dbSurfaceInclination / 180));
                        // A node that ends up below the node under it would invert the layer, so
                        // with a nonzero slope this stops meshing.
                        if (Math.Abs(plDoc.m_dbSurfaceInclination) > 1e-4 && i > 0 && plDoc.m_Z[j] < plDoc.m_Z[j - nodes_per_layer])
                        {
                            MessageBox.Show("Error in meshing! The ground surface slope is too steep!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }
                    }
                }
                // The pile blocks are reshaped here, after the base level is complete and before
                // level 1 copies it.
                if (i == 0)
                {
                    for (it = 0; it < plDoc.m_intNumPilesInMesh; it++)
                    {
                        // n3 is the block's lower-left corner and n5 is its number of element
                        // rows; the centre node sits half a block right of and half a block above
                        // the corner. For a cut pile only the upper half is meshed, so n5 is half
                        // the block height and the centre lies on row 0.
                        n3 = plDoc.m_PileEdgeNodes[it, 0, 0];
                        n5 = num_links_per_pile + interfacingLayerExist * 2;
                        plDoc.m_PileCenterNode[it] = n3 + (num_links_per_pile + interfacingLayerExist * 2) / 2 + (num_links_per_pile + interfacingLayerExist * 2) / 2 * (n + 1);

                        if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && it < plDoc.m_intNumPilesX)  // half mesh
                        {
                            n5 = num_links_per_pile / 2 + interfacingLayerExist;
                            plDoc.m_PileCenterNode[it] = n3 + (num_links_per_pile + interfacingLayerExist * 2) / 2;
                        }

                        n4 = plDoc.m_PileCenterNode[it];

                        for (jj = 0; jj <= n5; jj++)
                        {
                            for (ii = 0; ii <= num_links_per_pile + interfacingLayerExist * 2; ii++)
                            {
                                // Each block node is recorded and then given its offsets from the
                                // centre: nn2 in columns and pp in rows. For a cut pile, pp is
                                // simply the row number.
                                plDoc.m_PileEdgeNodes[it, jj, ii] = n3 + ii + jj * (n + 1);
                                n1 = plDoc.m_PileEdgeNodes[it, jj, ii];
                                pp = jj - (num_links_per_pile + interfacingLayerExist * 2) / 2;
                                if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && it < plDoc.m_intNumPilesX)  // half mesh
                                {
                                    pp = jj;
                                }
                                nn2 = ii - (num_links_per_pile + interfacingLayerExist * 2) / 2;
                                // theta_angle is the direction from the centre to the node. It is
                                // exact on the axes and uses atan with a quadrant correction
                                // elsewhere. theta2 is the 45-degree diagonal of that quadrant,
                                // used only by the interface adjustment.
                                if (nn2 == 0)
                                {
                                    if (pp > 0)
                                    {
                                        theta_angle = PI / 2;
                                    }
                                    else
                                    {
                                        theta_angle = -PI / 2;
                                    }
                                }
                                else if (pp == 0)
                                {
                                    if (nn2 > 0)
                                    {
                                        theta_angle = 0;
                                    }
                                    else
                                    {
                                        theta_angle = -PI;
                                    }
                                }
                                else
                                {
                                    if (nn2 > 0 && pp > 0)
                                    {
                                        theta_angle = Math.Atan(pp * 1.0 / nn2);
                                        theta2 = PI / 4;
                                    }
                                    else if (nn2 > 0 && pp < 0)
                                    {
                                        theta_angle = Math.Atan(pp * 1.0 / nn2);
                                        theta2 = -PI / 4;
                                    }
                                    else if (nn2 < 0 && pp > 0)
                                    {
                                        theta_angle = PI + Math.Atan(pp * 1.0 / nn2);
                                        theta2 = PI * 3 / 4;
                                    }
                                    else
                                    {
                                        theta_angle = PI + Math.Atan(pp * 1.0 / nn2);
                                        theta2 = PI * 5 / 4;
                                    }
                                }

                                // Nodes lie on square rings numbered max(|pp|, |nn2|), and ring r
                                // gets radius r*D/links, so the pile's outer ring lands on D/2.
                                // With links = 4, ring 1 is at D/4 and ring 2 at D/2. The centre
                                // is ring 0 and does not move.
                                pt1 = Math.Max(Math.Abs(pp), Math.Abs(nn2));
                                radius = pt1 * m_dbPileDiameter / num_links_per_pile;

                                // With an interface, nodes on the block boundary go to D/2 plus
                                // the interface thickness instead. Row 0 is not treated as
                                // boundary only for a cut pile, where row 0 lies on Y = 0.
                                if (interfacingLayerExist == 1)
                                {
                                    if (ii == 0 || ii == num_links_per_pile + interfacingLayerExist * 2 || jj == n5 || ((jj == 0 && it >= plDoc.m_intNumPilesX) || (jj == 0 && plDoc.m_intMeshScale == 0)))
                                    {
                                        radius = m_dbPileDiameter / 2 + interfacingThickness;
                                    }
                                    else if (jj == 0 && plDoc.m_intNumPilesY % 2 == 0)
                                    {
                                        radius = m_dbPileDiameter / 2 + interfacingThickness;
                                    }
                                }

                                // Unselected piles keep their grid positions.
                                if (unselected[it] != 1)
                                {
                                    // Type 0 bends the square rings onto circles around the centre
                                    // node.
                                    if (plDoc.m_intPileType == 0)
                                    {
                                        // On the interface circle, a node next to a quadrant
                                        // diagonal has its angle moved halfway toward that
                                        // diagonal. The test |pp - nn2| equal to 1 or to the block
                                        // width minus 1 picks these nodes. For pp = 3 and nn2 = 2,
                                        // atan(1.5) ≈ 56.3 degrees averaged with 45 gives about
                                        // 50.7.
                                        if (interfacingLayerExist == 1 && radius == m_dbPileDiameter / 2 + interfacingThickness)
                                        {
                                            if (Math.Abs(pp - nn2) == 1 || Math.Abs(pp - nn2) == num_links_per_pile + interfacingLayerExist * 2 - 1)
                                            {
                                                theta_angle = (theta_angle + theta2) / 2;
                                            }
                                        }
                                        plDoc.m_X[n1] = plDoc.m_X[n4] + radius * Math.Cos(theta_angle);
                                        plDoc.m_Y[n1] = plDoc.m_Y[n4] + radius * Math.Sin(theta_angle);
                                    }
                                    else
                                    {
                                        // Other pile types get a square grid of pitch D/links
                                        // around the centre, so the pile edge falls at ±D/2. With
                                        // an interface the boundary nodes are skipped and stay on
                                        // the grid edge at D/2 plus the interface thickness.
                                        if (interfacingLayerExist == 1)
                                        {
                                            if (ii != 0 && ii != num_links_per_pile + interfacingLayerExist * 2 && jj != n5 && ((jj != 0 || it < plDoc.m_intNumPilesX) && (jj != 0 || plDoc.m_intMeshScale != 0)) && (jj != 0 || plDoc.m_intNumPilesY % 2 != 0))
                                            {
                                                plDoc.m_X[n1] = plDoc.m_X[n4] + m_dbPileDiameter / num_links_per_pile * nn2;
                                                plDoc.m_Y[n1] = plDoc.m_Y[n4] + m_dbPileDiameter / num_links_per_pile * pp;
                                            }
                                        }
                                        else
                                        {
                                            plDoc.m_X[n1] = plDoc.m_X[n4] + m_dbPileDiameter / num_links_per_pile * nn2;
                                            plDoc.m_Y[n1] = plDoc.m_Y[n4] + m_dbPileDiameter / num_links_per_pile * pp;
                                        }
                                    }
                                }
                            }
                        }

                        // This recovers the corner's 0-based column mm and row nn from its node
                        // number: n3 = 2*(n+1) + 5 + 1 gives column 5 and row 2.
                        mm = n3 % (n + 1) - 1;
                        nn = (n3 - 1) / (n + 1);
                        // Element ee = layer*n*nt + row*n + column, for every soil layer from the
                        // pile start up to the surface. Block elements are flagged -1, and in an
                        // interfaced block the outer ring is flagged -2, again leaving out row 0
                        // of a cut pile. The element loop further down turns these flags into
                        // materials, so the flags must be set first.
                        for (ll = 0; ll < plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1; ll++)
                        {
                            for (jj = 0; jj < n5; jj++)
                            {
                                for (ii = 0; ii < num_links_per_pile + interfacingLayerExist * 2; ii++)
                                {
                                    ee = (ll + plDoc.m_PileStartLayer - 1) * n * nt + (jj + nn) * n + (ii + mm);
                                    plDoc.m_Mat[ee] = -1;
                                    if (interfacingLayerExist == 1)
                                    {
                                        if (ii == 0 || ii == num_links_per_pile + interfacingLayerExist * 2 - 1 || jj == n5 - 1 || ((jj == 0 && it >= plDoc.m_intNumPilesX) || (jj == 0 && plDoc.m_intMeshScale == 0)))
                                        {
                                            plDoc.m_Mat[ee] = -2;
                                        }
                                        else if (jj == 0 && plDoc.m_intNumPilesY % 2 == 0)
                                        {
                                            plDoc.m_Mat[ee] = -2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Tie records hold [first node, second node, 1, 1, 1] for each level above the base.
            // They are written from index 0 in the order below, into an array sized by the formula
            // for the chosen scale.
            plDoc.m_intNumTiedNodes = (2 * n + 2 + 2 * nt - 1) * plDoc.m_NumLayers;
            if (plDoc.m_intMeshScale == 1)  // half mesh
            {
                plDoc.m_intNumTiedNodes = (n + 1 + 2 * nt - 1) * plDoc.m_NumLayers;
            }
            plDoc.m_intTiedNodes = new int[plDoc.m_intNumTiedNodes, 5];
            i = 0;
            for (j = 1; j <= plDoc.m_NumLayers; j++)
            {
                // In a full mesh, nodes 2..n of row 0 are tied to the level's first node.
                if (plDoc.m_intMeshScale == 0)  // full soil domain
                {
                    for (k = 1; k < n; k++)   //left edge
                    {
                        plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + 1;
                        plDoc.m_intTiedNodes[i, 1] = nodes_per_layer * j + k + 1;
                        plDoc.m_intTiedNodes[i, 2] = 1;
                        plDoc.m_intTiedNodes[i, 3] = 1;
                        plDoc.m_intTiedNodes[i, 4] = 1;
                        i++;
                    }
                }
                // Under boundary type 2, nt + 1 records are written whose node pair is 0 and 0.
                if (plDoc.m_intBoundaryConditionType == 2)
                {
                    for (k = 0; k <= nt; k++)   // bedrock fixed in simple shear analysis
                    {
                        plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + 1 + (n + 1) * k;
                        plDoc.m_intTiedNodes[i, 1] = nodes_per_layer * j + (n + 1) * (k + 1);
                        if (plDoc.m_intBoundaryConditionType == 2)
                        {
                            plDoc.m_intTiedNodes[i, 0] = 0;
                            plDoc.m_intTiedNodes[i, 1] = 0;
                        }
                        plDoc.m_intTiedNodes[i, 2] = 1;
                        plDoc.m_intTiedNodes[i, 3] = 1;
                        plDoc.m_intTiedNodes[i, 4] = 1;
                        i++;
                    }
                }
                else
                {
                    // Otherwise, the first node of every other row and then the last node of every
                    // row are tied to the level's first node.
                    for (k = 1; k <= nt; k++)   // not fixed
                    {
                        plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + 1;
                        plDoc.m_intTiedNodes[i, 1] = nodes_per_layer * j + 1 + (n + 1) * k;
                        plDoc.m_intTiedNodes[i, 2] = 1;
                        plDoc.m_intTiedNodes[i, 3] = 1;
                        plDoc.m_intTiedNodes[i, 4] = 1;
                        i++;
                    }
                    for (k = 0; k <= nt; k++)   // right edge
                    {
                        plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + 1;
                        plDoc.m_intTiedNodes[i, 1] = nodes_per_layer * j + (n + 1) * (k + 1);
                        plDoc.m_intTiedNodes[i, 2] = 1;
                        plDoc.m_intTiedNodes[i, 3] = 1;
                        plDoc.m_intTiedNodes[i, 4] = 1;
                        i++;
                    }
                }
                // The inner nodes of row nt are tied to the level's first node, or under boundary
                // type 2 to the first node of row nt.
                for (k = 1; k < n; k++)   // bottom edge
                {
                    plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + 1;
                    if (plDoc.m_intBoundaryConditionType == 2)
                    {
                        plDoc.m_intTiedNodes[i, 0] = nodes_per_layer * j + (n + 1) * nt + 1;
                    }
                    plDoc.m_intTiedNodes[i, 1] = nodes_per_layer * j + (n + 1) * nt + k + 1;
                    plDoc.m_intTiedNodes[i, 2] = 1;
                    plDoc.m_intTiedNodes[i, 3] = 1;
                    plDoc.m_intTiedNodes[i, 4] = 1;
                    i++;
                }
            }

            // Coordinates within 1e-8 of zero are set to exactly 0, so the later centre-line and
            // boundary comparisons see exact zeros.
            for (i = 1; i < plDoc.m_TotalNumNodesUptoSurface + 1; i++)   
            {
                if (Math.Abs(plDoc.m_X[i]) < 0.00000001)
                {
                    plDoc.m_X[i] = 0;
                }
                if (Math.Abs(plDoc.m_Y[i]) < 0.00000001)
                {
                    plDoc.m_Y[i] = 0;
                }
                if (Math.Abs(plDoc.m_Z[i]) < 0.00000001)
                {
                    plDoc.m_Z[i] = 0;
                }
            }

            // create rigid links
            int[] topNodesForPiers = new int[plDoc.m_intNumPilesInMesh];
            // Rigid links are generated pile by pile, level by level, over the perimeter nodes in
            // row-then-column order. The beam loop below repeats this order so that its link index
            // n3 matches nnn5 here.
            int[] bottomNodesForPiers = new int[plDoc.m_intNumPilesInMesh];
            plDoc.m_intPileCapNodes = new int[plDoc.m_intNumPilesInMesh];
            int nnn5 = 0;
            for (k = 0; k < plDoc.m_intNumPilesInMesh; k++)
            {
                // n5 is the top perimeter row of the pile itself, inside any interface ring: links
                // for a full pile and links/2 for a cut one. With m_intElement94, level j maps to
                // soil layer j/2 and odd levels lie at mid-layer.
                n5 = num_links_per_pile;
                if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && k < plDoc.m_intNumPilesX)  // half mesh
                {
                    n5 = num_links_per_pile / 2;
                }
                for (j = 0; j <= num_elems_in_Xdir; j++)
                {
                    pp = j;
                    if (plDoc.m_intElement94 == 1)
                    {
                        pp = j / 2;
                    }
                    for (jj = 0; jj <= n5; jj++)
                    {
                        for (ii = 0; ii <= num_links_per_pile; ii++)
                        {
                            // This is the perimeter test. The side columns and the top row always
                            // qualify, and row 0 qualifies only for a full pile. For a cut pile,
                            // row 0 lies on Y = 0 and only its two end nodes pass through the
                            // column test.
                            if (ii == 0 || ii == num_links_per_pile || jj == n5 || (jj == 0 && n5 == num_links_per_pile))
                            {
                                // Block indices are shifted by interfacingLayerExist to step past
                                // the interface ring; on the top row of a cut pile only the column
                                // is shifted.
                                if (jj == n5 && n5 != num_links_per_pile)
                                {
                                    n1 = plDoc.m_PileEdgeNodes[k, jj, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                }
                                else
                                {
                                    n1 = plDoc.m_PileEdgeNodes[k, jj + interfacingLayerExist, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                }

                                // At a mid-layer level, n2 is the same perimeter node one soil
                                // layer up, so the link node can sit halfway between the two.
                                if (plDoc.m_intElement94 == 1 && j % 2 == 1)
                                {
                                    if (jj == n5 && n5 != num_links_per_pile)
                                    {
                                        n2 = plDoc.m_PileEdgeNodes[k, jj, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer + pp);
                                    }
                                    else
                                    {
                                        n2 = plDoc.m_PileEdgeNodes[k, jj + interfacingLayerExist, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer + pp);
                                    }
                                }

                                // Column 1 of a rigid link is its own beam node index, and the
                                // beam loop fills column 0 with the pile axis node. The tie record
                                // pairs soil node n1 with beam node nnn5 + 1 + m_TotalNumNodes.
                                plDoc.m_EleRigidLink[nnn5, 1] = nnn5;
                                plDoc.m_BeamCoor[nnn5, 0] = plDoc.m_X[n1];
                                plDoc.m_BeamCoor[nnn5, 1] = plDoc.m_Y[n1];
                                plDoc.m_BeamCoor[nnn5, 2] = plDoc.m_Z[n1];

                                plDoc.m_intTiedPileNodes[nnn5, 0] = n1;

                                // A mid-layer link node has no soil node of its own, so its Z is
                                // the average of the two levels and its tie source is -1.
                                if (plDoc.m_intElement94 == 1 && j % 2 == 1)
                                {
                                    plDoc.m_BeamCoor[nnn5, 2] = (plDoc.m_Z[n1] + plDoc.m_Z[n2]) / 2;
                                    plDoc.m_intTiedPileNodes[nnn5, 0] = -1;
                                }
                                plDoc.m_intTiedPileNodes[nnn5, 1] = nnn5 + 1 + plDoc.m_TotalNumNodes;
                                plDoc.m_intTiedPileNodes[nnn5, 2] = 1;
                                plDoc.m_intTiedPileNodes[nnn5, 3] = 1;
                                plDoc.m_intTiedPileNodes[nnn5, 4] = 1;
                                nnn5++;

                                // On even levels with m_intElement94, one more untied (-1) link
                                // node is placed midway between this perimeter node and the next
                                // one, n2. For a cut pile the next node is one row up along the
                                // side columns and one column right along the top row. The last
                                // node of the walk has no next node and fails jj < n5 || ii <
                                // links.
                                if (plDoc.m_intElement94 == 1 && j % 2 == 0)
                                {
                                    if (jj < n5 || ii < num_links_per_pile)
                                    {
                                        if (n5 != num_links_per_pile)
                                        {
                                            if (jj == n5)
                                            {
                                                n2 = plDoc.m_PileEdgeNodes[k, jj, ii + 1 + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                            }
                                            else
                                            {
                                                n2 = plDoc.m_PileEdgeNodes[k, jj + 1, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                            }
                                        }
                                        else
                                        {
                                            // For a full pile, row 0 and the top row step right,
                                            // except at the bottom-right corner, which steps up;
                                            // the side-column nodes step up one row. This covers
                                            // 15 of the 16 edges.
                                            if (jj == 0 || jj == n5)
                                            {
                                                if (jj == 0 && ii == num_links_per_pile)
                                                {
                                                    n2 = plDoc.m_PileEdgeNodes[k, jj + 1 + interfacingLayerExist, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                                }
                                                else
                                                {
                                                    n2 = plDoc.m_PileEdgeNodes[k, jj + interfacingLayerExist, ii + 1 + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                                }
                                            }
                                            else if (jj < n5)
                                            {
                                                n2 = plDoc.m_PileEdgeNodes[k, jj + 1 + interfacingLayerExist, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                            }
                                        }

                                        plDoc.m_EleRigidLink[nnn5, 1] = nnn5;
                                        plDoc.m_BeamCoor[nnn5, 0] = (plDoc.m_X[n1] + plDoc.m_X[n2]) / 2;
                                        plDoc.m_BeamCoor[nnn5, 1] = (plDoc.m_Y[n1] + plDoc.m_Y[n2]) / 2;
                                        plDoc.m_BeamCoor[nnn5, 2] = (plDoc.m_Z[n1] + plDoc.m_Z[n2]) / 2;

                                        plDoc.m_intTiedPileNodes[nnn5, 0] = -1;
                                        plDoc.m_intTiedPileNodes[nnn5, 1] = nnn5 + 1 + plDoc.m_TotalNumNodes;
                                        plDoc.m_intTiedPileNodes[nnn5, 2] = 1;
                                        plDoc.m_intTiedPileNodes[nnn5, 3] = 1;
                                        plDoc.m_intTiedPileNodes[nnn5, 4] = 1;
                                        nnn5++;

                                        // The bottom-left corner adds a second midpoint, toward
                                        // the node above it. This is the 16th edge, which the
                                        // stepping above never reaches.
                                        if (ii == 0 && jj == 0 && n5 == num_links_per_pile)
                                        {
                                            n2 = plDoc.m_PileEdgeNodes[k, jj + 1 + interfacingLayerExist, ii + interfacingLayerExist] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                                            plDoc.m_EleRigidLink[nnn5, 1] = nnn5;
                                            plDoc.m_BeamCoor[nnn5, 0] = (plDoc.m_X[n1] + plDoc.m_X[n2]) / 2;
                                            plDoc.m_BeamCoor[nnn5, 1] = (plDoc.m_Y[n1] + plDoc.m_Y[n2]) / 2;
                                            plDoc.m_BeamCoor[nnn5, 2] = (plDoc.m_Z[n1] + plDoc.m_Z[n2]) / 2;

                                            plDoc.m_intTiedPileNodes[nnn5, 0] = -1;
                                            plDoc.m_intTiedPileNodes[nnn5, 1] = nnn5 + 1 + plDoc.m_TotalNumNodes;
                                            plDoc.m_intTiedPileNodes[nnn5, 2] = 1;
                                            plDoc.m_intTiedPileNodes[nnn5, 3] = 1;
                                            plDoc.m_intTiedPileNodes[nnn5, 4] = 1;
                                            nnn5++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Pile axis nodes start right after the last link node. m_dbLinkMeshFactor is 1 for
            // every link except those on row 0 of a cut pile, which are set to 2 below.
            n6 = nnn5;
            n3 = 0;
            plDoc.m_dbLinkMeshFactor = new double[plDoc.m_TotalRigidLinks];
            for (i = 0; i < plDoc.m_TotalRigidLinks; i++)
            {
                plDoc.m_dbLinkMeshFactor[i] = 1;
            }
            // create beam elements forming the piles
            for (k = 0; k < plDoc.m_intNumPilesInMesh; k++)
            {
                n5 = num_links_per_pile;
                if (plDoc.m_intMeshScale == 1 && plDoc.m_intNumPilesY % 2 != 0 && k < plDoc.m_intNumPilesX)  // half mesh
                {
                    n5 = num_links_per_pile / 2;
                }
                for (j = 0; j <= num_elems_in_Xdir; j++)
                {
                    pp = j;
                    if (plDoc.m_intElement94 == 1)
                    {
                        pp = j / 2;
                    }
                    // n4 is the soil node on the pile axis at this level. At a mid-layer level, n2
                    // is the axis node one layer up and the beam node goes halfway.
                    n4 = plDoc.m_PileCenterNode[k] + nodes_per_layer * (plDoc.m_PileStartLayer - 1 + pp);
                    if (plDoc.m_intElement94 == 1 && j % 2 == 1)
                    {
                        n2 = plDoc.m_PileCenterNode[k] + nodes_per_layer * (plDoc.m_PileStartLayer + pp);
                    }
                    // The last below-surface level is the pile node at the surface. Above-surface
                    // nodes, or the cap links if there are none, start from it.
                    if (j == num_elems_in_Xdir)
                    {
                        topNodesForPiers[k] = n6;
                        bottomNodesForPiers[k] = n6;
                    }
                    // Pile node heights are stored only from pile 0 and measured from the tip
                    // level Height[m_PileStartLayer - 1]. Mid-layer levels use the average of the
                    // two layer heights.
                    if (k == 0)
                    {
                        if (plDoc.m_intElement94 == 1 && j % 2 == 1)
                        {
                            plDoc.m_dbPileNodeHeights[j] = (Height[pp + plDoc.m_PileStartLayer - 1] + Height[pp + plDoc.m_PileStartLayer]) / 2 - Height[plDoc.m_PileStartLayer - 1];
                        }
                        else
                        {
                            plDoc.m_dbPileNodeHeights[j] = Height[pp + plDoc.m_PileStartLayer - 1] - Height[plDoc.m_PileStartLayer - 1];
                        }
                    }

                    // Below-surface element j of pile k joins this level's axis node to the next
                    // level's.
                    if (j < num_elems_in_Xdir)
                    {
                        plDoc.m_intPileEles[j + k * num_elems_in_Xdir, 0] = n6;
                        plDoc.m_intPileEles[j + k * num_elems_in_Xdir, 1] = n6 + 1;
                    }

                    for (jj = 0; jj <= n5; jj++)
                    {
                        for (ii = 0; ii <= num_links_per_pile; ii++)
                        {
                            // This uses the same perimeter test as the link loop, so each link n3
                            // gets this level's axis node n6 as its other end.
                            if (ii == 0 || ii == num_links_per_pile || jj == n5 || (jj == 0 && n5 == num_links_per_pile))
                            {
                                plDoc.m_EleRigidLink[n3, 0] = n6;
                                if (n5 != num_links_per_pile && jj == 0)
                                {
                                    plDoc.m_dbLinkMeshFactor[n3] = 2;
                                }

                                plDoc.m_BeamCoor[n6, 0] = plDoc.m_X[n4];
                                plDoc.m_BeamCoor[n6, 1] = plDoc.m_Y[n4];
                                plDoc.m_BeamCoor[n6, 2] = plDoc.m_Z[n4];

                                plDoc.m_intTiedPileNodes[n6, 0] = n4;
                                if (plDoc.m_intElement94 == 1 && j % 2 == 1)
                                {
                                    plDoc.m_intTiedPileNodes[n6, 0] = -1;
                                    plDoc.m_BeamCoor[n6, 2] = (plDoc.m_Z[n4] + plDoc.m_Z[n2]) / 2;
                                }

                                plDoc.m_intTiedPileNodes[n6, 1] = n6 + 1 + plDoc.m_TotalNumNodes;
                                plDoc.m_intTiedPileNodes[n6, 2] = 1;
                                plDoc.m_intTiedPileNodes[n6, 3] = 1;
                                plDoc.m_intTiedPileNodes[n6, 4] = 1;
                                n3++;

                                // The extra midpoint links of even levels are matched with the
                                // same conditions, and each is attached to n6 before n3 moves on.
                                if (plDoc.m_intElement94 == 1 && j % 2 == 0)
                                {
                                    if (jj < n5 || ii < num_links_per_pile)
                                    {
                                        plDoc.m_EleRigidLink[n3, 0] = n6;

                                        n3++;
                                        if (ii == 0 && jj == 0 && n5 == num_links_per_pile)
                                        {
                                            plDoc.m_EleRigidLink[n3, 0] = n6;
                                            n3++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // There is one axis node per level, so after pile k the counter sits at the
                    // next pile's tip node.
                    n6++;
                }
            }
            // All three names refer to the same array object, so a write through any one of them
            // is seen through the others.
            plDoc.m_EleRigidLinkNew = plDoc.m_EleRigidLink;
            plDoc.m_intNumLinkEles = plDoc.m_numRigidLinksInsidePile;
            plDoc.m_intLinkEles = plDoc.m_EleRigidLinkNew;

            // kk1 is the next free pile-element slot after every below-surface element. icc is the
            // pile-node-height index of the surface node.
            int kk1 = num_elems_in_Xdir * plDoc.m_intNumPilesInMesh;
            int icc = num_elems_in_Xdir;

            // pile AboveSurface   
            string strMessage;
            string strUnit;
            double height, deltaHeight;
            MessageBoxResult result;
            if (plDoc.m_dbPileHeightAboveSurface > 0)
            {
                // Each above-surface element has length height = free length / element count. A
                // length below 1e-5 asks the user whether to go on, and No stops meshing; the unit
                // label follows m_intUnit.
                height = plDoc.m_dbPileHeightAboveSurface / m_numPileElesAboveSurface;
                if (height < 0.00001)
                {
                    strUnit = "m";
                    if (plDoc.m_intUnit == 1)   // English
                    {
                        strUnit = "ft";
                    }
                    strMessage = string.Format("Too many pile elements above ground surface! Do you want to continue? \n Pile element length = {0:g} {1}", height, strUnit);
                    result = MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)
                    {
                        return false;
                    }
                }

                // For each pile, count - 1 intermediate nodes are stacked straight above its
                // surface node at multiples of the element length, followed by the top node at the
                // full free length. The elements chain upward from the surface node. A free length
                // of 2 with 4 elements puts nodes at +0.5, +1, +1.5 and +2.
                for (k = 0; k < plDoc.m_intNumPilesInMesh; k++)
                {
                    deltaHeight = 0.0;
                    if (m_numPileElesAboveSurface > 1)
                    {
                        for (j = 0; j < m_numPileElesAboveSurface - 1; j++)
                        {
                            deltaHeight += height;

                            plDoc.m_BeamCoor[n6, 0] = plDoc.m_BeamCoor[topNodesForPiers[k], 0];
                            plDoc.m_BeamCoor[n6, 1] = plDoc.m_BeamCoor[topNodesForPiers[k], 1];
                            plDoc.m_BeamCoor[n6, 2] = plDoc.m_BeamCoor[topNodesForPiers[k], 2] + deltaHeight;

                            if (j == 0)
                            {
                                plDoc.m_intPileEles[kk1, 0] = topNodesForPiers[k];
                            }
                            else
                            {
                                plDoc.m_intPileEles[kk1, 0] = n6 - 1;
                            }
                            plDoc.m_intPileEles[kk1, 1] = n6;

                            if (k == 0)
                            {
                                // The height above the tip is taken from Z, because the tip's Z is
                                // Height[m_PileStartLayer - 1] - Height[m_NumLayers].
                                plDoc.m_dbPileNodeHeights[icc + 1] = plDoc.m_BeamCoor[n6, 2] - (Height[plDoc.m_PileStartLayer - 1] - Height[plDoc.m_NumLayers]);
                                icc++;
                            }

                            kk1++;
                            n6++;
                        }
                    }

                    plDoc.m_BeamCoor[n6, 0] = plDoc.m_BeamCoor[topNodesForPiers[k], 0];
                    plDoc.m_BeamCoor[n6, 1] = plDoc.m_BeamCoor[topNodesForPiers[k], 1];
                    plDoc.m_BeamCoor[n6, 2] = plDoc.m_BeamCoor[topNodesForPiers[k], 2] + plDoc.m_dbPileHeightAboveSurface;

                    if (m_numPileElesAboveSurface == 1)
                    {
                        plDoc.m_intPileEles[kk1, 0] = topNodesForPiers[k];
                    }
                    else
                    {
                        plDoc.m_intPileEles[kk1, 0] = n6 - 1;
                    }
                    plDoc.m_intPileEles[kk1, 1] = n6;

                    // bottomNodesForPiers[k] ends up as the pile head: the top above-surface node,
                    // or the surface node when there is no free length.
                    bottomNodesForPiers[k] = n6;
                    if (k == 0)
                    {
                        plDoc.m_dbPileNodeHeights[icc + 1] = plDoc.m_BeamCoor[n6, 2] - (Height[plDoc.m_PileStartLayer - 1] - Height[plDoc.m_NumLayers]);
                        icc++;
                    }
                    kk1++;
                    n6++;
                }
            }

            for (i = 0; i < plDoc.m_intNumPilesInMesh; i++)
            {
                plDoc.m_intPileCapNodes[i] = bottomNodesForPiers[i];
            }

            int nn11;
            // topNodesForPiers2 needs Npx entries; the array is made Npx long, or Npx + 1 when Npx
            // is even.
            if (plDoc.m_intNumPilesX % 2 == 0)
            {
                nn11 = plDoc.m_intNumPilesX + 1;
            }
            else
            {
                nn11 = plDoc.m_intNumPilesX;
            }
            int[] topNodesForPiers2 = new int[nn11];
            // With a pier or fixed head, a kept cap and an even row count, each pile column gets
            // one extra cap node on Y = 0. It takes the X and head height of that column's
            // first-row pile.
            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                if (!plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                {
                    k = 0;
                    ii = 0;
                    while (k < plDoc.m_intNumPilesX)
                    {
                        plDoc.m_BeamCoor[n6, 0] = plDoc.m_BeamCoor[bottomNodesForPiers[k], 0];
                        plDoc.m_BeamCoor[n6, 1] = 0.0;
                        plDoc.m_BeamCoor[n6, 2] = plDoc.m_BeamCoor[bottomNodesForPiers[k], 2];
                        topNodesForPiers2[ii] = n6;
                        n6++;
                        k++;
                        ii++;
                    }
                }
            }

            int jj2;
            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                // A kept cap with a pier or fixed head gets a central node at X = Y = 0 and at the
                // head height of pile 0. jj2 keeps its global number as one end of the central cap
                // link.
                if (!plDoc.m_blRemovePileCap)
                {
                    plDoc.m_BeamCoor[n6, 0] = 0.0;
                    plDoc.m_BeamCoor[n6, 1] = 0.0;
                    plDoc.m_BeamCoor[n6, 2] = plDoc.m_BeamCoor[bottomNodesForPiers[0], 2];

                    plDoc.m_intPointLoadNode = n6 + 1 + plDoc.m_TotalNumNodes;
                    jj2 = plDoc.m_intPointLoadNode;
                    n6++;

                    // The pier rises from the central node in equal steps of pier height / element
                    // count, and the point-load node moves to the top. After the loop n6 is one
                    // past the last pier node, so n6 + m_TotalNumNodes is that node's 1-based
                    // global number.
                    if (plDoc.m_dbPierHeight > 0.0 && !plDoc.m_blRemovePileCap)
                    {
                        for (j = 0; j < plDoc.m_intNumPierBeamElements; j++)
                        {
                            plDoc.m_BeamCoor[n6, 0] = 0.0;
                            plDoc.m_BeamCoor[n6, 1] = 0.0;
                            plDoc.m_BeamCoor[n6, 2] = plDoc.m_BeamCoor[n6 - 1, 2] + plDoc.m_dbPierHeight / plDoc.m_intNumPierBeamElements;

                            plDoc.m_intPierEles[j, 0] = n6 - 1;
                            plDoc.m_intPierEles[j, 1] = n6;
                            n6++;
                        }

                        plDoc.m_intPointLoadNode = n6 + plDoc.m_TotalNumNodes;
                    }
                }
                else
                {
                    // Without a central node, the point load and jj2 go to the head of pile 0.
                    plDoc.m_intPointLoadNode = bottomNodesForPiers[0] + 1 + plDoc.m_TotalNumNodes;
                    jj2 = plDoc.m_intPointLoadNode;
                }
            }
            else
            {
                plDoc.m_intPointLoadNode = bottomNodesForPiers[0] + 1 + plDoc.m_TotalNumNodes;
                jj2 = plDoc.m_intPointLoadNode;
            }

            if (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead)
            {
                if (!plDoc.m_blRemovePileCap)
                {
                    // In a full mesh, the cap centre node is the head of the pile at row Npy/2 and
                    // column Npx/2, which is index 4 in a 3×3 group. In a half mesh it is the Y =
                    // 0 node of column Npx/2 when the row count is even, and otherwise the
                    // first-row pile of that column.
                    if (plDoc.m_intMeshScale == 0)
                    {
                        plDoc.m_intPileCapCenterNode = bottomNodesForPiers[plDoc.m_intNumPilesY / 2 * plDoc.m_intNumPilesX + plDoc.m_intNumPilesX / 2] + 1 + plDoc.m_TotalNumNodes;
                    }
                    else
                    {
                        if (plDoc.m_intNumPilesY % 2 == 0)
                        {
                            plDoc.m_intPileCapCenterNode = topNodesForPiers2[plDoc.m_intNumPilesX / 2] + 1 + plDoc.m_TotalNumNodes;
                        }
                        else
                        {
                            plDoc.m_intPileCapCenterNode = bottomNodesForPiers[plDoc.m_intNumPilesX / 2] + 1 + plDoc.m_TotalNumNodes;
                        }
                    }
                }
            }
            else
            {
                // Without a pier or fixed head but with a kept cap, the centre node is chosen the
                // same way, except that a half mesh always uses the first-row pile.
                if (!plDoc.m_blFixedHead && !plDoc.m_blRemovePileCap)
                {
                    if (plDoc.m_intMeshScale == 0)
                    {
                        plDoc.m_intPileCapCenterNode = bottomNodesForPiers[plDoc.m_intNumPilesY / 2 * plDoc.m_intNumPilesX + plDoc.m_intNumPilesX / 2] + 1 + plDoc.m_TotalNumNodes;
                    }
                    else
                    {
                        plDoc.m_intPileCapCenterNode = bottomNodesForPiers[plDoc.m_intNumPilesX / 2] + 1 + plDoc.m_TotalNumNodes;
                    }
                }
            }

            int k1;
            // Cap links join neighbouring pile heads; a single pile gets none.
            if (plDoc.m_intNumPilesX > 1 || plDoc.m_intNumPilesY > 1)
            {
                // A single column chains its heads along Y. Where a Y = 0 node exists, a full mesh
                // splits the link between rows Npy/2 - 1 and Npy/2 into two links through it, and
                // a half mesh first links that node to row 0.
                if (plDoc.m_intNumPilesX <= 1)
                {
                    k1 = 0;
                    if (num_pile_in_xsec_mesh <= 1)
                    {
                        if (plDoc.m_intMeshScale == 1 && (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead) && !plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                        {
                            plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[0];
                            plDoc.m_ElePileCapLink[k1, 1] = topNodesForPiers2[0];
                            k1++;
                        }
                    }
                    else
                    {
                        for (i = 0; i < num_pile_in_xsec_mesh - 1; i++)
                        {
                            if ((plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead) && !plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                            {
                                if (plDoc.m_intMeshScale == 0 && i == plDoc.m_intNumPilesY / 2 - 1)
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = topNodesForPiers2[0];
                                    k1++;
                                    plDoc.m_ElePileCapLink[k1, 0] = topNodesForPiers2[0];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i + 1];
                                    k1++;
                                }
                                else if (plDoc.m_intMeshScale == 1 && i == 0)
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = topNodesForPiers2[0];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i];
                                    k1++;
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i + 1];
                                    k1++;
                                }
                                else
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i + 1];
                                    k1++;
                                }
                            }
                            else
                            {
                                plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[i];
                                plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i + 1];
                                k1++;
                            }
                        }
                    }
                }
                else if (plDoc.m_intNumPilesY <= 1)
                {
                    // A single row chains its heads along X, and the slot index is simply the loop
                    // index.
                    for (i = 0; i < plDoc.m_intNumPilesX - 1; i++)
                    {
                        plDoc.m_ElePileCapLink[i, 0] = bottomNodesForPiers[i];
                        plDoc.m_ElePileCapLink[i, 1] = bottomNodesForPiers[i + 1];
                    }
                }
                else
                {
                    // A grid first chains each row along X. It then takes each column in turn: it
                    // links the Y = 0 node in a one-row half mesh and chains the column along Y
                    // with the same Y = 0 split as above.
                    k1 = 0;
                    for (j = 0; j < num_pile_in_xsec_mesh; j++)
                    {
                        for (i = 0; i < plDoc.m_intNumPilesX - 1; i++)
                        {
                            nn11 = j * plDoc.m_intNumPilesX + i;
                            plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[nn11];
                            plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11 + 1];
                            k1++;
                        }
                    }

                    for (i = 0; i < plDoc.m_intNumPilesX; i++)
                    {
                        if (num_pile_in_xsec_mesh == 1 && plDoc.m_intMeshScale == 1)
                        {
                            if (plDoc.m_blFixedHead || plDoc.m_dbPierHeight > 0)
                            {
                                if (!plDoc.m_blRemovePileCap)
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = topNodesForPiers2[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[i];
                                    k1++;
                                }
                            }
                        }

                        for (j = 0; j < num_pile_in_xsec_mesh - 1; j++)
                        {
                            nn11 = j * plDoc.m_intNumPilesX + i;
                            if ((plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead) && !plDoc.m_blRemovePileCap && plDoc.m_intNumPilesY % 2 == 0)
                            {
                                if (plDoc.m_intMeshScale == 0 && j == plDoc.m_intNumPilesY / 2 - 1)
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[nn11];
                                    plDoc.m_ElePileCapLink[k1, 1] = topNodesForPiers2[i];
                                    k1++;
                                    plDoc.m_ElePileCapLink[k1, 0] = topNodesForPiers2[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11 + plDoc.m_intNumPilesX];
                                    k1++;
                                }
                                else if (plDoc.m_intMeshScale == 1 && j == 0)
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = topNodesForPiers2[i];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11];
                                    k1++;
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[nn11];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11 + plDoc.m_intNumPilesX];
                                    k1++;
                                }
                                else
                                {
                                    plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[nn11];
                                    plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11 + plDoc.m_intNumPilesX];
                                    k1++;
                                }
                            }
                            else
                            {
                                plDoc.m_ElePileCapLink[k1, 0] = bottomNodesForPiers[nn11];
                                plDoc.m_ElePileCapLink[k1, 1] = bottomNodesForPiers[nn11 + plDoc.m_intNumPilesX];
                                k1++;
                            }
                        }
                    }
                }
            }

            // The last slot holds the central link from the cap centre node to jj2. Both numbers
            // are turned back into 0-based beam indices by subtracting 1 + m_TotalNumNodes.
            if (!plDoc.m_blRemovePileCap)
            {
                plDoc.m_ElePileCapLink[plDoc.m_TotalPileCapLinks - 1, 0] = plDoc.m_intPileCapCenterNode - 1 - plDoc.m_TotalNumNodes;
                plDoc.m_ElePileCapLink[plDoc.m_TotalPileCapLinks - 1, 1] = jj2 - 1 - plDoc.m_TotalNumNodes;
            }

            double tolerance = 1.0e-6, pileGroupX = 0, pileGroupY = 0, pileGroupTemp1 = 0, pileGroupTemp2 = 0, pileGroupTemp3 = 0, pileGroupTemp4 = 0;
            // For a piled raft, the region is the group footprint (D plus the spacing between the
            // outer piles) widened on each side by the soil extents. A half mesh starts the Y
            // range at 0 because only Y ≥ 0 is meshed. Three piles at spacing 3 with D = 1 give a
            // footprint of 7, so X runs from -3.5 - extent to 3.5 + extent.
            if (plDoc.m_blEnablePiledRaft && !plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blRemovePileCap)
            {
                if (plDoc.m_intNumPilesInMesh > 1)
                {
                    pileGroupX = m_dbPileDiameter + (plDoc.m_intNumPilesX - 1) * plDoc.m_dbGroupSpacingX * m_dbPileDiameter;
                    pileGroupY = m_dbPileDiameter + (plDoc.m_intNumPilesY - 1) * plDoc.m_dbGroupSpacingY * m_dbPileDiameter;
                }
                else if (plDoc.m_intNumPilesInMesh == 1)
                {
                    pileGroupX = m_dbPileDiameter;
                    pileGroupY = m_dbPileDiameter;
                }
                pileGroupTemp1 = -pileGroupX / 2 - plDoc.m_dbPiledRaftSoilLongExtent;
                pileGroupTemp2 = pileGroupX / 2 + plDoc.m_dbPiledRaftSoilLongExtent;
                pileGroupTemp3 = -pileGroupY / 2 - plDoc.m_dbPiledRaftSoilTranExtent;
                pileGroupTemp4 = pileGroupY / 2 + plDoc.m_dbPiledRaftSoilTranExtent;
                if (plDoc.m_intMeshScale == 2)
                {
                    pileGroupTemp1 = 0;
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    pileGroupTemp3 = 0;
                }
            }

            // The array is sized for links² surface pile elements per pile; the count actually
            // found is stored after the element loop.
            plDoc.m_intNumPileElementsAtGroundSurface = num_links_per_pile * num_links_per_pile * plDoc.m_intNumPilesInMesh;
            plDoc.m_intPileelementsAtGroundSurface = new int[plDoc.m_intNumPileElementsAtGroundSurface];
            int countSurfacePileEles = 0;

            plDoc.m_intSoilElementsAtGroundSurface = new int[nt * n];
            int eleCount = 0;
            int[] nodes = new int[8];
            double Radius;
            int interface_count = 0;
            int countNodesInside;

            int ii2 = 0;
            for (j = 0; j < plDoc.m_NumLayers; j++)
            {
                for (k = 0; k < nt; k++)
                {
                    for (jj = 0; jj < n; jj++)
                    {
                        // Brick corners 0–3 go around the cell at level j (start, +X, +X+Y, +Y),
                        // and corners 4–7 repeat them one level up.
                        nodes[0] = j * (n + 1) * (nt + 1) + k * (n + 1) + jj + 1;
                        nodes[1] = nodes[0] + 1;
                        nodes[2] = nodes[1] + (n + 1);
                        nodes[3] = nodes[0] + (n + 1);
                        for (ll = 0; ll < 4; ll++)
                        {
                            nodes[ll + 4] = nodes[ll] + (n + 1) * (nt + 1);
                        }

                        // ii2 walks the elements in the same layer-row-column order as the
                        // flagging above, so m_Mat[ii2] still holds the -1, -2 or 0 flag.
                        plDoc.m_MatTemp[ii2] = 1;
                        plDoc.m_MatPerm[ii2] = 1;

                        // Below the pile start every element is soil. With two or more soil layers
                        // the material counts down from m_intNumSoilLayers, and interface_count
                        // steps by one when layer j reaches interface_layer[interface_count].
                        // Layers go from the base upward, so base soil gets m_intNumSoilLayers.
                        if (j < plDoc.m_PileStartLayer - 1)
                        {
                            plDoc.m_Mat[ii2] = 1;
                            plDoc.m_MatPerm[ii2] = 1;
                            if (plDoc.m_intNumSoilLayers >= 2)
                            {
                                if (j >= interface_layer[interface_count])
                                {
                                    interface_count += 1;
                                }
                                plDoc.m_Mat[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                plDoc.m_MatPerm[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                            }
                        }
                        else
                        {
                            // Pile-block elements get material 101, also written to m_MatTemp, or
                            // their soil number when the pile zone is off. m_MatPerm keeps the
                            // soil number, and with the top-layer option a pile zone in soil 1
                            // goes back to 1. Surface-layer pile elements are listed 1-based.
                            if (plDoc.m_Mat[ii2] == -1)
                            {
                                if (j == plDoc.m_NumLayers - 1)
                                {
                                    plDoc.m_intPileelementsAtGroundSurface[countSurfacePileEles] = ii2 + 1;
                                    countSurfacePileEles++;
                                }
                                plDoc.m_Mat[ii2] = 101;     // pile zone material
                                plDoc.m_MatTemp[ii2] = 101;
                                if (!plDoc.m_blEnablePileZone)
                                {
                                    plDoc.m_Mat[ii2] = 1;
                                    if (plDoc.m_intNumSoilLayers >= 2)
                                    {
                                        if (j >= interface_layer[interface_count])
                                        {
                                            interface_count += 1;
                                        }
                                        plDoc.m_Mat[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                    }
                                }
                                if (j >= interface_layer[interface_count])
                                {
                                    interface_count += 1;
                                }
                                plDoc.m_MatPerm[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                if (plDoc.m_blEnablePileZone && plDoc.m_blTopLayerSameAsSoil_PileZone && plDoc.m_MatPerm[ii2] == 1)
                                {
                                    plDoc.m_Mat[ii2] = 1;
                                }
                            }
                            else if (plDoc.m_Mat[ii2] == -2)
                            {
                                plDoc.m_Mat[ii2] = 102;
                                if (!plDoc.m_blEnableInterfacingLayer)
                                {
                                    plDoc.m_Mat[ii2] = 1;
                                    if (plDoc.m_intNumSoilLayers >= 2)
                                    {
                                        if (j >= interface_layer[interface_count])
                                        {
                                            interface_count += 1;
                                        }
                                        plDoc.m_Mat[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                    }
                                }
                                if (j >= interface_layer[interface_count])
                                {
                                    interface_count += 1;
                                }
                                plDoc.m_MatPerm[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                if (plDoc.m_blEnableInterfacingLayer && plDoc.m_blTopLayerSameAsSoil_InterfacingLayer && plDoc.m_MatPerm[ii2] == 1)
                                {
                                    plDoc.m_Mat[ii2] = 1;
                                }
                            }
                            else
                            {//Ordinary Material
                                // Other elements get their soil number when the outermost zone is
                                // off. When it is on, m_Mat stays 0 and m_MatPerm keeps the 1 set
                                // above.
                                if (!plDoc.m_blEnableOutermostZone)
                                {
                                    plDoc.m_Mat[ii2] = 1;
                                    plDoc.m_MatPerm[ii2] = 1;
                                    if (plDoc.m_intNumSoilLayers >= 2)
                                    {
                                        if (j >= interface_layer[interface_count])
                                        {
                                            interface_count += 1;
                                        }
                                        plDoc.m_Mat[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                    }
                                    if (j >= interface_layer[interface_count])
                                    {
                                        interface_count += 1;
                                    }
                                    plDoc.m_MatPerm[ii2] = plDoc.m_intNumSoilLayers - interface_count;
                                }
                            }
                        }

                        // Every surface-layer element is listed 1-based, pile elements included.
                        if (j == plDoc.m_NumLayers - 1)
                        {
                            plDoc.m_intSoilElementsAtGroundSurface[eleCount++] = ii2 + 1;
                        }

                        for (ll = 0; ll < 8; ll++)
                        {
                            plDoc.m_Ele[ii2, ll] = nodes[ll];
                        }

                        // For a piled raft, a soil element (material 1..100) becomes 104 only when
                        // all eight corners lie inside the region and no deeper than the pile
                        // length below the surface. A single circular pile uses a radius of D plus
                        // the longitudinal extent around the origin; every other case uses the
                        // rectangle above.
                        if (plDoc.m_blEnablePiledRaft && !plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blRemovePileCap)
                        {
                            if (plDoc.m_Mat[ii2] >= 1 && plDoc.m_Mat[ii2] <= 100)   // soil only
                            {
                                if (plDoc.m_intPileType == 0 && plDoc.m_intNumPilesInMesh == 1)    // circular pile
                                {
                                    countNodesInside = 0;
                                    for (ll = 0; ll < 8; ll++)
                                    {
                                        Radius = Math.Sqrt(plDoc.m_X[nodes[ll]] * plDoc.m_X[nodes[ll]] + plDoc.m_Y[nodes[ll]] * plDoc.m_Y[nodes[ll]]);
                                        if (Radius <= m_dbPileDiameter + plDoc.m_dbPiledRaftSoilLongExtent && plDoc.m_Z[nodes[ll]] >= -plDoc.m_dbPileHeightBelowSurface - tolerance)
                                        {
                                            countNodesInside += 1;
                                        }
                                    }
                                    if (countNodesInside >= 8)      // all nodes are located in the pile
                                    {
                                        plDoc.m_Mat[ii2] = 104;        // new material number for elasticBbrick
                                    }
                                }
                                else               // rectangle pile
                                {
                                    countNodesInside = 0;
                                    for (ll = 0; ll < 8; ll++)
                                    {
                                        if (plDoc.m_X[nodes[ll]] >= pileGroupTemp1 - tolerance && plDoc.m_X[nodes[ll]] <= pileGroupTemp2 + tolerance && plDoc.m_Y[nodes[ll]] >= pileGroupTemp3 - tolerance && plDoc.m_Y[nodes[ll]] <= pileGroupTemp4 + tolerance && plDoc.m_Z[nodes[ll]] >= -plDoc.m_dbPileHeightBelowSurface - tolerance)
                                        {
                                            countNodesInside += 1;
                                        }
                                    }
                                    if (countNodesInside >= 8)      // all nodes are located in the pile
                                    {
                                        plDoc.m_Mat[ii2] = 104;        // new material number for elasticBbrick
                                    }
                                }
                            }
                        }
                        ii2++;
                    }
                }
            }

            // The post-increment stores the value from before adding one, so the count equals the
            // number of elements actually recorded.
            plDoc.m_intNumPileElementsAtGroundSurface = countSurfacePileEles++;

            double[] xlist = null;
            double[] ylist = null;
            // For a load at depth, the two columns of the pushover profile become the x and y
            // lists that Interp reads at each node's depth.
            if (plDoc.m_intAppliedLocation == (int)ApplLoc.AtDepth)
            {
                xlist = new double[plDoc.m_intNumPushoverProfilePoints];
                ylist = new double[plDoc.m_intNumPushoverProfilePoints];
                for (i = 0; i < plDoc.m_intNumPushoverProfilePoints; i++)
                {
                    xlist[i] = plDoc.m_dbPushoverProfile[i, 0];
                    ylist[i] = plDoc.m_dbPushoverProfile[i, 1];
                }
            }

            // Load nodes are the soil nodes on the largest-X boundary at Y = 0 whose depth |Z| is
            // within the distribution length and less than the base depth, each test with a
            // tolerance of 0.0001. Their 1-based numbers go into m_intAppliedNodes, and with a
            // depth profile each node also gets a factor interpolated at its depth. The number
            // found must equal m_intNumAppliedNodes, otherwise meshing fails.
            if (plDoc.m_intAppliedLocation == (int)ApplLoc.GroundSurface || plDoc.m_intAppliedLocation == (int)ApplLoc.AtDepth)
            {
                j = 0;
                for (i = 0; i < plDoc.m_TotalNumNodesUptoSurface; i++)
                {
                    if (Math.Abs(plDoc.m_X[i + 1] - plDoc.m_dbBcX2) < 0.0001 && Math.Abs(plDoc.m_Y[i + 1]) < 0.0001 &&
                        Math.Abs(plDoc.m_Z[i + 1]) <= plDoc.m_dbDistributionLength + 0.0001 && Math.Abs(plDoc.m_Z[i + 1]) < Math.Abs(plDoc.m_dbBcZ2))
                    {
                        plDoc.m_intAppliedNodes[j] = i + 1;
                        if (plDoc.m_intAppliedLocation == (int)ApplLoc.AtDepth)
                        {
                            plDoc.m_dbAppliedNodesLoadFactor[j] = Interp(xlist, ylist, Math.Abs(plDoc.m_Z[i + 1]), plDoc.m_intNumPushoverProfilePoints);
                        }
                        j++;
                    }
                }
                if (plDoc.m_intNumAppliedNodes != j)
                {
                    MessageBox.Show("Error in finding distribution load.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
