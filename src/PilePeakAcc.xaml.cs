/*
 * Plots one scatter point per selected ground motion: the motion's peak response on X
 * (acceleration, displacement, or peak response acceleration divided by peak input acceleration)
 * against a chosen intensity measure on Y. Window_Loaded fills the intensity-measure list, styles
 * the chart and creates one series per selected motion, then draws. Each radio button and the
 * combo box changes one of three state fields and calls updatePlot. updatePlot retitles the axes,
 * restyles each series and calls PlotMotion for it, then builds rounded axis ranges from the
 * extents PlotMotion gathered. plDoc must be assigned before the window loads, because every
 * drawing step reads from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OpenSeesPL
{
    public partial class PilePeakAcc : Window
    {
        /// <summary>
        /// Blocks ComboBox_SelectionChanged until Window_Loaded finishes, because setting
        /// SelectedIndex during loading raises that event.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Running extents of the plotted points, which PlotMotion writes. After each redraw,
        /// updatePlot replaces them with the rounded axis range.
        /// </summary>
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        /// <summary>
        /// 0 is longitudinal, 1 is transverse and 2 is horizontal SRSS. PlotMotion maps 2 to data
        /// column 3.
        /// </summary>
        private int m_intDirection;
        /// <summary>
        /// Index into the intensity-measure list. It selects both the Y-axis title in updatePlot
        /// and the data array read in PlotMotion.
        /// </summary>
        private int m_intIM;
        /// <summary>
        /// 0 is peak acceleration, 1 is peak displacement and 2 is peak acceleration over peak
        /// input acceleration.
        /// </summary>
        private int m_intResponseType;

        public OpenSeesPLMainWindow mainWindow;
        /// <summary>
        /// Source of motion names, selection flags, peak results, intensity measures and units, and
        /// of the open-window flag cleared on close.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        public PilePeakAcc()
        {

            InitializeComponent();

            // Defaults shown on first draw, except the intensity measure, which Window_Loaded
            // overrides to index 1.
            m_intResponseType = 0;
            m_intDirection = 0;
            m_intIM = 0;

            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;


            m_blLoaded = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each position matches the m_intIM branch with the same number in updatePlot and
            // PlotMotion, so reordering the list would mislabel and misread the data.
            string[] strArrArrIMName = { "PGA", // 0
                                             "PGV", // 1
                                              "PGD", // 2
                                             "D(5-95)", // 3
                                             "CAV", // 4
                                             "Arias Intensity", // 5
                                             "SA (Period = 1 sec)", // 6
                                             "SV (Period = 1 sec)", // 7
                                             "SD (Period = 1 sec)", // 8
                                             "PSA (Period = 1 sec)", // 9
                                             "PSV (Period = 1 sec)" // 10
                                         };
            cboIM.Items.Clear();
            // The bound of 11 equals the length of the name array.
            for (int i = 0; i < 11; i++)
            {
                cboIM.Items.Add(strArrArrIMName[i]);
            }

            // The selection event raised here is ignored because m_blLoaded is still false, so
            // m_intIM is copied by hand.
            cboIM.SelectedIndex = 1; // PGV
            m_intIM = cboIM.SelectedIndex;



            // The chart is a Windows Forms chart, so colours and fonts come from System.Drawing
            // rather than WPF types.
            graBridgePeakAcc.ChartAreas[0].AxisX.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            graBridgePeakAcc.ChartAreas[0].AxisY.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;

            graBridgePeakAcc.ChartAreas[0].AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            graBridgePeakAcc.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;

            graBridgePeakAcc.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular);
            graBridgePeakAcc.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Regular);

            graBridgePeakAcc.ChartAreas[0].AxisX.LabelAutoFitMinFontSize = 10;
            graBridgePeakAcc.ChartAreas[0].AxisY.LabelAutoFitMinFontSize = 10;

            // updatePlot sets BackColor again on every redraw, so this value is replaced
            // immediately.
            graBridgePeakAcc.BackColor = System.Drawing.Color.Cyan;

            graBridgePeakAcc.Series[0].Color = System.Drawing.Color.Red;
            graBridgePeakAcc.Series[0].BorderWidth = 3;
            graBridgePeakAcc.Series[0].MarkerSize = 5;
            graBridgePeakAcc.Series[0].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;

            // iFig counts only selected motions, so series k belongs to the k-th selected motion.
            // For example, with four motions where motions 1 and 3 are selected, series 0 is named
            // after motion 1 and a new series is added for motion 3. The existing series 0 is
            // renamed rather than duplicated.
            int iFig = 0;
            string strLegend = "";
            for (int i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] != 0)
                {
                    strLegend = plDoc.m_strArrMultiMotion_binNames[i];

                    if (iFig == 0)
                    {
                        graBridgePeakAcc.Series[0].Name = strLegend;
                    }
                    else
                    {
                        graBridgePeakAcc.Series.Add(@strLegend);
                    }
                    iFig++;
                }
            }



            // The first draw happens before m_blLoaded is set, so combo events raised while
            // drawing are still ignored.
            updatePlot();


            // Set Loaded
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the whole chart from the three state fields, and is called after each change to
        /// any of them. Redrawing depends on PlotMotion filling the extent fields before the ranges
        /// are computed.
        /// </summary>
        private void updatePlot()
        {
            string strXTitle = "";
            string strUnit = "";

            // x axis title
            if (m_intResponseType == 0)
            {
                strXTitle = "Acceleration";
                strUnit = "(g)";
            }
            else if (m_intResponseType == 1)
            {
                strXTitle = "Displacement";
                strUnit = "(in)";

                // SI unit
                if (plDoc.m_intUnit == 0)
                {
                    strUnit = "(m)";
                }

            }
            else if (m_intResponseType == 2)
            {
                strXTitle = "Peak Response Acc./Peak Acc. Input";
                strUnit = "";
            }

            // The result reads, for example, "Displacement (m)". With an empty unit, the title
            // ends in a space.
            string strXLabelText = string.Format("{0} {1}", strXTitle, strUnit);
            graBridgePeakAcc.ChartAreas[0].AxisX.Title = strXLabelText;

            // y axis title
            if (m_intIM == 0)
            {
                strXTitle = "PGA";
                strUnit = "(g)";
            }
            else if (m_intIM == 1)
            {
                strXTitle = "PGV";
                strUnit = "(cm/s)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in/s)";
                }
            }
            else if (m_intIM == 2)
            {
                strXTitle = "PGD";
                strUnit = "(cm)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in)";
                }
            }
            else if (m_intIM == 3)
            {
                strXTitle = "D(5-95)";
                strUnit = "(sec)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(sec)";
                }
            }
            else if (m_intIM == 4)
            {
                strXTitle = "CAV";
                strUnit = "(cm/s)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in/s)";
                }
            }
            else if (m_intIM == 5)
            {
                strXTitle = "Arias Intensity";
                strUnit = "";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "";
                }
            }
            else if (m_intIM == 6)
            {
                strXTitle = "SA";
                strUnit = "(g)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(g)";
                }
            }
            else if (m_intIM == 7)
            {
                strXTitle = "SV";
                strUnit = "(cm/s)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in/s)";
                }
            }
            else if (m_intIM == 8)
            {
                strXTitle = "SD";
                strUnit = "(cm)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in)";
                }
            }
            else if (m_intIM == 9)
            {
                strXTitle = "PSA";
                strUnit = "(g)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(g)";
                }
            }
            else if (m_intIM == 10)
            {
                strXTitle = "PSV";
                strUnit = "(cm/s)";

                if (plDoc.m_intUnit == 1)
                {
                    strUnit = "(in/s)";
                }
            }

            strXLabelText = string.Format("{0} {1}", strXTitle, strUnit);
            graBridgePeakAcc.ChartAreas[0].AxisY.Title = strXLabelText;


            // auto range
            graBridgePeakAcc.ChartAreas[0].AxisX.Minimum = Double.NaN;
            graBridgePeakAcc.ChartAreas[0].AxisX.Maximum = Double.NaN;

            // background color
            graBridgePeakAcc.BackColor = System.Drawing.Color.FromArgb(0, 235, 255);

            /// set legend
            graBridgePeakAcc.Legends[0].BackColor = System.Drawing.Color.FromArgb(0, 235, 255);


            // This repeats the counting loop from Window_Loaded so series indices line up with
            // motions. Series[iFig] must exist, so the selected set must not grow beyond what was
            // counted at load.
            int iFig = 0;
            for (int i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] != 0)
                {
                    string strFileName = plDoc.m_strArrMultiMotion_binNames[i];

                    // clear all points
                    graBridgePeakAcc.Series[iFig].Points.Clear();

                    // for color
                    graBridgePeakAcc.Series[iFig].Color = System.Drawing.Color.Red;
                    graBridgePeakAcc.Series[iFig].BorderWidth = 3;
                    graBridgePeakAcc.Series[iFig].MarkerSize = 10;
                    graBridgePeakAcc.Series[iFig].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;

                    // for marker style
                    int iIndex = iFig / 5;
                    int iMarkerIndex = iFig % 5;
                    if (iIndex == 0)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerColor = System.Drawing.Color.Red;
                    }
                    else if (iIndex == 1)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerColor = System.Drawing.Color.Blue;
                    }
                    if (iMarkerIndex == 0)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                    }
                    else if (iMarkerIndex == 1)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                    }
                    else if (iMarkerIndex == 2)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;
                    }
                    else if (iMarkerIndex == 3)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Square;
                    }
                    else if (iMarkerIndex == 4)
                    {
                        graBridgePeakAcc.Series[iFig].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Star4;
                    }

                    // plot the peak response of a motion
                    PlotMotion(i, iFig);
                    iFig = iFig + 1;
                }
            }

            /// get the results
            double dbMaximum_X = m_dbMaxX;
            double dbMinimum_X = m_dbMinX;

            double dbMaximum_Y = m_dbMaxY;
            double dbMinimum_Y = m_dbMinY;


            // Each axis gets four equal steps between its rounded minimum and maximum.
            int iNumDivision = 4;
            double[] dbArrRange = new double[2];
            double dbInterval = 0.0;


            /////  x axis 
            plDoc.niceRange(dbMinimum_X, dbMaximum_X, 5, dbArrRange);
            dbMinimum_X = dbArrRange[0];
            dbMaximum_X = dbArrRange[1];

            // For example, a rounded range of 0 to 2 gives labels and major grid lines every 0.5.
            dbInterval = (dbMaximum_X - dbMinimum_X);
            graBridgePeakAcc.ChartAreas[0].AxisX.Minimum = dbMinimum_X;
            graBridgePeakAcc.ChartAreas[0].AxisX.Maximum = dbMaximum_X;
            graBridgePeakAcc.ChartAreas[0].AxisX.Interval = dbInterval / iNumDivision;

            // for grid line
            graBridgePeakAcc.ChartAreas[0].AxisX.MajorGrid.Interval = dbInterval / iNumDivision;


            /////  y axis 
            plDoc.niceRange(dbMinimum_Y, dbMaximum_Y, 5, dbArrRange);
            dbMinimum_Y = dbArrRange[0];
            dbMaximum_Y = dbArrRange[1];

            dbInterval = (dbMaximum_Y - dbMinimum_Y);
            graBridgePeakAcc.ChartAreas[0].AxisY.Minimum = dbMinimum_Y;
            graBridgePeakAcc.ChartAreas[0].AxisY.Maximum = dbMaximum_Y;
            graBridgePeakAcc.ChartAreas[0].AxisY.Interval = dbInterval / iNumDivision;

            // for grid line
            graBridgePeakAcc.ChartAreas[0].AxisY.MajorGrid.Interval = dbInterval / iNumDivision;



            // store the range
            m_dbMinX = dbMinimum_X;
            m_dbMaxX = dbMaximum_X;

            m_dbMinY = dbMinimum_Y;
            m_dbMaxY = dbMaximum_Y;
        }

        /// <summary>
        /// Adds one point for motion i to series iFig and widens the shared extents. It always
        /// returns true, and updatePlot ignores the result.
        /// </summary>
        private bool PlotMotion(int i, int iFig)
        {
            double dbValue_X = 0.0;
            double dbValue_Y = 0.0;

            // Results use columns 0, 1 and 3; column 3 is read for horizontal SRSS.
            int iComp = 0;
            if (m_intDirection == 2) { iComp = 3; }
            else { iComp = m_intDirection; }

            // getting peak response
            if (m_intResponseType == 0)
            {
                dbValue_X = plDoc.m_dbMaxBridgeAcc[i, iComp];
            }
            else if (m_intResponseType == 1)
            {
                dbValue_X = plDoc.m_dbMaxBridgeDisp[i, iComp];
            }
            else if (m_intResponseType == 2)
            {
                // An input acceleration near zero is replaced by 1.0E-20 as the divisor. For
                // example, a response of 0.3 over an input of 0 yields 3e19.
                if (Math.Abs(plDoc.m_dbMaxInputAcc[i, iComp]) > 1.0E-20)
                {
                    dbValue_X = plDoc.m_dbMaxBridgeAcc[i, iComp] / plDoc.m_dbMaxInputAcc[i, iComp];
                }
                else
                {
                    dbValue_X = plDoc.m_dbMaxBridgeAcc[i, iComp] / 1.0E-20;
                }
            }

            // getting IMs
            if (m_intIM == 0)
            {
                dbValue_Y = plDoc.m_dbPGA[i, 3];
            }
            else if (m_intIM == 1)
            {
                dbValue_Y = plDoc.m_dbPGV[i, 3];
            }
            else if (m_intIM == 2)
            {
                dbValue_Y = plDoc.m_dbPGD[i, 3];
            }
            else if (m_intIM == 3)
            {
                dbValue_Y = plDoc.m_dbSMD[i, 3];
            }
            else if (m_intIM == 4)
            {
                dbValue_Y = plDoc.m_dbCAV[i, 3];
            }
            else if (m_intIM == 5)
            {
                dbValue_Y = plDoc.m_dbAriasBracketed[i, 3];
            }
            else if (m_intIM == 6)
            {
                dbValue_Y = plDoc.m_dbSa[i, 3];
            }
            else if (m_intIM == 7)
            {
                dbValue_Y = plDoc.m_dbSv[i, 3];
            }
            else if (m_intIM == 8)
            {
                dbValue_Y = plDoc.m_dbSd[i, 3];
            }
            else if (m_intIM == 9)
            {
                dbValue_Y = plDoc.m_dbPSa[i, 3];
            }
            else if (m_intIM == 10)
            {
                dbValue_Y = plDoc.m_dbPSv[i, 3];
            }


            // add points
            if (dbValue_X <= 0.0)
            {
                dbValue_X = 1e-20;
            }

            graBridgePeakAcc.Series[iFig].Points.AddXY(dbValue_X, dbValue_Y);

            // for range
            if (iFig == 0)
            {
                m_dbMaxX = dbValue_X;
                m_dbMinX = dbValue_X;

                m_dbMaxY = dbValue_Y;
                m_dbMinY = dbValue_Y;
            }
            else
            {
                if (m_dbMaxX < dbValue_X) { m_dbMaxX = dbValue_X; }
                if (m_dbMinX > dbValue_X) { m_dbMinX = dbValue_X; }

                if (m_dbMaxY < dbValue_Y) { m_dbMaxY = dbValue_Y; }
                if (m_dbMinY > dbValue_Y) { m_dbMinY = dbValue_Y; }
            }

            return true; // successful
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /// still loading
            if (m_blLoaded == false)
            {
                return;
            }

            // SelectedIndex is -1 when nothing is selected, such as after the list is cleared, so
            // no redraw happens then.
            if (cboIM.SelectedIndex >= 0)
            {
                m_intIM = cboIM.SelectedIndex;
                updatePlot();
            }
        }

        private void btnPrintGraph_Click(object sender, RoutedEventArgs e)
        {
            // Passing true shows the print dialog before printing.
            graBridgePeakAcc.Printing.Print(true);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Lets the document know this output window is no longer open.
            plDoc.m_blOutputPilePeakAccOpened = false;
        }

        private void rbtBridgePeakAcc_Click(object sender, RoutedEventArgs e)
        {
            // The radio handlers have no m_blLoaded guard, so a click redraws at once using the
            // current plDoc data.
            m_intResponseType = 0; // PGA
            updatePlot();
        }

        private void rbtBridgePeakDisp_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 1; // PGD
            updatePlot();
        }

        private void rbtBridgePeakAccOverInput_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 2; // PGA / PGA input
            updatePlot();
        }

        private void rbtLongitudinal_Click(object sender, RoutedEventArgs e)
        {
            // Direction only changes which result column PlotMotion reads for X.
            m_intDirection = 0; //Longitudinal
            updatePlot();
        }

        private void rbtTranverse_Click(object sender, RoutedEventArgs e)
        {
            m_intDirection = 1; // Transverse
            updatePlot();
        }

        private void rbtHorizontalSRSS_Click(object sender, RoutedEventArgs e)
        {
            m_intDirection = 2; // Horizontal SRSS
            updatePlot();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Owner must be set by whoever opens this window, or this line fails while closing.
            Owner.Activate();

        }
    }
}
