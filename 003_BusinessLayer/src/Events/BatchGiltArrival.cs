/*
 * Creates a gilt arrival for each number in a numeric identity range, optionally with a text
 * prefix, all sharing one set of details. CheckEvent limits the range to an ordered span of at
 * most 200 and checks the birth date against the arrival date. Save does not save this object
 * through boBase. For each identity it builds and saves a separate GiltArrival event, but only
 * when no female with that identity exists yet. Identities that already exist are collected in
 * ListOfFailedIDs, which is refilled on every Save for the caller to report.
 */
using System;
using System.Collections.Generic;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;


namespace BusinessLayer.Events
{
    public class BatchGiltArrival : boBase
    {
        /// <summary>
        /// The range ends are numeric text and are parsed with Convert.ToInt64 in both CheckEvent
        /// and Save, so non-numeric input throws a FormatException there.
        /// </summary>
        private string identityStart;
        private string identityEnd;
        private string cost = "";
        private string genetics = "";
        private string dateOfBirth = "";
        private string weight = "";
        private string origin = "";
        private string herdCategory = "";
        private string prefix = "";

        /// <summary>
        /// Created once in the constructor and cleared at the start of each Save. It holds only the
        /// identities skipped during the most recent Save.
        /// </summary>
        private List<String> listOfFailedIDs;

        public string IdentityStart 
        {
            get { return identityStart; }
            set { identityStart = value; }
        }

        public string IdentityEnd 
        {
            get { return identityEnd; }
            set { identityEnd = value; }
        }

        public string Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public string Genetics
        {
            get { return genetics; }
            set { genetics = value; }
        }

        public string DateOfBirth 
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }

        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public string Origin
        {
            get { return origin; }
            set { origin = value; }
        }
 
        public string HerdCategory
        {
            get { return herdCategory; }
            set { herdCategory = value; }
        }

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        public List<String> ListOfFailedIDs
        {
            get { return listOfFailedIDs; }
        }

        //constructor
        public BatchGiltArrival()
        {
            listOfFailedIDs = new List<String>();
        }

        protected override void Initialize()
        {
            // X is the code given to the batch as a whole. Each generated GiltArrival event
            // carries its own code.
            base.EventType = Convert.ToInt16(EventCode.BATCH_GILT_ARRIVAL);
            base.sex = "S";
            base.Initialize();
        }

        /// <summary>
        /// Clears local variables
        /// </summary>
        public override void Clear()
        {
            identityStart = "";
            identityEnd = "";
            genetics = "";
            dateOfBirth = "";
            weight = "";
            origin = "";
            cost = "";
            herdCategory = "";
            prefix = "";
            base.Clear();
        }

        //=================================================================================================
        // Check Event : Scrutinise Event.  May Generate Error or Warning Messages as Required
        // Called Automatically prior to Save()
        //=================================================================================================
        public override void CheckEvent()
        {
            base.CheckEvent();

            // Only one of the two range errors can occur, because a reversed range has a negative
            // span. The shared "Range" key is therefore never added twice.
            if (Convert.ToInt64(identityStart) > Convert.ToInt64(identityEnd))
                dictOfErrors.Add("Range", Language.GetString("ProperRange"));

            // The span is end minus start, so start 100 and end 300 gives 200 and passes. That
            // range creates 201 identities. End 301 would fail.
            if (Convert.ToInt64(identityEnd) - Convert.ToInt64(identityStart) > 200)
                dictOfErrors.Add("Range", Language.GetString("RangeNotAbove200"));

            // A birth date is optional. When one is given, a date later than the arrival event
            // date is an error.
            if (dateOfBirth != "" && Farm.StrToDate(dateOfBirth) > this.EventDate) 
                dictOfErrors.Add("DateOfBirth", Language.GetString("DOBBeforeArrival"));
        }

        /// <summary>
        /// Performs Saving of values to the database 
        /// Must know how to Create the XML representation of itself
        /// Call CheckEvent() prior to Save.
        /// </summary>
        public override void Save()
        {
            // Clearing first makes the list reflect only this run.
            listOfFailedIDs.Clear();

            long idStart = Convert.ToInt64(IdentityStart);
            long idEnd = Convert.ToInt64(IdentityEnd);
            // One Sow object is reused just to test whether each identity already exists. It is
            // never saved.
            Pig pg = new Sow();

            for (long id = idStart; id <= idEnd; id++)
            {
                // eventId 0 marks each GiltArrival as a new event.
                GiltArrival ga = new GiltArrival(0);

                // The number is reformatted, so leading zeros are dropped. With prefix "G" and
                // range "005" to "007", the identities are G5, G6 and G7.
                ga.Identity = prefix + Convert.ToString(id);

                pg.Identity = ga.Identity;
                // Only identities with no existing female get an arrival. Existing ones are
                // recorded as failed, and the loop goes on with the rest of the range.
                if ( ! pg.Exists() )
                {
                    ga.Pig.Identity = ga.Identity;
                    ga.Genetics = genetics;
                    // Every generated event copies the batch's date, details and location, so all
                    // gilts in the range share them.
                    ga.EventDate = eventDate;
                    ga.DateOfBirth = dateOfBirth;
                    ga.Weight = weight;
                    ga.Origin = origin;
                    ga.Cost = cost;
                    ga.HerdCategory = herdCategory;
                    ga.Supervisor = Supervisor;
                    ga.Barn = Barn;
                    ga.Room = Room;
                    ga.Pen = Pen;
                    ga.Save();
                }
                else 
                    listOfFailedIDs.Add(ga.Identity);
            }
        }        
    }
}
