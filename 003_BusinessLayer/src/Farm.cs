/*
 * Holds farm-wide details loaded lazily from the FARM table and converts event dates to and from
 * text in the configured date format. The "1000 day format" counts days from the farm's zero date.
 */
using System;
using System.Xml.XPath;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer
{
    //start farm static implementatiuon
    public static class Farm
    {
        private static string  description = "";
        /// <summary>
        /// MinValue means "not loaded"; ZeroDate reloads until a real date has been read.
        /// </summary>
        private static DateTime zerodate = DateTime.MinValue;

        public static string Description
        {
            get
            {
                // An empty description triggers a load on every access, so if the FARM table has
                // no rows it is queried each time.
                if (description == "") LoadDetails();
                return description;
            }
        }

        public static DateTime ZeroDate
        {
            get
            {
                if (zerodate == DateTime.MinValue) LoadDetails();
                return zerodate;
            }
        }

        public static void Reset()
        {
            // Reloads the details even when they are already cached.
            LoadDetails();
        }

        public static string DateToStr(DateTime dte)
        {
            string retStr = "";

            if (Configurations.DateFormat.Equals("1000 day format"))
            {
                TimeSpan ts = dte.Subtract(ZeroDate);
                // Days since the zero date, split into thousands and remainder. For example, 12345
                // days gives "12-345" and 42 days gives "00-042".
                retStr = Convert.ToString(ts.Days / 1000).PadLeft(2, '0') + "-" + Convert.ToString(ts.Days % 1000).PadLeft(3, '0');
            }
            else
            {
                retStr = dte.ToString(Configurations.DateFormat);
            }

            return retStr;
        }

        public static DateTime StrToDate(string evDate)
        {
            try
            {              
                // Reverses DateToStr: for "12-345", characters 0–1 give 12, giving 12*1000, and
                // everything from index 3 gives 345, so 12345 days are added to ZeroDate. Any
                // parse failure is caught and returns DateTime.MinValue.
                if (Configurations.DateFormat.Equals("1000 day format"))
                    return ZeroDate.AddDays(Convert.ToDouble(Convert.ToInt32(evDate.Substring(0, 2)) *1000 + Convert.ToInt32(evDate.Substring(3, evDate.Length - 3))));
                return DateTime.ParseExact(evDate, Configurations.DateFormat, Language.provider);
            }
            catch { return DateTime.MinValue; }
        }

        private static void LoadDetails()
        {
            SqlCeConnection conn = ConnControl.Connection;
            SqlCeCommand cmd = conn.CreateCommand();
            try
            {
                cmd.CommandText = "SELECT number, name, zerodate FROM FARM";
                using (SqlCeDataReader dr = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    // If the table holds several rows, the last row read wins.
                    while (dr.Read())
                    {
                        description = dr.GetValue(0) + " - " + dr.GetValue(1);
                        zerodate = dr.GetDateTime(2);
                    }
                }
            }
            finally
            {
                // Only the command is disposed; the connection comes from ConnControl and is not
                // closed here.
                cmd.Dispose();
            }
        }
    }
    //end farm static imlementation
}
