/*
 * Pregnancy check event for sows. It adds a result and a test type to the common event fields and
 * stores them through the same XML save and load path. Pig.CanDeleteEvent reads the stored Result
 * of these events when it decides whether an earlier mating can be deleted.
 */
using System;

using BusinessLayer.Pigs;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;

namespace BusinessLayer.Events
{
    /// <summary>
    /// purpose: business object for pregnancy check event
    /// </summary>
    public class PregnancyCheck : boBase
    {
        /// <summary>
        /// result of pregnancy check - '+', '-', 'o'
        /// </summary>
        private string result;
        /// <summary>
        /// test type of pregnancyc heck - 'blood', 'ultrasound', 'vaginaltest', '<empty>'
        /// </summary>
        private string testType;

        #region Properties
        /// <summary>
        /// Result of a pregnancy check
        /// </summary>
        public string Result
        {
            get { return result; }
            set { result = value; }
        }
        /// <summary>
        /// Test Type which is blood test, ultrasound etc
        /// </summary>
        public string TestType
        {
            get { return testType; }
            set { testType = value; }
        }
        #endregion

        /// <summary>
        /// parameterised constructor that takes an eventId as a parameter that is required to load an event
        /// </summary>
        /// <param name="eventId">eventId of the event needs to be loaded</param>
        public PregnancyCheck(int eventId)
            :
			base(eventId)
        { }

        /// <summary>
        /// Runs inside the base constructor: the type and the sow code are set first, so
        /// base.Initialize then creates a Sow.
        /// </summary>
        protected override void Initialize()
        {
            EventType = Convert.ToInt16(CommonLibrary.Enumerations.EventCode.PREGNANCY_CHECK);
            sex = "S";
            base.Initialize();
        }

        /// <summary>
        /// clear all the properties to its initial values
        /// </summary>
        public override void Clear()
        {
            // Both result and testType are reset here. result goes back to null, as in a new
            // check, so a check saved without a result still stores an empty Result element.
            result = null;
            testType = "";
            base.Clear();
        }

        public override void CheckEvent()
        {
            base.CheckEvent();
        }

        /// <summary>
        /// saves event in database
        /// </summary>
        public override void Save()
        {
            // Result and TestType are written before the common fields, and each is omitted when
            // empty. A Result of "+", "Positive" or "Unknown" later stops an earlier mating from
            // being deleted.
            if (result != "")
                AddXmlField("Result", result);
            if (testType != "")
                AddXmlField("TestType", testType);
            base.Save();
        }

        /// <summary>
        /// parses xml fields to retrive all the property values
        /// </summary> 
        public override void LoadEventXml()
        {
            // Missing elements come back as empty strings. These reads run before the base method
            // loads the common fields.
            GetXmlField("Result", out result);
            GetXmlField("TestType", out testType);
            base.LoadEventXml();
        }
    }
}
