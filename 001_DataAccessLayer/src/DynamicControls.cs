/*
 * Reads the data-entry field definitions stored in DATA_ENTRY_ITEMS for one event code and,
 * through an instance, writes edits back to them. The static GetEventControls picks the SQL Server
 * Compact connection or the SQL Server Express connection from Database.isPC and returns only
 * placed, keyed items. GetEventControls1 always uses the Express connection and keeps its adapter
 * and command builder in fields. Save depends on that state, so it must be called on the same
 * instance after GetEventControls1 has run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using CommonLibrary;

namespace DataAccessLayer
{
    public class DynamicControls
    {
        /// <summary>
        /// The adapter and command builder left here by GetEventControls1 for Save stay null until
        /// that method has run.
        /// </summary>
        private SqlDataAdapter da;
        private SqlCommandBuilder sqlCB;

        public static DataSet GetEventControls(Enumerations.EventCode eventCode)
        {
            IDbConnection con;
            // When isPC is false the Compact connection is used; the casts below test the same
            // flag, so the command type always matches the provider chosen here.
            if (!Database.isPC)
                con = ConnControl.Connection;
            else
                con = ConnControl.ExpressConnection;

            try
            {
                IDbCommand cmd = con.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // Items with position -1 or an empty data_item_key are left out, and the rows come
                // back sorted by position.
                cmd.CommandText = "SELECT data_item_key" +
                                        ", event_code" +
                                        ", data_type" +
                                        ", lookup_code" +
                                        ", label" +
                                        ", userdefined" +
                                        ", position" +
                                        ", must_show" +
                                        ", must_fill" +
                                        ", number_chars" +
                                        ", number_decs" +
                                        ", min_value" +
                                        ", max_value" +
                                        ", options" +
                                        ", default_value" +
                                    " FROM DATA_ENTRY_ITEMS" +
                                     " WHERE event_code = @eventCode" +
                                       " and position <> -1" +
                                       " and data_item_key<>''  " +
                                    " ORDER BY position";

                if (!Database.isPC)
                    ((SqlCeCommand)cmd).Parameters.Add("@eventCode", Convert.ToInt32(eventCode));
                else
                    ((SqlCommand)cmd).Parameters.Add("@eventCode", Convert.ToInt32(eventCode));
                
                IDbDataAdapter da;
                if (!Database.isPC)
                    da = new SqlCeDataAdapter((SqlCeCommand)cmd);
                else
                    da = new SqlDataAdapter((SqlCommand)cmd);
                DataSet ds = new DataSet();
                // Fill puts the result into a single table of the new DataSet.
                da.Fill(ds);
                return ds;
            }
            finally { }
        }

        public DataSet GetEventControls1(Enumerations.EventCode eventCode, bool tmpGarbage)
        {
            SqlConnection cn = ConnControl.ExpressConnection;

            try
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // Unlike the static query, this one returns every item of the event code,
                // including those at position -1 or with an empty key.
                cmd.CommandText = "SELECT data_item_key" +
                                        ", event_code" +
                                        ", data_type" +
                                        ", lookup_code" +
                                        ", label" +
                                        ", userdefined" +
                                        ", position" +
                                        ", must_show" +
                                        ", must_fill" +
                                        ", number_chars" +
                                        ", number_decs" +
                                        ", min_value" +
                                        ", max_value" +
                                        ", options" +
                                        ", default_value" +
                                    " FROM DATA_ENTRY_ITEMS" +
                                     " WHERE event_code=@eventCode" +
                                    " ORDER BY position";

                cmd.Parameters.Add("@eventCode", Convert.ToInt32(eventCode));

                da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                // The builder attaches to da and derives insert, update and delete commands from
                // the SELECT above.
                sqlCB = new SqlCommandBuilder(da);

                return ds;
            }
            finally { }
        }

        public void Save(DataSet ds)
        {
            // Makes the builder generate the update command now; Update then applies each added,
            // changed or deleted row of ds to DATA_ENTRY_ITEMS. If GetEventControls1 has not run
            // on this instance, sqlCB is still null and this line throws.
            sqlCB.GetUpdateCommand();
            da.Update(ds);
        }
    }
}
