/*
 * Records a boar movement event by setting the event code and the boar sex "B" before base
 * initialization, and otherwise hands checking, clearing, saving and XML loading straight to
 * boBase.
 */
using System;
using System.Data.SqlServerCe;
using DataAccessLayer;
using CommonLibrary;


namespace BusinessLayer.Events
{
    public class BoarMovement : boBase
    {

        public BoarMovement(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {

            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_LOCATION_CHANGE);

            // Both fields are assigned before base.Initialize is called, so they already hold
            // these values when the base initialization runs.
            sex = "B";

            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        public override void Clear()
        {
            base.Clear();
        }

        public override void Save()
        {
            base.Save();
        }

        public override void LoadEventXml()
        {
            base.LoadEventXml();
        }

    }
}
