/*
 * Records a change of a pig's transponder value. CheckEvent validates the existing and new values
 * against the stored pig, Save stores both in the event's XML fields, and LoadEventXml reads them
 * back. BoarDB.SaveEvent writes NewIdentity into a boar's transponder column.
 */
using CommonLibrary;

namespace BusinessLayer.Events
{
    /// <summary>
    /// Event recording the change of a pig's transponder
    /// </summary>
    public class Transponder : boBase
    {
        private string newIdentity;
        private string existingIdentity;

        #region Properties

        public string NewIdentity
        {
            get { return this.newIdentity; }
            set { this.newIdentity = value; }
        }

        public string ExistingIdentity
        {
            get { return this.existingIdentity; }
            set { this.existingIdentity = value; }
        }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public Transponder(int eventId): base(eventId)
        {
        }

        protected override void Initialize()
        {
            this.EventType = System.Convert.ToInt16(Enumerations.EventCode.TRANSPONDER);
            // Sex defaults to S here; Save replaces it with S or B according to the loaded pig's
            // type.
            this.sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            this.newIdentity = "";
            this.existingIdentity = "";
            base.Clear();
        }

        /// <summary>
        /// Checks the event
        /// </summary>
        public override void CheckEvent()
        {
            this.dictOfWarnings.Clear();
            this.dictOfErrors.Clear();

            // Both values blank is the only case that skips the pig lookup. A blank existing value
            // on its own is accepted when the pig has no transponder.
            if (this.existingIdentity == "" && this.newIdentity == "")
            {
                this.dictOfErrors.Add("Transponder", Language.GetString("TransponderBlank"));
            }
            else
            {
                this.pig = Pigs.Pig.GetPigByIdentity(this.identity);
                if (this.pig == null)
                {
                    this.dictOfErrors.Add("Identity", Language.GetString("IdentiyNotExist"));
                }
                else
                {
                    base.CheckEvent();

                    // The existing value must equal the pig's stored transponder exactly.
                    if (this.pig.transponder != this.existingIdentity)
                        this.dictOfErrors.Add("Exit. Identity", Language.GetString("CurrTransponderNtExist"));

                    // The new value needs at least 15 characters and must not already belong to
                    // any pig; an empty value fails the length rule first.
                    if (this.newIdentity.Length < 15)
                        this.dictOfErrors.Add("New Identity", Language.GetString("NewTransponderMust15DigitLong"));
                    else if (this.newIdentity != "" && Pigs.Pig.CheckTransponderExist(this.newIdentity))
                        this.dictOfErrors.Add("New Identity", Language.GetString("NewTransponderIDExist"));
                }
            }
        }

        public override void Save()
        {
            // The pig is looked up again if CheckEvent has not run, so Save also works on an
            // unchecked event.
            if (this.pig == null)
                this.pig = Pigs.Pig.GetPigByIdentity(this.identity);
            if (this.pig is Pigs.Sow)
                this.sex = "S";
            else if (this.pig is Pigs.Boar)
                this.sex = "B";

            this.AddXmlField("ExistingIdentity", this.existingIdentity);
            this.AddXmlField("NewIdentity", this.newIdentity);
            base.Save();
        }

        public override void LoadEventXml()
        {
            // The field names match those written by Save, so a saved event reloads both values.
            this.GetXmlField("NewIdentity", out this.newIdentity);
            this.GetXmlField("ExistingIdentity", out this.existingIdentity);
            base.LoadEventXml();
        }
    }
}
