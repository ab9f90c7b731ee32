/*
 * Records a flag on a female as one XML field, with no checks beyond the shared ones. Save writes
 * the flag only when it is non-empty, and LoadEventXml reads it back under the same key.
 */
using System;
using BusinessLayer.Pigs;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class FemaleFlag : boBase
    {
        private string flag;
		public string Flag
		{
			get { return flag; }
			set { flag = value; }
		}
        public FemaleFlag(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize() 
        {
            EventType = Convert.ToInt16(Enumerations.EventCode.SOW_FLAG);
            sex = "S";
            base.Initialize();
        }


        public override void CheckEvent()
        {
            base.CheckEvent();
            
        }

        /// <summary>
        /// The flag is left unchanged; only the base state is cleared.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
        }

        public override void Save()
        {
            if (flag != "")
                AddXmlField("Flag", flag);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("Flag", out flag);
            base.LoadEventXml();
        }
        
    }
}
