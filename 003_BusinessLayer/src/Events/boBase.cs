/*
 * Base class for every breeding-herd event object. It keeps the shared event fields, checks an
 * event into error and warning dictionaries, writes it as a string of XML elements, and reads it
 * back from stored XML. A subclass's Initialize runs inside the base constructor: it sets
 * EventType and sex, and base.Initialize then creates the matching Pig. The event-id constructor
 * then clears all fields and, for a nonzero id, loads the stored XML through LoadEventXml. Save
 * does nothing while DictOfErrors holds entries, so CheckEvent is expected to run first. A
 * subclass's Save and LoadEventXml handle its own fields and then call the base version.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Text;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;
using BusinessLayer.Pigs;

namespace BusinessLayer.Events
{
	/// <summary>
	/// purpose: it is a base class for all types of business objects for each event
	/// </summary>
	public class boBase
	{
        /// <summary>
        /// Collects the XML elements appended by AddXmlField, with no separators between them.
        /// Fields keep building up until Clear sets the length back to zero.
        /// </summary>
        protected internal StringBuilder xmlFields;
        /// <summary>
        /// The finished payload for saving: Save wraps the collected elements in a single E element
        /// and stores the result here.
        /// </summary>
        protected internal string xmlFieldsToSend;
        /// <summary>
        /// Raw XML string read from the database when the constructor loads an existing event.
        /// </summary>
        protected internal string xmlFieldsActual;
        /// <summary>
        /// Parsed form of the loaded XML, which GetXmlField searches. Only the constructor creates
        /// it, and only for a nonzero event id.
        /// </summary>
        protected internal XmlDocument xDoc;

        /// <summary>
        /// Keys are field names and values are localized messages. Dictionary.Add throws on a key
        /// that is already present, which is why CheckEvent empties both dictionaries before it
        /// checks.
        /// </summary>
        protected internal Dictionary<string, string> dictOfWarnings;
        /// <summary>
        /// Save tests whether this dictionary is empty, so any entry here blocks saving.
        /// </summary>
        protected internal Dictionary<string, string> dictOfErrors;

        /// <summary>
        /// evendId of the object
        /// </summary>
        protected int eventId = 0;
        /// <summary>
        /// pig object that is need to be reffered the target pig
        /// </summary>
        protected Pig pig;
        /// <summary>
        /// sex of the pig
        /// </summary>
        protected string sex = "";
        /// <summary>
        /// identity of the target pig
        /// </summary>
        protected string identity;
        /// <summary>
        /// transponder of the target pig
        /// </summary>
        protected string transponder = "";
        /// <summary>
        /// date the event occured
        /// </summary>
        protected DateTime eventDate;
        /// <summary>
        /// operator of the event
        /// </summary>
        protected string _operator;
        /// <summary>
        /// event type id of the event
        /// </summary>
        private short eventType;
        /// <summary>
        /// condition score of the target pig
        /// </summary>
        private string conditionScore;
        /// <summary>
        /// barn where the target pig currently at
        /// </summary>
        private string barn;
        /// <summary>
        /// room of the barn where the target pig currently at
        /// </summary>
        private string room;
        /// <summary>
        /// pen of the room where the target pig currently at
        /// </summary>
        private string pen;
        /// <summary>
        /// dictionary contiaining custom fields
        /// </summary>
        private Dictionary<string,string> customFields = new Dictionary<string,string>();
        /// <summary>
        /// Last number put at the end of a new animal's key
        /// </summary>
        private static int keySequence = new Random().Next(99);

        /// <summary>
        /// default constructor for boBase. it initialises three collection objects
        /// </summary>
        public boBase()
        {
            // These collections must exist before Initialize and before the event-id constructor
            // calls Clear, because both of those use them.
            xmlFields = new StringBuilder();
            dictOfWarnings = new Dictionary<string, string>();
            dictOfErrors = new Dictionary<string, string>();
            
            // This is a virtual call made during construction. A subclass override runs before
            // that subclass's own constructor body, so it can only set simple fields such as
            // EventType and sex.
            this.Initialize();
        }

        /// <summary>
        /// parameterised constructor that takes an eventId as a parameter that is required to load an event
        /// </summary>
        /// <param name="eventId">eventId of the event needs to be loaded</param>
        public boBase(int eventId):this()
        {
            // The id is stored before Clear runs. Clear does not reset eventId, so the id survives
            // the clearing.
            this.eventId = eventId;

            // Clear resets EventDate to MinValue and the strings to empty, so fields that are
            // absent from the stored XML start blank.
            this.Clear();
            if (eventId != 0)
            {
                xDoc = new XmlDocument();
                // GetXMLEventFields returns the xml_event_fields column of the stored event, or an
                // empty string when no row matches the id.
                xmlFieldsActual = Pig.GetXMLEventFields(eventId);
                xDoc.LoadXml(xmlFieldsActual);
                // This is a virtual call, so a subclass reads its own fields here as well as the
                // common ones.
                this.LoadEventXml();
            }
        }

        /// <summary>
        /// Initilize the target pig object based on the sex property
        /// </summary>
        protected virtual void Initialize()
        {
            // Maps the one-letter sex code to a Pig type: S gives Sow, B gives Boar, A gives Semen
            // and G gives BoarGroup. Any other code, including the default empty string, leaves
            // pig null, and Save then saves through EventDB instead of a pig.
            switch (sex)
            {
                case "S":
                    pig = new Sow();
                    break;
                case "B":
                    pig = new Boar();
                    break;
                case "A":
                    pig = new Semen();
                    break;
                case "G":
                    pig = new BoarGroup();
                    break;
            }
        }

        /// <summary>
        /// dictionay of warnings
        /// </summary>
        public Dictionary<string, string> DictOfWarnings
        {
            get { return dictOfWarnings; }
        }

        /// <summary>
        /// dictionary of errors
        /// </summary>
        public Dictionary<string, string> DictOfErrors
        {
            get { return dictOfErrors; }
        }

        /// <summary>
        /// Pig object
        /// </summary>
        public Pig Pig
        {
            get { return pig; }
        }

        /// <summary>
        /// eventId of the event
        /// </summary>
        public int EventId
        {
            get { return eventId; }
        }

        /// <summary>
        /// sex of the target pig
        /// </summary>
        public string Sex
        {
            get { return sex; }
        }

        /// <summary>
        /// identity of the target pig
        /// </summary>
        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// transonder attached to the target pig
        /// </summary>
        public string Transponder
        {
            get { return transponder; }
            set { transponder = value; }
        }

        /// <summary>
        /// date of the event happened
        /// </summary>
        public DateTime EventDate
        {
            get { return eventDate; }
            set { eventDate = value; }
        }

        /// <summary>
        /// person who perform the event
        /// </summary>
        public string Supervisor
        {
            get
            {
                // An empty operator means none was entered or loaded, so the signed-on operator is
                // used. Save writes this getter's result, so a new event is always attributed to
                // someone.
                if (_operator == "")
                    return Operator.SignOnOperator;
                else
                    return _operator;
            }
            set { _operator = value; }
        }

        /// <summary>
        /// eventtypeid of the event
        /// </summary>
        public Int16 EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        /// <summary>
        /// condition score of the target pig
        /// </summary>
        public string ConditionScore
        {
            get { return conditionScore; }
            set { conditionScore = value; }
        }

        /// <summary>
        /// barn where the target pig currently at
        /// </summary>
        public string Barn
        {
            get { return barn; }
            set { barn = value; }
        }

        /// <summary>
        /// room where the target pig currently at
        /// </summary>
        public string Room
        {
            get { return room; }
            set { room = value; }
        }

        /// <summary>
        /// pen where the target pig currently at
        /// </summary>
        public string Pen
        {
            get { return pen; }
            set { pen = value; }
        }

        /// <summary>
        /// custom fields
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return customFields; }
        }

        /// <summary>
        /// appends data (attribute) to xml fields
        /// </summary>
        /// <param name="xmlField">xml column name</param>
        /// <param name="value">value to be fed in xml</param>
        public void AddXmlField(string xmlField, string value)
        {
            // Writes one element whose content has been escaped by changeFromSpecialCharacter. The
            // element name is written as given, so it must already be a valid XML name. For
            // example, AddXmlField("Barn", "B1") appends <Barn>B1</Barn>.
            xmlFields.Append("<");
            xmlFields.Append(xmlField);
            xmlFields.Append(">");
            xmlFields.Append(CommonLibrary.commonFunctions.changeFromSpecialCharacter(value));
            xmlFields.Append("</");
            xmlFields.Append(xmlField);
            xmlFields.Append(">");
        }

        /// <summary>
        /// a static function that returns appropriate boBase object depending on the event code
        /// </summary>
        /// <param name="eventCode"></param>
        /// <returns></returns>
        public static boBase GetBusinessObject(CommonLibrary.Enumerations.EventCode eventCode, int eventId)
        {
            // Maps an event code to its business object. Batch events (BatchGiltArrival,
            // BatchWeaning and the two batch treatments) are built without the id, so they never
            // load stored fields. DELETE_PAST_REMOVAL yields the same DeletePastEntries object as
            // DELETE_PAST_MATING. An unmatched code returns null.
            switch (eventCode)
            {
                case EventCode.GILT_ARRIVAL:
                    return new GiltArrival(eventId);
                case EventCode.BOAR_ARRIVAL:
                    return new BoarArrival(eventId);
                case EventCode.SOW_ARRIVAL:
                    return new SowArrival(eventId);
                case EventCode.BATCH_GILT_ARRIVAL:
                    return new BatchGiltArrival();
                case EventCode.GILT_RETAINED:
                    return new GiltRetained(eventId);
                case EventCode.GILT_AVAILABLE:
                    return new GiltMadeAvailable(eventId);
                case EventCode.HEAT_CHECK:
                    return new ObservedHeat(eventId);
                case EventCode.PREGNANCY_CHECK:
                    return new PregnancyCheck(eventId);
                case EventCode.FARROWING:
                    return new Farrowing(eventId);
                case EventCode.PART_WEANING:
                    return new PartWeaning(eventId);
                case EventCode.BATCH_WEANING:
                    return new BatchWeaning();
                case EventCode.FOSTERING:
                    return new Fostering(eventId);
                case EventCode.PIGLET_LOSS:
                    return new PigletDeath(eventId);
                case EventCode.PIGLET_DEFECT:
                    return new PigletDefect(eventId);
                case EventCode.BOAR_GROUP_CREATION:
                    return new BoarGroupCreation(eventId);
                case EventCode.BOAR_GROUP_JOIN:
                    return new BoarJoiningGroup(eventId);
                case EventCode.BOAR_GROUP_LEAVE:
                    return new BoarLeavingGroup(eventId);
                case EventCode.SEMEN_COLLECTION:
                    return new SemenCollection(eventId);
                case EventCode.BOAR_TREATMENT:
                    return new BoarTreatment(eventId);
                case EventCode.SOW_TREATMENT:
                    return new FemaleTreatment(eventId);
                case EventCode.PIGLET_TREATMENT:
                    return new PigletTreatment(eventId);
                case EventCode.BOAR_BATCH_TREATMENT:
                    return new BoarBatchTreatment();
                case EventCode.SOW_BATCH_TREATMENT:
                    return new FemaleBatchTreatment();
                case EventCode.BOAR_RETAG:
                    return new BoarRetag(eventId);
                case EventCode.SOW_RETAG:
                    return new FemaleRetag(eventId);
                case EventCode.BATCH_LOCATION_CHANGE:
                    return new FemaleLocToLocMovement(eventId);
                case EventCode.LITTER_NOTE:
                    return new LitterNote(eventId);
                case EventCode.SEMEN_DELIVERY:
                    return new SemenPurchase(eventId);
                case EventCode.TRANSPONDER:
                    return new Transponder(eventId);
                case EventCode.DELETE_PAST_MATING:
                    return new DeletePastEntries(eventId);
                case EventCode.DELETE_PAST_REMOVAL:
                    return new DeletePastEntries(eventId);
                case EventCode.SOW_DEATH:
                    return new FemaleDeath(eventId);
                case EventCode.BOAR_DEATH:
                    return new BoarDeath(eventId);
                case EventCode.SOW_SALE :
                    return new FemaleSale(eventId);
                case EventCode.BOAR_SALE :
                    return new BoarSale(eventId);
                case EventCode.SOW_TRANSFER:
                    return new FemaleTransfer(eventId);
                case EventCode.MATINGS:
                    return new MatingNaturalAI(eventId);
                case EventCode.ABORTION:
                    return new Abortion(eventId);
                case EventCode.COMPLETE_WEANING:
                    return new CompleteWeaning(eventId);
                case EventCode.NURSE_SOW:
                    return new NurseSowWeaning(eventId);
                case EventCode.BOAR_LOCATION_CHANGE:
                    return new BoarMovement(eventId);
                case EventCode.SOW_LOCATION_CHANGE:
                    return new FemaleMovement(eventId);
                case EventCode.BOAR_NOTE:
                    return new BoarNote(eventId);
                case EventCode.GENERAL_NOTE:
                    return new GeneralNote(eventId);
                case EventCode.SOW_NOTE:
                    return new FemaleNote(eventId);
                case EventCode.SOW_FLAG:
                    return new FemaleFlag(eventId);
                case EventCode.BOAR_FLAG:
                    return new BoarFlag(eventId);
                case EventCode.BOAR_BODY_CONDITION:
                    return new BoarBodyCondition(eventId);
                case EventCode.SOW_BODY_CONDITION:
                    return new FemaleBodyCondition(eventId);
                case EventCode.SOW_MARK_CULL:
                    return new FemaleMarkedCull(eventId);
                case EventCode.BOAR_MARK_CULL:
                    return new BoarMarkedCull(eventId);
                default:
                    return null;
            }
        }

        /// <summary>
        /// deletes an event from the database
        /// </summary>
        /// <returns>true if success</returns>
        public bool Delete()
        {
            // Deletion happens only when the pig's rules allow it; otherwise false is returned and
            // nothing is removed. pig must be set, which means sex was assigned during Initialize.
            if (pig.CanDeleteEvent(this.eventId))
                return pig.DeleteEvent(this.eventId);
            else
                return false;
        }
        
        /// <summary>
        /// prepares xmlfields from properties and saves event in xml
        /// </summary>
        public virtual void Save()
        {
            // All writing is skipped while errors remain, so a failed check leaves the stored
            // event untouched.
            if (this.dictOfErrors.Count == 0)
            {
                if (pig != null)
                {
                    // Applies only when the app is not running on the PC, the event is new (id 0),
                    // the pig has no key yet, and the event creates an animal or batch. In that
                    // case a key is generated: "N", then the current time as twelve yyMMddHHmmss
                    // digits, then a number from 0 to 98 that steps on from a random start, so
                    // animals entered in the same second (a batch) get different keys.
                    if ((!DataAccessLayer.Database.isPC) && (eventId == 0) && (pig.IdentityKey == "" && (this is ArrivalBase || this is SemenPurchase || this is BoarGroupCreation  || this is SemenCollection)))
                    {
                        keySequence = (keySequence + 1) % 99;
                        pig.IdentityKey = "N" + DateTime.Now.ToString("yyMMddHHmmss") + keySequence;
                    }
                    
                    // Semen collection events are saved without the Identity element.
                    if(!(this is SemenCollection))
                        AddXmlField("Identity", pig.IdentityKey);
                    // Events that create an animal or batch also store the visual id as VI.
                    // LoadEventXml reads VI back on the PC for these same types.
                    if (this is ArrivalBase || this is SemenPurchase || this is BoarGroupCreation)
                        AddXmlField("VI", pig.Identity);
                    AddXmlField("Transponder", transponder);
                    // Location is written as a nested chain: Room is written only when Barn is
                    // set, and Pen only when Room is set. A pen without a barn is therefore
                    // dropped.
                    if (barn != "")
                    {
                        AddXmlField("Barn", barn);
                        if (room != "") 
                        {
                            AddXmlField("Room", room);
                            if (pen != ""){
                                AddXmlField("Pen", pen);
                            }
                        }
                    }
                    if(conditionScore != "")
                        AddXmlField("ConditionScore", conditionScore);
                    if (this is IChangeIdentity && ((IChangeIdentity)this).NewIdentity != "")
                        AddXmlField("NewIdentity", ((IChangeIdentity)this).NewIdentity);
                }
                // The date is stored as yyyyMMdd, the same format that LoadEventXml parses with
                // ParseExact.
                AddXmlField("EventDate", eventDate.ToString("yyyyMMdd"));
                AddXmlField("Supervisor", Supervisor);
                // Custom fields with empty values are left out. On reload, GetXmlField returns an
                // empty string for them anyway.
                foreach (KeyValuePair<string, string> udf in customFields)
                {
                     if (udf.Value != "") AddXmlField(udf.Key, udf.Value);
                }
                // A subclass's Save appends its own fields before calling this method, so those
                // fields come first inside the E element.
                xmlFieldsToSend = "<E>" + xmlFields.ToString() + "</E>";
                if (pig != null)
                    pig.SaveEvent(this);
                else
                    EventDB.SaveEvent(this);
            }
        }

        /// <summary>
        /// parses xml and load property values
        /// </summary>
        public virtual void LoadEventXml()
        {
            string tmp;

            // On the PC, events that create an animal take their identity straight from the stored
            // VI element. Every other event except Fostering stores a key and resolves it to the
            // primary identity below.
            if (Database.isPC && (this is ArrivalBase || this is SemenPurchase || this is BoarGroupCreation))
            {
                GetXmlField("VI", out identity);
            }
            else if (! (this is Fostering))
            {
                GetXmlField("Identity", out tmp);
                if (tmp != "")
                {
                    // The table used for the lookup follows the pig type. If pig is null or the
                    // key is empty, identity keeps the empty value that Clear set.
                    if (this.Pig is Sow)
                        identity = PigDB.GetPrimaryIdentity(tmp, "HDR_SOWS");
                    else if (this.Pig is Semen)
                        identity = PigDB.GetPrimaryIdentity(tmp, "HDR_SEMEN_BATCHES");
                    else if (this.Pig is Boar)
                        identity = PigDB.GetPrimaryIdentity(tmp, "HDR_BOARS");
                    else if (this.Pig is BoarGroup)
                        identity = PigDB.GetPrimaryIdentity(tmp, "HDR_BOAR_GROUPS");
                }
            }

            GetXmlField("Transponder", out transponder);
            string evDate = "";
            GetXmlField("EventDate", out evDate);
            // The stored date uses the yyyyMMdd format written by Save.
            this.EventDate = DateTime.ParseExact(evDate, "yyyyMMdd", Language.provider);
            string _supervisor = "";
            GetXmlField("Supervisor", out _supervisor);
            // Assigning an empty stored supervisor makes the getter fall back to the signed-on
            // operator.
            Supervisor = _supervisor;
            string _barn = "";
            GetXmlField("Barn", out _barn);
            Barn = _barn;
            string _room = "";
            GetXmlField("Room", out _room);
            Room = _room;
            string _pen = "";
            GetXmlField("Pen", out _pen);
            Pen = _pen;
            string _cs = "";
            GetXmlField("ConditionScore", out _cs);
            ConditionScore = _cs;

            // Custom field keys come from the event's control definitions: only rows whose
            // data_item_key starts with "udf" are read. Each one gets its value from the XML, or
            // an empty string when the element is absent.
            DataSet dsCont = DynamicControls.GetEventControls((EventCode)eventType);
            //Load UDFs
            dsCont.Tables[0].DefaultView.RowFilter = "data_item_key like 'udf%'";
            string value = "";
            string newId;
            foreach (DataRowView drv in dsCont.Tables[0].DefaultView)
            {
                    GetXmlField(drv["data_item_key"].ToString(), out value);
                    // Add throws on a duplicate key. This works because Clear emptied customFields
                    // before the constructor's single load.
                    customFields.Add(drv["data_item_key"].ToString(), value);
            }
            if (this is IChangeIdentity)
            {
                GetXmlField("NewIdentity", out newId);
                ((IChangeIdentity)this).NewIdentity = newId;
            }
        }

        /// <summary>
        /// validates event
        /// </summary>
        public virtual void CheckEvent()
        {
            // Both dictionaries are emptied first, so the checks can use Add again when validation
            // is repeated.
            dictOfWarnings.Clear();
            dictOfErrors.Clear();
            // Pig-specific validation needs an identity and is skipped for the batch events and
            // general notes, which have no single target pig.
            if (Identity != "" &&  ( EventType != Convert.ToInt16(EventCode.BATCH_GILT_ARRIVAL) && EventType != Convert.ToInt16(EventCode.BATCH_WEANING) && EventType != Convert.ToInt16(EventCode.SOW_BATCH_TREATMENT) && EventType != Convert.ToInt16(EventCode.GENERAL_NOTE) && EventType != Convert.ToInt16(EventCode.BOAR_BATCH_TREATMENT)))
            {
                // A sow receives the new event's date before its identity is set.
                if(pig is Sow) ((Sow)pig).DtNewEvent = this.EventDate;
                // Setting the identity makes the pig reread its header and events from the
                // database before CheckValid inspects them.
                pig.Identity = Identity;
                if (EventType == 270) ((Sow)pig).GetServiceDetails();
                pig.CheckValid(this);
            }

            //General warning and error checking...
            if (EventDate == DateTime.MinValue && EventType != Convert.ToInt16(EventCode.BATCH_LOCATION_CHANGE))
                dictOfErrors.Add("EventDate", Language.GetString("EventDateBlank"));
            else if (((EventType == Convert.ToInt16(EventCode.PART_WEANING)) || (EventType == Convert.ToInt16(EventCode.COMPLETE_WEANING)) || (EventType == Convert.ToInt16(EventCode.BATCH_WEANING)) || (EventType == Convert.ToInt16(EventCode.NURSE_SOW)) || (EventType == Convert.ToInt16(EventCode.SOW_TRANSFER)) || (EventType == Convert.ToInt16(EventCode.SOW_SALE))))
            {
                // Weaning, transfer and sale events may be dated up to one day ahead; every other
                // event may not be dated after today. For example, if today is day D, a weaning
                // dated D+1 passes and one dated D+2 fails, while a pregnancy check dated D+1
                // fails.
                if (EventDate > DateTime.Today.AddDays(1))
                    dictOfErrors.Add("EventDate", Language.GetString("CanGoPastOneDay"));
            }
            else if (EventDate > DateTime.Today)
                dictOfErrors.Add("EventDate", Language.GetString("FutureEvent"));
           
            // Only a new arrival with a non-empty transponder is checked. The duplicate test comes
            // first, so a transponder that is both duplicated and too short reports only the
            // duplicate.
            if (eventId == 0 && this is ArrivalBase && ((ArrivalBase)this).Transponder != null && ((ArrivalBase)this).Transponder != "")
            {
                if (Pig.CheckTransponderExist(((ArrivalBase)this).Transponder))
                    dictOfErrors.Add("Transponder", Language.GetString("RFIDExist"));
                else if (((ArrivalBase)this).Transponder.Length != 15)
                    dictOfErrors.Add("Transponder", Language.GetString("TransponderMust15DigitLong"));
            }
            if (this is IChangeIdentity && ((IChangeIdentity)this).NewIdentity != "")
            {
                // A sow's new identity is checked only against other sows. Any other pig's new
                // identity is checked against semen, boars and boar groups in turn, and the first
                // clash found is reported. A match on the pig's own key is not a clash.
                if (this.pig is Sow)
                {
                    Pig p = new Sow(((IChangeIdentity)this).NewIdentity);
                    if (p.Exists() && p.IdentityKey != pig.IdentityKey)
                        dictOfErrors.Add("New Identity", Language.GetString("SowNewIDExist"));
                }
                else
                {
                    Pig p = new Semen(((IChangeIdentity)this).NewIdentity);
                    if (p.Exists() && p.IdentityKey != pig.IdentityKey)
                        dictOfErrors.Add("New Identity", Language.GetString("SemenNewIDExist"));
                    else
                    {
                        p = new Boar(((IChangeIdentity)this).NewIdentity);
                        if (p.Exists() && p.IdentityKey != pig.IdentityKey)
                            dictOfErrors.Add("New Identity", Language.GetString("BoarNewIDExist"));
                        else
                        {
                            p = new BoarGroup(((IChangeIdentity)this).NewIdentity);
                            if (p.Exists() && p.IdentityKey != pig.IdentityKey)
                                dictOfErrors.Add("New Identity", Language.GetString("BGNewIDExist"));
                        }
                    }
                }
            }

            // For weaning, piglet death, fostering and piglet defect events, the piglets still
            // remaining are calculated once the pig has an identity. The cast assumes the pig is a
            // Sow.
            if ((EventType == Convert.ToInt16(EventCode.PART_WEANING) || EventType == Convert.ToInt16(EventCode.COMPLETE_WEANING)
                || EventType == Convert.ToInt16(EventCode.NURSE_SOW) || EventType == Convert.ToInt16(EventCode.PIGLET_LOSS) || EventType == Convert.ToInt16(EventCode.FOSTERING) || EventType == Convert.ToInt16(EventCode.PIGLET_DEFECT))
                && pig.Identity != null && pig.Identity != "")
            {
                ((Sow)pig).GetPigletsRemaining();
            }
            
        }

        /// <summary>
        /// clears all propertyvalues
        /// </summary>
        public virtual void Clear()
        {
            // Resets everything Save writes, so a reused object does not carry old values into the
            // next event. eventId, EventType and the pig object are left as they are.
            _operator = "";
            transponder = "";
            this.Identity = "";
            // MinValue is the marker that CheckEvent reports as a blank event date.
            this.EventDate = DateTime.MinValue;
            
            conditionScore = "";
            barn = "";
            room = "";
            pen = "";
            customFields.Clear();
            if (this is IChangeIdentity)
                ((IChangeIdentity)this).NewIdentity = "";
            // Discards any elements already appended, so the next Save starts from an empty
            // payload.
            this.xmlFields.Length = 0;
        }

        private bool GetDateTypeField(string xmlField)
        {
            // These four fields are stored as yyyyMMdd, and GetXmlField converts them to the
            // farm's display format.
            if (xmlField == "DateLastServed" || xmlField == "DateLastWeaned" || xmlField == "DateOfBirth" || xmlField == "ExpiryDate") 
                return true;
            return false;
        }

        /// <summary>
        /// parses xml and return corresponding attribute value
        /// </summary>
        /// <param name="xmlField">xml attribute name</param>
        public void GetXmlField(string xmlField, out string propValue)
        {
            // Takes the first element with this tag name anywhere in the document. An absent
            // element yields an empty string rather than an error.
            XmlNodeList xNodeList = xDoc.GetElementsByTagName(xmlField);
            if (xNodeList[0] != null)
            {
                string val = xNodeList[0].InnerText;
                if (GetDateTypeField(xmlField))
                {
                    if (val != "")
                        propValue = Farm.DateToStr(DateTime.ParseExact(val, "yyyyMMdd", Language.provider));
                    else
                        propValue = val;
                }
                else
                    propValue = val;
            }
            else
                propValue = "";
            // Undoes the escaping that AddXmlField applied, so the value read back matches the
            // value that was saved.
            propValue = CommonLibrary.commonFunctions.changeBackToSpecialCharacter(propValue);
        }
	}
}
