/*
 * Keeps three optional boar measurements as text next to the inherited ConditionScore, and moves
 * them into and out of the event's XML fields. Initialize sets the event code and sex "B" before
 * the base initialization runs. Clear resets the three fields to empty strings. CheckEvent adds an
 * error only when all four values are empty. Save adds each non-empty field through AddXmlField
 * and then calls base.Save, and LoadEventXml reads the same three field names back before the base
 * load.
 */
using System;
using System.Text;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class BoarBodyCondition : boBase
    {
        private string lesionScore;
        private string weight;
        private string backfat;

        public String LesionScore
        {
            get { return lesionScore; }
            set { lesionScore = value; }
        }
        public String Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        public String Backfat
        {
            get { return backfat; }
            set { backfat = value; }
        }
        public BoarBodyCondition(int eventId)
                : base(eventId)
        {
        }

        protected override void Initialize()
        {
            this.EventType = Convert.ToInt16(Enumerations.EventCode.BOAR_BODY_CONDITION);
            sex = "B";
            base.Initialize();
        }

        public override void Clear()
        {
            lesionScore = "";
            weight = "";
            backfat = "";

            base.Clear();
        }
        public override void CheckEvent()
        {
            base.CheckEvent();
            // The test compares with "", so a property that is still null counts as a value here.
            // For example, a record with only Weight set passes.
            if (ConditionScore == "" && LesionScore=="" && Weight == "" && Backfat=="")
                dictOfErrors.Add("Value Required", Language.GetString("ProvideValue"));
        }
        public override void Save()
        {
            // Empty values are not written. Saving with only a backfat value adds a single Backfat
            // field.
            if (lesionScore != "") AddXmlField("LesionScore", lesionScore);
            if (weight != "") AddXmlField("Weight", weight);
            if (backfat != "") AddXmlField("Backfat", backfat);
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("LesionScore", out lesionScore);
            GetXmlField("Weight", out weight);
            GetXmlField("Backfat", out backfat);
            base.LoadEventXml();
        }
    }
}
