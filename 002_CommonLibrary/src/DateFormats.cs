/*
 * Shared date format strings; MMDDYY and DDMMYY are .NET custom patterns with two-digit day, month
 * and year in opposite orders.
 */
namespace CommonLibrary
{
	/// <summary>
	/// Summary of the formats used for formatting dates 
    /// </summary>
	public static class DateFormats
	{
		///////////////////////////////////////////////////////////////////////////////
		// Date Formater Formatting Constants
        public const string DAYNUMBER = "1000 day format";
        public const string MMDDYY = "MM/dd/yy";
        public const string DDMMYY = "dd/MM/yy";
	}
}
