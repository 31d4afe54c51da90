/*
 * Saves one chosen scanner per Windows user under a fixed key in HKEY_CURRENT_USER and reads it
 * back. SetScannerInfo writes the driver type as a DWORD and stores a null name or device id as an
 * empty string. GetScannerInfo returns a default object when the key or subkey is missing.
 */
using Microsoft.Win32;

namespace ScannerApplication
{
  public class ScannerInfo
  { 
    public string Name { get; set; }
    public ScannerDriverTypes ScannerDriverType { get; set; }
    public string WiaDeviceId { get; set; }

    public override string ToString()
    {
      return Name + " (" + ScannerDriverType + ")";
    }
  }

  public static class RegistryHandler
  {
    private static string baseKey = "Software\\QUANENIX AS\\QuanenixScan";

    public static void SetScannerInfo(ScannerInfo scannerInfo)
    {
      // CreateSubKey opens the key if it exists, so saving overwrites the previous choice.
      RegistryKey k = Registry.CurrentUser.CreateSubKey(RegistryHandler.baseKey);
      RegistryKey k2 = k.CreateSubKey("ScannerInfo");
      k2.SetValue("ScannerDriverType", scannerInfo.ScannerDriverType, RegistryValueKind.DWord);
      k2.SetValue("ScannerDeviceName", scannerInfo.Name != null ? scannerInfo.Name : string.Empty, RegistryValueKind.String);
      k2.SetValue("WiaDeviceId", scannerInfo.WiaDeviceId != null ? scannerInfo.WiaDeviceId : string.Empty, RegistryValueKind.String);
      k2.Close();
      k.Close();
    }
    
    public static ScannerInfo GetScannerInfo()
    {
      ScannerInfo scannerInfo = new ScannerInfo();
      RegistryKey k = Registry.CurrentUser.OpenSubKey(RegistryHandler.baseKey, false);
      if (k != null)
      {
        RegistryKey k2 = k.OpenSubKey("ScannerInfo");
        if (k2 != null)
        {
          // A stored DWORD comes back as a boxed int, which unboxes straight to the enum. If the
          // value is missing, the boxed UKJENT default is used.
          scannerInfo.ScannerDriverType = (ScannerDriverTypes)k2.GetValue("ScannerDriverType", ScannerDriverTypes.UKJENT);
          scannerInfo.Name = k2.GetValue("ScannerDeviceName", string.Empty).ToString();
          scannerInfo.WiaDeviceId = k2.GetValue("WiaDeviceId", string.Empty).ToString();
          k2.Close();
        }
        k.Close();
      }
      // If nothing was saved, the name and device id stay null and the driver type keeps its
      // default.
      return scannerInfo;
    }
  }
}
