using System;
using WebSocketsCmd.Server.Serialization;

namespace WebSocketsCmd.Server.Commands
{
  /// <summary>
  /// Starter en scanning. Sidene lastes opp til HostAddress, merket med Identifier.
  /// </summary>
  public class StartScanCommand : ScannerCommand
  {
    public Guid Identifier { get; set; }

    public string HostAddress { get; set; }
  }
}
