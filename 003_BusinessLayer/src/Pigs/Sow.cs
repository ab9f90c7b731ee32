/*
 * Rebuilds a sow's header figures by replaying her event rows, held in the inherited events table,
 * from first to last. Each row's XML body is parsed, and a switch on its event code moves status,
 * dates, parity, cycle, service and mating numbers, litter totals and the current and past parity
 * values; display text, parity and cycle are written back into the same rows. RefreshDetails
 * reloads the header and events from the database and replays the core status fields,
 * RefreshHeaderDetails adds totals and past-parity values, and RefreshSowDetails is a lighter
 * replay run on the before-snapshot. SaveEvent and DeleteEvent snapshot the sow, change the event
 * store, refresh, write the header and pass the old and new sows to the production summary.
 * CheckValid finds the nearest relevant events before and after a proposed date, and IsValidBefore
 * and IsValidAfter decide whether the breeding sequence allows the event there.
 */
using System;
using System.Data;
using System.Xml;
using DataAccessLayer;
using BusinessLayer; 
using BusinessLayer.Events; 
using CommonLibrary;

namespace BusinessLayer.Pigs
{
    /// <summary>
    /// The Sow class represents all Sow animal that are currently active in the herd or inactive ( sold, culled, died).
    /// </summary>
    public class Sow : Pig
    {     
        /// <summary>
        /// Location parts come from the most recent event whose XML carries a non-empty Barn
        /// element. When that event has no Room or Pen element, the matching part is cleared to an
        /// empty string rather than kept from an earlier event.
        /// </summary>
        private string barn = "";
        private string room = "";
        private string pen = "";
        /// <summary>
        /// Holds the date of the latest event that moves the sow's state, such as an arrival, the
        /// first mating of a service, a farrowing, a weaning, a negative pregnancy check or a
        /// disposal. Notes, flags and treatments leave it alone. MinValue means no such event has
        /// been replayed yet. The mating replay also uses it to work out the days shown next to a
        /// service.
        /// </summary>
        private DateTime lastEventDate = System.DateTime.MinValue;
        /// <summary>
        /// Holds the date of the first mating of the latest service. Matings within 6 days of it
        /// are counted as extra matings and do not move it. A mating more than 6 days later is a
        /// repeat and moves it, and one more than 125 days later starts a new cycle. MinValue means
        /// no service is known yet, so the next mating always starts a new cycle.
        /// </summary>
        private DateTime lastServiceDate = System.DateTime.MinValue;
        private DateTime lastFarrowedDate = System.DateTime.MinValue;
        private DateTime lastWeanedDate = System.DateTime.MinValue;
        /// <summary>
        /// Set only when a new-cycle mating lifts cycle to exactly 1. A sow whose arrival already
        /// sets cycle to 1 or more therefore keeps MinValue here.
        /// </summary>
        private DateTime giltServiceDate = System.DateTime.MinValue;
        internal DateTime arrivalDate = System.DateTime.MinValue;
        internal DateTime giltArrivalDate = System.DateTime.MinValue;
        /// <summary>
        /// MaxValue means the sow is still in the herd. CheckValid treats events on or after this
        /// date as outside the herd, so the value must go back to MaxValue when a transfer-on
        /// brings her back.
        /// </summary>
        internal DateTime disposalDate = System.DateTime.MaxValue;
        /// <summary>
        /// The replays write 1 for a death, 2 for a female transfer off the farm, and 0 for a sale
        /// or while she is still present.
        /// </summary>
        internal short died = 0;
        /// <summary>
        /// Counts matings inside the current service. It resets to 1 whenever a mating starts a new
        /// cycle or a repeat service (more than 6 days after the last service date), and goes up by
        /// 1 for every mating within those 6 days.
        /// </summary>
        private short matingNumber = 0;
        private short ppmatingNumber = 0;
        private short ltmatingNumber = 0;
        /// <summary>
        /// Repeat count within the current cycle. It is 0 for the first service and goes up by 1
        /// for each repeat. The replays use it to choose the "1st Service", "1st Repeat", "2nd
        /// Repeat" labels.
        /// </summary>
        private int lastServiceNumber;
        /// <summary>
        /// The same repeat count as lastServiceNumber but 1-based: a new cycle sets it to 1 and
        /// each repeat adds 1. On a new cycle its value is copied into pplastServiceNumber before
        /// the reset.
        /// </summary>
        private int cplastServiceNumber;
        //Past Parity
        private int pplastServiceNumber;
        //Life Time Parity
        private int ltlastServiceNumber;
        /// <summary>
        /// The replays only ever set this to true when they meet a mark-for-cull event; neither
        /// refresh method clears it.
        /// </summary>
        internal bool isMarkedForCull = false;
        /// <summary>
        /// Number of services that started a new cycle. It can also be seeded from a sow arrival
        /// event: the arrival's parity when it carries a last-weaned date, or parity plus one when
        /// it carries a last-served date.
        /// </summary>
        private int cycle;
        /// <summary>
        /// Counts farrowings on top of the parity given on a sow arrival event. Every replay starts
        /// it again from 0.
        /// </summary>
        private int parity;
        /// <summary>
        /// Heat observations recorded while cycle is still 0, i.e. before any service has been
        /// replayed. After the first service, an observed heat instead marks the sow OPEN.
        /// </summary>
        private int giltHeatChecks;
        private int totalLiveborn;
        private int totalStillborn;
        private int totalMummified;
        private int totalPigletLosses;
        private int totalWeaned;
        private int totalSubStandard;
        /// <summary>
        /// Denominator for the weaned, substandard and lactation-length averages. Only complete
        /// weanings add to it, so part weanings and nurse-sow events raise the weaned totals
        /// without raising this count.
        /// </summary>
        private int countCompleteWeanings;
        /// <summary>
        /// Denominator for the farrowing-based averages. AvFarrowingInterval divides by one less
        /// than this, because n farrowings give n-1 intervals.
        /// </summary>
        private int countFarrowings;
        //current parity variables
        private DateTime cplastServiceDate = System.DateTime.MinValue;
        /// <summary>
        /// The cp fields describe the litter of the current service cycle. Farrowing assigns the
        /// born counts outright, while weaning, loss and fostering values are added up. A mating
        /// that starts a new cycle copies them into the pp fields and then clears them.
        /// </summary>
        private DateTime cplastFarrowedDate = System.DateTime.MinValue;		
        private int cptotalLiveborn;
        private int cptotalStillborn;
        private int cptotalMummified;
        private DateTime cplastWeanedDate = System.DateTime.MinValue;
        private int cptotalWeaned;
        private int cptotalSubStandard;
        private int cptotalPigletLosses;
        private bool cpNurseSow;
        /// <summary>
        /// Comma-separated identities of the males used in the current cycle, built up from the BS
        /// element of each mating. It is emptied whenever a new cycle starts.
        /// </summary>
        private string cpMaleGeneticsUsed;
        //past parities variables
        private DateTime pplastServiceDate = System.DateTime.MinValue;
        private DateTime pplastFarrowedDate = System.DateTime.MinValue;
        /// <summary>
        /// Keeps the farrowing date that came before pplastFarrowedDate, so that
        /// ppFarrowingInterval can be taken as the gap between the past parity's farrowing and the
        /// one before it.
        /// </summary>
        private DateTime ppplastFarrowedDate = System.DateTime.MinValue;
        private int pptotalLiveborn;
        private int pptotalStillborn;
        private int pptotalMummified;
        private DateTime pplastWeanedDate = System.DateTime.MinValue;
        private int pptotalWeaned;
        private int pptotalSubStandard;
        private int pptotalPigletLosses;
        private bool ppNurseSow;
        private string lastMajorEvent;
        private DateTime lastMajorEventDate;
        private string ppMaleGeneticsUsed;
        /// <summary>
        /// Days between the past parity's farrowing and the farrowing before it. It is only filled
        /// in once more than two farrowings have been replayed.
        /// </summary>
        private int ppFarrowingInterval;
        private string cpFemaleFlag;
        private string ppFemaleFlag;
        private int cpFosteredOFF;
        /// <summary>
        /// Status saved by a female transfer off the farm, so that a later transfer-on can restore
        /// it. The value 0 means no transfer has been replayed.
        /// </summary>
        private CommonLibrary.Enumerations.Status prevstatus = 0;
        /// <summary>
        /// Running sums of days behind the average length properties. Lactation is counted per
        /// complete weaning, gestation per farrowing that has a known service, and the interval per
        /// farrowing that follows an earlier one.
        /// </summary>
        private int sumLactationLength;
        private int sumGestationLength;
        private int sumFarrowingInterval;
        /// <summary>
        /// Becomes true when a complete weaning falls on a litter whose farrowing is on or before
        /// dtNewEvent. A later farrowing inside that window sets it back to false.
        /// </summary>
        private bool isSowCompletelyWeanedInParity = false;
        /// <summary>
        /// Piglets still on the sow for the litter counted through dtNewEvent: liveborn, less
        /// fostered off, plus fostered on, less losses and weaned piglets recorded after that
        /// farrowing.
        /// </summary>
        private int actualPigletsRemainingInParity;
        internal int cpFosteredON;
        private int ppFosteredOFF;
        private int ppFosteredON;
        /// <summary>
        /// Upper date limit for the litter used in the remaining-piglet count. At the default
        /// MaxValue every farrowing qualifies, so the count follows the latest litter.
        /// </summary>
        private DateTime dtNewEvent = DateTime.MaxValue;


        /// <summary>
        /// Create an empty object
        /// </summary>
        public Sow()
            : base()
        {

        }
        /// <summary>
        /// Create a Sow object and assign properties automatically based on the identity
        /// <example> 
        /// This example shows how to create a Sow object for a given Sow Identity.
        /// <code>
        ///     Sow mysow = new Sow("0144");
        /// </code>
        ///  </example>
        /// </summary>
        /// <param name="identity">The Sow Unique Identification</param>
        public Sow(string identity)
            : base(identity)
        {
        }
        /// <summary>
        /// if isSowBefore=true means during the selection of all the events just for femalesow events events will not be read for boar
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="isSowBefore"></param>
        public Sow(string identity, bool isSowBefore)
            : base(identity, isSowBefore)
        {
        }
        /// <summary>
        /// if includePast =true means past events will be outputed and stored in the events table 
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="isSowBefore"></param>
        /// <param name="includePast"></param>
        public Sow(string identity, bool isSowBefore, bool includePast)
            : base(identity, isSowBefore, includePast)
        {
        }
        /// <summary>
        /// Gets the barn for the Sow
        /// </summary>
        public string Barn
        {
            get { return barn; }
        }
        /// <summary>
        /// Gets the room for the Sow
        /// </summary>
        public string Room
        {
            get { return room; }
        }
        /// <summary>
        /// Gets the Pen of the Sow
        /// </summary>
        public string Pen
        {
            get { return pen; }
        }
        /// <summary>
        /// Gets the Barn-Room-Pen Formated Pig Location for the Sow
        /// </summary>
        public string Location
        {
            // Joins only the parts that are present. For example, barn "B1" with an empty room and
            // pen "3" gives "B1-3", and an empty barn with room "R" gives "-R".
            get
            {
                string location = barn;
                if (room != "")
                    location = location + "-" + room;
                if (pen != "")
                    location = location + "-" + pen;
                return location;
            }

        }
        /// <summary>
        /// The last date when an event was recorded on this particular Sow
        /// </summary>
        public DateTime LastEventDate
        {
            get { return lastEventDate; }
        }
        /// <summary>
        /// The last date when this particular Sow was recorded as served by a boar
        /// </summary>
        public DateTime LastServiceDate
        {
            get { return lastServiceDate; }
        }
        /// <summary>
        /// The last date when this particular Sow had farrowed.
        /// </summary>
        public DateTime LastFarrowedDate
        {
            get { return lastFarrowedDate; }
        }
        /// <summary>
        /// The last date when this particular Sow had weaned her piglets
        /// </summary>
        public DateTime LastWeanedDate
        {
            get { return lastWeanedDate; }
        }
        /// <summary>
        /// The date when the Gilt was first served.
        /// </summary>
        public DateTime GiltServiceDate
        {
            get { return giltServiceDate; }
        }
        /// <summary>
        /// The Date when the Sow had arrived on the farm.
        /// </summary>
        public DateTime ArrivalDate
        {
            get { return arrivalDate; }
        }
        /// <summary>
        /// The Date when the Gilt had arrived on the farm.
        /// </summary>
        public DateTime GiltArrivalDate
        {
            get { return giltArrivalDate; }
        }
        /// <summary>
        /// The Date when the Sow was disposed.
        /// </summary>
        public DateTime DisposalDate
        {
            get { return disposalDate; }
        }
        /// <summary>
        /// If the sow died.
        /// </summary>
        public short Died
        {
            get { return died; }
        }
        /// <summary>
        /// True if the sow is marked for cull else False.
        /// </summary>
        public bool IsMarkedForCull
        {
            get { return isMarkedForCull; }
        }
        /// <summary>
        /// Cycle is related to services. A gilt that has not been served has a cycle of 0.
        /// The cycle increases by 1 with the first service and with every service recorded more than 125 days after the previous service.
        /// <para>
        /// If the Sow is repeated within that time, the cycle number does not change, but the 
        /// Service number increases by 1.
        /// </para>
        /// </summary>
        public int Cycle
        {
            get { return cycle; }
        }
        /// <summary>
        /// Parity is related to farrowings. The parity will only increase if a farrowing event has been recorded and will be
        /// incremented at that time. The data is stored in the events table for the Sow. 
        /// This value is calculated every time that RefreshDetails called.
        /// If a Sow farrows on 2001/01/01 the Parity will be 1, with a cycle of 1 if theres no repeat service event nor past 125 days.
        /// </summary>
        public int Parity
        {
            get { return parity; }
        }
        /// <summary>
        /// The number of heat observations recorded while the Sow was still a Gilt, before her first service.
        /// </summary>
        public int GiltHeatChecks
        {
            get { return giltHeatChecks; }
        }
        /// <summary>
        /// Summation of all the liveborn piglets for all the farrowings recorded for this Sow.
        /// </summary>
        public int TotalLiveborn
        {
            get { return totalLiveborn; }
        }
        /// <summary>
        /// The Average number of liveborn piglets produced by this Sow.
        /// </summary>
        public double AvLiveborn
        {
            get
            {
                // Both totals and the count are rebuilt in RefreshHeaderDetails. For example, 25
                // liveborn over 2 farrowings gives 12.5; with no farrowings the property returns 0
                // instead of dividing by zero.
                if (countFarrowings > 0)
                {
                    return commonFunctions.RoundNum((double)totalLiveborn / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of all the stillborn piglets for all the farrowings recorded for this Sow.
        /// </summary>
        public int TotalStillborn
        {
            get { return totalStillborn; }
        }
        /// <summary>
        /// The Average number of stillborn piglets produced by this Sow.
        /// </summary>
        public double AvStillborn
        {
            get
            {
                if (countFarrowings > 0)
                {
                    return commonFunctions.RoundNum((double)totalStillborn / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of all the mummified piglets for all the farrowings recorded for this Sow.
        /// </summary>
        public int TotalMummified
        {
            get { return totalMummified; }
        }
        /// <summary>
        /// The Average number of mummified piglets produced by this Sow.
        /// </summary>
        public double AvMummified
        {
            get
            {
                if (countFarrowings > 0)
                {
                    return commonFunctions.RoundNum((double)totalMummified / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of liveborn, stillborn as well as mummified piglets for all the farrowings recorded for this Sow.
        /// </summary>
        public int TotalBorn
        {
            get
            {
                return totalLiveborn + totalStillborn + totalMummified;
            }
        }
        /// <summary>
        /// The Average number of all the piglets produced by this Sow regardless of the piglet status (mummified, stillborn, liveborn)
        /// </summary>
        public double AvTotalBorn
        {
            get
            {
                if (countFarrowings > 0)
                {
                    // Uses the TotalBorn sum of liveborn, stillborn and mummified. For example, 24
                    // + 2 + 1 = 27 over 3 farrowings gives 9.
                    return commonFunctions.RoundNum((double)TotalBorn / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of all the piglets which were mortalities, overlaid and culled.
        /// </summary>
        public int TotalPigletLosses
        {
            get { return totalPigletLosses; }
        }
        /// <summary>
        /// The Average piglets losses per farrowing for this Sow.
        /// </summary>
        public double AvPigletLosses
        {
            get
            {
                if (countFarrowings > 0)
                {
                    return commonFunctions.RoundNum((double)totalPigletLosses / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of all the weaned piglets for the lactations recorded for this Sow.
        /// </summary>
        public int TotalWeaned
        {
            get { return totalWeaned; }
        }
        /// <summary>
        /// The Average number of weaned piglets of this Sow.
        /// </summary>
        public double AvWeaned
        {
            get
            {
                // Divides by complete weanings only, even though part weanings and nurse-sow
                // events also add to totalWeaned. For example, part weaning 3 and complete weaning
                // 8 in one litter give 11 over 1 weaning, so 11.
                if (countCompleteWeanings > 0)
                {
                    return commonFunctions.RoundNum((double)totalWeaned / (double)countCompleteWeanings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Summation of all the substandard piglets for all the weaning events recorded for this Sow.
        /// </summary>
        public int TotalSubStandard
        {
            get { return totalSubStandard; }
        }
        /// <summary>
        /// The Average number of substandard piglets recorded for this Sow.
        /// </summary>
        public double AvSubStandard
        {
            get
            {
                if (countCompleteWeanings > 0)
                {
                    return commonFunctions.RoundNum((double)totalSubStandard / (double)countCompleteWeanings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// The Average number of days in lactation for this Sow.
        /// </summary>
        public double AvLactationLength
        {
            get
            {
                // Each complete weaning adds the days since the last farrowing. For example, a
                // farrowing on 1 March and a weaning on 22 March add 21, so two such lactations of
                // 21 and 25 days average 23.
                if (countCompleteWeanings > 0)
                {
                    return commonFunctions.RoundNum((double)sumLactationLength / (double)countCompleteWeanings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// The Average number of days between service and farrowing for this Sow.
        /// </summary>
        public double AvGestationLength
        {
            get
            {
                if (countFarrowings > 0)
                {
                    return commonFunctions.RoundNum((double)sumGestationLength / (double)countFarrowings, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// The Average number of days between farrowings for this Sow.
        /// </summary>
        public double AvFarrowingInterval
        {
            get
            {
                // Needs at least two farrowings, since one farrowing has no interval. For example,
                // farrowings 150 and 146 days apart give a sum of 296 over 2 intervals, which is
                // 148.
                if (countFarrowings - 1 > 0)
                {
                    return commonFunctions.RoundNum((double)sumFarrowingInterval / (double)(countFarrowings - 1), 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// The Average number of Farrowing per year for this Sow.
        /// </summary>
        public double AvFarrowingIndex
        {
            get
            {
                // Turns the average interval into litters per year. For example, an average
                // interval of 146 days gives 365.25 / 146 = 2.50 after rounding to two places;
                // with no interval the result is 0.
                if (AvFarrowingInterval > 0)
                {
                    return commonFunctions.RoundNum(365.25 / (double)AvFarrowingInterval, 2);
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Mating number increases when a Service event to a Sow has occured during 
        /// the same service period. Example of different mating number/service number scenerio:
        /// <list type="bullet">
        /// <listheader><description>mating number, service number</description></listheader>
        /// <item>
        /// <description>
        /// 20010125 natural mating service # 1, sow farrowed on 20010125, --> weaned on 20010403 (both weaning and service dates reports the same service number# - so service number will stay the same).
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// second service there was no heat observation for 15 days and heat observation reported on 20010623 which had resulted into service on the same day as the heat observation to a different boar--> mating number: 1
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// after 20min there was another service recorded to a different boar on the sow --> mating number: 2
        /// </description>
        /// </item>
        /// </list>
        /// </summary>
        public int MatingNumber
        {
            get { return matingNumber; }
        }
        /// <summary>
        /// Service number within the current parity. It is 1 for the first service of the parity and increases by 1
        /// for each service recorded more than 6 days after the previous service.
        /// A service recorded more than 125 days after the last service starts a new parity and resets it to 1.
        /// </summary>
        public int CurrentParityLastServiceNumber
        {
            get { return cplastServiceNumber; }
        }
        /// <summary>
        /// Service number of past parity, always there will be one more than the past parity - start with 1.
        /// </summary>
        public int PastParityLastServiceNumber
        {
            get { return pplastServiceNumber; }
        }
        /// <summary>
        /// Mating number of past parity - sometimes serve can start with multiple serves - it is used to indicate that.
        /// </summary>
        public int PastParityMatingNumber
        {
            get { return ppmatingNumber; }
        }
        /// <summary>
        /// Service number counted from the first service for this sow.
        /// The difference between this value and CurrentParityLastServiceNumber is that this value is never reset,
        /// while CurrentParityLastServiceNumber restarts when a service is recorded more than 125 days after the last service.
        /// </summary>
        public int LifeParityLastServiceNumber
        {
            get { return ltlastServiceNumber; }
        }
        /// <summary>
        /// Mating number starting with the first serve for this sow.
        /// The difference between this value and MatingNumber will be that the MatingNumber will count mating within a serivce breading services.
        /// </summary>
        public int LifeParityMatingNumber
        {
            get { return ltmatingNumber; }
        }
        /// <summary>
        /// Last serve date of curent parity.
        /// </summary>
        public DateTime CurrentParityLastServiceDate
        {
            get { return cplastServiceDate; }
        }
        /// <summary>
        /// Last Farrowing Date for the current Parity.
        /// </summary>
        public DateTime CurrentParityLastFarrowedDate
        { 
            get { return cplastFarrowedDate; }
        }
        /// <summary>
        /// Lest serve date of past parity.
        /// </summary>
        public DateTime PastParityLastServiceDate
        {
            get { return pplastServiceDate; }
        }
        /// <summary>
        /// Last Farrowing Date for the past parity.
        /// </summary>
        public DateTime PastParityLastFarrowedDate
        {
            get { return pplastFarrowedDate; }
        }
        /// <summary>
        /// Last time when a sow did a weaning
        /// </summary>
        public DateTime CurrentParityLastWeanedDate
        {
            get { return cplastWeanedDate; }
        }
        /// <summary>
        /// for the past parity
        /// </summary>
        public DateTime PastParityLastWeanedDate
        {
            get { return pplastWeanedDate; }
        }
        /// <summary>
        /// Number of piglest born alive for the last parity.
        /// </summary>
        public int CurrentParityTotalLiveborn
        {
            get { return cptotalLiveborn; }
        }
        /// <summary>
        /// Number of piglest born dead for the last parity.
        /// </summary>
        public int CurrentParityTotalStillborn
        {
            get { return cptotalStillborn; }
        }
        /// <summary>
        /// Number of piglest born mummified for the last parity.
        /// </summary>
        public int CurrentParityTotalMummified
        {
            get { return cptotalMummified; }
        }
        /// <summary>
        /// Number of piglest born alive for the past parity.
        /// </summary>
        public int PastParityTotalLiveborn
        {
            get { return pptotalLiveborn; }
        }
        /// <summary>
        /// Number of piglest born dead for the past parity.
        /// </summary>
        public int PastParityTotalStillborn
        {
            get { return pptotalStillborn; }
        }
        /// <summary>
        /// Number of piglest born mummified for the past parity.
        /// </summary>
        public int PastParityTotalMummified
        {
            get { return pptotalMummified; }
        }
        /// <summary>
        /// Number of piglests weaned at the last or at current parity
        /// </summary>
        public int CurrentParityTotalWeaned
        {
            get { return cptotalWeaned; }
        }
        /// <summary>
        /// Number of piglests weaned at the past parity
        /// </summary>
        public int PastParityTotalWeaned
        {
            get { return pptotalWeaned; }
        }
        /// <summary>
        /// Number of piglests substandard at the last weaning
        /// </summary>
        public int CurrentParityTotalSubStandard 
        {
            get { return cptotalSubStandard ; }
        }
        /// <summary>
        /// Number of piglests substandard at the past parity
        /// </summary>
        public int PastParityTotalSubStandard
        {
            get { return pptotalSubStandard ; }
        }
        /// <summary>
        /// Total number of piglets losts in the current parity
        /// </summary>
        public int CurrentParityTotalPigletLosses
        {
            get { return cptotalPigletLosses ; }
        }
        /// <summary>
        /// Total number of piglets losts in the past parity
        /// </summary>
        public int PastParityTotalPigletLosses 
        {
            get { return pptotalPigletLosses ; }
        }
        /// <summary>
        /// if there was a nurse sow event for this sows current parity.
        /// </summary>
        public bool CurrentParityNurseSow
        {
            get { return cpNurseSow; }
        }
        /// <summary>
        /// if there was a nurse sow event for this sows past parity.
        /// </summary>
        public bool PastParityNurseSow
        {
            get { return ppNurseSow; }
        }
        /// <summary>
        /// The last significant event for this sow.
        /// </summary>
        public string LastMajorEvent
        {
            get { return lastMajorEvent; }
        }
        /// <summary>
        /// The last significant date for this sow. Used to display culled date in the UI.
        /// </summary>
        public DateTime LastMajorEventDate
        {
            get { return lastMajorEventDate; }
        }
        /// <summary>
        /// Get: Curent Parity Male Genetics Used (C#-parity code so pig can be eligible for genetics cull reduction)
        /// </summary>
        public string CurrentParityMaleGeneticsUsed
        {
            get { return cpMaleGeneticsUsed; }
        }
        /// <summary>
        /// Get: Past Parity Male Genetics Used (C#-parity code so pig can be eligible for genetics cull reduction)
        /// </summary>
        public string PastParityMaleGeneticsUsed
        {
            get { return ppMaleGeneticsUsed; }
        }
        /// <summary>
        /// Get: Past Parity farrowing interval
        /// </summary>
        public int PastParityFarrowingInterval
        {
            get { return ppFarrowingInterval; }
        }
        /// <summary>
        /// Get: Current Parity Female Flag (D#-parity code. Live time is current parity)
        /// </summary>
        public string CurrentParityFemaleFlag
        {
            get { return cpFemaleFlag; }
        }
        /// <summary>
        /// Get: Past Parity Female Flag (D#-parity code Life time is past parity)
        /// </summary>
        public string PastParityFemaleFlag
        {
            get { return ppFemaleFlag; }
        }
        /// <summary>
        /// Current Parity Fostered OFF.
        /// </summary>
        public int CurrentParityFosteredOFF
        {
            get { return cpFosteredOFF; }
        }
        /// <summary>
        /// Current Parity Fostered ON
        /// </summary>
        public int CurrentParityFosteredON
        {
            get { return cpFosteredON; }
        }
        /// <summary>
        /// Past Parity Fostered OFF
        /// </summary>
        public int PastParityFosteredOFF
        {
            get { return ppFosteredOFF; }
        }
        /// <summary>
        /// Past Parity Fostered ON
        /// </summary>
        public int PastParityFosteredON
        {
            get { return ppFosteredON; }
        }
        /// <summary>
        /// if sow is not nursed sow and weaned any piglets
        /// </summary>
        public bool IsSowCompletelyWeanedInParity
        {
            get { return isSowCompletelyWeanedInParity; }
        }
        /// <summary>
        /// Liveborn piglets of the current litter, less fostered off, plus fostered on, less piglet losses and weaned piglets.
        /// </summary>
        public int ActualPigletsRemainingInParity
        {
            get { return actualPigletsRemainingInParity; }
        }
        /// <summary>
        /// Get/Set: This will store the new added event date ot a sow
        /// </summary>
        public DateTime DtNewEvent
        {
            // Set this before a replay to limit which litter the remaining-piglet figures follow.
            // RefreshHeaderDetails and GetPigletsRemaining count only litters farrowed on or
            // before it.
            get { return dtNewEvent; }
            set { dtNewEvent = value; }
        }
        /// <summary>
        /// Used to determined if the current Sow exists in the Header table. Returns true if the sow exists.
        /// </summary>
        /// <returns>Boolean</returns>
        public override bool Exists()
        {
            // Looks only at the loaded events table and not at the header table: a sow with at
            // least one event row counts as existing.
            if (events.Rows.Count > 0) return true; else return false;
        }

        protected override string GetPrimaryIdentity(string idKey)
        { 
            // Resolves the key against the sow header table, so the identity lookup is limited to
            // sows.
            return PigDB.GetPrimaryIdentity(idKey, "HDR_SOWS");
        }
       /// <summary>
        /// Save or Add the Event belonging to the curent Sow Object and store it in the Events Table
        /// <example> 
        /// This is an example of how to save a new event to a particular sow and associate it to an event type.
        /// <code>
        /// Sow sw = new Sow(identity);
        /// BusinessLayer.Events.Vaccine vac = new BusinessLayer.Events.Vaccine(sw); 
        /// sw.SaveEvent(vac);
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="ev">boBase object that represents the event type. e.g BusinessLayer.Events.Vaccine</param>
        /// <returns>Returns true on successful save else false</returns>
        public override bool SaveEvent(boBase ev)
        {

            bool success = false;
            // Puts the incoming event's date into the inherited BobaseEvDate member before
            // anything else runs.
            BobaseEvDate = ev.EventDate;
            Sow previousValueS;
            // Builds a separate Sow for the same identity to hold the state before the save. The
            // PC build uses the constructor that passes true for isSowBefore.
            if (!Database.isPC)
                previousValueS = new Sow(this.Identity);
            else
                previousValueS = new Sow(identity, true);
            // The snapshot is replayed before the event store changes, so its parity and service
            // labels describe the sow as she was. UpdateProductionSummary later compares this
            // snapshot with the refreshed sow.
            previousValueS.RefreshSowDetails();
            try
            {
                if (SowDB.SaveEvent(ev))
                {
                    // For a new mating, a dose is taken from the semen record of the male on the
                    // event when one exists. When an existing mating (non-zero EventId) is edited
                    // to a different male, the new male's dose is taken and the old male's doses
                    // are handed back, so a male swap does not count twice; an edit that keeps the
                    // male takes no dose.
                    if (ev is BusinessLayer.Events.MatingNaturalAI)
                    {
                        Semen s = new Semen(((BusinessLayer.Events.MatingNaturalAI)ev).MaleIdentity);
                        if (s.Exists() && (ev.EventId == 0 || ((BusinessLayer.Events.MatingNaturalAI)ev).OldMaleIdentity != ((BusinessLayer.Events.MatingNaturalAI)ev).MaleIdentity))
                            s.UseDoses();

                        if(ev.EventId!=0 && ((BusinessLayer.Events.MatingNaturalAI)ev).OldMaleIdentity!= ((BusinessLayer.Events.MatingNaturalAI)ev).MaleIdentity)
                        {
                          Semen  s1= new Semen(((BusinessLayer.Events.MatingNaturalAI)ev).OldMaleIdentity);
                          if (s1.Exists())
                              s1.UnUseDoses();
                        }
                    }
                    success = true;
                }
            }
            finally
            {
                // The finally block refreshes and writes the header even when the save fails or
                // throws, so the header always matches the stored events. The production summary
                // only changes after a successful save, and any exception still propagates after
                // this block.
                this.RefreshDetails();
                SowDB.UpdateHeaderDetails(this);
                if (success)
                    SowDB.UpdateProductionSummary(previousValueS, this, false, ev.EventType);
            }
            return success;
        }

        /// <summary>
        /// Delete an<see cref="BusinessLayer.Events.boBase"/>which belongs to the Sow object.
        /// </summary>
        /// <param name="eventId">boBase.EventId </param>
        /// <returns>The value returns true on Successful delete</returns>
        public override bool DeleteEvent(int eventId)
        {
            bool success = false;
            // The event row is read before the delete because its event_type is still needed
            // afterwards for the production summary update.
            DataTable ev = EventDB.GetEvent(eventId);
            // Snapshot of the sow before the delete, replayed now so it carries the old parity and
            // labels for the summary comparison.
            Sow previousValueS = new Sow(this.Identity);
            previousValueS.RefreshSowDetails();
            try
            {
                // Thanks to short-circuit evaluation, the delete is never attempted when
                // CanDeleteEvent refuses it, and success stays false.
                if (CanDeleteEvent(eventId) && EventDB.DeleteEvent(eventId))
                {
                    success = true;
                }
            }
            finally
            {
                // Header and events are reloaded whether or not the delete went through. The
                // summary is only adjusted with the removed event's type after a successful
                // delete.
                this.RefreshDetails();
                SowDB.UpdateHeaderDetails(this);
                if (success)
                    SowDB.UpdateProductionSummary(previousValueS, this, true, Convert.ToInt16(ev.Rows[0]["event_type"]));
            }
            return success;
        }
        /// <summary>
        /// Returns true if the sow has any events after the event provided.
        /// <para>Use this function when you need to check whether or not it is permitted to delete an exisiting event. In some cases, such as a pig that has died there are some validation checks required to check
        /// if a subsequent event has been recorded for that particular pig after the disposal date.
        /// </para>
        /// <example> 
        /// This example shows how to check if its possible to delete an existing event.
        /// <para>IsEventAfterEv - will be true if there are any events recorded after the current event. A validation confirmation could then prompt the user that
        /// subsequent events will be invalided if the event is deleted.
        /// </para>
        /// <code>
        ///  BusinessLayer.Pigs.Pig p = BusinessLayer.Pigs.Pig.GetPigByKey(identity);
        ///  string result = "";
        ///  p.RefreshDetails();
        ///  if (p.CanDeleteEvent(eventId))
        ///  {
        ///     DataAccessLayer.EventDB.DeleteEvent(eventId);
        ///     p.RefreshDetails();
        ///     result = "deleted";
        ///  } 
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="eventId">The unqiue identification for event.</param>
        /// <returns>Returns false if an earlier event exists</returns>
        public override bool CanDeleteEvent(int eventId)
        {
            // Defers entirely to the base rule; no sow-specific checks are added.
            return base.CanDeleteEvent(eventId);
        }
        /// <summary>
        /// Recalculates the header details of the Sow from all of her events.
        /// <para>Every event is stored as a serialized XML object. The events are read in date order, the totals, dates,
        /// parity, cycle and service numbers for the current and past parity are calculated, and the description,
        /// detail, parity and cycle columns of the events table are filled in for display.
        /// </para>
        /// </summary>
        public override void RefreshHeaderDetails()
        {
            // The base refresh runs first, and then every sow figure is rebuilt from the event
            // rows.
            base.RefreshHeaderDetails();
            XmlDocument doc = new XmlDocument();
            XmlNodeList nl, nl3;

            // True while the litter being replayed was farrowed on or before dtNewEvent. Only then
            // do losses and weanings reduce actualPigletsRemainingInParity.
            bool hasSwapped = false;


            // Resets header dates, lifetime totals, counters, service numbers, current-parity
            // figures and location to their start values, so the replay that follows rebuilds
            // them from the first event.
            lastServiceDate = System.DateTime.MinValue;
            lastFarrowedDate = System.DateTime.MinValue;
            lastWeanedDate = System.DateTime.MinValue;
            lastEventDate = System.DateTime.MinValue;
            giltServiceDate = System.DateTime.MinValue;
            arrivalDate = System.DateTime.MinValue;
            giltArrivalDate = System.DateTime.MinValue;
            disposalDate = System.DateTime.MaxValue;
            died = 0;
            parity = 0;
            cycle = 0;
            totalLiveborn = 0;
            totalMummified = 0;
            totalStillborn = 0;
            totalPigletLosses = 0;
            totalWeaned = 0;
            countCompleteWeanings = 0;
            countFarrowings = 0;
            totalSubStandard = 0;
            lastServiceNumber = 0;
            barn = "";
            room = "";
            pen = "";
            matingNumber = 0;
            pplastServiceNumber = 0;
            ppmatingNumber = 0;
            ltlastServiceNumber = 0;
            ltmatingNumber = 0;
            cplastFarrowedDate = System.DateTime.MinValue;
            cplastServiceDate = System.DateTime.MinValue;
            cplastWeanedDate = System.DateTime.MinValue;
            cplastServiceNumber = 0;
            cptotalLiveborn = 0;
            cptotalStillborn = 0;
            cptotalMummified = 0;
            cptotalWeaned = 0;
            cptotalSubStandard = 0;
            cptotalPigletLosses = 0;
            pplastFarrowedDate = System.DateTime.MinValue;
            pplastServiceDate = System.DateTime.MinValue;
            cpNurseSow = false;
            ppNurseSow = false;
            cpMaleGeneticsUsed = "";
            ppMaleGeneticsUsed = "";
            sumLactationLength = 0;
            sumFarrowingInterval = 0;
            sumGestationLength = 0;
            ppplastFarrowedDate = System.DateTime.MinValue;
            ppFarrowingInterval = 0;
            cpFemaleFlag = "";
            ppFemaleFlag = "";
            cpFosteredOFF = 0;
            cpFosteredON = 0;
            ppFosteredOFF = 0;
            ppFosteredON = 0;
            giltHeatChecks = 0;
            actualPigletsRemainingInParity = 0;
            // Rows are replayed in table order, which the method summary gives as date order. Each
            // later event therefore overrides the state left by earlier ones, and each row's
            // parity and cycle columns show the values reached at that row.
            for (int i = 0; i < events.Rows.Count; i++)
            {
                // After the loop this holds the date of the last row. CheckValid compares it
                // against a new disposal date.
                lastActualEventDate    = (DateTime)events.Rows[i][0];

                // Keeps the earliest date of any event other than gilt arrival, gilt retained and
                // sow arrival. IsValidBefore rejects an arrival dated after this date.
                if ((short)events.Rows[i][1] != 105 && (short)events.Rows[i][1] != 100 && (short)events.Rows[i][1] != 110 && firstEventDateAfterArrival  > (DateTime)events.Rows[i][0])
                    firstEventDateAfterArrival = (DateTime)events.Rows[i][0];
                // One XmlDocument is reused. Loading the row's serialized event replaces the
                // previous content, so every tag lookup below sees only this row's XML.
                doc.LoadXml(events.Rows[i][3].ToString());
                // Column 7 receives the event date formatted by Farm.DateToStr for display.
                events.Rows[i][7] = Farm.DateToStr((DateTime)events.Rows[i][0]);
                nl = doc.GetElementsByTagName("Barn");
                XmlNodeList roomNodes = doc.GetElementsByTagName("Room");
                XmlNodeList penNodes = doc.GetElementsByTagName("Pen");
                // Only an event with a non-empty Barn element moves the sow. For example, a
                // movement with Barn "2" and no Room element sets the barn to "2" and clears the
                // room.
                if (nl[0] != null && nl[0].InnerText != "")
                {
                    barn = nl[0].InnerText;
                    if (roomNodes[0] != null)
                        this.room = roomNodes[0].InnerText;
                    else
                        this.room = "";
                    if (penNodes[0] != null)
                        this.pen = penNodes[0].InnerText;
                    else
                        this.pen = "";
                }

                switch ((short)events.Rows[i][1])
                { 
                    // A retained gilt counts as arriving on this date, so CheckValid measures the
                    // start of her herd time from here.
                    case 105: //gilt retained
                        lastMajorEvent = Language.GetString("GiltRetained");
                        status = CommonLibrary.Enumerations.Status.stRetainedGilt;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        arrivalDate = lastEventDate;
                        RefreshArrivalDetails(doc);
                        events.Rows[i][4] = parity;
                        events.Rows[i][5] = Language.GetString("GiltRetained");
                        lastMajorEventDate = lastEventDate;
                        break;
                    // Marking a gilt for AI sets giltArrivalDate to the marking date and moves her
                    // to MARKED_FOR_AI; arrivalDate stays as it was.
                    case 160: //gilt marked for AI
                        lastMajorEvent = Language.GetString("GiltMA");
                        status = CommonLibrary.Enumerations.Status.stAvailableGilt;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        giltArrivalDate = lastEventDate;
                        events.Rows[i][5] = Language.GetString("GiltMA");
                        lastMajorEventDate = lastEventDate;
                        break;
                    // A sow arrival seeds parity from its Parity element, which must be present
                    // because it is read without a null check. A DateLastWeaned value makes her
                    // WEANED with cycle equal to parity. A DateLastServed value then overrides
                    // this to IN_HEAT with cycle parity + 1. For example, a parity 3 arrival with
                    // a last-served date starts at cycle 4. Both dates must be in yyyyMMdd form,
                    // or ParseExact throws.
                    case 110: //sow arrival
                        lastMajorEvent = Language.GetString("SowArrival");
                        nl3 = doc.GetElementsByTagName("Parity");
                        parity = short.Parse(nl3[0].InnerText);
                        arrivalDate = (DateTime)events.Rows[i][0];
                        lastMajorEventDate = arrivalDate;
                        XmlNodeList weaningDate = doc.GetElementsByTagName("DateLastWeaned");
                        XmlNodeList servedDate = doc.GetElementsByTagName("DateLastServed");
                        if (weaningDate[0] != null && weaningDate[0].InnerText != "")
                        {
                            status = CommonLibrary.Enumerations.Status.stDry;
                            lastEventDate = DateTime.ParseExact(weaningDate[0].InnerText, "yyyyMMdd", Language.provider);
                            lastWeanedDate = lastEventDate;
                            cplastWeanedDate = lastEventDate;
                            cycle = parity;
                        }
                        if (servedDate[0] != null && servedDate[0].InnerText != "")
                        {
                            status = CommonLibrary.Enumerations.Status.stInPig;
                            lastEventDate = DateTime.ParseExact(servedDate[0].InnerText, "yyyyMMdd", Language.provider);
                            lastServiceDate = lastEventDate;
                            // Seeding lastServiceDate from the arrival means a mating within 125
                            // days of that served date counts as a repeat or extra mating rather
                            // than a new cycle.
                            cplastServiceDate = lastServiceDate;
                            cycle = parity + 1;
                        }
                        RefreshArrivalDetails(doc);
                        events.Rows[i][4] = parity;
                        events.Rows[i][5] = Language.GetString("SowArrival");
                        break;
                    case 100: //gilt arrival
                        lastMajorEvent = Language.GetString("GiltArrival");
                        status = CommonLibrary.Enumerations.Status.stMaidenGilt;
                        lastEventDate = (DateTime)events.Rows[i][0]; 
                        arrivalDate = lastEventDate;
                        giltArrivalDate = lastEventDate;
                        RefreshArrivalDetails(doc);
                        events.Rows[i][4] = parity;
                        events.Rows[i][5] = Language.GetString("GiltArrival");
                        lastMajorEventDate = lastEventDate;
                        break; 
                    // A mating is placed in one of three cases by comparing it with
                    // lastServiceDate. For example, with matings on days 0, 2, 21 and 200: day 0
                    // starts cycle 1 as "X1 1st Service", day 2 is within 6 days and becomes "X2
                    // Mating", day 21 is a repeat labelled "X1 1st Repeat", and day 200 is more
                    // than 125 days after day 21 and starts cycle 2.
                    case 270: //mating
                        lastMajorEvent = Language.GetString("Mating");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stInPig;
                        ltmatingNumber++;
                        // A new cycle first copies every current-parity value into the past-parity
                        // fields and only then clears them. ppplastFarrowedDate must take the old
                        // pplastFarrowedDate before that field is overwritten, otherwise the
                        // farrowing interval would span a single farrowing.
                        if (lastServiceDate == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > lastServiceDate.AddDays(125))
                        {
                            //update past parity property parity property only changes for lactation
                            ppplastFarrowedDate = pplastFarrowedDate;
                            ppmatingNumber = matingNumber;
                            pplastServiceNumber = cplastServiceNumber;
                            pplastFarrowedDate = cplastFarrowedDate;
                            pplastServiceDate = cplastServiceDate;
                            pplastWeanedDate = cplastWeanedDate;
                            pptotalLiveborn = cptotalLiveborn;
                            pptotalStillborn = cptotalStillborn;
                            pptotalMummified = cptotalMummified;
                            pptotalWeaned = cptotalWeaned;
                            pptotalSubStandard = cptotalSubStandard;
                            pptotalPigletLosses = cptotalPigletLosses;
                            ppNurseSow = cpNurseSow;
                            ppMaleGeneticsUsed = cpMaleGeneticsUsed;
                            ppFemaleFlag = cpFemaleFlag;
                            ppFosteredOFF = cpFosteredOFF;
                            ppFosteredON = cpFosteredON;
                            // Example: with farrowings on days 0, 150 and 300 and a new service on
                            // day 330, pplastFarrowedDate becomes 300 and ppplastFarrowedDate 150,
                            // giving an interval of 150. With two or fewer farrowings the previous
                            // interval is kept.
                            if (countFarrowings > 2)
                                if (pplastFarrowedDate != System.DateTime.MinValue && ppplastFarrowedDate != System.DateTime.MinValue)
                                    ppFarrowingInterval = pplastFarrowedDate.Subtract(ppplastFarrowedDate).Days;

                            //clear current parity 
                            cplastServiceDate = ((DateTime)events.Rows[i][0]);
                            cplastFarrowedDate = DateTime.MinValue;
                            cplastWeanedDate = DateTime.MinValue;
                            cptotalLiveborn = 0;
                            cptotalStillborn = 0;
                            cptotalMummified = 0;
                            cptotalWeaned = 0;
                            cptotalSubStandard = 0;
                            cptotalPigletLosses = 0;
                            cpNurseSow = false;
                            lastMajorEvent = "";
                            cpMaleGeneticsUsed = "";
                            cplastServiceNumber = 1;
                            ltlastServiceNumber++;
                            cpFemaleFlag = "";
                            cpFosteredOFF = 0;
                            cpFosteredON = 0;

                            // Bumps cycle and restarts the repeat count. When cycle reaches 1,
                            // this service also becomes the gilt's first service date.
                            cycle++;
                            lastServiceNumber = 0;
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            if (cycle == 1)
                                giltServiceDate = lastServiceDate;
                            matingNumber = 1;
                        }
                        else if ((DateTime)events.Rows[i][0] > lastServiceDate.AddDays(6))
                        {
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            cplastServiceDate = ((DateTime)events.Rows[i][0]);
                            lastServiceNumber++;
                            ltlastServiceNumber++;
                            cplastServiceNumber++;
                            matingNumber = 1;
                        }
                        else
                        {
                            // A mating within 6 days of the last service is another mating of the
                            // same service, so only the mating number rises and lastServiceDate
                            // stays on the first mating.
                            matingNumber++;
                        }

                        // Taken after lastServiceDate has been moved but before lastEventDate has
                        // been, so it is the gap from the previous state-changing event to this
                        // service. For example, a weaning on day 0 and a service on day 5 give 5.
                        // For an extra mating the value is computed but not shown.
                        int daysSince = lastServiceDate.Subtract(lastEventDate).Days;

                        if (matingNumber == 1)
                        {
                            // Only the first mating of a service gets a service or repeat label,
                            // and it also moves lastEventDate. For example, lastServiceNumber 4
                            // gives "X1 4th Repeat".
                            switch (lastServiceNumber)
                            {
                                case 0:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Service");
                                    lastEventDate = lastServiceDate;
                                    break;
                                case 1:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Repeat");
                                    lastEventDate = lastServiceDate;
                                    break;
                                case 2:
                                    events.Rows[i][5] = "X1 2nd " + Language.GetString("Repeat");
                                    lastEventDate = lastServiceDate;
                                    break;
                                case 3:
                                    events.Rows[i][5] = "X1 3rd " + Language.GetString("Repeat");
                                    lastEventDate = lastServiceDate;
                                    break;
                                default:
                                    events.Rows[i][5] = "X1 " + lastServiceNumber + "th " + Language.GetString("Repeat");
                                    lastEventDate = lastServiceDate;
                                    break;
                            }
                        }
                        else
                        {
                            // Extra matings are labelled by their number within the service, for
                            // example "X3 Mating" for the third mating inside 6 days.
                            events.Rows[i][5] = "X" + matingNumber + " " + Language.GetString("Mating");
                        }
                        // The BS element holds the key of the male used. GetMaleByKey resolves it,
                        // and the detail column shows its kind (boar, semen or boar group) and
                        // identity, or an unknown marker when the key resolves to nothing.
                        nl3 = doc.GetElementsByTagName("BS");
                        if (nl3[0] != null)
                        {
                            Pig maleObj = GetMaleByKey(nl3[0].InnerText);
                            if (maleObj == null)
                                events.Rows[i][6] += Language.GetString("*Unknown");
                            else
                            {
                                if (maleObj is Boar)
                                    events.Rows[i][6] += Language.GetString("Boar") + ": " + ((Boar)maleObj).Identity;
                                else if (maleObj is Semen)
                                    events.Rows[i][6] += Language.GetString("Semen") + ": " + ((Semen)maleObj).Identity;
                                else if (maleObj is BoarGroup)
                                    events.Rows[i][6] += Language.GetString("Group") + ": " + ((BoarGroup)maleObj).Identity;

                                string result = "";
                                // Adds the male to cpMaleGeneticsUsed depending on how many
                                // comma-separated entries it already holds; a male already in the
                                // list leaves it unchanged. When the list is empty, Split returns
                                // one empty entry, so the first male simply replaces it; a second
                                // male goes in front of the first.
                                if (cpMaleGeneticsUsed.Split(',').Length == 3)
                                {
                                    if (!(cpMaleGeneticsUsed.Split(',')[0].ToString() == maleObj.Identity || cpMaleGeneticsUsed.Split(',')[1].ToString() == maleObj.Identity || cpMaleGeneticsUsed.Split(',')[2].ToString() == maleObj.Identity))
                                    {
                                        result = maleObj.Identity + "," + cpMaleGeneticsUsed.Split(',')[2] + "," + cpMaleGeneticsUsed.Split(',')[1];
                                        cpMaleGeneticsUsed = result;
                                    }
                                }
                                else
                                {
                                    if (cpMaleGeneticsUsed.Split(',').Length == 1)
                                    { 
                                        if (cpMaleGeneticsUsed.Split(',')[0].ToString() != maleObj.Identity)
                                            cpMaleGeneticsUsed = cpMaleGeneticsUsed == "" ? maleObj.Identity : maleObj.Identity + "," + cpMaleGeneticsUsed;
                                    }
                                    else
                                        if (cpMaleGeneticsUsed.Split(',').Length == 2)
                                        { 
                                            if (!(cpMaleGeneticsUsed.Split(',')[0].ToString() == maleObj.Identity || cpMaleGeneticsUsed.Split(',')[1].ToString() == maleObj.Identity))
                                                cpMaleGeneticsUsed = maleObj.Identity + "," + cpMaleGeneticsUsed;
                                        }
                                }
                            }
                        }
                        // Only the first mating of a service shows the days since the previous
                        // event, for example " (5 days)".
                        if (matingNumber == 1)
                            events.Rows[i][6] += " (" + daysSince.ToString() + " " + Language.GetString("days") + ")";
                        break;
                    // Event codes 168 and 272 are both replayed as an abortion: status ABORTED and
                    // a new lastEventDate.
                    case 168:
                    case 272: //abortion
                        lastMajorEvent = Language.GetString("Abortion");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stAborted;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        events.Rows[i][5] = Language.GetString("Abortion");
                        break;
                    // A nurse-sow event flags the current parity. Its TW value is added to the
                    // lifetime and current weaned totals, and its SS value to the substandard
                    // totals. The FO value is only appended to the detail text. The
                    // remaining-piglet count drops by TW only for the litter counted through
                    // dtNewEvent.
                    case 260: //nurse sows
                        lastMajorEvent = Language.GetString("NurseSows");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stLactatingNurse; //nurse
                        cpNurseSow = true;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        nl3 = doc.GetElementsByTagName("TW");
                        if (nl3[0] != null)
                        {
                            totalWeaned += short.Parse(nl3[0].InnerText);
                            cptotalWeaned += short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += nl3[0].InnerText + " " + Language.GetString("Pig") + "s ";
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl3[0].InnerText);
                        }
                        nl3 = doc.GetElementsByTagName("SS");
                        if (nl3[0] != null)
                        {
                            totalSubStandard += short.Parse(nl3[0].InnerText);
                            cptotalSubStandard += short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += ", " + nl3[0].InnerText + " " + Language.GetString("SubStandard") + " ";
                        }
                        nl3 = doc.GetElementsByTagName("FO");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += nl3[0].InnerText + " " + Language.GetString("On");
                        }
                        events.Rows[i][5] = Language.GetString("NurseSows");
                        break;
                    // A complete weaning adds to countCompleteWeanings and, when a farrowing is
                    // known, to lactation length. For example, a farrowing on 1 March and a
                    // weaning on 22 March add 21 days.
                    case 265: //complete weaning
                        lastMajorEvent = Language.GetString("CompleteWeaning");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stDry;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        lastWeanedDate = lastEventDate;
                        cplastWeanedDate = lastEventDate;
                        countCompleteWeanings++;
                        if (lastFarrowedDate != System.DateTime.MinValue)
                            sumLactationLength += lastEventDate.Subtract(lastFarrowedDate).Days;
                        string tempTotal;
                        // The weaned count comes from a TW element when one exists; otherwise it
                        // is the sum of the WeanedBoar and WeanedGilt elements. For example, 5 and
                        // 6 give "11".
                        if (doc.InnerXml.IndexOf("<TW>") >= 0)
                        {
                            nl3 = doc.GetElementsByTagName("TW");
                            tempTotal = nl3[0].InnerText;
                        }
                        else
                        {
                            nl3 = doc.GetElementsByTagName("WeanedBoar");
                            int nlb = Convert.ToInt32(nl3[0].InnerText);
                            nl3 = doc.GetElementsByTagName("WeanedGilt");
                            int nlg = Convert.ToInt32(nl3[0].InnerText);
                            tempTotal = (nlb + nlg).ToString();
                        }
                        // nl3 holds whichever list was read last, TW or WeanedGilt, so this test
                        // checks that list before the totals are raised.
                        if (nl3[0] != null)
                        {
                            totalWeaned += short.Parse(tempTotal);
                            cptotalWeaned += short.Parse(tempTotal);
                            events.Rows[i][6] += tempTotal + " " + Language.GetString("Pig") + "s ";
                            // When this weaning belongs to the litter counted through dtNewEvent,
                            // the weaned piglets leave the remaining count and the sow is marked
                            // as completely weaned in the parity.
                            if (hasSwapped)
                            {
                                actualPigletsRemainingInParity -= short.Parse(tempTotal);
                                isSowCompletelyWeanedInParity = true;
                            }
                        }
                        nl3 = doc.GetElementsByTagName("SS");
                        if (nl3[0] != null)
                        {
                            totalSubStandard += short.Parse(nl3[0].InnerText);
                            cptotalSubStandard += short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += ", " + nl3[0].InnerText + " " + Language.GetString("SubStandard");
                        }
                        events.Rows[i][5] = Language.GetString("CompleteWeaning");
                        break;  
                    // Death ends her herd time at this date and sets died to 1. The CN element
                    // becomes a translation key by adding "*" and replacing spaces with
                    // underscores, so "Old Age" is looked up as "*Old_Age".
                    case 298: //sow died
                        lastMajorEvent = Language.GetString("Died");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        died = 1;
                        events.Rows[i][5] = Language.GetString("Died");
                        nl3 = doc.GetElementsByTagName("CN");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // A sale also ends herd time but sets died to 0, which separates sold sows
                    // from dead ones that share the INACTIVE status.
                    case 300: //sold
                        lastMajorEvent = Language.GetString("Sold");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        events.Rows[i][5] = Language.GetString("Sold");
                        nl3 = doc.GetElementsByTagName("CN");
                        died = 0;
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // The status before the transfer is saved in prevstatus so that a later
                    // transfer-on can bring it back. died is set to 2 and the disposal date to the
                    // transfer date.
                    case 295: //female transfer
                        events.Rows[i][5] = Language.GetString("FemaleTransfer");
                        lastMajorEvent = Language.GetString("FemaleTransfer");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        prevstatus = status;
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        died = 2;
                        nl3 = doc.GetElementsByTagName("Origin");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("Farm") + " - " + Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // Marking for cull records the event and sets the flag but changes neither
                    // status nor lastEventDate.
                    case 280: //mark for cull
                        events.Rows[i][5] = Language.GetString("MarkforCull");
                        lastMajorEvent = Language.GetString("MarkforCull");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        isMarkedForCull = true;
                        break;
                    // A transfer-on puts the sow back in the herd by resetting disposalDate to
                    // MaxValue. It restores the saved status unless no transfer-off was replayed
                    // or a mating after the transfer-off has already set IN_HEAT.
                    case 294: //transfer on
                        events.Rows[i][5] = Language.GetString("TRANSFER_ON");
                        lastMajorEvent = Language.GetString("TRANSFER_ON");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        if (prevstatus != 0 && status != CommonLibrary.Enumerations.Status.stInPig) status = prevstatus;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = System.DateTime.MaxValue;
                        nl3 = doc.GetElementsByTagName("Origin");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("Farm") + " - " + Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // The Flag element sets the current-parity female flag. A new cycle clears it
                    // after copying it to the past-parity flag.
                    case 286: //flags
                        events.Rows[i][5] = Language.GetString("Flags");
                        nl3 = doc.GetElementsByTagName("Flag");
                        if (nl3[0] != null) cpFemaleFlag = nl3[0].InnerText;
                        break;
                    case 287: //female note
                        events.Rows[i][5] = Language.GetString("FemaleNote");
                        break;
                    case 283: //body condition
                        events.Rows[i][5] = Language.GetString("FemaleBodyCondition");
                        break;
                    // The Result element must be present. "+", "Positive" and "Unknown" set
                    // IN_HEAT without moving lastEventDate. "-", "O", "Open/NIP" and "Negative"
                    // set OPEN and move lastEventDate. Any other result leaves the status as it
                    // was.
                    case 130: //pregnancy check
                        lastMajorEvent = Language.GetString("PregnancyCheck");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        nl3 = doc.GetElementsByTagName("Result");
                        if (nl3[0].InnerText == "+" || nl3[0].InnerText == "Positive" || nl3[0].InnerText == "Unknown")
                            status = CommonLibrary.Enumerations.Status.stInPig;
                        else
                            if (nl3[0].InnerText == "-" || nl3[0].InnerText == "O" || nl3[0].InnerText == "Open/NIP" || nl3[0].InnerText == "Negative")
                            {
                                status = CommonLibrary.Enumerations.Status.stPregCheckNeg;
                                lastEventDate = (DateTime)events.Rows[i][0];
                            }
                        events.Rows[i][5] = Language.GetString("PregCheckResult");
                        // The detail column is replaced, not appended, by the translated result,
                        // with "*" added and spaces turned into underscores.
                        events.Rows[i][6] = Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        break;
                    case 200: //observed heat
                        lastMajorEvent = Language.GetString("ObservedHeat");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        // Heat seen before any service (cycle 0) only counts as a gilt heat check.
                        // After a service it marks the sow OPEN.
                        if (cycle > 0)
                        {
                            status = CommonLibrary.Enumerations.Status.stPregCheckNeg;
                            lastEventDate = (DateTime)events.Rows[i][0];
                        }
                        else
                            giltHeatChecks++;
                        events.Rows[i][5] = Language.GetString("ObservedHeat");
                        break;
                    // A farrowing adds to parity and to the farrowing count. Gestation runs from
                    // the first mating of the last service: a service on 1 January and a farrowing
                    // on 25 April add 114 days. The interval is added only when an earlier
                    // farrowing exists.
                    case 170: //farrowing
                        lastMajorEvent = Language.GetString("Farrowing");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        countFarrowings++;
                        status = CommonLibrary.Enumerations.Status.stLactating;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        if (lastServiceDate != System.DateTime.MinValue)
                            sumGestationLength += lastMajorEventDate.Subtract(lastServiceDate).Days;
                        if (lastFarrowedDate != System.DateTime.MinValue)
                            sumFarrowingInterval += lastMajorEventDate.Subtract(lastFarrowedDate).Days;
                        lastFarrowedDate = lastEventDate;
                        //current parity
                        cplastFarrowedDate = lastEventDate;
                        parity++;
                        events.Rows[i][4] = parity;
                        events.Rows[i][5] = Language.GetString("Farrowing");
                        // The detail column is cleared first because the live, still and mummified
                        // figures are appended to it below.
                        events.Rows[i][6] = "";
                        tempTotal = "";
                        // Liveborn comes from LB when present; otherwise it is the sum of LBB and
                        // LBG. For example, 6 and 7 give "13".
                        if (doc.InnerXml.IndexOf("<LB>") >= 0)
                        {
                            nl3 = doc.GetElementsByTagName("LB");
                            tempTotal = nl3[0].InnerText;
                        }
                        else
                        {
                            nl3 = doc.GetElementsByTagName("LBB");
                            int nlb = Convert.ToInt32(nl3[0].InnerText);
                            nl3 = doc.GetElementsByTagName("LBG");
                            int nlg = Convert.ToInt32(nl3[0].InnerText);
                            tempTotal = (nlg + nlb).ToString();
                        }
                        if (nl3[0] != null)
                        {
                            totalLiveborn += short.Parse(tempTotal);
                            // The current-parity born counts are assigned rather than added, so
                            // they describe only this litter, while the lifetime totals keep
                            // growing.
                            cptotalLiveborn = short.Parse(tempTotal);
                            events.Rows[i][6] += tempTotal + " " + Language.GetString("Live");
                        }
                        nl3 = doc.GetElementsByTagName("SB");
                        if (nl3[0] != null)
                        {
                            totalStillborn += short.Parse(nl3[0].InnerText);
                            cptotalStillborn = short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += ", " + nl3[0].InnerText + " " + Language.GetString("Stil");
                        }
                        nl3 = doc.GetElementsByTagName("MU");
                        if (nl3[0] != null)
                        {
                            totalMummified += short.Parse(nl3[0].InnerText);
                            cptotalMummified = short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += ", " + nl3[0].InnerText + " " + Language.GetString("Mummified");
                        }
                        // OF and ON are read only when present and non-empty. Values from an
                        // earlier litter therefore stay in place when this farrowing has none.
                        nl3 = doc.GetElementsByTagName("OF");
                        if (nl3[0] != null && nl3[0].InnerText != "")
                            cpFosteredOFF = int.Parse(nl3[0].InnerText);
                        nl3 = doc.GetElementsByTagName("ON");
                        if (nl3[0] != null && nl3[0].InnerText != "")
                            cpFosteredON = int.Parse(nl3[0].InnerText);
                        //checks for basic fostering without fosering id
                        if (dtNewEvent >= (DateTime)events.Rows[i][0])
                        {
                            hasSwapped = true;
                            isSowCompletelyWeanedInParity = false;
                            actualPigletsRemainingInParity = cptotalLiveborn - cpFosteredOFF + cpFosteredON;
                        }
                        else
                            hasSwapped = false;
                        break;
                    // Piglet losses add the PG count to the lifetime and current-parity loss
                    // totals. When the litter is the one counted through dtNewEvent, the count
                    // also leaves the remaining total. RN becomes a translated reason in the
                    // detail text.
                    case 210: //piglet death
                        events.Rows[i][5] = Language.GetString("PigletDeath");
                        events.Rows[i][6] = "";
                        nl3 = doc.GetElementsByTagName("PG");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += nl3[0].InnerText + "x ";
                            totalPigletLosses += short.Parse(nl3[0].InnerText);
                            cptotalPigletLosses += short.Parse(nl3[0].InnerText);
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl3[0].InnerText);
                        }
                        nl3 = doc.GetElementsByTagName("RN");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // A part weaning raises the weaned and substandard totals but changes neither
                    // status, lastEventDate nor the complete-weaning count.
                    case 220: //part weaning
                        lastMajorEvent = Language.GetString("PartWeaning");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        nl3 = doc.GetElementsByTagName("TW");
                        if (nl3[0] != null)
                        {
                            totalWeaned += short.Parse(nl3[0].InnerText);
                            cptotalWeaned += short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += nl3[0].InnerText + " " + Language.GetString("Pig") + "s ";
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl3[0].InnerText);
                        }
                        nl3 = doc.GetElementsByTagName("SS");
                        if (nl3[0] != null)
                        {
                            totalSubStandard += short.Parse(nl3[0].InnerText);
                            cptotalSubStandard += short.Parse(nl3[0].InnerText);
                            events.Rows[i][6] += ", " + nl3[0].InnerText + " " + Language.GetString("SubStandard");
                        }
                        events.Rows[i][5] = Language.GetString("PartWeaning");
                        break;
                    // A piglet defect moves lastEventDate but not status. The detail text shows
                    // the PG count and the translated Defect value.
                    case 211: //piglet defect
                        lastEventDate = (DateTime)events.Rows[i][0];
                        events.Rows[i][5] = Language.GetString("PigletDefect");
                        nl3 = doc.GetElementsByTagName("PG");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += nl3[0].InnerText;
                        }
                        nl3 = doc.GetElementsByTagName("Defect");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] += " " + Language.GetString("*" + nl3[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    // A fostering row is shown as "Off" when IdentityOff equals this sow's key and
                    // either the event is not single-identity or PG is negative. A negative PG
                    // loses its sign for display, so "-3" shows as "Off 3 Piglets". In every other
                    // case the row reads "On" with PG as stored. PG must be present for both
                    // branches.
                    case 185: //fostering
                        events.Rows[i][5] = Language.GetString("Fostering");
                        XmlNodeList identityOff = doc.GetElementsByTagName("IdentityOff");
                        bool singleIdentity = false;
                        XmlNodeList singleNodes = doc.GetElementsByTagName("SingleIdentity");
                        if (singleNodes[0] != null)
                            singleIdentity = Convert.ToBoolean(singleNodes[0].InnerText);
                        XmlNodeList pigNodes = doc.GetElementsByTagName("PG");
                        if (identityOff[0] != null && identityOff[0].InnerText == identityKey && (!singleIdentity || int.Parse(pigNodes[0].InnerText) < 0))
                        {
                            events.Rows[i][6] = Language.GetString("Off") + " " + (int.Parse(pigNodes[0].InnerText) > 0 ? pigNodes[0].InnerText : pigNodes[0].InnerText.Substring(1)) + " " + Language.GetString("Piglets");
                        }
                        else
                        {
                            events.Rows[i][6] = Language.GetString("On") + " " + pigNodes[0].InnerText + " " + Language.GetString("Piglets");
                        }
                        break;
                    // A transponder event puts the NewIdentity value into the detail column.
                    case 55: //transponder
                        events.Rows[i][5] = Language.GetString("Transponder");
                        nl3 = doc.GetElementsByTagName("NewIdentity");
                        if (nl3[0] != null)
                        {
                            events.Rows[i][6] = nl3[0].InnerText;
                        }
                        break;
                    case 175: //piglet treatment
                        events.Rows[i][5] = Language.GetString("PigletTreatment");
                        nl3 = doc.GetElementsByTagName("PG");
                        if (nl3[0] != null)
                            events.Rows[i][6] = nl3[0].InnerText;
                        break;
                    case 240: //treatment
                        events.Rows[i][5] = Language.GetString("Treatment");
                        break;
                    case 215: //litter note
                        events.Rows[i][5] = Language.GetString("LitterNote");
                        break;
                    case 230: //female retag
                        events.Rows[i][5] = Language.GetString("FemaleRetag");
                        break;
                    case 274: //female movement
                        events.Rows[i][5] = Language.GetString("FemaleMovement");
                        break;
                }

                // Every row receives the running parity and cycle after its own event has been
                // applied, so a farrowing row shows the parity it created.
                events.Rows[i][8] = parity;  
                events.Rows[i][9] = cycle; 
            }

        }

        /// <summary>
        /// A trimmed replay that only rebuilds parity, the mating number, the service labels, the
        /// mating status and the description column. SaveEvent and DeleteEvent run it on their
        /// before-snapshot. It writes parity to column 8 but not cycle to column 9, and leaves the
        /// totals and dates untouched.
        /// </summary>
        public void RefreshSowDetails()
        {//list of events will be reatold from the beggining - basically same as refreshdetails just applied for event and Sow
            XmlDocument doc = new XmlDocument();
            lastServiceDate = System.DateTime.MinValue;
            parity = 0;

            for (int i = 0; i < events.Rows.Count; i++)
            {
                switch ((short)events.Rows[i][1])
                {
                    case 105: //gilt retained
                        events.Rows[i][5] = Language.GetString("GiltRetained");
                        break;
                    case 160: //gilt marked for AI
                        events.Rows[i][5] = Language.GetString("GiltMA");
                        break;
                    case 110: //sow arrival
                        // Only sow arrival rows are parsed here, since their Parity element is the
                        // one value this replay needs from XML; other event types are labelled by
                        // code alone.
                        doc.LoadXml(events.Rows[i][3].ToString());
                        XmlNodeList nl = doc.GetElementsByTagName("Parity");
                        parity = short.Parse(nl[0].InnerText);
                        events.Rows[i][5] = Language.GetString("SowArrival");
                        break;
                    case 100: //gilt arrival
                        events.Rows[i][5] = Language.GetString("GiltArrival");
                        break; 
                    case 130: //pregnancy check
                        events.Rows[i][5] = Language.GetString("PregCheckResult");
                        break;
                    case 200: //observed heat
                        events.Rows[i][5] = Language.GetString("ObservedHeat");
                        break;
                    case 170: //farrowing
                        parity++;
                        events.Rows[i][5] = Language.GetString("Farrowing");
                        break;
                    case 270: //mating
                        status = CommonLibrary.Enumerations.Status.stInPig;
                        // Uses the same 125-day and 6-day thresholds as the full replay, so the
                        // snapshot's service labels match the ones written after the save.
                        if (lastServiceDate == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > lastServiceDate.AddDays(125))
                        {
                            lastServiceNumber = 0;
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            matingNumber = 1;
                        }
                        else if ((DateTime)events.Rows[i][0] > lastServiceDate.AddDays(6))
                        {
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            lastServiceNumber++;
                            matingNumber = 1;
                        }
                        else
                        {
                            matingNumber++;
                        }

                        if (matingNumber == 1)
                        {
                            switch (lastServiceNumber)
                            {
                                case 0:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Service");
                                    break;
                                case 1:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Repeat");

                                    break;
                                case 2:
                                    events.Rows[i][5] = "X1 2nd " + Language.GetString("Repeat");
                                    break;
                                case 3:
                                    events.Rows[i][5] = "X1 3rd " + Language.GetString("Repeat");
                                    break;
                                default:
                                    events.Rows[i][5] = "X1 " + lastServiceNumber + "th " + Language.GetString("Repeat");
                                    break;
                            }
                        }
                        else
                        {
                            events.Rows[i][5] = "X" + matingNumber + " " + Language.GetString("Mating");
                        }
                        break;
                    case 272: //abortion
                        events.Rows[i][5] = Language.GetString("Abortion");
                        break;
                    case 260: //nurse sows
                        events.Rows[i][5] = Language.GetString("NurseSows");
                        break;
                    case 265: //complete weaning
                        events.Rows[i][5] = Language.GetString("CompleteWeaning");
                        break;
                    case 298: //sow died
                        events.Rows[i][5] = Language.GetString("Died");
                        break;
                    case 300: //sold
                        events.Rows[i][5] = Language.GetString("Sold");
                        break;
                    case 295: //female transfer
                        events.Rows[i][5] = Language.GetString("FemaleTransfer");
                        break;
                    case 280: //mark for cull
                        events.Rows[i][5] = Language.GetString("MarkforCull");
                        break;
                    case 294: //transfer on
                        events.Rows[i][5] = Language.GetString("TRANSFER_ON");
                        break;
                    case 286: //flags
                        events.Rows[i][5] = Language.GetString("Flags");
                        break;
                    case 287: //female note
                        events.Rows[i][5] = Language.GetString("FemaleNote");
                        break;
                    case 283: //body condition
                        events.Rows[i][5] = Language.GetString("FemaleBodyCondition");
                        break;
                    case 230: //female retag
                        events.Rows[i][5] = Language.GetString("FemaleRetag");
                        break;
                    case 274: //female movement
                        events.Rows[i][5] = Language.GetString("FemaleMovement");
                        break;
                    case 215: //litter note
                        events.Rows[i][5] = Language.GetString("LitterNote");
                        break;
                    case 240: //treatment
                        events.Rows[i][5] = Language.GetString("Treatment");
                        break;
                    case 210: //piglet death
                        events.Rows[i][5] = Language.GetString("PigletDeath");
                        break;
                    case 220: //part weaning
                        events.Rows[i][5] = Language.GetString("PartWeaning");
                        break;
                    case 211: //piglet defect
                        events.Rows[i][5] = Language.GetString("PigletDefect");
                        break;
                    case 185: //fostering
                        events.Rows[i][5] = Language.GetString("Fostering");
                        break;
                    case 55: //transponder
                        events.Rows[i][5] = Language.GetString("Transponder");
                        break;
                    case 175: //piglet treatment
                        events.Rows[i][5] = Language.GetString("PigletTreatment");
                        break;
                }

                // Each row receives the parity reached once that row has been applied.
                events.Rows[i][8] = parity;
            }
        }

        /// <summary>
        /// Reads the header and reloads the event rows from the database, then replays them for
        /// status, key dates, disposal, died flag, location, parity, cycle and service labels.
        /// Lifetime litter totals and past-parity values are not built here; RefreshHeaderDetails
        /// builds those.
        /// </summary>
        public void RefreshDetails()
        {
            // The header is read before the events are reloaded, and the replay below then
            // overwrites the dates and status it derives from events.
            SowDB.ReadHeader(this);
            events = PigDB.ReadEvents(this);
            XmlDocument doc = new XmlDocument();
            lastServiceDate = System.DateTime.MinValue;
            lastFarrowedDate = System.DateTime.MinValue;
            lastEventDate = System.DateTime.MinValue;
            lastWeanedDate = System.DateTime.MinValue;
            arrivalDate = System.DateTime.MinValue;
            giltServiceDate = System.DateTime.MinValue;
            disposalDate = System.DateTime.MaxValue;
            died = 0;
            barn = "";
            room = "";
            pen = "";
            parity = 0;
            cycle = 0;
            giltHeatChecks = 0;
            XmlNodeList nl;
            for (int i = 0; i < events.Rows.Count; i++)
            {
                doc.LoadXml(events.Rows[i][3].ToString());
                XmlNodeList barnNodes = doc.GetElementsByTagName("Barn");
                XmlNodeList roomNodes = doc.GetElementsByTagName("Room");
                XmlNodeList penNodes = doc.GetElementsByTagName("Pen");
                if (barnNodes[0] != null && barnNodes[0].InnerText != "")
                {
                    this.barn = barnNodes[0].InnerText;
                    if (roomNodes[0] != null)
                        this.room = roomNodes[0].InnerText;
                    else
                        this.room = "";
                    if (penNodes[0] != null)
                        this.pen = penNodes[0].InnerText;
                    else
                        this.pen = "";
                }

                switch ((short)events.Rows[i][1])
                {
                    case 105: //gilt retained
                        status = CommonLibrary.Enumerations.Status.stRetainedGilt;
                        events.Rows[i][5] = Language.GetString("GiltRetained");
                        lastEventDate = (DateTime)events.Rows[i][0];
                        arrivalDate = lastEventDate;
                        break;
                    case 160: //gilt marked for AI
                        lastEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stAvailableGilt;
                        events.Rows[i][5] = Language.GetString("GiltMA");
                        break;
                    case 110: //sow arrival
                        doc.LoadXml(events.Rows[i][3].ToString());
                        // Parity is seeded from the arrival's Parity element, so later farrowings
                        // count on from the sow's past before this farm.
                        XmlNodeList parityStr = doc.GetElementsByTagName("Parity");
                        parity = short.Parse(parityStr[0].InnerText);
                        events.Rows[i][5] = Language.GetString("SowArrival");
                        XmlNodeList weaningDate = doc.GetElementsByTagName("DateLastWeaned");
                        XmlNodeList servedDate = doc.GetElementsByTagName("DateLastServed");
                        // As in the full replay, a last-weaned date gives WEANED with cycle equal
                        // to parity, and a last-served date overrides it with IN_HEAT and cycle
                        // parity + 1. Both dates must be in yyyyMMdd form.
                        if (weaningDate[0] != null && weaningDate[0].InnerText != "")
                        {
                            status = CommonLibrary.Enumerations.Status.stDry;
                            lastEventDate = DateTime.ParseExact(weaningDate[0].InnerText, "yyyyMMdd", Language.provider);
                            lastWeanedDate = lastEventDate;
                            cycle = parity;
                        }
                        if (servedDate[0] != null && servedDate[0].InnerText != "")
                        {
                            status = CommonLibrary.Enumerations.Status.stInPig;
                            lastEventDate = DateTime.ParseExact(servedDate[0].InnerText, "yyyyMMdd", Language.provider);
                            lastServiceDate = lastEventDate;
                            cycle = parity + 1;
                        }
                        // arrivalDate is the arrival row's own date and not the weaned or served
                        // date read from its XML.
                        arrivalDate = (DateTime)events.Rows[i][0];
                        break;
                    case 100: //gilt arrival
                        lastEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stMaidenGilt;
                        events.Rows[i][5] = Language.GetString("GiltArrival");
                        arrivalDate = lastEventDate;
                        break;
                    case 130: //pregnancy check
                        doc.LoadXml(events.Rows[i][3].ToString());
                        nl = doc.GetElementsByTagName("Result");
                        // Same result mapping as the full replay: a positive or unknown result
                        // gives IN_HEAT, and a negative or open result gives OPEN and moves
                        // lastEventDate.
                        if (nl[0].InnerText == "+" || nl[0].InnerText == "Positive" || nl[0].InnerText == "Unknown")
                            status = CommonLibrary.Enumerations.Status.stInPig;
                        else
                            if (nl[0].InnerText == "-" || nl[0].InnerText == "O" || nl[0].InnerText == "Open/NIP" || nl[0].InnerText == "Negative")
                            {
                                status = CommonLibrary.Enumerations.Status.stPregCheckNeg;
                                lastEventDate = (DateTime)events.Rows[i][0];
                            }
                        events.Rows[i][5] = Language.GetString("PregCheckResult");
                        break;
                    case 200: //observed heat
                        if (cycle > 0)
                        {
                            status = CommonLibrary.Enumerations.Status.stPregCheckNeg;
                            lastEventDate = (DateTime)events.Rows[i][0];
                        }
                        else
                            giltHeatChecks++;
                        events.Rows[i][5] = Language.GetString("ObservedHeat");
                        break;
                    case 170: //farrowing
                        lastEventDate = (DateTime)events.Rows[i][0];
                        lastFarrowedDate = lastEventDate;
                        parity++;
                        events.Rows[i][5] = Language.GetString("Farrowing");
                        status = CommonLibrary.Enumerations.Status.stLactating;
                        break;
                    case 210: //piglet death
                        events.Rows[i][5] = Language.GetString("PigletDeath");
                        break;
                    case 220: //part weaning
                        events.Rows[i][5] = Language.GetString("PartWeaning");
                        break;
                    case 211: //piglet defect
                        lastEventDate = (DateTime)events.Rows[i][0]; 
                        events.Rows[i][5] = Language.GetString("PigletDefect");
                        break;
                    case 185: //fostering
                        events.Rows[i][5] = Language.GetString("Fostering");
                        break;
                    case 55: //transponder
                        events.Rows[i][5] = Language.GetString("Transponder");
                        break;
                    case 175: //piglet treatment
                        events.Rows[i][5] = Language.GetString("PigletTreatment");
                        break;
                    case 240: //treatment
                        events.Rows[i][5] = Language.GetString("Treatment");
                        break;
                    case 215: //litter note
                        events.Rows[i][5] = Language.GetString("LitterNote");
                        break;
                    case 230: //female retag
                        events.Rows[i][5] = Language.GetString("FemaleRetag");
                        break;
                    case 274: //female movement
                        events.Rows[i][5] = Language.GetString("FemaleMovement");
                        break;
                    case 280: //mark for cull
                        events.Rows[i][5] = Language.GetString("MarkforCull");
                        isMarkedForCull = true;
                        break;
                    case 294: //transfer on
                        events.Rows[i][5] = Language.GetString("TRANSFER_ON");
                        // A transfer-on puts back the status saved by the last transfer-off unless
                        // a mating has since set IN_HEAT, and clears the disposal date so the sow
                        // counts as active again.
                        if (prevstatus != 0 && status != CommonLibrary.Enumerations.Status.stInPig) status = prevstatus;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = System.DateTime.MaxValue;
                        break;
                    case 270: //mating
                        status = CommonLibrary.Enumerations.Status.stInPig;
                        // The same three-way split as RefreshHeaderDetails: a new cycle after more
                        // than 125 days, a repeat after more than 6 days, otherwise another mating
                        // of the same service.
                        if (lastServiceDate == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > lastServiceDate.AddDays(125))
                        {
                            cycle++;
                            lastServiceNumber = 0;
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            if (cycle == 1)
                                giltServiceDate = lastServiceDate;
                            matingNumber = 1;
                        }
                        else if ((DateTime)events.Rows[i][0] > lastServiceDate.AddDays(6))
                        {
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                            lastServiceNumber++;
                            matingNumber = 1;
                        }
                        else
                        {
                            matingNumber++;
                        }

                        if (matingNumber == 1)
                        {
                            switch (lastServiceNumber)
                            {
                                case 0:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Service");
                                    break;
                                case 1:
                                    events.Rows[i][5] = "X1 1st " + Language.GetString("Repeat");
                                    break;
                                case 2:
                                    events.Rows[i][5] = "X1 2nd " + Language.GetString("Repeat");
                                    break;
                                case 3:
                                    events.Rows[i][5] = "X1 3rd " + Language.GetString("Repeat");
                                    break;
                                default:
                                    events.Rows[i][5] = "X1 " + lastServiceNumber + "th " + Language.GetString("Repeat");
                                    break;
                            }
                            // Only the first mating of a service moves lastEventDate, to the
                            // service date.
                            lastEventDate = lastServiceDate;
                        }
                        else
                        {
                            events.Rows[i][5] = "X" + matingNumber + " " + Language.GetString("Mating");
                        }
                        break;
                    case 272: //abortion
                        status = CommonLibrary.Enumerations.Status.stAborted;  //abortion
                        events.Rows[i][5] = Language.GetString("Abortion");
                        lastEventDate = (DateTime)events.Rows[i][0];
                        break;
                    case 260: //nurse sows
                        lastEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stLactatingNurse; //nurse
                        events.Rows[i][5] = Language.GetString("NurseSows");
                        break;
                    case 265: //complete weaning
                        lastEventDate = (DateTime)events.Rows[i][0];
                        lastWeanedDate = lastEventDate;
                        events.Rows[i][5] = Language.GetString("CompleteWeaning");
                        status = CommonLibrary.Enumerations.Status.stDry;
                        break;
                    case 298: //sow died
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        events.Rows[i][5] = Language.GetString("Died");
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        died = 1;
                        break;
                    case 300: //sold
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        events.Rows[i][5] = Language.GetString("Sold");
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        died = 0;
                        break;
                    // The current status is stored before it becomes INACTIVE so that a later
                    // transfer-on can restore it.
                    case 295: //female transfer
                        events.Rows[i][5] = Language.GetString("FemaleTransfer");
                        prevstatus = status;
                        status = CommonLibrary.Enumerations.Status.stDisposedSow;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        disposalDate = lastEventDate;
                        died = 2;
                        break; 
                    case 286: //flags
                        events.Rows[i][5] = Language.GetString("Flags"); 
                        break;
                    case 287: //female note
                        events.Rows[i][5] = Language.GetString("FemaleNote"); 
                        break;
                    case 283: //body condition
                        events.Rows[i][5] = Language.GetString("FemaleBodyCondition"); 
                        break;  
                }
                events.Rows[i][8] = parity;
            }


        }
        /// <summary>
        /// Recomputes lastServiceDate and matingNumber as they stood on busObj's date by replaying
        /// arrival served dates and matings up to that date. With original false the stored row
        /// with busObj's EventId is skipped, so an edited event is not counted against itself. With
        /// original true that row is included and the loop stops right after it. The loop also
        /// stops at the first row dated after busObj.EventDate, which relies on date order.
        /// </summary>
        public void GetServiceDetails(boBase busObj, bool original)
        {
            lastServiceDate = System.DateTime.MinValue;
            matingNumber = 1;
            XmlDocument doc = new XmlDocument();
            for (int i = 0; i < events.Rows.Count; i++)
            {
                // The empty branch skips the row being edited when the original is not wanted; the
                // early stop below then never applies.
                if (Convert.ToInt32(events.Rows[i][2]) == busObj.EventId && !original) { }
                else
                {
                    if ((DateTime)events.Rows[i][0] <= busObj.EventDate)
                    {

                        switch ((short)events.Rows[i][1])
                        {
                            case 110:

                                doc.LoadXml(events.Rows[i][3].ToString());
                                XmlNodeList servedDate = doc.GetElementsByTagName("DateLastServed");
                                // An arrival with a last-served date seeds the service date, so
                                // matings within 125 days of it are treated as repeats or extra
                                // matings.
                                if (servedDate[0] != null && servedDate[0].InnerText != "")
                                {
                                    lastServiceDate = DateTime.ParseExact(servedDate[0].InnerText, "yyyyMMdd", Language.provider);
                                }
                                break;
                            case 270:
                                status = CommonLibrary.Enumerations.Status.stInPig;
                                // For example, matings on days 0 and 3 and a busObj dated day 3
                                // give lastServiceDate day 0 and matingNumber 2, since day 3 is
                                // within 6 days of day 0.
                                if (lastServiceDate == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > lastServiceDate.AddDays(125))
                                {
                                    lastServiceDate = ((DateTime)events.Rows[i][0]);
                                    matingNumber = 1;
                                }
                                else if ((DateTime)events.Rows[i][0] > lastServiceDate.AddDays(6))
                                {
                                    lastServiceDate = ((DateTime)events.Rows[i][0]);
                                    matingNumber = 1;
                                }
                                else
                                {
                                    matingNumber++;
                                }
                                break;
                        }
                    }
                    else
                        break;

                    // Only reached when the matching row was included, i.e. with original true;
                    // the replay then ends at that event even if later rows share its date.
                    if (Convert.ToInt32(events.Rows[i][2]) == busObj.EventId) break;
                }
            }
        }
         
        /// <summary>
        /// Replays every row to find the first-mating date of the latest service, seeded by any
        /// arrival served date. Status becomes IN_HEAT if any mating exists. The mating number is
        /// not touched.
        /// </summary>
        public void GetServiceDetails()
        {
            lastServiceDate = System.DateTime.MinValue;
            XmlDocument doc = new XmlDocument();
            for (int i = 0; i < events.Rows.Count; i++)
            {
                switch ((short)events.Rows[i][1])
                {
                    case 110:
                        
                        doc.LoadXml(events.Rows[i][3].ToString());
                        XmlNodeList servedDate = doc.GetElementsByTagName("DateLastServed");
                        if (servedDate[0] != null && servedDate[0].InnerText != "")
                        {
                            lastServiceDate = DateTime.ParseExact(servedDate[0].InnerText, "yyyyMMdd", Language.provider);
                        }
                        break;
                    case 270:
                        status = CommonLibrary.Enumerations.Status.stInPig;
                        // Matings within 6 days of the last service leave lastServiceDate
                        // unchanged, so it always points at the first mating of the latest
                        // service.
                        if (lastServiceDate == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > lastServiceDate.AddDays(125))
                        {
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                        }
                        else if ((DateTime)events.Rows[i][0] > lastServiceDate.AddDays(6))
                        {
                            lastServiceDate = ((DateTime)events.Rows[i][0]);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Validates a new or edited event against the sow's history. The loop walks the rows in
        /// date order, leaving out the stored row of an edited event, and finds r, the last
        /// relevant row on or before the event date, and resultevent, the first relevant row after
        /// it. numevents counts every later row, and isRepeat records an existing mark-for-cull.
        /// Only after the range and disposal checks pass do IsValidBefore and IsValidAfter judge
        /// the sequence. Errors go into the event's error dictionary rather than being thrown.
        /// </summary>
        public override void CheckValid(boBase ev)
        {
            XmlDocument doc = new XmlDocument();
            DateTime currentservice = System.DateTime.MinValue;
            DataRow r = null;
            DataRow resultrActual = null;
            DataRow resultevent = null;
            DataRow resultActualEvent = null;
            bool okforevents = true, isRepeat = false;
            byte numevents = 0;
            for (int i = 0; i < events.Rows.Count; i++)
            {
                // When the loop reaches the edited event's stored row, the relevant row before
                // that old position is kept for the check on the events around it.
                if ((int)events.Rows[i][2] == ev.EventId) resultActualEvent = r;
                if (ev.EventId == 0 || (int)events.Rows[i][2] != ev.EventId)
                {
                    doc.LoadXml(events.Rows[i][3].ToString());
                    // Once a row is dated after the event, every later row counts as an event
                    // after it, provided rows come in date order.
                    if ((DateTime)events.Rows[i][0] > ev.EventDate) okforevents = false;
                    if (!okforevents) numevents++;
                    switch ((short)events.Rows[i][1])
                    {
                        // Arrivals, marking for AI, farrowing, abortion, weaning, lactation events
                        // and the first mating of a service can be the neighbour the sequence
                        // rules look at. A relevant row before the date replaces r; after it, only
                        // the first one is kept. Types without a case here, such as heat,
                        // pregnancy check and notes, are never neighbours.
                        case 105:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 170:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 160:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 110:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            // An arrival with a last-served date starts a service at that date, so
                            // matings within 6 days of it are extra matings and do not become the
                            // neighbour row.
                            XmlNodeList servedDate = doc.GetElementsByTagName("DateLastServed");
                            if (servedDate[0] != null && servedDate[0].InnerText != "")
                            {
                                currentservice = DateTime.ParseExact(servedDate[0].InnerText, "yyyyMMdd", Language.provider);
                                if (r != null)
                                {
                                    r[1] = CommonLibrary.Enumerations.EventCode.MATINGS;
                                    events.Rows[i][0] = currentservice;
                                }
                            }
                            else
                            {
                                currentservice = System.DateTime.MinValue;
                            }
                            break;
                        case 100:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 270:
                            // A mating more than 125 days after the current service clears it, and
                            // then a mating more than 6 days after it starts a new service. Only
                            // the first mating of each service counts as a neighbour. For example,
                            // with matings on 1 and 3 January, r is the 1 January row, so a
                            // farrowing on 25 April is measured as 114 days of gestation.
                            if (currentservice == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > currentservice.AddDays(125))
                            {
                                currentservice = System.DateTime.MinValue;
                            }
                            if (currentservice == System.DateTime.MinValue || (DateTime)events.Rows[i][0] > currentservice.AddDays(6))
                            {
                                currentservice = (DateTime)events.Rows[i][0];
                            }
                            if (currentservice == (DateTime)events.Rows[i][0])
                            {
                                if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            }
                            break;
                        case 272:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 265:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            // A complete weaning closes the service, so the next mating always
                            // counts as the first of a new service.
                            currentservice = System.DateTime.MinValue;
                            break;
                        case 210:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 211:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 215:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 175:
                            if (okforevents) r = events.Rows[i];
                            else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 185:
                            if (okforevents) r = events.Rows[i];
                            else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 220:
                            if (okforevents) r = events.Rows[i]; else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 260:
                            if (okforevents) r = events.Rows[i];
                            else if (resultevent == null) resultevent = events.Rows[i];
                            break;
                        // Any mark-for-cull row already on the sow, other than the one being
                        // edited, makes a new mark-for-cull a repeat.
                        case 280:
                            isRepeat = true;
                            break;
                        // Death, sale, transfer off and transfer on are only ever kept as the
                        // first event after the date; they never become the row before it.
                        case 298:
                            if (!okforevents && resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 300:
                            if (!okforevents && resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 295:
                            if (!okforevents && resultevent == null) resultevent = events.Rows[i];
                            break;
                        case 294:
                            if (!okforevents && resultevent == null) resultevent = events.Rows[i];
                            break;
                        default:
                            break;
                    }
                }
                // Once the edited row has been passed, resultrActual takes the first relevant row
                // found after the event date and keeps it.
                if (resultActualEvent != null && resultrActual == null) resultrActual = resultevent;


            }

            // Checks run in order, and the first failing branch decides. First, a sow with no
            // events can only take an arrival. Then any event other than an arrival or disposal
            // must fall on or after arrivalDate and before disposalDate. For example, an arrival
            // on 10 January rejects a treatment on 5 January. While the sow is active,
            // disposalDate is MaxValue, so the upper bound never triggers.
            if (events.Rows.Count == 0 && !(ev is ArrivalBase))
                ev.DictOfErrors.Add("Identity", Language.GetString("IdentiyNotExist"));
            else if (!((ev is ArrivalBase || ev is FemaleTransfer || ev is FemaleDeath || ev is FemaleSale)) && (ev.EventDate < arrivalDate || ev.EventDate >= disposalDate) && ev.dictOfErrors.Count == 0)
            {
                ev.DictOfErrors.Add("Event", Language.GetString("AnimalNotActiveHerd"));
            }
            else if (disposalDate == System.DateTime.MaxValue && ev.EventDate < base.lastActualEventDate && ev is DisposalBase)
                ev.DictOfErrors.Add("Death", Language.GetString("EventAfterDisposal"));
            else
            {
                switch (ev.EventType)
                {
                    // Each disposal type is refused when any event exists after its date. A new
                    // disposal is refused when it falls on or after a disposal already recorded.
                    case 280: //mark for cull
                        if (isRepeat) ev.DictOfErrors.Add("Event ", Language.GetString("SowMarkedCull"));
                        break;
                    case 298: //sow died
                        if (numevents > 0) ev.DictOfErrors.Add(" Event", Language.GetString("EventAfterDeath"));
                        else if (ev.EventId == 0 && disposalDate <= ev.EventDate)
                        {
                            ev.DictOfErrors.Add(" Event", Language.GetString("AnimalNotActiveHerd"));
                        }
                        break;
                    case 300: //sold
                        if (numevents > 0) ev.DictOfErrors.Add(" Event", Language.GetString("EventAfterSale"));
                        else if (ev.EventId == 0 && disposalDate <= ev.EventDate)
                        {
                            ev.DictOfErrors.Add(" Event", Language.GetString("AnimalNotActiveHerd"));
                        }
                        break;
                    case 295: //female transfer
                        if (numevents > 0) ev.DictOfErrors.Add(" Event", Language.GetString("EventAfterTransfer"));
                        else if (ev.EventId == 0 && disposalDate <= ev.EventDate)
                        {
                            ev.DictOfErrors.Add(" Event", Language.GetString("AnimalNotActiveHerd"));
                        }
                        break;
                    default:
                        break;
                }
                    
                // Both neighbours must accept the event. The generic invalid-date message is added
                // only when no other error has been recorded, so a more specific message is not
                // buried under it.
                if ((!IsValidBefore(ev, r) || !IsValidAfter(ev.EventType, resultevent)) && ev.dictOfErrors.Count==0)
                    ev.DictOfErrors.Add("InvalidEvent", Language.GetString("EventNrValidDate"));
            }
            // Only edits (non-zero EventId) reach this check. It tests the type of the first
            // relevant row after the new date against the row that came before the event's stored
            // position, and adds the invalid-date error only when no error has been recorded yet.
            if (ev.EventId != 0)
            {
                bool aftereventvalid = true;
                if (resultrActual != null && IsValidAfter((short)resultrActual[1], resultActualEvent))
                    aftereventvalid = false;
                if (!aftereventvalid && ev.dictOfErrors.Count == 0)
                    ev.DictOfErrors.Add("InvalidEvent", Language.GetString("EventNrValidDate"));
            }
        }
        /// <summary>
        /// Replays only the farrowing, piglet-loss, nurse-sow and weaning rows to rebuild the
        /// remaining-piglet figures for the litter counted through dtNewEvent. Only parity and the
        /// remaining count are reset at the start; the totals, sums and dates it touches carry on
        /// from their current values. It writes parity and the current cycle back to every row.
        /// </summary>
        public void GetPigletsRemaining()
        {
            bool hasSwapped = false;

            parity = 0;
            actualPigletsRemainingInParity = 0;
           
            XmlDocument doc = new XmlDocument();
            XmlNodeList nl;
            for (int i = 0; i < events.Rows.Count; i++)
            {
                doc.LoadXml(events.Rows[i][3].ToString());

                switch ((short)events.Rows[i][1])
                {
                    case 170: //Farrowing
                        lastMajorEvent = Language.GetString("Farrowing");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        countFarrowings++;
                        status = CommonLibrary.Enumerations.Status.stLactating;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        if (lastServiceDate != System.DateTime.MinValue)
                            sumGestationLength += lastMajorEventDate.Subtract(lastServiceDate).Days;
                        if (lastFarrowedDate != System.DateTime.MinValue)
                            sumFarrowingInterval += lastMajorEventDate.Subtract(lastFarrowedDate).Days;
                        lastFarrowedDate = lastEventDate;
                        //current parity
                        cplastFarrowedDate = lastEventDate;
                        parity++;
                        events.Rows[i][4] = parity;
                        events.Rows[i][5] = Language.GetString("Farrowing");
                        events.Rows[i][6] = "";
                        string tempTotal = "";
                        // The same liveborn source as the full replay: LB when present, otherwise
                        // the sum of LBB and LBG.
                        if (doc.InnerXml.IndexOf("<LB>") >= 0)
                        {
                            nl = doc.GetElementsByTagName("LB");
                            tempTotal = nl[0].InnerText;
                        }
                        else
                        {
                            nl = doc.GetElementsByTagName("LBB");
                            int nlb = Convert.ToInt32(nl[0].InnerText);
                            nl = doc.GetElementsByTagName("LBG");
                            int nlg = Convert.ToInt32(nl[0].InnerText);
                            tempTotal = (nlg + nlb).ToString();
                        }
                        if (nl[0] != null)
                        {
                            totalLiveborn += short.Parse(tempTotal);
                            //current
                            cptotalLiveborn = short.Parse(tempTotal);
                            events.Rows[i][6] += tempTotal + " " + Language.GetString("Live");
                        }
                        nl = doc.GetElementsByTagName("SB");
                        if (nl[0] != null)
                        {
                            totalStillborn += short.Parse(nl[0].InnerText);
                            cptotalStillborn = short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += ", " + nl[0].InnerText + " " + Language.GetString("Stil");
                        }
                        nl = doc.GetElementsByTagName("MU");
                        if (nl[0] != null)
                        {
                            totalMummified += short.Parse(nl[0].InnerText);
                            cptotalMummified = short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += ", " + nl[0].InnerText + " " + Language.GetString("Mummified");
                        }
                        nl = doc.GetElementsByTagName("OF");
                        if (nl[0] != null && nl[0].InnerText != "")
                            cpFosteredOFF = int.Parse(nl[0].InnerText);
                        nl = doc.GetElementsByTagName("ON");
                        if (nl[0] != null && nl[0].InnerText != "")
                            cpFosteredON = int.Parse(nl[0].InnerText);
                        //checks for basic fostering without fosering id
                        if (dtNewEvent >= (DateTime)events.Rows[i][0])
                        {
                            hasSwapped = true;
                            isSowCompletelyWeanedInParity = false;
                            actualPigletsRemainingInParity = cptotalLiveborn - cpFosteredOFF + cpFosteredON;
                        }
                        else
                            hasSwapped = false;
                        break;
                    case 210: //piglet losses
                        events.Rows[i][5] = Language.GetString("PigletDeath");
                        events.Rows[i][6] = "";
                        nl = doc.GetElementsByTagName("PG");
                        if (nl[0] != null)
                        {
                            events.Rows[i][6] += nl[0].InnerText + "x ";
                            totalPigletLosses += short.Parse(nl[0].InnerText);
                            cptotalPigletLosses += short.Parse(nl[0].InnerText);
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl[0].InnerText);
                        }
                        nl = doc.GetElementsByTagName("RN");
                        if (nl[0] != null)
                        {
                            events.Rows[i][6] += Language.GetString("*" + nl[0].InnerText.Replace(" ", "_"));
                        }
                        break;
                    case 260: //nurse sows
                        lastMajorEvent = Language.GetString("NurseSows");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stLactatingNurse; //nurse
                        cpNurseSow = true;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        nl = doc.GetElementsByTagName("TW");
                        if (nl[0] != null)
                        {
                            totalWeaned += short.Parse(nl[0].InnerText);
                            cptotalWeaned += short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += nl[0].InnerText + " " + Language.GetString("Pig") + "s ";
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl[0].InnerText);
                        }
                        nl = doc.GetElementsByTagName("SS");
                        if (nl[0] != null)
                        {
                            totalSubStandard += short.Parse(nl[0].InnerText);
                            cptotalSubStandard += short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += ", " + nl[0].InnerText + " "+ Language.GetString("SubStandard")+ " ";
                        }
                        nl = doc.GetElementsByTagName("FO");
                        if (nl[0] != null)
                        {
                            events.Rows[i][6] += nl[0].InnerText + " " + Language.GetString("On");
                        }
                        events.Rows[i][5] = Language.GetString("NurseSows");
                        break;

                    case 220:  //part weaning
                        lastMajorEvent = Language.GetString("PartWeaning");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        nl = doc.GetElementsByTagName("TW");
                        if (nl[0] != null)
                        {
                            totalWeaned += short.Parse(nl[0].InnerText);
                            cptotalWeaned += short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += nl[0].InnerText + " " + Language.GetString("Pig") + "s ";
                            if (hasSwapped) actualPigletsRemainingInParity -= short.Parse(nl[0].InnerText);
                        }
                        nl = doc.GetElementsByTagName("SS");
                        if (nl[0] != null)
                        {
                            totalSubStandard += short.Parse(nl[0].InnerText);
                            cptotalSubStandard += short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += ", " + nl[0].InnerText + " " + Language.GetString("SubStandard");
                        }
                        events.Rows[i][5] = Language.GetString("PartWeaning");
                        break;
                    case 265:  //complete weaning
                        lastMajorEvent = Language.GetString("CompleteWeaning");
                        lastMajorEventDate = (DateTime)events.Rows[i][0];
                        status = CommonLibrary.Enumerations.Status.stDry;
                        lastEventDate = (DateTime)events.Rows[i][0];
                        lastWeanedDate = lastEventDate;
                        //current
                        cplastWeanedDate = lastEventDate;
                        countCompleteWeanings++;
                        if (lastFarrowedDate != System.DateTime.MinValue)
                            sumLactationLength += lastEventDate.Subtract(lastFarrowedDate).Days;
                        // The weaned count comes from TW or from the sum of WeanedBoar and
                        // WeanedGilt, and nl is then checked on whichever list was read last.
                        if (doc.InnerXml.IndexOf("<TW>") >= 0)
                        {
                            nl = doc.GetElementsByTagName("TW");
                            tempTotal = nl[0].InnerText;
                        }
                        else
                        {
                            nl = doc.GetElementsByTagName("WeanedBoar");
                            int nlb = Convert.ToInt32(nl[0].InnerText);
                            nl = doc.GetElementsByTagName("WeanedGilt");
                            int nlg = Convert.ToInt32(nl[0].InnerText);
                            tempTotal = (nlg + nlb).ToString();
                        }
                        if (nl[0] != null)
                        {
                            totalWeaned += short.Parse(tempTotal);
                            cptotalWeaned += short.Parse(tempTotal);
                            events.Rows[i][6] += tempTotal + " " + Language.GetString("Pig") + "s ";
                            if (hasSwapped)
                            {
                                actualPigletsRemainingInParity -= short.Parse(tempTotal);
                                isSowCompletelyWeanedInParity = true;
                            }
                        }
                        nl = doc.GetElementsByTagName("SS");
                        if (nl[0] != null)
                        {
                            totalSubStandard += short.Parse(nl[0].InnerText);
                            cptotalSubStandard += short.Parse(nl[0].InnerText);
                            events.Rows[i][6] += ", " + nl[0].InnerText + " " + Language.GetString("SubStandard");
                        }
                        events.Rows[i][5] = Language.GetString("CompleteWeaning");
                        break;
                    default:
                        break;
                }
                events.Rows[i][8] = parity;
                events.Rows[i][9] = cycle; 
            }
             
            
        }

        /// <summary>
        /// Decides whether evAfter, the first relevant row after the proposed date, may follow an
        /// event of type ev. When nothing follows, the answer is true. For example, placing a
        /// farrowing before an existing weaning is allowed. A mating may only be followed by
        /// another mating, an abortion or a disposal, so placing one before a recorded farrowing is
        /// refused.
        /// </summary>
        private bool IsValidAfter(short ev, DataRow evAfter)
        {
            bool validAfter = false;
            if (evAfter == null)
                validAfter = true;
            else
            {
                switch (ev)
                {

                    // A retained gilt may be followed only by marking for AI or a disposal.
                    case 105:   //gilt retained
                        if ((short)evAfter[1] == 160)
                            validAfter = true;
                        else
                            if ((short)evAfter[1] == 300 || (short)evAfter[1] == 298 || (short)evAfter[1] == 295) validAfter = true;
                        break;
                    // Arrivals, marking for AI, complete weaning and abortion all leave the sow
                    // ready for service, so only a mating or a disposal may follow them.
                    case 100:   //gilt arrival
                    case 110:   //sow arrival
                    case 160:   //gilt marked for AI
                    case 265:   //complete weaning
                    case 272:   //abortion
                        if ((short)evAfter[1] == 270)
                            validAfter = true;
                        else
                            if ((short)evAfter[1] == 300 || (short)evAfter[1] == 298 || (short)evAfter[1] == 295)
                                validAfter = true;
                        break;
                    // Heat and mating may be followed by another mating, an abortion or a
                    // disposal.
                    case 200:   //observed heat
                    case 270:   //mating
                        if ((short)evAfter[1] == 270)
                            validAfter = true;
                        else
                            if ((short)evAfter[1] == 272)
                                validAfter = true;
                            else
                                if ((short)evAfter[1] == 300 || (short)evAfter[1] == 298 || (short)evAfter[1] == 295) validAfter = true;
                        break;
                    // A pregnancy check may be followed by a mating, a farrowing or a disposal.
                    case 130:   //pregnancy check
                        if ((short)evAfter[1] == 270)
                            validAfter = true;
                        if ((short)evAfter[1] == 170)
                            validAfter = true;
                        else
                            if ((short)evAfter[1] == 300 || (short)evAfter[1] == 298 || (short)evAfter[1] == 295) validAfter = true;
                        break;
                    // Farrowing and the lactation events may be followed by a complete weaning or
                    // another lactation event, but not by a disposal; the sow must be weaned
                    // first.
                    case 170:   //farrowing
                    case 175:
                    case 185:
                    case 210:
                    case 211:
                    case 215:
                    case 220:
                    case 260:
                        if ((short)evAfter[1] == 265 || (short)evAfter[1] == 210 || (short)evAfter[1] == 211 || (short)evAfter[1] == 215 ||
                            (short)evAfter[1] == 175 || (short)evAfter[1] == 185 || (short)evAfter[1] == 220 || (short)evAfter[1] == 260)
                            validAfter = true;
                        break;
                    // Identity, movement, treatment, cull marking, body condition, flag and note
                    // events allow anything after them.
                    case 55:
                    case 230:
                    case 240:
                    case 274:
                    case 280:   //markforcull
                    case 283:
                    case 286:
                    case 287:
                        validAfter = true;
                        break;
                    // Nothing relevant may come after a death, sale or transfer off, so these keep
                    // the false result whenever a later row exists.
                    case 298:   //sow died
                    case 300:   //sold
                    case 295:   //sow transfer
                        break;
                }
            }
            return validAfter;
        }
        /// <summary>
        /// Decides whether the event can follow evBefore, the last relevant row on or before its
        /// date, and adds a specific error message when the order breaks a breeding rule. With no
        /// earlier row, only arrivals and the always-allowed types pass. Some cases also read
        /// status or lastServiceDate as left by the last replay.
        /// </summary>
        private bool IsValidBefore(boBase ev, DataRow evBefore)
        {
            bool validBefore = false;
            TimeSpan elapsed;
            switch (ev.EventType)
            {  
                case 100:   //gilt arrival
                case 105:   //gilt retained
                case 110:   //sow arrival
                    if (evBefore == null)
                        validBefore = true;
                    else
                    {
                        // An arrival on a sow that already has events is refused when any
                        // non-arrival event is dated before it. For example, a treatment on 1 May
                        // rejects an arrival on 3 May.
                        if (firstEventDateAfterArrival < ev.EventDate)
                            ev.dictOfErrors.Add("Arrival", Language.GetString("EventAfterArrival"));
                        else validBefore = true;
                    }
                    break;
                case 160:   //gilt marked for AI
                    if (evBefore != null)
                    {
                        // Marking for AI needs a retained gilt, either as the row before it or as
                        // the current status. The message names the reason when the row before is
                        // a gilt arrival, a sow arrival or an earlier marking.
                        if ((short)evBefore[1] == 105)
                        validBefore = true;
                        else if (status == CommonLibrary.Enumerations.Status.stRetainedGilt) 
                        validBefore = true;
                        else
                        if ((short)evBefore[1] == 100) ev.dictOfErrors.Add("Identity", Language.GetString("CanNotMAGiltArrived"));
                        else
                        if ((short)evBefore[1] == 110) ev.dictOfErrors.Add("Identity", Language.GetString("CanNotMASow"));
                        else
                        if ((short)evBefore[1] == 160) ev.dictOfErrors.Add("Identity", Language.GetString("GiltAlreadyAv"));
                    }
                    break;
                case 270:   //mating
                    if (evBefore != null)
                    {
                        // A mating may follow marking for AI, an arrival, a sow arrival, another
                        // mating, an abortion or a weaning. After a transfer-on it is allowed
                        // unless the status is RETAINED_GILT. It is refused during lactation or
                        // directly on a retained gilt.
                        if ((short)evBefore[1] == 160)
                            validBefore = true;
                        else
                            if ((short)evBefore[1] == 100)
                                validBefore = true;
                            else
                                if ((short)evBefore[1] == 110)
                                    validBefore = true;
                                else
                                    if ((short)evBefore[1] == 270)
                                    {
                                        validBefore = true;
                                        // A mating more than 6 days after the last service date
                                        // adds a warning, not an error, with the number of days.
                                        // For example, a last service on 1 March and a new mating
                                        // on 22 March give a repeat warning of 21 days.
                                        if (lastServiceDate.AddDays(6d) < ev.EventDate)
                                        {
                                            elapsed = ev.EventDate.Subtract(lastServiceDate);
                                            ev.dictOfWarnings.Add("Repeat Service", string.Format(Language.GetString("RepeatService"), elapsed.Days));
                                        }
                                    }
                                    else
                                        if ((short)evBefore[1] == 272)
                                            validBefore = true;
                                        else
                                            if ((short)evBefore[1] == 265) validBefore = true;
                                            else
                                                if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                                    (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                                                    ev.dictOfErrors.Add("Sow Identity", Language.GetString("MatingAfterLactation"));
                                                else
                                                    if ((short)evBefore[1] == 105)
                                                        ev.dictOfErrors.Add("Sow Identity", Language.GetString("MatingOnRetainedGilt"));
                                                    else 
                                                    if ((short)evBefore[1] == 294 && status == CommonLibrary.Enumerations.Status.stRetainedGilt)
                                                        ev.dictOfErrors.Add("Sow Identity", Language.GetString("MatingOnRetainedGilt"));
                                                    else
                                                        if ((short)evBefore[1] == 294 && status != CommonLibrary.Enumerations.Status.stRetainedGilt)
                                                            validBefore = true;
                    }
                    break;
                case 200:   //heat
                    if (evBefore != null)
                    {
                        // An observed heat may follow any gilt or arrival event, a mating, an
                        // abortion or a weaning, but not a lactation event.
                        if ((short)evBefore[1] == 160)
                            validBefore = true;
                        else
                            if ((short)evBefore[1] == 105)
                                validBefore = true;
                            else
                                if ((short)evBefore[1] == 100)
                                    validBefore = true;
                                else
                                    if ((short)evBefore[1] == 110)
                                        validBefore = true;
                                    else
                                        if ((short)evBefore[1] == 270)
                                            validBefore = true;
                                        else
                                            if ((short)evBefore[1] == 272)
                                                validBefore = true;
                                            else
                                                if ((short)evBefore[1] == 265) validBefore = true;
                                                else
                                                    if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                                    (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                                                        ev.dictOfErrors.Add("Sow Identity", Language.GetString("HeatOnLastSow"));
                    }
                    break;
                case 272:   //abortion
                    if (evBefore != null)
                    {
                        // An abortion needs a mating before it, 15 to 109 whole days earlier. For
                        // example, with a service on 1 January, an abortion on 10 January (9 days)
                        // is refused, 1 February (31 days) passes, and day 110 is refused.
                        if ((short)evBefore[1] == 270)
                        {
                            elapsed = ev.EventDate - (DateTime)evBefore[0];
                            if (elapsed.Days < 15)
                                ev.DictOfErrors.Add("Gestating", Language.GetString("GestationLess15"));
                            else
                                if (elapsed.Days > 109)
                                    ev.DictOfErrors.Add("Gestating", Language.GetString("AbotionNotAfter109"));
                                else
                                    validBefore = true;
                        }
                        else
                            if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                                (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                                ev.dictOfErrors.Add("Sow Identity", Language.GetString("AbotionOnLactSow"));
                            else
                                ev.dictOfErrors.Add("Sow Identity", Language.GetString("AbortionPriorService"));
                    }
                    break;
                case 170:   //farrowing
                    if (evBefore != null)
                    {
                        // A farrowing needs a service 100 to 125 days earlier; for example, a
                        // service on 1 January and a farrowing on 25 April give 114 days. A status
                        // of OPEN only adds a warning. Any other earlier row is refused as not
                        // pregnant.
                        if ((short)evBefore[1] == 270)
                        {
                            elapsed = ev.EventDate - (DateTime)evBefore[0];
                            if (elapsed.Days < 100) ev.DictOfErrors.Add("Gestating", Language.GetString("FarrowingLess100Gestation"));
                            else
                                if (elapsed.Days > 125)
                                    ev.DictOfErrors.Add("Gestating", Language.GetString("FarrowingGr125Gestation"));
                                else
                                {
                                    if (status == CommonLibrary.Enumerations.Status.stPregCheckNeg)
                                        ev.DictOfWarnings.Add("Gestating", Language.GetString("PregNegaFarrowWarning"));
                                    validBefore = true;
                                }
                        }
                        else
                            ev.DictOfErrors.Add("Gestating", Language.GetString("SowNIP"));
                    }
                    break;
                case 130:   //pregcheck
                    if (evBefore != null)
                    {
                        // A pregnancy check needs a mating as the row before, at least 5 days
                        // after lastServiceDate. For example, a service on 1 March allows a check
                        // from 6 March. Lactation and pre-service states each get their own
                        // message.
                        if ((short)evBefore[1] == 270)
                        if (ev.EventDate < lastServiceDate.AddDays(5)) ev.dictOfErrors.Add("Sow Identity", Language.GetString("PregCheckBefore5DFrmService"));
                        else
                            validBefore = true;
                        else
                            if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                                (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                                ev.dictOfErrors.Add("Sow Identity", Language.GetString("PregOnLactSow"));
                        else ev.dictOfErrors.Add("Sow Identity", Language.GetString("PregPriorService"));
                    }
                    break;
                case 210: // pigletloss - requires lactation or a weaning on the same day
                    if (evBefore != null)
                        if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                            (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260 ||
                            ((short)evBefore[1] == 265 && (DateTime)evBefore[0] == ev.EventDate))
                            validBefore = true;
                        else
                            ev.dictOfErrors.Add("Sow Identity", Language.GetString("PigletLosstoLactSow"));
                    break;
                case 211: // defect pig - requires lactation
                    if (evBefore != null)
                        if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                            (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                            validBefore = true;
                        else
                            ev.dictOfErrors.Add("Sow Identity", Language.GetString("PigletDefectToLactSow"));
                    break;
                case 175: // piglet treatment - requires lactation
                case 185: // fostering - requires lactation
                case 215: // litter note - requires lactation
                case 220: // part weaning - requires lactation
                case 265: // complete weaning - requires lactation
                    // These litter events all need the sow to be in lactation, meaning the row
                    // before is a farrowing or another lactation event.
                    if (evBefore != null)
                        if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                            (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                            validBefore = true;
                        else
                            ev.dictOfErrors.Add("Sow Identity", Language.GetString("SowMustLact"));
                    break;
                case 260: // nurse sow - requires lactation
                    // A nurse-sow event also needs lactation. A mating before it gets its own
                    // message, since the sow has already been served again.
                    if (evBefore != null)
                        if ((short)evBefore[1] == 170 || (short)evBefore[1] == 210 || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                            (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
                            validBefore = true;
                        else
                            if ((short)evBefore[1] == 270)
                                ev.dictOfErrors.Add("Sow Identity", Language.GetString("NurseAfterService"));
                            else
                                ev.dictOfErrors.Add("Sow Identity", Language.GetString("SowMustLact"));
                    break;
                case 295:   //sow transfer
                case 298:   //sow died
                case 300:   //sold
                    // A disposal is refused only while the sow is lactating. A piglet loss that
                    // shares its date with a complete weaning does not count as lactation here, so
                    // a sow weaned and losing piglets on the same day can be removed. Any other
                    // row, including a transfer-on, allows it.
                    if (evBefore != null)
                    {
                        if ((short)evBefore[1] == 105)
                            validBefore = true;
                        else
                            if ((short)evBefore[1] == 160 ) validBefore = true;
                            else
                                if ((short)evBefore[1] == 100) validBefore = true;
                                else
                                    if ((short)evBefore[1] == 110) validBefore = true;
                                    else
                                        if ((short)evBefore[1] == 270) validBefore = true;
                                        else
                                            if ((short)evBefore[1] == 272) validBefore = true;
                                            else
                                                if ((short)evBefore[1] == 265) validBefore = true;
                                                else
                                                    if ((short)evBefore[1] == 170 || ((short)evBefore[1] == 210 && !WeaningDateSame(evBefore)) || (short)evBefore[1] == 211 || (short)evBefore[1] == 215 ||
                                    (short)evBefore[1] == 175 || (short)evBefore[1] == 185 || (short)evBefore[1] == 220 || (short)evBefore[1] == 260)
 
                                        ev.dictOfErrors.Add("Sow Identity", Language.GetString("RemAfterLact"));
                                    else validBefore = true;
                    } 
                        
                    break;
                // These event types have no order rules and are always accepted.
                case 55:    //transponder
                case 230:   //sow retag
                case 240:   //treatment
                case 274:   //female movement
                case 280:   //mark for cull
                case 283:   //body condition
                case 286:   //flags
                case 287:   //sow notes
                    validBefore = true;
                    break;

            // Event types without a case, such as transfer-on or code 168, return false and fail
            // the check in CheckValid.
            default:    
                break;

        }
        return validBefore;
        }

        /// <summary>
        /// Looks for a complete-weaning row whose event_date equals the piglet-loss row's date,
        /// with the date written into the filter through DateTime.ToString(). It returns true when
        /// at least one such row exists.
        /// </summary>
        private bool WeaningDateSame(DataRow pigletloss)
        {
            DataRow[] weanings = events.Select("event_date='" + ((DateTime)pigletloss[0]).ToString() + "' and event_type=" + (short)265);
            if (weanings.Length > 0) return true; else return false;
        }

        
    }
}
