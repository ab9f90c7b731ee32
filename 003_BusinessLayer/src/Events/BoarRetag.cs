/*
 * Records a boar re-identification. The old identity is the inherited Identity, reached through
 * OldIdentity, and the new one is kept in its own field for IChangeIdentity. Initialize sets the
 * event code and sex "B". The other overrides only forward to the base class, so newIdentity is
 * not cleared, checked, saved or loaded by this class.
 */
using System;
using CommonLibrary;


namespace BusinessLayer.Events
{
    public class BoarRetag : boBase, IChangeIdentity 
    {
        private string newIdentity;

        public BoarRetag(int eventId)
            : base(eventId)
        {
        }


        #region properties
        public string OldIdentity
        {
            get { return this.Identity; }
            set { base.Identity = value; }
        }
        public string NewIdentity
        {
            get { return newIdentity; }
            set { newIdentity = value; }
        }
        #endregion

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(Enumerations.EventCode.BOAR_RETAG);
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
