/*
 * Keeps one OxyPlot PlotModel for a WPF view to bind to and draws a rectangular grid and its
 * values into it. SetUpModel clears the model and adds two linear axes. SetUpContourSeries then
 * stores the grid layout in fields and draws two outlines: the whole domain and an open inner
 * rectangle. Unless the interior-boundary mode is on, it also creates a contour series. LoadData
 * must come after SetUpContourSeries and reads those fields. It either fills the contour series or
 * draws the grid values as scaled profiles, arrows and labels along the two inner columns and the
 * bottom row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;
using System.Windows;
using Xceed.Wpf.Toolkit;
using System.Windows.Media;
using OxyPlot.Axes;
using OxyPlot.Annotations;

namespace OpenSeesPL
{
  public class OxyPlotDynamicModelData : System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Backing field. Only replacing the whole model raises PropertyChanged; adding series or
    /// annotations to it raises nothing here.
    /// </summary>
    private OxyPlot.PlotModel plotModel;

    public PlotModel PlotModel
    {
      get { return plotModel; }
      set
      {
        plotModel = value;
        OnPropertyChanged("PlotModel");
      }
    }

    /// <summary>
    /// Twenty fixed colours. When contour mode is set up, the array is copied in this order into
    /// the contour series' ContourColors.
    /// </summary>
    private OxyColor[] Color20;

    public OxyPlotDynamicModelData()
    {
      // Set through the property, so PropertyChanged is raised with the name "PlotModel".
      this.PlotModel = new PlotModel();
      this.Color20 = new OxyColor[20];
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

    readonly System.Collections.Generic.List<OxyColor> colors = new System.Collections.Generic.List<OxyColor>
            {
                OxyColors.Green, OxyColors.IndianRed, OxyColors.Coral, OxyColors.Chartreuse, OxyColors.Azure
            };

    readonly System.Collections.Generic.List<MarkerType> markerTypes = new System.Collections.Generic.List<MarkerType>
            {
                MarkerType.Star,
                MarkerType.Plus,
                MarkerType.Diamond,
                MarkerType.Triangle,
                MarkerType.Cross
            };



    /// <summary>
    /// Removes all annotations, axes and series, so a contour series made earlier is no longer in
    /// the model. Also sets an outside, horizontal legend.
    /// </summary>
    public void SetUpModel(string XAxisTitle, string YAxisTitle)
    {
      this.PlotModel.Annotations.Clear();
      this.PlotModel.Axes.Clear();
      this.PlotModel.Series.Clear();

      this.PlotModel.LegendTitle = "";
      this.PlotModel.LegendOrientation = LegendOrientation.Horizontal;
      this.PlotModel.LegendPlacement = LegendPlacement.Outside;
      this.PlotModel.LegendPosition = LegendPosition.RightTop;
      this.PlotModel.LegendBackground = OxyColor.FromAColor(200, OxyColors.White);
      this.PlotModel.LegendBorder = OxyColors.Black;


      var bottomAxis = new LinearAxis()
      {
        Position = AxisPosition.Bottom,
        Font = "Microsoft Sans Serif",
        FontSize = 12,
        TitleFont = "Microsoft Sans Serif",
        TitleColor = OxyColors.White,
        TitleFontSize = 14,
        AxisTitleDistance = 15,
        Title = XAxisTitle,
      };
      this.PlotModel.Axes.Add(bottomAxis);

      var leftAxis = new LinearAxis()
      {
        Position = AxisPosition.Left,
        Font = "Microsoft Sans Serif",
        FontSize = 12,
        TitleFont = "Microsoft Sans Serif",
        TitleFontSize = 14,
        AxisTitleDistance = 15,
        Title = YAxisTitle,
      };
      this.PlotModel.Axes.Add(leftAxis);

      // Cartesian plot type gives both axes the same scale, so offsets drawn along x and along y
      // in LoadData appear at equal lengths.
      this.PlotModel.PlotType = OxyPlot.PlotType.Cartesian;

    }


    /// <summary>
    /// Multiplies every value in LoadData to turn it into a plot-coordinate offset. For example,
    /// value 0.05 with factor 20 moves a point 1 unit.
    /// </summary>
    double m_dbScaleFactor = 1.0;
    /// <summary>
    /// Chooses the LoadData mode: false fills the contour series, true draws profiles and arrows.
    /// </summary>
    bool m_blInteriorBoundary;

    int m_numRows;
    int m_numCols;
    double[] m_dbCols;
    double[] m_dbRows;
    /// <summary>
    /// The three m_intExc indices are 1-based; every use subtracts 1 before indexing m_dbCols or
    /// m_dbRows.
    /// </summary>
    int m_intExcLeftCol;
    int m_intExcRightCol;
    int m_intExcBotRow;

    /// <summary>
    /// Created only when interiorBoundary is false and min and max are not both zero; LoadData
    /// writes into its Data array.
    /// </summary>
    OxyPlot.Series.ContourSeries contourSeries1;

    /// <summary>
    /// Rows needs at least numRows entries and Cols at least numCols. excLeftCol and excRightCol
    /// must lie in 1..numCols and excBotRow in 1..numRows, otherwise an IndexOutOfRangeException is
    /// thrown. min and max are used only for the both-zero test.
    /// </summary>
    public void SetUpContourSeries(int numRows, double[] Rows, int numCols, double[] Cols, int excLeftCol, int excRightCol, int excBotRow, 
      bool interiorBoundary,
      double factor,
      double min, double max)
    {
      // Clears series and annotations but keeps the axes from SetUpModel.
      this.PlotModel.Series.Clear();
      
      
      this.PlotModel.Annotations.Clear();

      m_blInteriorBoundary = interiorBoundary;

      m_dbScaleFactor = factor;
      m_numRows = numRows;
      m_numCols = numCols;
      // The arrays are stored by reference, so later changes by the caller are seen by LoadData.
      m_dbCols = Cols;
      m_dbRows = Rows;
      m_intExcLeftCol = excLeftCol;
      m_intExcRightCol = excRightCol;
      m_intExcBotRow = excBotRow;



      OxyColor color = OxyColors.Gray;
      if (interiorBoundary)
      {
        color = OxyColors.Red;
      }

      OxyPlot.Series.LineSeries lineSeriesObj = new LineSeries()
      {
        Color = color,
        StrokeThickness = 1.0,
        InterpolationAlgorithm = null
      };
      // Open three-segment path: down the left inner column from the last row to row excBotRow,
      // across, then up the right column. With Cols={0,2,4,6}, Rows={0,1,2,3}, excLeftCol=2,
      // excRightCol=3 and excBotRow=2, the points are (2,3), (2,1), (4,1) and (4,3).
      lineSeriesObj.Points.Add(new OxyPlot.DataPoint(Cols[excLeftCol - 1], Rows[m_numRows - 1]));
      lineSeriesObj.Points.Add(new OxyPlot.DataPoint(Cols[excLeftCol - 1], Rows[excBotRow - 1]));
      lineSeriesObj.Points.Add(new OxyPlot.DataPoint(Cols[excRightCol - 1], Rows[excBotRow - 1]));
      lineSeriesObj.Points.Add(new OxyPlot.DataPoint(Cols[excRightCol - 1], Rows[m_numRows - 1]));

      this.PlotModel.Series.Add(lineSeriesObj);

      OxyPlot.Series.LineSeries lineSeriesObj2 = new LineSeries()
      {
        Color = OxyColors.Gray,
        StrokeThickness = 1.0,
        InterpolationAlgorithm = null
      };

      // Outline of the full domain. The fifth point repeats the first to close the rectangle.
      lineSeriesObj2.Points.Add(new OxyPlot.DataPoint(Cols[0], Rows[0]));
      lineSeriesObj2.Points.Add(new OxyPlot.DataPoint(Cols[m_numCols - 1], Rows[0]));
      lineSeriesObj2.Points.Add(new OxyPlot.DataPoint(Cols[m_numCols - 1], Rows[m_numRows - 1]));
      lineSeriesObj2.Points.Add(new OxyPlot.DataPoint(Cols[0], Rows[m_numRows - 1]));
      lineSeriesObj2.Points.Add(new OxyPlot.DataPoint(Cols[0], Rows[0]));
      this.PlotModel.Series.Add(lineSeriesObj2);

      // Both zero means no data: the outlines stay but no contour series is created. LoadData
      // returns on the same test, so the two calls need matching min and max.
      if ((min == 0) && (max == 0))
      {
        
        return;
      }
      
      if (!interiorBoundary)
      {

        contourSeries1 = new OxyPlot.Series.ContourSeries();
        

        this.PlotModel.Series.Add(contourSeries1);
        
        // Only the first numCols and numRows coordinates are copied, so longer arrays are allowed.
        contourSeries1.ColumnCoordinates = new double[numCols];
        for (int i = 0; i < numCols; i++)
        {
          contourSeries1.ColumnCoordinates[i] = Cols[i];
        }
        // Indexed [column,row], the same order as the x array in LoadData. All values are zero
        // until LoadData fills them.
        contourSeries1.Data = new double[numCols,numRows];
        contourSeries1.RowCoordinates = new double[numRows];
        for (int j = 0; j < numRows; j++)
        {
          contourSeries1.RowCoordinates[j] = Rows[j];
        }


        contourSeries1.ContourColors = new OxyColor[20];
        for (int i = 0; i < 20; i++)
        {
          contourSeries1.ContourColors[i] = this.Color20[i];

        }

      }
      

    }

    /// <summary>
    /// x is indexed [column,row]. Series and annotations accumulate across calls; only
    /// SetUpContourSeries or SetUpModel removes them.
    /// </summary>
    public void LoadData(double[,] x, double min, double max)
    {

      if ((min == 0) && (max == 0))
      {
        
        return;
      }
      
      if (!m_blInteriorBoundary)
      {
        // Copies numCols by numRows values into the contour series created by the last
        // SetUpContourSeries call.
        for (int j = 0; j < m_numCols; j++)
        {
          for (int i = 0; i < m_numRows; i++)
          {
            contourSeries1.Data[j,i] = x[j,i];
          }
        }
        return;
      }

      

      // One polyline through the offset points of the left inner column, from row excBotRow to the
      // last row. Each x is Cols[k] + value*factor; with Cols[k]=2, value 0.05 and factor 20 the
      // point is at x=3.
      OxyPlot.Series.LineSeries lineSeriesObj1 = new LineSeries()
      {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };

      for (int i = m_intExcBotRow - 1;i < m_numRows;i++)
      {
        int j = i;
        int k = m_intExcLeftCol - 1;
        double left = m_dbCols[k] + x[k,j] * m_dbScaleFactor;
        double right = m_dbRows[j];
        lineSeriesObj1.Points.Add(new OxyPlot.DataPoint(left,right));
      }

      this.PlotModel.Series.Add(lineSeriesObj1);
      
      // For each row, a two-point segment joins the column line to the offset point. An arrow runs
      // from the offset point back to the column line.
      for (int i = m_intExcBotRow - 1;i < m_numRows;i++)
      {
				OxyPlot.Series.LineSeries lineSeriesObj = new LineSeries()
        {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };

        var arrowAnnotation1 = new OxyPlot.Annotations.ArrowAnnotation();

        int j = i;
        int k = m_intExcLeftCol - 1;


        double left = m_dbCols[k];
				double right = m_dbRows[j];
        lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
        arrowAnnotation1.EndPoint = new OxyPlot.DataPoint(left, right);

        left = m_dbCols[k] + x[k,j] * m_dbScaleFactor;
        right = m_dbRows[j];
        lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
        arrowAnnotation1.StartPoint = new OxyPlot.DataPoint(left, right);

        this.PlotModel.Series.Add(lineSeriesObj);
        this.PlotModel.Annotations.Add(arrowAnnotation1);

        // The label line spans from half the offset to the full offset. Min and Max are sorted so
        // negative values work too: Cols[k]=2, value -0.05, factor 20 gives xMax=1 and xMax2=1.5,
        // so the span is 1 to 1.5 with text "-0.05".
        var lineAnnotation1 = new OxyPlot.Annotations.LineAnnotation
       {
         Type = OxyPlot.Annotations.LineAnnotationType.Horizontal,
         Y = right,
       };
        double xMax = m_dbCols[k] + x[k,j] * m_dbScaleFactor;
        double xMax2 = m_dbCols[k] + x[k,j] * m_dbScaleFactor * 0.5;
        lineAnnotation1.MaximumX = Math.Max(xMax, xMax2);
        lineAnnotation1.MinimumX = Math.Min(xMax, xMax2);
        lineAnnotation1.FontSize = 14;
        // f2 rounds to two decimals using the current culture's decimal separator.
        lineAnnotation1.Text = string.Format("{0:f2}",x[k,j]);

          this.PlotModel.Annotations.Add(lineAnnotation1);
      }


      {
				OxyPlot.Series.LineSeries lineSeriesObj = new LineSeries()
        {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };


        for (int i = m_intExcBotRow - 1;i < m_numRows;i++)
        {
          int j = i;
          int k = m_intExcRightCol - 1;
          // The offset is subtracted on the right column. If Cols increases, equal positive values
          // on the left and right columns both point toward the space between them.
          double left = m_dbCols[k] - x[k,j] * m_dbScaleFactor;
          double right = m_dbRows[j];
          lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
        }

        this.PlotModel.Series.Add(lineSeriesObj);

        
        for (int i = m_intExcBotRow - 1;i < m_numRows;i++)
        {
					OxyPlot.Series.LineSeries arrowSeries = new LineSeries()
        {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };

          var arrowAnnotation1 = new OxyPlot.Annotations.ArrowAnnotation();

          int j = i;
          int k = m_intExcRightCol - 1;

          double left = m_dbCols[k];
          double right = m_dbRows[j];
          arrowSeries.Points.Add(new OxyPlot.DataPoint(left,right));
          arrowAnnotation1.EndPoint = new OxyPlot.DataPoint(left, right);

          left = m_dbCols[k] - x[k,j] * m_dbScaleFactor;
          right = m_dbRows[j];
          arrowSeries.Points.Add(new OxyPlot.DataPoint(left,right));
          arrowAnnotation1.StartPoint = new OxyPlot.DataPoint(left, right);

          this.PlotModel.Series.Add(arrowSeries);
          this.PlotModel.Annotations.Add(arrowAnnotation1);

          var lineAnnotation1 = new OxyPlot.Annotations.LineAnnotation
        {
          Type = OxyPlot.Annotations.LineAnnotationType.Horizontal,
          Y = right,
        };
          double xMax = m_dbCols[k] - x[k,j] * m_dbScaleFactor;
          double xMax2 = m_dbCols[k] - x[k,j] * m_dbScaleFactor * 0.5;
          lineAnnotation1.MaximumX = Math.Max(xMax, xMax2);
          lineAnnotation1.MinimumX = Math.Min(xMax, xMax2);
          lineAnnotation1.FontSize = 14;
          lineAnnotation1.Text = string.Format("{0:f2}",x[k,j]);

            this.PlotModel.Annotations.Add(lineAnnotation1);
        }

        
      }
      {
        OxyPlot.Series.LineSeries lineSeriesObj = new LineSeries()
        {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };

        // Bottom row: loops over columns excLeftCol through excRightCol inclusive. The y offset
        // reads x at row index j-1, one row before the drawn row, so excBotRow must be at least 2
        // or index -1 throws.
        for (int i=m_intExcLeftCol - 1;i < m_intExcRightCol;i++)
        {
          int j = m_intExcBotRow - 1;
          int k = i;
          double left = m_dbCols[k];
          double right = m_dbRows[j] + x[k,j-1] * m_dbScaleFactor;
          lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
        }
        this.PlotModel.Series.Add(lineSeriesObj);
      }
      {
        // Same segment, arrow and label pattern as the columns, but offsets run along y and the
        // labels are vertical lines.
        for (int i=m_intExcLeftCol - 1;i < m_intExcRightCol;i++)
        {
          OxyPlot.Series.LineSeries lineSeriesObj = new LineSeries()
        {
        Color = OxyColors.Red,
        StrokeThickness = 1.0,
        MarkerSize = 2,
        MarkerFill = OxyColors.Red,
        MarkerStroke = OxyColors.Red,
        MarkerType = MarkerType.Circle,
        InterpolationAlgorithm = null
      };

          var arrowAnnotation1 = new OxyPlot.Annotations.ArrowAnnotation();

          int j = m_intExcBotRow - 1;
          int k = i;

          double left = m_dbCols[k];
          double right = m_dbRows[j];
          lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
          arrowAnnotation1.EndPoint = new OxyPlot.DataPoint(left, right);

          left = m_dbCols[k];
          right = m_dbRows[j] + x[k,j-1] * m_dbScaleFactor;
          lineSeriesObj.Points.Add(new OxyPlot.DataPoint(left,right));
          arrowAnnotation1.StartPoint = new OxyPlot.DataPoint(left, right);

          this.PlotModel.Series.Add(lineSeriesObj);
          this.PlotModel.Annotations.Add(arrowAnnotation1);

          var lineAnnotation1 = new OxyPlot.Annotations.LineAnnotation
        {
          Type = OxyPlot.Annotations.LineAnnotationType.Vertical,
          X = left,
        };
       // Sorted like the horizontal case, so a negative value gives a span below Rows[j].
       double yMax =  m_dbRows[j] + x[k,j-1] * m_dbScaleFactor;
       double yMax2 = m_dbRows[j] + x[k,j-1] * m_dbScaleFactor * 0.5;
          lineAnnotation1.MaximumY = Math.Max(yMax, yMax2);
          lineAnnotation1.MinimumY = Math.Min(yMax, yMax2);
          lineAnnotation1.FontSize = 14;
          lineAnnotation1.Text = string.Format("{0:f2}",x[k,j-1]);

            this.PlotModel.Annotations.Add(lineAnnotation1);
        }
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The handler is copied to a local, so an unsubscribe after the null check cannot lead to
    /// invoking null.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }

    }

  }
}
