/*
 * Adds and removes the keys under HKEY_CLASSES_ROOT\CLSID\{class guid} that mark a COM class as an
 * ActiveX control. These are an empty Control key plus MiscStatus, TypeLib and Version keys with
 * default values set. The class key itself is never deleted.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace InteropMSChart
{
  public static class ComRegistration
  {
    private static readonly string[] ControlKeys = { "Control", "MiscStatus", "TypeLib", "Version" };

    public static void RegisterControl(Type t)
    {
      Version version = t.Assembly.GetName().Version;
      // This needs a Guid attribute on the assembly; without one, typeLib is null and the TypeLib
      // step throws.
      GuidAttribute typeLib = (GuidAttribute)Attribute.GetCustomAttribute(t.Assembly, typeof(GuidAttribute));
      using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClassKey(t)))
      {
        key.CreateSubKey("Control").Close();
        SetDefaultValue(key, "MiscStatus", "0");
        SetDefaultValue(key, "TypeLib", "{" + typeLib.Value + "}");
        SetDefaultValue(key, "Version", version.Major + "." + version.Minor);
      }
    }

    private static void SetDefaultValue(RegistryKey key, string name, string value)
    {
      using (RegistryKey subKey = key.CreateSubKey(name))
      {
        subKey.SetValue("", value);
      }
    }

    public static void UnregisterControl(Type t)
    {
      using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ClassKey(t), true))
      {
        if (key == null)
        {
          return;
        }
        foreach (string name in ControlKeys)
        {
          // false skips a missing subkey, so a second unregister does nothing more.
          key.DeleteSubKey(name, false);
        }
      }
    }

    private static string ClassKey(Type t)
    {
      // The "B" format wraps the GUID in braces.
      return "CLSID\\" + t.GUID.ToString("B");
    }
  }
}
