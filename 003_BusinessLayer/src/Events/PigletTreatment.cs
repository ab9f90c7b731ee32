/*
 * Records one drug treatment given to a number of piglets. Optionally it also records their
 * comma-separated identities, the condition, drug, quantity, route, broken-needle note, weight and
 * cost. CheckEvent requires a piglet count above zero and a non-zero quantity. When identities are
 * given, their count must match the piglet count. Save writes every non-empty value to the event
 * XML under short or renamed keys, and LoadEventXml must read the same keys back.
 */
using System;

using BusinessLayer.Pigs;
using DataAccessLayer;
using CommonLibrary;
using static CommonLibrary.Enumerations;

/**********************************************************************************************   
   
  IMPORTANT:  Please see Comments on boBase Calls specific to piglet .cs files

************************************************************************************************/

namespace BusinessLayer.Events
{
    public class PigletTreatment : boBase
    {
        /// <summary>
        /// The count is a string. Clear sets it to "0" rather than "" so that a cleared event fails
        /// the count check.
        /// </summary>
        private string piglets;
        private string pigletIdentities;
        private string conditionTreated;
        private string treatment;
        private string quantity;
        private string adminRoute;
        private string brokenNeedle;
        private string weight;
        private string cost;

        public string Piglets 
        {
            get { return piglets; }
            set { piglets = value; }
        }

        public string PigletIdentities 
        {
            get { return pigletIdentities; }
            set { pigletIdentities = value; }
        }

        public string ConditionTreated 
        {
            get { return conditionTreated; }
            set { conditionTreated = value; }
        }

        public string Treatment
        {
            get { return treatment; }
            set { treatment = value; }
        }

        public string Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public string AdminRoute
        {
            get { return adminRoute; }
            set { adminRoute = value; }
        }

        public string BrokenNeedle
        {
            get { return brokenNeedle; }
            set { brokenNeedle = value; }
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

        // constructor
        public PigletTreatment(int eventId)
            : base(eventId)
        { }

        protected override void Initialize()
        {
            // EventList maps the PT code to the localized "PigletTreatment" label.
            base.EventType = Convert.ToInt16(EventCode.PIGLET_TREATMENT);
            base.sex = "S";
            base.Initialize();
        }

        public override void Clear()
        {
            // "0" here means no piglets entered. CheckEvent treats "0" and "" alike as an error.
            piglets = "0";
            quantity = "";
            adminRoute = "";
            weight = "";
            cost = "";
            pigletIdentities = "";
            base.Clear();
        }

        //=================================================================================================
        // Check Event : Scrutinise Event.  May Generate Error or Warning Messages as Required
        // Called Automatically prior to Save()
        //=================================================================================================
        public override void CheckEvent()
        {
            base.CheckEvent();

            // A count of "00" or " 1" is not caught by this text comparison. Only the exact
            // strings "" and "0" are rejected here.
            if (piglets == "" || piglets == "0") DictOfErrors.Add("Piglets", Language.GetString("PigletShdBeGrZero"));

            double doses;
            if (quantity == "" || !double.TryParse(quantity, out doses) || doses == 0) dictOfErrors.Add("Doses", Language.GetString("DrugQuantity"));

            // Counts identities by splitting on commas. For example, piglets "3" with "A1,A2,A3"
            // gives 3 parts and passes, while "A1,A2" gives 2 and adds the error. Convert.ToByte
            // limits the count to 0–255 and throws an OverflowException above that.
            if (pigletIdentities != "" && piglets != "" && Convert.ToByte(piglets) != pigletIdentities.Split(',').Length)
                    DictOfErrors.Add("Piglets Identities", Language.GetString("PigletNtMatchTatoo"));
        }

        /// <summary>
        /// Performs Saving of values to the database 
        /// Must know how to Create the XML representation of itself
        /// Call CheckEvent() prior to Save.
        /// </summary>
        public override void Save()
        {
            // The XML keys differ from the property names: piglets is stored as "PG", treatment as
            // "Drug" and quantity as "Doses". LoadEventXml depends on these exact keys.
            if (piglets != "") AddXmlField("PG", piglets);
            if (pigletIdentities != "") AddXmlField("PigletIdentities", pigletIdentities);
            if (conditionTreated != "") AddXmlField("ConditionTreated", conditionTreated);
            if (treatment != "") AddXmlField("Drug", treatment);
            if (quantity != "") AddXmlField("Doses", quantity);
            if (adminRoute != "") AddXmlField("AdminRoute", adminRoute);
            if (brokenNeedle != "") AddXmlField("BrokenNeedle", brokenNeedle);
            if (weight != "") AddXmlField("Weight", weight);
            if (cost != "") AddXmlField("Cost", cost);
            base.Save();
        }

        //=================================================================================================
        // Load Event XML 
        //=================================================================================================
        public override void LoadEventXml()
        {
            // Restores each field from the keys written in Save before the base reloads its own
            // values.
            GetXmlField("PG", out piglets);
            GetXmlField("PigletIdentities", out pigletIdentities);
            GetXmlField("ConditionTreated", out conditionTreated);
            GetXmlField("Drug", out treatment);
            GetXmlField("Doses", out quantity);
            GetXmlField("AdminRoute", out adminRoute);
            GetXmlField("BrokenNeedle", out brokenNeedle);
            GetXmlField("Weight", out weight);
            GetXmlField("Cost", out cost);
            base.LoadEventXml();
        }
  }
}
