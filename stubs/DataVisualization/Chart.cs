// Stand-in for the .NET Framework chart library (System.Windows.Forms.DataVisualization), which
// Mono ships as an empty shell. The renderer is not rebuilt: one plain drawing of the model, a
// line through each series' points whatever its chart type, serves both the screen and SaveImage.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Windows.Forms.DataVisualization.Charting
{
  public class Chart : Control, ISupportInitialize
  {
    private const int PlotMargin = 30;

    public Chart()
    {
      this.BackColor = Color.White;
    }

    public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();

    public LegendCollection Legends { get; } = new LegendCollection();

    public SeriesCollection Series { get; } = new SeriesCollection();

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    public void SaveImage(string imageFileName, ChartImageFormat format)
    {
      using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          this.Draw(graphics);
        }
        bitmap.Save(imageFileName, ToImageFormat(format));
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      this.Draw(e.Graphics);
      base.OnPaint(e);
    }

    private static ImageFormat ToImageFormat(ChartImageFormat format)
    {
      switch (format)
      {
        case ChartImageFormat.Png:
          return ImageFormat.Png;
        case ChartImageFormat.Bmp:
          return ImageFormat.Bmp;
        case ChartImageFormat.Tiff:
          return ImageFormat.Tiff;
        case ChartImageFormat.Gif:
          return ImageFormat.Gif;
        case ChartImageFormat.Emf:
        case ChartImageFormat.EmfDual:
        case ChartImageFormat.EmfPlus:
          return ImageFormat.Emf;
        default:
          return ImageFormat.Jpeg;
      }
    }

    private void Draw(Graphics graphics)
    {
      graphics.Clear(this.BackColor);
      if (this.ChartAreas.Count == 0)
      {
        return;
      }
      Axis axisX = this.ChartAreas[0].AxisX;
      Axis axisY = this.ChartAreas[0].AxisY;
      double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
      foreach (Series series in this.Series)
      {
        foreach (DataPoint point in series.Points)
        {
          minX = Math.Min(minX, point.XValue);
          maxX = Math.Max(maxX, point.XValue);
          minY = Math.Min(minY, point.YValues[0]);
          maxY = Math.Max(maxY, point.YValues[0]);
        }
      }
      if (minX > maxX)
      {
        minX = maxX = minY = maxY = 0;
      }
      minY = double.IsNaN(axisY.Minimum) ? minY : axisY.Minimum;
      maxY = double.IsNaN(axisY.Maximum) ? maxY : axisY.Maximum;
      // A single value, or none, still needs a range to divide by.
      maxX = maxX > minX ? maxX : minX + 1;
      maxY = maxY > minY ? maxY : minY + 1;
      RectangleF plot = new RectangleF(PlotMargin, PlotMargin, this.Width - 2 * PlotMargin, this.Height - 2 * PlotMargin);
      Func<double, double, PointF> toPixel = (x, y) => new PointF(
        (float)(plot.Left + (x - minX) / (maxX - minX) * plot.Width),
        (float)(plot.Bottom - (y - minY) / (maxY - minY) * plot.Height));

      // This stub draws gridlines only for an Interval that has been set. In the library an
      // Interval of 0 means automatic, and the major grid is still drawn.
      if (axisY.Interval > 0)
      {
        using (Pen gridPen = new Pen(axisY.MajorGrid.LineColor, axisY.MajorGrid.LineWidth))
        {
          for (double y = minY + axisY.IntervalOffset; y <= maxY; y += axisY.Interval)
          {
            graphics.DrawLine(gridPen, toPixel(minX, y), toPixel(maxX, y));
          }
        }
      }
      graphics.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);

      foreach (Series series in this.Series)
      {
        PointF[] pixels = new PointF[series.Points.Count];
        for (int i = 0; i < pixels.Length; i++)
        {
          pixels[i] = toPixel(series.Points[i].XValue, series.Points[i].YValues[0]);
        }
        if (pixels.Length > 1)
        {
          // Every chart type, Column included, becomes a polyline here, whereas the library draws
          // columns, areas, pies and so on according to the type.
          using (Pen pen = new Pen(series.Color.IsEmpty ? Color.SteelBlue : series.Color, series.BorderWidth))
          {
            graphics.DrawLines(pen, pixels);
          }
        }
        if (series.IsValueShownAsLabel)
        {
          for (int i = 0; i < pixels.Length; i++)
          {
            // Only the formatted Y value is shown and Series.Label is ignored; the library shows
            // Label in place of the value when it is set.
            graphics.DrawString(series.Points[i].YValues[0].ToString(series.LabelFormat), this.Font, Brushes.Black, pixels[i].X, pixels[i].Y - this.Font.Height);
          }
        }
      }

      foreach (CustomLabel label in axisX.CustomLabels)
      {
        PointF under = toPixel((label.FromPosition + label.ToPosition) / 2, minY);
        SizeF size = graphics.MeasureString(label.Text, this.Font);
        graphics.DrawString(label.Text, this.Font, Brushes.Black, under.X - size.Width / 2, under.Y + 2);
      }
    }
  }
}
