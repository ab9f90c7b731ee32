/*
 * Records a part weaning on a lactating sow: some of her piglets leave, the rest stay on her. The
 * weaned count is TW, or WeanedBoar plus WeanedGilt when only those are entered, as in
 * NurseSowWeaning. The other fields are written as the HTF export and the sow replay read them:
 * SS, Destination, Transportation, Weight, WeanedWeight, PigletIdentities and WeanedGroup.
 * totalWeanedOld keeps the total read from XML, so an edited event is reconciled against what was
 * recorded. CompleteWeaning is the same event with its own type and count rule.
 */
using System;
using BusinessLayer.Pigs;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class PartWeaning : boBase
    {
        protected string totalWeanedOld;
        protected string totalWeaned;
        private string weanedBoar;
        private string weanedGilt;
        private string subStandard;
        private string destination;
        private string transportation;
        private string weight;
        private string weanedWeight;
        private string pigletIdentities;
        private string weanedGroup;

        public string TotalWeaned
        {
            get { return totalWeaned; }
            set { totalWeaned = value; }
        }

        public string WeanedBoar
        {
            get { return weanedBoar; }
            set { weanedBoar = value; }
        }

        public string WeanedGilt
        {
            get { return weanedGilt; }
            set { weanedGilt = value; }
        }

        public string SubStandard
        {
            get { return subStandard; }
            set { subStandard = value; }
        }

        public string Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        public string Transportation
        {
            get { return transportation; }
            set { transportation = value; }
        }

        /// <summary>
        /// Estimated weight of the weaned piglets, stored as Weight
        /// </summary>
        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        /// <summary>
        /// Average weight of the weaned piglets, stored as WeanedWeight
        /// </summary>
        public string WeanedWeight
        {
            get { return weanedWeight; }
            set { weanedWeight = value; }
        }

        public string PigletIdentities
        {
            get { return pigletIdentities; }
            set { pigletIdentities = value; }
        }

        public string WeanedGroup
        {
            get { return weanedGroup; }
            set { weanedGroup = value; }
        }

        public PartWeaning(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(Enumerations.EventCode.PART_WEANING);
            this.sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            // As in NurseSowWeaning, an empty count is 0 and the boar and gilt counts, when given,
            // make up the total.
            if (weanedBoar == "") weanedBoar = "0";
            if (weanedGilt == "") weanedGilt = "0";
            if ((totalWeaned == "" && eventId == 0) || Convert.ToInt16(weanedBoar) > 0 || Convert.ToInt16(weanedGilt) > 0)
                totalWeaned = Convert.ToString(Convert.ToInt16(weanedGilt) + Convert.ToInt16(weanedBoar));
            if (totalWeaned == "") totalWeaned = "0";

            if (dictOfErrors.Count == 0)
                CheckWeanedCount(eventId == 0 ? ((Sow)pig).ActualPigletsRemainingInParity : ((Sow)pig).ActualPigletsRemainingInParity + Convert.ToInt32(totalWeanedOld));
            if (pigletIdentities != "" && totalWeaned != pigletIdentities.Split(',').Length.ToString())
                dictOfErrors.Add("Piglet Identities:", Language.GetString("TatooNotMatchWN"));
        }

        /// <summary>
        /// A part weaning must wean some piglets and leave some on the sow.
        /// </summary>
        protected virtual void CheckWeanedCount(int remaining)
        {
            if (Convert.ToInt16(totalWeaned) == 0)
                dictOfErrors.Add("Piglets Weaned", Language.GetString("PigletsZeroWeanedShdbeGreater"));
            else if (Convert.ToInt16(totalWeaned) >= remaining)
                dictOfErrors.Add("Piglets Weaned", Language.GetString("CanNotPartWeanAllPiglets"));
        }

        public override void Clear()
        {
            totalWeaned = "";
            weanedBoar = "";
            weanedGilt = "";
            subStandard = "";
            destination = "";
            transportation = "";
            weight = "";
            weanedWeight = "";
            pigletIdentities = "";
            weanedGroup = "";
            base.Clear();
        }

        public override void Save()
        {
            if (totalWeaned != "")
                AddXmlField(XMLNames.TOTAL_WEANED, totalWeaned);
            if (weanedBoar != "")
                AddXmlField(XMLNames.WEANED_BOAR, weanedBoar);
            if (weanedGilt != "")
                AddXmlField(XMLNames.WEANED_GILT, weanedGilt);
            if (subStandard != "")
                AddXmlField(XMLNames.SUBSTANDARD, subStandard);
            if (destination != "")
                AddXmlField(XMLNames.DESTINATION, destination);
            if (transportation != "")
                AddXmlField(XMLNames.TRANSPORTATION, transportation);
            if (weight != "")
                AddXmlField(XMLNames.WEIGHT, weight);
            if (weanedWeight != "")
                AddXmlField(XMLNames.WEANED_WEIGHT, weanedWeight);
            if (pigletIdentities != "")
                AddXmlField(XMLNames.PIGLET_IDENTITIES, pigletIdentities);
            if (weanedGroup != "")
                AddXmlField(XMLNames.WEANED_GROUP, weanedGroup);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField(XMLNames.TOTAL_WEANED, out totalWeaned);
            totalWeanedOld = totalWeaned;
            GetXmlField(XMLNames.WEANED_BOAR, out weanedBoar);
            GetXmlField(XMLNames.WEANED_GILT, out weanedGilt);
            GetXmlField(XMLNames.SUBSTANDARD, out subStandard);
            GetXmlField(XMLNames.DESTINATION, out destination);
            GetXmlField(XMLNames.TRANSPORTATION, out transportation);
            GetXmlField(XMLNames.WEIGHT, out weight);
            GetXmlField(XMLNames.WEANED_WEIGHT, out weanedWeight);
            GetXmlField(XMLNames.PIGLET_IDENTITIES, out pigletIdentities);
            GetXmlField(XMLNames.WEANED_GROUP, out weanedGroup);
            base.LoadEventXml();
        }
    }
}
