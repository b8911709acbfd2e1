/*
 * Shows soil results held in an OpenSeesPLDoc on an OxyPlot chart, either as a response history at
 * one output point or as a peak-absolute profile over depth. The owner must set plDoc, and
 * mainWindow for report export, before the window loads, because Window_Loaded reads counts,
 * depths and locations from it to fill the distance and depth combo boxes. Each handler updates
 * one selection field (response type, direction, plane, distance or depth) and then calls
 * updatePlot. updatePlot picks a history array and a column index from those fields and rebuilds
 * the point list, the axis titles and the text table. When the profile box is ticked,
 * MaxResponseProfile builds peak tables once per load and updateProfilePlot draws from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using OxyPlot;
using System.ComponentModel;

namespace OpenSeesPL
{
    public partial class SoilResponseHistories : Window
    {
        // variables
        public string m_strData = "";
        /// <summary>
        /// Number of output steps. It sets the length of m_x and m_y and is the point count passed
        /// to createGNUPLOTeps.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Horizontal and vertical axis titles of the last response-history plot, handed to the
        /// report export.
        /// </summary>
        private string[] m_axisLabel;
        /// <summary>
        /// Set true only at the end of Window_Loaded. Handlers that return while it is false skip
        /// the events raised while the combos are being filled during loading.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Figure title built by updatePlot and used only by the report export.
        /// </summary>
        private string m_figTitle;

        /// <summary>
        /// Selected index into cboDepth. That list holds output nodes for types 0 to 3 and output
        /// elements for types 4 and up, so the same number means a node row or an element row
        /// depending on the type.
        /// </summary>
        private int m_intDepth;
        /// <summary>
        /// Depth index carried across response-type switches, so the selection survives the rebuild
        /// of the depth list whenever it is still in range.
        /// </summary>
        private int m_intPreviousDepth;
        /// <summary>
        /// Index of the selected cboDistance item, used directly as the distance row in history
        /// column indices and in the profile tables.
        /// </summary>
        private int m_intDistance;
        /// <summary>
        /// Plane index. 0 selects the first set of history arrays and plane 0 of the profile
        /// tables; any other value selects the arrays whose names end in 2 and plane 1.
        /// </summary>
        private int m_intLocation;
        /// <summary>
        /// Direction 0, 1 or 2. For types 0 and 1 it is longitudinal, transverse or vertical; for
        /// stress and strain it selects the xx/yy/zz or xy/yz/zx component.
        /// </summary>
        private int m_intSoilResponseDirection;
        /// <summary>
        /// Type codes: 0 acceleration, 1 displacement, 2 excess pore pressure, 3 its ratio, 4
        /// normal stress, 5 shear stress, 6 normal strain, 7 shear strain, 8 shear stress against
        /// shear strain, 9 shear stress against effective confinement.
        /// </summary>
        private int m_intSoilResponseType;
        /// <summary>
        /// m_x holds the horizontal-axis value of each step (time, step, strain or confinement)
        /// from the last response-history plot, and m_y holds the matching plotted response.
        /// </summary>
        private double[] m_x;
        private double[] m_y;

        // public variables
        public OpenSeesPLMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public OpenSeesPLDoc plDoc;

        // statistics maximum response profile
        public bool m_blProfileDataReady;
        /// <summary>
        /// Peak absolute tables indexed [plane, distance, depth, component], filled by
        /// MaxResponseProfile and read by updateProfilePlot. Acceleration is stored in g with
        /// components longitudinal, transverse, vertical.
        /// </summary>
        public double[,,,] m_dbMaxAccProf;
        public double[,,,] m_dbMaxDispProf;
        /// <summary>
        /// Pore pressure tables have no component dimension because these quantities are scalars.
        /// </summary>
        public double[,,] m_dbMaxEPPProf;
        public double[,,] m_dbMaxEPPRatioProf;
        /// <summary>
        /// Strain in percent and stress, both ordered xx, yy, zz, xy, yz, zx, so normal components
        /// sit at the direction index and shear components at direction + 3.
        /// </summary>
        public double[,,,] m_dbMaxStrainProf;
        public double[,,,] m_dbMaxStressProf;

        /// <summary>
        /// plDoc can only be assigned after construction, so the constructor sets defaults and
        /// chart styling only and leaves every document read to Window_Loaded.
        /// </summary>
        public SoilResponseHistories()
        {
            InitializeComponent();
            m_intSoilResponseType = 0;
            m_intSoilResponseDirection = 0;
            m_intLocation = 0;
            m_intDistance = 0;
            m_intDepth = 0;
            m_intPreviousDepth = 0;
            m_blLoaded = false;

            // The initial six-point series and titles give the bound chart data before the
            // document is read; updatePlot replaces both on each call.
            oxyPlotData = new OxyPlotData();
            Points = new List<DataPoint>
            {
            new DataPoint(0.0, 4.0),
            new DataPoint(10.0, 13.0),
            new DataPoint(20.0, 15.0),
            new DataPoint(30.0, 16.0),
            new DataPoint(40.0, 12.0),
            new DataPoint(50.0, 12.0)
            };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // XAML bindings follow oxyPlotData from here on; later code swaps oxyPlotData.Points
            // and titles, never the DataContext itself.
            this.DataContext = oxyPlotData;

            // Initialize Display
            Line1.Color = Colors.Red;
            Line1.Width = 3;

            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12.0;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14.0;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15.0;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1.0;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.None;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12.0;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14.0;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15.0;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1.0;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.None;

            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;

        }

        // Property
        public IList<DataPoint> Points { get; private set; }


        /// <summary>
        /// Order matters here. The distance and depth lists must be filled before updatePlot reads
        /// cboDepth.Items[SelectedIndex] for the figure title, and m_blLoaded is set last so
        /// SelectionChanged events from these fills are ignored.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Resetting the flag makes the first profile request rebuild the peak tables from the
            // document currently loaded.
            m_blProfileDataReady = false;

            // Shear-beam analyses collapse the plane group, so m_intLocation stays 0 and only the
            // first set of arrays is used.
            if (plDoc.m_blShearBeamAnalysis)
            {
                grpLocation.Visibility = Visibility.Hidden;
                grpLocation.Visibility = Visibility.Collapsed;
            }

            // The buffers are sized to m_intNumOutStepsActual, the same bound updatePlot loops
            // over, so every step has a slot.
            m_N = plDoc.m_intNumOutStepsActual;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            m_intLocation = 0;
            ShowLocations();

            cboDistance.SelectedIndex = 0;
            m_intDistance = 0;

            // Depths and distances are only labelled in m or ft; the values are not converted. The
            // "g4" format keeps four significant digits, so 12.3456 shows as "12.35 m".
            string strUnit = "m";
            if (plDoc.m_intUnit == 1) strUnit = "ft";
            cboDepth.Items.Clear();
            for (int i = 0; i < plDoc.m_intNumOutNodes; i++)
            {
                cboDepth.Items.Add(
                    string.Format("{0:g4} {1}", plDoc.m_dbOutNodeDepths[i], strUnit));
            }
            cboDepth.SelectedIndex = 0;
            m_intDepth = 0;
            m_intPreviousDepth = 0;
            updatePlot();

            // For FEAType 3 the title names the motion currently displayed; otherwise it names the
            // model file with ".opl" appended.
            if (plDoc.m_intFEAType == 3)
            {
                String str = string.Format("{0}", plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);
                Title = "Soil Response Time Histories - Motion: " + str;
            }
            else
            {
                Title = "Soil Response Time Histories - " + plDoc.m_strFileName + ".opl";
            }
            if (plDoc.m_intVersion == 0)
            {
                txtVersion.Text = string.Format("Edu Version {0}", plDoc.m_strVersion);
            }
            else
            {
                txtVersion.Text = string.Format("Version {0}", plDoc.m_strVersion);
            }
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the response-history view from the selection fields. It returns early when
        /// either index is -1, and when the profile box is ticked it hands off to
        /// updateProfilePlot, building the peak tables first if needed.
        /// </summary>
        private void updatePlot()
        {
            lblNA.Content = "";
            grpResponseHistoryPlot.Header = "Response Time History";

            if (m_intDistance < 0 || m_intDepth < 0)
            {
                return;
            }

            if (chkMaxResponseProfile.IsChecked == true)
            {
                if (m_blProfileDataReady == false)
                {
                    MaxResponseProfile();
                    m_blProfileDataReady = true;
                }
                updateProfilePlot();
                return;
            }

            // Acceleration is always labelled g because its values are divided by gravity below.
            // Displacement is labelled m or in, and stresses kPa or psf, by plDoc.m_intUnit.
            int nSoilResponseType = m_intSoilResponseType;
            int direction = m_intSoilResponseDirection;

            String strQuantity = "";
            String strUnit = "";
            if (nSoilResponseType == 0)
            {
                strQuantity = "Acceleration";
                strUnit = "(g)";
            }
            else if (nSoilResponseType == 1)
            {
                strQuantity = "Displacement";
                strUnit = "(m)";
                if (plDoc.m_intUnit == 1) strUnit = "(in)";
            }
            else if (nSoilResponseType == 2)
            {
                strQuantity = "Excess Pore Pressure";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 3)
            {
                strQuantity = "Excess Pore Pressure Ratio";
                strUnit = "";
            }
            else if (nSoilResponseType == 4)
            {
                strQuantity = "Normal Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 5)
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 6)
            {
                strQuantity = "Normal Strain";
                strUnit = " (%)";
                if (plDoc.m_intUnit == 1) strUnit = "(%)";
            }
            else if (nSoilResponseType == 7)
            {
                strQuantity = "Shear Strain";
                strUnit = "(%)";
                if (plDoc.m_intUnit == 1) strUnit = "(%)";
            }
            else if (nSoilResponseType == 8)  // Shear Stress v.s. Shear Strain 
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 9) // Shear Stress v.s. Effective Confinement
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }

            String strDir = "";
            // Pore pressure quantities are scalars, and types 8 and 9 already name both axes, so
            // these four types get no direction prefix.
            if (nSoilResponseType != 2 && nSoilResponseType != 3 && nSoilResponseType != 8 && nSoilResponseType != 9)
            {
                if (direction == 0)
                {
                    strDir = "Longitudinal ";
                }
                else if (direction == 1)
                {
                    strDir = "Tranverse ";
                }
                else if (direction == 2)
                {
                    strDir = "Vertical ";
                }
            }

            String strUnitAll = String.Format("{0} {1}", strQuantity, strUnit);

            String strtimetitle = "Time (sec)";

            // FEAType 0 results are labelled by step instead of time. Types 8 and 9 then replace
            // the time axis with shear strain or effective confinement.
            if (plDoc.m_intFEAType == 0)
                strtimetitle = "Step";

            if (nSoilResponseType == 8)
                strtimetitle = "Shear Strain (%)";
            else if (nSoilResponseType == 9)
            {
                strtimetitle = "Effective Confinement (kPa)";
                if (plDoc.m_intUnit == 1)
                    strtimetitle = "Effective Confinement (psf)";
            }
            oxyPlotData.XTitle = strtimetitle;
            oxyPlotData.YTitle = strUnitAll;

            m_axisLabel[0] = strtimetitle;
            m_axisLabel[1] = strUnitAll;
            // The title reads the selected depth text, so it reads, for example, "Longitudinal
            // Acceleration Response Time History at Depth of 5 m".
            m_figTitle = strDir + strQuantity + " Response Time History at Depth of " + cboDepth.Items[cboDepth.SelectedIndex].ToString();

            int nIndex = 0;
            // Each output element stores 10 stress columns and 6 strain columns per step.
            // nIndex_Shear stays 0 unless the type is 8.
            int nIndex_Shear = 0, nIndex_Strs = 10, nIndex_Strain = 6;
            double x = 0, y = 0;
            // Resetting the internal axes drops earlier zoom and pan. Positions 0 to 1 restore the
            // normal Y direction after updateProfilePlot inverted it.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            YAxis.StartPosition = 0.0;
            YAxis.EndPosition = 1.0;
            Points = new List<DataPoint>();

            double[,] d = null;
            double[,] d2 = null;

            // A nodal column is distance × m_intNumOutNodes + depth, so distance 2 with 20 nodes
            // and depth 5 gives column 45. Element columns multiply the same kind of row index by
            // the record width: with 19 elements, distance 2 and depth 5, the stress block starts
            // at (38 + 5) × 10 = 430.
            if (m_intSoilResponseType <= 3)
            {
                nIndex = m_intDistance * plDoc.m_intNumOutNodes + m_intDepth;
            }
            else if (m_intSoilResponseType == 4 ||
                     m_intSoilResponseType == 5 ||
                     m_intSoilResponseType == 9)
            {
                nIndex = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * nIndex_Strs;
            }
            else if (m_intSoilResponseType == 6 ||
                     m_intSoilResponseType == 7)
            {
                nIndex = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * nIndex_Strain;
            }
            else if (m_intSoilResponseType == 8) // Shear Stress on horizontal plane v.s. Horizontal Shear Strain
            {
                // Type 8 needs two block starts: the stress block for the plotted shear stress and
                // the strain block for the horizontal shear-strain axis.
                nIndex = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * nIndex_Strs;
                nIndex_Shear = (m_intDistance * plDoc.m_intNumOutEles + m_intDepth) * nIndex_Strain;
            }

            // The plane selects which of the two array sets is read. d2 is filled only for type 8.
            if (m_intLocation == 0)
            {
                if (m_intSoilResponseType == 0)
                {
                    if (m_intSoilResponseDirection == 0) d = plDoc.m_dbAccHist;
                    else if (m_intSoilResponseDirection == 1) d = plDoc.m_dbTransAccHist;
                    else if (m_intSoilResponseDirection == 2) d = plDoc.m_dbVertAccHist;
                }
                else if (m_intSoilResponseType == 1)
                {
                    if (m_intSoilResponseDirection == 0) d = plDoc.m_dbHoriDispHist;
                    else if (m_intSoilResponseDirection == 1) d = plDoc.m_dbTransDispHist;
                    else if (m_intSoilResponseDirection == 2) d = plDoc.m_dbVertDispHist;
                }
                else if (m_intSoilResponseType == 2)
                {
                    d = plDoc.m_dbEppHist;
                }
                else if (m_intSoilResponseType == 3)
                {
                    d = plDoc.m_dbEppRatioHist;
                }
                else if (m_intSoilResponseType == 4 ||
                     m_intSoilResponseType == 5 ||
                     m_intSoilResponseType == 9)
                {
                    d = plDoc.m_dbStrsHist;
                }
                else if (m_intSoilResponseType == 6 ||
                     m_intSoilResponseType == 7)
                {
                    d = plDoc.m_dbStrainHist;
                }
                else if (m_intSoilResponseType == 8)  // Shear Stress v.s. Shear Strain
                {
                    d = plDoc.m_dbStrsHist;
                    d2 = plDoc.m_dbStrainHist;
                }
            }
            else
            {
                if (m_intSoilResponseType == 0)
                {
                    if (m_intSoilResponseDirection == 0) d = plDoc.m_dbAccHist2;
                    else if (m_intSoilResponseDirection == 1) d = plDoc.m_dbTransAccHist2;
                    else if (m_intSoilResponseDirection == 2) d = plDoc.m_dbVertAccHist2;
                }
                else if (m_intSoilResponseType == 1)
                {
                    if (m_intSoilResponseDirection == 0) d = plDoc.m_dbHoriDispHist2;
                    else if (m_intSoilResponseDirection == 1) d = plDoc.m_dbTransDispHist2;
                    else if (m_intSoilResponseDirection == 2) d = plDoc.m_dbVertDispHist2;
                }
                else if (m_intSoilResponseType == 2)
                {
                    d = plDoc.m_dbEppHist2;
                }
                else if (m_intSoilResponseType == 3)
                {
                    d = plDoc.m_dbEppRatioHist2;
                }
                else if (m_intSoilResponseType == 4 ||
                     m_intSoilResponseType == 5 ||
                     m_intSoilResponseType == 9)
                {
                    d = plDoc.m_dbStrsHist2;
                }
                else if (m_intSoilResponseType == 6 ||
                     m_intSoilResponseType == 7)
                {
                    d = plDoc.m_dbStrainHist2;
                }
                else if (m_intSoilResponseType == 8)  // Shear Stress v.s. Shear Strain
                {
                    d = plDoc.m_dbStrsHist2;
                    d2 = plDoc.m_dbStrainHist2;
                }
            }

            m_strData = "";
            // Inside this loop y holds the horizontal-axis value and x the response. DataPoint(y,
            // x) keeps that order, and m_x and m_y receive y and x respectively.
            for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
            {
                // For type 8 the horizontal axis is shear strain at strain offset 3 + direction,
                // scaled to percent. Type 9 uses stress column 2 as the confinement axis, and
                // every other type uses the time history.
                if (m_intSoilResponseType == 8) // Shear Stress v.s. Shear Strain 
                {
                    y = d2[k, nIndex_Shear + 3 + m_intSoilResponseDirection] * 100; // Horizontal Shear Strain
                }
                else if (m_intSoilResponseType == 9)
                {
                    y = d[k, nIndex + 2];
                }
                else
                {
                    y = plDoc.m_dbTimeHist[k];
                }

                // Strain offsets are 0 to 2 for normal and 3 to 5 for shear, multiplied by 100 for
                // percent. Normal stress sits at offsets 5 to 7, and shear direction 0, 1, 2 reads
                // stress columns 9, 4, 1, the same mapping stressComp uses in MaxResponseProfile.
                if (m_intSoilResponseType == 6)
                {
                    x = d[k, nIndex + m_intSoilResponseDirection]*100;
                }
                else if (m_intSoilResponseType == 7)
                {
                    x = d[k, nIndex + 3 + m_intSoilResponseDirection]*100;
                }
                else if (m_intSoilResponseType == 4)
                {
                    x = d[k, nIndex + 5 + m_intSoilResponseDirection];
                }
                else if (m_intSoilResponseType == 5 || m_intSoilResponseType == 8 || m_intSoilResponseType == 9)
                {
                    if (m_intSoilResponseDirection == 0) x = d[k, nIndex + 9];
                    else if (m_intSoilResponseDirection == 1) x = d[k, nIndex + 4];
                    else if (m_intSoilResponseDirection == 2) x = d[k, nIndex + 1];
                }
                else if (m_intSoilResponseType >= 0 && m_intSoilResponseType <= 3)
                {
                    x = d[k, nIndex];
                    if (m_intSoilResponseType == 0)
                    {
                        // Divides by gravitational acceleration in in/s² (386.4) or m/s² (9.81) to
                        // express the value in g, so 4.905 m/s² becomes 0.5 g.
                        if (plDoc.m_intUnit == 1) x = x / 386.4;
                        else x = x / 9.81;
                    }
                }

                Points.Add(new DataPoint(y, x));
                m_x[k] = y;
                m_y[k] = x;

                // Each row is the horizontal value and the response in g6 format, separated by two
                // spaces and ended by CRLF; btnViewData_Click shows this text.
                m_strData += String.Format("{0:g6}  {1:g6}\r\n", y, x);
            }

            // Assigning the new list to oxyPlotData switches the chart to the fresh series.
            oxyPlotData.Points = Points;
        }

        /// <summary>
        /// Maps the button caption to a type by substring. RATIO is tested before PORE, and the
        /// "VS." phrases before SHEAR STRESS and SHEAR STRAIN, because a caption holding both
        /// phrases would otherwise match the broader test first. A caption that matches nothing
        /// leaves the type unchanged.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false) return;

            string strText;
            string strUnit = "m";
            if (plDoc.m_intUnit == 1) strUnit = "ft";
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                strText = rbt.Content.ToString().ToUpper();
                if (strText.IndexOf("ACC") != -1)
                {
                    m_intSoilResponseType = 0;
                }
                else if (strText.IndexOf("DISP") != -1)
                {
                    m_intSoilResponseType = 1;
                }
                else if (strText.IndexOf("RATIO") != -1)
                {
                    m_intSoilResponseType = 3;
                }
                else if (strText.IndexOf("PORE") != -1)
                {
                    m_intSoilResponseType = 2;
                }
                else if (strText.IndexOf("VS. SHEAR STRAIN") != -1)
                {
                    m_intSoilResponseType = 8;
                }
                else if (strText.IndexOf("VS. EFFECTIVE CONFINEMENT") != -1)
                {
                    m_intSoilResponseType = 9;
                }
                else if (strText.IndexOf("NORMAL STRESS") != -1)
                {
                    m_intSoilResponseType = 4;
                }
                else if (strText.IndexOf("SHEAR STRESS") != -1)
                {
                    m_intSoilResponseType = 5;
                }
                else if (strText.IndexOf("NORMAL STRAIN") != -1)
                {
                    m_intSoilResponseType = 6;
                }
                else if (strText.IndexOf("SHEAR STRAIN") != -1)
                {
                    m_intSoilResponseType = 7;
                }

                // Direction buttons are relabelled for the type, and the group is disabled for the
                // scalar pore pressure types. Types 5, 7, 8 and 9 force direction 2 (zx), which
                // for types 8 and 9 means stress column 1 and strain offset 5.
                grpDirection.IsEnabled = true;
                if (m_intSoilResponseType <= 3)
                {
                    rbtLongitudinal.Content = "Longitudinal";
                    rbtTranverse.Content = "Transverse";
                    rbtVertical.Content = "Vertical";
                    if (m_intSoilResponseType == 2 || m_intSoilResponseType == 3)
                    {
                        grpDirection.IsEnabled = false;
                    }
                }
                else if (m_intSoilResponseType == 4 || m_intSoilResponseType == 6)
                {
                    rbtLongitudinal.Content = "xx";
                    rbtTranverse.Content = "yy";
                    rbtVertical.Content = "zz";
                }
                else if (m_intSoilResponseType == 5 || m_intSoilResponseType >= 7)
                {
                    rbtLongitudinal.Content = "xy";
                    rbtTranverse.Content = "yz";
                    rbtVertical.Content = "zx";

                    rbtVertical.IsChecked = true;
                    m_intSoilResponseDirection = 2;
                }

                // The depth list is rebuilt from nodes or elements. The previous index is kept if
                // it fits the new count; otherwise the last entry is chosen, so a previous 20 with
                // 19 elements selects 18.
                if (m_intSoilResponseType <= 3)
                {
                    cboDepth.Items.Clear();
                    for (int i = 0; i < plDoc.m_intNumOutNodes; i++)
                    {
                        cboDepth.Items.Add(
                            string.Format("{0:g4} {1}", plDoc.m_dbOutNodeDepths[i], strUnit));
                    }
                    if (m_intPreviousDepth < plDoc.m_intNumOutNodes && m_intPreviousDepth >= 0) cboDepth.SelectedIndex = m_intPreviousDepth;
                    else cboDepth.SelectedIndex = cboDepth.Items.Count - 1;
                    m_intDepth = cboDepth.SelectedIndex;
                    m_intPreviousDepth = m_intDepth;
                }
                else
                {
                    cboDepth.Items.Clear();
                    for (int i = 0; i < plDoc.m_intNumOutEles; i++)
                    {
                        cboDepth.Items.Add(
                            string.Format("{0:g4} {1}", plDoc.m_dbOutEleDepths[i], strUnit));
                    }
                    if (m_intPreviousDepth < plDoc.m_intNumOutEles && m_intPreviousDepth >= 0) cboDepth.SelectedIndex = m_intPreviousDepth;
                    else cboDepth.SelectedIndex = cboDepth.Items.Count - 1;
                    m_intDepth = cboDepth.SelectedIndex;
                    m_intPreviousDepth = m_intDepth;
                }

                updatePlot();
            }
        }

        /// <summary>
        /// Only the LONG, TRAN and VERT captions match here. When the buttons show component
        /// captions such as xx or xy, nothing matches and the direction is unchanged, so the Click
        /// handlers below set it directly; the plot is redrawn either way.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false) return;

            string strText;
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                strText = rbt.Content.ToString().ToUpper();
                if (strText.IndexOf("LONG") != -1)
                {
                    m_intSoilResponseDirection = 0;
                }
                else if (strText.IndexOf("TRAN") != -1)
                {
                    m_intSoilResponseDirection = 1;
                }
                else if (strText.IndexOf("VERT") != -1)
                {
                    m_intSoilResponseDirection = 2;
                }

                updatePlot();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the document's flag that records this window as open.
            plDoc.m_blOutputSoilResponseHistoryOpened = false;
        }

        private void cboDistance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index becomes the distance row directly; updatePlot returns early if it
            // is -1.
            if (m_blLoaded == false) return;

            m_intDistance = cboDistance.SelectedIndex;

            updatePlot();
        }

        private void cboDepth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Also ignores the -1 index raised when Items.Clear empties the list during a rebuild.
            if (m_blLoaded == false || cboDepth.SelectedIndex < 0) return;

            m_intDepth = cboDepth.SelectedIndex;
            m_intPreviousDepth = m_intDepth;

            updatePlot();
        }

        /// <summary>
        /// Choosing a plane rebuilds the distance list for that plane, returns to its first entry
        /// (the origin) and redraws.
        /// </summary>
        private void rbtLongitudinalPlane_Click(object sender, RoutedEventArgs e)
        {
            m_intLocation = 0;

            ShowLocations();

            cboDistance.SelectedIndex = 0;
            m_intDistance = 0;

            updatePlot();
        }

        private void rbtTranversePlane_Click(object sender, RoutedEventArgs e)
        {
            m_intLocation = 1;

            ShowLocations();

            cboDistance.SelectedIndex = 0;
            m_intDistance = 0;

            updatePlot();
        }

        /// <summary>
        /// The first item is always the origin "0 m" or "0 ft", and the loop starts at 1. Negative
        /// locations are skipped on plane 1 whenever m_intMeshScale is nonzero, and on plane 0 only
        /// when it is 2. When N is 1 or less, only the origin appears.
        /// </summary>
        private void ShowLocations()
        {
            int N;
            double[] locations = null;
            if (m_intLocation == 0)
            {
                N = plDoc.m_intNumOutLocations;
                locations = plDoc.m_dbLocations;
            }
            else
            {
                N = plDoc.m_intNumOutLocations2;
                locations = plDoc.m_dbLocations2;
            }
            string strUnit = "m";
            if (plDoc.m_intUnit == 1) strUnit = "ft";
            string strLocOri = string.Format("0 {0}", strUnit);
            cboDistance.Items.Clear();
            cboDistance.Items.Add(strLocOri);
            for (int i = 1; i < N; i++)
            {
                if (m_intLocation == 1 && plDoc.m_intMeshScale != 0 && locations[i] < 0) continue;
                if (m_intLocation == 0 && plDoc.m_intMeshScale == 2 && locations[i] < 0) continue;

                cboDistance.Items.Add(
                    string.Format("{0:g4} {1}", locations[i], strUnit));
            }
        }

        /// <summary>
        /// Sets the direction by position rather than caption, so it also works while the buttons
        /// show component captions.
        /// </summary>
        private void rbtLongitudinal_Click(object sender, RoutedEventArgs e)
        {
            m_intSoilResponseDirection = 0;
            updatePlot();
        }

        private void rbtTranverse_Click(object sender, RoutedEventArgs e)
        {
            m_intSoilResponseDirection = 1;
            updatePlot();
        }

        private void rbtVertical_Click(object sender, RoutedEventArgs e)
        {
            m_intSoilResponseDirection = 2;
            updatePlot();
        }

        /// <summary>
        /// Opens a modal viewer on the last text table. In profile mode the rows hold value and
        /// depth.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData oView = new ViewData();
            oView.Owner = this;
            oView.m_strData = m_strData;
            oView.ShowDialog();
        }

        /// <summary>
        /// Needs an open report session: a path, m_oWord and m_oDoc. Current directory is switched
        /// to the folder built from the model folder, file name and suffix around createGNUPLOTeps,
        /// then set to the model folder.
        /// </summary>
        private void btnAddtoReport_Click(object sender, RoutedEventArgs e)
        {
            if (plDoc.m_strReportFileFullPath.Length == 0 || plDoc.m_oWord == null || plDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string strFigDir = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            System.IO.Directory.SetCurrentDirectory(strFigDir);

            // The export uses m_x, m_y, m_axisLabel and m_figTitle, which only updatePlot writes,
            // so in profile mode the exported figure is the last response history.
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

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Brings the owner window forward as this one closes.
            Owner.Activate();
        }

        private void chkMaxResponseProfile_Click(object sender, RoutedEventArgs e)
        {
            // The peak tables are built only on the first tick after loading.
            if (chkMaxResponseProfile.IsChecked == true)
            {
                if (m_blProfileDataReady == false)
                {
                    MaxResponseProfile();
                    m_blProfileDataReady = true;
                }
                updateProfilePlot();
            }
            else
            {
                updatePlot();
            }
            // grpElevation is disabled while the profile is shown, since the profile plots every
            // depth.
            grpElevation.IsEnabled = !chkMaxResponseProfile.IsChecked.Value;
        }

        /// <summary>
        /// For both planes (cc 0 and 1), each distance row n and each depth m, scans every step for
        /// the peak absolute value. The peak starts from step 0 and stays 0 if there are no steps;
        /// values -0.3, 0.2, -0.5 give 0.5. Table sizes come from m_OutNodes and m_intOutEles,
        /// while column strides use m_intNumOutNodes and m_intNumOutEles as in updatePlot.
        /// </summary>
        private void MaxResponseProfile()
        {
            int N = plDoc.m_OutNodes.GetLength(0);
            int M = plDoc.m_OutNodes.GetLength(1);
            int N2 = plDoc.m_intOutEles.GetLength(0);
            int M2 = plDoc.m_intOutEles.GetLength(1);
            m_dbMaxAccProf = new double[2, N, M, 3];
            m_dbMaxDispProf = new double[2, N, M, 3];
            m_dbMaxEPPProf = new double[2, N, M];
            m_dbMaxEPPRatioProf = new double[2, N, M];
            m_dbMaxStrainProf = new double[2, N2, M2, 6];
            m_dbMaxStressProf = new double[2, N2, M2, 6];

            double dd = 0;
            double dd2 = 0;
            int nIndex;
            int n_str = 6;
            int n_stress = 10;
            for (int cc = 0; cc < 2; cc++)
            {
                for (int n = 0; n < N; n++)
                {
                    for (int m = 0; m < M; m++)
                    {
                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            // For cc 1 the first-set value is read and then replaced by the
                            // second-set value.
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbAccHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbAccHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        // Conversion to g happens once on the peak, using the same constants as
                        // updatePlot.
                        if (plDoc.m_intUnit == 1) dd2 = dd2 / 386.4;
                        else dd2 = dd2 / 9.81;
                        m_dbMaxAccProf[cc, n, m, 0] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbTransAccHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbTransAccHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        if (plDoc.m_intUnit == 1) dd2 = dd2 / 386.4;
                        else dd2 = dd2 / 9.81;
                        m_dbMaxAccProf[cc, n, m, 1] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbVertAccHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbVertAccHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        if (plDoc.m_intUnit == 1) dd2 = dd2 / 386.4;
                        else dd2 = dd2 / 9.81;
                        m_dbMaxAccProf[cc, n, m, 2] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbHoriDispHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbHoriDispHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        m_dbMaxDispProf[cc, n, m, 0] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbTransDispHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbTransDispHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        m_dbMaxDispProf[cc, n, m, 1] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbVertDispHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbVertDispHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        m_dbMaxDispProf[cc, n, m, 2] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbEppHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbEppHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        m_dbMaxEPPProf[cc, n, m] = dd2;

                        dd2 = 0;
                        for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                        {
                            nIndex = n * plDoc.m_intNumOutNodes + m;
                            dd = Math.Abs(plDoc.m_dbEppRatioHist[k, nIndex]);
                            if (cc == 1) dd = Math.Abs(plDoc.m_dbEppRatioHist2[k, nIndex]);

                            if (k == 0) dd2 = dd;
                            else if (dd2 < dd) dd2 = dd;
                        }
                        m_dbMaxEPPRatioProf[cc, n, m] = dd2;
                    }
                }
            }

            // stress record positions of xx, yy, zz, xy, yz, zx
            int[] stressComp = new int[] { 5, 6, 7, 9, 4, 1 };
            // Strain records are 6 wide and already in xx to zx order, so iComp is the column
            // offset. Stress records are 10 wide and read through stressComp, so both tables share
            // the component order used by updateProfilePlot.
            for (int cc = 0; cc < 2; cc++)
            {
                for (int n = 0; n < N2; n++)
                {
                    for (int m = 0; m < M2; m++)
                    {
                        for (int iComp = 0; iComp < 6; iComp++)
                        {
                            dd2 = 0;
                            for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                            {
                                nIndex = (n * plDoc.m_intNumOutEles + m) * n_str;
                                // Strain is scaled to percent before comparison, so the stored
                                // peaks are in percent.
                                dd = Math.Abs(plDoc.m_dbStrainHist[k, nIndex + iComp])*100;
                                if (cc == 1) dd = Math.Abs(plDoc.m_dbStrainHist2[k, nIndex+ iComp])*100;

                                if (k == 0) dd2 = dd;
                                else if (dd2 < dd) dd2 = dd;
                            }
                            m_dbMaxStrainProf[cc, n, m, iComp] = dd2;

                            dd2 = 0;
                            for (int k = 0; k < plDoc.m_intNumOutStepsActual; k++)
                            {
                                nIndex = (n * plDoc.m_intNumOutEles + m) * n_stress;
                                dd = Math.Abs(plDoc.m_dbStrsHist[k, nIndex + stressComp[iComp]]);
                                if (cc == 1) dd = Math.Abs(plDoc.m_dbStrsHist2[k, nIndex + stressComp[iComp]]);

                                if (k == 0) dd2 = dd;
                                else if (dd2 < dd) dd2 = dd;
                            }
                            m_dbMaxStressProf[cc, n, m, iComp] = dd2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plots peak value against depth, with value on X and depth on Y. The Y axis is inverted
        /// (start 1, end 0) so depth increases downward. m_intLocation picks the plane and
        /// m_intDistance the row; m_intDepth only feeds the guard. Types 8 and 9 show "(Not
        /// Applicable)" with an empty series.
        /// </summary>
        private void updateProfilePlot()
        {
            lblNA.Content = "";
            grpResponseHistoryPlot.Header = "Response Profile";

            if (m_intDistance < 0 || m_intDepth < 0)
            {
                return;
            }

            int nSoilResponseType = m_intSoilResponseType;

            String strQuantity = "";
            String strUnit = "";
            if (nSoilResponseType == 0)
            {
                strQuantity = "Acceleration";
                strUnit = "(g)";
            }
            else if (nSoilResponseType == 1)
            {
                strQuantity = "Displacement";
                strUnit = "(m)";
                if (plDoc.m_intUnit == 1) strUnit = "(in)";
            }
            else if (nSoilResponseType == 2)
            {
                strQuantity = "Excess Pore Pressure";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 3)
            {
                strQuantity = "Excess Pore Pressure Ratio";
                strUnit = "";
            }
            else if (nSoilResponseType == 4)
            {
                strQuantity = "Normal Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 5)
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 6)
            {
                strQuantity = "Normal Strain";
                strUnit = " (%)";
                if (plDoc.m_intUnit == 1) strUnit = "(%)";
            }
            else if (nSoilResponseType == 7)
            {
                strQuantity = "Shear Strain";
                strUnit = "(%)";
                if (plDoc.m_intUnit == 1) strUnit = "(%)";
            }
            else if (nSoilResponseType == 8)  // Shear Stress v.s. Shear Strain 
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }
            else if (nSoilResponseType == 9) // Shear Stress v.s. Effective Confinement
            {
                strQuantity = "Shear Stress";
                strUnit = "(kPa)";
                if (plDoc.m_intUnit == 1) strUnit = "(psf)";
            }

            String strQuantityAll = String.Format("{0} {1}", strQuantity, strUnit);

            String strDepthtitle = "Depth";

            oxyPlotData.XTitle = strQuantityAll;
            oxyPlotData.YTitle = strDepthtitle;

            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            YAxis.StartPosition = 1.0;
            YAxis.EndPosition = 0.0;
            Points = new List<DataPoint>();

            m_strData = "";

            double dd = 0;
            if (m_intSoilResponseType >= 0 && m_intSoilResponseType <= 3)
            {
                // Types 0 to 3 walk every output node depth. Each point pairs the peak with
                // m_dbOutNodeDepths[m].
                for (int m = 0; m < plDoc.m_intNumOutNodes; m++)
                {
                    double d = plDoc.m_dbOutNodeDepths[m];
                    // The direction index selects the component for acceleration and displacement;
                    // pore pressure tables have none.
                    if (m_intSoilResponseType == 0)
                    {
                        dd = m_dbMaxAccProf[m_intLocation, m_intDistance, m, m_intSoilResponseDirection];
                    }
                    else if (m_intSoilResponseType == 1)
                    {
                        dd = m_dbMaxDispProf[m_intLocation, m_intDistance, m, m_intSoilResponseDirection];
                    }
                    else if (m_intSoilResponseType == 2)
                    {
                        dd = m_dbMaxEPPProf[m_intLocation, m_intDistance, m];
                    }
                    else if (m_intSoilResponseType == 3)
                    {
                        dd = m_dbMaxEPPRatioProf[m_intLocation, m_intDistance, m];
                    }

                    Points.Add(new DataPoint(dd, d));
                    m_strData += String.Format("{0:g6}  {1:g6}\r\n", dd, d);
                }
            }
            else if (m_intSoilResponseType <= 7)
            {
                // Stress and strain walk every output element depth, using m_dbOutEleDepths.
                for (int n = 0; n < plDoc.m_intNumOutEles; n++)
                {
                    double d = plDoc.m_dbOutEleDepths[n];
                    if (m_intSoilResponseType == 4)
                    {
                        // Types 5 and 7 add 3 to reach the shear components. Direction 2 with type
                        // 5 reads index 5 (zx), which came from stress column 1.
                        dd = m_dbMaxStressProf[m_intLocation, m_intDistance, n, m_intSoilResponseDirection];
                    }
                    else if (m_intSoilResponseType == 5)
                    {
                        dd = m_dbMaxStressProf[m_intLocation, m_intDistance, n, m_intSoilResponseDirection + 3];
                    }
                    else if (m_intSoilResponseType == 6)
                    {
                        dd = m_dbMaxStrainProf[m_intLocation, m_intDistance, n, m_intSoilResponseDirection];
                    }
                    if (m_intSoilResponseType == 7)
                    {
                        dd = m_dbMaxStrainProf[m_intLocation, m_intDistance, n, m_intSoilResponseDirection + 3];
                    }
                    Points.Add(new DataPoint(dd, d));
                    // Rows are written as value then depth, the reverse of the depth-first order
                    // in the profile tables.
                    m_strData += String.Format("{0:g6}  {1:g6}\r\n", dd, d);
                }
            }
            else
            {
                lblNA.Content = "(Not Applicable)";
            }

            oxyPlotData.Points = Points;
        }
    }
}
