/*
 * Holds the program's shared database connections as lazily created static objects: one SQL Server
 * connection to the central database and two SQL Server Compact connections to the same local
 * file. Each getter creates its connection on first use and opens it if it is closed, so callers
 * receive an open, shared object. The server connection string depends on Database.isPC and, on
 * handhelds, on Configurations.ipAddressHDM and portSqlExpress. CloseSqlExpressConnection drops
 * that object so the next access rebuilds the string.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using CommonLibrary;

namespace DataAccessLayer
{
    public static class ConnControl
    {
        public static String instanceName = "DorriLixData";
        private static String dbName = "HandHeld";

        public static String saPasswd = "<sa-password>";
        public static String masterDBConnString = "Data Source=.\\" + instanceName + ";Integrated security=false; Initial Catalog=Master;user id=sa;Password=" + saPasswd;

        private static SqlCeConnection connectionSynch;
        private static SqlCeConnection connection;
        private static SqlConnection expressConnection;
        public static String connString;

        public static SqlConnection ExpressConnection
        {
            get
            {
                // The string is built only when the object is created, so a changed configured
                // address takes effect only after CloseSqlExpressConnection.
                if (expressConnection == null)
                {
                    // HDM has SQL Express both for client and server

                    if (Database.isPC)
                        connString = "Data Source=." + "\\" + instanceName + ";Integrated security=false; Initial Catalog=" + dbName + ";user id=sa;Password=" + saPasswd;
                    else//HH has on SQL CE for client, and SQL Express for server
                        connString = "Data Source=" + Configurations.ipAddressHDM + "," + Configurations.portSqlExpress + ";Integrated security=false;Initial Catalog=" + dbName + ";user id=sa;Password=" + saPasswd;

                    expressConnection = new SqlConnection(connString);
                }

                // A broken connection is closed and then reopened; an open one is handed out as is.
                if (expressConnection.State == System.Data.ConnectionState.Broken) expressConnection.Close();

                if (expressConnection.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        expressConnection.Open();
                    }
                    catch (SqlException ex)
                    {
                        // The warning text differs by platform: on a handheld the server cannot be
                        // reached, and on a PC the local instance is not running. After the
                        // warning, the error message and stack trace are logged to file and the
                        // exception is rethrown.
                        if (!Database.isPC)
                        {
                            MessageBox.Show(Language.GetString("UnableToAccessHDM"), Language.GetString("HDMDBError"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                        else
                            MessageBox.Show(Language.GetString("SQLExpressInstanceNtRunning"), Language.GetString("HDMDBError"),
                             MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                        Logger.log2file("ConnControl", "ExpressConnection", "Exception : " + ex.Message, ex.StackTrace);
                        throw ex;
                    }
                }
                return expressConnection;
            }
        }

        public static SqlCeConnection Connection
        {
            get
            {
                // Sets the shared path that ConnectionSynch also reads, so this getter must run
                // before ConnectionSynch is first used.
                Database.dbSqlCePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS";

                if (connection == null) 
                    connection = new SqlCeConnection("Data Source=" + Database.dbSqlCePath + Database.dbSqlCeFile);

                if (connection.State == System.Data.ConnectionState.Closed) connection.Open();

                return connection;
            }
        }

        public static SqlCeConnection ConnectionSynch
        {
            get
            {
                // A second, separate connection to the same local file, opened only when it is
                // closed.
                if (connectionSynch == null) connectionSynch = new SqlCeConnection("Data Source=" + Database.dbSqlCePath + Database.dbSqlCeFile);

                if (connectionSynch.State == System.Data.ConnectionState.Closed) connectionSynch.Open();

                return connectionSynch;
            }
        }

        public static void CloseSqlExpressConnection()
        {
            // Any cached connection is closed, disposed and cleared, so the next
            // ExpressConnection access rebuilds the string.
            if (expressConnection != null)
            {
                expressConnection.Close();
                expressConnection.Dispose();
                expressConnection = null;
            }
        }
    }
}
