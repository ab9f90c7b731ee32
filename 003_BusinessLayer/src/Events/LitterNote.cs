/*
 * Attaches a free-text note to a litter. The event carries the LN code and the "S" sex value. Save
 * writes the note as the "Note" XML field only when it is non-empty, LoadEventXml reads it back,
 * and all other behaviour comes from boBase.
 */
using System;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

namespace BusinessLayer.Events
{
    public class LitterNote : boBase
    {
        private string note;

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        // constructor
        public LitterNote(int eventId)
            : base(eventId)
        { }

        /// <summary>
        /// Assigns the code and sex ahead of base.Initialize(), so the base setup uses them.
        /// </summary>
        protected override void Initialize()
        {
            base.EventType = Convert.ToInt16(EventCode.LITTER_NOTE);
            base.sex = "S";
            base.Initialize();
        }

        /// <summary>
        /// Clears local variables
        /// </summary>
        public override void Clear()
        {
            note = "";
            base.Clear();
        }

        /// <summary>
        /// Performs Saving of values to the database 
        /// Must know how to Create the XML representation of itself
        /// Call CheckEvent() prior to Save.
        /// </summary>
        public override void Save()
        {
            // An empty note writes no field, so loading such an event gives whatever GetXmlField
            // returns for a missing key.
            if (note != "") AddXmlField("Note", note);
            base.Save();
        }

        //=================================================================================================
        // Load Event XML 
        //=================================================================================================
        public override void LoadEventXml()
        {
            GetXmlField("Note", out note);
            base.LoadEventXml();
        }
    }
}
