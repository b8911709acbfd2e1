// Stand-in for OxyPlot.Wpf (the WPF renderer of OxyPlot), which no registry here serves.
// Only the elements and members that OpenSeesPL's XAML and code use; they hold their values
// and draw nothing. OxyPlot.Core (the plot model) is the real package.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using OxyPlot.Axes;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    /// <summary>
    /// Holds a plot model, series and axes as plain values for XAML and code to set, but none of
    /// them is drawn or handed to the model.
    /// </summary>
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(PlotModel), typeof(PlotView));

        public PlotView()
        {
            Series = new ObservableCollection<Series>();
            Axes = new ObservableCollection<Axis>();
        }

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public ObservableCollection<Series> Series { get; }
        public ObservableCollection<Axis> Axes { get; }
        public Brush PlotAreaBackground { get; set; }
        public LegendPlacement LegendPlacement { get; set; }
        public LegendPosition LegendPosition { get; set; }

        /// <summary>
        /// updateData is ignored and only a visual refresh is requested, whereas OxyPlot.Wpf's view
        /// updates the model and redraws it.
        /// </summary>
        public void InvalidatePlot(bool updateData)
        {
            InvalidateVisual();
        }
    }

    public abstract class Series : ItemsControl
    {
        public string Title { get; set; }
    }

    public class LineSeries : Series
    {
        public Color Color { get; set; }
        public double StrokeThickness { get; set; }
        public MarkerType MarkerType { get; set; }
        public double MarkerSize { get; set; }
        public Color MarkerFill { get; set; }
        public Color MarkerStroke { get; set; }
    }

    public abstract class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Axis));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public OxyPlot.Axes.Axis InternalAxis { get; protected set; }
        public AxisPosition Position { get; set; }
        public double Minimum { get; set; }
        public double StartPosition { get; set; }
        public double EndPosition { get; set; }
        public double AxisTitleDistance { get; set; }
        public string Font { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public string TitleFont { get; set; }
        public double TitleFontSize { get; set; }
        public FontWeight TitleFontWeight { get; set; }
        public Color TitleColor { get; set; }
        public Color MajorGridlineColor { get; set; }
        public LineStyle MajorGridlineStyle { get; set; }
        public double MajorGridlineThickness { get; set; }
        public LineStyle MinorGridlineStyle { get; set; }
    }

    public class LinearAxis : Axis
    {
        public LinearAxis()
        {
            InternalAxis = new OxyPlot.Axes.LinearAxis();
        }
    }

    public class LogarithmicAxis : Axis
    {
        public LogarithmicAxis()
        {
            InternalAxis = new OxyPlot.Axes.LogarithmicAxis();
        }
    }
}
