/*
 * Records a retained gilt as a female (sex S) arrival event, using all the arrival fields and
 * checks. For a new event whose identity already exists, it replaces every other error with a
 * single exists error.
 */
using System;
using System.Text;
using CommonLibrary;


namespace BusinessLayer.Events
{
    public class GiltRetained : ArrivalBase
    {
        public GiltRetained(int eventId) : base(eventId)
        {
  
        }

        protected override void Initialize()
        {
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.GILT_RETAINED);
            sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {

            base.CheckEvent();
            if (eventId == 0 && pig.Exists())  
            {   // that is new event
                dictOfErrors.Clear();
                dictOfErrors.Add("Exists", Language.GetString("SowIDExist"));
            }
        }
    }
}
