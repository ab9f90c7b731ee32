/*
 * Stores a free-text note against an animal as the Note XML field. Unlike the sow events, it sets
 * no sex marker in Initialize.
 */
using System;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Pigs;

namespace BusinessLayer.Events
{
    public class GeneralNote : boBase
    {        
        #region Fields
        private string note;
        #endregion Fields

        #region Attributes
        public string Note
        {
            get { return note; }
            set { note = value; }
        }
        #endregion Attributes
        
        #region Constructor
        public GeneralNote(int eventId) : base(eventId) { }
        #endregion Constructor


        
        #region Methods
        protected override void Initialize()
        {
            EventType = Convert.ToInt16(EventCode.GENERAL_NOTE);
            base.Initialize();
        }

        public override void Clear()
        {
            note = "";
            base.Clear();
        }
        public override void Save()
        {            
            // Single quotes are doubled before the empty test, so "it's" is stored as "it''s".
            // Clear sets note to "", so Replace has a string to work on after a reset.
            string escaped = note.Replace("'", "''");
            if (escaped != "") AddXmlField("Note", escaped);
            base.Save();
        }
        public override void LoadEventXml()
        {
            GetXmlField("Note", out note);
            base.LoadEventXml();
        }
        #endregion Methods
    }
}
