/*
 * Runs the main window: it keeps the list of handhelds, shows one coloured status tile per
 * handheld and drives every network exchange with them. The handheld list lives in dsHHIdents,
 * which is bound to the grid and saved to an XML settings file. RefreshHandheldStatusLabels
 * rebuilds one tile per grid row into statusLabels, keyed by identifier, and every test or sync
 * recolours tiles through that table. Checks and syncs open a TCP connection to each handheld on
 * Configurations.portToSendData, write one command byte and act on the single byte read back. A
 * full sync runs in order: readiness check, collecting from each handheld, local processing, a
 * second readiness check, summary export, and then one SendDataToHandheld thread per handheld that
 * answered. The static IsImportHSFflag carries a successful summary import forward into the next
 * sync.
 */
#region Namespaces
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Reflection;
using System.IO;

using OpenNETCF.Desktop.Communication;
using CommonLibrary;
using DataAccessLayer;
using BusinessLayer;
using System.Data.SqlClient;

using BusinessLayer.Files;
#endregion
namespace HDM
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Signature of UpdateHandheldLabel, used to recolour one handheld's tile by identifier.
        /// </summary>
        public delegate void handheldStatusDelegate(string identifier, Color color);
        /// <summary>
        /// Signature of EnableToobarIcons, which restores the toolbar and menu after a long
        /// operation.
        /// </summary>
        public delegate void enableToolbarDelegate();
        /// <summary>
        /// Number of SendDataToHandheld threads started in the current sync. synchronizeAll_Click
        /// resets it to 0 before the send loop and adds one per thread started. It is static, so it
        /// is shared across form instances.
        /// </summary>
        public static int threadLeft = 0;
        /// <summary>
        /// Set to 1 only after ImportHSFFile returns 0. It goes back to 0 once a sync has passed it
        /// to ExportHTF. While it is 1, the sync skips preparing the auto-generate save folder.
        /// </summary>
        public static int IsImportHSFflag = 0;

        #region Autogenerate ExportFilePath.xml
        /// <summary>
        /// Element names read from ExportFilePath.xml in the application folder. Only the first
        /// element with each name is used, and auto-generation counts as on only when its text is
        /// exactly "1".
        /// </summary>
        private const string AUTOGENERATE = "AutoGenerateHTF";
        private const string SAVETO = "SavePath"; 
        #endregion
        #region Components
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;

        private dsHHIdents dsHHIdents;
        private StatusStrip statusStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripButton tsbNewHandheld;
        private SplitContainer splitContainer1;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn identifierDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iPAddressDataGridViewTextBoxColumn;
        private FlowLayoutPanel flpStatusLabels;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem scToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbEditHandheld;
        private ToolStripButton tsbDeleteHandheld;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripDropDownButton tsddbSynchronize;
        private ToolStripMenuItem allToolStripMenuItem;
        private ToolStripMenuItem selectedToolStripMenuItem;
        private BindingSource hHIdentsBindingSource;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem testSelectedHandheldsToolStripMenuItem;
        private ToolStripMenuItem testAllHandheldsReadyToSyncToolStripMenuItem;
        private ToolStripMenuItem testIfSelectedHandheldsReadyToSyncToolStripMenuItem;
        private ToolStripMenuItem eventFieldLayoutToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;

        /// <summary>
        /// Maps each handheld identifier to its tile Label. It is rebuilt from the grid rows by
        /// RefreshHandheldStatusLabels, so every identifier looked up here must have been in the
        /// grid at the last rebuild.
        /// </summary>
        private Hashtable statusLabels;
        public handheldStatusDelegate handheldStatus;
        public enableToolbarDelegate enableToolbar;

        /// <summary>
        /// Holds the most recent SendDataToHandheld created by a sync; each handheld that is sent
        /// data gets its own object and thread.
        /// </summary>
        private SendDataToHandheld sendData;
        private Thread[] sendDataThread;
        /// <summary>
        /// One entry per grid row, in row order. An entry is set true when that handheld's
        /// transaction request fails, and the send phase skips those handhelds.
        /// </summary>
        private bool[] isHandheldError;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem compactFrameworkToolStripMenuItem;
        private ToolStripMenuItem sQLMobile2005ToolStripMenuItem;
        private ToolStripMenuItem dorriLixMobileToolStripMenuItem;

        private OpenFileDialog importFileDlg;
        protected FolderBrowserDialog folderBrowserDialog1;
        private ToolStripMenuItem testAllHandheldsOnline;

        private FolderBrowserDialog exportFolderDlg;
        private ToolStripStatusLabel toolStripStatusLabel1;

        private System.Windows.Forms.Label lblStatus;

        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem checkHandheldHSFStatusToolStripMenuItem; 
        #endregion

        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem logFileToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemViewLog;
        private ToolStripMenuItem maintenanceToolToolStripMenuItem;
        private ToolStripMenuItem synchroToolStripMenuItem;
        private ToolStripMenuItem digitalCertificateToolStripMenuItem;
        private ToolStripMenuItem generateToolStripMenuItem;

        /// <summary>
        /// Wires the two delegates to their methods after the designer has built the controls, so
        /// code holding this form can recolour tiles and re-enable the UI. lblStatus starts hidden
        /// and is shown only during long operations.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            statusLabels = new Hashtable();
            this.handheldStatus = UpdateHandheldLabel;
            this.enableToolbar = EnableToobarIcons;
            this.lblStatus.Visible = false;
            this.Icon = HDM.Properties.Resources.Care_Pig;
        }

        private void UpdateHandheldLabel(string handheldIdentifier, Color color)
        {
            // The identifier must have a tile: a missing key yields null, and setting BackColor on
            // it throws.
            lock (this.statusLabels)
            {
                ((Label)this.statusLabels[handheldIdentifier]).BackColor = color;
            }
        }

        /// <summary>
        /// Undoes the disabling that a sync, test or import performs when it begins.
        /// </summary>
        private void EnableToobarIcons()
        {
            this.toolStrip1.Enabled = true;
            this.menuStrip1.Enabled = true;
            this.lblStatus.Visible = false;
        }


        private void eventFieldLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgEventFieldLayout eventHouseHoldForm = new dlgEventFieldLayout();
            eventHouseHoldForm.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads the handheld list if the settings file exists, or otherwise creates the file from
        /// the empty dataset. Only the first case sorts the grid, builds tiles and puts the version
        /// in the title. The licence check and MAC logging run in both cases.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            if (XmlSettings.CheckFileExistence())
            {
                XmlSettings.LoadDataSet(this.dsHHIdents); 

                // Sorts by identifier so that the tiles, which are built next in grid row order,
                // appear in that same order.
                this.dataGridView1.Sort(this.dataGridView1.Columns[0], ListSortDirection.Ascending);

                this.RefreshHandheldStatusLabels();
                this.Text = "DorriLix Mobile Manager " + System.Windows.Forms.Application.ProductVersion;
            }
            else
            {
                XmlSettings.CreateXMLFile(this.dsHHIdents);
            }

            //HDM to identify if running on Windows mobile or Laptop / Desktop
            new DataAccessLayer.Database().SetHardwareType();

            // Filled by checkLicenseValid through ref and used to choose the error text when the
            // licence is not valid.
            Enumerations.LICENSE_KEY_ERROR error = new Enumerations.LICENSE_KEY_ERROR();
            // Check Registration of the client
            bool checkRegistration = About.checkLicenseValid(ref error);
            if (!checkRegistration)
            {
                // With an invalid licence, the File menu and the whole toolbar are disabled, which
                // blocks adding, syncing, testing, installing, importing and exporting.
                this.enableMenuItems(checkRegistration);
                MessageBox.Show(commonFunctions.GetLicenseKeyErrorMessage(error), "DorriLix Mobile");
            }

            // Both the raw and the encoded MAC address are logged on every start, whatever the
            // licence outcome.
            LogBL.log2file("HDM", "MAC Address", About.GetMACAddress() );
            LogBL.log2file("HDM", "Encoded MAC Address", About.getEncodedMacAddress());

            
        }

        /// <summary>
        /// Switches the File menu and the toolbar together; the other menus on the menu bar are
        /// left as they are.
        /// </summary>
        public void enableMenuItems(Boolean enable)
        {
            this.fileToolStripMenuItem.Enabled = enable;
            this.toolStrip1.Enabled = enable;
        }

        #region "Button click event handlers for the toolbar"

        /// <summary>
        /// Refuses to open the add dialog once the grid holds the licensed number of handhelds.
        /// With a limit of 3 and 3 rows, 3 &gt;= 3 shows the message instead.
        /// </summary>
        private void tsbNewHandheld_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.Rows.Count >= Configurations.numberHHAllowedToUse)
            {
                MessageBox.Show("You are licensed to use maximum " + Configurations.numberHHAllowedToUse + " handheld only", "DorriLix Mobile");
            }
            else
            {
                // The dialog is given the dataset and this form; true selects add mode here, and
                // the edit handler passes false.
                dlgAddHandheld form = new dlgAddHandheld(this.dsHHIdents, this, true);
                form.ShowDialog();
            }
            
        }

        private void tsbEditHandheld_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one row is selected; the grid allows single selection only,
            // so this just excludes the no-selection case.
            if (this.dataGridView1.SelectedRows.Count == 1)
            {
                dlgAddHandheld form = new dlgAddHandheld(this.dsHHIdents, this, false);
                // The dialog receives the list by position: identifier first, then IP address,
                // matching grid columns 0 and 1.
                List<string> info = new List<string>();
                info.Add(this.dataGridView1.SelectedRows[0].Cells[0].Value.ToString());  // identifier
                info.Add(this.dataGridView1.SelectedRows[0].Cells[1].Value.ToString());  // ip
                form.HandheldInfo = info;
                form.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// Uses the same limit as tsbNewHandheld_Click, as a strict less-than. With a limit of 3,
        /// row counts 0 to 2 allow one more.
        /// </summary>
        public bool canAddNewHandheld()
        {
            return (this.dataGridView1.Rows.Count < Configurations.numberHHAllowedToUse);
        }

        private void tsbDeleteHandheld_Click(object sender, EventArgs e)
        {
            // Deleting the selected row's data row removes it from dsHHIdents and the grid (Mono's
            // grid does not pass a removed row on to its data source). AcceptChanges then commits
            // the deletion so WriteXml saves the list, with its schema, without that row. Finally
            // the tiles are rebuilt so its tile disappears.
            if (this.dataGridView1.SelectedRows.Count == 1)
            {
                ((DataRowView)this.dataGridView1.SelectedRows[0].DataBoundItem).Row.Delete();
                this.dsHHIdents.HHIdents.AcceptChanges();
                this.dsHHIdents.HHIdents.WriteXml(XmlSettings.hhIPsAndIdentsFile, System.Data.XmlWriteMode.WriteSchema);

                this.RefreshHandheldStatusLabels();
            }
        }

        /// <summary>
        /// Discards all tiles and builds one gold tile per grid row, in row order, so every test
        /// starts from a neutral colour. Identifiers must be unique, because Hashtable.Add throws
        /// on a repeated key. Layout is suspended so the panel lays out only once, after all tiles
        /// are added.
        /// </summary>
        public void RefreshHandheldStatusLabels()
        {
            this.statusLabels.Clear();
            this.flpStatusLabels.SuspendLayout();
            this.flpStatusLabels.Controls.Clear();

            string id;
            Label lbl;
            foreach (DataGridViewRow hh in dataGridView1.Rows)
            {
                
                id = hh.Cells[0].Value.ToString();
                lbl = new Label();
                lbl.BackColor = System.Drawing.Color.Gold;
                lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
                lbl.ForeColor = System.Drawing.Color.White;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                lbl.Size = new System.Drawing.Size(63, 56);
                lbl.Text = id;
                lbl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                this.statusLabels.Add(id, lbl);
                this.flpStatusLabels.Controls.Add((Label)this.statusLabels[id]);
            }

            this.flpStatusLabels.ResumeLayout();
        }

        /// <summary>
        /// Pings every handheld in grid order and colours its tile green or red. It always tests
        /// all of them and returns false if any one failed.
        /// </summary>
        private bool TestHandheldConns()
        {
            Ping ping = new Ping();
            string pingOut = "";
            this.toolStripStatusLabel1.Text = "Testing IPs...";
            bool badPing = false;
            this.RefreshHandheldStatusLabels();
            string ip, identifier;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // Column 1 holds the IP address and column 0 the identifier, as bound in the
                // designer.
                ip = row.Cells[1].Value.ToString();
                identifier = row.Cells[0].Value.ToString();

                pingOut = ping.PingHost(ip);
                if (!ping.Success)
                {
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                    badPing = true;
                }
                else
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Green; 
            }
            if (badPing)
            {
                this.toolStripStatusLabel1.Text = "One or more IPs are not online.";
                return false;
            }
            else
            {
                this.toolStripStatusLabel1.Text = "All IPs tested successfully.";
                return true;
            }
        }

        /// <summary>
        /// Connects to each handheld, writes byte 4 and counts a reply of 5 as ready. Every
        /// handheld is checked even after a failure, so each tile shows its own state. The result
        /// is true only if all of them replied 5.
        /// </summary>
        private bool VerifyHandheldsReady()
        {
            bool ready = true;

            string ip, identifier;

            RefreshHandheldStatusLabels();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                ip = row.Cells[1].Value.ToString();
                identifier = row.Cells[0].Value.ToString();
                this.toolStripStatusLabel1.Text = "Checking Handhelds are online - " + identifier;
                // Lets the status text repaint while the UI thread is busy with blocking socket
                // calls.
                Application.DoEvents();

                int readByte = -1;
                try
                {
                    TcpClient clnt = new TcpClient(ip, Configurations.portToSendData);
                    NetworkStream netstr = clnt.GetStream();
                    // 100000 ms, so a handheld that accepts the connection but never replies can
                    // hold the UI for up to 100 seconds.
                    clnt.ReceiveTimeout = 100000;
                    //send a 4
                    netstr.WriteByte(4);
                    readByte = netstr.ReadByte();

                    // Any reply other than 5 fails the whole check, yet the tile below still turns
                    // green, so green here means only that the exchange completed.
                    if (readByte != 5)
                    {
                        ready = false;
                    }

                    netstr.Close();
                    clnt.Close();
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Green; 
                }
                catch (SocketException se)
                {
                    //Handheld is offline
                    ready = false;
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                    // Refused or unreachable connections end up here; they are logged without a
                    // message box, unlike the other errors.
                    Logger.log2file("frmMain", "VerifyHandheldsReady", se.Message);
                }
                catch (Exception ex)
                {
                    ready = false;
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                    MessageBox.Show("Error: " + ex.Message);
                    // Reads Message through reflection, which gives the same text as ex.Message.
                    Logger.log2file("frmMain", "VerifyHandheldsReady", ex.GetType().GetProperty("Message").GetValue(ex, null).ToString());
                }
            }
            return ready;
        }

        private void testAllHandheldsOnline_Click(object sender, EventArgs e)
        {
            this.TestHandheldConns();
        }

        private void testAllHandheldsReadyToSync_Click(object sender, EventArgs e)
        {
            // Toolbar and menu are disabled during the check so no other network action can start;
            // VerifyHandheldsReady runs on the UI thread and pumps messages itself.
            this.lblStatus.Text = "Testing...";
            this.toolStrip1.Enabled = false;
            this.menuStrip1.Enabled = false;
            this.lblStatus.Visible = true;

            this.VerifyHandheldsReady();

            this.toolStrip1.Enabled = true;
            this.menuStrip1.Enabled = true;
            this.lblStatus.Visible = false;
        }

        /// <summary>
        /// Repeats the full readiness check until every handheld answers 5, or until the user
        /// presses Cancel, which returns false. Each retry rebuilds all the tiles.
        /// </summary>
        private bool TestAllHandheldsOnline()
        {
            while (!this.VerifyHandheldsReady())
            {
                DialogResult result = MessageBox.Show("Make sure all handhelds are online and the application has started, then press ok.", "Connect all handhelds", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs a full sync in stages, each of which may stop early and re-enable the UI: licence
        /// count, readiness, export folder, collecting from each handheld, local processing, a
        /// second readiness check, then summary export and the send threads. When every handheld
        /// gets a send thread, the toolbar and menu stay disabled after this method returns.
        /// </summary>
        private void synchronizeAll_Click(object sender, EventArgs e)
        {
            int beginTransId = 0;

            // The attempt is logged before any check, so refused and cancelled syncs are recorded
            // too.
            BusinessLayer.LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Sync, "", "", 0, "", true);

            // Only strictly more rows than licensed blocks the sync. With a limit of 3, three rows
            // sync and four are refused.
            if (this.dataGridView1.Rows.Count > Configurations.numberHHAllowedToUse)
            {
                MessageBox.Show("You are licensed to sync maximum " + Configurations.numberHHAllowedToUse + " handheld only", "DorriLix Mobile");
                return;
            }
           

            this.lblStatus.Text = "Syncing...";
            this.toolStrip1.Enabled = false;
            this.menuStrip1.Enabled = false;
            this.lblStatus.Visible = true;
            // Update repaints the label immediately, before the blocking readiness check starts.
            this.lblStatus.Update();

            bool newTransRecFromHH = false;
            if (!this.TestAllHandheldsOnline())
            {
                this.lblStatus.Visible = false;
                this.toolStrip1.Enabled = true;
                this.menuStrip1.Enabled = true;
                return;
            }


            //Declare variables for hsf-export
            string autogenerateFlag = string.Empty;
            string savetoFlag = string.Empty;

            //Export to hsf if there is no data received from the handheld at that moment 
            //and if the hsf has not been imported
            int HSFFlag = IsImportHSFflag;

            //Reading in from xml, sync with the export setting
            XmlDocument doc = new XmlDocument();
            // No external resources such as DTDs are resolved while the settings file is parsed.
            doc.XmlResolver = null;
            
            // A missing file leaves both settings empty, so the folder step below is skipped.
            if (File.Exists(Application.StartupPath + "\\ExportFilePath.xml"))
            {
                doc.LoadXml(File.ReadAllText(Application.StartupPath + "\\ExportFilePath.xml"));

                // GetElementsByTagName matches at any depth. A missing element leaves the empty
                // default in place.
                XmlNodeList nodelist1 = doc.GetElementsByTagName(AUTOGENERATE);
                if (nodelist1[0] != null)
                {
                    autogenerateFlag = nodelist1[0].InnerText;
                }

                XmlNodeList nodelist2 = doc.GetElementsByTagName(SAVETO);
                if (nodelist2[0] != null)
                {
                    savetoFlag = nodelist2[0].InnerText;
                }
            }

            // With auto-generate "1", no summary imported and a save path given, the save folder
            // is created if missing before any handheld is contacted, so a bad path ends the sync
            // early. For example, flag "1" with HSFFlag 0 checks SavePath, while HSFFlag 1 or an
            // empty path (FTP only) skips this step entirely.
            if ((autogenerateFlag == "1") && (HSFFlag == 0) && savetoFlag != "")
            {
                try
                {
                    if (!Directory.Exists(savetoFlag))
                    {
                        Directory.CreateDirectory(savetoFlag);
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    // This failure, or any other failure creating the folder, ends the sync with
                    // the UI restored and no handheld contacted.
                    MessageBox.Show("Access denied to network path", "DorriLix Mobile");
                    this.lblStatus.Visible = false;
                    this.toolStrip1.Enabled = true;
                    this.menuStrip1.Enabled = true;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "DorriLix Mobile");
                    this.lblStatus.Visible = false;
                    this.toolStrip1.Enabled = true;
                    this.menuStrip1.Enabled = true;
                    return;
                }

            }


            // Runs once, after all the early exits above and before the first handheld is
            // contacted.
            Synchronization.EmptyOldTransTable();
            
//*******************************************
// Receive the transactions from
// all the handhelds
//*******************************************

            this.isHandheldError = new bool[this.dataGridView1.Rows.Count];

            int j = -1;

            // Any exception not caught by the inner read handlers, such as a refused connection in
            // the TcpClient constructor, leaves this loop for the outer catch. That catch shows
            // the error, restores the UI and ends the sync without processing anything already
            // received.
            try
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    this.isHandheldError[++j] = false;

                    string ipAddress = row.Cells[1].Value.ToString();
                    string identifier = row.Cells[0].Value.ToString();

                    // 9 doubles as the failure marker. If ReadByte throws, readByte keeps the
                    // value 9, so the readByte == 9 branch below flags and logs the handheld a
                    // second time.
                    int readByte = 9;   //initial value is just some random value

                    //Connect to the handheld
                    TcpClient clnt = new TcpClient(ipAddress, Configurations.portToSendData);
                    NetworkStream netstr = clnt.GetStream();

                    #region "Request data received from handheld"
                    LogBL.log2file("FrmMain", "synchronizeAll_Click", "Request Trans from " + identifier + " (" + ipAddress + ")");

                    // beginTransId is taken below, just before byte 0 is written, and is passed to
                    // numTransactionRecFromHDC after a reply of 5. That makes the count relative
                    // to the state before this handheld's request.
                    toolStripStatusLabel1.Text = "Requesting new transactions - " + identifier;
                    Application.DoEvents();

                    //get max trans id from hsf file
                    beginTransId = LogBL.maxTransactionIdHDM();

                    // Synchronization begins..
                    // Send a 0
                    netstr.WriteByte(0);
                    try
                    {
                        // Blocks until the handheld replies or the connection fails.
                        readByte = netstr.ReadByte();

                    }
                    catch (SocketException ex)
                    {

                        isHandheldError[j] = true;

                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                        LogBL.log2file("FrmMain", "synchronizeAll_Click", "Error Rec Trans from " + identifier + " (" + ipAddress + ") Message : " + ex.Message);
                    }
                    catch (IOException ioex)
                    {

                        isHandheldError[j] = true;

                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                        LogBL.log2file("FrmMain", "synchronizeAll_Click", "Request Trans from " + identifier + " (" + ipAddress + ") Message : " + ioex.Message);
                    }
                    // A reply of 5 turns the tile blue and sets newTransRecFromHH; one such
                    // handheld is enough for processing to run. A reply other than 5 or 9,
                    // including -1 at end of stream, neither flags an error nor counts as
                    // received.
                    if (readByte == 5)
                    {

                        newTransRecFromHH = true;
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Blue;
                        LogBL.log2file("FrmMain", "synchronizeAll_Click", "Trans received from " + identifier + " (" + ipAddress + ")");
                        
                        //find out how many transactions are new
                        int totalTrans = LogBL.numTransactionRecFromHDC(beginTransId);
                        // Records the per-handheld count of new transactions under the same event
                        // type as the opening attempt.
                        LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Sync, identifier, ipAddress, totalTrans, "", false);
                    }
                    else if (readByte == 9)
                    {

                        isHandheldError[j] = true;

                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                        LogBL.log2file("FrmMain", "synchronizeAll_Click", "Error rec Trans from " + identifier + " (" + ipAddress + ")");
                    }
                    netstr.Close();
                    clnt.Close();

                    #endregion
                }
            }
            catch (Exception ex1)
            {
                //To catch the unreachable of hte handheld
                MessageBox.Show(ex1.Message );

                DataAccessLayer.Logger.log2file("FrmMain", "synchronizeAll_Click", ex1.Message + " - " + ex1.GetType().GetProperty("Message").GetValue(ex1, null).ToString(), ex1.StackTrace);
                this.lblStatus.Visible = false;
                this.toolStrip1.Enabled = true;
                this.menuStrip1.Enabled = true;
                return;
            }

//*******************************************
// Processes the transactions received
// from the handhelds - assign names, convert the
// formats, etc. etc.
//*******************************************
            
            //Process the transactions first
            //update the summary info

            if (!newTransRecFromHH)//for the case received no record from any handheld, just return; 
            {
                // Nothing new came from any handheld, so processing, summary export and sending
                // back are all skipped.
                this.lblStatus.Visible = false;
                this.toolStrip1.Enabled = true;
                this.menuStrip1.Enabled = true;
                return;
            }
            toolStripStatusLabel1.Text = "Processing new transactions";
            Application.DoEvents();

            // Processing runs once for all handhelds together, after every handheld has been read;
            // if it fails, nothing is sent back.
            if (!BusinessLayer.Synchronization.ProcessEventsOnHDM())
            {
                toolStripStatusLabel1.Text = "Transaction Processing failed at HDM";
                Application.DoEvents();

                this.lblStatus.Visible = false;
                this.toolStrip1.Enabled = true;
                this.menuStrip1.Enabled = true;
                return;
            }

//*******************************************
// Send back the transactions, parents, and
// settings to all the handhelds
//*******************************************


            //Again need connection to handheld for sharing the data
            if (!this.TestAllHandheldsOnline())
            {
                this.lblStatus.Visible = false;
                this.toolStrip1.Enabled = true;
                this.menuStrip1.Enabled = true;
                return;
            }


            // The summary is exported before any send thread starts, with the flag telling
            // ExportHTF whether a summary was imported. The flag is then cleared, so the next sync
            // starts from 0.
            try
            {
                // generate the file and put it to the Export folder

                dlgMaintenanceTool tool = new dlgMaintenanceTool();
                //HDM export the hsf file
                tool.ExportHTF(IsImportHSFflag);
                IsImportHSFflag = 0;
                toolStripStatusLabel1.Text = "Sending summary to all Handhelds";
                Application.DoEvents();

                // Reset here and incremented before each Start, so it counts only the threads from
                // this pass.
                threadLeft = 0;

                int i = -1;
                // Threads are started in grid order without waiting for one another, so the sends
                // to different handhelds overlap.
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    string ipAddress = row.Cells[1].Value.ToString();
                    string identifier = row.Cells[0].Value.ToString();

                    // i follows the same grid order that j did, so each row reads its own error
                    // flag.
                    if (this.isHandheldError[++i])
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;


                    this.toolStripStatusLabel1.Text = "Sending data back to Handhelds - " + identifier;
                    Application.DoEvents();

                    int k = -1;
                    //This is the thread to send the data to the handheld
                    sendDataThread = new Thread[dataGridView1.Rows.Count];

                    bool threadStarted = false;
                    // Handhelds that failed during collection get no thread and keep their red
                    // tile.
                    if (!this.isHandheldError[i])
                    {
                        LogBL.log2file("FrmMain", "synchronizeAll_Click", "Creating SendData Thread for " + identifier + " (" + ipAddress + ")");
                        threadLeft++;
                        // Each thread gets its own SendDataToHandheld with this form, the address
                        // and the identifier; the tile turns blue before Start.
                        sendData = new SendDataToHandheld(this, ipAddress, identifier);
                        sendDataThread[++k] = new Thread(sendData.SendTheData);
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Blue;
                        sendDataThread[k].Start();
                        threadStarted = true;
                    }

                    // If this handheld got no thread, the toolbar and menu are re-enabled at once,
                    // even when other handhelds did get threads.
                    if (!threadStarted)
                    {
                        this.lblStatus.Visible = false;
                        this.toolStrip1.Enabled = true;
                        this.menuStrip1.Enabled = true;
                    }

                    Application.DoEvents();

                }
                
            }
            catch (Exception ex) //to catch another kind of ActiveSync problem
            {
                // Exceptions here are shown. When no send thread is left to re-enable the toolbar
                // and menu at its end, they are re-enabled here.
                MessageBox.Show(ex.Message); 
                if (threadLeft == 0)
                    EnableToobarIcons();
            }
            toolStripStatusLabel1.Text = "";
            Application.DoEvents();

        }

        /// <summary>
        /// Connects over RAPI and, while no device is present, asks the user to attach one: OK
        /// retries and Cancel returns false. Any exception is shown and also returns false.
        /// </summary>
        private bool ConnectToDevice(ref RAPI copyToDevice)
        {
            bool connectSuccess = true;

            try
            {
                copyToDevice.Connect();
                while (!copyToDevice.DevicePresent)
                {
                    DialogResult result = MessageBox.Show("Please connect your device to your PC using ActiveSync and then click OK.", "No Device Present", MessageBoxButtons.OKCancel);
                    if (result == DialogResult.OK)
                        copyToDevice.Connect();
                    else
                    {
                        connectSuccess = false;
                        break;
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The following error occurred while attempting to connect to your device - "
                + e.Message, "Connection Error");
                return false;
            }

            return connectSuccess;
        }

        /// <summary>
        /// Copies the CAB from the application folder to the device root only when no file of that
        /// name is already there. It then always launches wceload.exe on the file and waits for the
        /// user to confirm that installation has finished.
        /// </summary>
        private void InstallFile(string filename, ref RAPI copyToDevice)
        {
            string strExeFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);

            try
            {
                if (!copyToDevice.DeviceFileExists(@"\" + filename))
                    copyToDevice.CopyFileToDevice(strExeFile,
                                                  filename, true);
                copyToDevice.CreateProcess(@"\windows\wceload.exe", @"\" + filename);
                MessageBox.Show("Press OK when " + filename + " has completed installation on the handheld.", "Installing...", MessageBoxButtons.OK);
            }
            catch (Exception e)
            {
                MessageBox.Show("The following error occurred while attempting to install " + filename + " - "
                + e.Message, "Installation Error");
            }
        }

        /// <summary>
        /// Installs the SQL client CAB only when \windows\dbnetlib.dll is missing. It then copies
        /// and runs the application CAB, overwriting any copy already on the device, unless the user
        /// stopped the SQL client's installation.
        /// </summary>
        private void InstallFiles(ref RAPI copyToDevice)
        {
            string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {
                // Install a SQL CE patch to connect to remote databases
                if (!copyToDevice.DeviceFileExists(@"\windows\dbnetlib.dll"))
                {
                    copyToDevice.CopyFileToDevice(Path.Combine(assemblyDir, @"sql.ppc.wce5.armv4i.CAB"), @"sql.ppc.wce5.armv4i.CAB", true);
                    // The loop asks the user until dbnetlib.dll is on the device; Cancel stops the
                    // installation there.
                    copyToDevice.CreateProcess(@"\windows\wceload.exe", @"\sql.ppc.wce5.armv4i.CAB");
                    while (!copyToDevice.DeviceFileExists(@"\windows\dbnetlib.dll"))
                        if (MessageBox.Show("SQL Client is not yet installed on the handheld. Press OK to look again, or Cancel to stop.", "Installing...", MessageBoxButtons.OKCancel) != DialogResult.OK)
                            return;
                    MessageBox.Show("Press OK when SQL Client has completed installation on the handheld.", "Installing...", MessageBoxButtons.OK);
                }

                copyToDevice.CopyFileToDevice(Path.Combine(assemblyDir, @"pcmobile.CAB"), @"pcmobile.CAB", true);
                // The following loop asks the user until HDC.exe exists in the install folder, so
                // the completion message appears only after the CAB has placed it; Cancel stops
                // there.
                copyToDevice.CreateProcess(@"\windows\wceload.exe", @"\pcmobile.CAB");
                while (!copyToDevice.DeviceFileExists(@"\program files\dorrilix mobile\HDC.exe"))
                    if (MessageBox.Show("The application is not yet installed on the handheld. Press OK to look again, or Cancel to stop.", "Installing...", MessageBoxButtons.OKCancel) != DialogResult.OK)
                        return;
                MessageBox.Show("Completed installation", "Installing...", MessageBoxButtons.OK);
            }
            catch (Exception e)
            {
                MessageBox.Show("The following error occurred while attempting to install - "
                + e.Message, "Installation Error");
            }
        }

        private void compactFrameworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each install handler creates its own RAPI and installs only when ConnectToDevice
            // succeeds.
            RAPI rapiWP2005 = new RAPI();
            if (ConnectToDevice(ref rapiWP2005))
            {
                InstallFile("NETCFv2.wm.armv4i.cab", ref rapiWP2005);
            }
        }

        private void sQLMobile2005ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RAPI rapiSQLMobile = new RAPI();
            if (ConnectToDevice(ref rapiSQLMobile))
            {
                InstallFile("sqlce30.ppc.wce5.armv4i.CAB", ref rapiSQLMobile);
            }
        }

        private void dorriLixMobileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RAPI rapiCHAMPMobile = new RAPI();
            if (ConnectToDevice(ref rapiCHAMPMobile))
            {
                InstallFiles(ref rapiCHAMPMobile);
            }

        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The name is the farm name followed by a 14-digit local timestamp (yyyyMMddHHmmss)
            // and .htf. getFarm runs first, so a database error stops the export before any dialog
            // opens.
            string fileName = getFarm() + DateTime.Now.ToString("yyyyMMddHHmmss") + ".htf";

            // The last chosen folder is kept in the user-level environment variable care_export
            // and offered as the start folder; it is rewritten only after OK.
            this.exportFolderDlg.SelectedPath = Environment.GetEnvironmentVariable("care_export", EnvironmentVariableTarget.User);
            this.exportFolderDlg.Description = "Save the DorriLix Mobile Transaction file\n" +
                fileName + "\nto...";

            if (this.exportFolderDlg.ShowDialog() == DialogResult.OK)
            {
                Environment.SetEnvironmentVariable("care_export", exportFolderDlg.SelectedPath, EnvironmentVariableTarget.User);
                List<string> existingFiles = new List<string>();
                
                string filetype = "local";
                // ExportHTFFile takes the destination as a type and a path joined by '|', here
                // local|folder\name.htf. A result of 0 means nothing was written; any other value
                // is passed to log2DBForHDMUser together with the export path.
                int result = ImportExport.ExportHTFFile(filetype + "|" + exportFolderDlg.SelectedPath  + "\\" + fileName, ref existingFiles);
                
                if (result == 0)
                    MessageBox.Show("There were no transactions to write to the file.", "DorriLix Mobile");
                else
                {
                    MessageBox.Show("Handheld data was written to \n" + exportFolderDlg.SelectedPath + "\\" + fileName);
                    Logger.log2file("frmMain", "exportToolStripMenuItem_Click", "htf exported to " + exportFolderDlg.SelectedPath + "\\" + fileName);
                    LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Export, "", "", result, exportFolderDlg.SelectedPath + "\\" + fileName , false);
                }


                
            }
        }


        /// <summary>
        /// Offers to export unexported transactions first: Yes exports, No skips, and Cancel (the
        /// default button) stops. It then asks for the summary file, warns again and imports it
        /// with the UI disabled.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Check to see if there are transactions in HDM's DB which are not exported yet
            int notExportedTransactions =  LogBL.checkIfAllTransHasNotBeenExported();
            if (notExportedTransactions != 0)
            {
                DialogResult result = MessageBox.Show("There are " + notExportedTransactions + " transactions in HDM which are not exported yet - Do you want to export those transactions first",
                    "Import", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (result == DialogResult.Cancel)
                    return;
                // Yes runs the export handler with its own folder dialog; if that dialog is
                // cancelled, the import still goes ahead.
                if (result == DialogResult.Yes)
                    exportToolStripMenuItem_Click(sender, e);
            }

            if (this.importFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    int result = 2;
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    //Prompt the user whether to proceed if the hsf file is to be imported
                    if (MessageBox.Show("If you have collected data on handheld devices since your last sync, DO NOT" +
                        " CONTINUE with the import of a new HSF until you have synchronized data collected on handheld(s)" +
                        " !Only then should you proceed to import a new HSF. Are you sure you want to continue?", "Import", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                        return;
                    try
                    {
                        this.lblStatus.Text = "Importing...";
                        this.lblStatus.Visible = true;
                        this.toolStrip1.Enabled = false;
                        this.menuStrip1.Enabled = false;
                        this.lblStatus.Update();
                        // An exception here still runs the finally block, which restores the
                        // cursor and the UI, and is then shown by the outer catch.
                        result = ImportExport.ImportHSFFile(this.importFileDlg.FileName);
                    }
                    finally
                    {
                        Cursor.Current = System.Windows.Forms.Cursors.Default;
                        this.lblStatus.Visible = false;
                        this.toolStrip1.Enabled = true;
                        this.menuStrip1.Enabled = true;
                    }
                    
                    // 0 means success, 1 an incompatible file version, and any other value a
                    // general error.
                    if (result == 0)
                    {
                        //hsf imported successfully, set import flag for to export hsf
                        IsImportHSFflag = 1;

                        MessageBox.Show("DorriLix Mobile Summary file was successfully imported");

                       
                       
                        // Logs the path from its first directory separator onward, so C:\data\farm.hsf is
                        // recorded as \data\farm.hsf.
                        LogBL.log2DBForHDMUser(Enumerations.HDMEventType.Import, "", "", 0, "File: " + importFileDlg.FileName.Substring(importFileDlg.FileName.IndexOf(Path.DirectorySeparatorChar)), false);
                    }
                    else if (result == 1)
                        MessageBox.Show("This version of the hsf file is incompatible with this version of DorriLix Mobile");
                    else
                        MessageBox.Show("Some Error Occurred. Please try again later");


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

           
        }
    

        #region "Help - About"
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About aboutForm = new About(this);
            aboutForm.ShowDialog();
        }
        #endregion


        /// <summary>
        /// Method to verify if the handheld synced with HDM and exported hsf
        /// </summary>
        /// <returns> No. of handheld devices synced and imported with new hsf from HDM
        /// </returns>
        private int VerifyHandheldsHSFTStatus()
        {
            // Asks each handheld for its summary status with byte 7. A reply of 1 turns the tile
            // green; 2 turns it dark grey and is counted; any other reply or a failure turns it
            // red. The returned count covers only the handhelds that replied 2.
            int handheldsSyncedWithHDM = 0;

            string ip, identifier;

            RefreshHandheldStatusLabels();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                ip = row.Cells[1].Value.ToString();
                identifier = row.Cells[0].Value.ToString();
                this.toolStripStatusLabel1.Text = "Checking Status For - " + identifier;
                Application.DoEvents();

                int readByte = -1;
                try
                {
                    TcpClient clnt = new TcpClient(ip, Configurations.portToSendData);
                    NetworkStream netstr = clnt.GetStream();
                    // Same 100000 ms receive limit as in VerifyHandheldsReady.
                    clnt.ReceiveTimeout = 100000;
                    //send a 7
                    netstr.WriteByte(7);
                    readByte = netstr.ReadByte();

                    if (readByte == 1)      //synced and imported
                    {
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Green;
                    }
                    else if (readByte == 2) //synced with HDM but not imported
                    {
                        handheldsSyncedWithHDM++;
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.DarkGray;
                    }
                    else                    //not synced with HDM and error
                        ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;

                    netstr.Close();
                    clnt.Close();
                }
                catch (SocketException)
                {
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                }
                catch (Exception ex)
                {
                    ((Label)this.statusLabels[identifier]).BackColor = System.Drawing.Color.Firebrick;
                    MessageBox.Show("Error: " + ex.Message);
                }
            }
            return handheldsSyncedWithHDM;
        }

        private void checkHandheldHSFStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The returned count is not used here; the tile colours are the result.
            VerifyHandheldsHSFTStatus();
        }

        private void logFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EventLog eventLogForm = new EventLog(this);
            eventLogForm.ShowDialog();
        }

        /// <summary>
        /// Gets the farm name
        /// </summary>
        /// <returns></returns>
        public string getFarm()
        {
            // ExecuteScalar returns the name column of the first row, or null when FARM has no
            // rows, which becomes "". The connection is closed in finally on every path, and a
            // SqlException is logged and then rethrown to the caller.
            SqlConnection conn = DataAccessLayer.ConnControl.ExpressConnection;
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT name FROM FARM";

                object result = cmd.ExecuteScalar();

                return result == null ? "" : result.ToString();
                
            }
            catch (SqlException exp)
            {
                Logger.log2file("frmMain", "getFarm", exp.Message, exp.StackTrace);
                throw exp;
            }
            finally
            {
                conn.Close();
            }
        }

        private void maintenanceToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void synchroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the synchronization settings dialog modally; its export settings are separate
            // from the ExportFilePath.xml values that the sync reads.
            dlgMaintenanceTool maintenanceToolForm = new dlgMaintenanceTool();
            maintenanceToolForm.ShowDialog();
        }

        private void generateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form1 f1 = new Form1();
            f1.ShowDialog();
        }

    }
}
