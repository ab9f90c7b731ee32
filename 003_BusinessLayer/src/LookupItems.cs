/*
 * Caches the picker lists read through LookupItemsDB in one static dictionary that all callers
 * share. Lookup types, sexed or not, are keyed by sex plus type, and
 * location lists by barn/room paths. Each getter fills its key on first use and serves the stored
 * list after that. RefreshAllLookupItems empties the cache and preloads many keys. GetLookupItems
 * turns the cached colon-separated strings into DisplayMember/ValueMember tables, and
 * GetYesNoDataTable builds a yes/no table of the same shape.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer
{
    public static class LookupItems
    {
        #region members

        /// <summary>
        /// Lists are stored by reference, so one list preloaded under several keys is a single
        /// object. Only RefreshAllLookupItems clears this, so a cached list is not reread until
        /// then.
        /// </summary>
        private static Dictionary<string, List<string>> LookupDictionary;

        #endregion

        #region private methods

        /// <summary>
        /// Types 1, 4, 18 and 34 are sexed: their cache key starts with the sex, and they are
        /// fetched filtered by that sex.
        /// </summary>
        private static bool IsSexed(int lookupType)
        {
            if (lookupType == 1 ||
                lookupType == 4 ||
                lookupType == 18 ||
                lookupType == 34)
                return true;

            return false;
        }
        #endregion //private methods

        #region public methods

        /// <summary>
        /// lookupType must be a numeric string, because Convert.ToInt32 throws FormatException
        /// otherwise. For a sexed type the key is sex plus type, so sex "S" with type "4" gives
        /// "S4". Any other type is keyed the same way, so sex "S" with type "7" gives "S7".
        /// </summary>
        public static DataTable GetLookupItems(string sex, string lookupType)
        {
            var dt = new DataTable();
            dt.Columns.Add("DisplayMember", typeof(string));
            dt.Columns.Add("ValueMember", typeof(string));

            DataRow dr;

            string key = sex + lookupType;

            // On a miss the list is read once and stored, so later calls with the same key see the
            // stored list even if the table changes.
            if ( !LookupDictionary.ContainsKey(key) )
            {
                if ( IsSexed(Convert.ToInt32(lookupType)))
                {
                    LookupDictionary.Add(key,
                                         LookupItemsDB.GetLookupItems(Convert.ToInt32(lookupType), sex));
                }
                else
                {
                    LookupDictionary.Add( key, LookupItemsDB.GetLookupItems(Convert.ToInt32(lookupType)));
                }
            }

            // Each item is split on ':'. Two parts are value then synonym, and three parts are
            // display, value and synonym. A non-empty synonym is added to the display in brackets,
            // so "Ab:Cd:X" gives display "Ab [X]" and value "Cd". With any other part count the
            // row is still added, but both columns stay DBNull.
            foreach (string item in LookupDictionary[key])
            {
                dr = dt.NewRow();


                var splitOption = item.Split(':');
                if (splitOption.Length == 2)
                {
                    // Both columns start as the first part; only the display column gets the
                    // bracketed synonym.
                    dr[0] = dr[1] = splitOption[0];
                    if (splitOption[1] != "")
                        dr[0] = dr[0].ToString() + " [" + splitOption[1] + "]";
                }
                else if (splitOption.Length == 3)
                {
                    dr[0] = splitOption[0];
                    dr[1] = splitOption[1];
                    if (splitOption[2] != "")
                        dr[0] = dr[0].ToString() + " [" + splitOption[2] + "]";
                }
                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// The fixed key "Barns" is used, and the caller receives the cached list itself, so
        /// changes made to it are seen by every later caller.
        /// </summary>
        public static List<string> GetBarns()
        {
            string key = "Barns";

            if (!LookupDictionary.ContainsKey(key))
            {
                LookupDictionary.Add(key, LookupItemsDB.GetBarns());
            }

            return LookupDictionary[key];
        }

        public static List<string> GetRooms(string barn)
        {
            // Room lists are keyed per barn, so barn "1" gives "B|1", and GetPens extends that to
            // "B|1|R|" plus the room. The '|' separators keep these keys apart from lookup keys
            // such as "B1".
            string key = "B|" + barn;

            if (!LookupDictionary.ContainsKey(key))
            {
                LookupDictionary.Add(key, LookupItemsDB.GetRooms(barn));
            }

            return LookupDictionary[key];
        }

        public static List<string> GetPens(string barn, string room)
        {
            string key = "B|" + barn + "|R|" + room;
            if ( !LookupDictionary.ContainsKey(key))
            {
                LookupDictionary.Add(key, LookupItemsDB.GetPens(barn, room));
            }

            return LookupDictionary[key];
        }

        #endregion //public methods

        #region class constructor

        /// <summary>
        /// This runs before any member is used, so the dictionary exists even if
        /// RefreshAllLookupItems is never called.
        /// </summary>
        static LookupItems()
        {
            LookupDictionary = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Each list is queried once and stored under every key that shares it; type 7, for
        /// example, is read once and stored as "B7", "S7" and "G7". The list read for type 1 with
        /// "B" also serves "A1". Sexed types 4, 18 and 34 are read separately for "B" and "S".
        /// </summary>
        public static void RefreshAllLookupItems()
        {
            // Clearing first is required, because Dictionary.Add throws on a key that is already
            // present. For the same reason each key may appear only once below.
            LookupDictionary.Clear();

            List<string> lookupItems;

            lookupItems = LookupItemsDB.GetLookupItems(1, "B");
            LookupDictionary.Add("B1", lookupItems);
            LookupDictionary.Add("A1", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(1, "S");
            LookupDictionary.Add("S1", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(2);
            LookupDictionary.Add("B2", lookupItems);
            LookupDictionary.Add("S2", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(3);
            LookupDictionary.Add("S3", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(6);
            LookupDictionary.Add("S6", lookupItems);
            LookupDictionary.Add("B6", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(36);
            LookupDictionary.Add("S36", lookupItems);
            LookupDictionary.Add("B36", lookupItems);

            LookupDictionary.Add("A31", LookupItemsDB.GetLookupItems(31));

            LookupDictionary.Add("B4", LookupItemsDB.GetLookupItems(4, "B"));
            LookupDictionary.Add("S4", LookupItemsDB.GetLookupItems(4, "S"));

            lookupItems = LookupItemsDB.GetLookupItems(7);
            LookupDictionary.Add("B7", lookupItems);
            LookupDictionary.Add("S7", lookupItems);
            LookupDictionary.Add("G7", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(8);
            LookupDictionary.Add("B8", lookupItems);
            LookupDictionary.Add("S8", lookupItems);
            LookupDictionary.Add("G8", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(9);
            LookupDictionary.Add("B9", lookupItems);
            LookupDictionary.Add("S9", lookupItems);
            LookupDictionary.Add("G9", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(17);
            LookupDictionary.Add("B17", lookupItems);
            LookupDictionary.Add("S17", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(16);
            LookupDictionary.Add("B16", lookupItems);
            LookupDictionary.Add("S16", lookupItems);

            LookupDictionary.Add("B18", LookupItemsDB.GetLookupItems(18, "B"));
            LookupDictionary.Add("S18", LookupItemsDB.GetLookupItems(18, "S"));

            lookupItems = LookupItemsDB.GetLookupItems(20);
            LookupDictionary.Add("B20", lookupItems);
            LookupDictionary.Add("S20", lookupItems);

            lookupItems = LookupItemsDB.GetLookupItems(19);
            LookupDictionary.Add("B19", lookupItems);
            LookupDictionary.Add("S19", lookupItems);

            LookupDictionary.Add("B34", LookupItemsDB.GetLookupItems(34, "B"));
            LookupDictionary.Add("S34", LookupItemsDB.GetLookupItems(34, "S"));

            LookupDictionary.Add("S35", LookupItemsDB.GetLookupItems(35, "S"));

            LookupDictionary.Add("S5", LookupItemsDB.GetLookupItems(5, "S"));

            LookupDictionary.Add("S21", LookupItemsDB.GetLookupItems(21, "S"));

            LookupDictionary.Add("S22", LookupItemsDB.GetLookupItems(22, "S"));

            lookupItems = LookupItemsDB.GetLookupItems(29);
            LookupDictionary.Add("B29", lookupItems);
            LookupDictionary.Add("S29", lookupItems);

            // The type 24 lists come from DataAccessLayer.Operator, not LookupItemsDB, and are
            // shared by the "S", "B" and "A" keys.
            lookupItems = DataAccessLayer.Operator.GetLookupItems();
            LookupDictionary.Add("S24", lookupItems);
            LookupDictionary.Add("B24", lookupItems);
            LookupDictionary.Add("A24", lookupItems);

            LookupDictionary.Add("S25", LookupItemsDB.GetLookupItems(25, "S"));

            LookupDictionary.Add("S26", LookupItemsDB.GetLookupItems(26, "S"));

            LookupDictionary.Add("S27", LookupItemsDB.GetLookupItems(27, "S"));

            LookupDictionary.Add("S28", LookupItemsDB.GetLookupItems(28, "S"));

            lookupItems = LookupItemsDB.GetLookupItems(30);
            LookupDictionary.Add("S30", lookupItems);
            LookupDictionary.Add("B30", lookupItems);
            
            LookupDictionary.Add("S33", LookupItemsDB.GetLookupItems(33, "S"));
            lookupItems = LookupItemsDB.GetLookupItems(32);
            LookupDictionary.Add("B32", lookupItems);
            LookupDictionary.Add("S32", lookupItems);
        }

        #endregion //class constructor

        #region public methods

        /// <summary>
        /// A new table is built on every call and never cached. Displays are localized through
        /// Language, but the values are always the fixed strings "Yes" and "No". A field that is
        /// not required gets a leading blank row, so the user can leave it unset.
        /// </summary>
        public static DataTable GetYesNoDataTable(bool isRequiredField)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("DisplayMember", typeof(string));
            dt.Columns.Add("ValueMember", typeof(string));

            DataRow dr;

            if (!isRequiredField)
            {
                dr = dt.NewRow();
                dr[0] = "";
                dr[1] = "";
                dt.Rows.Add(dr);
            }

            dr = dt.NewRow();
            dr[0] = Language.GetString("Yes");
            dr[1] = "Yes";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = Language.GetString("No");
            dr[1] = "No";
            dt.Rows.Add(dr);

            return dt;
        }
        
        #endregion
    }
}
