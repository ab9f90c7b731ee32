/*
 * Reads, writes and deletes sow header rows in HDR_SOWS and keeps the daily PRODUCTION_SUMMARY
 * rows, on the pattern of BoarDB. Each method takes the Express connection when Database.isPC is
 * set and the device connection otherwise. ReadHeader fills a Sow from its row, leaving sentinel
 * dates when no row matches; UpdateHeaderDetails writes the sentinels back as NULL. SaveEvent runs
 * the arrival's header insert, the event row, any identity or transponder change and the fostered
 * counts kept on farrowings in one transaction. UpdateProductionSummary adds to the summary row of
 * each event's day what the saved, edited or deleted event changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using CommonLibrary;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// Holds no state; every call gets its connection afresh from ConnControl.
    /// </summary>
    internal static class SowDB
    {
        /// <summary>
        /// Looked up on every access, so each call below that uses it reads Database.isPC afresh;
        /// SaveEvent reads it once so its transaction and command share one connection object.
        /// </summary>
        private static IDbConnection Connection
        {
            get { return DataAccessLayer.Database.isPC ? DataAccessLayer.ConnControl.ExpressConnection : DataAccessLayer.ConnControl.Connection; }
        }

        /// <summary>
        /// A null value is stored as an empty string; callers pass DBNull.Value for a real NULL.
        /// </summary>
        private static void AddParameter(IDbCommand cmd, string name, object value)
        {
            // Callers format dates as yyyyMMdd text and flags as integers before passing them in.
            IDbDataParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            param.Value = value ?? "";
            cmd.Parameters.Add(param);
        }

        private static object DateOrNull(DateTime date)
        {
            // MinValue and MaxValue are the sentinels ReadHeader leaves for absent dates, so both
            // are written back as NULL. Any other date becomes eight-digit year-month-day text,
            // and its time of day is dropped.
            return (date == DateTime.MinValue || date == DateTime.MaxValue) ? DBNull.Value : (object)date.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Read header details
        /// </summary>
        internal static void ReadHeader(Sow sow)
        {
            // The dates, died and the cull flag are reset first, so a NULL column or a missing row
            // leaves them at their sentinels. A disposal date of MaxValue means not disposed, and
            // UpdateHeaderDetails writes it as NULL for both date_disposed and died. The text
            // fields, key and status are not reset, so they keep earlier values when no row
            // matches.
            sow.arrivalDate = DateTime.MinValue;
            sow.giltArrivalDate = DateTime.MinValue;
            sow.disposalDate = DateTime.MaxValue;
            sow.died = 0;
            sow.isMarkedForCull = false;
            sow.dateOfBirth = DateTime.MinValue;

            using (IDbCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT * FROM [HDR_SOWS] ";
                // As for boars: the key when it is known, otherwise the visible identity.
                if (sow.IdentityKey != "")
                {
                    cmd.CommandText += "WHERE identity_id = @identity";
                    AddParameter(cmd, "@identity", sow.IdentityKey);
                }
                else
                {
                    cmd.CommandText += "WHERE primary_identity = @identity";
                    AddParameter(cmd, "@identity", sow.Identity);
                }

                using (IDataReader dr = cmd.ExecuteReader())
                {
                    // Only the first row the reader returns is used; with no match the sow keeps
                    // the sentinels set above.
                    if (dr.Read())
                    {
                        // The key is taken from the row, so a sow looked up by its visible
                        // identity gets the identity_id that UpdateHeaderDetails keys on.
                        sow.IdentityKey = dr.GetString(dr.GetOrdinal("identity_id"));
                        sow.transponder = Text(dr, "transponder");
                        sow.tattoo = Text(dr, "tattoo");
                        sow.altId1 = Text(dr, "alt_id_1");
                        sow.altId2 = Text(dr, "alt_id_2");
                        sow.altId3 = Text(dr, "alt_id_3");
                        sow.genetics = Text(dr, "genetics");
                        sow.herdCategory = Text(dr, "herd_category");
                        sow.name = Text(dr, "name");
                        sow.origin = Text(dr, "origin");
                        // These two columns are read without a NULL check, so they must hold
                        // values; Convert accepts whatever integer or bit type the provider
                        // returns.
                        sow.status = (CommonLibrary.Enumerations.Status)Convert.ToInt32(dr.GetValue(dr.GetOrdinal("current_status")));
                        sow.isMarkedForCull = Convert.ToBoolean(dr.GetValue(dr.GetOrdinal("is_marked_for_cull")));
                        // died stays 0 when NULL; UpdateHeaderDetails writes it back only once a
                        // disposal date exists.
                        if (!dr.IsDBNull(dr.GetOrdinal("died")))
                            sow.died = Convert.ToInt16(dr.GetValue(dr.GetOrdinal("died")));
                        if (!dr.IsDBNull(dr.GetOrdinal("date_arrived")))
                            sow.arrivalDate = dr.GetDateTime(dr.GetOrdinal("date_arrived"));
                        if (!dr.IsDBNull(dr.GetOrdinal("date_gilt_arrived")))
                            sow.giltArrivalDate = dr.GetDateTime(dr.GetOrdinal("date_gilt_arrived"));
                        if (!dr.IsDBNull(dr.GetOrdinal("date_disposed")))
                            sow.disposalDate = dr.GetDateTime(dr.GetOrdinal("date_disposed"));
                        if (!dr.IsDBNull(dr.GetOrdinal("date_of_birth")))
                            sow.dateOfBirth = dr.GetDateTime(dr.GetOrdinal("date_of_birth"));
                    }
                }
            }
        }

        /// <summary>
        /// Turns a NULL text column into an empty string, so the string fields filled from a row
        /// are never null.
        /// </summary>
        private static string Text(IDataReader dr, string column)
        {
            int i = dr.GetOrdinal(column);
            return dr.IsDBNull(i) ? "" : dr.GetString(i);
        }

        /// <summary>
        /// Save the event to the database
        /// </summary>
        internal static bool SaveEvent(Events.boBase ev)
        {
            // Read once so that the transaction and the command below are sure to share one
            // connection object.
            IDbConnection conn = Connection;
            bool saved = false;
            IDbTransaction trans = conn.BeginTransaction();
            // Every statement below, including EventDB.SaveEvent, UpdateByIdentity and
            // AddToFarrowing, reuses this one command and so runs inside this transaction.
            IDbCommand cmd = conn.CreateCommand();
            cmd.Transaction = trans;
            try
            {
                cmd.CommandType = CommandType.Text;
                // Only arrivals write the header row, before the event row, whose current-events
                // copy looks the sow up in HDR_SOWS.
                if (ev is Events.ArrivalBase && (ev.EventId == 0 || DataAccessLayer.Database.isPC))
                {
                    // On the device an arrival being edited (EventId not 0) skips this block and
                    // leaves the header as it is; on the PC the block runs every time.
                    Events.ArrivalBase arrival = (Events.ArrivalBase)ev;
                    // A new header starts at parity 0 and cycle 0, and not marked for cull.
                    string query = @" INSERT INTO [HDR_SOWS]
                                                ( identity_id, primary_identity, transponder, tattoo
                                                , alt_id_1, alt_id_2, alt_id_3, genetics, herd_category
                                                , name, origin, date_of_birth, date_arrived, date_gilt_arrived
                                                , current_parity, current_cycle, current_status, is_marked_for_cull
                                                )
                                         VALUES ( @identity_id, @primary_identity, @transponder, @tattoo
                                                , @alt_id_1, @alt_id_2, @alt_id_3, @genetics, @herd_category
                                                , @name, @origin, @date_of_birth, @date_arrived, @date_gilt_arrived
                                                , 0, 0, @current_status, 0
                                                )";
                    // On the PC an arrival is saved again when replayed, so the insert becomes an
                    // update of the row with the same primary identity.
                    if (DataAccessLayer.Database.isPC)
                        cmd.CommandText = @"IF NOT EXISTS (SELECT primary_identity FROM [HDR_SOWS] WHERE primary_identity = @primary_identity)
                                            BEGIN " + query + @"
                                            END
                                          ELSE
                                            BEGIN
                                              UPDATE [HDR_SOWS]
                                                 SET transponder = @transponder, tattoo = @tattoo
                                                   , alt_id_1 = @alt_id_1, alt_id_2 = @alt_id_2, alt_id_3 = @alt_id_3
                                                   , genetics = @genetics, herd_category = @herd_category
                                                   , name = @name, origin = @origin, date_of_birth = @date_of_birth
                                                   , date_arrived = @date_arrived, date_gilt_arrived = @date_gilt_arrived
                                               WHERE primary_identity = @primary_identity
                                            END";
                    else
                        cmd.CommandText = query;
                    cmd.Parameters.Clear();
                    // identity_id comes from the pig and primary_identity from the arrival, so the
                    // pig's IdentityKey must already be set when the event is saved.
                    AddParameter(cmd, "@identity_id", ev.Pig.IdentityKey);
                    AddParameter(cmd, "@primary_identity", arrival.Identity);
                    AddParameter(cmd, "@transponder", arrival.Transponder);
                    AddParameter(cmd, "@tattoo", arrival.Tattoo);
                    AddParameter(cmd, "@alt_id_1", arrival.AltId1);
                    AddParameter(cmd, "@alt_id_2", arrival.AltId2);
                    AddParameter(cmd, "@alt_id_3", arrival.AltId3);
                    AddParameter(cmd, "@genetics", arrival.Genetics);
                    AddParameter(cmd, "@herd_category", arrival.HerdCategory);
                    AddParameter(cmd, "@name", arrival.Name);
                    AddParameter(cmd, "@origin", arrival.Origin);
                    // A null or empty birth date string is stored as NULL; any other is parsed by
                    // Farm.StrToDate and reformatted as yyyyMMdd.
                    AddParameter(cmd, "@date_of_birth", (arrival.DateOfBirth != null && arrival.DateOfBirth != "") ? (object)Farm.StrToDate(arrival.DateOfBirth).ToString("yyyyMMdd") : DBNull.Value);
                    AddParameter(cmd, "@date_arrived", ev.EventDate.ToString("yyyyMMdd"));
                    // A gilt arrival is also the gilt's arrival date (as in Sow.RefreshHeaderDetails).
                    AddParameter(cmd, "@date_gilt_arrived", ev.EventType == (short)Enumerations.EventCode.GILT_ARRIVAL ? (object)ev.EventDate.ToString("yyyyMMdd") : DBNull.Value);
                    // The status is the pig's current one, cast to its integer code.
                    AddParameter(cmd, "@current_status", (int)ev.Pig.Status);
                    cmd.ExecuteNonQuery();
                    // Cleared so EventDB.SaveEvent starts on the same command with no leftover
                    // parameters.
                    cmd.Parameters.Clear();
                }

                // The event row is written through the shared command, so it commits or rolls back
                // together with the header insert.
                Events.EventDB.SaveEvent(cmd, ev);

                // Renames the header found by the old identity (ev.Identity) after the event row
                // is written; an empty new identity skips the rename.
                if (ev is Events.IChangeIdentity && ((Events.IChangeIdentity)ev).NewIdentity != "")
                    UpdateByIdentity(cmd, "primary_identity", ((Events.IChangeIdentity)ev).NewIdentity, ev.Identity);
                // A transponder event writes its NewIdentity, whatever it holds and an empty value
                // included, to the row found by the sow's primary identity.
                if (ev is Events.Transponder)
                    UpdateByIdentity(cmd, "transponder", ((Events.Transponder)ev).NewIdentity, ev.Identity);

                // The fostered counts on the farrowings, which EventDB.DeleteEvent lowers again
                // when the event is deleted.
                if (ev.EventId == 0 && ev is Events.Fostering)
                {
                    // Piglets is the count as text; AddToFarrowing parses it with Int32.Parse, so
                    // a non-number throws and rolls the whole save back.
                    string pg = ((Events.Fostering)ev).Piglets;
                    // The giving sow's farrowing gains the count under FOSTERED_OFF; when
                    // identityOnKey is set, the receiving sow's farrowing gains it under
                    // FOSTERED_ON.
                    AddToFarrowing(cmd, ev.Pig.IdentityKey, ev.EventDate, XMLNames.FOSTERED_OFF, pg);
                    if (((Events.Fostering)ev).identityOnKey != "")
                        AddToFarrowing(cmd, ((Events.Fostering)ev).identityOnKey, ev.EventDate, XMLNames.FOSTERED_ON, pg);
                }
                // Only new events (EventId 0) adjust the farrowings, so resaving an edited
                // fostering or nurse sow weaning does not add its count twice.
                if (ev.EventId == 0 && ev is Events.NurseSowWeaning && ((Events.NurseSowWeaning)ev).FosteredOn != "")
                    AddToFarrowing(cmd, ev.Pig.IdentityKey, ev.EventDate, XMLNames.FOSTERED_ON, ((Events.NurseSowWeaning)ev).FosteredOn);

                // Committed only after every statement above has succeeded.
                trans.Commit();
                saved = true;
            }
            catch (Exception)
            {
                // Any failure undoes all the statements and rethrows, so the method returns true
                // whenever it returns at all.
                trans.Rollback();
                throw;
            }
            finally
            {
                // Runs on both paths; the connection itself is not closed here.
                trans.Dispose();
                cmd.Dispose();
            }
            return saved;
        }

        private static void UpdateByIdentity(IDbCommand cmd, string column, string value, string identity)
        {
            // The column name is spliced into the SQL text while the values go in as parameters;
            // the two callers pass only primary_identity and transponder.
            cmd.CommandText = "UPDATE HDR_SOWS SET " + column + " = @value WHERE primary_identity = @identity";
            // Parameters are cleared before and after, because the same command serves the other
            // statements of the transaction.
            cmd.Parameters.Clear();
            AddParameter(cmd, "@value", value);
            AddParameter(cmd, "@identity", identity);
            cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
        }

        /// <summary>
        /// Adds count to the tag (ON or OF) of the sow's latest farrowing on or before date.
        /// </summary>
        private static void AddToFarrowing(IDbCommand cmd, string identityKey, DateTime date, string tag, string count)
        {
            // Sorted newest first with only the first row read, so the farrowing chosen is the
            // latest one dated on or before the event, the same day included.
            cmd.CommandText = "SELECT transaction_id, xml_event_fields FROM BH_EVENTS WHERE identity_id = @identity_id AND event_type = @event_type"
                + " AND event_date <= @event_date ORDER BY event_date DESC";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@identity_id", identityKey);
            AddParameter(cmd, "@event_type", (short)Enumerations.EventCode.FARROWING);
            AddParameter(cmd, "@event_date", date.ToString("yyyyMMdd"));
            int transactionId = 0;
            string xml = "";
            using (IDataReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    transactionId = reader.GetInt32(0);
                    xml = reader.GetString(1);
                }
            }
            // With no farrowing found, transactionId stays 0 and nothing is changed.
            if (transactionId == 0) return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // The XmlNodeList indexer gives null when the tag is absent, and the farrowing is then
            // left unchanged.
            XmlNode node = doc.GetElementsByTagName(tag)[0];
            if (node == null) return;
            // Adds the count to the stored number: an ON of 3 and a count of 2 store 5, and a
            // negative count lowers it.
            node.InnerText = (Int32.Parse(node.InnerText) + Int32.Parse(count)).ToString();
            // The whole XML document is written back over the old field.
            cmd.CommandText = "UPDATE BH_EVENTS SET xml_event_fields = @xml_event_fields WHERE transaction_id = @transaction_id";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@xml_event_fields", doc.OuterXml);
            AddParameter(cmd, "@transaction_id", transactionId);
            cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
        }

        /// <summary>
        /// Update the sow header from the sow's replayed details, or delete it once the sow has no
        /// events left.
        /// </summary>
        internal static void UpdateHeaderDetails(Sow sow)
        {
            using (IDbCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // The primary identity is not part of this update; renames reach the header only
                // through SaveEvent.
                if (sow.Exists())
                {
                    cmd.CommandText = @"UPDATE [HDR_SOWS]
                                           SET transponder = @transponder, tattoo = @tattoo
                                             , alt_id_1 = @alt_id_1, alt_id_2 = @alt_id_2, alt_id_3 = @alt_id_3
                                             , genetics = @genetics, herd_category = @herd_category
                                             , name = @name, origin = @origin, date_of_birth = @date_of_birth
                                             , date_last_served = @date_last_served
                                             , date_last_farrowed = @date_last_farrowed
                                             , date_last_weaned = @date_last_weaned
                                             , date_last_event = @date_last_event
                                             , date_arrived = @date_arrived
                                             , date_gilt_arrived = @date_gilt_arrived
                                             , date_gilt_service = @date_gilt_service
                                             , date_disposed = @date_disposed
                                             , died = @died
                                             , current_parity = @current_parity
                                             , current_cycle = @current_cycle
                                             , current_status = @current_status
                                             , barn = @barn, room = @room, pen = @pen
                                             , is_marked_for_cull = @is_marked_for_cull
                                             , gilt_heat_checks = @gilt_heat_checks
                                         WHERE identity_id = @identity_id";
                    AddParameter(cmd, "@transponder", sow.Transponder);
                    AddParameter(cmd, "@tattoo", sow.Tattoo);
                    AddParameter(cmd, "@alt_id_1", sow.AltId1);
                    AddParameter(cmd, "@alt_id_2", sow.AltId2);
                    AddParameter(cmd, "@alt_id_3", sow.AltId3);
                    AddParameter(cmd, "@genetics", sow.Genetics);
                    AddParameter(cmd, "@herd_category", sow.HerdCategory);
                    AddParameter(cmd, "@name", sow.Name);
                    AddParameter(cmd, "@origin", sow.Origin);
                    // Every date goes through DateOrNull, so sentinel dates are stored as NULL.
                    AddParameter(cmd, "@date_of_birth", DateOrNull(sow.DateOfBirth));
                    AddParameter(cmd, "@date_last_served", DateOrNull(sow.LastServiceDate));
                    AddParameter(cmd, "@date_last_farrowed", DateOrNull(sow.LastFarrowedDate));
                    AddParameter(cmd, "@date_last_weaned", DateOrNull(sow.LastWeanedDate));
                    AddParameter(cmd, "@date_last_event", DateOrNull(sow.LastEventDate));
                    AddParameter(cmd, "@date_arrived", DateOrNull(sow.ArrivalDate));
                    AddParameter(cmd, "@date_gilt_arrived", DateOrNull(sow.GiltArrivalDate));
                    AddParameter(cmd, "@date_gilt_service", DateOrNull(sow.GiltServiceDate));
                    AddParameter(cmd, "@date_disposed", DateOrNull(sow.DisposalDate));
                    // As for boars, died is NULL while the sow is not disposed (1 died, 0 sold, 2
                    // transferred).
                    AddParameter(cmd, "@died", sow.DisposalDate == DateTime.MaxValue ? DBNull.Value : (object)sow.Died);
                    AddParameter(cmd, "@current_parity", sow.Parity);
                    AddParameter(cmd, "@current_cycle", sow.Cycle);
                    AddParameter(cmd, "@current_status", (int)sow.Status);
                    AddParameter(cmd, "@barn", sow.Barn);
                    AddParameter(cmd, "@room", sow.Room);
                    AddParameter(cmd, "@pen", sow.Pen);
                    // The cull flag is stored as 1 or 0.
                    AddParameter(cmd, "@is_marked_for_cull", sow.IsMarkedForCull ? 1 : 0);
                    AddParameter(cmd, "@gilt_heat_checks", sow.GiltHeatChecks);
                }
                else
                    cmd.CommandText = "DELETE FROM [HDR_SOWS] WHERE identity_id = @identity_id";
                // The UPDATE and the DELETE both key on identity_id, so the parameter is added
                // after the branch; a key with no row changes nothing and raises no error.
                AddParameter(cmd, "@identity_id", sow.IdentityKey);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds to the PRODUCTION_SUMMARY row of an event's day what the event of eventType counts:
        /// an event row found only after the change counts up, one found only before counts down,
        /// and an edited one counts down its old values and up its new ones.
        /// </summary>
        internal static void UpdateProductionSummary(Sow before, Sow after, bool isDelete, short eventType)
        {
            // Holds the net change per day and per summary column. It is built before any SQL
            // runs, so each day gets one UPDATE.
            Dictionary<DateTime, Dictionary<string, int>> days = new Dictionary<DateTime, Dictionary<string, int>>();
            foreach (DataRow row in before.Events.Rows)
            {
                DataRow now = FindRow(after.Events, row[2]);
                // A row counts down when it is of eventType and is either gone after the change or
                // differs in date (column 0) or XML fields (column 3). Rows matched by event id
                // (column 2) and unchanged are skipped on both sides, and events of other types
                // are ignored.
                if ((short)row[1] == eventType && (now == null || now[3].ToString() != row[3].ToString() || !now[0].Equals(row[0])))
                    Count(days, row, -1);
            }
            foreach (DataRow row in after.Events.Rows)
            {
                DataRow then = FindRow(before.Events, row[2]);
                // For example, an edited farrowing that goes from 10 to 12 liveborn on the same
                // day counts -10 from the before row and +12 here, a net +2 liveborns and -1 + 1 =
                // 0 farrowings.
                if ((short)row[1] == eventType && (then == null || then[3].ToString() != row[3].ToString() || !then[0].Equals(row[0])))
                    Count(days, row, 1);
            }

            using (IDbCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // One statement per day, built only from the columns that day touched.
                foreach (KeyValuePair<DateTime, Dictionary<string, int>> day in days)
                {
                    string set = "";
                    cmd.Parameters.Clear();
                    foreach (KeyValuePair<string, int> col in day.Value)
                    {
                        // Builds for example "farrowings = farrowings + @farrowings, liveborns =
                        // liveborns + @liveborns"; a net change of 0 is still added.
                        set += (set == "" ? "" : ", ") + col.Key + " = " + col.Key + " + @" + col.Key;
                        AddParameter(cmd, "@" + col.Key, col.Value);
                    }
                    // A day holds an empty dictionary when Count met an event type it has no case
                    // for, and such a day is skipped.
                    if (set == "") continue;
                    AddParameter(cmd, "@summary_date", day.Key.ToString("yyyyMMdd"));
                    cmd.CommandText = "UPDATE PRODUCTION_SUMMARY SET " + set + " WHERE summary_date = @summary_date";
                    // The first event of a day creates its row with every other count at 0.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        string columns = "", values = "";
                        // The insert names every summary column: touched ones reuse the parameters
                        // already added and the rest start at 0, so a first change that is a
                        // decrease inserts a negative count.
                        foreach (string col in SummaryColumns)
                        {
                            columns += ", " + col;
                            values += day.Value.ContainsKey(col) ? ", @" + col : ", 0";
                        }
                        cmd.CommandText = "INSERT INTO PRODUCTION_SUMMARY (summary_date" + columns + ") VALUES (@summary_date" + values + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// The column list for the insert. It holds every column Count can touch, and
        /// nurse_sows_complete_weaned, which Count never adds to, is always inserted as 0.
        /// </summary>
        private static readonly string[] SummaryColumns = { "total_services", "repeat_services", "gilt_services", "total_matings",
            "farrowings", "liveborns", "stillborns", "mummifieds", "total_losses", "sows_complete_weaned", "nurse_sows_weaned",
            "piglets_weaned", "sub_standard_weaned", "fostered_off", "fostered_on", "induced_farrowings", "assisted_farrowings",
            "nurse_sows_complete_weaned", "litters_weaned", "sows_complete_weaned_with_zero", "transfered_off" };

        private static DataRow FindRow(DataTable events, object eventId)
        {
            // Matches on column 2 with Equals, which compares boxed values by type as well, so
            // both tables must hold the event id in the same type.
            foreach (DataRow row in events.Rows)
                if (row[2].Equals(eventId)) return row;
            return null;
        }

        /// <summary>
        /// Adds sign times what one event row counts to its day. The row's description column
        /// (filled by the sow's replay) tells a first service and a repeat from a further mating.
        /// </summary>
        private static void Count(Dictionary<DateTime, Dictionary<string, int>> days, DataRow row, int sign)
        {
            // The time of day is dropped, so all events of one calendar day add to the same
            // summary row.
            DateTime date = ((DateTime)row[0]).Date;
            if (!days.ContainsKey(date)) days[date] = new Dictionary<string, int>();
            Dictionary<string, int> c = days[date];
            XmlDocument doc = new XmlDocument();
            // The XML fields are parsed for every row, even for types that read nothing from them.
            doc.LoadXml(row[3].ToString());
            switch ((short)row[1])
            {
                case 270:
                    // Every mating adds to total_matings. The localized description then decides
                    // whether it is also a first service, which counts as a gilt service when
                    // column 8 is 0, or a repeat; any other mating adds only to total_matings.
                    Add(c, "total_matings", sign);
                    string label = row[5].ToString();
                    if (label.StartsWith("X1 1st " + Language.GetString("Service")))
                    {
                        Add(c, "total_services", sign);
                        if (Convert.ToInt32(row[8]) == 0) Add(c, "gilt_services", sign);
                    }
                    else if (label.StartsWith("X1 ") && label.EndsWith(Language.GetString("Repeat")))
                        Add(c, "repeat_services", sign);
                    break;
                case 170:
                    Add(c, "farrowings", sign);
                    // LIVEBORN is used when the tag exists; otherwise the boar and gilt liveborns
                    // are added, e.g. 5 and 6 give 11. A LIVEBORN tag that is present but not a
                    // number counts 0.
                    int lb = Number(doc, XMLNames.LIVEBORN);
                    if (doc.GetElementsByTagName(XMLNames.LIVEBORN)[0] == null)
                        lb = Number(doc, XMLNames.LIVEBORN_BOAR) + Number(doc, XMLNames.LIVEBORN_GILT);
                    Add(c, "liveborns", sign * lb);
                    Add(c, "stillborns", sign * Number(doc, XMLNames.STILLBORN));
                    Add(c, "mummifieds", sign * Number(doc, XMLNames.MUMMIFIED));
                    // Induced and assisted each count one farrowing when their tag reads as yes.
                    if (IsYes(doc, XMLNames.INDUCED)) Add(c, "induced_farrowings", sign);
                    if (IsYes(doc, XMLNames.ASSISTED)) Add(c, "assisted_farrowings", sign);
                    break;
                case 210:
                    // Losses count piglets, not events.
                    Add(c, "total_losses", sign * Number(doc, XMLNames.PIGLETS));
                    break;
                case 220:
                    Add(c, "piglets_weaned", sign * Number(doc, XMLNames.TOTAL_WEANED));
                    Add(c, "sub_standard_weaned", sign * Number(doc, XMLNames.SUBSTANDARD));
                    break;
                case 260:
                    // A nurse sow weaning counts one nurse sow, its weaned and substandard
                    // piglets, and its PIGLETS_ON as fostered on.
                    Add(c, "nurse_sows_weaned", sign);
                    Add(c, "piglets_weaned", sign * Number(doc, XMLNames.TOTAL_WEANED));
                    Add(c, "sub_standard_weaned", sign * Number(doc, XMLNames.SUBSTANDARD));
                    Add(c, "fostered_on", sign * Number(doc, XMLNames.PIGLETS_ON));
                    break;
                case 265:
                    // A complete weaning counts one sow and one litter, plus one under
                    // sows_complete_weaned_with_zero when TOTAL_WEANED is 0 or missing.
                    Add(c, "sows_complete_weaned", sign);
                    Add(c, "litters_weaned", sign);
                    Add(c, "piglets_weaned", sign * Number(doc, XMLNames.TOTAL_WEANED));
                    Add(c, "sub_standard_weaned", sign * Number(doc, XMLNames.SUBSTANDARD));
                    if (Number(doc, XMLNames.TOTAL_WEANED) == 0) Add(c, "sows_complete_weaned_with_zero", sign);
                    break;
                case 185:
                    // A fostering between two sows moves PG off one and on to the other; a single
                    // sow's PG is on when positive and off when negative.
                    int pg = Number(doc, XMLNames.PIGLETS);
                    bool single = doc.GetElementsByTagName("SingleIdentity")[0] != null;
                    // For example, between two sows a PIGLETS of 4 adds 4 off and 4 on; a single
                    // sow with -3 adds only 3 off, and with 0 adds nothing.
                    if (!single || pg < 0) Add(c, "fostered_off", sign * Math.Abs(pg));
                    if (!single || pg > 0) Add(c, "fostered_on", sign * Math.Abs(pg));
                    break;
                case 295:
                    // Counts transfer events, not piglets.
                    Add(c, "transfered_off", sign);
                    break;
            }
        }

        private static void Add(Dictionary<string, int> counts, string column, int value)
        {
            // A missing column starts at 0, so signed values accumulate: -10 then +12 leaves 2.
            counts[column] = (counts.ContainsKey(column) ? counts[column] : 0) + value;
        }

        private static int Number(XmlDocument doc, string tag)
        {
            XmlNode node = doc.GetElementsByTagName(tag)[0];
            int value;
            // A missing tag, or text that is not an integer, counts as 0.
            return (node != null && int.TryParse(node.InnerText, out value)) ? value : 0;
        }

        private static bool IsYes(XmlDocument doc, string tag)
        {
            XmlNode node = doc.GetElementsByTagName(tag)[0];
            // The test ignores case: yes, y, true or 1 mean yes, and anything else or a missing
            // tag means no.
            string value = node == null ? "" : node.InnerText.ToLower();
            return value == "yes" || value == "y" || value == "true" || value == "1";
        }

        /// <summary>
        /// Active sows at a barn and room; column 0 is the primary identity.
        /// </summary>
        internal static DataTable GetSowsByLocation(string barn, string room)
        {
            DataTable dt = new DataTable();
            using (IDbCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // date_disposed IS NULL selects sows not disposed, since UpdateHeaderDetails
                // writes the not-disposed sentinel as NULL.
                cmd.CommandText = @"SELECT primary_identity FROM [HDR_SOWS]
                                     WHERE barn = @barn AND room = @room AND date_disposed IS NULL
                                     ORDER BY primary_identity";
                AddParameter(cmd, "@barn", barn);
                AddParameter(cmd, "@room", room);
                // The DataTable takes its single column from the reader's schema.
                using (IDataReader dr = cmd.ExecuteReader())
                    dt.Load(dr);
            }
            return dt;
        }
    }
}
