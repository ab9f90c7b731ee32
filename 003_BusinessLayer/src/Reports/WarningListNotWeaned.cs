/*
 * Lists sows with status 7 or 15 whose last farrowing is more than Days days before DueDate,
 * oldest farrowing first, for a data grid. RunReport fills a DataTable named to match the grid
 * style, rewrites each Due value into the farm's date format and sets the heading.
 * SetDataGridStyle supplies column styles keyed to the same table and column names.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;
using BusinessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;


namespace BusinessLayer.Reports
{    
    public class WarningListNotWeaned : boReports
    {
        #region Fields
        /// <summary>
        /// DueDate is the reference day that the time since farrowing is measured against, and days
        /// is the threshold in days. Days is written straight into the SQL text; DueDate is passed as a parameter.
        /// </summary>
        private DateTime dueDate;
        private int days;
        #endregion Fields
        #region Attributes
        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }
        public int Days
        {
            get { return days; }
            set { days = value; }
        }
        #endregion Attributes
               
        #region Constructor
        public WarningListNotWeaned()
        {
        }
        #endregion Constructor
        #region Methods
        public override System.Data.DataView RunReport()
        {
            try
            {
                DataTable dtEvents = new DataTable("WarningListNotWeaned");
                SqlCeConnection cn = ConnControl.Connection;
                using (SqlCeCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Due is the farrowing date plus days, rendered with SQL style 1 as two-digit
                    // month, day and year. Days Since counts days from farrowing to DueDate, and
                    // Location joins barn, room and pen with dashes, skipping blanks. The test is
                    // strict: with Days 28, a sow farrowed 30 days before DueDate is listed, while
                    // one farrowed 28 days before is not.
                    cmd.CommandText = @"SELECT Convert(nvarchar(10),DATEADD(day," + days + @", date_last_farrowed),1) as [Due]
                                             , primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , COALESCE(DATEDIFF(day, date_last_farrowed, @dueDate),'') as [Days Since]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location] 
                                          FROM HDR_SOWS 
                                         WHERE DATEDIFF(day,  date_last_farrowed, @dueDate) > " + days + @" 
                                           and date_last_farrowed is not null 
                                           and current_status in (7,15)
                                         ORDER BY date_last_farrowed";
                    cmd.Parameters.AddWithValue("@dueDate", dueDate);
                    SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                    int rows = da.Fill(dtEvents);

                    // Each Due string is parsed back with the matching "MM/dd/yy" pattern and
                    // reformatted by Farm.DateToStr, so the grid shows the farm's own date style.
                    for (int index = 0; index < dtEvents.Rows.Count; index++)
                        dtEvents.Rows[index]["Due"] = Farm.DateToStr(DateTime.ParseExact(dtEvents.Rows[index]["Due"].ToString(), "MM/dd/yy", Language.provider));
                    // The heading starts with the row count returned by Fill. For example, 5 rows
                    // and 28 days give "5", the localized text, "28" and the localized word for
                    // days.
                    heading = rows + Language.GetString("lactatingsowsnotweanedby") + days.ToString() + " " + Language.GetString("days");
                }

                DataView dv = new DataView(dtEvents);
                return dv;
            }
            catch (Exception errRep)
            {
                throw errRep;
            }
        }


        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle tablestyle = new DataGridTableStyle();
            // MappingName must equal the DataTable name used in RunReport, and each column
            // MappingName must equal a SQL alias, or the grid does not apply the style. Widths are
            // base pixels scaled by screenWidthRatio, so 48 at a ratio of 1.5 becomes 72.
            tablestyle.MappingName = "WarningListNotWeaned";

            DataGridColumnStyle columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Due";
            columnstyle.HeaderText = Language.GetString("DateDue");
            columnstyle.Width = Convert.ToInt32(48 * Configurations.screenWidthRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Identity";
            columnstyle.HeaderText = Language.GetString("Identity");
            columnstyle.Width = Convert.ToInt32(45 * Configurations.screenWidthRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Parity";
            columnstyle.HeaderText = Language.GetString("Parity");
            columnstyle.Width = Convert.ToInt32(25 * Configurations.screenWidthRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Days Since";
            columnstyle.HeaderText = Language.GetString("DaysSince");
            columnstyle.Width = Convert.ToInt32(40 * Configurations.screenWidthRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Location";
            columnstyle.HeaderText = Language.GetString("BarnRoomPen");
            columnstyle.Width = Convert.ToInt32(68 * Configurations.screenWidthRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);
            
            return tablestyle;
        }
        #endregion Methods
    }
}
