/*
 * Records one farm event per entry, building the entry screen from stored field definitions. When
 * the form loads, LayoutControls gets a business object from boBase for the event code and id.
 * EntryScreenLoader then builds one validated control for each definition row and binds it to that
 * object. The barn, room and pen combos are shared field instances whose selection handlers refill
 * the dependent lists, and on mating screens the identity and date controls recompute the mating
 * number drawn in the header. Saving pushes and validates every control, runs the object's checks,
 * asks about warnings, writes extensible fields, saves and resets the fields for the next entry;
 * in update mode a valid save closes the dialog with OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;

using Microsoft.WindowsCE.Forms;

using BusinessLayer;
using BusinessLayer.Pigs;
using BusinessLayer.Events;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;
namespace ControlLibrary
{
        public class dlgDataEntry : System.Windows.Forms.Form
        {
                private System.ComponentModel.IContainer components = null;
                private MainMenu mainMenu1;
                private MenuItem mnuiSave;
                private MenuItem mnuiOptions;
                private Panel pnlEntryScreen;
                private MenuItem mnuiClear;
                /// <summary>
                /// A reference to the dynamic Identity control on the form.
                /// 
                /// This makes it easier to zero in on this particular control, rather than trying to 
                /// hunt it down through the controls tree.
                /// </summary>
                public ValidatedIdentityTextBox ctrlIdentity = null;
                /// <summary>
                /// A reference to the dynamic second identity textbox.
                /// </summary>
                public ValidatedLabelTextBox ctrlSecondIdentity = null;
                /// <summary>
                /// Set by EntryScreenLoader only for a text row keyed Transponder. While it exists,
                /// SetFocusNextToIdentity leaves focus alone, and the Transponder property returns
                /// null when it is absent.
                /// </summary>
                private ValidatedLabelTextBox ctrlTransponder = null;
                /// <summary>
                /// Set only for a BatchTransparentTextBox row, with a 500-character limit. It takes
                /// the initial focus when there is no identity control or when an existing event is
                /// being edited.
                /// </summary>
                public ValidatedLabelTextBox ctrlBatchIdentity = null;
                /// <summary>
                /// On Genetics screens the NewIdentity row is stored here instead of in
                /// ctrlNewIdentity, so NewIdentity reads empty after saving a Genetics event.
                /// </summary>
                public ValidatedLabelTextBox ctrlSecondTransponder = null;
                /// <summary>
                /// A reference to the dynamic existing transponder control.
                /// </summary>
                private ValidatedLabelTextBox ctrlExistingTransponder = null;

                /// <summary>
                /// Backing value for NewIdentity. It is copied from ctrlNewIdentity after
                /// busObj.Save and before ResetControls empties that box, so callers can read it
                /// once the save is done.
                /// </summary>
                private string newIdentity = "";
                /// <summary>
                /// A reference to the dynamic New Identity control on the form.
                /// 
                /// This makes it easier to zero in on this particular control, rather than trying to 
                /// hunt it down through the controls tree.
                /// </summary>
                public ValidatedLabelTextBox ctrlNewIdentity = null;
                /// <summary>
                /// Created once per dialog and reused for the Date row on every screen load.
                /// EntryScreenLoader moves it to child index 0, which menuItem1_Click relies on,
                /// and DisposeControls never disposes it.
                /// </summary>
                private DiaryDate ctrlDiaryDate = new DiaryDate();
                /// <summary>
                /// The barn, room and pen combos and their From variants are also created once and
                /// reused. The loader hands them out for lookup types 7, 8 and 9, AssignHandlers
                /// wires their selection chain only once, and DisposeControls skips them so those
                /// handlers stay attached to live controls.
                /// </summary>
                private ValidatedComboBox ctrlBarn = new ValidatedComboBox(true);
                private ValidatedComboBox ctrlRoom = new ValidatedComboBox(true);
                private ValidatedComboBox ctrlPen = new ValidatedComboBox(true);
                private ValidatedComboBox ctrlBarnFrom = new ValidatedComboBox(true);
                private ValidatedComboBox ctrlRoomFrom = new ValidatedComboBox(true);
                private MenuItem mnuiExit;
                /// <summary>
                /// Shown as the header title and used as the caption of the error box raised while
                /// saving.
                /// </summary>
                private string eventName = "";
                /// <summary>
                /// Zero means a new event. Any other value makes boBase load a stored event, and
                /// the loader then disables the identity, the arrival dates and several text
                /// fields.
                /// </summary>
                private int eventId = 0;
                /// <summary>
                /// Identity of the animal being edited. When the Identity row is built it is
                /// overwritten from busObj.Identity, and for an existing mating LayoutControls puts
                /// it on the pig before reading the service details.
                /// </summary>
                private string animalId = "";
                /// <summary>
                /// Changed through IsUpdate. After a valid save it makes the dialog close with OK,
                /// and in the loader it stops the identity box from taking the initial focus.
                /// </summary>
                private bool isUpdate = false;
                private System.Windows.Forms.MenuItem menuItem1;
                private System.Windows.Forms.MenuItem menuItem2;
                private System.Windows.Forms.Panel panel1;
                private System.Windows.Forms.Label lblTitle;
                private System.Windows.Forms.Label lblFarm;
                private System.Windows.Forms.Label lblOperator;
                private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
                private System.Windows.Forms.PictureBox pbHeader;
                private System.Windows.Forms.Label lblMatingNo;
                /// <summary>
                /// Business object for the current event, created in LayoutControls before any
                /// control is built. The loader reads its sex, identity, date, id and custom fields
                /// and binds every control to it by reference, and the save path checks, saves and
                /// clears it.
                /// </summary>
                private boBase busObj;
                /// <summary>
                /// The height available to the entry panel when the input panel is closed.
                /// </summary>
                private int dlgOriginalHeight;
                /// <summary>
                /// A collection of images (for validation purposes).
                /// </summary>
                private static System.Windows.Forms.ImageList images;
                private delegate void FillExistingTransponder();

                #region Constructors
                // Standard constructor.
                /// <summary>
                /// Initializes a new instance of dlgDataEntry.
                /// </summary>
                public 
                        dlgDataEntry()
                {
                        InitializeComponent();
                        // Cancel is the default result, so closing through Escape, the Cancel
                        // Event menu or the control box reports Cancel unless a valid edit sets OK
                        // first.
                        this.DialogResult = DialogResult.Cancel;

                        // The header picture is the surface for the title, farm, operator and
                        // mating-number text, which pbHeader_Paint draws over it from the hidden
                        // labels.
                        pbHeader.Image = ControlLibrary.Properties.Resources.data_entry_title;
                        pbHeader.Invalidate();

                        // Assign the form handlers.
                        AssignHandlers();

                        // The leading and trailing spaces keep the farm and operator text away
                        // from the left and right edges of the header where they are drawn.
                        lblFarm.Text = " " + Farm.Description;
                        lblOperator.Text = Operator.SignOnOperator + " ";

                }

                /// <summary>
                /// Initializes a new instance of dlgDataEntry for the given event.
                /// </summary>
                /// <param name="title">The name of the event.</param>
                /// <param name="eventCode">The code of the event.</param>
                public 
                        dlgDataEntry(string title, EventCode eventCode):
                        this()
                {
                        // This only stores the request. The controls are built in the Load
                        // handler, so EventId, AnimalId, IsUpdate or EventDetails set after
                        // construction but before the form is shown still shape the screen.
                        this.eventCode = eventCode;
                        eventName = title;
                        eventId = 0;
                        animalId = "";
                }

                /// <summary>
                /// Stores the requested event code.
                /// </summary>
                private EventCode eventCode;
                #endregion

                #region Windows Form Designer generated code
                /// <summary>
                /// Designer layout: a 28-pixel header panel whose hidden labels sit over the
                /// picture box, a scrolling entry panel below it, a Save item, and an Options menu
                /// whose Event Date item starts disabled, plus the Load, Closing, Resize and
                /// KeyDown hooks and the input panel's EnabledChanged hook.
                /// </summary>
                private void InitializeComponent()
                {
                        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgDataEntry));
                        this.mainMenu1 = new System.Windows.Forms.MainMenu();
                        this.mnuiSave = new System.Windows.Forms.MenuItem();
                        this.mnuiOptions = new System.Windows.Forms.MenuItem();
                        this.menuItem1 = new System.Windows.Forms.MenuItem();
                        this.menuItem2 = new System.Windows.Forms.MenuItem();
                        this.mnuiClear = new System.Windows.Forms.MenuItem();
                        this.mnuiExit = new System.Windows.Forms.MenuItem();
                        this.pnlEntryScreen = new System.Windows.Forms.Panel();
                        this.panel1 = new System.Windows.Forms.Panel();
                        this.lblMatingNo = new System.Windows.Forms.Label();
                        this.pbHeader = new System.Windows.Forms.PictureBox();
                        this.lblFarm = new System.Windows.Forms.Label();
                        this.lblOperator = new System.Windows.Forms.Label();
                        this.lblTitle = new System.Windows.Forms.Label();
                        this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
                        this.panel1.SuspendLayout();
                        this.SuspendLayout();
                        // 
                        // mainMenu1
                        // 
                        this.mainMenu1.MenuItems.Add(this.mnuiSave);
                        this.mainMenu1.MenuItems.Add(this.mnuiOptions);
                        // 
                        // mnuiSave
                        // 
                        this.mnuiSave.Text = "Save";
                        this.mnuiSave.Click += new System.EventHandler(this.mnuiSave_Click);
                        // 
                        // mnuiOptions
                        // 
                        this.mnuiOptions.MenuItems.Add(this.menuItem1);
                        this.mnuiOptions.MenuItems.Add(this.menuItem2);
                        this.mnuiOptions.MenuItems.Add(this.mnuiClear);
                        this.mnuiOptions.MenuItems.Add(this.mnuiExit);
                        this.mnuiOptions.Text = "Options";
                        // 
                        // menuItem1
                        // 
                        this.menuItem1.Enabled = false;
                        this.menuItem1.Text = "Event Date...";
                        this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
                        // 
                        // menuItem2
                        // 
                        this.menuItem2.Text = "-";
                        // 
                        // mnuiClear
                        // 
                        this.mnuiClear.Text = "Clear Fields";
                        // 
                        // mnuiExit
                        // 
                        this.mnuiExit.Text = "Cancel Event";
                        this.mnuiExit.Click += new System.EventHandler(this.mnuiExit_Click);
                        // 
                        // pnlEntryScreen
                        // 
                        this.pnlEntryScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                    | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.pnlEntryScreen.AutoScroll = true;
                        this.pnlEntryScreen.Location = new System.Drawing.Point(0, 28);
                        this.pnlEntryScreen.Name = "pnlEntryScreen";
                        this.pnlEntryScreen.Size = new System.Drawing.Size(240, 241);
                        // 
                        // panel1
                        // 
                        this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.panel1.Controls.Add(this.lblMatingNo);
                        this.panel1.Controls.Add(this.pbHeader);
                        this.panel1.Controls.Add(this.lblFarm);
                        this.panel1.Controls.Add(this.lblOperator);
                        this.panel1.Controls.Add(this.lblTitle);
                        this.panel1.Location = new System.Drawing.Point(0, 0);
                        this.panel1.Name = "panel1";
                        this.panel1.Size = new System.Drawing.Size(240, 28);
                        // 
                        // lblMatingNo
                        // 
                        this.lblMatingNo.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblMatingNo.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
                        this.lblMatingNo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblMatingNo.Location = new System.Drawing.Point(168, 5);
                        this.lblMatingNo.Name = "lblMatingNo";
                        this.lblMatingNo.Size = new System.Drawing.Size(48, 20);
                        this.lblMatingNo.Visible = false;
                        // 
                        // pbHeader
                        // 
                        this.pbHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.pbHeader.Location = new System.Drawing.Point(0, 0);
                        this.pbHeader.Name = "pbHeader";
                        this.pbHeader.Size = new System.Drawing.Size(240, 28);
                        this.pbHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pbHeader_Paint);
                        // 
                        // lblFarm
                        // 
                        this.lblFarm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.lblFarm.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblFarm.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
                        this.lblFarm.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblFarm.Location = new System.Drawing.Point(0, 0);
                        this.lblFarm.Name = "lblFarm";
                        this.lblFarm.Size = new System.Drawing.Size(120, 13);
                        this.lblFarm.Text = "Farm";
                        this.lblFarm.Visible = false;
                        // 
                        // lblOperator
                        // 
                        this.lblOperator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.lblOperator.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblOperator.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
                        this.lblOperator.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblOperator.Location = new System.Drawing.Point(120, 0);
                        this.lblOperator.Name = "lblOperator";
                        this.lblOperator.Size = new System.Drawing.Size(120, 13);
                        this.lblOperator.Text = "Operator";
                        this.lblOperator.TextAlign = System.Drawing.ContentAlignment.TopRight;
                        this.lblOperator.Visible = false;
                        // 
                        // lblTitle
                        // 
                        this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
                        this.lblTitle.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                        this.lblTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                        this.lblTitle.Location = new System.Drawing.Point(0, 4);
                        this.lblTitle.Name = "lblTitle";
                        this.lblTitle.Size = new System.Drawing.Size(240, 19);
                        this.lblTitle.Text = "label1";
                        this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                        this.lblTitle.Visible = false;
                        // 
                        // inputPanel1
                        // 
                        this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged_1);
                        // 
                        // dlgDataEntry
                        // 
                        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                        this.ClientSize = new System.Drawing.Size(240, 268);
                        this.Controls.Add(this.pnlEntryScreen);
                        this.Controls.Add(this.panel1);
                        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                        this.KeyPreview = true;
                        this.Menu = this.mainMenu1;
                        this.Name = "dlgDataEntry";
                        this.Text = "DorriLix Mobile";
                        this.Load += new System.EventHandler(this.dlgDataEntry_Load);
                        this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgDataEntry_Closing);
                        this.Resize += new System.EventHandler(this.dlgDataEntry_Resize);
                        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dlgDataEntry_KeyDown_1);
                        this.panel1.ResumeLayout(false);
                        this.ResumeLayout(false);
                }
                #endregion

                #region Public Property Methods
                /// <summary>
                /// Get a string representing the specified transponder.
                /// </summary>
                public string Transponder
                {
                        // A null result means the current screen has no Transponder row, which
                        // callers can tell apart from an empty entry.
                        get
                        {
                                if (ctrlTransponder != null)
                                        return ctrlTransponder.ControlText;
                                else
                                        return null;
                        }
                        // When the screen has no Transponder row the value is dropped without
                        // notice.
                        set
                        {
                                if (ctrlTransponder != null)
                                        ctrlTransponder.ControlText = value;
                        }
                }

                /// <summary>
                /// Get a string representing the specified transponder.
                /// </summary>
                public string ExistingTransponder
                {
                        // Reads the box built for the ExistingIdentity row; null when the screen
                        // has none.
                        get
                        {
                                if (ctrlExistingTransponder != null)
                                        return ctrlExistingTransponder.ControlText;
                                else
                                        return null;
                        }
                        // When the screen has no ExistingIdentity row the value is dropped without
                        // notice.
                        set
                        {
                                if (ctrlExistingTransponder != null)
                                        ctrlExistingTransponder.ControlText = value;
                        }
                }

                /// <summary>
                /// Gets or sets the text of the Identity control.
                /// </summary>
                public string Identity
                {
                        // Null when the screen has no Identity row; otherwise the typed identity,
                        // which may be empty.
                        get
                        {
                                if (ctrlIdentity != null)
                                        return ctrlIdentity.ControlText;
                                else
                                        return null;
                        }
                        // Writing here does not raise the lookups tied to the identity box;
                        // SetFocusNextToIdentity can be called afterwards to run the transponder
                        // lookup and move focus.
                        set
                        {
                                if (ctrlIdentity != null)
                                        ctrlIdentity.ControlText = value;
                        }
                }

                /// <summary>
                /// Acts only when an identity is present and there is no Transponder field. In that
                /// case focus moves to the next tab stop, wrapping and searching nested controls,
                /// and the existing transponder is looked up. If the existing-transponder box then
                /// holds text, focus moves past it as well.
                /// </summary>
                public void SetFocusNextToIdentity()
                {
                        if (ctrlIdentity != null && ctrlIdentity.ControlText != "" && ctrlTransponder == null)
                        {
                                ctrlIdentity.Parent.SelectNextControl(ctrlIdentity, true, true, true, true);
                                // Null sender and arguments are enough here, because the handler
                                // reads only the form's own fields.
                                ctrlIdentity_FillExistingTransponder(null, null);
                        }

                        if (ctrlExistingTransponder != null && ctrlExistingTransponder.ControlText != "")
                                ctrlExistingTransponder.Parent.SelectNextControl(ctrlExistingTransponder, true, true, true, true);
                }

                /// <summary>
                /// Gets or sets an ImageList containing an image (for validation purposes).
                /// </summary>
                public ImageList Images
                {
                        get
                        {
                                // The list is static, so every dialog instance shares it and
                                // setting it on one replaces it for all.
                                return images;
                        }
                        set
                        {
                                images = value;
                        }
                }

                public string NewIdentity
                {
                        // Identity typed in the NewIdentity field at the last successful save;
                        // empty when the screen has no such field or the event is Genetics.
                        get
                        {
                                return newIdentity;
                        }
                }

                /// <summary>
                /// Holds the name of the event.
                /// </summary>
                public string EventName
                {
                        get
                        {
                                return eventName;
                        }
                        set
                        {
                                eventName = value;
                        }
                }

                /// <summary>
                /// Holds the event Id.
                /// </summary>
                public int EventId
                {
                        get
                        {
                                return eventId;
                        }
                        set
                        {
                                eventId = value;
                        }
                }

                /// <summary>
                /// Holds the event code.
                /// </summary>
                public EventCode EventCode
                {
                        get
                        {
                                // Changing this before Load decides which definitions
                                // DynamicControls returns and which business object boBase
                                // creates.
                                return eventCode;
                        }
                        set
                        {
                                eventCode = value;
                        }
                }

                /// <summary>
                /// Holds the pig id.
                /// </summary>
                public string AnimalId
                {
                        get
                        {
                                return animalId;
                        }
                        set
                        {
                                animalId = value;
                        }
                }

                /// <summary>
                /// Holds the update flag.
                /// </summary>
                public bool IsUpdate
                {
                        get
                        {
                                return isUpdate;
                        }
                        set
                        {
                                // Editing an existing event removes the form's control box. A
                                // valid save then closes the dialog with OK.
                                isUpdate = value;
                                this.ControlBox = !isUpdate;
                        }
                }
                /// <summary>
                /// Returns the event details...
                /// </summary>
                /// <remarks>
                /// This is here for convenience, since it is used a bunch in this form.
                /// </remarks>
                public Event EventDetails
                {
                        get
                        {
                                // Each call builds a new Event from the current fields. animalId
                                // is not copied into it, although the setter below does read it.
                                return new Event()
                                {
                                        eventCode = eventCode,
                                        eventId = eventId,
                                        eventName = eventName
                                };
                        }
                        set
                        {
                                // The four values only shape the screen if they are set before
                                // Load runs LayoutControls.
                                eventCode = value.eventCode;
                                eventId = value.eventId;
                                eventName = value.eventName;
                                animalId = value.animalId;
                        }
                }

                /// <summary>
                /// Gets the date entered in the Event Date control.
                /// </summary>
                public DateTime EventDate
                {
                        get
                        {
                                // Parses the date control's text with Farm.StrToDate. The
                                // mating-number code treats a DateTime.MinValue result as no
                                // usable date.
                                return Farm.StrToDate(ctrlDiaryDate.EventDate);
                        }
                }
                #endregion

                /// <summary>
                /// Assign handlers for dynamic controls
                /// </summary>
                private
                        void AssignHandlers()
                {
                        // Assign handler for screen KeyPress events.
                        this.KeyPreview = true;
                        // These run as well as the designer's KeyDown hook. Of the two KeyDown
                        // handlers, only this one acts, closing the form on Escape.
                        this.KeyPress += new KeyPressEventHandler(dlgDataEntry_KeyPress);
                        this.KeyDown += new KeyEventHandler(dlgDataEntry_KeyDown);

                        // Both barn combos share one handler, which uses the sending combo's
                        // DataItemKey to choose which room list to refill. Only the main room
                        // combo refills pens, so ctrlRoomFrom has no pen list behind it.
                        ctrlBarn.ComboBox.SelectedValueChanged += new EventHandler(barn_SelectedValueChanged);
                        ctrlRoom.ComboBox.SelectedValueChanged += new EventHandler(room_SelectedValueChanged);
                        ctrlBarnFrom.ComboBox.SelectedValueChanged += new EventHandler(barn_SelectedValueChanged);

                        // Clear Fields is wired here instead of in the designer code and runs the
                        // same reset as a successful save.
                        mnuiClear.Click += new EventHandler(clear);
                }


                private void pbHeader_Paint(object sender, PaintEventArgs e)
                {
                        // The labels are hidden, so their text only appears by being drawn onto
                        // the header here. Any change to a label, such as a new mating number,
                        // needs pbHeader refreshed before it shows.
                        commonFunctions.DrawTransparentLabel(lblTitle, e.Graphics);
                        commonFunctions.DrawTransparentLabel(lblOperator, e.Graphics);
                        commonFunctions.DrawTransparentLabel(lblFarm, e.Graphics);
                        commonFunctions.DrawTransparentLabel(lblMatingNo, e.Graphics);
                }

                /// <summary>
                /// Layout the controls based on the data in the "API_Control".
                /// This method will control the layout of all the controls on this 
                /// form.  No other routine will need to be used to layout the screen.
                /// </summary>
                private
                        void LayoutControls()
                {
                        lblTitle.Text = eventName;

                        // The manager arranges whatever the loader puts into the entry panel, so
                        // it is asked to lay out only after the loader has finished.
                        SingleFlowLayoutManager layoutManager = new SingleFlowLayoutManager(pnlEntryScreen, 1);

                        // Layout is suspended while many controls are added, and the finally
                        // resumes it even when the lookup or the loader throws.
                        this.SuspendLayout();

                        try
                        {
                                // This must come before the loader, which reads the object's sex,
                                // identity, date, id and custom fields and binds each control to
                                // it.
                                busObj = boBase.GetBusinessObject(eventCode, eventId);

                                EntryScreenLoader(this.pnlEntryScreen.Controls);
                                layoutManager.UpdateControlLayout();

                                // If it's an existing mating event, show its mating number
                                if (busObj.EventType == (short)EventCode.MATINGS && eventId != 0)
                                {
                                        // For a stored mating the header shows X followed by the
                                        // sow's recorded mating number, so a MatingNumber of 2
                                        // gives X2. The identity is put on the pig first so that
                                        // GetServiceDetails reads that animal's services, and the
                                        // pig of a mating object is handled as a Sow.
                                        lblMatingNo.Text = "X";
                                        busObj.Pig.Identity = animalId;
                                        ((Sow)busObj.Pig).GetServiceDetails(busObj, true);
                                        lblMatingNo.Text += ((Sow)busObj.Pig).MatingNumber;

                                }
                                else
                                        lblMatingNo.Text = "";
                        }
                        finally
                        {
                                this.ResumeLayout();
                        }
                }

                /// <summary>
                /// Handles key presses on the form; the escape key closes it.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void dlgDataEntry_KeyDown(object sender, KeyEventArgs e)
                {
                        if (e.KeyCode == Keys.Up)
                        {
                        }
                        if (e.KeyCode == Keys.Down)
                        {
                        }
                        if (e.KeyCode == Keys.Left)
                        {
                        }
                        if (e.KeyCode == Keys.Right)
                        {
                        }
                        if (e.KeyCode == Keys.Enter)
                        {
                        }
                        if (e.KeyCode == Keys.Escape)
                        {
                                // DialogResult is left as it is, which is Cancel unless a valid
                                // edit has already set OK.
                                Close();
                        }
                }

                private void dlgDataEntry_KeyPress(object sender, KeyPressEventArgs e)
                {
                        Char ch = e.KeyChar;
                }

                /// <summary>
                /// Deals with all changes to the barn lookup dropdown control.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void barn_SelectedValueChanged(object sender, EventArgs e)
                {
                        // The sender is the inner ComboBox, and its Parent is the
                        // ValidatedComboBox whose DataItemKey tells the main barn apart from
                        // FromBarn. Choosing a main barn replaces the room list and empties the
                        // pen list, so a pen from the old barn cannot stay selected; a FromBarn
                        // choice only refills the From room list.
                        List<string> rooms = LookupItems.GetRooms(((ComboBox)sender).Text);
                        if (((ValidatedComboBox)((ComboBox)sender).Parent).DataItemKey != "FromBarn")
                        {
                                ctrlRoom.DataSource = rooms;
                                ctrlPen.DataSource = null;
                        }
                        else
                        {
                                ctrlRoomFrom.DataSource = rooms;
                        }
                }

                /// <summary>
                /// Deals with all changes to the room lookup dropdown control.
                /// This includes populating the pens appropriately.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void room_SelectedValueChanged(object sender, EventArgs e)
                {
                        // Pens are looked up by the main barn's text and the sending room's text.
                        // This handler is attached only to ctrlRoom, so both values always come
                        // from the main barn and room pair.
                        List<string> pens = LookupItems.GetPens(ctrlBarn.ComboBox.Text,
                            ((ComboBox)sender).Text);
                        ctrlPen.DataSource = pens;
                }

                private void ctrlIdentity_FillExistingTransponder(object sender, EventArgs e)
                {
                        // Acts only on screens that have both an identity box and an
                        // ExistingIdentity row. A blank identity or an unknown pig empties the
                        // transponder box, so the previous animal's transponder never stays on
                        // screen.
                        if (ctrlExistingTransponder != null && ctrlIdentity != null)
                        {
                                if (ctrlIdentity.ControlText != "")
                                {
                                        Pig pig = Pig.GetPigByIdentity(ctrlIdentity.ControlText);
                                        if (pig != null)
                                                ctrlExistingTransponder.ControlText = pig.Transponder;
                                        else
                                                ctrlExistingTransponder.ControlText = "";
                                }
                                else
                                        ctrlExistingTransponder.ControlText = "";
                        }
                }
                // Calculates and sets the lblMatingNo field for serves.
                private void ctrlIdentity_GetMatingNo(object sender, EventArgs e)
                {
                        // Both the identity box and the date control raise this on mating screens,
                        // so the number is recomputed when either one changes. A blank identity,
                        // an unknown pig or a date that does not parse empties the number. The
                        // parsed date is written to busObj first, so GetServiceDetails works from
                        // the entered date.
                        if (ctrlIdentity.ControlText != "")
                        {
                                busObj.Pig.Identity = ctrlIdentity.ControlText;
                                if (busObj.Pig.Exists())
                                {
                                        busObj.EventDate = Farm.StrToDate(ctrlDiaryDate.EventDate);
                                        if (busObj.EventDate != DateTime.MinValue)
                                        {
                                                lblMatingNo.Text = "X";
                                                ((Sow)busObj.Pig).GetServiceDetails(busObj, false);
                                                // A mating up to six days after the last service
                                                // continues the series. With a last service on day
                                                // 10 and MatingNumber 2, a date on day 16 shows X3,
                                                // while a date on day 17 starts again at X1.
                                                if (busObj.EventDate <= ((Sow)busObj.Pig).LastServiceDate.AddDays(6))
                                                        lblMatingNo.Text += Convert.ToString(((Sow)busObj.Pig).MatingNumber + 1);  // Search for last mating and add 1
                                                else
                                                        lblMatingNo.Text += "1"; // Next mating after 7 days is mating 1
                                        }
                                        else
                                                lblMatingNo.Text = "";
                                }
                                else
                                        lblMatingNo.Text = "";
                        }
                        else
                        {
                                lblMatingNo.Text = "";
                        }

                        // The label is only drawn by the header's Paint handler, so the header is
                        // repainted to show the new number.
                        pbHeader.Refresh();
                }

                #region Screen Loader
                // Screen Loader
                private 
                        void EntryScreenLoader(Control.ControlCollection container)
                {
                        CommonLibrary.Enumerations.ControlType controlType;
                        BaseValidatedControl validatedControl;
                        List<string> lookupItems = new List<string>();
                        DataTable dt = new DataTable();
                        int intMaxTxt = 0;
                        // Reused for every dropdown built from a list and cleared before each
                        // fill. Its keys must be unique, because Dictionary.Add throws on a
                        // repeated value.
                        Dictionary<string, string> dictionaryOfStrings = new Dictionary<string, string>();
                        Cursor.Current = Cursors.WaitCursor;

                        // Each row of the first table describes one field. Columns read below: 0
                        // data key, 1 event code, 2 control type, 3 lookup type, 4 label resource
                        // key, 5 extensible flag, 8 required flag, 9 maximum length, 10 decimal
                        // places, 11 and 12 limits, 13 static list, 14 default text. Rows are
                        // built in table order, which becomes the screen and tab order.
                        DataSet dsControls = BusinessLayer.DynamicControls.GetEventControls(eventCode);

                        try
                        {
                                // Clear removes the old controls without disposing them;
                                // DisposeControls is where they are released. The references are
                                // nulled so that a row missing from the new definitions leaves its
                                // property null instead of pointing at a removed control.
                                container.Clear();

                                ctrlTransponder = null;
                                ctrlExistingTransponder = null;
                                ctrlNewIdentity = null;
                                ctrlIdentity = null;
                                ctrlSecondTransponder = null;
                                ctrlSecondIdentity = null;
                                ctrlBatchIdentity = null;
                                // Go through each row returned in the dataset, building the controls
                                foreach (DataRow dr in dsControls.Tables[0].Rows) // this Tablename might change
                                {
                                        controlType = (ControlType)dr[2];

                                        // A control type with no case, or a Barn, Room or Pen row
                                        // that sets nothing, leaves this null, and nothing is
                                        // added for that row.
                                        validatedControl = null;	// Reset the control.

                                        // Based on the 'control type', buld the relevant control.
                                        // If this were to be an API/User control, then the definition of 
                                        // the control would need to be here.
                                        switch (controlType)
                                        {
                                                // Text has no body of its own and falls through, so
                                                // plain and transparent text rows are built the same
                                                // way.
                                                case ControlType.alphaNumeric:

                                                case ControlType.textbox:
                                                        #region Textbox
                                                        {
                                                                validatedControl = new ValidatedLabelTextBox();
                                                                // Length and default text come from columns 9 and
                                                                // 14. The tag-length rule below can still lower the
                                                                // length to 15 for identity-type keys.
                                                                validatedControl.MaxLength = (short)dr[9];
                                                                validatedControl.Text = (string)dr[14];
                                                                // These keys can only be typed for a new event. When
                                                                // an existing event is edited they show the stored
                                                                // value and are disabled.
                                                                if (((string)dr[0]) == "BatchIdentity" || ((string)dr[0]) == "IdentityOn"
                                                                   || ((string)dr[0]) == "Transponder" || ((string)dr[0]) == "BoarGroup") validatedControl.Enabled = (this.busObj.EventId == 0);
                                                                if (((string)dr[0]) == "Transponder") ctrlTransponder = (ValidatedLabelTextBox)validatedControl;
                                                                // The ExistingIdentity key is kept as the
                                                                // existing-transponder box that
                                                                // ctrlIdentity_FillExistingTransponder fills.
                                                                if (((string)dr[0]) == "ExistingIdentity") ctrlExistingTransponder = (ValidatedLabelTextBox)validatedControl;
                                                                if (((string)dr[0]) == "NewIdentity")
                                                                {
                                                                        // The same NewIdentity key means a second
                                                                        // transponder on Genetics screens and a new identity
                                                                        // everywhere else.
                                                                        if(this.eventCode== EventCode.TRANSPONDER)
                                                                                ctrlSecondTransponder = (ValidatedLabelTextBox)validatedControl;
                                                                        else
                                                                        ctrlNewIdentity = (ValidatedLabelTextBox)validatedControl;
                                                                }
                                                                // Both keys share one reference, so when a screen
                                                                // has both, only the later row is kept.
                                                                if (((string)dr[0]) == "IdentityOn" || ((string)dr[0]) == "SourceSow")
                                                                        ctrlSecondIdentity = (ValidatedLabelTextBox)validatedControl;
                                                                // Validate Tag Id length
                                                                if (((string)dr[0]) == "AltID1" || ((string)dr[0]) == "AltID2"
                                                                    || ((string)dr[0]) == "AltID3" || ((string)dr[0]) == "NewIdentity"
                                                                    || ((string)dr[0]) == "Transponder")
                                                                        validatedControl.MaxLength = 15;
                                                                break;
                                                        }
                                                        #endregion

                                                case ControlType.options:
                                                        #region Dropdown list
                                                        // A false column 5 means a list drawn from lookup
                                                        // data by the type in column 3. A true value means a
                                                        // static pipe-separated list held in column 13.
                                                        if ((bool)dr[5] == false)
                                                        {
                                                                // Barn, room and pen skip creation here and take the
                                                                // shared combos below, so their handler chain stays
                                                                // tied to a single instance.
                                                                switch ((int)dr[3])
                                                                {
                                                                        case 7: //Barn
                                                                        case 8: //Room
                                                                        case 9: //Pen
                                                                                break;
                                                                        default:
                                                                                validatedControl = new ValidatedComboBox();
                                                                                // Lookup type 24 is filled from
                                                                                // Operator.GetLookupItems, with each text used as
                                                                                // both key and value. A BindingSource over a
                                                                                // dictionary exposes key and value pairs, hence
                                                                                // ValueMember is "Value".
                                                                                if ((int)dr[3] == 24)
                                                                                {
                                                                                        lookupItems = Operator.GetLookupItems();
                                                                                        dictionaryOfStrings.Clear();
                                                                                        foreach (string lookupItem in lookupItems)
                                                                                        {
                                                                                                string lookup = lookupItem;
                                                                                                dictionaryOfStrings.Add(lookup, lookup);
                                                                                        }
                                                                                        ((ValidatedComboBox)validatedControl).DataSource = new BindingSource(dictionaryOfStrings, null);
                                                                                        ((ValidatedComboBox)validatedControl).ValueMember = "Value";
                                                                                }
                                                                                else
                                                                                {

                                                                                        // Items are fetched for the business object's sex
                                                                                        // and the lookup type given as text, sorted by
                                                                                        // DisplayMember through a DataView, then copied to a
                                                                                        // new table so the sort holds in the bound data.
                                                                                        dt = new DataView(LookupItems.GetLookupItems(busObj.Sex, ((int)dr[3]).ToString())) { Sort = "DisplayMember asc" }.ToTable();
                                                                                        ((ValidatedComboBox)validatedControl).DataSource = dt;
                                                                                        ((ValidatedComboBox)validatedControl).DisplayMember = "DisplayMember";
                                                                                        ((ValidatedComboBox)validatedControl).ValueMember = "ValueMember";
                                                                                        // Optional fields, except the Supervisor key, get a
                                                                                        // blank first row so that no choice can be left. The
                                                                                        // blank goes into the first two columns of the
                                                                                        // lookup table.
                                                                                        if ((!(bool)dr[8]) && (!((string)dr[0] == "Supervisor")))
                                                                                        {
                                                                                                DataRow itemRow = dt.NewRow();
                                                                                                itemRow[0] = "";
                                                                                                itemRow[1] = "";
                                                                                                dt.Rows.InsertAt(itemRow, 0);
                                                                                        }
                                                                                }
                                                                                break;
                                                                }

                                                                // Special handling for lookups that rely on other controls...
                                                                if ((int)dr[3] == 7)
                                                                {
                                                                        // The main barn and FromBarn both get the same barn
                                                                        // list, with a blank entry added at the top unless
                                                                        // the list already starts with one.
                                                                        if ((string)dr[0] == "FromBarn")
                                                                                validatedControl = ctrlBarnFrom;
                                                                        else
                                                                                validatedControl = ctrlBarn;
                                                                        lookupItems = LookupItems.GetBarns();
                                                                        if (lookupItems[0] != "")
                                                                                lookupItems.Insert(0, "");
                                                                        ((ValidatedComboBox)validatedControl).DataSource = lookupItems;
                                                                }
                                                                else if ((int)dr[3] == 8)
                                                                        if ((string)dr[0] == "FromRoom")
                                                                                validatedControl = ctrlRoomFrom;
                                                                        else
                                                                                validatedControl = ctrlRoom;
                                                                else if ((int)dr[3] == 9)
                                                                        validatedControl = ctrlPen;

                                                                // Flag down as a non standard combobox.  This is handled differently
                                                                // in that we use long name instead of ctrl_text.
                                                                ((ValidatedComboBox)validatedControl).DisplayMember = "long_name";
                                                        }
                                                        else
                                                        {
                                                                // This is an API/User list box with a static list, so all we
                                                                // need to do is split the stored list values into the list box
                                                                string[] lookupResultsArray;
                                                                // With column 13 holding A|B, a required field
                                                                // offers A and B, while an optional one gets the
                                                                // leading pipe and offers an empty entry, then A and
                                                                // B, so a blank choice exists.
                                                                if ((bool)dr[8] == true)
                                                                        lookupResultsArray = ((string)dr[13]).ToString().Split('|');
                                                                else
                                                                        lookupResultsArray = ("|" + ((string)dr[13]).ToString()).Split('|');

                                                                dictionaryOfStrings.Clear();
                                                                foreach (string lookupResult in lookupResultsArray)
                                                                {
                                                                        string lookup = lookupResult;
                                                                        dictionaryOfStrings.Add(lookup, lookup);
                                                                }

                                                                // A fresh combo is bound to a new BindingSource over
                                                                // the dictionary filled just above.
                                                                validatedControl = new ValidatedComboBox();
                                                                ((ValidatedComboBox)validatedControl).DataSource = new BindingSource(dictionaryOfStrings, null);
                                                                ((ValidatedComboBox)validatedControl).ValueMember = "Value";
                                                        }
                                                        break;
                                                        #endregion
                                                case ControlType.yesno:
                                                        #region Yes/No combo box
                                                        {
                                                                validatedControl = new ValidatedComboBox();
                                                                // The required flag is passed on so that the Yes/No
                                                                // table can match whether a value must be chosen.
                                                                // IsYesNoBox later tells ResetControls to choose
                                                                // this box's default by index.
                                                                dt = LookupItems.GetYesNoDataTable((bool)dr[8]);
                                                                ((ValidatedComboBox)validatedControl).DataSource = dt;
                                                                ((ValidatedComboBox)validatedControl).DisplayMember = "DisplayMember";
                                                                ((ValidatedComboBox)validatedControl).ValueMember = "ValueMember";
                                                                ((ValidatedComboBox)validatedControl).IsYesNoBox = true;

                                                                break;
                                                        }
                                                #endregion
                                                case ControlType.numeric:
                                                        #region Number
                                                        {
                                                                validatedControl = new ValidatedLabelTextBox();

                                                                ((ValidatedLabelTextBox)validatedControl).NumberOfDecimalPlaces = (short)dr[10];
                                                                // The length comes from column 9, where 14 is read
                                                                // as 4, plus one place per decimal and one for the
                                                                // point. Column 9 of 14 with 2 decimals gives 4 + 2
                                                                // + 1 = 7; column 9 of 6 with no decimals gives 6.
                                                                intMaxTxt = (short)dr[9];
                                                                intMaxTxt = intMaxTxt == 14 ? 4 : intMaxTxt;
                                                                validatedControl.MaxLength = intMaxTxt + ((ValidatedLabelTextBox)validatedControl).NumberOfDecimalPlaces;

                                                                //add space for the decimal point when required
                                                                if (((ValidatedLabelTextBox)validatedControl).NumberOfDecimalPlaces > 0)
                                                                        validatedControl.MaxLength = validatedControl.MaxLength + 1;
                                                                // Column 14 supplies the default text, as for plain
                                                                // text rows.
                                                                validatedControl.Text = (string)dr[14];

                                                                ((ValidatedLabelTextBox)validatedControl).Minimum = (!((dr[11] == null) && (dr[11] == (System.DBNull)System.DBNull.Value)) ? dr[11].ToString() : "");
                                                                ((ValidatedLabelTextBox)validatedControl).Maximum = (!((dr[12] == null) && (dr[12] == (System.DBNull)System.DBNull.Value)) ? dr[12].ToString() : "");
                                                                // Fostering - default to single identity if only one piglet is allowed through the system
                                                                if (((object)this.busObj) is Fostering && (dr[0].ToString() == "Piglets" && ((ValidatedLabelTextBox)validatedControl).Maximum != null)) //If there is a maximum and number
                                                                {
                                                                        // On a fostering screen, a Piglets field whose
                                                                        // minimum is below zero switches the object to
                                                                        // single identity. Minimum must then parse as an
                                                                        // integer, or int.Parse throws.
                                                                        if (int.Parse(((ValidatedLabelTextBox)validatedControl).Minimum) < 0)
                                                                        {
                                                                                ((Fostering)this.busObj).SingleIdentity = "true";
                                                                        }
                                                                }
                                                                break;
                                                        }
                                                #endregion
                                                case ControlType.diarydate:
                                                        #region Date
                                                        {
                                                                // The shared date control shows today's date for a
                                                                // new event and the stored date for an existing one.
                                                                // Only arrival events enable it, and only while the
                                                                // event is new.
                                                                validatedControl = ctrlDiaryDate;
                                                                if (busObj.EventDate == DateTime.MinValue)
                                                                        ctrlDiaryDate.EventDate = Farm.DateToStr(DateTime.Today);
                                                                else
                                                                        ctrlDiaryDate.EventDate = Farm.DateToStr(busObj.EventDate);

                                                                // Only allow event date to be changed for Arrivals
                                                                if ((int)dr[1] == (int)EventCode.GILT_ARRIVAL
                                                                    || (int)dr[1] == (int)EventCode.BATCH_GILT_ARRIVAL || (int)dr[1] == (int)EventCode.BATCH_GILT_ARRIVAL)
                                                                        ctrlDiaryDate.Enabled = (this.busObj.EventId == 0);

                                                                // The control is shared across reloads, so the
                                                                // handler is removed first and added back only for
                                                                // Mating. This keeps a single subscription on mating
                                                                // screens and none on any other screen.
                                                                ctrlDiaryDate.GetMatingNo -= new EventHandler(ctrlIdentity_GetMatingNo);
                                                                if ((int)dr[1] == (int)EventCode.MATINGS)
                                                                {
                                                                        ctrlDiaryDate.GetMatingNo += new EventHandler(ctrlIdentity_GetMatingNo);
                                                                }
                                                                break;
                                                        }
                                                #endregion
                                                case ControlType.date:
                                                        #region Label
                                                        {
                                                                // A label row gets a plain text box. When it is an
                                                                // extensible field, its value is read and saved as a
                                                                // yyyyMMdd date, as the UDF code below shows.
                                                                validatedControl = new ValidatedLabelTextBox();
                                                                break;
                                                        }
                                                #endregion
                                                case ControlType.datetimepicker:
                                                        #region Date as Transparent Text Box
                                                        {
                                                                validatedControl = new ValidatedLabelTextBox();
                                                                // Date text rows take their length and default text
                                                                // from the same columns as plain text rows.
                                                                validatedControl.MaxLength = (short)dr[9];
                                                                validatedControl.Text = (string)dr[14];

                                                                break;
                                                        }
                                                case ControlType.batchIdentity:
                                                        {
                                                                // The reference is kept so that the initial focus
                                                                // and ResetControls can reach the batch identity
                                                                // box.
                                                                ctrlBatchIdentity = new ValidatedLabelTextBox();
                                                                validatedControl = ctrlBatchIdentity;
                                                                validatedControl.MaxLength = 500;
                                                                break;
                                                        }
                                                #endregion
                                                case ControlType.identity:
                                                        #region Identity
                                                        {
                                                                // A new identity box is made on every load, filled
                                                                // with the business object's identity, and disabled
                                                                // when the event already exists, so a stored event
                                                                // cannot be moved to another animal.
                                                                ctrlIdentity = new ValidatedIdentityTextBox();

                                                                animalId = busObj.Identity;
                                                                ctrlIdentity.ControlText = animalId;
                                                                ctrlIdentity.Enabled = (this.busObj.EventId == 0);
                                                                validatedControl = ctrlIdentity;

                                                                // For genetics events, populate the existing transponder field
                                                                if ((int)dr[1] == (int)EventCode.TRANSPONDER)
                                                                {
                                                                        // Removing before adding keeps exactly one
                                                                        // FillExistingTransponder subscription on the box.
                                                                        ctrlIdentity.FillExistingTransponder -= new EventHandler(ctrlIdentity_FillExistingTransponder);
                                                                        ctrlIdentity.FillExistingTransponder += new EventHandler(ctrlIdentity_FillExistingTransponder);
                                                                }
                                                                if ((int)dr[1] == (int)EventCode.MATINGS)
                                                                {
                                                                        // Typing an identity on a mating screen recomputes
                                                                        // the mating number through the same handler the
                                                                        // date control uses.
                                                                        ctrlIdentity.GetMatingNo -= new EventHandler(ctrlIdentity_GetMatingNo);
                                                                        ctrlIdentity.GetMatingNo += new EventHandler(ctrlIdentity_GetMatingNo);
                                                                }

                                                                break;
                                                        }
                                                        #endregion

                                        }

                                        if (validatedControl != null)
                                        {
                                                // Assign common control properties.
                                                validatedControl.ControlType = controlType;
                                                // The required flag from column 8 is set first.
                                                // Batch arrival and transfer events may still force
                                                // barn keys to required below, before the label font
                                                // is chosen.
                                                validatedControl.ValidateRequiredField = (bool)dr[8];

                                                // Column 4 holds a language key, not display text.
                                                validatedControl.LabelText = Language.GetString((string)dr[4]);

                                                // For a new event each extensible field adds an
                                                // empty custom value under its data key. For an
                                                // existing event the stored value is loaded instead;
                                                // label dates are parsed as yyyyMMdd, shown through
                                                // Farm.DateToStr, and shown blank when they equal
                                                // DateTime.MinValue.
                                                if ((bool)dr[5]) // UDF - Extensible Field
                                                {
                                                    if (busObj.EventId == 0)
                                                        busObj.CustomFields.Add(dr[0].ToString(), "");
                                                    else
                                                    {
                                                        if (validatedControl is ValidatedLabelTextBox)
                                                        {
                                                            if (controlType == ControlType.date)
                                                                ((ValidatedLabelTextBox)validatedControl).ControlText =
                                                                    DateTime.ParseExact(this.busObj.CustomFields[((string)dr[0])], "yyyyMMdd", Language.provider) == DateTime.MinValue ?
                                                                    "" : Farm.DateToStr(DateTime.ParseExact(this.busObj.CustomFields[((string)dr[0])], "yyyyMMdd", Language.provider));
                                                            else
                                                                ((ValidatedLabelTextBox)validatedControl).ControlText = this.busObj.CustomFields[((string)dr[0])];
                                                        }
                                                        else if (validatedControl is ValidatedComboBox)
                                                        {
                                                            ((ValidatedComboBox)validatedControl).SelectedValue =
                                                                this.busObj.CustomFields[((string)dr[0])];
                                                        }
                                                    }
                                                        
                                                }

                                                #region Bind control to the client data

                                                // The object is passed by reference and bound by the
                                                // row's data key, which is the same key the save
                                                // path uses to find UDF fields.
                                                validatedControl.BindControl((string)dr[0], ref busObj);
                                                // On batch sow, batch boar and batch transfer
                                                // screens the Barn, FromBarn and ToBarn fields
                                                // become required whatever column 8 says.
                                                if ((int)eventCode == (int)EventCode.BatchSowArrival
                                                   || (int)eventCode == (int)EventCode.BatchBoarArrival
                                                        || eventCode == EventCode.BATCH_LOCATION_CHANGE)
                                                {
                                                        if ((string)dr[0] == "Barn" || (string)dr[0] == "FromBarn"
                                                           || (string)dr[0] == "ToBarn")
                                                                validatedControl.ValidateRequiredField = true;
                                                }
                                                // A bold label marks a required field. The font is
                                                // set after any forced requirement so that forced
                                                // fields also show bold.
                                                if (validatedControl.ValidateRequiredField)
                                                        validatedControl.LabelFont = new Font("Tahoma", 8, FontStyle.Bold);
                                                else
                                                        validatedControl.LabelFont = new Font("Tahoma", 8, FontStyle.Regular);

                                                #region Layout the control on the form

                                                // Controls are added in row order, and the layout
                                                // manager and tab loop both follow that order.
                                                container.Add(validatedControl);

                                                #endregion

                                                #endregion
                                        }
                                }

                                // The date is moved to the front so that it heads the screen and
                                // menuItem1_Click can find it at index 0. TabStop is turned off so
                                // tabbing starts at the first entry field.
                                if (container.Contains(ctrlDiaryDate))
                                {
                                        container.SetChildIndex(ctrlDiaryDate, 0);
                                        ctrlDiaryDate.TabStop = false;
                                }


                                // Set the tabbing order...
                                int i = 0;

                                // Tab indexes follow the collection order starting at 0, so the
                                // date, already moved to index 0, gets 0 but is skipped by
                                // TabStop. Children that are not validated controls are removed
                                // from tabbing.
                                foreach (Control c in pnlEntryScreen.Controls)
                                {
                                        if (c is BaseValidatedControl)
                                        {
                                                ((BaseValidatedControl)c).ClearBKColor();
                                                c.TabIndex = i++;
                                        }
                                        else
                                                c.TabStop = false;
                                }

                                // A new event starts at the identity box. When editing, or when
                                // there is no identity box, focus goes to the batch identity box
                                // if the screen has one.
                                if (!isUpdate && ctrlIdentity != null)
                                        ctrlIdentity.Focus();
                                else if (ctrlBatchIdentity != null)
                                        ctrlBatchIdentity.Focus();
                        }
                        finally
                        {
                                // The wait cursor is restored even when building a control throws.
                                Cursor.Current = Cursors.Default;
                        }
                }
                #endregion
                /// <summary>
                /// Traps the "Save" menu button.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void mnuiSave_Click(object sender, EventArgs e)
                {
                        // The outer finally restores the cursor on every exit, including the early
                        // returns for errors and declined warnings.
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                                // Starts true, so a screen with no controls counts as valid and,
                                // in update mode, still closes with OK.
                                bool validation = true;
                                try
                                {
                                        if (pnlEntryScreen.Controls.Count > 0)
                                        {
                                                // The date and identity are copied by hand before
                                                // validation so that CheckEvent sees what was
                                                // entered.
                                                busObj.EventDate = Farm.StrToDate(ctrlDiaryDate.EventDate);
                                                // Identity is not a dynamic control in the same way
                                                // the rest of the others are.  Therefore we need to hard code 
                                                // it here.  We will have to come up with a better approach if
                                                // there are ever more static controls like this one.
                                                if (ctrlIdentity != null)
                                                        busObj.Identity = ctrlIdentity.ControlText;
                                                else
                                                        busObj.Identity = "";

                                                // Unhook event handlers
                                                ctrlBarn.ComboBox.SelectedValueChanged -= new EventHandler(barn_SelectedValueChanged);
                                                ctrlRoom.ComboBox.SelectedValueChanged -= new EventHandler(room_SelectedValueChanged);
                                                ctrlBarnFrom.ComboBox.SelectedValueChanged -= new EventHandler(barn_SelectedValueChanged);
                                                // ForcePropertyChange may change combo selections.
                                                // With the barn and room handlers removed, such a
                                                // change cannot refill the room list or empty the
                                                // pen list during validation. The finally adds them
                                                // back even if a control throws.
                                                try
                                                {
                                                        foreach (Control c in pnlEntryScreen.Controls)
                                                        {
                                                                if (c is BaseValidatedControl)
                                                                {
                                                                        ((BaseValidatedControl)c).ForcePropertyChange();

                                                                        // Every control is validated, so each can mark its
                                                                        // own state, but focus goes only to the first one
                                                                        // that fails.
                                                                        if (!((BaseValidatedControl)c).Validate())
                                                                        {
                                                                                if (validation)
                                                                                        c.Focus();
                                                                                validation = false;
                                                                        }
                                                                }
                                                        }
                                                }
                                                finally
                                                {
                                                        // Rehook event handlers
                                                        ctrlBarn.ComboBox.SelectedValueChanged += new EventHandler(barn_SelectedValueChanged);
                                                        ctrlRoom.ComboBox.SelectedValueChanged += new EventHandler(room_SelectedValueChanged);
                                                        ctrlBarnFrom.ComboBox.SelectedValueChanged += new EventHandler(barn_SelectedValueChanged);
                                                }
                                                #region Confirm Event using Event Rule
                                                if (validation)
                                                {
                                                        // CheckEvent fills the error and warning
                                                        // dictionaries. Messages are joined with blank
                                                        // lines, so errors A and B show as "A\n\nB\n\n".
                                                        busObj.CheckEvent();
                                                        if (busObj.DictOfErrors.Count > 0)
                                                        {
                                                                string errorMsg = "";
                                                                foreach (KeyValuePair<string, string> pair in busObj.DictOfErrors)
                                                                        errorMsg = errorMsg + pair.Value + "\n\n";
                                                                Cursor.Current = Cursors.Default;
                                                                MessageBox.Show(errorMsg, Language.GetString("Errors"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                                                // Returning here keeps every entry on screen so it
                                                                // can be corrected.
                                                                return;
                                                        }
                                                        else
                                                        {
                                                                if (busObj.DictOfWarnings.Count > 0)
                                                                {
                                                                        string warnings = "";
                                                                        foreach (KeyValuePair<string, string> pair in busObj.DictOfWarnings)
                                                                                warnings = warnings + pair.Value + "\n\n";
                                                                        Cursor.Current = Cursors.Default;
                                                                        // Answering No abandons the save with the entries
                                                                        // kept. Yes brings back the wait cursor and goes on
                                                                        // to save.
                                                                        if (MessageBox.Show(warnings, Language.GetString("Areyousure"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                                                                return;
                                                                        Cursor.Current = Cursors.WaitCursor;
                                                                }
                                                        }
                                                #endregion

                                                        #region Save object
                                                        // Save the values for dynamic controls to the underlying class
                                                        foreach (Control c in pnlEntryScreen.Controls)
                                                        {
                                                                if (c is BaseValidatedControl)
                                                                {
                                                                        // Only data keys that start with UDF, in any case,
                                                                        // are written back, so "udf1" matches and "MyUDF"
                                                                        // does not. Label dates are stored as yyyyMMdd, the
                                                                        // form the loader parses.
                                                                        if (((BaseValidatedControl)c).DataItemKey.ToUpper().IndexOf("UDF") == 0)
                                                                        {
                                                                                if (c is ValidatedLabelTextBox)
                                                                                {
                                                                                    if (((BaseValidatedControl)c).ControlType == ControlType.date)
                                                                                            busObj.CustomFields[((BaseValidatedControl)c).DataItemKey] = Farm.StrToDate(((ValidatedLabelTextBox)c).ControlText).ToString("yyyyMMdd");
                                                                                    else
                                                                                        busObj.CustomFields[((BaseValidatedControl)c).DataItemKey] = ((ValidatedLabelTextBox)c).ControlText;
                                                                                }
                                                                                else if (c is ValidatedComboBox)
                                                                                        busObj.CustomFields[((BaseValidatedControl)c).DataItemKey] =
                                                                                            ((ValidatedComboBox)c).SelectedValue;
                                                                        }
                                                                }
                                                        }

                                                        // The new identity is read after the save and before
                                                        // ResetControls clears its box.
                                                        busObj.Save();
                                                        if (ctrlNewIdentity != null)
                                                                newIdentity = ctrlNewIdentity.ControlText;
                                                        else
                                                                newIdentity = "";
                                                        #endregion

                                                        #region Error Checking
                                                        // Batch gilt arrivals report identities that were
                                                        // already in use only after the save has run. The
                                                        // message lists each failed identity on its own
                                                        // line, and the save is not undone.
                                                        if (busObj is BatchGiltArrival && ((BatchGiltArrival)busObj).ListOfFailedIDs.Count > 0)
                                                        {
                                                                string alreadyInUseMessage = Language.GetString("identitiesalreadyinuse") + " \n";
                                                                for (int count = 0; count < ((BatchGiltArrival)busObj).ListOfFailedIDs.Count; count++)
                                                                        alreadyInUseMessage = alreadyInUseMessage + ((BatchGiltArrival)busObj).ListOfFailedIDs[count] + "\n";
                                                                Cursor.Current = Cursors.Default;
                                                                MessageBox.Show(alreadyInUseMessage, Language.GetString("DuplicateIdentities"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                                        }
                                                        #endregion
                                                        // Resets the object and the fields for the next
                                                        // entry and scrolls back to the top, so the first
                                                        // field is visible.
                                                        busObj.Clear();
                                                        ResetControls();
                                                        this.pnlEntryScreen.AutoScrollPosition = new Point(0, 0);
                                                }
                                        }
                                        // Errors and declined warnings have already returned, so
                                        // this runs only after a save, or for a screen with no
                                        // controls.
                                        if (validation && isUpdate)
                                        {
                                                // This is added such that we can edit events from outside of the dialog.
                                                this.DialogResult = DialogResult.OK;
                                                this.Close();
                                        }

                                }
                                catch (Exception ex)
                                {
                                        // The exception is logged both through its Message and
                                        // through the Message property read by reflection. It is
                                        // then shown with the event name as caption, and the
                                        // dialog stays open.
                                        String exceptionMessage = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                                        Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sending data to failed, Message : " + ex.Message + " - " + exceptionMessage, ex.StackTrace);
                                        MessageBox.Show(ex.Message.ToString(), eventName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                }
                        }
                        finally
                        {
                                Cursor.Current = Cursors.Default;
                        }
                }

                /// <summary>
                /// Traps the "Clear" menu button.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void clear(object sender, EventArgs e)
                {
                        // The same reset a successful save runs, without touching the business
                        // object.
                        ResetControls();
                }

                #region Reset Controls
                private void
                        ResetControls()
                {
                        BaseValidatedControl control;
                        // Walks every validated control and sets its default according to its kind
                        // and the event type; other children are left alone.
                        foreach (Control c in pnlEntryScreen.Controls)
                        {
                                control = c as BaseValidatedControl;
                                if (control != null)
                                {
                                        // The identity box is always emptied, even on mating
                                        // screens.
                                        if (c is ValidatedIdentityTextBox)
                                                ((ValidatedIdentityTextBox)c).Clear();
                                        else if (c is ValidatedLabelTextBox)
                                        {
                                                // On mating screens, text values carry over to the
                                                // next entry; all other events clear them.
                                                if (busObj.EventType != Convert.ToInt16(EventCode.MATINGS))
                                                        ((ValidatedLabelTextBox)c).Clear();

                                                // On farrowing screens the stillborn field, matched
                                                // in any case, and the field keyed exactly Mummified
                                                // default to 0 instead of blank.
                                                if (busObj.EventType == Convert.ToInt16(EventCode.FARROWING) &&
                                                   (control.DataItemKey.ToUpper() == "STILLBORN" || control.DataItemKey == "Mummified"))
                                                        ((ValidatedLabelTextBox)c).ControlText = "0";
                                        }
                                        else if (c is ValidatedComboBox)
                                        {
                                                // Yes/No boxes need at least two items. Induced and
                                                // Assisted take index 1, and every other Yes/No box
                                                // takes index 0.
                                                if (((ValidatedComboBox)c).IsYesNoBox &&
                                                    ((ValidatedComboBox)c).Items.Count > 1)
                                                {
                                                        //ewe lambing events - for defaults to NO / false.
                                                        if (control.DataItemKey == "Induced" ||
                                                            control.DataItemKey == "Assisted")
                                                        { ((ValidatedComboBox)c).SelectedIndex = 1; }
                                                        else
                                                                ((ValidatedComboBox)c).SelectedIndex = 0;
                                                }
                                                else if (((ValidatedComboBox)c).Items.Count > 0)
                                                {
                                                        // If the front end changes so that dropdown
                                                        // boxes are not defaulted, remove this & just have -1 as the
                                                        // default.
                                                        if (!(busObj.EventType == Convert.ToInt16(EventCode.PIGLET_TREATMENT) &&
                                                      control.DataItemKey == "PigletCondition") &&
                                                      !(busObj.EventType == Convert.ToInt16(EventCode.SOW_SALE) &&
                                                      control.DataItemKey == "Destination") &&
                                                      !((busObj is ArrivalBase || busObj.EventType == Convert.ToInt16(EventCode.BOAR_ARRIVAL)
                                                      || busObj.EventType == Convert.ToInt16(EventCode.GILT_ARRIVAL)) && control.DataItemKey == "Genetics")
                                                        && !(busObj.EventType == Convert.ToInt16(EventCode.MATINGS)))
                                                                ((ValidatedComboBox)c).SelectedIndex = 0;
                                                }
                                                else
                                                        ((ValidatedComboBox)c).SelectedIndex = -1;

                                        }
                                        // Runs for every validated control after its value is set,
                                        // as the save path does before validating.
                                        control.ForcePropertyChange();
                                }
                        }

                        // Focus returns to the identity box first, else to the batch identity box,
                        // ready for the next animal.
                        if (ctrlIdentity != null)
                                ctrlIdentity.Focus();
                        else if (ctrlBatchIdentity != null)
                                ctrlBatchIdentity.Focus();

                        // Only mating screens show a number, so only they clear it and repaint the
                        // header.
                        if (busObj.EventType == Convert.ToInt16(EventCode.MATINGS))
                        {
                                lblMatingNo.Text = "";
                                pbHeader.Refresh();
                        }
                }
                #endregion

                /// <summary>
                /// Traps the "Exit" menu button.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void mnuiExit_Click(object sender, EventArgs e)
                {
                        // Leaves the result as Cancel, even after entries have been saved on this
                        // screen.
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                }

                /// <summary>
                /// Cleans us resources.  Particularly images from the entry screen.
                /// </summary>
                public void DisposeControls()
                {
                        // Clears bindings on every validated control and disposes all of them
                        // except the shared date, barn, room and pen controls, which belong to the
                        // form for its whole life. The references are then nulled, so the public
                        // properties return null afterwards.
                        foreach (Control c in pnlEntryScreen.Controls)
                        {
                                if (c is BaseValidatedControl)
                                {
                                        ((BaseValidatedControl)c).ClearBindings();
                                        if (!(c is DiaryDate) && c != ctrlBarn && c != ctrlPen && c != ctrlRoom
                                           && c != ctrlBarnFrom && c != ctrlRoomFrom)
                                                c.Dispose();
                                }
                        }

                        ctrlIdentity = null;
                        ctrlSecondIdentity = null;
                        ctrlTransponder = null;
                        ctrlBatchIdentity = null;
                        ctrlSecondTransponder = null;
                        ctrlExistingTransponder = null;
                        ctrlNewIdentity = null;
                }
                /// <summary>
                /// Allow user to change the date of the event when inputing back entry 
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void menuItem1_Click(object sender, EventArgs e)
                {
                        // Relies on the loader having placed the date control at index 0. The menu
                        // item is created disabled in InitializeComponent.
                        dlgEventDate dlg = new dlgEventDate(((DiaryDate)pnlEntryScreen.Controls[0]).EventDate);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                                ((DiaryDate)pnlEntryScreen.Controls[0]).EventDate = dlg.EventDate;
                        }
                }

                private void dlgDataEntry_Closing(object sender, CancelEventArgs e)
                {
                }
                /// <summary>
                /// Lays out the controls and sizes the entry panel for the current
                /// state of the input panel.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void dlgDataEntry_Load(object sender, EventArgs e)
                {
                        // The screen is built at load time, not in the constructor, so the
                        // properties set after construction apply. Sizing runs afterwards so that
                        // the panel matches the current input panel state.
                        LayoutControls();
                        // A shown form gets no Resize here as it does on the handheld's full screen.
                        dlgDataEntry_Resize(sender, e);
                        inputPanel1_EnabledChanged_1(sender, e);
                }

                private void dlgDataEntry_KeyDown_1(object sender, KeyEventArgs e)
                {
                        if (e.KeyCode == Keys.Up)
                        {
                        }
                        if (e.KeyCode == Keys.Down)
                        {
                        }
                        if (e.KeyCode == Keys.Left)
                        {
                        }
                        if (e.KeyCode == Keys.Right)
                        {
                        }
                        if (e.KeyCode == Keys.Enter)
                        {
                        }
                }

                /// <summary>
                /// Shrinks the entry panel while the input panel is open and restores it when closed.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void inputPanel1_EnabledChanged_1(object sender, EventArgs e)
                {
                        try
                        {
                                // With a remembered height of 240 and an input panel 80 pixels
                                // tall, the entry panel shrinks to 160 and scrolls; closing the
                                // input panel restores 240. Any exception while sizing is ignored.
                                if (!inputPanel1.Enabled)
                                        pnlEntryScreen.Height = dlgOriginalHeight;
                                else
                                        pnlEntryScreen.Height = dlgOriginalHeight - inputPanel1.Bounds.Height;
                        }
                        catch (Exception)
                        {
                        }
                }

                /// <summary>
                /// Remembers the height available to the entry panel.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void dlgDataEntry_Resize(object sender, EventArgs e)
                {
                        // The entry panel starts at Y 28, so a form height of 268 leaves 240 for
                        // it. That value is what the input panel handler shrinks from and
                        // restores.
                        dlgOriginalHeight = this.ClientSize.Height - pnlEntryScreen.Location.Y;
                }

                protected override void Dispose(bool disposing)
                {
                        // The barn and room handlers are removed before teardown. The designer
                        // parts are disposed one by one, with the header image released before its
                        // picture box.
                        if (disposing)
                        {
                                ctrlBarn.ComboBox.SelectedValueChanged -= new EventHandler(barn_SelectedValueChanged);
                                ctrlRoom.ComboBox.SelectedValueChanged -= new EventHandler(room_SelectedValueChanged);
                                mnuiSave.Dispose();
                                mnuiOptions.Dispose();
                                pnlEntryScreen.Dispose();
                                mnuiClear.Dispose();
                                mnuiExit.Dispose();
                                menuItem1.Dispose();
                                menuItem2.Dispose();
                                // Before panel1, whose disposal drops the image on Mono.
                                pbHeader.Image.Dispose();
                                panel1.Dispose();
                                lblTitle.Dispose();
                                lblFarm.Dispose();
                                lblOperator.Dispose();
                                lblMatingNo.Dispose();
                                inputPanel1.Dispose();
                                pbHeader.Dispose();
                        }
                        base.Dispose(disposing);
                }
        }
}
