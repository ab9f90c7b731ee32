/*
 * Runs read-only SQL Server Compact queries over BH_EVENTS and returns their rows as DataTables
 * named Events. Pending events, with status 0 or 1, are collected across sows, boars, semen
 * batches and boar groups, while GetEventsSentToHDM lists matings and removals with status 2 or 3
 * for a single sow. Several queries add placeholder columns such as eventdate, which the queries
 * leave empty, giving the tables a common shape. getPrimaryIDUsingRFID resolves a transponder tag
 * to an animal's primary identity. Every method takes its connection from ConnControl.Connection
 * and never opens or closes it.
 */
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using CommonLibrary;

namespace DataAccessLayer
{
    public class EventList
    {
        public static DataTable GetEventsNotSentToHDM()
        {
            SqlCeConnection cn = ConnControl.Connection;

            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                StringBuilder sbCmd = new StringBuilder();

                /*********FOR Sows******************************/
                sbCmd.Append("SELECT t.transaction_id , s.primary_identity , t.event_type, t.event_date, t.creation_date");
                // The literal '' eventdate column is an empty placeholder; all four branches of
                // the UNION must return these nine columns in the same order and with matching
                // types.
                sbCmd.Append(" , t.last_update_date , t.is_female, t.identity_id, '' eventdate");
                sbCmd.Append(" FROM [BH_EVENTS] t INNER JOIN [HDR_SOWS] s ON t.identity_id = s.identity_id");
                // Event codes are concatenated into the SQL as short integers rather than bound as
                // parameters. Retag and transponder events are excluded for sows here and for
                // boars below, while the semen batch and boar group branches keep every event
                // type.
                sbCmd.Append(" WHERE (t.status=0 or t.status=1) and t.is_deleted = 0" +
                    "   and t.event_type <> " + (short)Enumerations.EventCode.SOW_RETAG + " and t.event_type <>" + (short)Enumerations.EventCode.TRANSPONDER);
                
                // UNION, not UNION ALL, so a row produced by more than one branch appears once;
                // since transaction_id is part of every row, this happens only when an identity_id
                // is present in two header tables.
                sbCmd.Append(" UNION ");
                /*********FOR Boars******************************/
                sbCmd.Append(" SELECT t.transaction_id , b.primary_identity , t.event_type , t.event_date, t.creation_date, t.last_update_date, t.is_female, t.identity_id, '' eventdate");
                sbCmd.Append(" FROM [BH_EVENTS] t INNER JOIN [HDR_BOARS] b ON t.identity_id = b.identity_id WHERE (t.status=0 or t.status=1)" +
                    " and t.is_deleted = 0  and t.event_type <>" + (short)Enumerations.EventCode.BOAR_RETAG + " and t.event_type <>" + (short)Enumerations.EventCode.TRANSPONDER);

                sbCmd.Append(" UNION ");
                /*********For Semen Batches******************************/
                sbCmd.Append(" SELECT t.transaction_id, b.primary_identity, t.event_type, t.event_date, t.creation_date, t.last_update_date, t.is_female, t.identity_id, '' eventdate");
                sbCmd.Append(" FROM [BH_EVENTS] t INNER JOIN [HDR_SEMEN_BATCHES] b ON t.identity_id = b.identity_id WHERE (t.status=0 or t.status=1) and t.is_deleted = 0");

                sbCmd.Append(" UNION ");
                /*********FOR Boar Group******************************/
                sbCmd.Append(" SELECT t.transaction_id , b.primary_identity, t.event_type, t.event_date, t.creation_date, t.last_update_date, t.is_female, t.identity_id , '' eventdate");
                sbCmd.Append(" FROM [BH_EVENTS] t INNER JOIN [HDR_BOAR_GROUPS] b ON t.identity_id = b.identity_id WHERE (t.status=0 or t.status=1) and t.is_deleted = 0");

                cmd.CommandText = sbCmd.ToString();
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                DataTable dt = new DataTable("Events");
                da.Fill(dt);
                return dt;
            }
            finally { }
        }
        public static DataTable GetCurrentEvents()
        {
            SqlCeConnection cn = ConnControl.Connection;

            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select transaction_id , primary_identity , event_type, event_date, creation_date, last_update_date , is_female, identity_id from CURRENT_EVENTS";
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                DataTable dt = new DataTable("Events");
                da.Fill(dt);
                // Added after Fill, so eventdate holds DBNull in every row; this gives the table
                // the same column names as GetEventsNotSentToHDM.
                dt.Columns.Add("eventdate");
                return dt;
            }
            finally { }
        }
        public static DataTable GetEventsSentToHDM(string identity)
        {
            SqlCeConnection cn = ConnControl.Connection;

            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                StringBuilder sbCmd = new StringBuilder();

                // Event_Type reads Mating for MATINGS and Removal for any other type, which after
                // the WHERE clause can only be SOW_DEATH or SOW_TRANSFER.
                sbCmd.Append("Select t.transaction_id as eventid," +
                   "s.primary_identity, " +
                   "(case when t.event_type=" + (short)Enumerations.EventCode.MATINGS + " then 'Mating' ELSE 'Removal' END) as Event_Type, " + "t.xml_event_fields, event_date as Event_Date");
                sbCmd.Append(" From [HDR_SOWS] s LEFT JOIN BH_EVENTS t " +
                    " on t.identity_id=s.identity_id  ");

                // A mating qualifies only while the sow is not disposed and its date falls from
                // date_last_served up to, but not including, five days later. For example, a sow
                // served on day 10 has matings dated day 10 to day 14 returned, and one on day 15
                // is not. Removal events qualify only once date_disposed is set.
                sbCmd.Append(" where s.primary_identity=@identity" +
                    " and ((event_type=" + (short)Enumerations.EventCode.MATINGS + " and date_disposed is null and event_date<" +
                    "DateAdd(d,5,date_last_served) ");

                //Removal Rule
                sbCmd.Append(" AND event_date>=date_last_served ) or (event_type in (" +
                    (short)Enumerations.EventCode.SOW_DEATH + "," +
                    (short)Enumerations.EventCode.SOW_TRANSFER +
                    ") and date_disposed is not null)) and (t.status=2 or t.status=3) and is_deleted=0 order by transaction_id");

                // The finished query keeps only status 2 or 3, the counterpart of the 0 or 1
                // filter in GetEventsNotSentToHDM. Because these filters test BH_EVENTS columns, a
                // sow with no matching event yields no rows despite the LEFT JOIN.
                cmd.CommandText = sbCmd.ToString();
                // A null identity is bound as an empty string.
                cmd.Parameters.AddWithValue("@identity", identity ?? "");
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                DataTable dt = new DataTable("Events");
                da.Fill(dt);
                return dt;
            }
            finally { }
        }

        public static string getPrimaryIDUsingRFID(string rfid)
        {
            SqlCeConnection cn = ConnControl.Connection;
            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT primary_identity from [HDR_SOWS] WHERE transponder=@rfid";
                cmd.Parameters.AddWithValue("@rfid", rfid ?? "");
                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches. The same command and @rfid parameter are then reused for the boar
                // lookup, so a tag found in HDR_SOWS is never looked up in HDR_BOARS. A matched
                // row with a NULL primary_identity returns DBNull, whose ToString is an empty
                // string.
                object obj = cmd.ExecuteScalar();
                if (obj == null)
                {
                    cmd.CommandText = "SELECT primary_identity from [HDR_BOARS] WHERE transponder=@rfid";
                    obj = cmd.ExecuteScalar();
                    if (obj == null)
                        return "";
                    else
                        return obj.ToString();
                }
                else
                    return obj.ToString();
            }
            finally { }

        }

        public static DataTable GetFosterings()
        {
            SqlCeConnection cn = ConnControl.Connection;
            try
            {
                SqlCeCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                StringBuilder sbCmd = new StringBuilder();
                // Returns every non-deleted fostering event across all animals. The literal ''
                // columns are placeholders the query leaves empty, and status is not filtered, so
                // both pending and sent fosterings appear.
                sbCmd.Append("SELECT event_date" +
                                     ", event_type" +
                                     ", transaction_id" +
                                     ", xml_event_fields" +
                                     ", '' as parity_display" +
                                     ", '' as event" +
                                     ", '' as detail" +
                                     ", '' as eventdate" +
                                     ", '' as parity" +
                                     ", '' as cycle" +
                                     ", status" +
                                  " FROM [BH_EVENTS]" +
                                 " WHERE event_type = " + (short)Enumerations.EventCode.FOSTERING + " and is_deleted=0");

                cmd.CommandText = sbCmd.ToString();
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                DataTable dt = new DataTable("Events");
                da.Fill(dt);
                return dt;
            }
            finally { }
        }
    }
}
