/*
 * Declares the StartScan command and an event delegate that passes plain EventArgs.
 */
using System;

namespace WebSocketsCmd.Server.Commands
{
    public enum ScannerCommands
    {
        StartScan
    }

    public delegate void CommandAvailableEventHandler(object sender, EventArgs e);
}
