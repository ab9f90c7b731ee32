/*
 * Records piglets with a nonfatal defect on a sow as an event whose defect, piglet count and
 * piglet identity list are kept as XML fields. CheckEvent adds its own checks only after the base
 * checks pass. Save stages the non-empty fields before handing over to the base save, and
 * LoadEventXml reads the same keys back.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;


namespace BusinessLayer.Events
{
    public class PigletDefect : boBase
    {
        #region Fields
        private string defect;
        private string piglets;
        private string pigletIdentities;
        #endregion Fields

        #region Attributes
        public string Defect
        {
            get { return defect; }
            set { defect = value; }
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
        #endregion Attributes

        #region Constructor
        public PigletDefect(int eventId) : base(eventId) { }
        #endregion Constructor

        #region Methods
        protected override void Initialize()
        {
            EventType = Convert.ToInt16(EventCode.PIGLET_DEFECT);
            sex = "S"; 
            base.Initialize();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
            // Piglet checks run only when base validation found nothing. They cast the event's pig
            // to Sow to read how many piglets remain in the current parity.
            if (dictOfErrors.Count == 0)
            {
                if (piglets == "" || Convert.ToInt32(piglets) == 0)
                    dictOfErrors.Add("Piglets", Language.GetString("PigletShdBeGrZero"));
                else
                    if (Convert.ToInt16(piglets) > ((Pigs.Sow)pig).ActualPigletsRemainingInParity)
                        dictOfErrors.Add("Piglets", Language.GetString("PigletGrthanSowHv"));
                // The identity list is comma separated and must have exactly as many entries as
                // the piglet count, compared as text. A count of "3" with "A1,A2,A3" splits into 3
                // and passes, while "A1,A2" adds TattoNotMatchDefect.
                if (pigletIdentities != "" && piglets != pigletIdentities.Split(",".ToCharArray()).Length.ToString())
                    dictOfErrors.Add("Piglet Identities", Language.GetString("TattoNotMatchDefect"));

            }
        }
        public override void Clear()
        {
            piglets = "";
            pigletIdentities = "";
            base.Clear();
        }
        public override void Save()
        {            
            if (defect != "") AddXmlField("Defect", defect);
            // PG is the same XML key name that AnimalStatus reads when it tallies piglets
            // remaining.
            if (piglets != "") AddXmlField("PG", piglets);
            if (pigletIdentities != "") AddXmlField("PigletIdentities", pigletIdentities);
            base.Save();
        }
        public override void LoadEventXml()
        {
            GetXmlField("Defect", out defect);
            GetXmlField("PG", out piglets);
            GetXmlField("PigletIdentities", out pigletIdentities);
            base.LoadEventXml();
        }
        #endregion Methods
    }
}
