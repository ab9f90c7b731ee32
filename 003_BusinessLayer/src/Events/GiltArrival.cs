/*
 * Records the arrival of a bought-in gilt. It is a GiltRetained in every field and check (a new
 * event whose identity already exists gets the single exists error), under its own event type.
 */
using System;

namespace BusinessLayer.Events
{
    public class GiltArrival : GiltRetained
    {
        public GiltArrival(int eventId) : base(eventId)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.GILT_ARRIVAL);
        }
    }
}
