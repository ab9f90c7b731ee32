/*
 * Records the complete weaning of a sow: every piglet left on her is weaned and she becomes dry.
 * It is a PartWeaning in every field, under its own event type. A total of zero is allowed (the
 * production summary counts such weanings) but is queried with a warning, and a total that does
 * not match the piglets still on the sow is a warning, as in NurseSowWeaning.
 */
using System;
using BusinessLayer.Pigs;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class CompleteWeaning : PartWeaning
    {
        /// <summary>
        /// BatchWeaning passes its destination here as well as to Destination; both name the
        /// same place.
        /// </summary>
        public string Origin
        {
            get { return Destination; }
            set { Destination = value; }
        }

        public CompleteWeaning(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.EventType = Convert.ToInt16(Enumerations.EventCode.COMPLETE_WEANING);
        }

        protected override void CheckWeanedCount(int remaining)
        {
            if (Convert.ToInt16(totalWeaned) == 0)
                dictOfWarnings.Add("Piglets Weaned", Language.GetString("WNZeroCorrect"));
            else if (Convert.ToInt16(totalWeaned) != remaining)
                dictOfWarnings.Add("Reconcilliation", Language.GetString("NotReconcile") + ((Sow)pig).Parity.ToString() + Language.GetString("DoContinue"));
        }
    }
}
