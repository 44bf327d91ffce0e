// Stand-in for the .NET Framework chart library (System.Windows.Forms.DataVisualization), which
// Mono ships as an empty shell: the chart model that InteropUserControl builds, with only the
// members that it calls and that its tests read.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
  public enum SeriesChartType
  {
    Point, FastPoint, Bubble, Line, Spline, StepLine, FastLine, Bar, StackedBar, StackedBar100,
    Column, StackedColumn, StackedColumn100, Area, SplineArea, StackedArea, StackedArea100, Pie,
    Doughnut, Stock, Candlestick, Range, SplineRange, RangeBar, RangeColumn, Radar, Polar,
    ErrorBar, BoxPlot, Renko, ThreeLineBreak, Kagi, PointAndFigure, Funnel, Pyramid
  }

  public enum ChartImageFormat
  {
    Jpeg, Png, Bmp, Tiff, Gif, Emf, EmfDual, EmfPlus
  }

  public enum ChartDashStyle
  {
    NotSet, Dash, DashDot, DashDotDot, Dot, Solid
  }

  public class ChartArea
  {
    public string Name { get; set; }

    public Axis AxisX { get; } = new Axis();

    public Axis AxisY { get; } = new Axis();
  }

  public class ChartAreaCollection : Collection<ChartArea>
  {
  }

  public class Legend
  {
    public string Name { get; set; }

    /// <summary>
    /// This is false by default in this stub, whereas a new Legend in the library is enabled.
    /// </summary>
    public bool Enabled { get; set; }
  }

  public class LegendCollection : Collection<Legend>
  {
  }

  public class Axis
  {
    public Grid MajorGrid { get; } = new Grid();

    public LabelStyle LabelStyle { get; } = new LabelStyle();

    public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();

    // NaN means automatic: the axis then takes its range from the points.
    public double Minimum { get; set; } = double.NaN;

    public double Maximum { get; set; } = double.NaN;

    public double Interval { get; set; }

    public double IntervalOffset { get; set; }

    /// <summary>
    /// Both auto-fit sizes start at 0 here; the library starts them at 6 and 10.
    /// </summary>
    public int LabelAutoFitMinFontSize { get; set; }

    public int LabelAutoFitMaxFontSize { get; set; }

    /// <summary>
    /// This is false by default here, while the library's default is true.
    /// </summary>
    public bool IsMarginVisible { get; set; }

    public bool IsMarksNextToAxis { get; set; }
  }

  public class Grid
  {
    public Color LineColor { get; set; } = Color.Black;

    public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;

    public int LineWidth { get; set; } = 1;
  }

  public class LabelStyle
  {
    public int Angle { get; set; }
  }

  public class CustomLabel
  {
    public double FromPosition { get; set; }

    public double ToPosition { get; set; }

    public string Text { get; set; }
  }

  public class CustomLabelsCollection : Collection<CustomLabel>
  {
    public CustomLabel Add(double fromPosition, double toPosition, string text)
    {
      CustomLabel label = new CustomLabel { FromPosition = fromPosition, ToPosition = toPosition, Text = text };
      this.Add(label);
      return label;
    }
  }

  public class Series
  {
    public string Name { get; set; }

    public string ChartArea { get; set; }

    public string Legend { get; set; }

    public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;

    public Color Color { get; set; }

    public int BorderWidth { get; set; } = 1;

    public bool IsValueShownAsLabel { get; set; }

    public string Label { get; set; }

    public string LabelFormat { get; set; }

    public string CustomProperties { get; set; }

    public DataPointCollection Points { get; } = new DataPointCollection();
  }

  public class SeriesCollection : Collection<Series>
  {
    public Series Add(string name)
    {
      Series series = new Series { Name = name };
      this.Add(series);
      return series;
    }

    public Series FindByName(string name)
    {
      foreach (Series series in this)
      {
        if (series.Name == name)
        {
          return series;
        }
      }
      return null;
    }

    protected override void InsertItem(int index, Series item)
    {
      if (this.FindByName(item.Name) != null)
      {
        throw new ArgumentException("A series named '" + item.Name + "' already exists.");
      }
      base.InsertItem(index, item);
    }
  }

  public class DataPoint
  {
    public double XValue { get; set; }

    public double[] YValues { get; set; }
  }

  public class DataPointCollection : Collection<DataPoint>
  {
    public int AddXY(double xValue, double yValue)
    {
      this.Add(new DataPoint { XValue = xValue, YValues = new double[] { yValue } });
      return this.Count - 1;
    }
  }
}
