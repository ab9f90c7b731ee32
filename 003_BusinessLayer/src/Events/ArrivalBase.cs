/*
 * Holds the details entered when an animal arrives, such as parentage, genetics, breeding value,
 * identifiers, weight and cost. It checks them and moves them to and from the event's XML fields.
 * Derived arrival events set the event type and sex, while this class supplies the shared checks
 * and the field mapping. Save writes only non-empty fields and then calls the base save.
 * LoadEventXml reads the same keys back before the base load.
 */
using System;
using System.Text;
using CommonLibrary;

namespace BusinessLayer.Events
{
    public class ArrivalBase : boBase
    {
        #region class properties
        private string damIdentity;
        private string sireIdentity;
        private string herdCategory;
        private string estimatedBreedingValue;
        private string halothane;
        private string cost;
        private string notch;
        private string name;
        private string alternateID1;
        private string alternateID2;
        private string alternateID3;
        private string genetics;
        /// <summary>
        /// Holds the date of birth as entered text; Save stores it reformatted as yyyyMMdd.
        /// </summary>
        protected string dateOfBirth;
        private string tattoo;
        private string weight;
        private string origin;

		public string Genetics
		{
			get { return genetics; }
			set { genetics = value; }
		}

		public string DateOfBirth
		{
			get { return dateOfBirth; }
			set { dateOfBirth = value; }
		}

		public string Tattoo
		{
			get { return tattoo; }
			set { tattoo = value; }
		}

		public string Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		public string Origin
		{
			get { return origin; }
			set { origin = value; }
		}

		public string DamIdentity
		{
			get { return damIdentity; }
			set { damIdentity = value; }
		}

		public string SireIdentity
		{
			get { return sireIdentity; }
			set { sireIdentity = value; }
		}

		public string HerdCategory
		{
			get { return herdCategory; }
			set { herdCategory = value; }
		}

		public string EBV
		{
			get { return estimatedBreedingValue; }
			set { estimatedBreedingValue = value; }
		}

		public string Halothane
		{
			get { return halothane; }
			set { halothane = value; }
		}

		public string Cost
		{
			get { return cost; }
			set { cost = value; }
		}

		public string Notch
		{
			get { return notch; }
			set { notch = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string AltId1
		{
			get { return alternateID1; }
			set { alternateID1 = value; }
		}

		public string AltId2
		{
			get { return alternateID2; }
			set { alternateID2 = value; }
		}

		public string AltId3
		{
			get { return alternateID3; }
			set { alternateID3 = value; }
		}
		#endregion
        
        public ArrivalBase(int eventId) : base(eventId)
        {
   
        }
    
        /// <summary>
        /// Adds two errors to those from the base check: a date of birth on or after the event
        /// date, and an EBV above the configured maximum.
        /// </summary>
        public override void CheckEvent()
        {
            base.CheckEvent();
            // A parsed value of DateTime.MinValue is treated as no date and skips the comparison.
            DateTime tmPigDateFmt=Farm.StrToDate(dateOfBirth);
			if(tmPigDateFmt !=DateTime.MinValue && tmPigDateFmt >=EventDate )
				dictOfErrors.Add("DateOfBirth", Language.GetString("DOBBeforeArrival"));

            // A lone decimal point counts as no value and is cleared, so it is neither checked nor
            // saved.
            if (estimatedBreedingValue == ".")
                estimatedBreedingValue = "";
            if (estimatedBreedingValue != ""
             && Convert.ToDouble(estimatedBreedingValue) > Convert.ToDouble(CommonLibrary.Configurations.MaxEBV))
                dictOfErrors.Add("EBV", Language.GetString("EBVGreaterthanMax"));
        }

        public override void Clear()
        {
            // Every field except genetics is reset to empty text.
            dateOfBirth = "";
            tattoo = "";
            weight = "";
            origin = "";
            damIdentity = "";
            sireIdentity = "";
            herdCategory = "";
            estimatedBreedingValue = "";
            halothane = "";

            cost = "";
            notch = "";
            name = "";
            alternateID1 = "";
            alternateID2 = "";
            alternateID3 = "";
            base.Clear();
        }

        public override void Save()
        {
            // Each field is written only when non-empty, so an empty value adds no XML entry.
            if (genetics != "")
                AddXmlField("Genetics", genetics);
			if (dateOfBirth != "")
			{
				// The date is rewritten as eight digits (year, month, day), whatever form it was
				// typed in.
				AddXmlField("DateOfBirth", Farm.StrToDate(dateOfBirth).ToString("yyyyMMdd"));
			}
            if (tattoo != "")
                AddXmlField("Tattoo", tattoo);
            if (weight != "")
                AddXmlField("Weight", weight);
            if (origin != "")
                AddXmlField("Origin", origin);
            if (damIdentity != "")
                AddXmlField("DamIdentity", damIdentity);
            if (sireIdentity != "")
                AddXmlField("SireIdentity", sireIdentity);
            if (herdCategory != "")
                AddXmlField("HerdCategory", herdCategory);
            if (estimatedBreedingValue != "")
                AddXmlField("EBV", estimatedBreedingValue);
            if (halothane != "")
                AddXmlField("Halothane", halothane);
            if (cost != "")
                AddXmlField("Cost", cost);
            if (notch != "")
                AddXmlField("Notch", notch);
            if (name != "")
                AddXmlField("Name", name);
            if (alternateID1 != "")
                AddXmlField("AlternateID1", alternateID1);
            if (alternateID2 != "")
                AddXmlField("AlternateID2", alternateID2);
            if (alternateID3 != "")
                AddXmlField("AlternateID3", alternateID3);
            
            // The base save runs last, after all arrival fields have been added.
            base.Save();
        }

        public override void LoadEventXml()
        {
            GetXmlField("Genetics", out genetics);
            // The date of birth comes back in its stored yyyyMMdd form, not in the form it was
            // typed in.
            GetXmlField("DateOfBirth", out dateOfBirth);
            GetXmlField("Tattoo", out tattoo);
            GetXmlField("Weight", out weight);
            GetXmlField("Origin", out origin);
            GetXmlField("DamIdentity", out damIdentity);
            GetXmlField("SireIdentity", out sireIdentity);
            GetXmlField("HerdCategory", out herdCategory);
            GetXmlField("EBV", out estimatedBreedingValue);
            GetXmlField("Halothane", out halothane);

            GetXmlField("Cost", out cost);
            GetXmlField("Notch", out notch);
            GetXmlField("Name", out name);
            GetXmlField("AlternateID1", out alternateID1);
            GetXmlField("AlternateID2", out alternateID2);
            GetXmlField("AlternateID3", out alternateID3);
            
            // Every key Save writes is read back under the same name before the base load runs.
            base.LoadEventXml();
        }

    }
}
