using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WebSocketsCmd.Server.Commands;
using WebSocketsCmd.Server.Serialization;
using Xunit;

namespace ScannerApplication.Tests
{
  /// <summary>
  /// The rules the jobs rest on, and their error paths.
  /// </summary>
  public class RuleTests
  {
    [Fact]
    public void StartScanMessageIsReadIntoAStartScanCommand()
    {
      Guid identifier = Guid.NewGuid();

      StartScanCommand command = Assert.IsType<StartScanCommand>(ScannerCommandSerializer.Deserialize(TestProgram.StartScan(identifier, "http://localhost:8000/")));

      Assert.Equal(ScannerCommands.StartScan, command.Command);
      Assert.Equal(identifier, command.Identifier);
      Assert.Equal("http://localhost:8000/", command.HostAddress);
    }

    [Theory]
    [InlineData("{\"Command\":\"StopScan\"}")]
    [InlineData("{\"Identifier\":\"4b3c2a1d-0000-0000-0000-000000000000\"}")]
    [InlineData("{\"Command\":0}")]
    [InlineData("StartScan")]
    public void MessageNamingNoKnownCommandIsRejected(string message)
    {
      Assert.ThrowsAny<JsonException>(() => ScannerCommandSerializer.Deserialize(message));
    }

    [Theory]
    [InlineData(2400, 1200, 1200, 600)]
    [InlineData(1300, 2600, 600, 1200)]
    [InlineData(600, 900, 600, 900)]
    public void SaveShrinksToFitKeepingProportionsAndNeverEnlarges(int width, int height, int savedWidth, int savedHeight)
    {
      using (Bitmap image = new Bitmap(width, height))
      using (MemoryStream stream = new MemoryStream())
      {
        Utilities.Save(image, 1200, 1200, 100, stream);

        stream.Position = 0;
        Assert.Equal(new Size(savedWidth, savedHeight), Image.FromStream(stream).Size);
      }
    }

    [Fact]
    public void FailedUploadIsLoggedNotThrown()
    {
      string logged = null;
      Action<string> log = item => logged = item;
      LogHub.LogItemAvailable += log;
      try
      {
        Utilities.UploadString("AAAA", "1", "http://127.0.0.1:" + TestProgram.FreePort() + "/").Wait();
      }
      finally
      {
        LogHub.LogItemAvailable -= log;
      }
      Assert.StartsWith("Opplasting av side feilet:", logged);
    }

    [Fact]
    public void WiaListsScannersByDeviceIdAndScansTheFirstPage()
    {
      TestProgram program = new TestProgram();
      program.AddScanner("wia", "Foto", new Size(30, 20), new Size(40, 50));
      WiaScannerOperations wia = new WiaScannerOperations();

      ScannerInfo scanner = Assert.Single(wia.GetInstalledScanners());
      Assert.Equal("Foto", scanner.Name);
      Assert.Equal(ScannerDriverTypes.WIA, scanner.ScannerDriverType);
      Assert.True(wia.CheckScannerAvailability(new ScannerInfo { ScannerDriverType = ScannerDriverTypes.WIA, WiaDeviceId = scanner.WiaDeviceId }));
      Assert.False(wia.CheckScannerAvailability(new ScannerInfo { ScannerDriverType = ScannerDriverTypes.WIA, WiaDeviceId = "STANDIN\\Borte" }));
      Assert.Equal(new Size(30, 20), Assert.Single(wia.Scan(scanner)).Size);
    }
  }
}
