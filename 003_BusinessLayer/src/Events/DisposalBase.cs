/*
 * Shared base of the female sale and death events. It adds a reason, stored under the key CN, and
 * a destroyed marker to the XML fields that boBase saves and loads. It also exposes NewIdentity
 * for IChangeIdentity.
 */
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class DisposalBase : boBase, IChangeIdentity
    {
        protected string reason;
        protected string destroyed;
        protected string newIdentity;

		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		public string Destroyed
		{
			get { return destroyed; }
			set { destroyed = value; }
		}

		public string NewIdentity
		{
			get { return newIdentity; }
			set { newIdentity = value; }
		}
	

        public DisposalBase(int eventId)
            : base(eventId)
        {
            
        }

        public override void Clear()
        {
            // Destroyed defaults to NO before the base clears its own state.
            destroyed = "NO";
            reason = "";
            base.Clear();
        }

        public override void Save()
        {
            // Only non-empty values are written, and the base save runs after them.
            if (reason != "")
                AddXmlField("CN", reason);
            if (destroyed != "")
                AddXmlField("Destroyed", destroyed);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("CN", out reason);
            GetXmlField("Destroyed", out destroyed);
            base.LoadEventXml();

        }
    }
}
