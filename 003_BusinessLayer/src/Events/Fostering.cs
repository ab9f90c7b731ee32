/*
 * Records piglets fostered from one lactating sow to another. Identity is the sow the piglets come
 * off and IdentityOn the sow they go on to; both are stored as identity keys (IdentityOff,
 * IdentityOn), which is why boBase.LoadEventXml leaves the Identity tag of this event alone. With
 * SingleIdentity only the one sow is named, in IdentityOff, and the sign of PG tells on (+) from
 * off (-). Saving a new fostering adds PG to OF on the off sow's latest farrowing and to ON on the
 * on sow's latest farrowing (SowDB.SaveEvent), which EventDB.DeleteEvent takes back.
 */
using System;
using BusinessLayer.Pigs;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace BusinessLayer.Events
{
    public class Fostering : boBase
    {
        private string identityOn, piglets, singleIdentity, weight, pigletIdentities;
        /// <summary>
        /// Key of the sow the piglets go on to, set by Save for SowDB.SaveEvent.
        /// </summary>
        internal string identityOnKey = "";

        public string IdentityOn
        {
            get { return identityOn; }
            set { identityOn = value; }
        }
        public string Piglets
        {
            get { return piglets; }
            set { piglets = value; }
        }
        public string SingleIdentity
        {
            get { return singleIdentity; }
            set { singleIdentity = value; }
        }
        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        public string PigletIdentities
        {
            get { return pigletIdentities; }
            set { pigletIdentities = value; }
        }

        private bool IsSingle
        {
            get { return singleIdentity != null && singleIdentity.ToLower() == "true"; }
        }

        public Fostering(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(EventCode.FOSTERING);
            this.sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            if (dictOfErrors.Count > 0) return;
            if (piglets == "" || Convert.ToInt16(piglets) == 0)
                dictOfErrors.Add("Piglets", Language.GetString("PigletZero"));
            else if (!IsSingle)
            {
                // The sow fostered on to must be another sow of the herd, still active and
                // lactating.
                Sow dest = new Sow(identityOn);
                if (identityOn == "")
                    dictOfErrors.Add("IdentityOn", Language.GetString("MustEnterSourceOrDest"));
                else if (identityOn == identity)
                    dictOfErrors.Add("IdentityOn", Language.GetString("SourceDestIDsame"));
                else if (!dest.Exists())
                    dictOfErrors.Add("IdentityOn", Language.GetString("DestIDNotExist"));
                else if (dest.DisposalDate <= EventDate)
                    dictOfErrors.Add("IdentityOn", Language.GetString("DestNotActive"));
                else if (dest.Status != Status.stLactating && dest.Status != Status.stLactatingNurse)
                    dictOfErrors.Add("IdentityOn", Language.GetString("DestMustLact"));
            }
            // Taking off more piglets than the sow has left is only a warning, as for piglet
            // deaths.
            if (dictOfErrors.Count == 0 && (!IsSingle || Convert.ToInt16(piglets) < 0)
                && Math.Abs(Convert.ToInt16(piglets)) > ((Sow)pig).ActualPigletsRemainingInParity)
                dictOfWarnings.Add("Piglets", Language.GetString("FosterOffGrThanRemaining"));
            if (pigletIdentities != "" && Math.Abs(Convert.ToInt16(piglets)).ToString() != pigletIdentities.Split(',').Length.ToString())
                dictOfErrors.Add("Piglet Identities:", Language.GetString("TatooNotMatchFostered"));
        }

        public override void Clear()
        {
            identityOn = "";
            piglets = "";
            singleIdentity = "";
            weight = "";
            pigletIdentities = "";
            base.Clear();
        }

        public override void Save()
        {
            AddXmlField(XMLNames.PIGLETS, piglets);
            AddXmlField(XMLNames.IDENTITY_OFF, pig.IdentityKey);
            identityOnKey = "";
            if (IsSingle)
                AddXmlField("SingleIdentity", "true");
            else if (identityOn != "")
            {
                identityOnKey = new Sow(identityOn).IdentityKey;
                AddXmlField(XMLNames.IDENTITY_ON, identityOnKey);
            }
            if (weight != "")
                AddXmlField(XMLNames.WEIGHT, weight);
            if (pigletIdentities != "")
                AddXmlField(XMLNames.PIGLET_IDENTITIES, pigletIdentities);
            base.Save();
        }

        public override void LoadEventXml()
        {
            string key;
            GetXmlField(XMLNames.IDENTITY_OFF, out key);
            if (key != "")
                identity = PigDB.GetPrimaryIdentity(key, TableNames.TBL_SOWS);
            GetXmlField(XMLNames.IDENTITY_ON, out key);
            if (key != "")
                identityOn = PigDB.GetPrimaryIdentity(key, TableNames.TBL_SOWS);
            GetXmlField(XMLNames.PIGLETS, out piglets);
            GetXmlField("SingleIdentity", out singleIdentity);
            GetXmlField(XMLNames.WEIGHT, out weight);
            GetXmlField(XMLNames.PIGLET_IDENTITIES, out pigletIdentities);
            base.LoadEventXml();
        }
    }
}
