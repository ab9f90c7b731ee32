/*
 * Reads, writes and deletes boar header rows in HDR_BOARS and logs boar events. Each method picks
 * its connection the same way: the Express connection when Database.isPC is set and the device
 * connection otherwise. Only the PC path wraps the arrival insert in a T-SQL IF/ELSE upsert; the
 * other path runs a plain INSERT. ReadHeader fills a Boar from one row and leaves sentinel dates
 * when no row matches, and UpdateHeaderDetails writes those sentinels back as NULL. SaveEvent runs
 * the header write, the event row and any identity or transponder change in one transaction, and
 * GetLastMatingDate searches breeding events by identity key.
 */
using System;
using System.Data;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// Holds no state; every call gets its connection afresh from ConnControl.
    /// </summary>
    static class BoarDB
    {
        /// <summary>
        /// Add a named parameter to the command
        /// </summary>
        /// <param name="cmd">command</param>
        /// <param name="name">parameter name</param>
        /// <param name="value">parameter value</param>
        private static void AddParameter(IDbCommand cmd, string name, object value)
        {
            // The parameter is created by the command, so it is of the provider's own parameter
            // type. A null value is stored as an empty string, so a nullable text field is written
            // as empty text rather than NULL. Callers that need a real NULL pass DBNull.Value,
            // which is not null and passes through unchanged.
            IDbDataParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            param.Value = value ?? "";
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Read header details
        /// </summary>
        /// <param name="boar">Pig</param>
        internal static void ReadHeader(Boar boar)
        {
            IDbConnection conn;
            if (DataAccessLayer.Database.isPC)
                conn = DataAccessLayer.ConnControl.ExpressConnection;
            else
                conn = DataAccessLayer.ConnControl.Connection;
            try
            {
                // Defaults are set before the query so that a boar with no matching row keeps
                // these sentinels. MinValue means no arrival or birth date and MaxValue means not
                // disposed. UpdateHeaderDetails turns the same sentinels back into NULL.
                boar.arrivalDate = DateTime.MinValue;
                boar.disposalDate = DateTime.MaxValue;
                boar.died = false;
                boar.dateOfBirth = DateTime.MinValue;
                boar.vasectomized = false;

                using (IDbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT *
                                      FROM [HDR_BOARS] ";
                    // The internal key is used when it is known. An empty IdentityKey falls back
                    // to matching the visible primary identity, and a successful read then fills
                    // IdentityKey from the row.
                    if (boar.IdentityKey != "")
                    {
                        cmd.CommandText += "WHERE identity_id = @identity";
                        AddParameter(cmd, "@identity", boar.IdentityKey);
                    }
                    else
                    {
                        cmd.CommandText += "WHERE primary_identity = @identity";
                        AddParameter(cmd, "@identity", boar.Identity);
                    }

                    using (IDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is read. If none matches, the boar keeps the defaults
                        // above and its other fields are left as they were.
                        if (dr.Read())
                        {
                            // These columns are read without a null check, so each must hold a
                            // value; GetString and GetBoolean throw on NULL.
                            boar.IdentityKey = dr.GetString(dr.GetOrdinal("identity_id"));
                            boar.altId1 = dr.GetString(dr.GetOrdinal("alt_id_1"));
                            boar.altId2 = dr.GetString(dr.GetOrdinal("alt_id_2"));
                            boar.altId3 = dr.GetString(dr.GetOrdinal("alt_id_3"));
                            boar.tattoo = dr.GetString(dr.GetOrdinal("tattoo"));
                            boar.name = dr.GetString(dr.GetOrdinal("name"));
                            boar.origin = dr.GetString(dr.GetOrdinal("origin"));
                            boar.transponder = dr.GetString(dr.GetOrdinal("transponder"));
                            boar.genetics = dr.GetString(dr.GetOrdinal("genetics"));
                            boar.herdCategory = dr.GetString(dr.GetOrdinal("herd_category"));
                            // died, date_disposed and date_of_birth may be NULL. In that case the
                            // defaults above stay, so a living boar reads as died false with
                            // disposal date MaxValue.
                            if (!dr.IsDBNull(dr.GetOrdinal("died")))
                                boar.died = dr.GetBoolean(dr.GetOrdinal("died"));
                            boar.isMarkedForCull = dr.GetBoolean(dr.GetOrdinal("is_marked_for_cull"));
                            boar.vasectomized = dr.GetBoolean(dr.GetOrdinal("vasectomized"));
                            // current_status is a byte column cast straight to the Status enum, so
                            // its stored values must match the enum's codes.
                            boar.status = (CommonLibrary.Enumerations.Status)dr.GetByte(dr.GetOrdinal("current_status"));
                            boar.arrivalDate = dr.GetDateTime(dr.GetOrdinal("date_arrived"));
                            if (!dr.IsDBNull(dr.GetOrdinal("date_disposed")))
                                boar.disposalDate = dr.GetDateTime(dr.GetOrdinal("date_disposed"));
                            if(!dr.IsDBNull(dr.GetOrdinal("date_of_birth")))
                                boar.dateOfBirth = dr.GetDateTime(dr.GetOrdinal("date_of_birth"));

                        }
                    }
                }
            }
            finally
            {

            }
        }

        /// <summary>
        /// Save the event to the database
        /// </summary>
        /// <param name="ev">event</param>
        /// <returns></returns>
        internal static bool SaveEvent(Events.boBase ev)
        {
            IDbCommand cmd;
            IDbConnection conn;
            if (DataAccessLayer.Database.isPC)
                conn = DataAccessLayer.ConnControl.ExpressConnection;
            else
                conn = DataAccessLayer.ConnControl.Connection;

            // One transaction covers the header write, the event row and any identity or
            // transponder update, so they commit or roll back together.
            IDbTransaction trans;
            // saved becomes true only after Commit, and every failure is rethrown, so callers see
            // either true or an exception.
            bool saved = false;
            try
            {
                trans = conn.BeginTransaction();
                cmd = conn.CreateCommand();
                // The command is bound to the transaction before any statement runs. The same
                // command is then handed to EventDB.SaveEvent, so its writes join this
                // transaction.
                cmd.Transaction = trans;
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // Only arrival events write the header row; other events go straight to the
                    // event record.
                    if (ev is Events.ArrivalBase)
                    {
                        string query = @" INSERT INTO [HDR_BOARS]
                                                        ( identity_id
                                                        , primary_identity
                                                        , transponder
                                                        , tattoo
                                                        , alt_id_1
                                                        , alt_id_2
                                                        , alt_id_3
                                                        , genetics
                                                        , herd_category
                                                        , name
                                                        , origin
                                                        , date_of_birth
                                                        , current_status
                                                        , date_arrived
                                                        , is_marked_for_cull
                                                        , vasectomized
                                                        )
                                                 VALUES ( @identity_id
                                                        , @primary_identity
                                                        , @transponder
                                                        , @tattoo
                                                        , @alt_id_1
                                                        , @alt_id_2
                                                        , @alt_id_3
                                                        , @genetics
                                                        , @herd_category
                                                        , @name
                                                        , @origin
                                                        , @date_of_birth
                                                        , @current_status
                                                        , @date_arrived
                                                        , @is_marked_for_cull
                                                        , @vasectomized
                                                        )";
                        // A new event (EventId 0) always writes the header. On the PC the header
                        // is also written for an existing event, because the IF NOT EXISTS wrapper
                        // turns the insert into an update keyed on primary_identity. On the
                        // device, an arrival with a nonzero EventId leaves the header unchanged.
                        if (ev.EventId == 0 || DataAccessLayer.Database.isPC)
                        {
                            if (DataAccessLayer.Database.isPC)
                                cmd.CommandText =
                                    @"IF NOT EXISTS (SELECT primary_identity FROM [HDR_BOARS] WHERE primary_identity = @primary_identity)
                                                    BEGIN   " + query + @"
                                                    END
                                                  ELSE
                                                    BEGIN
                                                      UPDATE [HDR_BOARS]                                                        
                                                         SET transponder = @transponder
                                                           , tattoo = @tattoo
                                                           , alt_id_1 = @alt_id_1
                                                           , alt_id_2 = @alt_id_2
                                                           , alt_id_3 = @alt_id_3
                                                           , genetics =  @genetics
                                                           , herd_category = @herd_category
                                                           , name = @name
                                                           , origin = @origin
                                                           , date_of_birth = @date_of_birth
                                                           , current_status = @current_status
                                                           , date_arrived = @date_arrived
                                                           , is_marked_for_cull = @is_marked_for_cull
                                                           , vasectomized = @vasectomized
                                                       WHERE primary_identity = @primary_identity                                               
                                                    END";
                            else
                                cmd.CommandText = query;

                            // Parameters are cleared before and after each statement because one
                            // command object is reused for every statement in the transaction.
                            cmd.Parameters.Clear();
                            // identity_id comes from the pig, while primary_identity and the
                            // descriptive fields come from the arrival event.
                            AddParameter(cmd, "@identity_id", ev.Pig.IdentityKey);
                            AddParameter(cmd, "@primary_identity", ((Events.ArrivalBase)ev).Identity);
                            AddParameter(cmd, "@transponder", ((Events.ArrivalBase)ev).Transponder);
                            AddParameter(cmd, "@tattoo", ((Events.ArrivalBase)ev).Tattoo);
                            AddParameter(cmd, "@alt_id_1", ((Events.ArrivalBase)ev).AltId1);
                            AddParameter(cmd, "@alt_id_2", ((Events.ArrivalBase)ev).AltId2);
                            AddParameter(cmd, "@alt_id_3", ((Events.ArrivalBase)ev).AltId3);
                            AddParameter(cmd, "@genetics", ((Events.ArrivalBase)ev).Genetics);
                            AddParameter(cmd, "@herd_category", ((Events.ArrivalBase)ev).HerdCategory);
                            AddParameter(cmd, "@name", ((Events.ArrivalBase)ev).Name);
                            AddParameter(cmd, "@origin", ((Events.ArrivalBase)ev).Origin);
                            // Date of birth arrives as display text. Empty or null becomes NULL;
                            // otherwise Farm.StrToDate parses it and it is stored as yyyyMMdd
                            // text, the same format used for date_arrived.
                            AddParameter(cmd, "@date_of_birth", ((((Events.ArrivalBase)ev).DateOfBirth != "") && (((Events.ArrivalBase)ev).DateOfBirth != null) ? (object)Farm.StrToDate(((Events.ArrivalBase)ev).DateOfBirth).ToString("yyyyMMdd") : DBNull.Value));
                            // Status, cull mark and vasectomy come from the pig cast to Boar, so
                            // ev.Pig must be a Boar here; the two flags are written as 1 or 0.
                            AddParameter(cmd, "@current_status", (int)((Boar)ev.Pig).Status);
                            AddParameter(cmd, "@date_arrived", ev.EventDate.ToString("yyyyMMdd"));
                            AddParameter(cmd, "@is_marked_for_cull", (((Boar)ev.Pig).IsMarkedForCull ? 1 : 0));
                            AddParameter(cmd, "@vasectomized", (((Boar)ev.Pig).Vasectomized ? 1 : 0));

                            cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }
                    }

                    // The event row is written after the header and before the identity updates,
                    // through the same command and transaction.
                    Events.EventDB.SaveEvent(cmd, ev);

                    // An identity change renames the header row from the event's current Identity
                    // to NewIdentity, and an empty NewIdentity skips the update. For example,
                    // Identity B12 with NewIdentity B40 updates the row whose primary_identity is
                    // B12.
                    if (ev is BusinessLayer.Events.IChangeIdentity)
                        if (((Events.IChangeIdentity)ev).NewIdentity != "")
                        {
                            cmd.CommandText = @"UPDATE HDR_BOARS                                           
                                               SET primary_identity = @new_identity 
                                             WHERE primary_identity = @identity";
                            cmd.Parameters.Clear();
                            AddParameter(cmd, "@new_identity", ((Events.IChangeIdentity)ev).NewIdentity);
                            AddParameter(cmd, "@identity", ev.Identity);
                            cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }

                    // A transponder event writes its NewIdentity, as it stands, into the
                    // transponder column of the row found by primary identity. The length and
                    // uniqueness of that value are checked in Transponder.CheckEvent.
                    if (ev is BusinessLayer.Events.Transponder)
                    {
                        cmd.CommandText = @"UPDATE HDR_BOARS                                           
                                               SET transponder = @new_identity 
                                             WHERE primary_identity = @identity";
                        cmd.Parameters.Clear();
                        AddParameter(cmd, "@new_identity", ((Events.Transponder)ev).NewIdentity);
                        AddParameter(cmd, "@identity", ev.Identity);
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }

                    trans.Commit();
                    saved = true;
                }
                catch (Exception err)
                {
                    // Rollback undoes every statement above, including the event row, before the
                    // error is rethrown.
                    trans.Rollback();
                    throw err;
                }
                finally
                {
                    // The transaction and command are disposed whether the save committed or
                    // rolled back; the connection itself stays with ConnControl.
                    trans.Dispose();
                    cmd.Dispose();
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {

            }
            return saved;
        }

        /// <summary>
        /// Update pig header with details which can be changed out of Events
        /// </summary>
        /// <param name="boar">Boar.</param>
        internal static void UpdateHeaderDetails(Boar boar)
        {
            IDbConnection conn;
            if (DataAccessLayer.Database.isPC)
                conn = DataAccessLayer.ConnControl.ExpressConnection;
            else
                conn = DataAccessLayer.ConnControl.Connection;

            using (IDbCommand cmd = conn.CreateCommand())
            {
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // Exists decides between update and delete. A boar that no longer exists has
                    // its header row removed by identity_id instead of being updated.
                    if (boar.Exists())
                    {
                        // Rows are matched by identity_id, not primary_identity, so the boar's
                        // IdentityKey must already be loaded, for example by ReadHeader.
                        cmd.CommandText = @"UPDATE [HDR_BOARS]
                                           SET current_status = @current_status
                                             , is_marked_for_cull = @is_marked_for_cull
                                             , transponder = @transponder
                                             , tattoo = @tattoo
                                             , alt_id_1 = @alt_id_1
                                             , alt_id_2 = @alt_id_2
                                             , alt_id_3 = @alt_id_3
                                             , genetics = @genetics
                                             , herd_category = @herd_category
                                             , name = @name
                                             , origin = @origin
                                             , date_of_birth = @date_of_birth
                                             , date_arrived = @date_arrived
                                             , date_disposed = @date_disposed
                                             , died = @died
                                             , vasectomized = @vasectomized
                                         WHERE identity_id = @identity_id";
                        AddParameter(cmd, "@current_status", (int)boar.Status);
                        AddParameter(cmd, "@is_marked_for_cull", (boar.IsMarkedForCull ? 1 : 0));
                        AddParameter(cmd, "@transponder", boar.Transponder);
                        AddParameter(cmd, "@tattoo", boar.Tattoo);
                        AddParameter(cmd, "@alt_id_1", boar.AltId1);
                        AddParameter(cmd, "@alt_id_2", boar.AltId2);
                        AddParameter(cmd, "@alt_id_3", boar.AltId3);
                        AddParameter(cmd, "@genetics", boar.Genetics);
                        AddParameter(cmd, "@herd_category", boar.HerdCategory);
                        AddParameter(cmd, "@name", boar.Name);
                        AddParameter(cmd, "@origin", boar.Origin);
                        // Sentinel dates become NULL: MinValue for birth and arrival, MaxValue for
                        // disposal. Real dates are stored as yyyyMMdd text.
                        AddParameter(cmd, "@date_of_birth", ((boar.DateOfBirth == DateTime.MinValue) ? DBNull.Value : (object)boar.DateOfBirth.ToString("yyyyMMdd")));
                        AddParameter(cmd, "@date_arrived", ((boar.ArrivalDate == DateTime.MinValue) ? DBNull.Value : (object)boar.ArrivalDate.ToString("yyyyMMdd")));
                        AddParameter(cmd, "@date_disposed", ((boar.DisposalDate == DateTime.MaxValue) ? DBNull.Value : (object)boar.DisposalDate.ToString("yyyyMMdd")));
                        // died is NULL whenever there is no disposal date, whatever Died holds,
                        // and a disposed boar gets 1 or 0. For example, DisposalDate MaxValue with
                        // Died true writes NULL.
                        AddParameter(cmd, "@died", ((boar.DisposalDate == DateTime.MaxValue) ? DBNull.Value : (object)(boar.Died ? 1 : 0)));
                        AddParameter(cmd, "@vasectomized", (boar.Vasectomized ? 1 : 0));
                        AddParameter(cmd, "@identity_id", boar.IdentityKey);
                    }
                    else
                    {
                        cmd.CommandText = @"DELETE FROM [HDR_BOARS]
                                        WHERE identity_id = @identity_id";
                        AddParameter(cmd, "@identity_id", boar.IdentityKey);
                    }
                    // Runs without an explicit transaction, so the single update or delete stands
                    // on its own.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    throw err;
                }
            }
        }

        /// <summary>
        /// Determine the Last Mating Date
        /// </summary>
        /// <param name="boar">Pig.</param>
        /// <returns>Date of Last Service </returns>
        internal static DateTime GetLastMatingDate(Boar boar)
        {
            IDbCommand cmd;
            IDbConnection conn;
            if (DataAccessLayer.Database.isPC)
                conn = DataAccessLayer.ConnControl.ExpressConnection;
            else
                conn = DataAccessLayer.ConnControl.Connection;

            using (cmd = conn.CreateCommand())
            {
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // Takes the latest event_date among breeding events that are not deleted and
                    // whose XML field text contains the boar's IdentityKey anywhere. The event
                    // code is written into the SQL as a number, and the key is passed as a LIKE
                    // pattern.
                    cmd.CommandText = "select max(event_date) from BH_EVENTS where event_type=" + (System.Int16)CommonLibrary.Enumerations.EventCode.MATINGS + " and xml_event_fields like @identity AND is_deleted=0";
                    // The key is wrapped in percent signs so it matches as a substring; for key K7
                    // the pattern is %K7%.
                    AddParameter(cmd, "@identity", "%" + boar.IdentityKey + "%");
                    object obj;
                    obj = cmd.ExecuteScalar();
                    // MAX over no rows returns DBNull, whose text is empty. A boar with no
                    // breeding events therefore gets DateTime.MinValue, the same no-date sentinel
                    // ReadHeader uses.
                    if (obj == null || obj.ToString() == "")
                        return DateTime.MinValue;
                    else
                        return System.Convert.ToDateTime(obj);
                }
                catch (Exception err)
                {
                    throw err;
                }
            }
        }
    }
}
