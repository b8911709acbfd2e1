/*
 * Plots the force time history of links at pile depths, chosen by link number, depth and
 * direction, using OxyPlot and arrays held by the OpenSeesPLDoc in plDoc. The opener must set
 * plDoc, mainWindow and Owner before the window loads. Window_Loaded fills the link and depth
 * combo boxes from the document's mesh settings and draws the first plot. Only then does it set
 * m_blLoaded, so the radio-button and combo handlers ignore events raised during setup. Each
 * handler stores its selection in an m_int field and calls updatePlot, which rebuilds the points,
 * the axis and figure titles, the text dump and the m_x/m_y arrays used by View Data and Add to
 * Report.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for LinkResponseHistories.xaml
    /// </summary>
    public partial class LinkResponseHistories : Window
    {
        public LinkResponseHistories()
        {
            InitializeComponent();

            // Starts with the axial direction and the first entry of each combo box; Window_Loaded
            // then copies the link and depth indices from the combo boxes.
            m_intPileResponseType = PIER_DISP;
            m_intLinkResponseDirection = 0;
            m_intLinkNo = 0;
            m_intDepthNo = 0;

            // Stays false until Window_Loaded finishes, so selection events raised while the
            // combos are filled do not reach updatePlot before the arrays exist.
            m_blLoaded = false;

            this.oxyPlotData = new OxyPlotData();
            // Initial series and titles bound through DataContext; updatePlot replaces them with
            // document data when the window loads.
            this.Points = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            this.oxyPlotData.Points = this.Points;
            this.oxyPlotData.XTitle = "Time (sec)";
            this.oxyPlotData.YTitle = "Acceleration (g)";
            this.DataContext = this.oxyPlotData;

            // Series and axis styling is fixed here; later code changes only titles and points.
            this.Line1.Color = Colors.Red;
            this.Line1.Width = 3;

            this.XAxis.Font = "Microsoft Sans Serif";
            this.XAxis.FontSize = 12;
            this.XAxis.FontWeight = System.Windows.FontWeights.Regular;
            this.XAxis.TitleFont = "Microsoft Sans Serif";
            this.XAxis.TitleColor = Colors.Black;
            this.XAxis.TitleFontSize = 14;
            this.XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            this.XAxis.AxisTitleDistance = 15;
            this.XAxis.MajorGridlineColor = Colors.Gainsboro;
            this.XAxis.MajorGridlineThickness = 1;
            this.XAxis.MajorGridlineStyle = LineStyle.Solid;
            this.XAxis.MinorGridlineStyle = LineStyle.Dot;

            this.YAxis.Font = "Microsoft Sans Serif";
            this.YAxis.FontSize = 12;
            this.YAxis.FontWeight = System.Windows.FontWeights.Regular;
            this.YAxis.TitleFont = "Microsoft Sans Serif";
            this.YAxis.TitleColor = Colors.Black;
            this.YAxis.TitleFontSize = 14;
            this.YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            this.YAxis.AxisTitleDistance = 15;
            this.YAxis.MajorGridlineColor = Colors.Gainsboro;
            this.YAxis.MajorGridlineThickness = 1;
            this.YAxis.MajorGridlineStyle = LineStyle.Solid;
            this.YAxis.MinorGridlineStyle = LineStyle.Dot;

            this.oxyModel.PlotAreaBackground = Brushes.White;
        }

        public IList<DataPoint> Points { get; private set; }

        /// <summary>
        /// Must be assigned by the opener before showing the window, because Window_Loaded,
        /// updatePlot and the report button use them directly.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Text of the last plotted data as "x  y" lines, rebuilt by updatePlot and shown by View
        /// Data.
        /// </summary>
        public string m_strData = "";
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // updatePlot writes index j for each output step, so m_x and m_y must be sized from
            // the same step count it loops over.
            this.m_N = plDoc.m_intNumOutStepsActual;
            this.m_x = new double[m_N];
            this.m_y = new double[m_N];
            this.m_axisLabel = new string[2];
            // With a single output step there is nothing to join, so the series is drawn as red
            // circle markers with no stroke.
            if (plDoc.m_intNumOutStepsActual < 2)
            {
                this.Line1.MarkerFill = Colors.Red;
                this.Line1.MarkerStroke = Colors.Red;
                this.Line1.MarkerType = MarkerType.Circle;
                this.Line1.MarkerSize = 5;
                this.Line1.StrokeThickness = 0;
            }

            //
            //linkNo combo box
            //
            this.cboLinkNo.Items.Clear();
            int i;
            // Entry count depends on mesh scale. With 3 slices n = 32, which gives 32 entries at
            // scale 0, 32/2 + 1 = 17 at scale 1 and 32/4 + 1 = 9 at scale 2. Any other scale adds
            // no entries.
            int n = (plDoc.m_intNumSlices + 1) * 8;
            int count = 0;
            int iIndex = 0;
            if (plDoc.m_intMeshScale == 0)
            {
                count = n / 1;
                iIndex = count;
            }
            else if (plDoc.m_intMeshScale == 1)
            {
                count = n / 2;
                iIndex = count + 1;
            }
            else if (plDoc.m_intMeshScale == 2)
            {
                count = n / 4;
                iIndex = count + 1;
            }
            for (i = 0; i < iIndex; i++)
            {
                this.cboLinkNo.Items.Add(string.Format("Link {0:d}", i + 1));
            }
            // Setting SelectedIndex raises SelectionChanged, but the handler returns because
            // m_blLoaded is still false, so the index is copied here by hand.
            this.cboLinkNo.SelectedIndex = 0;
            this.m_intLinkNo = this.cboLinkNo.SelectedIndex;

            // Depth entries must exist before the first updatePlot, which reads the selected
            // cboDepth item for the figure title.
            UpdateDepthInfo();
            this.cboDepth.SelectedIndex = 0;
            this.m_intDepthNo = this.cboDepth.SelectedIndex;

            updatePlot();

            // Multi-motion runs name the motion currently displayed; other runs show the model
            // file name with the .opl extension.
            if (plDoc.m_intFEAType == FEA_MULTIMOTION)
            {
                string strMotionName =
                    string.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);

                this.Title = "Link Response Time Histories - " +
                    "Motion: " + strMotionName;
            }
            else
            {
                this.Title = "Link Response Time Histories - " + plDoc.m_strFileName + ".opl";
            }

            if (plDoc.m_intVersion == 0)
            {
                this.txtVersion.Text = string.Format("Edu Version {0}", plDoc.m_strVersion);
            }
            else
            {
                this.txtVersion.Text = string.Format("Version {0}", plDoc.m_strVersion);
            }
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds all plot output from the current direction, link and depth selections. Force
        /// values come from plDoc.m_dbLinkForce, which has one row per output step and three
        /// columns per link. The x value is plDoc.m_dbTimeHist for the same step.
        /// </summary>
        private void updatePlot()
        {
            int intLinkResponseDirection = this.m_intLinkResponseDirection;
            // The combo index is shifted by one, so 0 here means no single link was picked
            // (m_intLinkNo of -1); the code below treats that case as all links in the layer.
            int intLinkNo = this.m_intLinkNo + 1;

            string strItem = "";
            string strUnit = "";
            strItem = "Force";
            strUnit = "(kN)";
            // m_intUnit 1 selects kips; any other value keeps kN.
            if (plDoc.m_intUnit == 1)
            {
                strUnit = "(kips)";
            }

            //
            //Response direction
            //
            string strResponseDirection = "";
            //
            if (intLinkResponseDirection == 0)
            {
                strResponseDirection = "Axial";
            }
            else if (intLinkResponseDirection == 1)
            {
                strResponseDirection = "Horizontal";
            }
            else if (intLinkResponseDirection == 2)
            {
                strResponseDirection = "Vertical";
            }
            string strProfileType =
                string.Format("{0} Reponse {1} Profile",
                strResponseDirection, strItem);
            System.Windows.Controls.Label lblProfileType = new System.Windows.Controls.Label();
            lblProfileType.Content = strProfileType;
            //
            //Force unit
            //
            string strItemUnit =
                string.Format("{0} {1}", strItem, strUnit);
            //
            //Create Label
            //
            string strYTitle = string.Empty;
            string strXTitle = string.Empty;
            strYTitle = string.Format("{0}", strItemUnit);
            string strAxis = "Time (sec)";
            // Pushover results get a "Step" axis title, but the x values still come from
            // m_dbTimeHist.
            if (plDoc.m_intFEAType == FEA_PUSHOVER)
            {
                strAxis = "Step";
            }
            strXTitle = strAxis;

            this.oxyPlotData.XTitle = strXTitle;
            this.oxyPlotData.YTitle = strYTitle;
            this.m_axisLabel[0] = strXTitle;
            this.m_axisLabel[1] = strYTitle;

            // Title for the EPS report figure; it reads the selected depth text, so cboDepth must
            // have a selection.
            this.m_figTitle = strResponseDirection + " " + strItem +
                               " Response Time History at Depth of " + this.cboDepth.Items[this.cboDepth.SelectedIndex];

            double dX = 0, dY = 0;

            //
            //Reset axes
            //
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();

            this.Points = new List<DataPoint>();

            int intNumLinksPerLayerEvenLayer;
            int intNumLinksPerLayerOddLayer;
            // With element 94, layers alternate in size. Even layers hold twice the base link
            // count, or one less at a nonzero mesh scale, and odd layers hold the base count; base
            // 8 gives 16 or 15 against 8. Otherwise every layer has the base count.
            if (plDoc.m_intElement94 == 1)
            {
                if (plDoc.m_intMeshScale == 0)
                {
                    intNumLinksPerLayerEvenLayer = plDoc.m_intNumLinksPerLayer * 2;
                }
                else
                {
                    intNumLinksPerLayerEvenLayer = plDoc.m_intNumLinksPerLayer * 2 - 1;
                }
                intNumLinksPerLayerOddLayer = plDoc.m_intNumLinksPerLayer;

            }
            else
            {
                intNumLinksPerLayerEvenLayer = plDoc.m_intNumLinksPerLayer;
                intNumLinksPerLayerOddLayer = plDoc.m_intNumLinksPerLayer;
            }

            //
            //Depth range
            //
            int i;
            // Same shift as the link number: endDepthNo 0 (no depth selected) spans every depth
            // below the surface, otherwise only the selected depth is plotted.
            int endDepthNo = (int)(this.m_intDepthNo) + 1;
            int depth1;
            int depth2;
            if (endDepthNo == 0)
            {
                depth1 = 0;
                depth2 = plDoc.m_intNumPileNodesEachPile - plDoc.m_intNumPileElesAboveSurface - 1;
            }
            else
            {
                depth1 = endDepthNo - 1;
                depth2 = endDepthNo - 1;
            }

            //
            //Link range
            //
            int link1;
            int link2;
            // All links span the even-layer count; a single link number L covers only index L-1.
            if (intLinkNo == 0)
            {
                link1 = 0;
                link2 = intNumLinksPerLayerEvenLayer;
            }
            else
            {
                link1 = intLinkNo - 1;
                link2 = intLinkNo;
            }

            //
            //Special treatment for total force, which is a sum of all links at each depth
            //
            double dDepth;
            double total;
            double[,] arrForce2DAtEachTimeStep = null;
            // Vertical force with all links also plots the summed layer force, so each link's
            // value is kept per step in a steps × links buffer.
            if (intLinkResponseDirection == 2 && intLinkNo == 0)
            {
                arrForce2DAtEachTimeStep = new double[plDoc.m_intNumOutStepsActual, intNumLinksPerLayerEvenLayer];
            }

            m_strData = "";
            //
            //Loop for depth
            //
            for (i = 0; i < depth2 - depth1 + 1; i++)
            {
                // Depth entry d maps to pile node index m_intNumPileNodesEachPile -
                // m_intNumPileElesAboveSurface - 1 - d; 20 nodes with 3 elements above the surface
                // map entry 0 to node 16 and entry 1 to node 15.
                int intDepthNo = plDoc.m_intNumPileNodesEachPile - plDoc.m_intNumPileElesAboveSurface - 1 - i - depth1;

                int intLinkNo2;
                // Offset of this layer's first link in the global link numbering. With element 94
                // every odd layer below has fewer links, so the difference is removed once per
                // pair: even 15, odd 8 and node 3 give 45 - 1 × 7 = 38 = 15 + 8 + 15.
                int intIndexNodeNo = intNumLinksPerLayerEvenLayer * intDepthNo;
                //Force
                if (plDoc.m_intElement94 == 1)
                {
                    intIndexNodeNo = intIndexNodeNo - (intDepthNo / 2) * (intNumLinksPerLayerEvenLayer - intNumLinksPerLayerOddLayer);
                }
                dDepth = plDoc.m_dbPileHeightBelowSurface - plDoc.m_dbPileNodeHeights[intDepthNo];
                if (Math.Abs(dDepth) < 0.00001)
                {
                    dDepth = 0;
                }

                int j;
                int k;

                //
                //For total force, initialize array
                //
                if (intLinkResponseDirection == 2 && intLinkNo == 0)
                {
                    for (j = 1; j < plDoc.m_intNumOutStepsActual; j++)
                    {
                        for (k = 0; k < intNumLinksPerLayerEvenLayer; k++)
                        {
                            arrForce2DAtEachTimeStep[j, k] = 0;
                        }
                    }
                }

                //
                //Loop for link
                //
                if (plDoc.m_intElement94 == 1 && intLinkNo == 0)
                {
                    link1 = 0;
                    if ((depth1 + i) % 2 == 0)
                    {
                        link2 = intNumLinksPerLayerEvenLayer;
                    }
                    else
                    {
                        link2 = intNumLinksPerLayerOddLayer;
                    }
                }
                for (k = link1; k < link2; k++)
                {
                    intLinkNo2 = k;
                    // On even element-94 layers the loop index interleaves two groups. Even k
                    // reads link k/2 and odd k reads link (k-1)/2 plus the odd-layer count, so
                    // with an odd count of 8 the order is 0, 8, 1, 9, 2, 10.
                    if (plDoc.m_intElement94 == 1 && intLinkNo == 0 && (depth1 + i) % 2 == 0)
                    {
                        if (k % 2 == 0)
                        {
                            intLinkNo2 = k / 2;
                        }
                        else
                        {
                            intLinkNo2 = (k - 1) / 2 + intNumLinksPerLayerOddLayer;
                        }
                    }
                    // Column (layer offset + link) × 3 + direction picks one of three force
                    // components per link; offset 38, link 2 and horizontal give 40 × 3 + 1 = 121.
                    for (j = 0; j < plDoc.m_intNumOutStepsActual; j++)
                    {
                        if (endDepthNo == 0)
                        {
                            dX = plDoc.m_dbTimeHist[j];
                            //Force
                            dY = plDoc.m_dbLinkForce[j, (intIndexNodeNo + intLinkNo2) * 3 + intLinkResponseDirection];
                        }
                        else
                        {
                            dX = plDoc.m_dbTimeHist[j];
                            //Force
                            dY = plDoc.m_dbLinkForce[j, (intIndexNodeNo + intLinkNo2) * 3 + intLinkResponseDirection];
                        }
                        //
                        //For Total Force, save each link's force
                        //
                        if (intLinkResponseDirection == 2 && intLinkNo == 0)
                        {
                            arrForce2DAtEachTimeStep[j, k] += plDoc.m_dbLinkForce[j, (intIndexNodeNo + intLinkNo2) * 3 + intLinkResponseDirection];
                        }
                        // Every link and depth is appended to the same Points list, so several
                        // series draw as one joined line, while m_x/m_y are overwritten and keep
                        // only the last series written.
                        this.Points.Add(new DataPoint(dX, dY));
                        this.m_x[j] = dX;
                        this.m_y[j] = dY;
                        this.m_strData += string.Format("{0:g}  {1:g}\r\n", dX, dY);
                    }
                }
                //
                //For Total Force, sum up and add to Points
                //
                if (intLinkResponseDirection == 2 && intLinkNo == 0)
                {
                    for (j = 0; j < plDoc.m_intNumOutStepsActual; j++)
                    {
                        total = 0;
                        // Sums the stored link forces for this step over the same link range the
                        // loop above used.
                        for (k = link1; k < link2; k++)
                        {
                            total += arrForce2DAtEachTimeStep[j, k];
                        }
                        // Scale 1 counts interior links twice and the first and last link once:
                        // forces 1, 2, 3 give 2 × 6 - (1 + 3) = 8 = 1 + 2 × 2 + 3. Scale 2 counts
                        // interior links four times and the two ends twice.
                        if (plDoc.m_intMeshScale == 1)
                        {
                            total *= 2;
                            total -= (arrForce2DAtEachTimeStep[j, 0] + arrForce2DAtEachTimeStep[j, link2 - 1]);
                        }
                        else if (plDoc.m_intMeshScale == 2)
                        {
                            total *= 4;
                            total -= 2 * (arrForce2DAtEachTimeStep[j, 0] + arrForce2DAtEachTimeStep[j, link2 - 1]);
                        }
                        dX = plDoc.m_dbTimeHist[j];
                        dY = total;
                        this.m_x[j] = dX;
                        this.m_y[j] = dY;
                        // The total series is appended after the per-link series and becomes the
                        // m_x/m_y data used by the report.
                        this.Points.Add(new DataPoint(dX, dY));
                    }
                }
            }
            // The new list reaches the bound model only after it is complete.
            this.oxyPlotData.Points = this.Points;
        }

        private const int PIER_DISP = 0;
        /// <summary>
        /// Codes compared with plDoc.m_intFEAType: 0 is pushover and 3 is multi-motion.
        /// </summary>
        private const int FEA_PUSHOVER = 0;
        private const int FEA_MULTIMOTION = 3;
        private readonly int m_intPileResponseType;

        /// <summary>
        /// Output step count; it is the length of m_x and m_y passed to the EPS export.
        /// </summary>
        private int m_N;
        private string[] m_axisLabel;
        private bool m_blLoaded;
        private string m_figTitle;

        private int m_intDepthNo;
        private int m_intLinkNo;

        private int m_intLinkResponseDirection;

        private double[] m_x;
        private double[] m_y;

        /// <summary>
        /// Shared by the direction radio buttons. The direction comes from the button caption,
        /// matched by substring after upper-casing, so a caption with none of AXIAL, HORI or VERT
        /// keeps the previous direction but still replots.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (this.m_blLoaded == false)
            {
                return;
            }
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                string str = rbt.Content.ToString().ToUpper();
                if (str.IndexOf("AXIAL") != -1)
                {
                    this.m_intLinkResponseDirection = 0;
                }
                else if (str.IndexOf("HORI") != -1)
                {
                    this.m_intLinkResponseDirection = 1;
                }
                else if (str.IndexOf("VERT") != -1)
                {
                    this.m_intLinkResponseDirection = 2;
                }
                updatePlot();
            }
        }

        /// <summary>
        /// Handles the link combo; an index of -1, as after the items are cleared, is ignored and
        /// the stored link stays.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.m_blLoaded == false)
            {
                return;
            }
            if (cboLinkNo.SelectedIndex >= 0)
            {
                this.m_intLinkNo = this.cboLinkNo.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Fills the depth combo by walking nodes from the highest index down and skipping nodes
        /// whose height exceeds m_dbPileHeightBelowSurface. Depth shows as a positive value with up
        /// to four significant digits, and heights within 1e-6 of that level read as 0. m_intUnit 0
        /// labels metres; any other value labels feet.
        /// </summary>
        private void UpdateDepthInfo()
        {
            string depthUnit = "ft";
            if (plDoc.m_intUnit == 0)
            {
                depthUnit = "m";
            }
            this.cboDepth.Items.Clear();
            for (int i = plDoc.m_intNumNodesEachPile - 1; i >= 0; i--)
            {
                double depth = plDoc.m_dbPileNodeHeights[i] - plDoc.m_dbPileHeightBelowSurface;
                if (Math.Abs(depth) < 0.000001)
                {
                    depth = 0;
                }
                if (depth > 0)
                {
                    continue;
                }
                string strDepth = string.Format("{0:g4} {1}", Math.Abs(depth), depthUnit);
                this.cboDepth.Items.Add(strDepth);
            }
        }

        private void cboDepth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.m_blLoaded == false)
            {
                return;
            }

            // Replots for the newly selected depth; an index of -1 is ignored.
            if (this.cboDepth.SelectedIndex >= 0)
            {
                this.m_intDepthNo = this.cboDepth.SelectedIndex;
                updatePlot();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the document flag that marks this window as open.
            plDoc.m_blOutputLinkResponseHistoryOpened = false;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal view of the text built by the latest updatePlot.
            ViewData vieData = new ViewData();
            vieData.Owner = this;
            vieData.m_strData = this.m_strData;
            vieData.ShowDialog();
        }

        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            // Export needs a report file path and both Word objects on plDoc.
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // For the export the current directory is switched to the folder built from the model
            // folder, file name and suffix; it is set back to the model folder afterwards.
            string path = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            Directory.SetCurrentDirectory(path);
            // Exports only the last series written to m_x/m_y, with the axis labels and figure
            // title from updatePlot.
            if (mainWindow.createGNUPLOTeps(this.m_x, this.m_y, this.m_N, this.m_axisLabel, this.m_figTitle) == false)
            {
                MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the owner window, so Owner must be set by the opener.
            Owner.Activate();
        }
    }
}
