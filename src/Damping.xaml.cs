/*
 * Edits the Rayleigh damping settings held in advancedOptions, in one of two modes: the user gives
 * damping ratios at two frequencies and the dialog solves for the coefficients Am and Ak, or the
 * user gives Am and Ak and the dialog computes the ratios at those two frequencies. Window_Loaded
 * copies the stored values into private fields and text boxes, and each lost-focus event or
 * Recalculate click sends the current mode through findAmk or calc_r. Both of those validate the
 * input, update the fields and redraw the ratio-versus-frequency curve. OK runs the same check and
 * only then writes the text box values back. advancedOptions and plDoc must be assigned before the
 * window loads.
 */
namespace OpenSeesPL
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Windows.Media;

    public partial class Damping
    {
        /// <summary>
        /// Source and destination of the damping settings: read in Window_Loaded, written only by
        /// btnOK_Click after a successful recompute.
        /// </summary>
        public AdvancedOptions advancedOptions;
        /// <summary>
        /// Plot model bound as the window's DataContext; updatePlot replaces its Points list.
        /// </summary>
        public OxyPlotData oxyPlotData;
        /// <summary>
        /// Used only to read the model-lock flag that decides whether OK is enabled.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Working copies of the settings, kept in step with the text boxes: findAmk and calc_r
        /// overwrite them only after their validation passes, and updatePlot draws from m_dbAm and
        /// m_dbAk.
        /// </summary>
        private bool m_blByDampingRatios;
        private double m_dbAk;
        private double m_dbAm;
        private double m_dbDampingratio1;
        private double m_dbDampingratio2;
        private double m_dbFrequency1;
        private double m_dbFrequency2;
        private double m_dbPeriod1;
        private double m_dbPeriod2;

        public Damping()
        {
            InitializeComponent();

            // The initial points and time/acceleration titles show only until Window_Loaded sets
            // frequency/damping titles and calls updatePlot.
            oxyPlotData = new OxyPlotData();
            Points = new List<OxyPlot.DataPoint>
                         {
                             new OxyPlot.DataPoint(0, 4),
                             new OxyPlot.DataPoint(10, 13),
                             new OxyPlot.DataPoint(20, 15),
                             new OxyPlot.DataPoint(30, 16),
                             new OxyPlot.DataPoint(40, 12),
                             new OxyPlot.DataPoint(50, 12)
                         };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // Bindings in the XAML resolve against oxyPlotData, so Points and the axis titles come
            // from this object.
            DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3;

            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        public IList<OxyPlot.DataPoint> Points { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With a locked model the dialog can still be opened and recalculated, but nothing can
            // be saved because OK is the only path that writes to advancedOptions.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            m_blByDampingRatios = advancedOptions.m_blByDampingRatios;
            m_dbDampingratio1 = advancedOptions.m_dbDampingratio1;
            m_dbDampingratio2 = advancedOptions.m_dbDampingratio2;
            m_dbFrequency1 = advancedOptions.m_dbFrequency1;
            m_dbFrequency2 = advancedOptions.m_dbFrequency2;
            // Period is 1/frequency rounded to six significant digits by formatting with g6 and
            // parsing back, e.g. 3 Hz gives 0.333333 s.
            m_dbPeriod1 = Convert.ToDouble(string.Format("{0:g6}", 1 / m_dbFrequency1));
            m_dbPeriod2 = Convert.ToDouble(string.Format("{0:g6}", 1 / m_dbFrequency2));
            m_dbAm = advancedOptions.m_dbAm;
            m_dbAk = advancedOptions.m_dbAk;

            // Checking the radio button here sets the visible mode; the Click handlers are not
            // relied on, so m_blByDampingRatios is set directly above and enableControls is called
            // below.
            if (advancedOptions.m_blByDampingRatios)
            {
                rbtByDampingRatios.IsChecked = true;
            }
            else
            {
                rbtByDampingCoefficients.IsChecked = true;
            }
            txtDampingRatio1.Text = advancedOptions.m_dbDampingratio1.ToString();
            txtDampingRatio2.Text = advancedOptions.m_dbDampingratio2.ToString();
            txtFrequency1.Text = advancedOptions.m_dbFrequency1.ToString();
            txtFrequency2.Text = advancedOptions.m_dbFrequency2.ToString();
            txtPeriod1.Text = m_dbPeriod1.ToString();
            txtPeriod2.Text = m_dbPeriod2.ToString();
            txtAm.Text = advancedOptions.m_dbAm.ToString();
            txtAk.Text = advancedOptions.m_dbAk.ToString();

            enableControls(m_blByDampingRatios);

            // The titles are set before updatePlot so the first drawn curve already carries
            // frequency and damping labels.
            oxyPlotData.XTitle = "Frequency (Hz)";
            oxyPlotData.YTitle = "Damping Ratio (%)";
            updatePlot();
        }

        /// <summary>
        /// Switching mode only changes which boxes are editable; no recompute happens until a box
        /// loses focus or Recalculate is clicked.
        /// </summary>
        private void rbtByDampingRatios_Click(object sender, RoutedEventArgs e)
        {
            m_blByDampingRatios = true;
            enableControls(m_blByDampingRatios);
        }

        private void rbtByDampingCoefficients_Click(object sender, RoutedEventArgs e)
        {
            m_blByDampingRatios = false;
            enableControls(m_blByDampingRatios);
        }

        /// <summary>
        /// In ratio mode the ratios, frequencies and periods are editable and Am/Ak are read-only;
        /// in coefficient mode only Am and Ak are editable. Each box's background then follows its
        /// read-only state: light gray when locked, white when editable.
        /// </summary>
        private void enableControls(bool byDampingRatio)
        {
            txtDampingRatio1.IsReadOnly = !byDampingRatio;
            txtDampingRatio2.IsReadOnly = !byDampingRatio;
            txtFrequency1.IsReadOnly = !byDampingRatio;
            txtFrequency2.IsReadOnly = !byDampingRatio;
            txtPeriod1.IsReadOnly = !byDampingRatio;
            txtPeriod2.IsReadOnly = !byDampingRatio;

            txtAm.IsReadOnly = byDampingRatio;
            txtAk.IsReadOnly = byDampingRatio;

            if (txtDampingRatio1.IsReadOnly)
            {
                txtDampingRatio1.Background = Brushes.LightGray;
            }
            else
            {
                txtDampingRatio1.Background = Brushes.White;
            }
            if (txtDampingRatio2.IsReadOnly)
            {
                txtDampingRatio2.Background = Brushes.LightGray;
            }
            else
            {
                txtDampingRatio2.Background = Brushes.White;
            }

            if (txtFrequency1.IsReadOnly)
            {
                txtFrequency1.Background = Brushes.LightGray;
            }
            else
            {
                txtFrequency1.Background = Brushes.White;
            }
            if (txtFrequency2.IsReadOnly)
            {
                txtFrequency2.Background = Brushes.LightGray;
            }
            else
            {
                txtFrequency2.Background = Brushes.White;
            }

            if (txtPeriod1.IsReadOnly)
            {
                txtPeriod1.Background = Brushes.LightGray;
            }
            else
            {
                txtPeriod1.Background = Brushes.White;
            }
            if (txtPeriod2.IsReadOnly)
            {
                txtPeriod2.Background = Brushes.LightGray;
            }
            else
            {
                txtPeriod2.Background = Brushes.White;
            }

            if (txtAm.IsReadOnly)
            {
                txtAm.Background = Brushes.LightGray;
            }
            else
            {
                txtAm.Background = Brushes.White;
            }
            if (txtAk.IsReadOnly)
            {
                txtAk.Background = Brushes.LightGray;
            }
            else
            {                                                
                txtAk.Background = Brushes.White;
            }
        }

        /// <summary>
        /// The recompute also validates the input: on failure the helper has already shown a
        /// message and the dialog stays open with advancedOptions unchanged.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                if (!calc_r())
                {
                    return;
                }
            }

            // Values are taken from the text boxes, not the fields; after a successful recompute
            // both hold the same numbers. These conversions rely on the TryParse checks that just
            // passed.
            advancedOptions.m_dbDampingratio1 = Convert.ToDouble(txtDampingRatio1.Text);
            advancedOptions.m_dbDampingratio2 = Convert.ToDouble(txtDampingRatio2.Text);
            advancedOptions.m_dbFrequency1 = Convert.ToDouble(txtFrequency1.Text);
            advancedOptions.m_dbFrequency2 = Convert.ToDouble(txtFrequency2.Text);
            advancedOptions.m_dbAm = Convert.ToDouble(txtAm.Text);
            advancedOptions.m_dbAk = Convert.ToDouble(txtAk.Text);
            // The mode is read from the radio buttons; if neither is checked the stored flag keeps
            // its old value.
            if (rbtByDampingRatios.IsChecked == true)
            {
                advancedOptions.m_blByDampingRatios = true;           
            }
            else if (rbtByDampingCoefficients.IsChecked == true)
            {
                advancedOptions.m_blByDampingRatios = false;
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();           
        }

        /// <summary>
        /// Recomputes and redraws in the current mode; a failure only shows the helper's message
        /// and leaves the previous values in place.
        /// </summary>
        private void btnRecaculate_Click(object sender, RoutedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                findAmk();
            }
            else
            {
                calc_r();
            }
        }

        /// <summary>
        /// Samples r(f) = Am/(4πf) + Ak·π·f as a percentage at 200 evenly spaced frequencies. The
        /// step is (20 − 0.1)/200 = 0.0995 Hz, so the last point is at 19.9005 Hz, not 20. Callers
        /// must update m_dbAm and m_dbAk before calling. Example: Am = 0.1 and Ak = 0.001 at f = 1
        /// give 0.1/12.566 + 0.00314 ≈ 0.0111, plotted as 1.11%.
        /// </summary>
        private void updatePlot()
        {            
            // reset the axis
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();

            // update the data points
            Points = new List<OxyPlot.DataPoint>();
            // Math.Acos(-1.0) equals π.
            double pi = Math.Acos(-1.0);
            double fmin = 0.1;
            double fmax = 20;
            int num = 200;                     

            for (int index = 0; index < num; index++)
            {
                double fn = fmin + index * (fmax - fmin) / num;
                double r = (m_dbAm / (4 * pi * fn) + m_dbAk * pi * fn) * 100;
                Points.Add(new OxyPlot.DataPoint(fn, r));                
            }
            
            // A new list is assigned rather than the old one cleared, so the Points property and
            // oxyPlotData.Points end up sharing the new list.
            oxyPlotData.Points = Points;
            // Both axes start at zero because frequencies and damping ratios on this curve are
            // never negative.
            this.XAxis.Minimum = 0;
            this.YAxis.Minimum = 0;
        }

        /// <summary>
        /// Ratio mode: reads both ratios (in percent) and both frequencies from the text boxes and
        /// solves for Am and Ak. The fields and Am/Ak boxes change only when parsing and
        /// LinearEquationsSolver both succeed. Each failure shows its own message and returns
        /// false.
        /// </summary>
        private bool findAmk()
        {
            double[] amk;
            double ratio1, ratio2, freq1, freq2;

            //find amk
            amk = new double[2];
            if (!double.TryParse(txtDampingRatio1.Text, out ratio1) || !double.TryParse(txtDampingRatio2.Text, out ratio2) ||
                !double.TryParse(txtFrequency1.Text, out freq1) || !double.TryParse(txtFrequency2.Text, out freq2))
            {
                MessageBox.Show("Damping ratios and frequencies have to be numbers.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            if (!LinearEquationsSolver(freq1, ratio1, freq2, ratio2, amk))
            {
                return false;
            }
            m_dbDampingratio1 = ratio1;
            m_dbDampingratio2 = ratio2;
            m_dbFrequency1 = freq1;
            m_dbFrequency2 = freq2;

            // Coefficients are rounded to six significant digits before being stored and shown, so
            // the plotted curve uses the same rounded values the user sees.
            m_dbAm = Convert.ToDouble(string.Format("{0:g6} ", amk[0]));
            m_dbAk = Convert.ToDouble(string.Format("{0:g6} ", amk[1]));

            updatePlot();

            txtAm.Text = m_dbAm.ToString();
            txtAk.Text = m_dbAk.ToString();

            return true;
        }

        /// <summary>
        /// Solves the 2×2 system Am/(4πf) + Ak·π·f = ratio at f1 and f2 by Cramer's rule and writes
        /// Am to amk[0] and Ak to amk[1]. The frequency, ordering and ratio checks run first, so
        /// det = f2/(4·f1) − f1/(4·f2) is positive. Example: f1 = 1, f2 = 10 and both ratios 5%
        /// give det = 2.475, Am ≈ 0.5712 and Ak ≈ 0.001447, which reproduce 5% at both frequencies.
        /// </summary>
        private bool LinearEquationsSolver(double f1, double r1, double f2, double r2, double[] amk)
        {
            if (f1 < 0.1 || f1 > 50 || f2 < 0.1 || f2 > 50)
            {
                string str = "Frequency has to be a number ranging from 0.1 to 50.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }
            if (f2 <= f1)
            {
                string str = "Frequency #1 must be less than Frequency #2.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }
            // Ratios are entered in percent and converted to fractions below, so 5 means 0.05.
            if (r1 < 0 || r1 > 100 || r2 < 0 || r2 > 100)
            {
                string str = "Damping Ratio has to be a number ranging from 0. to 100.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }

            double pi = Math.Acos(-1.0);
            double a11, a12, a21, a22, ratio1, ratio2, det;

            a11 = 1 / (4 * pi * f1);
            a21 = 1 / (4 * pi * f2);
            a12 = pi * f1;
            a22 = pi * f2;
            ratio1 = r1 * 0.01;
            ratio2 = r2 * 0.01;

            det = a11 * a22 - a12 * a21;
            // Guards against a near-singular system before dividing by det.
            if (Math.Abs(det) < 1.0e-10)
            {
                string str = "Error in trying to solve for damping coefficients.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }

            double autem, cutem, am, ak;
            autem = (a22 * ratio1 - a12 * ratio2) / det;
            cutem = (a11 * ratio2 - a21 * ratio1) / det;

            am = autem;
            ak = cutem;
            amk[0] = am;
            amk[1] = ak;

            // amk is filled before this check, but the false result stops findAmk from using the
            // negative values. Equal ratios at two frequencies give positive coefficients; a
            // second ratio much lower or higher than the first can drive one of them below zero.
            if (am < 0 || ak < 0)
            {
                string str = "Rayleigh damping coefficients must be greater than or equal to zero. Please modify damping ratios or frequencies and try again.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Coefficient mode: reads Am, Ak and both frequencies and computes the damping ratio at
        /// each frequency. State and the ratio boxes change only on success, as in findAmk.
        /// </summary>
        private bool calc_r()
        {
            double[] r;
            double freq1, freq2, Am, Ak;

            r = new double[2];
            if (!double.TryParse(txtAm.Text, out Am) || !double.TryParse(txtAk.Text, out Ak) ||
                !double.TryParse(txtFrequency1.Text, out freq1) || !double.TryParse(txtFrequency2.Text, out freq2))
            {
                MessageBox.Show("Am, Ak and frequencies have to be numbers.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }
            if (!calculateDampingRatio(freq1, freq2, r, Am, Ak))
            {
                return false;
            }
            m_dbFrequency1 = freq1;
            m_dbFrequency2 = freq2;
            m_dbAm = Am;
            m_dbAk = Ak;

            // Ratios are rounded to six significant digits, matching how findAmk rounds the
            // coefficients.
            m_dbDampingratio1 = Convert.ToDouble(string.Format("{0:g6} ", r[0]));
            m_dbDampingratio2 = Convert.ToDouble(string.Format("{0:g6} ", r[1]));

            updatePlot();

            txtDampingRatio1.Text = m_dbDampingratio1.ToString();
            txtDampingRatio2.Text = m_dbDampingratio2.ToString();

            return true;
        }

        /// <summary>
        /// Validates the frequencies with the same range and ordering rules as
        /// LinearEquationsSolver, then requires non-negative coefficients. It writes the ratios in
        /// percent into r[0] and r[1] using the same formula that updatePlot draws.
        /// </summary>
        private bool calculateDampingRatio(double f1, double f2, double[] r, double am, double ak)
        {
            if (f1 < 0.1 || f1 > 50 || f2 < 0.1 || f2 > 50)
            {
                string str = "Frequency has to be a number ranging from 0.1 to 50.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }
            if (f2 <= f1)
            {
                string str = "Frequency #1 must be less than Frequency #2.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }
            if (am < 0)
            {
                string str = "Am must be greater than or equal to zero.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }
            if (ak < 0)
            {
                string str = "Ak must be greater than or equal to zero.";
                MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                return false;
            }

            double pi = Math.Acos(-1.0);
            r[0] = am / (4 * pi * f1) + ak * pi * f1;
            r[1] = am / (4 * pi * f2) + ak * pi * f2;

            r[0] *= 100;
            r[1] *= 100;

            return true;
        }

        /// <summary>
        /// Every editable box recomputes when it loses focus, so the dependent boxes and the plot
        /// follow each edit. In coefficient mode this box is read-only, but leaving it still runs
        /// calc_r.
        /// </summary>
        private void txtDampingRatio1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                calc_r();
            }
        }

        private void txtFrequency1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                if (!calc_r())
                {
                    return;
                }
            }

            m_dbFrequency1 = Convert.ToDouble(txtFrequency1.Text);
            m_dbPeriod1 = Convert.ToDouble(string.Format("{0:g6}", 1 / m_dbFrequency1));
            txtPeriod1.Text = m_dbPeriod1.ToString();
        }

        /// <summary>
        /// The period is turned into frequency text first because findAmk and calc_r read the
        /// frequency box, not the period. Example: 0.25 s writes "4". The m_dbPeriod1 field is not
        /// updated on this path.
        /// </summary>
        private void txtPeriod1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            double period1;
            if (!double.TryParse(txtPeriod1.Text, out period1))
            {
                MessageBox.Show("Period has to be a number.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }
            // The g6 format limits the derived frequency to six significant digits, e.g. 0.3 s
            // gives 3.33333.
            txtFrequency1.Text = string.Format("{0:g6}", 1 / period1);

            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                calc_r();
            }
        }

        /// <summary>
        /// Same recompute as for the first ratio, applied when the second ratio box loses focus.
        /// </summary>
        private void txtDampingRatio2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                calc_r();
            }
        }

        /// <summary>
        /// Mirrors the frequency #1 handler for the second frequency and period pair.
        /// </summary>
        private void txtFrequency2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                if (!calc_r())
                {
                    return;
                }
            }

            m_dbFrequency2 = Convert.ToDouble(txtFrequency2.Text);
            m_dbPeriod2 = Convert.ToDouble(string.Format("{0:g6}", 1 / m_dbFrequency2));
            txtPeriod2.Text = m_dbPeriod2.ToString();
        }

        /// <summary>
        /// Mirrors the period #1 handler: it converts to frequency text, then recomputes in the
        /// current mode.
        /// </summary>
        private void txtPeriod2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            double period2;
            if (!double.TryParse(txtPeriod2.Text, out period2))
            {
                MessageBox.Show("Period has to be a number.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }
            txtFrequency2.Text = string.Format("{0:g6}", 1 / period2);

            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                calc_r();
            }
        }

        /// <summary>
        /// In ratio mode Am is read-only and its value is recalculated from the ratios. In
        /// coefficient mode the typed Am drives the new ratios.
        /// </summary>
        private void txtAm_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {
                calc_r();
            }
        }

        /// <summary>
        /// Same as the Am handler, for Ak.
        /// </summary>
        private void txtAk_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_blByDampingRatios)
            {
                if (!findAmk())
                {
                    return;
                }
            }
            else
            {        
                calc_r();
            }
        }      
    }
}
