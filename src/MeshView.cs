/*
 * Renders a finite element model into an OpenTK GLControl using immediate-mode OpenGL, reading all
 * geometry, connectivity, material ids and view settings from the shared plDoc object. RecalcOrtho
 * fits a cube around the node coordinates and writes the projection bounds and the model center
 * back into plDoc. Each draw method then reads those bounds through SetupViewport, applies zoom
 * and rotation about the model center, draws edges, nodes and filled hexahedron faces, and swaps
 * buffers. DrawFiniteElementMesh handles the full model, including beam, pile and pier lines and
 * axes, while DrawShearBeamFiniteElementMesh draws only the shear-beam element set. plDoc and glc
 * must be assigned before any method here is called.
 */
using System;
using System.Linq;
using System.Windows;
using OpenTK.Graphics.OpenGL;
using System.Windows.Forms;

namespace OpenSeesPL
{
    public class MeshView
    {
        /// <summary>
        /// Target control: the draw methods make its context current and present through its
        /// SwapBuffers, and its Width and Height size the viewport.
        /// </summary>
        public OpenTK.GLControl glc;
        public FiniteElementMesh feMesh;
        /// <summary>
        /// When true, DrawFiniteElementMesh refreshes the deformed beam coordinates in plDoc before
        /// drawing.
        /// </summary>
        public bool m_blDeformedMesh;
        /// <summary>
        /// Row of plDoc.m_dbDisp read for the deformed coordinates; it must be a valid step index
        /// whenever m_blDeformedMesh is set.
        /// </summary>
        public int m_intCurrStep;

        /// <summary>
        /// Shared model and view state: coordinates, connectivity, materials, zoom, rotation
        /// offsets and ortho bounds are all read from or written to this object.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Ten-entry RGB palette for solid faces; material ids cycle through it by (mat - 1) % 10,
        /// so ids 1, 11 and 21 share the first row.
        /// </summary>
        readonly float[,] Color = new float[,] {
                                {1.0f, 0.7f, 0.0f},
                                {0.00f, 0.5f, 1.0f},
                                {0.00f, 0.5f, 0.25f}, //dark sea-green
                                {0.00f, 0.75f, 1.00f},
                                {0.00f,1.00f,0.00f},
                                {0.56f,0.14f,0.42f},
                                {0.56f, 0.56f, 0.74f},//faint purple
                                {0.59f, 0.59f, 0.59f},
                                {0.62f, 0.44f, 0.23f},//bronze
                                {0.25f, 0.88f, 0.82f} };//turqoise

        /// <summary>
        /// Six quad faces of an 8-node hexahedron, given as 1-based positions in a connectivity
        /// row: the first ring, the second ring, then the four sides that join them. Each position
        /// is looked up in the row, and the stored node number is made 0-based again.
        /// </summary>
        readonly int[,] face = new int[,] {  { 1, 2, 3, 4 }, { 5, 6, 7, 8 }, { 1, 2, 6, 5 },
        { 2, 3, 7, 6 }, { 3, 4, 8, 7 }, { 4, 1, 5, 8 } };

        public MeshView()
        {            
            m_blDeformedMesh = false;
        }

        /// <summary>
        /// Loads an orthographic projection from ortho in the order left, right, bottom, top, near,
        /// far, then fits a square viewport to the control so the view cube keeps equal scale on
        /// both screen axes.
        /// </summary>
        public void SetupViewport(float[] ortho)
        {
            var w = glc.Width;
            var h = glc.Height;
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();

            GL.Ortho(ortho[0], ortho[1], ortho[2], ortho[3], ortho[4], ortho[5]);


            // The square side is the larger control dimension, centred by a negative offset on the
            // shorter axis so the overflow is cropped evenly. For an 800x600 control the viewport
            // is (0, -100, 800, 800); for 600x800 it is (-100, 0, 800, 800).
            if (w > h)
                GL.Viewport(0, -(int)((w - h) / 2.0), w, w);
            else
                GL.Viewport((w - h) / 2, 0, h, h);
                       
            // Leaves the modelview matrix active, which the draw methods rely on before they call
            // LoadIdentity.
            GL.MatrixMode(MatrixMode.Modelview);
            glc.MakeCurrent();
        }

        /// <summary>
        /// Fits a cube around all nodes of the current model, centred on their bounding box. Stores
        /// the result in plDoc as the projection bounds, a copy of those bounds, and the model
        /// center that zoom and rotation pivot on.
        /// </summary>
        public void RecalcOrtho()
        {            
            double maxX = 0, minX = 0;
            double maxY = 0, minY = 0;
            double maxZ = 0, minZ = 0;            

            double[,] CooMatrix;
            int nnodes;
            // Shear-beam models take their node count from the coordinate array's first dimension;
            // the other path uses m_TotalNumNodes, which must not exceed the rows of m_dbCoor.
            if (plDoc.m_blShearBeamAnalysis)
            {
                CooMatrix = plDoc.m_dbShearBeamCoor;
                nnodes = plDoc.m_dbShearBeamCoor.GetLength(0);
            }
            else
            {
                CooMatrix = plDoc.m_dbCoor;
                nnodes = plDoc.m_TotalNumNodes;                
            }

            for (int i = 0; i < nnodes; i++)
            {
                // The first node seeds all six extremes, so negative coordinates are handled. With
                // zero nodes they stay 0, and the box collapses to the origin with a zero
                // half-width.
                if(i == 0)
                {
                    maxX = CooMatrix[i,0]; minX = CooMatrix[i, 0];                
                    maxY = CooMatrix[i, 1]; minY = CooMatrix[i, 1];
                    maxZ = CooMatrix[i, 2]; minZ = CooMatrix[i, 2];
                }
                else
                {
                    // Once seeded, min never exceeds max, so a value below min cannot also be
                    // above max and the else-if skips no case.
                    if (CooMatrix[i, 0] < minX) minX = CooMatrix[i, 0];
                    else if (CooMatrix[i, 0] > maxX) maxX = CooMatrix[i, 0];

                    if (CooMatrix[i, 1] < minY) minY = CooMatrix[i, 1];
                    else if (CooMatrix[i, 1] > maxY) maxY = CooMatrix[i, 1];

                    if (CooMatrix[i, 2] < minZ) minZ = CooMatrix[i, 2];
                    else if (CooMatrix[i, 2] > maxZ) maxZ = CooMatrix[i, 2];
                }
            }
            
            double dx = Math.Abs(maxX - minX) / 2.0;
            double dy = Math.Abs(maxY - minY) / 2.0;
            double dz = Math.Abs(maxZ - minZ) / 2.0;
            // Half of the largest extent, plus a 20 percent margin, gives one half-width for all
            // three axes. For example, x 0..100, y 0..40 and z -30..0 give dx 50, dy 20, dz 15 and
            // min1 60.
            double min1 = Math.Max(Math.Max(dx, dy), dz) * 1.2;

            double cx = (maxX + minX) / 2.0;
            double cy = (maxY + minY) / 2.0;
            double cz = (maxZ + minZ) / 2.0;

            plDoc.m_dbModelCenterCoor[0] = (float)cx;
            plDoc.m_dbModelCenterCoor[1] = (float)cy;
            plDoc.m_dbModelCenterCoor[2] = (float)cz;
            // Continuing the example, the center (50, 20, -15) gives x -10..110 and y -40..80. The
            // near and far values are the z limits multiplied by 10, here -750 and 450.
            plDoc.m_dbaOrtho[0] = (float)(cx - min1);
            plDoc.m_dbaOrtho[1] = (float)(cx + min1);
            plDoc.m_dbaOrtho[2] = (float)(cy - min1);
            plDoc.m_dbaOrtho[3] = (float)(cy + min1);
            plDoc.m_dbaOrtho[4] = (float)((cz - min1) * 10);
            plDoc.m_dbaOrtho[5] = (float)((cz + min1) * 10);
                 
            // Keeps a separate copy of the freshly fitted bounds in m_dbaOrthoOrg, apart from
            // m_dbaOrtho, which the draw methods read.
            for (int i = 0; i < 6; i++)
                plDoc.m_dbaOrthoOrg[i] = plDoc.m_dbaOrtho[i];

            // Marks the control for repaint, so the next draw uses the new bounds.
            glc.Invalidate();
        }

        /// <summary>
        /// Draws the full model in one frame. The order is axes, hexahedron wireframes and nodes,
        /// optional beam, pile, pile-cap and pier lines, cyan faces for some slab elements, and
        /// then material-coloured solid faces. Finally it presents the back buffer.
        /// </summary>
        public void DrawFiniteElementMesh()
        {
            int ne, i, j;
            int p0, p1;
            // calc displacements         
            double scale_factor = 10.0;
            int iCurrStep = m_intCurrStep;
            double[,] plot_Coor = plDoc.m_dbBeamCoor;
           
            // Writes into plDoc.m_dbDeformedBeamCoor through the plot_Coor reference. Each
            // coordinate is the beam coordinate plus ten times the displacement at the current
            // step, read from column i*3 + j + 1, so node 2's y component (j = 1) comes from
            // column 8.
            if (m_blDeformedMesh)
            {
                plot_Coor = plDoc.m_dbDeformedBeamCoor;
                for (i = 0; i < plDoc.m_intNumBridgeNodes; i++)
                {
                    for (j = 0; j < 3; j++)
                        plot_Coor[i, j] = plDoc.m_dbBeamCoor[i, j] + scale_factor* plDoc.m_dbDisp[iCurrStep, i*3+ j+1];
                }                
            }
            // Uses the bounds in plDoc.m_dbaOrtho, which RecalcOrtho fills.
            float[] Ortho = plDoc.m_dbaOrtho;
            SetupViewport(Ortho);
            glc.MakeCurrent();

            // clear frame buffer
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            GL.MatrixMode(MatrixMode.Modelview);
            // Starting from identity means the rotation offsets are applied as absolute angles
            // each frame rather than accumulating.
            GL.LoadIdentity();

            //rotate            
            float cdx = 0, cdy = 0, cdz = 0, s;
            s = (float)plDoc.m_dbZoomFactor;
            // Every vertex is drawn as s*coord + cd, with cd = -(s - 1)*center, which scales the
            // model about its center. With s = 2 and a center x of 5, x 7 becomes 9 while x 5
            // stays 5.
            cdx = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[0];
            cdy = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[1];
            cdz = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[2];
            
            float rtphi = (float)plDoc.m_dbOffsetPhi;
            float rttheta = (float)plDoc.m_dbOffsetTheta;
            float rtkappa = (float)plDoc.m_dbOffsetKappa;

            // Translates to the model center, rotates about x, y and then z by the document
            // offsets in degrees, and translates back, so rotation pivots on the center. The first
            // translation equals the center exactly, because s*c + cd = c.
            GL.Translate(s *(float)plDoc.m_dbModelCenterCoor[0] + cdx, s * (float)plDoc.m_dbModelCenterCoor[1] + cdy, s * (float)plDoc.m_dbModelCenterCoor[2] + cdz);            
            GL.Rotate(rtphi, 1, 0, 0);
            GL.Rotate(rttheta, 0, 1, 0);
            GL.Rotate(rtkappa, 0, 0, 1);
            GL.Translate(-s * (float)plDoc.m_dbModelCenterCoor[0] - cdx, -s * (float)plDoc.m_dbModelCenterCoor[1] - cdy, -s * (float)plDoc.m_dbModelCenterCoor[2] - cdz);            

            GL.Color3(System.Drawing.Color.Blue);

            // Depth testing stays on for the whole frame and is switched off before the swap.
            GL.Enable(EnableCap.DepthTest);
            // The axes get the same offsets, so their origin sits where the world origin lands
            // after scaling about the model center.
            DrawAxes(s, cdx, cdy, cdz);

            // 3.draw finite element mesh            
            GL.Color3(System.Drawing.Color.Blue);
            int N1, N2;
            // These local flags are set to constants here, so every block they guard runs, and the
            // slab test below reduces to its material conditions.
            bool IgnoreStructuralElement = false;
            bool blPlotStructure = true;
            bool blPlotConcreteSlab = true;
            bool blPlotConcreteSlabWireframe = true;

            if (!IgnoreStructuralElement)
            {
                for (ne = 0; ne < plDoc.m_intNumel; ne++)
                {                 
                    int mat = plDoc.m_intMat[ne];
                   
                    // Each element emits twelve edges in one Lines batch: four edges around
                    // connectivity positions 1-4, four around positions 5-8, and four joining
                    // position k to k+4.
                    if (blPlotConcreteSlabWireframe)
                    {
                        //draw wire frame
                        GL.LineWidth(1.0f);
                        GL.Begin(BeginMode.Lines);
                        GL.Color3(0.0f, 0.0f, 0.0f);
                        for (i = 0; i < 4; i++)
                        {

                            // Connectivity holds 1-based node numbers, so subtracting 1 gives the
                            // m_dbCoor row; a stored 0 becomes -1 and that edge is skipped. For i
                            // = 3, the wrap to position 0 closes the ring.
                            N1 = plDoc.m_intConn[ne, i] - 1;
                            N2 = plDoc.m_intConn[ne, (i + 1)] - 1;
                            if (i == 3)
                                N2 = plDoc.m_intConn[ne, 0] - 1;
                            if (N1 >= 0 && N2 >= 0)
                            {
                                GL.Vertex3(s * plDoc.m_dbCoor[N1, 0] + cdx, s * plDoc.m_dbCoor[N1, 1] + cdy, s * plDoc.m_dbCoor[N1, 2] + cdz);
                                GL.Vertex3(s * plDoc.m_dbCoor[N2, 0] + cdx, s * plDoc.m_dbCoor[N2, 1] + cdy, s * plDoc.m_dbCoor[N2, 2] + cdz);
                            }
                        }

                        for (i = 4; i < 8; i++)
                        {
                            N1 = plDoc.m_intConn[ne, i] - 1;
                            if (i == 7)
                                N2 = plDoc.m_intConn[ne, 4] - 1;
                            else
                                N2 = plDoc.m_intConn[ne, (i + 1)] - 1;

                            if (N1 >= 0 && N2 >= 0)
                            {
                                GL.Vertex3(s * plDoc.m_dbCoor[N1, 0] + cdx, s * plDoc.m_dbCoor[N1, 1] + cdy, s * plDoc.m_dbCoor[N1, 2] + cdz);
                                GL.Vertex3(s * plDoc.m_dbCoor[N2, 0] + cdx, s * plDoc.m_dbCoor[N2, 1] + cdy, s * plDoc.m_dbCoor[N2, 2] + cdz);
                            }
                        }

                        for (i = 0; i < 4; i++)
                        {

                            N1 = plDoc.m_intConn[ne, i] - 1;
                            N2 = plDoc.m_intConn[ne, (i + 4)] - 1;
                            if (N1 >= 0 && N2 >= 0)
                            {
                                GL.Vertex3(s * plDoc.m_dbCoor[N1, 0] + cdx, s * plDoc.m_dbCoor[N1, 1] + cdy, s * plDoc.m_dbCoor[N1, 2] + cdz);
                                GL.Vertex3(s * plDoc.m_dbCoor[N2, 0] + cdx, s * plDoc.m_dbCoor[N2, 1] + cdy, s * plDoc.m_dbCoor[N2, 2] + cdz);
                            }
                        }
                        GL.End();
                    }
                }

                
                //1. node-to-node
                GL.LineWidth(1.0f);
                GL.PointSize(4.0f);
                // All m_TotalNumNodes rows of m_dbCoor go into one Points batch at 4 pixels, and
                // edge-mid nodes are appended to the same batch when enabled.
                GL.Begin(BeginMode.Points);// Points,Lines                
                GL.Color3(0.0f, 0.0f, 0.0f);
                for (i = 0; i < plDoc.m_TotalNumNodes; i++)
                {

                    p0 = i;
                    if (p0 >= 0)
                    {
                        GL.Vertex3(s * plDoc.m_dbCoor[p0, 0] + cdx, s * plDoc.m_dbCoor[p0, 1] + cdy, s * plDoc.m_dbCoor[p0, 2] + cdz);
                    }
                }   
                // 2. plot edge-mid nodes
                if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
                {
                    // Edge-mid nodes come from the separate m_dbCoor9N array, and only when
                    // m_intElement94 is 1 and m_blShowMiddleNodes is set.
                    for (i = 0; i < plDoc.m_intNumnp9N; i++)
                    {
                        p0 = i;
                        if (p0 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_dbCoor9N[p0, 0] + cdx, s * plDoc.m_dbCoor9N[p0, 1] + cdy, s * plDoc.m_dbCoor9N[p0, 2] + cdz);
                        }
                    }
                }
                GL.End();                
            }


            //plot beam elements 
            if (!plDoc.m_blRemovePileAndRigidLinks)
            {
                // Beam-type lines use m_BeamCoor with indices stored 0-based, unlike the 1-based
                // hexahedron connectivity, and any pair with a negative index is skipped. The
                // whole group is skipped when m_blRemovePileAndRigidLinks is set.
                GL.LineWidth(3.0f);
                GL.Color3(System.Drawing.Color.Black);
                GL.Begin(BeginMode.Lines);
                for (i = 0; i < plDoc.m_TotalRigidLinks; i++)
                {
                    p0 = plDoc.m_EleRigidLinkNew[i, 0];
                    p1 = plDoc.m_EleRigidLinkNew[i, 1];
                    if (p0 >= 0 && p1 >= 0)
                    {
                        GL.Vertex3(s * plDoc.m_BeamCoor[p0, 0] + cdx, s * plDoc.m_BeamCoor[p0, 1] + cdy, s * plDoc.m_BeamCoor[p0, 2] + cdz);
                        GL.Vertex3(s * plDoc.m_BeamCoor[p1, 0] + cdx, s * plDoc.m_BeamCoor[p1, 1] + cdy, s * plDoc.m_BeamCoor[p1, 2] + cdz);
                    }
                }
                GL.End();

                //Beam Lines                    
                GL.LineWidth(3.0f);
                // Pile elements are drawn in red at width 3, after the black rigid links.
                GL.Color3(System.Drawing.Color.Red);
                GL.Begin(BeginMode.Lines);
                for (i = 0; i < plDoc.m_intNumPileEles; i++)
                {
                    p0 = plDoc.m_intPileEles[i, 0];
                    p1 = (plDoc.m_intPileEles[i, 1]);
                    if (p0 >= 0 && p1 >= 0)
                    {
                        GL.Vertex3(s * plDoc.m_BeamCoor[p0, 0] + cdx, s * plDoc.m_BeamCoor[p0, 1] + cdy, s * plDoc.m_BeamCoor[p0, 2] + cdz);
                        GL.Vertex3(s * plDoc.m_BeamCoor[p1, 0] + cdx, s * plDoc.m_BeamCoor[p1, 1] + cdy, s * plDoc.m_BeamCoor[p1, 2] + cdz);
                    }
                }
                GL.End();

                //plot nodes 
                GL.LineWidth(1.0f);
                GL.PointSize(4.0f);
                GL.Begin(BeginMode.Points);// Points,Lines                  
                GL.Color3(0.0f, 0.0f, 0.0f);
                // Beam nodes are drawn as points from the first m_intNumBeamNodes rows of
                // m_BeamCoor.
                for (i = 0; i < plDoc.m_intNumBeamNodes; i++)
                {
                    p0 = i;
                    if (p0 >= 0)
                    {
                        GL.Vertex3(s * plDoc.m_BeamCoor[p0, 0] + cdx, s * plDoc.m_BeamCoor[p0, 1] + cdy, s * plDoc.m_BeamCoor[p0, 2] + cdz);
                    }
                }
                GL.End();

                //pile cap links
                if (plDoc.m_blPileGroup && plDoc.m_TotalPileCapLinks > 0)
                {
                    // Pile-cap links appear only in pile-group models that have at least one link.
                    GL.LineWidth(2.0f);
                    GL.Color3(System.Drawing.Color.Black);
                    GL.Begin(BeginMode.Lines);
                    for (i = 0; i < plDoc.m_TotalPileCapLinks; i++)
                    {
                        p0 = plDoc.m_ElePileCapLink[i, 0];
                        p1 = plDoc.m_ElePileCapLink[i, 1];
                        if (p0 >= 0 && p1 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_BeamCoor[p0, 0] + cdx, s * plDoc.m_BeamCoor[p0, 1] + cdy, s * plDoc.m_BeamCoor[p0, 2] + cdz);
                            GL.Vertex3(s * plDoc.m_BeamCoor[p1, 0] + cdx, s * plDoc.m_BeamCoor[p1, 1] + cdy, s * plDoc.m_BeamCoor[p1, 2] + cdz);
                        }
                    }
                    GL.End();
                }

                //plot pier beam elements
                if (plDoc.m_blPileGroup && plDoc.m_dbPierHeight > 0)
                {
                    // Pier elements appear only in pile-group models with a positive pier height.
                    GL.LineWidth(2.0f);
                    GL.Color3(System.Drawing.Color.Black);
                    GL.Begin(BeginMode.Lines);
                    for (i = 0; i < plDoc.m_intNumPierBeamElements; i++)
                    {
                        p0 = plDoc.m_intPierEles[i, 0];
                        p1 = plDoc.m_intPierEles[i, 1];
                        if (p0 >= 0 && p1 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_BeamCoor[p0, 0] + cdx, s * plDoc.m_BeamCoor[p0, 1] + cdy, s * plDoc.m_BeamCoor[p0, 2] + cdz);
                            GL.Vertex3(s * plDoc.m_BeamCoor[p1, 0] + cdx, s * plDoc.m_BeamCoor[p1, 1] + cdy, s * plDoc.m_BeamCoor[p1, 2] + cdz);
                        }
                    }                        
                    GL.End();
                }
            }
            
            //plot solid element
            if (blPlotStructure)
            {
                for (i = 0; i < plDoc.m_intNumel; i++)
                {
                    int mats = plDoc.m_intMat[i];

                    // Cyan faces at alpha 0.1 are drawn for elements whose m_MatTemp is 101 while
                    // their current material is not 101, and only while piles are shown.
                    if (!blPlotConcreteSlab || (plDoc.m_MatTemp[i] == 101 && mats != 101 && !plDoc.m_blRemovePileAndRigidLinks))
                    {
                        GL.Color4(0.0f, 1.0f, 1.0f, 0.1f);
                    
                        for (j = 0; j < 6; j++)
                        {
                            GL.Begin(BeginMode.Quads);
                            for (N1 = 0; N1 < 4; N1++)
                            {
                                p0 = plDoc.m_intConn[i, face[j, N1] - 1] - 1;
                                if (p0 >= 0)
                                {
                                    // Inside this branch the second test is always false. Corners
                                    // at positions 5-8 therefore take the unscaled
                                    // m_dbPileHeightAboveSurface plus cdz as z, stretching that
                                    // ring to the pile height while x and y keep their scaled
                                    // values.
                                    if (face[j, N1] <= 4 || (blPlotConcreteSlab && (plDoc.m_MatTemp[i] != 101 
                                        || mats == 101 || plDoc.m_blRemovePileAndRigidLinks)))
                                    {
                                        GL.Vertex3(s * plDoc.m_dbCoor[p0, 0] + cdx, s * plDoc.m_dbCoor[p0, 1] + cdy, s * plDoc.m_dbCoor[p0, 2] + cdz);
                                    }
                                    else
                                    {
                                        GL.Vertex3(s * plDoc.m_dbCoor[p0, 0] + cdx, s * plDoc.m_dbCoor[p0, 1] + cdy, s * plDoc.m_dbPileHeightAboveSurface + cdz);
                                    }
                                }
                            }
                            GL.End();
                        }
                    }
                }
            }

            //6. Plot With Cover                
            GL.Enable(EnableCap.PolygonOffsetFill);
            // Polygon offset pushes filled faces slightly deeper, so the black wireframe edges at
            // the same depth still pass the depth test over them.
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.PolygonOffset(1.0f, 1.0f);
            
            if (!IgnoreStructuralElement)
            {
                for (i = 0; i < plDoc.m_intNumel; i++)
                {
                    // Material ids up to 100 pick a palette row; for example, 13 gives (13 - 1) %
                    // 10 = 2. Ids 101 to 104 get fixed colours, and any other id keeps the colour
                    // left by the previous element or earlier drawing.
                    if (plDoc.m_intMat[i] <= 100 )
                    {
                        int Colorid = (plDoc.m_intMat[i] - 1) % 10;
                        GL.Color3(Color[Colorid, 0], Color[Colorid, 1], Color[Colorid, 2]);
                    }
                    else if (plDoc.m_intMat[i] == 101)
                    {
                        GL.Color3(System.Drawing.Color.Blue);
                    }
                    else if (plDoc.m_intMat[i] == 102)
                    {                        
                        GL.Color3(System.Drawing.Color.DarkBlue);
                    }
                    else if (plDoc.m_intMat[i] == 103)
                    {
                        GL.Color3(System.Drawing.Color.Gray);
                    }
                    else if (plDoc.m_intMat[i] == 104)
                    {
                        GL.Color3(System.Drawing.Color.LightGreen);
                    }

                    // Each of the six faces is its own Quads batch built from the face table; a
                    // corner whose connectivity entry is 0 is left out of the batch.
                    for (j = 0; j < 6; j++)
                    {
                        GL.Begin(BeginMode.Quads);
                        for (N1 = 0; N1 < 4; N1++)
                        {
                            p0 = plDoc.m_intConn[i, face[j, N1] - 1] - 1;
                            if (p0 >= 0)
                            {
                                GL.Vertex3(s * plDoc.m_dbCoor[p0, 0] + cdx, s * plDoc.m_dbCoor[p0, 1] + cdy, s * plDoc.m_dbCoor[p0, 2] + cdz);
                            }
                        }
                        GL.End();
                    }
                }
            }
                        
            // Turning both states off leaves depth testing and polygon offset disabled for any
            // later drawing on this context.
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.PolygonOffsetFill);

            // Presents the finished back buffer in the control.
            glc.SwapBuffers();
        }


        /// <summary>
        /// Draws the shear-beam model using the same viewport, zoom and rotation steps as
        /// DrawFiniteElementMesh, but without axes or beam lines. It reads m_dbShearBeamCoor and
        /// m_intShearBeamConn and colours every element from the palette.
        /// </summary>
        public void DrawShearBeamFiniteElementMesh()
        {
            double[,] CooMatrix = plDoc.m_dbShearBeamCoor;
            int nnodes = plDoc.m_dbShearBeamCoor.GetLength(0);
            int ns, i, j;
            
            float[] Ortho = plDoc.m_dbaOrtho;
            SetupViewport(Ortho);
            glc.MakeCurrent();

            // clear frame buffer
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();

            //rotate            
            float cdx = 0, cdy = 0, cdz = 0, s;
            s = (float)plDoc.m_dbZoomFactor;
            cdx = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[0];
            cdy = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[1];
            cdz = -(s - 1) * (float)plDoc.m_dbModelCenterCoor[2];

            float rtphi = (float)plDoc.m_dbOffsetPhi;
            float rttheta = (float)plDoc.m_dbOffsetTheta;
            float rtkappa = (float)plDoc.m_dbOffsetKappa;

            GL.Translate(s * (float)plDoc.m_dbModelCenterCoor[0] + cdx, s * (float)plDoc.m_dbModelCenterCoor[1] + cdy, s * (float)plDoc.m_dbModelCenterCoor[2] + cdz);
            GL.Rotate(rtphi, 1, 0, 0);
            GL.Rotate(rttheta, 0, 1, 0);
            GL.Rotate(rtkappa, 0, 0, 1);
            GL.Translate(-s * (float)plDoc.m_dbModelCenterCoor[0] - cdx, -s * (float)plDoc.m_dbModelCenterCoor[1] - cdy, -s * (float)plDoc.m_dbModelCenterCoor[2] - cdz);

            GL.Color3(System.Drawing.Color.Blue);            
            GL.Enable(EnableCap.DepthTest);


            // 3.draw finite element mesh            
            int N1, N2;                   
            bool blPlotShearBeamWireframe = true;

            // The element count comes from the connectivity array's first dimension, so every row
            // is drawn; the same twelve-edge pattern and 1-based numbering apply as in the full
            // model.
            for (ns = 0; ns < plDoc.m_intShearBeamConn.GetLength(0); ns++)
            {
                int mat = plDoc.m_intShearBeamMat[ns];

                if (blPlotShearBeamWireframe)
                {
                    //draw wire frame
                    GL.LineWidth(1.0f);
                    GL.Begin(BeginMode.Lines);
                    GL.Color3(0.0f, 0.0f, 0.0f);
                    for (i = 0; i < 4; i++)
                    {

                        N1 = plDoc.m_intShearBeamConn[ns, i] - 1;
                        N2 = plDoc.m_intShearBeamConn[ns, (i + 1)] - 1;
                        if (i == 3)
                            N2 = plDoc.m_intShearBeamConn[ns, 0] - 1;
                        if (N1 >= 0 && N2 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N1, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N1, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N1, 2] + cdz);
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N2, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N2, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N2, 2] + cdz);
                        }
                    }

                    for (i = 4; i < 8; i++)
                    {
                        N1 = plDoc.m_intShearBeamConn[ns, i] - 1;
                        if (i == 7)
                            N2 = plDoc.m_intShearBeamConn[ns, 4] - 1;
                        else
                            N2 = plDoc.m_intShearBeamConn[ns, (i + 1)] - 1;

                        if (N1 >= 0 && N2 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N1, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N1, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N1, 2] + cdz);
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N2, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N2, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N2, 2] + cdz);
                        }
                    }

                    for (i = 0; i < 4; i++)
                    {

                        N1 = plDoc.m_intShearBeamConn[ns, i] - 1;
                        N2 = plDoc.m_intShearBeamConn[ns, (i + 4)] - 1;
                        if (N1 >= 0 && N2 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N1, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N1, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N1, 2] + cdz);
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[N2, 0] + cdx, s * plDoc.m_dbShearBeamCoor[N2, 1] + cdy, s * plDoc.m_dbShearBeamCoor[N2, 2] + cdz);
                        }
                    }
                    GL.End();
                }
            }

            //1. node-to-node
            GL.LineWidth(1.0f);
            GL.PointSize(4.0f);
            GL.Begin(BeginMode.Points);// Points,Lines                
            GL.Color3(0.0f, 0.0f, 0.0f);
            // Every row of m_dbShearBeamCoor is drawn as a point, followed by the edge-mid nodes
            // of m_dbShearBeamCoor9N when enabled.
            for (i = 0; i < plDoc.m_dbShearBeamCoor.GetLength(0); i++)
            {

                int p0 = i;
                if (p0 >= 0)
                {
                    GL.Vertex3(s * plDoc.m_dbShearBeamCoor[p0,0] + cdx, s * plDoc.m_dbShearBeamCoor[p0, 1] + cdy, s * plDoc.m_dbShearBeamCoor[p0, 2] + cdz);
                }
            }
            // 2. plot edge-mid nodes
            if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
            {
                for (i = 0; i < plDoc.m_intShearBeamNumnp9N; i++)
                {
                    int p0 = i;
                    if (p0 >= 0)
                    {
                        GL.Vertex3(s * plDoc.m_dbShearBeamCoor9N[p0,0] + cdx, s * plDoc.m_dbShearBeamCoor9N[p0, 1] + cdy, s * plDoc.m_dbShearBeamCoor9N[p0, 2] + cdz);
                    }
                }
            }
            GL.End();
            
            //6. Plot With Cover                
            GL.Enable(EnableCap.PolygonOffsetFill);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.PolygonOffset(1.0f, 1.0f);

            for (i = 0; i < plDoc.m_intShearBeamConn.GetLength(0); i++)
            {                                    
                // Every shear-beam material id goes through the palette, with no fixed colours for
                // ids above 100, so ids must be at least 1 to give a valid row; id 11 shares row 0
                // with id 1.
                int Colorid = (plDoc.m_intShearBeamMat[i] - 1) % 10;
                GL.Color3(Color[Colorid, 0], Color[Colorid, 1], Color[Colorid, 2]);

                for (j = 0; j < 6; j++)
                {
                    GL.Begin(BeginMode.Quads);
                    for (N1 = 0; N1 < 4; N1++)
                    {
                        int p0 = plDoc.m_intShearBeamConn[i, face[j, N1] - 1] - 1;
                        if (p0 >= 0)
                        {
                            GL.Vertex3(s * plDoc.m_dbShearBeamCoor[p0, 0] + cdx, s * plDoc.m_dbShearBeamCoor[p0, 1] + cdy, s * plDoc.m_dbShearBeamCoor[p0, 2] + cdz);
                        }
                    }
                    GL.End();
                }
            }
            

            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.PolygonOffsetFill);

            glc.SwapBuffers();
        }

        /// <summary>
        /// Draws x, y and z arrows in dark red, green and dark slate blue, starting from the given
        /// offset. Each arrow is a shaft plus two head strokes that begin at 90 percent of the
        /// length and spread 10 percent to each side. They are drawn in the current modelview, so
        /// they rotate with the model.
        /// </summary>
        public void DrawAxes(double ZoomFactor, double offsetx, double offsety, double offsetz)
        {
            GL.LineWidth(2.0f);
            
            double axeslen = 10.0; 
            // The length is 10 model units times plDoc.m_dbZoomFactor, matching the scale applied
            // to model vertices; with zoom 2 the shaft is 20 long and the heads start at 18.
            double axeslength = plDoc.m_dbZoomFactor * axeslen;

            GL.Begin(BeginMode.Lines); //Lines            

            GL.Color3(System.Drawing.Color.DarkRed);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz); //x            
            GL.Vertex3(axeslength + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(axeslength + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(axeslength * 0.9 + offsetx, 0.1 * axeslength + offsety, 0 + offsetz);
            GL.Vertex3(axeslength + offsetx, 0 + offsety, 0 + offsetz);
            GL.Vertex3(0.9 * axeslength + offsetx, -0.1 * axeslength + offsety, 0 + offsetz);

            GL.Color3(System.Drawing.Color.Green);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz); //y             
            GL.Vertex3(0 + offsetx, axeslength + offsety, 0 + offsetz);
            GL.Vertex3(0 + offsetx, axeslength + offsety, 0 + offsetz);
            GL.Vertex3(0.1 * axeslength + offsetx, 0.9 * axeslength + offsety, 0 + offsetz);
            GL.Vertex3(0 + offsetx, axeslength + offsety, 0 + offsetz);
            GL.Vertex3(-0.1 * axeslength + offsetx, 0.9 * axeslength + offsety, 0 + offsetz);

            GL.Color3(System.Drawing.Color.DarkSlateBlue);
            GL.Vertex3(0 + offsetx, 0 + offsety, 0 + offsetz); //z 
            GL.Vertex3(0 + offsetx, 0 + offsety, axeslength + offsetz);
            GL.Vertex3(0 + offsetx, 0 + offsety, axeslength + offsetz);
            GL.Vertex3(0.1 * axeslength + offsetx, 0 + offsety, 0.9 * axeslength + offsetz);
            GL.Vertex3(0 + offsetx, 0 + offsety, axeslength + offsetz);
            GL.Vertex3(-0.1 * axeslength + offsetx, 0 + offsety, 0.9 * axeslength + offsetz);

            GL.End();
        }
    }
}
