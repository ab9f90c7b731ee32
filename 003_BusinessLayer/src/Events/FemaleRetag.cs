/*
 * Describes a female retag event. Initialize stamps the event with the FR code and the "S" sex
 * value before boBase initializes. OldIdentity reads and writes the base Identity, so changing it
 * changes the identity the base event works on. The replacement identity is held only in
 * NewIdentity. CheckEvent, Clear, Save and LoadEventXml all pass straight to boBase, so this class
 * adds no validation and no XML fields of its own.
 */
using System;
using System.Xml;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

/**********************************************************************************************   
   
  IMPORTANT:  Please see Comments on boBase Calls specific to female .cs files

************************************************************************************************/

namespace BusinessLayer.Events
{
    public class FemaleRetag : boBase, IChangeIdentity  //IChangeIdentity interface defines the NewIdentity "contract" that this object
    {                                                   //needs to support.  This interface must be supported for this event to display
        private string newIdentity;                     //on the screen in the Past Events display

        /// <summary>
        /// Alias for the base Identity rather than a separate field, so setting OldIdentity also
        /// changes the identity that boBase checks and saves against.
        /// </summary>
        public string OldIdentity 
        {
            get { return this.Identity; }
            set { this.Identity = value; }
        }

        /// <summary>
        /// Implements the IChangeIdentity member. It is kept only in memory here: no override in
        /// this class writes it to, or reads it from, the event XML.
        /// </summary>
        public string NewIdentity
        {
            get { return newIdentity; }
            set { newIdentity = value; }
        }

        // constructor
        public FemaleRetag(int eventId)
            : base(eventId)
        { }

        /// <summary>
        /// EventType and sex must be assigned before base.Initialize() runs, so the base sees this
        /// event's code and the female "S" value when it sets itself up.
        /// </summary>
        protected override void Initialize()
        {
            base.EventType = Convert.ToInt16(EventCode.SOW_RETAG);
            base.sex = "S";
            base.Initialize();
        }

        //=================================================================================================
        // Check Event : Scrutinise Event.  May Generate Error or Warning Messages as Required
        // Called Automatically prior to Save()
        //=================================================================================================
        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        /// <summary>
        /// Clears local variables
        /// </summary>
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Performs Saving of values to the database 
        /// Must know how to Create the XML representation of itself
        /// Call CheckEvent() prior to Save.
        /// </summary>
        public override void Save()
        {
            base.Save();
        }

        //=================================================================================================
        // Load Event XML:  Take Individual values from Xml Structure and 
        //                  ...put them back into Local Private Variables
        //...................Called Automatically by LoadEvent() 
        //=================================================================================================
        public override void LoadEventXml()
        {
            base.LoadEventXml();
        }  
    }
}
