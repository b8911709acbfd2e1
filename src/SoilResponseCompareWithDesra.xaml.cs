/*
 * Shows a plot window that compares soil response histories from an OpenSees run (held in plDoc)
 * with matching histories from a Desra run (held in dsrDoc) at one chosen depth. Window_Loaded
 * fills the depth list and draws the first plot; after that the response-type radio buttons,
 * direction radio buttons and depth combo box each change a piece of state and call updatePlot
 * again. updatePlot picks the plDoc history array and the column for the current type, direction,
 * location and depth, and builds Points (OpenSees) and Points2 (Desra). It also stores the plotted
 * x and y values and a text dump, which the View Data and Add to Report buttons use later. The
 * caller must set plDoc, dsrDoc and mainWindow before the window loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for SoilResponseCompareWithDesra.xaml
    /// </summary>
    public partial class SoilResponseCompareWithDesra : Window
    {
        /// <summary>
        /// Number of output steps in plDoc; it sets the length of m_x and m_y in Window_Loaded.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Two entries, x title then y title, passed to the EPS export together with m_figTitle.
        /// </summary>
        private string[] m_axisLabel;

        /// <summary>
        /// Stays false until Window_Loaded finishes, so selection and check events raised while the
        /// controls are set up do nothing.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Two columns per step, x then y, each in g6 format and ending in CRLF; rebuilt on every
        /// updatePlot and shown by btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        private string m_figTitle;
        /// <summary>
        /// Row index into either the output nodes (types 0 to 2) or the output elements (types 3 to
        /// 8), matching the current contents of cboDepth.
        /// </summary>
        private int m_intDepth;
        /// <summary>
        /// Remembers the last chosen row so the same index can be selected again when cboDepth is
        /// refilled with a different list.
        /// </summary>
        private int m_intPreviousDepth;
        /// <summary>
        /// First index into plDoc.m_OutNodes and the history column offsets; it is only ever set to
        /// 0 here.
        /// </summary>
        private int m_intDistance;
        /// <summary>
        /// 0 selects the plDoc histories without a suffix, and any other value selects the ones
        /// ending in 2.
        /// </summary>
        private int m_intLocation;
        /// <summary>
        /// 0 longitudinal, 1 transverse, 2 vertical; it picks the prefix in the title and the
        /// column offset within an element record.
        /// </summary>
        private int m_intSoilResponseDirection;
        /// <summary>
        /// 0 acceleration, 1 displacement, 2 excess pore pressure, 3 normal stress, 4 shear stress,
        /// 5 normal strain, 6 shear strain, 7 shear stress vs shear strain, 8 shear stress vs
        /// effective confinement.
        /// </summary>
        private int m_intSoilResponseType;
        /// <summary>
        /// The x values of the last OpenSees curve, one per output step, used for the EPS export.
        /// </summary>
        private double[] m_x;
        private double[] m_y;
        /// <summary>
        /// These are assigned by the code that opens the window; plDoc and dsrDoc are read as soon
        /// as Window_Loaded runs.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public OpenSeesPLDoc plDoc;
        public DesraDoc dsrDoc;

        /// <summary>
        /// Soil Response Plot Window Constructor
        /// </summary>
        public SoilResponseCompareWithDesra()
        {
            InitializeComponent();
            m_intSoilResponseType = 0;
            m_intSoilResponseDirection = 0;
            m_intLocation = 0;
            m_intDistance = 0;
            m_intDepth = 0;
            m_intPreviousDepth = 0;
            m_blLoaded = false;

            // The view binds to oxyPlotData through DataContext, so titles and point lists are set
            // on this object instead of on the controls.
            oxyPlotData = new OxyPlotData();
            // Both lists start with the same six fixed points. The first updatePlot call in
            // Window_Loaded replaces them.
            Points = new List<DataPoint>
            {
                new DataPoint(0.0, 4.0),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            Points2 = new List<DataPoint>
            {
                new DataPoint(0.0, 4.0),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // DataContext has to be set after Points and the titles are filled, so the first
            // binding already sees them.
            DataContext = oxyPlotData;

            // Line1 draws the OpenSees curve (Points) and Line2 the Desra curve (Points2);
            // Window_Loaded gives them their legend titles.
            Line1.Color = Colors.Red;
            Line1.Width = 3;

            Line2.Color = Colors.Blue;
            Line2.Width = 3;

            // Both axes get the same font, size, grid colour and grid styles so they match in the
            // figure.
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12.0;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = System.Windows.Media.Colors.Black;
            XAxis.TitleFontSize = 14.0;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1.0;
            XAxis.MajorGridlineStyle = LineStyle.Solid;
            XAxis.MinorGridlineStyle = LineStyle.Dot;

            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12.0;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = System.Windows.Media.Colors.Black;
            YAxis.TitleFontSize = 14.0;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1.0;
            YAxis.MajorGridlineStyle = LineStyle.Solid;
            YAxis.MinorGridlineStyle = LineStyle.Dot;

            // The plot area gets a white background, whatever the window behind it uses.
            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        //Plot Points[i][0] vs Points[i][1]
        public IList<DataPoint> Points
        {
            // The setter is private and updatePlot swaps in a new list each time instead of
            // clearing the old one.
            get;
            private set;
        }

        public IList<DataPoint> Points2
        {
            get;
            private set;
        }
        /// <summary>
        /// Windows.Loader event handler
        /// Initialize display and set some internal variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // After these lines the normal stress, normal strain and stress-vs-confinement buttons
            // are Collapsed, so types 3, 5 and 8 cannot be chosen from this window.
            rbtNormalStress.Visibility = System.Windows.Visibility.Hidden;
            rbtNormalStress.Visibility = System.Windows.Visibility.Collapsed;
            rbtNormalStrain.Visibility = System.Windows.Visibility.Hidden;
            rbtNormalStrain.Visibility = System.Windows.Visibility.Collapsed;
            rbtShearStressvsConfinement.Visibility = System.Windows.Visibility.Hidden;
            rbtShearStressvsConfinement.Visibility = System.Windows.Visibility.Collapsed;

            // m_N must be set before the arrays are sized, because updatePlot writes m_x[i] and
            // m_y[i] for every step up to m_intNumOutStepsActual.
            m_N = plDoc.m_intNumOutStepsActual;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // The first set of output locations is used; ShowLocations reads its count and
            // positions for that set.
            m_intLocation = 0;
            ShowLocations();
            m_intDistance = 0;

            int i;
            string sUnit = "m";
            // A unit code of 1 switches the depth labels to feet; any other value keeps metres.
            if (plDoc.m_intUnit == 1)
                sUnit = "ft";
            // The starting type is 0 (acceleration), which is a nodal response, so the list is
            // filled with output node depths, for example "2.5 m".
            cboDepth.Items.Clear();
            for (i = 0; i < plDoc.m_intNumOutNodes; i++)
            {
                cboDepth.Items.Add(String.Format("{0:g4} {1}", plDoc.m_dbOutNodeDepths[i], sUnit));
            }
            cboDepth.SelectedIndex = 0;
            m_intDepth = 0;
            m_intPreviousDepth = 0;

            // updatePlot needs cboDepth to have a selected item, because it builds the figure
            // title from cboDepth.Items[SelectedIndex].
            updatePlot();

            //Set Title bar string
            if (plDoc.m_intFEAType == 3)
            {
                // For FEA type 3 the title shows the name of the motion now on display, and for
                // other types it shows the model file name with ".opl".
                string sFileTitle = string.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Soil Response (Compare with Desra) - Motion: " + sFileTitle;
            }
            else
            {
                this.Title = "Soil Response (Compare with Desra) - " + plDoc.m_strFileName + ".opl";
            }

            // A version code of 0 adds the "Edu" prefix to the version text.
            if (plDoc.m_intVersion == 0)
                txtVersion.Text = String.Format("Edu Version {0}", plDoc.m_strVersion);
            else
                txtVersion.Text = String.Format("Version {0}", plDoc.m_strVersion);

            // The legend sits inside the plot area in the bottom-right corner and uses the curve
            // titles set just below.
            oxyModel.LegendPlacement = LegendPlacement.Inside;
            oxyModel.LegendPosition = LegendPosition.BottomRight;
            Line1.Title = "OpenSees";
            Line2.Title = "Desra";

            // This is set last, so the cboDepth and radio-button handlers react only to user
            // changes made after setup.
            m_blLoaded = true;
        }

        /// <summary>
        /// Update Plot with specified parameters
        /// </summary>
        private void updatePlot()
        {
            int i;
            // Negative indices would go out of range in m_OutNodes and in the history arrays, so
            // the plot is left as it is.
            if (m_intDistance < 0 || m_intDepth < 0)
                return;

            // The direction is worked out again from the type on every call: types 0 to 2 use 0,
            // and types above 2 use 2.
            m_intSoilResponseDirection = 0;
            if (m_intSoilResponseType > 2)
                m_intSoilResponseDirection = 2;

            // Identify response type
            int iResponseType = m_intSoilResponseType;
            int iResponseDir = m_intSoilResponseDirection;
            string sResponseType = "";
            string sResponseUnit = "";
            // The unit in the y title follows plDoc.m_intUnit: 1 gives in or psf, and other values
            // give m or kPa; acceleration and strain labels are (g) and (%) in both systems.
            if (iResponseType == 0)
            {
                sResponseType = "Acceleration";
                sResponseUnit = "(g)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(g)";
                }
            }
            else if (iResponseType == 1)
            {
                sResponseType = "Displacement";
                sResponseUnit = "(m)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(in)";
                }
            }
            else if (iResponseType == 2)
            {
                sResponseType = "Excess Pore Pressure";
                sResponseUnit = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(psf)";
                }
            }
            else if (iResponseType == 3)
            {
                sResponseType = "Normal Stress";
                sResponseUnit = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(psf)";
                }
            }
            else if (iResponseType == 4)
            {
                sResponseType = "Shear Stress";
                sResponseUnit = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(psf)";
                }
            }
            else if (iResponseType == 5)
            {
                sResponseType = "Normal Strain";
                sResponseUnit = "(%)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(%)";
                }
            }
            else if (iResponseType == 6)
            {
                sResponseType = "Shear Strain";
                sResponseUnit = "(%)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(%)";
                }
            }
            else if (iResponseType == 7)
            {
                sResponseType = "Shear Stress";
                sResponseUnit = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(psf)";
                }
            }
            else if (iResponseType == 8)
            {
                sResponseType = "Shear Stress";
                sResponseUnit = "(kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sResponseUnit = "(psf)";
                }
            }

            string sResponseLocation = "";
            // Pore pressure and the two stress-path plots (types 2, 7 and 8) get no direction word
            // in the figure title.
            switch (iResponseType)
            {
                case 2:
                case 7:
                case 8:
                    break;
                default:
                    if (iResponseDir == 0)
                    {
                        sResponseLocation = "Longitudinal ";
                    }
                    else if (iResponseDir == 1)
                    {
                        sResponseLocation = "Tranverse ";
                    }
                    else if (iResponseDir == 2)
                    {
                        sResponseLocation = "Vertical ";
                    }
                    break;
            }

            string sYTitle = String.Format("{0} {1}", sResponseType, sResponseUnit);
            string sXTitle = "Time (sec)";
            // The x axis is time unless FEA type 0 (Step), type 7 (shear strain) or type 8
            // (effective confinement) applies; the later checks win over the earlier ones.
            if (plDoc.m_intFEAType == 0)
                sXTitle = "Step";
            if (iResponseType == 7)
            {
                sXTitle = "Shear Strain (%)";
            }
            else if (iResponseType == 8)
            {
                sXTitle = "Effective Confinement (kPa)";
                if (plDoc.m_intUnit == 1)
                {
                    sXTitle = "Effective Confinement (psf)";
                }
            }
            oxyPlotData.XTitle = sXTitle;
            oxyPlotData.YTitle = sYTitle;

            m_axisLabel[0] = sXTitle;
            m_axisLabel[1] = sYTitle;
            // The title reads, for example, "Vertical Shear Stress Response Time History at Depth
            // of 3 m", using the current cboDepth item text.
            m_figTitle = sResponseLocation + sResponseType + " Response Time History at Depth of " + cboDepth.Items[cboDepth.SelectedIndex];

            //Create a Points list from response history
            int response_start1 = 0;
            int response_start2 = 0;
            // Each element record in the stress history is 10 columns wide, and each record in the
            // strain history is 6 columns wide.
            int NUM_BEAM_KCARD = 10;
            int NUM_QUAD_KCARD = 6;
            int num_nodes;
            num_nodes = plDoc.m_intNumNodesEachPile;
            double dbData1Max;
            double dbData1Min;
            double dbData2Max;
            double dbData2Min;
            double dbDepth;
            double dbDisp;

            dbData1Max = 0;
            dbData1Min = 0;
            dbData2Max = 0;
            dbData2Min = 0;
            dbDepth = 0;
            dbDisp = 0;

            // Resetting the axes drops any zoom or pan from the previous curve before the new
            // points arrive.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            Points = new List<DataPoint>();
            Points2 = new List<DataPoint>();

            double dbDist, dbDepth2;
            // m_OutNodes is indexed by distance first and then depth.
            dbDist = plDoc.m_OutNodes[m_intDistance, m_intDepth];
            if (m_intDepth < plDoc.m_intNumOutEles)
                dbDepth2 = plDoc.m_intOutEles[m_intDistance, m_intDepth];
            // Calculate starting index
            if (iResponseType <= 2)
            {
                // Nodal histories have one column per output node; with distance 1, 21 output
                // nodes and depth 3, the column is 1*21+3 = 24.
                response_start1 = m_intDistance * plDoc.m_intNumOutNodes + m_intDepth;
            }
            else if (iResponseType == 3 || iResponseType == 4 || iResponseType == 8)
            {
                // Stress columns start at the element's record; with distance 1, 20 output
                // elements and depth 3, the start is (1*20+3)*10 = 230.
                response_start1 = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * NUM_BEAM_KCARD;
            }
            else if (iResponseType == 5 || iResponseType == 6)
            {
                response_start1 = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * NUM_QUAD_KCARD;
            }
            else if (iResponseType == 7)
            {
                response_start1 = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * NUM_BEAM_KCARD;
                // Type 7 reads shear stress from the stress history and shear strain from the
                // strain history, so it needs a start offset in each array.
                response_start2 = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * NUM_QUAD_KCARD;
            }
            double[,] data1 = null;
            double[,] data2 = null;
            // Only the arrays chosen here are read in the loop; data2 is set for type 7 alone.
            if (m_intSoilResponseType <= 2)
            {
                // The location choice only picks between the unsuffixed and the "2" copies of the
                // same history.
                if (m_intLocation == 0)
                {
                    if (m_intSoilResponseType == 0)
                    {
                        if (m_intSoilResponseDirection == 0)
                            data1 = plDoc.m_dbAccHist;
                        else if (m_intSoilResponseDirection == 1)
                            data1 = plDoc.m_dbTransAccHist;
                        else if (m_intSoilResponseDirection == 2)
                            data1 = plDoc.m_dbVertAccHist;
                    }
                    else if (m_intSoilResponseType == 1)
                    {
                        if (m_intSoilResponseDirection == 0)
                            data1 = plDoc.m_dbHoriDispHist;
                        else if (m_intSoilResponseDirection == 1)
                            data1 = plDoc.m_dbTransDispHist;
                        else if (m_intSoilResponseDirection == 2)
                            data1 = plDoc.m_dbVertDispHist;
                    }
                    else if (m_intSoilResponseType == 2)
                    {
                        data1 = plDoc.m_dbEppHist;
                    }
                }
                else
                {
                    if (m_intSoilResponseType == 0)
                    {
                        if (m_intSoilResponseDirection == 0)
                            data1 = plDoc.m_dbAccHist2;
                        else if (m_intSoilResponseDirection == 1)
                            data1 = plDoc.m_dbTransAccHist2;
                        else if (m_intSoilResponseDirection == 2)
                            data1 = plDoc.m_dbVertAccHist2;
                    }
                    else if (m_intSoilResponseType == 1)
                    {
                        if (m_intSoilResponseDirection == 0)
                            data1 = plDoc.m_dbHoriDispHist2;
                        else if (m_intSoilResponseDirection == 1)
                            data1 = plDoc.m_dbTransDispHist2;
                        else if (m_intSoilResponseDirection == 2)
                            data1 = plDoc.m_dbVertDispHist2;
                    }
                    else if (m_intSoilResponseType == 2)
                    {
                        data1 = plDoc.m_dbEppHist2;
                    }
                }

            }
            else if (m_intSoilResponseType == 3 || m_intSoilResponseType == 4 || m_intSoilResponseType == 8)
            {
                if (m_intLocation == 0)
                    data1 = plDoc.m_dbStrsHist;
                else
                    data1 = plDoc.m_dbStrsHist2;
            }
            else if (m_intSoilResponseType == 5 || m_intSoilResponseType == 6)
            {
                if (m_intLocation == 0)
                    data1 = plDoc.m_dbStrainHist;
                else
                    data1 = plDoc.m_dbStrainHist2;
            }
            else if (m_intSoilResponseType == 7)
            {
                if (m_intLocation == 0)
                {
                    data1 = plDoc.m_dbStrsHist;
                    data2 = plDoc.m_dbStrainHist;
                }
                else
                {
                    data1 = plDoc.m_dbStrsHist2;
                    data2 = plDoc.m_dbStrainHist2;
                }

            }
            m_strData = "";
            // One point is added per output step, so Points, m_x and m_y all end up with
            // m_intNumOutStepsActual entries.
            for (i = 0; i < plDoc.m_intNumOutStepsActual; i++)
            {
                // For type 7, x is the shear strain at strain column 3 plus the direction, times
                // 100 to match the "(%)" title; with start 138 and direction 2 that is column 143.
                // For type 8, x is stress column +2. Other types use the step time.
                if (m_intSoilResponseType == 7)
                {
                    dbDepth = data2[i, response_start2 + 3 + m_intSoilResponseDirection] * 100.0;
                }
                else if (m_intSoilResponseType == 8)
                {
                    dbDepth = data1[i, response_start1 + 2];
                }
                else
                {
                    dbDepth = plDoc.m_dbTimeHist[i];
                }
                // Normal strain uses strain columns 0 to 2 and shear strain columns 3 to 5, both
                // times 100. Normal stress uses stress columns 5 to 7.
                if (m_intSoilResponseType == 5)
                {
                    dbDisp = data1[i, response_start1 + m_intSoilResponseDirection] * 100;
                }
                else if (m_intSoilResponseType == 6)
                {
                    dbDisp = data1[i, response_start1 + 3 + m_intSoilResponseDirection] * 100;
                }
                else if (m_intSoilResponseType == 3)
                {
                    dbDisp = data1[i, response_start1 + 5 + m_intSoilResponseDirection];
                }
                else if (m_intSoilResponseType == 4 || m_intSoilResponseType == 7 ||
                         m_intSoilResponseType == 8)
                {
                    // Within a 10-column stress record, shear stress for direction 0, 1 and 2 is
                    // at offsets 9, 4 and 1; with start 230 and direction 2 the value comes from
                    // column 231.
                    if (m_intSoilResponseDirection == 0)
                        dbDisp = data1[i, response_start1 + 9];
                    else if (m_intSoilResponseDirection == 1)
                        dbDisp = data1[i, response_start1 + 4];
                    else if (m_intSoilResponseDirection == 2)
                        dbDisp = data1[i, response_start1 + 1];
                }
                else if (m_intSoilResponseType >= 0 && m_intSoilResponseType <= 2)
                {
                    // Nodal responses are read straight from the column, and acceleration is also
                    // divided by 386.4.
                    dbDisp = data1[i, response_start1];
                    if (m_intSoilResponseType == 0)
                        dbDisp /= 386.4;
                }
                Points.Add(new DataPoint(dbDepth, dbDisp));
                m_x[i] = dbDepth;
                m_y[i] = dbDisp;
                // The same x and y pair goes into m_strData as one text row, so View Data shows
                // exactly what is plotted.
                m_strData += string.Format("{0:g6}  {1:g6}\r\n", dbDepth, dbDisp);
                if (i == 1)
                {
                    dbData1Max = dbDepth;
                    dbData1Min = dbDepth;
                    dbData2Max = dbDisp;
                    dbData2Min = dbDisp;
                }
                else
                {
                    // The running x and y extremes go to the niceRange calls at the end of this
                    // method.
                    if (dbData1Max < dbDepth)
                        dbData1Max = dbDepth;
                    if (dbData1Min > dbDepth)
                        dbData1Min = dbDepth;
                    if (dbData2Max < dbDisp)
                        dbData2Max = dbDisp;
                    if (dbData2Min > dbDisp)
                        dbData2Min = dbDisp;
                }
            }

            //Get Desra data
            int iIndex = m_intDepth;
            // For the last row of m_intShearBeamConn, the Desra shear stress and strain reads move
            // one row down (index+1); other reads keep iIndex.
            int iIndexFixed = iIndex;
            if (m_intDepth == plDoc.m_intShearBeamConn.GetLength(0) - 1)
            {
                iIndexFixed = iIndex + 1;
            }
            // Desra samples are evenly spaced, so sample i is plotted at (i+1)*dt; with dt 0.01
            // the first point is at 0.01 s.
            double dt = dsrDoc.m_dbDt;
            // Desra is read only when m_dbPL2 has at least one time sample and the depth row
            // exists. Otherwise Points2 stays empty and only the OpenSees curve is shown.
            if (dsrDoc.m_dbPL2.GetLength(1) > 0 && iIndex < dsrDoc.m_dbPL2.GetLength(0))
            {
                for (i = 0; i < dsrDoc.m_dbPL2.GetLength(1); i++)
                {
                    if (m_intSoilResponseType == 0)
                    {
                        dbDepth = (i + 1) * dt;
                        // Any exception from the read, such as an index outside the third
                        // dimension, is caught and plotted as 0, so the loop always adds a point.
                        try
                        {
                            dbDisp = dsrDoc.m_dbPL2[iIndex, i, 0];
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                    else if (m_intSoilResponseType == 1)
                    {
                        dbDepth = (i + 1) * dt;
                        try
                        {
                            // Desra displacement comes from component 2 and is multiplied by 12.
                            dbDisp = dsrDoc.m_dbPL2[iIndex, i, 2] * 12;
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                    else if (m_intSoilResponseType == 2)
                    {
                        dbDepth = (i + 1) * dt;
                        try
                        {
                            dbDisp = dsrDoc.m_dbPL2[iIndex, i, 6];
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                    else if (m_intSoilResponseType == 4)
                    {
                        dbDepth = (i + 1) * dt;
                        try
                        {
                            // Shear stress (component 4) and shear strain (component 6's branch
                            // reads 3) use the shifted row iIndexFixed.
                            dbDisp = dsrDoc.m_dbPL2[iIndexFixed, i, 4];
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                    else if (m_intSoilResponseType == 6)
                    {
                        dbDepth = (i + 1) * dt;
                        try
                        {
                            dbDisp = dsrDoc.m_dbPL2[iIndexFixed, i, 3];
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                    else if (m_intSoilResponseType == 7)
                    {
                        // The Desra stress-strain loop takes x from shear strain (component 3,
                        // shifted row) and y from shear stress (component 4, unshifted row). Types
                        // 3, 5 and 8 add no Desra points.
                        try
                        {
                            dbDepth = dsrDoc.m_dbPL2[iIndexFixed, i, 3];
                        }
                        catch (Exception)
                        {
                            dbDepth = 0;
                        }
                        try
                        {
                            dbDisp = dsrDoc.m_dbPL2[iIndex, i, 4];
                        }
                        catch (Exception)
                        {
                            dbDisp = 0;
                        }
                        Points2.Add(new DataPoint(dbDepth, dbDisp));
                    }
                }
            }

            // Both new lists are handed to the bound object together, after the loop has filled
            // them.
            oxyPlotData.Points = Points;
            oxyPlotData.Points2 = Points2;

            // niceRange writes a rounded lower bound into [0] and an upper bound into [1]; the y
            // range is rounded too only for types 7 and 8.
            double[] dbArrNiceRange = new double[2];
            if (m_intSoilResponseType < 7)
            {
                plDoc.niceRange(dbData1Min, dbData1Max, 5, dbArrNiceRange);
                dbData1Min = dbArrNiceRange[0];
                dbData1Max = dbArrNiceRange[1];
            }
            else
            {
                plDoc.niceRange(dbData1Min, dbData1Max, 5, dbArrNiceRange);
                dbData1Min = dbArrNiceRange[0];
                dbData1Max = dbArrNiceRange[1];
                plDoc.niceRange(dbData2Min, dbData2Max, 5, dbArrNiceRange);
                dbData2Min = dbArrNiceRange[0];
                dbData2Max = dbArrNiceRange[1];
            }
        }

        /// <summary>
        /// RadioButton: Response Type event handler
        /// Identify the response type, upate the response plot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            // Radio buttons checked while the XAML loads raise this event before plDoc is read, so
            // it is ignored until then.
            if (m_blLoaded == false)
                return;

            int i;
            string sUnit = "m";
            if (plDoc.m_intUnit == 1)
                sUnit = "ft";
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                // Order matters: a label such as "Shear Stress vs. Shear Strain" contains "SHEAR
                // STRESS" too, so the "VS." checks must come first. A label that matches none of
                // them keeps the previous type.
                string s = rb.Content.ToString().ToUpper();
                if (s.IndexOf("ACC") != -1)
                    m_intSoilResponseType = 0;
                else if (s.IndexOf("DISP") != -1)
                    m_intSoilResponseType = 1;
                else if (s.IndexOf("PORE") != -1)
                    m_intSoilResponseType = 2;
                else if (s.IndexOf("VS. SHEAR STRAIN") != -1)
                    m_intSoilResponseType = 7;
                else if (s.IndexOf("VS. EFFECTIVE CONFINEMENT") != -1)
                    m_intSoilResponseType = 8;
                else if (s.IndexOf("NORMAL STRESS") != -1)
                    m_intSoilResponseType = 3;
                else if (s.IndexOf("SHEAR STRESS") != -1)
                    m_intSoilResponseType = 4;
                else if (s.IndexOf("NORMAL STRAIN") != -1)
                    m_intSoilResponseType = 5;
                else if (s.IndexOf("SHEAR STRAIN") != -1)
                    m_intSoilResponseType = 6;

                // Types 0 to 2 are nodal and list output node depths, and the others list element
                // depths. Clearing the list raises SelectionChanged with index -1, which the
                // handler ignores.
                if (m_intSoilResponseType <= 2)
                {
                    cboDepth.Items.Clear();
                    for (i = 0; i < plDoc.m_intNumOutNodes; i++)
                    {
                        cboDepth.Items.Add(String.Format("{0:g4} {1}", plDoc.m_dbOutNodeDepths[i], sUnit));
                    }
                    // The previous row is kept when it exists in the new list; otherwise the last
                    // row is used, so with 20 elements a previous index of 20 becomes 19. Setting
                    // SelectedIndex also raises cboDepth_SelectionChanged, which plots as well.
                    if (m_intPreviousDepth < plDoc.m_intNumOutNodes && m_intPreviousDepth >= 0)
                        cboDepth.SelectedIndex = m_intPreviousDepth;
                    else
                        cboDepth.SelectedIndex = cboDepth.Items.Count - 1;
                    m_intDepth = cboDepth.SelectedIndex;
                    m_intPreviousDepth = m_intDepth;
                }
                else
                {
                    cboDepth.Items.Clear();
                    for (i = 0; i < plDoc.m_intNumOutEles; i++)
                    {
                        cboDepth.Items.Add(String.Format("{0:g4} {1}", plDoc.m_dbOutEleDepths[i], sUnit));
                    }
                    if (m_intPreviousDepth < plDoc.m_intNumOutEles && m_intPreviousDepth >= 0)
                        cboDepth.SelectedIndex = m_intPreviousDepth;
                    else
                        cboDepth.SelectedIndex = cboDepth.Items.Count - 1;
                    m_intDepth = cboDepth.SelectedIndex;
                    m_intPreviousDepth = m_intDepth;
                }
                // The type and the depth index are both set at this point, so the plot matches the
                // new list.
                updatePlot();
            }
        }

        /// <summary>
        /// RadioButton: Wave propagation direction event handler
        /// Identify the direction, upate the response plot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
                return;
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                string s = rb.Content.ToString().ToUpper();
                // The label is matched by its leading letters, and a label that matches none keeps
                // the previous direction.
                if (s.IndexOf("LONG") != -1)
                    m_intSoilResponseDirection = 0;
                else if (s.IndexOf("TRAN") != -1)
                    m_intSoilResponseDirection = 1;
                else if (s.IndexOf("VERT") != -1)
                    m_intSoilResponseDirection = 2;

                updatePlot();
            }
        }

        /// <summary>
        /// Windows.Closed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // This clears plDoc's flag for this window being open.
            plDoc.m_blOutputSoilResponseCompareWithDesraOpened = false;
        }

        /// <summary>
        /// ListBox: Depth on the soil column event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboDepth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
                return;
            // SelectedIndex is -1 while the list is being cleared and refilled, and updatePlot
            // would index Items with it.
            if (cboDepth.SelectedIndex < 0)
                return;
            m_intDepth = cboDepth.SelectedIndex;
            // Saving the index here lets ResponseType_Checked keep the same row when it swaps the
            // depth list.
            m_intPreviousDepth = m_intDepth;
            updatePlot();
        }

        /// <summary>
        /// Read the output locations
        /// </summary>
        private void ShowLocations()
        {
            double[] dbLocations;
            int iNumLocations;
            // The count and positions come from the first output location set or from the set
            // ending in 2, depending on m_intLocation.
            if (m_intLocation == 0)
            {
                iNumLocations = plDoc.m_intNumOutLocations;
                dbLocations = plDoc.m_dbLocations;
            }
            else
            {
                iNumLocations = plDoc.m_intNumOutLocations2;
                dbLocations = plDoc.m_dbLocations2;
            }
            int iUnit = plDoc.m_intUnit;
        }

        /// <summary>
        /// Button: View Data event handler
        /// Display the response history data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal and owned by this window, and it shows the text built by the
            // last updatePlot.
            ViewData dlg = new ViewData();
            dlg.Owner = this;
            dlg.m_strData = m_strData;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Button: Add to Report event handler
        /// Create EPS figure and add to Report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            // A report file path and a live Word application and document are all needed before a
            // figure can be added.
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string dir1;
            // The EPS is written in the model's output folder, built as the model folder plus file
            // name plus suffix, made the current directory for the call.
            dir1 = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            Directory.SetCurrentDirectory(dir1);
            // The export uses m_x, m_y, the axis labels and the title from the last updatePlot, so
            // it holds only the OpenSees curve.
            if (mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle) == false)
            {
                MessageBox.Show("Failed to create EPS figure.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("EPS figure has been created and added into Report File successfully.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // The current directory goes back to the model folder whether the export worked or
            // failed.
            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
        }

        /// <summary>
        /// Windows.Closing event handler
        /// Activate the owner window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Owner must be set by the code that opens this window; the owner is activated so
            // focus returns to it when this window closes.
            this.Owner.Activate();
        }

    }
}
