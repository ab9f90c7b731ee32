/*
 * Lists sows whose due date, last service plus Days, falls between StartDate and EndDate. Weaned
 * sows are always included, and aborted or pregnancy-check-negative ones are added when their
 * flags are set. Set the properties before calling RunReport, which fills a table named
 * WarningListNotFarrowed, sets the heading with the row count and returns a view. SetDataGridStyle
 * maps grid columns to that table name and to the column aliases the query produces.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;
using DataAccessLayer;
using System.Data.SqlServerCe;

namespace BusinessLayer.Reports
{
    /// <summary>
    /// List of sows due to farrow within a date range
    /// </summary>
    public class SowDueToFarrow : boReports
    {
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// Days is added to the service date to give the due date, and subtracted from the range
        /// ends to select services.
        /// </summary>
        private int days;
        private bool includeAborted;
        private bool includePregCheckNeg;

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public int Days
        {
            get { return days; }
            set { days = value; }
        }

        public bool IncludeAborted
        {
            get { return includeAborted; }
            set { includeAborted = value; }
        }

        public bool IncludePregCheckNeg
        {
            get { return includePregCheckNeg; }
            set { includePregCheckNeg = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SowDueToFarrow()
            : base()
        {
        }

        /// <summary>
        /// Run the report
        /// </summary>
        /// <returns></returns>
        public override DataView RunReport()
        {
            // Builds a comma-separated list of status codes for the IN clause: Wean always, plus
            // Abort and PregCheckNeg when their flags are set. With both flags set, the list holds
            // three codes.
            string statusString = ((short)Enumerations.Status.stInPig).ToString();
            if (this.includeAborted)
                statusString += "," + ((short)Enumerations.Status.stAborted).ToString();
            if (this.includePregCheckNeg)
                statusString += "," + ((short)Enumerations.Status.stPregCheckNeg).ToString();

            try
            {
                DataTable dataTable = new DataTable("WarningListNotFarrowed");

                // Always uses the device connection from ConnControl, with no isPC choice.
                SqlCeConnection conn = ConnControl.Connection;
                SqlCeCommand cmd = conn.CreateCommand();
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // Due is computed in SQL and converted with style 1, which gives MM/dd/yy
                    // text. Services between StartDate minus Days and EndDate minus Days are
                    // selected, so every due date lands in the requested range: with Days 115 and
                    // a range of day 200 to day 210, services from day 85 to day 95 are listed.
                    // Location joins barn, room and pen with dashes and drops empty parts, so barn
                    // B1, an empty room and pen 3 give B1-3.
                    cmd.CommandText = @"SELECT Convert(nvarchar(10),DATEADD(day, " + this.days + @", date_last_served),1) as [Due]
                                             , primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                          FROM [HDR_SOWS] 
                                         WHERE date_last_served between @fromServed and @toServed
                                           and current_status in (" + statusString + @")
                                         ORDER BY date_last_served, primary_identity";
                    cmd.Parameters.Add("@fromServed", SqlDbType.DateTime).Value = this.startDate.AddDays(-this.days);
                    cmd.Parameters.Add("@toServed", SqlDbType.DateTime).Value = this.endDate.AddDays(-this.days);

                    SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                    // rows is the number of rows Fill added, and it feeds the heading.
                    int rows = da.Fill(dataTable);

                    // Each Due string is parsed back with the same MM/dd/yy pattern and rewritten
                    // through Farm.DateToStr into the program's display format.
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                        dataTable.Rows[i]["Due"] = Farm.DateToStr(DateTime.ParseExact(dataTable.Rows[i]["Due"].ToString(), "MM/dd/yy", Language.provider));

                    this.heading = rows + " " + Language.GetString("sowsduebetween") + " " + Farm.DateToStr(this.startDate) + " " + Language.GetString("and") + " " + Farm.DateToStr(this.endDate);
                }
                finally
                {
                    // Only the command is disposed; the connection belongs to ConnControl.
                    cmd.Dispose();
                }

                // finally fill the data view..
                DataView dataView = new DataView(dataTable);

                return dataView;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Set the report specific styles
        /// </summary>
        /// <returns></returns>
        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle tabDataGridTableStyle = new DataGridTableStyle();
            // MappingName must equal the DataTable name set in RunReport, or this style is not
            // applied to the grid.
            tabDataGridTableStyle.MappingName = "WarningListNotFarrowed";

            DataGridColumnStyle dateStyle = new DataGridTextBoxColumn();
            dateStyle.MappingName = "Due";
            dateStyle.HeaderText = Language.GetString("DateDue"); ;
            // Widths are base pixel sizes scaled by screenWidthRatio; with a ratio of 1.5 the four
            // columns are 75, 75, 57 and 150 wide.
            dateStyle.Width = Convert.ToInt32(50 * Configurations.screenWidthRatio);
            tabDataGridTableStyle.GridColumnStyles.Add(dateStyle);

            DataGridColumnStyle correctStyle = new DataGridTextBoxColumn();
            correctStyle.MappingName = "Identity";
            correctStyle.HeaderText = Language.GetString("Identity");
            correctStyle.Width = Convert.ToInt32(50 * Configurations.screenWidthRatio);
            tabDataGridTableStyle.GridColumnStyles.Add(correctStyle);

            DataGridColumnStyle categoryStyle = new DataGridTextBoxColumn();
            categoryStyle.MappingName = "Parity";
            categoryStyle.HeaderText = Language.GetString("Parity");
            categoryStyle.Width = Convert.ToInt32(38 * Configurations.screenWidthRatio);
            tabDataGridTableStyle.GridColumnStyles.Add(categoryStyle);

            DataGridColumnStyle fromStyle = new DataGridTextBoxColumn();
            fromStyle.MappingName = "Location";
            fromStyle.HeaderText = Language.GetString("BarnRoomPen");
            fromStyle.Width = Convert.ToInt32(100 * Configurations.screenWidthRatio);
            tabDataGridTableStyle.GridColumnStyles.Add(fromStyle);

            return tabDataGridTableStyle;
        }
    }
}
