/*
 * Drives InteropUserControl through the interface a COM host uses and checks what it does. The
 * checks cover the chart model it builds, its saved images, its colour and size conversions, its
 * registry keys and its answers to raw window messages. xUnit builds the class anew for each test
 * and disposes it afterwards, so every test gets a fresh control and series names such as Sales
 * never collide across tests. Window messages go straight into WndProc, and Application.DoEvents
 * pumps the queue wherever loading or focus must settle before an assertion.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using InteropMSChart;
using Microsoft.Win32;
using Xunit;

namespace InteropMSChart.Tests
{
  public class ChartJobTests : IDisposable
  {
    private const int WM_DESTROY = 2;
    private const int WM_SETFOCUS = 7;
    private const int WM_PARENTNOTIFY = 528;
    private const int WM_LBUTTONDOWN = 513;
    private const int WM_LBUTTONUP = 514;
    private const int WM_LBUTTONDBLCLK = 515;
    private const int WM_RBUTTONDOWN = 516;

    /// <summary>
    /// This is the object under test. host below is the same object seen through its COM interface,
    /// so settings made through host are read back here as Windows Forms and chart properties.
    /// </summary>
    private readonly InteropUserControl control = new InteropUserControl();

    private readonly InteropUserControl._InteropUserControl host;

    private readonly Form form = new Form();

    /// <summary>
    /// Gives focus somewhere to go outside the control.
    /// </summary>
    private readonly TextBox elsewhere = new TextBox();

    public ChartJobTests()
    {
      // A COM host's window is no Windows Forms container, so the control gets no parent here and
      // only its own code tracks focus; series come once it is shown and Load has run.
      this.form.Controls.Add(this.elsewhere);
      this.form.Show();
      this.control.CreateControl();
      this.control.Show();
      // Pumps the queued messages so that creation and showing finish before any test runs.
      Application.DoEvents();
      this.host = this.control;
    }

    public void Dispose()
    {
      this.control.Dispose();
      this.form.Dispose();
    }

    /// <summary>
    /// A sited control must have exactly one chart area, as the siting test asserts.
    /// </summary>
    private ChartArea Area
    {
      get { return this.control.Chart.ChartAreas[0]; }
    }

    // Delivers a window message as the host's window system does.
    private static void Send(Control target, int msg, int wParam = 0)
    {
      // Reading Handle creates the window if needed, so the message can be addressed to it.
      object[] args = { Message.Create(target.Handle, msg, (IntPtr)wParam, IntPtr.Zero) };
      // WndProc is protected, so it is called through reflection. The call dispatches virtually
      // and reaches the control's own override.
      typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    [Fact]
    public void HostSitesTheControlWithAnEmptyChartArea()
    {
      InteropUserControl sited = new InteropUserControl();
      InteropUserControl._InteropUserControl sitedHost = sited;
      this.form.Controls.Add(sited);
      Application.DoEvents();
      Assert.Single(sited.Chart.ChartAreas);
      Assert.Empty(sited.Chart.Series);
      sitedHost.Enabled = false;
      sitedHost.Visible = false;
      sitedHost.Refresh();
      // Setting Enabled and Visible through the interface must reach the Control properties, which
      // are read here through a cast.
      Assert.False(((Control)sited).Enabled);
      Assert.False(((Control)sited).Visible);
    }

    [Theory]
    [InlineData("LINE", SeriesChartType.Line)]
    [InlineData("StackedColumn100", SeriesChartType.StackedColumn100)]
    [InlineData("PointAndFigure", SeriesChartType.PointAndFigure)]
    [InlineData("Colum", SeriesChartType.Point)]
    public void AddSerieTakesTheChartTypeByName(string chartType, SeriesChartType expected)
    {
      // Names must match case-insensitively. "Colum", which is no member, must fall back to Point,
      // the enum's first member.
      this.host.AddSerie("Sales", chartType);
      Assert.Equal(expected, this.control.Chart.Series.FindByName("Sales").ChartType);
    }

    [Fact]
    public void AddSerieRefusesANameAlreadyAdded()
    {
      this.host.AddSerie("Sales", "Line");
      // The collection refuses a second series with the same name, whatever its chart type.
      Assert.Throws<ArgumentException>(() => this.host.AddSerie("Sales", "Column"));
    }

    [Fact]
    public void AddPointKeepsXAndY()
    {
      this.host.AddSerie("Sales", "Line");
      this.host.AddPoint("Sales", 2.5, 7);
      DataPoint point = this.control.Chart.Series.FindByName("Sales").Points.Single();
      Assert.Equal(2.5, point.XValue);
      Assert.Equal(7, point.YValues[0]);
    }

    [Fact]
    public void AddPointLabelPutsTheNthPointAtNWithItsLabelBelow()
    {
      this.host.AddSerie("Sales", "Column");
      this.host.AddPointLabel("Sales", "Jan", 10);
      this.host.AddPointLabel("Sales", "Feb", 20);
      // The nth labelled point gets X = n, whatever its text: Jan at 1 and Feb at 2.
      Assert.Equal(new double[] { 1, 2 }, this.control.Chart.Series.FindByName("Sales").Points.Select(p => p.XValue));
      CustomLabel feb = this.Area.AxisX.CustomLabels[1];
      // Each label spans n ± 0.5. Feb is second, so it spans 1.5 to 2.5, and the stub's Draw
      // centres it at 2, under its point.
      Assert.Equal(new object[] { 1.5, 2.5, "Feb" }, new object[] { feb.FromPosition, feb.ToPosition, feb.Text });
    }

    [Fact]
    public void SeriesStyleIsSetOnTheNamedSeries()
    {
      this.host.AddSerie("Sales", "Line");
      this.host.SetSerieColor("Sales", 0, 128, 255);
      this.host.SetBorderWidth("Sales", 3);
      this.host.SetLabel("Sales", true, "#VAL", "N1");
      this.host.SetCustomProperties("Sales", "LabelStyle=Top");
      Series series = this.control.Chart.Series.FindByName("Sales");
      Assert.Equal(Color.FromArgb(0, 128, 255), series.Color);
      Assert.Equal(3, series.BorderWidth);
      Assert.True(series.IsValueShownAsLabel);
      Assert.Equal(new[] { "#VAL", "N1" }, new[] { series.Label, series.LabelFormat });
      Assert.Equal("LabelStyle=Top", this.host.GetCustomProperties("Sales"));
    }

    [Fact]
    public void AnUnknownSeriesNameThrows()
    {
      // For an unknown series name, the expected exception type is NullReferenceException, for
      // both point adds and the read.
      Assert.Throws<NullReferenceException>(() => this.host.AddPoint("None", 1, 1));
      Assert.Throws<NullReferenceException>(() => this.host.AddPointLabel("None", "Jan", 1));
      Assert.Throws<NullReferenceException>(() => this.host.GetCustomProperties("None"));
    }

    [Fact]
    public void AxesOfTheChartAreaAreSet()
    {
      this.host.SetAxisXLabelStyleAngle(-45);
      // The first argument becomes Minimum and the second Maximum, despite the name. Program's
      // call with (0, 30) relies on this.
      this.host.SetAxisYMaxMin(10, 90);
      // The interval comes first, then the offset. In the stub's drawing, gridlines fall at 10 + 5
      // = 15, then at 35, 55 and 75.
      this.host.SetAxisYInterval(20, 5);
      this.host.SetAxisYLabelFont(6, 12);
      this.host.SetAxisXLabelFont(7, 11);
      this.host.SetAxisYGridColor(10, 20, 30);
      this.host.SetAxisYGridWidth(2);
      this.host.SetAxisXGridWidth(3);
      Axis x = this.Area.AxisX, y = this.Area.AxisY;
      Assert.Equal(-45, x.LabelStyle.Angle);
      Assert.Equal(new double[] { 10, 90, 20, 5 }, new[] { y.Minimum, y.Maximum, y.Interval, y.IntervalOffset });
      // The min and max auto-fit font sizes go to the Y axis, then to the X axis.
      Assert.Equal(new[] { 6, 12, 7, 11 }, new[] { y.LabelAutoFitMinFontSize, y.LabelAutoFitMaxFontSize, x.LabelAutoFitMinFontSize, x.LabelAutoFitMaxFontSize });
      Assert.Equal(Color.FromArgb(10, 20, 30), y.MajorGrid.LineColor);
      Assert.Equal(new[] { 2, 3 }, new[] { y.MajorGrid.LineWidth, x.MajorGrid.LineWidth });
    }

    [Fact]
    public void AColourPartOutsideAByteThrows()
    {
      this.host.AddSerie("Sales", "Line");
      // Each colour part must lie in 0 to 255, so 256, -1 and 300 must each throw, for grid,
      // series and back colours alike.
      Assert.Throws<ArgumentException>(() => this.host.SetAxisYGridColor(256, 0, 0));
      Assert.Throws<ArgumentException>(() => this.host.SetSerieColor("Sales", 0, -1, 0));
      Assert.Throws<ArgumentException>(() => this.host.SetBackColor(0, 0, 300));
    }

    [Fact]
    public void SizeAndColoursCrossAsOleColours()
    {
      this.host.SetChartSize(300, 200);
      this.host.SetBackColor(250, 240, 230);
      // OLE colours keep red in the low byte and blue in the third, so 0x0000FF is red and
      // 0xFF0000 is blue.
      this.host.ForegroundColor = 0x0000FF;
      this.host.BackgroundColor = 0xFF0000;
      Assert.Equal(new Size(300, 200), this.control.Chart.Size);
      Assert.Equal(Color.FromArgb(250, 240, 230), this.control.Chart.BackColor);
      // These are compared by ToArgb because the named Color.Red does not equal an unnamed colour
      // with the same parts.
      Assert.Equal(Color.Red.ToArgb(), this.control.ForeColor.ToArgb());
      Assert.Equal(Color.Blue.ToArgb(), this.control.BackColor.ToArgb());
      // The getter must return the same OLE value that was set.
      Assert.Equal(0xFF0000, this.host.BackgroundColor);
    }

    [Fact]
    public void SaveChartWritesTheChartThatTheCallsBuilt()
    {
      // GetTempFileName makes an empty .tmp file, so the image type must come from SaveChart's
      // second argument, not from the extension.
      string path = Path.GetTempFileName();
      this.host.SetChartSize(200, 150);
      this.host.AddSerie("Sales", "Line");
      this.host.AddPoint("Sales", 0, 0);
      this.host.AddPoint("Sales", 10, 10);
      this.host.SetSerieColor("Sales", 255, 0, 0);
      this.host.SetBorderWidth("Sales", 3);
      this.host.SaveChart(path, "PNG");
      using (Bitmap image = new Bitmap(path))
      {
        Assert.Equal(new Size(200, 150), image.Size);
        // Scans all 30,000 pixels, with x = i % 200 and y = i / 200, for at least one exactly red
        // pixel of the 3-pixel line.
        bool red = Enumerable.Range(0, 200 * 150).Any(i => image.GetPixel(i % 200, i / 200).ToArgb() == Color.Red.ToArgb());
        Assert.True(red, "the red line of the series is not in the image");
      }
      File.Delete(path);
    }

    [Theory]
    [InlineData("png", 0x89)]
    [InlineData("JPG", 0xFF)]
    [InlineData("jpeg", 0xFF)]
    [InlineData("webp", 0xFF)]
    public void SaveChartTakesTheImageTypeByName(string fileType, int firstByte)
    {
      string path = Path.GetTempFileName();
      this.host.SaveChart(path, fileType);
      // Every PNG file starts with 0x89 and every JPEG with 0xFF. "JPG", "jpeg" and the unknown
      // "webp" must all give JPEG.
      Assert.Equal(firstByte, File.ReadAllBytes(path)[0]);
      File.Delete(path);
    }

    [Fact]
    public void ClearLetsANewChartBeBuiltFromScratch()
    {
      this.host.AddSerie("Sales", "Column");
      this.host.AddPointLabel("Sales", "Jan", 10);
      this.host.Clear();
      Assert.Empty(this.control.Chart.Series);
      Assert.Empty(this.Area.AxisX.CustomLabels);
      // The same name can be added again, and labels restart, so Mar is the only one.
      this.host.AddSerie("Sales", "Column");
      this.host.AddPointLabel("Sales", "Mar", 30);
      Assert.Equal("Mar", this.Area.AxisX.CustomLabels.Single().Text);
    }

    [Fact]
    public void VersionComesFromTheAssembly()
    {
      Version version = typeof(InteropUserControl).Assembly.GetName().Version;
      // GetVersion must give all four parts, as Version.ToString does.
      Assert.Equal(version.ToString(), this.host.GetVersion());
      Assert.Equal(new[] { version.Build, version.Revision }, new[] { this.host.GetBuild(), this.host.GetRevision() });
    }

    [Fact]
    public void RegistrationAddsAndRemovesTheActiveXControlKeys()
    {
      Type type = typeof(InteropUserControl);
      MethodInfo[] methods = type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
      string key = @"CLSID\{" + InteropUserControl.ClassId + @"}\";
      string typeLib = ((GuidAttribute)Attribute.GetCustomAttribute(type.Assembly, typeof(GuidAttribute))).Value;
      Version version = type.Assembly.GetName().Version;

      // Only non-public static methods are searched, so these registration functions must not be
      // public for Single to find them.
      methods.Single(m => m.IsDefined(typeof(ComRegisterFunctionAttribute))).Invoke(null, new object[] { type });
      Assert.NotNull(Registry.ClassesRoot.OpenSubKey(key + "Control"));
      Assert.Equal("0", Registry.ClassesRoot.OpenSubKey(key + "MiscStatus").GetValue(""));
      Assert.Equal("{" + typeLib + "}", Registry.ClassesRoot.OpenSubKey(key + "TypeLib").GetValue(""));
      Assert.Equal(version.Major + "." + version.Minor, Registry.ClassesRoot.OpenSubKey(key + "Version").GetValue(""));

      MethodInfo unregister = methods.Single(m => m.IsDefined(typeof(ComUnregisterFunctionAttribute)));
      unregister.Invoke(null, new object[] { type });
      Assert.Null(Registry.ClassesRoot.OpenSubKey(key + "Control"));
      Assert.Null(Registry.ClassesRoot.OpenSubKey(key + "Version"));
      // A second unregister over keys already removed must not throw.
      unregister.Invoke(null, new object[] { type });
    }

    [Fact]
    public void ClickAndDoubleClickReachTheHost()
    {
      string raised = "";
      this.control.Click += () => raised += "Click ";
      this.control.DblClick += () => raised += "DblClick";
      // The sequence is down, up, double-click, up. The up after the double-click must raise no
      // second Click, so each event fires once.
      Send(this.control, WM_LBUTTONDOWN);
      Send(this.control, WM_LBUTTONUP);
      Send(this.control, WM_LBUTTONDBLCLK);
      Send(this.control, WM_LBUTTONUP);
      Assert.Equal("Click DblClick", raised);
    }

    [Fact]
    public void FocusGivenByTheHostRaisesEnterOnce()
    {
      int entered = 0;
      // Focus moves into the control's chart and then away, so the control starts out unfocused.
      this.control.Chart.Focus();
      this.elsewhere.Focus();
      Application.DoEvents();
      this.control.Enter += (s, e) => entered++;
      // The low word of WM_PARENTNOTIFY's wParam holds the child's event. A left press in a child
      // must raise Enter once.
      Send(this.control, WM_PARENTNOTIFY, WM_LBUTTONDOWN);
      Assert.Equal(1, entered);
      Send(this.control, WM_SETFOCUS);
      Assert.Equal(2, entered);
      // A right press in a child must leave the count at 2.
      Send(this.control, WM_PARENTNOTIFY, WM_RBUTTONDOWN);
      Assert.Equal(2, entered);
    }

    [Fact]
    public void FocusLeavingTheWholeControlValidatesIt()
    {
      string raised = "";
      this.control.Chart.Focus();
      Application.DoEvents();
      this.control.Leave += (s, e) => raised += "Leave ";
      this.control.Validating += (s, e) => raised += "Validating ";
      this.control.Validated += (s, e) => raised += "Validated";
      this.elsewhere.Focus();
      Application.DoEvents();
      // Moving from the chart to a control outside must raise Leave, Validating and Validated, in
      // this order.
      Assert.Equal("Leave Validating Validated", raised);
    }

    [Fact]
    public void ACancelledValidationPullsFocusBack()
    {
      bool validated = false;
      this.control.Chart.Focus();
      Application.DoEvents();
      this.control.Validating += (s, e) => e.Cancel = true;
      this.control.Validated += (s, e) => validated = true;
      this.elsewhere.Focus();
      Application.DoEvents();
      Assert.False(validated);
      // When Validating is cancelled, Validated must not follow and focus must return to the
      // chart.
      Assert.True(this.control.Chart.Focused);
    }

    [Fact]
    public void DestroyingTheWindowDisposesTheControl()
    {
      Send(this.control, WM_DESTROY);
      // WM_DESTROY alone must dispose the control.
      Assert.True(this.control.IsDisposed);
    }

    [Fact]
    public void TheBackgroundImageStaysNull()
    {
      this.host.BackgroundImage = null;
      Assert.Null(this.host.BackgroundImage);
    }
  }
}
