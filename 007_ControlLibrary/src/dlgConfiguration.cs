/*
 * Shows a two-tab settings form that reads and writes the static Configurations values directly.
 * The constructor fills the date and language lists and selects the stored entries; Load checks
 * the stored event mode and reader, and only then are the reader radio handlers attached. Each
 * control change updates Configurations at once, and choosing the Bluetooth reader moves to the
 * second tab. There, discovery fills the device list, picking a device fills its RFCOMM services,
 * and Save stores both texts. On Closing, whether from Exit or Escape, the configuration is saved
 * and the current language is written to the signed-on operator's SUPERVISORS row.
 */
namespace ControlLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using BusinessLayer;
    using DataAccessLayer;
    using Franson.BlueTools;
    using CommonLibrary;
    using System.Data.SqlServerCe;

	/// <summary>
	/// Changes take effect in the shared Configurations object as soon as a control changes, not
	/// when the form closes; only their persistence waits for Closing.
	/// </summary>
	public class dlgConfiguration : Form
	{
		private MainMenu mainMenu1;
		private MenuItem menuItem2;
        private TabPage tpEventSelection;
        private Panel panel1;
        private RadioButton rdNone;
        private RadioButton rdAllFlexWand;
        private ComboBox cbxDateFormats;
        private Label lblRFIDDevice;
        private Label lblThouDay;
        private Label lblVersionNumber;
        private Label lblVerNumber;
        private Label lblEventSelection;
        private RadioButton rbKeyboard;
        private RadioButton rbVisual;
        #region Bluetooth

        private TabControl tcConfiguration;
        /// <summary>
        /// Second page of tcConfiguration; the code refers to it by SelectedIndex 1, so reordering
        /// the tabs breaks the Bluetooth setup and the automatic tab switch.
        /// </summary>
        private TabPage tbAllFlexWand;
        private Label lblAvailableDevices;
        private Label lblAvailableService;
        private ComboBox cbServices;
        private ComboBox cbDevices;
        private Button btSearchDevice;
        private Button btSave;
        private RadioButton rdAgridentReader;
        #endregion
        private ComboBox cbLanguage;
        private Label label1;
        private RadioButton rdSDiDReader;
        private RadioButton rdCompact;
        private RadioButton rdRugged;
        /// <summary>
        /// Designer container field; it stays null because InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="dlgConfiguration"/> class.
		/// </summary>
		public dlgConfiguration()
		{
			// Must run first, because every control referenced below is created inside
			// InitializeComponent.
			InitializeComponent();
			// Radio texts become localized strings, and both Load and EventSelection_Clicked
			// compare against these texts, so they must stay in step with Language.GetString.
			rbVisual.Text = Language.GetString("VisualEventSelection");
            rbKeyboard.Text = Language.GetString("KeyboardEventSelection");
			lblEventSelection.Text = Language.GetString("EventSelection");
			lblVersionNumber.Text = Language.GetString("VersionNumber");
			lblThouDay.Text = Language.GetString("DateFormat");
			lblRFIDDevice.Text = Language.GetString("RFIDDevice");
            label1.Text = Language.GetString("Language");
			menuItem2.Text = Language.GetString("Exit");

            // Item order defines the index mapping used both here and in
            // cbxDateFormats_SelectedIndexChanged: 0 is MM/dd/yy, 1 is dd/MM/yy, 2 is the
            // thousand-day format.
            cbxDateFormats.Items.Add("MM/dd/yy");
            cbxDateFormats.Items.Add("dd/MM/yy");
            cbxDateFormats.Items.Add("1000 day format");
            // Each entry has the form "Name (code)", which cbLanguage_SelectedIndexChanged parses
            // into the stored language code.
            cbLanguage.Items.Add("Default (en-us)");
            cbLanguage.Items.Add("French (fr)");
            cbLanguage.Items.Add("Spanish (EU)");
            cbLanguage.Items.Add("Spanish (LA)");
            

            // Setting SelectedIndex raises the SelectedIndexChanged handler wired in
            // InitializeComponent, which writes the same format straight back; an unknown stored
            // format leaves no item selected and the value untouched.
            if (Configurations.DateFormat.Equals("MM/dd/yy"))
                cbxDateFormats.SelectedIndex = 0;
            else if (Configurations.DateFormat.Equals("dd/MM/yy"))
                cbxDateFormats.SelectedIndex = 1;
            else if(Configurations.DateFormat.Equals("1000 day format"))
                cbxDateFormats.SelectedIndex = 2;

            // Matches by substring position, e.g. "es-MX" occurs at position 9 of "Spanish
            // (es-MX)", so index 3 is chosen; a code found in none of the strings, such as
            // "en-us", gives -1 and falls to the default entry.
            if ("French (fr)".IndexOf(Configurations.CurrentLanguage) > 0)
                cbLanguage.SelectedIndex = 1;
            else if ("Spanish (es-ES)".IndexOf(Configurations.CurrentLanguage) > 0)
                    cbLanguage.SelectedIndex = 2;
            else if ("Spanish (es-MX)".IndexOf(Configurations.CurrentLanguage) > 0)
                cbLanguage.SelectedIndex = 3;
            else
                cbLanguage.SelectedIndex = 0;

            // Overwrites the version text set in the designer.
            lblVerNumber.Text = Release.VERSION_NUMBER;
		}

        /// <summary>
        /// Assigns the handlers.
        /// </summary>
		private void AssignHandlers()
		{
			// KeyPreview lets the form see Escape before the focused control handles it.
			this.KeyPreview=true;
			this.KeyDown +=new KeyEventHandler(dlgConfiguration_KeyDown);
			// rdRugged is not attached here, so checking it raises no handler of its own; its
			// value changes only through the other buttons' CheckedChanged.
			rdNone.CheckedChanged +=new EventHandler(rfidDevice_CheckedChanged);
			rdAgridentReader.CheckedChanged +=new EventHandler(rfidDevice_CheckedChanged);
			rdAllFlexWand.CheckedChanged +=new EventHandler(rfidDevice_CheckedChanged);
            rdSDiDReader.CheckedChanged += new EventHandler(rfidDevice_CheckedChanged);
            rdCompact.CheckedChanged += new EventHandler(rfidDevice_CheckedChanged);
		}

        /// <summary>
        /// Handles the KeyDown event of the dlgConfiguration control.
        /// </summary>
        /// <remarks>Closes form</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param> 
		private void dlgConfiguration_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape sets Cancel, but the Closing handler still runs, so the settings are saved
			// the same way as with Exit.
			if(e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

        /// <summary>
        /// Handles the Load event of the dlgConfiguration control.
        /// </summary>
        /// <remarks>Initializes widgets' values</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
		private void dlgConfiguration_Load(object sender, EventArgs e)		
		{
            // The stored value is a resource key, so it is localized again and compared with the
            // radio text; e.g. "KeyboardEventSelection" checks rbKeyboard and unchecks rbVisual,
            // overriding the designer default.
            rbKeyboard.Checked = Language.GetString(Configurations.EventSelection) == rbKeyboard.Text;
            rbVisual.Checked = Language.GetString(Configurations.EventSelection) == rbVisual.Text;

            // RFIDDevice is stored as the enum's integer written as a string, so each case
            // compares against that string form.
            if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.AgridentReader).ToString())
                rdAgridentReader.Checked = true;
            else if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.AllFlexWand).ToString())
                rdAllFlexWand.Checked = true;
            else if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.SDiDReader).ToString())
                rdSDiDReader.Checked = true;
            else if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.CompactFlash).ToString())
                rdCompact.Checked = true;
            else if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.RuggedReader).ToString())
                rdRugged.Checked = true;
            else
                rdNone.Checked = true;	  

			// Handlers are attached only after the radios are set, so the checks above do not
			// rewrite RFIDDevice or jump to the Bluetooth tab on open.
			AssignHandlers();
		}

        /// <summary>
        /// Handles the Click event of the menuItem2 control.
        /// </summary>
        /// <remarks>Closes form</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
		private void menuItem2_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

        /// <summary>
        /// Handles the Clicked event of the EventSelection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
		private void EventSelection_Clicked(object sender, EventArgs e)
		{
			// Stores the resource key, not the displayed text, so the choice survives a language
			// change and can be localized again at Load.
			if (((RadioButton)sender).Text == Language.GetString("VisualEventSelection"))
				Configurations.EventSelection = "VisualEventSelection";
			else
				Configurations.EventSelection = "KeyboardEventSelection";
		}

        /// <summary>
        /// Handles the Closing event of the dlgConfiguration control.
        /// </summary>
        /// <remarks>Saves configuration</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>	
		private void dlgConfiguration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Persists the in-memory settings before the operator row is updated, so that save
            // happens even if the database update fails.
            Configurations.SaveConfiguration();
            // The connection comes from ConnControl and is closed in finally on every path.
            SqlCeConnection conn = ConnControl.Connection;
            try
            {
                using (SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "update SUPERVISORS " +
                                     "set language=@language " +
                                     "where operator_name=@operatorName";
                    // Null values are sent as empty strings so the parameters always carry a value.
                    cmd.Parameters.AddWithValue("@language", Configurations.CurrentLanguage ?? string.Empty);
                    cmd.Parameters.AddWithValue("@operatorName", Convert.ToString(Operator.SignOnOperator) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException sqlE)
            {
                Logger.log2file("Operator", "SaveLanguage", sqlE.Message, sqlE.StackTrace);
                // Rethrown after logging, so the failure leaves the Closing handler and reaches
                // whoever closes the form.
                throw ;
            }
            catch (Exception e1)
            {
                string s = e1.GetType().GetProperty("Message").GetValue(e1, null).ToString();
                DataAccessLayer.Logger.log2file("Operator", "SaveLanguage", e1.Message + " " + s, e1.StackTrace);
                throw ;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Handles the Click event of the cbxThousandDay_ control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>	
		private void cbxThousandDay_Click(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbxDateFormats control.
        /// </summary>
        /// <remarks>Selects the date format</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxDateFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reverse of the constructor mapping; any other index, such as -1 with nothing
            // selected, leaves DateFormat unchanged.
            switch (cbxDateFormats.SelectedIndex)
            {
                case 0:
                    Configurations.DateFormat = "MM/dd/yy";
                    break;
                case 1:
                    Configurations.DateFormat = "dd/MM/yy";
                    break;
                case 2:
                    Configurations.DateFormat = "1000 day format";
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rfidDevice control.
        /// </summary>
        /// <remarks>Selects RFID device</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>	
		private void rfidDevice_CheckedChanged(object sender , EventArgs e)
		{
			// Reads every radio instead of the sender; a switch raises this both for the button
			// being cleared and for the one being checked, and both calls end with the same value.
			// The chain's order gives the first checked button priority, with None as the
			// fallback.
			if (rdAgridentReader.Checked)
				Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.AgridentReader).ToString();
			else if (rdAllFlexWand.Checked)
			{
				Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.AllFlexWand).ToString();
                // Moving to the Bluetooth tab raises tcConfiguration_SelectedIndexChanged, which
                // prepares the device and service lists.
                tcConfiguration.SelectedIndex = 1;
			}
            else if (rdSDiDReader.Checked)
                Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.SDiDReader).ToString();
            else if (rdCompact.Checked)
                Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.CompactFlash).ToString();
            else if (rdRugged.Checked)
                Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.RuggedReader).ToString();
			else
				Configurations.RFIDDevice = ((int)Enumerations.RFIDDevice.None).ToString();
		}

        #region Bluetooth

        /// <summary>
        /// Handles the SelectedIndexChanged event of the tcConfiguration control.
        /// </summary>
        /// <remarks>Set up Bluetooth tab</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tcConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the saved device and service as single locked entries, or prompts to search
            // when none is saved; the lists stay disabled until a search runs.
            if (tcConfiguration.SelectedIndex == 1)
            {
                List<string> listDevicesTmp = new List<string>();
                List<string> listServicesTmp = new List<string>();
                if (Configurations.CurrentBluetoothDevice != null && Configurations.CurrentBluetoothDevice != "")
                {
                    listDevicesTmp.Add(Configurations.CurrentBluetoothDevice);
                    listServicesTmp.Add(Configurations.CurrentBluetoothService);
                }
                else
                {
                    listDevicesTmp.Add(Language.GetString("PleaseSearchDevicefirst"));
                    listServicesTmp.Add(Language.GetString("PleaseSelectDevicefirst"));
                }
                cbDevices.DataSource = listDevicesTmp;
                cbServices.DataSource = listServicesTmp;
                cbDevices.SelectedIndex = 0;
                cbServices.SelectedIndex = 0;
                cbDevices.Enabled = false;
                cbServices.Enabled = false;
                btSave.Enabled = false;
            }
            else if (tcConfiguration.SelectedIndex == 0)
            {
                // Leaving the Bluetooth tab with no saved device while the Bluetooth reader is
                // chosen falls back to None; once the handlers are attached, that also stores NONE
                // in RFIDDevice.
                if (Configurations.CurrentBluetoothDevice == null || Configurations.CurrentBluetoothDevice == "")
                {
                    if (Configurations.RFIDDevice == ((int)Enumerations.RFIDDevice.AllFlexWand).ToString())
                        rdNone.Checked = true;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btSearchDevice control.
        /// </summary>
        /// <remarks>Search for a proper bluetooth device</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
        private void btSearchDevice_Click(object sender, EventArgs e)
        {
            // The wait cursor and disabled controls cover the blocking discovery; GetAllDevices
            // returns null after an error, which empties the device list.
            Cursor.Current = Cursors.WaitCursor;
            btSearchDevice.Enabled = false;
            cbDevices.Enabled = false;
            cbDevices.DataSource = this.GetAllDevices();
            cbDevices.Enabled = true;
            btSearchDevice.Enabled = true;
            Cursor.Current = Cursors.Default;
            btSave.Enabled = false;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbDevices control.
        /// </summary>
        /// <remarks>Change services list for the device selected</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
        private void cbDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "SelectDevice" prompt, so services are fetched only for a real
            // device.
            if (cbDevices.SelectedIndex > 0)
            {
                // Lets pending UI messages run before the blocking service discovery.
                Application.DoEvents();
                cbDevices.Enabled = false;
                cbServices.Enabled = false;
                Cursor.Current = Cursors.WaitCursor;
                // Entries are "Name Address"; everything after the last space is the address, e.g.
                // "My Wand A1B2" gives "A1B2" even when the name contains spaces.
                cbServices.DataSource = this.GetAllServiceforDevice(cbDevices.Text.Substring(cbDevices.Text.LastIndexOf(" ") + 1));
                Cursor.Current = Cursors.Default;
                cbDevices.Enabled = true;
                cbServices.Enabled = true;
            }
            // Save stays off until a service is picked from the new list.
            btSave.Enabled = false;
        }

        /// <summary>
        /// Handles the Click event of the btSave control.
        /// </summary>
        /// <remarks>Save Value of selection</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
        private void btSave_Click(object sender, EventArgs e)
        {
            // Stores the full combo texts, so the saved device is "Name Address" and the saved
            // service is "Name Channel"; these are what the Bluetooth tab shows when reopened.
            Configurations.CurrentBluetoothDevice = cbDevices.Text;
            Configurations.CurrentBluetoothService = cbServices.Text;
            btSave.Enabled = false;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbServices control.
        /// </summary>
        /// <remarks>Change Value to be saved</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param> 
        private void cbServices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "SelectService" prompt, so only a real service enables Save.
            if (cbServices.SelectedIndex > 0)
                btSave.Enabled = true;
            else
                btSave.Enabled = false;
        }

        /// <summary>
        /// Gets all devices.
        /// </summary>
        /// <returns> List of devices available to use</returns>
        private List<string> GetAllDevices()
        {
            // Uses the first network of the BlueTools manager and discovers devices synchronously;
            // the result holds the localized prompt at index 0 followed by "Name Address" entries,
            // or is null if discovery throws after its message box.
            List<string> listDevicesTmp = null;
           
            Manager manager = Manager.GetManager();
           
            try
            {
                Network network = manager.Networks[0];
                Device[] devices = network.DiscoverDevices();
                listDevicesTmp = new List<string>();
                foreach (Device device in devices)
                {
                    listDevicesTmp.Add(device.Name + " " + device.Address);
                }
                listDevicesTmp.Insert(0, Language.GetString("SelectDevice"));
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Bluetooth Error");
            }
            finally
            {
            }

            return listDevicesTmp;
        }

        /// <summary>
        /// Gets all the services for device.
        /// </summary>
        /// <param name="deviceAddress">device Address</param>
        /// <returns>List of services available to use</returns>
        private List<string> GetAllServiceforDevice(string deviceAddress)
        {
            // Discovers devices again to find the one whose address text equals deviceAddress,
            // then lists that device's RFCOMM services; with no match, the list holds only the
            // prompt, and on an exception the result is null.
            List<string> listServicesTmp = null;
            RemoteDevice remoteDevice = null;
            Manager manager = Manager.GetManager();
            Service[] services;
            try
            {
                Network network = manager.Networks[0];
                Device[] devices = network.DiscoverDevices();
                listServicesTmp = new List<string>();
                foreach (Device device in devices)
                    if (((object)device.Address).ToString() == deviceAddress)
                    {
                        // The match is cast to RemoteDevice to reach DiscoverServices.
                        remoteDevice = (RemoteDevice)device;
                        break;
                    }
                if (remoteDevice != null)
                {
                    services = remoteDevice.DiscoverServices(ServiceType.RFCOMM);
                    foreach (Service service in services)
                        listServicesTmp.Add(service.Name + " " + ((object)service.Address).ToString().Replace(deviceAddress + ":", ""));

                }
                // The prompt goes in after discovery, so it is always at index 0, which the
                // SelectedIndex > 0 checks rely on.
                listServicesTmp.Insert(0, Language.GetString("SelectService"));
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Bluetooth Error");
            }
            finally
            {
            }

            return listServicesTmp;
        }
        #endregion

        /// <summary>
        /// Empty handler wired in InitializeComponent; removing it requires removing that wiring
        /// too.
        /// </summary>
        private void lblRFIDDevice_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty handler wired to the General tab's Click in InitializeComponent.
        /// </summary>
        private void tpEventSelection_Click(object sender, EventArgs e)
        {

        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Takes the text after the first space, drops the parentheses and maps the region
            // tags: "Spanish (LA)" becomes "es-MX", "Spanish (EU)" becomes "es-ES", "French (fr)"
            // becomes "fr", "Default (en-us)" becomes "en-us".
            Configurations.CurrentLanguage = cbLanguage.Text.Substring(cbLanguage.Text.IndexOf(" ")+1).Replace("(", "").Replace(")", "").Replace("LA","es-MX").Replace("EU","es-ES");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>		
        protected override void Dispose(bool disposing)
        {
            // Managed controls are disposed only on an explicit Dispose, never from finalization.
            if (disposing)
            {
                this.menuItem2.Dispose();
                this.tpEventSelection.Dispose();
                this.panel1.Dispose();
                this.rdNone.Dispose();
                this.rdAllFlexWand.Dispose();
                this.cbxDateFormats.Dispose();
                this.lblRFIDDevice.Dispose();
                this.lblThouDay.Dispose();
                this.lblVersionNumber.Dispose();
                this.lblVerNumber.Dispose();
                this.lblEventSelection.Dispose();
                this.rbKeyboard.Dispose();
                this.rbVisual.Dispose();
                this.tcConfiguration.Dispose();
                this.tbAllFlexWand.Dispose();
                this.lblAvailableDevices.Dispose();
                this.lblAvailableService.Dispose();
                this.cbServices.Dispose();
                this.cbDevices.Dispose();
                this.btSearchDevice.Dispose();
                this.btSave.Dispose();
                this.rdAgridentReader.Dispose();
                this.cbLanguage.Dispose();
                this.mainMenu1.Dispose();
                this.label1.Dispose();
                this.rdCompact.Dispose();  
            }
            // The base form then releases its own resources and remaining child controls.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the two tab pages and wires every handler except the reader radios'
        /// CheckedChanged, which AssignHandlers adds after Load. The designer texts set here are
        /// replaced by localized strings and the release version in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.tpEventSelection = new System.Windows.Forms.TabPage();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdCompact = new System.Windows.Forms.RadioButton();
            this.rdSDiDReader = new System.Windows.Forms.RadioButton();
            this.rdAgridentReader = new System.Windows.Forms.RadioButton();
            this.rdNone = new System.Windows.Forms.RadioButton();
            this.rdAllFlexWand = new System.Windows.Forms.RadioButton();
            this.cbxDateFormats = new System.Windows.Forms.ComboBox();
            this.lblRFIDDevice = new System.Windows.Forms.Label();
            this.lblThouDay = new System.Windows.Forms.Label();
            this.lblVersionNumber = new System.Windows.Forms.Label();
            this.lblVerNumber = new System.Windows.Forms.Label();
            this.lblEventSelection = new System.Windows.Forms.Label();
            this.rbKeyboard = new System.Windows.Forms.RadioButton();
            this.rbVisual = new System.Windows.Forms.RadioButton();
            this.tcConfiguration = new System.Windows.Forms.TabControl();
            this.tbAllFlexWand = new System.Windows.Forms.TabPage();
            this.btSave = new System.Windows.Forms.Button();
            this.btSearchDevice = new System.Windows.Forms.Button();
            this.cbServices = new System.Windows.Forms.ComboBox();
            this.cbDevices = new System.Windows.Forms.ComboBox();
            this.lblAvailableService = new System.Windows.Forms.Label();
            this.lblAvailableDevices = new System.Windows.Forms.Label();
            this.rdRugged = new System.Windows.Forms.RadioButton();
            this.tpEventSelection.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tcConfiguration.SuspendLayout();
            this.tbAllFlexWand.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Exit";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // tpEventSelection
            // 
            this.tpEventSelection.AutoScroll = true;
            this.tpEventSelection.Controls.Add(this.cbLanguage);
            this.tpEventSelection.Controls.Add(this.label1);
            this.tpEventSelection.Controls.Add(this.panel1);
            this.tpEventSelection.Controls.Add(this.cbxDateFormats);
            this.tpEventSelection.Controls.Add(this.lblRFIDDevice);
            this.tpEventSelection.Controls.Add(this.lblThouDay);
            this.tpEventSelection.Controls.Add(this.lblVersionNumber);
            this.tpEventSelection.Controls.Add(this.lblVerNumber);
            this.tpEventSelection.Controls.Add(this.lblEventSelection);
            this.tpEventSelection.Controls.Add(this.rbKeyboard);
            this.tpEventSelection.Controls.Add(this.rbVisual);
            this.tpEventSelection.Location = new System.Drawing.Point(0, 0);
            this.tpEventSelection.Name = "tpEventSelection";
            this.tpEventSelection.Size = new System.Drawing.Size(240, 245);
            this.tpEventSelection.Text = "General";
            this.tpEventSelection.Click += new System.EventHandler(this.tpEventSelection_Click);
            // 
            // cbLanguage
            // 
            this.cbLanguage.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cbLanguage.Location = new System.Drawing.Point(25, 118);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(175, 19);
            this.cbLanguage.TabIndex = 12;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(9, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.Text = "Language";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdRugged);
            this.panel1.Controls.Add(this.rdCompact);
            this.panel1.Controls.Add(this.rdSDiDReader);
            this.panel1.Controls.Add(this.rdAgridentReader);
            this.panel1.Controls.Add(this.rdNone);
            this.panel1.Controls.Add(this.rdAllFlexWand);
            this.panel1.Location = new System.Drawing.Point(9, 155);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(208, 105);
            // 
            // rdCompact
            // 
            this.rdCompact.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdCompact.Location = new System.Drawing.Point(8, 72);
            this.rdCompact.Name = "rdCompact";
            this.rdCompact.Size = new System.Drawing.Size(192, 15);
            this.rdCompact.TabIndex = 7;
            this.rdCompact.TabStop = false;
            this.rdCompact.Text = "Compact Flash";
            // 
            // rdSDiDReader
            // 
            this.rdSDiDReader.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdSDiDReader.Location = new System.Drawing.Point(8, 56);
            this.rdSDiDReader.Name = "rdSDiDReader";
            this.rdSDiDReader.Size = new System.Drawing.Size(192, 15);
            this.rdSDiDReader.TabIndex = 6;
            this.rdSDiDReader.TabStop = false;
            this.rdSDiDReader.Text = "SDiD Reader";
            // 
            // rdAgridentReader
            // 
            this.rdAgridentReader.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdAgridentReader.Location = new System.Drawing.Point(8, 21);
            this.rdAgridentReader.Name = "rdAgridentReader";
            this.rdAgridentReader.Size = new System.Drawing.Size(192, 15);
            this.rdAgridentReader.TabIndex = 5;
            this.rdAgridentReader.TabStop = false;
            this.rdAgridentReader.Text = "Agrident Reader";
            // 
            // rdNone
            // 
            this.rdNone.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdNone.Location = new System.Drawing.Point(8, 4);
            this.rdNone.Name = "rdNone";
            this.rdNone.Size = new System.Drawing.Size(192, 15);
            this.rdNone.TabIndex = 3;
            this.rdNone.TabStop = false;
            this.rdNone.Text = "None";
            // 
            // rdAllFlexWand
            // 
            this.rdAllFlexWand.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdAllFlexWand.Location = new System.Drawing.Point(8, 39);
            this.rdAllFlexWand.Name = "rdAllFlexWand";
            this.rdAllFlexWand.Size = new System.Drawing.Size(192, 15);
            this.rdAllFlexWand.TabIndex = 2;
            this.rdAllFlexWand.TabStop = false;
            this.rdAllFlexWand.Text = "Bluetooth Device";
            // 
            // cbxDateFormats
            // 
            this.cbxDateFormats.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cbxDateFormats.Location = new System.Drawing.Point(23, 65);
            this.cbxDateFormats.Name = "cbxDateFormats";
            this.cbxDateFormats.Size = new System.Drawing.Size(175, 19);
            this.cbxDateFormats.TabIndex = 5;
            this.cbxDateFormats.SelectedIndexChanged += new System.EventHandler(this.cbxDateFormats_SelectedIndexChanged);
            // 
            // lblRFIDDevice
            // 
            this.lblRFIDDevice.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblRFIDDevice.Location = new System.Drawing.Point(8, 140);
            this.lblRFIDDevice.Name = "lblRFIDDevice";
            this.lblRFIDDevice.Size = new System.Drawing.Size(208, 12);
            this.lblRFIDDevice.Text = "RFID Device";
            this.lblRFIDDevice.ParentChanged += new System.EventHandler(this.lblRFIDDevice_ParentChanged);
            // 
            // lblThouDay
            // 
            this.lblThouDay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblThouDay.Location = new System.Drawing.Point(7, 51);
            this.lblThouDay.Name = "lblThouDay";
            this.lblThouDay.Size = new System.Drawing.Size(100, 13);
            this.lblThouDay.Text = "Date Format";
            // 
            // lblVersionNumber
            // 
            this.lblVersionNumber.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblVersionNumber.Location = new System.Drawing.Point(7, 87);
            this.lblVersionNumber.Name = "lblVersionNumber";
            this.lblVersionNumber.Size = new System.Drawing.Size(100, 16);
            this.lblVersionNumber.Text = "Version Number";
            // 
            // lblVerNumber
            // 
            this.lblVerNumber.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblVerNumber.Location = new System.Drawing.Point(113, 87);
            this.lblVerNumber.Name = "lblVerNumber";
            this.lblVerNumber.Size = new System.Drawing.Size(100, 13);
            this.lblVerNumber.Text = "1.0.0.10";
            // 
            // lblEventSelection
            // 
            this.lblEventSelection.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblEventSelection.Location = new System.Drawing.Point(7, 2);
            this.lblEventSelection.Name = "lblEventSelection";
            this.lblEventSelection.Size = new System.Drawing.Size(116, 12);
            this.lblEventSelection.Text = "Event Selection";
            // 
            // rbKeyboard
            // 
            this.rbKeyboard.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rbKeyboard.Location = new System.Drawing.Point(23, 34);
            this.rbKeyboard.Name = "rbKeyboard";
            this.rbKeyboard.Size = new System.Drawing.Size(192, 15);
            this.rbKeyboard.TabIndex = 1;
            this.rbKeyboard.TabStop = false;
            this.rbKeyboard.Text = "Keyboard Event Selection";
            this.rbKeyboard.Click += new System.EventHandler(this.EventSelection_Clicked);
            // 
            // rbVisual
            // 
            this.rbVisual.Checked = true;
            this.rbVisual.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rbVisual.Location = new System.Drawing.Point(23, 17);
            this.rbVisual.Name = "rbVisual";
            this.rbVisual.Size = new System.Drawing.Size(192, 16);
            this.rbVisual.TabIndex = 0;
            this.rbVisual.Text = "Visual Event Selection";
            this.rbVisual.Click += new System.EventHandler(this.EventSelection_Clicked);
            // 
            // tcConfiguration
            // 
            this.tcConfiguration.Controls.Add(this.tpEventSelection);
            this.tcConfiguration.Controls.Add(this.tbAllFlexWand);
            this.tcConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tcConfiguration.Name = "tcConfiguration";
            this.tcConfiguration.SelectedIndex = 0;
            this.tcConfiguration.Size = new System.Drawing.Size(240, 268);
            this.tcConfiguration.TabIndex = 0;
            this.tcConfiguration.SelectedIndexChanged += new System.EventHandler(this.tcConfiguration_SelectedIndexChanged);
            // 
            // tbAllFlexWand
            // 
            this.tbAllFlexWand.Controls.Add(this.btSave);
            this.tbAllFlexWand.Controls.Add(this.btSearchDevice);
            this.tbAllFlexWand.Controls.Add(this.cbServices);
            this.tbAllFlexWand.Controls.Add(this.cbDevices);
            this.tbAllFlexWand.Controls.Add(this.lblAvailableService);
            this.tbAllFlexWand.Controls.Add(this.lblAvailableDevices);
            this.tbAllFlexWand.Location = new System.Drawing.Point(0, 0);
            this.tbAllFlexWand.Name = "tbAllFlexWand";
            this.tbAllFlexWand.Size = new System.Drawing.Size(232, 242);
            this.tbAllFlexWand.Tag = "";
            this.tbAllFlexWand.Text = "Bluetooth Device";
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(7, 154);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(97, 20);
            this.btSave.TabIndex = 9;
            this.btSave.Text = "Save";
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // btSearchDevice
            // 
            this.btSearchDevice.Location = new System.Drawing.Point(110, 154);
            this.btSearchDevice.Name = "btSearchDevice";
            this.btSearchDevice.Size = new System.Drawing.Size(105, 20);
            this.btSearchDevice.TabIndex = 8;
            this.btSearchDevice.Text = "Search Devices";
            this.btSearchDevice.Click += new System.EventHandler(this.btSearchDevice_Click);
            // 
            // cbServices
            // 
            this.cbServices.Location = new System.Drawing.Point(7, 93);
            this.cbServices.Name = "cbServices";
            this.cbServices.Size = new System.Drawing.Size(208, 22);
            this.cbServices.TabIndex = 7;
            this.cbServices.SelectedIndexChanged += new System.EventHandler(this.cbServices_SelectedIndexChanged);
            // 
            // cbDevices
            // 
            this.cbDevices.Location = new System.Drawing.Point(7, 38);
            this.cbDevices.Name = "cbDevices";
            this.cbDevices.Size = new System.Drawing.Size(208, 22);
            this.cbDevices.TabIndex = 6;
            this.cbDevices.SelectedIndexChanged += new System.EventHandler(this.cbDevices_SelectedIndexChanged);
            // 
            // lblAvailableService
            // 
            this.lblAvailableService.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblAvailableService.Location = new System.Drawing.Point(7, 75);
            this.lblAvailableService.Name = "lblAvailableService";
            this.lblAvailableService.Size = new System.Drawing.Size(208, 20);
            this.lblAvailableService.Text = "Available Services";
            // 
            // lblAvailableDevices
            // 
            this.lblAvailableDevices.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblAvailableDevices.Location = new System.Drawing.Point(7, 18);
            this.lblAvailableDevices.Name = "lblAvailableDevices";
            this.lblAvailableDevices.Size = new System.Drawing.Size(208, 20);
            this.lblAvailableDevices.Text = "Available Devices";
            // 
            // rdRugged
            // 
            this.rdRugged.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.rdRugged.Location = new System.Drawing.Point(8, 88);
            this.rdRugged.Name = "rdRugged";
            this.rdRugged.Size = new System.Drawing.Size(192, 15);
            this.rdRugged.TabIndex = 8;
            this.rdRugged.TabStop = false;
            this.rdRugged.Text = "Rugged Reader";
            // 
            // dlgConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tcConfiguration);
            this.Menu = this.mainMenu1;
            this.Name = "dlgConfiguration";
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.dlgConfiguration_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgConfiguration_Closing);
            this.tpEventSelection.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tcConfiguration.ResumeLayout(false);
            this.tbAllFlexWand.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
