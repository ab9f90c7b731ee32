/*
 * Holds the element names used for event fields in XML, which under the header rule must match the
 * database column names. Values mix full mixed-case words with short codes of two or three
 * capitals. Both kinds are matched exactly, so case and spelling must be kept. Because they are
 * const strings, they are copied into calling assemblies at build time, so a renamed value takes
 * effect there only after those assemblies are rebuilt.
 */
namespace CommonLibrary
{
	/// <summary>
	/// Summary of XML names for PigBase2000.
	/// </summary>
	public static class XMLNames
	{
		//**************************************************************************
		// DO NOT CHANGE ANY OF THESE XML NAMES!!
		//
		// IMPORTANT: XML being field names that
		// are compared against relational database
		// field names make sure that any changes you make
		// conform to the datatbase SQL convention standards
		// of mixed name first letters i.e.
		//
		// 'LitterTotal' ... no punctuation between words or '.'
		// 'DateOfBirth' ... note that this name is the same as the SQL
		//                   except for spaces, periods and prepending the
		//                   table name
		// RULE: XML == SQL
		//**************************************************************************

		// Constants for XML fields
		public const string LOCAL_EVENT                                 = "LocalEvent";
		public const string DEFECT                                      = "Defect";
		public const string DRUG                                        = "Drug";
		public const string EVENT_DATE                                  = "EventDate";
		public const string IDENTITY              = "Identity";
        /// <summary>
        /// Short codes such as VI and BK sit beside full words. The constant name is the readable
        /// form, and the value is what must match the column.
        /// </summary>
        public const string VISUAL_IDENTITY = "VI";
		public const string BOAR_GROUP            = "BoarGroup";
		public const string BATCH_IDENTITY        = "BatchIdentity";
		public const string BATCH_IDENTITY_KEY    = "BK";
		public const string OLD_IDENTITY          = "OldIdentity";
		public const string NEW_IDENTITY          = "NewIdentity";
		public const string EXISTING_IDENTITY     = "ExistingIdentity";
		public const string IDENTITY_OFF          = "IdentityOff";
		public const string IDENTITY_ON           = "IdentityOn";
		public const string MALE_IDENTITY         = "MaleIdentity";
		public const string TIME_OF_DAY           = "TimeOfDay";
		public const string SUPERVISOR            = "Supervisor";
		/// <summary>
		/// LB, LBG and LBB are three separate names. The two longer ones share the LB prefix but
		/// are matched as distinct fields, not as parts of LB.
		/// </summary>
		public const string LIVEBORN              = "LB";
        public const string LIVEBORN_GILT = "LBG";
        public const string LIVEBORN_BOAR = "LBB";
		public const string STILLBORN             = "SB";
		public const string MUMMIFIED             = "MU";
		public const string LITTER_WEIGHT         = "LitterWeight";
		public const string LITTER_ID             = "LitterIdentity";
		public const string INDUCED               = "Induced";
		public const string ASSISTED              = "Assisted";
		public const string GENETICS              = "Genetics";
		public const string TEST_TYPE             = "TestType";
		public const string LESION_SCORE          = "LesionScore";
		public const string HERD_CATEGORY         = "HerdCategory";
		public const string DATE_OF_BIRTH         = "DateOfBirth";
		public const string TATTOO                = "Tattoo";
		public const string TRANSPONDER           = "Transponder";
		public const string NAME                  = "Name";
		public const string NOTCH                 = "Notch";
		public const string SIRE_IDENTITY         = "SireIdentity";
		public const string DAM_IDENTITY          = "DamIdentity";
		public const string TOTAL_WEANED          = "TW";
		public const string WEANED_WEIGHT         = "WeanedWeight";
		public const string FOSTERED_WEIGHT       = "FosteredWeight";
		public const string SUBSTANDARD           = "SS";
		public const string PIGLETS               = "PG";
		public const string PIGLET_IDENTITIES     = "PigletIdentities";
		/// <summary>
		/// CN and RN are separate names for the sow and piglet condition fields. They are distinct
		/// from ConditionTreated and ConditionScore, which use full words.
		/// </summary>
		public const string CONDITION             = "CN";
		public const string PIGLET_CONDITION      = "RN";
		public const string CONDITION_TREATED     = "ConditionTreated";
		public const string CONDITION_SCORE       = "ConditionScore";
		public const string BARN                  = "Barn";
		public const string ROOM                  = "Room";
		public const string PEN                   = "Pen";
		/// <summary>
		/// BarnTo, RoomTo and PenTo pair with Barn, Room and Pen by adding To, so both sets can
		/// appear in the same record.
		/// </summary>
		public const string BARN_TO 		      = "BarnTo";
		public const string ROOM_TO               = "RoomTo";
		public const string PEN_TO                = "PenTo";
		public const string ORIGIN                = "Origin";
		public const string QUANTITY              = "Quantity";
		public const string DOSES                 = "Doses";
		public const string EXPIRY_DATE           = "ExpiryDate";
		public const string COST                  = "Cost";
		public const string EBV                   = "EBV";
		public const string HALOTHANE             = "Halothane";
		public const string WEIGHT                = "Weight";
		public const string VASECTOMIZED          = "Vasectomized";
		public const string SERVICE_GROUP         = "ServiceGroup";
		public const string FARROW_DATE           = "FarrowDate";
		public const string SERVICE_DATE          = "ServiceDate";
		public const string ADMIN_ROUTE           = "AdminRoute";
		public const string BROKEN_NEEDLE         = "BrokenNeedle";
		/// <summary>
		/// The Previous fields mirror the liveborn, stillborn and weaned counts under separate
		/// full-word names. Splitting a count by gilt and boar needs both a plain and a Previous
		/// variant.
		/// </summary>
		public const string PREV_LIVEBORN         = "PreviousLiveborn";
        public const string PREV_LIVEBORN_GILT    = "PreviousLivebornGilt";
        public const string PREV_LIVEBORN_BOAR    = "PreviousLivebornBoar";
		public const string PREV_STILLBORN        = "PreviousStillborn";
		public const string PREV_WEANED           = "PreviousWeaned";
        public const string PREV_WEANED_GILT      = "PreviousWeanedGilt";
        public const string PREV_WEANED_BOAR      = "PreviousWeanedBoar";
		public const string PARITY                = "Parity";
		public const string REASON                = "Reason";
		public const string RESULT                = "Result";
		/// <summary>
		/// Not the same as FOSTERED_ON further down, whose value is ON; the two names must not be
		/// swapped.
		/// </summary>
		public const string PIGLETS_ON            = "FO"; // Fostered On
		public const string PIGLET_AGE_ON         = "AgeOn";
		public const string NOTE                  = "Note";
		public const string TREATMENT             = "Treatment";
		public const string FLAG                  = "Flag";
		public const string LOCK                  = "Lock";
		public const string LEAK                  = "Leakage";
		public const string QUALITY               = "Quality";
		public const string STAND_REFLEX          = "StandingReflex";
		public const string BACKFAT               = "Backfat";
		public const string DESTINATION		      = "Destination";
		public const string BOAR_OR_SEMEN_IDENTITY = "BS";
		public const string TRANSPORTATION	      = "Transportation";
		public const string WEANED_GROUP	      = "WeanedGroup";
        public const string WEANED_GILT           = "WeanedGilt";
		public const string WEANED_BOAR           = "WeanedBoar";
		/// <summary>
		/// Three numbered alternate ID names; under the XML == SQL rule, a fourth would need a
		/// matching column as well.
		/// </summary>
		public const string ALTERNATE_ID_1        = "AlternateID1";
		public const string ALTERNATE_ID_2        = "AlternateID2";
		public const string ALTERNATE_ID_3        = "AlternateID3";
		public const string AVERAGE_WEIGHT	      = "AverageWeight";
		public const string SOURCE_SOW		      = "SourceSow";
		public const string DATE_LAST_SERVED      = "DateLastServed";
		public const string DATE_LAST_WEANED      = "DateLastWeaned";

		/// <summary>
		/// ON and OF are two-letter values like FO but are distinct names; code matching fostering
		/// fields must use the constant that names the field it means.
		/// </summary>
		public const string FOSTERED_ON           = "ON";
		public const string FOSTERED_OFF          = "OF";
		public const string DESTROYED             = "Destroyed";
	}
}
