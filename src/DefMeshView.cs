/*
 * Holds analysis results for a 3D mesh, derives display ranges and scale factors from them, and
 * draws the deformed mesh with OpenGL through OpenTK on a GLControl. TransferDisplacementOutput
 * must run first: it sets the node counts, step count and row layout that TransferStressOutput
 * then uses to derive excess pore pressure, its ratio and the min/max of every quantity.
 * RecalcOrtho then fits a cube-shaped orthographic box around the undeformed nodes and picks
 * displacement scale factors from the largest displacements found. DrawFiniteElementMeshFinal
 * builds deformed coordinates for soil, middle, pile, pier and cap nodes in one shared row layout.
 * It picks a contour value and range from m_intGraphType and m_intGrav, then draws wireframe,
 * coloured faces, piles, links and cap. Through the plDoc document it also shares many arrays and
 * the view settings (ortho box, zoom, rotation angles).
 */
using Microsoft.Win32;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace OpenSeesPL
{
    /// <summary>
    /// One instance per view; most public fields are filled here from plDoc and read back by other
    /// code, so array fields often point at the same arrays the document holds.
    /// </summary>
    public class DefMeshView : IDisposable
    {
        #region Field

        /// <summary>
        /// Legend bar size in pixels; SetupViewport sets these to 16 and 38 and converts them to
        /// model units in m_dbBarUnitHeight and m_dbBarWidth.
        /// </summary>
        private int BarUnitHeightInPixel;
        private int BarWidthInPixel;
        /// <summary>
        /// Pixel position of the legend bar, recomputed by SetupViewport on each draw from the
        /// control size.
        /// </summary>
        private int BarX;
        private int BarY;

        private bool buttonDown;

        public DefMeshData defMeshData;

        /// <summary>
        /// Receives the current contour range (m_dbMin, m_dbMax) at the end of the node pass in
        /// DrawFiniteElementMeshFinal.
        /// </summary>
        public DeformedMesh deformedMesh;

        /// <summary>
        /// The OpenGL surface drawn to; SetupViewport reads its size, and each draw makes it
        /// current and swaps its buffers.
        /// </summary>
        public GLControl glcDef;

        /// <summary>
        /// Pixel offset of the legend bar above the lower edge of the visible area; SetupViewport
        /// sets it to 10.
        /// </summary>
        private int htFromRightCorner;

        private int[,] m_ElePileCapLink;

        /// <summary>
        /// Number of pile node rows placed after the soil and middle nodes in every nodal array;
        /// TransferDisplacementOutput sets it and zeroes it when piles are removed or the
        /// shear-beam mesh is used.
        /// </summary>
        private int m_NumPileNodes;

        private int m_TotalPileCapLinks;

        /// <summary>
        /// When a pile cap is present, adds two extra node rows to the nodal arrays.
        /// </summary>
        private bool m_blActivateAbutment;

        public bool m_blDeformedMesh;

        /// <summary>
        /// Set to true at the start of each draw; it gates the filled faces of brick cap elements.
        /// </summary>
        private bool m_blFill;

        /// <summary>
        /// Copied from the document; together with a positive pier height it makes the drawing join
        /// the pile heads.
        /// </summary>
        private bool m_blFixedHead;

        private bool m_blGrav;

        private bool m_blIncludePorePressure;

        private bool m_blIncludeSoilAcceleration;

        private bool m_blIncludeSoilDisplacement;

        private bool m_blIncludeSoilStress;

        /// <summary>
        /// Enables the extra node rows for the deck or cap and their drawing.
        /// </summary>
        private bool m_blPileCap;

        /// <summary>
        /// Selects the multi-pile node layout (equal node blocks per pile) over the single-pile
        /// layout.
        /// </summary>
        private bool m_blPileGroup;

        /// <summary>
        /// When set, grey undeformed pile-head outlines are drawn and the cap itself is not.
        /// </summary>
        private bool m_blPileOnly;

        /// <summary>
        /// Copied from the document in TransferDisplacementOutput. When true, only soil and middle
        /// nodes are used, and stage 1 (m_intGrav == 1) shows the per-step row instead of the
        /// single Grav row.
        /// </summary>
        public bool m_blRemovePileAndRigidLinks;

        /// <summary>
        /// Suppresses the pile-head grid and the cap drawing.
        /// </summary>
        private bool m_blRemovePileCap;

        private bool m_blShowAxes;

        private bool m_blShowLegend;

        private bool m_blShowMiddleNodes;

        private bool m_blTclUseSI;

        private double[,] m_db2DViewSlices;

        private double m_dbArrowWidth;

        /// <summary>
        /// Legend bar origin in model units; SetupViewport writes the Org pair and copies it into
        /// the working pair each call.
        /// </summary>
        private double m_dbBarOrgX;

        private double m_dbBarOrgXOrg;

        private double m_dbBarOrgY;

        private double m_dbBarOrgYOrg;

        /// <summary>
        /// Legend bar unit height and width converted from pixels to model units with the current
        /// units-per-pixel ratio.
        /// </summary>
        private double m_dbBarUnitHeight;

        private double m_dbBarWidth;

        /// <summary>
        /// Beam node coordinates. Entries of m_intPileEles, m_intPierEles and m_intLinkEles index
        /// these rows directly (zero-based), unlike m_intConn, whose entries are one-based.
        /// </summary>
        private double[,] m_dbBeamCoor;

        public double[,] m_dbConfinement;

        public double[,] m_dbConfinementGrav;

        public double[,] m_dbConfinementGrav0;

        /// <summary>
        /// Undeformed soil node coordinates, one row per node with at least three columns (x, y,
        /// z).
        /// </summary>
        private double[,] m_dbCoor;

        /// <summary>
        /// Coordinates of the middle nodes; row k here is global node m_intNumnp + k in the nodal
        /// arrays.
        /// </summary>
        private double[,] m_dbCoor9N;

        /// <summary>
        /// Cap node coordinates, used when m_intDeckElementType is not 0.
        /// </summary>
        private double[,] m_dbCoorCap;

        /// <summary>
        /// Deck beam node coordinates, used when m_intDeckElementType is 0.
        /// </summary>
        private double[,] m_dbDeckBeamCoor;

        /// <summary>
        /// Deformed coordinates, rebuilt each draw as original coordinate plus m_dbScaleFactor
        /// times displacement. Rows are soil nodes, then middle nodes, then pile nodes, then pier
        /// or cap nodes.
        /// </summary>
        private double[,] m_dbDefCoor;

        /// <summary>
        /// Displacement per output step with the time column removed: node j component c sits in
        /// column j * m_intNsd + c.
        /// </summary>
        public double[,] m_dbDisp;

        /// <summary>
        /// Single row; for soil and middle nodes it holds the Grav displacement minus the Grav0
        /// displacement, and for the remaining nodes the raw Grav value.
        /// </summary>
        public double[,] m_dbDispGrav;

        /// <summary>
        /// Single row covering soil and middle nodes only.
        /// </summary>
        public double[,] m_dbDispGrav0;

        /// <summary>
        /// Pore pressure minus a reference row taken from the Grav0 or Grav pore pressure, per step
        /// and soil node.
        /// </summary>
        public double[,] m_dbExcessPorePressure;

        public double[,] m_dbExcessPorePressureGrav;

        public double[,] m_dbExcessPorePressureGrav0;

        /// <summary>
        /// Excess pore pressure divided by the absolute Grav0 vertical stress at the node, or 0
        /// when that stress is below 1E-10 in size.
        /// </summary>
        public double[,] m_dbExcessPorePressureRatio;

        public double[,] m_dbExcessPorePressureRatioGrav;

        public double[,] m_dbExcessPorePressureRatioGrav0;

        private bool m_dbIncludeLinkResponses;

        private bool m_dbIncludeResponseProfiles;

        private double m_dbLegendX;

        private double m_dbLegendX2;

        private double m_dbLegendY;

        private double m_dbLegendY2;

        /// <summary>
        /// Link displacement and force per step, three columns per link; graph types 22 to 24 pick
        /// the force column.
        /// </summary>
        private double[,] m_dbLinkDisp;

        private double[] m_dbLinkDispGrav;

        private double[,] m_dbLinkForce;

        private double[] m_dbLinkForceGrav;

        public double[,] m_dbLongStress;

        public double[,] m_dbLongStressGrav;

        public double[,] m_dbLongStressGrav0;

        /// <summary>
        /// Range fields come in sets: unsuffixed ones span all output steps, Grav ones span the
        /// single Grav row, and Grav0 ones span the single Grav0 row.
        /// </summary>
        private double m_dbMaxConfinement;

        private double m_dbMaxConfinementGrav;

        private double m_dbMaxConfinementGrav0;

        /// <summary>
        /// Range of displacement magnitude over all steps and the nodes read in
        /// TransferDisplacementOutput.
        /// </summary>
        private double m_dbMaxDisp;

        private double m_dbMaxDispGrav;

        private double m_dbMaxDispGrav0;

        /// <summary>
        /// Largest displacement magnitude per mode when the document's FEA type is 1; step i &gt; 0
        /// fills entry i - 1.
        /// </summary>
        public double[] m_dbMaxDispMode;

        /// <summary>
        /// Range of displacement magnitude over all steps, seeded from the first node of the first
        /// step; RecalcOrtho bases the main scale factor on the maximum.
        /// </summary>
        private double m_dbMaxDispPile;

        /// <summary>
        /// Per-component displacement ranges over all steps, seeded from the first node of the
        /// first step.
        /// </summary>
        private double m_dbMaxDispX;

        private double m_dbMaxDispXGrav;

        private double m_dbMaxDispXGrav0;

        private double m_dbMaxDispY;

        private double m_dbMaxDispYGrav;

        private double m_dbMaxDispYGrav0;

        private double m_dbMaxDispZ;

        private double m_dbMaxDispZGrav;

        private double m_dbMaxDispZGrav0;

        private double m_dbMaxExcessPorePressure;

        private double m_dbMaxExcessPorePressureGrav;

        private double m_dbMaxExcessPorePressureGrav0;

        private double m_dbMaxExcessPorePressureRatio;

        private double m_dbMaxExcessPorePressureRatioGrav;

        private double m_dbMaxExcessPorePressureRatioGrav0;

        /// <summary>
        /// Link force ranges read for graph types 22, 23 and 24.
        /// </summary>
        private double m_dbMaxLinkForceAxial;

        private double m_dbMaxLinkForceHori;

        private double m_dbMaxLinkForceVert;

        private double m_dbMaxLongStress;

        private double m_dbMaxLongStressGrav;

        private double m_dbMaxLongStressGrav0;

        private double m_dbMaxPorePressure;

        private double m_dbMaxPorePressureGrav;

        private double m_dbMaxPorePressureGrav0;

        /// <summary>
        /// Four entries per array, one per shear component stored at column node * 4 + k.
        /// </summary>
        private double[] m_dbMaxShearStress;

        private double[] m_dbMaxShearStressGrav;

        private double[] m_dbMaxShearStressGrav0;

        /// <summary>
        /// Six entries per array, one per strain component stored at column node * 6 + k.
        /// </summary>
        private double[] m_dbMaxStrain;

        private double[] m_dbMaxStrainGrav;

        private double[] m_dbMaxStrainGrav0;

        private double m_dbMaxStressRatio;

        private double m_dbMaxStressRatioGrav;

        private double m_dbMaxStressRatioGrav0;

        private double m_dbMaxTransStress;

        private double m_dbMaxTransStressGrav;

        private double m_dbMaxTransStressGrav0;

        private double m_dbMaxVertStress;

        private double m_dbMaxVertStressGrav;

        private double m_dbMaxVertStressGrav0;

        private double m_dbMaxx;

        private double m_dbMaxy;

        private double m_dbMaxz;

        private double m_dbMinConfinement;

        private double m_dbMinConfinementGrav;

        private double m_dbMinConfinementGrav0;

        private double m_dbMinDisp;

        private double m_dbMinDispGrav;

        private double m_dbMinDispGrav0;

        private double m_dbMinDispPile;

        private double m_dbMinDispX;

        private double m_dbMinDispXGrav;

        private double m_dbMinDispXGrav0;

        private double m_dbMinDispY;

        private double m_dbMinDispYGrav;

        private double m_dbMinDispYGrav0;

        private double m_dbMinDispZ;

        private double m_dbMinDispZGrav;

        private double m_dbMinDispZGrav0;

        private double m_dbMinExcessPorePressure;

        private double m_dbMinExcessPorePressureGrav;

        private double m_dbMinExcessPorePressureGrav0;

        private double m_dbMinExcessPorePressureRatio;

        private double m_dbMinExcessPorePressureRatioGrav;

        private double m_dbMinExcessPorePressureRatioGrav0;

        private double m_dbMinLinkForceAxial;

        private double m_dbMinLinkForceHori;

        private double m_dbMinLinkForceVert;

        private double m_dbMinLongStress;

        private double m_dbMinLongStressGrav;

        private double m_dbMinLongStressGrav0;

        private double m_dbMinPorePressure;

        private double m_dbMinPorePressureGrav;

        private double m_dbMinPorePressureGrav0;

        private double[] m_dbMinShearStress;

        private double[] m_dbMinShearStressGrav;

        private double[] m_dbMinShearStressGrav0;

        private double[] m_dbMinStrain;

        private double[] m_dbMinStrainGrav;

        private double[] m_dbMinStrainGrav0;

        private double m_dbMinStressRatio;

        private double m_dbMinStressRatioGrav;

        private double m_dbMinStressRatioGrav0;

        private double m_dbMinTransStress;

        private double m_dbMinTransStressGrav;

        private double m_dbMinTransStressGrav0;

        private double m_dbMinVertStress;

        private double m_dbMinVertStressGrav;

        private double m_dbMinVertStressGrav0;

        private double m_dbMinx;

        private double m_dbMiny;

        private double m_dbMinz;

        /// <summary>
        /// Contour value per node for the selected graph type; despite the name it holds pore
        /// pressure, stress or strain for those graph types.
        /// </summary>
        public double[] m_dbNodeDisp;

        /// <summary>
        /// Undeformed coordinates in the same row layout as m_dbDefCoor, used for the grey
        /// reference lines.
        /// </summary>
        private double[,] m_dbOrgCoor;

        private double m_dbPileHeightAboveSurface;

        public double[,] m_dbPorePressure;

        public double[,] m_dbPorePressureGrav;

        public double[,] m_dbPorePressureGrav0;

        /// <summary>
        /// Multiplier applied to displacements when forming deformed coordinates; 1 after
        /// construction until RecalcOrtho replaces it.
        /// </summary>
        public double m_dbScaleFactor;

        public double m_dbScaleFactorDyn;

        /// <summary>
        /// Per-mode scale factors, filled by RecalcOrtho only when the FEA type is 1.
        /// </summary>
        public double[] m_dbScaleFactorEigen;

        public double m_dbScaleFactorGrav;

        public double m_dbScaleFactorGrav0;

        /// <summary>
        /// Four columns per node; graph types 11 to 13 read columns 1 to 3.
        /// </summary>
        public double[,] m_dbShearStress;

        public double[,] m_dbShearStressGrav;

        public double[,] m_dbShearStressGrav0;

        /// <summary>
        /// Six columns per node; graph types 16 to 21 read columns 0 to 5.
        /// </summary>
        public double[,] m_dbStrain;

        public double[,] m_dbStrainGrav;

        public double[,] m_dbStrainGrav0;

        public double[,] m_dbStressRatio;

        public double[,] m_dbStressRatioGrav;

        public double[,] m_dbStressRatioGrav0;

        /// <summary>
        /// Time of each output step, copied from column 0 of the document's displacement rows.
        /// </summary>
        public double[] m_dbTime;

        public double[,] m_dbTransStress;

        public double[,] m_dbTransStressGrav;

        public double[,] m_dbTransStressGrav0;

        public double[,] m_dbVertStress;

        public double[,] m_dbVertStressGrav;

        public double[,] m_dbVertStressGrav0;

        private double m_dbZoomFactor;

        private int[] m_intAbutmentOutNodes;

        private int[,] m_intConn;

        private int[,] m_intConnCap;

        /// <summary>
        /// Row of the per-step arrays shown when m_intGrav is not 0 or 1, and for some stage-1
        /// cases.
        /// </summary>
        public int m_intCurrStep;

        /// <summary>
        /// 0 draws the deck as a beam polyline; any other value draws brick cap elements.
        /// </summary>
        private int m_intDeckElementType;

        /// <summary>
        /// When 1, the middle-node connectivity may be used and links alternate between main and
        /// middle layers.
        /// </summary>
        private int m_intElement94;

        private int m_intFEAType;

        /// <summary>
        /// Selects the contour: 0 none, 1 displacement magnitude, 2 to 4 displacement components, 5
        /// to 7 pore quantities, 8 to 10 normal stresses, 11 to 13 shear, 14 stress ratio, 15
        /// confinement, 16 to 21 strain, 22 to 24 link forces.
        /// </summary>
        public int m_intGraphType;

        /// <summary>
        /// Selects the stage shown: 0 uses the Grav0 row, 1 the Grav row, and any other value the
        /// per-step row at m_intCurrStep.
        /// </summary>
        public int m_intGrav;

        /// <summary>
        /// Per link, column 0 is the beam node at one end and column 1 the beam node at the other.
        /// </summary>
        private int[,] m_intLinkEles;

        /// <summary>
        /// Material per element; an element is drawn unless its m_intMatFlag entry is 101 while its
        /// material is not 101.
        /// </summary>
        private int[] m_intMat;

        private int[] m_intMatFlag;

        private int m_intMeshScale;

        private int m_intNen;

        /// <summary>
        /// Components per node; the copy loops write offsets up to +2, so it must be at least 3.
        /// </summary>
        private int m_intNsd;

        private int m_intNumAbutmentOutNodes;

        private int m_intNumBeamNodes;

        private int m_intNumLinkEles;

        /// <summary>
        /// Base number of links per layer; the layer counts used when drawing links are derived
        /// from it.
        /// </summary>
        private int m_intNumLinksPerLayer;

        private int[] m_intNumOf2DViewSlices;

        private int m_intNumOfDeckBeamElements;

        /// <summary>
        /// Number of output steps; set in TransferDisplacementOutput and used to size the arrays in
        /// TransferStressOutput.
        /// </summary>
        private int m_intNumOutSteps;

        private int m_intNumPierBeamElements;

        /// <summary>
        /// Total pile elements; in a pile group the embedded elements of all piles come first, then
        /// all above-surface elements.
        /// </summary>
        private int m_intNumPileEles;

        private int m_intNumPileElesAboveSurface;

        private int m_intNumPilesInMesh;

        private int m_intNumPilesX;

        private int m_intNumPilesY;

        /// <summary>
        /// Element and node counts of the mesh being shown, regular or shear-beam, set in
        /// TransferDisplacementOutput.
        /// </summary>
        public int m_intNumel;

        private int m_intNumelCap;

        public int m_intNumnp;

        public int m_intNumnp9N;

        private int m_intNumnpCap;

        private int[,] m_intPierEles;

        private int[,] m_intPileEles;

        /// <summary>
        /// One row per step and one column per pile node slot; a value of 1 draws a red point at
        /// that node.
        /// </summary>
        private int[,] m_intPilePlasticHinge;

        /// <summary>
        /// 0 draws the soil mesh; 1 adds grey undeformed piles; 2 draws every link; values above 2
        /// pick one link layer counted back from the last link.
        /// </summary>
        private int m_intShowOption;

        private int m_intTest;

        private int[] m_intTiedSoilNodes;

        private int m_intTotalNumOf2DViewSlices;

        private int m_intUnit;

        private int m_intViewSection;

        private int m_intXNumOfElementInSlice;

        private int[,] m_intXSliceElementFaceNum;

        private int[,] m_intXSliceElementNum;

        private int m_intYNumOfElementInSlice;

        private int[,] m_intYSliceElementFaceNum;

        private int[,] m_intYSliceElementNum;

        private int m_intZNumOfElementInSlice;

        private int[,] m_intZSliceElementFaceNum;

        private int[,] m_intZSliceElementNum;

        /// <summary>
        /// Contour colour range for the current draw, chosen from the stored range fields by graph
        /// type and stage.
        /// </summary>
        private double m_tmax;

        private double m_tmin;

        private float offsetkappa;

        private float offsetphi;

        private float offsettheta;

        private float philast;

        public OpenSeesPLDoc plDoc;

        private float thetalast;

        /// <summary>
        /// Pixel distance of the legend bar from the right edge; SetupViewport sets it to 130.
        /// </summary>
        private int wdFromRightCorner;
        #endregion

        #region Method
        /// <summary>
        /// Starts with a scale factor of 1, so drawing before RecalcOrtho shows displacements
        /// unscaled.
        /// </summary>
        public DefMeshView()
		{
			this.m_blDeformedMesh = true;
			this.m_dbScaleFactor = 1;
		}
		/// <summary>
		/// Only requests a garbage collection; it does not release the GL control or any array.
		/// </summary>
		public void Dispose()
		{
			GC.Collect();
		}
		/// <summary>
		/// Pulls pore pressure, stress and strain arrays from plDoc, derives excess pore pressure
		/// and its ratio per step and node, and records min/max for each quantity and stage. It
		/// also writes nodes with a ratio above 1.05 to a text file. It relies on m_intNumOutSteps,
		/// m_intNumnp and m_intNumPileEles from TransferDisplacementOutput.
		/// </summary>
		public void TransferStressOutput()
		{
			// Strain arrays are held in locals and assigned only after the range arrays are
			// allocated; when strain contours are off, the strain fields keep whatever they held
			// before.
			double[,] strain = null;
			double[,] strainGrav = null;
			double[,] strainGrav0 = null;
			// These assignments share the document's arrays instead of copying them, so both sides
			// see the same data. Pore pressure is taken every time, stresses only when stress
			// contours are on.
			this.m_dbPorePressure = this.plDoc.m_dbPorePressure;
			this.m_dbPorePressureGrav0 = this.plDoc.m_dbPorePressureGrav0;
			this.m_dbPorePressureGrav = this.plDoc.m_dbPorePressureGrav;
			this.m_dbVertStressGrav0 = this.plDoc.m_dbVertStressGrav0;
			if (this.plDoc.m_blStressContour)
			{
				this.m_dbLongStress = this.plDoc.m_dbLongStress;
				this.m_dbTransStress = this.plDoc.m_dbTransStress;
				this.m_dbVertStress = this.plDoc.m_dbVertStress;
				this.m_dbShearStress = this.plDoc.m_dbShearStress;
				this.m_dbStressRatio = this.plDoc.m_dbStressRatio;
				this.m_dbConfinement = this.plDoc.m_dbConfinement;
				this.m_dbLongStressGrav0 = this.plDoc.m_dbLongStressGrav0;
				this.m_dbTransStressGrav0 = this.plDoc.m_dbTransStressGrav0;
				this.m_dbShearStressGrav0 = this.plDoc.m_dbShearStressGrav0;
				this.m_dbStressRatioGrav0 = this.plDoc.m_dbStressRatioGrav0;
				this.m_dbConfinementGrav0 = this.plDoc.m_dbConfinementGrav0;
				this.m_dbLongStressGrav = this.plDoc.m_dbLongStressGrav;
				this.m_dbTransStressGrav = this.plDoc.m_dbTransStressGrav;
				this.m_dbVertStressGrav = this.plDoc.m_dbVertStressGrav;
				this.m_dbShearStressGrav = this.plDoc.m_dbShearStressGrav;
				this.m_dbStressRatioGrav = this.plDoc.m_dbStressRatioGrav;
				this.m_dbConfinementGrav = this.plDoc.m_dbConfinementGrav;
			}
			if (this.plDoc.m_blStrainContour)
			{
				strain = this.plDoc.m_dbStrain;
				strainGrav = this.plDoc.m_dbStrainGrav;
				strainGrav0 = this.plDoc.m_dbStrainGrav0;
			}
			// If TransferDisplacementOutput has not run, these counts are 0, the arrays below are
			// empty and the loops do nothing.
			int intNumOutSteps = this.m_intNumOutSteps;
			this.m_dbExcessPorePressure = new double[intNumOutSteps, this.m_intNumnp];
			this.m_dbExcessPorePressureRatio = new double[intNumOutSteps, this.m_intNumnp];
			// The Grav0 and Grav excess arrays are single rows that stay zero, so those stages
			// always show zero excess pore pressure.
			this.m_dbExcessPorePressureGrav0 = new double[1, this.m_intNumnp];
			this.m_dbExcessPorePressureRatioGrav0 = new double[1, this.m_intNumnp];
			this.m_dbExcessPorePressureGrav = new double[1, this.m_intNumnp];
			this.m_dbExcessPorePressureRatioGrav = new double[1, this.m_intNumnp];
			// Scratch buffer used to pull one component column out of the interleaved shear and
			// strain rows for FindMinMax.
			double[] values = new double[this.m_intNumnp + this.m_intNumnp9N];
			// Allocated with all zeros, one column per pile node, so no hinge point is drawn
			// unless other code sets entries to 1.
			this.m_intPilePlasticHinge = new int[intNumOutSteps, this.m_intNumPileEles + 1];
			this.m_dbMaxShearStress = new double[4];
			this.m_dbMinShearStress = new double[4];
			this.m_dbMaxShearStressGrav0 = new double[4];
			this.m_dbMinShearStressGrav0 = new double[4];
			this.m_dbMaxShearStressGrav = new double[4];
			this.m_dbMinShearStressGrav = new double[4];
			this.m_dbMaxStrain = new double[6];
			this.m_dbMinStrain = new double[6];
			this.m_dbMaxStrainGrav = new double[6];
			this.m_dbMinStrainGrav = new double[6];
			this.m_dbMaxStrainGrav0 = new double[6];
			this.m_dbMinStrainGrav0 = new double[6];
			if (this.plDoc.m_blStrainContour)
			{
				this.m_dbStrain = strain;
				this.m_dbStrainGrav = strainGrav;
				this.m_dbStrainGrav0 = strainGrav0;
			}
			// The report file defaults to the temp folder; with a good file name it is written to
			// the model folder, inside a subfolder named file name plus suffix.
			double basePorePressure = 0.0;
			int numLinesWritten = 0;
			string eppFilePath = this.plDoc.m_strTempFolder + "EPPRatios.txt";
			if (this.plDoc.m_blGoodFileName)
			{
				eppFilePath = string.Concat(new string[]
				{
					this.plDoc.m_strModelFolder,
					"\\",
					this.plDoc.m_strFileName,
					this.plDoc.m_strFileNameSfx,
					"\\EPPRatios.txt"
				});
			}
			// The writer is created lazily, only when the first ratio above 1.05 is found, so no
			// file is touched otherwise.
			StreamWriter streamWriter = null;
			// The depth column is the absolute z coordinate from the regular mesh or, in a
			// shear-beam analysis, from the shear-beam mesh.
			double[,] coor = this.plDoc.m_dbCoor;
			if (this.plDoc.m_blShearBeamAnalysis)
			{
				coor = this.plDoc.m_dbShearBeamCoor;
			}
			// The loop spans soil and middle nodes: pore quantities exist only for the first
			// m_intNumnp nodes, while stress quantities have columns for both.
			for (int i = 0; i < intNumOutSteps; i++)
			{
				for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
				{
					if (i == 0)
					{
						if (j < this.m_intNumnp)
						{
							this.m_dbExcessPorePressureGrav0[i, j] = 0.0;
							this.m_dbExcessPorePressureRatioGrav0[i, j] = 0.0;
						}
						if (j < this.m_intNumnp)
						{
							this.m_dbExcessPorePressureGrav[i, j] = 0.0;
							this.m_dbExcessPorePressureRatioGrav[i, j] = 0.0;
						}
					}
					if (j < this.m_intNumnp)
					{
						// Reference pore pressure: the Grav0 row when piles are removed or in a
						// shear-beam analysis, else the Grav row. For example 120 minus 100 gives
						// an excess of 20, and with a vertical stress of -80 the ratio is 20 / 80
						// = 0.25.
						if (this.m_blRemovePileAndRigidLinks || this.plDoc.m_blShearBeamAnalysis)
						{
							basePorePressure = this.m_dbPorePressureGrav0[0, j];
						}
						else
						{
							basePorePressure = this.m_dbPorePressureGrav[0, j];
						}
						this.m_dbExcessPorePressure[i, j] = this.m_dbPorePressure[i, j] - basePorePressure;
						// A vertical stress below 1E-10 in size gives a ratio of 0 instead of a
						// division by a near-zero value.
						if (Math.Abs(this.m_dbVertStressGrav0[0, j]) < 1E-10)
						{
							this.m_dbExcessPorePressureRatio[i, j] = 0.0;
						}
						else
						{
							this.m_dbExcessPorePressureRatio[i, j] = this.m_dbExcessPorePressure[i, j] / Math.Abs(this.m_dbVertStressGrav0[0, j]);
						}
						// Reporting happens only when the document version equals its full-version
						// number. numLinesWritten counts just the header, so the header is written
						// once, before the first data line.
						if (this.plDoc.m_intVersion == this.plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER && this.m_dbExcessPorePressureRatio[i, j] > 1.05)
						{
							if (numLinesWritten == 0)
							{
								streamWriter = new StreamWriter(eppFilePath);
								numLinesWritten++;
								streamWriter.Write("Time (sec)\tNode\tEPP Ratio\tEPP\tsigV0\tDepth\n");
							}
							if (streamWriter != null)
							{
								// Columns are time, one-based node number, ratio, excess pressure,
								// Grav0 vertical stress and depth, tab-separated.
								streamWriter.Write("{0,10:g}\t{1,6:d}\t{2,10:g4}\t{3,10:g5}\t{4,10:g5}\t{5,10:g5}\n", new object[]
								{
									this.plDoc.m_dbTimeHist[i],
									j + 1,
									this.m_dbExcessPorePressureRatio[i, j],
									this.m_dbExcessPorePressure[i, j],
									this.m_dbVertStressGrav0[0, j],
									Math.Abs(coor[j, 2])
								});
							}
						}
					}
					// Ranges are seeded from the first node of the first step so they start from
					// real data instead of the zero defaults.
					if (i == 0 && j == 0)
					{
						this.m_dbMaxPorePressure = this.m_dbPorePressure[i, j];
						this.m_dbMinPorePressure = this.m_dbPorePressure[i, j];
						this.m_dbMaxExcessPorePressure = this.m_dbExcessPorePressure[i, j];
						this.m_dbMinExcessPorePressure = this.m_dbExcessPorePressure[i, j];
						this.m_dbMaxExcessPorePressureRatio = this.m_dbExcessPorePressureRatio[i, j];
						this.m_dbMinExcessPorePressureRatio = this.m_dbExcessPorePressureRatio[i, j];
						if (this.plDoc.m_blStressContour)
						{
							this.m_dbMaxLongStress = this.m_dbLongStress[i, j];
							this.m_dbMinLongStress = this.m_dbLongStress[i, j];
							this.m_dbMaxTransStress = this.m_dbTransStress[i, j];
							this.m_dbMinTransStress = this.m_dbTransStress[i, j];
							this.m_dbMaxVertStress = this.m_dbVertStress[i, j];
							this.m_dbMinVertStress = this.m_dbVertStress[i, j];
							for (int k = 0; k < 4; k++)
							{
								this.m_dbMaxShearStress[k] = this.m_dbShearStress[i, j * 4 + k];
								this.m_dbMinShearStress[k] = this.m_dbShearStress[i, j * 4 + k];
							}
							this.m_dbMaxStressRatio = this.m_dbStressRatio[i, j];
							this.m_dbMinStressRatio = this.m_dbStressRatio[i, j];
							this.m_dbMaxConfinement = this.m_dbConfinement[i, j];
							this.m_dbMinConfinement = this.m_dbConfinement[i, j];
						}
					}
					// An else-if is enough: once seeded, min is never above max, so a value above
					// max cannot also be below min.
					if (j < this.m_intNumnp)
					{
						double current = this.m_dbPorePressure[i, j];
						if (this.m_dbMaxPorePressure < current)
						{
							this.m_dbMaxPorePressure = current;
						}
						else if (this.m_dbMinPorePressure > current)
						{
							this.m_dbMinPorePressure = current;
						}
						current = this.m_dbExcessPorePressure[i, j];
						if (this.m_dbMaxExcessPorePressure < current)
						{
							this.m_dbMaxExcessPorePressure = current;
						}
						else if (this.m_dbMinExcessPorePressure > current)
						{
							this.m_dbMinExcessPorePressure = current;
						}
						current = this.m_dbExcessPorePressureRatio[i, j];
						if (this.m_dbMaxExcessPorePressureRatio < current)
						{
							this.m_dbMaxExcessPorePressureRatio = current;
						}
						else if (this.m_dbMinExcessPorePressureRatio > current)
						{
							this.m_dbMinExcessPorePressureRatio = current;
						}
					}
					// Stress ranges cover soil and middle nodes across all steps; shear component
					// k of node j is read at column j * 4 + k.
					if (this.plDoc.m_blStressContour)
					{
						double current = this.m_dbLongStress[i, j];
						if (this.m_dbMaxLongStress < current)
						{
							this.m_dbMaxLongStress = current;
						}
						else if (this.m_dbMinLongStress > current)
						{
							this.m_dbMinLongStress = current;
						}
						current = this.m_dbTransStress[i, j];
						if (this.m_dbMaxTransStress < current)
						{
							this.m_dbMaxTransStress = current;
						}
						else if (this.m_dbMinTransStress > current)
						{
							this.m_dbMinTransStress = current;
						}
						current = this.m_dbVertStress[i, j];
						if (this.m_dbMaxVertStress < current)
						{
							this.m_dbMaxVertStress = current;
						}
						else if (this.m_dbMinVertStress > current)
						{
							this.m_dbMinVertStress = current;
						}
						for (int k = 0; k < 4; k++)
						{
							current = this.m_dbShearStress[i, j * 4 + k];
							if (this.m_dbMaxShearStress[k] < current)
							{
								this.m_dbMaxShearStress[k] = current;
							}
							else if (this.m_dbMinShearStress[k] > current)
							{
								this.m_dbMinShearStress[k] = current;
							}
						}
						current = this.m_dbStressRatio[i, j];
						if (this.m_dbMaxStressRatio < current)
						{
							this.m_dbMaxStressRatio = current;
						}
						else if (this.m_dbMinStressRatio > current)
						{
							this.m_dbMinStressRatio = current;
						}
						current = this.m_dbConfinement[i, j];
						if (this.m_dbMaxConfinement < current)
						{
							this.m_dbMaxConfinement = current;
						}
						else if (this.m_dbMinConfinement > current)
						{
							this.m_dbMinConfinement = current;
						}
					}
				}
			}
			// Closing is guarded and any exception is swallowed, so a failed close does not stop
			// the range computation below.
			if (streamWriter != null)
			{
				try
				{
					streamWriter.Close();
				}
				catch (Exception)
				{
				}
			}
			// Strain ranges are a separate pass over all steps, six components per node, seeded at
			// the first node of the first step.
			if (this.plDoc.m_blStrainContour)
			{
				for (int i = 0; i < intNumOutSteps; i++)
				{
					for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
					{
						for (int k = 0; k < 6; k++)
						{
							if (i == 0 && j == 0)
							{
								this.m_dbMaxStrain[k] = this.m_dbStrain[i, j * 6 + k];
								this.m_dbMinStrain[k] = this.m_dbStrain[i, j * 6 + k];
							}
							else if (this.m_dbMaxStrain[k] < this.m_dbStrain[i, j * 6 + k])
							{
								this.m_dbMaxStrain[k] = this.m_dbStrain[i, j * 6 + k];
							}
							else if (this.m_dbMinStrain[k] > this.m_dbStrain[i, j * 6 + k])
							{
								this.m_dbMinStrain[k] = this.m_dbStrain[i, j * 6 + k];
							}
						}
					}
				}
			}
			// The single-row stages use FindMinMax2D on row 0; their excess ranges are fixed at 0
			// to match the zeroed Grav0 and Grav excess rows.
			double[] minMax = new double[2];
			this.FindMinMax2D(this.m_dbPorePressureGrav0, this.m_intNumnp, ref minMax);
			this.m_dbMaxPorePressureGrav0 = minMax[1];
			this.m_dbMinPorePressureGrav0 = minMax[0];
			this.m_dbMaxExcessPorePressureGrav0 = 0.0;
			this.m_dbMinExcessPorePressureGrav0 = 0.0;
			this.m_dbMaxExcessPorePressureRatioGrav0 = 0.0;
			this.m_dbMinExcessPorePressureRatioGrav0 = 0.0;
			this.FindMinMax2D(this.m_dbPorePressureGrav, this.m_intNumnp, ref minMax);
			this.m_dbMaxPorePressureGrav = minMax[1];
			this.m_dbMinPorePressureGrav = minMax[0];
			this.m_dbMaxExcessPorePressureGrav = 0.0;
			this.m_dbMinExcessPorePressureGrav = 0.0;
			this.m_dbMaxExcessPorePressureRatioGrav = 0.0;
			this.m_dbMinExcessPorePressureRatioGrav = 0.0;
			if (this.plDoc.m_blStressContour)
			{
				this.FindMinMax2D(this.m_dbLongStressGrav0, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxLongStressGrav0 = minMax[1];
				this.m_dbMinLongStressGrav0 = minMax[0];
				this.FindMinMax2D(this.m_dbTransStressGrav0, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxTransStressGrav0 = minMax[1];
				this.m_dbMinTransStressGrav0 = minMax[0];
				this.FindMinMax2D(this.m_dbVertStressGrav0, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxVertStressGrav0 = minMax[1];
				this.m_dbMinVertStressGrav0 = minMax[0];
				// Each shear component is copied into the values buffer so FindMinMax can scan one
				// component across all nodes.
				for (int k = 0; k < 4; k++)
				{
					for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
					{
						values[j] = this.m_dbShearStressGrav0[0, j * 4 + k];
					}
					this.FindMinMax(values, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
					this.m_dbMaxShearStressGrav0[k] = minMax[1];
					this.m_dbMinShearStressGrav0[k] = minMax[0];
				}
				this.FindMinMax2D(this.m_dbStressRatioGrav0, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxStressRatioGrav0 = minMax[1];
				this.m_dbMinStressRatioGrav0 = minMax[0];
				this.FindMinMax2D(this.m_dbConfinementGrav0, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxConfinementGrav0 = minMax[1];
				this.m_dbMinConfinementGrav0 = minMax[0];
				this.FindMinMax2D(this.m_dbLongStressGrav, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxLongStressGrav = minMax[1];
				this.m_dbMinLongStressGrav = minMax[0];
				this.FindMinMax2D(this.m_dbTransStressGrav, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxTransStressGrav = minMax[1];
				this.m_dbMinTransStressGrav = minMax[0];
				this.FindMinMax2D(this.m_dbVertStressGrav, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxVertStressGrav = minMax[1];
				this.m_dbMinVertStressGrav = minMax[0];
				for (int k = 0; k < 4; k++)
				{
					for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
					{
						values[j] = this.m_dbShearStressGrav[0, j * 4 + k];
					}
					this.FindMinMax(values, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
					this.m_dbMaxShearStressGrav[k] = minMax[1];
					this.m_dbMinShearStressGrav[k] = minMax[0];
				}
				this.FindMinMax2D(this.m_dbStressRatioGrav, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxStressRatioGrav = minMax[1];
				this.m_dbMinStressRatioGrav = minMax[0];
				this.FindMinMax2D(this.m_dbConfinementGrav, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_dbMaxConfinementGrav = minMax[1];
				this.m_dbMinConfinementGrav = minMax[0];
			}
			// Strain ranges for the single-row stages, one FindMinMax call per component over soil
			// and middle nodes.
			if (this.plDoc.m_blStrainContour)
			{
				for (int k = 0; k < 6; k++)
				{
					for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
					{
						values[j] = this.m_dbStrainGrav0[0, j * 6 + k];
					}
					this.FindMinMax(values, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
					this.m_dbMaxStrainGrav0[k] = minMax[1];
					this.m_dbMinStrainGrav0[k] = minMax[0];
				}
				for (int k = 0; k < 6; k++)
				{
					for (int j = 0; j < this.m_intNumnp + this.m_intNumnp9N; j++)
					{
						values[j] = this.m_dbStrainGrav[0, j * 6 + k];
					}
					this.FindMinMax(values, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
					this.m_dbMaxStrainGrav[k] = minMax[1];
					this.m_dbMinStrainGrav[k] = minMax[0];
				}
			}
		}
		/// <summary>
		/// Copies mesh counts, connectivity and pile data from plDoc, choosing the regular mesh or
		/// the shear-beam mesh. It sizes all nodal arrays for soil, middle, pile and extra node
		/// rows, then copies displacements per step without the time column and tracks several
		/// displacement ranges. It must run before TransferStressOutput and RecalcOrtho.
		/// </summary>
		public void TransferDisplacementOutput()
		{
			this.m_blRemovePileAndRigidLinks = this.plDoc.m_blRemovePileAndRigidLinks;
			int intNumOutStepsActual = this.plDoc.m_intNumOutStepsActual;
			double[,] disp = this.plDoc.m_dbDisp;
			double[,] dispGrav = this.plDoc.m_dbDispGrav;
			double[,] dispGrav0 = this.plDoc.m_dbDispGrav0;
			this.m_dbCoor = this.plDoc.m_dbCoor;
			this.m_dbCoor9N = this.plDoc.m_dbCoor9N;
			this.m_blPileGroup = this.plDoc.m_blPileGroup;
			this.m_intNumPileEles = this.plDoc.m_intNumPileEles;
			this.m_intNumPilesInMesh = this.plDoc.m_intNumPilesInMesh;
			this.m_intNumPierBeamElements = this.plDoc.m_intNumPierBeamElements;
			this.m_intNumnp = this.plDoc.m_intNumnp;
			this.m_intNumnp9N = this.plDoc.m_intNumnp9N;
			this.m_intNsd = this.plDoc.m_intNsd;
			this.m_intNumPileElesAboveSurface = this.plDoc.m_intNumPileElesAboveSurface;
			// With no pile height above the surface, above-surface pile elements are ignored in
			// the node layout.
			if (this.plDoc.m_dbPileHeightAboveSurface <= 0.0)
			{
				this.m_intNumPileElesAboveSurface = 0;
			}
			this.m_intPileEles = this.plDoc.m_intPileEles;
			this.m_intPierEles = this.plDoc.m_intPierEles;
			this.m_dbBeamCoor = this.plDoc.m_dbBeamCoor;
			this.m_intNumPilesX = this.plDoc.m_intNumPilesX;
			this.m_intNumPilesY = this.plDoc.m_intNumPilesY;
			this.m_intNumLinksPerLayer = this.plDoc.m_intNumLinksPerLayer;
			this.m_intMeshScale = this.plDoc.m_intMeshScale;
			this.m_intElement94 = this.plDoc.m_intElement94;
			this.m_intNumel = this.plDoc.m_intNumel;
			this.m_intMat = this.plDoc.m_intMat;
			this.m_intMatFlag = this.plDoc.m_MatTemp;
			this.m_blFixedHead = this.plDoc.m_blFixedHead;
			// Regular mesh: the middle-node connectivity replaces the corner connectivity when
			// element type 94 is set and middle nodes are to be shown.
			if (!this.plDoc.m_blShearBeamAnalysis)
			{
				this.m_intNumnp = this.plDoc.m_intNumnp;
				this.m_intNumnp9N = this.plDoc.m_intNumnp9N;
				this.m_intNumel = this.plDoc.m_intNumel;
				this.m_dbCoor = this.plDoc.m_dbCoor;
				this.m_dbCoor9N = this.plDoc.m_dbCoor9N;
				this.m_intConn = this.plDoc.m_intConn;
				this.m_intConn = this.plDoc.m_intConn;
				if (this.m_intElement94 == 1 && this.plDoc.m_blShowMiddleNodes)
				{
					this.m_intConn = this.plDoc.m_intConn9N;
				}
				this.m_intMat = this.plDoc.m_intMat;
				this.m_intMatFlag = this.plDoc.m_MatTemp;
			}
			else
			{
				// Shear-beam mesh: node and element counts come from the array lengths, and middle
				// nodes exist only for element type 94.
				this.m_intNumnp = this.plDoc.m_dbShearBeamCoor.GetLength(0);
				this.m_intNumnp9N = 0;
				if (this.m_intElement94 == 1)
				{
					this.m_intNumnp9N = this.plDoc.m_dbShearBeamCoor9N.GetLength(0);
				}
				this.m_intNumel = this.plDoc.m_intShearBeamConn.GetLength(0);
				this.m_dbCoor = this.plDoc.m_dbShearBeamCoor;
				this.m_dbCoor9N = this.plDoc.m_dbShearBeamCoor9N;
				this.m_intConn = this.plDoc.m_intShearBeamConn;
				if (this.m_intElement94 == 1 && this.plDoc.m_blShowMiddleNodes)
				{
					this.m_intConn = this.plDoc.m_intShearBeamConn9N;
				}
				this.m_intMat = this.plDoc.m_intShearBeamMat;
				// Flags equal materials here, so every shear-beam element passes the draw filter
				// (flag not 101 or material 101).
				this.m_intMatFlag = this.plDoc.m_intShearBeamMat;
			}
			// scale is 1.0 on every branch, so the divisions below leave the displacements as
			// read.
			double scale;
			if (this.m_intUnit == 1)
			{
				if (this.m_blTclUseSI)
				{
					scale = 1.0;
				}
				else
				{
					scale = 1.0;
				}
			}
			else
			{
				scale = 1.0;
			}
			// Pile group nodes: each pile gets eles / piles + 1 nodes; for example 40 elements in
			// 4 piles gives (10 + 1) * 4 = 44. A single pile with 40 elements gives 41.
			if (this.m_blPileGroup)
			{
				this.m_NumPileNodes = (this.m_intNumPileEles / this.m_intNumPilesInMesh + 1) * this.m_intNumPilesInMesh;
			}
			else
			{
				this.m_NumPileNodes = this.m_intNumPileEles + 1;
			}
			// Extra rows start as the cap node count, plus pier nodes for a pile group with a
			// pier. A pile cap replaces this with deck beam nodes or cap nodes, plus 2 for an
			// abutment.
			int numExtraNodes = this.m_intNumnpCap;
			if (this.plDoc.m_blPileGroup && this.plDoc.m_dbPierHeight > 0.0 && !this.plDoc.m_blShearBeamAnalysis)
			{
				numExtraNodes += this.m_intNumPierBeamElements + 1;
			}
			if (this.m_blPileCap)
			{
				if (this.m_intDeckElementType == 0)
				{
					numExtraNodes = this.m_intNumOfDeckBeamElements + 1;
				}
				else
				{
					numExtraNodes = this.m_intNumnpCap;
				}
				if (this.m_blActivateAbutment)
				{
					numExtraNodes += 2;
				}
			}
			// Removing piles or using the shear-beam mesh drops every row past the soil and middle
			// nodes.
			if (this.plDoc.m_blRemovePileAndRigidLinks || this.plDoc.m_blShearBeamAnalysis)
			{
				this.m_NumPileNodes = 0;
				numExtraNodes = 0;
			}
			this.m_dbMaxDispMode = new double[this.plDoc.m_intNumberOfNaturalFrequencies];
			// All nodal arrays share one row layout. For example 100 soil nodes, 20 middle nodes,
			// 41 pile nodes and no extra rows give 161 rows and 483 displacement columns when
			// m_intNsd is 3.
			this.m_dbDefCoor = new double[this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes, this.m_intNsd];
			this.m_dbOrgCoor = new double[this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes, this.m_intNsd];
			this.m_dbNodeDisp = new double[this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes];
			this.m_intNumOutSteps = intNumOutStepsActual;
			this.m_dbTime = new double[intNumOutStepsActual];
			this.m_dbDisp = new double[intNumOutStepsActual, (this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes) * this.m_intNsd];
			this.m_dbDispGrav = new double[1, (this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes) * this.m_intNsd];
			// The Grav0 row covers soil and middle nodes only, since only those nodes get a Grav0
			// value below.
			this.m_dbDispGrav0 = new double[1, (this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd];
			for (int i = 0; i < intNumOutStepsActual; i++)
			{
				// Column 0 of each source row is the time, which is why every source component
				// index below is offset by one.
				this.m_dbTime[i] = disp[i, 0];
				int numNodes;
				// When piles are removed or the shear-beam mesh is used, only soil and middle
				// nodes are read, so the source needs no pile columns.
				if (this.m_blRemovePileAndRigidLinks || this.plDoc.m_blShearBeamAnalysis)
				{
					numNodes = this.m_intNumnp + this.m_intNumnp9N;
				}
				else
				{
					numNodes = this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes + numExtraNodes;
				}
				for (int j = 0; j < numNodes; j++)
				{
					// Source component c of node j is at column j * m_intNsd + 1 + c; for node 2
					// with three components that is columns 7, 8 and 9.
					this.m_dbDisp[i, j * this.m_intNsd] = disp[i, j * this.m_intNsd + 1] / scale;
					this.m_dbDisp[i, j * this.m_intNsd + 1] = disp[i, j * this.m_intNsd + 2] / scale;
					this.m_dbDisp[i, j * this.m_intNsd + 2] = disp[i, j * this.m_intNsd + 3] / scale;
					double dispValue = Math.Sqrt(disp[i, j * this.m_intNsd + 1] * disp[i, j * this.m_intNsd + 1] + disp[i, j * this.m_intNsd + 2] * disp[i, j * this.m_intNsd + 2] + disp[i, j * this.m_intNsd + 3] * disp[i, j * this.m_intNsd + 3]) / scale;
					// For FEA type 1, step 0 is skipped and step i is treated as mode i - 1, so
					// the step count must not exceed the number of natural frequencies plus one.
					if (this.plDoc.m_intFEAType == 1 && i > 0)
					{
						if (j == 0)
						{
							this.m_dbMaxDispMode[i - 1] = dispValue;
						}
						else if (this.m_dbMaxDispMode[i - 1] < dispValue)
						{
							this.m_dbMaxDispMode[i - 1] = dispValue;
						}
					}
					if (i == 0 && j == 0)
					{
						this.m_dbMaxDispPile = dispValue;
						this.m_dbMinDispPile = dispValue;
					}
					if (this.m_dbMaxDispPile < dispValue)
					{
						this.m_dbMaxDispPile = dispValue;
					}
					else if (this.m_dbMinDispPile > dispValue)
					{
						this.m_dbMinDispPile = dispValue;
					}
					if (this.m_dbMaxDisp < dispValue)
					{
						this.m_dbMaxDisp = dispValue;
					}
					else if (this.m_dbMinDisp > dispValue)
					{
						this.m_dbMinDisp = dispValue;
					}
					// Stage rows are filled while the first step is processed. For soil and middle
					// nodes, Grav0 is then subtracted from Grav, so Grav x = 0.05 and Grav0 x =
					// 0.03 store 0.02.
					if (i == 0)
					{
						this.m_dbDispGrav[i, j * this.m_intNsd] = dispGrav[i, j * this.m_intNsd + 1] / scale;
						this.m_dbDispGrav[i, j * this.m_intNsd + 1] = dispGrav[i, j * this.m_intNsd + 2] / scale;
						this.m_dbDispGrav[i, j * this.m_intNsd + 2] = dispGrav[i, j * this.m_intNsd + 3] / scale;
						if (j < this.m_intNumnp + this.m_intNumnp9N)
						{
							this.m_dbDispGrav0[i, j * this.m_intNsd] = dispGrav0[i, j * this.m_intNsd + 1] / scale;
							this.m_dbDispGrav0[i, j * this.m_intNsd + 1] = dispGrav0[i, j * this.m_intNsd + 2] / scale;
							this.m_dbDispGrav0[i, j * this.m_intNsd + 2] = dispGrav0[i, j * this.m_intNsd + 3] / scale;
							// Largest Grav0 displacement magnitude, seeded at node 0; RecalcOrtho
							// bases the Grav0 scale factor on it.
							double dispGrav0Norm = Math.Sqrt(this.m_dbDispGrav0[i, j * this.m_intNsd] * this.m_dbDispGrav0[i, j * this.m_intNsd] + this.m_dbDispGrav0[i, j * this.m_intNsd + 1] * this.m_dbDispGrav0[i, j * this.m_intNsd + 1] + this.m_dbDispGrav0[i, j * this.m_intNsd + 2] * this.m_dbDispGrav0[i, j * this.m_intNsd + 2]);
							if (j == 0)
							{
								this.m_dbMaxDispGrav0 = dispGrav0Norm;
								this.m_dbMaxDispGrav0 = dispGrav0Norm;
							}
							else if (this.m_dbMaxDispGrav0 < dispGrav0Norm)
							{
								this.m_dbMaxDispGrav0 = dispGrav0Norm;
							}
							this.m_dbDispGrav[i, j * this.m_intNsd] -= dispGrav0[i, j * this.m_intNsd + 1] / scale;
							this.m_dbDispGrav[i, j * this.m_intNsd + 1] -= dispGrav0[i, j * this.m_intNsd + 2] / scale;
							this.m_dbDispGrav[i, j * this.m_intNsd + 2] -= dispGrav0[i, j * this.m_intNsd + 3] / scale;
						}
						// Magnitude of the Grav row after the subtraction; pile and extra nodes
						// keep raw Grav values, since they have no Grav0 row.
						double dispGravNorm = Math.Sqrt(this.m_dbDispGrav[i, j * this.m_intNsd] * this.m_dbDispGrav[i, j * this.m_intNsd] + this.m_dbDispGrav[i, j * this.m_intNsd + 1] * this.m_dbDispGrav[i, j * this.m_intNsd + 1] + this.m_dbDispGrav[i, j * this.m_intNsd + 2] * this.m_dbDispGrav[i, j * this.m_intNsd + 2]);
						if (j == 0)
						{
							this.m_dbMaxDispGrav = dispGravNorm;
							this.m_dbMaxDispGrav = dispGravNorm;
						}
						else if (this.m_dbMaxDispGrav < dispGravNorm)
						{
							this.m_dbMaxDispGrav = dispGravNorm;
						}
						// Component ranges are seeded from node 0 of step 0 and then widened over
						// every node and step below.
						if (j == 0)
						{
							this.m_dbMaxDispX = disp[i, j * this.m_intNsd + 1] / scale;
							this.m_dbMinDispX = disp[i, j * this.m_intNsd + 1] / scale;
							this.m_dbMaxDispY = disp[i, j * this.m_intNsd + 2] / scale;
							this.m_dbMinDispY = disp[i, j * this.m_intNsd + 2] / scale;
							this.m_dbMaxDispZ = disp[i, j * this.m_intNsd + 3] / scale;
							this.m_dbMinDispZ = disp[i, j * this.m_intNsd + 3] / scale;
						}
					}
					dispValue = disp[i, j * this.m_intNsd + 1] / scale;
					if (this.m_dbMaxDispX < dispValue)
					{
						this.m_dbMaxDispX = dispValue;
					}
					else if (this.m_dbMinDispX > dispValue)
					{
						this.m_dbMinDispX = dispValue;
					}
					dispValue = disp[i, j * this.m_intNsd + 2] / scale;
					if (this.m_dbMaxDispY < dispValue)
					{
						this.m_dbMaxDispY = dispValue;
					}
					else if (this.m_dbMinDispY > dispValue)
					{
						this.m_dbMinDispY = dispValue;
					}
					dispValue = disp[i, j * this.m_intNsd + 3] / scale;
					if (this.m_dbMaxDispZ < dispValue)
					{
						this.m_dbMaxDispZ = dispValue;
					}
					else if (this.m_dbMinDispZ > dispValue)
					{
						this.m_dbMinDispZ = dispValue;
					}
				}
			}
		}
		/// <summary>
		/// Loads an orthographic projection from the six entries of ortho (left, right, bottom,
		/// top, near, far) and sets a square viewport sized by the control's larger dimension. It
		/// then places the legend bar in model units using the units per pixel. Each draw calls it
		/// before drawing anything.
		/// </summary>
		public void SetupViewport(float[] ortho)
		{
			int width = this.glcDef.Width;
			int height = this.glcDef.Height;
			GL.MatrixMode(MatrixMode.Projection);
			GL.LoadIdentity();
			GL.Ortho((double)ortho[0], (double)ortho[1], (double)ortho[2], (double)ortho[3], (double)ortho[4], (double)ortho[5]);
			int viewSize;
			if (width > height)
			{
				// For 800 x 600 the viewport is (0, -100, 800, 800), centring the square
				// vertically. Because RecalcOrtho makes x and y spans equal, one model unit covers
				// the same pixels on both axes.
				GL.Viewport(0, -(int)(((double)width - (double)height) / 2.0), width, width);
				viewSize = width;
			}
			else
			{
				GL.Viewport((width - height) / 2, 0, height, height);
				viewSize = width;
			}
			int viewWidth = width;
			int viewHeight = height;
			this.wdFromRightCorner = 130;
			this.htFromRightCorner = 10;
			this.BarUnitHeightInPixel = 16;
			this.BarWidthInPixel = 38;
			// Model units per pixel; an ortho span of 20 over 800 pixels gives 0.025.
			double xPerPixel = (double)((ortho[1] - ortho[0]) * 1f) / (double)viewSize;
			double yPerPixel = (double)((ortho[3] - ortho[2]) * 1f) / (double)viewSize;
			// The bar sits 130 pixels left of the right edge and 10 pixels above the visible
			// bottom. For 800 x 600 that is left + 670 * 0.025 and bottom + (100 + 10) *
			// yPerPixel.
			this.m_dbBarOrgXOrg = (double)ortho[0] + (double)((float)viewSize - (float)this.wdFromRightCorner) * xPerPixel;
			this.m_dbBarOrgYOrg = (double)ortho[2] + (Math.Abs((float)viewWidth - (float)viewHeight) * 1.0 / 2.0 + (double)this.htFromRightCorner) * yPerPixel;
			this.m_dbBarOrgX = this.m_dbBarOrgXOrg;
			this.m_dbBarOrgY = this.m_dbBarOrgYOrg;
			this.m_dbBarWidth = (double)this.BarWidthInPixel * xPerPixel;
			this.m_dbBarUnitHeight = (double)this.BarUnitHeightInPixel * yPerPixel;
			// The legend box extends the bar area by a 7-pixel margin on each side, converted to
			// model units.
			double legendMargin = 7.0;
			this.m_dbLegendX = (double)ortho[0] + ((double)((float)viewSize - (float)this.wdFromRightCorner) - legendMargin) * xPerPixel;
			this.m_dbLegendY = (double)ortho[2] + (Math.Abs((float)viewWidth - (float)viewHeight) * 1.0 / 2.0 + (double)this.htFromRightCorner - legendMargin) * yPerPixel;
			this.m_dbLegendX2 = (double)ortho[0] + ((double)viewSize - legendMargin) * xPerPixel;
			this.m_dbLegendY2 = (double)ortho[2] + (Math.Abs((float)viewWidth - (float)viewHeight) * 1.0 / 2.0 + legendMargin) * yPerPixel;
			this.BarX = viewSize - this.wdFromRightCorner;
			// Pixel height of the bar top: for 800 x 600 this is 200 + 10 + 16 * 20 = 530.
			this.BarY = (int)(Math.Abs((float)viewWidth - (float)viewHeight) + (double)this.htFromRightCorner + (double)(this.BarUnitHeightInPixel * 20));
			GL.MatrixMode(MatrixMode.Modelview);
			// Leaves the modelview matrix selected and the control current for the drawing that
			// follows.
			this.glcDef.MakeCurrent();
		}
		/// <summary>
		/// Finds the bounding box of the undeformed regular or shear-beam nodes and writes a
		/// cube-shaped ortho box and the model centre into plDoc. It then sets display scale
		/// factors so the largest displacement of each stage draws at half a reference height. It
		/// reads the maxima found by TransferDisplacementOutput, so that must run first.
		/// </summary>
		public void RecalcOrtho()
		{
			double minX = 0.0;
			double minY = 0.0;
			double maxX = 0.0;
			double maxY = 0.0;
			double minZ = 0.0;
			double maxZ = 0.0;
			double[,] coor;
			int numNodes;
			if (this.plDoc.m_blShearBeamAnalysis)
			{
				coor = this.plDoc.m_dbShearBeamCoor;
				numNodes = this.plDoc.m_dbShearBeamCoor.GetLength(0);
			}
			else
			{
				coor = this.plDoc.m_dbCoor;
				// For the regular mesh the node count comes from the document's total, not from
				// m_intNumnp.
				numNodes = this.plDoc.m_TotalNumNodes;
			}
			for (int i = 0; i < numNodes; i++)
			{
				if (i == 0)
				{
					minX = coor[i, 0];
					maxX = coor[i, 0];
					minY = coor[i, 1];
					maxY = coor[i, 1];
					minZ = coor[i, 2];
					maxZ = coor[i, 2];
				}
				else
				{
					if (coor[i, 0] < minX)
					{
						minX = coor[i, 0];
					}
					else if (coor[i, 0] > maxX)
					{
						maxX = coor[i, 0];
					}
					if (coor[i, 1] < minY)
					{
						minY = coor[i, 1];
					}
					else if (coor[i, 1] > maxY)
					{
						maxY = coor[i, 1];
					}
					if (coor[i, 2] < minZ)
					{
						minZ = coor[i, 2];
					}
					else if (coor[i, 2] > maxZ)
					{
						maxZ = coor[i, 2];
					}
				}
			}
			double halfX = Math.Abs(maxX - minX) / 2.0;
			double halfY = Math.Abs(maxY - minY) / 2.0;
			double halfZ = Math.Abs(maxZ - minZ) / 2.0;
			// The cube half-size is 1.8 times the largest half extent. For x 0..20, y 0..10, z
			// -30..0 the halves are 10, 5 and 15, so halfSize is 27 and the centre is (10, 5,
			// -15).
			double halfSize = Math.Max(Math.Max(halfX, halfY), halfZ) * 1.8;
			double centerX = (maxX + minX) / 2.0;
			double centerY = (maxY + minY) / 2.0;
			double centerZ = (maxZ + minZ) / 2.0;
			this.plDoc.m_dbModelCenterCoorDef[0] = (float)centerX;
			this.plDoc.m_dbModelCenterCoorDef[1] = (float)centerY;
			this.plDoc.m_dbModelCenterCoorDef[2] = (float)centerZ;
			this.plDoc.m_dbaOrthoDef[0] = (float)(centerX - halfSize);
			this.plDoc.m_dbaOrthoDef[1] = (float)(centerX + halfSize);
			this.plDoc.m_dbaOrthoDef[2] = (float)(centerY - halfSize);
			this.plDoc.m_dbaOrthoDef[3] = (float)(centerY + halfSize);
			// Near and far are scaled by 10 for depth room; in the example above they become -420
			// and 120, while x runs -17..37 and y -22..32.
			this.plDoc.m_dbaOrthoDef[4] = (float)((centerZ - halfSize) * 10.0);
			this.plDoc.m_dbaOrthoDef[5] = (float)((centerZ + halfSize) * 10.0);
			// The original box is kept so the view can be restored after it is changed.
			for (int i = 0; i < 6; i++)
			{
				this.plDoc.m_dbaOrthoOrgDef[i] = this.plDoc.m_dbaOrthoDef[i];
			}
			// The target is a drawn displacement of half the reference height: the pile height
			// above the surface, or the total soil height when that height is under 1E-05 or piles
			// are removed.
			double ratio = 0.5;
			double refHeight = this.plDoc.m_dbPileHeightAboveSurface;
			if (this.plDoc.m_dbPileHeightAboveSurface < 1E-05 || this.plDoc.m_blRemovePileAndRigidLinks)
			{
				refHeight = this.plDoc.m_dbSoilTotalHeight;
			}
			// Modal analysis gets one scale factor per mode and returns here, leaving the static
			// scale factors unchanged.
			if (this.plDoc.m_intFEAType == 1)
			{
				this.m_dbScaleFactorEigen = new double[this.plDoc.m_intNumberOfNaturalFrequencies];
				for (int i = 0; i < this.plDoc.m_intNumberOfNaturalFrequencies; i++)
				{
					double factor;
					if (this.m_dbMaxDispPile > 1E-10)
					{
						factor = ratio * refHeight / this.m_dbMaxDispMode[i];
					}
					else
					{
						factor = ratio * refHeight / 1E-10;
					}
					// Rounding: factors below 0.0001 are clamped to 0.0001, factors below 1 are
					// truncated to four decimals (0.41666 becomes 0.4166), and larger ones are
					// floored (16.67 becomes 16).
					if (factor < 0.0001)
					{
						this.m_dbScaleFactorEigen[i] = 0.0001;
					}
					else if (factor < 1.0)
					{
						this.m_dbScaleFactorEigen[i] = (double)((int)(factor * 10000.0)) / 10000.0;
					}
					else
					{
						this.m_dbScaleFactorEigen[i] = Math.Floor(factor);
					}
				}
				return;
			}
			// A zero peak displacement gives a scale factor of 0, so the mesh is drawn at its
			// undeformed position.
			if (Math.Abs(this.m_dbMaxDispPile) < 1E-10)
			{
				this.m_dbScaleFactor = 0.0;
			}
			else
			{
				double factor;
				// When the document's unit setting is 1, the peak is divided by 12 first; a
				// reference height of 10 and a peak of 6 then give 0.5 * 10 / 0.5 = 10.
				if (this.plDoc.m_intUnit == 1)
				{
					factor = ratio * refHeight / (this.m_dbMaxDispPile / 12.0);
				}
				else
				{
					factor = ratio * refHeight / this.m_dbMaxDispPile;
				}
				if (factor < 0.0001)
				{
					this.m_dbScaleFactor = 0.0001;
				}
				else if (factor < 1.0)
				{
					this.m_dbScaleFactor = (double)((int)(factor * 10000.0)) / 10000.0;
				}
				else
				{
					this.m_dbScaleFactor = Math.Floor(factor);
				}
			}
			// The chosen factor is published to the document and also kept as the per-step factor.
			this.plDoc.m_dbMeshScaleFactor = this.m_dbScaleFactor;
			this.m_dbScaleFactorDyn = this.m_dbScaleFactor;
			if (Math.Abs(this.m_dbMaxDispGrav) < 1E-10)
			{
				this.m_dbScaleFactorGrav = 0.0;
			}
			else
			{
				double factor;
				if (this.plDoc.m_intUnit == 1)
				{
					factor = ratio * refHeight / (this.m_dbMaxDispGrav / 12.0);
				}
				else
				{
					factor = ratio * refHeight / this.m_dbMaxDispGrav;
				}
				if (factor < 0.0001)
				{
					this.m_dbScaleFactorGrav = 0.0001;
				}
				else if (factor < 1.0)
				{
					this.m_dbScaleFactorGrav = (double)((int)(factor * 10000.0)) / 10000.0;
				}
				else
				{
					this.m_dbScaleFactorGrav = Math.Floor(factor);
				}
			}
			// The Grav0 factor follows the same zero check and rounding, with early returns in
			// place of else branches.
			if (Math.Abs(this.m_dbMaxDispGrav0) < 1E-10)
			{
				this.m_dbScaleFactorGrav0 = 0.0;
				return;
			}
			double factorGrav0;
			if (this.plDoc.m_intUnit == 1)
			{
				factorGrav0 = ratio * refHeight / (this.m_dbMaxDispGrav0 / 12.0);
			}
			else
			{
				factorGrav0 = ratio * refHeight / this.m_dbMaxDispGrav0;
			}
			if (factorGrav0 < 0.0001)
			{
				this.m_dbScaleFactorGrav0 = 0.0001;
				return;
			}
			if (factorGrav0 < 1.0)
			{
				this.m_dbScaleFactorGrav0 = (double)((int)(factorGrav0 * 10000.0)) / 10000.0;
				return;
			}
			this.m_dbScaleFactorGrav0 = Math.Floor(factorGrav0);
		}
		/// <summary>
		/// Maps v to a blue, cyan, green, yellow, red ramp across [vmin, vmax] in four equal bands,
		/// after clamping v into the range. For vmin 0, vmax 100 and v 30 the second band gives
		/// blue = 1 + 4 * (25 - 30) / 100 = 0.8, so the colour is (0, 1, 0.8).
		/// </summary>
		private void DispColors(double v, double vmax, double vmin, ref double r, ref double g, ref double b)
		{
			r = 1.0;
			g = 1.0;
			b = 1.0;
			if (v < vmin)
			{
				v = vmin;
			}
			if (v > vmax)
			{
				v = vmax;
			}
			double range = vmax - vmin;
			// First band: green rises from 0 to 1 with red 0 and blue 1, going from blue to cyan.
			if (v < vmin + 0.25 * range)
			{
				r = 0.0;
				g = 4.0 * (v - vmin) / range;
				return;
			}
			// Second band: blue falls from 1 to 0 with green 1, going from cyan to green.
			if (v < vmin + 0.5 * range)
			{
				r = 0.0;
				b = 1.0 + 4.0 * (vmin + 0.25 * range - v) / range;
				return;
			}
			// Third band: red rises from 0 to 1 with green 1, going from green to yellow.
			if (v < vmin + 0.75 * range)
			{
				r = 4.0 * (v - vmin - 0.5 * range) / range;
				b = 0.0;
				return;
			}
			// Last band: green falls from 1 to 0 with red 1, going from yellow to red.
			g = 1.0 + 4.0 * (vmin + 0.75 * range - v) / range;
			b = 0.0;
		}
		/// <summary>
		/// Forms deformed coordinates and contour values for every node from the stage and graph
		/// type, and picks the colour range. It then sets up the camera and draws the soil mesh,
		/// its coloured faces, the piles, pier, links and cap, and swaps buffers. It needs the
		/// arrays from both transfer methods and the ortho box from RecalcOrtho.
		/// </summary>
		public void DrawFiniteElementMeshFinal()
		{
			// Material colour table; rows are picked with (material - 1) % 10, so materials 1 and
			// 11 share a row.
			double[,] matColors = new double[,]
			{
				{
					1.0,
					0.7,
					0.0
				},
				{
					1.0,
					0.0,
					1.0
				},
				{
					1.0,
					0.0,
					0.5
				},
				{
					0.5,
					0.0,
					0.0
				},
				{
					1.0,
					1.0,
					0.0
				},
				{
					0.5,
					0.5,
					0.0
				},
				{
					0.0,
					0.5,
					0.0
				},
				{
					0.5,
					0.0,
					0.5
				},
				{
					0.0,
					1.0,
					1.0
				},
				{
					0.0,
					0.5,
					0.5
				},
				{
					0.0,
					0.0,
					1.0
				},
				{
					0.0,
					0.0,
					0.5
				},
				{
					1.0,
					1.0,
					0.3
				},
				{
					0.75,
					0.75,
					0.75
				},
				{
					0.5,
					0.5,
					0.5
				},
				{
					1.0,
					0.0,
					0.0
				}
			};
			// Six quad faces of an 8-node brick as one-based positions in the element's
			// connectivity row: bottom 1 to 4, top 5 to 8, then the four sides.
			int[,] faceNodes = new int[,]
			{
				{
					1,
					2,
					3,
					4
				},
				{
					5,
					6,
					7,
					8
				},
				{
					1,
					2,
					6,
					5
				},
				{
					2,
					3,
					7,
					6
				},
				{
					3,
					4,
					8,
					7
				},
				{
					4,
					1,
					5,
					8
				}
			};
			// The same six faces for 20-node connectivity, with corners interleaved between
			// mid-edge positions 9 to 20, so each polygon follows the face edge in order.
			int[,] faceNodes8 = new int[,]
			{
				{
					12,
					1,
					9,
					2,
					10,
					3,
					11,
					4
				},
				{
					16,
					5,
					13,
					6,
					14,
					7,
					15,
					8
				},
				{
					17,
					1,
					9,
					2,
					18,
					6,
					13,
					5
				},
				{
					18,
					2,
					10,
					3,
					19,
					7,
					14,
					6
				},
				{
					19,
					3,
					11,
					4,
					20,
					8,
					15,
					7
				},
				{
					20,
					4,
					12,
					1,
					17,
					5,
					16,
					8
				}
			};
			int intCurrStep = this.m_intCurrStep;
			double[] nodeDisp = new double[3];
			double[,] dbDefCoor = this.m_dbDefCoor;
			double[,] orgCoor = this.m_dbOrgCoor;
			// Component counts per node match the column layout built in TransferStressOutput.
			int numShearComponents = 4;
			int numStrainComponents = 6;
			double contourValue = 0.0;
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;
			int numFaceNodes = 4;
			int pileNodeIndex = 0;
			// Link graph types start at 22, so graph type minus this offset gives column 0, 1 or 2
			// of a link's force triple.
			int linkGraphTypeOffset = 22;
			// Eight-node faces are used when middle nodes exist, except for pore quantities (types
			// 5 to 7), which are filled only for the first m_intNumnp nodes.
			if (this.m_intNumnp9N > 0 && (this.m_intGraphType < 5 || this.m_intGraphType > 7))
			{
				numFaceNodes = 8;
			}
			else
			{
				numFaceNodes = 4;
			}
			// Each soil or middle node gets its displacement from the chosen stage. Stage 1 falls
			// back to the current step row when piles are removed or the shear-beam mesh is used.
			// The deformed position is the original coordinate plus the scaled displacement.
			for (int i = 0; i < this.m_intNumnp + this.m_intNumnp9N; i++)
			{
				for (int j = 0; j < this.m_intNsd; j++)
				{
					if (this.m_intGrav == 0)
					{
						nodeDisp[j] = this.m_dbDispGrav0[0, i * this.m_intNsd + j];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks || this.plDoc.m_blShearBeamAnalysis)
						{
							nodeDisp[j] = this.m_dbDisp[intCurrStep, i * this.m_intNsd + j];
						}
						else
						{
							nodeDisp[j] = this.m_dbDispGrav[0, i * this.m_intNsd + j];
						}
					}
					else
					{
						nodeDisp[j] = this.m_dbDisp[intCurrStep, i * this.m_intNsd + j];
					}
					if (i < this.m_intNumnp)
					{
						orgCoor[i, j] = this.m_dbCoor[i, j];
					}
					else
					{
						orgCoor[i, j] = this.m_dbCoor9N[i - this.m_intNumnp, j];
					}
					dbDefCoor[i, j] = orgCoor[i, j] + this.m_dbScaleFactor * nodeDisp[j];
				}
				// Types 1 to 4 use the displacement just selected: its magnitude, or its x, y or z
				// component.
				if (this.m_intGraphType != 0)
				{
					if (this.m_intGraphType == 1)
					{
						this.m_dbNodeDisp[i] = Math.Sqrt(nodeDisp[0] * nodeDisp[0] + nodeDisp[1] * nodeDisp[1] + nodeDisp[2] * nodeDisp[2]);
					}
					else if (this.m_intGraphType == 2)
					{
						this.m_dbNodeDisp[i] = nodeDisp[0];
					}
					else if (this.m_intGraphType == 3)
					{
						this.m_dbNodeDisp[i] = nodeDisp[1];
					}
					else if (this.m_intGraphType == 4)
					{
						this.m_dbNodeDisp[i] = nodeDisp[2];
					}
				}
				// Pore quantities exist only for soil nodes; middle-node entries keep their
				// earlier values, which the four-corner faces chosen above never read.
				if (i < this.m_intNumnp)
				{
					if (this.m_intGraphType == 5)
					{
						if (this.m_intGrav == 0)
						{
							this.m_dbNodeDisp[i] = this.m_dbPorePressureGrav0[0, i];
						}
						else if (this.m_intGrav == 1)
						{
							if (this.m_blRemovePileAndRigidLinks)
							{
								this.m_dbNodeDisp[i] = this.m_dbPorePressure[intCurrStep, i];
							}
							else
							{
								this.m_dbNodeDisp[i] = this.m_dbPorePressureGrav[0, i];
							}
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbPorePressure[intCurrStep, i];
						}
					}
					else if (this.m_intGraphType == 6)
					{
						if (this.m_intGrav == 0)
						{
							this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureGrav0[0, i];
						}
						else if (this.m_intGrav == 1)
						{
							if (this.m_blRemovePileAndRigidLinks)
							{
								this.m_dbNodeDisp[i] = this.m_dbExcessPorePressure[intCurrStep, i];
							}
							else
							{
								this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureGrav[0, i];
							}
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbExcessPorePressure[intCurrStep, i];
						}
					}
					else if (this.m_intGraphType == 7)
					{
						if (this.m_intGrav == 0)
						{
							this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureRatioGrav0[0, i];
						}
						else if (this.m_intGrav == 1)
						{
							if (this.m_blRemovePileAndRigidLinks)
							{
								this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureRatio[intCurrStep, i];
							}
							else
							{
								this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureRatioGrav[0, i];
							}
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbExcessPorePressureRatio[intCurrStep, i];
						}
					}
				}
				// Stress and strain types follow the same stage rule, but here stage 1 uses the
				// step row only when piles are removed. Shear type 12 at node 5 reads column 5 * 4
				// + 2 = 22, and strain type 16 reads component 0.
				if (this.m_intGraphType == 8)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbLongStressGrav0[0, i];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbLongStress[intCurrStep, i];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbLongStressGrav[0, i];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbLongStress[intCurrStep, i];
					}
				}
				else if (this.m_intGraphType == 9)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbTransStressGrav0[0, i];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbTransStress[intCurrStep, i];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbTransStressGrav[0, i];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbTransStress[intCurrStep, i];
					}
				}
				else if (this.m_intGraphType == 10)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbVertStressGrav0[0, i];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbVertStress[intCurrStep, i];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbVertStressGrav[0, i];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbVertStress[intCurrStep, i];
					}
				}
				else if (this.m_intGraphType >= 11 && this.m_intGraphType <= 13)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbShearStressGrav0[0, i * numShearComponents + (this.m_intGraphType - 10)];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbShearStress[intCurrStep, i * numShearComponents + (this.m_intGraphType - 10)];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbShearStressGrav[0, i * numShearComponents + (this.m_intGraphType - 10)];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbShearStress[intCurrStep, i * numShearComponents + (this.m_intGraphType - 10)];
					}
				}
				else if (this.m_intGraphType == 14)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbStressRatioGrav0[0, i];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbStressRatio[intCurrStep, i];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbStressRatioGrav[0, i];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbStressRatio[intCurrStep, i];
					}
				}
				else if (this.m_intGraphType == 15)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbConfinementGrav0[0, i];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbConfinement[intCurrStep, i];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbConfinementGrav[0, i];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbConfinement[intCurrStep, i];
					}
				}
				else if (this.m_intGraphType >= 16 && this.m_intGraphType <= 21)
				{
					if (this.m_intGrav == 0)
					{
						this.m_dbNodeDisp[i] = this.m_dbStrainGrav0[0, i * numStrainComponents + (this.m_intGraphType - 16)];
					}
					else if (this.m_intGrav == 1)
					{
						if (this.m_blRemovePileAndRigidLinks)
						{
							this.m_dbNodeDisp[i] = this.m_dbStrain[intCurrStep, i * numStrainComponents + (this.m_intGraphType - 16)];
						}
						else
						{
							this.m_dbNodeDisp[i] = this.m_dbStrainGrav[0, i * numStrainComponents + (this.m_intGraphType - 16)];
						}
					}
					else
					{
						this.m_dbNodeDisp[i] = this.m_dbStrain[intCurrStep, i * numStrainComponents + (this.m_intGraphType - 16)];
					}
				}
			}
			// Pile rows follow the soil and middle rows and are shown only for stages 1 and above
			// with piles present; stage 1 reads the Grav row, and higher stages read the current
			// step.
			if (this.m_intGrav >= 1 && !this.m_blRemovePileAndRigidLinks && !this.plDoc.m_blShearBeamAnalysis)
			{
				if (this.m_blPileGroup)
				{
					// Per-pile embedded count: for 4 piles, 48 elements and 2 above surface each,
					// (48 - 8) / 4 = 10. Each pile then takes 11 embedded nodes plus 2
					// above-surface nodes, 13 rows, matching m_NumPileNodes = (12 + 1) * 4 = 52.
					int numElesPerPile = (this.m_intNumPileEles - this.m_intNumPilesInMesh * this.m_intNumPileElesAboveSurface) / this.m_intNumPilesInMesh;
					int numEmbeddedEles = this.m_intNumPilesInMesh * numElesPerPile;
					for (int i = 0; i < this.m_intNumPilesInMesh; i++)
					{
						for (int j = 0; j <= numElesPerPile; j++)
						{
							int beamNode;
							// The last embedded row is the end node of the pile's last embedded
							// element; the others are element start nodes.
							if (j == numElesPerPile)
							{
								beamNode = this.m_intPileEles[i * numElesPerPile + (j - 1), 1];
							}
							else
							{
								beamNode = this.m_intPileEles[i * numElesPerPile + j, 0];
							}
							for (int k = 0; k < this.m_intNsd; k++)
							{
								if (this.m_intGrav == 1)
								{
									nodeDisp[k] = this.m_dbDispGrav[0, (pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + k];
								}
								else
								{
									nodeDisp[k] = this.m_dbDisp[intCurrStep, (pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + k];
								}
								dbDefCoor[pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N, k] = this.m_dbBeamCoor[beamNode, k] + this.m_dbScaleFactor * nodeDisp[k];
								orgCoor[pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N, k] = this.m_dbBeamCoor[beamNode, k];
							}
							pileNodeIndex++;
						}
						if (this.m_intNumPileElesAboveSurface > 0)
						{
							for (int j = 0; j < this.m_intNumPileElesAboveSurface; j++)
							{
								// Above-surface elements are stored after all embedded elements,
								// grouped per pile, and each contributes its end node.
								int beamNode = this.m_intPileEles[numEmbeddedEles + i * this.m_intNumPileElesAboveSurface + j, 1];
								for (int k = 0; k < this.m_intNsd; k++)
								{
									if (this.m_intGrav == 1)
									{
										nodeDisp[k] = this.m_dbDispGrav[0, (pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + k];
									}
									else
									{
										nodeDisp[k] = this.m_dbDisp[intCurrStep, (pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + k];
									}
									dbDefCoor[pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N, k] = this.m_dbBeamCoor[beamNode, k] + this.m_dbScaleFactor * nodeDisp[k];
									orgCoor[pileNodeIndex + this.m_intNumnp + this.m_intNumnp9N, k] = this.m_dbBeamCoor[beamNode, k];
								}
								pileNodeIndex++;
							}
						}
						// Pier nodes go after all pile rows: the first is the start node of pier
						// element 0, and each following row is the end node of the previous
						// element.
						if (this.plDoc.m_dbPierHeight > 0.0)
						{
							for (int j = 0; j < this.m_intNumPierBeamElements + 1; j++)
							{
								int beamNode;
								if (j == 0)
								{
									beamNode = this.m_intPierEles[j, 0];
								}
								else
								{
									beamNode = this.m_intPierEles[j - 1, 1];
								}
								for (int k = 0; k < this.m_intNsd; k++)
								{
									if (this.m_intGrav == 1)
									{
										nodeDisp[k] = this.m_dbDispGrav[0, (j + this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes) * this.m_intNsd + k];
									}
									else
									{
										nodeDisp[k] = this.m_dbDisp[intCurrStep, (j + this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes) * this.m_intNsd + k];
									}
									dbDefCoor[j + this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes, k] = this.m_dbBeamCoor[beamNode, k] + this.m_dbScaleFactor * nodeDisp[k];
									orgCoor[j + this.m_intNumnp + this.m_intNumnp9N + this.m_NumPileNodes, k] = this.m_dbBeamCoor[beamNode, k];
								}
							}
						}
					}
				}
				else
				{
					// Single pile: the start node of each element, then the end node of the last,
					// giving m_intNumPileEles + 1 rows.
					for (int i = 0; i < this.m_intNumPileEles + 1; i++)
					{
						int beamNode;
						if (i < this.m_intNumPileEles)
						{
							beamNode = this.m_intPileEles[i, 0];
						}
						else
						{
							beamNode = this.m_intPileEles[i - 1, 1];
						}
						for (int j = 0; j < this.m_intNsd; j++)
						{
							if (this.m_intGrav == 1)
							{
								nodeDisp[j] = this.m_dbDispGrav[0, (i + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + j];
							}
							else
							{
								nodeDisp[j] = this.m_dbDisp[intCurrStep, (i + this.m_intNumnp + this.m_intNumnp9N) * this.m_intNsd + j];
							}
							dbDefCoor[i + this.m_intNumnp + this.m_intNumnp9N, j] = this.m_dbBeamCoor[beamNode, j] + this.m_dbScaleFactor * nodeDisp[j];
							orgCoor[i + this.m_intNumnp + this.m_intNumnp9N, j] = this.m_dbBeamCoor[beamNode, j];
						}
					}
				}
			}
			// For displacement types the range is taken from the current node values and stored as
			// the Grav0 or Grav range. For the per-step stage it is replaced by the whole-history
			// range, so colours stay fixed while stepping.
			double[] minMax = new double[2];
			if (this.m_intGraphType >= 1 && this.m_intGraphType <= 4)
			{
				this.FindMinMax(this.m_dbNodeDisp, this.m_intNumnp + this.m_intNumnp9N, ref minMax);
				this.m_tmax = minMax[1];
				this.m_tmin = minMax[0];
			}
			if (this.m_intGraphType == 1)
			{
				if (this.m_intGrav == 0)
				{
					this.m_dbMaxDispGrav0 = this.m_tmax;
					this.m_dbMinDispGrav0 = this.m_tmin;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_dbMaxDispGrav = this.m_tmax;
					this.m_dbMinDispGrav = this.m_tmin;
				}
				else
				{
					this.m_tmax = this.m_dbMaxDisp;
					this.m_tmin = this.m_dbMinDisp;
				}
			}
			else if (this.m_intGraphType == 2)
			{
				if (this.m_intGrav == 0)
				{
					this.m_dbMaxDispXGrav0 = this.m_tmax;
					this.m_dbMinDispXGrav0 = this.m_tmin;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_dbMaxDispXGrav = this.m_tmax;
					this.m_dbMinDispXGrav = this.m_tmin;
				}
				else
				{
					this.m_tmax = this.m_dbMaxDispX;
					this.m_tmin = this.m_dbMinDispX;
				}
			}
			else if (this.m_intGraphType == 3)
			{
				if (this.m_intGrav == 0)
				{
					this.m_dbMaxDispYGrav0 = this.m_tmax;
					this.m_dbMinDispYGrav0 = this.m_tmin;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_dbMaxDispYGrav = this.m_tmax;
					this.m_dbMinDispYGrav = this.m_tmin;
				}
				else
				{
					this.m_tmax = this.m_dbMaxDispY;
					this.m_tmin = this.m_dbMinDispY;
				}
			}
			else if (this.m_intGraphType == 4)
			{
				if (this.m_intGrav == 0)
				{
					this.m_dbMaxDispZGrav0 = this.m_tmax;
					this.m_dbMinDispZGrav0 = this.m_tmin;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_dbMaxDispZGrav = this.m_tmax;
					this.m_dbMinDispZGrav = this.m_tmin;
				}
				else
				{
					this.m_tmax = this.m_dbMaxDispZ;
					this.m_tmin = this.m_dbMinDispZ;
				}
			}
			else if (this.m_intGraphType == 5)
			{
				// All other types use ranges precomputed by TransferStressOutput for the chosen
				// stage and option.
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxPorePressureGrav0;
					this.m_tmin = this.m_dbMinPorePressureGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxPorePressureGrav;
					this.m_tmin = this.m_dbMinPorePressureGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxPorePressure;
						this.m_tmin = this.m_dbMinPorePressure;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxPorePressure;
					this.m_tmin = this.m_dbMinPorePressure;
				}
			}
			else if (this.m_intGraphType == 6)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxExcessPorePressureGrav0;
					this.m_tmin = this.m_dbMinExcessPorePressureGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxExcessPorePressureGrav;
					this.m_tmin = this.m_dbMinExcessPorePressureGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxExcessPorePressure;
						this.m_tmin = this.m_dbMinExcessPorePressure;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxExcessPorePressure;
					this.m_tmin = this.m_dbMinExcessPorePressure;
				}
			}
			else if (this.m_intGraphType == 7)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxExcessPorePressureRatioGrav0;
					this.m_tmin = this.m_dbMinExcessPorePressureRatioGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxExcessPorePressureRatioGrav;
					this.m_tmin = this.m_dbMinExcessPorePressureRatioGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxExcessPorePressureRatio;
						this.m_tmin = this.m_dbMinExcessPorePressureRatio;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxExcessPorePressureRatio;
					this.m_tmin = this.m_dbMinExcessPorePressureRatio;
				}
			}
			else if (this.m_intGraphType == 8)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxLongStressGrav0;
					this.m_tmin = this.m_dbMinLongStressGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxLongStressGrav;
					this.m_tmin = this.m_dbMinLongStressGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxLongStress;
						this.m_tmin = this.m_dbMinLongStress;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxLongStress;
					this.m_tmin = this.m_dbMinLongStress;
				}
			}
			else if (this.m_intGraphType == 9)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxTransStressGrav0;
					this.m_tmin = this.m_dbMinTransStressGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxTransStressGrav;
					this.m_tmin = this.m_dbMinTransStressGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxTransStress;
						this.m_tmin = this.m_dbMinTransStress;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxTransStress;
					this.m_tmin = this.m_dbMinTransStress;
				}
			}
			else if (this.m_intGraphType == 10)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxVertStressGrav0;
					this.m_tmin = this.m_dbMinVertStressGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxVertStressGrav;
					this.m_tmin = this.m_dbMinVertStressGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxVertStress;
						this.m_tmin = this.m_dbMinVertStress;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxVertStress;
					this.m_tmin = this.m_dbMinVertStress;
				}
			}
			else if (this.m_intGraphType >= 11 && this.m_intGraphType <= 13)
			{
				if (this.m_intGrav == 0)
				{
					// Shear types 11 to 13 use range entries 1 to 3 of the four-component range
					// arrays.
					this.m_tmax = this.m_dbMaxShearStressGrav0[this.m_intGraphType - 10];
					this.m_tmin = this.m_dbMinShearStressGrav0[this.m_intGraphType - 10];
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxShearStressGrav[this.m_intGraphType - 10];
					this.m_tmin = this.m_dbMinShearStressGrav[this.m_intGraphType - 10];
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxShearStress[this.m_intGraphType - 10];
						this.m_tmin = this.m_dbMinShearStress[this.m_intGraphType - 10];
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxShearStress[this.m_intGraphType - 10];
					this.m_tmin = this.m_dbMinShearStress[this.m_intGraphType - 10];
				}
			}
			else if (this.m_intGraphType == 14)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxStressRatioGrav0;
					this.m_tmin = this.m_dbMinStressRatioGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxStressRatioGrav;
					this.m_tmin = this.m_dbMinStressRatioGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxStressRatio;
						this.m_tmin = this.m_dbMinStressRatio;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxStressRatio;
					this.m_tmin = this.m_dbMinStressRatio;
				}
			}
			else if (this.m_intGraphType == 15)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxConfinementGrav0;
					this.m_tmin = this.m_dbMinConfinementGrav0;
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxConfinementGrav;
					this.m_tmin = this.m_dbMinConfinementGrav;
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxConfinement;
						this.m_tmin = this.m_dbMinConfinement;
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxConfinement;
					this.m_tmin = this.m_dbMinConfinement;
				}
			}
			else if (this.m_intGraphType >= 16 && this.m_intGraphType <= 21)
			{
				if (this.m_intGrav == 0)
				{
					this.m_tmax = this.m_dbMaxStrainGrav0[this.m_intGraphType - 16];
					this.m_tmin = this.m_dbMinStrainGrav0[this.m_intGraphType - 16];
				}
				else if (this.m_intGrav == 1)
				{
					this.m_tmax = this.m_dbMaxStrainGrav[this.m_intGraphType - 16];
					this.m_tmin = this.m_dbMinStrainGrav[this.m_intGraphType - 16];
					if (this.m_blRemovePileAndRigidLinks)
					{
						this.m_tmax = this.m_dbMaxStrain[this.m_intGraphType - 16];
						this.m_tmin = this.m_dbMinStrain[this.m_intGraphType - 16];
					}
				}
				else
				{
					this.m_tmax = this.m_dbMaxStrain[this.m_intGraphType - 16];
					this.m_tmin = this.m_dbMinStrain[this.m_intGraphType - 16];
				}
			}
			else if (this.m_intGraphType == 22)
			{
				this.m_tmax = this.m_dbMaxLinkForceAxial;
				this.m_tmin = this.m_dbMinLinkForceAxial;
			}
			else if (this.m_intGraphType == 23)
			{
				this.m_tmax = this.m_dbMaxLinkForceHori;
				this.m_tmin = this.m_dbMinLinkForceHori;
			}
			else if (this.m_intGraphType == 24)
			{
				this.m_tmax = this.m_dbMaxLinkForceVert;
				this.m_tmin = this.m_dbMinLinkForceVert;
			}
			// The chosen range is handed to deformedMesh for use outside this class.
			this.deformedMesh.m_dbMin = this.m_tmin;
			this.deformedMesh.m_dbMax = this.m_tmax;
			// Deck or cap rows start at m_intNumnp + m_intNumnp9N + m_intNumPileEles + 1, which
			// equals the pile row count of the single-pile layout.
			if (this.m_intGrav >= 1 && this.m_blPileCap && !this.plDoc.m_blShearBeamAnalysis)
			{
				if (this.m_intDeckElementType == 0)
				{
					for (int i = 0; i < this.m_intNumOfDeckBeamElements + 1; i++)
					{
						for (int j = 0; j < this.m_intNsd; j++)
						{
							if (this.m_intGrav == 1)
							{
								nodeDisp[j] = this.m_dbDispGrav[0, (i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1) * this.m_intNsd + j];
							}
							else
							{
								nodeDisp[j] = this.m_dbDisp[intCurrStep, (i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1) * this.m_intNsd + j];
							}
							dbDefCoor[i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1, j] = this.m_dbDeckBeamCoor[i, j] + this.m_dbScaleFactor * nodeDisp[j];
							orgCoor[i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1, j] = this.m_dbDeckBeamCoor[i, j];
						}
					}
				}
				else
				{
					for (int i = 0; i < this.m_intNumnpCap; i++)
					{
						for (int j = 0; j < this.m_intNsd; j++)
						{
							if (this.m_intGrav == 1)
							{
								nodeDisp[j] = this.m_dbDispGrav[0, (i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1) * this.m_intNsd + j];
							}
							else
							{
								nodeDisp[j] = this.m_dbDisp[intCurrStep, (i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1) * this.m_intNsd + j];
							}
							dbDefCoor[i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1, j] = this.m_dbCoorCap[i, j] + this.m_dbScaleFactor * nodeDisp[j];
							orgCoor[i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1, j] = this.m_dbCoorCap[i, j];
						}
					}
				}
			}
			// The projection and viewport are reset from the document's ortho box on every draw
			// before clearing.
			float[] dbaOrthoDef = this.plDoc.m_dbaOrthoDef;
			this.SetupViewport(dbaOrthoDef);
			this.glcDef.MakeCurrent();
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
			GL.MatrixMode(MatrixMode.Modelview);
			GL.LoadIdentity();
			float offsetX = 0f;
			float offsetY = 0f;
			float offsetZ = 0f;
			float dbZoomFactorDef = this.plDoc.m_dbZoomFactorDef;
			// Vertices are drawn at zoom * coord + offset, with offset = -(zoom - 1) * centre,
			// which keeps the centre in place. With zoom 2 and centre 10, 10 stays at 10 and 12
			// moves to 14.
			offsetX = -(dbZoomFactorDef - 1f) * this.plDoc.m_dbModelCenterCoorDef[0];
			offsetY = -(dbZoomFactorDef - 1f) * this.plDoc.m_dbModelCenterCoorDef[1];
			offsetZ = -(dbZoomFactorDef - 1f) * this.plDoc.m_dbModelCenterCoorDef[2];
			float dbOffsetPhiDef = this.plDoc.m_dbOffsetPhiDef;
			float dbOffsetThetaDef = this.plDoc.m_dbOffsetThetaDef;
			float dbOffsetKappaDef = this.plDoc.m_dbOffsetKappaDef;
			// Rotation is about the zoomed model centre: translate to it, rotate, translate back.
			GL.Translate(dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[0] + offsetX, dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[1] + offsetY, dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[2] + offsetZ);
			// With OpenGL's matrix stack the last call is applied to vertices first, so points
			// turn about z, then y, then x.
			GL.Rotate(dbOffsetPhiDef, 1f, 0f, 0f);
			GL.Rotate(dbOffsetThetaDef, 0f, 1f, 0f);
			GL.Rotate(dbOffsetKappaDef, 0f, 0f, 1f);
			GL.Translate(-dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[0] - offsetX, -dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[1] - offsetY, -dbZoomFactorDef * this.plDoc.m_dbModelCenterCoor[2] - offsetZ);
			GL.Enable(EnableCap.DepthTest);
			this.DrawAxes((double)dbZoomFactorDef, (double)offsetX, (double)offsetY, (double)offsetZ);
			this.m_blFill = true;
			// Show option 0 draws each visible soil element as bottom and top loops plus four
			// vertical edges; with middle nodes, connectivity entries 8 to 15 go between corners
			// and 16 to 19 on the verticals.
			if (this.m_intShowOption == 0)
			{
				for (int i = 0; i < this.m_intNumel; i++)
				{
					int mat = this.m_intMat[i];
					if (this.m_intMatFlag[i] != 101 || mat == 101 || this.m_blRemovePileAndRigidLinks)
					{
						GL.Color3(0f, 0f, 0f);
						// A loop is begun at corner 0 and corner 4 and ended at corner 3 and
						// corner 7, giving one closed loop per face (four or eight vertices).
						for (int j = 0; j < 8; j++)
						{
							if (j == 0 || j == 4)
							{
								GL.Begin(BeginMode.LineLoop);
							}
							int node = this.m_intConn[i, j] - 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							if (this.m_intNumnp9N > 0)
							{
								node = this.m_intConn[i, j + 8] - 1;
								GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							}
							if (j == 3 || j == 7)
							{
								GL.End();
							}
						}
						for (int j = 0; j < 4; j++)
						{
							GL.Begin(BeginMode.LineStrip);
							int node = this.m_intConn[i, j] - 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							int node2;
							if (this.m_intNumnp9N > 0)
							{
								node2 = this.m_intConn[i, j + 16] - 1;
								GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node2, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 2] + offsetZ));
							}
							node2 = this.m_intConn[i, j + 4] - 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node2, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 2] + offsetZ));
							GL.End();
						}
					}
				}
				// Filled faces get a polygon offset that pushes their depth back, so the wireframe
				// drawn above stays visible on top of coincident faces.
				if (this.m_intGraphType >= 1)
				{
					GL.Enable(EnableCap.PolygonOffsetFill);
					GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
					GL.PolygonOffset(1f, 1f);
					GL.ShadeModel(ShadingModel.Smooth);
					GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
					GL.Enable(EnableCap.Blend);
					GL.Hint(HintTarget.PolygonSmoothHint, HintMode.Nicest);
					GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
					GL.Enable(EnableCap.Dither);
					for (int i = 0; i < this.m_intNumel; i++)
					{
						int mat = this.m_intMat[i];
						if (this.m_intMatFlag[i] != 101 || mat == 101 || this.m_blRemovePileAndRigidLinks)
						{
							for (int j = 0; j < 6; j++)
							{
								GL.Begin(BeginMode.Polygon);
								int colorIndex = (this.plDoc.m_intMat[i] - 1) % 10;
								GL.Color3(matColors[colorIndex, 0], matColors[colorIndex, 1], matColors[colorIndex, 2]);
								for (int k = 0; k < numFaceNodes; k++)
								{
									int node;
									if (numFaceNodes == 8)
									{
										node = this.m_intConn[i, faceNodes8[j, k] - 1] - 1;
									}
									else
									{
										node = this.m_intConn[i, faceNodes[j, k] - 1] - 1;
									}
									// Each vertex gets its own ramp colour, and smooth shading
									// blends the colours across the face.
									contourValue = this.m_dbNodeDisp[node];
									this.DispColors(contourValue, this.m_tmax, this.m_tmin, ref red, ref green, ref blue);
									GL.Color4(red, green, blue, 1.0);
									GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
								}
								GL.End();
							}
						}
					}
					GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
					GL.Disable(EnableCap.Blend);
				}
			}
			// Without piles, or with the shear-beam mesh, nothing else is drawn and the frame is
			// presented here.
			if (this.m_blRemovePileAndRigidLinks || this.plDoc.m_blShearBeamAnalysis)
			{
				GL.Disable(EnableCap.DepthTest);
				this.glcDef.SwapBuffers();
				return;
			}
			// Five one-based pile numbers that trace a closed quad between four neighbouring pile
			// heads.
			int[] capPiles = new int[5];
			int numPileRows = this.m_intNumPilesY;
			// With mesh scale 1 the pile rows are halved, rounding up: 5 rows give 3 and 4 rows
			// give 2.
			if (this.m_intMeshScale == 1)
			{
				if (this.m_intNumPilesY / 2 * 2 == this.m_intNumPilesY)
				{
					numPileRows = this.m_intNumPilesY / 2;
				}
				else
				{
					numPileRows = this.m_intNumPilesY / 2 + 1;
				}
			}
			int numLinksMainLayer;
			int numLinksMidLayer;
			// Element type 94 alternates main layers (2n links, or 2n - 1 with mesh scale 1) with
			// middle layers of n links; otherwise every layer has n links.
			if (this.m_intElement94 == 1)
			{
				if (this.m_intMeshScale == 0)
				{
					numLinksMainLayer = this.m_intNumLinksPerLayer * 2;
				}
				else
				{
					numLinksMainLayer = this.m_intNumLinksPerLayer * 2 - 1;
				}
				numLinksMidLayer = this.m_intNumLinksPerLayer;
			}
			else
			{
				numLinksMainLayer = this.m_intNumLinksPerLayer;
				numLinksMidLayer = this.m_intNumLinksPerLayer;
			}
			if (this.m_intGrav >= 1)
			{
				GL.LineWidth(2f);
				if (this.m_blPileGroup && this.m_intNumPilesInMesh > 1)
				{
					// Pile j occupies node rows j * numNodesPerPile onward after the soil and
					// middle rows, matching the layout built above.
					int numNodesPerPile = this.m_intNumPileEles / this.m_intNumPilesInMesh + 1;
					for (int j = 0; j < this.m_intNumPilesInMesh; j++)
					{
						GL.Begin(BeginMode.LineStrip);
						GL.Color3(1f, 0f, 0f);
						for (int i = 0; i < numNodesPerPile; i++)
						{
							int node = i + j * numNodesPerPile + this.m_intNumnp + this.m_intNumnp9N;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
						}
						GL.End();
					}
					if (this.m_intShowOption >= 1)
					{
						for (int j = 0; j < this.m_intNumPilesInMesh; j++)
						{
							GL.Begin(BeginMode.LineStrip);
							GL.Color3(0.6f, 0.6f, 0.6f);
							for (int i = 0; i < numNodesPerPile; i++)
							{
								int node = i + j * numNodesPerPile + this.m_intNumnp + this.m_intNumnp9N;
								GL.Vertex3((float)((double)dbZoomFactorDef * orgCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * orgCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * orgCoor[node, 2] + offsetZ));
							}
							GL.End();
						}
					}
					GL.LineWidth(2f);
					// Pile heads are joined when heads are fixed or a pier exists; the head of
					// pile j is the last row of its block, (j + 1) * numNodesPerPile - 1.
					if (this.m_blFixedHead || this.plDoc.m_dbPierHeight > 0.0)
					{
						// A single row or column of piles is joined by one polyline through the
						// heads.
						if (this.m_intNumPilesX == 1 || numPileRows == 1)
						{
							GL.Begin(BeginMode.LineStrip);
							GL.Color3(1f, 0f, 0f);
							for (int j = 0; j < this.m_intNumPilesInMesh; j++)
							{
								int node = (j + 1) * numNodesPerPile - 1 + this.m_intNumnp + this.m_intNumnp9N;
								GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							}
							GL.End();
							GL.LineWidth(2f);
							if (this.m_blPileOnly)
							{
								GL.Begin(BeginMode.LineStrip);
								GL.Color3(0f, 0f, 0f);
								for (int j = 0; j < this.m_intNumPilesInMesh; j++)
								{
									int node = (j + 1) * numNodesPerPile - 1 + this.m_intNumnp + this.m_intNumnp9N;
									GL.Vertex3((float)((double)dbZoomFactorDef * orgCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * orgCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * orgCoor[node, 2] + offsetZ));
								}
								GL.End();
								GL.LineWidth(1f);
							}
						}
						else
						{
							if (!this.m_blRemovePileCap)
							{
								GL.Color3(1f, 0f, 0f);
								GL.LineWidth(2f);
								for (int i = 0; i < numPileRows - 1; i++)
								{
									for (int j = 0; j < this.m_intNumPilesX - 1; j++)
									{
										// For 3 piles per row, cell (0, 0) traces piles 1, 2, 5, 4
										// and back to 1.
										capPiles[0] = i * this.m_intNumPilesX + j + 1;
										capPiles[1] = capPiles[0] + 1;
										capPiles[2] = (i + 1) * this.m_intNumPilesX + (j + 2);
										capPiles[3] = capPiles[2] - 1;
										capPiles[4] = capPiles[0];
										GL.Begin(BeginMode.LineStrip);
										for (int corner = 0; corner < 5; corner++)
										{
											int node = capPiles[corner] * numNodesPerPile - 1 + this.m_intNumnp + this.m_intNumnp9N;
											GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
										}
										GL.End();
									}
								}
							}
							if (this.m_blPileOnly && !this.m_blRemovePileCap)
							{
								GL.Color3(0.6f, 0.6f, 0.6f);
								GL.LineWidth(2f);
								for (int i = 0; i < numPileRows - 1; i++)
								{
									for (int j = 0; j < this.m_intNumPilesX - 1; j++)
									{
										capPiles[0] = i * this.m_intNumPilesX + j + 1;
										capPiles[1] = capPiles[0] + 1;
										capPiles[2] = (i + 1) * this.m_intNumPilesX + (j + 2);
										capPiles[3] = capPiles[2] - 1;
										capPiles[4] = capPiles[0];
										GL.Begin(BeginMode.LineStrip);
										for (int corner = 0; corner < 5; corner++)
										{
											int node = capPiles[corner] * numNodesPerPile - 1 + this.m_intNumnp + this.m_intNumnp9N;
											GL.Vertex3((float)((double)dbZoomFactorDef * orgCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * orgCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * orgCoor[node, 2] + offsetZ));
										}
										GL.End();
									}
								}
							}
						}
					}
					// The pier is one polyline over the rows that follow all pile rows.
					if (this.plDoc.m_dbPierHeight > 0.0)
					{
						GL.Color3(1f, 0f, 0f);
						GL.LineWidth(2f);
						GL.Begin(BeginMode.LineStrip);
						for (int i = 0; i < this.m_intNumPierBeamElements + 1; i++)
						{
							int node = i + this.m_NumPileNodes + this.m_intNumnp + this.m_intNumnp9N;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
						}
						GL.End();
					}
					// Red points mark pile node slots whose hinge entry for the current step is 1.
					GL.PointSize(8f);
					GL.Begin(BeginMode.Points);
					GL.Color3(1f, 0f, 0f);
					for (int i = 0; i < this.m_intNumPileEles + 1; i++)
					{
						int node = i + this.m_intNumnp + this.m_intNumnp9N;
						if (this.m_intPilePlasticHinge[intCurrStep, i] == 1)
						{
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
						}
					}
					GL.End();
					GL.PointSize(1f);
				}
				else
				{
					// A single pile is drawn deformed in red, with hinge points, for show options
					// up to 2.
					if (this.m_intShowOption <= 2)
					{
						GL.LineWidth(2f);
						GL.Begin(BeginMode.LineStrip);
						GL.Color3(1f, 0f, 0f);
						for (int i = 0; i < this.m_intNumPileEles + 1; i++)
						{
							int node = i + this.m_intNumnp + this.m_intNumnp9N;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
						}
						GL.End();
						GL.LineWidth(1f);
						GL.PointSize(8f);
						GL.Begin(BeginMode.Points);
						GL.Color3(1f, 0f, 0f);
						for (int i = 0; i < this.m_intNumPileEles + 1; i++)
						{
							int node = i + this.m_intNumnp + this.m_intNumnp9N;
							if (this.m_intPilePlasticHinge[intCurrStep, i] == 1)
							{
								GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							}
						}
						GL.End();
						GL.PointSize(1f);
					}
					int firstLink = 0;
					int lastLink = 0;
					double linkMax = this.m_tmax;
					double linkMin = this.m_tmin;
					// Option 2 draws every link. Above 2, one layer is counted back from the end:
					// with 60 links, 8 main and 4 middle, option 3 gives links 52 to 59 (a main
					// layer) and option 4 gives 48 to 51 (a middle layer).
					if (this.m_intShowOption == 2)
					{
						firstLink = 0;
						lastLink = this.m_intNumLinkEles;
					}
					else if (this.m_intShowOption > 2)
					{
						if (this.m_intElement94 == 1)
						{
							int skippedLinks = (this.m_intShowOption - 2) / 2 * (numLinksMainLayer + numLinksMidLayer);
							int parity = (this.m_intShowOption - 2) % 2;
							firstLink = this.m_intNumLinkEles - (skippedLinks + parity * numLinksMainLayer);
							if (parity == 0)
							{
								lastLink = firstLink + numLinksMidLayer;
							}
							else
							{
								lastLink = firstLink + numLinksMainLayer;
							}
						}
						else
						{
							// Without element type 94, option 3 selects the last
							// m_intNumLinksPerLayer links, option 4 the layer before that, and so
							// on.
							firstLink = this.m_intNumLinkEles - (this.m_intShowOption - 2) * numLinksMainLayer;
							lastLink = firstLink + numLinksMainLayer;
						}
					}
					// Each link is coloured from its force column using m_tmax and m_tmin, which
					// match the link range only for graph types 22 to 24.
					if (this.m_intShowOption >= 2)
					{
						for (int i = firstLink; i < lastLink; i++)
						{
							double linkForce;
							if (this.m_intGrav == 1)
							{
								linkForce = this.m_dbLinkForce[0, i * 3 + this.m_intGraphType - linkGraphTypeOffset];
							}
							else
							{
								linkForce = this.m_dbLinkForce[intCurrStep, i * 3 + this.m_intGraphType - linkGraphTypeOffset];
							}
							this.DispColors(linkForce, linkMax, linkMin, ref red, ref green, ref blue);
							GL.Color3(red, green, blue);
							GL.LineWidth(4f);
							GL.Begin(BeginMode.Lines);
							int layer;
							// Layer index from link number: with 8 main and 4 middle links, link
							// 10 lies in pair 0 past the main links, so it is layer 1; that
							// layer's pile row gives the near end.
							if (this.m_intElement94 == 1)
							{
								layer = i / (numLinksMainLayer + numLinksMidLayer);
								int parity = i % (numLinksMainLayer + numLinksMidLayer);
								layer *= 2;
								if (parity >= numLinksMainLayer)
								{
									layer++;
								}
							}
							else
							{
								layer = i / numLinksMainLayer;
							}
							int node = layer + this.m_intNumnp + this.m_intNumnp9N;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							// The far end is the link's second beam node moved by the scaled link
							// displacement of the same stage.
							node = this.m_intLinkEles[i, 1];
							if (this.m_intGrav == 1)
							{
								GL.Vertex3((float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 0] + this.m_dbScaleFactor * this.m_dbLinkDisp[0, i * 3]) + offsetX), (float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 1] + this.m_dbScaleFactor * this.m_dbLinkDisp[0, i * 3 + 1]) + offsetY), (float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 2] + this.m_dbScaleFactor * this.m_dbLinkDisp[0, i * 3 + 2]) + offsetZ));
							}
							else
							{
								GL.Vertex3((float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 0] + this.m_dbScaleFactor * this.m_dbLinkDisp[intCurrStep, i * 3]) + offsetX), (float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 1] + this.m_dbScaleFactor * this.m_dbLinkDisp[intCurrStep, i * 3 + 1]) + offsetY), (float)((double)dbZoomFactorDef * (this.m_dbBeamCoor[node, 2] + this.m_dbScaleFactor * this.m_dbLinkDisp[intCurrStep, i * 3 + 2]) + offsetZ));
							}
							GL.End();
						}
					}
					// Options 1 and 2 add the undeformed pile in grey behind the deformed one.
					if (this.m_intShowOption == 1 || this.m_intShowOption == 2)
					{
						GL.LineWidth(2f);
						GL.Begin(BeginMode.LineStrip);
						GL.Color3(0.6f, 0.6f, 0.6f);
						for (int i = 0; i < this.m_intNumPileEles + 1; i++)
						{
							int node = i + this.m_intNumnp + this.m_intNumnp9N;
							GL.Vertex3((float)((double)dbZoomFactorDef * orgCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * orgCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * orgCoor[node, 2] + offsetZ));
						}
						GL.End();
						GL.LineWidth(1f);
					}
					// Undeformed links are drawn in grey between their two beam nodes.
					if (this.m_intShowOption >= 2)
					{
						GL.LineWidth(2f);
						GL.Color3(0.6f, 0.6f, 0.6f);
						GL.Begin(BeginMode.Lines);
						for (int i = firstLink; i < lastLink; i++)
						{
							int node = this.m_intLinkEles[i, 0];
							GL.Vertex3((float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 2] + offsetZ));
							node = this.m_intLinkEles[i, 1];
							GL.Vertex3((float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * this.m_dbBeamCoor[node, 2] + offsetZ));
						}
						GL.End();
						GL.LineWidth(1f);
					}
				}
			}
			// The deck or cap is drawn for stages 1 and above unless only piles are shown or the
			// cap is removed.
			if (!this.m_blPileOnly && this.m_blPileCap && this.m_intGrav >= 1 && !this.m_blRemovePileCap)
			{
				if (this.m_intDeckElementType == 0)
				{
					GL.Color3(0f, 0f, 0f);
					GL.LineWidth(1f);
					GL.Begin(BeginMode.LineStrip);
					for (int i = 0; i < this.m_intNumOfDeckBeamElements + 1; i++)
					{
						int node = i + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
						GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
					}
					GL.End();
				}
				else
				{
					// Cap connectivity is one-based and local to the cap, so each entry is shifted
					// into the cap rows of the nodal arrays. Bottom, top and vertical edges all go
					// into one Lines batch.
					for (int i = 0; i < this.m_intNumelCap; i++)
					{
						GL.LineWidth(1f);
						GL.Begin(BeginMode.Lines);
						GL.Color3(0f, 0f, 0f);
						for (int j = 0; j < 4; j++)
						{
							int node = this.m_intConnCap[i, j] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							int node2 = this.m_intConnCap[i, j + 1] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							if (j == 3)
							{
								node2 = this.m_intConnCap[i, 0] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							}
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node2, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 2] + offsetZ));
						}
						for (int j = 4; j < 8; j++)
						{
							int node = this.m_intConnCap[i, j] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							int node2;
							if (j == 7)
							{
								node2 = this.m_intConnCap[i, 4] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							}
							else
							{
								node2 = this.m_intConnCap[i, j + 1] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							}
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node2, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 2] + offsetZ));
						}
						for (int j = 0; j < 4; j++)
						{
							int node = this.m_intConnCap[i, j] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							int node2 = this.m_intConnCap[i, j + 4] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
							GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node2, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node2, 2] + offsetZ));
						}
						GL.End();
						// m_blFill is set true at the start of every draw, so the cap faces are
						// filled in the current colour, black from the edge drawing.
						if (this.m_blFill)
						{
							for (int j = 0; j < 6; j++)
							{
								GL.Begin(BeginMode.Quads);
								for (int k = 0; k < 4; k++)
								{
									int node = this.m_intConnCap[i, faceNodes[j, k] - 1] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
									GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
								}
								GL.End();
							}
						}
					}
					// Cap faces are coloured with the ramp when a contour is selected.
					if (this.m_intGraphType >= 1)
					{
						for (int i = 0; i < this.m_intNumelCap; i++)
						{
							for (int j = 0; j < 6; j++)
							{
								GL.Begin(BeginMode.Quads);
								for (int k = 0; k < 4; k++)
								{
									int node = this.m_intConnCap[i, faceNodes[j, k] - 1] - 1 + this.m_intNumnp + this.m_intNumnp9N + this.m_intNumPileEles + 1;
									contourValue = this.m_dbNodeDisp[node - this.m_intNumPileEles - 1];
									this.DispColors(contourValue, this.m_tmax, this.m_tmin, ref red, ref green, ref blue);
									GL.Color4(red, green, blue, 1.0);
									GL.Vertex3((float)((double)dbZoomFactorDef * dbDefCoor[node, 0] + offsetX), (float)((double)dbZoomFactorDef * dbDefCoor[node, 1] + offsetY), (float)((double)dbZoomFactorDef * dbDefCoor[node, 2] + offsetZ));
								}
								GL.End();
							}
						}
					}
				}
			}
			// Depth test and polygon offset are turned off again before the frame is presented.
			GL.Disable(EnableCap.DepthTest);
			GL.Disable(EnableCap.PolygonOffsetFill);
			this.glcDef.SwapBuffers();
		}
		/// <summary>
		/// Draws three arrows of length 10 * ZoomFactor from the offset origin along x, y and z as
		/// Lines vertex pairs. Each arrowhead adds two strokes back to 90 percent of the length, 10
		/// percent to either side.
		/// </summary>
		public void DrawAxes(double ZoomFactor, double offsetx, double offsety, double offsetz)
		{
			GL.LineWidth(2f);
			double axisLength = 10.0;
			double scaledLength = ZoomFactor * axisLength;
			GL.Begin(BeginMode.Lines);
			GL.Color3(Color.SlateGray);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(scaledLength + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(scaledLength + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(0.9 * scaledLength + offsetx, 0.1 * scaledLength + offsety, 0.0 + offsetz);
			GL.Vertex3(scaledLength + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(0.9 * scaledLength + offsetx, -0.1 * scaledLength + offsety, 0.0 + offsetz);
			GL.Color3(Color.SlateGray);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(0.0 + offsetx, scaledLength + offsety, 0.0 + offsetz);
			GL.Vertex3(0.0 + offsetx, scaledLength + offsety, 0.0 + offsetz);
			GL.Vertex3(0.1 * scaledLength + offsetx, 0.9 * scaledLength + offsety, 0.0 + offsetz);
			GL.Vertex3(0.0 + offsetx, scaledLength + offsety, 0.0 + offsetz);
			GL.Vertex3(-0.1 * scaledLength + offsetx, 0.9 * scaledLength + offsety, 0.0 + offsetz);
			GL.Color3(Color.SlateGray);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, 0.0 + offsetz);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, scaledLength + offsetz);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, scaledLength + offsetz);
			// The z arrowhead strokes lie in the x-z plane.
			GL.Vertex3(0.1 * scaledLength + offsetx, offsety, 0.9 * scaledLength + offsetz);
			GL.Vertex3(0.0 + offsetx, 0.0 + offsety, scaledLength + offsetz);
			GL.Vertex3(-0.1 * scaledLength + offsetx, offsety, 0.9 * scaledLength + offsetz);
			GL.End();
		}
		/// <summary>
		/// Scans the first n entries into minmax[0] (min) and minmax[1] (max); for [3, 1, 5] it
		/// gives 1 and 5. With n = 0, minmax keeps whatever it held, which callers reuse between
		/// calls.
		/// </summary>
		private void FindMinMax(double[] a, int n, ref double[] minmax)
		{
			for (int i = 0; i < n; i++)
			{
				if (i == 0)
				{
					minmax[0] = a[i];
					minmax[1] = a[i];
				}
				else if (a[i] < minmax[0])
				{
					minmax[0] = a[i];
				}
				else if (a[i] > minmax[1])
				{
					minmax[1] = a[i];
				}
			}
		}
		/// <summary>
		/// Same scan over the first n columns of row 0 of a, which holds the Grav0 or Grav stage in
		/// this class.
		/// </summary>
		private void FindMinMax2D(double[,] a, int n, ref double[] minmax)
		{
			for (int i = 0; i < n; i++)
			{
				if (i == 0)
				{
					minmax[0] = a[0, i];
					minmax[1] = a[0, i];
				}
				else if (a[0, i] < minmax[0])
				{
					minmax[0] = a[0, i];
				}
				else if (a[0, i] > minmax[1])
				{
					minmax[1] = a[0, i];
				}
			}
		}
		#endregion
	}
}
