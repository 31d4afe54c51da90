/*
 * Runs as a mostly hidden tray application that accepts scan requests from a WebSocket server and
 * uploads the scanned pages. The constructor reads the saved scanner choice from the registry,
 * lists the installed TWAIN and WIA scanners, subscribes to the command queue and the log hub,
 * then starts the server. A StartScan command stores the request's identifier and host and posts
 * PerformScanAndUpload to the UI thread, which scans, base64-encodes and uploads each page, then
 * sends a closing null upload. Visibility is gated by allowVisible through SetVisibleCore, and a
 * user close only hides the form unless allowClose was set from the tray's exit item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScannerApplication.WebSocketsServer;
using System.Diagnostics;
using WebSocketsCmd.Server.Commands;

namespace ScannerApplication
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Casting the AddToLog method group to this type gives BeginInvoke the Delegate it
        /// requires.
        /// </summary>
        private delegate void AddToLogDelegate(string logItem);
        public delegate void InvokeDelegate();

        /// <summary>
        /// Loaded from the registry at construction and replaced when the user commits a combo box
        /// choice; the scan, close and view logic all read it.
        /// </summary>
        private ScannerInfo selectedScanner;
        /// <summary>
        /// Filled once in the constructor, TWAIN entries first and then WIA, and copied into the
        /// combo box in that order on Load.
        /// </summary>
        private List<ScannerInfo> availableScanners = new List<ScannerInfo>();
        /// <summary>
        /// Set together with hostName by each accepted StartScan and reused for every upload of
        /// that scan, including the final null upload.
        /// </summary>
        private string identifier;
        private string hostName;
        private WebSocketServer webSocketServer;
        /// <summary>
        /// Set in OnCommandAvailable and cleared on the UI thread after the scan; volatile so the
        /// write made on one thread is seen on the other.
        /// </summary>
        private volatile bool isBusy;
        /// <summary>
        /// Starts false, so the form stays hidden at startup unless the constructor finds no
        /// installed scanner matching the saved one.
        /// </summary>
        private bool allowVisible; // ContextMenu Show-VisibleCore() override
        private bool allowClose; // ContextMenu Exit

        public MainForm(string[] args)
        {
            this.selectedScanner = RegistryHandler.GetScannerInfo();

            // Required by Designer
            InitializeComponent();

            // TWAIN operations take the form itself, while WIA operations take no arguments.
            var twainhandler = new TwainScannerOperations( this );
            var wiahandler = new WiaScannerOperations();

            this.availableScanners.AddRange( twainhandler.GetInstalledScanners() );
            this.availableScanners.AddRange( wiahandler.GetInstalledScanners() );

            // LogHub_LogItemAvailable uses BeginInvoke, which needs the handle before the server logs
            this.CreateHandle();

            this.webSocketServer = new WebSocketServer();
            ScannerCommandQueue.CommandAvailable += OnCommandAvailable;
            LogHub.LogItemAvailable += LogHub_LogItemAvailable;
            // Started only after both subscriptions, so no command or log item can be raised
            // before its handler is attached.
            this.webSocketServer.StartService();

            // If nothing is chosen, then show the Form
            var selectedScanner = availableScanners.FirstOrDefault( i => i.ScannerDriverType == this.selectedScanner.ScannerDriverType && i.Name.Equals( this.selectedScanner.Name, StringComparison.InvariantCultureIgnoreCase ) );

            // Example: the registry names a WIA scanner that is no longer installed, so no match
            // is found and the form is allowed to appear for a new choice.
            if ( selectedScanner == null )
            {
                this.allowVisible = true;
            }

            this.isBusy = false;
        }

        protected void LogHub_LogItemAvailable( string logItem )
        {
            // Posts the item to the UI thread, since the log hub may raise the event from another
            // thread.
            this.BeginInvoke( ( AddToLogDelegate ) this.AddToLog, new object[] { logItem } );
        }

        protected void AddToLog( string logItem )
        {
            var addedItem = this.logListView.Items.Add( logItem );

            // Scrolls the list so the newest entry is in view.
            this.logListView.EnsureVisible( this.logListView.Items.IndexOf( addedItem ) );
        }

        /// <summary>
        /// While allowVisible is false every show request becomes a hide, including the one made
        /// when the form is first shown; the handle is still created so BeginInvoke keeps working
        /// on a form that was never displayed.
        /// </summary>
        protected override void SetVisibleCore( bool value )
        {
            if ( !this.allowVisible )
            {
                value = false;

                if ( !this.IsHandleCreated )
                {
                    this.CreateHandle();
                }
            }

            base.SetVisibleCore( value );
        }

        protected override void OnFormClosing( FormClosingEventArgs e )
        {
            // Only the user's own close is intercepted, and it is always cancelled; the form hides
            // only if a scanner with a known driver type is chosen, otherwise it stays up for a
            // choice. Other close reasons pass through.
            if ( !this.allowClose && e.CloseReason == CloseReason.UserClosing )
            {
                if ( this.selectedScanner != null && this.selectedScanner.ScannerDriverType != ScannerDriverTypes.UKJENT )
                {
                    this.Hide();
                }

                e.Cancel = true;
            }

            base.OnFormClosing( e );
        }

        private void MainForm_Load( object sender, EventArgs e )
        {
            foreach ( var scanner in this.availableScanners )
            {
                this.scanSourcesComboBox.Items.Add( scanner );
            }

            // Same match as in the constructor; when found, the saved scanner is preselected.
            var selectedScanner = availableScanners.FirstOrDefault( i => i.ScannerDriverType == this.selectedScanner.ScannerDriverType && i.Name.Equals( this.selectedScanner.Name, StringComparison.InvariantCultureIgnoreCase ) );

            if ( selectedScanner != null )
            {
                this.scanSourcesComboBox.SelectedItem = selectedScanner;
            }
        }

        private void OnCommandAvailable( object sender, EventArgs args )
        {
            // Takes one command per event; commands other than StartScan fall through the switch
            // and are dropped.
            var command = ScannerCommandQueue.Pop();

            switch ( command.Command )
            {
                case ScannerCommands.StartScan:
                    if ( !this.isBusy )
                    {
                        // Busy from here, so a second StartScan before the scan begins is ignored
                        this.isBusy = true;
                        var startscancommand = ( StartScanCommand ) command;

                        this.identifier = startscancommand.Identifier.ToString();
                        this.hostName = startscancommand.HostAddress;

                        // The scan itself runs on the UI thread, queued behind pending UI work.
                        this.BeginInvoke( ( InvokeDelegate ) this.PerformScanAndUpload );
                    }

                    break;
            }
        }

        private void closeButton_Click( object sender, EventArgs e )
        {
            // Resetting allowVisible makes later show requests hide again until the tray menu or a
            // failure re-enables them.
            this.allowVisible = false;
            this.Hide();
        }

        private void PerformScanAndUpload()
        {
            // Stays null when no scanner is selected or its driver type is neither WIA nor TWAIN,
            // which leads to the branch that shows the form.
            IScannerInterface scanneroperations = null;

            if ( this.selectedScanner != null )
            {
                switch ( this.selectedScanner.ScannerDriverType )
                {
                    case ScannerDriverTypes.WIA:
                        scanneroperations = new WiaScannerOperations();
                        break;

                    case ScannerDriverTypes.TWAIN:
                        scanneroperations = new TwainScannerOperations( this );
                        break;
                }
            }

            if ( scanneroperations != null )
            {
                this.isBusy = true;

                try
                {
                    var scanneditems = scanneroperations.Scan( this.selectedScanner );

                    foreach ( var image in scanneditems )
                    {
                        var imageString = string.Empty;

                        using ( var stream = new MemoryStream() )
                        {
                            // Writes the image into the memory stream, whose bytes are then
                            // base64-encoded.
                            Utilities.Save( image, 1200, 1200, 100, stream );

                            imageString = Convert.ToBase64String( stream.ToArray() );
                        }

                        // Disposed right after encoding, before the upload, because only the
                        // string is needed from here on.
                        image.Dispose();

                        // Waiting blocks the UI thread until this page's upload finishes, so pages
                        // are sent one at a time and in order.
                        Task.Run( async () =>
                        {
                            await Utilities.UploadString( imageString, this.identifier, this.hostName );
                        } ).Wait();
                    }
                }
                catch ( Exception ex )
                {
                    // An exception skips any remaining pages; the message is shown and the form is
                    // made visible.
                    MessageBox.Show( "Feilmelding ved scanning:\n" + ex.Message, "Skanning feilet" );
                    this.allowVisible = true;
                    this.Show();
                }

                this.isBusy = false;
            }
            else
            {
                this.allowVisible = true;
                this.Show();
                this.BringToFront();
                this.isBusy = false;
            }

            // Runs on every path (success, scan failure or no usable scanner) after isBusy has
            // been cleared, sending a null image for the same identifier and host.
            Task.Run( async () =>
            {
                await Utilities.UploadString( null, this.identifier, this.hostName );
            } ).Wait();
        }

        private void scanSources_SelectionChangeCommitted( object sender, EventArgs e )
        {
            if ( this.scanSourcesComboBox.SelectedItem != null )
            {
                // The selection is persisted before being used in memory, so the next start picks
                // it up.
                RegistryHandler.SetScannerInfo( ( ScannerInfo ) this.scanSourcesComboBox.SelectedItem );
                this.selectedScanner = ( ScannerInfo ) this.scanSourcesComboBox.SelectedItem;

                // Hack fordi Dell ikke lagrer driver-typen for WIA korrekt
                RegistryHandler.SetScannerInfo( ( ScannerInfo ) this.scanSourcesComboBox.SelectedItem );
            }

            this.UpdateView();
        }

        private bool CheckScannerAvailability( ScannerInfo scannerInfo )
        {
            IScannerInterface operations = null;

            switch ( scannerInfo.ScannerDriverType )
            {
                case ScannerDriverTypes.WIA:
                    operations = new WiaScannerOperations();
                    break;
                case ScannerDriverTypes.TWAIN:
                    operations = new TwainScannerOperations( this );
                    break;
            }

            // Yields false for any driver type other than WIA or TWAIN without asking a driver.
            return operations != null && operations.CheckScannerAvailability( scannerInfo );
        }

        private void UpdateView()
        {
            // With a known driver type the close button is enabled and the label turns to normal
            // text; otherwise the list drops open and close is disabled so a scanner must be
            // picked.
            if ( this.selectedScanner != null && this.selectedScanner.ScannerDriverType != ScannerDriverTypes.UKJENT )
            {
                this.closeButton.Enabled = true;
                this.scanSourcesLabel.Text = "Valgt scanner:";
                this.scanSourcesLabel.ForeColor = SystemColors.ControlText;
            }
            else
            {
                this.scanSourcesComboBox.DroppedDown = true;
                Cursor.Current = Cursors.Default;
                this.closeButton.Enabled = false;
            }
        }

        private void innstillingerToolMenuItem_Click( object sender, EventArgs e )
        {
            this.allowVisible = true;
            // allowVisible is set first so SetVisibleCore lets this show through; the tray icon's
            // double-click is wired here too.
            base.Show();
        }

        private void avsluttToolMenuItem_Click( object sender, EventArgs e )
        {
            // Lets OnFormClosing skip its cancel so the form really closes.
            this.allowClose = true;
            Close();
        }

        private void MainForm_Shown( object sender, EventArgs e )
        {
            // Runs once the form first appears, so the list drops open at that point when no
            // usable scanner is chosen.
            this.UpdateView();
        }

        private void edgeButtonMenuOpen_Click( object sender, EventArgs e )
        {
            // Adds the app package named in the arguments to the Windows loopback exemptions so it
            // may connect to this machine's local server; blocks until the tool exits.
            Process proc = new Process();
            proc.StartInfo.FileName = "checknetisolation.exe";
            proc.StartInfo.Arguments = "LoopbackExempt -a -n=\"Microsoft.MicrosoftEdge_8wekyb3d8bbwe\"";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.Verb = "runas";
            proc.Start();
            proc.WaitForExit();
        }

        private void edgeButtonMenuLock_Click( object sender, EventArgs e )
        {
            // Same tool with -d, removing that package's loopback exemption again.
            Process proc = new Process();
            proc.StartInfo.FileName = "checknetisolation.exe";
            proc.StartInfo.Arguments = "LoopbackExempt -d -n=\"Microsoft.MicrosoftEdge_8wekyb3d8bbwe\"";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.Verb = "runas";
            proc.Start();
            proc.WaitForExit();
        }

        private void edgeButton_Click( object sender, EventArgs e )
        {
            // Opens the button's menu at its right edge, level with its top, on a normal click.
            this.edgeButton.ContextMenuStrip.Show( this.edgeButton, new Point( this.edgeButton.Width, 0 ) );
        }
    }
}
