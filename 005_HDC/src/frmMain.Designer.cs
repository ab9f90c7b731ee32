namespace HDC
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuiOpen = new System.Windows.Forms.MenuItem();
            this.mnuiMenu = new System.Windows.Forms.MenuItem();
            this.mnuiBack = new System.Windows.Forms.MenuItem();
            this.mnuiReports = new System.Windows.Forms.MenuItem();
            this.mnuiSettings = new System.Windows.Forms.MenuItem();
            this.mnuiExit = new System.Windows.Forms.MenuItem();
            this.imglEntries = new System.Windows.Forms.ImageList(this.components);
            this.imglEvents = new System.Windows.Forms.ImageList(this.components);
            this.lvEntries = new System.Windows.Forms.ListView();
            this.lvEvents = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuiOpen);
            this.mainMenu1.MenuItems.Add(this.mnuiMenu);
            // 
            // mnuiOpen
            // 
            this.mnuiOpen.Click += new System.EventHandler(this.mnuiOpen_Click);
            // 
            // mnuiMenu
            // 
            this.mnuiMenu.MenuItems.Add(this.mnuiBack);
            this.mnuiMenu.MenuItems.Add(this.mnuiReports);
            this.mnuiMenu.MenuItems.Add(this.mnuiSettings);
            this.mnuiMenu.MenuItems.Add(this.mnuiExit);
            // 
            // mnuiBack
            // 
            this.mnuiBack.Click += new System.EventHandler(this.mnuiBack_Click);
            // 
            // mnuiSettings
            // 
            this.mnuiSettings.Click += new System.EventHandler(this.mnuiSettings_Click);
            // 
            // mnuiExit
            // 
            this.mnuiExit.Click += new System.EventHandler(this.mnuiExit_Click);
            // 
            // lvEntries
            // 
            this.lvEntries.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvEntries.Height = 70;
            this.lvEntries.LargeImageList = this.imglEntries;
            this.lvEntries.MultiSelect = false;
            this.lvEntries.Name = "lvEntries";
            this.lvEntries.ItemActivate += new System.EventHandler(this.lvEntries_ItemActivate);
            // 
            // lvEvents
            // 
            this.lvEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEvents.LargeImageList = this.imglEvents;
            this.lvEvents.MultiSelect = false;
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.ItemActivate += new System.EventHandler(this.mnuiOpen_Click);
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lvEvents);
            this.Controls.Add(this.lvEntries);
            this.Menu = this.mainMenu1;
            this.Name = "frmMain";
            this.Text = "DorriLix Mobile";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuiOpen;
        private System.Windows.Forms.MenuItem mnuiMenu;
        private System.Windows.Forms.MenuItem mnuiBack;
        private System.Windows.Forms.MenuItem mnuiReports;
        private System.Windows.Forms.MenuItem mnuiSettings;
        private System.Windows.Forms.MenuItem mnuiExit;
        private System.Windows.Forms.ImageList imglEntries;
        private System.Windows.Forms.ImageList imglEvents;
        private System.Windows.Forms.ListView lvEntries;
        private System.Windows.Forms.ListView lvEvents;
    }
}
