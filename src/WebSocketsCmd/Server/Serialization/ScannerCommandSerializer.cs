using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketsCmd.Server.Commands;

namespace WebSocketsCmd.Server.Serialization
{
  /// <summary>
  /// Leser en JSON-tekstmelding, som {"Command":"StartScan", ...}, til riktig kommando.
  /// </summary>
  public static class ScannerCommandSerializer
  {
    /// <summary>
    /// Throws a JsonException when the text is not JSON, or names no known command.
    /// </summary>
    public static ScannerCommand Deserialize(string message)
    {
      JObject json = JObject.Parse(message);
      switch (json.Value<string>("Command"))
      {
        case nameof(ScannerCommands.StartScan):
          return json.ToObject<StartScanCommand>();
        default:
          throw new JsonSerializationException("Ukjent kommando: " + json["Command"]);
      }
    }
  }
}
