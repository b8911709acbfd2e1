/*
 * Shows one pile's response along its height at the last output step in a plot window, and writes
 * a text file of profiles for all piles. Window_Loaded reads pile counts and results from the
 * shared document (plDoc), fills the pile selector and draws the first plot. Each radio-button or
 * combo-box change updates the stored type, direction or pile index and calls updatePlot again.
 * updatePlot rebuilds Points, m_x, m_y and m_strData together, and the view-data and report
 * buttons then read them. WriteProfileFile reads the document's arrays directly and does not use
 * the plotted state.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using OxyPlot;

namespace OpenSeesPL
{
    // PileResponseProfiles.xaml 的互動邏輯
    public partial class PileResponseProfiles : Window
    {
        /// <summary>
        /// Plotted pairs as text, one "x  y" line per point ending in \r\n, in the same order as
        /// Points; rebuilt by each updatePlot and handed to the ViewData dialog.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// Sized to 2 × nodes per pile in Window_Loaded as the capacity of m_x and m_y, then set by
        /// updatePlot to the number of points actually filled, which is the count passed to the
        /// report helper.
        /// </summary>
        private int m_N;                // Number of displayed data points in the plot.
        /// <summary>
        /// Element 0 holds the x-axis title and element 1 the y-axis title of the current plot;
        /// passed with m_x and m_y when a figure is added to the report.
        /// </summary>
        private string[] m_axisLabel;
        /// <summary>
        /// Stays false until the end of Window_Loaded so the selection handlers ignore events
        /// raised before the arrays and plDoc data are ready.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Title for the report figure, built in updatePlot from the direction and quantity names,
        /// plus the selected pile's combo text when the model is a pile group.
        /// </summary>
        private string m_figTitle;
        private int m_intPileNo;        // Pile number: 0-based
        private int m_intPileResponseDirection; // 0: Longitudinal; 1: Tranverse; 2 : Vertical
        private int m_intPileResponseType;      // 0: Pile Displacements; 1:Pile moments; 2: Pile Shear forces; 3: Pile absolute accelerations; 4: Pile rotations
        /// <summary>
        /// Full path of the profile text file written by btnCreateResponseProfileFile_Click;
        /// WriteProfileFile prints it on its first line.
        /// </summary>
        private string m_profFile;
        /// <summary>
        /// m_x and m_y are filled in the same order as Points, with one entry per plotted point up
        /// to m_N.
        /// </summary>
        private double[] m_x;           // X-coordinates of the diplayed data points.
        private double[] m_y;           // Y-coordinates of the diplayed data points.

        /// <summary>
        /// mainWindow and plDoc must be assigned by the creator before the window loads:
        /// Window_Loaded dereferences plDoc at once, and the report button calls into mainWindow.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Builds the plot binding object with a fixed six-point series and default titles, binds
        /// it as DataContext, and styles the line and both axes. Window_Loaded replaces the data
        /// and titles through updatePlot, so only the styling set here lasts.
        /// </summary>
        public PileResponseProfiles()
        {
            InitializeComponent();

            m_intPileResponseType = 0;
            m_intPileResponseDirection = 0;
            m_intPileNo = 0;
            m_blLoaded = false;

            this.oxyPlotData = new OxyPlotData();
            // These points and the time/acceleration titles stay visible only until Window_Loaded
            // calls updatePlot.
            this.Points = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            oxyPlotData.Points = this.Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // The XAML plot binds to oxyPlotData, so later changes to its Points and titles are
            // what change the chart.
            this.DataContext = this.oxyPlotData;
            // Line1, XAxis, YAxis and oxyModel are controls declared in the XAML. Both axes get
            // matching fonts, a title spacing of 15, solid light-gray major gridlines and dotted
            // minor gridlines.
            Line1.Color = System.Windows.Media.Colors.Red;
            Line1.Width = 3;
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = System.Windows.Media.Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = System.Windows.Media.Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Replaced with a new list on every updatePlot call and then assigned to
        /// oxyPlotData.Points. Code that holds an older list reference does not see later data.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }

        /// <summary>
        /// Runs once after plDoc has been assigned. It sizes the plot buffers, sets up the pile
        /// selector, draws the default profile (displacement, longitudinal, first pile), sets the
        /// window title and version text, and only then enables the selection handlers.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Two points per node are the most one profile can need. Moment and shear profiles add
            // two points per element, so with 11 nodes there are 10 elements and 20 points, within
            // the 22 allocated. Displacement-type profiles use one point per node.
            m_N = 2 * plDoc.m_intNumNodesEachPile;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // For a group, the selector lists "Pile 1" … "Pile N" for each pile in the mesh and
            // selects the first. updatePlot reads the selected item's text for the figure title,
            // so an index must be selected before it runs.
            if (this.plDoc.m_blPileGroup == true)
            {
                this.cboPileNo.Items.Clear();
                for (int i = 0; i < plDoc.m_intNumPilesInMesh; i++)
                {
                    this.cboPileNo.Items.Add(String.Format("Pile {0:d}", i + 1));
                }
                this.cboPileNo.SelectedIndex = 0;
                this.m_intPileNo = 0;
            }
            else
            {
                // The second assignment is the one that lasts; Collapsed also removes the group's
                // layout space, which Hidden alone would keep.
                this.grpPileNo.Visibility = Visibility.Hidden;
                this.grpPileNo.Visibility = Visibility.Collapsed;
            }
            // m_blLoaded is still false here, so the SelectionChanged raised by setting
            // SelectedIndex above did not trigger a second redraw.
            updatePlot(this.m_intPileResponseType,this.m_intPileResponseDirection,this.m_intPileNo);

            // For a multiple-motion analysis, the title names the motion currently shown, indexed
            // into the document's motion-name array; otherwise it names the model file with the
            // .opl extension.
            if (plDoc.m_intFEAType == 3)    // Multiple-motion analysis
            {
                string viewMotion = String.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Pile Response Profiles - Motion: " + viewMotion;
            }
            else
            {
                this.Title = "Pile Response Profiles - " + plDoc.m_strFileName + ".opl";
            }
            // OpenSeesPL Educational Version ?
            if (plDoc.m_intVersion == 0)
                this.txtVersion.Text = String.Format("Edu Version {0}", plDoc.m_strVersion);
            else
                this.txtVersion.Text = String.Format("Version {0}", plDoc.m_strVersion);

            // From here on, radio-button and combo-box events redraw the plot.
            this.m_blLoaded = true;
        }

        /// <summary>
        /// Builds the axis titles and figure title for Type and Direction. It then walks the chosen
        /// pile's nodes from the top down at the last output step and adds one point per node for
        /// displacement, acceleration and rotation, or two per element for moment and shear. Each
        /// point is stored in Points, m_x/m_y and m_strData together. Units switch to English
        /// labels when plDoc.m_intUnit is 1. Type values outside 0–4 leave the name, unit and value
        /// at their initial values.
        /// </summary>
        private void updatePlot(int Type, int Direction,int PileNo)                     // Type :: 0: Pile Displacements	1:Pile moments	2: Pile Shear forces		3: Pile accelerations	4: Pile rotations
        {
            //Direction :: 0: Longitudinal; 1: Tranverse; 2 : Vertical

            string DataTypeName="";     // Displacement; Bending moment...etc
            string DataTypeUnit="";     // m;  kN-m...etc
            int i, j, k, k1 = 0, k2=0;
            // Strides of the result arrays: 6 entries per node in m_dbPileDisp, 9 per element in
            // the two force arrays, and 3 per node in m_dbPileAcc.
            int m = 6;  // # of DOFs per node
            int n = 9;  // # of internal forces per element
            double @do = 0, fp = 0, fr = 0, fy=0;
            double MaxX, MinX;
            string strText;
            double[] axisRange = new double[2];

            // In the vertical direction the moment becomes torsional and the shear force becomes
            // axial; the array offsets chosen further down follow the same split.
            switch (Type)
            {
                case 0:
                    DataTypeName = "Displacement";
                    DataTypeUnit = "(m)";
                    if( plDoc.m_intUnit == 1)   // English units
                    {
                        DataTypeUnit = "(in)";
                    }
                    break;
                case 1:
                    DataTypeName = "Bending Moment";
                    if (Direction == 2)
                    {
                        DataTypeName = "Torsional Moment";
                    }
                    DataTypeUnit = "(kN-m)";
                    if (plDoc.m_intUnit == 1)
                    {
                        DataTypeUnit = "(kip-ft)";
                    }
                    break;
                case 2:
                    DataTypeName = "Shear Force";
                    if (Direction == 2)
                    {
                        DataTypeName = "Axial Force";
                    }
                    DataTypeUnit = "(kN)";
                    if (plDoc.m_intUnit == 1)
                    {
                        DataTypeUnit = "(kips)";
                    }
                    break;
                case 3:
                    DataTypeName = "Acceleration";
                    DataTypeUnit = "(m/s/s)";
                    if (plDoc.m_intUnit == 1)
                    {
                        DataTypeUnit = "(in/s/s)";
                    }
                    break;
                case 4:
                    DataTypeName = "Rotation";
                    DataTypeUnit = "(rad)";
                    break;
            }

            string DirectionName="";
            switch (Direction)
            {
                case 0:
                    DirectionName = "Longitudinal";
                    break;
                case 1:
                    DirectionName = "Tranverse";
                    break;
                case 2:
                    DirectionName = "Vertical";
                    break;
                default:
                    break;
            }
            string figTitle;        // Figure title for Word Report
            figTitle = String.Format("{0} Reponse {1} Profile",DirectionName, DataTypeName);
            Label lblText = new Label();
            lblText.Content = figTitle;

            string XTitle;          // X-axis title
            string YTitle;          // Y-axis title
            // The x axis carries the response value and the y axis carries elevation, so each
            // profile is drawn as a vertical curve.
            XTitle = String.Format("{0} {1}", DataTypeName, DataTypeUnit);
            YTitle = "Elevation (m)";
            if (plDoc.m_intUnit == 1)
            {
                YTitle = "Elevation (ft)";
            }
            oxyPlotData.XTitle = XTitle;
            oxyPlotData.YTitle = YTitle;
            m_axisLabel[0] = XTitle;
            m_axisLabel[1] = YTitle;

            // In group mode the pile's combo text, for example "Pile 3", is added so report
            // figures for different piles can be told apart.
            if (this.plDoc.m_blPileGroup == true)
            {
                this.m_figTitle = DirectionName + " " + DataTypeName + " " + "Response Profile for " + this.cboPileNo.Items[this.cboPileNo.SelectedIndex];
            }
            else
            {
                this.m_figTitle = DirectionName + " " + DataTypeName + " " + "Response Profile";
            }

            // The range seed below runs only for the top node. Moment and shear profiles skip that
            // node, so their range starts from these zeros and grows to include every plotted
            // value.
            MinX = 0;
            MaxX = 0;

            // Resetting both axes clears any zoom or pan from the previous profile so the new data
            // sets the visible range.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            this.Points = new List<DataPoint>();
            m_strData = "";
            int intIdx = 0;
            // Goes from the top node (highest index) down to node 0, so points and the text
            // listing run from the top of the pile to its bottom.
            for (j = plDoc.m_intNumNodesEachPile-1; j >= 0; j--)
            {
                // Row i is the last output step actually written, so every profile shows the final
                // state of the analysis.
                i = plDoc.m_intNumOutStepsActual - 1;
                // The top node has no element above it in the element numbering used below, so
                // moment and shear profiles start at the next node down.
                if (j == (plDoc.m_intNumNodesEachPile - 1) && (Type == 1 || Type == 2))
                {
                    continue;
                }
                
                // Example with 11 nodes per pile, PileNo 1 and j 4: node index k = (11 + 4) × 6 =
                // 90, element index k1 = (1 × 10 + 4) × 9 = 126, and acceleration index k2 = (11 +
                // 4) × 3 = 45. Each pile has one element fewer than it has nodes, so k1 uses nodes
                // − 1.
                k = (PileNo * plDoc.m_intNumNodesEachPile + j) * m;
                k1 = (PileNo * (plDoc.m_intNumNodesEachPile - 1)+j) * n;
                k2 = (PileNo * (plDoc.m_intNumNodesEachPile)+j) * 3;

                // Offsets 0, 1 and 2 within a node's six entries hold the longitudinal, transverse
                // and vertical displacements.
                if (Type == 0)
                {
                    if (Direction == 0)
                    {
                        @do = plDoc.m_dbPileDisp[i, k];
                    }
                    else if (Direction == 1)        // transverse
                    {
                        @do = plDoc.m_dbPileDisp[i, k + 1];
                    }
                    else if (Direction == 2)        // vertical
                    {
                        @do = plDoc.m_dbPileDisp[i, k + 2];
                    }
                }
                else if (Type == 1)
                {
                    // Offsets 0, 3 and 6 within an element's nine entries are read as the
                    // longitudinal, transverse and vertical (torsional) moments. @do is taken from
                    // m_dbPileForce and fp from m_dbPileForce2 at the same offset.
                    if (Direction == 0)
                    {
                        @do = plDoc.m_dbPileForce[i, k1];
                        fp = plDoc.m_dbPileForce2[i, k1];
                    }
                    else if (Direction == 1)        // transverse
                    {
                        @do = plDoc.m_dbPileForce[i, k1 + 3];
                        fp = plDoc.m_dbPileForce2[i, k1 + 3];
                    }
                    else if (Direction == 2)        // vertical
                    {
                        @do = plDoc.m_dbPileForce[i, k1 + 6];
                        fp = plDoc.m_dbPileForce2[i, k1 + 6];
                    }
                }
                else if (Type == 2)
                {
                    // Offsets 1, 4 and 7 are the longitudinal shear, transverse shear and vertical
                    // axial force, read from both force arrays in the same way as the moments.
                    if (Direction == 0)
                    {
                        @do = plDoc.m_dbPileForce[i, k1 + 1];
                        fp = plDoc.m_dbPileForce2[i, k1 + 1];
                    }
                    else if (Direction == 1)        // transverse
                    {
                        @do = plDoc.m_dbPileForce[i, k1 + 4];
                        fp = plDoc.m_dbPileForce2[i, k1 + 4];
                    }
                    else if (Direction == 2)        // vertical
                    {
                        @do = plDoc.m_dbPileForce[i, k1 + 7];
                        fp = plDoc.m_dbPileForce2[i, k1 + 7];
                    }
                }
                else if (Type == 3)
                {
                    if (Direction == 0)
                    {
                        @do = plDoc.m_dbPileAcc[i, k2];
                    }
                    else if (Direction == 1)        // transverse
                    {
                        @do = plDoc.m_dbPileAcc[i, k2 + 1];
                    }
                    else if (Direction == 2)        // vertical
                    {
                        @do = plDoc.m_dbPileAcc[i, k2 + 2];
                    }
                }
                else if (Type == 4)
                {
                    // Rotation uses the node's last three entries, mapped as direction 0 → offset
                    // 4, direction 1 → offset 3 and direction 2 → offset 5.
                    if (Direction == 0)
                    {
                        @do = plDoc.m_dbPileDisp[i, k + 4];
                    }
                    else if (Direction == 1)        // transverse
                    {
                        @do = plDoc.m_dbPileDisp[i, k + 3];
                    }
                    else if (Direction == 2)        // vertical
                    {
                        @do = plDoc.m_dbPileDisp[i, k + 5];
                    }
                }

                // For moment and shear each element adds two points: the m_dbPileForce2 value at
                // the upper node j+1, then the m_dbPileForce value at node j. A jump between
                // neighbouring elements therefore shows as two points at the same elevation.
                if (Type == 1 || Type == 2)
                {
                    // Elevation is measured from the ground surface. Values within 1e-6 of zero
                    // are snapped to exactly 0 so the ground level prints as 0 and not as a tiny
                    // round-off value.
                    fy = plDoc.m_dbPileNodeHeights[j + 1] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the  ground surface
                    if (Math.Abs(fy) < 0.000001)
                        fy = 0;
                    this.Points.Add(new DataPoint(fp, fy));

                    strText = string.Format("{0:g}  {1:g}\r\n", fp, fy);
                    m_strData += strText;
                    m_x[intIdx] = fp;
                    m_y[intIdx] = fy;
                    intIdx++;
                }
                // The lower point of an element, or the node itself for per-node quantities, uses
                // node j's elevation with the same ground offset and zero snapping.
                fr = plDoc.m_dbPileNodeHeights[j] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                if (Math.Abs(fr) < 0.000001)
                    fr = 0;
                this.Points.Add(new DataPoint(@do, fr));
                strText = string.Format("{0:g}  {1:g}\r\n", @do, fr);
                m_strData += strText;

                m_x[intIdx] = @do;
                m_y[intIdx] = fr;
                intIdx++;
                

                // Find the minimum X and the maximum X
                if (j == (plDoc.m_intNumNodesEachPile - 1))
                {
                    // The first plotted node starts the range. Every later node widens it to
                    // include @do, and for moment and shear also fp.
                    MaxX = @do;
                    MinX = @do;
                }
                else
                {
                    if (MaxX < @do)
                        MaxX = @do;
                    if (MinX > @do)
                        MinX = @do;

                    if (Type == 1 || Type == 2)
                    {
                        if (MaxX < fp)
                            MaxX = fp;
                        if (MinX > fp)
                            MinX = fp;
                    }
                }
            }
            // Now the count actually filled. For example, with 11 nodes a displacement profile
            // gives 11 points and a moment profile gives 20.
            m_N = intIdx;

            oxyPlotData.Points = this.Points;
            // niceRange fills axisRange with a rounded range spanning MinX to MaxX, asked for with
            // 5 divisions.
            plDoc.niceRange(MinX, MaxX, 5, axisRange);
            MinX = axisRange[0];
            MaxX = axisRange[1];
        }

        /// <summary>
        /// Maps the checked radio button to a response type by a case-insensitive search of its
        /// caption, in the order DISP, MOMENT, FORCE, ACC, ROT. The first match wins, and a caption
        /// with none of these keeps the previous type. The captions "Torsional Moment" and "Axial
        /// Force" that Direction_Checked sets still match MOMENT and FORCE.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            // The guard on m_blLoaded matters because Checked can be raised while the window is
            // still being built, before Window_Loaded has sized the buffers.
            RadioButton rbt =  sender as RadioButton;
            if (rbt != null)
            {
                string rbtText;
                rbtText = rbt.Content.ToString().ToUpper();
                if (rbtText.IndexOf("DISP") != -1)
                {
                    m_intPileResponseType = 0;
                }
                else if (rbtText.IndexOf("MOMENT") != -1)
                {
                    m_intPileResponseType = 1;
                }
                else if (rbtText.IndexOf("FORCE") != -1)
                {
                    m_intPileResponseType = 2;
                }
                else if (rbtText.IndexOf("ACC") != -1)
                {
                    m_intPileResponseType = 3;
                }
                else if (rbtText.IndexOf("ROT") != -1)
                {
                    m_intPileResponseType = 4;
                }
                updatePlot(this.m_intPileResponseType, this.m_intPileResponseDirection, this.m_intPileNo);
            }
        }

        /// <summary>
        /// Maps the checked direction button to 0, 1 or 2 by caption substring, relabels the moment
        /// and shear buttons to match, and redraws.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                string rbtText;
                rbtText = rbt.Content.ToString().ToUpper();
                // Both captions go back to their lateral names first, so leaving the vertical
                // direction undoes the torsional/axial labels set below.
                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";
                if ( rbtText.IndexOf("LONG") != -1)
                {
                    m_intPileResponseDirection = 0;
                }
                else if (rbtText.IndexOf("TRAN") != -1)
                {
                    m_intPileResponseDirection = 1;
                }
                else if (rbtText.IndexOf("VERT") != -1)
                {
                    m_intPileResponseDirection = 2;
                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                }
                updatePlot(this.m_intPileResponseType, this.m_intPileResponseDirection, this.m_intPileNo);
            }
        }

        /// <summary>
        /// A SelectedIndex of −1 (no selection, for example while items are cleared) is ignored, so
        /// the pile index stays valid for the array offsets in updatePlot.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (this.cboPileNo.SelectedIndex >= 0)
            {
                this.m_intPileNo = this.cboPileNo.SelectedIndex;
                updatePlot(this.m_intPileResponseType, this.m_intPileResponseDirection, this.m_intPileNo);
            }
        }

        /// <summary>
        /// Clears the flag on the shared document that records this window as open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Mark the pile response profile window as closed
            this.plDoc.m_blOutputPileResponseProfileOpened = false;
        }

        /// <summary>
        /// Shows the text of the current profile in a modal dialog owned by this window.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData dlg = new ViewData();
            dlg.Owner = this;
            dlg.m_strData = this.m_strData;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Adds the current plot to an open report as an EPS figure, using the m_x/m_y/m_N buffers
        /// and titles from the last updatePlot.
        /// </summary>
        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            // A report session counts as started only when the report path is non-empty and both
            // Word objects exist; otherwise the user is told and nothing is written.
            if (plDoc.m_strReportFileFullPath.Length == 0 || (plDoc.m_oWord == null) || (plDoc.m_oDoc == null))
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            string directoryName;
            // The results folder is the model folder plus the file name and suffix. The process
            // working directory points there while the figure is made.
            directoryName = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            Directory.SetCurrentDirectory(directoryName);

            bool blOK;
            // Only the first m_N entries of m_x and m_y belong to the current profile; the rest of
            // the buffer can hold older values.
            blOK = this.mainWindow.createGNUPLOTeps(this.m_x, this.m_y, this.m_N, this.m_axisLabel, this.m_figTitle);
            if (blOK == false)
            {
                MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // The working directory is set back to the model folder on both the success and
            // failure paths.
            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
        }

        /// <summary>
        /// Brings the owner window back to the front as this one closes; the creator must have set
        /// Owner.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Owner.Activate();
        }

        /// <summary>
        /// Writes every pile's profiles to "&lt;name&gt;_prof.txt" in the results folder, then
        /// opens the file if it exists.
        /// </summary>
        private void btnCreateResponseProfileFile_Click(object sender, RoutedEventArgs e)
        {
            this.m_profFile = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strFileName + "_prof.txt";
            StreamWriter sw = new StreamWriter(m_profFile);

            // The writer is closed on the failure path too, so the file is flushed and released
            // before the method returns.
            bool blOK = WriteProfileFile(sw);
            if (blOK == false)
            {
                MessageBox.Show("Failed to create file.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                sw.Close();
                return;
            }
            sw.Close();

            // Process.Start is given the text file's path so it opens in the program associated
            // with that file type.
            if (File.Exists(m_profFile))
            {
                System.Diagnostics.Process.Start(m_profFile);
            }
        }

        // Output pile profiles
        // Displacements
        // Bending moment
        // Shear force
        // Pile forces and moments at pile cap

        private bool WriteProfileFile(StreamWriter fp)
        {
            // return value: false -> error; true -> ok

            int i, j, outStep;
            // Writes, in order: displacement profiles at the last step, gravity displacement
            // profiles, moment profiles, shear/axial force profiles at the last step, and the same
            // forces at step 0. Each quantity gets three direction tables with elevation in the
            // first column and one column per pile. For a pile group it then adds per-pile forces
            // and moments at the cap with totals and percentages.
            int k2;
            double currHeight;

            string s1;
            string s2;


            //  ==================================
            // Find number of piles in X-direction
            //  ==================================
            int numPilesX;      // Number of piles in X-direction
            // A single pile is treated as a 1-wide row no matter what m_intNumPilesX holds.
            // numPilesX is used only to size the pile-cap arrays further down.
            if (this.plDoc.m_intNumPilesInMesh == 1)
            {
                numPilesX = 1;
            }
            else
            {
                numPilesX = this.plDoc.m_intNumPilesX;
            }
            

            string[] mode = new String[3];

            mode[0] = "Longitudinal";
            mode[1] = "Transverse";
            mode[2] = "Vertical";

            int kk;
            int curNodeIdx;      // Step through every pile node
            
            // Same strides as updatePlot: 6 entries per node and 9 per element.
            int N = 6;  // # of DOFs per node
            int N4 = 9; // # of internal forces per element
            int curElementIdx;  //

            // Displacements use strLength (m or in), while elevations use strLength2 (m or ft), so
            // in English units the two differ.
            string strLength = "m";
            string strLength2 = "m";
            string strForce = "kN";
            string strMoment = "kN-m";

            // English units ?
            if (plDoc.m_intUnit == 1)
            {
                strLength = "in";
                strLength2 = "ft";
                strForce = "kips";
                strMoment = "kip-ft";
            }

            //Write the displacement profiles =========================
            outStep = plDoc.m_intNumOutStepsActual - 1;

            // The header is written before any table so the file records where it was saved.
            fp.WriteLine("File location: {0}",this.m_profFile);

            // i selects the direction and is also the offset within a node's six entries, so 0, 1
            // and 2 pick the three translations.
            for (i = 0; i < 3; i++)
            {
                fp.Write("\r\n");
                fp.Write("***** {0} displacement profile (Elevation: {1}; Displacement: {2}) *****\r\n\r\n",
                         mode[i], strLength2, strLength);
                fp.Write("  Elevation  ");

                // For each pile
                for (j = 0; j < plDoc.m_intNumPilesInMesh; j++)
                {
                    if (this.plDoc.m_intNumPilesInMesh == 1)
                    {
                        fp.Write("  Displacement");
                    }
                    else
                    {
                        fp.Write("    Pile {0:d}   ", j + 1);
                    }
                }
                fp.Write("\r\n");

                // Rows run from the top node down to node 0. The elevation is printed only before
                // the first pile's value, which gives one shared elevation column.
                for (j = plDoc.m_intNumPileNodesEachPile - 1; j >= 0; j--)
                {
                    for (kk = 0; kk < plDoc.m_intNumPilesInMesh; kk++)
                    {
                        // Example with 11 nodes, pile kk 2 and node j 5: (2 × 11 + 5) × 6 = 162,
                        // and i is added to that.
                        curNodeIdx = (kk * plDoc.m_intNumPileNodesEachPile + j) * N;

                        // Elevation above the ground surface, with round-off within 1e-5 written
                        // as 0. g4 formatting keeps four significant digits.
                        currHeight = plDoc.m_dbPileNodeHeights[j] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                        if (Math.Abs(currHeight) < 0.00001)
                            currHeight = 0;

                        if (kk == 0)
                        {
                            fp.Write("{0, 12:g4} ", currHeight);
                        }
                        // Width 12 with g4 keeps the pile columns lined up under the "Pile n"
                        // headers.
                        fp.Write("{0, 12:g4} ", plDoc.m_dbPileDisp[outStep, curNodeIdx + i]);
                    }
                    fp.Write("\r\n");

                }
                fp.Write("\r\n");

            }

            outStep = plDoc.m_intNumOutStepsActual - 1;

            mode[0] = "Longitudinal";
            mode[1] = "Transverse";
            mode[2] = "Vertical";
            // Write displacement profiles due to gravity only
            for (i = 0; i < 3; i++)
            {
                fp.Write("\r\n");
                fp.Write("***** {0} displacement (due to gravity) profile (Elevation: {1}; Displacement: {2}) *****\r\n\r\n",
                          mode[i], strLength2, strLength);
                fp.Write("  Elevation  ");

                // For each pile
                for (j = 0; j < plDoc.m_intNumPilesInMesh; j++)
                {
                    if (this.plDoc.m_intNumPilesInMesh == 1)
                    {
                        fp.Write("  Displacement");
                    }
                    else
                    {
                        fp.Write("    Pile {0:d}   ", j + 1);
                    }
                }
                fp.Write("\r\n");

                for (j = plDoc.m_intNumPileNodesEachPile - 1; j >= 0; j--)
                {
                    for (kk = 0; kk < plDoc.m_intNumPilesInMesh; kk++)
                    {
                        curNodeIdx = (kk * plDoc.m_intNumPileNodesEachPile + j) * N;

                        currHeight = plDoc.m_dbPileNodeHeights[j] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                        if (Math.Abs(currHeight) < 0.00001)
                            currHeight = 0;

                        if (kk == 0)
                        {
                            fp.Write("{0, 12:g4} ", currHeight);
                        }

                        // Gravity displacements come from a one-dimensional array with the same
                        // node stride, with no step index.
                        fp.Write("{0, 12:g4} ", plDoc.m_dbPileDispGrav[curNodeIdx + i]);
                    }
                    fp.Write("\r\n");
                }
                fp.Write("\r\n");
            }

            //Write the bending moment profiles
            mode[0] = "Moment M(long)";
            mode[1] = "Moment M(tran)";
            mode[2] = "Moment Mz";

            // The i × 3 offset gives 0, 3 and 6, the same moment entries updatePlot reads for the
            // three directions.
            for (i = 0; i < 3; i++)
            {
                fp.Write("\r\n");
                fp.Write("***** {0} profile (Elevation: {1}; Moment: {2}) *****\r\n\r\n",
                                      mode[i], strLength2, strMoment);
                fp.Write("  Elevation  ");

                for (j = 0; j < plDoc.m_intNumPilesInMesh; j++)
                {
                    if (this.plDoc.m_intNumPilesInMesh == 1)
                    {
                        fp.Write("  Moment      ");
                    }
                    else
                    {
                        fp.Write("    Pile {0:d}   ", j + 1);
                    }
                }
                fp.Write("\r\n");
                


                // Rows run from element nodes − 2 down to −1, giving one row per node. Row j
                // prints the m_dbPileForce2 value of element j at node j+1's elevation. Row −1
                // prints element 0's m_dbPileForce value at node 0's elevation. With 4 nodes the
                // rows are j = 2, 1, 0, −1 at nodes 3, 2, 1, 0.
                for (j = plDoc.m_intNumPileNodesEachPile - 2; j >= -1; j--)
                {
                    if (j == -1)
                    {
                        k2 = 0;
                    }
                    else
                    {
                        k2 = j;
                    }

                    for (kk = 0; kk < plDoc.m_intNumPilesInMesh; kk++)
                    {
                        // Example with 11 nodes, pile kk 1 and k2 3: (1 × 10 + 3) × 9 = 117.
                        curElementIdx = (kk * (plDoc.m_intNumPileNodesEachPile - 1) + k2) * N4;

                        // At j = −1 this reads node 0's height, the bottom of the pile.
                        currHeight = plDoc.m_dbPileNodeHeights[j+1] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                        if (Math.Abs(currHeight) < 0.00001)
                            currHeight = 0;
                        if (kk == 0)
                        {
                            fp.Write("{0, 12:g4} ", currHeight);
                        }

                        // In element 0: end "i" section forces are used
                        if (j >= 0)
                        {
                            // m_dbPileForce2 is used for the upper end of each element. Only the
                            // bottom row takes its value from m_dbPileForce, as the existing note
                            // on element 0 says.
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce2[outStep, curElementIdx + i * 3]);
                        }
                        else
                        {
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce[outStep, curElementIdx + i * 3]);
                        }
                    }
                    fp.Write("\r\n");
                }
                fp.Write("\r\n");
                
            }

            //Write the shear force profiles
            mode[0] = "Longitudinal shear force";
            mode[1] = "Transverse shear force";
            mode[2] = "Vertical axial force";

            for (i = 0; i < 3; i++)
            {
                fp.Write("\r\n");
                fp.Write("***** {0} profile (Elevation: {1}; Force: {2}) *****\r\n\r\n",
                                      mode[i], strLength2, strForce);
                fp.Write("  Elevation  ");

                for (j = 0; j < plDoc.m_intNumPilesInMesh; j++)
                {
                    if (this.plDoc.m_intNumPilesInMesh == 1)
                    {
                        fp.Write("  Force      ");
                    }
                    else
                    {
                        fp.Write("    Pile {0:d}   ", j + 1);
                    }
                }
                fp.Write("\r\n");

                for (j = plDoc.m_intNumPileNodesEachPile - 2; j >= -1; j--)
                {
                    if (j == -1)
                    {
                        k2 = 0;
                    }
                    else
                    {
                        k2 = j;
                    }
                    for (kk = 0; kk < plDoc.m_intNumPilesInMesh; kk++)
                    {
                        // The offset 1 + i × 3 gives 1, 4 and 7: longitudinal shear, transverse
                        // shear and vertical axial force, matching updatePlot.
                        curElementIdx = (kk * (plDoc.m_intNumPileNodesEachPile - 1) + k2) * N4;

                        currHeight = plDoc.m_dbPileNodeHeights[j+1] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                        if (Math.Abs(currHeight) < 0.00001)
                            currHeight = 0;
                        if (kk == 0)
                        {
                            fp.Write("{0, 12:g4} ", currHeight);
                        }
                        if (j >= 0)
                        {
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce2[outStep, curElementIdx + 1 + i * 3]);
                        }
                        else
                        {
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce[outStep, curElementIdx + 1 + i * 3]);    
                        }
                    }
                    fp.Write("\r\n");
                }
                fp.Write("\r\n");
                


            }

            // Write the shear and axial force profiles due to gravity
            mode[0] = "Longitudinal shear force";
            mode[1] = "Transverse shear force";
            mode[2] = "Vertical axial force";
            // Step 0 is read as the state after gravity loading, so these tables repeat the force
            // layout above for the first output step.
            outStep = 0;
            for (i = 0; i < 3; i++)
            {
                fp.Write("\r\n");
                fp.Write("***** {0} (due to gravity) profile (Elevation: {1}; Force: {2}) *****\r\n\r\n",
                                      mode[i], strLength2, strForce);
                fp.Write("  Elevation  ");

                for (j = 0; j < plDoc.m_intNumPilesInMesh; j++)
                {
                    if (this.plDoc.m_intNumPilesInMesh == 1)
                    {
                        fp.Write("  Force      ");
                    }
                    else
                    {
                        fp.Write("    Pile {0:d}   ", j + 1);
                    }
                }
                fp.Write("\r\n");

                for (j = plDoc.m_intNumPileNodesEachPile - 2; j >= -1; j--)
                {
                    if (j == -1)
                    {
                        k2 = 0;
                    }
                    else
                    {
                        k2 = j;
                    }
                    for (kk = 0; kk < plDoc.m_intNumPilesInMesh; kk++)
                    {
                        curElementIdx = (kk * (plDoc.m_intNumPileNodesEachPile - 1) + k2) * N4;

                        currHeight = plDoc.m_dbPileNodeHeights[j+1] - plDoc.m_dbPileHeightBelowSurface;         // Pile height above the ground surface
                        if (Math.Abs(currHeight) < 0.00001)
                            currHeight = 0;
                        if (kk == 0)
                        {
                            fp.Write("{0, 12:g4} ", currHeight);
                        }
                        if (j >= 0)
                        {
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce2[outStep, curElementIdx + 1 + i * 3]);
                        }
                        else
                        {
                            fp.Write("{0, 12:g4} ", plDoc.m_dbPileForce[outStep, curElementIdx + 1 + i * 3]);
                        }
                    }
                    fp.Write("\r\n");
                }
                fp.Write("\r\n");
            }




            // Write "Pile Forces at Pile Cap" and "Pile Moments at Pile Cap"
            outStep = plDoc.m_intNumOutStepsActual - 1;

            // The cap summary is written only for a group with more than one pile in the mesh. A
            // single pile ends the file after the profiles.
            if (plDoc.m_blPileGroup == true && this.plDoc.m_intNumPilesInMesh > 1)
            {
                fp.Write("\r\n\r\n");
                fp.Write("***** Pile forces at pile cap *****\r\n");

                double dbPileForce_long, dbPileForce_tran, dbPileForce_vert;
                double dbPileMoment_long, dbPileMoment_tran, dbPileMoment_tors;

                // Totals for all piles
                double dbTotalForce_long = 0;
                double dbTotalForce_tran = 0;
                double dbTotalForce_vert = 0;
                double dbTotalMoment_long = 0;
                double dbTotalMoment_tran = 0;
                double dbTotalMoment_tors = 0;

                // Sums for the piles of the first row
                double dbRowForce_long = 0;
                double dbRowForce_tran = 0;
                double dbRowForce_vert = 0;
                double dbRowMoment_long = 0;
                double dbRowMoment_tran = 0;
                double dbRowMoment_tors = 0;

                // The arrays are sized numPilesX × m_intNumPilesY but indexed by the mesh pile
                // index, so the mesh pile count must not exceed that product. The same product is
                // printed as the pile count in the totals lines.
                int numPiles = numPilesX * this.plDoc.m_intNumPilesY;
                double[] pileForce_long = new double[numPiles];
                double[] pileForce_tran = new double[numPiles];
                double[] pileForce_vert = new double[numPiles];

                double[] pileMoment_long = new double[numPiles];
                double[] pileMoment_tran = new double[numPiles];
                double[] pileMoment_tors = new double[numPiles];

                // For each pile
                for (kk = 0; kk < this.plDoc.m_intNumPilesInMesh; kk++)
                {
                    // The element at index nodes − 2 is the top element of each pile, the one
                    // connected to the cap.
                    j = this.plDoc.m_intNumPileNodesEachPile - 2;
                    k2 = (kk * (this.plDoc.m_intNumPileNodesEachPile-1) + j) * N4;   // Index for "PileForce" array

                    // Cap forces come from m_dbPileForce at offsets 1, 4 and 7, while cap moments
                    // come from m_dbPileForce2 at offsets 0, 3 and 6.
                    dbPileForce_long = plDoc.m_dbPileForce[outStep, k2 + 1];
                    dbPileForce_tran = plDoc.m_dbPileForce[outStep, k2 + 4];
                    dbPileForce_vert = plDoc.m_dbPileForce[outStep, k2 + 7];

                    dbPileMoment_long = plDoc.m_dbPileForce2[outStep, k2];
                    dbPileMoment_tran = plDoc.m_dbPileForce2[outStep, k2 + 3];
                    dbPileMoment_tors = plDoc.m_dbPileForce2[outStep, k2 + 6];

                    dbTotalForce_long = dbTotalForce_long + dbPileForce_long;
                    dbTotalForce_tran = dbTotalForce_tran + dbPileForce_tran;
                    dbTotalForce_vert = dbTotalForce_vert + dbPileForce_vert;
                    dbTotalMoment_long = dbTotalMoment_long + dbPileMoment_long;
                    dbTotalMoment_tran = dbTotalMoment_tran + dbPileMoment_tran;
                    dbTotalMoment_tors = dbTotalMoment_tors + dbPileMoment_tors;

                    // A pile is added to the first-row sums only when mesh scale is 1,
                    // m_intNumPilesY is odd (integer halving and doubling does not give it back:
                    // 3/2×2 = 2) and the pile index falls in the first m_intNumPilesX entries.
                    if ((plDoc.m_intMeshScale == 1) && (((plDoc.m_intNumPilesY / 2) * 2) != plDoc.m_intNumPilesY) && (kk < plDoc.m_intNumPilesX))
                    {
                        dbRowForce_long = dbRowForce_long + dbPileForce_long;
                        dbRowForce_tran = dbRowForce_tran + dbPileForce_tran;
                        dbRowForce_vert = dbRowForce_vert + dbPileForce_vert;
                        dbRowMoment_long = dbRowMoment_long + dbPileMoment_long;
                        dbRowMoment_tran = dbRowMoment_tran + dbPileMoment_tran;
                        dbRowMoment_tors = dbRowMoment_tors + dbPileMoment_tors;
                    }

                    pileForce_long[kk] = dbPileForce_long;
                    pileForce_tran[kk] = dbPileForce_tran;
                    pileForce_vert[kk] = dbPileForce_vert;
                    pileMoment_long[kk] = dbPileMoment_long;
                    pileMoment_tran[kk] = dbPileMoment_tran;
                    pileMoment_tors[kk] = dbPileMoment_tors;
                }

                if (plDoc.m_intMeshScale == 1)
                {
                    // With mesh scale 1, the longitudinal and vertical totals become twice the
                    // mesh sum minus the first-row sum. For example, a mesh sum of 10 and a row
                    // sum of 4 give 16. Transverse totals and the torsional moment total take the
                    // row sum alone. When m_intNumPilesY is even the row sums stay 0, so those
                    // totals are 0 and their ratios print N/A.
                    dbTotalForce_long = dbTotalForce_long * 2 - dbRowForce_long;
                    dbTotalForce_tran = dbRowForce_tran;
                    dbTotalForce_vert = dbTotalForce_vert * 2 - dbRowForce_vert;
                    dbTotalMoment_long = dbTotalMoment_long * 2 - dbRowMoment_long;
                    dbTotalMoment_tran = dbRowMoment_tran;
                    dbTotalMoment_tors = dbRowMoment_tors;
                }

                fp.Write("Pile #  ");
                s1 = "";
                s2 = String.Format("Force-long ({0})", strForce);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");

                s2 = String.Format("Force-tran ({0})", strForce);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");

                s2 = String.Format("Force-vert ({0})", strForce);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");
                fp.Write(s1);
                fp.Write("\r\n");

                for (kk = 0; kk < this.plDoc.m_intNumPilesInMesh; kk++)
                {
                    fp.Write(" {0,3:d}  {1, 20:g4}", kk + 1, pileForce_long[kk]);
                    // Each ratio is the pile's share of the total in percent, for example 25 over
                    // a total of 200 printing 12.50. Totals within 0.01 of zero print N/A in place
                    // of a division.
                    if (Math.Abs(dbTotalForce_long) > 0.01)
                    {
                        fp.Write("{0,11:f2}", pileForce_long[kk] * 100 / dbTotalForce_long);
                    }
                    else
                    {
                        fp.Write("        N/A");
                    }

                    fp.Write("{0, 20:g4}", pileForce_tran[kk]);
                    if (Math.Abs(dbTotalForce_tran) > 0.01)
                    {
                        fp.Write("{0,11:f2}", pileForce_tran[kk] * 100 / dbTotalForce_tran);
                    }
                    else
                    {
                        fp.Write("        N/A");
                    }

                    fp.Write("{0, 20:g4}", pileForce_vert[kk]);
                    if (Math.Abs(dbTotalForce_vert) > 0.01)
                    {
                        fp.Write("{0,11:f2}\r\n", pileForce_vert[kk] * 100 / dbTotalForce_vert);
                    }
                    else
                    {
                        fp.Write("        N/A\r\n");
                    }
                }

                // The totals line holds the adjusted totals, which are not the plain sum of the
                // listed rows when mesh scale is 1.
                fp.Write("Total for all {0:d} piles:\r\n", numPiles);
                fp.Write("      {0, 20:g4}           {1, 20:g4}           {2, 20:g4}\r\n",
                           dbTotalForce_long, dbTotalForce_tran, dbTotalForce_vert);

                fp.Write("\r\n\r\n");

                //Pile Moments
                fp.Write("***** Pile moments at pile cap *****\r\n");
                fp.Write("Pile #  ");
                s1 = "";

                s2 = String.Format("Moment-long ({0})", strMoment);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");
                s2 = String.Format("Moment-tran ({0})", strMoment);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");

                s2 = String.Format("Moment  Mz  ({0})", strMoment);
                s1 = s1 + String.Format("{0,20:s} {1,11:s}", s2, "Ratio (%)");
                fp.Write(s1);
                fp.Write("\r\n");

                for (kk = 0; kk < this.plDoc.m_intNumPilesInMesh; kk++)
                {
                    fp.Write(" {0,3:d}  {1, 20:g4}", kk + 1, pileMoment_long[kk]);

                    if (Math.Abs(dbTotalMoment_long) > 0.01)
                    {
                        fp.Write("{0,11:f2}", pileMoment_long[kk] * 100 / dbTotalMoment_long);
                    }
                    else
                    {
                        fp.Write("        N/A");
                    }

                    fp.Write("{0, 20:g4}", pileMoment_tran[kk]);
                    if (Math.Abs(dbTotalMoment_tran) > 0.01)
                    {
                        fp.Write("{0,11:f2}", pileMoment_tran[kk] * 100 / dbTotalMoment_tran);
                    }
                    else
                    {
                        fp.Write("        N/A");
                    }

                    fp.Write("{0, 20:g4}", pileMoment_tors[kk]);
                    if (Math.Abs(dbTotalMoment_tors) > 0.01)
                    {
                        fp.Write("{0,11:f2}\r\n", pileMoment_tors[kk] * 100 / dbTotalMoment_tors);
                    }
                    else
                    {
                        fp.Write("        N/A\r\n");
                    }
                }

                fp.Write("Total for all {0:d} piles:\r\n", numPiles);
                fp.Write("      {0, 20:g4}           {1, 20:g4}           {2, 20:g4}\r\n",
                           dbTotalMoment_long,
                           dbTotalMoment_tran,
                           dbTotalMoment_tors);
            }

            // The method has no path that returns false; errors from the writer surface as
            // exceptions in the caller.
            return true;
        }
    }
}
