using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WebSocketsCmd.Server.Serialization;
using Xunit;

namespace ScannerApplication.Tests
{
  /// <summary>
  /// Error paths of the command reader and the upload. Save's scaling is checked by the TWAIN
  /// upload test.
  /// </summary>
  public class ErrorPathTests
  {
    [Fact]
    public void MessageNamingNoKnownCommandIsRejected()
    {
      Assert.ThrowsAny<JsonException>(() => ScannerCommandSerializer.Deserialize("{\"Command\":\"StopScan\"}"));
    }

    [Fact]
    public async Task FailedUploadIsLoggedNotThrown()
    {
      string logged = null;
      Action<string> log = item => logged = item;
      LogHub.LogItemAvailable += log;
      try
      {
        await Utilities.UploadString("AAAA", "1", "http://127.0.0.1:" + TestProgram.FreePort() + "/");
      }
      finally
      {
        LogHub.LogItemAvailable -= log;
      }
      Assert.StartsWith("Opplasting av side feilet:", logged);
    }
  }
}
