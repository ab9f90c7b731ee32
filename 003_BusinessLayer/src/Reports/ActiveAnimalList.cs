/*
 * Builds the active animal report on the SQL Server CE connection. Status holds a sow condition
 * and a boar condition separated by a colon, and each is pasted after current_status in a WHERE
 * clause. Which halves are non-empty picks a sow query, a boar query, or both joined by UNION. SQL
 * CASE expressions turn numeric status codes into text keys, and these keys, along with sex and
 * genetics, are then translated through Language.GetString. SetDataGridStyle gives a grid style
 * whose mapping name matches the DataTable name RunReport uses.
 */
using System;
using System.Text;
using CommonLibrary;
using System.Windows.Forms;

namespace BusinessLayer.Reports
{
    public class ActiveAnimalList : boReports
    {
        /// <summary>
        /// Sow fragment first and boar fragment second, for example "&gt;0:&gt;0". RunReport always
        /// reads Split(':')[1], so a value with no colon, including the default "", throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string status = "";
        /// <summary>
        /// Only shown in parentheses at the end of the report heading.
        /// </summary>
        private string statusDescription = "";
        
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        public string StatusDescription
        {
            get { return statusDescription; }
            set { statusDescription = value; }
        }
        public ActiveAnimalList()
        {
        }
        /// <summary>
        /// Returns a view over a DataTable named ActiveAnimalList with columns Identity, Parity,
        /// Sex, Status, Genetics and Location. These column names come from the SQL aliases.
        /// </summary>
        public override System.Data.DataView RunReport()
        {
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable("ActiveAnimalList");
                // The shared connection is neither opened nor disposed here; the data adapter
                // opens it for Fill if needed.
                System.Data.SqlServerCe.SqlCeConnection conn = DataAccessLayer.ConnControl.Connection;
                using (System.Data.SqlServerCe.SqlCeCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    StringBuilder sbSql = new StringBuilder();
#region SQLCommands
                    // With both halves set, the two SELECTs are joined by UNION, so both must
                    // yield the same six columns in the same order. Boars get an empty Parity and
                    // Location. UNION also drops duplicate rows, and the ORDER BY sorts the
                    // combined result.
                    if (this.status.Split(':')[0] != "" && this.status.Split(':')[1] != "")
                    {
                        // Status codes are cast to short and written into the CASE as numbers, and
                        // any other code maps to ''. Sex is Gilt when current_cycle is 0 and Sow
                        // otherwise. Location joins barn, room and pen with dashes, skipping a
                        // null or empty room or pen: barn B1 with an empty room and pen 3 gives
                        // B1-3.
                        cmd.CommandText = @"
                                        SELECT primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , CASE WHEN current_cycle = 0 THEN 'Gilt' ELSE 'Sow' END as [Sex]
                                             , CASE WHEN current_status = "+(short)Enumerations.Status.stAborted+ @" THEN 'Aborted'
                                                    WHEN current_status = " + (short)Enumerations.Status.stAvailableGilt + @" THEN 'GiltMA'
                                                    WHEN current_status = " + (short)Enumerations.Status.stDry + @" THEN 'WNDry'
                                                    WHEN current_status = " + (short)Enumerations.Status.stLactating + @" THEN 'Lactating'
                                                    WHEN current_status = " + (short)Enumerations.Status.stLactatingNurse + @" THEN 'LactNS'
                                                    WHEN current_status = " + (short)Enumerations.Status.stMaidenGilt + @" THEN 'MaidenGilt'
                                                    WHEN current_status = " + (short)Enumerations.Status.stInPig + @" THEN 'SIP'
                                                    WHEN current_status = " + (short)Enumerations.Status.stPregCheckNeg + @" THEN 'PregNegOpen'
                                                    WHEN current_status = " + (short)Enumerations.Status.stRetainedGilt + @" THEN 'RetainedGilt'
                                               ELSE '' END as [Status]
                                             , genetics as [Genetics]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                          FROM [HDR_SOWS] 
                                         WHERE current_status "+this.Status.Split(':')[0]+@"
                                         UNION
                                        SELECT primary_identity as [Identity]
                                             , '' [Parity]
                                             , 'Boar' as [Sex]
                                             , CASE WHEN current_status = " + (short)Enumerations.Status.stUnworkedBoar + @" THEN 'UnworkedBoar'
                                                    WHEN current_status = " + (short)Enumerations.Status.stWorkingBoar + @" THEN 'WorkingBoar'
                                               ELSE '' END as [Status]
                                             , genetics as [Genetics]
                                             , '' as [Location]
                                          FROM [HDR_BOARS] 
                                         WHERE current_status " + this.Status.Split(':')[1] + @"                                         
                                         ORDER BY primary_identity";
                    }
                    else if (this.status.Split(':')[0] != "")
                    {
                        // Sows only, with no ORDER BY, so row order is left to the database.
                        cmd.CommandText = @"
                                        SELECT primary_identity as [Identity]
                                             , current_parity as [Parity]
                                             , CASE WHEN current_cycle = 0 THEN 'Gilt' ELSE 'Sow' END as [Sex]
                                             , CASE WHEN current_status = " + (short)Enumerations.Status.stAborted + @" THEN 'Aborted'
                                                    WHEN current_status = " + (short)Enumerations.Status.stAvailableGilt + @" THEN 'GiltMA'
                                                    WHEN current_status = " + (short)Enumerations.Status.stDry + @" THEN 'WNDry'
                                                    WHEN current_status = " + (short)Enumerations.Status.stLactating + @" THEN 'Lactating'
                                                    WHEN current_status = " + (short)Enumerations.Status.stLactatingNurse + @" THEN 'LactNS'
                                                    WHEN current_status = " + (short)Enumerations.Status.stMaidenGilt + @" THEN 'MaidenGilt'
                                                    WHEN current_status = " + (short)Enumerations.Status.stInPig + @" THEN 'SIP'
                                                    WHEN current_status = " + (short)Enumerations.Status.stPregCheckNeg + @" THEN 'PregNegOpen'
                                                    WHEN current_status = " + (short)Enumerations.Status.stRetainedGilt + @" THEN 'RetainedGilt'
                                               ELSE '' END as [Status]
                                             , genetics as [Genetics]
                                             , barn+CASE WHEN (room IS NULL) OR (room = '') THEN '' ELSE '-'+room END
                                                   +CASE WHEN (pen IS NULL) OR (pen = '') THEN '' ELSE '-'+pen END as [Location]
                                          FROM [HDR_SOWS] 
                                         WHERE current_status " + this.Status.Split(':')[0];
                    }
                    else
                    {
                        // Reached whenever the sow half is empty. The boar half is pasted in as it
                        // is, so an empty boar half leaves nothing after current_status.
                        cmd.CommandText = @"
                                        SELECT primary_identity as [Identity]
                                             , '' [Parity]
                                             , 'Boar' as [Sex]
                                             , CASE WHEN current_status = " + (short)Enumerations.Status.stUnworkedBoar + @" THEN 'UnworkedBoar'
                                                    WHEN current_status = " + (short)Enumerations.Status.stWorkingBoar + @" THEN 'WorkingBoar'
                                               ELSE '' END as [Status]
                                             , genetics as [Genetics]
                                             , '' as [Location]
                                          FROM [HDR_BOARS] 
                                         WHERE current_status " + this.Status.Split(':')[1] + @"                                         
                                         ORDER BY primary_identity";
                    }
#endregion
                    System.Data.SqlServerCe.SqlCeDataAdapter ad = new System.Data.SqlServerCe.SqlCeDataAdapter(cmd);
                    // Fill returns the number of rows added, which goes into the heading.
                    int recordCount = ad.Fill(dt);
                    
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Replaces the text keys produced by the SQL with their translations. An
                        // empty Status key is looked up as well.
                        dr["Status"] = Language.GetString(dr["Status"].ToString());
                        dr["Sex"] = Language.GetString(dr["Sex"].ToString());
                        // Genetics names are looked up as keys with a * prefix and underscores for
                        // spaces: Large White becomes *Large_White. The cast needs a non-null
                        // genetics value. The column is aliased Genetics, and "genetics" still
                        // finds it because DataTable column lookup falls back to a
                        // case-insensitive match.
                        dr["genetics"] = Language.GetString("*" + ((string)dr["genetics"]).Replace(" ", "_"));
                    }
                    // Makes the translated values the rows' accepted values before the view is
                    // built.
                    dt.AcceptChanges();
                    // With 42 rows and description Sows, the heading is 42, the translated
                    // pigsinherd text and (Sows).
                    this.heading = recordCount+" "+Language.GetString("pigsinherd")+" ("+StatusDescription+")";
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
            // Must equal the DataTable name set in RunReport, or the grid will not use this style.
            tableStyle.MappingName = "ActiveAnimalList";

            DataGridColumnStyle columnStyleTxt;

            // Columns appear in the order added here (Identity, Sex, Parity, Genetics, Status,
            // Location), not in the SQL order.
            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Identity";
            columnStyleTxt.HeaderText = Language.GetString("Identity");
            // Each width is a base size scaled by Configurations.screenWidthRatio and rounded by
            // Convert.ToInt32, so 50 at ratio 1.5 gives 75.
            columnStyleTxt.Width = Convert.ToInt32(50 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Sex";
            columnStyleTxt.HeaderText = Language.GetString("Sex");
            columnStyleTxt.Width = Convert.ToInt32(27 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Parity";
            columnStyleTxt.HeaderText = Language.GetString("Parity");
            columnStyleTxt.Width = Convert.ToInt32(38 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Genetics";
            columnStyleTxt.HeaderText = Language.GetString("Genetics");
            columnStyleTxt.Width = Convert.ToInt32(55 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Status";
            columnStyleTxt.HeaderText = Language.GetString("Status");
            columnStyleTxt.Width = Convert.ToInt32(90 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);

            columnStyleTxt = new DataGridTextBoxColumn();
            columnStyleTxt.MappingName = "Location";
            // Location is headed with the BarnRoomPen text, matching its barn-room-pen content.
            columnStyleTxt.HeaderText = Language.GetString("BarnRoomPen");
            columnStyleTxt.Width = Convert.ToInt32(100 * Configurations.screenWidthRatio);
            tableStyle.GridColumnStyles.Add(columnStyleTxt);
            return tableStyle;
        }
    }
}
