// Stand-in for the TwainDotNet library and the TWAIN source manager and scanners behind it (a
// device here), with only what TwainScannerOperations calls. Each folder
// $SCANNER_STANDIN_DIR/twain/<product name>/ is a source; its image files, in name order, are the
// pages in its feeder. Resolution, area and rotation are ignored.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TwainDotNet.TwainNative;
using TwainDotNet.WinFroms;

namespace TwainDotNet
{
  public class DataSourceManager
  {
    public static readonly Identity DefaultApplicationId = new Identity();

    public DataSourceManager(Identity applicationId, WinFormsWindowMessageHook messageHook)
    {
      ApplicationId = applicationId;
      MessageHook = messageHook;
    }

    public Identity ApplicationId { get; private set; }

    public WinFormsWindowMessageHook MessageHook { get; private set; }
  }

  public class DataSource
  {
    public Identity SourceId { get; private set; }

    public static List<DataSource> GetAllSources(Identity applicationId, WinFormsWindowMessageHook messageHook)
    {
      return StandInScanners.Names("twain").Select(n => new DataSource { SourceId = new Identity { ProductName = n } }).ToList();
    }
  }

  public class Twain
  {
    private string sourceFolder;

    /// <summary>
    /// The message hook is ignored and nothing is opened here, whereas the library's constructor
    /// opens the TWAIN source manager with it.
    /// </summary>
    public Twain(WinFormsWindowMessageHook messageHook)
    {
    }

    public event EventHandler<TransferImageEventArgs> TransferImage;

    public event EventHandler ScanningComplete;

    public void SelectSource(string productName)
    {
      string folder = StandInScanners.Folder("twain", productName);
      if (!Directory.Exists(folder))
      {
        throw new ArgumentException("No TWAIN source named " + productName);
      }
      sourceFolder = folder;
    }

    /// <summary>
    /// Every page and then ScanningComplete are raised on the calling thread before this returns,
    /// and the settings are ignored; the library delivers them later through window messages.
    /// </summary>
    public void StartScanning(ScanSettings settings)
    {
      foreach (string page in StandInScanners.Pages(sourceFolder))
      {
        TransferImage?.Invoke(this, new TransferImageEventArgs { Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(page))) });
      }
      ScanningComplete?.Invoke(this, EventArgs.Empty);
    }
  }

  public class TransferImageEventArgs : EventArgs
  {
    public Image Image { get; set; }
  }

  public class ScanSettings
  {
    public bool ShowTwainUI { get; set; }
    public bool ShowProgressIndicatorUI { get; set; }
    public ResolutionSettings Resolution { get; set; }
    public AreaSettings Area { get; set; }
    public bool ShouldTransferAllPages { get; set; }
    public RotationSettings Rotation { get; set; }
  }

  public class ResolutionSettings
  {
    public int Dpi { get; set; }
  }

  public class AreaSettings
  {
    public AreaSettings(Units units, float top, float left, float bottom, float right)
    {
    }
  }

  public class RotationSettings
  {
    public bool AutomaticRotate { get; set; }
    public bool AutomaticBorderDetection { get; set; }
  }
}

namespace TwainDotNet.TwainNative
{
  public enum Units
  {
    Centimeters
  }

  public class Identity
  {
    public string ProductName { get; set; }
  }
}

namespace TwainDotNet.WinFroms
{
  public class WinFormsWindowMessageHook
  {
    public WinFormsWindowMessageHook(Form window)
    {
    }
  }
}
