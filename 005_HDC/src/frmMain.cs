/*
 * The handheld's main screen. On load it makes this program the handheld, creates or upgrades the
 * handheld database, starts the sync listener (Communications), signs the operator on and then
 * sets the RFID reader going. The screen lists Current and Past entries above the event picker (the
 * categories of CustomListviewItems, or KeyboardEventSelection, as Configurations.EventSelection
 * says); the menu holds Reports, Settings and Exit. A tag read goes into the open data-entry or
 * past-entries screen. Closing stops the reader and the listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BusinessLayer;
using BusinessLayer.Reports;
using CommonLibrary;
using ControlLibrary;
using ControlLibrary.Reports;
using CustomListviewItems;
using Microsoft.WindowsMobile.Status;
using static CommonLibrary.Enumerations;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace HDC
{
    public partial class frmMain : Form
    {
        public delegate void StoreRFIDDelegate(string rfidNumber);

        /// <summary>
        /// The readers invoke these on the form's thread: a tag read, and the start and end of a
        /// sync.
        /// </summary>
        public StoreRFIDDelegate deletegateStoreRFID;
        public MethodInvoker disbleAllDialogue;
        public MethodInvoker enableAllDialogue;

        /// <summary>
        /// Set when the Bluetooth error is shown, so it shows once; the wand clears it after a good
        /// read.
        /// </summary>
        public bool showedBluetootherrMsg;

        private KeyboardEventSelection kesEvents;

        public frmMain()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.Care_Pig;
            // The 004 items use the 50 event icons in alphabetical order at 0-49 and the folder
            // at 50.
            foreach (PropertyInfo icon in typeof(Properties.Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.Name.EndsWith("_event_icon")).OrderBy(p => p.Name, StringComparer.Ordinal))
                imglEvents.Images.Add((Image)icon.GetValue(null, null));
            imglEvents.Images.Add(Properties.Resources.data_entry_folder_icon);
            imglEntries.Images.Add(Properties.Resources.current_entries_icon);
            imglEntries.Images.Add(Properties.Resources.past_entries_icon);

            deletegateStoreRFID = new StoreRFIDDelegate(StoreRFID);
            disbleAllDialogue = delegate { foreach (dlgEditDelete dlg in Application.OpenForms.OfType<dlgEditDelete>().ToArray()) dlg.disableDialogue(); };
            enableAllDialogue = delegate { foreach (dlgEditDelete dlg in Application.OpenForms.OfType<dlgEditDelete>().ToArray()) dlg.enableDialogue(); };
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // SetHardwareType knows the handheld only by the platform name "WinCE", which this
            // host never reports, so the values of its handheld branch are set here.
            DataAccessLayer.Database.isPC = false;
            DataAccessLayer.Database.dbSqlCePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS";
            new DataAccessLayer.Database().CreateHDCDatabase();

            // The listener runs during sign-on too: the operators come from the PC by a sync,
            // and dlgOperator refreshes its list when one ends.
            StartListener();
            using (dlgOperator signOn = new dlgOperator())
                if (signOn.ShowDialog() != DialogResult.OK)
                {
                    // Closed once shown: a form closed inside its Load fails on Mono.
                    BeginInvoke(new MethodInvoker(Close));
                    return;
                }
            ApplySettings();
        }

        internal void StartListener()
        {
            Communications.HDC = this;
            Communications.NetworkConState = new SystemState(SystemProperty.ConnectionsNetworkCount);
            Communications.ModemConState = new SystemState(SystemProperty.ConnectionsModemCount);
            Communications.Start();
        }

        private void frmMain_Closing(object sender, CancelEventArgs e)
        {
            StopReader();
            if (Communications.HDC == this)
                Communications.Stop();
        }

        /// <summary>
        /// Shows the Bluetooth error once; the wand calls this from its own thread.
        /// </summary>
        public void message(string text)
        {
            if (showedBluetootherrMsg)
                return;
            showedBluetootherrMsg = true;
            BeginInvoke(new MethodInvoker(delegate { MessageBox.Show(text, Language.GetString("BluetoothError")); }));
        }

        /// <summary>
        /// Puts the tag into the last opened data-entry screen (its Transponder when it has one,
        /// else its Identity) or past-entries screen.
        /// </summary>
        private void StoreRFID(string rfidNumber)
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                dlgDataEntry dataEntry = Application.OpenForms[i] as dlgDataEntry;
                dlgEditDelete editDelete = Application.OpenForms[i] as dlgEditDelete;
                if (dataEntry != null && dataEntry.Transponder != null)
                    dataEntry.Transponder = rfidNumber;
                else if (dataEntry != null)
                {
                    dataEntry.Identity = rfidNumber;
                    dataEntry.SetFocusNextToIdentity();
                }
                else if (editDelete != null)
                    editDelete.SetPastEntryIdentity = rfidNumber;
                else
                    continue;
                return;
            }
        }

        /// <summary>
        /// Follows the settings: texts in the current language, the reader and the picker mode.
        /// </summary>
        internal void ApplySettings()
        {
            mnuiOpen.Text = Language.GetString("OpenEvent");
            mnuiMenu.Text = Language.GetString("Menu");
            mnuiBack.Text = Language.GetString("Back");
            mnuiReports.Text = Language.GetString("Reports");
            mnuiSettings.Text = Language.GetString("Settings");
            mnuiExit.Text = Language.GetString("Exit");
            this.Text = Language.GetString("DorriLixMobile");

            mnuiReports.MenuItems.Clear();
            foreach (string report in new string[] { ReportNames.ANIMAL_STATUS, ReportNames.SOW_STATUS, ReportNames.ACTIVE_ANIMAL_LIST,
                ReportNames.GILT_POOL, ReportNames.OPEN_SOW_LIST, ReportNames.PRODUCTION_SUMMARY, ReportNames.DUE_TO_FARROW, ReportNames.DUE_TO_BE_SERVED, ReportNames.DUE_TO_BE_WEANED })
                mnuiReports.MenuItems.Add(report, new EventHandler(mnuiReport_Click));

            lvEntries.Items.Clear();
            lvEntries.Items.Add(new CurrentEntriesListViewItem());
            lvEntries.Items.Add(new PastEntriesListViewItem());

            if (kesEvents != null)
                kesEvents.Dispose();
            kesEvents = null;
            if (Configurations.EventSelection == "KeyboardEventSelection")
            {
                kesEvents = new KeyboardEventSelection();
                kesEvents.Dock = DockStyle.Fill;
                kesEvents.listView1.ItemActivate += new EventHandler(mnuiOpen_Click);
                Controls.Add(kesEvents);
                kesEvents.BringToFront();
            }
            lvEvents.Visible = kesEvents == null;
            ShowItems(baseCategoryListViewItem.Categories);

            StopReader();
            StartReader();
        }

        private void ShowItems(List<ListViewItem> items)
        {
            lvEvents.Items.Clear();
            lvEvents.Items.AddRange(items.ToArray());
        }

        /// <summary>
        /// Creates the reader that Configurations.RFIDDevice names and keeps it in
        /// Configurations.currentRFIDDevice. The wand and SDiD loops hold their thread, so they
        /// get a worker; the SDiD reader itself is made here, on the form's thread.
        /// </summary>
        private void StartReader()
        {
            try
            {
                switch ((RFIDDevice)int.Parse(Configurations.RFIDDevice))
                {
                    case RFIDDevice.AllFlexWand:
                        RFIDReaderAllflexWand wand = new RFIDReaderAllflexWand(this);
                        if (wand.initializeError())
                        {
                            message(Language.GetString("Unable2ConnectBT"));
                            return;
                        }
                        Configurations.currentRFIDDevice = wand;
                        new Thread(new ThreadStart(wand.StartReadingRFID)) { IsBackground = true }.Start();
                        break;
                    case RFIDDevice.AgridentReader:
                        RFIDReaderAgrident agrident = new RFIDReaderAgrident(this, components);
                        Configurations.currentRFIDDevice = agrident;
                        agrident.startReadingTag();
                        break;
                    case RFIDDevice.SDiDReader:
                        RFIDSDiDReader sdid = new RFIDSDiDReader(this);
                        Configurations.currentRFIDDevice = sdid;
                        new Thread(new ThreadStart(sdid.startReadingTag)) { IsBackground = true }.Start();
                        break;
                    case RFIDDevice.CompactFlash:
                        // Its constructor opens the port and starts receiving.
                        Configurations.currentRFIDDevice = new RFIDReaderCompactFlash(this, components);
                        break;
                    case RFIDDevice.RuggedReader:
                        RFIDReaderRugged rugged = new RFIDReaderRugged(this);
                        Configurations.currentRFIDDevice = rugged;
                        rugged.startReadingTag();
                        break;
                }
            }
            catch (Exception ex)
            {
                DataAccessLayer.Logger.log2file("frmMain", "StartReader", ex.Message, ex.StackTrace);
                MessageBox.Show(ex.Message, Language.GetString("RFIDDevice"));
            }
        }

        private void StopReader()
        {
            switch (Configurations.currentRFIDDevice)
            {
                case RFIDReaderAllflexWand wand: wand.StopReadingRFID(); break;
                case RFIDReaderAgrident agrident: agrident.StopReadingRFIDTag(); break;
                case RFIDSDiDReader sdid: sdid.StopReadingRFIDTag(); break;
                case RFIDReaderCompactFlash compactFlash: compactFlash.StopReadingRFIDTag(); break;
                case RFIDReaderRugged rugged: rugged.StopReadingRFIDTag(); break;
            }
            Configurations.currentRFIDDevice = null;
        }

        /// <summary>
        /// Opens the selected entry of the picker: a category shows its events, an event opens
        /// its data entry.
        /// </summary>
        private void mnuiOpen_Click(object sender, EventArgs e)
        {
            if (kesEvents != null)
            {
                if (kesEvents.listView1.SelectedItems.Count > 0)
                {
                    Event selected = (Event)kesEvents.listView1.SelectedItems[0].Tag;
                    OpenDataEntry(selected.eventName, selected.eventCode);
                }
            }
            else if (lvEvents.SelectedItems.Count > 0)
            {
                ListViewItem item = lvEvents.SelectedItems[0];
                if (item is ICategoryListviewItem)
                    ShowItems(((ICategoryListviewItem)item).CategoryItems);
                else
                    OpenDataEntry(item.Text, (EventCode)item.Tag);
            }
        }

        private void OpenDataEntry(string name, EventCode code)
        {
            using (dlgDataEntry dlg = new dlgDataEntry(name, code))
            {
                dlg.ShowDialog();
                dlg.DisposeControls();
            }
        }

        private void lvEntries_ItemActivate(object sender, EventArgs e)
        {
            using (dlgEditDelete dlg = new dlgEditDelete())
            {
                dlg.ShowEditDeleteOrPast = lvEntries.SelectedItems[0] is CurrentEntriesListViewItem;
                dlg.ShowDialog();
            }
        }

        private void mnuiBack_Click(object sender, EventArgs e)
        {
            ShowItems(baseCategoryListViewItem.Categories);
        }

        /// <summary>
        /// Shows the report's options, then runs it into dlgReports.
        /// </summary>
        private void mnuiReport_Click(object sender, EventArgs e)
        {
            string name = ((MenuItem)sender).Text;
            boReports report = null;
            if (name == ReportNames.ANIMAL_STATUS || name == ReportNames.SOW_STATUS)
            {
                SowStatusReportOptions options = new SowStatusReportOptions();
                if (ShowOptions(name, options))
                    report = name == ReportNames.SOW_STATUS ? (boReports)new SowStatus { Identity = options.Identity } : new AnimalStatus { Identity = options.Identity };
            }
            else if (name == ReportNames.ACTIVE_ANIMAL_LIST)
            {
                ActiveAnimalListOptions options = new ActiveAnimalListOptions();
                if (ShowOptions(name, options))
                    report = new ActiveAnimalList { Status = options.Status, StatusDescription = options.StatusDescription };
            }
            else if (name == ReportNames.GILT_POOL)
            {
                GiltPoolReportOptions options = new GiltPoolReportOptions();
                if (ShowOptions(name, options))
                    report = new GiltPool { IncludeRetained = options.IncludeRetained, AcclimatizationPeriod = options.AcclimatizationPeriod, OverduePeriod = options.OverduePeriod };
            }
            else if (name == ReportNames.PRODUCTION_SUMMARY)
            {
                ProductionSummaryReportOptions options = new ProductionSummaryReportOptions();
                if (ShowOptions(name, options))
                    report = new ProductionSummary { StartDate = options.StartDate, EndDate = options.EndDate };
            }
            else if (name == ReportNames.DUE_TO_FARROW)
            {
                SowDueToFarrowOptions options = new SowDueToFarrowOptions();
                if (ShowOptions(name, options))
                    report = new SowDueToFarrow { StartDate = options.StartDate, EndDate = options.EndDate, Days = options.Days, IncludeAborted = options.IncludeAborted, IncludePregCheckNeg = options.IncludePregCheckNeg };
            }
            else if (name == ReportNames.DUE_TO_BE_SERVED)
            {
                WarningListNoServedReportOptions options = new WarningListNoServedReportOptions();
                if (ShowOptions(name, options))
                    report = new WarningListNotServed { DueDate = options.DueDate, Days = options.Days };
            }
            else if (name == ReportNames.DUE_TO_BE_WEANED)
            {
                WarningListNotWeanedOptions options = new WarningListNotWeanedOptions();
                if (ShowOptions(name, options))
                    report = new WarningListNotWeaned { DueDate = options.DueDate, Days = options.Days };
            }
            else
                // No options panel: every kind of open sow.
                report = new OpenSowList { IncludeAborted = true, IncludePregCheckNeg = true, IncludeGilts = true, IncludeWeaned = true };

            if (report == null)
                return;
            using (dlgReports dlg = new dlgReports(name))
            {
                dlg.ReportName = name;
                DataGrid grid = dlg.dgReports;
                if (dlg.GenerateReport(ref report, ref grid) == 1)
                    dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Shows a report's options panel on a page of its own; true when the report is to run.
        /// </summary>
        private bool ShowOptions(string title, baseReportOptions options)
        {
            using (Form page = new Form())
            {
                page.Text = title;
                page.Menu = new MainMenu(new MenuItem[] {
                    new MenuItem(Language.GetString("RunReport"), delegate { page.DialogResult = DialogResult.OK; }),
                    new MenuItem(Language.GetString("Cancel"), delegate { page.DialogResult = DialogResult.Cancel; }) });
                options.Dock = DockStyle.Fill;
                options.MoveEvent += delegate (object sender, MoveEventArgs e)
                {
                    if (e.upOrDown)
                        options.SelectLastControl();
                    else
                        options.SelectNextControl(null, true, true, true, true);
                };
                options.RefreshControls();
                page.Controls.Add(options);
                bool run = page.ShowDialog() == DialogResult.OK;
                // Taken off the page before it is disposed, so the caller can still read it.
                page.Controls.Remove(options);
                return run;
            }
        }

        private void mnuiSettings_Click(object sender, EventArgs e)
        {
            using (dlgConfiguration dlg = new dlgConfiguration())
                dlg.ShowDialog();
            ApplySettings();
        }

        private void mnuiExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
