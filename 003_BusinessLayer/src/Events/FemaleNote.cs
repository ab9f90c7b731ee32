/*
 * Records a free-text note for a female, with event code SOW_NOTE and sex "S". The note is stored
 * as one Note XML field that LoadEventXml reads back.
 */
using System;
using CommonLibrary;
namespace BusinessLayer.Events
{
    public class FemaleNote : boBase
    {
        private string note;
        public String Note
        {
            get { return note; }
            set { note = value; }
        }

        public FemaleNote(int eventId)
                : base(eventId)
        {
        }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(Enumerations.EventCode.SOW_NOTE);
            sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        public override void Clear()
        {
            note = "";
            base.Clear();
        }
        public override void Save()
        {
            // Save needs note to be non-null, which Clear ensures by setting it to "". Single
            // quotes are doubled, so It's is stored as It''s. An empty note adds no field.
            string savedNote = note.Replace("'", "''");
            if (savedNote != "") AddXmlField("Note", savedNote);
 
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("Note", out note);
            base.LoadEventXml();            
        }
    }
}
