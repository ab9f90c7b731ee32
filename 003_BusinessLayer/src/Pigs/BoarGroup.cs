/*
 * Represents a boar group as a Pig whose existence and lifetime come from a header row in
 * HDR_BOAR_GROUPS. arrivalDate and disposalDate are filled by BoarGroupDB.ReadHeader, and Exists
 * depends only on arrivalDate. SaveEvent and DeleteEvent change the database through BoarGroupDB
 * and EventDB. Whether or not the change succeeds, they then write the header back: it is renamed
 * while the group exists and deleted once it does not.
 */
using System;
using System.Windows.Forms;

using BusinessLayer.Events;

namespace BusinessLayer.Pigs
{
    internal class BoarGroup : Pig
    {
        /// <summary>
        /// MinValue means the group has no header or arrival, and Exists reports false. MaxValue
        /// for disposalDate means the group has not been disposed of. Both fields are internal so
        /// that BoarGroupDB can set them.
        /// </summary>
        internal DateTime arrivalDate = DateTime.MinValue;
        internal DateTime disposalDate = DateTime.MaxValue;

        public BoarGroup() { }

        public BoarGroup(string identity)
            : base(identity)
        {
        }

        //====================================================================
        // Properties
        //====================================================================
        public DateTime ArrivalDate { get { return arrivalDate; } }
        public DateTime DisposalDate { get { return disposalDate; } }
        //====================================================================
        // Methods
        //====================================================================

        public override bool Exists()
        {
            // Existence is read only from the arrival date. A disposed group with an arrival date
            // still counts as existing.
            return arrivalDate != DateTime.MinValue;
        }

        public override void CheckValid(boBase ev)
        {
            // nothing to check here yet
        }

        /// <summary>
        /// Base details load first, then the header dates and key, then the event list.
        /// </summary>
        public override void RefreshHeaderDetails()
        {
            base.RefreshHeaderDetails();
            BoarGroupDB.ReadHeader(this);
            events = PigDB.ReadEvents(this);
        }

        protected override string GetPrimaryIdentity(string idKey)
        {
            // Resolves the identity against the boar group header table rather than the individual
            // animal tables.
            return PigDB.GetPrimaryIdentity(idKey, "HDR_BOAR_GROUPS");
        }

        public override bool SaveEvent(boBase ev)
        {
            bool success = false;
            try
            {
                // No Validation Necessary for the Time Being

                // Save the Event
                if (BoarGroupDB.SaveEvent(ev))
                    success = true;
            }
            finally //...restore State
            {
                // Runs in finally, so the header and events are reloaded and written back even if
                // the save threw. The exception still reaches the caller afterwards.
                RefreshHeaderDetails();
                // Update the Group Details
                BoarGroupDB.UpdateHeaderDetails(this);
            }
            return success;
        }

        public override bool DeleteEvent(int eventId)
        {
            bool success = false;
            try
            {
                // Validate if Possible ...eg. don't want to remove xfer event if animal presently resides in xferred unit
                if (CanDeleteEvent(eventId))
                    // great to go 
                    if (EventDB.DeleteEvent(eventId))
                    {
                        // Remove the Details from the Group
                        this.arrivalDate = DateTime.MinValue;
                        // Clearing the arrival date makes Exists false, so the UpdateHeaderDetails
                        // call in finally deletes the header row.
                        success = true;
                    }
            }
            finally
            {
                // Update the Group Details
                BoarGroupDB.UpdateHeaderDetails(this);
            }
            return success;
        }

        public override bool CanDeleteEvent(int eventId)
        {
            return base.CanDeleteEvent(eventId);
        }
    }
}
