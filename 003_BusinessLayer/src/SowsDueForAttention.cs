/*
 * Lists undisposed sows whose arrival, last service, last farrowing or last weaning date, plus
 * DaysAfter days, falls between StartDate and EndDate. EventType is compared with translated
 * labels to pick the date column. That choice is made twice: once for the Date column in the
 * SELECT and once for the WHERE. The due date comes back from SQL as text, is parsed and
 * reformatted with Farm.DateToStr, and genetics are translated. The heading gives the count and
 * the period, and SetDataGridStyle supplies the matching grid style.
 */
using System;
using System.Text;
using CommonLibrary;
using System.Windows.Forms;

namespace BusinessLayer
{
    public class SowsDueForAttention:boReports
    {
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// Day offset as text, added to the chosen event date. RunReport overwrites an empty value
        /// with "0".
        /// </summary>
        private string daysAfter;
        /// <summary>
        /// Must equal one of the translated labels Arrived, Served, Farrowed or Weaned. Any other
        /// value leaves both the SELECT start and the WHERE out of the query.
        /// </summary>
        private string eventType;
        /// <summary>
        /// When true, the WHERE also requires one of the current_status codes listed for the chosen
        /// event.
        /// </summary>
        private Boolean stillInStatus;
   
        public DateTime StartDate
        {
            set { this.startDate = value; }
            get { return this.startDate; }
        }

        public DateTime EndDate
        {
            set { this.endDate = value; }
            get { return this.endDate; }
        }

        public string DaysAfter
        {
            get { return daysAfter; }
            set { daysAfter = value; }
 
        }
        public string EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }
        public Boolean StillInStatus
        {
            get { return stillInStatus; }
            set { stillInStatus = value; }
        }

        public SowsDueForAttention()
        {
        }

        public override System.Data.DataView RunReport()
        {
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable("SowsDueForAttention");
                System.Data.SqlServerCe.SqlCeConnection conn = DataAccessLayer.ConnControl.Connection;
                using (System.Data.SqlServerCe.SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;

                    StringBuilder sbSql = new StringBuilder();
                    // A null daysAfter skips this line, but Convert.ToInt32 also gives 0 for a
                    // null string. Non-numeric text throws FormatException.
                    if (daysAfter == "") daysAfter = "0";
                    int days = Convert.ToInt32(daysAfter);
                    // The period's bounds as culture-free date text for the SQL below.
                    string fromDate = this.startDate.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    string toDate = this.endDate.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    // DateAdd with d adds days, so a sow served on the 10th with days 3 gets the
                    // 13th. Convert style 1 returns mm/dd/yy text, which the loop below parses
                    // back.
                    if (this.eventType == Language.GetString("Arrived"))
                        sbSql.Append(" SELECT Convert(nvarchar(10),DateAdd(d," + days + ", date_arrived),1) as [Date] ");
                    else if (this.eventType == Language.GetString("Served"))
                        sbSql.Append(" SELECT Convert(nvarchar(10),DateAdd(d," + days + ", date_last_served),1) as [Date] ");
                    else if (this.eventType == Language.GetString("Farrowed"))
                        sbSql.Append(" SELECT Convert(nvarchar(10),DateAdd(d," + days + ", date_last_farrowed),1) as [Date] ");
                    else if (this.eventType == Language.GetString("Weaned"))
                        sbSql.Append(" SELECT Convert(nvarchar(10),DateAdd(d," + days + ", date_last_weaned),1) as [Date] ");
                    sbSql.Append(" , primary_identity as [Identity] ");
                    sbSql.Append(" , current_parity as [Parity] ");
                    sbSql.Append(" , genetics as [Genetic] ");
                    sbSql.Append(" , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location] ");
                    sbSql.Append(" FROM[HDR_SOWS] ");
        
                    // The due date, not the event date, is compared with the bounds. With days 7,
                    // a sow served 7 days before StartDate is included. Both bounds are inclusive
                    // and keep their time part.
                    if (this.eventType == Language.GetString("Arrived"))
                    {
                        sbSql.Append(" WHERE date_arrived is not null ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_arrived) >= '" + fromDate + "' ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_arrived) <= '" + toDate + "' ");
                        if (this.stillInStatus == true) sbSql.Append(" and current_status IN (1,3)");
                    }
                    else if (this.eventType == Language.GetString("Served"))
                    {
                        sbSql.Append(" WHERE date_last_served is not null  ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_served) >= '" + fromDate + "' ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_served) <= '" + toDate + "' ");
                        if (this.stillInStatus == true) sbSql.Append(" and current_status IN (4)");

                    }
                    else if (this.eventType == Language.GetString("Farrowed"))
                    {
                        sbSql.Append(" WHERE date_last_farrowed is not null ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_farrowed) >= '" + fromDate + "' ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_farrowed) <= '" + toDate + "' ");
                        if (this.stillInStatus == true) sbSql.Append(" and current_status IN (7, 15)");
                    }
                    else if (this.eventType == Language.GetString("Weaned"))
                    {
                        sbSql.Append(" WHERE date_last_weaned is not null ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_weaned) >= '" + fromDate + "' ");
                        sbSql.Append("   and DateAdd(d," + days + ",date_last_weaned) <= '" + toDate + "' ");
                        if (this.stillInStatus == true) sbSql.Append(" and current_status IN (8)");
                    }
                    // Joins onto whichever WHERE was chosen. A sow counts as not disposed when
                    // date_disposed is null or empty.
                    sbSql.Append(" And (date_disposed is null Or date_disposed = '') ORDER BY primary_identity ");
                    cmd.CommandText = sbSql.ToString();

                    System.Data.SqlServerCe.SqlCeDataAdapter ad = new System.Data.SqlServerCe.SqlCeDataAdapter(cmd);
                    int recordCount = ad.Fill(dt);

                    // Each row of the DataView returned below holds its due date as display text.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The format must match SQL's style 1 output (MM/dd/yy), or ParseExact
                        // throws FormatException. Language.provider is the format provider.
                        dt.Rows[i]["Date"] = Farm.DateToStr(DateTime.ParseExact(dt.Rows[i]["Date"].ToString(), "MM/dd/yy", Language.provider));
                        // Uses the same key form as the active animal list: Large White is looked
                        // up as *Large_White.
                        dt.Rows[i]["Genetic"] = Language.GetString("*" + ((string)dt.Rows[i]["Genetic"]).Replace(" ", "_"));
                    }
                    // Uses the row count from Fill and the two bounds formatted with
                    // Farm.DateToStr.
                    this.heading = recordCount+" "+Language.GetString("sowsdueforattentionbetween")+" "+Farm.DateToStr(startDate)+" "+Language.GetString("and")+" "+Farm.DateToStr(endDate);
                }
                System.Data.DataView dv = new System.Data.DataView(dt);
                return (dv);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static System.Windows.Forms.DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle tableStyle = new DataGridTableStyle();
            // Must equal the DataTable name used in RunReport so the grid applies this style.
            tableStyle.MappingName = "SowsDueForAttention";

            DataGridColumnStyle columnStyleTxt;

            // Columns show in the order added: due date, identity, genetics, parity, location.
            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Date";
            columnStyleTxt.HeaderText = Language.GetString("DueDate");
            // A base width of 50 at screenWidthRatio 1.2 gives 60.
            columnStyleTxt.Width = Convert.ToInt32(50 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Identity";
            columnStyleTxt.HeaderText = Language.GetString("Identity");
            columnStyleTxt.Width = Convert.ToInt32(50 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Genetic";
            columnStyleTxt.HeaderText = Language.GetString("Genetics");
            columnStyleTxt.Width = Convert.ToInt32(40 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Parity";
            columnStyleTxt.HeaderText = Language.GetString("Parity");
            columnStyleTxt.Width = Convert.ToInt32(38 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Location";
            columnStyleTxt.HeaderText = Language.GetString("BarnRoomPen");
            columnStyleTxt.Width = Convert.ToInt32(100 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);
            return tableStyle;
        }

    }
}
