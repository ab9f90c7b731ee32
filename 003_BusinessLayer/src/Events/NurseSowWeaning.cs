/*
 * Represents a nurse-sow weaning event on a female, with every value held as a string.
 * LoadEventXml fills the fields from the stored event XML and CheckEvent normalizes and validates
 * the weaned counts. Save writes each non-empty field as an XML tag before calling base.Save.
 * totalWeanedOld keeps the total read from XML, so an edited event is reconciled against what was
 * recorded rather than the sow's current remaining piglets. An empty string means "not entered"
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BusinessLayer.Pigs;
using CommonLibrary;
using DataAccessLayer;
using System.Data;

namespace BusinessLayer.Events
{
    /// <summary>
    /// Nurse sow weaning bo class
    /// </summary>
    public class NurseSowWeaning: boBase
    {
        /// <summary>
        /// Backup Total weaned number
        /// </summary>
        private string totalWeanedOld;

        /// <summary>
        /// Total weaned number
        /// </summary>
        private string totalWeaned;

        /// <summary>
        /// Weaning age (The mean Age of the litter on the day of weaning.) 
        /// </summary>
        private string ageOn;

        /// <summary>
        /// The number of piglets fostered on to the sow/gilt
        /// </summary>
        private string fosteredOn;

        /// <summary>
        /// The average weight of the piglets at fostering on
        /// </summary>
        private string fosteredWeight;

        /// <summary>
        /// The average weight of the weaned piglets
        /// </summary>
        private string weanedWeight;

        /// <summary>
        /// 1st source Sow
        /// </summary>
        private string sourceSow;

        /// <summary>
        /// The number of piglets weaned
        /// </summary>
        private string weanedBoar;

        /// <summary>
        /// The number of piglets weaned
        /// </summary>
        private string weanedGilt;

        /// <summary>
        /// The number of substandard piglets
        /// </summary>
        private string subStandard;

        /// <summary>
        /// Destination of the weaned piglets
        /// </summary>
        private string destination;

        /// <summary>
        /// Transportation of the weaned piglets
        /// </summary>
        private string trasportation;

        /// <summary>
        /// Estimated litter weight 
        /// </summary>
        private string totalWeight;

        /// <summary>
        /// Piglets Identities
        /// </summary>
        private string pigletIdentities;

        /// <summary>
        /// The Group name on which the piglets have been weaned into
        /// </summary>
        private string weanedGroup;

        /// <summary>
        /// Gets/Sets Total Weaned number
        /// </summary>
        public string TotalWeaned
        {
            get { return totalWeaned; }
            set { totalWeaned = value; }
        }

        /// <summary>
        /// Gets/Sets weaning age
        /// </summary>
        public string AgeOn
        {
            get { return ageOn; }
            set { ageOn = value; }
        }

        /// <summary>
        /// Gets/Sets Fostered on number
        /// </summary>
        public string FosteredOn
        {
            get { return fosteredOn; }
            set { fosteredOn = value; }
        }

        /// <summary>
        /// Gets/Sets Fostered Weight
        /// </summary>
        public string FosteredWeight
        {
            get { return fosteredWeight; }
            set { fosteredWeight = value; }
        }

        /// <summary>
        /// Gets/Sets Weaned Weight
        /// </summary>
        public string WeanedWeight
        {
            get { return weanedWeight; }
            set { weanedWeight = value; }
        }


        /// <summary>
        /// Gets/Sets Source Sow
        /// </summary>
        public string SourceSow
        {
            get { return sourceSow; }
            set { sourceSow = value; }
        }

        /// <summary>
        /// Gets/Sets Weaned Boar
        /// </summary>
        public string WeanedBoar
        {
            get { return weanedBoar; }
            set { weanedBoar = value; }
        }

        /// <summary>
        /// Gets/Sets Weaned Gilt
        /// </summary>
        public string WeanedGilt
        {
            get { return weanedGilt; }
            set { weanedGilt = value; }
        }

        /// <summary>
        /// Gets/Sets SubStandard piglets
        /// </summary>
        public string SubStandard
        {
            get { return subStandard; }
            set { subStandard = value; }
        }


        /// <summary>
        /// Gets/Sets Destination
        /// </summary>
        public string Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        /// <summary>
        /// Gets/Sets Transportation
        /// </summary>
        public string Transportation
        {
            get { return trasportation; }
            set { trasportation = value; }
        }

        /// <summary>
        /// Gets/Sets Estimated litter weight
        /// </summary>
        public string TotalWeight
        {
            get { return totalWeight; }
            set { totalWeight = value; }
        }

        /// <summary>
        /// Gets/Sets Piglet Identities List
        /// </summary>
        public string PigletIdentities
        {
            get { return pigletIdentities; }
            set { pigletIdentities = value; }
        }

        /// <summary>
        /// Gets/Sets the Group Name on which the piglets have been weaned into
        /// </summary>
        public string WeanedGroup
        {
            get { return weanedGroup; }
            set { weanedGroup = value; }
        }

        /// <summary>
        /// Constructor which should be used for all inherited classes
        /// </summary>
        /// <param name="eventId"></param>
        public NurseSowWeaning(int eventId)
            : base(eventId)
        {
        }

        /// <summary>
        /// Initialize instance variables
        /// </summary>
        protected override void Initialize()
        {
            // EventType and sex are set first, so they are already in place when base.Initialize
            // runs.
            this.EventType = Convert.ToInt16(Enumerations.EventCode.NURSE_SOW);
            this.sex = "S";
            base.Initialize();
        }

        /// <summary>
        /// Check errors for the event
        /// </summary>
        public override void CheckEvent()
        {
            // The base checks run first; errors and warnings from both levels collect in the same
            // dictionaries.
            base.CheckEvent();

            //If weaning boar or gilt are null set value equal to zero
            if (this.weanedBoar == "" || Convert.ToInt16(weanedBoar) == 0)
            {
                // An empty count becomes "0", and so does null, since Convert.ToInt16 of a null
                // string is 0. A non-numeric value throws FormatException here.
                weanedBoar = "0";
            }
            if (this.weanedGilt == "" || Convert.ToInt16(weanedGilt) == 0)
            {
                weanedGilt = "0";
            }

            //Auto populate the Total Weaned field from WeanedBoar+WeanedGilt if totalWeaned value is null and is not and update
            //or if weanedGilt or weanedBoar are not equal to 0 in update event case.
            if (
                (totalWeaned == "" && eventId == 0)
                ||
                (Convert.ToInt16(weanedBoar) > 0 || Convert.ToInt16(weanedGilt) > 0)
               )
            {
                // The total is recomputed for a new event with no total, or whenever either count
                // is positive, replacing any typed total. Example: boars 5 and gilts 6 give "11".
                // On an edit with both counts at 0, the loaded total is kept.
                totalWeaned = Convert.ToString(Convert.ToInt16(weanedGilt) + Convert.ToInt16(weanedBoar));
            }


            



            //Validation for TotalWeaned==0  
            if (totalWeaned == "0" || Convert.ToInt16(totalWeaned) == 0)
            {
                // A zero total is an error, so the remaining reconciliation is skipped.
                this.dictOfErrors.Add("Piglets Weaned", Language.GetString("PigletsZeroWeaned"));
            }
            
            //Check to see if the total weaned is the same as the number of piglet left in the sow
            else
                {
                    int total;
                    if (eventId == 0)
                    {
                        // A new event is compared with the piglets the sow still has in the
                        // current parity; an edit is compared with totalWeanedOld loaded from the
                        // stored XML.
                        total = ((Sow)pig).ActualPigletsRemainingInParity;
                    }
                    else
                    {
                        total = Convert.ToInt32(totalWeanedOld);
                    }

                    // Example: 9 piglets remaining and a total of 11 add a warning with the sow's
                    // parity in the message. It is a warning rather than an error, so the user may
                    // still continue.
                    if (!(Convert.ToInt16(totalWeaned) == total))
                    {
                        //Warning to Continue 
                        this.dictOfWarnings.Add("Reconcilliation", Language.GetString("NotReconcile") + ((Sow)pig).Parity.ToString() + Language.GetString("DoContinue"));
                    }

                }
                //If the number of piglet and piglet identity is not equal
                if (this.pigletIdentities != "" && totalWeaned != pigletIdentities.Split(",".ToCharArray()).Length.ToString())
                {

                    // Piglet identities are a comma-separated list whose count is compared with
                    // the total as text. For example, "A1,A2,A3" passes with a total of "3". This
                    // check runs even when the total was already rejected as zero.
                    this.dictOfErrors.Add("Piglet Identities:", Language.GetString("TatooNotMatchWN"));
                }
        }

        /// <summary>
        /// Override Clear method of base class
        /// </summary>
        public override void Clear()
        {
            // Every field becomes "" rather than null, matching the == "" tests in CheckEvent and
            // Save; totalWeanedOld is not reset here.
            totalWeaned = "";
            
            fosteredOn = "";
            sourceSow = "";
            fosteredWeight = "";
            weanedWeight = "";
            weanedBoar = "";
            weanedGilt = "";
            subStandard = "";
            destination = "";
            trasportation = "";
            totalWeight = "";
            pigletIdentities = "";
            weanedGroup = "";
            ageOn = "";
            base.Clear();
        }

        /// <summary>
        /// Save event
        /// </summary>
        public override void Save()
        {
           
            // The entered source sow is stored by its IdentityKey, and only when it exists; an
            // unknown sow is left out of the XML without any error.
            if (sourceSow != "")
            {
                Pig pig = new Sow(sourceSow);
                if(pig.Exists())
                    AddXmlField(XMLNames.SOURCE_SOW, pig.IdentityKey);
            }
           
            // A tag is added only for a non-empty field, so cleared fields produce no element.
            if (totalWeaned != "")
                AddXmlField(XMLNames.TOTAL_WEANED, totalWeaned);
            
            // fosteredOn is stored under FO, the tag EventDB.DeleteEvent reads to lower the ON
            // value of the sow's farrowing event when this event is deleted.
            if (fosteredOn != "")
                AddXmlField(XMLNames.PIGLETS_ON, fosteredOn);
           
            if (fosteredWeight != "")
                AddXmlField(XMLNames.FOSTERED_WEIGHT, fosteredWeight);
            if (weanedWeight != "")
                AddXmlField(XMLNames.AVERAGE_WEIGHT, weanedWeight);
            if (weanedBoar != "")
                AddXmlField(XMLNames.WEANED_BOAR, weanedBoar);
            if (weanedGilt != "")
                AddXmlField(XMLNames.WEANED_GILT, weanedGilt);
            if (subStandard != "")
                AddXmlField(XMLNames.SUBSTANDARD, subStandard);
            if (destination != "")
                AddXmlField(XMLNames.DESTINATION, destination);
            if (trasportation != "")
                AddXmlField(XMLNames.TRANSPORTATION, trasportation);
            if (totalWeight != "")
                AddXmlField(XMLNames.WEIGHT, totalWeight);
            if (pigletIdentities != "")
                AddXmlField(XMLNames.PIGLET_IDENTITIES, pigletIdentities);
            if (weanedGroup != "")
                AddXmlField(XMLNames.WEANED_GROUP, weanedGroup);
            if (ageOn != "")
                AddXmlField(XMLNames.PIGLET_AGE_ON, ageOn);
           
            
            // base.Save is called last, after every tag has been added.
            base.Save();
        }

        /// <summary>
        /// Method to load the forms particular xml string into individuals strings
        /// </summary>
        public override void LoadEventXml()
        {
            
            string source;
            // The XML holds the source sow's key, which is turned back into its primary identity
            // through HDR_SOWS, the reverse of what Save stores.
            GetXmlField(XMLNames.SOURCE_SOW, out source);
            if (source != "")
                sourceSow = PigDB.GetPrimaryIdentity(source, TableNames.TBL_SOWS);
            
            
            GetXmlField(XMLNames.TOTAL_WEANED, out totalWeaned);
            // The loaded total is kept separately so CheckEvent can reconcile an edited event
            // against the saved value even after totalWeaned is recomputed.
            totalWeanedOld = totalWeaned;
            
            GetXmlField(XMLNames.PIGLETS_ON, out fosteredOn);
            GetXmlField(XMLNames.FOSTERED_WEIGHT, out fosteredWeight);
            GetXmlField(XMLNames.AVERAGE_WEIGHT, out weanedWeight);
            GetXmlField(XMLNames.WEANED_BOAR, out weanedBoar);
            GetXmlField(XMLNames.WEANED_GILT, out weanedGilt);
            GetXmlField(XMLNames.SUBSTANDARD, out subStandard);
            GetXmlField(XMLNames.DESTINATION, out destination);
            GetXmlField(XMLNames.TRANSPORTATION, out trasportation);
            GetXmlField(XMLNames.WEIGHT, out totalWeight);
            GetXmlField(XMLNames.PIGLET_IDENTITIES, out pigletIdentities);
            GetXmlField(XMLNames.WEANED_GROUP, out weanedGroup);
            GetXmlField(XMLNames.PIGLET_AGE_ON, out ageOn);
        
            
            // base.LoadEventXml runs after all fields of this event have been read.
            base.LoadEventXml();

        }
        
    }
}
