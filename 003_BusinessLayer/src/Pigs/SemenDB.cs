/*
 * Reads and writes semen batch header rows in HDR_SEMEN_BATCHES through the provider-neutral
 * IDbCommand interface. Each method takes the Express connection when Database.isPC is set and the
 * Compact connection otherwise. SaveEvent inserts or upserts the header for purchase and
 * collection events inside a transaction, and also stores the event itself when it is not a
 * collection. UpdateHeaderDetails writes a Semen object's fields back, or deletes the row once the
 * batch no longer exists. Sentinel values stand for NULL: DateTime.MaxValue for no expiry and
 * int.MaxValue for no collected-dose count, and they are mapped both ways.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;
using CommonLibrary;
using DataAccessLayer;


namespace BusinessLayer.Pigs
{
    internal static class SemenDB
    {
        /// <summary>
        /// A null value becomes DBNull.Value, although most callers already replace null strings
        /// with "".
        /// </summary>
        private static void AddParameter(IDbCommand idbComm, string name, object value)
        {
            IDbDataParameter param = idbComm.CreateParameter();
            param.ParameterName = name;
            param.Value = (value ?? DBNull.Value);
            idbComm.Parameters.Add(param);
        }

        internal static void ReadHeader(BusinessLayer.Pigs.Semen semen)
        {
            IDbCommand idbComm;
            IDbConnection idbConn;

            // The same connection choice is repeated in every method here.
            if (Database.isPC)
                idbConn = ConnControl.ExpressConnection;
            else
                idbConn = ConnControl.Connection;
            idbComm = idbConn.CreateCommand();
            try
            {
                // Defaults are set before the query, so a batch with no matching row ends up with
                // Exists false, no expiry and an unknown dose count.
                semen.dateCollected = DateTime.MinValue;
                semen.dosesCollected = int.MaxValue;
                semen.dosesUsed = 0;
                semen.dateExpires = DateTime.MaxValue;
                idbComm.CommandType = CommandType.Text;
                idbComm.CommandText = @"SELECT *
                                      FROM [HDR_SEMEN_BATCHES] ";
                // The identity key is used when known; otherwise the batch is looked up by its
                // primary identity.
                if (semen.IdentityKey != "")
                {
                    idbComm.CommandText = idbComm.CommandText + "WHERE identity_id = @identityKey";
                    AddParameter(idbComm, "@identityKey", semen.IdentityKey ?? "");
                }
                else
                {
                    idbComm.CommandText = idbComm.CommandText + "WHERE primary_identity = @primaryIdentity";
                    AddParameter(idbComm, "@primaryIdentity", semen.Identity ?? "");
                }
                
                using (IDataReader dr = idbComm.ExecuteReader())
                {
                    // Only the first matching row is read.
                    if (dr.Read())
                    {
                        semen.IdentityKey = dr.GetString(dr.GetOrdinal("identity_id"));
                        semen.genetics = dr.GetString(dr.GetOrdinal("genetics"));
                        semen.dateCollected = dr.GetDateTime(dr.GetOrdinal("date_collected"));
                        // NULL columns leave the MaxValue defaults set above.
                        if (!(dr.IsDBNull(dr.GetOrdinal("date_expires"))))
                            semen.dateExpires = dr.GetDateTime(dr.GetOrdinal("date_expires"));
                        if (!(dr.IsDBNull(dr.GetOrdinal("doses_collected"))))
                            semen.dosesCollected = dr.GetInt32(dr.GetOrdinal("doses_collected"));
                        // doses_used is read without a NULL check; new rows are always inserted
                        // with 0.
                        semen.dosesUsed = dr.GetInt32(dr.GetOrdinal("doses_used"));
                    }
                }
            }
            finally
            {
                idbComm.Dispose();
            }
        }

        internal static bool SaveEvent(BusinessLayer.Events.boBase ev)
        {
            IDbCommand idbComm;
            IDbConnection idbConn;
            bool retVal = false;

            if (Database.isPC)
                idbConn = ConnControl.ExpressConnection;
            else
                idbConn = ConnControl.Connection;
            idbComm = idbConn.CreateCommand();

            try
            {
                // The header write and the event save share one transaction, so they are committed
                // or rolled back together.
                IDbTransaction sqlServerTrans = idbConn.BeginTransaction();
                idbComm.Transaction = sqlServerTrans;
                try
                {
                    try
                    {
                        idbComm.CommandType = CommandType.Text;
                        string insSql;
                        string batchIdentity = "";
                        string genetics = "";
                        string expiryDate = "";
                        string doses = "";

                        // Batch details come from the purchase itself, or for a collection from
                        // its BatchIdentity and the collecting pig's genetics. Other event types
                        // leave them empty.
                        if (ev is BusinessLayer.Events.SemenPurchase)
                        {
                            batchIdentity = ((BusinessLayer.Events.SemenPurchase)ev).Identity;
                            genetics = ((BusinessLayer.Events.SemenPurchase)ev).Genetics;
                            expiryDate = ((BusinessLayer.Events.SemenPurchase)ev).ExpiryDate;
                            doses = ((BusinessLayer.Events.SemenPurchase)ev).Doses;
                        }
                        else if (ev is BusinessLayer.Events.SemenCollection)
                        {
                            batchIdentity = ((BusinessLayer.Events.SemenCollection)ev).BatchIdentity;
                            genetics = ((BusinessLayer.Events.SemenCollection)ev).Pig.Genetics;
                            expiryDate = ((BusinessLayer.Events.SemenCollection)ev).ExpiryDate;
                            doses = ((BusinessLayer.Events.SemenCollection)ev).Doses;
                        }

                        // New batches start with doses_used at 0.
                        insSql = @" INSERT INTO [HDR_SEMEN_BATCHES]                                                     
                                                        ( identity_id
                                                        , primary_identity
                                                        , genetics
                                                        , date_collected
                                                        , date_expires
                                                        , doses_collected
                                                        , doses_used
                                                        )
                                                 VALUES ( @identityKey
                                                        , @primaryIdentity
                                                        , @genetics
                                                        , @dateCollected
                                                        , @dateExpires
                                                        , @dosesCollected
                                                        , 0
                                                        )";

                        // The header is written only for purchases and collections, and off the PC
                        // only for new events (EventId 0). On the PC it runs on every save,
                        // because the upsert below handles existing rows.
                        if ((ev is BusinessLayer.Events.SemenPurchase || ev is BusinessLayer.Events.SemenCollection) && (ev.EventId == 0 || Database.isPC))
                        {
                            if (!Database.isPC)
                                idbComm.CommandText = insSql;
                            else
                                idbComm.CommandText = @"IF NOT EXISTS (SELECT primary_identity FROM [HDR_SEMEN_BATCHES] WHERE primary_identity = @primaryIdentity)
                                                  BEGIN " + insSql + @"
                                                  END
                                                ELSE
                                                  BEGIN 
                                                    UPDATE [HDR_SEMEN_BATCHES] 
                                                       SET genetics = @genetics
                                                         , date_collected = @dateCollected
                                                         , date_expires = @dateExpires
                                                         , doses_collected = @dosesCollected
                                                     WHERE primary_identity = @primaryIdentity                                               
                                                  END";
                            AddParameter(idbComm, "@identityKey", ev.Pig.IdentityKey ?? "");
                            AddParameter(idbComm, "@primaryIdentity", batchIdentity ?? "");
                            AddParameter(idbComm, "@genetics", genetics ?? "");
                            AddParameter(idbComm, "@dateCollected", ev.EventDate.Date);
                            // An empty expiry becomes NULL; otherwise it is parsed in the farm's
                            // date format, and a string that will not parse gives
                            // DateTime.MinValue's date.
                            AddParameter(idbComm, "@dateExpires", (expiryDate == "" ? (object)DBNull.Value : Farm.StrToDate(expiryDate).Date));
                            // A non-numeric doses string makes Convert.ToInt32 throw, which lands
                            // in the catch and rolls everything back.
                            AddParameter(idbComm, "@dosesCollected", (doses == "" ? (object)DBNull.Value : Convert.ToInt32(doses)));
                            idbComm.ExecuteNonQuery();
                            // Parameters are cleared so EventDB.SaveEvent can reuse the same
                            // command and transaction with its own parameters.
                            idbComm.Parameters.Clear();
                        }
                        // Collection events get only the header write here; every other event is
                        // saved through EventDB on the same command.
                        if (!(ev is BusinessLayer.Events.SemenCollection))
                            BusinessLayer.Events.EventDB.SaveEvent(idbComm, ev);
                        // The commit runs only after every write has succeeded; only then does the
                        // method return true.
                        sqlServerTrans.Commit();
                        retVal = true;
                    }
                    catch (Exception exc)
                    {
                        // Failures are logged to file only off the PC; on both platforms the
                        // exception is swallowed and false is returned.
                        if (!Database.isPC)
                        {
                            string excMsgInner = exc.GetType().GetProperty("Message").GetValue(exc, null).ToString();
                            Logger.log2file("SemenDB", "SaveEvent", "Exception : " + exc.Message + " - " + excMsgInner, exc.StackTrace);
                        }
                        sqlServerTrans.Rollback();
                    }
                }
                finally
                {
                    sqlServerTrans.Dispose();
                }
            }
            finally
            {
                idbComm.Dispose();
            }
            return retVal;
        }
   
        /// <summary>
        /// Writes a Semen object's current header back to its row by identity key, or deletes the
        /// row when the batch no longer exists.
        /// </summary>
        internal static void UpdateHeaderDetails(BusinessLayer.Pigs.Semen semen)
        {
            IDbCommand idbComm;
            IDbConnection idbConn;

            if (Database.isPC)
                idbConn = ConnControl.ExpressConnection;
            else
                idbConn = ConnControl.Connection;
            idbComm = idbConn.CreateCommand();
            try
            {
                idbComm.CommandType = CommandType.Text;
                // Exists means a collection date is set; DeleteEvent clears it to make this method
                // take the delete branch.
                if (semen.Exists())
                {
                    idbComm.CommandText = @"UPDATE [HDR_SEMEN_BATCHES]
                                           SET genetics = @genetics
                                             , date_collected = @dateCollected
                                             , date_expires = @dateExpires
                                             , doses_used = @dosesUsed
                                             , doses_collected = @dosesCollected
                                         WHERE identity_id = @identityKey";
                    AddParameter(idbComm, "@genetics", semen.Genetics ?? "");
                    AddParameter(idbComm, "@dateCollected", semen.dateCollected.Date);
                    // The MaxValue sentinels are turned back into NULL, mirroring ReadHeader.
                    AddParameter(idbComm, "@dateExpires", (semen.dateExpires == DateTime.MaxValue ? (object)DBNull.Value : semen.dateExpires.Date));
                    AddParameter(idbComm, "@dosesUsed", semen.dosesUsed);
                    AddParameter(idbComm, "@dosesCollected", (semen.dosesCollected == int.MaxValue ? (object)DBNull.Value : semen.dosesCollected));
                    AddParameter(idbComm, "@identityKey", semen.IdentityKey ?? "");
                }
                else
                {
                    // Removes the header row once the batch has no collection date.
                    idbComm.CommandText = @"DELETE FROM [HDR_SEMEN_BATCHES]
                                        WHERE identity_id = @identityKey";
                    AddParameter(idbComm, "@identityKey", semen.IdentityKey ?? "");
                }
                idbComm.ExecuteNonQuery();
            }
            finally
            {
                idbComm.Dispose();
            }
        }

        /// <summary>
        /// Adds or removes one used dose in the database. isUsed true increments and false
        /// decrements.
        /// </summary>
        internal static void UpdateSemenDoses(BusinessLayer.Pigs.Semen semen, bool isUsed)
        {
            IDbCommand idbComm;
            IDbConnection idbConn;

            if (Database.isPC)
                idbConn = ConnControl.ExpressConnection;
            else
                idbConn = ConnControl.Connection;
            idbComm = idbConn.CreateCommand();
            try
            {
                idbComm.CommandType = CommandType.Text;
                // Nothing is written for a batch that does not exist.
                if (semen.Exists())
                {
                    if (isUsed)
                        idbComm.CommandText = @"UPDATE [HDR_SEMEN_BATCHES]
                                               SET doses_used = (doses_used + 1)
                                             WHERE primary_identity = @primaryIdentity";
                    else
                        idbComm.CommandText = @"UPDATE [HDR_SEMEN_BATCHES]
                                               SET doses_used = (doses_used - 1)
                                             WHERE primary_identity = @primaryIdentity";
                    // Unlike UpdateHeaderDetails, this update matches on the primary identity
                    // rather than the identity key.
                    AddParameter(idbComm, "@primaryIdentity", semen.Identity ?? "");
                    idbComm.ExecuteNonQuery();
                }
            }
            finally
            {
                idbComm.Dispose();
            }
        }    
    }
}
