/*
 * The report titles. A report screen is opened with one of these as its title, and dlgReports
 * picks the report's grid style by comparing its title with them, in the current language.
 */
namespace CommonLibrary
{
    public static class ReportNames
    {
        public static string ANIMAL_STATUS { get { return Language.GetString("AnimalStatus"); } }
        public static string SOW_STATUS { get { return Language.GetString("SowStatus"); } }
        public static string PRODUCTION_SUMMARY { get { return Language.GetString("ProductionSummary"); } }
        public static string HERD_SUMMARY { get { return Language.GetString("HerdSummary"); } }
        public static string GILT_POOL { get { return Language.GetString("GiltPool"); } }
        public static string ACTIVE_ANIMAL_LIST { get { return Language.GetString("ActiveAnimalsList"); } }
        public static string DUE_TO_BE_SERVED { get { return Language.GetString("WarningListNotServed"); } }
        public static string DUE_TO_BE_WEANED { get { return Language.GetString("WarningListNotWeaned"); } }
        public static string DUE_TO_BE_FARROWED { get { return Language.GetString("WarningListNotFarrowed"); } }
        public static string DUE_FOR_ATTENTION { get { return Language.GetString("SowsdueforAttention"); } }
        public static string DUE_TO_FARROW { get { return Language.GetString("SowsduetoFarrow"); } }
        public static string OPEN_SOW_LIST { get { return Language.GetString("OpenSowList"); } }
    }
}
