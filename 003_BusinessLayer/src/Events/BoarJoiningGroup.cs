/*
 * Records a boar joining a boar group by adding a group ID to the base event. CheckEvent runs the
 * base checks, then refuses vasectomized boars and group IDs with no existing group. Save writes
 * the ID as the XML field "BoarGroup", and LoadEventXml reads it back. Clear resets the ID to
 * empty, and an empty ID makes Save skip the field.
 */
using System;
using System.Data.SqlServerCe;
using System.Text;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class BoarJoiningGroup : boBase
    {

        private string boarGroupId;
        public string BoarGroup
        {
            get { return boarGroupId; }
            set
            {
                boarGroupId = value;
            }
        }

        public BoarJoiningGroup(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {

            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_GROUP_JOIN);

            sex = "B";

            base.Initialize();
        }

        public override void Clear()
        {
            boarGroupId = "";

            base.Clear();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            // This runs after base.CheckEvent, so its errors join the same dictionary; the cast
            // throws if pig is not a Boar.
            if (((BusinessLayer.Pigs.Boar)pig).Vasectomized)
                dictOfErrors.Add("Vasectomized", Language.GetString("BoarVasect"));

            BusinessLayer.Pigs.BoarGroup boarGroup = new BusinessLayer.Pigs.BoarGroup(boarGroupId);
            if (!boarGroup.Exists())
                dictOfErrors.Add("Boar Group", Language.GetString("BGNotExist"));
        }

        public override void Save()
        {
            // An empty ID, the state Clear leaves, writes no BoarGroup field at all.
            if ( boarGroupId != "" )
                AddXmlField("BoarGroup", boarGroupId);

            base.Save();
        }

        public override void LoadEventXml()
        {
            // The field is read before base.LoadEventXml, the same order Save uses when it adds
            // the field before base.Save.
            GetXmlField("BoarGroup", out boarGroupId);

            base.LoadEventXml();

        }

    }
}
