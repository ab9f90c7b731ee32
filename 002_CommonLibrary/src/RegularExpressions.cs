/*
 * Builds anchored regex pattern strings by joining caller text without escaping, so each argument
 * must be a digit count or a single range character.
 */
using System.Windows.Forms;
using System.Data.OleDb;


namespace CommonLibrary
{
  public class RegularExpressions
  {
    public static string GetAlphaNumericRegEx(string minLength, string maxLength)
    {
      return "^([A-Za-z0-9]{"+ minLength + "," + maxLength +"})$";
    }


    public static string GetNumericRegEx(string minValue, string maxValue, string maxLength, string decimalPlaces)
    {
      string strRegEx;

      // Example: "0","9","3","2" gives ^([0-9]{0,3})\.([0-9]{0,2})$, so a matching value must
      // contain the dot.
      if (decimalPlaces == "0")
        strRegEx = "^([" + minValue + "-" + maxValue + "]{0," + maxLength + "})$";
      else
        strRegEx = "^([" + minValue + "-" + maxValue  +"]{0," + maxLength + "})\\.([0-9]{0," + decimalPlaces + "})$";

      return strRegEx;
    }



  }
}
