/*
 * Builds and caches the list of current events shown for selection. It also produces a separate,
 * translated list of one animal's past entries. GetEventList loads the current events into the
 * static table dt and fills a short-date text column. It then builds one nested IIF expression
 * that turns each numeric event_type into a localized name, and adds that expression as the
 * computed column event_name. GetUpdatedEventList, UpdateIdentity, UpdateEventDate and
 * DeleteEventDataRow all work on that cached dt, so GetEventList must run first. The static
 * eventNames and i are shared between SetEventName, AddEventName and FinalizeEventNames while the
 * expression is being built.
 */
using System;
using System.Text;
using System.Data;
using System.Xml;

using BusinessLayer.Events;
using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace BusinessLayer
{
    public class EventList
    {
        /// <summary>
        /// Holds the DataColumn expression text while it is being built. It is replaced at the
        /// start of each GetEventList call and emptied after use.
        /// </summary>
        public static StringBuilder eventNames;
        /// <summary>
        /// Cached table shared by every static method in this class. It is null until GetEventList
        /// has run, and the DataViews returned from here all read from it.
        /// </summary>
        public static DataTable dt;

        /// <summary>
        /// Incremented once per AddEventName call, so FinalizeEventNames knows how many closing
        /// brackets the nested IIFs need.
        /// </summary>
        private static int i;   // counter for the number of cases to create

        /// <summary>
        /// returns EventList
        /// this function is the externally facing function that calls private functions to consolidate information to build up event list
        /// </summary>
        /// <returns></returns>
        public static DataView GetEventList()
        {
            // Both values must be reset on each call. Otherwise a second call would append a
            // second IIF chain and over-count the brackets.
            eventNames = new StringBuilder(); // empty out the string builder
            i = 0;              // reset the counter

            DataColumn[] cols = new DataColumn[1];

            // Later code uses fixed column positions in this table: 0 is the key, 1 the identity,
            // 3 the event DateTime, 6 a Boolean female flag and 8 the short date text.
            dt = DataAccessLayer.EventList.GetCurrentEvents();

            // add 'Event Creation_Date_Time_Short' column to each row
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The loop variable i is a local that hides the static counter, so this loop does
                // not disturb the IIF count.
                dt.Rows[i][8] = Farm.DateToStr((DateTime)dt.Rows[i][3]);
            }

            // Must run before the column is added, because it produces the expression text that
            // the column is built from.
            SetEventName();

            // A computed column, so the DataTable evaluates event_name for every row, including
            // rows added or changed later. The expression text is copied into the column at this
            // point.
            dt.Columns.Add("event_name", Type.GetType("System.String"), eventNames.ToString());

            // if previously called, need to clear string builder for next call
            eventNames.Length = 0;

            // Setting column 0 as the primary key is what makes dt.Rows.Find in UpdateEventDate
            // and DeleteEventDataRow work.
            cols[0] = dt.Columns[0];  // Primary Key

            dt.PrimaryKey = cols;

            // return dataview to qdial
            DataView dv = new DataView(dt);
            return dv;
        }
       

        /// <summary>
        /// Get Updated Event List View
        /// Returns the updated datatable.  Used after changing parameters that could cause an event to appear or disappear 
        /// from the selection list 
        /// </summary>
        /// <returns></returns>
        public static DataView GetUpdatedEventList()
        {
            // no need to recatch the new events, since the eventtable should have been updated via any changes and therefore
            // contains the changes within the dt datatable

            // create a data view and return it.  
            DataView dv = new DataView(dt);
            return dv;
        }


        /// <summary>
        /// contains case statements to build up event names
        /// sets static variable eventName
        /// builds datatable column named event_name
        /// </summary>
        private static void SetEventName()
        {

            // maps event column to a more user friendly English name,
            // statically creates the mappings and stores it to the datable
            AddEventName(EventCode.ABORTION, Language.GetString("Abortion"));
            AddEventName(EventCode.BOAR_ARRIVAL, Language.GetString("BoarArrival"));
            AddEventName(EventCode.BOAR_BODY_CONDITION, Language.GetString("BoarBodyCondition"));
            AddEventName(EventCode.BOAR_DEATH, Language.GetString("BoarDeath"));
            AddEventName(EventCode.BOAR_FLAG, Language.GetString("BoarFlag"));
            AddEventName(EventCode.BOAR_GROUP_CREATION, Language.GetString("BoarGroupCreation"));
            AddEventName(EventCode.BOAR_GROUP_JOIN, Language.GetString("BoarGroupJoin"));
            AddEventName(EventCode.BOAR_GROUP_LEAVE, Language.GetString("BoarGroupLeave"));
            AddEventName(EventCode.BOAR_LOCATION_CHANGE, Language.GetString("BoarMovement"));
            AddEventName(EventCode.BOAR_MARK_CULL, Language.GetString("BoarMarkCull"));
            AddEventName(EventCode.BOAR_NOTE, Language.GetString("BoarNote"));
            AddEventName(EventCode.BOAR_RETAG, Language.GetString("BoarRetag"));
            AddEventName(EventCode.BOAR_SALE, Language.GetString("BoarSale"));
            AddEventName(EventCode.BOAR_TREATMENT, Language.GetString("BoarTreatment"));
            AddEventName(EventCode.COMPLETE_WEANING, Language.GetString("CompleteWeaning"));
            AddEventName(EventCode.FARROWING, Language.GetString("Farrowing"));
            AddEventName(EventCode.FOSTERING, Language.GetString("Fostering"));
            AddEventName(EventCode.GILT_ARRIVAL, Language.GetString("GiltArrival"));
            AddEventName(EventCode.GILT_AVAILABLE, Language.GetString("GiltAvailable"));
            AddEventName(EventCode.GILT_RETAINED, Language.GetString("GiltRetained"));
            AddEventName(EventCode.HEAT_CHECK, Language.GetString("ObservedHeat"));
            AddEventName(EventCode.LITTER_NOTE, Language.GetString("LitterNote"));
            AddEventName(EventCode.MATINGS, Language.GetString("Mating"));
            AddEventName(EventCode.NURSE_SOW, Language.GetString("NurseSowWeaning"));
            AddEventName(EventCode.PART_WEANING, Language.GetString("PartWeaning"));
            AddEventName(EventCode.PIGLET_DEFECT, Language.GetString("PigletDefect"));
            AddEventName(EventCode.PIGLET_LOSS, Language.GetString("PigletLoss"));
            AddEventName(EventCode.PIGLET_TREATMENT, Language.GetString("PigletTreatment"));
            AddEventName(EventCode.PREGNANCY_CHECK, Language.GetString("PregnancyCheck"));
            AddEventName(EventCode.SEMEN_COLLECTION, Language.GetString("SemenCollection"));
            AddEventName(EventCode.SEMEN_DELIVERY, Language.GetString("SemenPurchase"));
            AddEventName(EventCode.SOW_ARRIVAL, Language.GetString("SowArrival"));
            AddEventName(EventCode.SOW_BODY_CONDITION, Language.GetString("FemaleBodyCondition"));
            AddEventName(EventCode.SOW_DEATH, Language.GetString("FemaleDeath"));
            AddEventName(EventCode.SOW_FLAG, Language.GetString("FemaleFlag"));
            AddEventName(EventCode.SOW_LOCATION_CHANGE, Language.GetString("FemaleMovement"));
            AddEventName(EventCode.SOW_MARK_CULL, Language.GetString("FemaleMarkforCull"));
            AddEventName(EventCode.SOW_NOTE, Language.GetString("FemaleNote"));
            AddEventName(EventCode.SOW_RETAG, Language.GetString("FemaleRetag"));
            AddEventName(EventCode.SOW_SALE, Language.GetString("FemaleSale"));
            AddEventName(EventCode.SOW_TRANSFER, Language.GetString("FemaleTransfer"));
            AddEventName(EventCode.SOW_TREATMENT, Language.GetString("FemaleTreatment"));


            // finalize sequence
            FinalizeEventNames();
        }

        /// <summary>
        /// Get Past Entries Event List for the given identity
        /// </summary>
        /// <returns></returns>
        public static DataView GetEventListPastEntries(string identity)
        {
            // Works on a separate table and does not touch the cached dt. Rows are changed in
            // place before the view is returned.
            DataTable dtTemp = DataAccessLayer.EventList.GetEventsSentToHDM(identity);

            XmlDocument xd = new XmlDocument();
            XmlNodeList xnl;
            Pig pg;

            // xml_event_fields is reused as display text. For mating rows it ends up holding the
            // male's identity; for every other row it is emptied.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // check if the event is mating, if so, get the field name for Boar I.D. and add this value into the xml_event_fields column
                if (dtTemp.Rows[i]["Event_Type"].ToString() == "Mating")  
                {
                    if (dtTemp.Rows[i]["xml_event_fields"].ToString() != "")
                    {
                        // One XmlDocument is reused for every row. LoadXml replaces its previous
                        // content each time.
                        xd.LoadXml(dtTemp.Rows[i]["xml_event_fields"].ToString());
                        xnl = xd.GetElementsByTagName("BS");
                        // First stores the BS text, which is a male key rather than an identity.
                        // When a BS element is present, the block below then replaces it.
                        dtTemp.Rows[i]["xml_event_fields"] = xnl.Count == 0 ? "" : xnl[0].InnerText;
                        if (xnl.Count > 0)
                        {
                            // Looks up the male by its key. If no male is found, the cell is
                            // cleared instead of showing the raw key.
                            pg = Pig.GetMaleByKey(xnl[0].InnerText);
                            // need to verify that pg is not nothing incase boar was deleted from the database
                            if (pg != null)
                                dtTemp.Rows[i]["xml_event_fields"] = pg.Identity;
                            else
                                dtTemp.Rows[i]["xml_event_fields"] = "";
                        }
                    }
                }
                else
                    // set the xml_event_fields column to empty
                    dtTemp.Rows[i]["xml_event_fields"] = "";

                // translate the Event_type value e.g. FL = Female Loss to the language specific text, e.g. German = F. Verluste or FemaleLoss
                dtTemp.Rows[i]["Event_Type"] = Language.GetString(dtTemp.Rows[i]["Event_Type"].ToString());
            }

            // return dataview to qdial
            DataView dv = new DataView(dtTemp);
            return dv;
        }

        /// <summary>
        /// this method updates the datatable maintained within a static variable, we do not want to re-rerieve 
        /// the entire datatable after updating the identity since identity is not finalized until after saving, so that 
        /// this update could have parts of the table populated with temporary identity labels - identity_new.  If not in a 
        /// static datatable this would have to be a database retreival.
        /// 1 -- update datatable in static class 
        /// 2 -- reflect on datatable since we have a link
        /// 
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="newIdentity"></param>
        /// <param name="oldIdentity"></param>
        public static void UpdateIdentity(int eventId, string newIdentity, string oldIdentity, Boolean isFemale)
        {
            // send a dataview if the data has been updated.
            foreach (DataRow dr in dt.Rows)
            {
                // Matches on the female flag in column 6 and the old identity in column 1. Every
                // event row of that animal is relabelled, not just one event. The eventId argument
                // plays no part in the match.
                if ((Boolean)dr[6] == isFemale && dr[1].ToString() == oldIdentity)
                {
                    dr[1] = newIdentity;
                }
            }
            // hook to datatable..if the DataView is returned, could still have a reference to dt
            dt.AcceptChanges();

        }

        /// <summary>
        /// Update the event date in the local datatable
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="dtime"></param>
        public static void UpdateEventDate(int eventId, DateTime dtime)
        {
            DataRow foundRow;

            // Uses the column 0 primary key. Find returns null when no row has this id, so the id
            // must be present in the cached table.
            foundRow = dt.Rows.Find(eventId);

            // Updates the DateTime and its short text together, so that columns 3 and 8 stay
            // consistent.
            foundRow[3] = dtime;
            foundRow[8] = Farm.DateToStr(dtime);


            // hook to datatable..if the DataView is returned, could still have a reference to dt
            dt.AcceptChanges();
        }

        /// <summary>
        /// Delete Event Row from local Datatable
        /// </summary>
        public static void DeleteEventDataRow(int eventId)
        {
            DataRow foundRow;

            foundRow = dt.Rows.Find(eventId);

            // Removes the row from the cached table only; no database call is made here. Removing
            // it outright, rather than calling Delete, means no AcceptChanges is needed.
            dt.Rows.Remove(foundRow);
        }


        //********************************************************
        //  EMBEDDED FUNCTIONS
        //********************************************************
        /// <summary>
        /// this method creates a sub-section of the case when statement which is compiled into the sql query
        /// we are relying on the the casting of the constant to within the querey statement ()
        /// 
        /// iif(convert(Column,'System.Byte') = (LitterNote).EventCode, 'Litter Note'
        /// 
        /// the binding of the column name (event_type) to the datase table cache query is provided here, however
        /// this could be generalized if required
        /// </summary>
        /// <param name="eventCode"></param>
        /// <param name="eventName"></param>
        public static void AddEventName(EventCode eventCode, String eventName)
        {
            // Appends "IIF(event_type=<n>,'<name>'," with the comma left open. The next fragment,
            // or the final fallback, becomes this IIF's false branch.
            eventNames.Append("IIF(");
            eventNames.Append("event_type");
            eventNames.Append("=");
            // The "D" format gives the enum's underlying number, so the expression compares the
            // numeric event_type column with an integer literal.
            eventNames.Append(eventCode.ToString("D"));
            eventNames.Append(",'");
            eventNames.Append(eventName.Replace("'", "''"));
            eventNames.Append("'");
            eventNames.Append(",");

            i++;  // this variable will be used to provide for the closing brackets needed
        }

        public static void FinalizeEventNames()
        {
            // Padding an empty string to length i with ')' yields exactly i brackets. For example,
            // 42 IIF calls give 42 closing brackets.
            String tmp = "";
            // append ' string in case the database gets a condition of a bad event type
            eventNames.Append("'no_event_type'");
            // add trailing brackets based on how many iif's entered
            eventNames.Append(tmp.PadRight(i,')'));
        }
    }
}
