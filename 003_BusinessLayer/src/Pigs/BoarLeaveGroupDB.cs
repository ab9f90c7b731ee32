/*
 * Reads, writes and removes rows of the HDR_BOAR_GROUP_LEAVE table, which pairs a boar identity
 * with a boar group and the date the boar left it. Each method picks its connection from
 * Database.isPC, builds a parameterised text command through AddParameter, and disposes the
 * command when done. ReadHeader fills a BoarLeaveGroup from its stored row. SaveEvent writes a
 * BoarLeavingGroup event inside a transaction. UpdateHeaderDetails either rewrites the group on
 * the row or deletes the row, depending on whether the BoarLeaveGroup reports that it exists.
 */
using DataAccessLayer;
using System;
using System.Data;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// Database file for the BoarLeaveGroup class
    /// </summary>
    internal static class BoarLeaveGroupDB
    {
        internal static void ReadHeader(BoarLeaveGroup bjg)
        {
            // The PC build uses the express connection and any other build uses the default one.
            // The connection is neither opened nor closed here, so it must already be open when
            // ExecuteReader runs.
            IDbConnection conn = Database.isPC ? ConnControl.ExpressConnection : ConnControl.Connection;
            IDbCommand cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"SELECT *
                                      FROM [HDR_BOAR_GROUP_LEAVE]
                                     WHERE identity_id = @identity
                                         AND  boarGroupID = @group";
                AddParameter(cmd, "@identity", bjg.boarIdentity);
                AddParameter(cmd, "@group", bjg.groupIdentity);
                using (System.Data.Common.DbDataReader Reader = (System.Data.Common.DbDataReader)cmd.ExecuteReader())
                {
                    
                    // Only the first matching row is read. When no row matches, leftDate keeps
                    // whatever value it had before the call.
                    if (Reader.Read())
                        bjg.leftDate = Reader.GetDateTime(Reader.GetOrdinal("date_left"));
                }

            }
            finally
            {
                cmd.Dispose();
            }
        }

        internal static bool SaveEvent(BusinessLayer.Events.boBase ev)
        {
            IDbConnection conn = Database.isPC ? ConnControl.ExpressConnection : ConnControl.Connection;
            System.Data.Common.DbTransaction trans;
            bool result = false;
            IDbCommand cmd = conn.CreateCommand();
            try
            {
                // The insert, or the PC upsert, runs in one transaction, so a failure rolls back
                // the partial write before the exception is passed on.
                trans = (System.Data.Common.DbTransaction)conn.BeginTransaction();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = trans;
                try
                {
                    cmd.CommandType = CommandType.Text;
                    String commandText = @" INSERT INTO [HDR_BOAR_GROUP_LEAVE]                                                     
                                                        ( identity_id
                                                        , date_left
                                                        , boarGroupID
                                                        )
                                                 VALUES ( @identity
                                                        , @dateLeft
                                                       ,  @group
                                                        )";

                    // A new event (EventId 0) is always inserted, and on the PC an existing event
                    // also reaches this branch and is written through the IF NOT EXISTS form. When
                    // neither holds, nothing is executed, but the empty transaction is still
                    // committed and true is returned.
                    if (ev.EventId == 0 || Database.isPC)
                    {
                        if (!Database.isPC)
                            cmd.CommandText = commandText;
                        else
                        {
                            cmd.CommandText = @"IF NOT EXISTS (SELECT identity_id FROM [HDR_BOAR_GROUP_LEAVE] WHERE identity_id = @pigKey AND boarGroupID= @group)
                                                  BEGIN " + commandText +
                                                  @"
                                                  END
                                                ELSE
                                                  BEGIN
                                                    UPDATE [HDR_BOAR_GROUP_LEAVE]                                                        
                                                       SET boarGroupID = @group,
                                                           date_left = @dateLeft
                                                       WHERE identity_id = @identity AND boarGroupID = @group
                                                                                                         
                                                  END";
                            // The existence check matches on @pigKey, taken from the event's pig,
                            // while the insert and update use @identity, taken from the event
                            // itself.
                            AddParameter(cmd, "@pigKey", ev.Pig.IdentityKey);
                        }

                        // The casts require ev to be a BoarLeavingGroup. Any other event type
                        // throws here, and the catch below turns that into a rollback and rethrow.
                        AddParameter(cmd, "@identity", ((Events.BoarLeavingGroup)ev).Identity);
                        // Only the date part is stored, so any time of day on the event is
                        // dropped.
                        AddParameter(cmd, "@dateLeft", ev.EventDate.Date);
                        AddParameter(cmd, "@group", ((Events.BoarLeavingGroup)ev).BoarGroup);

                        cmd.ExecuteNonQuery();
                    }
                    trans.Commit();
                    result = true;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw ex;
                }
                finally
                {
                    trans.Dispose();
                }
            }
            finally
            {
                cmd.Dispose();
            }
            return result;
        }
        internal static void UpdateHeaderDetails(BoarLeaveGroup group)
        {
            IDbConnection conn = Database.isPC ? ConnControl.ExpressConnection : ConnControl.Connection;
            IDbCommand cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                // Only the row matching both boar and group is touched, so the boar's rows for
                // other groups are kept: updated while the BoarLeaveGroup exists, else removed.
                if (group.Exists())
                    cmd.CommandText = @"UPDATE [HDR_BOAR_GROUP_LEAVE]
                                           SET boarGroupID = @group
                                          WHERE   identity_id = @identity
                                              AND  boarGroupID = @group";
                else
                    cmd.CommandText = @"DELETE FROM [HDR_BOAR_GROUP_LEAVE]
                                        WHERE   identity_id = @identity 
                                              AND  boarGroupID = @group";
                AddParameter(cmd, "@group", group.groupIdentity);
                AddParameter(cmd, "@identity", group.boarIdentity);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
        }

        private static void AddParameter(IDbCommand cmd, string name, object value)
        {
            IDbDataParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as an empty string rather than as DBNull.
            parameter.Value = value ?? string.Empty;
            cmd.Parameters.Add(parameter);
        }
    }
}
