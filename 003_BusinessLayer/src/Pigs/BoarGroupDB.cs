/*
 * Holds the SQL for the HDR_BOAR_GROUPS header table. The same code runs on either of two
 * connections, chosen by Database.isPC. ReadHeader loads a group's key and dates, finding the
 * group by key when one is known and otherwise by primary identity. SaveEvent writes the header
 * for group creation events inside a transaction, then hands the same command and transaction to
 * EventDB.SaveEvent for the event row, and commits both together. UpdateHeaderDetails renames the
 * header while the group exists and deletes it otherwise. All values except the event date go
 * through AddParameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

using BusinessLayer.Events;
using DataAccessLayer;

namespace BusinessLayer.Pigs
{
    internal static class BoarGroupDB
    {
        internal static void ReadHeader(BoarGroup group)
        {
            // The ExpressConnection is used when Database.isPC is true and the main Connection
            // otherwise. The same choice is repeated in every method here.
            using (IDbCommand command = Database.isPC? ConnControl.ExpressConnection.CreateCommand() : ConnControl.Connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = @"SELECT *
                                      FROM [HDR_BOAR_GROUPS] ";

                // The key is preferred when known. An empty key falls back to matching by the
                // group's displayed identity.
                if (group.IdentityKey != "") 
                {
                    command.CommandText = command.CommandText + 
                                          "WHERE identity_id = @identityKey";
                    AddParameter(command, "@identityKey", group.IdentityKey);
                }
                else 
                {
                    command.CommandText = command.CommandText +
                                          "WHERE primary_identity = @primaryIdentity";
                    AddParameter(command, "@primaryIdentity", group.Identity);
                }
                using (DbDataReader reader = (DbDataReader)command.ExecuteReader())
                {
                    // Defaults are reset before reading, so when no row is found the group reports
                    // not existing and not disposed.
                    group.arrivalDate = DateTime.MinValue;
                    group.disposalDate = DateTime.MaxValue;
                    //
                    if (reader.Read()) 
                    {
                        // Only the first matching row is read, and it also fills in the key when
                        // the lookup used the identity.
                        group.IdentityKey = reader.GetString(reader.GetOrdinal("identity_id"));
                        group.arrivalDate = reader.GetDateTime(reader.GetOrdinal("date_arrived"));
                        // A NULL disposal date maps to MaxValue, meaning the group is still
                        // active.
                        group.disposalDate = reader.IsDBNull(reader.GetOrdinal("date_disposed")) ? DateTime.MaxValue : reader.GetDateTime(reader.GetOrdinal("date_disposed"));
                    }
                }//...using
            }//...using
        }

        internal static bool SaveEvent(boBase ev)
        {
            bool success = false;
            using (IDbCommand command = Database.isPC? ConnControl.ExpressConnection.CreateCommand() : ConnControl.Connection.CreateCommand())
            {
                // The header insert and the event row share this transaction, so either both are
                // committed or neither is.
                DbTransaction transaction = (DbTransaction)(Database.isPC? ConnControl.ExpressConnection.BeginTransaction() : ConnControl.Connection.BeginTransaction());
                command.Transaction = transaction;
                try
                {
                    command.CommandType = System.Data.CommandType.Text;

                    // The event date is inserted into the SQL text as a yyyyMMdd literal instead
                    // of being passed as a parameter.
                    string cmd = @" INSERT INTO [HDR_BOAR_GROUPS]                                                     
                                                        ( identity_id
                                                        , primary_identity
                                                        , date_arrived
                                                        , date_disposed
                                                        )
                                                 VALUES ( @identityKey
                                                        , @primaryIdentity
                                                        , '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                                        , null
                                                        )";
                    AddParameter(command, "@identityKey", ev.Pig.IdentityKey);
                    AddParameter(command, "@primaryIdentity", ev is BoarGroupCreation ? ((BoarGroupCreation)ev).Identity : null);
                    // If it is a new Group... Insert a new row in the header
                    // This only applies to Creation events.. As we always have an entry
                    // in the database (as the identity_id) to link newly created groups to
                    // a Manually Set primary_identity value at this stage
                    if (ev is BoarGroupCreation)
                    {
                        // The main database writes the header only for new events (EventId 0). The
                        // PC database also rewrites it on re-save.
                        if (ev.EventId == 0 || Database.isPC)
                        {
                            if (!Database.isPC)
                                command.CommandText = cmd; //...left intact for speed advantage on main database
                            else //...check if exists
                                command.CommandText = @"IF NOT EXISTS (SELECT primary_identity FROM [HDR_BOAR_GROUPS] WHERE primary_identity = @primaryIdentity)
                                                  BEGIN " +
                                                  cmd + @"
                                                  END
                                                ELSE
                                                  BEGIN
                                                    UPDATE [HDR_BOAR_GROUPS]                                                        
                                                       SET date_arrived = '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                                         , date_disposed = null                                                          
                                                     WHERE primary_identity = @primaryIdentity                                               
                                                  END";
                            command.ExecuteNonQuery();
                        }
                    }
                    // Cleared so EventDB.SaveEvent starts with an empty parameter list on this
                    // same command and transaction.
                    command.Parameters.Clear();

                    // Save the Detail'ed Event in PIG_EVENTS
                    EventDB.SaveEvent(command, ev);

                    // Commit the Transaction so far
                    transaction.Commit();
                    success = true;
                }
                catch (Exception ex)
                {
                    // Undoes the header write as well as any partial event write, then rethrows,
                    // so the caller never sees false from a failure.
                    transaction.Rollback();
                    throw ex;
                }
                finally
                {
                    // Disposed in finally, after either the commit or the rollback.
                    transaction.Dispose();
                }//...using (transaction)
            }//...using (command)

            return success;
        }

        /// <summary>
        /// Runs without a transaction. It depends on Exists at call time, so arrivalDate must
        /// already reflect the latest header or delete.
        /// </summary>
        internal static void UpdateHeaderDetails(BoarGroup group)
        {
            using (IDbCommand command = Database.isPC? ConnControl.ExpressConnection.CreateCommand() : ConnControl.Connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                if (group.Exists())
                {
                    command.CommandText = @"UPDATE [HDR_BOAR_GROUPS]
                                           SET primary_identity = @primaryIdentity
                                         WHERE identity_id = @identityKey";
                    AddParameter(command, "@primaryIdentity", group.Identity);
                }
                else
                {
                    command.CommandText = @"DELETE FROM [HDR_BOAR_GROUPS]
                                        WHERE identity_id = @identityKey";
                }
                // Both statements locate the header row by identity_id, so the key parameter is
                // added in either branch.
                AddParameter(command, "@identityKey", group.IdentityKey);
                command.ExecuteNonQuery();
            }
        }

        private static void AddParameter(IDbCommand command, string name, string value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as "", so a missing key or identity matches nothing rather than
            // failing.
            parameter.Value = value ?? "";
            command.Parameters.Add(parameter);
        }
    }
}
