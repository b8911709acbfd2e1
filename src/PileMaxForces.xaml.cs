using System;
using System.Linq;

using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for PileMaxForces.xaml
    /// </summary>
    public partial class PileMaxForces : Window
    {
        /// <summary>
        ///  parents' object
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        /// <summary>
        /// Object working with the document object to transfer data between Graphical Input & Output
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Indicator of whether the window has been loaded
        /// </summary>
        private Boolean m_blLoaded;
        /// <summary>
        /// The maximum value of the plot on the x axis
        /// </summary>
        private double m_dbMaxX;
        /// <summary>
        /// The maximum value of the plot on the y axis
        /// </summary>
        private double m_dbMaxY;
        /// <summary>
        /// The minimum value of the plot on the x axis
        /// </summary>
        private double m_dbMinX;
        /// <summary>
        /// The minimum value of the plot on the y axis
        /// </summary>
        private double m_dbMinY;
        /// <summary>
        /// Indicator of the direction: 0 for longitudinal; 1 for transverse;2 for SRSS
        /// </summary>
        private int m_intDirection;
        /// <summary>
        /// Indicator of the intensity measure
        /// </summary>
        private int m_intIM;
        /// <summary>
        /// Indicator of the response type: 0 for column shear force; 1 for column bending moment;2 for column bending moment at pile base;
        /// 3 for left abutment force;4 for right abutment force
        /// </summary>
        private int m_intResponseType;

        /// <summary>
        /// Constructor of the window object
        /// </summary>
        public PileMaxForces()
        {
            InitializeComponent();

            m_intResponseType = 0; // 0 for column shear force; 1 for column bending moment; 2 for column bending moment at pile base; 3 for left abutment force ; 4 for right abutment force
            m_intDirection = 0; // 0 for long; 1 for trans; 2 for horz_SRSS
            m_intIM = 0;
            m_dbMinX = 0.0; m_dbMaxX = 0.0; m_dbMinY = 0.0; m_dbMaxY = 0.0;

            m_blLoaded = false;

        }

        /// <summary>
        /// Execute once the window is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Combobox (intensity measure)
            String[] strArrIMs;
            strArrIMs = new String[11] ;
            strArrIMs[0] = "PGA";
            strArrIMs[1] = "PGV";
            strArrIMs[2] = "PGD";
            strArrIMs[3] = "D(5-95)";
            strArrIMs[4] = "CAV";
            strArrIMs[5] = "Arias Intensity";
            strArrIMs[6] = "SA (Period = 1 sec)";
            strArrIMs[7] = "SV (Period = 1 sec)";
            strArrIMs[8] = "SD (Period = 1 sec)";
            strArrIMs[9] = "PSA (Period = 1 sec)";
            strArrIMs[10] = "PSV (Period = 1 sec)";

            cboIM.Items.Clear();
            for (int i = 0; i < 11; i++)
            { cboIM.Items.Add(strArrIMs[i]); }

            cboIM.SelectedIndex = 1;
            m_intIM = cboIM.SelectedIndex;

            // Chart Properties
            // a) Chart style and related properties
            graBridgeMaxForces.ChartAreas[0].AxisX.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;
            graBridgeMaxForces.ChartAreas[0].AxisY.MinorGrid.LineColor = System.Drawing.Color.Gainsboro;

            graBridgeMaxForces.ChartAreas[0].AxisX.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;
            graBridgeMaxForces.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.Gainsboro;

            graBridgeMaxForces.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10, System.Drawing.FontStyle.Regular);
            graBridgeMaxForces.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10, System.Drawing.FontStyle.Regular);

            graBridgeMaxForces.ChartAreas[0].AxisX.LabelAutoFitMinFontSize = 10;
            graBridgeMaxForces.ChartAreas[0].AxisY.LabelAutoFitMinFontSize = 10;

            graBridgeMaxForces.BackColor = System.Drawing.Color.Cyan;


            // 3) series; series is like a pen and should be preset before new data points are added

            graBridgeMaxForces.Series[0].Color = System.Drawing.Color.Red;
            graBridgeMaxForces.Series[0].BorderWidth = 3;
            graBridgeMaxForces.Series[0].MarkerSize = 5;

            // data points will be drawn as points
            graBridgeMaxForces.Series[0].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;

            int iFigureCounter = 0;
            String strBinName = "";

            for (int i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] == 0) continue; // this would filter all rows not selected by the user from appearing on the plot.

                strBinName = plDoc.m_strArrMultiMotion_binNames[i];

                if (iFigureCounter == 0)
                {
                    graBridgeMaxForces.Series[0].Name = strBinName;
                }
                else
                {
                    graBridgeMaxForces.Series.Add(strBinName);
                }

                iFigureCounter = iFigureCounter + 1;
            }
            updatePlot();

            m_blLoaded = true;
        }

        /// <summary>
        /// Refresh the plot
        /// </summary>
        private void updatePlot()
        {
            int i;
            int iFigureCounter;

            int m;
            int n;

            String strTitle_x = "";
            String strTitle_y = "";

            String str;

            double dbMinX;
            double dbMaxX;
            double dbMinY;
            double dbMaxY;

            double dbIntervalX;

            double[] dbArr2 = new double[2]; // to pass to niceRange

            //---------------------------------
            // making the title for axis x
            if (m_intResponseType == 0)
            {
                strTitle_x = "Shear Force";
                strTitle_y = "(kip)";
                if (plDoc.m_intUnit == 0) { strTitle_y = "(kN)"; }
                else if (plDoc.m_intUnit == 1) { strTitle_y = "(kip)"; }
            }
            else if (m_intResponseType == 1 || m_intResponseType == 2)
            {
                strTitle_x = "Bending Moment";
                strTitle_y = "(kip-in)";
                if (plDoc.m_intUnit == 0) { strTitle_y = "(kN-m)"; }
                else if (plDoc.m_intUnit == 1) { strTitle_y = "(kip-in)"; }
            }
            else if (m_intResponseType == 3 || m_intResponseType == 4)
            {
                strTitle_x = "Abutment Force";
                strTitle_y = "(kip)";
                if (plDoc.m_intUnit == 0) { strTitle_y = "(kN)"; }
                else if (plDoc.m_intUnit == 1) { strTitle_y = "(kip)"; }
            }

            str = string.Format("{0} {1}", strTitle_x, strTitle_y);
            graBridgeMaxForces.ChartAreas[0].AxisX.Title = str;

            //---------------------------------
            // making the title for axis y
            if (m_intIM == 0) { strTitle_x = "PGA"; strTitle_y = "(g)"; }
            else if (m_intIM == 1) { strTitle_x = "PGV"; strTitle_y = "(cm/s)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in/s)"; } }
            else if (m_intIM == 2) { strTitle_x = "PGD"; strTitle_y = "(cm)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in)"; } }
            else if (m_intIM == 3) { strTitle_x = "D(5-95)"; strTitle_y = "(sec)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(sec)"; } }
            else if (m_intIM == 4) { strTitle_x = "CAV"; strTitle_y = "(cm/s)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in/s)"; } }
            else if (m_intIM == 5) { strTitle_x = "Arias Intensity"; strTitle_y = ""; if (plDoc.m_intUnit == 1) { strTitle_y = ""; } }
            else if (m_intIM == 6) { strTitle_x = "SA"; strTitle_y = "(g)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(g)"; } }
            else if (m_intIM == 7) { strTitle_x = "SV"; strTitle_y = "(cm/s)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in/s)"; } }
            else if (m_intIM == 8) { strTitle_x = "SD"; strTitle_y = "(cm)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in)"; } }
            else if (m_intIM == 9) { strTitle_x = "PSA"; strTitle_y = "(g)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(g)"; } }
            else if (m_intIM == 10) { strTitle_x = "PSV"; strTitle_y = "(cm/s)"; if (plDoc.m_intUnit == 1) { strTitle_y = "(in/s)"; } }



            str = string.Format("{0} {1}", strTitle_x, strTitle_y);
            graBridgeMaxForces.ChartAreas[0].AxisY.Title = str;

            // resets current axis labels
            graBridgeMaxForces.ChartAreas[0].AxisX.Minimum = Double.NaN;
            graBridgeMaxForces.ChartAreas[0].AxisX.Maximum = Double.NaN;

            graBridgeMaxForces.BackColor = System.Drawing.Color.FromArgb(0, 235, 255);
            graBridgeMaxForces.Legends[0].BackColor = System.Drawing.Color.FromArgb(0, 235, 255);

            // 5) Adding points to new series and plotting resp graphs
            iFigureCounter = 0;
            for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] == 0) continue; // this would filter all rows not selected by the user from appearing on the plot.

                // removing previous points
                graBridgeMaxForces.Series[iFigureCounter].Points.Clear();

                //line properties
                graBridgeMaxForces.Series[iFigureCounter].Color = System.Drawing.Color.Red;
                graBridgeMaxForces.Series[iFigureCounter].BorderWidth = 3;
                graBridgeMaxForces.Series[iFigureCounter].MarkerSize = 10;

                // data points will be drawn as points
                graBridgeMaxForces.Series[iFigureCounter].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
                m = iFigureCounter / 5;
                n = iFigureCounter % 5;

                if (m == 0)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerColor = System.Drawing.Color.Red;
                }
                else if (m == 1)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerColor = System.Drawing.Color.Blue;
                }

                if (n == 0)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                }
                else if (n == 1)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                }
                else if (n == 2)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;
                }
                else if (n == 3)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Square;
                }
                else if (n == 4)
                {
                    graBridgeMaxForces.Series[iFigureCounter].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Star4;
                }


                PlotMotion(i, iFigureCounter);

                iFigureCounter = iFigureCounter + 1;
            }

            dbMaxX = this.m_dbMaxX;
            dbMinX = this.m_dbMinX;
            dbMaxY = this.m_dbMaxY;
            dbMinY = this.m_dbMinY;

            int intNumberOfIntervalX = 4;

            plDoc.niceRange(dbMinX, dbMaxX, 5, dbArr2);
            dbMinX = dbArr2[0];
            dbMaxX = dbArr2[1];
            dbIntervalX = dbMaxX - dbMinX;

            graBridgeMaxForces.ChartAreas[0].AxisX.Minimum = dbMinX;
            graBridgeMaxForces.ChartAreas[0].AxisX.Maximum = dbMaxX;
            graBridgeMaxForces.ChartAreas[0].AxisX.Interval = dbIntervalX / intNumberOfIntervalX;
            graBridgeMaxForces.ChartAreas[0].AxisX.MajorGrid.Interval = dbIntervalX / intNumberOfIntervalX;

            plDoc.niceRange(dbMinY, dbMaxY, 5, dbArr2);
            dbMinY = dbArr2[0];
            dbMaxY = dbArr2[1];
            dbIntervalX = dbMaxY - dbMinY;

            graBridgeMaxForces.ChartAreas[0].AxisY.Minimum = dbMinY;
            graBridgeMaxForces.ChartAreas[0].AxisY.Maximum = dbMaxY;
            graBridgeMaxForces.ChartAreas[0].AxisY.Interval = dbIntervalX / intNumberOfIntervalX;
            graBridgeMaxForces.ChartAreas[0].AxisY.MajorGrid.Interval = dbIntervalX / intNumberOfIntervalX;

            m_dbMinX = dbMinX;
            m_dbMaxX = dbMaxX;
            m_dbMinY = dbMinY;
            m_dbMaxY = dbMaxY;

        }

        /// <summary>
        /// Fill in data in the plot
        /// </summary>
        /// <returns></returns>
        private Boolean PlotMotion(int i, int iFig)
        {
            double dbValX = 0.0;
            double dbValY = 0.0;
            int iXIndex = 0;


            if (m_intDirection == 2) iXIndex = 3;  // SRSS
            else iXIndex = m_intDirection;

            if (m_intResponseType == 0)
            {
                dbValX = plDoc.m_dbMaxColForces[i, iXIndex];
            }
            else if (m_intResponseType == 1)
            {
                dbValX = plDoc.m_dbMaxColBendingMoments[i, iXIndex];
            }
            else if (m_intResponseType == 2)
            {
                dbValX = plDoc.m_dbMaxColBaseBendingMoments[i, iXIndex];
            }
            else if (m_intResponseType == 3)
            {
                dbValX = plDoc.m_dbMaxAbutForces[i, iXIndex];
            }
            else if (m_intResponseType == 4)
            {
                dbValX = plDoc.m_dbMaxAbutForces[i, iXIndex + 4];
            }

            if (m_intIM == 0)
            {
                dbValY = plDoc.m_dbPGA[i, 3];
            }
            else if (m_intIM == 1)
            {
                dbValY = plDoc.m_dbPGV[i, 3];
            }
            else if (m_intIM == 2)
            {
                dbValY = plDoc.m_dbPGD[i, 3];
            }
            else if (m_intIM == 3)
            {
                dbValY = plDoc.m_dbSMD[i, 3];
            }
            else if (m_intIM == 4)
            {
                dbValY = plDoc.m_dbCAV[i, 3];
            }
            else if (m_intIM == 5)
            {
                dbValY = plDoc.m_dbAriasBracketed[i, 3];
            }
            else if (m_intIM == 6)
            {
                dbValY = plDoc.m_dbSa[i, 3];
            }
            else if (m_intIM == 7)
            {
                dbValY = plDoc.m_dbSv[i, 3];
            }
            else if (m_intIM == 8)
            {
                dbValY = plDoc.m_dbSd[i, 3];
            }
            else if (m_intIM == 9)
            {
                dbValY = plDoc.m_dbPSa[i, 3];
            }
            else if (m_intIM == 10)
            {
                dbValY = plDoc.m_dbPSv[i, 3];
            }

            if (dbValX <= 0.0)
            {
                dbValX = 1e-20;
            }

            graBridgeMaxForces.Series[iFig].Points.AddXY(dbValX, dbValY);

            if (iFig == 0)
            {
                m_dbMaxX = dbValX;
                m_dbMinX = dbValX;
                m_dbMaxY = dbValY;
                m_dbMinY = dbValY;
            }
            else
            {
                if (m_dbMaxX < dbValX) m_dbMaxX = dbValX;
                if (m_dbMinX > dbValX) m_dbMinX = dbValX;
                if (m_dbMaxY < dbValY) m_dbMaxY = dbValY;
                if (m_dbMinY > dbValY) m_dbMinY = dbValY;
            }

            return true;
        }

        /// <summary>
        /// Change combobox selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) { return; }
            if (cboIM.SelectedIndex >= 0)
            {
                m_intIM = cboIM.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Redirect to a print out
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrintGraph_Click(object sender, RoutedEventArgs e)
        {
            graBridgeMaxForces.Printing.Print(true);
        }

        /// <summary>
        /// Behavior when the window is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            plDoc.m_blOutputPileMaxForcesOpened = false;
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 0 for longitudinal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtLongitudinal_Click(object sender, RoutedEventArgs e)
        {
            m_intDirection = 0; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 1 for transverse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtTranverse_Click(object sender, RoutedEventArgs e)
        {
            m_intDirection = 1; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 2 for SRSS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtHorizontalSRSS_Click(object sender, RoutedEventArgs e)
        {
            m_intDirection = 2; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 0 for column shear force
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMaxPileShearForces_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 0; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 1 for column bending moment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMaxPileBendingMoments_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 1; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 2 for column bending moment at pile base
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMaxPileBendingMomentsAtPileBase_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 2; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 3 for left abutment force
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMaxLeftAbutmentForces_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 3; updatePlot();
        }

        /// <summary>
        /// Behavior when the radio button is clicked: 4 for right abutment force
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtMaxRightAbutmentForces_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 4; updatePlot();
        }

        /// <summary>
        /// Behavior when the window is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Owner.Activate();
        }

    }
}
