/*
 * Passes file and database logging to DataAccessLayer.Logger and runs small queries on the shared
 * ConnControl.ExpressConnection. Each query method creates a command on that connection, runs it
 * and disposes the command without opening or closing the connection. ExecuteScalar therefore
 * needs the connection already open. The scalar methods unbox their result straight to int, so the
 * counted or maximum column has to come back as an int.
 */
namespace BusinessLayer
{
    public class LogBL
    {
        public static void log2file(string className, string routine, string actionPerformed)
        {
            DataAccessLayer.Logger.log2file(className, routine, actionPerformed);
        }
        public static void log2file(string className, string routine, string exception, string stacktrace)
        {
            DataAccessLayer.Logger.log2file(className, routine, exception,stacktrace);
        }

        public static void log2DBForHDMUser(CommonLibrary.Enumerations.HDMEventType eType, string hhId, string hhIP, int numTrans, string content, bool isNewSync)
        {
            DataAccessLayer.Logger.log2DB(eType, hhId, hhIP, numTrans, content, isNewSync);
        }

        public static int maxTransactionIdHDM()
        {
            System.Data.SqlClient.SqlConnection conn = DataAccessLayer.ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT max(transaction_id) FROM [BH_EVENTS]";
            object result = cmd.ExecuteScalar();
            cmd.Dispose();
            // MAX over an empty table gives DBNull, whose ToString is empty, so an empty BH_EVENTS
            // returns 0.
            if (result == null || result.ToString() == "") return 0;
            else return (int)result;
        }

        public static int checkIfAllTransHasNotBeenExported()
        {
            System.Data.SqlClient.SqlConnection conn = DataAccessLayer.ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
            // Counts rows that are status 1 and not deleted, plus rows that are status 2 or 3 and
            // deleted.
            cmd.CommandText = "SELECT COUNT(*) FROM [BH_EVENTS] WHERE ((Status=1 and is_deleted=0) or (status in (2,3) and is_deleted=1))";
            object result = cmd.ExecuteScalar();
            cmd.Dispose();
            if (result == null || result.ToString() == "") return 0;
            else return (int)result;
        }

        public static int numTransactionRecFromHDC(int transID)
        {
            System.Data.SqlClient.SqlConnection conn = DataAccessLayer.ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
            // transID is appended as text. With ids 9, 11 and 12 and transID 10, the count is 2.
            cmd.CommandText = "SELECT count(transaction_id) FROM [BH_EVENTS] WHERE transaction_id>"+transID;
            object result = cmd.ExecuteScalar();
            cmd.Dispose();

            if (result == null) return 0;
            else return (int)result;
        }

        public static System.Data.DataTable getEventLogData()
        {
            System.Data.SqlClient.SqlConnection conn = DataAccessLayer.ConnControl.ExpressConnection;
            System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM [EventLog] WHERE hsf_id>0 ORDER BY eventId";
            // Fill opens the connection itself if it is closed. Only EventLog rows with hsf_id
            // above 0 are returned, ordered by eventId, as the first table.
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            System.Data.DataSet ds = new System.Data.DataSet();
            da.Fill(ds);
            da.Dispose();
            cmd.Dispose();
            return ds.Tables[0];
        }

    }
}
