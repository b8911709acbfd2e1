/*
 * Builds the finite element mesh that the shared plDoc object holds. The mesh is either a single
 * column of stacked soil cells for shear beam analysis, or a pile or pile-group soil mesh built by
 * other methods of this partial class. CreateFiniteElementMesh clears the mesh-generated flag and
 * picks one of the two mesh paths. On the pile path it then republishes the generated arrays under
 * the plDoc names used for plotting and output. On either path it optionally adds 20-node and
 * dashpot elements, and it sets the flag again only if every step returned true. All input and
 * output goes through plDoc, so it must be assigned before either public method is called.
 */
using System;
using System.Windows;

namespace OpenSeesPL
{
    public partial class FiniteElementMesh
    {

        // declare arrays

        private double[] Height;

        /// <summary>
        /// CalculateShearBeamVerticalLayers fills this with one entry more than there are cells.
        /// Coordinates are taken as entry minus last entry, so the last entry lands at z = 0 and
        /// lower entries give negative z.
        /// </summary>
        public double[] ShearBeamHeight;			// [0] in. toward [NumberOfLayers] surface
        /// <summary>
        /// Set to 1.0 in CreateShearBeamMesh and multiplied by plDoc.mToft when m_intUnit is 1; the
        /// Y width is always set equal to it there.
        /// </summary>
        public double shearBeamWidthX;
        public double shearBeamWidthY;

        /// <summary>
        /// Holds plDoc's pile diameter, divided by 12 when m_intUnit is 1; for a unit code other
        /// than 0 or 1 it keeps its previous value.
        /// </summary>
        public double m_dbPileDiameter;
        public int m_numPileElesAboveSurface;

        public OpenSeesPLDoc plDoc;


        // Creates the finite element mesh
        public Boolean CreateFiniteElementMesh()
        {

            // Cleared first so that every early "return false" leaves the document marked as
            // having no usable mesh.
            plDoc.m_blMeshGenerated = false;

            // The shear beam path returns before the pile-specific copying below, so m_dbCoor,
            // m_intConn and the related fields are not rebuilt in this mode.
            if (plDoc.m_blShearBeamAnalysis)
            {
                // Create finite element mesh

                // create finite element nodes for shear beam analysis
                if (!CreateShearBeamMesh())
                {
                    return false;
                }

                // Zeroed before the optional 20-node step, so it stays zero when m_intElement94 is
                // not 1.
                plDoc.m_intShearBeamNumnp9N = 0;

                // create 20-node brick elements
                if (plDoc.m_intElement94 == 1)
                {
                    if (!Create20NodeElements())
                    {
                        return false;
                    }
                }

                // tie far shear beam nodes using dashpot elements
                if (plDoc.m_intBedrock > 0)
                {
                    // Dashpots are added only for a positive bedrock setting; a failure there
                    // still aborts with the flag left false.
                    if (!CreateDashpotElements())
                    {
                        return false;
                    }
                }

                plDoc.m_blMeshGenerated = true;

                return true;
            }

            // Vertical heights are computed before either pile mesh builder runs.
            plDoc.CalculateVertHeights();

            m_numPileElesAboveSurface = plDoc.m_intNumPileElesAboveSurface;

            // Example with m_intUnit 1: a stored diameter of 24 becomes 24 / 12 = 2.0.
            if (plDoc.m_intUnit == 0)
            {
                m_dbPileDiameter = plDoc.m_dbPileDiameter;
            }
            else if (plDoc.m_intUnit == 1)
            {
                m_dbPileDiameter = plDoc.m_dbPileDiameter / 12.0;
            }

            // pushover profile (depth, factor pairs) from the Pushover dialog's text
            double[] dbProfile = null;
            int intNumProfilePoints = 0;
            // A profile is read only for applied location 2, and only if the text parses. The flat
            // list is reshaped into rows with i / 2 as row and i % 2 as column, so [0, 1.0, 5,
            // 0.5] becomes rows (0, 1.0) and (5, 0.5). On a parse failure the earlier profile
            // fields are left untouched.
            if (plDoc.m_intAppliedLocation == 2 && plDoc.ConvertStringToNumbers(plDoc.m_strPushoverProfile, 2, ref intNumProfilePoints, ref dbProfile))
            {
                plDoc.m_intNumPushoverProfilePoints = intNumProfilePoints;
                plDoc.m_dbPushoverProfile = new double[intNumProfilePoints, 2];
                for (int i = 0; i < intNumProfilePoints * 2; i++)
                {
                    plDoc.m_dbPushoverProfile[i / 2, i % 2] = dbProfile[i];
                }
            }

            if (plDoc.m_blPileGroup)
            {
                if (!CreateMxNPileGroupMesh())
                {
                    return false;
                }
            }
            else
            {
                // create finite element mesh for a single pile
                if (!CreateSinglePileMesh())
                {
                    return false;
                }
            }


            // Link force display is enabled only for the single pile mesh.
            if (plDoc.m_blPileGroup)
            {
                plDoc.m_blDisplayLinkForce = false;
            }
            else
            {
                plDoc.m_blDisplayLinkForce = true;
            }

            // define nodal coordingate arrays
            plDoc.m_dbCoor = new double[plDoc.m_TotalNumNodes, 3];
            // m_X, m_Y and m_Z are read from index 1 upward, so node number n ends up in row n - 1
            // of m_dbCoor.
            for (int i = 0; i < plDoc.m_TotalNumNodes; i++)
            {
                plDoc.m_dbCoor[i, 0] = plDoc.m_X[i + 1];
                plDoc.m_dbCoor[i, 1] = plDoc.m_Y[i + 1];
                plDoc.m_dbCoor[i, 2] = plDoc.m_Z[i + 1];
            }

            // These assignments share the generated arrays by reference rather than copying them,
            // and describe elements with 8 nodes, 3 spatial dimensions and 8 integration points.
            plDoc.m_intNumnp = plDoc.m_TotalNumNodes;
            plDoc.m_intConn = plDoc.m_Ele;
            plDoc.m_intMat = plDoc.m_Mat;
            plDoc.m_intNen = 8;
            plDoc.m_intNsd = 3;
            plDoc.m_intNint = 8;
            plDoc.m_intNumel = plDoc.m_TotalNumElements;


            // arrange addtional variable for drawing porpose

            plDoc.m_PileNodeCount = plDoc.m_TotalRigidLinks;
            plDoc.m_PileRigidLinkNew = plDoc.m_EleRigidLinkNew;

            plDoc.m_intNumNodesEachPile = plDoc.m_intNumPileNodesEachPile;
            plDoc.m_intNumOutNodes = plDoc.m_NumOutNodes;
            plDoc.m_intNumOutEles = plDoc.m_NumOutEles;
            plDoc.m_intOutNodes = plDoc.m_OutNodes;
            plDoc.m_intOutEles = plDoc.m_OutEles;

            plDoc.m_intOutNodes2 = plDoc.m_OutNodes2;
            plDoc.m_intOutEles2 = plDoc.m_OutEles2;
            plDoc.m_intNumOutLocations = plDoc.m_NumOutLocations;
            plDoc.m_intNumOutLocations2 = plDoc.m_NumOutLocations2;

            plDoc.m_intNumLinksPerLayer = plDoc.m_NumLinksPerLayer;

            // Reorders locations around the middle slot h = (n - 1) / 2. For n = 5, h = 2: inputs
            // 0, 1 and 2 go to slots 2, 3 and 4, while inputs 3 and 4 go to slots 1 and 0.
            plDoc.m_dbCenterPlaneCoorX = new double[plDoc.m_intNumOutLocations];
            for (int i = 0; i < plDoc.m_intNumOutLocations; i++)
            {
                if (i <= (plDoc.m_intNumOutLocations - 1) / 2)
                {
                    plDoc.m_dbCenterPlaneCoorX[i + (plDoc.m_intNumOutLocations - 1) / 2] = plDoc.m_dbLocations[i];
                }
                else
                {
                    plDoc.m_dbCenterPlaneCoorX[plDoc.m_intNumOutLocations - 1 - i] = plDoc.m_dbLocations[i];
                }
            }

            // Reverses and negates the output depths, so depths [0, 1, 2] become z values [-2, -1,
            // 0], deepest first.
            plDoc.m_dbCenterPlaneCoorZ = new double[plDoc.m_intNumOutNodes];
            for (int i = 0; i < plDoc.m_intNumOutNodes; i++)
            {
                plDoc.m_dbCenterPlaneCoorZ[i] = -plDoc.m_dbOutNodeDepths[plDoc.m_intNumOutNodes - 1 - i];
            }

            plDoc.m_dbCenterPlaneNodes = new int[plDoc.m_intNumOutLocations, plDoc.m_intNumOutNodes];
            // Uses the same slot mapping as the X coordinates. It also reverses each node row so
            // that column j matches m_dbCenterPlaneCoorZ[j].
            int k = 0; ;
            for (int i = 0; i < plDoc.m_intNumOutLocations; i++)
            {
                if (i <= (plDoc.m_intNumOutLocations - 1) / 2)
                {
                    k = i + (plDoc.m_intNumOutLocations - 1) / 2;
                }
                else
                {
                    k = plDoc.m_intNumOutLocations - 1 - i;
                }

                for (int j = 0; j < plDoc.m_intNumOutNodes; j++)
                {
                    plDoc.m_dbCenterPlaneNodes[k, j] = plDoc.m_intOutNodes[i, plDoc.m_intNumOutNodes - 1 - j];
                }
            }

            // Allocated zero-filled to the center-plane grid size; nothing in these methods fills
            // it, nor the deformed coordinate arrays below.
            plDoc.m_dbCenterPlaneValue = new double[plDoc.m_intNumOutLocations, plDoc.m_intNumOutNodes];

            plDoc.m_dbDeformedCoor = new double[plDoc.m_TotalNumNodes, 3];


            plDoc.m_dbBeamCoor = plDoc.m_BeamCoor;

            plDoc.m_dbDeformedBeamCoor = new double[plDoc.m_intNumBeamNodes, 3];

            // A node is flagged 1 when one coordinate exactly equals a listed boundary value,
            // using exact floating-point comparison; all other nodes stay 0.
            plDoc.m_intSideNodeFlag = new int[plDoc.m_intNumnp];
            for (int i = 0; i < plDoc.m_intNumnp; i++)
            {
                if (plDoc.m_intMeshScale == 0)
                {
                    if (plDoc.m_dbCoor[i, 0] == plDoc.m_dbBcX1 || plDoc.m_dbCoor[i, 0] == plDoc.m_dbBcX2 ||
                        plDoc.m_dbCoor[i, 1] == plDoc.m_dbBcY1 || plDoc.m_dbCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[i] = 1;
                    }
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    // For mesh scale 1 the Y1 plane is not checked. For scale 2 only the X2 and Y2
                    // planes are checked.
                    if (plDoc.m_dbCoor[i, 0] == plDoc.m_dbBcX1 || plDoc.m_dbCoor[i, 0] == plDoc.m_dbBcX2 ||
                        plDoc.m_dbCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[i] = 1;
                    }
                }
                else if (plDoc.m_intMeshScale == 2)
                {
                    if (plDoc.m_dbCoor[i, 0] == plDoc.m_dbBcX2 || plDoc.m_dbCoor[i, 1] == plDoc.m_dbBcY2)
                    {
                        plDoc.m_intSideNodeFlag[i] = 1;
                    }
                }
            }
            // Reset for the pile path before the optional 20-node element step, in the same way as
            // the shear beam counter.
            plDoc.m_intNumnp9N = 0;
            // create 20-node brick elements
            if (plDoc.m_intElement94 == 1)
            {
                if (!Create20NodeElements())
                {
                    return false;
                }
            }

            // tie far nodes using dashpot elements
            if (plDoc.m_intBedrock > 0)
            {
                if (!CreateDashpotElements())
                {
                    return false;
                }
            }

            // Message Box Display when the total number of elements reaches the limit and educational version is used;
            String strMessageBoxDisplay = string.Format(
                "In Edu Version, the total number of soil elements must be less than {0} for Pile Group, Outermost Zone, or Piled Raft scenarios. " +
                "Otherwise, analysis will not be executed and result will not be displayed either.\n\n" +
                "The current total number of soil elements = {1}.",
                plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS, plDoc.m_intNumel);
            // In version 0 the element-count limit only shows a notice. The method still sets the
            // flag and returns true, and the test is ">=" to match the message's "less than".
            if (plDoc.m_intVersion == 0)
            {
                if ((plDoc.m_blPileGroup && (plDoc.m_intNumPilesX > 1 || plDoc.m_intNumPilesY > 1)) ||
                    (plDoc.m_blEnableOutermostZone || plDoc.m_blEnablePiledRaft))
                {
                    if (plDoc.m_intNumel >= plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS)
                    {
                        System.Windows.MessageBox.Show(strMessageBoxDisplay, "OpenSeesPL",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }
                }
            }

            // Reached only after every builder step succeeded.
            plDoc.m_blMeshGenerated = true;


            return true;
        }


        /// <summary>
        /// Builds the shear beam column bottom-up with four nodes per level. Node numbers are
        /// 1-based: level L holds nodes 4L+1 to 4L+4. The method needs m_intNen to be at least 8,
        /// because connectivity columns 4 to 7 are written.
        /// </summary>
        public Boolean CreateShearBeamMesh()
        {
            // total number of soil layers ( ignore substructure or caisson layer, if any );
            int i = 0;
            double dbTotalSoilHeight = 0d;
            // The height is added before the break. So i counts the layers before the first
            // non-positive height, and stays at the maximum when none occurs; for example, heights
            // [5, 3, 0] give 2 layers and a total of 8.
            for (i = 0; i < plDoc.m_intMaximumNumberOfLayers; i++)
            {
                dbTotalSoilHeight += plDoc.m_dbSoilLayerHeights[i];
                if (plDoc.m_dbSoilLayerHeights[i] <= 0.0)
                {
                    break;
                }
            }
            plDoc.m_intNumberOfSoilLayers = i;
            plDoc.m_intNumSoilLayers = plDoc.m_intNumberOfSoilLayers;

            plDoc.m_dbSoilTotalHeight = dbTotalSoilHeight;

            // count total number of shear beam cells

            int intTotalNumShearBeamLayers = 0;
            for (i = 0; i < plDoc.m_intNumberOfSoilLayers; i++)
            {
                intTotalNumShearBeamLayers += plDoc.m_intShearBeamNumLayers[i];
            }

            // assign material ID for shear beam analysis

            int[] intShearBeamMatID = new int[intTotalNumShearBeamLayers];

            // Material IDs are 1-based soil layer numbers, repeated for each sublayer of the
            // layer. For example, layers with 2 and 1 sublayers give [1, 1, 2].
            int k = 0;
            for (i = 0; i < plDoc.m_intNumberOfSoilLayers; i++)
            {
                for (int j = 0; j < plDoc.m_intShearBeamNumLayers[i]; j++)
                {
                    intShearBeamMatID[k++] = i + 1;
                }
            }

            // create vertical line

            ShearBeamHeight = new double[intTotalNumShearBeamLayers + 1];

            // A failure to compute the layer heights aborts mesh creation, and the caller then
            // returns false.
            if (!CalculateShearBeamVerticalLayers(ref ShearBeamHeight))
            {
                return false;
            }


            // count total number of shear beam cells
            int TotalNumLayers = intTotalNumShearBeamLayers;

            // calculate the number of nodes
            int NumNodes = (TotalNumLayers + 1) * 4;
            // calculate the number of shear tied nodes
            int NumTiedNodes = TotalNumLayers * 3;

            // initialize shear beam connectivity
            plDoc.m_intShearBeamConn = new int[TotalNumLayers, plDoc.m_intNen];
            // Sizes follow from four nodes per level. With 3 cells there are 16 nodes and 9
            // tied-node rows, three for each cell.
            plDoc.m_intShearBeamMat = new int[TotalNumLayers];
            plDoc.m_intShearBeamMatTemp = new int[TotalNumLayers];
            plDoc.m_intShearBeamMatPerm = new int[TotalNumLayers];

            // initialize coordinate
            plDoc.m_dbShearBeamCoor = new double[NumNodes, 3];

            // initialize tied nodes
            plDoc.m_intShearBeamTiedNodes = new int[NumTiedNodes, 5];


            // assign shear beam corner coordinates

            shearBeamWidthX = 1.0;
            // With m_intUnit 1 the width is scaled by plDoc.mToft; any other unit code keeps 1.0.
            if (plDoc.m_intUnit == 1)
            {
                shearBeamWidthX *= plDoc.mToft;
            }
            shearBeamWidthY = shearBeamWidthX;


            // The four bottom corners at z = -m_dbSoilTotalHeight are (0,0), (W,0), (W,W) and
            // (0,W).
            plDoc.m_dbShearBeamCoor[0, 0] = 0;
            plDoc.m_dbShearBeamCoor[0, 1] = 0;
            plDoc.m_dbShearBeamCoor[0, 2] = -plDoc.m_dbSoilTotalHeight;

            plDoc.m_dbShearBeamCoor[1, 0] = shearBeamWidthX;
            plDoc.m_dbShearBeamCoor[1, 1] = 0;
            plDoc.m_dbShearBeamCoor[1, 2] = -plDoc.m_dbSoilTotalHeight;

            plDoc.m_dbShearBeamCoor[2, 0] = shearBeamWidthX;
            plDoc.m_dbShearBeamCoor[2, 1] = shearBeamWidthY;
            plDoc.m_dbShearBeamCoor[2, 2] = -plDoc.m_dbSoilTotalHeight;

            plDoc.m_dbShearBeamCoor[3, 0] = 0;
            plDoc.m_dbShearBeamCoor[3, 1] = shearBeamWidthY;
            plDoc.m_dbShearBeamCoor[3, 2] = -plDoc.m_dbSoilTotalHeight;

            double dbZCoor = -plDoc.m_dbSoilTotalHeight;
            // Each higher level copies x and y from the level below it and takes its z from
            // ShearBeamHeight, so the top level has z = 0.
            for (int i1 = 0; i1 < TotalNumLayers; i1++)
            {
                dbZCoor = ShearBeamHeight[i1 + 1] - ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1];
                // create individual assess
                for (int i2 = 0; i2 < 4; i2++)
                {
                    // twice loop ( top and bottom );
                    for (int i3 = 0; i3 < 3; i3++)
                    {
                        if (i3 <= 1)
                        {
                            // x and y coordinates
                            plDoc.m_dbShearBeamCoor[(i1 + 1) * 4 + i2, i3] = plDoc.m_dbShearBeamCoor[(i1) * 4 + i2, i3];
                        }
                        else
                        {
                            // z coordinates
                            plDoc.m_dbShearBeamCoor[(i1 + 1) * 4 + i2, i3] = dbZCoor;
                        }
                    }
                }
            }

            // ground surface point load node number
            plDoc.m_intPointLoadNode = TotalNumLayers * 4 + 1;

            // ground surface nodes
            plDoc.m_intGroundSurfaceNodes = new int[4];
            // Both the point load node and the surface nodes are the top level's nodes. With 3
            // cells the load node is 13 and the surface nodes are 13 to 16.
            for (int i4 = 0; i4 < 4; i4++)
            {
                plDoc.m_intGroundSurfaceNodes[i4] = TotalNumLayers * 4 + i4 + 1;

            }

            // shear beam elemement connectivity, material type
            int d = 0;
            // Cell i is counted from the bottom, while the material list runs from the top, hence
            // the reversed index. [1, 1, 2] therefore becomes [2, 1, 1] from the bottom cell up.
            for (i = 0; i < TotalNumLayers; i++)
            {
                plDoc.m_intShearBeamMat[i] = intShearBeamMatID[TotalNumLayers - 1 - i];
                plDoc.m_intShearBeamMatTemp[i] = intShearBeamMatID[TotalNumLayers - 1 - i];
                plDoc.m_intShearBeamMatPerm[i] = intShearBeamMatID[TotalNumLayers - 1 - i];

                for (int j = 0; j < 4; j++)
                {
                    // The first four connectivity columns are the cell's lower face and the last
                    // four its upper face; cell 0 uses nodes 1 to 4 and 5 to 8.
                    plDoc.m_intShearBeamConn[i, j] = i * 4 + j + 1;
                }
                for (int j = 0; j < 4; j++)
                {
                    plDoc.m_intShearBeamConn[i, j + 4] = (i + 1) * 4 + j + 1;
                }
                // Ties the second, third and fourth upper-face nodes to the first one, each with
                // three flags set to 1. For cell 0 this ties nodes 6, 7 and 8 to node 5.
                for (int j = 0; j < 3; j++)
                {
                    plDoc.m_intShearBeamTiedNodes[d, 0] = plDoc.m_intShearBeamConn[i, 4];
                    plDoc.m_intShearBeamTiedNodes[d, 1] = plDoc.m_intShearBeamConn[i, 5 + j];
                    plDoc.m_intShearBeamTiedNodes[d, 2] = 1;
                    plDoc.m_intShearBeamTiedNodes[d, 3] = 1;
                    plDoc.m_intShearBeamTiedNodes[d, 4] = 1;
                    d++;
                }
            }

            // pier elements for OpenSeesPLDoc (only one observation comparment);
            plDoc.m_NumOutLocations = 1;
            plDoc.m_NumOutLocations2 = plDoc.m_NumOutLocations;
            plDoc.m_intNumOutLocations = plDoc.m_NumOutLocations;
            plDoc.m_intNumOutLocations2 = plDoc.m_NumOutLocations2;
            plDoc.m_NumOutNodes = TotalNumLayers + 1;
            plDoc.m_NumOutEles = TotalNumLayers;

            plDoc.m_dbLocations = new double[plDoc.m_NumOutLocations];
            plDoc.m_dbLocations2 = new double[plDoc.m_NumOutLocations];
            plDoc.m_OutNodes = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutNodes];
            plDoc.m_OutEles = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutEles];

            plDoc.m_OutNodes2 = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutNodes];
            plDoc.m_OutEles2 = new int[plDoc.m_NumOutLocations, plDoc.m_NumOutEles];
            plDoc.m_dbOutNodeDepths = new double[plDoc.m_NumOutNodes];
            plDoc.m_dbOutEleDepths = new double[plDoc.m_NumOutEles];

            // boundary conditions
            plDoc.m_dbBcX1 = 0.0;
            // The side planes are the column faces at 0 and at the width, in both X and Y.
            plDoc.m_dbBcX2 = shearBeamWidthX;
            plDoc.m_dbBcY1 = 0.0;
            plDoc.m_dbBcY2 = shearBeamWidthY;
            // Z2 is the first height entry measured from the last one, the same shift used for the
            // node z coordinates.
            plDoc.m_dbBcZ1 = ShearBeamHeight[0];
            plDoc.m_dbBcZ2 = ShearBeamHeight[0] - ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1];

            // Output entry 0 is the ground surface at depth 0. Each later entry goes one level
            // deeper and 4 node numbers lower along the first corner's column.
            for (i = 0; i < plDoc.m_NumOutNodes; i++)
            {
                plDoc.m_dbOutNodeDepths[i] = ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1] - ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1 - i];
                plDoc.m_OutNodes[0, i] = TotalNumLayers * 4 + 1 - (i) * 4;
                plDoc.m_OutNodes2[0, i] = TotalNumLayers * 4 + 1 - (i) * 4;
            }

            double d1, d2, m;
            m = 0;
            // d1 and d2 are the upper and lower depths of the i-th cell from the top, and the
            // recorded depth is d2 - (d2 - d1)(1 - m) / 2. For depths 2 and 4, m = 0 gives 3, and
            // m = 0.57735 gives about 3.577.
            for (i = 0; i < plDoc.m_NumOutEles; i++)
            {
                d1 = Math.Abs(ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1] - ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1 - i]);
                d2 = Math.Abs(ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1] - ShearBeamHeight[ShearBeamHeight.GetLength(0) - 1 - i - 1]);
                if (plDoc.m_intElement94 == 1)
                {
                    m = 0;
                    plDoc.m_dbOutEleDepths[i] = d2 - (d2 - d1) * (1 - m) / 2;
                }
                else
                {
                    m = 0.57735;
                    plDoc.m_dbOutEleDepths[i] = d2 - (d2 - d1) * (1 - m) / 2;
                }
                // Output element i is cell number TotalNumLayers - i, so entry 0 is the surface
                // cell.
                plDoc.m_OutEles[0, i] = TotalNumLayers - (i);
                plDoc.m_OutEles2[0, i] = TotalNumLayers - (i);
            }

            // assign total number of out locations ( demonstration purpose )
            plDoc.m_intNumOutNodes = plDoc.m_NumOutNodes;
            plDoc.m_intNumOutEles = plDoc.m_NumOutEles;
            plDoc.m_intOutNodes = plDoc.m_OutNodes;
            plDoc.m_intOutEles = plDoc.m_OutEles;
            plDoc.m_intOutNodes2 = plDoc.m_OutNodes2;
            plDoc.m_intOutEles2 = plDoc.m_OutEles2;
            plDoc.m_intNumOutLocations = plDoc.m_NumOutLocations;
            plDoc.m_intNumOutLocations2 = plDoc.m_NumOutLocations2;

            // for shear beam for displacement measument; one element at ground surface ;
            plDoc.m_intNumPileElementsAtGroundSurface = 1;
            // The single ground-surface element is the top cell, numbered TotalNumLayers.
            plDoc.m_intPileelementsAtGroundSurface = new int[plDoc.m_intNumPileElementsAtGroundSurface];
            plDoc.m_intPileelementsAtGroundSurface[0] = TotalNumLayers - (0);

            // below is for transfering the propoerty
            plDoc.m_intSoilElementsAtGroundSurface = new int[1];
            plDoc.m_intSoilElementsAtGroundSurface[0] = TotalNumLayers;

            // transfer the value to the main document variables

            plDoc.ShearBeamHeight = ShearBeamHeight;
            // The layer heights and widths are copied back onto plDoc so that it holds the same
            // values as these fields.
            plDoc.shearBeamWidthX = shearBeamWidthX;
            plDoc.shearBeamWidthY = shearBeamWidthY;

            // assign solid element node variables;
            plDoc.m_intNumSolidBc = 0;

            // For OpenSeesPL Mesh Plot and Demonstration Area
            plDoc.m_intSideNodeFlag = new int[NumNodes];
            // Every node of the shear beam column counts as a side node, because every node lies
            // on the column's outer faces.
            for (i = 0; i < NumNodes; i++)
            {
                plDoc.m_intSideNodeFlag[i] = 1;
            }

            return true;
        }
    }
}
