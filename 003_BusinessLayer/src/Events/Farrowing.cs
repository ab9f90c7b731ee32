/*
 * Records a farrowing on a served sow. Liveborn is stored as LB, or as LBB and LBG when only the
 * boar and gilt counts are entered; stillborn as SB and mummified as MU. Its XML always carries ON
 * and OF, the piglets fostered on and off this litter: a new farrowing starts both at 0 and an
 * edited one keeps the stored values, since fostering and nurse-sow events change them in place.
 * The gestation rules are the sow's (Sow.CheckValid).
 */
using System;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class Farrowing : boBase
    {
        /// <summary>
        /// All entry values are held as text; Clear sets every one to "" except the two fostered
        /// counts, and Save writes the optional ones only when they are not empty.
        /// </summary>
        private string liveborn, livebornBoar, livebornGilt, stillborn, mummified;
        private string litterWeight, litterIdentity, induced, assisted, pigletIdentities, weight;
        /// <summary>
        /// The fostered counts have no public property: they are set only by Clear (to "0") and
        /// LoadEventXml, so Save writes back exactly what was stored or started.
        /// </summary>
        private string fosteredOn, fosteredOff;

        public string Liveborn
        {
            get { return liveborn; }
            set { liveborn = value; }
        }
        public string LivebornBoar
        {
            get { return livebornBoar; }
            set { livebornBoar = value; }
        }
        public string LivebornGilt
        {
            get { return livebornGilt; }
            set { livebornGilt = value; }
        }
        public string Stillborn
        {
            get { return stillborn; }
            set { stillborn = value; }
        }
        public string Mummified
        {
            get { return mummified; }
            set { mummified = value; }
        }
        public string LitterWeight
        {
            get { return litterWeight; }
            set { litterWeight = value; }
        }
        public string LitterIdentity
        {
            get { return litterIdentity; }
            set { litterIdentity = value; }
        }
        public string Induced
        {
            get { return induced; }
            set { induced = value; }
        }
        public string Assisted
        {
            get { return assisted; }
            set { assisted = value; }
        }
        public string PigletIdentities
        {
            get { return pigletIdentities; }
            set { pigletIdentities = value; }
        }
        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public Farrowing(int eventId)
            : base(eventId)
        {
        }

        /// <summary>
        /// Type and sex are set before base.Initialize runs, so that boBase.Initialize, which sets
        /// up the pig for the sex, sets up a sow.
        /// </summary>
        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(Enumerations.EventCode.FARROWING);
            this.sex = "S";
            base.Initialize();
        }

        /// <summary>
        /// For example, boar "6" and gilt "" give liveborn "6", replacing any typed total. A
        /// non-numeric count makes Convert.ToInt16 throw.
        /// </summary>
        public override void CheckEvent()
        {
            base.CheckEvent();
            // The boar and gilt counts, when either is given, make up the liveborn total.
            if (livebornBoar != "" || livebornGilt != "")
                liveborn = Convert.ToString(Convert.ToInt16(livebornBoar == "" ? "0" : livebornBoar) + Convert.ToInt16(livebornGilt == "" ? "0" : livebornGilt));
            // The liveborn checks run only when base.CheckEvent has found no errors.
            if (dictOfErrors.Count == 0)
            {
                // The empty test comes first, so Convert.ToInt16 is never given "". A zero litter
                // is only a warning and can still be saved.
                if (liveborn == "" || Convert.ToInt16(liveborn) == 0)
                    dictOfWarnings.Add("Liveborn", Language.GetString("LivebornZero"));
                // Identities are counted by commas and compared with liveborn as text. For
                // example, "A1,A2,A3" splits into 3 parts, so liveborn must be "3". A total built
                // from the boar and gilt counts is already in this form.
                if (pigletIdentities != "" && liveborn != pigletIdentities.Split(',').Length.ToString())
                    dictOfErrors.Add("Piglet Identities:", Language.GetString("TattoNotMatchBorn"));
            }
        }

        /// <summary>
        /// The fostered counts start at "0" rather than "", so a new farrowing writes ON and OF as
        /// 0.
        /// </summary>
        public override void Clear()
        {
            liveborn = "";
            livebornBoar = "";
            livebornGilt = "";
            stillborn = "";
            mummified = "";
            litterWeight = "";
            litterIdentity = "";
            induced = "";
            assisted = "";
            pigletIdentities = "";
            weight = "";
            fosteredOn = "0";
            fosteredOff = "0";
            base.Clear();
        }

        public override void Save()
        {
            // When either split count is given, LB is not written; LBB and LBG are written
            // instead, with an empty one written as 0. For example, boar "4" and gilt "" give LBB
            // 4 and LBG 0.
            if (livebornBoar != "" || livebornGilt != "")
            {
                AddXmlField(XMLNames.LIVEBORN_BOAR, livebornBoar == "" ? "0" : livebornBoar);
                AddXmlField(XMLNames.LIVEBORN_GILT, livebornGilt == "" ? "0" : livebornGilt);
            }
            else
                AddXmlField(XMLNames.LIVEBORN, liveborn == "" ? "0" : liveborn);
            // Stillborn and mummified are always written, with an empty value written as 0, unlike
            // the optional fields below, which are left out when empty.
            AddXmlField(XMLNames.STILLBORN, stillborn == "" ? "0" : stillborn);
            AddXmlField(XMLNames.MUMMIFIED, mummified == "" ? "0" : mummified);
            AddXmlField(XMLNames.FOSTERED_ON, fosteredOn == "" ? "0" : fosteredOn);
            AddXmlField(XMLNames.FOSTERED_OFF, fosteredOff == "" ? "0" : fosteredOff);
            if (litterWeight != "")
                AddXmlField(XMLNames.LITTER_WEIGHT, litterWeight);
            if (litterIdentity != "")
                AddXmlField(XMLNames.LITTER_ID, litterIdentity);
            if (induced != "")
                AddXmlField(XMLNames.INDUCED, induced);
            if (assisted != "")
                AddXmlField(XMLNames.ASSISTED, assisted);
            if (pigletIdentities != "")
                AddXmlField(XMLNames.PIGLET_IDENTITIES, pigletIdentities);
            if (weight != "")
                AddXmlField(XMLNames.WEIGHT, weight);
            base.Save();
        }

        public override void LoadEventXml()
        {
            // All tags are read, including LB, which may be absent. A farrowing saved with LBB and
            // LBG has no LB tag, and CheckEvent rebuilds the total from the split counts on the
            // next check.
            GetXmlField(XMLNames.LIVEBORN, out liveborn);
            GetXmlField(XMLNames.LIVEBORN_BOAR, out livebornBoar);
            GetXmlField(XMLNames.LIVEBORN_GILT, out livebornGilt);
            GetXmlField(XMLNames.STILLBORN, out stillborn);
            GetXmlField(XMLNames.MUMMIFIED, out mummified);
            GetXmlField(XMLNames.FOSTERED_ON, out fosteredOn);
            GetXmlField(XMLNames.FOSTERED_OFF, out fosteredOff);
            GetXmlField(XMLNames.LITTER_WEIGHT, out litterWeight);
            GetXmlField(XMLNames.LITTER_ID, out litterIdentity);
            GetXmlField(XMLNames.INDUCED, out induced);
            GetXmlField(XMLNames.ASSISTED, out assisted);
            GetXmlField(XMLNames.PIGLET_IDENTITIES, out pigletIdentities);
            GetXmlField(XMLNames.WEIGHT, out weight);
            base.LoadEventXml();
        }
    }
}
