/*
 * Finds WIA scanners through the WIA.DeviceManager COM object, created by ProgID on each call, and
 * scans by reconnecting to a stored DeviceID and transferring that device's first item as one
 * Image. CheckScannerAvailability reuses the full listing, so a scanner counts as gone as soon as
 * WIA stops listing it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;
using WIA;

namespace ScannerApplication
{
  public class WiaScannerOperations : IScannerInterface
  {
    public List<ScannerInfo> GetInstalledScanners()
    {
      List<ScannerInfo> scanners = new List<ScannerInfo>();

      IDeviceManager deviceManager = (IDeviceManager)Interaction.CreateObject("WIA.DeviceManager");
      DeviceInfos deviceInfos = deviceManager.DeviceInfos;

      // WIA numbers its collections from 1. Only scanners are listed, not cameras or video.
      for (int i = 1; i <= deviceInfos.Count; i++)
      {
        DeviceInfo deviceInfo = deviceInfos[i];
        if (deviceInfo.Type == WiaDeviceType.ScannerDeviceType)
        {
          // WiaDeviceId is kept so that Scan and CheckScannerAvailability can find the device
          // again; neither of them compares Name.
          scanners.Add(new ScannerInfo() { Name = deviceInfo.Properties["Name"].Value.ToString(), ScannerDriverType = ScannerDriverTypes.WIA, WiaDeviceId = deviceInfo.DeviceID });
        }
      }

      return scanners;
    }

    /// <summary>
    /// Only WIA entries can match, by their WiaDeviceId.
    /// </summary>
    public bool CheckScannerAvailability(ScannerInfo scannerInfo)
    {
      return scannerInfo.ScannerDriverType == ScannerDriverTypes.WIA
        && GetInstalledScanners().Any(i => i.WiaDeviceId == scannerInfo.WiaDeviceId);
    }

    public List<Image> Scan(ScannerInfo scannerInfo)
    {
      IDeviceManager deviceManager = (IDeviceManager)Interaction.CreateObject("WIA.DeviceManager");
      // Kobler til scanneren med lagret DeviceID.
      Device device = deviceManager.DeviceInfos[scannerInfo.WiaDeviceId].Connect();

      // Overfører første item, i enhetens standardformat.
      ICommonDialog commonDialog = (ICommonDialog)Interaction.CreateObject("WIA.CommonDialog");
      ImageFile imageFile = (ImageFile)commonDialog.ShowTransfer(device.Items[1]);
      byte[] data = (byte[])imageFile.FileData.BinaryData;

      // The MemoryStream is left open because GDI+ reads from it for as long as the Image lives;
      // the list always holds exactly one page.
      return new List<Image>() { Image.FromStream(new MemoryStream(data)) };
    }
  }
}
