/*
 * Records the sale of a boar. It is a FemaleSale in every field (reason, destroyed marker,
 * destination stored as Origin, cost), with its own event type and sex B.
 */
using System;

namespace BusinessLayer.Events
{
    public class BoarSale : FemaleSale
    {
        public BoarSale(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            // The parent's Initialize is not run, since it would set the other sex; this does what
            // boBase.Initialize does for sex B.
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_SALE);
            sex = "B";
            pig = new Pigs.Boar();
        }
    }
}
