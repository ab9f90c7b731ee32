/*
 * Lists sows in statuses 1 and 3, and optionally 2. Each row shows days since the last event, age,
 * identity, genetics, a computed state, location and heat checks. RunReport builds the query from
 * the three settings, runs it on the Compact connection, translates the state text, sets the
 * heading and returns a view. SetDataGridStyle maps grid columns to the query's aliases through
 * the table name GiltPool.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using DataAccessLayer;
using System.Windows.Forms;
using CommonLibrary;

namespace BusinessLayer.Reports
{
    public class GiltPool : boReports
    {
        /// <summary>
        /// When true, status 2 rows are included and shown as Retained.
        /// </summary>
        private bool includeRetained;
		public bool IncludeRetained
		{
			get { return includeRetained; }
			set { includeRetained = value; }
		}

        /// <summary>
        /// Days since the last event during which a status 1 row is Acclimatizing.
        /// </summary>
        private int acclimatizationPeriod;
		public int AcclimatizationPeriod
		{
			get { return acclimatizationPeriod; }
			set { acclimatizationPeriod = value; }
		}

        /// <summary>
        /// Days after which a status 3 row is Overdue; for status 1 rows it is counted on top of
        /// the acclimatization period.
        /// </summary>
        private int overduePeriod;
		public int OverduePeriod
		{
			get { return overduePeriod; }
			set { overduePeriod = value; }
		}


        public GiltPool()
        {
        }

        public override DataView RunReport()
        { 
            // Goes into the IN clause: 1 and 3 always, and 2 only when retained gilts are wanted.
            string state = "1,3";
            if(includeRetained) //2-retained
                state+=",2";

            try 
            {
                DataTable dataTable = new DataTable("GiltPool");
                SqlCeConnection conn = ConnControl.Connection;
                SqlCeCommand command = conn.CreateCommand();
                try
                {
                    command.CommandType = CommandType.Text;
                    // Take an acclimatization period of 21 and an overdue period of 14. A status 1
                    // row is Acclimatizing up to 21 days since its last event, blank from 22 to
                    // 34, and Overdue from 35. A status 3 row is Overdue from 14 days. Location
                    // joins barn, room and pen with dashes and skips an empty room or pen.
                    command.CommandText = @"SELECT datediff(d, date_last_event, getdate()) as [Days]
                                             , datediff(d, date_of_birth, getdate()) as [Age]
                                             , primary_identity as [Identity]
                                             , genetics as [Genetics]
,
CASE WHEN current_status=2 THEN 'Retained' 
     WHEN current_status=1 THEN 
          CASE WHEN DATEDIFF(day, date_last_event, getdate()) >= " + (acclimatizationPeriod + overduePeriod) + @" THEN 'Overdue'
               WHEN DATEDIFF(day, date_last_event, getdate()) <= " + acclimatizationPeriod + @" THEN 'Acclimatizing'
          ELSE ''
          END
     WHEN current_status=3 THEN 
          CASE WHEN DATEDIFF(day, date_last_event, getdate()) >= " + overduePeriod + @" THEN 'Overdue'
          ELSE ''
          END      
END
as [State]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                             , gilt_heat_checks as [No of Heat Checks]
                                          FROM [HDR_SOWS] 
                                         WHERE current_status in (" + state + @")
                                         ORDER BY primary_identity";

                    SqlCeDataAdapter da = new SqlCeDataAdapter(command);
                    // ln is the number of rows filled, and it goes into the heading.
                    int ln = da.Fill(dataTable);

                    // Column 4 is State. Each value, the empty one included, is replaced by its
                    // translation, with the state words used as language keys.
                    for(int i=0; i<dataTable.Rows.Count; i++)
                        dataTable.Rows[i][4] = Language.GetString(dataTable.Rows[i][4].ToString());

                    // Accepts the translated values so the rows are not left marked as modified.
                    dataTable.AcceptChanges();

					heading = ln + " " + Language.GetString("giltsinherdon" ) + " " + Farm.DateToStr(DateTime.Today);
                
                }
                finally
                {
                    // The command is disposed even when the query fails.
                    command.Dispose();
                }


				DataView dataView = new DataView(dataTable);
                return dataView;

                
            }
            catch (Exception ex)
            {
                // Errors go back to the caller; unlike ReadEvents, no null is returned.
                throw ex;
            }
        }


        /// <summary>
        /// Builds the grid style for the GiltPool table. Its mapping names must equal the column
        /// aliases in RunReport. Widths scale with screenWidthRatio, so 50 becomes 75 at a ratio of
        /// 1.5. Genetics has no column style, so it is not shown.
        /// </summary>
        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle myDataGridTableStyle = new DataGridTableStyle();
            myDataGridTableStyle.MappingName = "GiltPool";
            DataGridColumnStyle myDataGridTextBoxColumn = new DataGridTextBoxColumn();

            myDataGridTextBoxColumn.MappingName = "Identity";
            myDataGridTextBoxColumn.HeaderText = Language.GetString("Identity");
            myDataGridTextBoxColumn.Width = Convert.ToInt32(50 * CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            myDataGridTextBoxColumn = new DataGridTextBoxColumn();
            myDataGridTextBoxColumn.MappingName = "Days";
            myDataGridTextBoxColumn.HeaderText = Language.GetString("days");
            myDataGridTextBoxColumn.Width = Convert.ToInt32(50*CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            myDataGridTextBoxColumn = new DataGridTextBoxColumn();
            myDataGridTextBoxColumn.MappingName = "State";
            myDataGridTextBoxColumn.HeaderText = Language.GetString("State");
            myDataGridTextBoxColumn.Width = Convert.ToInt32(60*CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            myDataGridTextBoxColumn = new DataGridTextBoxColumn();
            myDataGridTextBoxColumn.MappingName = "Location";
            myDataGridTextBoxColumn.HeaderText = Language.GetString("BarnRoomPen");
            myDataGridTextBoxColumn.Width = Convert.ToInt32(100 * CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            myDataGridTextBoxColumn = new DataGridTextBoxColumn();
            myDataGridTextBoxColumn.MappingName = "Age";
            myDataGridTextBoxColumn.HeaderText = Language.GetString("Age");
            // A missing age shows as blank rather than as null text; heat checks are treated the
            // same way below.
            myDataGridTextBoxColumn.NullText = "";
            myDataGridTextBoxColumn.Width = Convert.ToInt32(35 * CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            myDataGridTextBoxColumn = new DataGridTextBoxColumn();
            myDataGridTextBoxColumn.MappingName = "No of Heat Checks";
            myDataGridTextBoxColumn.HeaderText = "HC";
            myDataGridTextBoxColumn.NullText = "";
            myDataGridTextBoxColumn.Width = Convert.ToInt32(35 * CommonLibrary.Configurations.screenWidthRatio);
            myDataGridTableStyle.GridColumnStyles.Add(myDataGridTextBoxColumn);

            return myDataGridTableStyle;
        }
    }
}
