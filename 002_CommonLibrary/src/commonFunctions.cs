/*
 * Small helpers shared by the parts: rounding, the escaping of values kept in event XML, the
 * drawing of hidden header labels onto a picture, and the licence error texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonLibrary
{
    public static class commonFunctions
    {
        public static double RoundNum(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>Escapes the characters XML reserves; null gives an empty string.</summary>
        public static string changeFromSpecialCharacter(string text)
        {
            if (text == null)
                return "";
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>Undoes changeFromSpecialCharacter; null gives an empty string.</summary>
        public static string changeBackToSpecialCharacter(string text)
        {
            if (text == null)
                return "";
            return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>Makes a text field of a summary file into a SQL string literal.</summary>
        public static string replaceSpecialCharacterInGivenText(string text)
        {
            if (text == null)
                return "NULL";
            if (text.Length > 1 && text.StartsWith("'") && text.EndsWith("'"))
                text = text.Substring(1, text.Length - 2);
            return "N'" + text.Replace("'", "''") + "'";
        }

        /// <summary>Draws a hidden label's text where the label stands, onto the picture behind it.</summary>
        public static void DrawTransparentLabel(Label label, Graphics g)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
            if (label.TextAlign == ContentAlignment.TopCenter || label.TextAlign == ContentAlignment.MiddleCenter || label.TextAlign == ContentAlignment.BottomCenter)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (label.TextAlign == ContentAlignment.TopRight || label.TextAlign == ContentAlignment.MiddleRight || label.TextAlign == ContentAlignment.BottomRight)
                flags |= TextFormatFlags.Right;
            TextRenderer.DrawText(g, label.Text, label.Font, label.Bounds, label.ForeColor, flags);
        }

        public static string GetLicenseKeyErrorMessage(Enumerations.LICENSE_KEY_ERROR error)
        {
            switch (error)
            {
                case Enumerations.LICENSE_KEY_ERROR.Key_Expired:
                    return "The licence key has expired.";
                case Enumerations.LICENSE_KEY_ERROR.Key_Invalid:
                    return "The licence key is not valid for this computer.";
                case Enumerations.LICENSE_KEY_ERROR.File_Missing:
                    return "No licence key is registered. Register this computer under Help, About and Registration.";
                default:
                    return "";
            }
        }
    }
}
