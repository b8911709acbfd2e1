/*
 * Lets the user view and edit the soil and pile mesh parameters held in an OpenSeesPLDoc, writes
 * them back, and asks the main window to rebuild the finite-element mesh. Window_Loaded copies
 * document values into this window's arrays and into the bound MeshParameterData grids and text
 * fields. The CellEditEnding and checkbox handlers check single entries and set EnableApply. OK
 * and Apply both run CheckValid, Check2ndRound, UItoDoc and then mainWindow.RedrawFEMesh, in that
 * order. plDoc and mainWindow must be assigned before the window loads, because Window_Loaded and
 * UpdateMeshInfo read plDoc directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Documents;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for MeshParameters.xaml
    /// </summary>
    public partial class MeshParameters : Window
    {
        private List<MeshingData> dataSourceHoriMeshGroupLong = new List<MeshingData>();
        private List<MeshingData> dataSourceHoriMeshGroupTran = new List<MeshingData>();
        private List<MeshingData> dataSourceHoriMeshSinglePile = new List<MeshingData>();
        private List<MeshingData> dataSourceOutermostZone = new List<MeshingData>();
        private List<MeshingData> dataSourceVertMesh = new List<MeshingData>();

        //To store meshing parameters for restoring purpose in the case that user doesn't want to accept modified parameters
        public bool[] m_blHoriUniform;
        /// <summary>
        /// The X arrays hold the longitudinal pile-group grid and the Y arrays the transverse one,
        /// index for index with the unsuffixed single-pile arrays.
        /// </summary>
        public bool[] m_blHoriUniformX;
        public bool[] m_blHoriUniformY;
        /// <summary>
        /// Window_Loaded sets this to true only as its last step. The combo-box handlers test it so
        /// that setting SelectedIndex during loading is not taken as a user edit.
        /// </summary>
        public bool m_blLoaded;
        public bool m_blOutermostZone_HoriUniform;
        public bool m_blRescaleMesh;
        public bool[] m_blUniform;
        public bool m_blUseHoriParaXForY;

        /// <summary>
        /// Window_Loaded allocates these arrays at m_intOpenSeesPLModelSize entries, so they are
        /// null until the window has loaded.
        /// </summary>
        public double[] m_dbHoriLayerLength;
        public double[] m_dbHoriLayerLengthX;
        public double[] m_dbHoriLayerLengthY;
        public double[] m_dbHoriTopLayerSize;
        public double[] m_dbHoriTopLayerSizeX;
        public double[] m_dbHoriTopLayerSizeY;
        public double m_dbModelLength;
        public double m_dbModelWidth;
        public double m_dbOutermostZone_HoriTopLayerSize;

        //Storing the ratio which adjust element sizes to adapt for different dimensions in X and Y directions  
        public double m_dbRatioAdjEleSizeToDstX;
        /// <summary>
        /// Copied from the document on load. UItoDoc writes the document from txtRatioX/txtRatioY
        /// directly, not from these fields.
        /// </summary>
        public double m_dbRatioAdjEleSizeToDstY;
        public double[] m_dbTopLayerSize;

        public int[] m_intHoriNumLayers;
        public int[] m_intHoriNumLayersX;
        public int[] m_intHoriNumLayersY;
        /// <summary>
        /// Index into cboMeshScale. In pile-group mode the combo holds two entries, so only 0 or 1
        /// selects an item.
        /// </summary>
        public int m_intMeshScale;
        public int[] m_intNumLayers;
        public int m_intNumLayersBtwnPilesX;
        public int m_intNumLayersBtwnPilesY;
        public int m_intNumPierBeamElements;
        public int m_intNumPileElesAboveSurface;
        public int m_intNumSlices;
        /// <summary>
        /// Number of rows in the vertical grid. In shear-beam mode it comes from the soil layer
        /// count, otherwise from the document's vertical height count.
        /// </summary>
        public int m_intNumVertHeights;

        //Model size (number of horizontal zones the document arrays can hold)
        public int m_intOpenSeesPLModelSize;

        public int m_intOutermostZone_HoriNumLayers;
        /// <summary>
        /// Must be set by the caller. btnOK_Click and btnApply_Click call RedrawFEMesh on it.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public MeshParameterData meshParameterData;
        /// <summary>
        /// Must be set before the window loads. Nearly every method reads or writes it.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Fills placeholder values that Window_Loaded later replaces with the document's values.
        /// The grid collections start empty here and are filled on load.
        /// </summary>
        public MeshParameters()
        {
            InitializeComponent();

            meshParameterData = new MeshParameterData();

            meshParameterData.NumOfBeamElementsAboveSurface = "4";
            meshParameterData.NumOfBeamElementsForPier = "4";

            meshParameterData.NumMeshLayersX = "2";
            meshParameterData.NumMeshLayersY = "2";
            meshParameterData.RatioX = "1";
            meshParameterData.RatioY = "1";

            meshParameterData.ModelLength = "200"; //Please note that this value is different from the actual data stored in document class.
            meshParameterData.ModelWidth = "150";

            meshParameterData.dataSourceHoriMeshSinglePile = new ObservableCollection<SoilMeshingData>();
            meshParameterData.dataSourceHoriMeshGroupLong = new ObservableCollection<SoilMeshingData>();
            meshParameterData.dataSourceHoriMeshGroupTran = new ObservableCollection<SoilMeshingData>();
            meshParameterData.dataSourceVertMesh = new ObservableCollection<SoilMeshingData>();
            meshParameterData.dataSourceOutermostZone = new ObservableCollection<SoilMeshingData>();

            meshParameterData.EnableApply = true;
            // The collections are created before DataContext is set, so the XAML bindings attach
            // to these instances. Rows added later are reported through ObservableCollection.
            this.DataContext = meshParameterData;

            m_blLoaded = false;
        }

        /// <summary>
        /// Copies the document's mesh parameters into the window and fills the grids.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //It is possible that a model is locked after the dialog is created.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;
            // The second assignment wins, so Apply ends up Hidden and keeps its layout slot rather
            // than collapsing.
            if (plDoc.m_blModelLocked)
            {
                btnApply.Visibility = Visibility.Collapsed;
                btnApply.Visibility = Visibility.Hidden;
            }

            //Single-pile Model or Layered Pile Group Model
            if (plDoc.m_blPileGroup)
            {
                // Pile-group models hide the single-pile tab and replace the XAML mesh-scale
                // entries with exactly two choices.
                tabItemSinglePileHorizontal.Visibility = Visibility.Collapsed;
                tabItemSinglePileHorizontal.Visibility = Visibility.Hidden;

                cboMeshScale.Items.Clear();
                cboMeshScale.Items.Add("Full Mesh");
                cboMeshScale.Items.Add("Half Mesh");
            }
            else
            {
                // Single-pile models hide the pile-group tab and keep whatever items cboMeshScale
                // has from its XAML.
                tabItemPileGroupHorizontal.Visibility = Visibility.Collapsed;
                tabItemPileGroupHorizontal.Visibility = Visibility.Hidden;
            }

            if (plDoc.m_blEnableOutermostZone)
            {
                dgHorizontalMeshingOutermostZone.Visibility = Visibility.Visible;
            }
            else
            {
                dgHorizontalMeshingOutermostZone.Visibility = Visibility.Collapsed;
                dgHorizontalMeshingOutermostZone.Visibility = Visibility.Hidden;
            }

            if (plDoc.m_blShearBeamAnalysis)
            {
                // Shear-beam models hide every tab except the vertical one and select it, since
                // only vertical meshing is edited in that mode.
                tabItemGeneral.Visibility = Visibility.Collapsed;
                tabItemGeneral.Visibility = Visibility.Hidden;

                tabItemSinglePileHorizontal.Visibility = Visibility.Collapsed;
                tabItemSinglePileHorizontal.Visibility = Visibility.Hidden;

                tabItemPileGroupHorizontal.Visibility = Visibility.Collapsed;
                tabItemPileGroupHorizontal.Visibility = Visibility.Hidden;

                tabItemScaling.Visibility = Visibility.Collapsed;
                tabItemScaling.Visibility = Visibility.Hidden;

                this.tabItemVertical.IsSelected = true;
            }

            //Copy values to local variable to avoid modifying document cache, which will be used for loading in case that user cancel a window.
            m_intOpenSeesPLModelSize = plDoc.m_intOpenSeesPLModelSize;

            // Each array gets the document's model size. The copy loop below reads every index of
            // the matching document arrays, so those must be at least this long.
            m_dbHoriLayerLength = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayers = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniform = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSize = new double[m_intOpenSeesPLModelSize];

            m_dbHoriLayerLengthX = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayersX = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniformX = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSizeX = new double[m_intOpenSeesPLModelSize];

            m_dbHoriLayerLengthY = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayersY = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniformY = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSizeY = new double[m_intOpenSeesPLModelSize];

            m_intNumLayers = new int[m_intOpenSeesPLModelSize];
            m_blUniform = new bool[m_intOpenSeesPLModelSize];
            m_dbTopLayerSize = new double[m_intOpenSeesPLModelSize];

            m_intMeshScale = plDoc.m_intMeshScale;
            m_intNumSlices = plDoc.m_intNumSlices;
            m_intNumPileElesAboveSurface = plDoc.m_intNumPileElesAboveSurface;
            m_intNumPierBeamElements = plDoc.m_intNumPierBeamElements;

            m_intOutermostZone_HoriNumLayers = plDoc.m_intOutermostZone_HoriNumLayers;
            m_blOutermostZone_HoriUniform = plDoc.m_blOutermostZone_HoriUniform;
            m_dbOutermostZone_HoriTopLayerSize = plDoc.m_dbOutermostZone_HoriTopLayerSize;

            m_intNumLayersBtwnPilesX = plDoc.m_intNumLayersBtwnPilesX;
            m_intNumLayersBtwnPilesY = plDoc.m_intNumLayersBtwnPilesY;
            m_dbRatioAdjEleSizeToDstX = plDoc.m_dbRatioAdjEleSizeToDstX;
            m_dbRatioAdjEleSizeToDstY = plDoc.m_dbRatioAdjEleSizeToDstY;
            m_blUseHoriParaXForY = plDoc.m_blUseHoriParaXForY;

            for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
            {
                m_dbHoriLayerLength[i] = plDoc.m_dbHoriLayerLength[i];
                m_intHoriNumLayers[i] = plDoc.m_intHoriNumLayers[i];
                m_blHoriUniform[i] = plDoc.m_blHoriUniform[i];
                m_dbHoriTopLayerSize[i] = plDoc.m_dbHoriTopLayerSize[i];

                m_dbHoriLayerLengthX[i] = plDoc.m_dbHoriLayerLengthX[i];
                m_intHoriNumLayersX[i] = plDoc.m_intHoriNumLayersX[i];
                m_blHoriUniformX[i] = plDoc.m_blHoriUniformX[i];
                m_dbHoriTopLayerSizeX[i] = plDoc.m_dbHoriTopLayerSizeX[i];

                m_dbHoriLayerLengthY[i] = plDoc.m_dbHoriLayerLengthY[i];
                m_intHoriNumLayersY[i] = plDoc.m_intHoriNumLayersY[i];
                m_blHoriUniformY[i] = plDoc.m_blHoriUniformY[i];
                m_dbHoriTopLayerSizeY[i] = plDoc.m_dbHoriTopLayerSizeY[i];

                m_intNumLayers[i] = plDoc.m_intNumLayers[i];
                m_blUniform[i] = plDoc.m_blUniform[i];
                m_dbTopLayerSize[i] = plDoc.m_dbTopLayerSize[i];
            }

            m_blRescaleMesh = plDoc.m_blRescaleMesh;
            m_dbModelLength = plDoc.m_dbModelLength;
            m_dbModelWidth = plDoc.m_dbModelWidth;

            // Set while m_blLoaded is still false, so the SelectionChanged handlers return early.
            cboMeshScale.SelectedIndex = plDoc.m_intMeshScale;
            cboNumberOfSlices.SelectedIndex = plDoc.m_intNumSlices;
            chkUseLongParaForTrans.IsChecked = plDoc.m_blUseHoriParaXForY;
            chkScaleSoilDomain.IsChecked = plDoc.m_blRescaleMesh;

            // The enabled state of the two group boxes mirrors their checkboxes. The checkbox
            // Click handlers keep this in step after loading.
            grpTransversePileGroup.IsEnabled = !chkUseLongParaForTrans.IsChecked.Value;
            grpMeshScaling.IsEnabled = chkScaleSoilDomain.IsChecked.Value;

            //Global variable
            meshParameterData.NumOfBeamElementsAboveSurface = plDoc.m_intNumPileElesAboveSurface.ToString();
            meshParameterData.NumOfBeamElementsForPier = plDoc.m_intNumPierBeamElements.ToString();
            meshParameterData.NumMeshLayersX = plDoc.m_intNumLayersBtwnPilesX.ToString();
            meshParameterData.NumMeshLayersY = plDoc.m_intNumLayersBtwnPilesY.ToString();
            meshParameterData.RatioX = plDoc.m_dbRatioAdjEleSizeToDstX.ToString();
            meshParameterData.RatioY = plDoc.m_dbRatioAdjEleSizeToDstY.ToString();

            meshParameterData.ModelLength = plDoc.m_dbModelLength.ToString();
            meshParameterData.ModelWidth = plDoc.m_dbModelWidth.ToString();

            // Fills the dimension and element/node count labels from the document's current mesh.
            UpdateMeshInfo();

            // Both horizontal grids get exactly ten rows from document indices 0 to 9. UItoDoc
            // later writes rows 0 to 9 into arrays of m_intOpenSeesPLModelSize entries, so the
            // model size must be at least 10.
            string strTmp = "";

            //Add data for datagrid usage
            //For single pile
            for (int k = 0; k < 10; k++)
            {
                // Row 0 of the single-pile grid is the pile radius row. Check2ndRound reads its
                // layer count as the layers inside the pile, and the GotFocus handler disables its
                // length cell.
                if (k == 0)
                {
                    strTmp = "1 (Pile Radius)";
                }
                else
                {
                    strTmp = Convert.ToString(k + 1);
                }

                meshParameterData.dataSourceHoriMeshSinglePile.Add(new SoilMeshingData
                {
                    layerNo = strTmp,
                    length = Convert.ToString(plDoc.m_dbHoriLayerLength[k]),
                    numMeshLayers = Convert.ToString(plDoc.m_intHoriNumLayers[k]),
                    uniformMeshing = plDoc.m_blHoriUniform[k],
                    ratio = Convert.ToString(plDoc.m_dbHoriTopLayerSize[k])
                });
            }

            //For pile group
            for (int k = 0; k < 10; k++)
            {
                // Both branches give k + 1 as text, so the labels read 1 to 10. Longitudinal and
                // transverse rows share the same label.
                if (k == 0)
                {
                    strTmp = "1";
                }
                else
                {
                    strTmp = Convert.ToString(k + 1);
                }
                meshParameterData.dataSourceHoriMeshGroupLong.Add(new SoilMeshingData
                {
                    layerNo = strTmp,
                    length = Convert.ToString(plDoc.m_dbHoriLayerLengthX[k]),
                    numMeshLayers = Convert.ToString(plDoc.m_intHoriNumLayersX[k]),
                    uniformMeshing = plDoc.m_blHoriUniformX[k],
                    ratio = Convert.ToString(plDoc.m_dbHoriTopLayerSizeX[k])
                });

                meshParameterData.dataSourceHoriMeshGroupTran.Add(new SoilMeshingData
                {
                    layerNo = strTmp,
                    length = Convert.ToString(plDoc.m_dbHoriLayerLengthY[k]),
                    numMeshLayers = Convert.ToString(plDoc.m_intHoriNumLayersY[k]),
                    uniformMeshing = plDoc.m_blHoriUniformY[k],
                    ratio = Convert.ToString(plDoc.m_dbHoriTopLayerSizeY[k])
                });
            }

            //For vertical meshing
            if (plDoc.m_blShearBeamAnalysis)
            {
                // In shear-beam mode the rows come from the soil layer heights and the shear-beam
                // layer, uniform and top-size arrays. UItoDoc writes back only the last three,
                // never the heights.
                m_intNumVertHeights = plDoc.m_intNumberOfSoilLayers;
                for (int k = 0; k < m_intNumVertHeights; k++)
                {
                    meshParameterData.dataSourceVertMesh.Add(new SoilMeshingData
                    {
                        layerNo = Convert.ToString(k + 1),
                        length = Convert.ToString(plDoc.m_dbSoilLayerHeights[k]),
                        numMeshLayers = Convert.ToString(plDoc.m_intShearBeamNumLayers[k]),
                        uniformMeshing = plDoc.m_blShearBeamUniform[k],
                        ratio = Convert.ToString(plDoc.m_dbShearBeamTopLayerSize[k])
                    });
                }
            }
            else
            {
                // Otherwise the rows come from m_dbVertHeights with the general vertical meshing
                // arrays. The heights shown here are not written back by UItoDoc either.
                m_intNumVertHeights = plDoc.m_intNumVertHeights;
                for (int k = 0; k < m_intNumVertHeights; k++)
                {
                    meshParameterData.dataSourceVertMesh.Add(new SoilMeshingData
                    {
                        layerNo = Convert.ToString(k + 1),
                        length = Convert.ToString(plDoc.m_dbVertHeights[k]),
                        numMeshLayers = Convert.ToString(plDoc.m_intNumLayers[k]),
                        uniformMeshing = plDoc.m_blUniform[k],
                        ratio = Convert.ToString(plDoc.m_dbTopLayerSize[k])
                    });
                }
            }

            //For outermost zone
            for (int k = 0; k < 1; k++)
            {
                // The loop runs once and makes the only outermost-zone row. Its length is the zone
                // thickness, which UItoDoc does not write back.
                meshParameterData.dataSourceOutermostZone.Add(new SoilMeshingData
                {
                    layerNo = "Outermost Zone",
                    length = Convert.ToString(plDoc.m_dbOutermostZoneThickness),
                    numMeshLayers = Convert.ToString(plDoc.m_intOutermostZone_HoriNumLayers),
                    uniformMeshing = plDoc.m_blOutermostZone_HoriUniform,
                    ratio = Convert.ToString(plDoc.m_dbOutermostZone_HoriTopLayerSize)
                });
            }
            // Unit 0 shows meters and 1 shows feet. Any other value leaves the suffix empty, so
            // the header reads just "Length ".
            string strLengthUnit = "";
            if (plDoc.m_intUnit == 0)
            {
                strLengthUnit = "[m]";
            }
            else if (plDoc.m_intUnit == 1)
            {
                strLengthUnit = "[ft]";
            }

            // Column 1 of every grid is the length or height column. The grid handlers look at
            // column 2 for the layer count and column 4 for the ratio.
            dgHorizontalMeshingSinglePile.Columns[1].Header = "Length " + strLengthUnit;
            dgHorizontalMeshingPileGroupLong.Columns[1].Header = "Length " + strLengthUnit;
            dgHorizontalMeshingPileGroupTran.Columns[1].Header = "Length " + strLengthUnit;
            dgVerticalMeshing.Columns[1].Header = "Height " + strLengthUnit;
            dgHorizontalMeshingOutermostZone.Columns[1].Header = "Length " + strLengthUnit;

            m_blLoaded = true;
        }

        /// <summary>
        /// Returns the cell at the given row and column, or null when GetRow cannot produce the row
        /// container. If the column's cell has not been generated yet, the cell is scrolled into
        /// view and the lookup is tried once more.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid1, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dataGrid1, row);
            if (rowContainer != null)
            {
                // The cells of a row sit under a DataGridCellsPresenter deep in the row's visual
                // tree, so GetVisualChild searches for it.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    dataGrid1.ScrollIntoView(rowContainer, dataGrid1.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }

            return null;
        }

        /// <summary>
        /// Tries the row container first. If none exists, it updates the layout, scrolls the item
        /// into view and asks once more. It can still return null. dataGrid1.Items[index] needs an
        /// index inside the item range.
        /// </summary>
        public DataGridRow GetRow(DataGrid dataGrid1, int index)
        {
            DataGridRow row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
                row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            }


            return row;
        }

        /// <summary>
        /// Depth-first search returning the first visual descendant of type T. Each child is
        /// checked itself and then through its whole subtree before the next sibling. Returns
        /// default(T), which is null for these reference types, when nothing matches or the parent
        /// has no children.
        /// </summary>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childCount; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    // Recurses into a non-matching child. A match found anywhere below it ends the
                    // search at the break.
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// This function is to update mesh information inside the mesh parameter window after the mesh is remeshed.
        /// </summary>
        public void UpdateMeshInfo()
        {
            // The unit suffix defaults to "m" and only a unit value of 1 switches it to "ft".
            string strText = "m";
            if (plDoc.m_intUnit == 1)
            {
                strText = "ft";
            }

            // Each dimension is the absolute gap between the two boundary coordinates on that
            // axis, so the order of X1 and X2 does not matter. The g6 format keeps six significant
            // digits, for example 12.3456789 becomes "12.3457".
            String strSoilDimension = "Soil Dimension: " + string.Format("{0:g6}", Math.Abs(plDoc.m_dbBcX2 - plDoc.m_dbBcX1)) + " " + strText +
                    " (Longitudinal) x " + string.Format("{0:g6}", Math.Abs(plDoc.m_dbBcY2 - plDoc.m_dbBcY1)) + " " + strText +
                    " (Transverse) x " + string.Format("{0:g6}", Math.Abs(plDoc.m_dbBcZ2 - plDoc.m_dbBcZ1)) + " " + strText + " (Vertical).";


            if (plDoc.m_blShearBeamAnalysis)
            {
                // In shear-beam mode the text is rebuilt from entries [2,0] and [2,1] of the
                // shear-beam coordinate array and from the total soil height, replacing the
                // bounding-box text above.
                strSoilDimension = "Soil Dimension: " + string.Format("{0:g6}", plDoc.m_dbShearBeamCoor[2, 0]) + " " + strText +
                        " (Longitudinal) x " + string.Format("{0:g6}", plDoc.m_dbShearBeamCoor[2, 1]) + " " + strText +
                        " (Transverse) x " + string.Format("{0:g6}", Math.Abs(plDoc.m_dbSoilTotalHeight)) + " " + strText + " (Vertical).";
            }

            lblSoilDimension.Content = strSoilDimension;

            if (plDoc.m_blShearBeamAnalysis)
            {
                // Shear-beam counts are the row counts of the connectivity and coordinate arrays.
                // GetLength(0) is the first dimension of each array.
                lblElementAndNodeInfo.Content = "Number of Soil Elements: " + string.Format("{0:d}", plDoc.m_intShearBeamConn.GetLength(0)) + ". Number of Nodes: " + string.Format("{0:d}", plDoc.m_dbShearBeamCoor.GetLength(0)) + ".";
            }
            else if (plDoc.m_blRemovePileAndRigidLinks)
            {
                // When piles and rigid links are removed, only soil totals are shown.
                lblElementAndNodeInfo.Content = "Number of Elements: " + string.Format("{0:d}", plDoc.m_TotalNumElements) + " (Soil). " +
                        "Number of Nodes: " + string.Format("{0:d}", plDoc.m_TotalNumNodes) + " (Soil).";
            }
            else
            {
                // The second element figure adds the rigid links to the pile elements. For
                // example, 12 links and 20 pile elements show as 32 (Pile & Links).
                lblElementAndNodeInfo.Content = "Number of Elements: " + string.Format("{0:d}", plDoc.m_TotalNumElements) + " (Soil) and " + string.Format("{0:d}", plDoc.m_TotalRigidLinks + plDoc.m_intNumPileEles) + " (Pile & Links). " +
                                                "Number of Nodes: " + string.Format("{0:d}", plDoc.m_TotalNumNodes) + " (Soil) and " + string.Format("{0:d}", plDoc.m_intNumBeamNodes) + " (Pile & Links).";
            }
        }


        /// <summary>
        /// Validates the data, writes it into the document and rebuilds the mesh. It closes only
        /// when every step succeeds and otherwise stays open for corrections.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            //Check for data validation.
            if (!meshParameterData.Valid || !CheckValid())
            {
                // Fails when the bound data reports invalid, when any grid row is invalid, or when
                // a text field does not parse as a number.
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Check2ndRound always runs and may show its message. In shear-beam mode its false
            // result is ignored and OK goes on, whereas btnApply_Click honors it in every mode.
            if (!Check2ndRound() && !plDoc.m_blShearBeamAnalysis)
            {
                return;
            }
            //Update globals.
            UItoDoc();
            //Re-generate FE mesh
            plDoc.m_blIsModified = true;
            // m_blIsModified is set and UItoDoc has already written to the document before the
            // redraw. If the redraw fails, those values stay in the document and the window
            // remains open.
            if (!mainWindow.RedrawFEMesh())
            {
                MessageBox.Show("Failed to create mesh! Please correct your input and try again.", "OpenSeesPL",
                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Close();
        }

        /// <summary>
        /// Extra rules for single-pile models only. Pile-group models pass at once. A value that
        /// cannot be converted returns false with no message, so the OK or Apply click simply does
        /// nothing visible.
        /// </summary>
        private bool Check2ndRound()
        {
            double dbLen = 0;
            int nNum = 0;

            //No restrictions for pile group problems
            if (!plDoc.m_blPileGroup)
            {
                try
                {
                    // Row 0 is the pile radius row, so its layer count is the number of mesh
                    // layers inside the pile zone.
                    nNum = Convert.ToInt32(meshParameterData.dataSourceHoriMeshSinglePile[0].NumMeshLayers);
                }
                catch (Exception ex)
                {
                    return false;
                }

                //The number of layers inside the pile zone cannot be larger than 1  
                if (nNum >= 2)
                {
                    // The pile-zone layer limit of 1 applies only when m_intElement94 equals 1.
                    // The message ties that value to the 20-node element.
                    if (plDoc.m_intElement94 == 1)
                    {
                        MessageBox.Show("The Number of Mesh Layers for the pile zone cannot be larger than 1 when 20-node element is used.", "OpenSeesPL",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }

                try
                {
                    // Row 1 is the first layer outside the pile, and it must have a positive
                    // length for any soil to touch the pile.
                    dbLen = Convert.ToDouble(meshParameterData.dataSourceHoriMeshSinglePile[1].Length);
                }
                catch (Exception ex)
                {
                    return false;
                }

                if (dbLen <= 0)
                {
                    MessageBox.Show("The first horizontal mesh layer around pile must have a non-zero length.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                //At least one layer must exist after the soil layer touching the pile!!
                double dbTmp = 0;
                // Sums the layer counts from row 1 onward and stops at the first row whose length
                // is zero or negative. For example, row 1 with length 5 and 1 layer followed by
                // row 2 with length 0 gives 1, which is rejected. Adding 2 layers in row 2 gives
                // 3, which passes.
                for (int i = 1; i < meshParameterData.dataSourceHoriMeshSinglePile.Count; i++)
                {
                    dbLen = Convert.ToDouble(meshParameterData.dataSourceHoriMeshSinglePile[i].Length);
                    if (dbLen <= 0) break;
                    dbTmp += Convert.ToInt32(meshParameterData.dataSourceHoriMeshSinglePile[i].NumMeshLayers);
                }

                if (dbTmp < 2)
                {
                    MessageBox.Show("The Number of Mesh Layers after pile must be at least 2.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
            }

            return true;
        }

        private bool CheckValid()
        {
            // Every row of every grid must report Valid. The first invalid row ends the check.
            for (int i = 0; i < meshParameterData.dataSourceHoriMeshSinglePile.Count; i++)
            {
                if (!meshParameterData.dataSourceHoriMeshSinglePile[i].Valid)
                {
                    return false;
                }
            }
            for (int i = 0; i < meshParameterData.dataSourceHoriMeshGroupLong.Count; i++)
            {
                if (!meshParameterData.dataSourceHoriMeshGroupLong[i].Valid)
                {
                    return false;
                }
            }
            for (int i = 0; i < meshParameterData.dataSourceHoriMeshGroupTran.Count; i++)
            {
                if (!meshParameterData.dataSourceHoriMeshGroupTran[i].Valid)
                {
                    return false;
                }
            }

            for (int i = 0; i < meshParameterData.dataSourceVertMesh.Count; i++)
            {
                if (!meshParameterData.dataSourceVertMesh[i].Valid)
                {
                    return false;
                }
            }

            for (int i = 0; i < meshParameterData.dataSourceOutermostZone.Count; i++)
            {
                if (!meshParameterData.dataSourceOutermostZone[i].Valid)
                {
                    return false;
                }
            }

            // Each text field only has to parse as a double here. UItoDoc converts the element
            // counts and layer counts with Convert.ToInt32.
            try
            {

                double tmp = Convert.ToDouble(txtNumOfBeamElementsAboveSurface.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtNumOfBeamElementsForPier.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                double tmp = Convert.ToDouble(txtNumMeshLayersX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtNumMeshLayersY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtRatioX.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtRatioY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtModelLength.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                double tmp = Convert.ToDouble(txtModelWidth.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// This function updates document variables with values in the windows (UI).
        /// </summary>
        public void UItoDoc()
        {
            //Mesh parameters copied from interface to globals
            //Shear beam analysis
            if (plDoc.m_blShearBeamAnalysis)
            {
                for (int i = 0; i < this.meshParameterData.dataSourceVertMesh.Count; i++)
                {
                    plDoc.m_intShearBeamNumLayers[i] = Convert.ToInt32(meshParameterData.dataSourceVertMesh[i].NumMeshLayers);
                    plDoc.m_blShearBeamUniform[i] = meshParameterData.dataSourceVertMesh[i].UniformMeshing;
                    plDoc.m_dbShearBeamTopLayerSize[i] = Convert.ToDouble(meshParameterData.dataSourceVertMesh[i].Ratio);
                }

                // Shear-beam mode writes only the vertical layer count, uniform flag and top-size
                // ratio and returns, so all other document settings keep their earlier values.
                return;
            }

            // The combo indices are stored as they are, so the document's mesh scale and slice
            // count are positions in these combo boxes.
            plDoc.m_intMeshScale = cboMeshScale.SelectedIndex;
            plDoc.m_intNumSlices = cboNumberOfSlices.SelectedIndex;
            plDoc.m_intNumPileElesAboveSurface = Convert.ToInt32(txtNumOfBeamElementsAboveSurface.Text);
            plDoc.m_intNumPierBeamElements = Convert.ToInt32(txtNumOfBeamElementsForPier.Text);

            plDoc.m_blUseHoriParaXForY = chkUseLongParaForTrans.IsChecked.Value;
            plDoc.m_intNumLayersBtwnPilesX = Convert.ToInt32(txtNumMeshLayersX.Text);
            plDoc.m_intNumLayersBtwnPilesY = Convert.ToInt32(txtNumMeshLayersY.Text);
            plDoc.m_dbRatioAdjEleSizeToDstX = Convert.ToDouble(txtRatioX.Text);
            plDoc.m_dbRatioAdjEleSizeToDstY = Convert.ToDouble(txtRatioY.Text);

            plDoc.m_blRescaleMesh = chkScaleSoilDomain.IsChecked.Value;
            plDoc.m_dbModelLength = Convert.ToDouble(txtModelLength.Text);
            plDoc.m_dbModelWidth = Convert.ToDouble(txtModelWidth.Text);

            // The outermost-zone fields written here hold the values from loading or from the
            // checkbox handler. Lines below reload them from the grid row and write the document
            // again, so the grid row decides the final value.
            plDoc.m_intOutermostZone_HoriNumLayers = this.m_intOutermostZone_HoriNumLayers;
            plDoc.m_blOutermostZone_HoriUniform = this.m_blOutermostZone_HoriUniform;
            plDoc.m_dbOutermostZone_HoriTopLayerSize = this.m_dbOutermostZone_HoriTopLayerSize;

            // The grids are copied into this window's arrays first. Indices beyond the grid rows
            // keep the values copied from the document on load, so the full-size copy below leaves
            // them unchanged.
            for (int i = 0; i < this.meshParameterData.dataSourceHoriMeshSinglePile.Count; i++)
            {
                m_dbHoriLayerLength[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshSinglePile[i].Length);
                m_intHoriNumLayers[i] = Convert.ToInt32(meshParameterData.dataSourceHoriMeshSinglePile[i].NumMeshLayers);
                m_blHoriUniform[i] = meshParameterData.dataSourceHoriMeshSinglePile[i].UniformMeshing;
                m_dbHoriTopLayerSize[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshSinglePile[i].Ratio);
            }

            for (int i = 0; i < this.meshParameterData.dataSourceHoriMeshGroupLong.Count; i++)
            {
                m_dbHoriLayerLengthX[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshGroupLong[i].Length);
                m_intHoriNumLayersX[i] = Convert.ToInt32(meshParameterData.dataSourceHoriMeshGroupLong[i].NumMeshLayers);
                m_blHoriUniformX[i] = meshParameterData.dataSourceHoriMeshGroupLong[i].UniformMeshing;
                m_dbHoriTopLayerSizeX[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshGroupLong[i].Ratio);
            }

            for (int i = 0; i < this.meshParameterData.dataSourceHoriMeshGroupTran.Count; i++)
            {
                m_dbHoriLayerLengthY[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshGroupTran[i].Length);
                m_intHoriNumLayersY[i] = Convert.ToInt32(meshParameterData.dataSourceHoriMeshGroupTran[i].NumMeshLayers);
                m_blHoriUniformY[i] = meshParameterData.dataSourceHoriMeshGroupTran[i].UniformMeshing;
                m_dbHoriTopLayerSizeY[i] = Convert.ToDouble(meshParameterData.dataSourceHoriMeshGroupTran[i].Ratio);
            }

            // Only the layer count, uniform flag and ratio come back from the vertical grid. The
            // heights shown in column 1 are not read.
            for (int i = 0; i < this.meshParameterData.dataSourceVertMesh.Count; i++)
            {
                m_intNumLayers[i] = Convert.ToInt32(meshParameterData.dataSourceVertMesh[i].NumMeshLayers);
                m_blUniform[i] = meshParameterData.dataSourceVertMesh[i].UniformMeshing;
                m_dbTopLayerSize[i] = Convert.ToDouble(meshParameterData.dataSourceVertMesh[i].Ratio);
            }

            // The outermost-zone grid has exactly one row, so index 0 is its only entry.
            m_intOutermostZone_HoriNumLayers = Convert.ToInt32(meshParameterData.dataSourceOutermostZone[0].NumMeshLayers);
            m_blOutermostZone_HoriUniform = meshParameterData.dataSourceOutermostZone[0].UniformMeshing;
            m_dbOutermostZone_HoriTopLayerSize = Convert.ToDouble(meshParameterData.dataSourceOutermostZone[0].Ratio);

            //Global document variables
            for (int i = 0; i < plDoc.m_intOpenSeesPLModelSize; i++)
            {
                // Copies all m_intOpenSeesPLModelSize entries. This includes the arrays of the
                // mode not shown, which carry the values copied on load.
                plDoc.m_dbHoriLayerLength[i] = m_dbHoriLayerLength[i];
                plDoc.m_intHoriNumLayers[i] = m_intHoriNumLayers[i];
                plDoc.m_blHoriUniform[i] = m_blHoriUniform[i];
                plDoc.m_dbHoriTopLayerSize[i] = m_dbHoriTopLayerSize[i];

                plDoc.m_dbHoriLayerLengthX[i] = m_dbHoriLayerLengthX[i];
                plDoc.m_intHoriNumLayersX[i] = m_intHoriNumLayersX[i];
                plDoc.m_blHoriUniformX[i] = m_blHoriUniformX[i];
                plDoc.m_dbHoriTopLayerSizeX[i] = m_dbHoriTopLayerSizeX[i];

                plDoc.m_dbHoriLayerLengthY[i] = m_dbHoriLayerLengthY[i];
                plDoc.m_intHoriNumLayersY[i] = m_intHoriNumLayersY[i];
                plDoc.m_blHoriUniformY[i] = m_blHoriUniformY[i];
                plDoc.m_dbHoriTopLayerSizeY[i] = m_dbHoriTopLayerSizeY[i];

                plDoc.m_intNumLayers[i] = m_intNumLayers[i];
                plDoc.m_blUniform[i] = m_blUniform[i];
                plDoc.m_dbTopLayerSize[i] = m_dbTopLayerSize[i];
            }

            plDoc.m_intOutermostZone_HoriNumLayers = this.m_intOutermostZone_HoriNumLayers;
            plDoc.m_blOutermostZone_HoriUniform = this.m_blOutermostZone_HoriUniform;
            plDoc.m_dbOutermostZone_HoriTopLayerSize = this.m_dbOutermostZone_HoriTopLayerSize;

            // The pile-zone layer count is taken from row 0 of the single-pile grid, the pile
            // radius row.
            plDoc.m_intNumLayersInsidePile = m_intHoriNumLayers[0];
        }

        /// <summary>
        /// Closes without writing. Changes already pushed into the document by Apply stay there.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs the same steps as OK but keeps the window open and refreshes the mesh labels.
        /// Unlike OK, a failed Check2ndRound stops it in every mode.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            //Data validation
            if (!meshParameterData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (!Check2ndRound())
            {
                return;
            }

            //Update globals
            UItoDoc();

            //Re-generate FE mesh
            plDoc.m_blIsModified = true;
            if (!mainWindow.RedrawFEMesh())
            {
                MessageBox.Show("Failed to create mesh! Please correct your input and try again.", "OpenSeesPL",
                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Refreshes the labels only after a successful redraw, so the counts match the new
            // mesh.
            UpdateMeshInfo();
        }

        private void cboMeshScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised while Window_Loaded is still setting the initial
            // indices.
            if (!m_blLoaded)
            {
                return;
            }
            meshParameterData.EnableApply = true;
        }

        private void cboNumberOfSlices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }
            meshParameterData.EnableApply = true;
        }

        private void chkUseLongParaForTrans_Click(object sender, RoutedEventArgs e)
        {
            // Disables the transverse pile-group group while the longitudinal parameters are
            // reused for the transverse direction.
            grpTransversePileGroup.IsEnabled = !chkUseLongParaForTrans.IsChecked.Value;

            meshParameterData.EnableApply = true;
        }

        private void chkScaleSoilDomain_Click(object sender, RoutedEventArgs e)
        {
            // The scaling group can be edited only while soil-domain rescaling is checked.
            grpMeshScaling.IsEnabled = chkScaleSoilDomain.IsChecked.Value;

            meshParameterData.EnableApply = true;
        }

        private void chkUniform_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The row comes from the grid's current selection. UItoDoc later reloads this
                // array from the rows' UniformMeshing values, so this write matters only until
                // then.
                int row = dgHorizontalMeshingSinglePile.SelectedIndex;
                m_blHoriUniform[row] = cb.IsChecked.Value;
            }
            meshParameterData.EnableApply = true;
        }

        private void chkUniformGrpLong_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // Same pattern for the longitudinal pile-group grid: the selected row indexes the
                // X array.
                int row = dgHorizontalMeshingPileGroupLong.SelectedIndex;
                m_blHoriUniformX[row] = cb.IsChecked.Value;
            }
            meshParameterData.EnableApply = true;
        }

        private void chkUniformGrpTran_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // Same pattern for the transverse pile-group grid: the selected row indexes the Y
                // array.
                int row = dgHorizontalMeshingPileGroupTran.SelectedIndex;
                m_blHoriUniformY[row] = cb.IsChecked.Value;
            }
            meshParameterData.EnableApply = true;
        }

        private void chkUniformVert_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The vertical grid's selected row indexes the general vertical uniform array,
                // including in shear-beam mode, where UItoDoc reads the flag from the row instead.
                int row = dgVerticalMeshing.SelectedIndex;
                m_blUniform[row] = cb.IsChecked.Value;
            }


            meshParameterData.EnableApply = true;
        }

        private void chkUniformOutermostZone_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The outermost-zone grid has a single row, so no row index is needed.
                m_blOutermostZone_HoriUniform = cb.IsChecked.Value;
            }

            meshParameterData.EnableApply = true;
        }

        /// <summary>
        /// Checks an edited single-pile cell by display position. Column 2 must be an integer above
        /// zero and column 4 a number above zero. Other columns, such as the length, are accepted
        /// unchecked.
        /// </summary>
        private void dgHorizontalMeshingSinglePile_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var element = e.EditingElement as TextBox;
            var content = element.Text;
            double dbTmp = 0;
            int nTmp = 0;

            int nRow = e.Row.GetIndex();
            int nCol = e.Column.DisplayIndex;

            if (nCol == 2) //No
            {

                try
                {
                    nTmp = Convert.ToInt32(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    // Cancelling the edit keeps the cell in edit mode, so the bad text never
                    // reaches the bound row.
                    e.Cancel = true;
                    return;
                }

                if (nTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Number of Mesh Layers must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }
            else if (nCol == 4) //Ratio
            {

                try
                {
                    dbTmp = Convert.ToDouble(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (dbTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Ratio must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }


            // Reached only when the edited value passed, or its column is not checked here.
            meshParameterData.EnableApply = true;
        }

        /// <summary>
        /// Applies the same column 2 and column 4 rules to the single outermost-zone row.
        /// </summary>
        private void dgHorizontalMeshingOutermostZone_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var element = e.EditingElement as TextBox;
            var content = element.Text;
            double dbTmp = 0;
            int nTmp = 0;

            int nRow = e.Row.GetIndex();
            int nCol = e.Column.DisplayIndex;

            if (nCol == 2) //No
            {

                try
                {
                    nTmp = Convert.ToInt32(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (nTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Number of Mesh Layers must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }
            else if (nCol == 4) //Ratio
            {

                try
                {
                    dbTmp = Convert.ToDouble(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (dbTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Ratio must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }


            meshParameterData.EnableApply = true;

        }

        /// <summary>
        /// Applies the same column 2 and column 4 rules to the longitudinal pile-group grid.
        /// </summary>
        private void dgHorizontalMeshingPileGroupLong_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var element = e.EditingElement as TextBox;
            var content = element.Text;
            double dbTmp = 0;
            int nTmp = 0;

            int nRow = e.Row.GetIndex();
            int nCol = e.Column.DisplayIndex;

            if (nCol == 2) //No
            {

                try
                {
                    nTmp = Convert.ToInt32(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (nTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Number of Mesh Layers must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }
            else if (nCol == 4) //Ratio
            {

                try
                {
                    dbTmp = Convert.ToDouble(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (dbTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Ratio must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }


            meshParameterData.EnableApply = true;
        }

        /// <summary>
        /// Applies the same column 2 and column 4 rules to the transverse pile-group grid.
        /// </summary>
        private void dgHorizontalMeshingPileGroupTran_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var element = e.EditingElement as TextBox;
            var content = element.Text;
            double dbTmp = 0;
            int nTmp = 0;

            int nRow = e.Row.GetIndex();
            int nCol = e.Column.DisplayIndex;

            if (nCol == 2) //No
            {

                try
                {
                    nTmp = Convert.ToInt32(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (nTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Number of Mesh Layers must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }
            else if (nCol == 4) //Ratio
            {

                try
                {
                    dbTmp = Convert.ToDouble(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (dbTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Ratio must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }


            meshParameterData.EnableApply = true;
        }

        /// <summary>
        /// Applies the same column 2 and column 4 rules to the vertical grid. Heights in column 1
        /// are accepted as typed.
        /// </summary>
        private void dgVerticalMeshing_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var element = e.EditingElement as TextBox;
            var content = element.Text;
            double dbTmp = 0;
            int nTmp = 0;

            int nRow = e.Row.GetIndex();
            int nCol = e.Column.DisplayIndex;

            if (nCol == 2) //No
            {

                try
                {
                    nTmp = Convert.ToInt32(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (nTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Number of Mesh Layers must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }
            else if (nCol == 4) //Ratio
            {

                try
                {
                    dbTmp = Convert.ToDouble(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }

                if (dbTmp <= 0)
                {
                    MessageBox.Show("Invalid input! Ratio must be greater than zero.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);

                    e.Cancel = true;
                    return;
                }
            }

            meshParameterData.EnableApply = true;
        }

        /// <summary>
        /// Each time the single-pile grid takes focus, the length cell of the pile radius row is
        /// disabled so it cannot be edited. GetCell may scroll the grid to reach that cell.
        /// </summary>
        private void dgHorizontalMeshingSinglePile_GotFocus(object sender, RoutedEventArgs e)
        {
            DataGridCell cell = this.GetCell(this.dgHorizontalMeshingSinglePile, 0, 1);
            if (cell != null)
            {
                cell.IsEnabled = false;
            }
        }
    }
}
