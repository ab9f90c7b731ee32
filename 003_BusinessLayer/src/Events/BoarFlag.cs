/*
 * Records a flag on a boar. It is a FemaleFlag in every field (Flag), with its own event type and
 * sex B.
 */
using System;

namespace BusinessLayer.Events
{
    public class BoarFlag : FemaleFlag
    {
        public BoarFlag(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            // The parent's Initialize is not run, since it would set the other sex; this does what
            // boBase.Initialize does for sex B.
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_FLAG);
            sex = "B";
            pig = new Pigs.Boar();
        }
    }
}
