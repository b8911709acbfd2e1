/*
 * Shows a colour legend window beside its owner for the values plotted by a DeformedMesh. On load
 * it copies the value range, unit and graph type from deformedMesh, builds a grid of twenty
 * coloured bands with twenty-one value labels, sets a unit title and marks the mesh's bar as open,
 * then closes itself if the graph type is zero or less. Refresh rereads the range and graph type
 * and rewrites only the label texts, because a band's colour depends only on its position in the
 * range. DispColors supplies the blue-cyan-green-yellow-red ramp, and unloading clears the open
 * flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace OpenSeesPL
{
    /// <summary>
    /// DeformedMeshBar.xaml の相互作用ロジック
    /// </summary>
    public partial class DeformedMeshBar : Window
    {
        /// <summary>
        /// Must be assigned before the window loads; Window_Loaded, Refresh and Window_Unloaded
        /// read it directly.
        /// </summary>
        public DeformedMesh deformedMesh;
        public double m_dbMax = 1.0;
        public double m_dbMin;
        public int m_intGraphType;
        public int m_intUnit;

        /// <summary>
        /// Set to 20 in Window_Loaded; txtBlock then holds NumBars+1 edge labels, so Refresh must
        /// run only after Window_Loaded.
        /// </summary>
        private int NumBars;
        private TextBlock[] txtBlock;
        public DeformedMeshBar()
        {
            InitializeComponent();
        }


		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            m_dbMin = deformedMesh.m_dbMin;
            m_dbMax = deformedMesh.m_dbMax;
            m_intUnit = deformedMesh.m_intUnit;
            m_intGraphType = deformedMesh.m_intGraphType;

            //カラーバーのサイズ
            int WidthWND = 40; int WidthVal = 8; int WidthTxt = 75;
            // Twenty bands of two 8-pixel rows plus two extra rows give 42 rows, leaving room for
            // the top and bottom labels to extend one row beyond the bands.
            int WidthTot = WidthWND + WidthTxt; NumBars = 20; int RowNum = NumBars * 2 + 2;

            // Gridの設定
            Grid myGrid = new Grid();
            myGrid.Width = WidthTot;
            myGrid.HorizontalAlignment = HorizontalAlignment.Center;
            myGrid.VerticalAlignment = VerticalAlignment.Center;
            myGrid.Background = new SolidColorBrush(Colors.White);

            // 列数＝２
            ColumnDefinition c0 = new ColumnDefinition();
            c0.Width = new GridLength(WidthWND);
            ColumnDefinition c1 = new ColumnDefinition();
            c1.Width = new GridLength(WidthTxt);

            myGrid.ColumnDefinitions.Add(c0);
            myGrid.ColumnDefinitions.Add(c1);

            // 行（単位長さ）を定義し、Gridに追加する。
            RowDefinition[] row = new RowDefinition[RowNum];
            for (int j = 0; j < RowNum; j++)
            {
                row[j] = new RowDefinition(); row[j].Height = new GridLength(WidthVal);
                myGrid.RowDefinitions.Add(row[j]);
            }

            double val = 0;
            double vmin = m_dbMin; double vmax = m_dbMax;
            //rr,gg,bbには、値に応じたRGB値（0−1）が設定される。
            double rr = 0.0; double gg = 0.0; double bb = 0.0;
            byte rgbR = 0; byte rgbG = 0; byte rgbB = 0;

            txtBlock = new TextBlock[NumBars + 1];

            for (int j = 0; j < NumBars + 1; j++)
            {
                // Label j marks the lower edge of band j; with vmin 0 and vmax 10, j=5 gives 2.5
                // and j=20 gives 10.
                val = vmin + j * (vmax - vmin) / NumBars;

                DispColors(val, vmax, vmin, ref rr, ref gg, ref bb);

                txtBlock[j] = new TextBlock();
                // Scientific notation with three decimals, right-aligned in 12 characters.
                txtBlock[j].Text = string.Format("{0,12:e3}", val);
                txtBlock[j].FontSize = 12;
                txtBlock[j].FontWeight = FontWeights.Regular;
                txtBlock[j].Foreground = new SolidColorBrush(Colors.Black);
                txtBlock[j].VerticalAlignment = VerticalAlignment.Center;
                txtBlock[j].Margin = new Thickness(1,0,1,0);

                // Label 0 lands on rows 40–41 and label 20 on rows 0–1; spanning two rows centres
                // each label on the bottom edge of band j.
                Grid.SetRow(txtBlock[j], NumBars * 2 - j * 2);
                Grid.SetColumn(txtBlock[j], 1);
                Grid.SetRowSpan(txtBlock[j], 2);
                myGrid.Children.Add(txtBlock[j]);

            }

            // 高さ2行の矩形を作成する。
            Border[] border = new Border[NumBars];
            int size;
            for (int j = 0; j < NumBars; j++)
            {
                // Each band is coloured by the value at its lower edge, so the colour for vmax
                // itself appears in no band.
                val = vmin + j * (vmax - vmin) / NumBars;
                DispColors(val, vmax, vmin, ref rr, ref gg, ref bb);

                rgbR = (byte)(rr * 255); rgbG = (byte)(gg * 255); rgbB = (byte)(bb * 255);

                border[j] = new Border();
                border[j].BorderBrush = Brushes.Black;
                // Each band draws its top line, which separates it from the band above; only the
                // lowest band also needs a bottom line.
                if (j == 0)
                    size = 1;
                else
                    size = 0;
                border[j].BorderThickness = new Thickness(1, 1, 1, size);
                border[j].Background = new SolidColorBrush(Color.FromArgb(255, rgbR, rgbG, rgbB));

                // Band j covers rows 39-2j and 40-2j, so band 0 is at the bottom and band 19 on
                // rows 1–2.
                Grid.SetRow(border[j], NumBars * 2 - j * 2 - 1);
                Grid.SetColumn(border[j], 0);
                Grid.SetRowSpan(border[j], 2);
                myGrid.Children.Add(border[j]);
            }
            // 作成した Grid を Window のコンテンツに設定
            this.Content = myGrid;
            // Needs Owner to be set; places the legend 5 pixels right of the owner, level with its
            // top.
            this.Left = Owner.Left + Owner.Width + 5;
            this.Top  = Owner.Top + 5;
            UpdateTitle();
            deformedMesh.m_blBarOpened = true;

            // The open flag is already set here, so closing at once still passes through
            // Window_Unloaded's reset.
            if (m_intGraphType <= 0) Close();
        }
		public void Refresh()
		{
            m_dbMin = deformedMesh.m_dbMin;
            m_dbMax = deformedMesh.m_dbMax;
            m_intGraphType = deformedMesh.m_intGraphType;

            if (m_intGraphType <= 0)
            {
                Close(); return;
            }

            UpdateTitle();

            int i;
            double val = 0;
            double r= 0, g = 0, b = 0;
            for (i = 0; i < NumBars + 1; i++)
            {
                if (txtBlock[i] != null)
                {
                    // Same formula as Window_Loaded; band colours stay valid because DispColors
                    // depends only on (v - vmin) / dd.
                    val = m_dbMin + i * (m_dbMax - m_dbMin) / NumBars;
                    DispColors(val, m_dbMax, m_dbMin, ref r, ref g, ref b);
                    txtBlock[i].Text = string.Format("{0,12:e3} ", val);
                }
            }
        }

		private void UpdateTitle()
		{
            string sUnitLength = "m"; string sUnitPress = "kPa"; string sUnitForce = "kN";
            // 1 selects English units; any other value keeps metric.
            if (m_intUnit == 1)     // English units
            {
                sUnitLength = "in";
                sUnitPress = "psf"; sUnitForce = "kips";
            }

            string sTitle = "";
            // Types 1–4 show length, 5–6, 8–13 and 15 pressure, 22–24 force; 7, 14, 16–21 and
            // anything above 24 get an empty title.
            if (m_intGraphType <= 0)
            {
                sTitle = "";
            }
            else if (m_intGraphType <= 4)
            {
                sTitle = string.Format("Unit: {0}", sUnitLength);
            }
            else if (m_intGraphType <= 6)
            {
                sTitle = string.Format("Unit: {0}", sUnitPress);
            }
            else if (m_intGraphType <= 7)
            {
                sTitle = string.Format("");
            }
            else if (m_intGraphType <= 13)
            {
                sTitle = string.Format("Unit: {0}", sUnitPress);
            }
            else if (m_intGraphType <= 14)
            {
                sTitle = string.Format("");
            }
            else if (m_intGraphType <= 15)
            {
                sTitle = string.Format("Unit: {0}", sUnitPress);
            }
            else if (m_intGraphType <= 21)
            {
                sTitle = string.Format("");
            }
            else if (m_intGraphType <= 24)
            {
                sTitle = string.Format("Unit: {0}", sUnitForce);
            }
            Title = sTitle;
        }

		/// <summary>
		/// Sets r, g, b in 0–1 from t = (v - vmin) / dd: blue to cyan below 0.25, cyan to green
		/// below 0.5, green to yellow below 0.75, then yellow to red; t=0.25 gives b = 1 + 4·0 = 1,
		/// so cyan (0,1,1).
		/// </summary>
		private void DispColors(double v, double vmax, double vmin, ref double r, ref double g, ref double b)
		{
			r = 1;
			g = 1;
			b = 1;
			// Clamping keeps out-of-range values at the end colours instead of overshooting 0–1.
			if (v < vmin) v = vmin;
			if (v > vmax) v = vmax;

			double dd = vmax - vmin;


			if (v < vmin + 0.25 * dd)
			{
				r = 0; g = 4 * (v - vmin) / dd; return;
			}
			if (v < vmin + 0.5 * dd)
			{
				r = 0; b = 1+  4 * ( vmin + 0.25 * dd - v ) / dd; return;
			}
			if (v < vmin + 0.75 * dd)
			{
				r = 4 * (v - vmin - 0.5 * dd) / dd; b = 0; return;
			}
			g = 1 +  4 * (vmin + 0.75 * dd - v) / dd; b = 0;
		}

		private void Window_Deactivated(object sender, EventArgs e)
		{
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
            // Lets the mesh know the legend is gone.
            deformedMesh.m_blBarOpened = false;
        }

    }
}
