/*
 * Keeps a boar's state in step with its event history and applies the boar-specific rules for
 * recording and deleting events. RefreshHeaderDetails reloads the event table and replays it in
 * order, deriving arrival and disposal dates, cull and vasectomy flags, status and display
 * columns. Exists, CheckValid and CanDeleteEvent all read those derived fields, so they are only
 * current after a refresh. SaveEvent and DeleteEvent change the database through BoarDB and
 * EventDB and mirror group join and leave events into BoarJoinGroup and BoarLeaveGroup. Both
 * always finish by refreshing and writing the header back, even when an exception is thrown.
 */
using CommonLibrary;
using System;
using System.Text;
using System.Data;
using System.Xml;
using BusinessLayer.Events;
using BusinessLayer.Pigs;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// Class for handling details about boars
    /// </summary>
    public class Boar : Pig
    {
        #region Fields (7)

        /// <summary>
        /// MinValue means no arrival has been replayed, and Exists relies on this.
        /// </summary>
        internal DateTime arrivalDate = DateTime.MinValue;
        /// <summary>
        /// MaxValue means no death or sale has been replayed. CheckValid compares against it to
        /// tell a disposed boar from an active one.
        /// </summary>
        internal DateTime disposalDate = DateTime.MaxValue;
        internal bool died;
        internal bool isMarkedForCull;
        /// <summary>
        /// Holds the date of the last replayed event that is neither a sale nor a death. CheckValid
        /// uses it to stop an edited death or sale being moved before the boar's other events.
        /// </summary>
        internal DateTime lastEventDateBeforeDisposal = DateTime.MinValue;
        /// <summary>
        /// Loaded from BoarDB only while a death or sale is being checked.
        /// </summary>
        internal DateTime lastMatingDate = DateTime.MinValue;
        internal bool vasectomized;
        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Constructor
        /// </summary>
        public Boar()
        { }

        /// <summary>
        /// Constructor requiring identity number
        /// </summary>
        /// <param name="identity">Identity (eartag, tattoo) of pig</param>
        public Boar(string identity)
            : base(identity)
        { }

        #endregion Constructors

        #region Properties (6)

        #region ArrivalDate
        /// <summary>
        /// Get the date the boar arrived on the farm
        /// </summary>
        public DateTime ArrivalDate
        {
            get { return arrivalDate; }
        }
        #endregion ArrivalDate


        #region LastEventDateBeforeDisposal
        /// <summary>
        /// Get the date of the last event before the boar was disposed
        /// </summary>
        public DateTime LastEventDateBeforeDisposal
        {
            get { return lastEventDateBeforeDisposal; }
        }
        #endregion LastEventDateBeforeDisposal

        #region DisposalDate
        /// <summary>
        /// Get the date the boar was disposed (death or sale)
        /// </summary>
        public DateTime DisposalDate
        {
            get { return disposalDate; }
        }
        #endregion DisposalDate

        #region Died
        /// <summary>
        /// Get whether the boar died
        /// </summary>
        public bool Died
        {
            get { return died; }
        }
        #endregion Died

        #region IsMarkedForCull
        /// <summary>
        /// Get whether the boar is marked for culling
        /// </summary>
        public bool IsMarkedForCull
        {
            get { return isMarkedForCull; }
        }
        #endregion IsMarkedForCull

        #region Vasectomized
        /// <summary>
        /// Get whether the boar is vasectomized
        /// </summary>
        public bool Vasectomized
        {
            get { return vasectomized; }
        }
        #endregion Vasectomized

        #endregion Properties

        #region Methods (7)

        #region Public methods (1)

        /// <summary>
        /// Determine if the boar has arrived on the farm
        /// </summary>
        /// <returns>true if loaded, otherwise false</returns>
        public override bool Exists()
        {
            // arrivalDate is set only when RefreshHeaderDetails replays a BoarArrival event, so
            // without one the boar does not exist.
            return (this.arrivalDate != DateTime.MinValue);
        }

        #endregion Public methods

        #region Overridden methods (6)

        protected override string GetPrimaryIdentity(string idKey)
        { return PigDB.GetPrimaryIdentity(idKey, "HDR_BOARS"); }

        #region SaveEvent
        /// <summary>
        /// Save's a Boar event to database
        /// </summary>
        /// <param name="ev">Save object</param>
        /// <returns>true if saved, otherwise false</returns>
        public override bool SaveEvent(boBase ev)
        {
            bool result = false;
            try
            {
                // Group bookkeeping is mirrored only after the event itself is saved. A join or
                // leave is written to the group tables only when that boar and group pairing is
                // not already recorded.
                if (BoarDB.SaveEvent(ev))
                {
                    if (ev is BoarJoiningGroup)
                    {
                        BoarJoinGroup group = new BoarJoinGroup(((BoarJoiningGroup)ev).Identity, ((BoarJoiningGroup)ev).BoarGroup);
                        if (!group.Exists()) group.JoinGroup(ev);
                    }
                    else if (ev is BoarLeavingGroup)
                    {
                        BoarLeaveGroup group = new BoarLeaveGroup(((BoarLeavingGroup)ev).Identity, ((BoarLeavingGroup)ev).BoarGroup);
                        if (!group.Exists()) group.LeaveGroup(ev);
                    }

                    result = true;
                }
            }
            finally
            {
                // Runs on success and on failure, so the in-memory fields and the stored header
                // are rebuilt from whatever events are in the database afterwards.
                RefreshHeaderDetails();
                BoarDB.UpdateHeaderDetails(this);
            }

            return result;
        }
        #endregion SaveEvent

        #region DeleteEvent
        /// <summary>
        /// Delete an event from the database (if the event exists) 
        /// </summary>
        /// <param name="eventId">Event to be deleted</param>
        /// <returns>True if successfully deleted</returns>
        public override bool DeleteEvent(Int32 eventId)
        {
            bool result = false;
            try
            {
                // Nothing is deleted unless CanDeleteEvent agrees, but the header is still
                // refreshed either way.
                if (CanDeleteEvent(eventId))
                {
                    if (EventDB.DeleteEvent(eventId))
                    {
                        // Cleared before the refresh below, which sets it again if an arrival
                        // event remains.
                        arrivalDate = DateTime.MinValue;
                        result = true;
                    }
                }
            }
            finally
            {
                RefreshHeaderDetails();
                BoarDB.UpdateHeaderDetails(this);
            }

            return result;
        }
        #endregion DeleteEvent
        #region CanDeleteEvent
        /// <summary>
        /// Determine if event can be deleted from database
        /// </summary>
        /// <param name="eventId">Event to be deleted</param>
        /// <returns>True or false</returns>
        public override bool CanDeleteEvent(Int32 eventId)
        {
            // The checks below run only when the base rule allows deletion. Only one of them can
            // apply, so they can keep or withdraw that permission but never grant it.
            bool result = base.CanDeleteEvent(eventId);

            if (result)
            {
                // The type of the boar's latest event, not necessarily the event being deleted,
                // chooses the check. events must hold at least one row, since its last row is read
                // directly.
                XmlDocument xmlDoc;
                XmlNodeList nodeList;

                // as semen collection is on same date as all in, we need to be able to remove this
                // only if there has only be semen collections on the day, as
                // some people elect to record "all in" after entering in semen collections by mistake
                if (Convert.ToInt16(events.Rows[events.Rows.Count - 1][1]) == (Int16)Enumerations.EventCode.SEMEN_COLLECTION)
                {
                    // When the latest event is a semen collection, deletion is allowed only if the
                    // batch named in the event's BK field has no doses used. For example, a batch
                    // with 0 doses used keeps the result true, and one with 3 used makes it false.
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(GetXMLEventFields(eventId));
                    // extracting the semen collection batch 
                    nodeList = xmlDoc.GetElementsByTagName("BK");

                    // If the event XML lacks the element, the base result stands. The same holds
                    // for the Identity check below.
                    if (nodeList[0] != null)
                    {
                        Semen sc = new Semen();
                        sc.IdentityKey = nodeList[0].InnerText;
                        result = (sc.DosesUsed == 0);
                    }
                }

                // ok, this means that if they are trying to delete an all in, the event can be deleted
                // if the animal is still in the farm, the animal can be deleted only if status is WearingEarTag
                if (Convert.ToInt16(events.Rows[events.Rows.Count - 1][1]) == (Int16)Enumerations.EventCode.BOAR_ARRIVAL)
                {
                    // When the latest event is the arrival, deletion depends on the arrived boar,
                    // looked up by the Identity field, still having status WearingEarTag. Any
                    // other status makes the result false.
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(GetXMLEventFields(eventId));
                    // extracting identity of boar arrived
                    nodeList = xmlDoc.GetElementsByTagName("Identity");

                    if (nodeList[0] != null)
                    {
                        BusinessLayer.Pigs.Pig boar = Pig.GetMaleByKey(nodeList[0].InnerText);
                        result = (((Boar)boar).status == Enumerations.Status.stUnworkedBoar);
                    }
                }
            }
            return result;
        }
        #endregion CanDeleteEvent

        #region CheckValid
        /// <summary>
        /// Pre check the boar to assess the event's validity 
        /// </summary>
        /// <param name="ev">Event model to check</param>
        public override void CheckValid(boBase ev)
        {
            // A boar that has not arrived can only take an arrival event. Every other event gets
            // just the "Identity" error and no further checks.
            if (!this.Exists() && !(ev is ArrivalBase))
                ev.DictOfErrors.Add("Identity", Language.GetString("Boarnotexist"));
            else
            {
                // events cannot be recorded for a boar unless it is on the farm
                if (!(ev is ArrivalBase)
                    && !(ev is BoarDeath)
                    && !(ev is BoarSale)
                    && (ev.EventDate < arrivalDate
                    || ev.EventDate >= disposalDate))
                    ev.DictOfErrors.Add("MaleNotInHerd", Language.GetString("BoarNotActiveonDate"));

                switch (ev.EventType)
                {
                    //if a boar is already marked for cull
                    //the event cannot be recorded again
                    case (Int16)Enumerations.EventCode.BOAR_MARK_CULL:
                        // Only a new mark is refused. Re-saving an existing cull event (EventId
                        // not 0) is allowed even though the flag is already set.
                        if (ev.EventId == 0 && this.isMarkedForCull)
                            ev.DictOfErrors.Add("MarkedCull", Language.GetString("BoarMarkedCull"));
                        break;

                    // Take a new death with no disposal yet, arrival on day 1 and last event on
                    // day 10. A death dated day 5 gives lastActualEventDate 10 > 5, so "Death" is
                    // added. Dated day 12, it moves on to the mating check, where a last mating on
                    // day 11 passes and one on day 14 fails. For an edited death (EventId not 0),
                    // the limits are LastEventDateBeforeDisposal and the last mating date instead,
                    // since lastActualEventDate is then the death itself.
                    case (Int16)Enumerations.EventCode.BOAR_DEATH:
                        if ((disposalDate == DateTime.MaxValue && this.lastActualEventDate > ev.EventDate) ||
                            (ev.EventId != 0 && ev.EventDate < this.LastEventDateBeforeDisposal))
                            ev.DictOfErrors.Add("Death", Language.GetString("EventAfterDeath"));
                        else
                        {
                            // A new death that passes the date checks is still refused when a
                            // disposal is already recorded, because any disposalDate other than
                            // MaxValue means the boar has already left the herd.
                            lastMatingDate = Pigs.BoarDB.GetLastMatingDate(this);
                            if ((disposalDate == DateTime.MaxValue && this.lastMatingDate > ev.EventDate) ||
                                (ev.EventId != 0 && ev.EventDate < lastMatingDate))
                                ev.DictOfErrors.Add("Death", Language.GetString("EventAfterDeath"));
                            else if (ev.EventId == 0 && (disposalDate <= ev.EventDate || disposalDate != DateTime.MaxValue))
                                ev.DictOfErrors.Add("MaleNotInHerd", Language.GetString("BoarNotActiveonDate"));
                        }
                        break;

                    // Sale follows the same date rules as death but reports the sale message, and
                    // its date errors still use the key "Death".
                    case (Int16)Enumerations.EventCode.BOAR_SALE:
                        if ((disposalDate == DateTime.MaxValue && this.lastActualEventDate > ev.EventDate) ||
                            (ev.EventId != 0 && ev.EventDate < this.LastEventDateBeforeDisposal))
                            ev.DictOfErrors.Add("Death", Language.GetString("EventAfterSale"));
                        else
                        {
                            lastMatingDate = Pigs.BoarDB.GetLastMatingDate(this);
                            if ((disposalDate == DateTime.MaxValue && this.lastMatingDate > ev.EventDate) ||
                                (ev.EventId != 0 && ev.EventDate < lastMatingDate))
                                ev.DictOfErrors.Add("Death", Language.GetString("EventAfterSale"));
                            else if (ev.EventId == 0 && (disposalDate <= ev.EventDate || disposalDate != DateTime.MaxValue))
                                ev.DictOfErrors.Add("MaleNotInHerd", Language.GetString("BoarNotActiveonDate"));
                        }
                        break;
                }
            
            }
        }
        #endregion CheckValid

        #region RefreshHeaderDetails
        /// <summary>
        /// Reload pig
        /// </summary>
        public override void RefreshHeaderDetails()
        {
            // The base refresh runs first. Then the header and event table are reloaded before the
            // replay below overwrites the derived fields.
            base.RefreshHeaderDetails();

            BoarDB.ReadHeader(this);
            this.events = PigDB.ReadEvents(this);

            // These four are reset so that a deleted arrival, disposal, death or cull no longer shows.
            // The replay sets them again from the remaining rows.
            arrivalDate = DateTime.MinValue;
            disposalDate = DateTime.MaxValue;
            isMarkedForCull = false;
            died = false;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNodeList nodeList;

            // Rows are replayed in table order, so each field ends up holding the value from the
            // last matching row. Column 0 is the event date, 1 the event code and 3 the event XML,
            // while columns 4 to 7 are text filled in here.
            for (int cnt = 0; cnt < events.Rows.Count; cnt++)
            {
                // The same XmlDocument is reused, and LoadXml replaces its content for each row.
                xmlDoc.LoadXml(events.Rows[cnt][3].ToString());

                events.Rows[cnt][7] = Farm.DateToStr((DateTime)events.Rows[cnt][0]);

                // saves the "real" last event to handle all in on server, so that it doesnt save an end date 
                this.lastActualEventDate = (DateTime)events.Rows[cnt][0];

                // lastActualEventDate ends as the date of the final row whatever its type, while
                // lastEventDateBeforeDisposal skips sale and death rows. For example, rows on days
                // 1, 10 and 15 with a death on day 15 give 15 and 10.
                if ((Int16)events.Rows[cnt][1] != (Int16)Enumerations.EventCode.BOAR_SALE && (Int16)events.Rows[cnt][1] != (Int16)Enumerations.EventCode.BOAR_DEATH)
                {
                    lastEventDateBeforeDisposal = (DateTime)events.Rows[cnt][0];
                }

                switch ((Int16)events.Rows[cnt][1])
                {
                    case (Int16)Enumerations.EventCode.BOAR_ARRIVAL:
                        RefreshArrivalDetails(xmlDoc);

                        // An arrival makes the boar active and sets arrivalDate, which Exists and
                        // CheckValid depend on.
                        arrivalDate = (DateTime)events.Rows[cnt][0];
                        this.status = Enumerations.Status.stUnworkedBoar;
                        events.Rows[cnt][4] = "";
                        events.Rows[cnt][5] = Language.GetString("BoarArrival"); 

                        nodeList = xmlDoc.GetElementsByTagName("Vasectomized");

                        // Vasectomized becomes true only for the exact text "Yes". A missing
                        // element leaves the earlier value in place.
                        if (nodeList[0] != null)
                            vasectomized = (nodeList[0].InnerText == "Yes") ? true : false;
                        break;

                    case (Int16)Enumerations.EventCode.SEMEN_COLLECTION:
                        status = Enumerations.Status.stUnworkedBoar;
                        events.Rows[cnt][4] = "";
                        events.Rows[cnt][5] = Language.GetString("SemenCollection"); 
                        break;

                    case (Int16)Enumerations.EventCode.BOAR_DEATH:
                        this.status = Enumerations.Status.stDisposedBoar;
                        // Death and sale both set disposalDate, so the date of the last disposal
                        // row wins. The CN text, when present, is appended to column 6.
                        this.disposalDate = (DateTime)events.Rows[cnt][0];
                        died = true;
                        events.Rows[cnt][5] = Language.GetString("Died"); 

                        nodeList = xmlDoc.GetElementsByTagName("CN");

                        if (nodeList[0] != null)
                            events.Rows[cnt][6] += nodeList[0].InnerText;
                        break;

                    case (Int16)Enumerations.EventCode.BOAR_SALE:
                        this.status = Enumerations.Status.stDisposedBoar;
                        this.disposalDate = (DateTime)events.Rows[cnt][0];
                        events.Rows[cnt][5] = Language.GetString("Sold"); 

                        nodeList = xmlDoc.GetElementsByTagName("CN");

                        if (nodeList[0] != null)
                            events.Rows[cnt][6] += nodeList[0].InnerText;
                        break;

                    // Once a cull mark is replayed, the flag stays set for the rest of the replay,
                    // and CheckValid uses it to refuse a second new mark.
                    case (Int16)Enumerations.EventCode.BOAR_MARK_CULL:
                        isMarkedForCull = true;
                        events.Rows[cnt][5] = Language.GetString("MarkforCull"); 
                        break;
                }
            }
        }
        #endregion RefreshHeaderDetails

        #endregion Overridden methods

        #endregion Methods
    }
}
