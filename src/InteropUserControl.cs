/*
 * Exposes a Windows Forms chart to COM clients as an ActiveX-style control. Callers bind to the
 * dispatch interface, create named series, feed them points, style a single chart area and save
 * the result as an image. Every chart call goes through the Chart property into the control built
 * by InitializeComponent, and each series call looks up its target by name every time. The Load
 * handler clears all series and custom X labels, so a client's series belong after Load. Clicks
 * and double-clicks are relayed to COM subscribers through the source events interface, and child
 * controls are hooked so that losing focus runs validation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace InteropMSChart
{
	/// <summary>
	/// ClassId, InterfaceId and EventsId fix the COM identities of the class, its dispatch
	/// interface and its event interface. ClassInterfaceType.None means COM sees only
	/// _InteropUserControl and no generated class interface. ComSourceInterfaces names the nested
	/// events interface by its nested-type name.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid(InteropUserControl.ClassId), DesignerGenerated, ComClass(InteropUserControl.ClassId, InteropUserControl.InterfaceId, InteropUserControl.EventsId), ComSourceInterfaces("InteropMSChart.InteropUserControl+__InteropUserControl")]
	public class InteropUserControl : UserControl, InteropUserControl._InteropUserControl
	{
    /// <summary>
    /// Clients bind members by these DispId values, so changing or reusing an id makes a client
    /// built against the old numbers call the wrong member; new members need fresh ids.
    /// </summary>
    [Guid(InterfaceId), ComVisible(true)]
    public interface _InteropUserControl
    {
			[DispId(1)]
			bool Visible { get; set; }
			[DispId(2)]
			bool Enabled { get; set; }
      [DispId(3)]
      int ForegroundColor { get; set; }
      [DispId(4)]
      int BackgroundColor { get; set; }
			[DispId(5)]
			Image BackgroundImage { get; set; }
			[DispId(6)]
			void Refresh();
			[DispId(7)]
			int GetBuild();
			[DispId(8)]
			int GetRevision();
			[DispId(9)]
			string GetVersion();
			[DispId(10)]
      void AddSerie(string serieName , string chartType);
			[DispId(11)]
      string GetCustomProperties(string serieName);
			[DispId(12)]
      void SetLabel(string serieName, bool isValueShowAsLable, string label, string labelFormat);
			[DispId(13)]
      void SetCustomProperties(string serieName, string customProperties);
			[DispId(14)]
      void SetBorderWidth(string serieName, int width);
			[DispId(15)]
      void SetChartSize(int width, int height);
			[DispId(16)]
      void SetAxisXLabelStyleAngle(int angle);
			[DispId(17)]
      void SetAxisYMaxMin(double min, double max);
			[DispId(18)]
      void SetAxisYInterval(int interval, int offset);
			[DispId(19)]
      void SetAxisYLabelFont(int min, int max);
			[DispId(20)]
      void SetAxisXLabelFont(int min, int max);
			[DispId(21)]
      void SetAxisYGridColor(int red, int green, int blue);
			[DispId(22)]
      void SetAxisYGridWidth(int width);
			[DispId(23)]
      void SetAxisXGridWidth(int width);
			[DispId(24)]
      void SetSerieColor(string serieName, int red, int green, int blue);
			[DispId(25)]
      void SetBackColor(int red, int green, int blue);
			[DispId(26)]
      void AddPoint(string serieName, double xValue, double yValue);
			[DispId(27)]
      void AddPointLabel(string serieName, string xValue, double yValue);
			[DispId(28)]
      void SaveChart(string filePath, string fileType);
      [DispId(29)]
      void Clear();
    }

		/// <summary>
		/// COM event sink interface; the control fires its two members through the ClickEvent and
		/// DblClickEvent delegates below.
		/// </summary>
		[Guid(EventsId), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
		public interface __InteropUserControl
		{
			[DispId(1)]
			void Click();
			[DispId(2)]
			void DblClick();
		}

    public delegate void ClickEventHandler();

    public delegate void DblClickEventHandler();

		private IContainer components;

    /// <summary>
    /// Backing field for the Chart property; every chart method reaches the chart through that
    /// property.
    /// </summary>
    [AccessedThroughProperty("Chart")]
    private Chart _Chart;

    /// <summary>
    /// Changing any of these three GUIDs gives the control a new COM identity, so clients
    /// registered against the old values no longer find it.
    /// </summary>
    public const string ClassId = "25ab7fbf-1bb7-40d8-8ebf-e2041e494a8b";

    public const string InterfaceId = "f5090a86-f7e4-4e46-a402-8f747d2cc03f";

    public const string EventsId = "2ae5be02-af60-4582-b783-e59e381ffca8";

    /// <summary>
    /// Multicast delegate behind the Click event, combined and removed under the instance lock in
    /// the accessors and read once per raise.
    /// </summary>
    private ClickEventHandler ClickEvent;

    private DblClickEventHandler DblClickEvent;

    [DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
    [DebuggerStepThrough]
		private void InitializeComponent()
		{
      var chartArea1 = new ChartArea();
      var legend1 = new Legend();
      var series1 = new Series();
      this.Chart = new Chart();
      ((System.ComponentModel.ISupportInitialize)(this.Chart)).BeginInit();
      this.SuspendLayout();
      // 
      // Chart
      // 
      chartArea1.AxisX.IsMarginVisible = false;
      chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.DarkGray;
      chartArea1.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
      chartArea1.AxisY.IsMarksNextToAxis = false;
      chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.DarkGray;
      chartArea1.Name = "ChartArea1";
      this.Chart.ChartAreas.Add(chartArea1);
      legend1.Enabled = false;
      legend1.Name = "Legend1";
      this.Chart.Legends.Add(legend1);
      this.Chart.Location = new System.Drawing.Point(14, 13);
      this.Chart.Name = "Chart";
      series1.ChartArea = "ChartArea1";
      series1.ChartType = SeriesChartType.Line;
      series1.Legend = "Legend1";
      series1.Name = "Series1";
      this.Chart.Series.Add(series1);
      this.Chart.Size = new System.Drawing.Size(526, 381);
      this.Chart.TabIndex = 0;
      this.Chart.Text = "Chart1";
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.Chart);
      this.Name = "InteropUserControl";
      this.Size = new System.Drawing.Size(556, 411);
      ((System.ComponentModel.ISupportInitialize)(this.Chart)).EndInit();
      this.ResumeLayout(false);
		}

    /// <summary>
    /// The setter is marked Synchronized, so it locks on the instance; the getter takes no lock.
    /// </summary>
    public virtual Chart Chart
    {
      [DebuggerNonUserCode]
      get
      {
        return this._Chart;
      }
      [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
      set
      {
        this._Chart = value;
      }
    }
		/// <summary>
		/// Runs when the assembly is registered for COM and hands the control's type to
		/// ComRegistration.RegisterControl.
		/// </summary>
		[ComRegisterFunction(), EditorBrowsable(EditorBrowsableState.Never)]
		static void Register(Type t)
		{
			ComRegistration.RegisterControl(t);
		}
		/// <summary>
		/// Counterpart of Register, run on COM unregistration.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), ComUnregisterFunction()]
		static void Unregister(Type t)
		{
			ComRegistration.UnregisterControl(t);
		}

		/// <summary>
		/// The accessors are Synchronized, so concurrent subscribe and unsubscribe calls on one
		/// instance are serialized instead of losing a combine.
		/// </summary>
		public event ClickEventHandler Click
		{
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			add
			{
        this.ClickEvent = (ClickEventHandler)System.Delegate.Combine(this.ClickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			remove
			{
        this.ClickEvent = (ClickEventHandler)System.Delegate.Remove(this.ClickEvent, value);
			}
		}

		public event DblClickEventHandler DblClick
		{
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			add
			{
				this.DblClickEvent = (DblClickEventHandler)System.Delegate.Combine(this.DblClickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			remove
			{
        this.DblClickEvent = (DblClickEventHandler)System.Delegate.Remove(this.DblClickEvent, value);
			}
		}
		
    
    [DebuggerNonUserCode()]
		private void InteropUserControl_Click(object sender, EventArgs e)
		{
			ClickEventHandler clickEvent = this.ClickEvent;
			if (clickEvent != null)
			{
				clickEvent();
			}
		}
		
    [DebuggerNonUserCode()]
		private void InteropUserControl_DoubleClick(object sender, EventArgs e)
		{
			DblClickEventHandler dblClickEvent = this.DblClickEvent;
			if (dblClickEvent != null)
			{
				dblClickEvent();
			}
		}
    /// <summary>
    /// Re-declared with new so the COM interface's Visible and Enabled bind here; both pass
    /// straight through to the base control.
    /// </summary>
    public new bool Visible
    {
      [DebuggerNonUserCode()]
      get
      {
        return base.Visible;
      }
      [DebuggerNonUserCode()]
      set
      {
        base.Visible = value;
      }
    }

    public new bool Enabled
    {
      [DebuggerNonUserCode()]
      get
      {
        return base.Enabled;
      }
      [DebuggerNonUserCode()]
      set
      {
        base.Enabled = value;
      }
    }

    /// <summary>
    /// COM clients pass colors as int; ActiveXControlHelpers converts between that int and the
    /// control's ForeColor in both directions.
    /// </summary>
    public new int ForegroundColor
    {
      [DebuggerNonUserCode()]
      get
      {
        return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
      }
      [DebuggerNonUserCode()]
      set
      {
        base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
      }
    }

    /// <summary>
    /// Same conversion as ForegroundColor, applied to the user control's BackColor; the chart's own
    /// background is set by SetBackColor instead.
    /// </summary>
    public new int BackgroundColor
    {
      [DebuggerNonUserCode()]
      get
      {
        return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
      }
      [DebuggerNonUserCode()]
      set
      {
        base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
      }
    }
    
    /// <summary>
    /// Background images are refused: the getter returns null whatever was set, a non-null value
    /// shows an information message box, and the base image is reset to null in every case.
    /// </summary>
    public override Image BackgroundImage
    {
      get
      {
        return null;
      }
      set
      {
        if (value != null)
        {
          Microsoft.VisualBasic.Interaction.MsgBox("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", Microsoft.VisualBasic.MsgBoxStyle.Information, null);
        }
        base.BackgroundImage = null;
      }
    }
    
    /// <summary>
    /// Only passes through to base.Refresh; it is listed in the COM interface so clients can force
    /// a repaint.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
    }
    
    [DebuggerNonUserCode()]
    private void UserControl_LostFocus(object sender, EventArgs e)
    {
      ActiveXControlHelpers.HandleFocus(this);
    }


		/// <summary>
		/// Handlers are wired before InitializeComponent, so the ControlAdded handler already runs
		/// when the chart is added and the chart gets the validation hook. OnCreateControl is then
		/// called directly as the last step of construction.
		/// </summary>
		public InteropUserControl()
		{
      this.LostFocus += new System.EventHandler(this.UserControl_LostFocus);
			this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.OnUserControlAdded);
			base.Click += new System.EventHandler(this.InteropUserControl_Click);
			DoubleClick += new System.EventHandler(this.InteropUserControl_DoubleClick);
			Load +=  new System.EventHandler(this.InteropUserControl_Load);
      this.InitializeComponent();
			OnCreateControl();
		}


    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Message 7, and message 528 with WParam 513 or 516 while focus is outside the
			// control, both raise Enter. Message 2 disposes the control once, guarded by
			// IsDisposed and Disposing, and base.WndProc still runs for every message, that one
			// included.
			if (m.Msg == 7)
			{
				this.OnEnter(new EventArgs());
			}
			if ((m.Msg == 528 && (m.WParam.ToInt32() == 513 || m.WParam.ToInt32() == 516 )) && !this.ContainsFocus)
			{
				this.OnEnter(new EventArgs());
			}
			if (m.Msg == 2 && !this.IsDisposed && !this.Disposing)
			{
				this.Dispose();
			}
			base.WndProc(ref m);
		}
		
    [DebuggerNonUserCode()]
		private void OnUserControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			// Runs for each child added, including the chart from InitializeComponent, and passes
			// ValidationHandler to ActiveXControlHelpers.WireUpHandlers for it.
			ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
		}
		
    [DebuggerNonUserCode()]
		internal void ValidationHandler(object sender, EventArgs e)
		{
			// Acts only once focus has left the control and all its children. Leave is raised
			// first, then Validating when CausesValidation is set. If a handler cancels and a
			// child is still active, focus returns to that child and Validated is skipped. If
			// there is no active child, a canceled validation still reaches Validated.
			if (!this.ContainsFocus)
			{
				this.OnLeave(e);
				if (this.CausesValidation)
				{
					CancelEventArgs ce = new CancelEventArgs();
					this.OnValidating(ce);
					if (ce.Cancel && this.ActiveControl != null)
					{
						this.ActiveControl.Focus();
						return;
					}
					this.OnValidated(e);
				}
			}
		}

    private SeriesChartType _ParseChartType(string chartType)
		{			
			// Lower-cases with the current culture and then compares with binary comparison, so
			// "StackedColumn100" maps to StackedColumn100. A name not listed falls through to
			// Point, and a null name throws at ToLower.
			string lowerChartType = chartType.ToLower();
			if (Operators.CompareString(lowerChartType, "area", false) == 0)
			{
				return SeriesChartType.Area;
			}
			else if (Operators.CompareString(lowerChartType, "bar", false) == 0)
			{
				return SeriesChartType.Bar;
			}
			else if (Operators.CompareString(lowerChartType, "boxplot", false) == 0)
			{
				return SeriesChartType.BoxPlot;
			}
			else if (Operators.CompareString(lowerChartType, "bubble", false) == 0)
			{
				return SeriesChartType.Bubble;
			}
			else if (Operators.CompareString(lowerChartType, "candlestick", false) == 0)
			{
				return SeriesChartType.Candlestick;
			}
			else if (Operators.CompareString(lowerChartType, "column", false) == 0)
			{
				return SeriesChartType.Column;
			}
			else if (Operators.CompareString(lowerChartType, "doughnut", false) == 0)
			{
				return SeriesChartType.Doughnut;
			}				
			else if (Operators.CompareString(lowerChartType, "errorbar", false) == 0)
			{
				return SeriesChartType.ErrorBar;
			}	
			else if (Operators.CompareString(lowerChartType, "fastline", false) == 0)
			{
				return SeriesChartType.FastLine;
			}	
			else if (Operators.CompareString(lowerChartType, "fastpoint", false) == 0)
			{
				return SeriesChartType.FastPoint;
			}	
			else if (Operators.CompareString(lowerChartType, "funnel", false) == 0)
			{
				return SeriesChartType.Funnel;
			}	
			else if (Operators.CompareString(lowerChartType, "kagi", false) == 0)
			{
				return SeriesChartType.Kagi;
			}			
			else if (Operators.CompareString(lowerChartType, "line", false) == 0)
			{
				return SeriesChartType.Line;
			}					
			else if (Operators.CompareString(lowerChartType, "pie", false) == 0)
			{
				return SeriesChartType.Pie;
			}					
			else if (Operators.CompareString(lowerChartType, "point", false) == 0)
			{
				return SeriesChartType.Point;
			}
			else if (Operators.CompareString(lowerChartType, "pointandfigure", false) == 0)
			{
				return SeriesChartType.PointAndFigure;
			}		
			else if (Operators.CompareString(lowerChartType, "polar", false) == 0)
			{
				return SeriesChartType.Polar;
			}	
			else if (Operators.CompareString(lowerChartType, "pyramid", false) == 0)
			{
				return SeriesChartType.Pyramid;
			}		
			else if (Operators.CompareString(lowerChartType, "radar", false) == 0)
			{
				return SeriesChartType.Radar;
			}					
			else if (Operators.CompareString(lowerChartType, "range", false) == 0)
			{
				return SeriesChartType.Range;
			}			
			else if (Operators.CompareString(lowerChartType, "rangebar", false) == 0)
			{
				return SeriesChartType.RangeBar;
			}			
			else if (Operators.CompareString(lowerChartType, "rangecolumn", false) == 0)
			{
				return SeriesChartType.RangeColumn;
			}							
			else if (Operators.CompareString(lowerChartType, "renko", false) == 0)
			{
				return SeriesChartType.Renko;
			}							
			else if (Operators.CompareString(lowerChartType, "spline", false) == 0)
			{
				return SeriesChartType.Spline;
			}				
			else if (Operators.CompareString(lowerChartType, "splinearea", false) == 0)
			{
				return SeriesChartType.SplineArea;
			}				
			else if (Operators.CompareString(lowerChartType, "splinerange", false) == 0)
			{
				return SeriesChartType.SplineRange;
			}				
			else if (Operators.CompareString(lowerChartType, "stackedarea", false) == 0)
			{
				return SeriesChartType.StackedArea;
			}				
			else if (Operators.CompareString(lowerChartType, "stackedarea100", false) == 0)
			{
				return SeriesChartType.StackedArea100;
			}	
			else if (Operators.CompareString(lowerChartType, "stackedbar", false) == 0)
			{
				return SeriesChartType.StackedBar;
			}	
			else if (Operators.CompareString(lowerChartType, "stackedbar100", false) == 0)
			{
				return SeriesChartType.StackedBar100;
			}	
			else if (Operators.CompareString(lowerChartType, "stackedcolumn", false) == 0)
			{
				return SeriesChartType.StackedColumn;
			}							
			else if (Operators.CompareString(lowerChartType, "stackedcolumn100", false) == 0)
			{
				return SeriesChartType.StackedColumn100;
			}						
			else if (Operators.CompareString(lowerChartType, "stepline", false) == 0)
			{
				return SeriesChartType.StepLine;
			}
			else if (Operators.CompareString(lowerChartType, "stock", false) == 0)
			{
				return SeriesChartType.Stock;
			}
			else if (Operators.CompareString(lowerChartType, "threelinebreak", false) == 0)
			{
				return SeriesChartType.ThreeLineBreak;
			}
			else
			{
				// Fallback for unrecognised names: the caller gets a point series rather than an
				// error.
				return SeriesChartType.Point;
			}
		}

    private ChartImageFormat _ParseChartImageFormat(string imageFormat)
    {
      // Starts as the enum's zero value, which is returned unchanged when no name matches, so an
      // unknown format name still yields a format instead of an error.
      ChartImageFormat chartImageFormat = default(ChartImageFormat);
      string lowerFormat = imageFormat.ToLower();
      if (Operators.CompareString(lowerFormat, "bmp", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Bmp;
      }
      else if (Operators.CompareString(lowerFormat, "emf", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Emf;
      }
      else if (Operators.CompareString(lowerFormat, "emfdual", false) == 0)
      {
        chartImageFormat = ChartImageFormat.EmfDual;
      }
      else if (Operators.CompareString(lowerFormat, "emfplus", false) == 0)
      {
        chartImageFormat = ChartImageFormat.EmfPlus;
      }
      else if (Operators.CompareString(lowerFormat, "gif", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Gif;
      }
      else if (Operators.CompareString(lowerFormat, "jpeg", false) == 0 || Operators.CompareString(lowerFormat, "jpg", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Jpeg;
      }
      else if (Operators.CompareString(lowerFormat, "png", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Png;
      }
      else if (Operators.CompareString(lowerFormat, "tiff", false) == 0)
      {
        chartImageFormat = ChartImageFormat.Tiff;
      }
      
      return chartImageFormat;
    }

    /// <summary>
    /// Build, revision and full version string all come from the version of the assembly holding
    /// this control, not from the host application.
    /// </summary>
    public int GetBuild()
    {
      return Assembly.GetExecutingAssembly().GetName().Version.Build;
    }

    public int GetRevision()
    {
      return Assembly.GetExecutingAssembly().GetName().Version.Revision;
    }

    public string GetVersion()
    {
      return Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    public void AddSerie(string serieName, string chartType)
    {
      // Every other series method finds the new series again by this name, and the chart type
      // comes from _ParseChartType, so a misspelt type quietly gives a point series.
      Series series1 = this.Chart.Series.Add(serieName);
      series1.ChartType = _ParseChartType(chartType);
    }

    public string GetCustomProperties(string serieName)
    {
      // FindByName returns null for an unknown name, so this and every other per-series method
      // throws NullReferenceException for a name never added with AddSerie or already removed by
      // Clear.
      Series series1 = this.Chart.Series.FindByName(serieName);
      return series1.CustomProperties;
    }

    public void SetLabel(string serieName, bool isValueShowAsLable, string label, string labelFormat)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      // All three label settings are written together, so changing one means passing the current
      // values of the other two.
      series1.IsValueShownAsLabel = isValueShowAsLable;
      series1.Label = label;
      series1.LabelFormat = labelFormat;
    }

    public void SetCustomProperties(string serieName, string customProperties)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      // Replaces the whole custom-properties string rather than merging; read it with
      // GetCustomProperties first to change one entry.
      series1.CustomProperties = customProperties;
    }

    public void SetBorderWidth(string serieName, int width)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      series1.BorderWidth = width;
    }

    public void SetChartSize(int width, int height)
    {
      // Resizes only the chart; the user control keeps its 556 by 411 size from
      // InitializeComponent, so a larger chart is cut off at the control's edges.
      this.Chart.Width = width;
      this.Chart.Height = height;
    }

    public void SetAxisXLabelStyleAngle(int angle)
    {
      // Every axis setter targets ChartAreas[0], the area created in InitializeComponent; Clear
      // removes series but keeps this area and its settings.
      this.Chart.ChartAreas[0].AxisX.LabelStyle.Angle = angle;
    }

    public void SetAxisYMaxMin(double min, double max)
    {
      this.Chart.ChartAreas[0].AxisY.Maximum = max;
      this.Chart.ChartAreas[0].AxisY.Minimum = min;
    }

    public void SetAxisYInterval(int interval, int offset)
    {
      this.Chart.ChartAreas[0].AxisY.Interval = interval;
      this.Chart.ChartAreas[0].AxisY.IntervalOffset = offset;
    }

    public void SetAxisYLabelFont(int min, int max)
    {
      // min and max are the smallest and largest font sizes the axis may use when auto-fitting its
      // labels.
      this.Chart.ChartAreas[0].AxisY.LabelAutoFitMinFontSize = min;
      this.Chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = max;
    }

    public void SetAxisXLabelFont(int min, int max)
    {
      this.Chart.ChartAreas[0].AxisX.LabelAutoFitMinFontSize = min;
      this.Chart.ChartAreas[0].AxisX.LabelAutoFitMaxFontSize = max;
    }

    public void SetAxisYGridColor(int red, int green, int blue)
    {
      // Color.FromArgb(r, g, b) gives an opaque color and throws ArgumentException for a component
      // outside 0 to 255; SetSerieColor and SetBackColor behave the same.
      this.Chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.FromArgb(red, green, blue);
    }

    public void SetAxisYGridWidth(int width)
    {
      this.Chart.ChartAreas[0].AxisY.MajorGrid.LineWidth = width;
    }

    public void SetAxisXGridWidth(int width)
    {
      this.Chart.ChartAreas[0].AxisX.MajorGrid.LineWidth = width;
    }

    public void SetSerieColor(string serieName, int red, int green, int blue)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      series1.Color = Color.FromArgb(red, green, blue);
    }

    public void SetBackColor(int red, int green, int blue)
    {
      // Colors the chart control itself, unlike BackgroundColor, which colors the surrounding user
      // control.
      this.Chart.BackColor = Color.FromArgb(red, green, blue);
    }

    public void AddPoint(string serieName, double xValue, double yValue)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      // Points are appended with numeric X in call order; nothing is sorted or deduplicated here.
      series1.Points.AddXY(xValue, yValue);
    }

    public void AddPointLabel(string serieName, string xValue, double yValue)
    {
      Series series1 = this.Chart.Series.FindByName(serieName);
      // The X value is Count + 1, taken before the add, so afterwards Count equals that X and a
      // custom label spanning Count ± 0.5 is centred on the point. Example: on an empty series the
      // first point gets X = 1 with a label from 0.5 to 1.5, and the third gets X = 3 with 2.5 to
      // 3.5. The labels sit on the shared X axis of ChartAreas[0].
      series1.Points.AddXY(series1.Points.Count + 1, yValue);
      this.Chart.ChartAreas[0].AxisX.CustomLabels.Add(series1.Points.Count - 0.5, series1.Points.Count + 0.5, xValue);
    }
    public void SaveChart(string filePath, string fileType)
    {
      // The image format comes from fileType alone, not from the extension in filePath, so a
      // file's name and its actual format can differ.
      this.Chart.SaveImage(filePath, _ParseChartImageFormat(fileType));
    }
    /// <summary>
    /// Removes every series, including Series1 from InitializeComponent, but leaves ChartAreas[0]
    /// and its axis settings in place.
    /// </summary>
    public void Clear()
    {
      // The custom X-axis labels of AddPointLabel go with the series, so a later AddPointLabel run
      // restarts at X = 1 on an empty axis.
      Chart.Series.Clear();
      this.Chart.ChartAreas[0].AxisX.CustomLabels.Clear();
    }

    private void InteropUserControl_Load(object sender, EventArgs e)
    {
      // Clearing on Load discards Series1 and any series present before Load, so the control
      // starts with no series.
      Clear();
    }

	}
}
