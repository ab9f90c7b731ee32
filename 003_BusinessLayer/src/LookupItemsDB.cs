/*
 * Runs the queries behind the LookupItems cache on the shared SQL Server Compact connection from
 * ConnControl, and each call returns a fresh list of strings. Code lists come from COMMON_LOOKUPS
 * as "display:value:synonym" strings. Barns, rooms and pens come as distinct, sorted values from
 * LOCATIONS, with each level filtered by the levels above it. Commands and readers are disposed
 * after each call, but the connection is not closed here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer
{
    internal static class LookupItemsDB
    {

        internal static List<string> GetLookupItems(int lookupType)
        {
            // An empty sex makes the filter "sex = @sex or sex = ''" match only rows whose sex is
            // empty.
            string x = "";
            return GetLookupItems(lookupType, x);
        }

        internal static List<string> GetLookupItems(int lookupType, string sex)
        {
            List<string> stateOptions = new List<string>();

            SqlCeConnection conn = ConnControl.Connection;
            using (SqlCeCommand myCommand = conn.CreateCommand())
            {

                // Rows of lookup_type 255 join every list, and rows with an empty sex join every
                // sex. DISTINCT applies to the name and synonym pair, so a name that has two
                // synonyms appears twice.
                myCommand.CommandText = "SELECT DISTINCT long_name,synonym " + @"                         
                                      FROM COMMON_LOOKUPS 
                                     WHERE (lookup_type = @lookup_type or lookup_type = 255) 
                                       and (sex = @sex or sex = '') 
                                     ORDER BY long_name";

                // The parameter is TinyInt, so lookupType must fit in 0 to 255.
                myCommand.Parameters.Add("@lookup_type", System.Data.SqlDbType.TinyInt);
                myCommand.Parameters["@lookup_type"].Direction = System.Data.ParameterDirection.Input;
                myCommand.Parameters["@lookup_type"].Value = lookupType;

                // The parameter is declared with size 1, matching single-letter sex codes such as
                // "B" and "S".
                myCommand.Parameters.Add("@sex", System.Data.SqlDbType.NVarChar, 1);
                myCommand.Parameters["@sex"].Direction = System.Data.ParameterDirection.Input;
                myCommand.Parameters["@sex"].Value = sex;

                using (SqlCeDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        // A name starting with '*' is a translation key: its localized text is the
                        // display, and the value is the name without '*' and with '_' turned into
                        // spaces, so "*Ab_cd" gives value "Ab cd". Any other name is both display
                        // and value. A null synonym becomes empty, so each item has three parts
                        // unless a name contains ':'.
                        if (reader["long_name"].ToString().IndexOf("*") == 0) //it is from the cross-tab
                        {
                            stateOptions.Add(Language.GetString(reader.GetSqlString(0).Value) + ":" + reader.GetSqlString(0).Value.Substring(1).Replace("_", " ") + ":" + (reader.IsDBNull(1) ? "" : reader.GetSqlString(1).Value));
                        }
                        else
                        {
                            stateOptions.Add(reader.GetSqlString(0).Value + ":" + reader.GetSqlString(0).Value + ":" + (reader.IsDBNull(1) ? "" : reader.GetSqlString(1).Value));
                        }
                    }
                }
                return stateOptions;
            }
        }

        internal static List<string> GetBarns()
        {
            List<string> stateOptions = new List<string>();

            SqlCeConnection conn = ConnControl.Connection;
            using (SqlCeCommand myCommand = conn.CreateCommand())
            {

                // There is no filter, so every barn in LOCATIONS appears once, in sorted order.
                myCommand.CommandText = "SELECT DISTINCT barn " + @" 
                                      FROM LOCATIONS 
                                     ORDER BY barn";
                using (SqlCeDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                {
                    while (reader.Read()) stateOptions.Add(reader.GetSqlString(0).Value);
                }

                return stateOptions;
            }
        }

        internal static List<string> GetRooms(string barn)
        {
            List<string> stateOptions = new List<string>();

            SqlCeConnection conn = ConnControl.Connection;
            using (SqlCeCommand myCommand = conn.CreateCommand())
            {

                // Only rooms of the given barn are returned; an unknown barn yields an empty list,
                // which LookupItems then caches.
                myCommand.CommandText = "SELECT DISTINCT room " + @" 
                                      FROM LOCATIONS 
                                     WHERE barn = @barn 
                                     ORDER BY room";
                myCommand.Parameters.Add("@barn", System.Data.SqlDbType.NVarChar);
                myCommand.Parameters["@barn"].Direction = System.Data.ParameterDirection.Input;
                myCommand.Parameters["@barn"].Value = barn;

                using (SqlCeDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        stateOptions.Add(reader.GetSqlString(0).Value);
                    }
                }

                return stateOptions;
            }
        }

        internal static List<string> GetPens(string barn, string room)
        {

            List<string> stateOptions = new List<string>();

            SqlCeConnection conn = ConnControl.Connection;
            using (SqlCeCommand myCommand = conn.CreateCommand())
            {

                // Filtering on barn as well as room keeps out the pens of a room with the same
                // name in another barn.
                myCommand.CommandText = "SELECT DISTINCT pen " + @" 
                                      FROM LOCATIONS 
                                     WHERE barn = @barn 
                                       and room = @room
                                     ORDER BY pen";
                myCommand.Parameters.Add("@barn", System.Data.SqlDbType.NVarChar);
                myCommand.Parameters["@barn"].Direction = System.Data.ParameterDirection.Input;
                myCommand.Parameters["@barn"].Value = barn;

                myCommand.Parameters.Add("@room", System.Data.SqlDbType.NVarChar);
                myCommand.Parameters["@room"].Direction = System.Data.ParameterDirection.Input;
                myCommand.Parameters["@room"].Value = room;

                using (SqlCeDataReader reader = myCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                {
                    while (reader.Read()) stateOptions.Add(reader.GetSqlString(0).Value);

                }
                return stateOptions;
            }
        }

    }
}
