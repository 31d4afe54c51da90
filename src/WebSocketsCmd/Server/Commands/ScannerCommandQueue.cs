using System;
using System.Collections.Concurrent;
using WebSocketsCmd.Server.Serialization;

namespace WebSocketsCmd.Server.Commands
{

  /// <summary>
  /// Produsentens del av kommandokøen.
  /// </summary>
  public static class ScannerCommandQueue
  {
    /// <summary>
    /// Kalles for å legge en klar melding til i køen.
    /// </summary>
    /// <param name="value">Meldingen</param>
    public static void Push(ScannerCommand value)
    {
      // Enqueue comes before the event so a handler calling Pop finds the command.
      commands.Enqueue(value);
      // The event fires once per push on the pushing thread; consumers should drain with Pop until
      // it returns null.
      OnCommandAvailable();
    }

    /// <summary>
    /// Kalles for å hente neste item i køen.
    /// </summary>
    /// <returns>ScannerCommand-objektet.</returns>
    public static ScannerCommand Pop()
    {
      ScannerCommand result;
      if (commands.TryDequeue(out result))
      {
        return result;
      }
      // Null means the queue was empty, possibly because another consumer took the item first.
      return null;
    }

    //Den thread-safe kommandokøen:
    private static ConcurrentQueue<ScannerCommand> commands = new ConcurrentQueue<ScannerCommand>();

    //Hendelsen som utløses når en melding kommer.
    public static event CommandAvailableEventHandler CommandAvailable;
    public static void OnCommandAvailable()
    {
      if (CommandAvailable != null)
      {
        CommandAvailable(null, EventArgs.Empty);
      }
    }
  }
}
