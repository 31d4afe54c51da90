using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TwainDotNet;
using TwainDotNet.TwainNative;
using TwainDotNet.WinFroms;

namespace ScannerApplication
{
  public class TwainScannerOperations : IScannerInterface
  {
    private Form owner;

    /// <summary>
    /// Area in centimetres: 29.7 by 21 with a 0.1 offset, about an A4 page.
    /// </summary>
    private static AreaSettings AreaSettings = new AreaSettings(Units.Centimeters, 0.1f, 0.1f, 29.7f, 21f);

    public TwainScannerOperations(Form owner)
    {
      this.owner = owner;
    }

    public List<ScannerInfo> GetInstalledScanners()
    {
      List<ScannerInfo> scanners = new List<ScannerInfo>();

      DataSourceManager dataSourceManager = new DataSourceManager(DataSourceManager.DefaultApplicationId,
        new WinFormsWindowMessageHook(owner));
      List<DataSource> dataSources = DataSource.GetAllSources(dataSourceManager.ApplicationId, dataSourceManager.MessageHook);
      
      // Sources whose product name contains "WIA" are excluded, so only native TWAIN drivers are
      // listed.
      IEnumerable<DataSource> sources = from i in dataSources
                                        where !i.SourceId.ProductName.Contains("WIA")
                                        select i;

      foreach (DataSource source in sources)
      {
        scanners.Add(new ScannerInfo() { Name = source.SourceId.ProductName, ScannerDriverType = ScannerDriverTypes.TWAIN } );
      }

      return scanners;
    }

    /// <summary>
    /// Only TWAIN entries can match; the name must equal a listed source exactly, case-sensitive.
    /// </summary>
    public bool CheckScannerAvailability(ScannerInfo scannerInfo)
    {
      if (scannerInfo.ScannerDriverType == ScannerDriverTypes.TWAIN)
      {
        // Enumerates the data sources again on every call.
        List<ScannerInfo> scannerInfos = GetInstalledScanners();
        foreach(ScannerInfo si in scannerInfos)
        {
          if (si.Name == scannerInfo.Name)
          {
            return true;
          }
        }
      }
      return false;
    }

    public List<Image> Scan(ScannerInfo scannerInfo)
    {
      // Signal når scanningen er ferdig
      ManualResetEventSlim scanCompleteEvent = new ManualResetEventSlim(false);

      // Kan holde flere enn et bilde hvis vi ønsker det. Beholdes som er liste.
      List<Image> images = new List<Image>();

      // Starter Twain
      Twain twain = new Twain(new WinFormsWindowMessageHook(owner));
      // Selection is by product name, the only identifier stored for TWAIN scanners.
      twain.SelectSource(scannerInfo.Name);

      // Bilde klart til deling
      twain.TransferImage += (sender, args) =>
      {
        if (args.Image != null)
        {
            images.Add(args.Image);
        }
      };

      // Scanningen er ferdig! Setter signalet.
      twain.ScanningComplete += (sender, e) =>
      {
        // Raised when transfer ends or the driver UI is closed, releasing the wait loop below.
        scanCompleteEvent.Set();
      };
      
      // Setter opp scanner settings.
      ScanSettings scanSettings = new ScanSettings();
      // The driver's own dialog is shown, so the user starts or cancels the scan there.
      scanSettings.ShowTwainUI = true;
      scanSettings.ShowProgressIndicatorUI = true;
      scanSettings.Resolution = new ResolutionSettings() { Dpi = 100 };
      scanSettings.Area = AreaSettings;
      // All pages from a feeder are transferred; each non-null image is appended in order.
      scanSettings.ShouldTransferAllPages = true;
      scanSettings.Rotation = new RotationSettings { AutomaticRotate = false, AutomaticBorderDetection = true };

      // The loop polls every 100 ms and pumps messages so the TWAIN window hook on the owner form
      // keeps working on this UI thread; blocking without DoEvents would stall the scan.
      try
      {
        // Starter scanningen.
        twain.StartScanning(scanSettings);
        // Mens vi venter på scanningen.....
        while (!scanCompleteEvent.Wait(100))
        {
          // Må la min tråd være med.
          Application.DoEvents();
        }
      }
      catch (Exception)
      {
        // En grunn kan være hvis man ikke trykker Scan, men bare lukker GUI'en.
      }

      // Og returnerer bildet / bildene, som er List<Image>.
      return images;
    }
  }
}
