using System;
using System.Drawing;
using System.Windows.Forms;

namespace InteropMSChart
{
  public static class ActiveXControlHelpers
  {
    // COM hosts pass colours as OLE colour integers, 0x00BBGGRR.
    public static int GetOleColorFromColor(Color color)
    {
      return ColorTranslator.ToOle(color);
    }

    public static Color GetColorFromOleColor(int oleColor)
    {
      return ColorTranslator.FromOle(oleColor);
    }

    public static void WireUpHandlers(Control control, EventHandler handler)
    {
      control.LostFocus += handler;
      foreach (Control child in control.Controls)
      {
        WireUpHandlers(child, handler);
      }
    }

    public static void HandleFocus(UserControl userControl)
    {
      // A COM host moves focus on its own, so ActiveControl can lag behind the child that now
      // holds the focus.
      foreach (Control child in userControl.Controls)
      {
        if (child.ContainsFocus && userControl.ActiveControl != child)
        {
          userControl.ActiveControl = child;
        }
      }
    }
  }
}
