/*
 * Text for the screens and messages, looked up by key in the resources of this assembly in the
 * culture that Configurations.CurrentLanguage names. A key with no text gives the key itself.
 */
using System;
using System.Globalization;

namespace CommonLibrary
{
    public static class Language
    {
        /// <summary>
        /// Format provider for the fixed-format dates (yyyyMMdd) passed to ParseExact.
        /// </summary>
        public static IFormatProvider provider = CultureInfo.InvariantCulture;

        public static string GetString(string key)
        {
            CultureInfo culture;
            try { culture = CultureInfo.GetCultureInfo(Configurations.CurrentLanguage ?? ""); }
            catch (ArgumentException) { culture = CultureInfo.InvariantCulture; }
            return Properties.Resources.ResourceManager.GetString(key, culture) ?? key;
        }
    }
}
