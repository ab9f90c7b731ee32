/*
 * Keeps the signed-on operator's name, language and delete permission in static fields and reads
 * or writes them against the SUPERVISORS table. IsPasswordCorrect checks a name and password and
 * loads the language and permission as a side effect. SaveLnguage writes the current language back
 * for SignOnOperator, which nothing in this class assigns except its setter. The fields are shared
 * by the whole process, so each sign-on overwrites the previous operator's values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using CommonLibrary;

namespace DataAccessLayer
{
    // Operator Management
    public static class Operator
    {
        private static string signOnOperator;
        private static string signOnOperatorLang;
        /// <summary>
        /// Changed only when IsPasswordCorrect finds the name, so an unknown name leaves the
        /// previous operator's value in place.
        /// </summary>
        private static bool isAllowDeletePastEntries;
        
        public static string SignOnOperator
        {
            get { return signOnOperator; }
            set { signOnOperator = value; }
        }

        public static string SignOnOperatorLang
        {
            get { return signOnOperatorLang; }
            set { signOnOperatorLang = value; }
        }

        public static bool IsAllowDeletePastEntries
        {
            get { return isAllowDeletePastEntries; }
            set { isAllowDeletePastEntries = value; }
        }

        public static List<string> GetLookupItems()
        {
            List<string> operatorNames = new List<string>();
            SqlCeConnection cn = ConnControl.Connection;

            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandText = "SELECT operator_name FROM SUPERVISORS";

                using (SqlCeDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        // GetSqlString(0).Value throws if an operator_name is NULL.
                        operatorNames.Add(reader.GetSqlString(0).Value);
                    }
                }
                return operatorNames;
            }
            finally { }
        }

        public static bool IsPasswordCorrect(string name, string password)
        {
            SqlCeConnection cn = ConnControl.Connection;

            // Reset before the lookup, so en-US is kept when the name is not found or the stored
            // language is NULL or empty.
            signOnOperatorLang = "en-US";
            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandText = "SELECT password,allow_delete,language FROM SUPERVISORS WHERE operator_name = @name";
                cmd.Parameters.AddWithValue("@name", name ?? "");

                bool isPasswordCorrect = false;
                using (SqlCeDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    if (reader.Read())
                    {
                        // Plain case-sensitive string equality against the stored value; a name
                        // that is not found returns false.
                        isPasswordCorrect = (reader.GetSqlString(0).Value == password);
                        isAllowDeletePastEntries = !reader.IsDBNull(1) && reader.GetBoolean(1);

                        if (!reader.IsDBNull(2) && (reader.GetString(2) != ""))
                            signOnOperatorLang = reader.GetString(2);
                    }
                }
                return isPasswordCorrect;
            }
            finally { }
        }

        public static void SaveLnguage()
        {
            SqlCeConnection cn = ConnControl.Connection;
            try
            {
                //get SqlCeCommand with proper connection if any
                SqlCeCommand cmd = cn.CreateCommand();

                //Parameterized Update SQL
                cmd.CommandText = @"update SUPERVISORS 
                             set language=@language
                             where operator_name=@name";
                // A null name or language is bound as an empty string, and no row changes when no
                // operator has that name.
                cmd.Parameters.AddWithValue("@language", signOnOperatorLang ?? "");
                cmd.Parameters.AddWithValue("@name", signOnOperator ?? "");

                //execute the SqlCeCommand
                cmd.ExecuteNonQuery();

            }
            catch (SqlCeException ex)
            {
                //eg: write to error log
                Logger.log2file("Operator", "SaveLanguage", ex.Message, ex.StackTrace);
                // Rethrows after logging with the stack trace preserved; SqlCeException has to be
                // caught before the general Exception, an order C# requires.
                throw;
            }
            catch (Exception ex)
            {
                // Reads the exception's own Message property through reflection, not its
                // InnerException, so the logged text carries that message twice.
                string innerExceptionMessage = (string)(ex.GetType().GetProperty("Message").GetValue(ex, null)).ToString();
                //eg: write to error log
                Logger.log2file("Operator", "SaveLanguage", "Exception : " + ex.Message + " - " + innerExceptionMessage, ex.StackTrace);
                throw;
            }
            finally
            {
                // Closes the connection from ConnControl, which no other method in these classes
                // closes.
                cn.Close();
            }
        }
    }
}
