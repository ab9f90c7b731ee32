/*
 * Abstract base for sows, boars, semen batches and boar groups. Setting Identity clears the key,
 * reads the header for the concrete type, and reloads the pig's event table. boBase uses this
 * table and the virtual members: CheckValid while checking, SaveEvent while saving, and
 * CanDeleteEvent with DeleteEvent while deleting. The base virtual members return false or empty
 * values until a subclass overrides them. The event rows are read by position: column 1 holds the
 * event type, column 2 the event id, column 3 the XML fields, and column 10 a count that
 * CanDeleteEvent compares. Static helpers find a pig by key or identity by trying each type in a
 * fixed order.
 */
using System;
using System.Data;
using System.Xml;

using CommonLibrary;
using static CommonLibrary.Enumerations;
using BusinessLayer.Events;
using System.Data.SqlServerCe;

namespace BusinessLayer.Pigs
{
	/// <summary>
    /// purpose: it is an abstract base class for all types of pig objects
	/// </summary>
	public abstract class Pig
	{
        #region Fields
        /// <summary>
        /// Reloaded by PigDB.ReadEvents every time Identity is set. GetEvent and CanDeleteEvent
        /// read it by column position.
        /// </summary>
        protected DataTable events;

        internal CommonLibrary.Enumerations.Status status;

        internal string transponder;
        internal string tattoo;
        internal string altId1;
        internal string altId2;
        internal string altId3;
        internal string genetics;
        internal string herdCategory;
        internal string name;
        internal string origin;
        internal DateTime dateOfBirth;

        /// <summary>
        /// These sentinels make the first real date always win a comparison, because any date is
        /// later than MinValue and earlier than MaxValue. RefreshHeaderDetails restores them.
        /// </summary>
        protected DateTime lastActualEventDate = DateTime.MinValue;
        protected DateTime firstEventDateAfterArrival = DateTime.MaxValue;
        #endregion

        #region Properties

        /// <summary>
        /// Set only through the constructors; nothing in this class changes it later.
        /// </summary>
        public bool IsSowBefore
        {
            get { return isSowBefore; }
        }
        public bool IncludePast
        {
            get { return includePast; }
        }

        #endregion

        private bool isSowBefore = false;
        private bool includePast = false;
        protected string identity = "";
        protected string identityKey = "";
        /// <summary>
        /// Starts at MaxValue, which is later than any real event date.
        /// </summary>
        private DateTime bobaseEvDate = DateTime.MaxValue;

        /// <summary>
        /// default constuctor - blank constructor
        /// </summary>
        public Pig()
		{
		}

        /// <summary>
        /// parameterised constructor that takes identity as a parameter 
        /// </summary>
        /// <param name="identity">identity of a pig</param>
        public Pig(string identity)
        {
            this.Identity = identity;
        }

        /// <summary>
        /// parameterised constructor that takes identity and  identify whether shown sow flag must be ignored
        /// </summary>
        /// <param name="identity">identity of a pig</param>
        /// <param name="isSowBefore">specifies whether the pig was a sow before or not</param>

        public Pig(string identity, bool isSowBefore)
        {
            // The flag is stored before Identity is assigned, so it is already set when the
            // setter's database reads run.
            this.isSowBefore = isSowBefore;
            this.Identity = identity;
        }

        /// <summary>
        /// Include the events in the past
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="isSowBefore"></param>
        /// <param name="includePast"></param>
        public Pig(string identity, bool isSowBefore, bool includePast)
        {
            // Both flags are set before Identity for the same reason: the reads triggered by the
            // setter come after them.
            this.isSowBefore = isSowBefore;
            this.includePast = includePast;
            this.Identity = identity;
        }

        /// <summary>
        /// identity/visual id of the pig
        /// </summary>
        public string Identity 
        { 
            get { return identity; }
            // The key is cleared first, so no key from a previously loaded pig survives. Any key
            // present afterwards comes from the header read or from a later IdentityKey
            // assignment. Any type that is not Sow, Boar or Semen is read as a BoarGroup.
            set { 
                    identity = value;
                    identityKey = "";
                    if (this is Sow) 
                        SowDB.ReadHeader((Sow)this);
                    else if (this is Boar)
                        BoarDB.ReadHeader((Boar)this);
                    else if (this is Semen)
                        SemenDB.ReadHeader((Semen)this);
                    else
                        BoarGroupDB.ReadHeader((BoarGroup)this);

                    // Replaces the previous pig's events. Boars, semen and boar groups also
                    // rebuild their header details from the newly loaded events.
                    this.events = PigDB.ReadEvents(this);
                    // if it is a boar or semen or boargroup batch..it should refresh its old header fields already populated
                    // from previous event loaded
                    if (this is Boar || this is Semen || this is BoarGroup)
                        this.RefreshHeaderDetails();
                }
        } 

        /// <summary>
        /// primary key Id of the pig
        /// </summary>
        public string IdentityKey
        {
            get { return identityKey; }
            // With no identity yet, the key is first resolved to an identity, which runs the
            // Identity setter and clears the key. The assignment below then runs in every case,
            // whatever the indentation suggests, so the key is always left holding the given
            // value.
            set {
                if (identity == "")
                    Identity = GetPrimaryIdentity(value);
                    identityKey = value;
            }
        }
        /// <summary>
        /// all events of the pig, except the events planned after the target event, for the current event
        /// </summary>
        public DataTable Events
        {
            get { return events; }
            set { events = value; }
        } 
        /// <summary>
        /// status of the pig
        /// </summary>
        public CommonLibrary.Enumerations.Status Status                                 
        { 
            get { return status; } 
        }
        /// <summary>
        /// transponder of the pig
        /// </summary>
        public string Transponder
        {
            get { return transponder; }
        }
        /// <summary>
        /// tatoo of the pig
        /// </summary>
        public string Tattoo
        {
            get { return tattoo; }
        }
        /// <summary>
        /// alternate id1 
        /// </summary>
        public string AltId1
        {
            get { return altId1; }
        }
        /// <summary>
        /// alternate id2
        /// </summary>
        public string AltId2
        {
            get { return altId2; }
        }
        /// <summary>
        /// alternate id3
        /// </summary>
        public string AltId3
        {
            get { return altId3; }
        }
        /// <summary>
        /// genetics of the pig eg. boar name for semen, boar group for boars
        /// </summary>
        public string Genetics
        {
            get { return genetics; }
        }
        /// <summary>
        /// herd category of the pig
        /// </summary>
        public string HerdCategory
        {
            get { return herdCategory; }
        }
        /// <summary>
        /// name of the pig
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// origin of the pig
        /// </summary>
        public string Origin
        {
            get { return origin; }
        }
        /// <summary>
        /// date of birth of the pig
        /// </summary>
        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
        }
        /// <summary>
        /// BoBase event date 
        /// </summary>
        public DateTime BobaseEvDate
        {
            get { return bobaseEvDate; }
            set { bobaseEvDate = value; }
        }
        #region Methods
        /// <summary>
        /// fetches detail of an event
        /// </summary>
        /// <param name="eventId">eventid of the event</param>
        /// <returns>a data row of the target event</returns>
        internal DataRow GetEvent(int eventId)
        {
            // A linear scan of column 2 that returns the first row with a matching event id, or
            // null when none matches.
            DataRow retval = null;
            for (int i = 0; i < events.Rows.Count; i++)
            {
                if ((Int32)events.Rows[i][2] == eventId)
                {
                    retval = events.Rows[i];
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// retirves xml fields stored in a database for an event and return it
        /// </summary>
        /// <param name="eventId">eventId of an event</param>
        /// <returns>xml string for the target event</returns>
        public static string GetXMLEventFields(int eventId)
        {
            // Returns an empty string when the event id has no stored row.
            DataTable dt = EventDB.GetEvent(eventId);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0]["xml_event_fields"].ToString();
            }
            return "";
        }

        /// <summary>
        /// returns the visual id of the pig based on idkey/recrod id
        /// </summary>
        /// <param name="idKey">idkey/recordid of a pig</param>
        /// <returns>visual id/identity of the pig</returns>
        protected virtual string GetPrimaryIdentity(string idKey)
        {
            // Returns an empty string until a subclass overrides it, so an IdentityKey set on the
            // base type resolves to an empty identity.
            return "";
        }

        /// <summary>
        /// Returns false until overridden. boBase.Save calls it whenever the event has a pig.
        /// </summary>
        public virtual bool SaveEvent(boBase ev)
        {
            return false;
        }

        public virtual void CheckValid(boBase ev)
        {
            
        }

        public virtual bool Exists()
        {
            return false;
        }

        /// <summary>
        /// Each header field is overwritten only when its tag is present, so values from earlier
        /// XML survive when a later event leaves the tag out. DateOfBirth is parsed from yyyyMMdd.
        /// </summary>
        protected void RefreshArrivalDetails(XmlDocument xDoc)
        {
            XmlNodeList xNodeList = xDoc.GetElementsByTagName("Origin");
            if (xNodeList[0] != null)
                origin = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("Tattoo");
            if (xNodeList[0] != null)
                tattoo = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("AlternateID1");
            if (xNodeList[0] != null)
                altId1 = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("AlternateID2");
            if (xNodeList[0] != null)
                altId2 = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("AlternateID3");
            if (xNodeList[0] != null)
                altId3 = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("Genetics");
            if (xNodeList[0] != null)
                genetics = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("HerdCategory");
            if (xNodeList[0] != null)
                herdCategory = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("Name");
            if (xNodeList[0] != null)
                name = xNodeList[0].InnerText;

            xNodeList = xDoc.GetElementsByTagName("DateOfBirth");
            if (xNodeList[0] != null)
                dateOfBirth = DateTime.ParseExact(xNodeList[0].InnerText, "yyyyMMdd", CommonLibrary.Language.provider);
        }

        public virtual void RefreshHeaderDetails()
        {
            // Overrides are expected to call this base version first, so the date sentinels are
            // reset before the events are scanned again.
            lastActualEventDate = DateTime.MinValue;
            firstEventDateAfterArrival = DateTime.MaxValue;
        }

        public virtual bool DeleteEvent(int eventId)
        {
            return false;
        }

        /// <summary>
        /// Deletes the event directly through EventDB without the CanDeleteEvent check or any
        /// subclass DeleteEvent logic.
        /// </summary>
        public static bool DeleteEventOnly(int eventId)
        {
            return EventDB.DeleteEvent(eventId);
        }

        /// <summary>
        /// check if any records exists with the target transponder number or not
        /// </summary>
        /// <param name="transponder">transponder number</param>
        /// <returns>true if exists, false otherwise</returns>
        public static bool CheckTransponderExist(string transponder)
        {
            return EventDB.CheckTransponderExist(transponder);
        }

        public virtual bool CanDeleteEvent(int eventId)
        {
            // Rows.Find looks the event up by the table's primary key. IndexOf gives its position,
            // or -1 when it is not found.
            DataRow newDr = events.Rows.Find(eventId);
            int row = events.Rows.IndexOf(newDr);
            bool isLatestEvent = false;
            XmlDocument xDoc = new XmlDocument();

            // The first path is taken when column 10 of the event's row holds a value greater than
            // 1.
            if (row > -1)
                isLatestEvent = Convert.ToInt16(events.Rows[row][10]) > 1;

            if (isLatestEvent)
            {
                //for mating event
                if ((short)newDr[1] == (short)EventCode.MATINGS)
                {
                    if ((Int32)events.Rows[events.Rows.Count - 1][2] == eventId)
                        return true;

                    for (int i = row + 1; i < events.Rows.Count; i++)
                    {
                        if ((short)events.Rows[i][1] == (short)EventCode.FARROWING)
                            return false;

                        if ((short)events.Rows[i][1] == (short)EventCode.PREGNANCY_CHECK)
                        {
                            xDoc.LoadXml(events.Rows[i][3].ToString());
                            XmlNodeList xNodeList = xDoc.GetElementsByTagName("Result");
                            if (xNodeList[0].InnerText == "+" || xNodeList[0].InnerText == "Positive"
                                || xNodeList[0].InnerText == "Unknown")
                                return false;
                        }
                    }
                }
                return true;
            }
            else if (events.Rows.Count > 0)
            {
                // On this path the last event can always be deleted.
                if ((Int32)events.Rows[events.Rows.Count - 1][2] == eventId)
                    return true;
                else
                {
                    if ((short)newDr[1] == (short)EventCode.MATINGS)
                    {
                        // The loop scans every row after the mating, and a farrowing or a positive
                        // or unknown pregnancy check refuses the deletion. Non-mating events that
                        // are not last are refused.
                        for (int i = row + 1; i < events.Rows.Count; i++)
                        {
                            if ((short)events.Rows[i][1] == (short)EventCode.FARROWING)
                                return false;

                            if ((short)events.Rows[i][1] == (short)EventCode.PREGNANCY_CHECK)
                            {
                                xDoc.LoadXml(events.Rows[i][3].ToString());
                                XmlNodeList xNodeList = xDoc.GetElementsByTagName("Result");
                                if (xNodeList[0].InnerText == "+" || xNodeList[0].InnerText == "Positive"
                                    || xNodeList[0].InnerText == "Unknown")
                                    return false;
                                else
                                    continue;
                            }
                            else
                                continue;
                        }
                        return true;
                    }
                    else
                        return false;
                }
            }
            else
                return false;

            return false;

        }

        /// <summary>
        /// return a male pig (boar, semengroup and boargroup) given the idkey
        /// </summary>
        /// <param name="idKey">idkey/primary id of the male pig to be returned</param>
        /// <returns>Boar/Semen/BrorGroup object based on the idkey provided</returns>
        public static Pig GetMaleByKey(string idKey)
        {
            // Tries semen, then boar, then boar group, and returns the first one whose Exists is
            // true, or null if none exists. The order matters when a key exists in more than one
            // table.
            Pig retval = null;

            if (retval == null)
            {
                Pig p;
                p = new Semen();
                p.IdentityKey = idKey;
                if (p.Exists())
                    retval = p;
            }

            if (retval == null)
            {
                Pig p;
                p = new Boar();
                p.IdentityKey = idKey;
                if (p.Exists())
                    retval = p;
            }

            if (retval == null)
            {
                Pig p;
                p = new BoarGroup();
                p.IdentityKey = idKey;
                if (p.Exists())
                    retval = p;
            }

            return retval;
        }

        /// <summary>
        /// return a male pig (boatr, semengroup and boargroup) given the identity
        /// </summary>
        /// <param name="identity">identity/visual id of the male pig to be returned</param>
        /// <returns>Boar/Semen/BrorGroup object based on the identity provided</returns>
        public static Pig GetMaleByIdentity(string identity)
        {
            // Uses the same semen, boar, boar group order as GetMaleByKey, but looks up by visual
            // identity. Each attempt runs the Identity setter's database reads.
            Pig retval = null;
            
            if (retval == null)
            {
                Pig p;
                p = new Semen(identity);
                if (p.Exists())
                    retval = p;
            }

            if (retval == null)
            {
                Pig p;                
                p = new Boar(identity);
                if (p.Exists())
                    retval = p;
            }

            if (retval == null)
            {
                Pig p;
                p = new BoarGroup(identity);
                if (p.Exists())
                    retval = p;
            }
            
            return retval;
        }

        /// <summary>
        /// returns either boar or sow object based on the identity given
        /// </summary>
        /// <param name="identity">identity of the pig to be returned</param>
        /// <returns>Boar or Sow object depending on the identity given</returns>
        public static Pig GetPigByIdentity(string identity)
        {
            // A boar with this identity is preferred over a sow with the same identity. Null is
            // returned when neither exists.
            Pig retval = new Boar(identity);

            if (!retval.Exists())
                retval = new Sow(identity);

            if (retval.Exists())
                return retval;
            else
                return null;
        }
        #endregion
    }
}
