// Stand-in for the WIA service and its scanners (a device here): the classes that
// Interaction.CreateObject finds by the ProgIDs WIA.DeviceManager and WIA.CommonDialog, with only
// what WiaScannerOperations calls. Each folder $SCANNER_STANDIN_DIR/wia/<name>/ is a scanner named
// <name>; a transfer gives that folder's first image file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using WIA;

namespace WiaStandIn
{
  [ProgId("WIA.DeviceManager")]
  public class StandInDeviceManager : IDeviceManager, DeviceInfos
  {
    private readonly List<StandInScanner> scanners = StandInScanners.Names("wia").Select(n => new StandInScanner(n)).ToList();

    public DeviceInfos DeviceInfos => this;

    public int Count => scanners.Count;

    public DeviceInfo this[object Index] => Index is string id ? scanners.Single(s => s.DeviceID == id) : scanners[(int)Index - 1];
  }

  /// <summary>
  /// One scanner, seen as its DeviceInfo, as the connected Device, as its one-item Items and that
  /// Item, and as its Properties.
  /// </summary>
  public class StandInScanner : DeviceInfo, Device, Items, Item, Properties
  {
    private readonly string name;

    public StandInScanner(string name)
    {
      this.name = name;
    }

    public string Folder => StandInScanners.Folder("wia", name);

    public string DeviceID => "STANDIN\\" + name;

    public WiaDeviceType Type => WiaDeviceType.ScannerDeviceType;

    public Properties Properties => this;

    public Device Connect() => this;

    public Items Items => this;

    public Item this[int Index] => Index == 1 ? this : throw new ArgumentOutOfRangeException(nameof(Index));

    public Property this[object Index] => "Name".Equals(Index) ? new StandInProperty(name) : throw new ArgumentException("No property " + Index);
  }

  public class StandInProperty : Property
  {
    public StandInProperty(object value)
    {
      Value = value;
    }

    public object Value { get; private set; }
  }

  [ProgId("WIA.CommonDialog")]
  public class StandInCommonDialog : ICommonDialog
  {
    public Device ShowSelectDevice(WiaDeviceType DeviceType, bool AlwaysSelectDevice, bool CancelError)
    {
      throw new NotSupportedException();
    }

    public object ShowTransfer(Item Item, string FormatID, bool CancelError)
    {
      return new StandInImageFile(File.ReadAllBytes(StandInScanners.Pages(((StandInScanner)Item).Folder).First()));
    }
  }

  /// <summary>
  /// The transferred file, and its FileData vector.
  /// </summary>
  public class StandInImageFile : ImageFile, Vector
  {
    public StandInImageFile(byte[] data)
    {
      BinaryData = data;
    }

    public Vector FileData => this;

    public object BinaryData { get; private set; }
  }
}
