/*
 * Shows one pile response quantity as a time history in an OxyPlot chart, reading from the results
 * arrays of the shared OpenSeesPLDoc. The response type, direction, pile and elevation are picked
 * with radio buttons and combo boxes. Each handler stores its choice in a field and calls
 * updatePlot, which turns the four choices into a column index into plDoc's step-by-column arrays
 * and rebuilds the points, the axis titles and a text dump. Window_Loaded fills the combo boxes
 * and draws the first plot, and only then sets m_blLoaded. Until that flag is set, every handler
 * returns early. updatePlot also keeps arrays and labels that the Add-to-Report button passes to
 * mainWindow.createGNUPLOTeps.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using OxyPlot;
using OxyPlot.Wpf;

namespace OpenSeesPL
{
    /// <summary>
    /// PileResponseHistories.xaml
    /// </summary>
    public partial class PileResponseHistories : Window
    {
        /// <summary>
        /// Used only by btnAddtoReport_Click, so it must be set before that button is pressed.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;

        #region private
        /// <summary>
        /// Response type code: 0 displacement, 1 moment, 2 force, 3 acceleration, 4 rotation, as
        /// mapped in ResponseType_Checked and read in updatePlot.
        /// </summary>
        private int m_intPileResponseType;
        /// <summary>
        /// Direction code: 0 longitudinal, 1 transverse, 2 vertical; set in Direction_Checked.
        /// </summary>
        private int m_intPileResponseDirection;
        /// <summary>
        /// Zero-based pile index. It stays 0 when the model is not a pile group, because the pile
        /// selector is then hidden.
        /// </summary>
        private int m_intPileNo;
        /// <summary>
        /// Index into cboElevation. 0 is the topmost node, because UpdateElevationInfo lists nodes
        /// from the highest index down.
        /// </summary>
        private int m_intElevationNo;
        /// <summary>
        /// False until Window_Loaded finishes, so selection and check events raised while the
        /// controls are being filled do not call updatePlot.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Title and axis labels of the current plot, kept for the EPS figure. Index 0 of
        /// m_axisLabel is the time/step label and index 1 is the response label.
        /// </summary>
        private string m_figTitle;
        private string[] m_axisLabel;
        /// <summary>
        /// Step count and the plotted x/y values. The arrays are allocated once in Window_Loaded
        /// and overwritten in place by each updatePlot.
        /// </summary>
        private int m_N;
        private double[] m_x;
        private double[] m_y;
        /// <summary>
        /// Plain-text copy of the plotted pairs, one "x  y" line per step, shown by the View Data
        /// dialog.
        /// </summary>
        public string m_strData = "";
        #endregion

        public IList<DataPoint> Points { get; private set; }

        /// <summary>
        /// Must be assigned before the window loads: Window_Loaded and updatePlot dereference it
        /// without a null check.
        /// </summary>
        public OpenSeesPLDoc  plDoc;
        /// <summary>
        /// Bound as the DataContext. updatePlot swaps its Points and titles rather than replacing
        /// the object, so the binding source stays the same.
        /// </summary>
        public OxyPlotData oxyPlotData;

        #region public

        public PileResponseHistories()
        {
            InitializeComponent();

            // initialize variables
            m_intPileResponseType   = 0;
            m_intPileResponseDirection = 0;
            m_intPileNo              = 0;
            m_intElevationNo        = 0;
            m_blLoaded               = false;

            // test data
            oxyPlotData = new OxyPlotData();
            // These six points and titles are what the chart binds to until Window_Loaded calls
            // updatePlot and replaces the list.
            this.Points = new List<DataPoint>{
                                                new DataPoint(0.0, 4.0),
                                                new DataPoint(10.0, 13.0),
                                                new DataPoint(20.0, 15.0),
                                                new DataPoint(30.0, 16.0),
                                                new DataPoint(40.0, 12.0),
                                                new DataPoint(50.0, 12.0) };
            oxyPlotData.Points = this.Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            this.DataContext = oxyPlotData;

            // set default style
            // Line
            Line1.Color  = System.Windows.Media.Colors.Red;
            Line1.Width  = 3.0;
            // XAxis
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12.0;
            XAxis.FontWeight= System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = System.Windows.Media.Colors.Black;
            XAxis.TitleFontSize = 14.0;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15.0;
            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1.0;
            XAxis.MajorGridlineStyle = LineStyle.Solid;
            XAxis.MinorGridlineStyle = LineStyle.Dot;
            // YAxis
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12.0;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = System.Windows.Media.Colors.Black;
            YAxis.TitleFontSize = 14.0;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15.0;
            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1.0;
            YAxis.MajorGridlineStyle = LineStyle.Solid;
            YAxis.MinorGridlineStyle = LineStyle.Dot;

            // Paints the plot area white; the axes above use light grey major gridlines and dotted
            // minor ones.
            this.oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The arrays are sized from the same step count that updatePlot loops over, so each
            // step has one slot.
            m_N = plDoc.m_intNumOutStepsActual;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // With zero or one output step there is no line to draw. Circle markers with zero
            // stroke thickness let a single point show as a dot.
            if (plDoc.m_intNumOutStepsActual < 2)
            {
                this.Line1.MarkerFill = System.Windows.Media.Colors.Red;
                this.Line1.MarkerStroke = System.Windows.Media.Colors.Red;
                this.Line1.MarkerType = MarkerType.Circle;
                this.Line1.MarkerSize  = 5.0;
                this.Line1.StrokeThickness = 0.0;
            }

            // show pile no
            if (plDoc.m_blPileGroup)
            {
                cboPileNo.Items.Clear();
                // Fills the selector with one-based labels "Pile 1" to "Pile N", while the stored
                // index stays zero-based.
                for(int i=0; i<plDoc.m_intNumPilesInMesh; i++)
                {
                    cboPileNo.Items.Add(String.Format("Pile {0:d}",i+1));
                }
                cboPileNo.SelectedIndex = 0;
                m_intPileNo = 0;
            }
            else
            {
                // Collapsed takes the group out of the layout, not just hides it.
                grpPileNo.Visibility = System.Windows.Visibility.Hidden;
                grpPileNo.Visibility = System.Windows.Visibility.Collapsed;
            }

            cboPileNo.SelectedIndex = 0;
            // Rebuilds the elevation list before selecting its first entry, because updatePlot
            // reads the selected elevation text for the figure title.
            UpdateElevationInfo(m_intPileNo);
            cboElevation.SelectedIndex = 0;
            
            // display default plot
            // note: when debugging, loaded function is called after ComboBox_SelectionChanged and UpdateElevationInfo
            // but when gener/running the .dll file, the order is reversed.  Need to call updateplot explicitly
            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            
            // For multi-motion runs the title names the motion being displayed, looked up by the
            // document's current motion index.
            if (plDoc.m_intFEAType == 3) // multi-motion
            {
                string thisMotion = String.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Pile Response Time Histories - Motion: " + thisMotion;
            }
            else
            {
                this.Title = "Pile Response Time Histories - " + plDoc.m_strFileName + ".opl";
            }
            // Version 0 is labelled as the educational edition; any other value shows the plain
            // version string.
            if(plDoc.m_intVersion == 0)
            {
                txtVersion.Text = String.Format("Edu Version {0}", plDoc.m_strVersion);
            }
            else
            {
                txtVersion.Text = String.Format("Version {0}", plDoc.m_strVersion);
            }
            // Set last, so the SelectedIndex assignments above do not trigger handler redraws
            // before the explicit updatePlot call.
            this.m_blLoaded = true;
        }

        /// <summary>
        /// Builds labels from Type and Direction, then fills one point per output step from the
        /// plDoc array that Type selects. cboElevation must have a selection, and so must cboPileNo
        /// for pile groups, because both selected items are read for m_figTitle.
        /// </summary>
        private void updatePlot(int Type, int Direction, int PileNo, int ElevationNo)
        {
            // Note: Definition of Time = 0 is No Motion for "Convert to Displacement" in the main program

            string strResponse = "";
            string strUnits = "";

            if (Type == 0)
            {
                strResponse = "Displacement";
                strUnits= "(m)";
                if (plDoc.m_intUnit == 1)
                {
                    strUnits = "(in)";
                }
            }
            else if (Type == 1)
            {
                strResponse = "Bending Moment";
                // Direction 2 renames the quantity. Direction_Checked relabels the radio buttons
                // the same way, so button text and plot title agree.
                if (Direction == 2) strResponse = "Torsional Moment";
                strUnits = "(kN-m)";
                if (plDoc.m_intUnit == 1)
                {
                    strUnits = "(kip-ft)";
                }
            }
            else if (Type == 2)
            {
                strResponse = "Shear Force";
                if (Direction == 2)     strResponse = "Axial Force";
                strUnits = "(kN)";
                if (plDoc.m_intUnit == 1)
                {
                    strUnits = "(kips)";
                }
            }
            else if (Type == 3)
            {
                strResponse = "Acceleration";
                strUnits = "(m/s/s)";
                if (plDoc.m_intUnit == 1)
                {
                    strUnits = "(in/s/s)";
                }
            }
            else if (Type == 4)
            {
                strResponse = "Rotation";
                strUnits = "(rad)";
            }

            // direction or pile axial 
            string strDir = "";
            if (Direction == 0)
            {
                strDir = "Longitudinal";
            }
            else if (Direction == 1)
            {
                strDir = "Tranverse";
            }
            else if (Direction == 2)
            {
                strDir = "Vertical";
            }

            // chart title,   initial value is position at node
            string strChartTitle = String.Format("{0} Reponse {1} Profile",strDir, strResponse);
            Label labelTitle = new Label();
            labelTitle.Content = strChartTitle;

            // axis title,  time or step label
            string strXLabel = String.Format("{0} {1}",strResponse, strUnits);
            string strYLabel = "Time (sec)";
            // Static analysis without dynamic pushover has load steps rather than time, so the
            // horizontal label becomes "Step".
            if (plDoc.m_intFEAType == 0 && !plDoc.m_blDynamicPushover )
            {
                strYLabel = "Step";
            }
            // The x axis carries time or step and the y axis the response, despite the local
            // variable names.
            oxyPlotData.XTitle = strYLabel;
            oxyPlotData.YTitle = strXLabel;
            m_axisLabel[0] = strYLabel;
            m_axisLabel[1] = strXLabel;

            if (plDoc.m_blPileGroup)
            {
                m_figTitle = String.Format("{0} {1} Response Time History at Elevation of {2} for {3}",
                    strDir, strResponse, cboElevation.Items[cboElevation.SelectedIndex], cboPileNo.Items[cboPileNo.SelectedIndex]);
            }
            else
            {
                m_figTitle = String.Format("{0} {1} Response Time History at Elevation of {2}",
                    strDir, strResponse, cboElevation.Items[cboElevation.SelectedIndex]);
            }

            // build plot
            int i, iPlotTag, iForceTag, iAXTag;
            int iDispSize = 6;  //ndf;
            int iForceSize = 3;
            int iAccSize = 9;
            double x = 0.0;
            double y = 0.0;
            double y2 = 0.0;


            // Resetting the internal axes drops any zoom or pan from the previous plot, so the new
            // data is shown at full range.
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();

            this.Points = new List<DataPoint>();

            // clear data string
            m_strData = "";

            // Turns the top-down combo index into a node index from the bottom. For example, with
            // 10 nodes per pile, ElevationNo 0 gives node 9 and ElevationNo 9 gives node 0.
            int iFromBottom = plDoc.m_intNumNodesEachPile - 1 - ElevationNo;
            
            for (i = 0; i < plDoc.m_intNumOutStepsActual; i++)
            {
                x = plDoc.m_dbTimeHist[i];
                // Displacement and rotation records hold 6 values per node and piles are stored
                // one after another. For example, pile 1 and node 9 with 10 nodes per pile give
                // (10 + 9) * 6 = 114.
                iPlotTag = (PileNo * plDoc.m_intNumNodesEachPile + iFromBottom) * iDispSize;
                // Force records are 9 values per element, with one element fewer than nodes per
                // pile. Acceleration records are 3 values per node. The stride constants are used
                // as named above, not as their names suggest.
                iForceTag = (PileNo * (plDoc.m_intNumNodesEachPile - 1) + iFromBottom) * iAccSize;      // not correct for node group elevation = 0
                iAXTag = (PileNo * plDoc.m_intNumNodesEachPile + iFromBottom) * iForceSize;

                // if elevation = 0, use index for element
                if (ElevationNo == 0)
                {
                    // For the top elevation the element index is computed from
                    // m_intNumPileNodesEachPile and m_intNumNodesEachPile. The moment and shear
                    // branches below then take the value from m_dbPileForce2.
                    iForceTag = (PileNo * (plDoc.m_intNumPileNodesEachPile -1) + plDoc.m_intNumNodesEachPile - 1 - 1) * iAccSize;
                }


                if (Type == 0)
                {
                    if (Direction == 0)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag];
                    }
                    else if (Direction == 1)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag + 1];
                    }
                    else if (Direction == 2)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag + 2];
                    }
                }
                else if (Type == 1)
                {
                    // Moments sit at offsets 0, 3 and 6 of the 9-value force record, one per
                    // direction.
                    if (Direction == 0)
                    {
                        y = plDoc.m_dbPileForce[i, iForceTag];
                        y2 = plDoc.m_dbPileForce2[i, iForceTag];
                    }
                    else if (Direction == 1)
                    {
                        y = plDoc.m_dbPileForce[i, iForceTag + 3];
                        y2 = plDoc.m_dbPileForce2[i, iForceTag + 3];
                    }
                    else if (Direction == 2)
                    {
                        y = plDoc.m_dbPileForce[i, iForceTag + 6];
                        y2 = plDoc.m_dbPileForce2[i, iForceTag + 6];
                    }
                    if (ElevationNo == 0) y = y2;
                }
                else if (Type == 2)
                {
                    // Shear and axial forces sit at offsets 1, 4 and 7, each next to the matching
                    // moment.
                    if (Direction == 0)
                    {
                       y = plDoc.m_dbPileForce[i, iForceTag + 1];
                       y2 = plDoc.m_dbPileForce2[i, iForceTag + 1];
                    }
                    else if (Direction == 1)
                    {
                       y = plDoc.m_dbPileForce[i, iForceTag + 4];
                       y2 = plDoc.m_dbPileForce2[i, iForceTag + 4];
                    }
                    else if (Direction == 2)
                    {
                       y = plDoc.m_dbPileForce[i, iForceTag + 7];
                       y2 = plDoc.m_dbPileForce2[i, iForceTag + 7];
                    }
                    if (ElevationNo == 0) y = y2;
                }
                else if (Type == 3)
                {
                    if (Direction == 0)
                    {
                        y = plDoc.m_dbPileAcc[i, iAXTag];
                    }
                    else if (Direction == 1)
                    {
                        y = plDoc.m_dbPileAcc[i, iAXTag + 1];
                    }
                    else if (Direction == 2)
                    {
                        y = plDoc.m_dbPileAcc[i, iAXTag + 2];
                    }
                }
                else if (Type == 4)
                {
                    // Rotations use offsets 3 to 5 of the displacement record: longitudinal reads
                    // offset 4, transverse offset 3 and vertical offset 5.
                    if (Direction == 0)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag + 4];
                    }
                    else if (Direction == 1)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag + 3];
                    }
                    else if (Direction == 2)
                    {
                        y = plDoc.m_dbPileDisp[i, iPlotTag + 5];
                    }
                }

                m_x[i] = x;
                m_y[i] = y;

                Points.Add(new DataPoint(x, y));
                // "g" format keeps the shortest general form of each value; pairs are separated by
                // two spaces and lines by CRLF.
                m_strData += String.Format("{0:g}  {1:g}\r\n", x, y);
            }

            this.oxyPlotData.Points = this.Points;

        }

        ///<summary>
        /// Response Type Changed
        ///</summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            // Radio buttons set as checked in XAML can raise this before plDoc data is ready; the
            // flag skips those calls.
            if (m_blLoaded == false) return;

            // Get which button was clicked
            RadioButton radioBtn = sender as RadioButton;

            if (radioBtn != null)
            {
                // The type is chosen by a substring of the button text. The relabelled "Torsional
                // Moment" and "Axial Force" buttons still contain MOMENT and FORCE, so they map to
                // types 1 and 2. Text that matches no substring leaves the type unchanged but
                // still redraws.
                string strBtn = radioBtn.Content.ToString().ToUpper();

                if (strBtn.IndexOf("DISP") != -1)
                {
                    m_intPileResponseType = 0;
                }
                else if (strBtn.IndexOf("MOMENT") != -1)
                {
                    m_intPileResponseType = 1;
                }
                else if (strBtn.IndexOf("FORCE") != -1)
                {
                    m_intPileResponseType = 2;
                }
                else if (strBtn.IndexOf("ACC") != -1)
                {
                    m_intPileResponseType = 3;
                }
                else if (strBtn.IndexOf("ROT") != -1)
                {
                    m_intPileResponseType = 4;
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        ///<summary>
        /// Response Direction Changed
        ///</summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false) return;

            // Get which button was clicked
            RadioButton radioBtn = sender as RadioButton;

            if (radioBtn != null)
            {
                string strBtn = radioBtn.Content.ToString().ToUpper();

                // default label
                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";

                if (strBtn.IndexOf("LONG") != -1)
                {
                    m_intPileResponseDirection = 0;
                }
                else if (strBtn.IndexOf("TRAN") != -1)
                {
                    m_intPileResponseDirection = 1;
                }
                else if (strBtn.IndexOf("VERT") != -1)
                {
                    m_intPileResponseDirection = 2;
                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        ///<summary>
        ///  Pile No Changed
        ///</summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false) return;

            int iItemSel;

            //
            // Pile No
            //
            iItemSel = cboPileNo.SelectedIndex;
            // SelectedIndex is -1 while the list is empty or being cleared, so negative values are
            // ignored.
            if (iItemSel >= 0)
            {
                // Only the pile changes; the elevation index is kept, because every pile has the
                // same node count.
                m_intPileNo = iItemSel;
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        ///<summary>
        /// update Elevation  Information
        ///</summary>
        private void UpdateElevationInfo(int PileNo)
        {
            // Unit code 0 shows metres, and any other value shows feet.
            string UnitStr = "ft";
            if (plDoc.m_intUnit == 0) UnitStr = "m";

            cboElevation.Items.Clear();

            // Lists nodes from the highest index down, so the combo's first entry is the top node.
            // updatePlot relies on this order to get iFromBottom.
            for (int i = plDoc.m_intNumNodesEachPile - 1; i >= 0; i--)
            {
                // Elevation is measured from m_dbPileHeightBelowSurface. Differences under 1e-6
                // are snapped to 0 so the surface node shows as "0" and not a tiny residue. "g4"
                // keeps four significant digits, so 12.3456 shows as "12.35".
                double dHeight = plDoc.m_dbPileNodeHeights[i] - plDoc.m_dbPileHeightBelowSurface;
                if (Math.Abs(dHeight) < 0.000001) dHeight = 0.0;
                string strElevation = String.Format("{0:g4} {1}", dHeight, UnitStr);
                cboElevation.Items.Add(strElevation);
            }
        }

        ///<summary>
        ///  Elevation Changed
        ///</summary>
        private void cboElevation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.m_blLoaded == false) return;

            int iItemSel;

            //
            // Elevation
            //
            iItemSel = cboElevation.SelectedIndex;
            if (iItemSel >= 0)
            {
                m_intElevationNo = iItemSel;
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the document's open flag for this window once it has closed.
            plDoc.m_blOutputPileResponseHistoryOpened = false;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData thisWindow = new ViewData();
            thisWindow.Owner = this;
            // The dialog gets the text from the last updatePlot and is shown modally over this
            // window.
            thisWindow.m_strData = this.m_strData;
            thisWindow.ShowDialog();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Brings the owner window to the front as this one closes. Owner must be set by
            // whoever opens this window.
            this.Owner.Activate();
        }
        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            // A report needs a file path and both report objects; if any is missing the user is
            // told to start a session and nothing is written.
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The run folder is the model folder plus the file name and suffix. It is made the
            // current directory only for the figure call, and afterwards the model folder, not the
            // earlier directory, becomes current.
            string strIn = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;

            System.IO.Directory.SetCurrentDirectory(strIn);

            // create figure  use mainWindow's function
            if (mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle) == false)
            {
                MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            System.IO.Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
        }

        #endregion public
    }
}
