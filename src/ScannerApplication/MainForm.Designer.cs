namespace ScannerApplication
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MainForm ) );
            this.scanSourcesComboBox = new System.Windows.Forms.ComboBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon( this.components );
            this.notifyIconMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.innstillingerToolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.avsluttToolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.scanSourcesLabel = new System.Windows.Forms.Label();
            this.edgeButton = new System.Windows.Forms.Button();
            this.edgeButtonMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.edgeButtonMenuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.edgeButtonMenuLock = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconMenu.SuspendLayout();
            this.edgeButtonMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // scanSourcesComboBox
            // 
            this.scanSourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scanSourcesComboBox.FormattingEnabled = true;
            this.scanSourcesComboBox.Location = new System.Drawing.Point( 12, 25 );
            this.scanSourcesComboBox.Name = "scanSourcesComboBox";
            this.scanSourcesComboBox.Size = new System.Drawing.Size( 178, 21 );
            this.scanSourcesComboBox.TabIndex = 0;
            this.scanSourcesComboBox.SelectionChangeCommitted += new System.EventHandler( this.scanSources_SelectionChangeCommitted );
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.closeButton.Location = new System.Drawing.Point( 197, 231 );
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size( 75, 23 );
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Lukk";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler( this.closeButton_Click );
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.notifyIconMenu;
            this.notifyIcon1.Icon = ( ( System.Drawing.Icon ) ( resources.GetObject( "notifyIcon1.Icon" ) ) );
            this.notifyIcon1.Text = "BUS Scanner Modul";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler( this.innstillingerToolMenuItem_Click );
            // 
            // notifyIconMenu
            // 
            this.notifyIconMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.innstillingerToolMenuItem,
            this.avsluttToolMenuItem} );
            this.notifyIconMenu.Name = "notifyIconMenu";
            this.notifyIconMenu.Size = new System.Drawing.Size( 137, 48 );
            this.notifyIconMenu.Text = "BUS Scanner Modul";
            // 
            // innstillingerToolMenuItem
            // 
            this.innstillingerToolMenuItem.Name = "innstillingerToolMenuItem";
            this.innstillingerToolMenuItem.Size = new System.Drawing.Size( 136, 22 );
            this.innstillingerToolMenuItem.Text = "Innstillinger";
            this.innstillingerToolMenuItem.Click += new System.EventHandler( this.innstillingerToolMenuItem_Click );
            // 
            // avsluttToolMenuItem
            // 
            this.avsluttToolMenuItem.Name = "avsluttToolMenuItem";
            this.avsluttToolMenuItem.Size = new System.Drawing.Size( 136, 22 );
            this.avsluttToolMenuItem.Text = "Avslutt";
            this.avsluttToolMenuItem.Click += new System.EventHandler( this.avsluttToolMenuItem_Click );
            // 
            // logListView
            // 
            this.logListView.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.logListView.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1} );
            this.logListView.FullRowSelect = true;
            this.logListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.logListView.LabelWrap = false;
            this.logListView.Location = new System.Drawing.Point( 12, 52 );
            this.logListView.Name = "logListView";
            this.logListView.Size = new System.Drawing.Size( 260, 173 );
            this.logListView.TabIndex = 2;
            this.logListView.UseCompatibleStateImageBehavior = false;
            this.logListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 1000;
            // 
            // scanSourcesLabel
            // 
            this.scanSourcesLabel.AutoSize = true;
            this.scanSourcesLabel.ForeColor = System.Drawing.Color.Red;
            this.scanSourcesLabel.Location = new System.Drawing.Point( 10, 9 );
            this.scanSourcesLabel.Name = "scanSourcesLabel";
            this.scanSourcesLabel.Size = new System.Drawing.Size( 174, 13 );
            this.scanSourcesLabel.TabIndex = 3;
            this.scanSourcesLabel.Text = "Vennligst velg en scanner fra listen!";
            // 
            // edgeButton
            // 
            this.edgeButton.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.edgeButton.ContextMenuStrip = this.edgeButtonMenu;
            this.edgeButton.Location = new System.Drawing.Point( 12, 231 );
            this.edgeButton.Name = "edgeButton";
            this.edgeButton.Size = new System.Drawing.Size( 75, 23 );
            this.edgeButton.TabIndex = 4;
            this.edgeButton.Text = "MS Edge";
            this.edgeButton.UseVisualStyleBackColor = true;
            this.edgeButton.Click += new System.EventHandler( this.edgeButton_Click );
            // 
            // edgeButtonMenu
            // 
            this.edgeButtonMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.edgeButtonMenuOpen,
            this.edgeButtonMenuLock} );
            this.edgeButtonMenu.Name = "edgeButtonMenu";
            this.edgeButtonMenu.Size = new System.Drawing.Size( 282, 48 );
            // 
            // edgeButtonMenuOpen
            // 
            this.edgeButtonMenuOpen.Name = "edgeButtonMenuOpen";
            this.edgeButtonMenuOpen.Size = new System.Drawing.Size( 281, 22 );
            this.edgeButtonMenuOpen.Text = "Gi Edge tilgang til lokal maskin";
            this.edgeButtonMenuOpen.Click += new System.EventHandler( this.edgeButtonMenuOpen_Click );
            // 
            // edgeButtonMenuLock
            // 
            this.edgeButtonMenuLock.Name = "edgeButtonMenuLock";
            this.edgeButtonMenuLock.Size = new System.Drawing.Size( 281, 22 );
            this.edgeButtonMenuLock.Text = "Blokker Edge fra tilgang til lokal maskin";
            this.edgeButtonMenuLock.Click += new System.EventHandler( this.edgeButtonMenuLock_Click );
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 284, 266 );
            this.Controls.Add( this.edgeButton );
            this.Controls.Add( this.scanSourcesLabel );
            this.Controls.Add( this.logListView );
            this.Controls.Add( this.closeButton );
            this.Controls.Add( this.scanSourcesComboBox );
            this.Icon = ( ( System.Drawing.Icon ) ( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 300, 300 );
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BUS Scanner Modul";
            this.Load += new System.EventHandler( this.MainForm_Load );
            this.Shown += new System.EventHandler( this.MainForm_Shown );
            this.notifyIconMenu.ResumeLayout( false );
            this.edgeButtonMenu.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox scanSourcesComboBox;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip notifyIconMenu;
        private System.Windows.Forms.ToolStripMenuItem innstillingerToolMenuItem;
        private System.Windows.Forms.ToolStripMenuItem avsluttToolMenuItem;
        private System.Windows.Forms.ListView logListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label scanSourcesLabel;
        private System.Windows.Forms.Button edgeButton;
        private System.Windows.Forms.ContextMenuStrip edgeButtonMenu;
        private System.Windows.Forms.ToolStripMenuItem edgeButtonMenuOpen;
        private System.Windows.Forms.ToolStripMenuItem edgeButtonMenuLock;
    }
}
