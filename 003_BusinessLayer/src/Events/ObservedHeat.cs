/*
 * Records a heat sighting on a sow as an event with no data of its own. Initialize sets the event
 * type and the sow sex marker "S" before the base setup, and every other override only passes
 * through to the base.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;


namespace BusinessLayer.Events
{
    public class ObservedHeat : boBase
    {
        #region Constructor
        public ObservedHeat(int eventId) : base(eventId) { }
        #endregion Constructor

        #region Methods
        protected override void Initialize()
        {
            EventType = Convert.ToInt16(EventCode.HEAT_CHECK);
            sex = "S"; 
            base.Initialize();
        }
        public override void Clear()
        {
            base.Clear();
        }
        public override void CheckEvent()
        {
            base.CheckEvent();
        }
        public override void Save()
        {
            base.Save();
        }
        public override void LoadEventXml()
        {
            base.LoadEventXml();
        }
        #endregion Methods
    }
}
