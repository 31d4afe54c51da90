using WebSocketsCmd.Server.Commands;

namespace WebSocketsCmd.Server.Serialization
{
  /// <summary>
  /// En kommando fra en web socket-klient; Command sier hvilken.
  /// </summary>
  public class ScannerCommand
  {
    public ScannerCommands Command { get; set; }
  }
}
