/*
 * Records the sale of a female. It sets the female-sale event type and sex S, and adds a
 * destination and a cost to the disposal fields before the shared save and load.
 */
using System;

namespace BusinessLayer.Events
{
    public class FemaleSale : DisposalBase
    {
        private string destination;
        private string cost;

		public string Destination
		{
			get { return destination; }
			set { destination = value; }
		}

		public string Cost
		{
			get { return cost; }
			set { cost = value; }
		}

        public FemaleSale(int eventId)
            : base(eventId)
        {
            
        }

        protected override void Initialize()
        {
            // Type and sex are set before the base initialization runs, so it runs with them
            // already in place.
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_SALE);
            sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            // Only the destination and cost are reset here; the reason and destroyed marker are
            // reset by the base Clear.
            destination = "";
            cost = "";
            base.Clear();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        public override void Save()
        {
            // The destination is stored under the key Origin, which is the same key LoadEventXml
            // reads it back from.
            if (destination != "")
                AddXmlField("Origin", destination);
            if (cost != "")
                AddXmlField("Cost", cost);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("Origin", out destination);
            GetXmlField("Cost", out cost);
            base.LoadEventXml();
        }
    }
}
