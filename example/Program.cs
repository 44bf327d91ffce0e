/*
 * Runs the control as a COM host would. With "register" or "unregister" it finds the single static
 * method on InteropUserControl that carries the matching COM registration attribute, invokes it
 * and exits. Otherwise it sites the control on a form and, once the form is shown, builds a column
 * series and a line series through the control's COM interface. Any other argument is taken as an
 * image path: the chart is saved there and the form is closed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InteropMSChart
{
  // Does a COM host's part: registers the control as regasm would, or sites it on a form and builds
  // a chart through its COM interface.
  internal static class Program
  {
    [STAThread]
    private static void Main(string[] args)
    {
      string argument = args.Length > 0 ? args[0] : null;
      if (argument == "register" || argument == "unregister")
      {
        Type function = argument == "register" ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
        // Single throws unless exactly one static method, public or not, carries the attribute.
        MethodInfo method = typeof(InteropUserControl).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Single(m => m.IsDefined(function));
        method.Invoke(null, new object[] { typeof(InteropUserControl) });
        Console.WriteLine(argument + ": HKEY_CLASSES_ROOT\\CLSID\\{" + InteropUserControl.ClassId + "}");
        return;
      }

      Form form = new Form { Text = "InteropMSChart", ClientSize = new Size(556, 411) };
      InteropUserControl control = new InteropUserControl();
      control.Click += () => Console.WriteLine("Click");
      control.DblClick += () => Console.WriteLine("DblClick");
      form.Controls.Add(control);
      // A host builds its chart once the control is sited and shown, after its Load.
      form.Shown += (sender, e) =>
      {
        InteropUserControl._InteropUserControl chart = control;
        chart.AddSerie("Sales", "Column");
        chart.AddPointLabel("Sales", "Jan", 12);
        chart.AddPointLabel("Sales", "Feb", 19);
        chart.AddPointLabel("Sales", "Mar", 15);
        chart.AddPointLabel("Sales", "Apr", 24);
        chart.SetLabel("Sales", true, null, "N0");
        chart.AddSerie("Target", "Line");
        for (int month = 1; month <= 4; month++)
        {
          // Target points sit at X 1 to 4, where the labelled Sales points lie, with Y values 15,
          // 18, 21 and 24.
          chart.AddPoint("Target", month, 12 + 3 * month);
        }
        chart.SetSerieColor("Target", 220, 20, 60);
        chart.SetAxisYMaxMin(0, 30);
        // With Y fixed at 0 to 30, an interval of 5 from offset 0 gives seven gridlines: 0, 5, and
        // so on up to 30.
        chart.SetAxisYInterval(5, 0);
        chart.SetBackColor(250, 250, 240);
        chart.Refresh();
        if (argument != null)
        {
          // The type is the extension without its dot, so "out.png" gives "png".
          chart.SaveChart(argument, Path.GetExtension(argument).TrimStart('.'));
          form.Close();
        }
      };
      Application.Run(form);
    }
  }
}
