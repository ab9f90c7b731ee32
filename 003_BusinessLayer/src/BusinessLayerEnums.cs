/*
 * Numeric event type constants compared with boBase.EventType (a short) by the controls.
 */
namespace BusinessLayer
{
    public static class BusinessLayerEnums
    {
        public static class EventTypes
        {
            public const short Abort = (short)CommonLibrary.Enumerations.EventCode.ABORTION;
        }
    }
}
