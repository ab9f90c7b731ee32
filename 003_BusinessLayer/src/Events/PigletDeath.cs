/*
 * Records a piglet-death event on a sow, storing count, condition, weight and optional piglet
 * identities as XML fields through the base event class. LoadEventXml reads the fields back and
 * remembers the stored count. When an existing event is edited, CheckEvent adds that count back to
 * the piglets remaining on the sow before comparing. CheckEvent runs the base checks first and
 * adds its own errors and warnings only if those found none.
 */
using System;
using System.Text;
using CommonLibrary;

namespace BusinessLayer.Events
{
    /// <summary>
    /// Summary description for PigletDeath.
    /// </summary>
    public class PigletDeath : boBase
    {

        /// <summary>
        /// pigletsOld holds the count as loaded from the saved event; it has no property and is set
        /// only in LoadEventXml.
        /// </summary>
        private string pigletCondition, pigletsOld, piglets, pigletIdentities, weight;
        public string PigletCondition
        {
            get { return pigletCondition; }
            set { pigletCondition = value; }
        }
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

        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public PigletDeath(int eventId)
            : base(eventId)
        {
        }



        protected override void Initialize()
        {
            // Event type and sex "S" are set before base.Initialize runs.
            this.EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.PIGLET_LOSS);
            this.sex = "S";
            base.Initialize();
        }

        #region ---- CheckEvent ---
        public override void CheckEvent()
        {
            // Base and screen rules run first; the checks below apply only when they produced no
            // errors.
            base.CheckEvent();

            //If bussiness rule, screen rules throw no errors, throw Warnings. 
            if (this.dictOfErrors.Count == 0)
            {
                //If piglets are not present throw error along with field name.
                if (piglets == "" || Convert.ToInt16(piglets) == 0)
                    dictOfErrors.Add("Piglets", CommonLibrary.Language.GetString("PigletShdBeGrZero"));
                else
                {
                    // A new event compares against the piglets now on the sow; an edited one adds
                    // back its previously saved count. E.g. 5 remaining and a saved count of 2
                    // allows up to 7, and entering 8 adds a warning, not an error.
                    int remainingPigs;
                    if (this.eventId == 0)
                        remainingPigs = ((Pigs.Sow)this.pig).ActualPigletsRemainingInParity;
                    else
                        remainingPigs = ((Pigs.Sow)this.pig).ActualPigletsRemainingInParity + Convert.ToInt32(this.pigletsOld);
                    if (Convert.ToInt16(piglets) > remainingPigs )
                        dictOfWarnings.Add("Pigles Remaining", "Number piglets lost is greater than number of piglets residing on Sow");
                }
                // Identities are comma separated, and their count must equal the piglet count as
                // text; e.g. "A1,A2,A3" needs piglets "3", and "03" would not match.
                if (pigletIdentities != "" && piglets != pigletIdentities.Split(",".ToCharArray()).Length.ToString())
                    dictOfErrors.Add("Piglet Identities:", Language.GetString("TattoNotMatchLost"));

            }
        }

        #endregion

        /// <summary>
        /// Clears the fields.
        /// </summary>
        public override void Clear()
        {
            // Fields are reset to empty strings, which Save treats as not given.
            pigletCondition = "";
            piglets = "";
            pigletIdentities = "";
            this.weight = "";

            base.Clear();
        }
        /// <summary>
        /// saves the Event
        /// </summary>
        public override void Save()
        {
            // Only non-empty fields are written; the keys RN, PG, Weight and PigletIdentities
            // match those read in LoadEventXml.
            if (pigletCondition != "")
                AddXmlField("RN", pigletCondition);
            if (piglets != "")
                AddXmlField("PG", piglets);
            if (weight != "")
                AddXmlField("Weight", weight);
            if (pigletIdentities != "")
                AddXmlField("PigletIdentities", pigletIdentities);

            base.Save();


        }
        /// <summary>
        /// Loads the event details
        /// </summary>
        public override void LoadEventXml()
        {
            GetXmlField("RN", out pigletCondition);
            GetXmlField("PG", out piglets);
            // Captures the saved count before any edit, for the remaining-piglets check in
            // CheckEvent.
            this.pigletsOld = Piglets;
            GetXmlField("Weight", out this.weight);
            GetXmlField("PigletIdentities", out pigletIdentities);
            base.LoadEventXml();
        }


    }
}
