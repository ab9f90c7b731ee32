/*
 * Describes a female movement event. It adds no data or rules of its own: Initialize tags it with
 * the FMo code and the "S" sex value, and every other override passes straight to boBase. Any
 * location or validation logic therefore comes entirely from the base class and the fields it
 * already holds.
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
    /// <summary>
    /// Carries no private fields, so Save writes only what boBase itself adds to the event XML.
    /// </summary>
    public class FemaleMovement : boBase
    {
        public FemaleMovement(int eventId)
            : base(eventId)
        { }

        /// <summary>
        /// Assigns the event code and sex before base.Initialize(), because the base setup depends
        /// on both values.
        /// </summary>
        protected override void Initialize()
        {
            // FMo is the code that EventList.SetEventName maps to the localized "FemaleMovement"
            // label.
            base.EventType = Convert.ToInt16(EventCode.SOW_LOCATION_CHANGE);
            base.sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            base.Clear();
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
