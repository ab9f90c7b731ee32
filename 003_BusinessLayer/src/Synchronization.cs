/*
 * Moves event rows and reference tables between the SQL Server database reached through
 * ConnControl.ExpressConnection and the SQL Server Compact database reached through
 * ConnControl.Connection and ConnControl.ConnectionSynch. SendEventsFromHDCtoHDM pushes new and
 * edited Compact events into the server's BH_EVENTS inside one server transaction, and writes each
 * new server identity back into the Compact hdm_transaction_id column.
 * UpdateStatusOfEventsOnHDCSentInHTF later matches on that column to copy the server's status 2
 * back. ProcessEventsOnHDM removes same-day duplicates on the server and applies pending events
 * through business objects. SendDataFromHDMtoHDC asks HasHsfBeenImportedOnHDM how much to clear,
 * then reloads the Compact tables and events from the server, and SendDataFromHDCtoHDM copies the
 * same reference tables the other way. None of the methods opens or closes a connection, so the
 * ConnControl connections must already be open when any method runs.
 */
namespace BusinessLayer
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.Windows.Forms;
    using DataAccessLayer;
    using System.Net;
    using BusinessLayer.Pigs;
    using BusinessLayer.Events;
    using System.Text;
    using CommonLibrary;

    /// <summary>
    /// Holds no state of its own apart from the LoadFromHDM event. Every database handle comes from
    /// ConnControl, and each method creates and disposes its own commands.
    /// </summary>
    public static class Synchronization
    {
       /// <summary>
       /// Raised with a null sender and null arguments, and only at the end of a
       /// SendDataFromHDMtoHDC run in which every table and every event was copied. Because it is
       /// static, subscribers stay attached until they remove themselves.
       /// </summary>
       public static event EventHandler LoadFromHDM;
        /// <summary>
        /// Works only on the server database. It returns true when all passes finish and false only
        /// when a SqlException leaves the outer try. Failures inside a single event are logged and
        /// skipped, and any other exception type thrown outside the per-row try reaches the caller.
        /// </summary>
        public static bool ProcessEventsOnHDM()
        {
            try
            {
                System.Data.SqlClient.SqlConnection connExpress = ConnControl.ExpressConnection;

                System.Data.SqlClient.SqlCommand cmd = connExpress.CreateCommand();
                Logger.log2file("Syncronization", "ProcessEventsOnHDM", "Finding Duplicate Records, Build " + CommonLibrary.Release.VERSION_NUMBER);
                // Finds groups of pending (status 0) rows that share identity, type and date, and
                // returns the highest transaction_id of each group. The event types listed in NOT
                // IN are left out of this check, so repeated entries of those types on the same
                // day are all kept.
                cmd.CommandText = @"SELECT MAX(transaction_id), identity_id, event_type, event_date
                                         FROM [BH_EVENTS]  
                                        WHERE status = 0
                                          and event_type NOT IN (" + ((short)270);
            // Each appended value becomes one more literal in the NOT IN list. The short casts
            // only change how the constant is typed in C#; the text that reaches SQL is the plain
            // number.
            cmd.CommandText += @"
                                                                ," + ((short)130);
            cmd.CommandText += @"
                                                                ," + ((short)210);
            cmd.CommandText += @"
                                                                ," + ((short)231);
            cmd.CommandText += @"
                                                                ," + ((short)(9965));
            cmd.CommandText += @"
                                                                ," + ((short)185);
            cmd.CommandText += @"            
                                                                ," + ((short)230);

            // HAVING COUNT(*) > 1 keeps only groups that really hold duplicates. A table with no
            // duplicates therefore makes Fill return 0 and takes the else branch.
            cmd.CommandText += @")
                                        GROUP BY identity_id, event_type, event_date
                                       HAVING COUNT(*) > 1";

                SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
                DataSet invalidCollectorEvents = new DataSet();
                // here checking if there is any internal dupicates
                if (dataAdapter.Fill(invalidCollectorEvents) > 0)
                {
                    Logger.log2file("Syncronization", "ProcessEventsOnHDM", invalidCollectorEvents.Tables[0].Rows.Count.ToString() + " duplicate records found");

                   
                    // Removes every pending row of the group except the one with the largest
                    // transaction_id. For example, if rows 10, 14 and 17 share sow, type and date,
                    // the select returns 17 and this delete removes 10 and 14. Rows already
                    // processed (status other than 0) are never touched, even when their key
                    // matches.
                    cmd.CommandText = @"DELETE FROM [BH_EVENTS] 
                                            WHERE transaction_id <> @transaction_id 
                                              and identity_id = @identity_id
                                              and event_type = @event_type
                                              and event_date = @event_date
                                              and status = 0";
                    // The four parameters are declared once and only their values change for each
                    // group. They stay attached to cmd for the rest of the method, and the later
                    // statements simply do not refer to them.
                    cmd.Parameters.Add("@transaction_id", SqlDbType.Int);
                    cmd.Parameters["@transaction_id"].Direction = ParameterDirection.Input;
                    cmd.Parameters.Add("@identity_id", SqlDbType.VarChar);
                    cmd.Parameters["@identity_id"].Direction = ParameterDirection.Input;
                    cmd.Parameters.Add("@event_type", SqlDbType.SmallInt);
                    cmd.Parameters["@event_type"].Direction = ParameterDirection.Input;
                    cmd.Parameters.Add("@event_date", SqlDbType.DateTime);
                    cmd.Parameters["@event_date"].Direction = ParameterDirection.Input;

                    foreach (DataRow r in invalidCollectorEvents.Tables[0].Rows)
                    {
                        // The casts assume the columns are int, smallint and datetime. Column 0
                        // here is the MAX(transaction_id) of the group, which is the row to keep.
                        cmd.Parameters["@transaction_id"].Value = (int)r[0];
                        cmd.Parameters["@identity_id"].Value = r[1];
                        cmd.Parameters["@event_type"].Value = (short)r[2];
                        cmd.Parameters["@event_date"].Value = (DateTime)r[3];

                        cmd.ExecuteNonQuery();

                        Logger.log2file("Syncronization", "ProcessEventsOnHDM", "duplicate deleted #" + r[0]);


                    }
                }
                else
                {
                    Logger.log2file("Syncronization", "ProcessEventsOnHDM", "No Duplicate Records found");

                }
                // Starting at 1 forces the first pass to run. Each pass counts only the rows it
                // changed, so the loop ends on the first pass that changes nothing. Rows that
                // throw keep their flags and are retried on every pass that some other row still
                // changes. If every remaining row fails in one pass, the loop ends.
                int total = 1;
                while (total > 0)
                {
                    total = 0;

                    cmd.CommandType = CommandType.Text;
                    // Selects pending rows plus any row flagged is_updated; the two is_updated
                    // terms together cover is_updated = 1 whatever is_deleted holds. The ordering
                    // groups events by sex and animal and applies each animal's events by date,
                    // type and id, so earlier events are saved before later ones.
                    cmd.CommandText =
                    @"SELECT transaction_id
                                            , identity_id
                                            , event_type
                                            , xml_event_fields
                                            , status
                                            , is_deleted
                                            , is_updated 
                                         FROM [BH_EVENTS]
                                        WHERE status = 0 OR (is_deleted = 1 AND is_updated = 1) or (is_updated=1 AND is_deleted=0)
                                        ORDER BY is_female, identity_id, event_date, event_type, transaction_id";
                    dataAdapter = new SqlDataAdapter(cmd);
                    DataTable eventsOnHDM = new DataTable();

                    dataAdapter.Fill(eventsOnHDM);
                    Logger.log2file("Syncronization", "ProcessEventsOnHDM", "Total Transactions to process " + eventsOnHDM.Rows.Count.ToString());

                    foreach (DataRow r in eventsOnHDM.Rows)
                    {
                        // event_type goes through Convert.ToInt32 before the enum cast. A value
                        // with no matching EventCode member is still cast and only fails later,
                        // inside GetBusinessObject.
                        CommonLibrary.Enumerations.EventCode eventCode = (Enumerations.EventCode)(Convert.ToInt32(r[2]));
                        int transaction_id = (int)r[0];
                        string identityKey = (string)r[1];

                        // These casts run outside the per-row try. A null in is_deleted,
                        // is_updated or status throws InvalidCastException, which is not a
                        // SqlException, so it leaves ProcessEventsOnHDM and no further rows are
                        // processed.
                        bool isDeleted = (bool)r[5];
                        bool isUpdated = (bool)r[6];
                        byte status = (byte)r[4];

                        try
                        {
                            // Rows already past status 1 and flagged both deleted and updated are
                            // not replayed. Instead the sow's header and production summary are
                            // recomputed from what is now stored. A status 0 row with the same
                            // flags goes to the else branch and is deleted through its business
                            // object.
                            if (status >= 2 && isDeleted  == true && isUpdated == true)
                            {
                              
                                // sow1's header is refreshed and written first. sow1 is then
                                // passed as the second argument to UpdateProductionSummary,
                                // together with sow2, which is built with the extra constructor
                                // flags and refreshed, and the event code as a short.
                                Sow sow1 = new Sow(PigDB.GetPrimaryIdentity(identityKey, "HDR_SOWS"));
                                sow1.RefreshHeaderDetails();
                                SowDB.UpdateHeaderDetails(sow1);
                                Sow sow2 = new Sow(PigDB.GetPrimaryIdentity(identityKey, "HDR_SOWS"), false, true);

                                sow2.RefreshSowDetails();
                                SowDB.UpdateProductionSummary(sow2, sow1, true, Convert.ToInt16(eventCode));


                                // Only is_updated is cleared. That is enough to drop the row from
                                // the next pass's select, because its status is 2 or more and
                                // is_updated is now 0. The total++ forces another pass.
                                cmd.CommandText = @"UPDATE [BH_EVENTS]
                                                 SET is_updated = 0 
                                               WHERE transaction_id = " + transaction_id;

                                cmd.ExecuteNonQuery();
                                total++;

                            }
                            else
                            {
                                bool success = false;
                                // Builds the business object for this event from its code and
                                // transaction id. If it carries a Pig, that Pig gets the object's
                                // Identity and the row's raw identity key before Save or Delete
                                // uses it.
                                boBase currentBO = boBase.GetBusinessObject(eventCode, transaction_id);

                                if (currentBO.Pig != null)
                                {
                                    currentBO.Pig.Identity = currentBO.Identity;
                                    currentBO.Pig.IdentityKey = identityKey;
                                }

                                // A deleted row counts as done only when Delete returns true. A
                                // save counts as done whenever Save returns without throwing.
                                if (isDeleted) success  = currentBO.Delete();
                                else
                                {
                                    currentBO.Save();
                                    success = true;
                                }

                                if (success)
                                {
                                    // Status 1 with both flags cleared takes the row out of the
                                    // next pass's select. It also keeps the row from being removed
                                    // by the clean-up delete after the loop.
                                    cmd.CommandText = @"UPDATE [BH_EVENTS]
                                                 SET status = 1
                                                   , is_updated = 0 ,is_deleted =0 
                                               WHERE transaction_id = " + transaction_id;

                                    cmd.ExecuteNonQuery();
                                    total++;
                                }

                            }




                        }
                        catch(Exception ex)
                        {
                            // The message is read a second time through reflection on the
                            // exception's runtime type, and both copies go into the log. The row
                            // is left unchanged, so a later pass can retry it.
                            string msg = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                            Logger.log2file("Syncronization", "ProcessEventsOnHDM", "Exception trand #"+transaction_id+", message - " + ex.Message+" - "+msg, ex.StackTrace);   
                        }
                    }

                }

                // Runs once the loop has settled. It deletes every row still at status 0 (events
                // whose processing kept failing) and every status 1 row that still carries a flag,
                // so those rows are not kept for a later run.
                cmd.CommandText = @"DELETE FROM [BH_EVENTS]
                                               WHERE ((status = 0) or (status=1 and (is_updated=1 or is_deleted=1)))";
                cmd.ExecuteNonQuery();

                dataAdapter.Dispose();
                cmd.Dispose();





                dataAdapter.Dispose();
                
                // Returns true even when some events failed and were deleted by the clean-up
                // above; only the log records those failures.
                return true;

            }
            catch (SqlException)
            {
                return false;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Reads the hdm_transaction_id of every status 1 Compact row, asks the server which of
        /// those server rows are at status 2, and sets the matching Compact rows to status 2. Only
        /// rows that SendEventsFromHDCtoHDM has already given an hdm_transaction_id can match. Any
        /// failure is logged, shown in a message box and rethrown.
        /// </summary>
        public static void UpdateStatusOfEventsOnHDCSentInHTF()
        {
            Logger.log2file("Syncronization","UpdateStatusOfEventsOnHDCSentInHTF","Start");
            try
            {
                StringBuilder hdmTransactionIds = new StringBuilder(2000);
                System.Data.SqlServerCe.SqlCeConnection conn = ConnControl.Connection;
                System.Data.SqlServerCe.SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"SELECT hdm_transaction_id 
                                         FROM [BH_EVENTS]
                                        WHERE hdm_transaction_id IS NOT NULL
                                          and status = 1";
                cmd.CommandType = CommandType.Text;
                System.Data.SqlServerCe.SqlCeDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    hdmTransactionIds.Append(r[0].ToString());
                    hdmTransactionIds.Append(",");
                }
                r.Close();
                // Trimming removes the comma appended after the last id. No matching rows gives an
                // empty string, and then the server is not contacted at all.
                string ids = hdmTransactionIds.ToString().Trim(',');

                string hdcIds=string.Empty;
                 // Maximum chunk length in characters for each IN list sent to the server.
                 int standardLength = 1500;
                if (ids != "")
                {
                
                System.Data.SqlClient.SqlConnection serverconn = ConnControl.ExpressConnection;
                System.Data.SqlClient.SqlCommand servercmd = serverconn.CreateCommand();
                while (ids != "")
                {
                    // Text longer than 1515 characters is cut at the first comma at or after
                    // position 1500, so no id is split. An int id has at most ten digits, which
                    // guarantees a comma within the 15-character margin. For example, with 3000
                    // characters and the next comma at 1503, characters 0 to 1502 go now and the
                    // rest resumes at 1504.
                    if (ids.Length > standardLength+15)
                    {
                        // The server joins the transaction_id of every matching status 2 row into
                        // one comma-terminated string and returns it as the only result. Because
                        // the server transaction_id is what the Compact rows store as
                        // hdm_transaction_id, the returned ids can be used directly in the Compact
                        // update.
                        servercmd.CommandText = "DECLARE @idsSentToCare varchar(2000);SET @idsSentToCare='';SELECT @idsSentToCare=@idsSentToCare+CAST(transaction_id AS VARCHAR)+',' FROM BH_EVENTS WHERE status=2 and transaction_id in (" + ids.Substring(0, ids.IndexOf(',',standardLength)) + ");SELECT @idsSentToCare";
                        ids = ids.Substring(ids.IndexOf(',',standardLength)+1);
                    }
                    else 
                    {
                        servercmd.CommandText = "DECLARE @idsSentToCare varchar(2000);SET @idsSentToCare='';SELECT @idsSentToCare=@idsSentToCare+CAST(transaction_id AS VARCHAR)+',' FROM BH_EVENTS WHERE status=2 and transaction_id in (" + ids + ");SELECT @idsSentToCare";
                        ids = "";
                    }
                    Logger.log2file("Syncronization","UpdateStatusOfEventsOnHDCSentInHTF","Sent Ids "+servercmd.CommandText);
                    object objIds = servercmd.ExecuteScalar();
                    // Each chunk's result is appended after trimming the running text. For
                    // example, "5,9," first gives ",5,9,"; then "12," gives "5,9,12,". The stray
                    // leading and trailing commas are trimmed before use.
                    if (objIds != null && objIds.ToString() != "")
                        hdcIds = hdcIds.Trim(',') + "," + objIds.ToString();

                }

                if (hdcIds.Trim(',') != "")
                {
                    // Also clears both flags, so these rows no longer appear as edits for
                    // SendEventsFromHDCtoHDM to send.
                    cmd.CommandText = "UPDATE BH_EVENTS SET status=2,is_updated=0,is_deleted=0 WHERE hdm_transaction_id in (" + hdcIds.Trim(',') + ")";
                    cmd.ExecuteNonQuery();
                    Logger.log2file("Syncronization", "UpdateStatusOfEventsOnHDCSentInHTF", "Ids sent to care  " + hdcIds);
                }
                }
            }
            catch (SqlException sqlEx)
            {
                // Only SqlClient errors from the server arrive here; Compact errors are
                // SqlCeException and go to the general catch below. Rethrowing with throw sqlEx
                // restarts the stack trace at this method, so the original trace exists only in
                // the log.
                Logger.log2file("Syncronization", "UpdateStatusOfEventsOnHDCSentInHTF", "SQLException : " + sqlEx.Message,sqlEx.StackTrace );
                MessageBox.Show (sqlEx.Message);
                throw sqlEx;
            }
            catch (Exception ex)
            {
                string msg = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                Logger.log2file("Syncronization", "UpdateStatusOfEventsOnHDCSentInHTF", "Exception : " + ex.Message + " - " + msg, ex.StackTrace);
                MessageBox.Show(ex.Message);
                if (ex.InnerException != null)
                    MessageBox.Show(ex.InnerException.Message);
                throw ex;
                
            }

        }

        /// <summary>
        /// Reads pending, deleted or updated Compact rows through ConnControl.Connection and
        /// inserts or updates the matching server rows inside one server transaction. Compact-side
        /// writes go through ConnControl.ConnectionSynch and are not part of that transaction.
        /// </summary>
        public static void SendEventsFromHDCtoHDM()
        {
            int eventCount = 0;
            
            Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "SendEventsFromHDCtoHDM");

           
            System.Data.SqlServerCe.SqlCeConnection SSCEConnSync = ConnControl.ConnectionSynch;
            System.Data.SqlServerCe.SqlCeConnection connCe = ConnControl.Connection;

            System.Data.SqlServerCe.SqlCeCommand cmdCe = connCe.CreateCommand();

                  
            try
            {

                cmdCe.CommandType = CommandType.Text;
                // Column ordinals used below: 1 identity, 2 is_female, 3 event_date, 4 event_type,
                // 5 creation_date, 6 last_update_date, 7 xml, 8 is_deleted, 9 is_updated, 10
                // hdm_transaction_id, 11 status.
                cmdCe.CommandText = @"SELECT transaction_id
                                             , identity_id
                                             , is_female
                                             , event_date 
                                             , event_type
                                             , creation_date 
                                             , last_update_date
                                             , xml_event_fields
                                             , is_deleted
                                             , is_updated 
                                             , hdm_transaction_id
                                             , status
                                          FROM [BH_EVENTS]
                                         WHERE status = 0 OR is_deleted = 1 OR is_updated = 1";
                System.Data.SqlServerCe.SqlCeDataReader readerCE = cmdCe.ExecuteReader(CommandBehavior.SingleResult);



                System.Data.SqlClient.SqlConnection connSQL = ConnControl.ExpressConnection;
                System.Data.SqlServerCe.SqlCeCommand cmdCEWrite = SSCEConnSync.CreateCommand();
                cmdCEWrite.CommandType = CommandType.Text;
               
                System.Data.SqlClient.SqlCommand cmdSQL = connSQL.CreateCommand();
                cmdSQL.CommandType = CommandType.Text;
                try
                {

                    // Every server statement in the loop is bound to this transaction through
                    // cmdSQL.Transaction. A failure therefore undoes all server inserts and
                    // updates of this run together.
                    SqlTransaction tranSQL = connSQL.BeginTransaction();
                    SqlCeTransaction tranCE = null;

                    try
                    {
                        cmdSQL.Transaction = tranSQL;
                        tranCE = SSCEConnSync.BeginTransaction();
                        cmdCEWrite.Transaction = tranCE;

                        while (readerCE.Read())
                        {
                            eventCount++;
                            // A null hdm_transaction_id means the row has never reached the
                            // server, so it is inserted. Otherwise the existing server row with
                            // that id is archived and overwritten.
                            if (readerCE.IsDBNull(10))
                            {
                                cmdSQL.Parameters.Clear();
                                // Identity and XML are passed as parameters. The remaining values
                                // are written into the SQL text: is_female and the flags as 0 or
                                // 1, status forced to 0, event_date as yyyyMMdd with its time
                                // dropped, creation_date to milliseconds, and last_update_date as
                                // null when the Compact value is null.
                                cmdSQL.Parameters.AddWithValue("@identity_id", readerCE.GetSqlString(1).Value);
                                cmdSQL.Parameters.AddWithValue("@xml_event_fields", readerCE.GetSqlString(7).Value);
                                cmdSQL.CommandText = @"INSERT INTO [BH_EVENTS]
                                                          ( identity_id
                                                          , is_female
                                                          , status
                                                          , event_date
                                                          , event_type
                                                          , creation_date
                                                          , last_update_date
                                                          , xml_event_fields 
                                                          , is_deleted
                                                          , is_updated  
                                                          )  
                                                   VALUES ( @identity_id, " + Convert.ToByte(readerCE.GetSqlBoolean(2).Value)
                                                     + ", 0, '" + readerCE.GetSqlDateTime(3).Value.ToString("yyyyMMdd")
                                                     + "', " + readerCE.GetSqlInt16(4).Value
                                                     + ", '" + readerCE.GetSqlDateTime(5).Value.ToString("yyyy-MM-dd HH:mm:ss.fff")
                                                     + "', " + ((!(readerCE.IsDBNull(6))) ? "'" + readerCE.GetSqlDateTime(6).Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'" : "null")
                                                     + ", @xml_event_fields, " + Convert.ToByte(readerCE.GetSqlBoolean(8).Value)
                                                     + ", " + Convert.ToByte(readerCE.GetSqlBoolean(9).Value)
                                                     + @")
                                                   SELECT SCOPE_IDENTITY()";

                                // SCOPE_IDENTITY() returns the new server transaction_id as a
                                // whole-number decimal, so ToString gives plain digits ready to
                                // embed in the Compact update.
                                object obj = cmdSQL.ExecuteScalar();



                                // Writing the server id back makes the next run take the update
                                // branch for this row instead of inserting it again. This write
                                // is made in a Compact transaction that is rolled back together
                                // with the server transaction.
                                cmdCEWrite.CommandText = @"UPDATE [BH_EVENTS] 
                                                          SET hdm_transaction_id = " + obj.ToString() + @"
                                                        WHERE transaction_id = " + readerCE.GetSqlInt32(0).Value;

                                cmdCEWrite.ExecuteNonQuery();
                            }
                            else
                            {
                                // Copies the server row's current contents into BH_ORIG_EVENTS
                                // before it is overwritten. SELECT * requires the two tables to
                                // have the same columns in the same order. EmptyOldTransTable
                                // empties this table again.
                                cmdSQL.CommandText = @" INSERT INTO [BH_ORIG_EVENTS] 
                                                            SELECT * FROM [BH_EVENTS]
                                                            WHERE transaction_id = " + readerCE.GetSqlInt32(10).Value;
                                LogBL.log2file("Synchronization", "SendEventsFromHDCtoHDM (query)", cmdSQL.CommandText);
                                cmdSQL.ExecuteNonQuery();

                                cmdSQL.Parameters.Clear();
                                cmdSQL.Parameters.AddWithValue("@xml_event_fields", readerCE.GetSqlString(7).Value);
                                // Overwrites date, type, last update, XML and both flags. Status
                                // and creation_date on the server row keep their existing values.
                                cmdSQL.CommandText = @" UPDATE [BH_EVENTS]
                                                            SET event_date = '" + readerCE.GetSqlDateTime(3).Value.ToString("yyyyMMdd")
                                                               + @"'
                                                               , event_type = " + readerCE.GetSqlInt16(4).Value
                                                               + @"
                                                               , last_update_date = " + ((!(readerCE.IsDBNull(6))) ? "'" + readerCE.GetSqlDateTime(6).Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'" : "null")
                                                               + @"
                                                               , xml_event_fields = @xml_event_fields"
                                                               + @"
                                                               , is_deleted = " + Convert.ToByte( readerCE.GetSqlBoolean(8).Value)
                                                               + @"
                                                               , is_updated = " + Convert.ToByte (readerCE.GetSqlBoolean(9).Value)
                                                               + @"
                                                           WHERE transaction_id = " + readerCE.GetSqlInt32(10).Value;
                                cmdSQL.ExecuteNonQuery ();

                                // A Compact status of 3 is recorded on the server row as status 4.
                                // SendDataFromHDMtoHDC later treats status 4 rows specially when
                                // it copies events back.
                                if (readerCE.GetSqlByte(11).ToSqlInt32() == 3)
                                {
                                    cmdSQL.CommandText = @"UPDATE [BH_EVENTS]
                                                              SET status=4
                                                              WHERE transaction_id = " + readerCE.GetSqlInt32(10).Value;

                                    cmdSQL.ExecuteNonQuery();
                                }
                            }
                        }
                        // Counts every Compact row read, both inserts and updates.
                        Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "Total transactions sent to HDM " + eventCount.ToString());

                        // Removes deleted Compact rows of the listed event types once they are at
                        // status 2 or 3. It runs in the Compact transaction, so a failure before
                        // the commits undoes these deletions.
                        cmdCEWrite.CommandText = @"DELETE FROM [BH_EVENTS]    
                                 WHERE (status = 2 or status=3) and is_deleted=1
                                   and event_type IN (270,298,300,295)";

                        int deleted = cmdCEWrite.ExecuteNonQuery();
                        tranSQL.Commit();
                        tranCE.Commit();
                        Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "Past events deldted #" + deleted.ToString());
                    }
                    catch (Exception ex)
                    {
                        // The rollbacks revert the server changes and the hdm_transaction_id values
                        // and deletions written to the Compact database in this run.
                        if (tranCE != null) tranCE.Rollback();
                        tranSQL.Rollback();
                        string msg = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                        Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "Inner Sql Exception : "+msg, ex.StackTrace);
                        MessageBox.Show(ex.Message.ToString(), "DataToSyncStart(1)", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        // The rethrown exception is caught by the catch just below, which logs it
                        // and does not rethrow. The caller therefore never sees failures from
                        // inside the transaction, only the message box shown here.
                        throw ex;
                    }
                    finally
                    {
                        if (tranSQL != null) tranSQL.Dispose();
                        if (tranCE != null) tranCE.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Also handles a failure of BeginTransaction. It logs and swallows the
                    // exception, so SendEventsFromHDCtoHDM returns normally.
                    string msg = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                    Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "outer Sql Exception : " + msg, ex.StackTrace);
                }

                finally
                {
                    // Closing the reader here frees the Compact connection for later commands on
                    // every path through the inner blocks.
                    readerCE.Close();
                    cmdCEWrite.Dispose();
                    cmdSQL.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Reached only by failures before the inner try, such as the Compact select or
                // command creation. These are shown in a message box and rethrown to the caller.
                string msg = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                Logger.log2file("Syncronization", "SendEventsFromHDCtoHDM", "DataToSyncStart Exception : " + ex.Message + " - " + msg, ex.StackTrace);
                MessageBox.Show(ex.Message.ToString(), "DataToSyncStart(2)", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                throw ex;
            }
            finally
            {
                cmdCe.Dispose();


            }
        }

        /// <summary>
        /// Compares the FARM row on the server with the FARM row in the Compact database. When the
        /// Compact guid is null or empty it compares hsf_count; otherwise it compares the guids.
        /// For example, an empty Compact guid with counts 7 and 8 gives true, while equal non-empty
        /// guids give false even if the counts differ.
        /// </summary>
        public static bool HasHsfBeenImportedOnHDM()
        {
            bool hsfHasBeenUpdated = false;
            // The log text resolves this machine's first DNS address. If name resolution fails or
            // returns no address, this line throws before any comparison is made.
            Logger.log2file("Syncronization", "HasHsfBeenImportedOnHDM", "Checking if new HSF has been exported" + System.Net.Dns.GetHostEntry(Dns.GetHostName()).AddressList[0]);

            System.Data.SqlClient.SqlConnection connExpress;

            connExpress = ConnControl.ExpressConnection;

            System.Data.SqlClient.SqlCommand cmdExpress = connExpress.CreateCommand();

            int totalHSFInDTS = 0;
            Guid farmGUIDInDTS = Guid.Empty;

            cmdExpress.CommandText = @"SELECT hsf_count,hsf_count_guid FROM FARM";
            cmdExpress.CommandType = CommandType.Text;
            SqlDataReader readerDTS = cmdExpress.ExecuteReader();

            // Only the first FARM row is read. A missing row leaves count 0 and an empty guid, and
            // a null hsf_count would throw on GetInt32.
            if (readerDTS.Read())
            {
                farmGUIDInDTS = readerDTS.IsDBNull(1) ? Guid.Empty : readerDTS.GetGuid(1);
                totalHSFInDTS = readerDTS.GetInt32(0);
            }
            readerDTS.Close();
            cmdExpress.Dispose();


            System.Data.SqlServerCe.SqlCeConnection connCe = ConnControl.ConnectionSynch;
            System.Data.SqlServerCe.SqlCeCommand cmdCe = connCe.CreateCommand();
            cmdCe.CommandType = CommandType.Text;

            int totalHSFInHDM = 0;
            Guid farmGUIDInHDM = Guid.Empty;

            cmdCe.CommandText = @"SELECT hsf_count,hsf_count_guid FROM FARM";
            cmdCe.CommandType = CommandType.Text;
            System.Data.SqlServerCe.SqlCeDataReader cer = cmdCe.ExecuteReader();

            if (cer.Read())
            {
                farmGUIDInHDM = cer.IsDBNull(1) ? Guid.Empty : cer.GetGuid(1);
                totalHSFInHDM = cer.GetInt32(0);
            }
            cer.Close();
            cmdCe.Dispose();
            
            
            // If farmGUID is null it is "OldHSF"
 
            hsfHasBeenUpdated = (farmGUIDInHDM == Guid.Empty) ?   ( totalHSFInDTS != totalHSFInHDM ): (farmGUIDInHDM != farmGUIDInDTS);

			if (hsfHasBeenUpdated)
			{
				// The value pairs labelled HDM come from the server and those labelled HDC come
				// from the Compact database.
				Logger.log2file("Syncronization", "HasHsfBeenImportedOnHDM", "New HSF HDM("+totalHSFInDTS+","+farmGUIDInDTS+") HDC("+totalHSFInHDM+","+farmGUIDInHDM+")");
			}
			else
			{
                Logger.log2file("Syncronization", "HasHsfBeenImportedOnHDM", "HSF is same (" + totalHSFInHDM + "," + farmGUIDInDTS + ")");
			}
            return hsfHasBeenUpdated;
        }
        /// <summary>
        /// Reloads the Compact database from the server. It clears the Compact animal and header
        /// data, copies ten tables in a fixed order where each copy runs only if the previous one
        /// succeeded, and then copies BH_EVENTS and builds CURRENT_EVENTS. A failed table copy
        /// clears the Compact data again. Full success raises LoadFromHDM.
        /// </summary>
        public static void  SendDataFromHDMtoHDC()
        {
            System.Data.SqlClient.SqlConnection connExpress = ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmdExpress = connExpress.CreateCommand();
            cmdExpress.CommandType = CommandType.Text;

            System.Data.SqlServerCe.SqlCeConnection connCe = ConnControl.ConnectionSynch;
            System.Data.SqlServerCe.SqlCeCommand cmdCe = connCe.CreateCommand();
            cmdCe.CommandType = CommandType.Text;
            
            Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "start");
            // The check runs before anything is cleared or copied, so it compares against the
            // Compact FARM row as it stood before this sync.
            bool hasHsfBeenUpdated = HasHsfBeenImportedOnHDM();

            Database.ClearAnimalDataFromHDCDatabase(hasHsfBeenUpdated);

            Database.ClearHeaderDataFromHDCDatabase();


            try
            {
                // Once a copy returns false, every later table, including BH_EVENTS, is skipped.
                // The clean-up near the end then runs.
                bool sentSuccessfully = true;

                if (sentSuccessfully) sentSuccessfully = SendTableData(cmdCe, cmdExpress, "FARM");
                if (sentSuccessfully) 
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to FARM");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "PRODUCTION_SUMMARY");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to PRODUCTION_SUMMARY");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "HDR_SOWS");
                }
                if (sentSuccessfully) 
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to HDR_SOWS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "HDR_SEMEN_BATCHES");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to HDR_SEMEN_BATCHES");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "HDR_BOARS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to HDR_BOARS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "HDR_BOAR_GROUPS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to HDR_BOAR_GROUPS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "COMMON_LOOKUPS");

                }

                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to COMMON_LOOKUPS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "LOCATIONS");
                }

                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to LOCATIONS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "SUPERVISORS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to SUPERVISORS");
                    sentSuccessfully = SendTableData(cmdCe, cmdExpress, "DATA_ENTRY_ITEMS");
                }
                if (sentSuccessfully) Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sent data to DATA_ENTRY_ITEMS");

                if (sentSuccessfully)
                {
                    Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sending data to BH_EVENTS");
                    // New farm data means every server event is copied as a new Compact row.
                    // Otherwise status 3 rows are left out, and status 4 rows only update Compact
                    // rows that already exist.
                    bool sharedDb = hasHsfBeenUpdated; // BH_EVENTS

                    cmdExpress.CommandText = @"SELECT transaction_id
                                                , identity_id
                                                , is_female
                                                , event_date
                                                , event_type
                                                , status
                                                , is_deleted
                                                , is_updated
                                                , creation_date
                                                , last_update_date
                                                , xml_event_fields 
                                             FROM [BH_EVENTS]";
                    // The status = 4 term adds nothing beyond status <> 3, so this filter drops
                    // only status 3 rows.
                    if (!sharedDb)
                        cmdExpress.CommandText += " WHERE status <> 3 or (status = 4)";
                    cmdExpress.CommandType = CommandType.Text;
                    SqlDataReader sqlDataReader = cmdExpress.ExecuteReader();

                    // cmdCe is reused: the BH_EVENTS result set is opened first as a table-direct
                    // insert target, then the command text is switched to open an updatable result
                    // set on CURRENT_EVENTS.
                    cmdCe.CommandText = "BH_EVENTS";
                    cmdCe.CommandType = CommandType.TableDirect;
                    SqlCeResultSet cerRs = cmdCe.ExecuteResultSet(ResultSetOptions.Updatable);

                    cmdCe.CommandText = "select transaction_id , primary_identity , event_type, event_date, creation_date, last_update_date , is_female, identity_id from CURRENT_EVENTS";
                    cmdCe.CommandType = CommandType.Text;
                    SqlCeResultSet currentEventsrs = cmdCe.ExecuteResultSet(ResultSetOptions.Updatable);

                    try
                    {
                        while (sqlDataReader.Read())
                        {
                            // Without new farm data, status 4 rows skip the insert and go to the
                            // else branch. There only the XML of the Compact row whose
                            // hdm_transaction_id equals the server transaction_id is refreshed.
                            if (sharedDb || sqlDataReader.GetValue(5).ToString() != "4")
                            {
                                // Ordinal 0 is never set. Ordinals 1 to 11 take the eleven
                                // selected server columns in order, so the Compact BH_EVENTS
                                // column order must follow this select list.
                                SqlCeUpdatableRecord rec = cerRs.CreateRecord();
                                rec.SetValue(1, sqlDataReader.GetValue(0));
                                rec.SetValue(2, sqlDataReader.GetValue(1));
                                rec.SetValue(3, sqlDataReader.GetValue(2));
                                rec.SetValue(4, sqlDataReader.GetValue(3));
                                rec.SetValue(5, sqlDataReader.GetValue(4));
                                rec.SetValue(6, sqlDataReader.GetValue(5));
                                rec.SetValue(7, sqlDataReader.GetValue(6));
                                rec.SetValue(8, sqlDataReader.GetValue(7));
                                rec.SetValue(9, sqlDataReader.GetValue(8));
                                rec.SetValue(10, sqlDataReader.GetValue(9));
                                rec.SetValue(11, sqlDataReader.GetValue(10));


                                cerRs.Insert(rec);

                                // Only server rows at status 0 or 1, and not of event type 9965,
                                // also get a CURRENT_EVENTS row. Both checks compare the string
                                // form of the value.
                                if ((sqlDataReader.GetValue(5).ToString() == "0" || sqlDataReader.GetValue(5).ToString() == "1")
                                     && sqlDataReader.GetValue(4).ToString() != 9965.ToString())
                                {
                                    string identityKey = "";
                                    string scopeIdentity = "";
                                    cmdCe.Parameters.Clear();
                                    // @@identity reads the identity generated by the Insert just
                                    // made on this Compact connection. That value becomes the
                                    // CURRENT_EVENTS transaction_id, linking the two rows.
                                    cmdCe.CommandText = "select @@identity as Event_ID";
                                    scopeIdentity = cmdCe.ExecuteScalar().ToString();

                                    cmdCe.Parameters.AddWithValue("@identity_id", sqlDataReader.GetValue(1).ToString());
                                    // Females are looked up in HDR_SOWS. Everything else is looked
                                    // up in the union of boars, semen batches and boar groups, and
                                    // ExecuteScalar takes the first primary_identity found.
                                    if (Convert.ToBoolean(sqlDataReader.GetValue(2)))
                                    {
                                        cmdCe.CommandText = "select primary_identity from HDR_SOWS where identity_id=@identity_id";
                                    }
                                    else
                                    {
                                        cmdCe.CommandText = @"select primary_identity from HDR_BOARS where identity_id=@identity_id
                                            union
                                            select primary_identity from HDR_SEMEN_BATCHES where identity_id=@identity_id
                                            union
                                            select primary_identity from HDR_BOAR_GROUPS where identity_id=@identity_id
                                           ";
                                    }
                                    identityKey = cmdCe.ExecuteScalar() as string;
                                    // No matching header row, or a non-string result turned into
                                    // null by the as-cast, means no CURRENT_EVENTS row is written,
                                    // while the BH_EVENTS row already inserted is kept.
                                    if (!string.IsNullOrEmpty(identityKey))
                                    {
                                        rec = currentEventsrs.CreateRecord();
                                        // Ordinals follow the CURRENT_EVENTS select list: id,
                                        // primary identity, type, date, creation, last update,
                                        // is_female, identity_id.
                                        rec.SetValue(0, scopeIdentity);
                                        rec.SetValue(1, identityKey);
                                        rec.SetValue(2, sqlDataReader.GetValue(4));
                                        rec.SetValue(3, sqlDataReader.GetValue(3));
                                        rec.SetValue(4, sqlDataReader.GetValue(8));
                                        rec.SetValue(5, sqlDataReader.GetValue(9));
                                        rec.SetValue(6, sqlDataReader.GetValue(2));
                                        rec.SetValue(7, sqlDataReader.GetValue(1));
                                        currentEventsrs.Insert(rec);
                                    }

                                }

                            }
                            else
                            {
                                cmdCe.Parameters.Clear();
                                cmdCe.Parameters.AddWithValue("@xml_event_fields", sqlDataReader.GetValue(10).ToString());
                                // Also clears is_updated, so the refreshed Compact row is not sent
                                // back as an edit by SendEventsFromHDCtoHDM.
                                cmdCe.CommandText = "update BH_EVENTS"
                                                    + " set xml_event_fields=@xml_event_fields"
                                                    + @",is_updated=0
                                                    where hdm_transaction_id = " + sqlDataReader.GetValue(0).ToString(); 
                                 cmdCe.ExecuteNonQuery();
                            }
                        }
                        Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sending data to BH_EVENTS complete(hsf) "+hasHsfBeenUpdated.ToString());
                    }
                    catch (Exception sqlex)
                    {
                        string msg = sqlex.GetType().GetProperty("Message").GetValue(sqlex, null).ToString();
                        Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sending events Exception : " + sqlex.Message + " - " + msg, sqlex.StackTrace);   
                        // Rethrowing means the clean-up on the !sentSuccessfully check is not
                        // reached for this failure. The outer catch logs and rethrows again, and
                        // rows inserted before the failure stay in the Compact tables.
                        sentSuccessfully = false;
                        MessageBox.Show("Sync to HH failed (BH_EVENTS): ", sqlex.Message.ToString ());
                        throw  sqlex;
                    }
                    finally
                    {
                        sqlDataReader.Close();
                        cerRs.Close();
                        currentEventsrs.Close();

                    }
                }
                // Reached when one of the SendTableData calls returned false. The Compact tables
                // are cleared again, so a half-finished reload is not kept.
                if (!sentSuccessfully)
                {
                    Database.ClearHeaderDataFromHDCDatabase();
                    Database.ClearAnimalDataFromHDCDatabase(hasHsfBeenUpdated);
                }
                
                if (sentSuccessfully && LoadFromHDM != null)
                    LoadFromHDM (null, null);
            }
            catch (Exception er)
            {
                string msg = er.GetType().GetProperty("Message").GetValue(er, null).ToString();
                Logger.log2file("Syncronization", "SendDataFromHDMtoHDC", "sending data to failed : " + er.Message + " - " + msg, er.StackTrace);   
                throw er;
            }
            finally
            {
                cmdExpress.Dispose();
                cmdCe.Dispose();

            }
        }

        /// <summary>
        /// Copies the same ten reference tables from the Compact database to the server in the same
        /// order and with the same stop-on-first-failure chain. Argument order selects the
        /// SendTableData overload: the SqlCommand comes first here. Server tables are not cleared
        /// first, and events are not copied.
        /// </summary>
        public static void  SendDataFromHDCtoHDM()
        {
            System.Data.SqlClient.SqlConnection connExpress = ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmdExpress = connExpress.CreateCommand();
            cmdExpress.CommandType = CommandType.Text;

            System.Data.SqlServerCe.SqlCeConnection connCe = ConnControl.ConnectionSynch;
            System.Data.SqlServerCe.SqlCeCommand cmdCe = connCe.CreateCommand();
            cmdCe.CommandType = CommandType.Text;
            
            Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "start"); 

            try
            {
                bool sentSuccessfully = true;

                if (sentSuccessfully)
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "FARM");
                if (sentSuccessfully) 
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to FARM");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "PRODUCTION_SUMMARY");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to PRODUCTION_SUMMARY");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "HDR_SOWS");
                }
                if (sentSuccessfully) 
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to HDR_SOWS");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "HDR_SEMEN_BATCHES");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to HDR_SEMEN_BATCHES");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "HDR_BOARS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to HDR_BOARS");
                        sentSuccessfully = SendTableData(cmdExpress, cmdCe, "HDR_BOAR_GROUPS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to HDR_BOAR_GROUPS");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "COMMON_LOOKUPS");

                }

                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to COMMON_LOOKUPS");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "LOCATIONS");
                }

                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to LOCATIONS");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "SUPERVISORS");
                }
                if (sentSuccessfully)
                    
                {
                    Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to SUPERVISORS");
                    sentSuccessfully = SendTableData(cmdExpress, cmdCe, "DATA_ENTRY_ITEMS");
                }
                if (sentSuccessfully) Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sent data to DATA_ENTRY_ITEMS");

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message + " " +er.StackTrace);
                string msg = er.GetType().GetProperty("Message").GetValue(er, null).ToString();
                Logger.log2file("Syncronization", "SendDataFromHDCtoHDM", "sending data to failed : " + er.Message + " - " + msg, er.StackTrace);   
                throw er;
            }
            finally
            {
                cmdExpress.Dispose();
                cmdCe.Dispose();

            }
        }


        /// <summary>
        /// Server-to-Compact copy. It reads the whole server table and inserts each row into the
        /// Compact table by ordinal, so both tables must list their columns in the same order.
        /// Inserts are not in a transaction, so rows written before a failure stay. A failure is
        /// logged and shown, and false is returned.
        /// </summary>
        private static bool SendTableData(SqlCeCommand cmd, SqlCommand sqlCmd, string tableName)
        {
            sqlCmd.CommandText = "SELECT * FROM " + tableName;
            sqlCmd.CommandType = CommandType.Text;

            SqlDataReader readerSQL = sqlCmd.ExecuteReader();

            cmd.CommandText = tableName;
            cmd.CommandType = CommandType.TableDirect;
            SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable);
            try
            {
                while (readerSQL.Read())
                {
                    SqlCeUpdatableRecord rec = rs.CreateRecord();

                    // Server column i is written to Compact ordinal i. A server table with more
                    // columns than the Compact table makes SetValue throw, which is caught and
                    // returns false.
                    for (int i = 0; i < readerSQL.FieldCount; i++) rec.SetValue(i, readerSQL.GetValue(i));

                    rs.Insert(rec);
                }

                return true;
            }
            catch (Exception exsqlconnection)
            {
                string msg = exsqlconnection.GetType().GetProperty("Message").GetValue(exsqlconnection, null).ToString();
                Logger.log2file("Syncronization", "SendTableData", "Exception " + tableName + " Message : " + exsqlconnection.Message + " - " + msg, exsqlconnection.StackTrace);   
                MessageBox.Show("Sync to HH failed (" + tableName + "): ", exsqlconnection.Message.ToString());
                return false;
            }
            finally
            {
                rs.Close();
                readerSQL.Close();

            }
        }
        /// <summary>
        /// Compact-to-server copy. Filling the DataSet loads the whole server table, which provides
        /// the column layout. Every Compact row is then appended as a new DataRow. Existing server
        /// rows stay Unchanged after Fill, so only the appended rows are in the Added state when
        /// Update is called.
        /// </summary>
        private static bool SendTableData(SqlCommand sqlCmd, SqlCeCommand cmd, string tableName)
        {
            sqlCmd.CommandText = "select * from " + tableName;
            sqlCmd.CommandType = CommandType.Text;

            SqlDataAdapter da = new SqlDataAdapter(sqlCmd);
            SqlCommandBuilder builder = new SqlCommandBuilder(da);
            DataSet tableData = new DataSet();
            da.Fill(tableData);

            cmd.CommandText = tableName;
            cmd.CommandType = CommandType.TableDirect;
            SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable);
            try
            {
                while (rs.Read())
                {
                    DataRow dr = tableData.Tables[0].NewRow();

                    // Copies by ordinal, so the Compact column order must match the server table.
                    // Existing server rows are kept, and each Compact row is added alongside them.
                    for (int i = 0; i < rs.FieldCount; i++)
                    {
                        dr[i] = rs.GetValue(i);
                    }

                    tableData.Tables[0].Rows.Add(dr);

                }

                da.Update(tableData);
                return true;
            }
            catch (Exception exsqlconnection)
            {
                string msg = exsqlconnection.GetType().GetProperty("Message").GetValue(exsqlconnection, null).ToString();
                Logger.log2file("Syncronization", "SendTableData", "Exception " + tableName + "Message : " + exsqlconnection.Message + " - " + msg, exsqlconnection.StackTrace);   
                MessageBox.Show("Sync to HH failed (" + tableName + "): ", exsqlconnection.Message.ToString());
                return false;
            }
            finally
            {
                rs.Close();
            }

        }

        /// <summary>
        /// Deletes every row of BH_ORIG_EVENTS on the server, the table where
        /// SendEventsFromHDCtoHDM archives server rows before overwriting them, and logs how many
        /// rows were removed.
        /// </summary>
        public static void  EmptyOldTransTable()
        {
            Logger.log2file("Syncronization", "EmptyOldTransTable", "deleting all old transactions");
            System.Data.SqlClient.SqlConnection conn = ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmdDTS = conn.CreateCommand();
            cmdDTS.CommandType = CommandType.Text;
            cmdDTS.CommandText = "DELETE FROM BH_ORIG_EVENTS";
            int deleted = cmdDTS.ExecuteNonQuery();  
            Logger.log2file("Syncronization", "EmptyOldTransTable", "# " + deleted + " deleted");
            cmdDTS.Dispose();   
        }
    }
}
