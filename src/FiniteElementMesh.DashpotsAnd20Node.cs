/*
 * Builds boundary data for a solid soil mesh stored on plDoc: per-layer lengths along horizontal
 * segments, tributary-area dashpots under one layer of elements, and quadratic (20-node) brick
 * connectivity with its midside nodes, tied-node rows and fixed-boundary rows. Either the regular
 * solid arrays or the shear-beam arrays are used, chosen by plDoc.m_blShearBeamAnalysis. When
 * plDoc.m_intElement94 is 1, CreateDashpotElements reads m_intNumnp9N and the midside columns of
 * m_intConn9N (or their shear-beam counterparts). Create20NodeElements writes those fields, so it
 * has to run first. Node tags are 1-based throughout and are turned into array rows with "tag -
 * 1".
 */
using System;
using System.Windows;

namespace OpenSeesPL
{

    public partial class FiniteElementMesh
    {
        /// <summary>
        /// Fills ExtLen with one length per layer, segment after segment. A uniform segment is
        /// split into equal parts. A graded segment is split so that each layer is the previous one
        /// divided by m_dbHoriTopLayerSize[i], and the layers still add up to the segment length.
        /// ExtLen must hold at least the sum of m_intHoriNumLayers; the array itself is only
        /// written to, never replaced.
        /// </summary>
        private void CalcExtLen2(double[] m_dbHoriLayerLength, int[] m_intHoriNumLayers, bool[] m_blHoriUniform, double[] m_dbHoriTopLayerSize, int m_intNumHoriLengths, ref double[] ExtLen)
        {

            int i, j;
            int il;
            double Dodx = 0d;
            double TempSum1;
            double TempProd1;
            double TempDodx;

            // il is the write position in ExtLen and keeps running across segments, so segment i's
            // layers follow directly after segment i-1's.
            il = 0;
            for (i = 0; i < m_intNumHoriLengths; i++)
            {
                // A segment with a single layer goes to the uniform branch even when it is flagged
                // non-uniform, since one layer just takes the whole length.
                if (!m_blHoriUniform[i] && m_intHoriNumLayers[i] > 1)
                {
                    // TempSum1 becomes 1 + 1/r + 1/r^2 + ... over m_intHoriNumLayers terms, where
                    // r is m_dbHoriTopLayerSize[i].
                    TempSum1 = 1.0;
                    TempProd1 = 1.0d;
                    for (j = 1; j < m_intHoriNumLayers[i]; j++)
                    {
                        TempProd1 /= m_dbHoriTopLayerSize[i];
                        TempSum1 += TempProd1;
                    }
                    // This gives the first layer's size. For example, length 7, 3 layers and r = 2
                    // give a sum of 1.75 and a first layer of 4, then layers 2 and 1, which add
                    // back to 7.
                    Dodx = m_dbHoriLayerLength[i] / TempSum1;
                }
                for (j = 0; j < m_intHoriNumLayers[i]; j++)
                {
                    if (!m_blHoriUniform[i] && m_intHoriNumLayers[i] > 1)
                    {
                        // The first layer keeps Dodx as computed. Each later layer divides the
                        // running Dodx by r again, so Dodx always holds the last layer written.
                        if (j == 0)
                        {
                            TempDodx = Dodx;
                        }
                        else
                        {
                            TempDodx = Dodx / m_dbHoriTopLayerSize[i];
                            Dodx /= m_dbHoriTopLayerSize[i];
                        }
                    }
                    else
                    {
                        // It's uniform
                        TempDodx = m_dbHoriLayerLength[i] / m_intHoriNumLayers[i];
                    }
                    // For the uniform case, length 6 with 3 layers writes 2, 2, 2. A segment with
                    // zero layers writes nothing and does no division.
                    ExtLen[il] = TempDodx;
                    il++;
                }
            }
        }

        /// <summary>
        /// Gives each node on the nodes 0-3 face of the first NumElementsPerLayer elements a
        /// dashpot whose area is the node's share of the adjoining faces. Each dashpot gets two new
        /// node tags after every existing tag, and the node's coordinates are copied. The results
        /// go to the m_intBaseDashpotEles, m_dbBaseDashpotArea and m_dbDashpotNodesCoor fields. The
        /// method always returns true.
        /// </summary>
        public bool CreateDashpotElements()
        {
            // Create the dashpot elements
            int i, j, k, m;
            int NumNodes;
            int NumElements;
            double[,] icoor;
            int[,] icon;
            double[,] idbcoor9n;
            int[,] iicon9n;
            int[] mattemp;
            int NumElementsPerLayer;

            // ***********  DASHPOT Boundary conditions ***************
            // ***************************************************

            if (!plDoc.m_blShearBeamAnalysis)
            {
                NumNodes = plDoc.m_intNumnp;
                NumElements = plDoc.m_intNumel;
                icoor = plDoc.m_dbCoor;
                icon = plDoc.m_intConn;
                idbcoor9n = plDoc.m_dbCoor9N;
                iicon9n = plDoc.m_intConn9N;
                mattemp = plDoc.m_MatTemp;
                NumElementsPerLayer = plDoc.m_NumElementsPerLayer;
            }
            else
            {
                // In shear-beam mode only one element is walked, and the node and element counts
                // come from the lengths of the shear-beam arrays.
                NumNodes = plDoc.m_dbShearBeamCoor.GetLength(0);
                NumElements = plDoc.m_intShearBeamConn.GetLength(0);
                icoor = plDoc.m_dbShearBeamCoor;
                icon = plDoc.m_intShearBeamConn;
                idbcoor9n = plDoc.m_dbShearBeamCoor9N;
                iicon9n = plDoc.m_intShearBeamConn9N;
                mattemp = plDoc.m_intShearBeamMatTemp;
                NumElementsPerLayer = 1;
            }

            // OK, here is where we make the dashpot elements
            int NumDashpotEles;
            int NumDashpotNodes4N;
            int[,] Dashpot;
            double[] DashpotArea;
            double[,] DashpotCoor;
            int[] elenode;
            double[] length;

            var Node = new int[3];
            var x = new double[3];
            var y = new double[3];
            double[] TempLen = new double[3];
            double TotalLength, TotalArea, t1, s2;
            double DashpotArea2;
            double AreaFactor;
            int check1;

            // NumOrigNodes stays as the count of the chosen mesh. It later decides whether a tag
            // reads its coordinates from the corner table or the midside table. NumNodes is
            // widened so it covers every tag that can appear.
            int NumOrigNodes = NumNodes;
            NumNodes = plDoc.m_intNumnp;
            // With m_intElement94 set, midside-node tags can appear, so they need room in elenode
            // and length.
            if (plDoc.m_intElement94 == 1)
            {
                if (plDoc.m_blShearBeamAnalysis)
                {
                    NumNodes += plDoc.m_dbShearBeamCoor9N.GetLength(0);
                }
                else
                {
                    NumNodes += plDoc.m_intNumnp9N;
                }
            }
            // Both arrays are indexed by tag - 1. elenode marks used nodes with their own tag, and
            // length adds up tributary area for each node.
            elenode = new int[NumNodes];
            length = new double[NumNodes];
            for (k = 0; k < NumElementsPerLayer; k++)
            {
                for (i = 0; i < 3; i++)
                {
                    Node[i] = icon[k, i];
                    x[i] = icoor[Node[i] - 1, 0];
                    y[i] = icoor[Node[i] - 1, 1];
                }
                // These are the three side lengths of triangle 0-1-2, using only x and y. Heron's
                // formula below turns them into its plan area.
                TempLen[0] = Math.Sqrt((x[1] - x[0]) * (x[1] - x[0]) + (y[1] - y[0]) * (y[1] - y[0]));
                TempLen[1] = Math.Sqrt((x[2] - x[1]) * (x[2] - x[1]) + (y[2] - y[1]) * (y[2] - y[1]));
                TempLen[2] = Math.Sqrt((x[2] - x[0]) * (x[2] - x[0]) + (y[2] - y[0]) * (y[2] - y[0]));
                TotalLength = (TempLen[0] + TempLen[1] + TempLen[2]) / 2d;
                TotalArea = Math.Sqrt(TotalLength * (TotalLength - TempLen[0]) * (TotalLength - TempLen[1]) * (TotalLength - TempLen[2]));
                // The loop picks nodes 2, 3 and 0 (i = 4 wraps to 0), giving the second triangle
                // of the quadrilateral face.
                for (i = 2; i <= 4; i++)
                {
                    if (i == 4)
                    {
                        m = 0;
                    }
                    else
                    {
                        m = i;
                    }
                    Node[i - 2] = icon[k, m];
                    x[i - 2] = icoor[Node[i - 2] - 1, 0];
                    y[i - 2] = icoor[Node[i - 2] - 1, 1];
                }
                TempLen[0] = Math.Sqrt((x[1] - x[0]) * (x[1] - x[0]) + (y[1] - y[0]) * (y[1] - y[0]));
                TempLen[1] = Math.Sqrt((x[2] - x[1]) * (x[2] - x[1]) + (y[2] - y[1]) * (y[2] - y[1]));
                TempLen[2] = Math.Sqrt((x[2] - x[0]) * (x[2] - x[0]) + (y[2] - y[0]) * (y[2] - y[0]));
                t1 = (TempLen[0] + TempLen[1] + TempLen[2]) / 2d;
                s2 = Math.Sqrt(t1 * (t1 - TempLen[0]) * (t1 - TempLen[1]) * (t1 - TempLen[2]));
                // The two triangles add up to the face area. For a unit square with corners (0,0),
                // (1,0), (1,1) and (0,1), each triangle is 0.5 and the total is 1.
                DashpotArea2 = TotalArea + s2;
                // The area is split over 4 corner nodes (0.25 each), or over 4 corners plus 4
                // midside nodes (0.125 each), so each face always hands out its whole area.
                if (plDoc.m_intElement94 == 1)
                {
                    AreaFactor = 0.125;
                }
                else
                {
                    AreaFactor = 0.25;
                }
                for (i = 0; i < 4; i++)
                {
                    check1 = icon[k, i];
                    elenode[check1 - 1] = check1;
                    // Shares add up over neighbouring elements. A corner shared by four unit faces
                    // with factor 0.25 ends up with area 1.
                    length[check1 - 1] += DashpotArea2 * AreaFactor;
                }
                if (plDoc.m_intElement94 == 1)
                {
                    // Columns 8-11 of the 20-node connectivity hold the midpoints of edges 0-1,
                    // 1-2, 2-3 and 3-0, which are the midside nodes of this same face.
                    for (i = 8; i < 12; i++)
                    {
                        check1 = iicon9n[k, i];
                        elenode[check1 - 1] = check1;
                        length[check1 - 1] += DashpotArea2 * AreaFactor;
                    }
                }
            }
            // Now, span through elenode, and create the dashpot elements
            j = 0;
            i = 0;
            // Both counters count the same marked nodes, so NumDashpotEles and NumDashpotNodes4N
            // come out equal.
            for (k = 0; k < NumNodes; k++)
            {
                if (elenode[k] > 0)
                {
                    i += 1;
                }
                if (elenode[k] > 0)
                {
                    j += 1;
                }
            }
            NumDashpotEles = i;
            NumDashpotNodes4N = j;
            Dashpot = new int[NumDashpotEles, 3];
            DashpotCoor = new double[NumDashpotEles, 3];
            DashpotArea = new double[NumDashpotEles];

            i = 0;
            // Marked nodes are packed in rising tag order. Column 2 holds the mesh node tag, and
            // the area array is packed in step with it.
            for (k = 0; k < NumNodes; k++)
            {
                if (elenode[k] > 0)
                {
                    Dashpot[i, 2] = elenode[k];
                    DashpotArea[i] = length[k];
                    i += 1;
                }
            }
            for (k = 0; k < NumDashpotEles; k++)
            {
                // The new tags start after all NumNodes tags, with the second block after the
                // first. For example, NumNodes = 100 and 4 dashpots give pairs (101,105),
                // (102,106), (103,107) and (104,108).
                Dashpot[k, 0] = NumNodes + k + 1;
                Dashpot[k, 1] = NumNodes + k + 1 + NumDashpotEles;
                m = Dashpot[k, 2];
                for (i = 0; i < 3; i++)
                {
                    // A tag above NumOrigNodes is a midside node, so its row in the midside
                    // coordinate table is its tag minus NumOrigNodes, minus 1.
                    if (plDoc.m_intElement94 == 1 && m > NumOrigNodes)
                    {
                        DashpotCoor[k, i] = idbcoor9n[m - 1 - NumOrigNodes, i];
                    }
                    else
                    {
                        DashpotCoor[k, i] = icoor[m - 1, i];
                    }
                }
            }
            // The dashpot results are stored only on plDoc; the caller just receives true.
            plDoc.m_intNumBaseDashpotEles = NumDashpotEles;
            plDoc.m_intBaseDashpotEles = Dashpot;
            plDoc.m_dbBaseDashpotArea = DashpotArea;
            plDoc.m_dbDashpotNodesCoor = DashpotCoor;
            plDoc.m_intNumBaseDashpotNodes4N = NumDashpotNodes4N;
            return true;
        }

        /// <summary>
        /// Turns each 8-node brick into a 20-node brick by adding a node at the midpoint of each of
        /// its 12 edges. A midpoint shared with an earlier element reuses the same tag. The method
        /// then stores the new connectivity and coordinates, extends the side-node flags, and
        /// points tied pile nodes at rigid-material midpoints. It also builds the tied-node rows
        /// for each height level and the fixed-boundary rows for the new nodes. It returns false
        /// only when a tied pile node has no matching midpoint.
        /// </summary>
        public bool Create20NodeElements()
        {
            int i, j, k, l, m;
            int MaxNumNodes = 50000;
            int NumRigidLocations;
            int[] NewTags = new int[MaxNumNodes];
            int[] RigidNodes = new int[MaxNumNodes];
            double[] xcoor = new double[MaxNumNodes];
            double[] ycoor = new double[MaxNumNodes];
            double[] zcoor = new double[MaxNumNodes];
            double Tolerance = 0.00001;
            double[] NewCoord = new double[3];
            double x, y, z;
            int TempTag1, TempTag2;
            int CurrentTag;
            int NewNumNodes;
            int NumNewNodes;
            int NumBCNodes;
            int NumNodes, NumElements;
            double[,] icoor;
            double[,] NewCoor;
            int[,] icon;
            int[,] NewConn;
            int[] imattemp;
            bool CreateEle;
            if (!plDoc.m_blShearBeamAnalysis)
            {
                NumNodes = plDoc.m_intNumnp;
                NumElements = plDoc.m_intNumel;
                icoor = plDoc.m_dbCoor;
                icon = plDoc.m_intConn;
                imattemp = plDoc.m_MatTemp;
            }
            else
            {
                NumNodes = plDoc.m_dbShearBeamCoor.GetLength(0);
                NumElements = plDoc.m_intShearBeamConn.GetLength(0);
                icoor = plDoc.m_dbShearBeamCoor;
                icon = plDoc.m_intShearBeamConn;
                imattemp = plDoc.m_intShearBeamMatTemp;
            }
            plDoc.m_intNen9N = 20;
            NewConn = new int[NumElements, plDoc.m_intNen9N];
            // Each element adds at most 12 midpoints, so NumElements * 12 bounds both the unique
            // midpoints and the rigid-node entries. The arrays are sized again below with this
            // bound.
            MaxNumNodes = Math.Max(MaxNumNodes, NumElements * 12);
            NewTags = new int[MaxNumNodes];
            RigidNodes = new int[MaxNumNodes];
            xcoor = new double[MaxNumNodes];
            ycoor = new double[MaxNumNodes];
            zcoor = new double[MaxNumNodes];
            CurrentTag = 0;
            // New midpoint tags start right after the last existing tag.
            NewNumNodes = NumNodes + 1;
            NumRigidLocations = 0;
            for (i = 0; i < NumElements; i++)
            {
                // The first m_intNen columns copy the corner tags. Columns j + 8 (8 to 19) receive
                // the 12 edge midpoints.
                for (j = 0; j < plDoc.m_intNen; j++)
                {
                    NewConn[i, j] = icon[i, j];
                }
                // Edges 0-3 run around nodes 0-1-2-3, edges 4-7 around nodes 4-5-6-7, and edges
                // 8-11 join node n to node n + 4.
                for (j = 0; j < 12; j++)
                {
                    if (j < 8)
                    {
                        TempTag1 = icon[i, j];
                        if (j == 3)
                        {
                            TempTag2 = icon[i, 0];
                        }
                        else if (j == 7)
                        {
                            TempTag2 = icon[i, 4];
                        }
                        else
                        {
                            TempTag2 = icon[i, j + 1];
                        }
                    }
                    else
                    {
                        TempTag1 = icon[i, j - 8];
                        TempTag2 = icon[i, j - 4];
                    }
                    // A collapsed edge, where both ends share a tag, reuses that tag and makes no
                    // new node.
                    if (TempTag1 == TempTag2)
                    {
                        NewConn[i, j + 8] = TempTag1;
                    }
                    else
                    {
                        for (l = 0; l < 3; l++)
                        {
                            NewCoord[l] = (icoor[TempTag1 - 1, l] + icoor[TempTag2 - 1, l]) / 2d;
                        }
                        // A linear search with a 1e-5 tolerance per axis finds a midpoint already
                        // made by a neighbouring element, so a shared edge gets one tag. The cost
                        // grows with the square of the midpoint count.
                        for (k = 0; k < CurrentTag; k++)
                        {
                            if (Math.Abs(xcoor[k] - NewCoord[0]) < Tolerance && Math.Abs(ycoor[k] - NewCoord[1]) < Tolerance && Math.Abs(zcoor[k] - NewCoord[2]) < Tolerance)
                            {
                                break;
                            }
                        }
                        // If the search found nothing, k equals CurrentTag, and the new midpoint
                        // is appended at that slot.
                        if (k >= CurrentTag) // The new node was not found in the list
                        {
                            NewTags[CurrentTag] = NewNumNodes;
                            xcoor[CurrentTag] = NewCoord[0];
                            ycoor[CurrentTag] = NewCoord[1];
                            zcoor[CurrentTag] = NewCoord[2];
                            k = CurrentTag;
                            NewNumNodes += 1;
                            CurrentTag += 1;
                        }
                        NewConn[i, j + 8] = NewTags[k];
                        // Midpoints of material-101 elements are recorded as rigid locations. A
                        // shared edge can be recorded more than once.
                        if (imattemp[i] == 101)
                        {
                            RigidNodes[NumRigidLocations] = NewTags[k];
                            NumRigidLocations += 1;
                        }
                    }
                }
            }

            NumNewNodes = CurrentTag;
            // Only columns 0-2 are filled, so m_intNsd must be at least 3.
            NewCoor = new double[NumNewNodes, plDoc.m_intNsd];
            for (i = 0; i < NumNewNodes; i++)
            {
                NewCoor[i, 0] = xcoor[i];
                NewCoor[i, 1] = ycoor[i];
                NewCoor[i, 2] = zcoor[i];
            }
            if (!plDoc.m_blShearBeamAnalysis)
            {
                plDoc.m_intNumnp9N = NumNewNodes;
                plDoc.m_dbCoor9N = NewCoor;
                plDoc.m_intConn9N = NewConn;
            }
            else
            {
                plDoc.m_intShearBeamNumnp9N = NumNewNodes;
                plDoc.m_dbShearBeamCoor9N = NewCoor;
                plDoc.m_intShearBeamConn9N = NewConn;
            }
            // Old flags are kept and new entries start at 0. m_intSideNodeFlag must already have
            // NumNodes entries.
            int[] tempBCNode = new int[NumNodes];
            for (i = 0; i < NumNodes; i++)
            {
                tempBCNode[i] = plDoc.m_intSideNodeFlag[i];
            }
            plDoc.m_intSideNodeFlag = new int[NumNodes + NumNewNodes];
            for (i = 0; i < NumNodes; i++)
            {
                plDoc.m_intSideNodeFlag[i] = tempBCNode[i];
            }
            for (i = 0; i < NumNewNodes; i++)
            {
                j = i + NumNodes;
                // This uses exact == against the boundary values, not the tolerance. Mesh scale 0
                // flags all four sides, 1 leaves out Y1, and 2 flags only X2 and Y2. Any other
                // scale leaves every new flag at 0.
                if (plDoc.m_intMeshScale == 0)
                {
                    if (NewCoor[i, 0] == plDoc.m_dbBcX1 || NewCoor[i, 0] == plDoc.m_dbBcX2 || NewCoor[i, 1] == plDoc.m_dbBcY1 || NewCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[j] = 1;
                    }
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    if (NewCoor[i, 0] == plDoc.m_dbBcX1 || NewCoor[i, 0] == plDoc.m_dbBcX2 || NewCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[j] = 1;
                    }
                }
                else if (plDoc.m_intMeshScale == 2)
                {
                    if (NewCoor[i, 0] == plDoc.m_dbBcX2 || NewCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[j] = 1;
                    }
                }
            }
            // Now, we also need to fix the tied pile nodes to the solid mesh
            if (!plDoc.m_blShearBeamAnalysis)
            {
                k = 0;
                for (i = 0; i < plDoc.m_intNumTiedPileNodes; i++)
                {
                    // Only entries whose column 0 is -1 still need a solid node. Resolved entries
                    // are left as they are.
                    if (plDoc.m_intTiedPileNodes[i, 0] == -1)
                    {
                        CreateEle = true;
                    }
                    else
                    {
                        CreateEle = false;
                    }
                    if (CreateEle == true)
                    {
                        j = plDoc.m_intTiedPileNodes[i, 1] - plDoc.m_intNumnp; // pile tag is the solid tag plus NumNodes
                        x = plDoc.m_dbBeamCoor[j - 1, 0];
                        y = plDoc.m_dbBeamCoor[j - 1, 1];
                        z = plDoc.m_dbBeamCoor[j - 1, 2];
                        for (l = 0; l < NumRigidLocations; l++)
                        {
                            // This turns a rigid midpoint tag back into its row in xcoor, ycoor
                            // and zcoor. It relies on new tags starting at m_intNumnp + 1, which
                            // holds here because NumNodes equals m_intNumnp outside shear-beam
                            // mode.
                            k = RigidNodes[l] - plDoc.m_intNumnp - 1;
                            if (Math.Abs(xcoor[k] - x) < Tolerance && Math.Abs(ycoor[k] - y) < Tolerance && Math.Abs(zcoor[k] - z) < Tolerance)
                            {
                                break;
                            }
                        }
                        if (l < NumRigidLocations)
                        {
                            plDoc.m_intTiedPileNodes[i, 0] = k + 1 + plDoc.m_intNumnp;
                        }
                        else
                        {
                            // Returning here leaves the 9N arrays and side flags, which were
                            // already written above, in place on plDoc.
                            MessageBox.Show("Could not find tied nodes for rigid links.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                }
            }
            // Now, lets find/create the tied nodes
            int NumTiedNodes;
            int counter10;
            int NumTiedNodesTemp1;
            int temp2;
            int LoopCheck;
            int[] tempTies;
            double[] ext3d;
            int DampingNodeLocation;
            // tempTies holds, for one height, the tags on the X2 side. Its size takes the larger
            // of the slice-based bound and the total node count.
            LoopCheck = (plDoc.m_intNumSlices + 1) * 16 + 1;
            tempTies = new int[Math.Max(LoopCheck, NumNodes + NumNewNodes)];
            // Rows are sized for one row per node. This holds as long as each node's z matches
            // only one level.
            plDoc.m_intNumTiedNodes9N = NumNewNodes + NumNodes;
            plDoc.m_intTiedNodes9N = new int[plDoc.m_intNumTiedNodes9N, 5];
            if (plDoc.m_blShearBeamAnalysis)
            {
                ext3d = ShearBeamHeight;
                DampingNodeLocation = ShearBeamHeight.GetLength(0) - 1;
            }
            else
            {
                ext3d = Height;
                DampingNodeLocation = plDoc.m_NumLayers;
            }
            NumTiedNodes = 0;
            // The loop walks each layer's mid-height (odd i) and its upper boundary (even i),
            // measured from level DampingNodeLocation. With levels h0, h1, h2 it gives z =
            // (h0+h1)/2-h2, h1-h2, (h1+h2)/2-h2 and 0. Level 0 itself is never visited.
            for (i = 1; i <= 2 * DampingNodeLocation; i++)
            {
                x = plDoc.m_dbBcX2;
                y = plDoc.m_dbBcY1;
                if (i % 2 == 0)
                {
                    z = ext3d[i / 2] - ext3d[DampingNodeLocation];
                }
                else
                {
                    z = (ext3d[(i - 1) / 2] + ext3d[(i - 1) / 2 + 1]) / 2d - ext3d[DampingNodeLocation];
                }
                // The master is the node at (BcX2, BcY1, z). A midpoint match overrides a corner
                // match, and the master stays 0 if neither matches.
                TempTag1 = 0;
                for (j = 0; j < NumNodes; j++)
                {
                    if (Math.Abs(x - icoor[j, 0]) < Tolerance && Math.Abs(y - icoor[j, 1]) < Tolerance && Math.Abs(z - icoor[j, 2]) < Tolerance)
                    {
                        TempTag1 = j + 1;
                        break;
                    }
                }
                for (j = 0; j < NumNewNodes; j++)
                {
                    if (Math.Abs(x - NewCoor[j, 0]) < Tolerance && Math.Abs(y - NewCoor[j, 1]) < Tolerance && Math.Abs(z - NewCoor[j, 2]) < Tolerance)
                    {
                        TempTag1 = NumNodes + j + 1;
                        break;
                    }
                }
                // counter10 marks the first row added for this height, so the regrouping below
                // touches only this height's rows.
                counter10 = NumTiedNodes; // All tied nodes with this z coordinate
                for (j = 0; j < NumNodes; j++)
                {
                    // A node counts as a side node if it lies on X1, X2 or Y2, or on Y1 when the
                    // mesh scale is 0 or in shear-beam mode.
                    if (Math.Abs(plDoc.m_dbBcX1 - icoor[j, 0]) < Tolerance || Math.Abs(plDoc.m_dbBcX2 - icoor[j, 0]) < Tolerance || Math.Abs(plDoc.m_dbBcY2 - icoor[j, 1]) < Tolerance || ((plDoc.m_intMeshScale == 0 || plDoc.m_blShearBeamAnalysis) && Math.Abs(plDoc.m_dbBcY1 - icoor[j, 1]) < Tolerance))
                    {
                        if (Math.Abs(z - icoor[j, 2]) < Tolerance)
                        {
                            TempTag2 = j + 1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 0] = TempTag1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 1] = TempTag2;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 2] = 1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 3] = 1;
                            // Column 3 is cleared for mesh scale 1 when not in shear-beam mode.
                            // Columns 2 and 4 are always 1.
                            if (plDoc.m_intMeshScale == 1 && plDoc.m_blShearBeamAnalysis == false)
                            {
                                plDoc.m_intTiedNodes9N[NumTiedNodes, 3] = 0;
                            }
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 4] = 1;
                            NumTiedNodes++;
                        }
                    }
                }
                NumTiedNodesTemp1 = NumTiedNodes; // This checks to see if the wall nodes are tied.
                // For boundary type 2, each row of this height is re-pointed to the first X2-side
                // node with the same y. If no such node exists, the row keeps the master from
                // above.
                if ((plDoc.m_intBoundaryConditionType == 2) && (plDoc.m_blShearBeamAnalysis == false))
                {
                    temp2 = 0;
                    for (j = counter10; j < NumTiedNodesTemp1; j++)
                    {
                        TempTag2 = plDoc.m_intTiedNodes9N[j, 1];
                        if (Math.Abs(plDoc.m_dbBcX2 - icoor[TempTag2 - 1, 0]) < Tolerance)
                        {
                            tempTies[temp2] = TempTag2;
                            temp2 += 1;
                        }
                    }

                    for (j = counter10; j < NumTiedNodesTemp1; j++)
                    {
                        TempTag2 = plDoc.m_intTiedNodes9N[j, 1];
                        for (k = 0; k < temp2; k++)
                        {
                            if (Math.Abs(icoor[tempTies[k] - 1, 1] - icoor[TempTag2 - 1, 1]) < Tolerance)
                            {
                                plDoc.m_intTiedNodes9N[j, 0] = tempTies[k];
                                // A Y2 node strictly between X1 and X2 gets master 0 when the mesh
                                // scale is not 1.
                                if ((plDoc.m_intBoundaryConditionType == 2) && Math.Abs(plDoc.m_dbBcY2 - icoor[TempTag2 - 1, 1]) < 0.000001 && icoor[TempTag2 - 1, 0] > plDoc.m_dbBcX1 && icoor[TempTag2 - 1, 0] < plDoc.m_dbBcX2 && (plDoc.m_intMeshScale != 1))
                                {
                                    plDoc.m_intTiedNodes9N[j, 0] = 0;
                                }
                                break;
                            }
                        }
                    }
                }
                counter10 = NumTiedNodes; // All tied nodes with this z coordinate
                // This repeats the same steps for the midside nodes. Their tags are NumNodes + row
                // + 1.
                for (j = 0; j < NumNewNodes; j++)
                {
                    if (Math.Abs(plDoc.m_dbBcX1 - NewCoor[j, 0]) < Tolerance || Math.Abs(plDoc.m_dbBcX2 - NewCoor[j, 0]) < Tolerance || Math.Abs(plDoc.m_dbBcY2 - NewCoor[j, 1]) < Tolerance || ((plDoc.m_intMeshScale == 0 || plDoc.m_blShearBeamAnalysis) && Math.Abs(plDoc.m_dbBcY1 - NewCoor[j, 1]) < Tolerance))
                    {
                        if (Math.Abs(z - NewCoor[j, 2]) < Tolerance)
                        {
                            TempTag2 = NumNodes + j + 1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 0] = TempTag1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 1] = TempTag2;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 2] = 1;
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 3] = 1;
                            if (plDoc.m_intMeshScale == 1 && plDoc.m_blShearBeamAnalysis == false)
                            {
                                plDoc.m_intTiedNodes9N[NumTiedNodes, 3] = 0;
                            }
                            plDoc.m_intTiedNodes9N[NumTiedNodes, 4] = 1;
                            NumTiedNodes++;
                        }
                    }
                }
                NumTiedNodesTemp1 = NumTiedNodes;
                if ((plDoc.m_intBoundaryConditionType == 2) && (plDoc.m_blShearBeamAnalysis == false))
                {
                    temp2 = 0;
                    for (j = counter10; j < NumTiedNodesTemp1; j++)
                    {
                        // Here tempTies holds midpoint indices relative to NumNodes, and NumNodes
                        // is added back when the master is written.
                        TempTag2 = plDoc.m_intTiedNodes9N[j, 1] - NumNodes;
                        if (Math.Abs(plDoc.m_dbBcX2 - NewCoor[TempTag2 - 1, 0]) < Tolerance)
                        {
                            tempTies[temp2] = TempTag2;
                            temp2 += 1;
                        }
                    }
                    for (j = counter10; j < NumTiedNodesTemp1; j++)
                    {
                        TempTag2 = plDoc.m_intTiedNodes9N[j, 1] - NumNodes;
                        for (k = 0; k < temp2; k++)
                        {
                            if (Math.Abs(NewCoor[tempTies[k] - 1, 1] - NewCoor[TempTag2 - 1, 1]) < Tolerance)
                            {
                                plDoc.m_intTiedNodes9N[j, 0] = tempTies[k] + NumNodes;
                                if ((plDoc.m_intBoundaryConditionType == 2) && Math.Abs(plDoc.m_dbBcY2 - NewCoor[TempTag2 - 1, 1]) < 0.000001 && NewCoor[TempTag2 - 1, 0] > plDoc.m_dbBcX1 && NewCoor[TempTag2 - 1, 0] < plDoc.m_dbBcX2 && (plDoc.m_intMeshScale != 1 && plDoc.m_blShearBeamAnalysis == false))
                                {
                                    plDoc.m_intTiedNodes9N[j, 0] = 0;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // The count is cut to the rows actually filled; rows past it stay unused.
            plDoc.m_intNumTiedNodes9N = NumTiedNodes;
            // Ok, do fixed boundaries
            int NumTempy = 0;
            int NumTempz = 0;
            // These are the flag values for new nodes on vertical sides. In shear-beam mode both
            // stay 0. Otherwise the choice depends on the load setup, the boundary type and the
            // mesh scale, and an unmatched mesh scale leaves both at 0.
            if (!plDoc.m_blShearBeamAnalysis)
            {
                if ((plDoc.m_intFEAType == 0 && plDoc.m_intAppliedLocation == 0) || plDoc.m_intBoundaryConditionType == 1)
                {
                    NumTempy = 1;
                    NumTempz = 1;
                }
                else if (plDoc.m_intMeshScale == 0)
                {
                    NumTempy = 0;
                    NumTempz = 0;
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    NumTempy = 0;
                    NumTempz = 1;
                }
                else if (plDoc.m_intMeshScale == 2)
                {
                    NumTempy = 1;
                    NumTempz = 1;
                }
            }
            double[] TempLen = new double[4];
            // Each new midpoint adds at most one row, so NumNewNodes rows always fit.
            plDoc.m_intNumSolidBc9N = NumNewNodes;
            plDoc.m_intSolidBc9N = new int[plDoc.m_intNumSolidBc9N, 4];
            NumBCNodes = 0;
            for (i = 0; i < NumNewNodes; i++)
            {
                x = NewCoor[i, 0];
                y = NewCoor[i, 1];
                z = NewCoor[i, 2];
                TempLen[0] = Math.Abs(x - plDoc.m_dbBcX1);
                TempLen[1] = Math.Abs(x - plDoc.m_dbBcX2);
                TempLen[2] = Math.Abs(y - plDoc.m_dbBcY1);
                TempLen[3] = Math.Abs(y - plDoc.m_dbBcY2);
                // Midpoints on the BcZ2 plane are flagged in all three columns, and this check
                // comes before the side checks.
                if (Math.Abs(z - plDoc.m_dbBcZ2) < Tolerance)
                {
                    plDoc.m_intSolidBc9N[NumBCNodes, 0] = NumNodes + i + 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 1] = 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 2] = 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 3] = 1;
                    NumBCNodes += 1;
                }
                else if ((TempLen[0] < Tolerance || TempLen[1] < Tolerance) && (TempLen[2] < Tolerance || TempLen[3] < Tolerance))
                {
                    // A node on both an X side and a Y side (a vertical corner edge) takes both
                    // side flags.
                    plDoc.m_intSolidBc9N[NumBCNodes, 0] = NumNodes + i + 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 1] = NumTempy;
                    plDoc.m_intSolidBc9N[NumBCNodes, 2] = NumTempz;
                    plDoc.m_intSolidBc9N[NumBCNodes, 3] = 0;
                    NumBCNodes += 1;
                }
                else if (TempLen[0] < Tolerance || TempLen[1] < Tolerance)
                {
                    // A node on an X side only takes the NumTempy flag in column 1.
                    plDoc.m_intSolidBc9N[NumBCNodes, 0] = NumNodes + i + 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 1] = NumTempy;
                    plDoc.m_intSolidBc9N[NumBCNodes, 2] = 0;
                    plDoc.m_intSolidBc9N[NumBCNodes, 3] = 0;
                    NumBCNodes += 1;
                }
                else if (TempLen[2] < Tolerance || TempLen[3] < Tolerance)
                {
                    // A node on a Y side only takes the NumTempz flag in column 2. Interior
                    // midpoints get no row.
                    plDoc.m_intSolidBc9N[NumBCNodes, 0] = NumNodes + i + 1;
                    plDoc.m_intSolidBc9N[NumBCNodes, 1] = 0;
                    plDoc.m_intSolidBc9N[NumBCNodes, 2] = NumTempz;
                    plDoc.m_intSolidBc9N[NumBCNodes, 3] = 0;
                    NumBCNodes += 1;
                }
                // The count is updated on every pass, so it ends equal to the rows written.
                plDoc.m_intNumSolidBc9N = NumBCNodes;
            }
            return true;
        }
    }
}
