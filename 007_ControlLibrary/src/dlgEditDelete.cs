/*
 * Hosts one of two panels in a single dialog: a list of recent events to edit or delete, or a
 * past-entries panel that looks up a female and deletes one of her older events. Setting
 * ShowEditDeleteOrPast picks the mode and builds that panel. The two menu buttons change meaning
 * by comparing their own text with localized strings, so the menu text is the dialog's state.
 * disableDialogue and enableDialogue bracket a data sync: while isSyncInProgress is set, closing
 * is refused, and on re-enable the recent-event list is reloaded. PastEntries checks the identity
 * against Sow, fills its grid from EventList.GetEventListPastEntries and deletes through
 * BusinessLayer.DeletePastEntries, returning error text for the dialog to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using BusinessLayer;
using BusinessLayer.Pigs;
using CommonLibrary;
using System.ComponentModel;

namespace ControlLibrary
{
    public class dlgEditDelete : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuiLeft;
        private System.Windows.Forms.MenuItem mnuiRight;
        public System.Windows.Forms.ImageList imglMisc;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pbHeader;
        private System.Windows.Forms.Label lblFarm;
        private System.Windows.Forms.Label lblOperator;
        private System.Windows.Forms.Label lblTitle;

        private Event ev;
        private System.Data.DataView eventList;

        private EditEvents editEvents;
        private PastEntries objDeletePastEntries;
        private dlgDataEntry dlgDE;
        /// <summary>
        /// True selects the recent-event list (editEvents), false the past-entries panel
        /// (objDeletePastEntries); only the chosen panel is ever created.
        /// </summary>
        private bool showEditDeleteOrPast;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mnuiLeft.Dispose();
                mnuiRight.Dispose();
                imglMisc.Dispose();
                // The header image is disposed separately, before its picture box.
                pbHeader.Image.Dispose();
                pbHeader.Dispose();
                lblFarm.Dispose();
                lblOperator.Dispose();
                lblTitle.Dispose();
                mainMenu1.Dispose();
                panel1.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgEditDelete));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuiLeft = new System.Windows.Forms.MenuItem();
            this.mnuiRight = new System.Windows.Forms.MenuItem();
            this.imglMisc = new System.Windows.Forms.ImageList();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbHeader = new System.Windows.Forms.PictureBox();
            this.lblFarm = new System.Windows.Forms.Label();
            this.lblOperator = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuiLeft);
            this.mainMenu1.MenuItems.Add(this.mnuiRight);
            // 
            // mnuiLeft
            // 
            this.mnuiLeft.Text = Language.GetString("Edit");
            this.mnuiLeft.Click += new System.EventHandler(this.mnuiLeft_Click);
            // 
            // mnuiRight
            // 
            this.mnuiRight.Text = Language.GetString("Delete");
            this.mnuiRight.Click += new System.EventHandler(this.mnuiRight_Click);
            // 
            // imglMisc
            // 
            this.imglMisc.ImageSize = new System.Drawing.Size(21, 21);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.pbHeader);
            this.panel1.Controls.Add(this.lblFarm);
            this.panel1.Controls.Add(this.lblOperator);
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 24);
            // 
            // pbHeader
            // 
            this.pbHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbHeader.Image = global::ControlLibrary.Properties.Resources.edit_delete_title;
            this.pbHeader.Location = new System.Drawing.Point(0, 0);
            this.pbHeader.Name = "pbHeader";
            this.pbHeader.Size = new System.Drawing.Size(240, 24);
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
            this.lblFarm.Text = Language.GetString("Farm");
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
            this.lblOperator.Text = Language.GetString("Operator");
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
            // dlgEditDelete
            // 
            this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgEditDelete_Closing);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 248);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "dlgEditDelete";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region Declarations
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set by disableDialogue and read by dlgEditDelete_Closing, so the dialog cannot be closed
        /// while a sync runs.
        /// </summary>
        private bool isSyncInProgress = false;
        private string errors = "";
        #endregion

        #region Constructor, Dispose, InitializeComponent
		public dlgEditDelete()
		{
			InitializeComponent();
            AssignHandlers();

            // Farm and operator text get a padding space on the outer side, since the two labels
            // sit at the left and right edges of the header.
            lblFarm.Text = " " + Farm.Description;
            lblOperator.Text = DataAccessLayer.Operator.SignOnOperator + " ";
            lblTitle.Text = Language.GetString("EditDelete");
        }
        #endregion

        private void pbHeader_Paint(object sender, PaintEventArgs e) {
            // The three header labels are created with Visible false, so their text reaches the
            // screen only through this drawing over the header image.
            commonFunctions.DrawTransparentLabel(lblTitle, e.Graphics);
            commonFunctions.DrawTransparentLabel(lblOperator, e.Graphics);
            commonFunctions.DrawTransparentLabel(lblFarm, e.Graphics);
        }

        private void AssignHandlers() {
            // KeyPreview lets the form see Escape before the focused child control does.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(dlgEditDelete_KeyDown);
        }

        private void EditDeleteEventSelectionSetup()
        {
            mnuiLeft.Text = Language.GetString("Edit");
            mnuiRight.Text = Language.GetString("Delete");
            eventList = EventList.GetEventList();
            // The same eventList view is later rebound by RefreshEventList, so deletions marked
            // through EventList show up in this grid.
            editEvents = new EditEvents(ref eventList);
            this.Controls.Add(editEvents);
        }

        public void disableDialogue() 
        {
            isSyncInProgress = true;
            // Closing an open modal data-entry dialog makes its ShowDialog call in mnuiLeft_Click
            // return without an OK result, so no edit is written during the sync.
            if (dlgDE!=null)
                dlgDE.Close();
            this.Enabled = false;
            this.mnuiLeft.Enabled = false;
            this.mnuiRight.Enabled = false;
        }

        public void enableDialogue() 
        {
            isSyncInProgress = false;
            // editEvents exists only in edit/delete mode, so the reload is skipped in past-entries
            // mode, where it would be null.
            if (showEditDeleteOrPast)
            {
                eventList = EventList.GetEventList();
                editEvents.BindEventsToGrid(eventList);
            }

            this.Enabled = true;
            this.mnuiLeft.Enabled = true;
            this.mnuiRight.Enabled = true;
        }

        private void DeletePastEventSelectionSetup()
        {
            mnuiLeft.Text = Language.GetString("Search");
            // A blank right button is treated as a no-op by mnuiRight_Click.
            mnuiRight.Text = "";
            // The panel is reused if it already exists; clear empties the identity and hides the
            // grid.
            if (objDeletePastEntries ==null)
                objDeletePastEntries  = new PastEntries();
            else
                objDeletePastEntries.clear();

            this.Controls.Add(objDeletePastEntries);
        }

        private void mnuiLeft_Click(object sender, System.EventArgs e)
        {          
            string Errors = "";
            // In past-entries mode the left button moves from Search to Delete after a successful
            // lookup, then stays on Delete; in edit mode its text is Edit, so control falls
            // through to the event-list branch.
            if (mnuiLeft.Text == Language.GetString("Search"))
            {
                Errors = string.Empty;
                Errors = objDeletePastEntries.checkIdentity();

                if (Errors != "")                
                    MessageBox.Show(Errors, Language.GetString("AnimalIdentity"));                
                else
                {                   
                    mnuiLeft.Text = Language.GetString("Delete");                
                    mnuiRight.Text = Language.GetString("Back");
                }
            }
            else if (mnuiLeft.Text == Language.GetString("Delete"))
            {
                Errors= objDeletePastEntries.DeleteEvent();
                // A result of "No" shows no message at all; only an empty result counts as
                // success.
                if (Errors != "" && Errors != "No")                
                    MessageBox.Show(Errors, Language.GetString("DeleteEvent"));
                else if(Errors=="") 
                {
                    MessageBox.Show(Language.GetString("EventDeleted"), Language.GetString("Success"));
                }
            }//now for the event list:
            else if (editEvents.CurrentRowIndex != -1)
            {
                ev = editEvents.GetEventDetails();
                dlgDE = new dlgDataEntry();
                dlgDE.Images = this.imglMisc;
                dlgDE.EventDetails = ev;
                dlgDE.IsUpdate = true;

                //If the user selects Ok, then change the entry
                if (dlgDE.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A changed date takes priority: if both the date and the identity were
                    // changed, only the date is saved.
                    if (dlgDE.EventDate != ev.eventDate)
                    {
                        EventList.UpdateEventDate(ev.eventId, dlgDE.EventDate);
                    }
                    else 
                    {
                        // An empty NewIdentity means the identity was left as it was.
                        if (dlgDE.NewIdentity != "" && dlgDE.NewIdentity != ev.animalId)
                        {
                            EventList.UpdateIdentity(ev.eventId, dlgDE.NewIdentity, ev.animalId, ev.isFemale);
                        }
                    }
                }

                dlgDE.DisposeControls();
                dlgDE.Dispose();
                // Clearing the field keeps disableDialogue from closing a dialog that has already
                // been disposed.
                dlgDE = null;
            }
            else
            {
                MessageBox.Show(Language.GetString("selecteventtoedit"));
            }
        }

        private void mnuiRight_Click(object sender, System.EventArgs e)
        {
            if (mnuiRight.Text == "")
                return;
            else if (mnuiRight.Text == Language.GetString("Back"))
            {
                objDeletePastEntries.clear();
                mnuiRight.Text = "";
                mnuiLeft.Text = Language.GetString("Search");
                
            }//now for the event list:
            else if (editEvents.CurrentRowIndex != -1)
            {
                ev = editEvents.GetEventDetails();
                // An event with no animal identity skips the animal lookup and the sequence check
                // and is removed by event id alone.
                if (ev.animalId != null && ev.animalId != "")
                {
                    Pig p;
                    // Females are loaded as Sow by identity, and males through
                    // Pig.GetMaleByIdentity; both must exist before any delete.
                    if (ev.isFemale == true)
                        p = new Sow(ev.animalId);
                    else
                        p = Pig.GetMaleByIdentity(ev.animalId);

                    if (!p.Exists())
                        MessageBox.Show(Language.GetString("Cannotfind") + ev.animalId);
                    else if (p.CanDeleteEvent(ev.eventId))
                    {
                        bool blnDeleted = true;
                        DialogResult oDia = MessageBox.Show(Language.GetString("Are you sure you want to delete this event?"),
                            Language.GetString("DorriLixMobile"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2);
                        if (oDia == DialogResult.Yes)
                        {
                            if (p.DeleteEvent(ev.eventId) && blnDeleted)
                            {
                                EventList.DeleteEventDataRow(ev.eventId); //marks the event for delete in the data row            
                                // Rebinding the same view makes the grid show the row that was
                                // just marked for deletion as gone.
                                RefreshEventList();
                            }
                        }
                    }
                    else
                        MessageBox.Show(Language.GetString("DeleteEventinSequence"));
                }
                else
                {
                    Pig.DeleteEventOnly(ev.eventId);
                    EventList.DeleteEventDataRow(ev.eventId); //marks the event for delete in the data row            
                    RefreshEventList();
                }
            }
            else
            {
                MessageBox.Show(Language.GetString("selecteventtoedit"));
            }

        }
        
        private void dlgEditDelete_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Close still passes through dlgEditDelete_Closing, so Escape does nothing while a
                // sync is running.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
        }
        public bool ShowEditDeleteOrPast
        {
            get { return showEditDeleteOrPast; }
            // This must be set once after construction, before the dialog is used, because the
            // menus' mode and the hosted panel exist only after the setup it calls.
            set {showEditDeleteOrPast = value;
                if (showEditDeleteOrPast)
                    EditDeleteEventSelectionSetup();
                else
                    DeletePastEventSelectionSetup();
            } 
        }

        private void RefreshEventList()
        {
            editEvents.BindEventsToGrid(eventList);
        }

        /// <summary>
        /// The value is dropped unless past-entries mode has already been set up, because until
        /// then objDeletePastEntries is null.
        /// </summary>
        public string SetPastEntryIdentity 
        {
            set
            {
                if (objDeletePastEntries !=null)
                {
                    objDeletePastEntries.Identity = value;
                }
            }
        }

        /// <summary>
        /// Refusing to close during a sync keeps the form alive until enableDialogue runs.
        /// </summary>
        private void dlgEditDelete_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
        {
            if(isSyncInProgress)
                e.Cancel = true;
            else
                e.Cancel = false;
        }
    }

    /// <summary>
    /// Past-entries panel: the user types a female identity, checkIdentity loads her past events
    /// into the grid, and DeleteEvent removes the selected one.
    /// </summary>
    public class PastEntries : System.Windows.Forms.UserControl
    {
        private BusinessLayer.DeletePastEntries objDeletePastEntries;
        private ValidatedIdentityTextBox txtIdentity;
        private System.Windows.Forms.DataGrid dgEvents;

        public string Identity
        {
            get { return txtIdentity.ControlText; }
            set { txtIdentity.ControlText = value; }
        }

        private bool showingCalendar = false;

        #region Constructor, Dispose, InitializeComponent
        private System.ComponentModel.IContainer components = null;
		public PastEntries()
		{			
			InitializeComponent();
            // Sets the label height to twice its designed value, scaled to the screen; for
            // example, 10 × 2 × 1.5 gives 30.
            objDeletePastEntries = new BusinessLayer.DeletePastEntries(0);
            txtIdentity.LabelHeight = Convert.ToInt32(txtIdentity.LabelHeight * 2 *Configurations.screenHeightRatio);
            dgEvents.Visible = false;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            txtIdentity.LabelText = Language.GetString("SOWID");
		}

        #endregion

        /// <summary>
        /// A new table style is built on every bind and replaces the old one; its MappingName must
        /// match the list name of the bound view, or the grid falls back to default columns.
        /// </summary>
        private void BindEventsToGrid(DataView dv)
        {
            this.dgEvents.DataSource = dv;
            dgEvents.Visible = true;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // Event Grid Table Style
            //
            System.Windows.Forms.DataGridTableStyle eventStyle = new System.Windows.Forms.DataGridTableStyle();
            eventStyle.MappingName = "Events";

            System.Windows.Forms.DataGridColumnStyle eventIdCol = new System.Windows.Forms.DataGridTextBoxColumn();
            eventIdCol.MappingName = "eventid";
            eventIdCol.HeaderText = "Event Id";
            // The event id and identity columns have zero width, so they are hidden but still
            // present; DeleteEvent reads the event id from column 0.
            eventIdCol.Width = 0;
            eventStyle.GridColumnStyles.Add(eventIdCol);

            System.Windows.Forms.DataGridColumnStyle primaryIdCol = new System.Windows.Forms.DataGridTextBoxColumn();
            primaryIdCol.MappingName = "primary_identity";
            primaryIdCol.HeaderText = Language.GetString("Identity");
            primaryIdCol.Width = 0;
            eventStyle.GridColumnStyles.Add(primaryIdCol);

            System.Windows.Forms.DataGridColumnStyle eventType = new System.Windows.Forms.DataGridTextBoxColumn();
            eventType.MappingName = "Event_Type";
            eventType.HeaderText = Language.GetString("Event");
            // Widths scale with the screen ratio; for example, 75 × 1.5 = 112.5, which
            // Convert.ToInt32 rounds to the even 112.
            eventType.Width = Convert.ToInt32(75 * Configurations.screenWidthRatio);
            eventStyle.GridColumnStyles.Add(eventType);
            
            System.Windows.Forms.DataGridColumnStyle eventDate = new System.Windows.Forms.DataGridTextBoxColumn();
            eventDate.MappingName = "Event_Date";
            eventDate.HeaderText = Language.GetString("EventDate");
            eventDate.Width = Convert.ToInt32(70 * Configurations.screenWidthRatio);
            eventStyle.GridColumnStyles.Add(eventDate);

            System.Windows.Forms.DataGridColumnStyle xmlField = new System.Windows.Forms.DataGridTextBoxColumn();
            xmlField.MappingName = "xml_event_fields";
            xmlField.HeaderText = Language.GetString("BoarSemen");
            xmlField.Width = Convert.ToInt32(75 * Configurations.screenWidthRatio);
            eventStyle.GridColumnStyles.Add(xmlField);

            if (dgEvents.TableStyles.Count > 0)
                dgEvents.TableStyles.RemoveAt(0);

            dgEvents.TableStyles.Add(eventStyle);

            // Reselecting the current row keeps it highlighted after the rebind.
            if (dgEvents.CurrentRowIndex != -1)
                dgEvents.Select(dgEvents.CurrentRowIndex);
        }

     public void clear()
        {
            txtIdentity.ControlText = "";            
            dgEvents.Visible =false;
        }


     private DataView getDeletePastEntriesEventList()
     {
         return BusinessLayer.EventList.GetEventListPastEntries(this.Identity);
     }

               
         //return the error textstring to show in the form
         public string checkIdentity() 
         {
             // Every return path below resets the cursor to Default, because the wait cursor stays
             // set until something resets it.
             System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            if (Identity == "")
             {
                 System.Windows.Forms.Cursor.Current = Cursors.Default;
                return Language.GetString("EnterSowID");                
            }
            Sow objSow = new Sow(Identity);
            // The female must exist before her identity is passed to the business object or any
            // list is loaded.
            if (!objSow.Exists())
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return Language.GetString("FemaleIDNotExist");
            }
            
            objDeletePastEntries.Identity = Identity;
            DataView dv = getDeletePastEntriesEventList();
            // An empty list returns a message and leaves the grid as it was.
            if (dv.Count == 0)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return Language.GetString("NOPastEvents");
            }
            BindEventsToGrid(dv);

             
             System.Windows.Forms.Cursor.Current = Cursors.Default;
             // An empty string tells mnuiLeft_Click that the lookup worked, so it switches its
             // button to Delete.
             return "";
         }

        private void dgEvents_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Clicking any cell selects its whole row, so the highlighted row is the one
            // DeleteEvent acts on.
            dgEvents.Select(dgEvents.CurrentRowIndex);
        }


        public string DeleteEvent()
        {          
            if (dgEvents.CurrentRowIndex == -1)
            {
                return Language.GetString("selecteventtodelete"); 
            }
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // the first column is event id
            int eId = Convert.ToInt32(dgEvents[dgEvents.CurrentRowIndex, 0]);
            objDeletePastEntries.Delete(eId);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            // When any error is recorded the grid is left unchanged and the entry stored under
            // "Error" is returned.
            if (objDeletePastEntries.DictOfErrors.Count>0)
                return objDeletePastEntries.DictOfErrors["Error"];
            // The row is removed from a copy of the view's rows taken in view order, so the
            // current row index still points at the deleted event, and the copy is rebound so the
            // row disappears from the screen.
            DataTable dt = ((DataView)dgEvents.DataSource).ToTable();
            dt.Rows[dgEvents.CurrentRowIndex].Delete();   
            dgEvents.DataSource = dt.DefaultView;
            return "";            
        }

        private void cbEventType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
                        
        }

        private void pbDate_Click(object sender, System.EventArgs e)
        {
            
        }
        
        private void monthCalendar_DateChanged(object sender, System.Windows.Forms.DateRangeEventArgs e)
        {
        }

        private void dgEvents_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        protected override void Dispose(bool disposing) 
        {
            if( disposing ) 
            {
                txtIdentity.Dispose();
                dgEvents.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.txtIdentity = new ValidatedIdentityTextBox();
            this.dgEvents = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
            // 
            // txtIdentity
            // 
            this.txtIdentity.Location = new System.Drawing.Point(3, 40);
            this.txtIdentity.Name = "txtIdentity";
            this.txtIdentity.Size = new System.Drawing.Size(234, 28);
            this.txtIdentity.TabIndex = 3;
            // 
            // dgEvents
            // 
            this.dgEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgEvents.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgEvents.Location = new System.Drawing.Point(0, 23);
            this.dgEvents.Name = "dgEvents";
            this.dgEvents.RowHeadersVisible = false;
            this.dgEvents.Size = new System.Drawing.Size(240, 245);
            this.dgEvents.TabIndex = 9;
            // 
            // PastEntries
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dgEvents);
            this.Controls.Add(this.txtIdentity);
            this.Name = "PastEntries";
            this.Size = new System.Drawing.Size(240, 268);
            this.ResumeLayout(false);
        }

    }

}
