/*
 * Represents a boar treatment event as seven string fields and maps them onto the event's XML
 * fields held by boBase. Initialize stamps the event type and sex B before the base setup runs,
 * and CheckEvent adds a dose check to the base checks. Save writes only the non-empty fields
 * before base.Save stores the event. LoadEventXml reads every field back before the base load.
 */
using  System;
using  System.Text;
using  System.Data;
using CommonLibrary;
using DataAccessLayer;
using BusinessLayer.Events;

namespace BusinessLayer.Events
{
    public class BoarTreatment : boBase
    {
        string conditionTreated;
        string treatment;
        string quantity;
        string adminRoute;
        string brokenNeedle;
        string weight;
        string cost;


        public string ConditionTreated
        {
            set { conditionTreated = value; }
            get { return conditionTreated; }
        }

        public string Treatment
        {
            set { treatment = value; }
            get { return treatment; }
        }

        public string Quantity
        {
            set { quantity = value; }
            get { return quantity; }
        }

        public string AdminRoute
        {
            set { adminRoute = value; }
            get { return adminRoute; }
        }

        public string BrokenNeedle
        {
            set { brokenNeedle = value; }
            get { return brokenNeedle; }
        }

        public string Weight
        {
            set { weight = value; }
            get { return weight; }
        }

        public string Cost
        {
            set { cost = value; }
            get { return cost; }
        }

        public BoarTreatment(int eventId)
            : base(eventId)
        {
        }

        protected override void Initialize()
        {
            EventType = Convert.ToInt16(Enumerations.EventCode.BOAR_TREATMENT);
            sex = "B";
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            double doses;
            if (quantity == "" || !double.TryParse(quantity, out doses) || doses == 0)
                dictOfErrors.Add("Doses", Language.GetString("DrugQuantity"));
        }

        /// <summary>
        /// Only these four fields are emptied; conditionTreated, treatment and brokenNeedle keep
        /// their values after Clear.
        /// </summary>
        public override void Clear()
        {
            quantity = "";
            adminRoute = "";
            weight = "";
            cost = "";
            base.Clear();
        }

        /// <summary>
        /// Two fields use XML names that differ from their properties: Drug for Treatment and Doses
        /// for Quantity. LoadEventXml uses the same names, so both sides must change together for a
        /// saved event to stay readable.
        /// </summary>
        public override void Save()
        {
            if (conditionTreated != "")
                AddXmlField("ConditionTreated", conditionTreated);
            if (treatment != "")
                AddXmlField("Drug", treatment);
            if (quantity != "")
                AddXmlField("Doses", quantity);
            if (adminRoute != "")
                AddXmlField("AdminRoute", adminRoute);
            if (brokenNeedle != "")
                AddXmlField("BrokenNeedle", brokenNeedle);
            if (weight != "")
                AddXmlField("Weight", weight);
            if (cost != "")
                AddXmlField("Cost", cost);
            base.Save();
        }

        public override void LoadEventXml()
        {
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
