/*
 * Moves every sow found at one barn and room to another barn and room in one step. CheckEvent
 * loads the sows at the source into dt, validates each one through a shared FemaleMovement and
 * Sow.CheckValid, and copies their errors up. Save then walks the same dt and saves one
 * FemaleMovement per sow, so CheckEvent must run before Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BusinessLayer.Pigs;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;

namespace BusinessLayer.Events
{
    public class FemaleLocToLocMovement : boBase
    {
        #region Fields
        DataTable dt;
        FemaleMovement fm;
        private string barnFrom;
        private string roomFrom;
        private string barnTo;
        private string roomTo;
        #endregion Fields
        #region Attributes
        public string FromBarn
        {
            get { return barnFrom; }
            set { barnFrom = value; }
        }
        public string FromRoom
        {
            get { return roomFrom; }
            set { roomFrom = value; }
        }
        public string ToBarn
        {
            get { return barnTo; }
            set { barnTo = value; }
        }
        public string ToRoom
        {
            get { return roomTo; }
            set { roomTo = value; }
        }
        #endregion Attributes
        #region Constructor
        public FemaleLocToLocMovement(int eventId) : base(eventId) { }
        #endregion Constructor

        #region Methods
        protected override void Initialize()
        {
            EventType = Convert.ToInt16(EventCode.BATCH_LOCATION_CHANGE);
            sex = "S"; 
            base.Initialize();
        }
        public override void Clear()
        {
            barnFrom = "";
            roomFrom = "";
            barnTo = "";
            roomTo = "";
            base.Clear();
        }
        public override void CheckEvent()
        {
            base.CheckEvent();
            dt = SowDB.GetSowsByLocation(barnFrom, roomFrom);
            fm= new FemaleMovement(0);
            // Checks run in order: first an empty source location, then a move to the same barn
            // and room. Per-sow validation runs only when both pass.
            if (dt.Rows.Count == 0)
                dictOfErrors.Add("NoSowsInLocation", "There are no sows existing at " + barnFrom + " - " + roomFrom); 
            else if (barnFrom == barnTo && roomFrom == roomTo)
            {
                dictOfErrors.Add("SameLocation", "Sow(s) already exist at " + barnTo + " - " + roomTo);
            }
            else
            {                
                foreach (DataRow row in dt.Rows)
                {
                    // One FemaleMovement with id 0 is reused for every row, so its error and
                    // warning lists are emptied before each sow is checked.
                    fm.dictOfErrors.Clear();
                    fm.dictOfWarnings.Clear();
                    fm.Identity = row[0].ToString();
                    fm.EventDate = DateTime.Today;
                    Sow Pig = new Sow(row[0].ToString());
                    Pig.CheckValid(fm);
                    if (fm.dictOfErrors.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in fm.dictOfErrors)
                        {
                            dictOfErrors.Add(row[0] + " " + item.Key, item.Value);
                        }
                    }    
                }
                // The count warning, such as "12 female(s) found at" plus the source location, is
                // raised only when no sow reported an error.
                if (dictOfErrors.Count == 0)
                    dictOfWarnings.Add("NoOfSows", dt.Rows.Count.ToString() + " female(s) found at " + barnFrom + " - " + roomFrom);                
            }
        }
        public override void Save()
        {
            // Save builds a fresh FemaleMovement dated today that moves each sow to barnTo and
            // roomTo. Clear after each save resets it for the next row, and this event's own base
            // Save is not called.
            fm = new FemaleMovement(0);
            foreach (DataRow row in dt.Rows)
            {
                fm.Identity = row[0].ToString();
                fm.EventDate = DateTime.Today;
                fm.Pig.Identity = row[0].ToString();
                fm.Barn = barnTo;
                fm.Room = roomTo;
                fm.Save();
                fm.Clear();
            }
        }
        #endregion Methods
    }
}
