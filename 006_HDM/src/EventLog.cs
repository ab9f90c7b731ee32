using System.Windows.Forms;
using BusinessLayer;

namespace HDM
{
    /// <summary>
    /// Shows the PC's event log (imports, syncs and exports) read by LogBL.getEventLogData.
    /// </summary>
    public class EventLog : Form
    {
        private DataGridView dgvLog = new DataGridView();

        public EventLog(frmMain owner)
        {
            Owner = owner;
            Text = "Event Log";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(700, 400);
            dgvLog.Dock = DockStyle.Fill;
            dgvLog.ReadOnly = true;
            dgvLog.AllowUserToAddRows = false;
            dgvLog.AllowUserToDeleteRows = false;
            dgvLog.DataSource = LogBL.getEventLogData();
            Controls.Add(dgvLog);
        }
    }
}
