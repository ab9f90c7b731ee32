/*
 * Records a purchase of semen under a male identity. The optional genetics, origin, doses, expiry
 * date and cost are held as text exactly as entered. CheckEvent first rejects identity clashes or
 * edits that would no longer hold, then adds warnings and the expiry check. Save normalizes the
 * doses, writes each non-empty value as an XML field and then calls base.Save(). LoadEventXml
 * reads the same field names back, so the names used in Save and LoadEventXml must stay identical.
 */
using System;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

/**********************************************************************************************   
   
  IMPORTANT:  Please see Comments on boBase Calls specific to boar .cs files

************************************************************************************************/

namespace BusinessLayer.Events
{
    public class SemenPurchase : boBase
    {
        /// <summary>
        /// All five values stay strings, and an empty string means "not given". Clear resets each
        /// of them to "".
        /// </summary>
        private string genetics;
        private string origin;
        private string doses;
        private string expiryDate;
        private string cost;

        public string Genetics 
        {
            get { return genetics; }
            set { genetics = value; }
        }

        public string Origin 
        {
            get { return origin; }
            set { origin = value; }
        }

        public string Doses
        {
            get { return doses; }
            set { doses = value; }
        }

        public string ExpiryDate 
        {
            get { return expiryDate; }
            set { expiryDate = value; }
        }

        public string Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public SemenPurchase(int eventId)
            : base(eventId)
        { }

        protected override void Initialize()
        {
            base.EventType = Convert.ToInt16(EventCode.SEMEN_DELIVERY);
            // Uses "A" rather than the "S" or "B" values that the female and boar events use.
            base.sex = "A";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();

            // An eventId of 0 marks a new event. A new purchase must not reuse an identity already
            // held by a semen lot, a boar or a boar group, and each kind produces its own message
            // under the "Exists" key.
            if (base.eventId == 0)
            {
                Pig pg = Pig.GetMaleByIdentity(Identity);
                if (pg is Semen) 
                    dictOfErrors.Add("Exists", Language.GetString("SemenIDExist"));

                else if (pg is Boar) 
                    dictOfErrors.Add("Exists", Language.GetString("BoarIDExist"));

                else if (pg is BoarGroup) 
                    dictOfErrors.Add("Exists", Language.GetString("BGIDExist"));
            }
            else
            {
                // For an event that was already saved, Pig is treated as Semen. Once any dose has
                // been used in a mating, the purchase can no longer be changed.
                if (((Semen)Pig).DosesUsed > 0)
                {
                    dictOfErrors.Add("DosesUsed", Language.GetString("SemenUsedMating"));
                }
            }

            // Warnings are added only when no errors exist, so the user sees the blocking problems
            // first.
            if (dictOfErrors.Count == 0)
            {
                // warnings should only be generated with no errors
                if (doses == String.Empty || Convert.ToInt32(doses) == 0) dictOfWarnings.Add("Doses", Language.GetString("UnlimitedDoses"));
                if (expiryDate == String.Empty) dictOfWarnings.Add("ExpiryDate", Language.GetString("NeverExpire"));

                // Expiry date string is empty condition handled by warning
                // Expiry happens on or before event date by time of day not (Day) end condition
                DateTime expiryDt = Farm.StrToDate(expiryDate);
                // A MinValue result is treated as "no date" and skipped. The comparison uses full
                // DateTime values, so an expiry at midnight on the event day is still earlier than
                // an event at 10:00 that day, and it raises the error.
                if ((expiryDt != DateTime.MinValue) && (expiryDt < this.EventDate))
                    dictOfErrors.Add("ExpiryDate", Language.GetString("ExpireDtAfterDelivery"));
            }
        }

        /// <summary>
        /// Clears local variables
        /// </summary>
        public override void Clear()
        {
            genetics = "";
            doses = "";
            expiryDate = "";
            origin = "";
            cost = "";
            base.Clear();
        }

        /// <summary>
        /// Performs Saving of values to the database 
        /// Must know how to Create the XML representation of itself
        /// Call CheckEvent() prior to Save.
        /// </summary>
        public override void Save()
        {
            // A zero dose count is turned into "", so no Doses field is written. "0" and empty are
            // therefore stored the same way, as unlimited.
            if (doses != "" && Convert.ToInt32(doses) == 0) doses = "";

            if (genetics != "") AddXmlField("Genetics", genetics);
            if (doses != "") AddXmlField("Doses", doses);
            // The expiry date is reformatted as yyyyMMdd. For example, a date entered for 3 May is
            // stored as year, "05" and "03" with no separators.
            if (expiryDate != "") AddXmlField("ExpiryDate", Farm.StrToDate(expiryDate).ToString("yyyyMMdd"));
            if (origin != "") AddXmlField("Origin", origin);
            if (cost != "") AddXmlField("Cost", cost);

            // The fields must be added before base.Save(), which is the step that performs the
            // save.
            base.Save();
        }

        //=================================================================================================
        // Load Event XML 
        //=================================================================================================
        public override void LoadEventXml()
        {
            // Reads back the XML field names that Save wrote, then lets the base restore its own
            // fields.
            GetXmlField("Genetics", out genetics);
            GetXmlField("Doses", out doses);
            GetXmlField("ExpiryDate", out expiryDate);
            GetXmlField("Origin", out origin);
            GetXmlField("Cost", out cost);

            base.LoadEventXml();
        }
    }
}
