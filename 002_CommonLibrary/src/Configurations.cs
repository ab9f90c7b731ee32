/*
 * The settings that both programs read. Each starts at its default here, is loaded once from
 * Configurations.txt beside the program's exe (one name=value line a setting), and is written back
 * there by SaveConfiguration. numberHHAllowedToUse and currentRFIDDevice are not settings.
 */
using System;
using System.IO;
using System.Reflection;

namespace CommonLibrary
{
    public static class Configurations
    {
        public static string ipAddressHDM = "127.0.0.1";
        public static int portSqlExpress = 1433;
        public static int portToSendData = 8001;
        public static double screenWidthRatio = 1.0;
        public static double screenHeightRatio = 1.0;
        public static string RFIDDevice = ((int)Enumerations.RFIDDevice.None).ToString();
        public static string DateFormat = DateFormats.MMDDYY;
        public static string CurrentLanguage = "en-US";
        public static string EventSelection = "VisualEventSelection";
        public static string CurrentBluetoothDevice = "";
        public static string CurrentBluetoothService = "";
        public static string CurrentConfiguration = "";
        public static string LastOperator = "";
        public static string MaxEBV = "999";

        /// <summary>The licensed number of handhelds; no setting changes it.</summary>
        public static int numberHHAllowedToUse;
        public static object currentRFIDDevice;

        static readonly string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations.txt");

        static Configurations()
        {
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                FieldInfo fi = eq > 0 ? typeof(Configurations).GetField(line.Substring(0, eq)) : null;
                if (fi != null && IsSetting(fi))
                    fi.SetValue(null, Convert.ChangeType(line.Substring(eq + 1), fi.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        static bool IsSetting(FieldInfo fi)
        {
            return fi.Name != "numberHHAllowedToUse" && fi.FieldType != typeof(object);
        }

        public static void SaveConfiguration()
        {
            using (StreamWriter w = new StreamWriter(file))
                foreach (FieldInfo fi in typeof(Configurations).GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (IsSetting(fi))
                        w.WriteLine(fi.Name + "=" + Convert.ToString(fi.GetValue(null), System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
