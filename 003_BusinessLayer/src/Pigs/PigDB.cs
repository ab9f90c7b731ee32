/*
 * Reads animal records for the event classes. One method maps a stored identity key to its display
 * identity in a given header table. The other loads an animal's event history into a DataTable.
 * Both choose the connection from Database.isPC: the Express connection on a PC and the Compact
 * connection otherwise. The command, and in ReadEvents the adapter, must match that choice. The
 * history query decides which events appear from the pig's sex, whether it was a sow before, and
 * whether past events are wanted.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer.Pigs
{
    internal static class PigDB
    {
        /// <summary>
        /// Returns the primary_identity of the row whose identity_id equals idKey, or an empty
        /// string when no row matches. MatingNaturalAI.LoadEventXml calls it on several tables in
        /// turn and treats the empty result as not found. The table name goes into the SQL text
        /// inside brackets, so it must be a known table name; the key itself is passed as a
        /// parameter.
        /// </summary>
        internal static string GetPrimaryIdentity(string idKey,string tableName)
        {
            IDbCommand command;
            if(Database.isPC)
                command = ConnControl.ExpressConnection.CreateCommand();
            else
                command = ConnControl.Connection.CreateCommand();

			command.CommandType = CommandType.Text;
            command.CommandText = @"SELECT primary_identity
                                  FROM [" + tableName + @"]
                                 WHERE identity_id = @identityId";
            IDbDataParameter idParam = command.CreateParameter();
            idParam.ParameterName = "@identityId";
            // A null key is sent as an empty string rather than as a database null.
            idParam.Value = idKey ?? "";
            command.Parameters.Add(idParam);

            object val = command.ExecuteScalar();
            command.Dispose();
            // ExecuteScalar gives null when no row is found; a database NULL comes back as DBNull,
            // whose ToString also gives an empty string.
            if (val == null)
                return "";
            else return val.ToString();
            
        }

        /// <summary>
        /// Builds one of two queries and returns the matching event rows ordered by event date, or
        /// null if anything fails. The parity_display, event, detail, eventdate, parity and cycle
        /// columns are selected as empty text, so the table already has them.
        /// </summary>
        internal static DataTable ReadEvents(Pig pig)
        {
			IDbConnection conn;
			if (Database.isPC)
				conn = ConnControl.ExpressConnection;
			else
				conn = ConnControl.Connection;
			
			IDbCommand command = conn.CreateCommand();

            try
            {
                command.CommandType = CommandType.Text;
                // When IsSowBefore is false, events are read directly from BH_EVENTS.
                if (!pig.IsSowBefore)
                {
                    command.CommandText = @"SELECT event_date
                                     , event_type
                                     , transaction_id
                                     , xml_event_fields
                                     , '' as parity_display
                                     , '' as event
                                     , '' as detail
                                     , '' as eventdate
                                     , '' as parity
                                     , '' as cycle
                                     , status
                                  FROM [BH_EVENTS]
                                 WHERE identity_id = @identityId
                                  and identity_id <> ''"
                    ;
                    // Off the PC, deleted rows are simply dropped. On the PC, statuses 0 and 1 are
                    // always kept and statuses 2 and 3 only when not deleted. With IncludePast,
                    // deleted 2 and 3 rows are also kept when they are marked updated.
                    if (!Database.isPC)
                        command.CommandText += " and is_deleted = 0";
                    else
                    {
                        if (!pig.IncludePast)
                            command.CommandText += " and (status in (0,1) or (status in (2,3) and is_deleted=0))";
                        else
                            command.CommandText += " and (status in (0,1) or ( (status in (2,3) and is_deleted=0) or (status in (2,3) and is_deleted=1 and is_updated=1) ))";
                    }

                    // Only events stored for the same sex are read: 1 for a Sow object and 0 for
                    // any other pig.
                    command.CommandText += "  and is_female = " + (pig is Sow ? "1" : "0") + " ORDER BY event_date";
                }
                else
                {
                    // Otherwise each event is left-joined to BH_ORIG_EVENTS by transaction id.
                    // When a matching original row exists, its xml_event_fields replace the
                    // current ones. ISNULL turns a missing match into 0, which selects the current
                    // fields.
                    command.CommandText = @"SELECT new.event_date
                                     , new.event_type
                                     , new.transaction_id
                                     , CASE WHEN ISNULL(old.transaction_id,0)=0 THEN new.xml_event_fields ELSE old.xml_event_fields END AS xml_event_fields
                                     , '' as parity_display
                                     , '' as event
                                     , '' as detail
                                     , '' as eventdate
                                     , '' as parity
                                     , '' as cycle
                                     , new.status
                                  FROM [BH_EVENTS] new
                                  LEFT JOIN   [BH_ORIG_EVENTS] old
                                   ON new.transaction_id=old.transaction_id 
                                 WHERE new.identity_id = @identityId
                                   and new.identity_id <> ''";
                    // Applies the same deletion and status filter as above to the current event
                    // rows.
                    if (!Database.isPC)
                        command.CommandText += " and new.is_deleted = 0";
                    else
                    {
                        if (!pig.IncludePast)
                            command.CommandText += " and (new.status in (0,1) or (new.status in (2,3) and new.is_deleted=0))";
                        else
                            command.CommandText += " and (new.status in (0,1) or ( (new.status in (2,3) and new.is_deleted=0) or (new.status in (2,3) and new.is_deleted=1 and new.is_updated=1) ))";
                    }

                    command.CommandText += "   and new.is_female = " + (pig is Sow ? "1" : "0") + " ORDER BY new.event_date";
                }
                IDbDataParameter idParam = command.CreateParameter();
                idParam.ParameterName = "@identityId";
                // Concatenating with an empty string turns a null IdentityKey into empty text,
                // which the identity_id <> '' condition then excludes.
                idParam.Value = "" + pig.IdentityKey;
                command.Parameters.Add(idParam);

                // The adapter type must match the command made from the chosen connection. A
                // mismatched cast throws inside the try and ends in a null result.
                DbDataAdapter da;
				if (Database.isPC)
					da = new SqlDataAdapter((SqlCommand)command);
				else
					da = new SqlCeDataAdapter((SqlCeCommand)command);
				DataTable table = new DataTable("Events");

				da.Fill(table);
                //set primarykey
                DataColumn[] pks = new DataColumn[1];
                // Column 2 is transaction_id, which becomes the key. Setting the key throws if two
                // rows share a transaction id, and the catch turns that into null.
                pks[0] = table.Columns[2];
                table.PrimaryKey = pks;
                return table;
            }
            catch (Exception ex)
            {
                // Every failure yields null, so callers must check for it.
                return null;
            }
            finally
            {
                // The command is disposed on every path; the shared connection is not closed here.
                command.Dispose();
            }
        }
        
    }
}
