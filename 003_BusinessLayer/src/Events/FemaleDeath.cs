/*
 * Records the death of a female. It reuses the disposal reason and destroyed fields and only sets
 * the female-death event type and sex S.
 */
using System;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class FemaleDeath : DisposalBase
    {
        public FemaleDeath(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            EventType = Convert.ToInt16(Enumerations.EventCode.SOW_DEATH);
            sex = "S";
            base.Initialize();
        }
    }
}
