/*
 * Accepts web socket connections on the loopback address at the port kept in Settings, turns each
 * text message into a command with ScannerCommandSerializer and pushes it onto
 * ScannerCommandQueue, logging connects, disconnects and each received command to LogHub. A
 * message that is not JSON or names no known command is logged and dropped, and its connection
 * stays open.
 */
using System.Net;
using Newtonsoft.Json;
using ScannerApplication.Properties;
using WebSocketSharp;
using WebSocketSharp.Server;
using WebSocketsCmd.Server.Commands;
using WebSocketsCmd.Server.Serialization;

namespace ScannerApplication.WebSocketsServer
{
  /// <summary>
  /// Lytter etter web socket-klienter på localhost, og legger hver kommando de sender i
  /// ScannerCommandQueue.
  /// </summary>
  public class WebSocketServer
  {
    private WebSocketSharp.Server.WebSocketServer server;

    public void StartService()
    {
      int port = Settings.Default.WebSocketPort;
      server = new WebSocketSharp.Server.WebSocketServer(IPAddress.Loopback, port);
      // WebSocketSharp makes a new ScannerClient for each session at the root path.
      server.AddWebSocketService<ScannerClient>("/");
      server.Start();
      LogHub.OnLogItemAvailable("Lytter på ws://localhost:" + port + "/");
    }

    private class ScannerClient : WebSocketBehavior
    {
      protected override void OnOpen()
      {
        LogHub.OnLogItemAvailable("Klient tilkoblet");
      }

      protected override void OnClose(CloseEventArgs e)
      {
        LogHub.OnLogItemAvailable("Klient frakoblet");
      }

      protected override void OnMessage(MessageEventArgs e)
      {
        ScannerCommand command;
        try
        {
          command = ScannerCommandSerializer.Deserialize(e.Data);
        }
        catch (JsonException ex)
        {
          LogHub.OnLogItemAvailable("Ugyldig melding: " + ex.Message);
          return;
        }
        LogHub.OnLogItemAvailable("Mottok kommando " + command.Command);
        ScannerCommandQueue.Push(command);
      }
    }
  }
}
