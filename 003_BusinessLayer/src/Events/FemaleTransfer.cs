/*
 * Records the transfer of a female to another farm. It is a FemaleSale in every field (reason,
 * destroyed marker, destination stored as Origin, cost), under its own event type.
 */
using System;

namespace BusinessLayer.Events
{
    public class FemaleTransfer : FemaleSale
    {
        public FemaleTransfer(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_TRANSFER);
        }
    }
}
