/*
 * Base for report classes. It keeps a dictionary of errors keyed by field and a heading the report
 * sets, and its RunReport returns null until a subclass overrides it. CheckEvent and Clear both
 * only empty the error dictionary.
 */
using System.Collections.Generic;

namespace BusinessLayer
{
    /// <summary>
    /// This is the base class for all the Reports
    /// 
    /// </summary>
    public class boReports
    {
		// Error checking dictionary
		protected internal Dictionary<string, string> dictOfErrors;
		/// <summary>
		/// Starts empty; a report such as GiltPool sets it when it runs.
		/// </summary>
		protected string heading="";
		public string Heading
		{
			get { return heading; }	
		}
		public Dictionary<string, string> DictOfErrors
		{
			get { return dictOfErrors; }
		}

		public boReports()
		{
			dictOfErrors = new Dictionary<string, string>();
		}

		public virtual void CheckEvent()
		{
			dictOfErrors.Clear();
		}

        /// <summary>
        /// Run a report by executing the query
        /// </summary>
        public virtual System.Data.DataView RunReport()
        {
            return null;
        }


        /// <summary>
        /// Clear the variables
        /// </summary>
        public virtual void Clear()
        {
            dictOfErrors.Clear();
        }

    }
}
