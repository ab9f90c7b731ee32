/*
 * One event as the pickers and the event lists hand it to the data entry screen.
 */
using System;

namespace CommonLibrary
{
    public struct Event
    {
        public int eventId;
        public string eventName;
        public Enumerations.EventCode eventCode;
        public string animalId;
        public DateTime eventDate;
        public bool isFemale;
        public string identityKey;
    }
}
