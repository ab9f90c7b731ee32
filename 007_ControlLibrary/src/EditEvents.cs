/*
 * Shows a DataView of recorded animal events in a grid and returns the selected row as an Event.
 * BindEventsToGrid installs a table style, and GetEventDetails relies on that style's column
 * order. Tapping a column header sorts the shared view in place, and every cell change reselects
 * the whole current row. Resize records the grid's full height, and the input panel handler
 * shortens the grid by that much less while the keyboard is open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;
using Microsoft.WindowsCE.Forms;

namespace ControlLibrary
{
    public class EditEvents : UserControl
    {
        /// <summary>
        /// Same DataView object the caller passed in, so a header sort also reorders the caller's
        /// view.
        /// </summary>
        private DataView eventList;
        private System.Windows.Forms.DataGrid dgEvents;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        /// <summary>
        /// Set only in Resize, so it stays zero until the control has been resized once.
        /// </summary>
        private int dlgOriginalHeight;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dgEvents.Dispose();
                inputPanel1.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.dgEvents = new System.Windows.Forms.DataGrid();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.SuspendLayout();
            // 
            // dgEvents
            // 
            this.dgEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgEvents.Location = new System.Drawing.Point(0, 24);
            this.dgEvents.Size = new System.Drawing.Size(240, 245);
            this.dgEvents.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgEvents.Name = "dgEvents";
            this.dgEvents.RowHeadersVisible = false;
            this.dgEvents.TabIndex = 0;
            this.dgEvents.CurrentCellChanged += new System.EventHandler(this.dgEvents_CurrentCellChanged);
            this.dgEvents.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgEvents_MouseUp);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged_1);
            // 
            // EditEvents
            // 
            this.Resize += new System.EventHandler(this.dlgEditEvents_Resize);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dgEvents);
            this.Name = "EditEvents";
            this.Size = new System.Drawing.Size(240, 268);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads columns by position, in the order BindEventsToGrid adds them: 0 transaction_id, 1
        /// event_type, 2 primary_identity, 3 event_name, 5 is_female, 6 identity_id, 7 event_date.
        /// Reordering those columns breaks this mapping.
        /// </summary>
        public Event GetEventDetails()
        {
            Event theEvent = new Event();
            theEvent.eventId = Convert.ToInt32(dgEvents[this.dgEvents.CurrentRowIndex, 0]);
            theEvent.eventName = Convert.ToString(dgEvents[this.dgEvents.CurrentRowIndex, 3]);
            theEvent.eventCode = (CommonLibrary.Enumerations.EventCode)Convert.ToInt32(dgEvents[this.dgEvents.CurrentRowIndex, 1]);
            theEvent.animalId = Convert.ToString(dgEvents[this.dgEvents.CurrentRowIndex, 2]);
            // Direct cast, so the row must hold a real DateTime here.
            theEvent.eventDate = (DateTime)dgEvents[this.dgEvents.CurrentRowIndex, 7];
            theEvent.isFemale = Convert.ToBoolean(dgEvents[this.dgEvents.CurrentRowIndex, 5]);
            theEvent.identityKey = Convert.ToString(dgEvents[this.dgEvents.CurrentRowIndex, 6]);
            return theEvent;
        }

        public int CurrentRowIndex
        {
            get
            {
                return this.dgEvents.CurrentRowIndex;
            }
            set
            {
                this.dgEvents.CurrentRowIndex = value;
            }
        }

        private System.ComponentModel.IContainer components = null;

        public EditEvents(ref DataView eventList)
        {
            InitializeComponent();
            BindEventsToGrid(eventList);
        }

        public void BindEventsToGrid(DataView eventList)
        {
            this.eventList = eventList;

            this.dgEvents.DataSource = this.eventList;
            this.Dock = DockStyle.Fill;
            DataGridTableStyle ts1 = new DataGridTableStyle();
            // The style applies only when the view's table is named Events. Otherwise the grid
            // shows the plain table columns.
            ts1.MappingName = "Events";
            DataGridColumnStyle TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "transaction_id";
            TextCol.HeaderText = "";
            // Zero width hides a column but keeps its position, so GetEventDetails can still read
            // it.
            TextCol.Width = 0;
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "event_type";
            TextCol.HeaderText = "";
            TextCol.Width = 0;
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "primary_identity";
            TextCol.HeaderText = Language.GetString("Identity");
            // For example, a ratio of 1.5 gives Convert.ToInt32(112.5), which is 112 pixels.
            TextCol.Width = Convert.ToInt32(75 * Configurations.screenWidthRatio);
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "event_name";
            TextCol.HeaderText = Language.GetString("Event");
            TextCol.Width = Convert.ToInt32(75 * Configurations.screenWidthRatio);
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "eventdate";
            TextCol.HeaderText = Language.GetString("EventDate");
            TextCol.Width = Convert.ToInt32(70 * Configurations.screenWidthRatio);
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "is_female";
            TextCol.HeaderText = "female";
            TextCol.Width = 0;
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "identity_id";
            TextCol.HeaderText = "Key";
            TextCol.Width = 0;
            ts1.GridColumnStyles.Add(TextCol);
            TextCol = new DataGridTextBoxColumn();
            TextCol.MappingName = "event_date";
            TextCol.HeaderText = Language.GetString("EventDate");
            TextCol.Width = 0;
            ts1.GridColumnStyles.Add(TextCol);

            // Dropping an earlier style keeps a single style, so SortDataGrid's TableStyles[0] is
            // always this one.
            if (this.dgEvents.TableStyles.Count > 0)
                this.dgEvents.TableStyles.RemoveAt(0);

            this.dgEvents.TableStyles.Add(ts1);

            // CurrentRowIndex is -1 for an empty view, so selection is skipped.
            if (this.dgEvents.CurrentRowIndex != -1) { this.dgEvents.Select(this.dgEvents.CurrentRowIndex); }

        }

        private void dgEvents_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.dgEvents.VisibleRowCount != 0)
            {
                EditEvents.SortDataGrid(sender, e);
                // Reselects the current row so it stays highlighted after the rows reorder.
                this.dgEvents.Select(this.dgEvents.CurrentRowIndex);
            }
        }

        private void dgEvents_CurrentCellChanged(object sender, EventArgs e)
        {
            this.dgEvents.Select(this.dgEvents.CurrentRowIndex);
        }

        /// <summary>
        /// Static and driven only by sender, so any grid whose DataSource is a DataView can use it.
        /// </summary>
        public static void SortDataGrid(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DataGrid grid = (DataGrid)sender;
                DataGrid.HitTestInfo hi = grid.HitTest(e.X, e.Y);
                if (hi.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    DataTable table = ((DataView)grid.DataSource).Table;
                    DataView dv = (DataView)grid.DataSource;
                    string curSort;
                    // Turns the header position into a field name, through the style when one
                    // exists.
                    if (grid.TableStyles.Count != 0)
                        curSort = grid.TableStyles[0].GridColumnStyles[hi.Column].MappingName;
                    else
                        curSort = table.Columns[hi.Column].ColumnName;
                    // Tapping event_name sorts by event_name and a second tap by event_name DESC.
                    // A third tap no longer matches, so the sort goes back to ascending.
                    if (dv.Sort == curSort)
                        dv.Sort = curSort + " DESC";
                    else
                        dv.Sort = curSort;
                }
            }
        }


        private void inputPanel1_EnabledChanged_1(object sender, EventArgs e)
        {
            // With the grid's full height at 244 and an 80 pixel panel, the grid shrinks to 164
            // while the keyboard is open.
            if (!inputPanel1.Enabled)
                this.dgEvents.Height = this.dlgOriginalHeight;
            else
                this.dgEvents.Height = this.dlgOriginalHeight - inputPanel1.Bounds.Height;
        }

        private void dlgEditEvents_Resize(object sender, EventArgs e)
        {
            // The default 268 tall control with the grid at 24 gives 244.
            this.dlgOriginalHeight = this.Height - dgEvents.Location.Y;
        }
    }
}
