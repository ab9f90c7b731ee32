/*
 * Writes breeding events to BH_EVENTS and, on the server database only, keeps a matching row in
 * CURRENT_EVENTS. Every method picks its connection from Database.isPC:
 * ConnControl.ExpressConnection when true, ConnControl.Connection otherwise. SaveEvent(boBase)
 * opens a transaction and hands the command to SaveEvent(IDbCommand, boBase), which inserts when
 * EventId is 0 and updates otherwise. DeleteEvent reads the row through GetEvent and, for a few
 * event types, first lowers the counts stored in the XML of an earlier farrowing event or updates
 * semen data. It then removes or flags the row. CheckTransponderExist is a separate lookup across
 * the sow and boar header tables.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using DataAccessLayer;
using CommonLibrary;
using BusinessLayer.Pigs;
using System.Xml;


namespace BusinessLayer.Events
{
    /// <summary>
    /// Data acess for all events transactions
    /// </summary>
    internal static class EventDB
    {
        
        /// <summary>
        /// Save event to DB
        /// </summary>
        /// <param name="ev">Event's object to save</param>
        /// <returns>True if saved successfully</returns>
        internal static bool SaveEvent(boBase ev)
        {
            IDbCommand cmd;
            IDbConnection conn;
            if (Database.isPC)
                conn = ConnControl.ExpressConnection;
            else
                conn = ConnControl.Connection;
            DbTransaction transaction;
            bool flag = false;
            cmd = conn.CreateCommand();
            try
            {
                // The transaction is attached to the command, so every statement the inner
                // SaveEvent issues runs in one unit of work, including the @@identity lookup and
                // the CURRENT_EVENTS insert. A failure in any of them rolls back the BH_EVENTS
                // insert or update as well.
                transaction = (DbTransaction)conn.BeginTransaction();
                cmd.Transaction = transaction;
                try
                {
                    EventDB.SaveEvent(cmd, ev);
                    transaction.Commit();
                    // flag becomes true only after Commit succeeds; every failure path rethrows
                    // instead of returning false.
                    flag = true;
                }
                catch (Exception ex)
                {
					#region    logging
					string line = "";
                    line = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                    Logger.log2file("boBase(EventDB)", "SaveEvent", "Exception : " + ex.Message + " - " + line, ex.StackTrace);
					#endregion
                    // Rollback undoes whatever the inner SaveEvent managed to run before the
                    // failure; the exception then goes on to the outer catch.
                    transaction.Rollback();
					throw ex;
                }
                finally
                {
                    // The transaction is disposed after either Commit or Rollback.
                    transaction.Dispose();
                }
            }
            catch (Exception ex)
            {
				#region
				// This catch also receives the exception rethrown by the inner catch, so a failed
				// save writes two log entries, while a failure in BeginTransaction writes one.
				string line = "";
                line = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                Logger.log2file("boBase(EventDB)", "SaveEvent", "Exception : " + ex.Message + " - " + line, ex.StackTrace);
				#endregion
				throw ex;
            }
            finally
            {
                // Only the command is disposed; the connection comes from ConnControl and is left
                // as it is for other callers.
                cmd.Dispose();
            }

            return flag;
        }

        /// <summary>
        /// Adds a text parameter to the command
        /// </summary>
        /// <param name="cmd">IDbCommand receiving the parameter</param>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        private static void AddParameter(IDbCommand cmd, string name, string value)
        {
            // A null value is stored as an empty string, so a missing identity or XML text reaches
            // the database as '' rather than DBNull.
            IDbDataParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            param.Value = value ?? "";
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Save event to DB
        /// </summary>
        /// <param name="cmd">IDbCommand to execute query</param>
        /// <param name="ev">Event's object to save</param>
        internal static void SaveEvent(IDbCommand cmd, boBase ev)
        {
            // The caller must supply a command that already has its connection and, if needed, its
            // transaction; this overload opens, commits and rolls back nothing.
            cmd.CommandType = CommandType.Text;
            try
            {
                // EventId 0 marks a new event; any other value is taken as the transaction_id of
                // an existing BH_EVENTS row.
                if (ev.EventId == 0)
                {



                    // currenttime is captured once and used for the CURRENT_EVENTS creation_date,
                    // while the BH_EVENTS insert reads DateTime.Now again, so the two timestamps
                    // can differ by a few milliseconds.
                    DateTime currenttime = DateTime.Now;

                    //Transaction id not set. Insert data in BH_EVENTS
                    cmd.CommandText = @"INSERT INTO BH_EVENTS 
                                                  ( identity_id
                                                  , is_female
                                                  , is_updated
                                                  , is_deleted
                                                  , status
                                                  , event_date
                                                  , event_type
                                                  , creation_date
                                                  , xml_event_fields 
                                                  )
                                           VALUES ( @identity_id
                                                  , " + ((ev.Sex == "S") ? 1 : 0) + @"
                                                  , 0
                                                  , 0
                                                  , 0
                                                  , '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                                  , " + ev.EventType + @"
                                                  , '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + @"'
                                                  , @xml_event_fields)";
                    // The INSERT text above writes is_female as 1 only when Sex is "S", sets
                    // is_updated, is_deleted and status to 0, and stores event_date as yyyyMMdd
                    // text; only the identity and the XML go through parameters. Clearing first
                    // drops parameters left from an earlier statement on a reused command.
                    cmd.Parameters.Clear();
                    // An event with no Pig is stored with an empty identity_id.
                    AddParameter(cmd, "@identity_id", (ev.Pig == null) ? "" : ev.Pig.IdentityKey);
                    // All event-specific values travel in this single XML text column.
                    AddParameter(cmd, "@xml_event_fields", ev.xmlFieldsToSend.ToString());

                    cmd.ExecuteNonQuery();

                    //Insertion of current event for current data model 
                    if (ev.EventType != 230 && ev.EventType != 231 //VO 
                        && ev.EventType != 55 && ev.EventType != 9965  //PMU
                        && Database.isPC == false )
                    {
                        //Table CURRENT EVENTS is fill with event currents 
                        //Event most recent for any of identities
                        string TransactionId = "";
                        // The CURRENT_EVENTS copy is written only on the server database and never
                        // for event types 230, 231, 55 and 9965; those events exist only in
                        // BH_EVENTS.
                        string CurentIdentityKey = "";


                        //Select last id inserted in bh_event
                        cmd.CommandText = "select @@identity as Event_ID";
                        cmd.Parameters.Clear();
                        // @@identity returns the last identity value generated on this connection,
                        // here the transaction_id of the BH_EVENTS row just inserted; it is kept
                        // as text and placed directly into the next INSERT.
                        TransactionId = cmd.ExecuteScalar().ToString();




                        //Get curent identity in HDR_SOWS or HDR_BOARS
                        //Check sex
                        if (ev.Sex == "S")
                        {
                            // Female events are looked up only in HDR_SOWS.
                            cmd.CommandText = @"select primary_identity from HDR_SOWS where identity_id=@identity_id";

                        }
                        else //Sex male
                        {

                            // A male identity may be a boar, a semen batch or a boar group; UNION
                            // merges the three lookups and ExecuteScalar takes the first row's
                            // value.
                            cmd.CommandText = @"select primary_identity from HDR_BOARS where identity_id=@identity_id
                                            union
                                            select primary_identity from HDR_SEMEN_BATCHES where identity_id=@identity_id
                                            union
                                            select primary_identity from HDR_BOAR_GROUPS where identity_id=@identity_id
                                           ";
                        }
                        AddParameter(cmd, "@identity_id", (ev.Pig == null) ? "" : ev.Pig.IdentityKey);


                        // If no header row matches, ExecuteScalar yields null and the ToString
                        // call throws, which ends the save. Under SaveEvent(boBase), this also
                        // rolls back the BH_EVENTS insert.
                        CurentIdentityKey = cmd.ExecuteScalar().ToString();

                        //Insert in current events 
                        cmd.CommandText = @"INSERT INTO CURRENT_EVENTS 
                                                  ( transaction_id
                                                  , identity_id
                                                  , is_female
                                                  , primary_identity                                                  
                                                  , event_date
                                                  , event_type
                                                  , creation_date
                                                  )
                                           VALUES ( " + TransactionId + @"
                                                  , @identity_id
                                                  , " + ((ev.Sex == "S") ? 1 : 0) + @"
                                                  , @primary_identity                                                 
                                                  , '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                                  , " + ev.EventType + @"
                                                  , '" + currenttime.ToString("yyyy-MM-dd HH:mm:ss.fff") + @"')";
                        // CURRENT_EVENTS reuses the BH_EVENTS transaction_id, which lets the
                        // update and delete paths address both tables with the same ev.EventId.
                        cmd.Parameters.Clear();
                        AddParameter(cmd, "@identity_id", (ev.Pig == null) ? "" : ev.Pig.IdentityKey);
                        AddParameter(cmd, "@primary_identity", CurentIdentityKey);

                        cmd.ExecuteNonQuery();
                    }




                }
                else //if ev.eventId != 0
                {
                    // Transaction id set. Update data in BH_EVENTS
                    DateTime currenttime = DateTime.Now;
                    // is_updated becomes 1 only on the server database; on the PC it is written as
                    // 0. identity_id and creation_date are not changed by an update, only sex,
                    // date, type, XML and last_update_date.
                    cmd.CommandText = @"UPDATE BH_EVENTS                                           
                                       SET is_female = " + ((ev.Sex == "S") ? 1 : 0) + @"
                                         , is_updated = " + ((Database.isPC == true) ? 0 : 1) + @"
                                         , event_date = '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                         , event_type = " + ev.EventType + @"
                                         , last_update_date = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + @"'
                                         , xml_event_fields = @xml_event_fields
                                     WHERE transaction_id = " + ev.EventId;
                    cmd.Parameters.Clear();
                    AddParameter(cmd, "@xml_event_fields", ev.xmlFieldsToSend.ToString());

                    cmd.ExecuteNonQuery();


                    //Update in current events 
                    if (Database.isPC == false)
                    {
                        // Only the server keeps CURRENT_EVENTS in step; its identity_id and
                        // primary_identity are not refreshed by an update.
                        cmd.CommandText = @"UPDATE CURRENT_EVENTS                                           
                                       SET is_female = " + ((ev.Sex == "S") ? 1 : 0) + @"                                         
                                         , event_date = '" + ev.EventDate.ToString("yyyyMMdd") + @"'
                                         , event_type = " + ev.EventType + @"
                                         , last_update_date = '" + currenttime.ToString("yyyy-MM-dd HH:mm:ss.fff") + @"'
                                     WHERE transaction_id = " + ev.EventId;
                        // The CURRENT_EVENTS update takes no parameters, so the XML parameter from
                        // the previous statement is removed.
                        cmd.Parameters.Clear();
                        cmd.ExecuteNonQuery();

                    }

                }
            }
            catch (Exception ex)
            {
                // Every failure goes back to the caller, which decides whether to roll back.
                throw ex;
            }
        }



        /// <summary>
        /// Check if transponder number already exists
        /// </summary>
        /// <param name="transponder">Transponder identity</param>
        /// <returns>True if the transponder identity already exists</returns>
        internal static bool CheckTransponderExist(string transponder)
        {

            object returnValue;
            IDbCommand cmd;
            IDbConnection conn;
            if (Database.isPC)
                conn = ConnControl.ExpressConnection;
            else
                conn = ConnControl.Connection;
            cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                // HDR_SOWS is checked first; a non-zero count returns true without querying boars.
                cmd.CommandText = "SELECT count(*) FROM [HDR_SOWS] WHERE transponder = @transponder";
                AddParameter(cmd, "@transponder", transponder);
                returnValue = cmd.ExecuteScalar();

                // A null result or a count of "0" falls through to HDR_BOARS. The @transponder
                // parameter stays on the command, so the second query reuses it.
                if (returnValue == null || (returnValue.ToString()) == "0")
                {

                    cmd.CommandText = "SELECT count(*) FROM [HDR_BOARS] WHERE transponder = @transponder";
                    returnValue = cmd.ExecuteScalar();
                    if (returnValue == null || (returnValue.ToString()) == "0")
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

            }
            finally
            {
                // Because the returns sit inside the try, the command is disposed on every path.
                // Exceptions are not caught and reach the caller.
                cmd.Dispose();
            }

        }



        /// <summary>
        /// Delete an event from the database
        /// </summary>
        /// <param name="eventId">Transaction ID of the event</param>
        /// <returns>True if an event is deleted</returns>
        internal static bool DeleteEvent(int eventId)
        {
            IDbCommand cmd;
            IDbConnection conn;
            if (Database.isPC)
                conn = ConnControl.ExpressConnection;
            else
                conn = ConnControl.Connection;
            DbTransaction transaction = null;
            bool flag = false;
            cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                // GetEvent runs on its own command. Exactly one row must come back; otherwise
                // nothing is deleted and false is returned.
                DataTable dt = EventDB.GetEvent(eventId);
                if (dt.Rows.Count == 1)
                {
                    try
                    {
                        //Update for OF semen 157(old id bris transmis to insémination Record) and Bris Semen Dose 185
                        //If event_type=157(Old identity bris transmis) then we need to UPDATE SEMEN_BATCHES primary identity
                        if (Convert.ToInt16(dt.Rows[0]["event_type"].ToString()) == (short)Enumerations.EventCode.SEMEN_COLLECTION)
                        {
                            // For a semen collection, the BK tag of the event XML names a semen
                            // identity whose header is updated with DateCollected set to
                            // DateTime.MinValue.
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(dt.Rows[0]["xml_event_fields"].ToString());
                            XmlNodeList boarIdentity = xml.GetElementsByTagName(XMLNames.BATCH_IDENTITY_KEY.ToString());
                            // GetElementsByTagName returns an empty list for a missing tag, and
                            // its indexer then returns null, so a missing or empty BK tag skips
                            // the update.
                            if (boarIdentity[0] != null && boarIdentity[0].InnerText != "")
                            {
                                Semen sem = new Semen();
                                sem.IdentityKey = boarIdentity[0].InnerText;
                                sem.DateCollected = DateTime.MinValue;
                                SemenDB.UpdateHeaderDetails(sem);
                            }
                        }
                        else if (Convert.ToInt16(dt.Rows[0]["event_type"].ToString()) == (short)Enumerations.EventCode.FOSTERING)
                        {
                            // For a fostering, IdentityOff and IdentityOn name two sows, and the
                            // PG tag holds a count. That count is subtracted from the OF value of
                            // IdentityOff's latest farrowing and from the ON value of IdentityOn's
                            // latest farrowing.
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(dt.Rows[0]["xml_event_fields"].ToString());
                            XmlNodeList oldIdentity = xml.GetElementsByTagName(XMLNames.IDENTITY_OFF.ToString());
                            string IdentityOff= oldIdentity[0]!=null?oldIdentity[0].InnerText:"";
                           
                            XmlNodeList newIdentity = xml.GetElementsByTagName(XMLNames.IDENTITY_ON.ToString());
                            string IdentityOn =newIdentity[0]!=null?newIdentity[0].InnerText:"";
                            XmlNodeList ofRemoved = xml.GetElementsByTagName(XMLNames.PIGLETS.ToString());
                            // PG must be present: with no PG tag, ofRemoved[0] is null, this line
                            // throws and the delete ends with false.
                            string ofRemovedValue = ofRemoved[0].InnerText;

                            string originalOF = string.Empty;
                            string originalNew = string.Empty;
                            string eventDate = string.Empty;

                            int transactionId = 0;

                            // The farrowing updates and the delete below share one transaction.
                            transaction = (DbTransaction)conn.BeginTransaction();
                            cmd.Transaction = transaction;

                            if (IdentityOff != "")
                            {
                                // This finds the farrowing events of the sow dated on or
                                // before the deleted event; with the descending order, the first
                                // row read is the most recent one.
                                cmd.CommandText =
                                    "SELECT transaction_id,xml_event_fields FROM BH_EVENTS WHERE identity_id=@identity_id AND event_type=" +
                                    (short)Enumerations.EventCode.FARROWING + " AND event_date<=@event_date order by event_date desc";
                                cmd.Parameters.Clear();
                                AddParameter(cmd, "@identity_id", IdentityOff);
                                AddParameter(cmd, "@event_date", dt.Rows[0]["event_date"].ToString());
                                IDataReader reader = cmd.ExecuteReader();
                                try
                                {
                                    if (reader.Read())
                                    {
                                        xml.LoadXml(reader.GetString(1));
                                        oldIdentity = xml.GetElementsByTagName(XMLNames.FOSTERED_OFF.ToString());
                                        // Example: a stored OF of 10 and a PG of 3 give originalOF
                                        // "<OF>10</OF>" and originalNew "<OF>7</OF>". A
                                        // non-numeric value makes Int32.Parse throw, and the
                                        // delete returns false.
                                        originalOF = "<OF>" + oldIdentity[0].InnerText + "</OF>";
                                        originalNew = "<OF>" + (Int32.Parse(oldIdentity[0].InnerText) - Int32.Parse(ofRemovedValue)) + "</OF>";
                                        // eventDate holds the farrowing event's full XML text, not
                                        // a date; the UPDATE below rewrites that text by string
                                        // replacement.
                                        eventDate = reader.GetString(1);
                                        transactionId = reader.GetInt32(0);
                                    }
                                    // The reader is closed before the same command is reused for
                                    // the UPDATE.
                                    reader.Close();

                                    //Update XML event in DB
                                    if (originalOF != "" && originalNew != "")
                                    {
                                        // string.Replace changes every exact occurrence of
                                        // originalOF in the XML text, and the result is written
                                        // back to the farrowing row found above.
                                        cmd.CommandText =
                                            @"UPDATE BH_EVENTS                                           
                                                           SET xml_event_fields = @xml_event_fields 
                                                         WHERE transaction_id =" + transactionId;
                                        cmd.Parameters.Clear();
                                        AddParameter(cmd, "@xml_event_fields", eventDate.Replace(originalOF, originalNew));
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                finally
                                {
                                    if (!reader.IsClosed)
                                        reader.Close();
                                    // The values are reset so the IdentityOn pass below starts
                                    // empty and its originalOF/originalNew test cannot pick up the
                                    // IdentityOff result.
                                    originalOF = "";
                                    originalNew = "";
                                    transactionId = 0;
                                }
                            }

                            if (IdentityOn != "")
                            {
                                cmd.CommandText =
                                    "SELECT transaction_id,xml_event_fields FROM BH_EVENTS WHERE identity_id=@identity_id AND event_type=" +
                                    (short)Enumerations.EventCode.FARROWING + " AND event_date<=@event_date order by event_date desc";
                                cmd.Parameters.Clear();
                                AddParameter(cmd, "@identity_id", IdentityOn);
                                AddParameter(cmd, "@event_date", dt.Rows[0]["event_date"].ToString());
                                IDataReader reader = cmd.ExecuteReader();
                                try
                                {
                                    if (reader.Read())
                                    {
                                        xml.LoadXml(reader.GetString(1));
                                        // Here the ON tag of IdentityOn's farrowing is lowered by
                                        // the same PG count, e.g. ON 8 and PG 3 give "<ON>5</ON>".
                                        newIdentity = xml.GetElementsByTagName(XMLNames.FOSTERED_ON.ToString());
                                        originalOF = "<ON>" + newIdentity[0].InnerText + "</ON>";
                                        originalNew = "<ON>" + (Int32.Parse(newIdentity[0].InnerText) - Int32.Parse(ofRemovedValue)) + "</ON>";
                                        eventDate = reader.GetString(1);
                                        transactionId = reader.GetInt32(0);
                                    }
                                    reader.Close();

                                    //Update XML event in DB
                                    if (originalOF != "" && originalNew != "")
                                    {
                                        cmd.CommandText =
                                            @"UPDATE BH_EVENTS                                           
                                                   SET xml_event_fields = @xml_event_fields 
                                                 WHERE transaction_id =" + transactionId;
                                        cmd.Parameters.Clear();
                                        AddParameter(cmd, "@xml_event_fields", eventDate.Replace(originalOF, originalNew));
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                finally
                                {
                                    if (!reader.IsClosed)
                                        reader.Close();
                                }
                            }
                        }
                        else if (
                        Convert.ToInt16(dt.Rows[0]["event_type"].ToString()) == (short)Enumerations.EventCode.NURSE_SOW)
                        {
                            // For NurseSowWeaning, the FO value of the deleted event is subtracted
                            // from the ON value of the same sow's latest farrowing on or before
                            // the event date.
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(dt.Rows[0]["xml_event_fields"].ToString());
                            XmlNodeList ofRemoved = xml.GetElementsByTagName(XMLNames.PIGLETS_ON.ToString());
                            // A missing FO tag makes ofRemoved[0] null, so this line throws and
                            // the delete returns false; an empty FO skips the adjustment.
                            string ofRemovedValue = ofRemoved[0].InnerText;

                            //Update OF XML tag
                            string originalOF = string.Empty;
                            string originalNew = string.Empty;
                            string eventDate = string.Empty;
                            int transactionId = 0;

                            if (ofRemovedValue != "")
                            {
                                cmd.CommandText =
                                    "SELECT transaction_id,xml_event_fields FROM BH_EVENTS WHERE identity_id=@identity_id AND event_type=" +
                                    (short)Enumerations.EventCode.FARROWING + " AND event_date<=@event_date order by event_date desc";
                                cmd.Parameters.Clear();
                                AddParameter(cmd, "@identity_id", dt.Rows[0]["identity_id"].ToString());
                                AddParameter(cmd, "@event_date", dt.Rows[0]["event_date"].ToString());
                                IDataReader reader = cmd.ExecuteReader();
                                try
                                {
                                    if (reader.Read())
                                    {
                                        xml.LoadXml(reader.GetString(1));
                                        XmlNodeList newIdentity = xml.GetElementsByTagName(XMLNames.FOSTERED_ON.ToString());
                                        originalOF = "<ON>" + newIdentity[0].InnerText + "</ON>";
                                        // Example: ON 12 on the farrowing and FO 4 on the weaning
                                        // give originalNew "<ON>8</ON>".
                                        originalNew = "<ON>" + (Int32.Parse(newIdentity[0].InnerText) - Int32.Parse(ofRemovedValue)) + "</ON>";
                                        eventDate = reader.GetString(1);
                                        transactionId = reader.GetInt32(0);
                                    }
                                    reader.Close();
                                    //Update XML event in DB
                                    if (originalOF != "" && originalNew != "")
                                    {
                                        cmd.CommandText =
                                            @"UPDATE BH_EVENTS                                           
                                                   SET xml_event_fields = @xml_event_fields 
                                                 WHERE transaction_id =" + transactionId;
                                        cmd.Parameters.Clear();
                                        AddParameter(cmd, "@xml_event_fields", eventDate.Replace(originalOF, originalNew));
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                finally
                                {
                                    if (!reader.IsClosed)
                                        reader.Close();
                                }
                            }

                        }
                        else if (Convert.ToInt16(dt.Rows[0]["event_type"].ToString()) ==
                            (short)Enumerations.EventCode.MATINGS)
                        {
                            // For a mating, the BS tag names a semen
                            // identity; UnUseDoses is called only when that semen exists.
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(dt.Rows[0]["xml_event_fields"].ToString());
                            XmlNodeList boarIdentity = xml.GetElementsByTagName(XMLNames.BOAR_OR_SEMEN_IDENTITY.ToString());
                            if (boarIdentity[0] != null && boarIdentity[0].InnerText != "")
                            {
                                Semen sem = new Semen();
                                sem.IdentityKey = boarIdentity[0].InnerText;
                                if (sem.Exists())
                                    sem.UnUseDoses();
                            }
                        }

                        cmd.Parameters.Clear();
                        // A row with status 0, and every row on the PC, is removed physically. On
                        // the server, a row with any other status is kept and flagged with
                        // is_deleted=1 and is_Updated=1.
                        if (Convert.ToByte(dt.Rows[0]["status"]) == 0 || Database.isPC)
                            cmd.CommandText =
                                @"DELETE FROM BH_EVENTS 
                                                 WHERE transaction_id = " + eventId;

                        else   //VIRTUAL DELETION 
                            cmd.CommandText =
                            @"UPDATE BH_EVENTS
                                                   SET is_deleted = 1, is_Updated=1
                                                 WHERE transaction_id = " + eventId;




                        cmd.ExecuteNonQuery();



                        //DELEION OF EVENT FOR CURRENT EVENTS ON THE SERVER 

                        if (Database.isPC == false)
                        {
                            // On the server, the CURRENT_EVENTS row is always removed physically,
                            // whichever BH_EVENTS statement ran above.
                            cmd.CommandText =
                            @"DELETE FROM CURRENT_EVENTS 
                                                 WHERE transaction_id = " + eventId;

                            cmd.ExecuteNonQuery();
                        }




                        // For a fostering these statements run in one transaction committed here;
                        // otherwise each takes effect as it executes. flag turns true only after all
                        // of them have run.
                        if (transaction != null)
                            transaction.Commit();
                        flag = true;
                    }
                    catch (Exception err)
                    {
                        // Any exception ends the delete with flag still false. The error is
                        // logged but not rethrown.
                        Logger.log2file("boBase(EventDB)", "DeleteEvent", "Exception : " + err.Message, err.StackTrace);
                        if (transaction != null)
                            transaction.Rollback();
                        cmd.Dispose();
                    }
                    finally
                    {
                        if (transaction != null)
                            transaction.Dispose();
                        cmd.Dispose();
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.log2file("boBase(EventDB)", "DeleteEvent", "Exception : " + ex.Message, ex.StackTrace);
            }


            finally
            {
                cmd.Dispose();
            }

            // Callers learn of any failure only through a false return.
            return flag;
        }


        /// <summary>
        /// Get details of an even
        /// </summary>
        /// <param name="eventId">The transaction ID of the event</param>
        /// <returns>The event object</returns>
        internal static DataTable GetEvent(int eventId)
        {
            DbDataAdapter adp;
            IDbCommand cmd;
            IDbConnection conn;
            if (Database.isPC)
                conn = ConnControl.ExpressConnection;
            else
                conn = ConnControl.Connection;
            cmd = conn.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                // SELECT * returns every column, including rows already flagged is_deleted.
                // DeleteEvent reads event_type, xml_event_fields, identity_id, event_date and
                // status from it.
                cmd.CommandText =
                    @"SELECT *
                                      FROM [BH_EVENTS]
                                     WHERE transaction_id = " + eventId;
                // The adapter type has to match the provider behind conn, SqlClient on the PC and
                // SQL Server Compact otherwise; the casts throw if they disagree.
                if (Database.isPC)
                    adp = new SqlDataAdapter((SqlCommand)cmd);
                else
                    adp = new SqlCeDataAdapter((SqlCeCommand)cmd);
                DataTable dt = new DataTable();
                // An unknown id yields an empty table rather than an error.
                adp.Fill(dt);
                return dt;

            }
            finally
            {
                cmd.Dispose();
            }

        }





    }

}
