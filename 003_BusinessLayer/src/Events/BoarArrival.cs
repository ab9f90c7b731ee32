/*
 * Records a boar's arrival. It adds a vasectomized marker to the arrival fields and rejects a new
 * boar whose identity is already in use.
 */
using System;
using System.Text;
using BusinessLayer.Pigs;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class BoarArrival : ArrivalBase
    {
        private string vasectomized;
		public string Vasectomized
		{
			get { return vasectomized; }
			set { vasectomized = value; }
		}

        public BoarArrival(int eventId) : base(eventId)
        {

        }


        protected override void Initialize()
        {
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_ARRIVAL);
            sex = "B";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            // For a new event (eventId 0), the identity must not already belong to a pig, a semen
            // batch or a boar group. If it does, all other errors are dropped so only the exists
            // error remains.
            if (eventId==0)  {   // that is new event
                Semen semen = new Semen(pig.Identity);
                BoarGroup bGroup = new BoarGroup(pig.Identity);
                if (pig.Exists() || semen.Exists() || bGroup.Exists()) {    //with the same identity
                    dictOfErrors.Clear();
                    dictOfErrors.Add("Exists", Language.GetString("Boarexist"));
                }
            }
        }

        public override void Clear()
        {
            // Defaults to No, so an arriving boar is recorded as not vasectomized unless set
            // otherwise.
            vasectomized = "No";
            base.Clear();
        }

        public override void Save()
        {
            if (vasectomized != "")
                AddXmlField("Vasectomized", vasectomized);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("Vasectomized", out vasectomized);
            base.LoadEventXml();
        }
    }
}
