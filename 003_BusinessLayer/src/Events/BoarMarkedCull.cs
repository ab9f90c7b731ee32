/*
 * Describes a boar mark-for-cull event. Initialize tags it with the BMC code and the "B" sex value
 * used by the boar event classes. Checking, clearing, saving and XML loading all pass unchanged to
 * boBase, so this class holds no fields and adds no rules or XML of its own.
 */
using System;
using System.Xml;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

/**********************************************************************************************   
   
  IMPORTANT:  Please see Comments on boBase Calls specific to boar .cs files

************************************************************************************************/

namespace BusinessLayer.Events
{
    /// <summary>
    /// Uses only boBase state. Any rule specific to marking a boar for culling would have to be
    /// added in CheckEvent below.
    /// </summary>
    public class BoarMarkedCull : boBase
    {
        public BoarMarkedCull(int eventId)
            : base(eventId)
        { }

        /// <summary>
        /// Sets the code and sex before calling base.Initialize(), so the base setup uses the boar
        /// values.
        /// </summary>
        protected override void Initialize()
        {
            // BMC is the code that EventList maps to the localized "BoarMarkCull" label.
            base.EventType = Convert.ToInt16(EventCode.BOAR_MARK_CULL);
            base.sex = "B";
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
