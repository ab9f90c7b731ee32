/*
 * Lists sows whose last weaning is more than Days days before DueDate and whose current_status is
 * 8, returned as a DataView for a DataGrid. RunReport builds one SQL Server Compact query that
 * writes days into the text and passes dueDate as a parameter. It then reformats the Due column in
 * memory and sets the inherited heading. SetDataGridStyle supplies the matching column layout.
 * RunReport reads the fields directly, so both properties must be set before it runs.
 */
using  System;
using  System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Windows.Forms;

using DataAccessLayer;
namespace BusinessLayer.Reports
{
    public class WarningListNotServed : boReports
    {
        private DateTime dueDate;
        /// <summary>
        /// Threshold in days, written as an integer into the SQL text twice, once for the Due
        /// offset and once for the filter, and also into the heading.
        /// </summary>
        private int days;

        public DateTime DueDate
        {
            set { dueDate = value; }
            get { return dueDate; }
        }


        public int Days
        {
            set { days = value; }
            get { return days; }
        }

        public WarningListNotServed()
        { 
        }

        public override DataView RunReport()
        {
            try
            {
                DataTable WarningListNotServed = new DataTable("WarningListNotServed");
                int rows;
                using (SqlCeCommand DQuerry = ConnControl.Connection.CreateCommand())
                {
                    DQuerry.CommandType = CommandType.Text;
                    // Due is date_last_weaned plus days, converted with style 1 to a mm/dd/yy
                    // string. Example: with days 21, a sow weaned on day 0 and a dueDate of day 25
                    // passes the filter because 25 > 21, and shows Due as day 21. If her last
                    // service is earlier than the weaning, Days Since is 25. A null
                    // date_last_served makes the comparison unknown, so Days Since is ''. Location
                    // joins barn, room and pen with dashes and drops empty or null parts.
                    DQuerry.CommandText = "SELECT Convert(nvarchar(10),DATEADD(day," + days + ",date_last_weaned),1) as [Due]\r\n" +
                                     @"             , primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , CASE WHEN (date_last_weaned > date_last_served and date_last_weaned <= @dueDate) 
                                                    THEN COALESCE(DATEDIFF(day,  date_last_weaned, @dueDate),'') 
                                                    ELSE '' END as [Days Since]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                          FROM HDR_SOWS 
                                         WHERE DATEDIFF(day,  date_last_weaned, @dueDate) > " + days + @"
                                           and date_last_weaned is not null 
                                           and current_status = 8
                                         ORDER BY date_last_weaned";
                    DQuerry.Parameters.Add("@dueDate", SqlDbType.DateTime).Value = dueDate;
                    SqlCeDataAdapter DataAdapter = new SqlCeDataAdapter(DQuerry);
                    rows = DataAdapter.Fill(WarningListNotServed);
                    // Each Due string is parsed back with the exact MM/dd/yy pattern the query
                    // produced and reformatted by Farm.DateToStr, so the CONVERT style and this
                    // pattern must stay in step or the parse throws.
                    for (int i = 0; i < WarningListNotServed.Rows.Count; i++)
                        WarningListNotServed.Rows[i]["Due"] = Farm.DateToStr(DateTime.ParseExact(WarningListNotServed.Rows[i]["Due"].ToString(), "MM/dd/yy", CommonLibrary.Language.provider));
                    // heading starts with the row count returned by Fill, followed by the
                    // localized text, the threshold and the localized word for days.
                    heading = rows + CommonLibrary.Language.GetString("weanedsowsnotservedby") +
                                days.ToString() + " " + CommonLibrary.Language.GetString("days");
                }
                DataView DView = new DataView(WarningListNotServed);
                return DView;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// MappingName equals the DataTable name set in RunReport, so the DataGrid applies these
        /// columns only to that table. Widths are base sizes scaled by the screen width ratio.
        /// </summary>
        public static DataGridTableStyle SetDataGridStyle()
        {

            DataGridTableStyle DTableStyle1 = new DataGridTableStyle();
            DTableStyle1.MappingName = "WarningListNotServed";

            DataGridColumnStyle DColumnStyle1 = new DataGridTextBoxColumn();
            DColumnStyle1.MappingName = "Due";
            DColumnStyle1.HeaderText = CommonLibrary.Language.GetString("DateDue");
            DColumnStyle1.Width = Convert.ToInt32(48.0 * CommonLibrary.Configurations.screenWidthRatio);
            DTableStyle1.GridColumnStyles.Add(DColumnStyle1);

            DataGridColumnStyle DColumnStyle2 = new DataGridTextBoxColumn();
            DColumnStyle2.MappingName = "Identity";
            DColumnStyle2.HeaderText = CommonLibrary.Language.GetString("Identity");
            DColumnStyle2.Width = Convert.ToInt32(42.0 * CommonLibrary.Configurations.screenWidthRatio);
            DTableStyle1.GridColumnStyles.Add(DColumnStyle2);

            DataGridColumnStyle DColumnStyle3 = new DataGridTextBoxColumn();
            DColumnStyle3.MappingName = "Parity";
            DColumnStyle3.HeaderText = CommonLibrary.Language.GetString("Parity");
            DColumnStyle3.Width = Convert.ToInt32(25.0 * CommonLibrary.Configurations.screenWidthRatio);
            DTableStyle1.GridColumnStyles.Add(DColumnStyle3);

            DataGridColumnStyle DColumnStyle4 = new DataGridTextBoxColumn();
            DColumnStyle4.MappingName = "Days Since";
            DColumnStyle4.HeaderText = CommonLibrary.Language.GetString("days");
            DColumnStyle4.Width = Convert.ToInt32(40.0 * CommonLibrary.Configurations.screenWidthRatio);
            DTableStyle1.GridColumnStyles.Add(DColumnStyle4);

            DataGridColumnStyle DColumnStyle5 = new DataGridTextBoxColumn();
            DColumnStyle5.MappingName = "Location";
            DColumnStyle5.HeaderText = CommonLibrary.Language.GetString("BarnRoomPen");
            DColumnStyle5.Width = Convert.ToInt32(68.0 * CommonLibrary.Configurations.screenWidthRatio);
            DTableStyle1.GridColumnStyles.Add(DColumnStyle5);

            return DTableStyle1;
        }
    }
}
