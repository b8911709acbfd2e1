/*
 * Builds a 3D soil-and-pile mesh for one pile and writes every result into the shared plDoc
 * arrays: node coordinates, boundary and tied-node lists, pile beam nodes with rigid links, brick
 * element connectivity with material codes, output-location tables and applied-load nodes. It
 * first sets up the vertical layer heights and a radial ring array zNodesHori, which runs out from
 * the pile axis. It then calls the circular or square layer-node generator to fill one horizontal
 * layer of coordinates. That layer is stacked over all heights, numbered column by column, and the
 * later steps refer to those node numbers. The order of the steps matters, because each stage
 * reads counts and arrays written by the stage before it. Any failed check shows a message box and
 * returns false, and plDoc fields assigned before that point stay overwritten.
 */
using System;
using System.Windows;
using OpenSeesPL;

using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace OpenSeesPL
{
    public partial class FiniteElementMesh
    {
    /// <summary>
    /// Returns true only when every stage finishes. Each early return shows its own message first,
    /// so the caller only needs to test the result. Counts such as m_NumLayers and
    /// m_intNumHoriLayers are recomputed here from the document inputs, and later stages depend on
    /// them.
    /// </summary>
    public bool CreateSinglePileMesh()
        {
            // These loop indices are reused by many loops. The value of i is also carried from one
            // step to the next: after the inside-pile ring loop, i is reset to
            // m_intNumLayersInsidePile so it points at the first ring outside the pile.
            int i, j, k, m, n, s;

            // n is 1 only when the interfacing layer is enabled and has a positive thickness. It
            // adds one extra radial ring just outside the pile and shifts the start index of every
            // later ring group, of the rescaling and of the interface material check.
            if (plDoc.m_dbInterfacingLayerThickness > 0 && plDoc.m_blEnableInterfacingLayer)
            {
                n = 1;
            }
            else
            {
                n = 0;
            }
            // Scratch coordinates for one horizontal node layer, filled by the layer-node
            // generator. They are read from index 1 upward when the layers are stacked, so index 0
            // is not used as a node.
            double[] xNodes1 = new double[50000];
            double[] yNodes1 = new double[50000];
            double[] zNodes1 = new double[50000];

            plDoc.m_NumLayers = 0;
            // The total number of vertical element layers is the sum over all height segments. For
            // example, segments with 4 and 6 layers give m_NumLayers = 10, so Height gets 11
            // elevations.
            for (i = 0; i < plDoc.m_intNumVertHeights; i++)
            {
                plDoc.m_NumLayers = plDoc.m_NumLayers + plDoc.m_intNumLayers[i];
            }

            // Height holds one elevation per node level. Later steps take node z as Height[j] -
            // Height[m_NumLayers], so level m_NumLayers sits at z = 0 and is recorded as the
            // ground-surface level. LayerBreaks holds the layer indices at which the soil layer
            // counter advances during material assignment.
            Height = new double[plDoc.m_NumLayers + 1];
            int[] LayerBreaks = new int[plDoc.m_intNumSoilLayers + 1];
            if (!this.CalculateVerticalLayers2(ref Height, ref LayerBreaks))
            {
                return false;
            }

            int NumUniformLayers = plDoc.m_intNumAdjUniformLayers;
            // The adjacent uniform layers are counted inside the horizontal layers, so there must
            // be at least as many horizontal layers as uniform ones.
            if (plDoc.m_intNumHoriLayers < NumUniformLayers)
            {
                System.Windows.MessageBox.Show("Number of mesh layers for the horizontal direction is too small.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // Scans entries 1 to 10 for the first length that is effectively zero and stores its
            // index as the count. Because entry 0 is not used, the count is one past the last used
            // entry. For example, nonzero lengths at 1 and 2 with zero at 3 give 3, so the later
            // loops run over indices 1 and 2. If no entry is zero, the old count is kept.
            for (i = 1; i < 11; i++)
            {
                if (Math.Abs(plDoc.m_dbHoriLayerLength[i]) < 1e-10)
                {
                    plDoc.m_intNumHoriLengths = i;
                    break;
                }
            }

            plDoc.m_intNumHoriLayers = 0;
            // Recomputes the horizontal layer total from the per-length layer counts instead of
            // trusting the stored value, then adds the interface ring when n is 1.
            for (i = 1; i < plDoc.m_intNumHoriLengths; i++)
            {
                plDoc.m_intNumHoriLayers = plDoc.m_intNumHoriLayers + plDoc.m_intHoriNumLayers[i];
            }

            plDoc.m_intNumHoriLayers = plDoc.m_intNumHoriLayers + n;
            // Sets the number of radial intervals from the pile axis to the outer edge. For
            // example, 12 horizontal layers plus n = 1 gives 13, and 1 layer inside the pile adds
            // 0, so NumHoriLayers = 13 and zNodesHori gets 14 rings.
            int NumHoriLayers = plDoc.m_intNumHoriLayers + plDoc.m_intNumLayersInsidePile - 1;

            if (plDoc.m_blEnableOutermostZone)
            {
                // The outermost zone adds its own ring count on top of NumHoriLayers. A count of
                // zero or less is rejected, because that count is later used as a divisor for the
                // zone thickness.
                plDoc.m_intNumLayersOutermostZone = plDoc.m_intOutermostZone_HoriNumLayers;
                if (plDoc.m_intNumLayersOutermostZone <= 0)
                {
                    System.Windows.MessageBox.Show("Number of mesh layers for the outermost zone must be greater than zero.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                NumHoriLayers = NumHoriLayers + plDoc.m_intNumLayersOutermostZone;
            }

            // create home coordinate
            double HoriTopLayerSize = plDoc.m_dbHori1Layer * m_dbPileDiameter;
            // Both ring sizes are fractions of the pile diameter. For example, a diameter of 1.0
            // with a fraction of 0.5 gives a first soil ring 0.5 wide.
            double HoriTopLayerSizeInterfacing = plDoc.m_dbInterfacingLayerThickness * m_dbPileDiameter;
            // zNodesHori holds radial distances from the pile axis, one per ring, from index 0 to
            // NumHoriLayers.
            double[] zNodesHori = new double[NumHoriLayers + 1];

            // Half the diameter, that is the pile radius. The ring closest to this value is later
            // snapped onto it exactly.
            double RelocatedPileDiameter = m_dbPileDiameter / 2;

            // Only the beam-element option is supported; every later step assumes m_blBeam is
            // true.
            if (!plDoc.m_blBeam)
            {
                System.Windows.MessageBox.Show("Must choose beam element option.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (plDoc.m_blBeam)
            {
                if (plDoc.m_intNumLayersInsidePile <= 1)
                {
                    // With at most one layer inside the pile, ring 0 is the pile surface. For
                    // diameter 1.0, fraction 0.5 and n = 0, this gives rings [0.5, 1.0]. With n =
                    // 1, an interface ring of the interfacing thickness comes first.
                    zNodesHori[0] = RelocatedPileDiameter;
                    if (n == 0)
                    {
                        zNodesHori[1] = zNodesHori[0] + HoriTopLayerSize;
                    }
                    else
                    {
                        zNodesHori[1] = zNodesHori[0] + HoriTopLayerSizeInterfacing;
                        zNodesHori[2] = zNodesHori[1] + HoriTopLayerSize;
                    }
                }
                else
                {
                    for (i = 0; i < plDoc.m_intNumLayersInsidePile; i++)
                    {
                        // The rings inside the pile are evenly spaced and end at the radius. For
                        // example, radius 0.5 with 2 inside layers gives 0.25 and 0.5. The ring
                        // after them is placed one interface or soil step farther out.
                        zNodesHori[i] = RelocatedPileDiameter / plDoc.m_intNumLayersInsidePile * (i + 1);
                    }
                    i = plDoc.m_intNumLayersInsidePile;
                    if (n == 0)
                    {
                        zNodesHori[i] = zNodesHori[i - 1] + HoriTopLayerSize;
                    }
                    else
                    {
                        zNodesHori[i] = zNodesHori[i - 1] + HoriTopLayerSizeInterfacing;
                        zNodesHori[i + 1] = zNodesHori[i] + HoriTopLayerSize;
                    }
                }
            }

            int UniformLayerControl;
            if (!plDoc.m_blBeam)
            {
                for (i = 2; i < NumHoriLayers; i++)
                {
                    zNodesHori[i] = zNodesHori[i - 1] + HoriTopLayerSize * (i + 1);
                }
            }
            else
            {
                if (NumUniformLayers > 0)
                {
                    // Places the remaining adjacent uniform rings, each one HoriTopLayerSize
                    // beyond the previous one, after the pile and interface rings.
                    for (i = plDoc.m_intNumLayersInsidePile + 1 + n; i < plDoc.m_intNumLayersInsidePile + NumUniformLayers + n; i++)
                    {
                        zNodesHori[i] = zNodesHori[i - 1] + HoriTopLayerSize;
                    }
                    UniformLayerControl = NumUniformLayers + plDoc.m_intNumLayersInsidePile;
                }
                else
                {
                    UniformLayerControl = plDoc.m_intNumLayersInsidePile + 1;
                }

                // UniformLayerControl is the first ring index not yet placed; from there the ring
                // size grows geometrically.
                UniformLayerControl = UniformLayerControl + n;
                double Hori2TopLayerSize = HoriTopLayerSize;
                if (NumHoriLayers >= UniformLayerControl)
                {
                    for (i = UniformLayerControl; i <= NumHoriLayers; i++)
                    {
                        if (plDoc.m_blEnableOutermostZone && i > (NumHoriLayers - plDoc.m_intNumLayersOutermostZone))
                        {
                            zNodesHori[i] = zNodesHori[i - 1] + plDoc.m_dbOutermostZoneThickness / plDoc.m_intNumLayersOutermostZone;
                        }
                        else
                        {
                            // Each step multiplies the previous size by m_dbHoriRate and truncates
                            // the result to 8 decimals. For example, 0.5 with a rate of 1.2 gives
                            // steps of 0.6, then 0.72. Rings that fall inside the outermost zone
                            // instead advance by equal steps of zone thickness divided by zone
                            // ring count.
                            Hori2TopLayerSize = Math.Floor(Hori2TopLayerSize * plDoc.m_dbHoriRate * 100000000) / 100000000;
                            zNodesHori[i] = zNodesHori[i - 1] + Hori2TopLayerSize;
                        }
                    }
                }
            }

            // find out relocated pile diameter
            int ModiControl = 0;
            // Searches downward for the outermost ring that is not beyond the pile radius and
            // snaps a ring onto the radius. Its index is stored in ModiControl, which later counts
            // the rings of pile nodes and solid pile elements outside the central wedges.
            for (i = NumHoriLayers - 1; i >= 0; i--)
            {
                if (zNodesHori[i] <= RelocatedPileDiameter)
                {
                    // Snapping rule: the next ring is pulled in when it lies less than half its
                    // interval past the radius, and otherwise the found ring is pushed out. With
                    // radius 0.5 and rings 0.4 and 0.55, 0.55 < 0.5 + 0.075, so the ring at 0.55
                    // moves to 0.5. With rings 0.4 and 0.7, 0.7 is not below 0.65, so the ring at
                    // 0.4 moves to 0.5.
                    if (zNodesHori[i + 1] < RelocatedPileDiameter + (zNodesHori[i + 1] - zNodesHori[i]) / 2)
                    {
                        zNodesHori[i + 1] = RelocatedPileDiameter;
                        ModiControl = i + 1;
                    }
                    else
                    {
                        zNodesHori[i] = RelocatedPileDiameter;
                        ModiControl = i;
                    }
                    break;
                }
                else if (zNodesHori[i] > RelocatedPileDiameter && i == 0)
                {
                    // When even ring 0 lies beyond the radius, ring 0 itself is pulled in to the
                    // radius and ModiControl stays 0.
                    zNodesHori[0] = RelocatedPileDiameter;
                    ModiControl = 0;
                }
            }

            // create horizontal layer control
            double HoriLayerSize = 0;
            double HoriLayerSizeTemp = 0;
            double HoriSeriesSum = 0;

            // Starts one index before the first soil ring, so the first increment writes index
            // m_intNumLayersInsidePile + n, just past the pile and interface rings. For example, 1
            // inside layer with n = 1 writes index 2 first.
            int HoriLayerControl = plDoc.m_intNumLayersInsidePile - 1 + n;
            for (i = 1; i < plDoc.m_intNumHoriLengths; i++)
            {
                // For a non-uniform length, consecutive ring sizes differ by the ratio
                // m_dbHoriTopLayerSize. This step sums the series of relative sizes so that the
                // first size is the length divided by the sum. For example, length 9 with 2 layers
                // and ratio 0.5 gives a sum of 1 + 2 = 3, so the sizes are 3 and 6, and together
                // they fill the length exactly.
                if (!plDoc.m_blHoriUniform[i] && plDoc.m_intHoriNumLayers[i] > 1)
                {
                    HoriSeriesSum = 1;
                    HoriLayerSizeTemp = 1;
                    for (j = 1; j < plDoc.m_intHoriNumLayers[i]; j++)
                    {
                        HoriLayerSizeTemp = HoriLayerSizeTemp / plDoc.m_dbHoriTopLayerSize[i];
                        HoriSeriesSum = HoriSeriesSum + HoriLayerSizeTemp;
                    }

                    HoriLayerSizeTemp = plDoc.m_dbHoriLayerLength[i] / HoriSeriesSum;
                }

                for (j = 0; j < plDoc.m_intHoriNumLayers[i]; j++)
                {
                    HoriLayerControl = HoriLayerControl + 1;
                    if (!plDoc.m_blHoriUniform[i] && plDoc.m_intHoriNumLayers[i] > 1)
                    {

                        if (j == 0)
                        {
                            HoriLayerSize = HoriLayerSizeTemp;
                        }
                        else
                        {
                            // Each later layer divides the previous size by the ratio again,
                            // following the same series used for the sum above.
                            HoriLayerSize = HoriLayerSize / plDoc.m_dbHoriTopLayerSize[i];
                        }
                    }
                    else
                    {
                        // Uniform segments, and any segment with a single layer, split the length
                        // evenly. For example, length 9 over 3 layers gives a ring every 3.
                        HoriLayerSize = plDoc.m_dbHoriLayerLength[i] / plDoc.m_intHoriNumLayers[i];
                    }
                    // Ring positions add up, so each segment starts where the previous segment
                    // ended.
                    zNodesHori[HoriLayerControl] = zNodesHori[HoriLayerControl - 1] + HoriLayerSize;
                }
            }

            double OutmostZoneSize;
            int OutermostZone_HoriNumLayers;
            bool OutermostZone_HoriUniform;
            double OutermostZone_HoriTopLayerSize;
            if (plDoc.m_blEnableOutermostZone)
            {
                OutmostZoneSize = plDoc.m_dbOutermostZoneThickness;
                OutermostZone_HoriNumLayers = plDoc.m_intOutermostZone_HoriNumLayers;
                OutermostZone_HoriUniform = plDoc.m_blOutermostZone_HoriUniform;
                OutermostZone_HoriTopLayerSize = plDoc.m_dbOutermostZone_HoriTopLayerSize;

                // The outermost zone fills the last m_intNumLayersOutermostZone rings, starting
                // after the ring at index NumHoriLayers minus that count. It uses the same
                // geometric series or even split as the horizontal lengths, but with the zone
                // thickness and ratio.
                HoriLayerControl = NumHoriLayers - plDoc.m_intNumLayersOutermostZone;
                if (!OutermostZone_HoriUniform && OutermostZone_HoriNumLayers > 1)
                {
                    HoriSeriesSum = 1;
                    HoriLayerSizeTemp = 1;
                    for (j = 1; j < OutermostZone_HoriNumLayers; j++)
                    {
                        HoriLayerSizeTemp = HoriLayerSizeTemp / OutermostZone_HoriTopLayerSize;
                        HoriSeriesSum = HoriSeriesSum + HoriLayerSizeTemp;
                    }

                    HoriLayerSizeTemp = OutmostZoneSize / HoriSeriesSum;
                }

                for (j = 0; j < OutermostZone_HoriNumLayers; j++)
                {
                    HoriLayerControl = HoriLayerControl + 1;
                    if (!OutermostZone_HoriUniform && OutermostZone_HoriNumLayers > 1)
                    {

                        if (j == 0)
                        {
                            HoriLayerSize = HoriLayerSizeTemp;
                        }
                        else
                        {
                            HoriLayerSize = HoriLayerSize / OutermostZone_HoriTopLayerSize;
                        }
                    }
                    else
                    {
                        HoriLayerSize = OutmostZoneSize / OutermostZone_HoriNumLayers;
                    }
                    zNodesHori[HoriLayerControl] = zNodesHori[HoriLayerControl - 1] + HoriLayerSize;
                }
            }

            // create model
            plDoc.m_NumOutLocations = (NumHoriLayers + 1) * 2 + 1;
            // There is one output location on the axis and one per ring on each side, so
            // m_NumOutLocations = 2 * (NumHoriLayers + 1) + 1. With NumHoriLayers = 13 that gives
            // 29. Each location has one entry per node level and one per element layer.
            plDoc.m_NumOutLocations2 = plDoc.m_NumOutLocations;
            plDoc.m_NumOutNodes = plDoc.m_NumLayers + 1;
            plDoc.m_NumOutEles = plDoc.m_NumLayers;
            plDoc.m_dbLocations = new double[plDoc.m_NumOutLocations];
            plDoc.m_dbLocations2 = new double[plDoc.m_NumOutLocations];
            plDoc.m_OutNodes = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutNodes];
            plDoc.m_OutEles = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutEles];
            plDoc.m_OutNodes2 = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutNodes];
            plDoc.m_OutEles2 = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutEles];
            plDoc.m_dbOutNodeDepths = new double[plDoc.m_NumOutNodes];
            plDoc.m_dbOutEleDepths = new double[plDoc.m_NumOutEles];

            // create nodes around single pile
            int NumSoilNodes = 0;
            // NumPileNodesPerDivister is the number of nodes around a full ring. For example, 1
            // slice gives 16. A half mesh (scale 1) uses 8 and a quarter mesh (scale 2) uses 4
            // intervals. DividingFactor2 adds one node because an open half or quarter ring has
            // separate end nodes.
            int NumPileNodesPerDivister = (plDoc.m_intNumSlices + 1) * 8;
            int DividingFactor = 0;
            int DividingFactor2 = 0;
            if (plDoc.m_intMeshScale == 0)
            {
                DividingFactor = NumPileNodesPerDivister;
                DividingFactor2 = DividingFactor;

            }
            else if (plDoc.m_intMeshScale == 1)
            {
                DividingFactor = NumPileNodesPerDivister / 2;
                DividingFactor2 = DividingFactor + 1;
            }
            else if (plDoc.m_intMeshScale == 2)
            {
                DividingFactor = NumPileNodesPerDivister / 4;
                DividingFactor2 = DividingFactor + 1;

            }

            plDoc.m_intNumPilesInMesh = 1;

            int NumNodesPerLayer = 0;
            if (plDoc.m_intPileType == 0)
            {
                // NumSoilNodes is the ring count passed to the node generator; the square type
                // uses one more. The generator returns the node count of one horizontal layer, and
                // a negative value means it failed.
                NumSoilNodes = NumHoriLayers - 2;
                if (plDoc.m_blBeam)
                    NumSoilNodes = NumHoriLayers - 1;

                if (NumSoilNodes <= 0)
                {
                    System.Windows.MessageBox.Show("Number of Mesh Layers in the horizontal direction is too small!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                NumNodesPerLayer = this.CreateLayerNodesForSingleCircularPileMesh(NumHoriLayers, NumSoilNodes, NumPileNodesPerDivister, DividingFactor2, zNodesHori, xNodes1, yNodes1, zNodes1, n, ModiControl);
            }
            else if (plDoc.m_intPileType == 1)
            {
                NumSoilNodes = NumHoriLayers - 1;
                if (plDoc.m_blBeam)
                    NumSoilNodes = NumHoriLayers;

                if (NumSoilNodes <= 0)
                {
                    System.Windows.MessageBox.Show("Number of Mesh Layers in the horizontal direction is too small!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }


                NumNodesPerLayer = this.CreateLayerNodesForSingleSquarePileMesh(NumHoriLayers, NumSoilNodes, NumPileNodesPerDivister, DividingFactor2, zNodesHori, xNodes1, yNodes1, zNodes1, n, ModiControl);
            }
            if (NumNodesPerLayer < 0)
                return false;

            // create nodes for entier first layer
            int NumPileNodesSeg = plDoc.m_NumLayers + 1 - plDoc.m_PileStartLayer;

            // Soil nodes are counted before any removal: nodes per layer times levels. The
            // coordinate arrays are numbered from 1, which is why they get one extra entry.
            plDoc.m_TotalNumNodesUptoSurface = NumNodesPerLayer * (plDoc.m_NumLayers + 1);
            plDoc.m_X = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_Y = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_Z = new double[plDoc.m_TotalNumNodesUptoSurface + 1];
            plDoc.m_ZwoutInc = new double[plDoc.m_TotalNumNodesUptoSurface + 1];

            // The pre-removal count sizes Bc_NodeNumberTemp, which is indexed by position in the
            // layer-by-layer order, so removed nodes still need their slots.
            int NumNodesBeforeRemove = plDoc.m_TotalNumNodesUptoSurface;
            // if pile and interface ele are removed
            // move nodes ----------------
            if (plDoc.m_blNoSolidElementForPile)
            {
                // Without solid pile elements, the axis column is not created from
                // m_PileStartLayer up to the surface. That removes NumPileNodesSeg = m_NumLayers +
                // 1 - m_PileStartLayer nodes; for example, 10 layers with the pile starting at 3
                // remove 8 nodes.
                plDoc.m_TotalNumNodesUptoSurface = plDoc.m_TotalNumNodesUptoSurface - NumPileNodesSeg;
            }

            plDoc.m_NumNodesPerLayer = NumNodesPerLayer;
            double temp;

            // Nodes are numbered column by column: each horizontal node gets m_NumLayers + 1
            // consecutive numbers from bottom to top. So the axis column's top node is m_NumLayers
            // + 1, and each location's entry 0 is the top node of its column.
            plDoc.m_OutNodes[0, 0] = plDoc.m_NumLayers + 1;
            plDoc.m_OutNodes2[0, 0] = plDoc.m_NumLayers + 1;

            for (i = 1; i < plDoc.m_NumOutLocations; i++)
            {
                // The first half of the locations walks outward one ring, DividingFactor2 columns,
                // at a time. The second half starts half a ring around, on the opposite side. For
                // example, with 10 layers and DividingFactor2 = 16, location 1 gets (0 * 16 + 1) *
                // 11 + 11 = 22, the top of column 2. m_OutNodes2 adds a quarter-ring offset to get
                // a perpendicular line.
                if (i <= (plDoc.m_NumOutLocations - 1) / 2)
                {
                    plDoc.m_OutNodes[i, 0] = ((i - 1) * DividingFactor2 + 1) * (plDoc.m_NumLayers + 1) + plDoc.m_OutNodes[0, 0];
                    plDoc.m_OutNodes2[i, 0] = ((i - 1) * DividingFactor2 + NumPileNodesPerDivister / 4 + 1) * (plDoc.m_NumLayers + 1) + plDoc.m_OutNodes2[0, 0];
                }
                else
                {
                    plDoc.m_OutNodes[i, 0] = ((i - (plDoc.m_NumOutLocations - 1) / 2 - 1) * DividingFactor2 + NumPileNodesPerDivister / 2 + 1) * (plDoc.m_NumLayers + 1) + plDoc.m_OutNodes[0, 0];
                    if (plDoc.m_intMeshScale == 0)
                    {
                        plDoc.m_OutNodes2[i, 0] = ((i - (plDoc.m_NumOutLocations - 1) / 2 - 1) * DividingFactor2 + NumPileNodesPerDivister / 2 + NumPileNodesPerDivister / 4 + 1) * (plDoc.m_NumLayers + 1) + plDoc.m_OutNodes2[0, 0];
                    }
                    else
                    {
                        // Half and quarter meshes have no opposite perpendicular side, so those
                        // entries are set to -1.
                        plDoc.m_OutNodes2[i, 0] = -1;
                    }

                }

                if (plDoc.m_blNoSolidElementForPile)
                {
                    // Removing the axis column shifts every later node number down by
                    // NumPileNodesSeg.
                    plDoc.m_OutNodes[i, 0] = plDoc.m_OutNodes[i, 0] - NumPileNodesSeg;
                    plDoc.m_OutNodes2[i, 0] = plDoc.m_OutNodes2[i, 0] - NumPileNodesSeg;
                }
            }

            for (i = 0; i < plDoc.m_NumOutLocations; i++)
            {
                for (j = 1; j < plDoc.m_NumOutNodes; j++)
                {
                    // Each deeper entry is the next lower node in the same column, one number
                    // less.
                    plDoc.m_OutNodes[i, j] = plDoc.m_OutNodes[i, j - 1] - 1;
                    plDoc.m_OutNodes2[i, j] = plDoc.m_OutNodes2[i, j - 1] - 1;
                }
            }
            plDoc.m_dbLocations[0] = 0;
            // Stores the ring radii as positive locations, then as negative locations. When
            // rescaling is on, rings past index n are stretched linearly so the last ring reaches
            // half the model length. For example, with r_n = 0.5, a last ring of 10.5 and length
            // 40, the factor is (20 - 0.5) / 10 = 1.95, so a ring at 5.5 maps to 10.25.
            for (i = 1; i <= NumHoriLayers + 1; i++)
            {
                plDoc.m_dbLocations[i] = zNodesHori[i - 1];
                if (plDoc.m_blRescaleMesh && i > n + 1)
                {
                    double factor = (plDoc.m_dbModelLength / 2 - zNodesHori[n]) / (zNodesHori[NumHoriLayers] - zNodesHori[n]);
                    plDoc.m_dbLocations[i] = zNodesHori[n] + factor * (zNodesHori[i - 1] - zNodesHori[n]);
                }
            }

            for (i = 1; i <= NumHoriLayers + 1; i++)
            {
                plDoc.m_dbLocations[i + NumHoriLayers + 1] = -zNodesHori[i - 1];
                if (plDoc.m_blRescaleMesh && i > n + 1)
                {
                    double factor = (plDoc.m_dbModelLength / 2 - zNodesHori[n]) / (zNodesHori[NumHoriLayers] - zNodesHori[n]);
                    plDoc.m_dbLocations[i + NumHoriLayers + 1] = -(zNodesHori[n] + factor * (zNodesHori[i - 1] - zNodesHori[n]));
                }
            }

            plDoc.m_dbLocations2[0] = 0;
            // The same mapping applied across the model width gives the perpendicular output
            // locations.
            for (i = 1; i <= NumHoriLayers + 1; i++)
            {
                plDoc.m_dbLocations2[i] = zNodesHori[i - 1];
                if (plDoc.m_blRescaleMesh && i > n + 1)
                {
                    double factor = (plDoc.m_dbModelWidth / 2 - zNodesHori[n]) / (zNodesHori[NumHoriLayers] - zNodesHori[n]);
                    plDoc.m_dbLocations2[i] = zNodesHori[n] + factor * (zNodesHori[i - 1] - zNodesHori[n]);
                }
            }
            for (i = 1; i <= NumHoriLayers + 1; i++)
            {
                plDoc.m_dbLocations2[i + NumHoriLayers + 1] = -zNodesHori[i - 1];
                if (plDoc.m_blRescaleMesh && i > n + 1)
                {
                    double factor = (plDoc.m_dbModelWidth / 2 - zNodesHori[n]) / (zNodesHori[NumHoriLayers] - zNodesHori[n]);
                    plDoc.m_dbLocations2[i + NumHoriLayers + 1] = -(zNodesHori[n] + factor * (zNodesHori[i - 1] - zNodesHori[n]));
                }
            }

            int[] BcNodeTemp = new int[NumNodesPerLayer];
            int[] BcTypeTemp = new int[NumNodesPerLayer];

            // The soil extent is twice the outermost radius unless rescaling fixes it to the model
            // dimensions.
            plDoc.m_dbSoilLength = zNodesHori[NumHoriLayers] * 2;
            double SoilWidth = plDoc.m_dbSoilLength;
            if (plDoc.m_blRescaleMesh)
            {
                plDoc.m_dbSoilLength = plDoc.m_dbModelLength;
                SoilWidth = plDoc.m_dbModelWidth;
            }

            double tempValue1 = 0;
            double tempValue2 = 0;
            double tempValue3 = 0;
            double tempValue4 = 0;
            // The boundary extents follow the mesh symmetry. A full mesh spans both signs, a half
            // mesh starts y at 0, and a quarter mesh starts both x and y at 0. Nodes are matched
            // against these values when boundary conditions are assigned.
            if (plDoc.m_intMeshScale == 0)
            {
                tempValue1 = -plDoc.m_dbSoilLength / 2;
                tempValue2 = plDoc.m_dbSoilLength / 2;
                tempValue3 = -SoilWidth / 2;
                tempValue4 = SoilWidth / 2;
            }
            else if (plDoc.m_intMeshScale == 1)
            {
                tempValue1 = -plDoc.m_dbSoilLength / 2;
                tempValue2 = plDoc.m_dbSoilLength / 2;
                tempValue3 = 0;
                tempValue4 = SoilWidth / 2;
            }
            else if (plDoc.m_intMeshScale == 2)
            {
                tempValue1 = 0;
                tempValue2 = plDoc.m_dbSoilLength / 2;
                tempValue3 = 0;
                tempValue4 = SoilWidth / 2;
            }


            plDoc.m_dbBcX1 = tempValue1;
            plDoc.m_dbBcX2 = tempValue2;
            plDoc.m_dbBcY1 = tempValue3;
            plDoc.m_dbBcY2 = tempValue4;
            plDoc.m_dbBcZ1 = Height[0];
            // Because node z is Height[j] - Height[m_NumLayers], the bottom level sits at
            // Height[0] - Height[m_NumLayers]. The applied-load search compares depths against
            // this value.
            plDoc.m_dbBcZ2 = Height[0] - Height[plDoc.m_NumLayers];

            // Sets one entry per level from the pile start level to the surface.
            plDoc.m_NumLastRigidNode = plDoc.m_NumLayers - plDoc.m_PileStartLayer + 2;
            plDoc.m_LastRigidNodes = new int[plDoc.m_NumLastRigidNode];


            // Maps a position in the layer-by-layer order (NumNodesPerLayer * j + i) to the node
            // number actually assigned in column order. Tied nodes and element connectivity are
            // written in layer order and translated through this table.
            int[] Bc_NodeNumberTemp = new int[NumNodesBeforeRemove + 1];

            for (i = 0; i < plDoc.m_NumOutNodes; i++)
            {
                // Depth of output level i below the surface, counted from the top down.
                plDoc.m_dbOutNodeDepths[i] = Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i];
            }

            for (i = 0; i < plDoc.m_NumOutEles; i++)
            {
                // Output depth inside each element layer. With element type 1 the factor is 0,
                // giving the midpoint: an element from depth 0 to 1 reports 0.5. Otherwise 0.57735
                // gives 1 - (1 - 0.57735) / 2, about 0.789.
                double ele1depth = Math.Abs(Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i]);
                double ele2depth = Math.Abs(Height[plDoc.m_NumLayers] - Height[plDoc.m_NumLayers - i - 1]);

                if (plDoc.m_intElement94 == 1)
                {
                    double tempValue = 0;
                    plDoc.m_dbOutEleDepths[i] = ele2depth - (ele2depth - ele1depth) * (1 - tempValue) / 2;
                }
                else
                {
                    double tempValue = 0.57735;
                    plDoc.m_dbOutEleDepths[i] = ele2depth - (ele2depth - ele1depth) * (1 - tempValue) / 2;
                }
            }
            // add rigid links----------------------------------
            int NumLinksVertical = plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1;
            // Element type 1 doubles the vertical pile segments, because every layer gets an extra
            // mid-height axis node. For example, 10 layers with the pile starting at 3 give 8
            // segments, or 16 with element type 1.
            if (plDoc.m_intElement94 == 1)
            {
                NumLinksVertical = 2 * (plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1);
            }
            plDoc.m_blLessLinks = true;
            // Each level has one rigid link per node on the pile-surface ring, so (8 + 1) * 16 =
            // 144 links for 8 segments and 16 ring nodes. Element type 1 adds DividingFactor links
            // to mid-edge nodes on each of the m_NumLayers - m_PileStartLayer + 2 levels.
            plDoc.m_NumLinksPerLayer = DividingFactor2;
            plDoc.m_TotalRigidLinks = (NumLinksVertical + 1) * DividingFactor2;
            if (plDoc.m_intElement94 == 1)
            {
                plDoc.m_TotalRigidLinks = (NumLinksVertical + 1) * DividingFactor2 + (plDoc.m_NumLayers - plDoc.m_PileStartLayer + 2) * DividingFactor;
            }
            if (ModiControl > 0)
            {
                // Rings beyond the first one snapped to the pile add links. Element type 1
                // multiplies the whole total by ModiControl + 1, while type 0 adds one ring of
                // links per level for each extra ring. Other element types are rejected, but only
                // when ModiControl > 0.
                if (plDoc.m_intElement94 == 1)
                {
                    plDoc.m_TotalRigidLinks = plDoc.m_TotalRigidLinks * (ModiControl + 1);
                }
                else if (plDoc.m_intElement94 == 0)
                {
                    plDoc.m_TotalRigidLinks = plDoc.m_TotalRigidLinks + (ModiControl) * plDoc.m_NumLinksPerLayer * (NumLinksVertical + 1);
                }
                else
                {
                    System.Windows.MessageBox.Show(string.Format("Element Type: {0:d}. Element type must be 0 or 1.", plDoc.m_intElement94), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            plDoc.m_numRigidLinksInsidePile = plDoc.m_TotalRigidLinks;
            plDoc.m_EleRigidLink = new int[plDoc.m_TotalRigidLinks, 2];
            plDoc.m_EleRigidLinkNew = new int[plDoc.m_TotalRigidLinks, 2];
            plDoc.m_dbLinkMeshFactor = new double[plDoc.m_TotalRigidLinks];
            // Every link starts with factor 1. Only the end links of half and quarter rings are
            // raised to 2 later.
            for (i = 0; i < plDoc.m_TotalRigidLinks; i++)
            {
                plDoc.m_dbLinkMeshFactor[i] = 1;
            }

            // A pile that does not stand above the surface gets no above-ground elements, which
            // keeps the beam-node count below consistent.
            if (plDoc.m_dbPileHeightAboveSurface <= 0)
            {
                m_numPileElesAboveSurface = 0;
            }

            // Beam nodes are the above-ground nodes, the axis nodes (NumLinksVertical + 1) and one
            // node per rigid link. The final count check compares against this total.
            plDoc.m_intNumBeamNodes = m_numPileElesAboveSurface + NumLinksVertical + 1 + plDoc.m_numRigidLinksInsidePile;
            plDoc.m_BeamCoor = new double[plDoc.m_intNumBeamNodes, 3];
            plDoc.m_intNumPileEles = NumLinksVertical + m_numPileElesAboveSurface;
            plDoc.m_intPileEles = new int[plDoc.m_intNumPileEles, 2];
            plDoc.m_intNumPileNodesEachPile = plDoc.m_intNumPileEles + 1;
            plDoc.m_dbPileNodeHeights = new double[plDoc.m_intNumPileNodesEachPile];
            plDoc.m_intTiedSoilNodes = new int[plDoc.m_intNumPileEles + 1];

            plDoc.m_intNumTiedPileNodes = NumLinksVertical + 1 + plDoc.m_numRigidLinksInsidePile;
            // Each tied pile row holds a soil node, a beam node number and three flags. A soil
            // node of -1 marks a beam node that has no soil partner.
            plDoc.m_intTiedPileNodes = new int[plDoc.m_intNumTiedPileNodes, 5];
            plDoc.m_intNumSoilNodesAtPileEdge = plDoc.m_numRigidLinksInsidePile;
            plDoc.m_intSoilNodesAtPileEdge = new int[plDoc.m_intNumSoilNodesAtPileEdge];
            plDoc.m_dbSoilDispAtPileEdge = new double[plDoc.m_intNumSoilNodesAtPileEdge, 3];
            plDoc.m_intGroundSurfaceNodes = new int[plDoc.m_NumNodesPerLayer];

            int SoilBcCounter = 0;
            int NodeCounter = 0;
            int RestraintNodeCounter = 0;

            // Columns form the outer loop and levels the inner loop, so node numbers climb each
            // column before moving on. The output-node and rigid-link formulas depend on this
            // order.
            for (i = 1; i <= NumNodesPerLayer; i++)
            {
                for (j = 0; j <= plDoc.m_NumLayers; j++)
                {
                    // Skipping these axis nodes without incrementing NodeCounter is what shifts
                    // later numbers by NumPileNodesSeg.
                    if (i == 1 && j >= plDoc.m_PileStartLayer && plDoc.m_blNoSolidElementForPile)
                    {
                        // nothing happens
                    }
                    else
                    {
                        NodeCounter = NodeCounter + 1;
                        plDoc.m_X[NodeCounter] = xNodes1[i];
                        plDoc.m_Y[NodeCounter] = yNodes1[i];
                        plDoc.m_Z[NodeCounter] = Height[j] - Height[plDoc.m_NumLayers];

                        // m_ZwoutInc keeps the flat-ground z before the slope adjustment is
                        // applied.
                        plDoc.m_ZwoutInc[NodeCounter] = plDoc.m_Z[NodeCounter];
                        if (j == plDoc.m_NumLayers)
                        {
                            plDoc.m_intGroundSurfaceNodes[RestraintNodeCounter++] = NodeCounter;
                        }
                        // Slope adjustment: z drops by x * tan(angle) scaled by Height[j] /
                        // Height[m_NumLayers], with the angle converted from degrees. At the
                        // surface level the ratio is 1, so x = 10 with 5 degrees lowers z by about
                        // 0.875.
                        plDoc.m_Z[NodeCounter] = plDoc.m_Z[NodeCounter] - Height[j] * 1 / Height[plDoc.m_NumLayers] * (plDoc.m_X[NodeCounter] * Math.Tan(3.14159265 * plDoc.m_dbSurfaceInclination / 180));

                        // The previous NodeCounter is the node below in the same column, so a node
                        // that ends lower than it means the slope has folded the column over.
                        if (Math.Abs(plDoc.m_dbSurfaceInclination) > 0.0001 && j > 0 && plDoc.m_Z[NodeCounter] < plDoc.m_Z[NodeCounter - 1])
                        {
                            System.Windows.MessageBox.Show("Error in meshing! The ground surface slope is too steep!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }
                        Bc_NodeNumberTemp[NumNodesPerLayer * j + i] = NodeCounter;

                        // recalculate the values of bc boundaries-----------------------------

                        if (j == 0)
                        {
                            // Restraints are recorded only for bottom-level nodes on the outer
                            // edges, within a 1e-4 tolerance. Type 3 marks a corner that lies on
                            // both an x edge and a y edge, type 0 an x edge only, and type 1 a y
                            // edge only.
                            if (Math.Abs(xNodes1[i] - tempValue1) < 0.0001 || Math.Abs(xNodes1[i] - tempValue2) < 0.0001)
                            {
                                if (Math.Abs(yNodes1[i] - tempValue3) < 0.0001 || Math.Abs(yNodes1[i] - tempValue4) < 0.0001)
                                {
                                    BcTypeTemp[SoilBcCounter] = 3;
                                    BcNodeTemp[SoilBcCounter] = NodeCounter;
                                    SoilBcCounter = SoilBcCounter + 1; // if node is at corner, fixed in both directions
                                }
                                else
                                {
                                    BcTypeTemp[SoilBcCounter] = 0;
                                    BcNodeTemp[SoilBcCounter] = NodeCounter;
                                    SoilBcCounter = SoilBcCounter + 1;
                                }
                            }
                            else if (Math.Abs(yNodes1[i] - tempValue3) < 0.0001 || Math.Abs(yNodes1[i] - tempValue4) < 0.0001)
                            {
                                BcTypeTemp[SoilBcCounter] = 1;
                                BcNodeTemp[SoilBcCounter] = NodeCounter;
                                SoilBcCounter = SoilBcCounter + 1;
                            }
                        }
                    }
                }
            }
            for (i = 0; i < plDoc.m_NumLastRigidNode; i++)
            {
                // For each level from the pile start upward, this takes the first node of the ring
                // that follows the ModiControl + 1 rings of links and maps it to its final number.
                // For example, with 16 links and ModiControl 0, the position is 33 plus the level
                // offset.
                plDoc.m_LastRigidNodes[i] = Bc_NodeNumberTemp[(ModiControl + 1) * plDoc.m_NumLinksPerLayer + 1 + (i + plDoc.m_PileStartLayer - 1) * NumNodesPerLayer];
            }

            // create tied nodes
            plDoc.m_intNumTiedNodes = (plDoc.m_NumLinksPerLayer - 1) * (plDoc.m_NumLayers);
            // There are m_NumLinksPerLayer - 1 ties per level for levels 1 to m_NumLayers. Each
            // row starts with entry 1 set to one of the last nodes of that layer and entry 0 set
            // to the last node of the next layer. All entries are positions in the layer order
            // until they are translated below.
            plDoc.m_intTiedNodes = new int[plDoc.m_intNumTiedNodes, 5];
            int TiedNodeCounter = 0;
            for (j = 1; j <= plDoc.m_NumLayers; j++)
            {
                for (i = plDoc.m_NumNodesPerLayer - 1; i >= plDoc.m_NumNodesPerLayer - (plDoc.m_NumLinksPerLayer - 1); i--)
                {
                    plDoc.m_intTiedNodes[TiedNodeCounter, 0] = plDoc.m_NumNodesPerLayer * (j + 1);
                    plDoc.m_intTiedNodes[TiedNodeCounter, 1] = i + plDoc.m_NumNodesPerLayer * (j);
                    plDoc.m_intTiedNodes[TiedNodeCounter, 2] = 1;
                    plDoc.m_intTiedNodes[TiedNodeCounter, 3] = 1;
                    // In a half mesh the second flag of every tie is cleared.
                    if (plDoc.m_intMeshScale == 1)
                    {
                        plDoc.m_intTiedNodes[TiedNodeCounter, 3] = 0;
                    }
                    plDoc.m_intTiedNodes[TiedNodeCounter, 4] = 1;

                    // Boundary type 2 scans the same layer from its last node to its first to find
                    // a partner. In a full mesh, a node on a y edge with the same x, or a node on
                    // an x edge with the same y, becomes entry 0. Corners are skipped unless the
                    // scanned corner is the tied node itself, which then gets a fixed offset node.
                    // If nothing matches, entry 0 keeps its first value.
                    if (plDoc.m_intBoundaryConditionType == 2)
                    {
                        int NumNodesPerLayerTmp = plDoc.m_NumNodesPerLayer;
                        for (k = NumNodesPerLayerTmp; k >= 1; k--)
                        {
                            int NodeIndex = k + plDoc.m_NumNodesPerLayer * (j);
                            if (plDoc.m_intMeshScale == 0)
                            {
                                if (Math.Abs(plDoc.m_Y[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcY1) < 0.0001 || Math.Abs(plDoc.m_Y[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcY2) < 0.0001)
                                {
                                    if (Math.Abs(plDoc.m_X[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcX1) < 0.0001 || Math.Abs(plDoc.m_X[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcX2) < 0.0001)
                                    {
                                        if (plDoc.m_intTiedNodes[TiedNodeCounter, 1] != NodeIndex)  // create corners
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            plDoc.m_intTiedNodes[TiedNodeCounter, 0] = plDoc.m_NumNodesPerLayer * (j + 1) - NumPileNodesPerDivister / 8 + 1;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (Math.Abs(plDoc.m_X[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_X[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]]) < 0.0001)
                                        {
                                            plDoc.m_intTiedNodes[TiedNodeCounter, 0] = NodeIndex;
                                            break;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (Math.Abs(plDoc.m_X[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcX1) < 0.0001 || Math.Abs(plDoc.m_X[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_dbBcX2) < 0.0001)
                                    {
                                        if (Math.Abs(plDoc.m_Y[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_Y[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]]) < 0.0001)
                                        {
                                            plDoc.m_intTiedNodes[TiedNodeCounter, 0] = NodeIndex;
                                            break;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                        continue;
                                }
                            }
                            else if (plDoc.m_intMeshScale == 1)
                            {
                                // Half mesh: the first scanned node with the same y becomes the
                                // partner. A tied node on the far y edge strictly between the x
                                // ends gets 0 instead, and the translation step leaves 0
                                // untouched.
                                if (Math.Abs(plDoc.m_Y[Bc_NodeNumberTemp[NodeIndex]] - plDoc.m_Y[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]]) < 0.0001)
                                {
                                    plDoc.m_intTiedNodes[TiedNodeCounter, 0] = NodeIndex;
                                    if (plDoc.m_intBoundaryConditionType == 2 &&
                                        Math.Abs(plDoc.m_dbBcY2 - plDoc.m_Y[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]]) < 0.0001 &&
                                        plDoc.m_X[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]] > plDoc.m_dbBcX1 + 0.0001 &&
                                        plDoc.m_X[Bc_NodeNumberTemp[plDoc.m_intTiedNodes[TiedNodeCounter, 1]]] < plDoc.m_dbBcX2 - 0.0001)
                                    {
                                        plDoc.m_intTiedNodes[TiedNodeCounter, 0] = 0;
                                    }
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    TiedNodeCounter = TiedNodeCounter + 1;
                }
            }

            // Translates positive layer-order positions into final node numbers; zero entries stay
            // zero.
            for (i = 0; i < plDoc.m_intNumTiedNodes; i++)
            {
                if (plDoc.m_intTiedNodes[i, 0] > 0)
                {
                    plDoc.m_intTiedNodes[i, 0] = Bc_NodeNumberTemp[plDoc.m_intTiedNodes[i, 0]];
                }
                if (plDoc.m_intTiedNodes[i, 1] > 0)
                {
                    plDoc.m_intTiedNodes[i, 1] = Bc_NodeNumberTemp[plDoc.m_intTiedNodes[i, 1]];
                }
            }

            // create 2D node slices
            plDoc.m_intNumOf2DViewSlices = new int[3];
            // The number of 2D view slices depends on symmetry: 3 across a halved direction and 5
            // otherwise, with one vertical slice per node level.
            if (plDoc.m_intMeshScale == 2)
            {
                plDoc.m_intNumOf2DViewSlices[0] = 3;
            }
            else
            {
                plDoc.m_intNumOf2DViewSlices[0] = 5;
            }
            if (plDoc.m_intMeshScale == 0)
            {
                plDoc.m_intNumOf2DViewSlices[1] = 5;
            }
            else
            {
                plDoc.m_intNumOf2DViewSlices[1] = 3;
            }
            plDoc.m_intNumOf2DViewSlices[2] = plDoc.m_NumLayers + 1;

            plDoc.m_db2DViewSlices = new double[3, plDoc.m_intNumOf2DViewSlices[2]];
            // Beam nodes are numbered after all soil nodes, as BeamCounter + 1 + m_TotalNumNodes.
            plDoc.m_TotalNumNodes = plDoc.m_TotalNumNodesUptoSurface;

            // create beam nodes for piles
            // create nodes around single pile----------------
            int BeamCounter = 0;
            int PileRigidLinkCounter = 0;
            // The first pass records the soil node at level k - 1 in columns 2 to
            // m_NumLinksPerLayer + 1, which form the first ring around the axis, as the second end
            // of each rigid link for every level up to the surface.
            for (k = plDoc.m_PileStartLayer; k <= plDoc.m_NumLayers + 1; k++)
            {
                for (i = 0; i < plDoc.m_NumLinksPerLayer; i++)
                {
                    plDoc.m_EleRigidLink[PileRigidLinkCounter, 1] = k + (i + 1) * (plDoc.m_NumLayers + 1);

                    if (plDoc.m_blNoSolidElementForPile)
                    {
                        plDoc.m_EleRigidLink[PileRigidLinkCounter, 1] = plDoc.m_EleRigidLink[PileRigidLinkCounter, 1] - NumPileNodesSeg;
                    }
                    PileRigidLinkCounter = PileRigidLinkCounter + 1;
                }
            }

            int BeamCounter3 = 0;
            int PileTiedCounter = 0;

            PileRigidLinkCounter = 0;
            double Distance;
            int PlotIndex;
            int NodeShift = plDoc.m_blNoSolidElementForPile ? NumPileNodesSeg : 0;
            // The second pass creates one beam node at each ring node for every level and ties it
            // to that soil node. It also stores the horizontal unit vector from the axis to that
            // node; for example, a node at (0.3, 0.4) gives (0.6, 0.8). The link entry 1 points at
            // the new beam node.
            for (k = plDoc.m_PileStartLayer; k <= plDoc.m_NumLayers + 1; k++)
            {
                for (i = 0; i < plDoc.m_NumLinksPerLayer; i++)
                {
                    PlotIndex = k + (i + 1) * (plDoc.m_NumLayers + 1) - NodeShift;
                    plDoc.m_BeamCoor[BeamCounter, 0] = plDoc.m_X[PlotIndex];
                    plDoc.m_BeamCoor[BeamCounter, 1] = plDoc.m_Y[PlotIndex];
                    plDoc.m_BeamCoor[BeamCounter, 2] = plDoc.m_Z[PlotIndex];

                    plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = PlotIndex;// original relative number
                    plDoc.m_intSoilNodesAtPileEdge[PileTiedCounter] = PlotIndex;
                    Distance = Math.Sqrt(plDoc.m_X[PlotIndex] * plDoc.m_X[PlotIndex] + plDoc.m_Y[PlotIndex] * plDoc.m_Y[PlotIndex]);
                    plDoc.m_dbSoilDispAtPileEdge[PileTiedCounter, 0] = plDoc.m_X[PlotIndex] / Distance;
                    plDoc.m_dbSoilDispAtPileEdge[PileTiedCounter, 1] = plDoc.m_Y[PlotIndex] / Distance;
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 1] = BeamCounter + 1 + plDoc.m_TotalNumNodes;
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 2] = 1;
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 3] = 1;
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 4] = 1;

                    plDoc.m_EleRigidLinkNew[PileRigidLinkCounter, 1] = BeamCounter;

                    // Half and quarter meshes give the two end links of the open ring a factor of
                    // 2; a full ring has no ends, so its links stay at 1.
                    if (i == 0 || i == plDoc.m_NumLinksPerLayer - 1)
                    {
                        if (plDoc.m_intMeshScale == 1)
                            plDoc.m_dbLinkMeshFactor[PileRigidLinkCounter] = 2;
                        else if (plDoc.m_intMeshScale == 2)
                            plDoc.m_dbLinkMeshFactor[PileRigidLinkCounter] = 2;
                    }

                    PileRigidLinkCounter = PileRigidLinkCounter + 1;
                    BeamCounter = BeamCounter + 1;
                    PileTiedCounter = PileTiedCounter + 1;
                }

                // Each further ring, up to ModiControl, lies m_NumLinksPerLayer columns farther
                // on. Its links run from the matching beam node one ring back (BeamCounter -
                // m_NumLinksPerLayer) to the new node, so the rings are chained.
                if (ModiControl > 0)
                {
                    for (m = 0; m < ModiControl; m++)
                    {
                        for (i = 0; i < plDoc.m_NumLinksPerLayer; i++)
                        {
                            PlotIndex = k + (i + 1) * (plDoc.m_NumLayers + 1) + (m + 1) * plDoc.m_NumLinksPerLayer * (plDoc.m_NumLayers + 1) - NodeShift;
                            plDoc.m_BeamCoor[BeamCounter, 0] = plDoc.m_X[PlotIndex];
                            plDoc.m_BeamCoor[BeamCounter, 1] = plDoc.m_Y[PlotIndex];
                            plDoc.m_BeamCoor[BeamCounter, 2] = plDoc.m_Z[PlotIndex];

                            plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = PlotIndex; // original relative number
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 1] = BeamCounter + 1 + plDoc.m_TotalNumNodes;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 2] = 1;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 3] = 1;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 4] = 1;

                            plDoc.m_EleRigidLinkNew[PileRigidLinkCounter, 1] = BeamCounter;
                            plDoc.m_EleRigidLinkNew[PileRigidLinkCounter, 0] = BeamCounter - plDoc.m_NumLinksPerLayer;

                            PileRigidLinkCounter = PileRigidLinkCounter + 1;
                            BeamCounter = BeamCounter + 1;
                            PileTiedCounter = PileTiedCounter + 1;
                        }
                    }
                }

                if (plDoc.m_intElement94 == 1)
                {
                    // add new nodes
                    for (i = 0; i < DividingFactor; i++)
                    {
                        // Element type 1 adds a beam node halfway between neighbouring ring nodes
                        // at the same height. In a full mesh the last one wraps back to the first
                        // column. These nodes have no soil partner, so their soil entry is -1.
                        PlotIndex = k + (i + 1) * (plDoc.m_NumLayers + 1) - NodeShift;
                        int PlotIndex2 = k + (i + 2) * (plDoc.m_NumLayers + 1) - NodeShift;
                        if (plDoc.m_intMeshScale == 0 && i == DividingFactor - 1)
                        {
                            PlotIndex2 = k + (plDoc.m_NumLayers + 1) - NodeShift;
                        }

                        plDoc.m_BeamCoor[BeamCounter, 0] = (plDoc.m_X[PlotIndex] + plDoc.m_X[PlotIndex2]) / 2;
                        plDoc.m_BeamCoor[BeamCounter, 1] = (plDoc.m_Y[PlotIndex] + plDoc.m_Y[PlotIndex2]) / 2;
                        plDoc.m_BeamCoor[BeamCounter, 2] = plDoc.m_Z[PlotIndex];

                        plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = -1;  // original relative number
                        plDoc.m_intTiedPileNodes[PileTiedCounter, 1] = BeamCounter + 1 + plDoc.m_TotalNumNodes;
                        plDoc.m_intTiedPileNodes[PileTiedCounter, 2] = 1;
                        plDoc.m_intTiedPileNodes[PileTiedCounter, 3] = 1;
                        plDoc.m_intTiedPileNodes[PileTiedCounter, 4] = 1;

                        plDoc.m_EleRigidLinkNew[PileRigidLinkCounter, 1] = BeamCounter;
                        PileRigidLinkCounter = PileRigidLinkCounter + 1;

                        BeamCounter = BeamCounter + 1;
                        PileTiedCounter = PileTiedCounter + 1;
                    }

                    // ---create intermediate nodes for piles
                    if (plDoc.m_intElement94 == 1 && k <= plDoc.m_NumLayers)
                    {
                        // Adds mid-height beam nodes between this level and the next one up in the
                        // same column, using PlotIndex + 1. The top level has none above it.
                        for (i = 0; i < plDoc.m_NumLinksPerLayer; i++)
                        {
                            PlotIndex = k + (i + 1) * (plDoc.m_NumLayers + 1) - NodeShift;

                            plDoc.m_BeamCoor[BeamCounter, 0] = plDoc.m_X[PlotIndex];
                            plDoc.m_BeamCoor[BeamCounter, 1] = plDoc.m_Y[PlotIndex];
                            plDoc.m_BeamCoor[BeamCounter, 2] = (plDoc.m_Z[PlotIndex] + plDoc.m_Z[PlotIndex + 1]) / 2;

                            plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = -1;  // original relative number
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 1] = BeamCounter + 1 + plDoc.m_TotalNumNodes;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 2] = 1;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 3] = 1;
                            plDoc.m_intTiedPileNodes[PileTiedCounter, 4] = 1;

                            plDoc.m_EleRigidLinkNew[PileRigidLinkCounter, 1] = BeamCounter;

                            PileRigidLinkCounter = PileRigidLinkCounter + 1;
                            BeamCounter = BeamCounter + 1;
                            PileTiedCounter = PileTiedCounter + 1;
                        }
                    }
                }
            }

            // soilLayerIndex walks the m_EleRigidLinkNew rows again, this time filling entry 0
            // with the axis beam node at the matching height.
            int soilLayerIndex = 0;

            // Creates the pile axis nodes at x = y = 0, NumLinksVertical + 1 of them. With element
            // type 1, odd i are mid-height nodes and i / 2 gives the level. For example, i = 3
            // lies halfway between levels m_PileStartLayer and m_PileStartLayer + 1.
            for (i = 0; i <= NumLinksVertical; i++)
            {
                PlotIndex = i + plDoc.m_PileStartLayer;
                if (plDoc.m_intElement94 == 1)
                {
                    PlotIndex = i / 2 + plDoc.m_PileStartLayer;
                }

                plDoc.m_BeamCoor[BeamCounter, 0] = 0;
                plDoc.m_BeamCoor[BeamCounter, 1] = 0;
                if (plDoc.m_intElement94 == 1 && i % 2 == 1)
                {
                    plDoc.m_BeamCoor[BeamCounter, 2] = (Height[i / 2 + plDoc.m_PileStartLayer - 1] + Height[i / 2 + 1 + plDoc.m_PileStartLayer - 1]) / 2 - Height[plDoc.m_NumLayers];
                }
                else
                {
                    plDoc.m_BeamCoor[BeamCounter, 2] = Height[PlotIndex - 1] - Height[plDoc.m_NumLayers];
                }

                // The last axis node is the one at ground level. Its index is kept so the
                // above-ground nodes can be stacked on it.
                if (i == NumLinksVertical)
                {
                    BeamCounter3 = BeamCounter;
                }
                if (plDoc.m_intElement94 == 1 && i % 2 == 1)
                {
                    // m_dbPileNodeHeights is measured from Height[m_PileStartLayer - 1], the pile
                    // start level, rather than from the surface.
                    plDoc.m_dbPileNodeHeights[i] = (Height[i / 2 + plDoc.m_PileStartLayer - 1] + Height[i / 2 + 1 + plDoc.m_PileStartLayer - 1]) / 2 - Height[plDoc.m_PileStartLayer - 1];
                }
                else
                {
                    plDoc.m_dbPileNodeHeights[i] = Height[PlotIndex - 1] - Height[plDoc.m_PileStartLayer - 1];
                }

                if (i < NumLinksVertical)
                {
                    // Each pile element joins two consecutive axis nodes. The tied soil node
                    // recorded for it is PlotIndex, a level number in the axis column.
                    plDoc.m_intPileEles[i, 0] = BeamCounter;
                    plDoc.m_intPileEles[i, 1] = BeamCounter + 1;
                    plDoc.m_intTiedSoilNodes[i] = PlotIndex;
                }

                if (plDoc.m_intElement94 == 1 && i % 2 == 1)
                {
                    // Mid-height axis nodes are not tied to a soil node.
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = -1;    // used for central beam element fix
                }
                else
                {
                    plDoc.m_intTiedPileNodes[PileTiedCounter, 0] = PlotIndex;
                }

                plDoc.m_intTiedPileNodes[PileTiedCounter, 1] = BeamCounter + 1 + plDoc.m_TotalNumNodes;
                plDoc.m_intTiedPileNodes[PileTiedCounter, 2] = 1;
                plDoc.m_intTiedPileNodes[PileTiedCounter, 3] = 1;
                plDoc.m_intTiedPileNodes[PileTiedCounter, 4] = 1;

                // The ring links at this height start at the axis node. The rows for the extra
                // ModiControl rings are skipped, because their first ends were already set in the
                // second pass. On even i with element type 1, the mid-edge links also start at
                // this axis node.
                for (j = 0; j < plDoc.m_NumLinksPerLayer; j++)
                {
                    plDoc.m_EleRigidLinkNew[soilLayerIndex, 0] = BeamCounter;
                    soilLayerIndex = soilLayerIndex + 1;
                }

                if (ModiControl > 0)
                {
                    for (m = 0; m < ModiControl; m++)
                    {
                        for (j = 0; j < plDoc.m_NumLinksPerLayer; j++)
                        {
                            soilLayerIndex = soilLayerIndex + 1;
                        }
                    }
                }


                if (plDoc.m_intElement94 == 1 && i % 2 == 0)
                {
                    for (j = 0; j < DividingFactor; j++)
                    {
                        plDoc.m_EleRigidLinkNew[soilLayerIndex, 0] = BeamCounter;
                        soilLayerIndex = soilLayerIndex + 1;
                    }

                }

                BeamCounter = BeamCounter + 1;
                PileTiedCounter = PileTiedCounter + 1;
            }

            if (plDoc.m_dbPileHeightAboveSurface > 0)
            {
                // Above-ground elements have equal lengths. For example, 2.0 above the surface
                // with 4 elements gives intermediate nodes at +0.5, +1.0 and +1.5 above the
                // surface node and the top node at +2.0. Lengths under 1e-5 ask the user whether
                // to continue.
                double ElementLength = plDoc.m_dbPileHeightAboveSurface / m_numPileElesAboveSurface;
                if (ElementLength < 1e-5)
                {
                    string units = "m";
                    if (plDoc.m_intUnit == 1) units = "ft";
                    string warningText = "Too many pile elements above ground surface! Do you want to continue? \n Pile element length = " + string.Format("{0:g}", ElementLength) + " " + units + ".";
                    System.Windows.MessageBoxResult Warning = MessageBox.Show(warningText, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (Warning == MessageBoxResult.No) return false;
                }
                int AboveGroundCounter = NumLinksVertical;
                double htempValue = 0;
                if (m_numPileElesAboveSurface > 1)
                {
                    for (i = 0; i < m_numPileElesAboveSurface - 1; i++)
                    {
                        htempValue = htempValue + ElementLength;
                        plDoc.m_BeamCoor[BeamCounter, 0] = plDoc.m_BeamCoor[BeamCounter3, 0];
                        plDoc.m_BeamCoor[BeamCounter, 1] = plDoc.m_BeamCoor[BeamCounter3, 1];
                        plDoc.m_BeamCoor[BeamCounter, 2] = plDoc.m_BeamCoor[BeamCounter3, 2] + htempValue;

                        // Above-ground elements continue the pile element numbering after
                        // NumLinksVertical. Each one records the same tied soil node,
                        // NumLinksVertical + m_PileStartLayer.
                        plDoc.m_intPileEles[AboveGroundCounter, 0] = BeamCounter - 1;
                        plDoc.m_intPileEles[AboveGroundCounter, 1] = BeamCounter;
                        plDoc.m_dbPileNodeHeights[AboveGroundCounter + 1] = plDoc.m_BeamCoor[BeamCounter, 2] - plDoc.m_Z[plDoc.m_PileStartLayer];
                        plDoc.m_intTiedSoilNodes[AboveGroundCounter] = NumLinksVertical + plDoc.m_PileStartLayer;
                        AboveGroundCounter = AboveGroundCounter + 1;
                        BeamCounter = BeamCounter + 1;
                    }
                }

                plDoc.m_BeamCoor[BeamCounter, 0] = plDoc.m_BeamCoor[BeamCounter3, 0];
                plDoc.m_BeamCoor[BeamCounter, 1] = plDoc.m_BeamCoor[BeamCounter3, 1];
                plDoc.m_BeamCoor[BeamCounter, 2] = plDoc.m_BeamCoor[BeamCounter3, 2] + plDoc.m_dbPileHeightAboveSurface;

                plDoc.m_intPileEles[AboveGroundCounter, 0] = BeamCounter - 1;
                plDoc.m_intPileEles[AboveGroundCounter, 1] = BeamCounter;
                plDoc.m_dbPileNodeHeights[AboveGroundCounter + 1] = plDoc.m_BeamCoor[BeamCounter, 2] - plDoc.m_Z[plDoc.m_PileStartLayer];
                plDoc.m_intTiedSoilNodes[AboveGroundCounter] = NumLinksVertical + plDoc.m_PileStartLayer;
                BeamCounter = BeamCounter + 1;
            }

            // create load node
            plDoc.m_intPointLoadNode = BeamCounter + plDoc.m_TotalNumNodesUptoSurface;
            // BeamCounter now equals the number of beam nodes, so this is the global number of the
            // last beam node created: the pile top above ground, or the surface axis node when no
            // part stands above ground.
            plDoc.m_intPileCapCenterNode = plDoc.m_intPointLoadNode;
            // The beam-node count must match the planned total; the check is skipped for element
            // type 1.
            if (BeamCounter != plDoc.m_intNumBeamNodes && plDoc.m_intElement94 != 1)
            {
                System.Windows.MessageBox.Show("Error in creating pile nodes.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }


            // Global number of the axis node at ground level.
            plDoc.m_intPileNodeAtSurface = BeamCounter3 + 1 + plDoc.m_TotalNumNodes;
            plDoc.m_intPileNodeAtTop = plDoc.m_intPointLoadNode;

            plDoc.m_intNumLinkEles = plDoc.m_numRigidLinksInsidePile;
            plDoc.m_intLinkEles = new int[plDoc.m_intNumLinkEles, 2];
            // The link elements take both ends from the renumbered link table, with beam-node
            // indices starting at 0.
            for (i = 0; i < plDoc.m_intNumLinkEles; i++)
            {
                plDoc.m_intLinkEles[i, 0] = plDoc.m_EleRigidLinkNew[i, 0];
                plDoc.m_intLinkEles[i, 1] = plDoc.m_EleRigidLinkNew[i, 1];
            }

            // create uniaxial material
            int SoilStiffPatternIndex = plDoc.m_intSoilModulusDistributionType;
            // The number of soil materials depends on the modulus distribution: 0 gives one, 1 and
            // 2 give one per element layer, and 3 gives one per soil layer. Other values leave the
            // previous count.
            if (SoilStiffPatternIndex == 0)
            {
                plDoc.m_NumSoilMat = 1;
            }
            else if (SoilStiffPatternIndex == 1 || SoilStiffPatternIndex == 2)
            {
                plDoc.m_NumSoilMat = plDoc.m_NumLayers;
            }
            else if (SoilStiffPatternIndex == 3)
            {
                plDoc.m_NumSoilMat = plDoc.m_intNumSoilLayers;
            }

            plDoc.m_TotalNumRestrints = SoilBcCounter;
            // Copies only the restraints actually found out of the oversized per-layer buffers.
            plDoc.m_BcNode = new int[plDoc.m_TotalNumRestrints];
            plDoc.m_BcType = new int[plDoc.m_TotalNumRestrints];
            for (i = 0; i < plDoc.m_TotalNumRestrints; i++)
            {
                plDoc.m_BcNode[i] = BcNodeTemp[i];
                plDoc.m_BcType[i] = BcTypeTemp[i];
            }

            int NumPileEleNodes = 8;
            // Each pile layer has DividingFactor / 2 central wedges plus DividingFactor elements
            // per extra ring. For example, a factor of 16, ModiControl 0 and 8 pile layers give 64
            // elements, which are removed when there is no solid pile.
            int NumPileEles = (DividingFactor / 2 + ModiControl * DividingFactor) * (plDoc.m_NumLayers - plDoc.m_PileStartLayer + 1);

            // Elements per layer are the ring elements between NumSoilNodes + 2 rings, minus half
            // a ring because the centre holds wedges. A factor of 16 and 12 soil nodes gives 16 *
            // 14 - 8 = 216. The square type has one ring fewer.
            plDoc.m_NumElementsPerLayer = DividingFactor * (NumSoilNodes + 2) - DividingFactor / 2;

            if (plDoc.m_intPileType == 1)
            {
                plDoc.m_NumElementsPerLayer = DividingFactor * (NumSoilNodes + 1) - DividingFactor / 2;
            }

            plDoc.m_TotalNumElements = plDoc.m_NumElementsPerLayer * plDoc.m_NumLayers;
            // if pile and interface ele are removed,
            if (plDoc.m_blNoSolidElementForPile)
            {
                plDoc.m_TotalNumElements = plDoc.m_TotalNumElements - NumPileEles;
            }

            // Elements are numbered layer by layer from the bottom, so the top layer starts at
            // m_NumElementsPerLayer * (m_NumLayers - 1) + 1. The perpendicular table is offset by
            // an eighth of a full ring.
            plDoc.m_OutEles[0, 0] = plDoc.m_NumElementsPerLayer * (plDoc.m_NumLayers - 1) + 1;
            plDoc.m_OutEles2[0, 0] = plDoc.m_NumElementsPerLayer * (plDoc.m_NumLayers - 1) + 1 + NumPileNodesPerDivister / 4 / 2;

            int DividingFactorTemp;
            // Moving outward, the first step skips the DividingFactor / 2 wedges, each later step
            // skips one full ring, and the last location repeats the previous element.
            for (i = 1; i <= (plDoc.m_NumOutLocations - 1) / 2; i++)
            {
                if (i == (plDoc.m_NumOutLocations - 1) / 2)
                {
                    DividingFactorTemp = 0;
                }
                else if (i == 1)
                {
                    DividingFactorTemp = DividingFactor / 2;
                }
                else
                {
                    DividingFactorTemp = DividingFactor;
                }
                plDoc.m_OutEles[i, 0] = plDoc.m_OutEles[i - 1, 0] + DividingFactorTemp;
                plDoc.m_OutEles2[i, 0] = plDoc.m_OutEles[i, 0] + NumPileNodesPerDivister / 4;
                if (plDoc.m_intMeshScale == 2)
                {
                    plDoc.m_OutEles2[i, 0] = plDoc.m_OutEles2[i, 0] - 1;
                }
            }
            // Locations on the opposite side are offset from the first half by half a ring minus
            // one. Half and quarter meshes have no opposite perpendicular location, so those
            // entries get -1.
            for (i = 1; i <= (plDoc.m_NumOutLocations - 1) / 2; i++)
            {
                if (i == 1)
                {
                    DividingFactorTemp = NumPileNodesPerDivister / 2 / 2 - 1;
                }
                else
                {
                    DividingFactorTemp = NumPileNodesPerDivister / 2 - 1;
                }
                plDoc.m_OutEles[i + (plDoc.m_NumOutLocations - 1) / 2, 0] = plDoc.m_OutEles[i - 1, 0] + DividingFactorTemp;
                if (plDoc.m_intMeshScale == 0)
                {
                    plDoc.m_OutEles2[i + (plDoc.m_NumOutLocations - 1) / 2, 0] = plDoc.m_OutEles[i + (plDoc.m_NumOutLocations - 1) / 2, 0] + NumPileNodesPerDivister / 4;
                    if (i == 1)
                    {
                        plDoc.m_OutEles2[i + (plDoc.m_NumOutLocations - 1) / 2, 0] = plDoc.m_OutEles[i + (plDoc.m_NumOutLocations - 1) / 2, 0] + NumPileNodesPerDivister / 4 / 2;
                    }
                }
                else
                {
                    plDoc.m_OutEles2[i + (plDoc.m_NumOutLocations - 1) / 2, 0] = -1;
                }
            }

            for (i = 0; i < plDoc.m_NumOutLocations; i++)
            {
                for (j = 1; j < plDoc.m_NumOutEles; j++)
                {
                    // Each deeper output element is one layer down, m_NumElementsPerLayer lower.
                    plDoc.m_OutEles[i, j] = plDoc.m_OutEles[i, j - 1] - plDoc.m_NumElementsPerLayer;
                    plDoc.m_OutEles2[i, j] = plDoc.m_OutEles2[i, j - 1] - plDoc.m_NumElementsPerLayer;
                }
            }

            // Expected number of pile elements in the top layer; the final check compares the
            // counter against it.
            plDoc.m_intNumPileElementsAtGroundSurface = (plDoc.m_intNumLayersInsidePile - 1) * DividingFactor + DividingFactor / 2;
            plDoc.m_intPileelementsAtGroundSurface = new int[plDoc.m_intNumPileElementsAtGroundSurface];
            int PileAtSurfaceCounter = 0;

            plDoc.m_intSoilElementsAtGroundSurface = new int[plDoc.m_NumElementsPerLayer];
            int SoilAtSurfaceCounter = 0;



            // m_Mat is the material used for the analysis, m_MatTemp marks pile elements with 101,
            // and m_MatPerm keeps the underlying soil layer number.
            plDoc.m_Mat = new int[plDoc.m_TotalNumElements];
            plDoc.m_MatTemp = new int[plDoc.m_TotalNumElements];
            plDoc.m_MatPerm = new int[plDoc.m_TotalNumElements];
            plDoc.m_Ele = new int[plDoc.m_TotalNumElements, NumPileEleNodes];

            // Piled Raft
            double Tol = 1e-6;
            // The piled-raft region is a box around the pile, extended by the raft soil extents.
            // In quarter and half meshes the box starts at the symmetry plane.
            double DD = 0, HH = 0;
            double minX = 0; double maxX = 0; double minY = 0; double maxY = 0;
            if (plDoc.m_blEnablePiledRaft && !plDoc.m_blRemovePileAndRigidLinks)
            {
                DD = m_dbPileDiameter;
                HH = m_dbPileDiameter;
                minX = -DD / 2 - plDoc.m_dbPiledRaftSoilLongExtent;
                maxX = DD / 2 + plDoc.m_dbPiledRaftSoilLongExtent;
                minY = -HH / 2 - plDoc.m_dbPiledRaftSoilTranExtent;
                maxY = HH / 2 + plDoc.m_dbPiledRaftSoilTranExtent;
                if (plDoc.m_intMeshScale == 2)
                {
                    minX = 0;
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    minY = 0;
                }
            }

            int LayerIncreNum;
            int[] EleNodeCounter = new int[8];
            int tempControl;
            int SoilLayerCounter = 0;
            int SoilCounter = 0;
            // For each layer, the first loop builds DividingFactor / 2 wedge elements around the
            // axis. Each one uses the axis node and three consecutive ring nodes, i, i + 1 and i +
            // 2, as its base. The top four nodes are the same positions one layer up. All indices
            // are layer-order positions mapped through Bc_NodeNumberTemp.
            for (j = 0; j < plDoc.m_NumLayers; j++)
            {
                LayerIncreNum = j * NumNodesPerLayer + 1;
                for (i = 1; i < DividingFactor; i += 2)
                {
                    EleNodeCounter[0] = LayerIncreNum;
                    EleNodeCounter[1] = LayerIncreNum + i;
                    EleNodeCounter[2] = LayerIncreNum + i + 1;
                    EleNodeCounter[3] = LayerIncreNum + i + 2;
                    // In a full mesh the last wedge closes onto the first ring node instead of
                    // running past the ring.
                    if (i == NumPileNodesPerDivister - 1 && plDoc.m_intMeshScale == 0)
                    {
                        EleNodeCounter[3] = LayerIncreNum + 1;
                    }

                    for (k = 0; k < 4; k++)
                    {
                        EleNodeCounter[4 + k] = EleNodeCounter[k] + NumNodesPerLayer;
                    }

                    plDoc.m_MatTemp[SoilCounter] = 1;
                    plDoc.m_MatPerm[SoilCounter] = 1;
                    // define materials
                    if (j >= (plDoc.m_PileStartLayer - 1))  // for pile
                    {
                        // Skipping before SoilCounter advances leaves no empty element slot, which
                        // matches the reduced element total.
                        if (plDoc.m_blNoSolidElementForPile)
                        {
                            continue;
                        }
                        else
                        {
                            // Pile elements get code 101 when the pile zone is enabled. Otherwise
                            // m_Mat takes the soil layer number, which counts down as LayerBreaks
                            // are passed: with 3 soil layers the counter goes 0, 1 and so on,
                            // giving 3, 2 and so on. The counter is shared with every later
                            // element.
                            plDoc.m_Mat[SoilCounter] = 101;
                            plDoc.m_MatTemp[SoilCounter] = 101;

                            // define soil element properties under pile zone
                            if (!plDoc.m_blEnablePileZone)
                            {
                                plDoc.m_Mat[SoilCounter] = 1;
                                if (plDoc.m_intNumSoilLayers >= 2)
                                {
                                    if (j >= LayerBreaks[SoilLayerCounter])
                                    {
                                        SoilLayerCounter = SoilLayerCounter + 1;
                                    }

                                    plDoc.m_Mat[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                                }
                            }

                            if (j >= LayerBreaks[SoilLayerCounter])
                            {
                                SoilLayerCounter = SoilLayerCounter + 1;
                            }

                            plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                            // When the top soil layer is to match the soil, pile-zone elements in
                            // that layer use material 1.
                            if (plDoc.m_blEnablePileZone && plDoc.m_blTopLayerSameAsSoil_PileZone && plDoc.m_MatPerm[SoilCounter] == 1)
                            {
                                plDoc.m_Mat[SoilCounter] = 1;
                            }
                        }
                    }
                    else // no pile elements
                    {
                        plDoc.m_Mat[SoilCounter] = 1;
                        plDoc.m_MatPerm[SoilCounter] = 1;
                        if (plDoc.m_intNumSoilLayers >= 2)
                        {
                            if (j >= LayerBreaks[SoilLayerCounter])
                            {
                                SoilLayerCounter = SoilLayerCounter + 1;
                            }

                            plDoc.m_Mat[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                            plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                        }
                    }

                    //define pile elements at surface
                    if (j == plDoc.m_NumLayers - 1)
                    {
                        plDoc.m_intPileelementsAtGroundSurface[PileAtSurfaceCounter] = SoilCounter + 1;

                        PileAtSurfaceCounter = PileAtSurfaceCounter + 1;
                    }

                    if (j == plDoc.m_NumLayers - 1)
                    {
                        // Every element of the top layer is recorded as a surface element, using
                        // 1-based element numbers.
                        plDoc.m_intSoilElementsAtGroundSurface[SoilAtSurfaceCounter++] = SoilCounter + 1;
                    }

                    for (k = 0; k < 8; k++)
                    {
                        plDoc.m_Ele[SoilCounter, k] = Bc_NodeNumberTemp[EleNodeCounter[k]];
                    }

                    // create newly defined material

                    if (plDoc.m_blEnablePiledRaft && !plDoc.m_blRemovePileAndRigidLinks && plDoc.m_Mat[SoilCounter] >= 1 && plDoc.m_Mat[SoilCounter] <= 100)
                    {
                        // Piled raft: an element becomes 104 only when all 8 of its nodes lie
                        // within m_dbPileDiameter plus the extent of the axis (circular pile) or
                        // inside the box (square pile), and no deeper than the pile height below
                        // the surface, within Tol.
                        if (plDoc.m_intPileType == 0)
                        {
                            tempControl = 0;
                            for (k = 0; k < 8; k++)
                            {
                                int indexX = plDoc.m_Ele[SoilCounter, k];
                                temp = Math.Sqrt(plDoc.m_X[indexX] * plDoc.m_X[indexX] + plDoc.m_Y[indexX] * plDoc.m_Y[indexX]);
                                if (temp <= m_dbPileDiameter + plDoc.m_dbPiledRaftSoilLongExtent && plDoc.m_Z[indexX] >= -plDoc.m_dbPileHeightBelowSurface - Tol)
                                {
                                    tempControl = tempControl + 1;
                                }
                            }
                            if (tempControl >= 8)
                            {
                                plDoc.m_Mat[SoilCounter] = 104; // Piled raft layer
                            }
                        }
                        else
                        {
                            tempControl = 0;
                            for (k = 0; k < 8; k++)
                            {
                                int indexX = plDoc.m_Ele[SoilCounter, k];
                                if (plDoc.m_X[indexX] >= minX - Tol && plDoc.m_X[indexX] <= maxX + Tol &&
                                    plDoc.m_Y[indexX] >= minY - Tol && plDoc.m_Y[indexX] <= maxY + Tol &&
                                    plDoc.m_Z[indexX] >= -plDoc.m_dbPileHeightBelowSurface - Tol)
                                {
                                    tempControl = tempControl + 1;
                                }
                            }

                            if (tempControl >= 8)
                            {
                                plDoc.m_Mat[SoilCounter] = 104; // Piled raft layer
                            }
                        }
                    }

                    SoilCounter = SoilCounter + 1;

                }

                // The ring loop builds DividingFactor elements between ring s and ring s + 1. Ring
                // s starts DividingFactor2 positions after ring s - 1. The square type stops one
                // ring earlier.
                for (s = 0; s <= NumSoilNodes; s++)
                {
                    if (plDoc.m_intPileType == 1 && s == NumSoilNodes)
                    {
                        break;
                    }

                    for (i = 1; i <= DividingFactor; i++)
                    {
                        EleNodeCounter[0] = LayerIncreNum + i + s * DividingFactor2;
                        EleNodeCounter[1] = LayerIncreNum + i + (s + 1) * DividingFactor2;
                        EleNodeCounter[2] = EleNodeCounter[1] + 1;
                        EleNodeCounter[3] = EleNodeCounter[0] + 1;
                        // In a full mesh the last element of each ring joins back to the first
                        // node of the same two rings.
                        if (i == NumPileNodesPerDivister)
                        {
                            EleNodeCounter[2] = LayerIncreNum + 1 + (s + 1) * DividingFactor2;
                            EleNodeCounter[3] = LayerIncreNum + 1 + s * DividingFactor2;
                        }

                        EleNodeCounter[4] = EleNodeCounter[0] + NumNodesPerLayer;
                        EleNodeCounter[5] = EleNodeCounter[1] + NumNodesPerLayer;
                        EleNodeCounter[6] = EleNodeCounter[2] + NumNodesPerLayer;
                        EleNodeCounter[7] = EleNodeCounter[3] + NumNodesPerLayer;
                        //define materials
                        if (j >= plDoc.m_PileStartLayer - 1 && s < ModiControl)
                        {
                            if (plDoc.m_blNoSolidElementForPile)
                            {
                                continue;
                            }
                            else
                            {
                                // Rings with s below ModiControl are solid pile (101). The
                                // interface ring (s = m_intNumLayersInsidePile - 1 when n is 1)
                                // gets 102, and rings in the outermost zone get 103. Each of these
                                // applies only from the pile start layer upward, and each can fall
                                // back to 1 in the top soil layer when its option asks for that.
                                plDoc.m_Mat[SoilCounter] = 101;
                                plDoc.m_MatTemp[SoilCounter] = 101;

                                // define soil element properties under pile zone
                                if (!plDoc.m_blEnablePileZone)
                                {
                                    plDoc.m_Mat[SoilCounter] = 1;
                                    if (plDoc.m_intNumSoilLayers >= 2)
                                    {
                                        if (j >= LayerBreaks[SoilLayerCounter])
                                        {
                                            SoilLayerCounter = SoilLayerCounter + 1;
                                        }

                                        plDoc.m_Mat[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                                    }
                                }

                                if (j >= LayerBreaks[SoilLayerCounter])
                                {
                                    SoilLayerCounter = SoilLayerCounter + 1;
                                }

                                plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                                if (plDoc.m_blEnablePileZone && plDoc.m_blTopLayerSameAsSoil_PileZone && plDoc.m_MatPerm[SoilCounter] == 1)
                                {
                                    plDoc.m_Mat[SoilCounter] = 1;
                                }
                            }
                        }
                        else if (j >= plDoc.m_PileStartLayer - 1 && s == plDoc.m_intNumLayersInsidePile - 1 && n == 1)
                        {
                            plDoc.m_Mat[SoilCounter] = 102;
                            if (j >= LayerBreaks[SoilLayerCounter])
                            {
                                SoilLayerCounter = SoilLayerCounter + 1;
                            }

                            plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                            if (plDoc.m_blTopLayerSameAsSoil_InterfacingLayer && plDoc.m_MatPerm[SoilCounter] == 1)
                            {
                                plDoc.m_Mat[SoilCounter] = 1;
                            }
                        }
                        else if (j >= plDoc.m_PileStartLayer - 1 && s >= (NumHoriLayers - plDoc.m_intNumLayersOutermostZone) && plDoc.m_blEnableOutermostZone)
                        {
                            plDoc.m_Mat[SoilCounter] = 103;
                            if (j >= LayerBreaks[SoilLayerCounter])
                            {
                                SoilLayerCounter = SoilLayerCounter + 1;
                            }

                            plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                            if (plDoc.m_blTopLayerSameAsSoil_OutermostZone && plDoc.m_MatPerm[SoilCounter] == 1)
                            {
                                plDoc.m_Mat[SoilCounter] = 1;
                            }
                        }
                        else
                        {
                            plDoc.m_Mat[SoilCounter] = 1;
                            plDoc.m_MatPerm[SoilCounter] = 1;
                            if (plDoc.m_intNumSoilLayers >= 2)
                            {
                                if (j >= LayerBreaks[SoilLayerCounter])
                                {
                                    SoilLayerCounter = SoilLayerCounter + 1;
                                }

                                plDoc.m_Mat[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                                plDoc.m_MatPerm[SoilCounter] = plDoc.m_intNumSoilLayers - SoilLayerCounter;
                            }

                        }

                        //define pile elements at surface
                        if (j == plDoc.m_NumLayers - 1 && s < plDoc.m_intNumLayersInsidePile - 1)
                        {
                            // Only rings inside the pile count as surface pile elements here,
                            // alongside the wedges counted in the first loop.
                            plDoc.m_intPileelementsAtGroundSurface[PileAtSurfaceCounter] = SoilCounter + 1;
                            PileAtSurfaceCounter = PileAtSurfaceCounter + 1;
                        }

                        if (j == plDoc.m_NumLayers - 1)
                        {
                            plDoc.m_intSoilElementsAtGroundSurface[SoilAtSurfaceCounter++] = SoilCounter + 1;
                        }


                        for (k = 0; k < 8; k++)
                        {
                            plDoc.m_Ele[SoilCounter, k] = Bc_NodeNumberTemp[EleNodeCounter[k]];
                        }

                        if (plDoc.m_blEnablePiledRaft && !plDoc.m_blRemovePileAndRigidLinks && plDoc.m_Mat[SoilCounter] >= 1 && plDoc.m_Mat[SoilCounter] <= 100)
                        {
                            if (plDoc.m_intPileType == 0)
                            {
                                tempControl = 0;
                                for (k = 0; k < 8; k++)
                                {
                                    int indexX = plDoc.m_Ele[SoilCounter, k];
                                    temp = Math.Sqrt(plDoc.m_X[indexX] * plDoc.m_X[indexX] + plDoc.m_Y[indexX] * plDoc.m_Y[indexX]);
                                    if (temp <= m_dbPileDiameter + plDoc.m_dbPiledRaftSoilLongExtent && plDoc.m_Z[indexX] >= -plDoc.m_dbPileHeightBelowSurface - Tol)
                                    {
                                        tempControl = tempControl + 1;
                                    }
                                }
                                if (tempControl >= 8)
                                {
                                    plDoc.m_Mat[SoilCounter] = 104; // Piled raft layer
                                }
                            }
                            else
                            {
                                tempControl = 0;
                                for (k = 0; k < 8; k++)
                                {
                                    int indexX = plDoc.m_Ele[SoilCounter, k];
                                    if (plDoc.m_X[indexX] >= minX - Tol && plDoc.m_X[indexX] <= maxX + Tol &&
                                        plDoc.m_Y[indexX] >= minY - Tol && plDoc.m_Y[indexX] <= maxY + Tol &&
                                        plDoc.m_Z[indexX] >= -plDoc.m_dbPileHeightBelowSurface - Tol)
                                    {
                                        tempControl = tempControl + 1;
                                    }
                                }

                                if (tempControl >= 8)
                                {
                                    plDoc.m_Mat[SoilCounter] = 104; // Piled raft layer
                                }
                            }
                        }

                        SoilCounter = SoilCounter + 1;

                    }
                }
            }

            // applied loadings
            double[] UserValueX = null;
            // With applied location 2, the user profile of depth and factor pairs is copied for
            // interpolation.
            double[] UserValueY = null;
            if (plDoc.m_intAppliedLocation == 2)
            {
                UserValueX = new double[plDoc.m_intNumPushoverProfilePoints];
                UserValueY = new double[plDoc.m_intNumPushoverProfilePoints];
                for (i = 0; i < plDoc.m_intNumPushoverProfilePoints; i++)
                {
                    UserValueX[i] = plDoc.m_dbPushoverProfile[i, 0];
                    UserValueY[i] = plDoc.m_dbPushoverProfile[i, 1];

                }
            }

            // Load nodes lie on the x = m_dbBcX2 edge at y = 0, within the distribution length of
            // the surface and above the bottom. Each one gets a load factor interpolated at its
            // depth when a profile is used. The number found must equal m_intNumAppliedNodes.
            if (plDoc.m_intAppliedLocation == 1 || plDoc.m_intAppliedLocation == 2)
            {
                tempControl = 0;
                for (i = 0; i < plDoc.m_TotalNumNodesUptoSurface; i++)
                {
                    if (Math.Abs(plDoc.m_X[i + 1] - plDoc.m_dbBcX2) < 0.0001 && Math.Abs(plDoc.m_Y[i + 1]) < 0.0001 &&
                        Math.Abs(plDoc.m_Z[i + 1]) <= plDoc.m_dbDistributionLength + 0.0001 &&
                        Math.Abs(plDoc.m_Z[i + 1]) < Math.Abs(plDoc.m_dbBcZ2))
                    {
                        plDoc.m_intAppliedNodes[tempControl] = i + 1;
                        if (plDoc.m_intAppliedLocation == 2)
                        {
                            plDoc.m_dbAppliedNodesLoadFactor[tempControl] = Interp(UserValueX, UserValueY, Math.Abs(plDoc.m_Z[i + 1]), plDoc.m_intNumPushoverProfilePoints);
                        }
                        tempControl = tempControl + 1;
                    }
                }
                if (plDoc.m_intNumAppliedNodes != tempControl)
                {
                    System.Windows.MessageBox.Show("Error in finding distribution load.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            // A mismatch means the wedge and ring loops did not produce the expected pile elements
            // at the surface.
            if (PileAtSurfaceCounter != plDoc.m_intNumPileElementsAtGroundSurface)
            {
                System.Windows.MessageBox.Show("Error in finding pile elements at ground surface.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            return true;
        }
    }
}
