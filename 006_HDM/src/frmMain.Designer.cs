namespace HDM
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblStatus = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.identifierDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iPAddressDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dsHHIdents = new HDM.dsHHIdents();
            this.flpStatusLabels = new System.Windows.Forms.FlowLayoutPanel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventFieldLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemViewLog = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.maintenanceToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.synchroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.digitalCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbNewHandheld = new System.Windows.Forms.ToolStripButton();
            this.tsbEditHandheld = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteHandheld = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsddbSynchronize = new System.Windows.Forms.ToolStripDropDownButton();
            this.allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.testAllHandheldsOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.testAllHandheldsReadyToSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkHandheldHSFStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.compactFrameworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sQLMobile2005ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dorriLixMobileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testSelectedHandheldsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testIfSelectedHandheldsReadyToSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hHIdentsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.importFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.exportFolderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsHHIdents)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hHIdentsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.statusStrip1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(475, 235);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(475, 284);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lblStatus);
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel1MinSize = 218;
            this.splitContainer1.Panel2.Controls.Add(this.flpStatusLabels);
            this.splitContainer1.Size = new System.Drawing.Size(475, 213);
            this.splitContainer1.SplitterDistance = 218;
            this.splitContainer1.TabIndex = 49;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = System.Drawing.Color.FromArgb(0, 64, 64);
            this.lblStatus.Font = new System.Drawing.Font("Book Antiqua", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Location = new System.Drawing.Point(102, 87);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(114, 23);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Importing...";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.RaisedVertical;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.identifierDataGridViewTextBoxColumn,
            this.iPAddressDataGridViewTextBoxColumn});
            this.dataGridView1.DataMember = "HHIdents";
            this.dataGridView1.DataSource = this.dsHHIdents;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.GridColor = System.Drawing.SystemColors.ControlDarkDark;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(218, 213);
            this.dataGridView1.TabIndex = 38;
            // 
            // identifierDataGridViewTextBoxColumn
            // 
            this.identifierDataGridViewTextBoxColumn.DataPropertyName = "Identifier";
            this.identifierDataGridViewTextBoxColumn.HeaderText = "Identifier";
            this.identifierDataGridViewTextBoxColumn.Name = "identifierDataGridViewTextBoxColumn";
            this.identifierDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // iPAddressDataGridViewTextBoxColumn
            // 
            this.iPAddressDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.iPAddressDataGridViewTextBoxColumn.DataPropertyName = "IP Address";
            this.iPAddressDataGridViewTextBoxColumn.HeaderText = "IP Address";
            this.iPAddressDataGridViewTextBoxColumn.Name = "iPAddressDataGridViewTextBoxColumn";
            this.iPAddressDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dsHHIdents
            // 
            this.dsHHIdents.DataSetName = "dsHHIdents";
            this.dsHHIdents.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // flpStatusLabels
            // 
            this.flpStatusLabels.AutoScroll = true;
            this.flpStatusLabels.AutoSize = true;
            this.flpStatusLabels.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flpStatusLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpStatusLabels.Location = new System.Drawing.Point(0, 0);
            this.flpStatusLabels.Name = "flpStatusLabels";
            this.flpStatusLabels.Size = new System.Drawing.Size(253, 213);
            this.flpStatusLabels.TabIndex = 43;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 213);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(475, 22);
            this.statusStrip1.TabIndex = 46;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.maintenanceToolToolStripMenuItem,
            this.digitalCertificateToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(475, 24);
            this.menuStrip1.TabIndex = 48;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(292, 22);
            this.importToolStripMenuItem.Text = "Import DorriLix Mobile Summary File...";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(292, 22);
            this.exportToolStripMenuItem.Text = "Export DorriLix Mobile Transaction File...";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(289, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(292, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logFileToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "View";
            this.viewToolStripMenuItem.Visible = false;
            // 
            // logFileToolStripMenuItem
            // 
            this.logFileToolStripMenuItem.Name = "logFileToolStripMenuItem";
            this.logFileToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.logFileToolStripMenuItem.Text = "Log File";
            this.logFileToolStripMenuItem.Click += new System.EventHandler(this.logFileToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scToolStripMenuItem,
            this.eventFieldLayoutToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            this.optionsToolStripMenuItem.Visible = false;
            // 
            // scToolStripMenuItem
            // 
            this.scToolStripMenuItem.Name = "scToolStripMenuItem";
            this.scToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.scToolStripMenuItem.Text = "&Schedule Sync...";
            // 
            // eventFieldLayoutToolStripMenuItem
            // 
            this.eventFieldLayoutToolStripMenuItem.Name = "eventFieldLayoutToolStripMenuItem";
            this.eventFieldLayoutToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.eventFieldLayoutToolStripMenuItem.Text = "&Event Field Layout...";
            this.eventFieldLayoutToolStripMenuItem.Click += new System.EventHandler(this.eventFieldLayoutToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemViewLog,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // toolStripMenuItemViewLog
            // 
            this.toolStripMenuItemViewLog.Name = "toolStripMenuItemViewLog";
            this.toolStripMenuItemViewLog.Size = new System.Drawing.Size(208, 22);
            this.toolStripMenuItemViewLog.Text = "View Log File...";
            this.toolStripMenuItemViewLog.Click += new System.EventHandler(this.logFileToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.aboutToolStripMenuItem.Text = "About and Registration...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // maintenanceToolToolStripMenuItem
            // 
            this.maintenanceToolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.synchroToolStripMenuItem});
            this.maintenanceToolToolStripMenuItem.Name = "maintenanceToolToolStripMenuItem";
            this.maintenanceToolToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.maintenanceToolToolStripMenuItem.Text = "Settings";
            // 
            // synchroToolStripMenuItem
            // 
            this.synchroToolStripMenuItem.Name = "synchroToolStripMenuItem";
            this.synchroToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.synchroToolStripMenuItem.Text = "Synchronization";
            this.synchroToolStripMenuItem.Click += new System.EventHandler(this.synchroToolStripMenuItem_Click);
            // 
            // digitalCertificateToolStripMenuItem
            // 
            this.digitalCertificateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateToolStripMenuItem});
            this.digitalCertificateToolStripMenuItem.Name = "digitalCertificateToolStripMenuItem";
            this.digitalCertificateToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.digitalCertificateToolStripMenuItem.Text = "Digital Certificate";
            this.digitalCertificateToolStripMenuItem.Visible = false;
            // 
            // generateToolStripMenuItem
            // 
            this.generateToolStripMenuItem.Name = "generateToolStripMenuItem";
            this.generateToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.generateToolStripMenuItem.Text = "Generate pdf";
            this.generateToolStripMenuItem.Click += new System.EventHandler(this.generateToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNewHandheld,
            this.tsbEditHandheld,
            this.tsbDeleteHandheld,
            this.toolStripSeparator2,
            this.tsddbSynchronize,
            this.toolStripDropDownButton1,
            this.toolStripDropDownButton2});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(475, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 49;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbNewHandheld
            // 
            this.tsbNewHandheld.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbNewHandheld.Image = global::HDM.Properties.Resources.PDAnew;
            this.tsbNewHandheld.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbNewHandheld.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbNewHandheld.Name = "tsbNewHandheld";
            this.tsbNewHandheld.Size = new System.Drawing.Size(23, 22);
            this.tsbNewHandheld.Text = "toolStripButton3";
            this.tsbNewHandheld.ToolTipText = "Add a new handheld";
            this.tsbNewHandheld.Click += new System.EventHandler(this.tsbNewHandheld_Click);
            // 
            // tsbEditHandheld
            // 
            this.tsbEditHandheld.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEditHandheld.Image = global::HDM.Properties.Resources.PDAedit;
            this.tsbEditHandheld.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbEditHandheld.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditHandheld.Name = "tsbEditHandheld";
            this.tsbEditHandheld.Size = new System.Drawing.Size(23, 22);
            this.tsbEditHandheld.Text = "toolStripButton4";
            this.tsbEditHandheld.ToolTipText = "Edit selected handheld";
            this.tsbEditHandheld.Click += new System.EventHandler(this.tsbEditHandheld_Click);
            // 
            // tsbDeleteHandheld
            // 
            this.tsbDeleteHandheld.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDeleteHandheld.Image = global::HDM.Properties.Resources.PDAdelete;
            this.tsbDeleteHandheld.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbDeleteHandheld.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteHandheld.Name = "tsbDeleteHandheld";
            this.tsbDeleteHandheld.Size = new System.Drawing.Size(23, 22);
            this.tsbDeleteHandheld.Text = "toolStripButton5";
            this.tsbDeleteHandheld.ToolTipText = "Delete selected handheld";
            this.tsbDeleteHandheld.Click += new System.EventHandler(this.tsbDeleteHandheld_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsddbSynchronize
            // 
            this.tsddbSynchronize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allToolStripMenuItem});
            this.tsddbSynchronize.Image = global::HDM.Properties.Resources.RepeatHS;
            this.tsddbSynchronize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbSynchronize.Name = "tsddbSynchronize";
            this.tsddbSynchronize.Size = new System.Drawing.Size(94, 22);
            this.tsddbSynchronize.Text = "&Synchronize";
            this.tsddbSynchronize.ToolTipText = "Choose a way to synchronize the handhelds";
            // 
            // allToolStripMenuItem
            // 
            this.allToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.allToolStripMenuItem.Name = "allToolStripMenuItem";
            this.allToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.allToolStripMenuItem.Text = "Synchronize &All Handhelds";
            this.allToolStripMenuItem.Click += new System.EventHandler(this.synchronizeAll_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testAllHandheldsOnline,
            this.testAllHandheldsReadyToSyncToolStripMenuItem,
            this.checkHandheldHSFStatusToolStripMenuItem});
            this.toolStripDropDownButton1.Image = global::HDM.Properties.Resources.networkConnections;
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(57, 22);
            this.toolStripDropDownButton1.Text = "&Test";
            this.toolStripDropDownButton1.ToolTipText = "Choose a method for testing the handheld connectivity.  Any handhelds that have red status labels were not available.";
            // 
            // testAllHandheldsOnline
            // 
            this.testAllHandheldsOnline.Name = "testAllHandheldsOnline";
            this.testAllHandheldsOnline.Size = new System.Drawing.Size(246, 22);
            this.testAllHandheldsOnline.Text = "Test All Handhelds Online";
            this.testAllHandheldsOnline.Click += new System.EventHandler(this.testAllHandheldsOnline_Click);
            // 
            // testAllHandheldsReadyToSyncToolStripMenuItem
            // 
            this.testAllHandheldsReadyToSyncToolStripMenuItem.Name = "testAllHandheldsReadyToSyncToolStripMenuItem";
            this.testAllHandheldsReadyToSyncToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.testAllHandheldsReadyToSyncToolStripMenuItem.Text = "Test All Handhelds Ready to Sync";
            this.testAllHandheldsReadyToSyncToolStripMenuItem.Click += new System.EventHandler(this.testAllHandheldsReadyToSync_Click);
            // 
            // checkHandheldHSFStatusToolStripMenuItem
            // 
            this.checkHandheldHSFStatusToolStripMenuItem.Name = "checkHandheldHSFStatusToolStripMenuItem";
            this.checkHandheldHSFStatusToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.checkHandheldHSFStatusToolStripMenuItem.Text = "Check Handheld HSF Status";
            this.checkHandheldHSFStatusToolStripMenuItem.Click += new System.EventHandler(this.checkHandheldHSFStatusToolStripMenuItem_Click);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compactFrameworkToolStripMenuItem,
            this.sQLMobile2005ToolStripMenuItem,
            this.dorriLixMobileToolStripMenuItem});
            this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(65, 22);
            this.toolStripDropDownButton2.Text = "Install";
            // 
            // compactFrameworkToolStripMenuItem
            // 
            this.compactFrameworkToolStripMenuItem.Name = "compactFrameworkToolStripMenuItem";
            this.compactFrameworkToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.compactFrameworkToolStripMenuItem.Text = "Compact Framework (WM5 ONLY)";
            this.compactFrameworkToolStripMenuItem.Click += new System.EventHandler(this.compactFrameworkToolStripMenuItem_Click);
            // 
            // sQLMobile2005ToolStripMenuItem
            // 
            this.sQLMobile2005ToolStripMenuItem.Name = "sQLMobile2005ToolStripMenuItem";
            this.sQLMobile2005ToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.sQLMobile2005ToolStripMenuItem.Text = "SQL Mobile 2005";
            this.sQLMobile2005ToolStripMenuItem.Click += new System.EventHandler(this.sQLMobile2005ToolStripMenuItem_Click);
            // 
            // dorriLixMobileToolStripMenuItem
            // 
            this.dorriLixMobileToolStripMenuItem.Name = "dorriLixMobileToolStripMenuItem";
            this.dorriLixMobileToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.dorriLixMobileToolStripMenuItem.Text = "DorriLix Mobile";
            this.dorriLixMobileToolStripMenuItem.Click += new System.EventHandler(this.dorriLixMobileToolStripMenuItem_Click);
            // 
            // selectedToolStripMenuItem
            // 
            this.selectedToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.selectedToolStripMenuItem.Name = "selectedToolStripMenuItem";
            this.selectedToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
            this.selectedToolStripMenuItem.Text = "Synchronize &Selected Handhelds";
            // 
            // testSelectedHandheldsToolStripMenuItem
            // 
            this.testSelectedHandheldsToolStripMenuItem.Name = "testSelectedHandheldsToolStripMenuItem";
            this.testSelectedHandheldsToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.testSelectedHandheldsToolStripMenuItem.Text = "Test Selected Handhelds Online";
            // 
            // testIfSelectedHandheldsReadyToSyncToolStripMenuItem
            // 
            this.testIfSelectedHandheldsReadyToSyncToolStripMenuItem.Name = "testIfSelectedHandheldsReadyToSyncToolStripMenuItem";
            this.testIfSelectedHandheldsReadyToSyncToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.testIfSelectedHandheldsReadyToSyncToolStripMenuItem.Text = "Test Selected Handhelds Ready To Sync";
            // 
            // hHIdentsBindingSource
            // 
            this.hHIdentsBindingSource.DataMember = "HHIdents";
            this.hHIdentsBindingSource.DataSource = this.dsHHIdents;
            // 
            // importFileDlg
            // 
            this.importFileDlg.DefaultExt = "hsf";
            this.importFileDlg.Filter = "DorriLix Mobile Summary File (*.hsf)|*.hsf|Text files (*.txt)|*.txt";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(475, 284);
            this.Controls.Add(this.toolStripContainer1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(303, 150);
            this.Name = "frmMain";
            this.Text = "Handheld Data Manager";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsHHIdents)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hHIdentsBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
