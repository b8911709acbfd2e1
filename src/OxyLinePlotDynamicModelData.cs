/*
 * Builds and refills an OxyPlot PlotModel of line series for a view that is bound to it through
 * property-change notification. SetUpModel clears the model and installs a bottom and a left
 * linear axis. LoadData then adds one colored LineSeries per layer, taking points either from a
 * backbone array or from chosen columns of each layer's data matrix. ResetSeries drops the series
 * and annotations but keeps the axes. The PlotModel is the shared state, so calling LoadData twice
 * without ResetSeries or SetUpModel in between leaves both sets of series on the plot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace OpenSeesPL
{
    public class OxyLinePlotDynamicModelData : INotifyPropertyChanged
    {
        #region Field List

        private PlotModel plotModel;
        /// <summary>
        /// Series colors are picked by layer index in LoadData, so a layer index of 20 or more
        /// falls outside this array and throws IndexOutOfRangeException.
        /// </summary>
        private OxyColor[] Color20;
        int m_numRows, m_numCols;
        bool m_blInteriorBoundary;

        private double[] m_dbCols;
        private double[] m_dbRows;
        private int m_intExcLeftCol;
        private int m_intExcRightCol;
        private double m_dbScaleFactor = 1d;
        private int m_intExcBotRow;
        private ContourSeries contourSeries1;

        #endregion Field List

        #region Constructor

        /// <summary>
        /// The model is created before the palette so that bindings see a non-null PlotModel from
        /// the start; palette order fixes which color each layer index gets.
        /// </summary>
        public OxyLinePlotDynamicModelData()
        {
            this.PlotModel = new PlotModel();
            Color20 = new OxyColor[20];
            Color20[0] = OxyColors.Black;
            Color20[1] = OxyColors.Red;
            Color20[2] = OxyColors.Orange;
            Color20[3] = OxyColors.Magenta;
            Color20[4] = OxyColors.MediumPurple;
            Color20[5] = OxyColors.Blue;

            Color20[6] = OxyColors.Fuchsia;
            Color20[7] = OxyColors.Green;
            Color20[8] = OxyColors.DarkGray;
            Color20[9] = OxyColors.DarkGreen;
            Color20[10] = OxyColors.DarkTurquoise;

            Color20[11] = OxyColors.Gold;
            Color20[12] = OxyColors.Aqua;
            Color20[13] = OxyColors.Tan;
            Color20[14] = OxyColors.Azure;
            Color20[15] = OxyColors.DarkViolet;
            Color20[16] = OxyColors.Bisque;
            Color20[17] = OxyColors.BlanchedAlmond;
            Color20[18] = OxyColors.BlueViolet;
            Color20[19] = OxyColors.Brown;
        }

        #endregion Constructor

        #region Property List

        /// <summary>
        /// Only replacing the whole model raises PropertyChanged; adding or clearing series on the
        /// existing model does not raise it.
        /// </summary>
        public PlotModel PlotModel { get { return this.plotModel; } set { this.plotModel = value; OnPropertyChanged("PlotModel"); } }

        #endregion Property List

        readonly List<OxyColor> colors = new List<OxyColor>
        {
            OxyColors.Green,
            OxyColors.IndianRed,
            OxyColors.Coral,
            OxyColors.Chartreuse,
            OxyColors.Azure
        };

        readonly List<MarkerType> markerTypes = new List<MarkerType>
        {
            MarkerType.Star,
            MarkerType.Plus,
            MarkerType.Diamond,
            MarkerType.Triangle,
            MarkerType.Cross
        };

        #region Subrountine List
        /// <summary>
        /// Clears axes, series and annotations before adding fresh axes, so the method can be
        /// called again to retitle the plot without leaving duplicate axes.
        /// </summary>
        public void SetUpModel(string XAxisTitle, string YAxisTitle)
        {
            this.PlotModel.Annotations.Clear();
            this.PlotModel.Axes.Clear();
            this.PlotModel.Series.Clear();
            this.PlotModel.LegendBackground = OxyColor.FromArgb(255, 255, 255, 255);
            this.PlotModel.LegendBorder = OxyColors.Black;
            this.PlotModel.LegendPlacement = LegendPlacement.Outside;

            var xAxislin = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                Font = "Microsoft Sans Serif",
                FontSize = 12,
                TitleFont = "Microsoft Sans Serif",
                TitleColor = OxyColors.Black,
                TitleFontSize = 14,
                AxisTitleDistance = 15,
                MajorGridlineColor = OxyColors.Gainsboro,
                MajorGridlineThickness = 1,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Title = XAxisTitle
            };
            this.PlotModel.Axes.Add(xAxislin);

            var yAxislin = new LinearAxis
            {
                Position = AxisPosition.Left,
                Font = "Microsoft Sans Serif",
                FontSize = 12,
                TitleFont = "Microsoft Sans Serif",
                TitleColor = OxyColors.Black,
                TitleFontSize = 14,
                AxisTitleDistance = 15,
                MajorGridlineColor = OxyColors.Gainsboro,
                MajorGridlineThickness = 1,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Title = YAxisTitle
            };
            this.PlotModel.Axes.Add(yAxislin);
            // Zero padding makes each axis range end exactly at the data extremes rather than
            // leaving a margin.
            xAxislin.MaximumPadding = 0;
            xAxislin.MinimumPadding = 0;
            yAxislin.MaximumPadding = 0;
            yAxislin.MinimumPadding = 0;
        }
        /// <summary>
        /// Unlike SetUpModel, this keeps the axes and legend settings, so a reload only needs
        /// LoadData afterwards.
        /// </summary>
        public void ResetSeries()
        {
            PlotModel.Series.Clear();
            PlotModel.Annotations.Clear();
        }

        /// <summary>
        /// Type picks the point source. For Type 0, each point is backBone row (col 0, col 1). For
        /// Type 1 and 3 to 7, each point is (col 0, col Type) of x. For Type 2, each point is (col
        /// 2, col 1). A Type outside 0 to 7 adds an empty titled series for each layer.
        /// </summary>
        public void LoadData(int Type, double[][,] x, double [][,]backBone, string []strTitle, double LevelOfShearStrain)
        {
            // The layer count always comes from x, even for Type 0, so x must be non-null;
            // strTitle needs at least as many entries as x has layers.
            for (int ilayer = 0; ilayer < x.GetLength(0); ilayer++)
            {
                LineSeries lnser = new LineSeries
                {
                    Color = Color20[ilayer],
                    StrokeThickness = 3,
                    Title = strTitle[ilayer],
                    InterpolationAlgorithm = null
                };

                if (Type == 0)
                {
                    // The backbone series gets an empty title.
                    lnser.Title = "";
                    for (int i = 0; i < backBone[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(backBone[ilayer][i, 0], backBone[ilayer][i, 1]));
                    }
                }
                else if (Type == 1)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 1]));
                        // The row whose column 0 exceeds LevelOfShearStrain is added before the
                        // break, so the curve reaches one point past the level. Example: column 0
                        // values 0.1, 0.5, 1.2, 2.0 with a level of 1.0 give rows 0, 1 and 2.
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 2)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        // Here column 2 is the x value and column 1 the y value, but the cutoff is
                        // still tested on column 0.
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 2], x[ilayer][i, 1]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 3)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 3]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 4)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 4]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 5)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 5]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 6)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 6]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }
                else if (Type == 7)
                {
                    for (int i = 0; i < x[ilayer].GetLength(0); i++)
                    {
                        lnser.Points.Add(new DataPoint(x[ilayer][i, 0], x[ilayer][i, 7]));
                        if (x[ilayer][i, 0] > LevelOfShearStrain)
                            break;
                    }
                }

                // The series is added even when no points were added.
                this.PlotModel.Series.Add(lnser);
                // With Type 0 the method returns after the first layer, so only backBone[0] is
                // plotted whatever the layer count.
                if (Type == 0)
                    return;
            }
        }
        #endregion Subrountine List

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null check avoids a NullReferenceException when nothing has subscribed yet.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged
    }


}
