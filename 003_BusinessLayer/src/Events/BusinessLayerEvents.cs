/*
 * Validates and saves batch treatments that give one treatment to many sows or boars at once. It
 * also defines single-animal events for abortion, marked cull and body condition. A batch object
 * takes a comma-separated identity list. CheckEvent counts the identities, flags repeats, requires
 * a non-zero dose and asks each animal whether a treatment is valid for it, gathering the failing
 * identities into error messages. Save then fills one per-animal treatment event for each identity
 * and saves it. The single-animal events set their event type and sex in Initialize, write extra
 * values as XML fields before the base save and read them back before the base load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;
using DataAccessLayer;
using BusinessLayer;
using BusinessLayer.Pigs;

namespace BusinessLayer.Events
{
    /// <summary>
    /// Batch treatment for sows: the same condition, drug, dose, route, weight, cost, condition
    /// score and location are applied to every identity in PigletIDs.
    /// </summary>
    public class FemaleBatchTreatment : boBase
    {
        /// <summary>
        /// Comma-separated sow identities as entered. CheckEvent rewrites this field with a leading
        /// and trailing comma, which leaves empty first and last entries that Save skips.
        /// </summary>
        private string femaleIdentities;
        private string conditionTreated;
        private string drug;
        private string doses;
        private string adminRoute;
        private string weight;
        private string cost;
        /// <summary>
        /// Emptied at the start of every Save.
        /// </summary>
        private List<string> listOfFailedIDs;

        public List<string> ListOfFailedIDs
        {
            get { return listOfFailedIDs; }
        }

        /// <summary>
        /// Gets or sets the comma-separated sow identity list that CheckEvent and Save split on
        /// commas.
        /// </summary>
        public string PigletIDs
        {
            get { return femaleIdentities; }
            set { femaleIdentities = value; }
        }

        public string ConditionTreated
        {
            get { return conditionTreated; }
            set { conditionTreated = value; }
        }

        public string Treatment
        {
            get { return drug; }
            set { drug = value; }
        }

        public string Quantity
        {
            get { return doses; }
            set { doses = value; }
        }

        public string AdminRoute
        {
            get { return adminRoute; }
            set { adminRoute = value; }
        }

        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public string Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public FemaleBatchTreatment()
        {
            this.listOfFailedIDs = new List<string>();
        }
        protected override void Initialize()
        {
            // Sex "S" ties the event to sows; both values are set before base.Initialize() is
            // called.
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_BATCH_TREATMENT);
            this.sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            // Base checks run first, so their errors sit in the same dictOfErrors as the batch
            // checks below.
            base.CheckEvent();

            // One treatment object is reused for every identity, only as the event handed to
            // Sow.CheckValid.
            FemaleTreatment treatment = new FemaleTreatment(0);
            // Wrapping the list in commas lets every identity, first and last included, be matched
            // as ",ID,", so 12 is never found inside 123.
            string delimitedFemaleIDs = ("," + this.femaleIdentities + ",");
            string[] arrayFemalIDs = this.femaleIdentities.Split(',');
            string warningMsg = "";
            string errorMsg1 = "";
            string errorMsg3 = "";
            int femalesCount = 0;
            bool hasFemalesToSave = true;
            int nextIndexOf;
            // The field itself is wrapped too, so Save later sees empty entries at both ends of
            // the split.
            this.femaleIdentities = "," + this.femaleIdentities + ",";

            foreach (string femaleID in arrayFemalIDs)
            {
                if (femaleID != "")
                {
                    femalesCount++;
                    // The second search starts just past the first match, at its trailing comma,
                    // so it can only find a later repeat. For "A1,B2,A1" the list is ",A1,B2,A1,":
                    // the first match is at 0, the search from 3 finds ",A1," at 6, and A1 is
                    // flagged. Each occurrence runs the same search, so a repeat is listed once
                    // per occurrence ("A1,A1").
                    nextIndexOf = delimitedFemaleIDs.IndexOf("," + femaleID + "," , delimitedFemaleIDs.IndexOf("," + femaleID + ",") + 1 + femaleID.Length);
                    if (nextIndexOf >= 0)
                    {
                        errorMsg3 = errorMsg3 + "," + femaleID;
                        hasFemalesToSave = false;
                    } 
                }
            }

            double parsedDoses;
            if (doses == "" || !double.TryParse(doses, out parsedDoses) || parsedDoses == 0)
                this.dictOfErrors.Add("Doses", Language.GetString("DrugQuantity"));
            else
            {
                foreach (string femaleID in arrayFemalIDs)
                {
                    // Whitespace-only entries are skipped here, although the counting loop above
                    // counts them.
                    if (femaleID.Trim() == "") continue;
                    // The probe is shared, so errors and warnings from the previous sow are
                    // cleared before this one is checked.
                    treatment.dictOfErrors.Clear();
                    treatment.dictOfWarnings.Clear();
                    treatment.Identity = femaleID;
                    treatment.EventDate = this.eventDate;

                    Pigs.Sow sow = new BusinessLayer.Pigs.Sow(femaleID);
                    // Identities with no sow record are collected for the IdentityNotExist
                    // message.
                    if (! sow.Exists())
                    {
                        warningMsg = warningMsg + femaleID + ",";
                        hasFemalesToSave = false;
                    }
                    else
                    {
                        sow.CheckValid(treatment);
                        // Only an error under the key "Event" marks a sow as not active in the
                        // herd; other keys that CheckValid adds are not reported here.
                        if (treatment.dictOfErrors.ContainsKey("Event"))
                            errorMsg1 = errorMsg1 + femaleID + ",";
                        hasFemalesToSave = false;
                    }

                }
                // The leading or trailing commas are trimmed, so each message ends in a list such
                // as "A1,B2".
                warningMsg = warningMsg.Trim(',');
                errorMsg1 = errorMsg1.Trim(',');
                errorMsg3 = errorMsg3.Trim(',');

                if (!hasFemalesToSave)
                {
                    // Each of the three lists becomes its own error, and only when it is not
                    // empty.
                    if (errorMsg3 != "")
                        this.dictOfErrors.Add("SpcifiedMulti", Language.GetString("IdSpecMultiTimes") + errorMsg3);

                    if (warningMsg != "")
                        this.dictOfErrors.Add("identityNotExist", Language.GetString("IdentityNotExist") + warningMsg);

                    if (errorMsg1 != "")
                        this.dictOfErrors.Add("notActiveInHerd", Language.GetString("NotActiveInHerd") + errorMsg1);
                }
            }
            // The count is added as a warning whether or not any error was found.
            this.dictOfWarnings.Add("FemalesCount", femalesCount + Language.GetString("females") + Language.GetString("EnteredForBatchTreatment"));
        }

        //start clear 
        public override void Clear()
        {
            // Only the dose and detail fields are reset. The identity list, condition treated and
            // drug are this class's own fields and are kept, so they carry over to the next batch.
            this.doses = "";
            this.adminRoute = "";
            this.weight = "";
            this.cost = "";
            base.Clear();
        }
        //end clear
        //start save
        public override void Save()
        {
            this.listOfFailedIDs.Clear();
            // One treatment object is filled, saved and cleared for each identity, so every sow
            // gets its own saved event with the shared details.
            FemaleTreatment treatment = new FemaleTreatment(0);
            string[] arrayFemalIDs = this.femaleIdentities.Split(',');

            foreach (string femaleID in arrayFemalIDs)
            {
                // Skips the empty entries left by the commas that CheckEvent added, and any gaps
                // between commas.
                if (femaleID.Trim() == "") continue;
                treatment.Identity = femaleID;
                // The event's Identity and its Pig's Identity are both set to the same sow.
                treatment.Pig.Identity = femaleID;
                treatment.EventDate = this.eventDate;
                treatment.ConditionTreated = this.conditionTreated;
                treatment.Treatment = this.drug;
                treatment.Quantity = this.doses;
                treatment.AdminRoute = this.adminRoute;
                treatment.Weight = this.weight;
                // Batch treatments always record BrokenNeedle as "No".
                treatment.BrokenNeedle = "No";
                treatment.Cost = this.cost;
                // The condition score and barn, room and pen come from this batch object, so every
                // sow gets the same values.
                treatment.ConditionScore = this.ConditionScore;
                treatment.Barn = this.Barn;
                treatment.Room = this.Room;
                treatment.Pen = this.Pen;
                treatment.Save();
                // Clearing after each save stops any value left by this sow from carrying into the
                // next.
                treatment.Clear();
            }
        }
    }

    /// <summary>
    /// Batch treatment for boars. It follows FemaleBatchTreatment step for step but checks Boar
    /// records, uses sex "B" and builds BoarTreatment events.
    /// </summary>
    public class BoarBatchTreatment : boBase
    {
        //variables section
        private string boarIdentities;
        /// <summary>
        /// As with the identity list, these fields are private to this class, so Clear and
        /// base.Clear leave them untouched.
        /// </summary>
        private string conditionTreated;
        private string drug;
        private string doses;
        private string adminRoute;
        private string weight;
        private string cost;
        private List<string> listOfFailedIDs;

        public List<string> ListOfFailedIDs
        {
            get { return listOfFailedIDs; }
        }
        //end variables section

        //start properties section
        public string PigletIDs
        {
            get { return boarIdentities; }
            set { boarIdentities = value; }
        }

        public string ConditionTreated
        {
            get { return conditionTreated; }
            set { conditionTreated = value; }
        }

        public string Treatment
        {
            get { return drug; }
            set { drug = value; }
        }

        public string Quantity
        {
            get { return doses; }
            set { doses = value; }
        }

        public string AdminRoute
        {
            get { return adminRoute; }
            set { adminRoute = value; }
        }

        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public string Cost
        {
            get { return cost; }
            set { cost = value; }
        }
        //end properties section

        public BoarBatchTreatment()
        {
            this.listOfFailedIDs = new List<string>();
        }
        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.BOAR_BATCH_TREATMENT);
            this.sex = "B";
            base.Initialize();
        }
        //start Clear func
        public override void Clear()
        {
            this.doses = "";
            this.adminRoute = "";
            this.weight = "";
            this.cost = "";
            base.Clear();
        }
        //end Clear func

        public override void CheckEvent()
        {
            base.CheckEvent();

            BoarTreatment treatment = new BoarTreatment(0);
            // The comma-wrapped copy is used for the same ",ID," repeat search as the sow batch.
            string delimitedBoarIDs = ("," + this.boarIdentities + ",");
            string[] arrayBoarIDs = this.boarIdentities.Split(',');
            string warningMsg = "";
            string errorMsg1 = "";
            string errorMsg3 = "";
            int boarsCount = 0;
            bool hasBoarsToSave = true;
            int nextIndexOf;
            // After CheckEvent the stored list also carries the outer commas, whose empty entries
            // Save skips.
            this.boarIdentities = "," + this.boarIdentities + ",";
            foreach (string boarID in arrayBoarIDs)
            {
                if (boarID != "")
                {
                    boarsCount++;
                    // The search starts past the first match, so it finds only a later repeat of
                    // the same boar.
                    nextIndexOf = delimitedBoarIDs.IndexOf("," + boarID + ",", delimitedBoarIDs.IndexOf("," + boarID + ",") + 1 + boarID.Length);
                    if (nextIndexOf >= 0)
                    {
                        errorMsg3 = errorMsg3 + "," + boarID;
                        hasBoarsToSave = false;
                    }
                }
            }

            double parsedDoses;
            if (doses == "" || !double.TryParse(doses, out parsedDoses) || parsedDoses == 0)
                this.dictOfErrors.Add("Doses", Language.GetString("DrugQuantity"));
            else
            {
                foreach (string boarID in arrayBoarIDs)
                {
                    if (boarID.Trim() == "") continue;
                    // The shared probe is cleared so that one boar's errors do not carry over to
                    // the next.
                    treatment.dictOfErrors.Clear();
                    treatment.dictOfWarnings.Clear();
                    treatment.Identity = boarID;
                    treatment.EventDate = this.eventDate;
                    Pigs.Boar boar = new BusinessLayer.Pigs.Boar(boarID);

                    if (!boar.Exists())
                    {
                        warningMsg = warningMsg + boarID + ",";
                        hasBoarsToSave = false;
                    }
                    else
                    {
                        boar.CheckValid(treatment);
                        // Here the not-in-herd error key is "MaleNotInHerd", where the sow check
                        // uses "Event".
                        if (treatment.dictOfErrors.ContainsKey("MaleNotInHerd"))
                            errorMsg1 = errorMsg1 + boarID + ",";

                        hasBoarsToSave = false;
                    }
                }             
                warningMsg = warningMsg.Trim(',');
                errorMsg1 = errorMsg1.Trim(',');
                errorMsg3 = errorMsg3.Trim(',');

                if (!hasBoarsToSave)
                {
                    if (errorMsg3 != "")
                        this.dictOfErrors.Add("SpcifiedMulti", Language.GetString("IdSpecMultiTimes") + errorMsg3);

                    if (warningMsg != "")
                        this.dictOfErrors.Add("identityNotExist", Language.GetString("IdentityNotExist") + warningMsg);

                    if (errorMsg1 != "")
                        this.dictOfErrors.Add("notActiveInHerd", Language.GetString("NotActiveInHerd") + errorMsg1);
                }
            }
            // The count warning uses the key "Boars" and puts a space between the number and the
            // text.
            this.dictOfWarnings.Add("Boars", boarsCount + " " + Language.GetString("boars") + Language.GetString("EnteredForBatchTreatment"));

        }
        //start save
        public override void Save()
        {
            this.listOfFailedIDs.Clear();
            BoarTreatment treatment = new BoarTreatment(0);
            string[] arrayBoarIDs = this.boarIdentities.Split(',');

            foreach (string boarID in arrayBoarIDs)
            {
                // Skips the empty entries from the added outer commas.
                if (boarID.Trim() == "") continue;
                treatment.Identity = boarID;
                treatment.Pig.Identity = boarID;
                treatment.EventDate = this.eventDate;
                treatment.ConditionTreated = this.conditionTreated;
                treatment.Treatment = this.drug;
                treatment.Quantity = this.doses;
                treatment.AdminRoute = this.adminRoute;
                treatment.Weight = this.weight;
                treatment.Cost = this.cost;
                // BrokenNeedle is always "No" for batch treatments.
                treatment.BrokenNeedle = "No";
                treatment.ConditionScore = this.ConditionScore;
                treatment.Barn = this.Barn;
                treatment.Room = this.Room;
                treatment.Pen = this.Pen;
                treatment.Save();
                // Cleared after each save so the next boar starts from empty event fields.
                treatment.Clear();
            }
        }
        //end save
    }

    /// <summary>
    /// Abortion event for a sow that adds one value, Induced, stored as an XML field.
    /// </summary>
    public class Abortion : boBase
    {

        private string induced;

        public string Induced
        {
            get { return induced; }
            set { induced = value; }
        }

        public Abortion(int eventId)
            : base(eventId)
        { }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.ABORTION);
            this.sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            // Clearing sets Induced to "No", not to empty, so a newly cleared event saves an
            // explicit "No".
            induced = "No";
            base.Clear();
        }

        public override void Save()
        {
            // An empty Induced is left out of the XML. The field is added before base.Save() is
            // called.
            if (induced != "")
                AddXmlField("Induced", induced);
            base.Save();
        }

        public override void LoadEventXml()
        {
            // Induced is read from the stored XML before the base load runs.
            GetXmlField("Induced", out induced);
            base.LoadEventXml();
        }
    }

    /// <summary>
    /// Cull mark for a sow. It has no fields of its own: every override only calls boBase, and the
    /// event type and sex set in Initialize are all that set it apart.
    /// </summary>
    public class FemaleMarkedCull : boBase
    {
        public FemaleMarkedCull(int eventId)
            : base(eventId)
        { }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_MARK_CULL);
            this.sex = "S";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        public override void Clear()
        {
            base.Clear();
        }

        public override void Save()
        {
            base.Save();
        }

        public override void LoadEventXml()
        {
            base.LoadEventXml();
        }
 
    }

    /// <summary>
    /// Body condition record for a sow: lesion score, weight and backfat as strings, checked
    /// together with the base ConditionScore.
    /// </summary>
    public class FemaleBodyCondition : boBase
    {
        private string lesionScore;
        private string weight;
        private string backfat;

        public string LesionScore
        {
            get { return lesionScore; }
            set { lesionScore = value; }
        }

        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public string Backfat
        {
            get { return backfat; }
            set { backfat = value; }
        }

        public FemaleBodyCondition(int eventId)
            : base(eventId)
        { }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.SOW_BODY_CONDITION);
            this.sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            // All three measurements reset to empty, which Save treats as "not recorded".
            lesionScore = "";
            weight = "";
            backfat = "";
            base.Clear();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            // At least one of the four measurements must be given. If all are empty strings, a
            // single "Value Required" error is added.
            if (ConditionScore == "" && LesionScore == "" && Weight == "" && Backfat == "")
                dictOfErrors.Add("Value Required", CommonLibrary.Language.GetString("ProvideValue"));
        }

        public override void Save()
        {
            // Only non-empty values are written, so a saved record can hold any subset of the
            // three.
            if (lesionScore != "")
                AddXmlField("LesionScore", lesionScore);
            if (weight != "")
                AddXmlField("Weight", weight);
            if (backfat != "")
                AddXmlField("Backfat", backfat);
            base.Save();
        }

        public override void LoadEventXml()
        {
            // Reads the three values back before the base load.
            GetXmlField("LesionScore", out lesionScore);
            GetXmlField("Weight", out weight);
            GetXmlField("Backfat", out backfat);
            base.LoadEventXml();
        }
    }
}
