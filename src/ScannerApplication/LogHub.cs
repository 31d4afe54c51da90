using System;

namespace ScannerApplication
{
  /// <summary>
  /// Logghåndtereren. Abonnenter får nye log items når de kommer.
  /// Procedurer kan legge til nye items i loggen via 
  /// LogHub.OnLogItemAvailable(string logItem)
  /// </summary>
  public static class LogHub
  {
    /// <summary>
    /// Hub'en for log items.
    /// </summary>
    public static event Action<string> LogItemAvailable;

    /// <summary>
    /// Kalles opp for å gi sitt bidrag til loggen. 
    /// </summary>
    /// <param name="logItem">Det som skal loggføres.</param>
    public static void OnLogItemAvailable(string logItem)
    {
      // With no subscribers the log item is dropped silently.
      if (LogItemAvailable != null)
      {
        // Subscribers run synchronously on the caller's thread, in subscription order; an
        // exception in one stops the rest and reaches the caller.
        LogItemAvailable(logItem);
      }
    }
  }
}
