/*
 * Builds the open-sow report from HDR_SOWS. Four include flags choose which current_status values
 * are listed, and CheckEvent rejects a run with none of them set. RunReport turns the flags into
 * an IN list, queries the server database through SQL Server Compact and translates the Type
 * column. With all flags false the IN list is empty and the query cannot run, so CheckEvent must
 * pass first. SetDataGridStyle supplies the matching grid layout, tied to the table name and the
 * column aliases the query produces.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer.Reports
{
    /// <summary>
    /// Displays the current reports class
    /// </summary>
    public class OpenSowList : boReports
    {
        /// <summary>
        /// Columns of the report table, in the order of the SELECT aliases
        /// </summary>
        private enum ColumnNames { Identity, Parity, Type, DaysOpen, Location }

        /// <summary>
        /// Flag set to true if aborted sows need to be included in the report, else false
        /// </summary>
        private bool includeAborted;

        /// <summary>
        /// Flag set to true if Pregnancy Check Negative sows need to be included in the report, else false
        /// </summary>
        private bool includePregCheckNeg;

        /// <summary>
        /// Flag set to true if gilts not yet into parity 1 need to be included in the report, else false
        /// </summary>
        private bool includeGilts;

        /// <summary>
        /// Flag set to true if weaned or dry sows need to be included in the report, else false
        /// </summary>
        private bool includeWeaned;

        /// <summary>
        /// Gets/Sets a flag if aborted sows need to be included in the report
        /// </summary>
        public bool IncludeAborted
        {
            get { return includeAborted; }
            set { includeAborted = value; }
        }

        /// <summary>
        /// Gets/Sets a flag if Pregnancy Check Negative sows need to be included in the report
        /// </summary>
        public bool IncludePregCheckNeg
        {
            get { return includePregCheckNeg; }
            set { includePregCheckNeg = value; }
        }

        /// <summary>
        /// Gets/Sets a flag if gilts not yet into parity 1 need to be included in the report
        /// </summary>
        public bool IncludeGilts
        {
            get { return includeGilts; }
            set { includeGilts = value; }
        }

        /// <summary>
        /// Gets/Sets a flag if weaned or dry sows need to be included in the report
        /// </summary>
        public bool IncludeWeaned
        {
            get { return includeWeaned; }
            set { includeWeaned = value; }
        }

        /// <summary>
        /// Default construtor
        /// </summary>
        public OpenSowList()
        {

        }

        /// <summary>
        /// Checks the validity of the report. Sets the error dictionary appropriately
        /// </summary>
        public override void CheckEvent()
        {
            // Errors from an earlier check are cleared so they don't carry over.
            dictOfErrors.Clear();

            // At least one category must be selected.
            if (!includeAborted && !includePregCheckNeg && !includeGilts && !includeWeaned)
                dictOfErrors.Add("ErrorNoOption", Language.GetString("ProvideValue"));
        }

        /// <summary>
        /// Executes the report
        /// </summary>
        /// <returns>DataView containing the report data</returns>
        public override DataView RunReport()
        {
            // Example: IncludeAborted and IncludeGilts true, the others false, give statuses
            // "5,1,3"; the separator is added only once something is already in the list.
            string statuses = "";
            if (includeAborted)
                statuses += (statuses == "" ? "" : ",") + "5";
            if (includePregCheckNeg)
                statuses += (statuses == "" ? "" : ",") + "6";
            // The gilt option covers two statuses, 1 and 3, which the CASE labels MaidenGilt and
            // Gilt(Available).
            if (includeGilts)
                statuses += (statuses == "" ? "" : ",") + "1,3";
            if (includeWeaned)
                statuses += (statuses == "" ? "" : ",") + "8";


            try
            {
                DataTable dt = new DataTable("OpenSowList");
                // The report always uses ConnControl.Connection as a SqlCeConnection, whatever
                // Database.isPC says.
                SqlCeConnection conn = ConnControl.Connection;
                SqlCeCommand cmd = conn.CreateCommand();
                SqlCeDataAdapter ada;
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // DaysOpen counts days from date_last_event to now. Location joins barn, room
                    // and pen with "-" and skips an empty or null part. Example: barn "B1", room
                    // "" and pen "4" give "B1-4".
                    cmd.CommandText =
                        @"SELECT primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , CASE WHEN current_status = 5 THEN 'Aborted'
                                                    WHEN current_status = 6 THEN 'PregCheckNeg'
                                                    WHEN current_status = 1 THEN 'MaidenGilt'
                                                    WHEN current_status = 3 THEN 'Gilt(Available)'
                                                    WHEN current_status = 8 THEN 'Dry(Weaned)'
                                               ELSE ''
                                               END as [Type]
                                             , DateDiff(d, date_last_event, getDate()) as [DaysOpen]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                          FROM [HDR_SOWS] 
                                         WHERE current_status in (" + statuses + ")  ORDER BY primary_identity";
                    ada = new SqlCeDataAdapter(cmd);
                    // numberRecords is the row count used in the heading below.
                    int numberRecords = ada.Fill(dt);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The CASE label in the Type column is a language key and is replaced by
                        // its translated text.
                        dt.Rows[i][((int) ColumnNames.Type)] = Language.GetString(dt.Rows[i][((int) ColumnNames.Type)].ToString ());
                    }
                    // AcceptChanges keeps the translated values from counting as pending edits in
                    // the returned table.
                    dt.AcceptChanges();
                    // Example: 12 rows give a heading of "12 " followed by the translated
                    // opengiltssowsinherd text.
                    heading = numberRecords + " " + Language.GetString("opengiltssowsinherd");

                }
                finally
                {
                    cmd.Dispose();
                }
                DataView dv = new DataView(dt);
                return dv;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Sets the DataGrid style
        /// </summary>
        /// <returns>DataGridTableStyle object set</returns>
        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle ts = new DataGridTableStyle();
            // The MappingName must equal the DataTable name "OpenSowList" set in RunReport, or the
            // grid won't apply these column styles.
            ts.MappingName = "OpenSowList";

            DataGridColumnStyle colstyle;

            colstyle = new DataGridTextBoxColumn();
            colstyle.MappingName = "Identity";
            colstyle.HeaderText = Language.GetString("Identity");
            // Widths are scaled by Configurations.screenWidthRatio; e.g. a ratio of 1.5 turns 50
            // into 75.
            colstyle.Width =Convert.ToInt32( 50*Configurations.screenWidthRatio);
            ts.GridColumnStyles.Add(colstyle);

            colstyle = new DataGridTextBoxColumn();
            colstyle.MappingName = "Parity";
            colstyle.HeaderText = Language.GetString("Parity");
            colstyle.Width = Convert.ToInt32(38 * Configurations.screenWidthRatio);
            ts.GridColumnStyles.Add(colstyle);

            colstyle = new DataGridTextBoxColumn();
            // The grid shows columns in the order they are added here, so DaysOpen comes before
            // Type even though the query returns Type first.
            colstyle.MappingName = "DaysOpen";
            colstyle.HeaderText = Language.GetString("days");
            colstyle.Width = Convert.ToInt32(40 * Configurations.screenWidthRatio);
            ts.GridColumnStyles.Add(colstyle);

            colstyle = new DataGridTextBoxColumn();
            colstyle.MappingName = "Type";
            colstyle.HeaderText = Language.GetString("Type");
            colstyle.Width = Convert.ToInt32(70 * Configurations.screenWidthRatio);
            ts.GridColumnStyles.Add(colstyle);

            colstyle = new DataGridTextBoxColumn();
            colstyle.MappingName = "Location";
            colstyle.HeaderText = Language.GetString("BarnRoomPen");
            colstyle.Width = Convert.ToInt32(100 * Configurations.screenWidthRatio);
            ts.GridColumnStyles.Add(colstyle);

            return ts;
        }
    }
}
