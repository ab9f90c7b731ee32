/*
 * Represents one semen batch as a pig-like record whose header row in HDR_SEMEN_BATCHES holds
 * genetics, collection and expiry dates and dose counts. SemenDB reads and writes that header by
 * setting the internal fields directly. RefreshHeaderDetails reloads the header and events, then
 * applies a semen purchase event's expiry, doses and availability status. SaveEvent and
 * DeleteEvent always rewrite or delete the header afterwards, so the header follows the stored
 * events. Doses are counted up and down in the database by UseDoses and UnUseDoses.
 */
using System;
using System.Data;
using CommonLibrary;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// Represents a batch of individual semen doses saved in a semen extender to be used for artificial insemination.
    /// </summary>
    public class Semen : Pig
    {
        /// <summary>
        /// Internal so that SemenDB can set them directly when it reads the header.
        /// </summary>
        internal int dosesCollected;
        internal int dosesUsed;
        /// <summary>
        /// MinValue means the batch has no collection date, which Exists treats as "does not
        /// exist".
        /// </summary>
        internal DateTime dateCollected = DateTime.MinValue;
        /// <summary>
        /// MaxValue means there is no expiry date; SemenDB writes it as NULL.
        /// </summary>
        internal DateTime dateExpires = DateTime.MaxValue;

        #region constructors
        public Semen() { }

        public Semen(string identity)
            : base(identity)
        { }
        #endregion

        #region properties
        public DateTime DateCollected
        {
            get { return dateCollected; }
            set { dateCollected = value; }
        }

        public DateTime DateExpires
        {
            get { return dateExpires; }
        }

        public int DosesCollected
        {
            get { return dosesCollected; }
        }

        public int DosesUsed
        {
            get { return dosesUsed; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Existence depends only on a collection date having been loaded or set, not on a database
        /// lookup.
        /// </summary>
        public override bool Exists()
        {
            return (dateCollected != DateTime.MinValue);
        }

        /// <summary>
        /// Being empty, this accepts every event for a semen batch.
        /// </summary>
        public override void CheckValid(BusinessLayer.Events.boBase ev)
        {
            // semen can't be used as a dam or sire, so there is nothing to check here
        }

        public override void RefreshHeaderDetails()
        {
            // ReadHeader sets dosesUsed and dosesCollected before the loop, and the status test
            // below depends on them.
            base.RefreshHeaderDetails();
            SemenDB.ReadHeader(this);
            events = PigDB.ReadEvents(this);

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlNodeList xmlNodeList;
            for (int i = 0; i < events.Rows.Count; i++)
            {
                xmlDoc.LoadXml(events.Rows[i][3].ToString());
                // Column 3 holds the event XML; column 7 is filled with column 0's date in the
                // farm's display format.
                events.Rows[i][7] = Farm.DateToStr((DateTime)events.Rows[i][0]);
                Int16 eventType = (Int16)events.Rows[i][1];
                switch (eventType)
                {
                    // These event types need no further processing.
                    case (Int16)Enumerations.EventCode.SEMEN_COLLECTION:
                    case (Int16)Enumerations.EventCode.boarinformation:
                    case (Int16)Enumerations.EventCode.boarmark:
                        break;
                    case (Int16)Enumerations.EventCode.SEMEN_DELIVERY:
                        xmlNodeList = xmlDoc.GetElementsByTagName("Genetics");
                        if (xmlNodeList[0] != null) this.genetics = xmlNodeList[0].InnerText;
                        xmlNodeList = xmlDoc.GetElementsByTagName("ExpiryDate");
                        // ExpiryDate in the XML is always in the form yyyyMMdd; if it is absent or
                        // empty, the expiry resets to MaxValue (no expiry).
                        if (xmlNodeList[0] != null && xmlNodeList[0].InnerText != "")
                            this.dateExpires = DateTime.ParseExact(xmlNodeList[0].InnerText, "yyyyMMdd", Language.provider);
                        else
                            this.dateExpires = DateTime.MaxValue;
                        xmlNodeList = xmlDoc.GetElementsByTagName("Doses");
                        // If Doses is absent, dosesCollected keeps the header value, which is
                        // int.MaxValue when the header had none. The status set next is
                        // "available" when expiry is after today and dosesUsed is below
                        // dosesCollected, so a batch with no dose count stays available until it
                        // expires.
                        if (xmlNodeList[0] != null && xmlNodeList[0].InnerText != "")
                            this.dosesCollected = Int16.Parse(xmlNodeList[0].InnerText);

                        // set the status of the semen
                        if (DateExpires > System.DateTime.Today && dosesUsed < dosesCollected)
                            this.status = CommonLibrary.Enumerations.Status.stActiveSemenBatch;
                        else
                            this.status = CommonLibrary.Enumerations.Status.stExpiredSemenBatch;

                        // set the event instance details (only one event for semen batch - but repeated info to save having separate display)
                        this.dateCollected = (DateTime)events.Rows[i][0];
                        // Columns 4 and 5 of the purchase row are overwritten with 0 and the
                        // "SemenPurchase" label.
                        events.Rows[i][4] = 0;
                        events.Rows[i][5] = Language.GetString("SemenPurchase");
                        break;
                }
            }
        }

        protected override string GetPrimaryIdentity(string idKey)
        {
            return PigDB.GetPrimaryIdentity(idKey, "HDR_SEMEN_BATCHES");
        }

        public override bool SaveEvent(BusinessLayer.Events.boBase ev)
        {
            bool retVal = false;
            try
            {
                // A false return from SemenDB.SaveEvent leaves retVal false.
                if (SemenDB.SaveEvent(ev)) retVal = true;
            }
            finally
            {
                // Runs even if the save fails or throws, so the header row is rebuilt from
                // whatever events are now stored.
                RefreshHeaderDetails();
                SemenDB.UpdateHeaderDetails(this);
            }

            return retVal;
        }

        public override bool DeleteEvent(int eventId)
        {
            bool retVal = false;
            try
            {
                if (CanDeleteEvent(eventId))
                {
                    if (BusinessLayer.Events.EventDB.DeleteEvent(eventId))
                    {
                        // Clearing the date makes Exists false, so UpdateHeaderDetails in finally
                        // deletes the header row.
                        this.dateCollected = DateTime.MinValue;
                        retVal = true;
                    }
                }
            }
            finally
            {
                // Runs on every path: it deletes the header if the event was removed, and
                // otherwise rewrites it unchanged.
                SemenDB.UpdateHeaderDetails(this);
            }

            return retVal;
        }

        public override bool CanDeleteEvent(int eventId)
        {
            // A batch with any dose used cannot have its event deleted; otherwise the base rule
            // decides.
            if (dosesUsed > 0) return false;
            return base.CanDeleteEvent(eventId);
        }

        public void UseDoses()
        {
            // Only the stored doses_used changes; the in-memory dosesUsed catches up on the next
            // RefreshHeaderDetails.
            SemenDB.UpdateSemenDoses(this, true);
        }

        public void UnUseDoses()
        {
            // Decrements the stored count by one and does nothing if the batch does not exist.
            SemenDB.UpdateSemenDoses(this, false);

        }
        #endregion
    }
}
