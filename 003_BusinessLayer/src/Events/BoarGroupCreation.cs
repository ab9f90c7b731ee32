/*
 * Defines the boar group creation event. It tags itself with the BoarGroupCreation event code and
 * sex "G", and refuses a new record whose identity is already used by a pig, a semen record or a
 * boar.
 */
using System;
using System.Text;
using CommonLibrary;
using BusinessLayer.Events;
using BusinessLayer.Pigs;
namespace BusinessLayer.Events
{
    /// <summary>
    /// The boar group creation model
    /// </summary>
   public class BoarGroupCreation : boBase
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="eventId">The event Id</param>
        public BoarGroupCreation(int eventId) : base(eventId)
        { }
        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_GROUP_CREATION);
            this.sex = "G";
            base.Initialize();
        }
        public override void Clear()
        {
            base.Clear();
        }
        public override void CheckEvent()
        {
            base.CheckEvent();
            // Only new events (eventId 0) are checked. When the identity is already in use, any
            // errors from the base check are discarded, so "Exists" is the only error reported.
            if (this.eventId == 0)
            {
                Pig semen = new Semen(pig.Identity);
                Pig boar = new Boar(pig.Identity);
                if (pig.Exists() || semen.Exists() || boar.Exists())
                {
                    dictOfErrors.Clear();
                    dictOfErrors.Add("Exists", Language.GetString("Boarexist"));
                }
            }
        }
        public override void Save()
        {
            base.Save();
        }
        /// <summary>
        /// Loads event value from XML.
        /// </summary>
        public override void LoadEventXml()
        {
            base.LoadEventXml();
        }

    }
}
