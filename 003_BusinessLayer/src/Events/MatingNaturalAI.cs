/*
 * Records a mating of a female with a male source, which may be a semen batch, a boar group or a
 * single boar. CheckEvent looks the male up by identity and applies rules chosen by the kind of
 * object returned. Save stores both the male's identity key and its identity. LoadEventXml turns
 * the stored key back into an identity by searching the semen, boar and boar group tables in that
 * order. oldMaleIdentity keeps the male as loaded, before any edit.
 */
using System;
using System.Text;
using BusinessLayer.Pigs;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class MatingNaturalAI : boBase
    {

        #region class properties
        private string oldMaleIdentity;

        private string maleIdentity;
		public string MaleIdentity
		{
			get { return maleIdentity; }
			set { maleIdentity = value; }
		}

        private string timeOfDay;
		public string TimeOfDay
		{
			get { return timeOfDay; }
			set { timeOfDay = value; }
		}

        private string serviceGroup;
		public string ServiceGroup
		{
			get { return serviceGroup; }
			set { serviceGroup = value; }
		}

        private string lockScore;
		public string Lock
		{
			get { return lockScore; }
			set { lockScore = value; }
		}

        private string leakage;
		public string Leakage
		{
			get { return leakage; }
			set { leakage = value; }
		}

        private string quality;
		public string Quality
		{
			get { return quality; }
			set { quality = value; }
		}

        private string standingReflex;
		public string StandingReflex
		{
			get { return standingReflex; }
			set { standingReflex = value; }
		}

	    private string weight;
		public string Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		public string OldMaleIdentity
		{
			get { return oldMaleIdentity; }
			set { oldMaleIdentity = value; }
		}
        #endregion

        public MatingNaturalAI(int eventId) : base(eventId)
        {
        }

        protected override void Initialize()
        {
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.MATINGS);
            sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            
            // A null result adds the invalid-male error; otherwise the type of the returned object
            // picks the rules.
            Pig boar = Pig.GetMaleByIdentity(maleIdentity); 
            if (boar == null)
                dictOfErrors.Add("MaleIdentity", Language.GetString("ValidBoarSemen"));
            else if (boar is Semen)
            {
                // Semen must not have expired before the event date, must have been collected on
                // or before it, and must have doses left. With 10 doses collected and 10 used the
                // doses error is added; with 10 and 9 it is not.
                if (((Semen)boar).dateExpires < EventDate)
                    dictOfErrors.Add("SemenExpire", Language.GetString("SemenExpired"));
                if (EventDate < ((Semen)boar).DateCollected) {
                    dictOfErrors.Add("SemenCollected", Language.GetString("SemenNotAv"));
                }
                    if (!(((Semen)boar).dosesCollected > ((Semen)boar).dosesUsed))
                        dictOfErrors.Add("SemenDoses", Language.GetString("NoDoses"));
            }
            else if (boar is BoarGroup)
            {
                // A boar group counts as present from its arrival date up to, but not including,
                // its disposal date. A DisposalDate of DateTime.MaxValue means it has not been
                // disposed. The else-if keeps MaleNotInHerd from being added twice, which
                // Dictionary.Add would reject by throwing.
                if (EventDate < ((BoarGroup)boar).ArrivalDate)
                    dictOfErrors.Add("MaleNotInHerd", Language.GetString("BGNotCreate"));
                else if (((BoarGroup)boar).DisposalDate != DateTime.MaxValue && EventDate >= ((BoarGroup)boar).DisposalDate)
                    dictOfErrors.Add("MaleNotInHerd", Language.GetString("BGExpiredByDate"));
            }
            else if (boar is Boar)
            {
                // A vasectomized boar is still checked against its dates, so both errors can
                // appear together.
                if (((Boar)boar).vasectomized)
                    dictOfErrors.Add("vasectomized", Language.GetString("BoarVasect"));
                if (EventDate < ((Boar)boar).ArrivalDate || (((Boar)boar).DisposalDate != DateTime.MaxValue && EventDate >= ((Boar)boar).DisposalDate))
                    dictOfErrors.Add("MaleNotInHerd", Language.GetString("BoarNotActiveonDate"));
            }
        }

        /// <summary>
        /// maleIdentity and oldMaleIdentity are not reset here.
        /// </summary>
        public override void Clear()
        {
            timeOfDay = "";
            serviceGroup = "";
            lockScore = "";
            leakage = "";
            quality = "";
            standingReflex = "";
            weight = "";
            base.Clear();
        }

        public override void Save()
        {
            // The male is looked up again at save time. If none is found, neither BS nor BK is
            // written.
            Pig maleRec = Pig.GetMaleByIdentity(maleIdentity);

            // BS holds the identity key that LoadEventXml resolves, and BK holds the identity as
            // it read at save time.
            if (maleRec != null)
                AddXmlField("BS", maleRec.IdentityKey);
            if (maleRec != null)
                AddXmlField("BK", maleRec.Identity);

            if (timeOfDay != "")
                AddXmlField("TimeOfDay", timeOfDay);
			if (serviceGroup != "")
				AddXmlField("ServiceGroup", serviceGroup);
            if (lockScore != "")
                AddXmlField("Lock", lockScore);
            if (leakage != "")
                AddXmlField("Leakage", leakage);
            if (quality != "")
                AddXmlField("Quality", quality);
            if (standingReflex != "")
                AddXmlField("StandingReflex", standingReflex);
            if (weight != "")
                AddXmlField("Weight", weight);

            base.Save();
        }

        public override void LoadEventXml()
        {
            string identityID;
            GetXmlField("BS", out identityID);
            // The first table with a match gives the identity. If BS is empty, maleIdentity keeps
            // its previous value; if no table matches, it ends up empty.
            if (identityID != "")
            {
                maleIdentity = PigDB.GetPrimaryIdentity(identityID, "HDR_SEMEN_BATCHES");
                if (maleIdentity == "")
                    maleIdentity = PigDB.GetPrimaryIdentity(identityID, "HDR_BOARS");
                if (maleIdentity == "")
                    maleIdentity = PigDB.GetPrimaryIdentity(identityID, "HDR_BOAR_GROUPS");
            }

			// Taken after the lookup, so it holds the male as stored.
			oldMaleIdentity = maleIdentity;
            GetXmlField("TimeOfDay", out timeOfDay);
            GetXmlField("ServiceGroup", out serviceGroup);
            GetXmlField("Lock", out lockScore);
            GetXmlField("Leakage", out leakage);
            GetXmlField("Quality", out quality);
            GetXmlField("StandingReflex", out standingReflex);
            GetXmlField("Weight", out weight);
            base.LoadEventXml();
        }

    }
}
