using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using OxyPlot;

namespace OpenSeesPL
{
    public partial class PileResponseRelationships : Window
    {
        private readonly DispatcherTimer dispatcherTimer;

        private double[,] graData;
        private int m_N;
        private string[] m_axisLabel;
        private bool m_blLoaded;
        private bool m_blPlaying;
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        private int m_intCurrentStep;
        private int m_intElevationNo;
        public int m_intNumPileElesAboveSurface;

        private int m_intPileNo;
        private int m_intPileResponseDirection;
        private int m_intPileResponseType;
        public string m_strData = "";
        private string m_figTitle;

        private double[] m_x;
        private double[] m_y;
        public OpenSeesPLMainWindow mainWindow;

        public OxyPlotData oxyPlotData;
        public OpenSeesPLDoc plDoc;

        public PileResponseRelationships()
        {
            InitializeComponent();

            m_intPileResponseType = 0;
            m_intPileResponseDirection = 0;

            m_intPileNo = 0; // can't temporarily assign plDoc.m_intCurrentPileNo;
            m_intElevationNo = 0; // can't temporarily assign plDoc.m_intCurrentElevationNo;

            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;

            dispatcherTimer = new DispatcherTimer();
            m_intCurrentStep = 1; // can't assign here temporarily plDoc.m_intCurrentPileResponseRelationshipStep;
            m_blPlaying = false;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            Points = new List<DataPoint>
            {
                new DataPoint(0.0, 4),
                new DataPoint(10.0, 13),
                new DataPoint(20.0, 15),
                new DataPoint(30.0, 16),
                new DataPoint(40.0, 12),
                new DataPoint(50.0, 12)
            };

            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3;
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        public IList<DataPoint> Points { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            grpAnimation.Visibility = Visibility.Hidden;
            grpAnimation.Visibility = Visibility.Collapsed;

            m_intNumPileElesAboveSurface = plDoc.m_intNumPileElesAboveSurface;
            if (plDoc.m_dbPileHeightAboveSurface <= 0)
                m_intNumPileElesAboveSurface = 0;

            m_N = plDoc.m_intNumOutStepsActual;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            if (plDoc.m_intNumOutStepsActual < 2)
            {
                Line1.MarkerFill = Colors.Red;
                Line1.MarkerStroke = Colors.Red;
                Line1.MarkerType = MarkerType.Circle;
                Line1.MarkerSize = 5;
                Line1.StrokeThickness = 0; // don't connect the lines
            }

            int i;
            if (plDoc.m_blPileGroup)
            {
                cboPileNo.Items.Clear();
                for (i = 0; i < plDoc.m_intNumPilesInMesh; i++)
                    cboPileNo.Items.Add(string.Format("Pile {0:d}", i + 1));

                if (plDoc.m_intNumPilesInMesh > 1)
                    cboPileNo.Items.Add("Pile Group");

                cboPileNo.SelectedIndex = 0;
                m_intPileNo = 0;
            }
            else
            {
                grpPileNo.Visibility = Visibility.Hidden;
                grpPileNo.Visibility = Visibility.Collapsed;
            }

            cboPileNo.SelectedIndex = 0;

            UpdateElevationInfo(m_intPileNo);
            cboElevation.SelectedIndex = 0;


            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);


            sldCurrStep.Minimum = 0;
            if (plDoc.m_intNumOutStepsActual > 1)
                sldCurrStep.Maximum = plDoc.m_intNumOutStepsActual - 1;

            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 1000;
            sldSpeed.Value = 500;

            int ms = (int) sldSpeed.Value;

            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, ms);

            if (plDoc.m_intFEAType == 3)
            {
                // multi-motions
                string ss = string.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);
                Title = "Pile Response Relationships - Motion: " + ss;
            }
            else
                Title = "Pile Response Relationships - " + plDoc.m_strFileName + ".opl";

            if (plDoc.m_intVersion == 0)
                txtVersion.Text = string.Format("Edu Version {0}", plDoc.m_strVersion);
            else
                txtVersion.Text = string.Format("Version {0}", plDoc.m_strVersion);

            m_blLoaded = true;
        }

        private void updatePlot(int Type, int Direction, int PileNo, int ElevationNo)
        {
            string strResType = "";
            string strUnit = "";
            string strResTypeY = "";
            string strUnitY = "";
            if (Type == 0)
            {
                strResType = "Bending Moment";
                strUnit = "(kN-m)";
                if (plDoc.m_intUnit == 1)
                    strUnit = "(kip-in)";

                strResTypeY = "Curvature";
                strUnitY = "(rad)";
            }
            else if (Type == 1)
            {
                strResType = "Shear Force";
                if (Direction == 2)
                    strResType = "Axial Force";

                strUnit = "(kN)";
                if (plDoc.m_intUnit == 1)
                    strUnit = "(kips)"; // US Customatory Units.

                strResTypeY = "Displacement";
                strUnitY = "(m)";
                if (plDoc.m_intUnit == 1)
                    strUnitY = "(in)";
            }

            string strDirection = "";
            if (Direction == 0)
                strDirection = "Longitudinal";
            else if (Direction == 1)
                strDirection = "Tranverse";
            else if (Direction == 2)
                strDirection = "Vertical";

            string str = string.Format("{0} {1}", strResTypeY, strUnitY);
            string str3 = string.Format("{0} {1}", strResType, strUnit);
            oxyPlotData.XTitle = str;
            oxyPlotData.YTitle = str3;

            m_axisLabel[0] = str; // XTitle;
            m_axisLabel[1] = str3; // YTitle;

            if (plDoc.m_blPileGroup)
            {
                m_figTitle = strDirection + " " + strResType + " vs. " +
                                     strResTypeY + " at Elevation of " +
                                     cboElevation.Items[cboElevation.SelectedIndex] +
                                     " for " + cboPileNo.Items[cboPileNo.SelectedIndex];
            }
            else
            {
                m_figTitle = strDirection + " " + strResType + " vs. " +
                                     strResTypeY + " at Elevation of " +
                                     cboElevation.Items[cboElevation.SelectedIndex];

            }

            Points = new List<DataPoint>();

            int elevID;
            double val = 0;
            int intStoneWidth = 0;
            int i, j, k = 0;
            int offset = 6, offsetForce = 3, offsetForce2 = 9;
            int nd_idx = plDoc.m_intNumNodesEachPile - 1;
            double maxX = 0;
            double minX = 0;
            double maxY = 0;
            double minY = 0;
            double xValue = 0;

            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            elevID = plDoc.m_intNumNodesEachPile - 1 - ElevationNo;
            m_strData = "";
            double E, A;
            for (i = 0; i < plDoc.m_intNumOutStepsActual; i++)
            {
                xValue = plDoc.m_dbTimeHist[i];
                if (PileNo >= plDoc.m_intNumPilesInMesh) // Pile Group
                {
                    // sum all Piles
                    k = i;
                    j = elevID * offset;
                    xValue = plDoc.m_dbPileDisp[k, j + Direction];
                    val = 0;
                    int pileNum;
                    for (pileNum = 0; pileNum < plDoc.m_intNumPilesInMesh; pileNum++)
                    {
                        intStoneWidth = (pileNum * nd_idx + nd_idx - 1) * offsetForce2;
                        if (plDoc.m_intMeshScale == 1) // Conc
                        {
                            if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY)
                            {
                                val = val + 2 * plDoc.m_dbPileForce2[k, intStoneWidth + 1 + Direction * 3];
                            }
                            else
                            {
                                if (pileNum >= plDoc.m_intNumPilesX)
                                {
                                    val = val + 2 * plDoc.m_dbPileForce2[k, intStoneWidth + 1 + Direction*3];
                                }
                                else
                                {
                                    val = val + plDoc.m_dbPileForce2[k, intStoneWidth + 1 + Direction*3];
                                }
                            }
                        }
                        else // General
                        {
                            val = val + plDoc.m_dbPileForce2[k, intStoneWidth + 1 + Direction*3];
                        }
                    }
                }
                else // handle 1 Pile only
                {
                    j = (PileNo * plDoc.m_intNumNodesEachPile + elevID) * offset;
                    intStoneWidth = (PileNo * (plDoc.m_intNumNodesEachPile - 1) + elevID) * offsetForce2;
                    if (ElevationNo == 0) // 'get the value at top of the pile instead of the invisable node beneath
                        intStoneWidth = (PileNo * (plDoc.m_intNumPileNodesEachPile - 1) + plDoc.m_intNumNodesEachPile - 1 - 1) * offsetForce2;

                    if (Type == 0)
                    {
                        if (plDoc.m_blLinearPile)
                        {
                            E = plDoc.m_dbPileE * plDoc.m_dbPileIy * plDoc.m_dbPileCrackedIyFactor;
                            A = plDoc.m_dbPileE * plDoc.m_dbPileA * plDoc.m_dbPileCrackedAFactor;
                            if (Direction == 0)
                            {
                                val = plDoc.m_dbPileForce[i, intStoneWidth];
                                if (ElevationNo == 0)
                                    val = plDoc.m_dbPileForce2[i, intStoneWidth];

                                xValue = val/E;
                            }
                            else if (Direction == 1)
                            {
                                val = plDoc.m_dbPileForce[i, intStoneWidth + 3];
                                if (ElevationNo == 0)
                                    val = plDoc.m_dbPileForce2[i, intStoneWidth + 3];

                                xValue = val/E;
                            }
                            else if (Direction == 2)
                            {
                                val = plDoc.m_dbPileForce[i, intStoneWidth + 6];
                                if (ElevationNo == 0)
                                    val = plDoc.m_dbPileForce2[i, intStoneWidth + 6];

                                xValue = val/A;
                            }
                        }
                        else
                        {
                            k = (elevID + m_intNumPileElesAboveSurface*PileNo)*plDoc.m_intNumIntPointsPile;
                            if (ElevationNo == 0) // 'get the value at top of the pile instead of the invisable node beneath
                                k = m_intNumPileElesAboveSurface*(PileNo + 1)*plDoc.m_intNumIntPointsPile - 1;

                            xValue = plDoc.m_dbPileSectionDeformation[i, k*2 + Direction];
                            val = plDoc.m_dbPileSectionForce[i, k*2 + Direction];
                        }
                    }
                    else if (Type == 1)
                    {
                        if (Direction == 0)
                        {
                            xValue = plDoc.m_dbPileDisp[i, j];
                            val = plDoc.m_dbPileForce[i, intStoneWidth + 1];
                            if (ElevationNo == 0)
                                val = plDoc.m_dbPileForce2[i, intStoneWidth + 1];

                        }
                        else if (Direction == 1)
                        {
                            xValue = plDoc.m_dbPileDisp[i, j + 1];
                            val = plDoc.m_dbPileForce[i, intStoneWidth + 4];
                            if (ElevationNo == 0)
                                val = plDoc.m_dbPileForce2[i, intStoneWidth + 4];

                        }
                        else if (Direction == 2)
                        {
                            xValue = plDoc.m_dbPileDisp[i, j + 2];
                            val = plDoc.m_dbPileForce[i, intStoneWidth + 7];
                            if (ElevationNo == 0)
                                val = plDoc.m_dbPileForce2[i, intStoneWidth + 7];

                        }
                    }
                }

                Points.Add(new DataPoint(xValue, val));
                m_x[i] = xValue;
                m_y[i] = val;
                // data for pop up Data List Window
                m_strData += string.Format("{0:g}  {1:g}\r\n", xValue, val);

                // get Max & Min
                if (i == 1)
                {
                    maxX = xValue;
                    minX = xValue;
                    maxY = val;
                    minY = val;
                }
                else
                {
                    if (maxX < xValue)
                        maxX = xValue;

                    if (minX > xValue)
                        minX = xValue;

                    if (maxY < val)
                        maxY = val;

                    if (minY > val)
                        minY = val;
                }
            }

            oxyPlotData.Points = Points;

            // nice range
            double[] pp = new double[2];
            plDoc.niceRange(minX, maxX, 5, pp);
            minX = pp[0];
            maxX = pp[1];
            plDoc.niceRange(minY, maxY, 5, pp);
            minY = pp[0];
            maxY = pp[1];

            // data for updating plot
            m_dbMinX = minX;
            m_dbMaxX = maxX;
            m_dbMinY = minY;
            m_dbMaxY = maxY;
        }

        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;
            var rbt = sender as RadioButton;
            if (rbt != null)
            {
                string str = rbt.Content.ToString().ToUpper();
                if (str.IndexOf("MOMENT") != -1)
                    m_intPileResponseType = 0;
                else if (str.IndexOf("LOAD") != -1)
                    m_intPileResponseType = 1;

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;
            var rbt = sender as RadioButton;
            if (rbt != null)
            {
                rbtMomentCurvation.IsEnabled = true;

                string str = rbt.Content.ToString().ToUpper();
                if (str.IndexOf("LONG") != -1)
                    m_intPileResponseDirection = 0;
                else if (str.IndexOf("TRAN") != -1)
                    m_intPileResponseDirection = 1;
                else if (str.IndexOf("VERT") != -1)
                {
                    m_intPileResponseDirection = 2;
                    rbtLoadDisplacement.IsChecked = true;
                    m_intPileResponseType = 1;
                    rbtMomentCurvation.IsEnabled = false;
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;
            if (cboPileNo.SelectedIndex >= 0)
            {
                m_intPileNo = cboPileNo.SelectedIndex;

                rbtMomentCurvation.IsEnabled = true;
                cboElevation.IsEnabled = true;
                if (m_intPileNo >= plDoc.m_intNumPilesInMesh)
                {
                    rbtLoadDisplacement.IsChecked = true;
                    m_intPileResponseType = 1;
                    cboElevation.SelectedIndex = 0;
                    m_intElevationNo = cboElevation.SelectedIndex;
                    rbtMomentCurvation.IsEnabled = false;
                    cboElevation.IsEnabled = false;
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void UpdateElevationInfo(int PileNo)
        {
            string strUnit = "ft";
            if (plDoc.m_intUnit == 0)
                strUnit = "m";

            cboElevation.Items.Clear();
            for (int i = plDoc.m_intNumNodesEachPile - 1; i >= 0; i--)
            {
                double dbelev = (plDoc.m_dbPileNodeHeights[i] - plDoc.m_dbPileHeightBelowSurface);
                if (Math.Abs(dbelev) < 1E-6)
                    dbelev = 0; // to fix -0 issue: -0.0093587385*1.68330e-14

                string str = string.Format("{0:g4} {1}", dbelev, strUnit);
                cboElevation.Items.Add(str);
            }

            cboElevation.SelectedIndex = m_intElevationNo;
        }

        private void cboElevation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;
            if (cboElevation.SelectedIndex >= 0)
            {
                m_intElevationNo = cboElevation.SelectedIndex;
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            plDoc.m_blOutputPileResponseRelationshipOpened = false;
        }


        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_blPlaying)
            {
                m_blPlaying = false;
                enableControls(true);

                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
                return;
            }

            m_blPlaying = true;
            btnPlay.Content = "Stop";
            enableControls(false);

            int intPileResponseType = m_intPileResponseType;
            // save response data into arrays
            int intPileResponseDirection = m_intPileResponseDirection;
            int intPileNo = m_intPileNo;
            int intElevationNo = m_intElevationNo;
            int i, j, k, intStoneWidth;
            int offset = 6, offsetForce = 3, offsetForce2 = 9;
            int nd_idx = plDoc.m_intNumNodesEachPile - 1;
            double val = 0;
            double yValue = 0;
            int MM;
            int elevID = plDoc.m_intNumNodesEachPile - 1 - intElevationNo;
            graData = new double[plDoc.m_intNumOutStepsActual, 2];
            for (i = 1; i < plDoc.m_intNumOutStepsActual; i++)
            {
                val = plDoc.m_dbTimeHist[i];
                if (intPileNo >= plDoc.m_intNumPilesInMesh) // Pile Group
                {
                    // sum all Piles
                    k = i;
                    MM = elevID * offset;
                    val = plDoc.m_dbPileDisp[k, MM + intPileResponseDirection];
                    yValue = 0;
                    int pileNum;
                    for (pileNum = 0; pileNum < plDoc.m_intNumPilesInMesh; pileNum++)
                    {
                        MM = (pileNum * nd_idx + nd_idx - 1) * offsetForce2;
                        if (plDoc.m_intMeshScale == 1) // Conc
                        {
                            if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY)
                            {
                                yValue = yValue + 2 * plDoc.m_dbPileForce2[k, MM + 1 + intPileResponseDirection * 3];
                            }
                            else
                            {
                                if (pileNum >= plDoc.m_intNumPilesX)
                                {
                                    yValue = yValue + 2 * plDoc.m_dbPileForce2[k, MM + 1 + intPileResponseDirection*3];
                                }
                                else
                                {
                                    yValue = yValue + plDoc.m_dbPileForce2[k, MM + 1 + intPileResponseDirection * 3];
                                }
                            }
                        }
                        else // General
                        {
                            yValue = yValue + plDoc.m_dbPileForce2[k, MM + 1 + intPileResponseDirection*3];
                        }
                    }
                }
                else // handle 1 Pile only
                {
                    j = (intPileNo * plDoc.m_intNumNodesEachPile + elevID) * offset;
                    intStoneWidth = (intPileNo * (plDoc.m_intNumNodesEachPile - 1) + elevID) * offsetForce2;
                    if (intElevationNo == 0)
                        // 'get the value at top of the pile instead of the invisable node beneath
                        intStoneWidth = (intPileNo * (plDoc.m_intNumPileNodesEachPile - 1) + plDoc.m_intNumNodesEachPile - 1 - 1) * offsetForce2;

                    if (intPileResponseType == 0)
                    {
                        if (plDoc.m_blLinearPile)
                        {
                            double EI = plDoc.m_dbPileE*plDoc.m_dbPileIy*plDoc.m_dbPileCrackedIyFactor;
                            double EA = plDoc.m_dbPileE*plDoc.m_dbPileA*plDoc.m_dbPileCrackedAFactor;
                            if (intPileResponseDirection == 0)
                            {
                                yValue = plDoc.m_dbPileForce[i, intStoneWidth];
                                if (elevID == 0)
                                    yValue = plDoc.m_dbPileForce2[i, intStoneWidth];

                                val = yValue/EI;
                            }
                            else if (intPileResponseDirection == 1)
                            {
                                yValue = plDoc.m_dbPileForce[i, intStoneWidth + 3];
                                if (elevID == 0)
                                    yValue = plDoc.m_dbPileForce2[i, intStoneWidth + 3];

                                val = yValue/EI;
                            }
                            else if (intPileResponseDirection == 2)
                            {
                                yValue = plDoc.m_dbPileForce[i, intStoneWidth + 6];
                                if (elevID == 0)
                                    yValue = plDoc.m_dbPileForce2[i, intStoneWidth + 6];

                                val = yValue/EA;
                            }
                        }
                        else
                        {
                            k = (elevID + m_intNumPileElesAboveSurface*intPileNo)*plDoc.m_intNumIntPointsPile;
                            if (elevID == 0)
                                k = m_intNumPileElesAboveSurface*(intPileNo + 1)*plDoc.m_intNumIntPointsPile - 1;

                            val = plDoc.m_dbPileSectionDeformation[i, k*2 + intPileResponseDirection];
                            yValue = plDoc.m_dbPileSectionForce[i, k*2 + intPileResponseDirection];
                        }
                    }
                    else if (intPileResponseType == 1)
                    {
                        if (intPileResponseDirection == 0)
                        {
                            val = plDoc.m_dbPileDisp[i, j];
                            yValue = plDoc.m_dbPileForce[i, intStoneWidth + 1];
                            if (elevID == 0)
                                yValue = plDoc.m_dbPileForce2[i, intStoneWidth + 1];
                        }
                        else if (intPileResponseDirection == 1)
                        {
                            val = plDoc.m_dbPileDisp[i, j + 1];
                            yValue = plDoc.m_dbPileForce[i, intStoneWidth + 4];
                            if (elevID == 0)
                                yValue = plDoc.m_dbPileForce2[i, intStoneWidth + 4];
                        }
                        else if (intPileResponseDirection == 2)
                        {
                            val = plDoc.m_dbPileDisp[i, j + 2];
                            yValue = plDoc.m_dbPileForce[i, intStoneWidth + 7];
                            if (elevID == 0)
                                yValue = plDoc.m_dbPileForce2[i, intStoneWidth + 7];
                        }
                    }
                }
                graData[i - 1, 0] = val;
                graData[i - 1, 1] = yValue;
            }

            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (m_intCurrentStep > plDoc.m_intNumOutStepsActual - 1)
            {
                m_intCurrentStep = 1;
                dispatcherTimer.Stop();
                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);
            }
            m_intCurrentStep++;
            sldCurrStep.Value = m_intCurrentStep;
        }


        private void enableControls(bool enable)
        {
            grpType.IsEnabled = enable;
            grpDirection.IsEnabled = enable;
            grpPileNo.IsEnabled = enable;
            grpElevation.IsEnabled = enable;
        }

        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> newValue)
        {
            m_intCurrentStep = (int) sldCurrStep.Value;
        }

        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> newValue)
        {
            // linear interpolation of time interval in ms. reversed speed.
            double dbAlpha1 = (double) 1;
            double dbAlpha2 = (double) (200);
            double interpAlpha = (dbAlpha1 - dbAlpha2)/(sldSpeed.Maximum - sldSpeed.Minimum);
            double value = (sldSpeed.Value - sldSpeed.Minimum)*interpAlpha + dbAlpha2;

            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int) value);
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var ss = new ViewData();
            ss.Owner = this;
            ss.m_strData = m_strData;
            ss.ShowDialog();
        }

        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            string modelFolder = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            Directory.SetCurrentDirectory(modelFolder);
            if (mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle) == false)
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
            this.Owner.Activate();
        }
    }

#if DUPLICATE_COPY // out of the build: the fuller OxyPlotData is 02_OpenSeesPL/OxyPlotData.cs
    public class OxyPlotData
    {
        public OxyPlotData()
        {
        }

        public IList<DataPoint> Points { get; set; }
        public string XTitle { get; set; }
        public string YTitle { get; set; }
    }
#endif
}
