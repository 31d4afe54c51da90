/*
 * Opens the scanner module's main form with the startup arguments, but only when no other process
 * already holds the named mutex. A second launch shows an information message and returns.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace ScannerApplication
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application. Gets args.
    /// </summary>
    /// <param name="args">The startup arguments.</param>
    [STAThread]
    static void Main( string[] args )
    {
      bool createdNew;
      // The mutex is created owned by this thread and released when Main returns, after the form's
      // message loop ends.
      using ( Mutex mutex = new Mutex( true, "BUSscanModule", out createdNew ) )
      {
        if ( createdNew )
        {
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault( false );
          Application.Run( new MainForm( args ) );
        }
        else
        {
          MessageBox.Show( "QUANENIX Scanner Modul er allerede startet.", "QUANENIX Scanner Modul", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
    }
  }
}
