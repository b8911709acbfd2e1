/*
 * Editor for one direction of a ground-motion record, stored as text with one time and
 * acceleration pair per line, plus an OxyPlot chart of the parsed curve. The caller sets plDoc,
 * singleMotion and m_intDirection (0, 1 or 2 for the base, Y and Z fields), and Window_Loaded
 * copies the matching string into the text box and parses it. The text can be edited and replotted
 * with Refresh, or replaced by importing a file, which validates as it reads. OK reparses the text
 * and, only if that succeeds, writes the text and point count back to singleMotion. Every parse
 * fills the shared m_dbInputMotion buffer, which updatePlot turns into chart points.
 */
using System;
using System.Windows;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Annotations;
using OxyPlot.Axes;

namespace OpenSeesPL
{
    public partial class UShake : System.Windows.Window
    {
        public OpenSeesPLDoc plDoc;
        public int m_intDirection;
        public int m_intNumInputMotionPoints;
        private bool m_blLoaded;
        public string m_strUShake;
        /// <summary>
        /// Rows of time (column 0) and acceleration (column 1), allocated with 100000 rows on load
        /// and on import; m_intNumInputMotionPoints counts the rows filled from row 0.
        /// </summary>
        private double[,] m_dbInputMotion;
        public SingleMotion singleMotion;
        public OxyPlotData oxyPlotData;

        /// <summary>
        /// Rebuilt as a new list by updatePlot and handed to oxyPlotData, the window's DataContext,
        /// for the chart.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }

        public UShake()
        {
            InitializeComponent();

            m_strUShake = "";
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            this.Points = new List<DataPoint>();
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            this.DataContext = oxyPlotData;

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
            XAxis.MajorGridlineStyle = LineStyle.Solid;
            XAxis.MinorGridlineStyle = LineStyle.Dot;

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
            YAxis.MajorGridlineStyle = LineStyle.Solid;
            YAxis.MinorGridlineStyle = LineStyle.Dot;

            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, imported and replotted, but OK is disabled so
            // singleMotion is not updated.
            if (plDoc.m_blModelLocked == true)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }

            if (m_intDirection == 0)
            {
                m_strUShake = singleMotion.m_strUShake;
            }
            if (m_intDirection == 1)
            {
                m_strUShake = singleMotion.m_strUShakeY;
            }
            if (m_intDirection == 2)
            {
                m_strUShake = singleMotion.m_strUShakeZ;
            }

            oxyPlotData.XTitle = "Time (Sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            txtInputMotion.Text = m_strUShake;
            // The buffer must exist before procUShake runs, because it writes into it.
            int k = 100000;
            m_dbInputMotion = new double[k, 2];
            m_intNumInputMotionPoints = 0;

            // The result is ignored here: empty text leaves the chart without points, and a line
            // with fewer than two numbers shows a message.
            procUShake();
            
            m_blLoaded = true;
        }

        private void btnImportFromFile_Click(object sender, RoutedEventArgs e)
        {
            string filename;

            Microsoft.Win32.OpenFileDialog OpenFileDlg = new Microsoft.Win32.OpenFileDialog();
            OpenFileDlg.Filter = "";
            OpenFileDlg.FilterIndex = 2;
            OpenFileDlg.RestoreDirectory = true;

            int i;
            int k = 100000;
            // Resetting the buffer and count here makes the import write from row 0.
            m_dbInputMotion = new double[k, 2];
            m_intNumInputMotionPoints = 0;
            string line = "";
            string text = "";
            string[] words;
            string strMessage;

            bool? result = OpenFileDlg.ShowDialog();
            if (result == true)
            {
                // Wait is shown non-modally as a busy notice, so each exit path below closes it.
                Wait waiting = new Wait();
                waiting.Show();

                filename = OpenFileDlg.FileName;
                StreamReader sr;

                try
                {
                    sr = new StreamReader(filename);
                }
                catch (Exception ex)
                {
                    waiting.Close();
                    strMessage = string.Format(@"Error in reading file: '{0}'", ex);
                    MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return;
                }

                // The first line is handled apart because its time is the one later lines must
                // exceed; if it is blank, lineData stays 0 and every later time must be above 0.
                line = sr.ReadLine();
                line = line.Trim();
                double lineData = 0;
                double data = 0;
                i = 0;
                if (line.Length > 0)
                {
                    words = line.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
                    if (words.Count() < 2)
                    {
                        sr.Close();
                        waiting.Close();
                        strMessage = string.Format(@"Each line must have 2 numbers.");
                        MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                        return;
                    }
                    // text rebuilds the file contents from trimmed lines for the text box.
                    text = line;
                    lineData = Convert.ToDouble(words[0]);
                    data = lineData;
                    m_dbInputMotion[i, 0] = data;
                    m_dbInputMotion[i, 1] = Convert.ToDouble(words[1]);
                    m_intNumInputMotionPoints = m_intNumInputMotionPoints + 1;
                    i = i + 1;
                }

                while (!sr.EndOfStream)
                {
                    // A line break is added for every line read, blank ones included, so blank
                    // lines stay as empty lines in the text box.
                    text = text + "\r\n";

                    line = sr.ReadLine();
                    line = line.Trim();
                    if (line.Length > 0)
                    {
                        words = line.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
                        if (words.Count() < 2)
                        {
                            sr.Close();
                            waiting.Close();
                            strMessage = string.Format(@"Invalid file format! Each line must have 2 numbers.");
                            MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                            return;
                        }
                        data = Convert.ToDouble(words[0]);
                        // Times must strictly rise: after 0.01, a next time of 0.01 or 0.005
                        // rejects the file, and the text box and chart keep their previous
                        // content.
                        if (data <= lineData)
                        {
                            sr.Close();
                            waiting.Close();
                            strMessage = string.Format(@"Invalid file format! The first column (for Time) must be in ascending order.");
                            MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                            return;
                        }
                        lineData = data;
                        m_dbInputMotion[i, 0] = data;
                        m_dbInputMotion[i, 1] = Convert.ToDouble(words[1]);
                        m_intNumInputMotionPoints = m_intNumInputMotionPoints + 1;
                        i = i + 1;

                        text = text + line;
                    }
                }

                sr.Close();

                txtInputMotion.Text = text;
                waiting.Close();

                // The buffer is already filled, so the chart is rebuilt directly without reparsing
                // the text.
                updatePlot();
            }
        }

        private bool procUShake()
        {
            // Only the text box is parsed, so edits made after loading or importing are what
            // count.
            m_strUShake = txtInputMotion.Text.Trim();
            if (m_strUShake.Length <= 0)
            {
                return false;
            }

            // Splitting on a newline with an optional carriage return accepts both line-end
            // styles; tokens past the second are ignored, and unlike import no time ordering is
            // checked.
            string[] strUShakeLines = Regex.Split(m_strUShake, "\r?\n");
            string[] words;
            int i = 0;
            m_intNumInputMotionPoints = 0;
            foreach (string line in strUShakeLines)
            {
                words = line.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words.Length < 2)
                {
                    MessageBox.Show("Each line must have 2 numbers.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
                m_dbInputMotion[i, 0] = Convert.ToDouble(words[0]);
                m_dbInputMotion[i, 1] = Convert.ToDouble(words[1]);
                m_intNumInputMotionPoints = m_intNumInputMotionPoints + 1;
                i = i + 1;
            }

            // Text with no data lines returns false without a message, so OK then leaves the
            // dialog open.
            if (m_intNumInputMotionPoints > 0)
            {
                updatePlot();
            }
            else
            {
                return false;
            }

            return true;
        }

        private void updatePlot()
        {
            // Resetting the axes lets the view refit to the new data instead of keeping an earlier
            // zoom or pan.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            // A new list is assigned rather than clearing the old one, and oxyPlotData receives
            // the replacement.
            this.Points = new List<DataPoint>();
            int i;
            for (i = 0; i < m_intNumInputMotionPoints; i++)
            {
                Points.Add(new DataPoint(m_dbInputMotion[i, 0], m_dbInputMotion[i, 1]));
            }
            oxyPlotData.Points = Points;
        }

        private void btnRefreshCurve_Click(object sender, RoutedEventArgs e)
        {
            procUShake();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // procUShake replaces this at once with the trimmed text, which is what gets stored.
            m_strUShake = txtInputMotion.Text;

            bool blResult = procUShake();
            if (blResult == false)
            {
                return;
            }

            // Direction 0 writes the base fields, 1 the Y fields and 2 the Z fields; any other
            // value stores nothing but still closes.
            if (m_intDirection == 0)
            {
                singleMotion.m_intNumInputMotionPoints = m_intNumInputMotionPoints;
                singleMotion.m_strUShake = m_strUShake;
            }
            if (m_intDirection == 1)
            {
                singleMotion.m_intNumInputMotionPointsY = m_intNumInputMotionPoints;
                singleMotion.m_strUShakeY = m_strUShake;
            }
            if (m_intDirection == 2)
            {
                singleMotion.m_intNumInputMotionPointsZ = m_intNumInputMotionPoints;
                singleMotion.m_strUShakeZ = m_strUShake;
            }

            Close();
        }
    }
}
