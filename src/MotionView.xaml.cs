/*
 * Shows the three acceleration components of one input ground motion in three plots, one per
 * direction. The caller sets groundMotions, the motion number, the folder, the point count and the
 * time step before the window loads. On load the folder's component files are found, and each is
 * read into a list of time-acceleration points. Each list is handed to the data object bound to
 * its plot group. A missing component or an unreadable file closes the window.
 */
using System;
using System.Windows;
using System.IO;
using System.Collections.Generic;
using OxyPlot;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for MotionView.xaml
    /// </summary>
    public partial class MotionView : Window
    {
        public OpenSeesPLDoc plDoc;
        public GroundMotions groundMotions;
        /// <summary>
        /// Zero-based; the title shows it plus one, so motion 0 appears as Input Motion 1.
        /// </summary>
        public int m_intCurrMotionNum;
        /// <summary>
        /// Number of lines read from each component file; a file with fewer lines fails to load.
        /// </summary>
        public int m_intNumPoints;
        /// <summary>
        /// Seconds between points; the first point is plotted at this time, not at zero.
        /// </summary>
        public double m_dbTimeStep;
        public string m_strMotionFolder;
        public OxyPlotData oxyPlotDataX;
        public OxyPlotData oxyPlotDataY;
        public OxyPlotData oxyPlotDataZ;

        public MotionView()
        {
            InitializeComponent();

            m_strMotionFolder = "";

            // Each direction gets its own data object as the DataContext of its group, so its
            // points can be replaced later without touching the other two plots.
            oxyPlotDataX = new OxyPlotData();
            oxyPlotDataX.Points = new List<DataPoint>();
            oxyPlotDataX.XTitle = "Time (sec)";
            oxyPlotDataX.YTitle = "Acceleration (g)";
            grpMotionX.DataContext = oxyPlotDataX;

            oxyPlotDataY = new OxyPlotData();
            oxyPlotDataY.Points = new List<DataPoint>();
            oxyPlotDataY.XTitle = "Time (sec)";
            oxyPlotDataY.YTitle = "Acceleration (g)";
            grpMotionY.DataContext = oxyPlotDataY;

            oxyPlotDataZ = new OxyPlotData();
            oxyPlotDataZ.Points = new List<DataPoint>();
            oxyPlotDataZ.XTitle = "Time (sec)";
            oxyPlotDataZ.YTitle = "Acceleration (g)";
            grpMotionZ.DataContext = oxyPlotDataZ;

            LineX.Color = System.Windows.Media.Colors.Red;
            LineY.Color = System.Windows.Media.Colors.Red;
            LineZ.Color = System.Windows.Media.Colors.Red;

            SetAxis(XAxisX);
            SetAxis(YAxisX);
            SetAxis(XAxisY);
            SetAxis(YAxisY);
            SetAxis(XAxisZ);
            SetAxis(YAxisZ);

            oxyModelX.PlotAreaBackground = System.Windows.Media.Brushes.White;
            oxyModelY.PlotAreaBackground = System.Windows.Media.Brushes.White;
            oxyModelZ.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        private void SetAxis(OxyPlot.Wpf.LinearAxis axis)
        {
            axis.Font = "Microsoft Sans Serif";
            axis.FontSize = 12;
            axis.FontWeight = System.Windows.FontWeights.Regular;
            axis.TitleFont = "Microsoft Sans Serif";
            axis.TitleColor = System.Windows.Media.Colors.Black;
            axis.TitleFontSize = 14;
            axis.TitleFontWeight = System.Windows.FontWeights.Regular;
            axis.AxisTitleDistance = 15;
            axis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            axis.MajorGridlineThickness = 1;
            axis.MajorGridlineStyle = LineStyle.Solid;
            axis.MinorGridlineStyle = LineStyle.Dot;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The title takes the text after the last backslash; with no backslash, LastIndexOf
            // gives -1 and the whole folder string is used.
            int n = m_strMotionFolder.LastIndexOf('\\');
            this.Title = string.Format("Input Motion {0:d}: {1}", m_intCurrMotionNum + 1, m_strMotionFolder.Substring(n + 1));

            string[] strMotionFiles = new string[3];
            // Entries 0, 1 and 2 of the returned names go to the X, Y and Z plots; if they can't
            // be found, nothing is shown and the window closes.
            if (groundMotions.FindMotionComponents(m_strMotionFolder, ref strMotionFiles) == false)
            {
                Close();
                return;
            }

            IList<DataPoint> points;
            points = ReadMotion(strMotionFiles[0]);
            if (points == null)
            {
                Close();
                return;
            }
            // Both axes are reset before the new points are set, so the plot rescales to this
            // record instead of keeping an earlier range.
            XAxisX.InternalAxis.Reset();
            YAxisX.InternalAxis.Reset();
            oxyPlotDataX.Points = points;

            points = ReadMotion(strMotionFiles[1]);
            if (points == null)
            {
                Close();
                return;
            }
            XAxisY.InternalAxis.Reset();
            YAxisY.InternalAxis.Reset();
            oxyPlotDataY.Points = points;

            points = ReadMotion(strMotionFiles[2]);
            if (points == null)
            {
                Close();
                return;
            }
            XAxisZ.InternalAxis.Reset();
            YAxisZ.InternalAxis.Reset();
            oxyPlotDataZ.Points = points;
        }

        // One acceleration value (g) per line; point i is at time (i + 1) * m_dbTimeStep,
        // as AnalysisEngine.CreateMotionFiles writes acc_time.txt for the same records.
        private IList<DataPoint> ReadMotion(string fileName)
        {
            string[] strLines = null;
            string str = "";
            int i;

            try
            {
                strLines = File.ReadAllLines(fileName);
            }
            catch (Exception ex)
            {
                str = String.Format("Error in reading file: '{0}'", ex);
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return null;
            }

            IList<DataPoint> points = new List<DataPoint>();
            for (i = 0; i < m_intNumPoints; i++)
            {
                double acc = 0;
                try
                {
                    acc = Convert.ToDouble(strLines[i]);
                }
                catch (Exception ex)
                {
                    str = String.Format("Error in reading file: '{0}': Line: {1:d}", ex, i + 1);
                    MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return null;
                }
                points.Add(new DataPoint((i + 1) * m_dbTimeStep, acc));
            }
            return points;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
