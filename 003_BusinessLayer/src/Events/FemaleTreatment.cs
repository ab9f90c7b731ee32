/*
 * Records the treatment of a female. It is a BoarTreatment in every field (condition, Drug, Doses,
 * route, broken needle, weight, cost, and the dose check), with its own event type and sex S.
 */
using System;

namespace BusinessLayer.Events
{
    public class FemaleTreatment : BoarTreatment
    {
        public FemaleTreatment(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            // The parent's Initialize is not run, since it would set the other sex; this does what
            // boBase.Initialize does for sex S.
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_TREATMENT);
            sex = "S";
            pig = new Pigs.Sow();
        }
    }
}
