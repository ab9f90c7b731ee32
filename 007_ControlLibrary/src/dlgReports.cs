/*
 * Shows a herd report in a styled DataGrid below a painted header. A caller sets ReportName, which
 * clears the old grid styles, and then calls GenerateReport. That method checks the business
 * object, runs the report, binds the resulting DataView and picks a table style that matches
 * reportName. Tapping a column header re-sorts the bound view, and the grid is made shorter while
 * the soft keyboard is showing. The Exit menu closes the form with OK and Escape closes it with
 * Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;

namespace ControlLibrary
{
	public class dlgReports : System.Windows.Forms.Form
	{
		private MainMenu mainMenu1;
		private Panel pnlReport;
		private MenuItem mnuiExit;
		private Panel panel1;
		private PictureBox pbHeader;
		private Label lblFarm;
		private Label lblOperator;
		private Label lblTitle;
		private Panel panel2;
		public DataGrid dgReports;
		private Label lblNotes;
		private MenuItem menuItem1;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary>
		/// Must be set through ReportName before GenerateReport. SetDataGridStyle chooses a style
		/// from it, and a name it does not know leaves the grid with no style.
		/// </summary>
		private string reportName;
		/// <summary>
		/// The height panel2 gets when the soft keyboard is hidden. The Resize handler records it.
		/// </summary>
		private int dlgOriginalHeight;
		private IContainer components = null;

		public dlgReports()
		{
			InitializeComponent();
			AssignHandlers();
			// A shown form gets no Resize as it does on the handheld's full screen.
			dlgReprotsResize(this, EventArgs.Empty);
            lblFarm.Text = Language.GetString("Farm");
			lblOperator.Text = Language.GetString("Operator");
			lblFarm.Text=" " + Farm.Description;
			lblOperator.Text=DataAccessLayer.Operator.SignOnOperator + " ";

			// The caption labels are hidden (Visible = false), so pbHeader_Paint draws them onto
			// this header image.
			pbHeader.Image = ControlLibrary.Properties.Resources.reports_title;
			pbHeader.Invalidate();

            menuItem1.Text = Language.GetString("Exit");
			this.Text = Language.GetString("Reports");
		}

		public dlgReports(string reportName):this()
		{
			lblTitle.Text=reportName;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inputPanel1.Dispose();
				dgReports.Dispose();
				menuItem1.Dispose();
				lblNotes.Dispose();
				panel2.Dispose();
				lblTitle.Dispose();
				lblOperator.Dispose();
				lblFarm.Dispose();
				pbHeader.Dispose();
				panel1.Dispose();
				mnuiExit.Dispose();
				mainMenu1.Dispose();
				pnlReport.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.mnuiExit = new MenuItem();
			this.menuItem1 = new MenuItem();
			this.pnlReport = new Panel();
			this.panel1 = new Panel();
			this.pbHeader = new PictureBox();
			this.lblFarm = new Label();
			this.lblOperator = new Label();
			this.lblTitle = new Label();
			this.panel2 = new Panel();
			this.dgReports = new DataGrid();
			this.lblNotes = new Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuiExit);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// mnuiExit
			// 
			this.mnuiExit.Text = "";
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Exit";
			this.menuItem1.Click += new EventHandler(this.mnuiExit_Click);
			// 
			// pnlReport
			// 
			this.pnlReport.Location = new Point(0, 0);
			this.pnlReport.Name = "pnlReport";
			this.pnlReport.Size = new Size(100, 100);
			// 
			// panel1
			// 
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.panel1.Controls.Add(this.pbHeader);
			this.panel1.Controls.Add(this.lblFarm);
			this.panel1.Controls.Add(this.lblOperator);
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(240, 23);
			// 
			// pbHeader
			// 
			this.pbHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pbHeader.Location = new Point(0, 0);
			this.pbHeader.Name = "pbHeader";
			this.pbHeader.Size = new Size(240, 23);
			this.pbHeader.Paint += new PaintEventHandler(this.pbHeader_Paint);
			// 
			// lblFarm
			// 
			this.lblFarm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblFarm.BackColor = SystemColors.ActiveCaptionText;
			this.lblFarm.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.lblFarm.ForeColor = SystemColors.ActiveCaptionText;
			this.lblFarm.Location = new Point(0, 0);
			this.lblFarm.Name = "lblFarm";
			this.lblFarm.Size = new Size(120, 13);
			this.lblFarm.Text = "Farm";
			this.lblFarm.Visible = false;
			// 
			// lblOperator
			// 
			this.lblOperator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblOperator.BackColor = SystemColors.ActiveCaptionText;
			this.lblOperator.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.lblOperator.ForeColor = SystemColors.ActiveCaptionText;
			this.lblOperator.Location = new Point(120, 0);
			this.lblOperator.Name = "lblOperator";
			this.lblOperator.Size = new Size(120, 13);
			this.lblOperator.Text = "Operator";
			this.lblOperator.TextAlign = ContentAlignment.TopRight;
			this.lblOperator.Visible = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.BackColor = SystemColors.ActiveCaptionText;
			this.lblTitle.Font = new Font("Tahoma", 8F, FontStyle.Bold);
			this.lblTitle.ForeColor = SystemColors.ActiveCaptionText;
			this.lblTitle.Location = new Point(0, 4);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(240, 19);
			this.lblTitle.Text = "label1";
			this.lblTitle.TextAlign = ContentAlignment.TopCenter;
			this.lblTitle.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panel2.Controls.Add(this.dgReports);
			this.panel2.Controls.Add(this.lblNotes);
			this.panel2.Location = new Point(0, 24);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(240, 244);
			// 
			// dgReports
			// 
			this.dgReports.BackgroundColor = SystemColors.Window;
			this.dgReports.Dock = DockStyle.Fill;
			this.dgReports.Location = new Point(0, 20);
			this.dgReports.Name = "dgReports";
			this.dgReports.RowHeadersVisible = false;
			this.dgReports.SelectionBackColor = Color.FromArgb(152, 119, 195);
			this.dgReports.Size = new Size(240, 224);
			this.dgReports.TabIndex = 2;
			this.dgReports.MouseUp += new MouseEventHandler(this.dgReports_MouseUp);
			// 
			// lblNotes
			// 
			this.lblNotes.Dock = DockStyle.Top;
			this.lblNotes.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			this.lblNotes.Location = new Point(0, 0);
			this.lblNotes.Name = "lblNotes";
			this.lblNotes.Size = new Size(240, 20);
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new EventHandler(this.inputPanel1_EnabledChanged_1);
			// 
			// dlgReports
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(240, 268);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "dlgReports";
			this.Text = "Reports";
			this.Resize += new EventHandler(this.dlgReprotsResize);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void pbHeader_Paint(object sender, PaintEventArgs e)
		{
			commonFunctions.DrawTransparentLabel(lblTitle,e.Graphics);
			commonFunctions.DrawTransparentLabel(lblOperator,e.Graphics);
			commonFunctions.DrawTransparentLabel(lblFarm,e.Graphics);
		}

		private void AssignHandlers()
		{
			// KeyPreview lets the form see Escape even when the grid has focus.
			base.KeyPreview=true;
			base.KeyDown += new KeyEventHandler(dlgReports_KeyDown);
        }

        /// <summary>
        /// Returns 1 when rows were shown. It returns 0 after validation errors, an empty result or
        /// any exception, and each of those cases is reported in a message box.
        /// </summary>
        public int GenerateReport(ref boReports busObj, ref DataGrid dg)
        {
            int retValue = 0;
            try
            {
                busObj.CheckEvent();

                // All the validation messages are joined one per line into a single box, and any
                // earlier result is removed from the grid.
                if (busObj.DictOfErrors.Count > 0)
                {
                    string strErrors = "";
                    foreach (KeyValuePair<string, string> error in busObj.DictOfErrors)
                        strErrors += error.Value + "\n";
                    MessageBox.Show(strErrors, Language.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    retValue = 0;
                    if (dg.DataSource != null)
                        dg.DataSource = null;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
                    try
                    {
                        DataView dvReport = busObj.RunReport();
                        dg.DataSource = dvReport;
                        if (dvReport.Table.Rows.Count==0)
                        {
                            MessageBox.Show(Language.GetString("NoResults"));
                            retValue=0;
                        }
                        else
                        {
                            // A successful run selects the whole current row after each cell
                            // change, applies the report's table style and shows the business
                            // object's heading above the grid.
                            dg.CurrentCellChanged+=new EventHandler(dgReports_CurrentCellChanged);
                            SetDataGridStyle(ref dg);
                            Notes = busObj.Heading;
                            retValue=1;
                        }
                        // Clear is only reached after RunReport succeeds. The finally block puts
                        // the default cursor back even if the report throws.
                        busObj.Clear();
                    }
                    finally
                    {
                        System.Windows.Forms.Cursor.Current=Cursors.Default;
                    }
                }
                // Resizes the grid panel for the current state of the soft keyboard.
                inputPanel1_EnabledChanged_1(null,null);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                retValue=0;
            }
            return retValue;
        }

        private void dgReports_CurrentCellChanged(object sender, EventArgs e)
        {
            dgReports.Select(dgReports.CurrentRowIndex);
        }

		public string ReportName
		{
			get {return reportName;}
			set
			{
				reportName=value;
				// Clears the styles so that SetDataGridStyle can add one fresh style for this
				// report.
				dgReports.TableStyles.Clear();
				lblTitle.Text=reportName;
			}
		}

		private void mnuiExit_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.OK;
			this.Close();
		}

		private string Notes
		{
			get {return lblNotes.Text;}
			set { lblNotes.Text = value;
                  // An empty heading hides the notes label. Headings up to 50 characters get one
                  // 12-unit line and longer ones get two. With a height ratio of 2.0, a
                  // 40-character heading is 24 pixels tall.
                  if (value == "")
                      lblNotes.Height = 0;
                  else if (value.Length <= 50)
                      lblNotes.Height = Convert.ToInt32(12.0 * Configurations.screenHeightRatio);
                  else
                     lblNotes.Height = Convert.ToInt32(24.0 * Configurations.screenHeightRatio);
                }
		}

		private void SetDataGridStyle(ref DataGrid dg)
		{
			// The summary and status reports hide their column headers. The list reports show
			// them, so tapping a header can sort them through SortDataGrid.
			if (reportName==ReportNames.ANIMAL_STATUS)
			{
				dg.ColumnHeadersVisible=false;
				dg.TableStyles.Add(AnimalStatus.SetDataGridStyle());
			}
			else if (reportName==ReportNames.SOW_STATUS)
			{
				dg.ColumnHeadersVisible=false;
				dg.TableStyles.Add(SowStatus.SetDataGridStyle());
			}
			else if (reportName==ReportNames.PRODUCTION_SUMMARY)
			{
				dg.ColumnHeadersVisible=false;
				dg.TableStyles.Add(BusinessLayer.Reports.ProductionSummary.SetDataGridStyle());
			}
			else if (reportName==ReportNames.HERD_SUMMARY)
			{
				dg.ColumnHeadersVisible=false;
				dg.TableStyles.Add(BusinessLayer.Reports.HerdStatus.SetDataGridStyle());
			}
			else if (reportName==ReportNames.GILT_POOL)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(BusinessLayer.Reports.GiltPool.SetDataGridStyle());
			}
			else if (reportName==ReportNames.ACTIVE_ANIMAL_LIST)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(BusinessLayer.Reports.ActiveAnimalList.SetDataGridStyle());
			}
			else if (reportName==ReportNames.DUE_TO_BE_SERVED)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(BusinessLayer.Reports.WarningListNotServed.SetDataGridStyle());
			}
			else if (reportName == ReportNames.DUE_TO_BE_WEANED)
			{
				dg.ColumnHeadersVisible = true;
				dg.TableStyles.Add(BusinessLayer.Reports.WarningListNotWeaned.SetDataGridStyle());
			}
			else if (reportName==ReportNames.DUE_TO_BE_FARROWED)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(BusinessLayer.Reports.WarningListNotFarrowed.SetDataGridStyle());
			}
			else if (reportName==ReportNames.DUE_FOR_ATTENTION)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(SowsDueForAttention.SetDataGridStyle());
			}
            else if (reportName == ReportNames.DUE_TO_FARROW)
            {
                dg.ColumnHeadersVisible = true;
                dg.TableStyles.Add(BusinessLayer.Reports.SowDueToFarrow.SetDataGridStyle());
            }
            else if (reportName == ReportNames.OPEN_SOW_LIST)
			{
				dg.ColumnHeadersVisible=true;
				dg.TableStyles.Add(BusinessLayer.Reports.OpenSowList.SetDataGridStyle());
			}
        }


		//==================================================
		//
		//     event handlers
		//
		//==================================================

		private void dlgReports_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Escape)
			{
				DialogResult=DialogResult.Cancel;
				this.Close();
			}
		}

		private void inputPanel1_EnabledChanged_1(object sender, EventArgs e)
		{
			// For example, a 268-high form with panel2 at 24 gives 244. With an 80-high keyboard
			// showing, the panel shrinks to 164.
			if(!inputPanel1.Enabled)
				panel2.Height = dlgOriginalHeight;
			else
				panel2.Height = dlgOriginalHeight - inputPanel1.Bounds.Height;
		}

		private void dlgReprotsResize(object sender, EventArgs e)
		{
            // Measured from panel2's top edge to the bottom of the form.
            dlgOriginalHeight = this.ClientSize.Height - panel2.Location.Y;
		}

        private void dgReports_MouseUp(object sender, MouseEventArgs e)
        {
            // Do not call SortDataGrid on an empty list (i.e. where VisibleRowCount==0)
            if (dgReports.VisibleRowCount != 0)             
            { 
                // Selects the current row again after sorting so the highlight stays on a whole
                // row.
                SortDataGrid(sender, e);
                dgReports.Select(dgReports.CurrentRowIndex);
            }
        }

        /// <summary>
        /// Only a left click on a column header does anything. The column is mapped through the
        /// first table style when one exists, and otherwise through the table's own columns.
        /// </summary>
        public static void SortDataGrid(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGrid dg = (DataGrid)sender;

                DataGrid.HitTestInfo ht = dg.HitTest(e.X, e.Y);
                if (ht.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    DataTable dt = ((DataView)dg.DataSource).Table;
                    DataView dv = (DataView)dg.DataSource;
                    string sortName;

                    // sometimes the grid had columns but no styles
                    if (dg.TableStyles.Count != 0)
                        sortName = dg.TableStyles[0].GridColumnStyles[ht.Column].MappingName;
                    else
                        sortName = dt.Columns[ht.Column].ColumnName;

                    // Tapping the "Age" column gives "Age". Tapping it again gives "Age DESC", and
                    // a third tap goes back to ascending because "Age DESC" does not equal "Age".
                    if (dv.Sort == sortName)
                        dv.Sort = sortName + " DESC";
                    else
                        dv.Sort = sortName;
                }
            }
        }
	}
}
