/*
 * Maps logical table roles to database table names. Several roles share one name:
 * TBL_TRANSACTIONS, TBL_HDM_TRANSACTIONS and TBL_HDC_TRANSACTIONS all resolve to BH_EVENTS, so
 * queries through any of them reach the same rows. As const strings, the values are compiled into
 * callers.
 */
namespace CommonLibrary
{
	/// <summary>
	/// Summary of the current table names used in the database.
	/// </summary>
	public static class TableNames
	{
		// Transaction tables
        public const string TBL_DATA_ENTRY_ITEMS = "DATA_ENTRY_ITEMS";
        public const string TBL_FARM = "FARM";
		public const string TBL_LOCATIONS = "LOCATIONS";
		public const string TBL_LOOKUP_ITEMS = "COMMON_LOOKUPS";
		/// <summary>
		/// The operator role maps to a table with a different name, so callers should use this
		/// constant rather than build the name from the role.
		/// </summary>
		public const string TBL_OPERATORS = "SUPERVISORS";
        public const string TBL_PRODUCTION_SUMMARY = "PRODUCTION_SUMMARY";
		public const string TBL_TRANSACTIONS = "BH_EVENTS";
		public const string TBL_HDM_TRANSACTIONS = "BH_EVENTS";
		public const string TBL_HDM_ORIG_TRANSACTIONS = "BH_ORIG_EVENTS";
		public const string TBL_HDC_TRANSACTIONS = "BH_EVENTS";
		
		// Header tables
		public const string TBL_SOWS = "HDR_SOWS";
		public const string TBL_SEMEN = "HDR_SEMEN_BATCHES";
		public const string TBL_BOARS = "HDR_BOARS";
        public const string TBL_BOAR_GROUPS = "HDR_BOAR_GROUPS";
        public const string TBL_BOAR_GROUP_JOIN = "HDR_BOAR_GROUP_JOIN";
        public const string TBL_BOAR_GROUP_LEAVE = "HDR_BOAR_GROUP_LEAVE";

        /// <summary>
        /// CURRENT_EVENTS is a separate table from BH_EVENTS and BH_ORIG_EVENTS.
        /// </summary>
        public const string TBL_CURRENT_TRANSACTIONS = "CURRENT_EVENTS";
	}
}
