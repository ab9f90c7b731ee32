/*
 * Creates, upgrades and clears two copies of one herd-records schema: a SQL Server Compact file on
 * the handheld and a SQL Server database on the PC. The table definitions live in string fields,
 * and both create methods run most of them, so each must parse under both engines. SetHardwareType
 * must run first because it sets the static isPC flag and the folder that CreateHDCDatabase builds
 * the file in. Each create method either builds every table inside one transaction or, when the
 * store already exists, runs a series of idempotent checks that add missing columns and tables.
 * The clear methods all use the shared compact connection from ConnControl.
 */
using System;
using CommonLibrary;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Microsoft.Win32;
using System.Data;

namespace DataAccessLayer
{
    /// <summary>
    /// Instance members hold the schema text and do creation; the static members hold the shared
    /// path, platform flag and clearing routines, so clearing needs no instance.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// The static initializer reads ConnControl.instanceName once, when the class is first
        /// touched, so later changes to that name are not reflected in this key.
        /// </summary>
        public static string strXPDBKey = @"HKEY_LOCAL_MACHINE\Software\DorriLixCareSQL\Mobile\" + ConnControl.instanceName + @"\DBState";
        public static string strVistaDBKey = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\DorriLixCareSQL\Mobile\" + ConnControl.instanceName + @"\DBState";

        

        /// <summary>
        /// The path and file name both start with a backslash, so plain concatenation gives the
        /// full file path. This default stays in force on a PC, because SetHardwareType only
        /// reassigns it on the handheld.
        /// </summary>
        public static string dbSqlCePath = @"\My Documents";
        public static string dbSqlCeFile = @"\Care.sdf";
        /// <summary>
        /// Static and shared by every caller; it stays false until SetHardwareType has run.
        /// </summary>
        public static bool isPC;
        /// <summary>
        /// Shared by both create methods, so every type here must exist in SQL Server and in SQL
        /// Server Compact. The NOT NULL columns (parity, cycle, status, cull flag) must be supplied
        /// on every insert because no defaults are declared.
        /// </summary>
        private string createSowsTable = @"
                    CREATE TABLE [HDR_SOWS] (
                        identity_id [nvarchar](15) NOT NULL,                        
                        primary_identity [nvarchar](15) NOT NULL,
                        transponder [nvarchar](20) NULL,
                        tattoo [nvarchar](15) NULL,
                        alt_id_1 [nvarchar](15) NULL,
                        alt_id_2 [nvarchar](15) NULL,
                        alt_id_3 [nvarchar](15) NULL,
	                    genetics [nvarchar](30) NULL,
	                    herd_category [nvarchar](30) NULL,
	                    name [nvarchar](30) NULL,
	                    origin [nvarchar](30) NULL,
	                    date_of_birth [datetime] NULL,
	                    date_last_served [datetime] NULL,
	                    date_last_farrowed [datetime] NULL,
	                    date_last_weaned [datetime] NULL,
	                    date_last_event [datetime] NULL,
	                    date_arrived [datetime] NULL,
	                    date_gilt_arrived [datetime] NULL,
	                    date_gilt_service [datetime] NULL,
	                    date_disposed [datetime] NULL,
                        died [tinyint] NULL,
                        current_parity [tinyint] NOT NULL,
                        current_cycle [tinyint] NOT NULL, 
                        current_status [tinyint] NOT NULL,
	                    barn [nvarchar](12) NULL,
	                    room [nvarchar](12) NULL,
	                    pen [nvarchar](12) NULL,
                        is_marked_for_cull [bit] NOT NULL,
                        gilt_heat_checks [tinyint] NULL
                                     )";
        /// <summary>
        /// The key is added by a separate ALTER after the CREATE, so it must always run after
        /// createSowsTable; identity_id is then unique, and a duplicate insert fails.
        /// </summary>
        private string createSowsTablePK = "ALTER TABLE [HDR_SOWS] ADD CONSTRAINT PK_SowIdentityId PRIMARY KEY (identity_id);";
        /// <summary>
        /// Has the same identity columns as the sow table but fewer date fields; vasectomized and
        /// is_marked_for_cull are NOT NULL with no default.
        /// </summary>
        private string createBoarsTable = @"
                    CREATE TABLE [HDR_BOARS] (
                        identity_id [nvarchar](15) NOT NULL,                        
                        primary_identity [nvarchar](15) NOT NULL,
                        transponder [nvarchar](20) NULL,
                        tattoo [nvarchar](15) NULL,
                        alt_id_1 [nvarchar](15) NULL,
                        alt_id_2 [nvarchar](15) NULL,
                        alt_id_3 [nvarchar](15) NULL,
	                    genetics [nvarchar](30) NULL,
	                    herd_category [nvarchar](30) NULL,
	                    name [nvarchar](30) NULL,
	                    origin [nvarchar](30) NULL,
	                    date_of_birth [datetime] NULL,
	                    date_arrived [datetime] NULL,
	                    date_disposed [datetime] NULL,
                        died [bit] NULL,
                        current_status [tinyint] NOT NULL,
                        is_marked_for_cull [bit] NOT NULL,
                        vasectomized [bit] NOT NULL
                                     )";
        private string createBoarsTablePK = "ALTER TABLE [HDR_BOARS] ADD CONSTRAINT PK_BoarIdentityId PRIMARY KEY (identity_id);";
        /// <summary>
        /// Declares no primary key, so duplicate identity_id rows are accepted here.
        /// </summary>
        private string createBoarGroupsTable = @"
                    CREATE TABLE [HDR_BOAR_GROUPS] (
                        identity_id [nvarchar](15) NOT NULL,                        
                        primary_identity [nvarchar](15) NOT NULL,
	                    date_arrived [datetime] NOT NULL,
	                    date_disposed [datetime] NULL
                                     )";
        /// <summary>
        /// Neither the join table nor the leave table has a key, and both are created by each
        /// create method but emptied by none of the clear methods.
        /// </summary>
        private string createBoarGroupJoinTable = @"
                    CREATE TABLE [HDR_BOAR_GROUP_JOIN] (
                        identity_id [nvarchar](15) NOT NULL,
                        date_joined [DateTime] NOT NULL,
	                    boarGroupID [nvarchar](15) NOT NULL
                                     )";
        private string createBoarGroupLeaveTable = @"
                    CREATE TABLE [HDR_BOAR_GROUP_LEAVE] (
                        identity_id [nvarchar](15) NOT NULL,
                        date_left [DateTime] NOT NULL,
	                    boarGroupID [nvarchar](15) NOT NULL
                                     )";
        /// <summary>
        /// doses_used is NOT NULL with no default, while doses_collected may be null.
        /// </summary>
        private string createSemenBatchesTable = @"
                    CREATE TABLE [HDR_SEMEN_BATCHES] (
                        identity_id [nvarchar](15) NOT NULL,                        
                        primary_identity [nvarchar](15) NOT NULL,
	                    genetics [nvarchar](30) NULL,
	                    date_collected [datetime] NOT NULL,
	                    date_expires [datetime] NULL,
	                    doses_collected [int] NULL,
	                    doses_used [int] NOT NULL
                                     )";
        /// <summary>
        /// Used only by the PC database. Unlike the handheld layout it carries htf_filename and no
        /// hdm_transaction_id; transaction_id is numbered by IDENTITY(1,1), so the first row gets 1
        /// and each insert adds 1.
        /// </summary>
        private string createHDMTransactionTable = @"
			CREATE TABLE [BH_EVENTS] (
				transaction_id [int] IDENTITY(1,1) NOT NULL,
                identity_id [nvarchar](15) NULL,                        
	            is_female [bit] NOT NULL,
	            event_date [datetime] NOT NULL,
	            event_type [smallint] NOT NULL,
	            htf_filename [nvarchar](70) NULL, 
                status [tinyint] NOT NULL,
	            is_deleted [bit] NOT NULL,
	            is_updated [bit] NOT NULL,
	            creation_date [datetime] NOT NULL,
	            last_update_date [datetime] NULL,
	            xml_event_fields [ntext]  NOT NULL
			)";

        /// <summary>
        /// Used only by the handheld file. It shares the table name BH_EVENTS with the PC layout,
        /// so createTransactionTablePK fits both, but it has hdm_transaction_id in place of
        /// htf_filename.
        /// </summary>
        private string createHDCTransactionTable = @"
			CREATE TABLE [BH_EVENTS] (
				transaction_id [int] IDENTITY(1,1) NOT NULL,
				hdm_transaction_id [int] NULL,
	            identity_id [nvarchar](15) NULL, 
	            is_female [bit] NOT NULL,
	            event_date [datetime] NOT NULL,
	            event_type [smallint] NOT NULL,
                status [tinyint] NOT NULL,
	            is_deleted [bit] NOT NULL,
	            is_updated [bit] NOT NULL,
                creation_date [datetime] NOT NULL,
	            last_update_date [datetime] NULL,
	            xml_event_fields [ntext]  NOT NULL
			)";
        /// <summary>
        /// A composite index on identity, date and type, built only on the PC table.
        /// </summary>
        private string createHDMTransactionTableIndex = @"CREATE INDEX [IDX_IDENTITY] ON BH_EVENTS ([identity_id], [event_date], [event_type])";
        /// <summary>
        /// The handheld index covers identity_id alone; an existing file also gets a separate
        /// event_type index during upgrade.
        /// </summary>
        private string createHDCTransactionTableIndex = @"CREATE INDEX [IDX_IDENTITY] ON BH_EVENTS ([identity_id])";
        /// <summary>
        /// Shared by both layouts because both name the table BH_EVENTS and the column
        /// transaction_id; it must run after whichever event table was just created.
        /// </summary>
        private string createTransactionTablePK = "ALTER TABLE [BH_EVENTS] ADD CONSTRAINT PK_EventId PRIMARY KEY (transaction_id);";
        /// <summary>
        /// Only the handheld has this table. It has no key, and ClearHDCTransactionTable always
        /// empties it fully, whatever the complete flag says.
        /// </summary>
        private string createHDCCurrentTransactionsTable = @"
                        CREATE TABLE [CURRENT_EVENTS] (
                        transaction_id [int] NOT NULL,
                        primary_identity [nvarchar](15) NOT NULL,
	                    event_type [smallint] NOT NULL, 				
	                    event_date [datetime] NOT NULL,              
                        creation_date [datetime] NOT NULL,
	                    last_update_date [datetime] NULL,
	                    is_female [bit] NOT NULL,
                        identity_id [nvarchar](15) NULL
                                     )";
        /// <summary>
        /// Holds one row per data-entry field per event_code. position, must_show and must_fill are
        /// required, and options can take up to 1000 characters.
        /// </summary>
        private string createDataEntryItemsTable = @"
            CREATE TABLE DATA_ENTRY_ITEMS(
                data_item_key [nvarchar](30)  NULL,
	            event_code [int] NOT NULL,
	            data_type [int] NOT NULL,
	            lookup_code [int] NULL,
	            label [nvarchar](90)  NOT NULL,
	            userdefined [bit] NOT NULL,
	            position [int] NOT NULL,
	            must_show [bit] NOT NULL,
	            must_fill [bit] NOT NULL,
	            number_chars [smallint] NULL,
	            number_decs [smallint] NULL,
	            min_value [real] NULL,
	            max_value [real] NULL,
	            options [nvarchar](1000) NULL,
	            default_value [nvarchar](50) NULL    
            )";
        /// <summary>
        /// Despite the field name, the table created is SUPERVISORS. The language column was added
        /// later, and existing handheld files receive it in the upgrade branch.
        /// </summary>
        private string createOperatorsTable = @"
            CREATE TABLE SUPERVISORS(
                operator_name  [nvarchar](15)  NOT NULL,
	            password  [nvarchar](15)  NOT NULL,
	            allow_delete bit NOT NULL,
                language [nvarchar](10) null
            )";
        private string createLocationsTable = @"
            CREATE TABLE LOCATIONS(
                barn [nvarchar](10) NULL,
	            room [nvarchar](10) NULL,
	            pen [nvarchar](10) NULL
            )";
        /// <summary>
        /// number is nvarchar(4) here; both upgrade branches turn an older smallint number column
        /// into this type.
        /// </summary>
        private string createFarmTable = @"
            CREATE TABLE FARM(
                number [nvarchar](4) NOT NULL,
	            name [nvarchar](30) NOT NULL,
                zerodate [datetime] NOT NULL,
	            guid [nvarchar](50) NULL,
                hsf_count [int] NULL,
                hsf_count_guid uniqueidentifier NOT NULL
            )";
        /// <summary>
        /// long_name and lookup_type are required. synonym is nullable, so the upgrade that adds it
        /// can run on tables that already hold rows.
        /// </summary>
        private string createLookupItemsTable = @"
            CREATE TABLE COMMON_LOOKUPS(
                long_name [nvarchar](30)  NOT NULL,
	            lookup_type [tinyint] NOT NULL,
	            sex [nvarchar](1) NULL,
                synonym [nvarchar](5) null 
            )";
        /// <summary>
        /// Every count column is NOT NULL without a default in the fresh layout; the upgrade
        /// branches add the later columns with default(0) so rows already present get a value.
        /// </summary>
        private string createProductionSummaryTable = @"
            CREATE TABLE [PRODUCTION_SUMMARY] (
                summary_date [datetime] NOT NULL,
	            total_services [smallint] NOT NULL,  
	            repeat_services [smallint] NOT NULL,
	            gilt_services [smallint] NOT NULL, 
	            total_matings [smallint] NOT NULL,
	            farrowings [smallint] NOT NULL, 
	            liveborns [int] NOT NULL, 
	            stillborns [int] NOT NULL,
	            mummifieds [int] NOT NULL,
	            total_losses [int] NOT NULL,
	            sows_complete_weaned [smallint] NOT NULL, 
	            nurse_sows_weaned [smallint] NOT NULL,
	            piglets_weaned [int] NOT NULL,
	            sub_standard_weaned [int] NOT NULL,
                fostered_off [int] NOT NULL,
                fostered_on [int] NOT NULL,
                induced_farrowings [smallint] NOT NULL,
                assisted_farrowings [smallint] NOT NULL,
                nurse_sows_complete_weaned [smallint] NOT NULL,
                litters_weaned  [smallint] NOT NULL,
                sows_complete_weaned_with_zero [smallint] NOT NULL,
                transfered_off [smallint] NOT NULL
            )";
        /// <summary>
        /// Keys the summary by summary_date, so only one row per date can exist and a second insert
        /// for the same date fails.
        /// </summary>
        private string createProductionSummaryTablePK = @"ALTER TABLE [PRODUCTION_SUMMARY] 
                    ADD CONSTRAINT PK_PRODUCTION_SUMMARY PRIMARY KEY (summary_date);";
        /// <summary>
        /// Decides the platform from Environment.OSVersion and, on the handheld, chooses where the
        /// compact file lives. It must run before CreateHDCDatabase, which reads dbSqlCePath.
        /// </summary>
        public void SetHardwareType()
        {
            System.OperatingSystem osInfo = Environment.OSVersion;
            // Compares against the enum name of PlatformID.WinCE, so only a Windows CE device
            // counts as a handheld; any other platform sets isPC to true.
            if (osInfo.Platform.ToString() == "WinCE")
                isPC = false;
            else
                isPC = true;

            if (!isPC)
            {
                // A file already on the storage card wins. For example, if the card folder holds
                // the database file, dbSqlCePath becomes the card folder; otherwise it becomes the
                // application-data folder plus the same subfolder, even when no file exists there
                // yet.
                if (System.IO.File.Exists(@"\Storage Card" + @"\DorriLix IDS" + dbSqlCeFile))
                    dbSqlCePath = @"\Storage Card" + @"\DorriLix IDS";
                else
                    dbSqlCePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS";
            }   
        }

        ////////////////////////////////////////////////////////////////////////////////////
        // Removes all animal data from HDC database
        ////////////////////////////////////////////////////////////////////////////////////
        public static void ClearAnimalDataFromHDCDatabase(bool complete)
        {
            // Empties the event tables first through ClearHDCTransactionTable, passing complete
            // on, and then deletes every row from the sow, boar, boar-group, semen-batch and
            // production-summary tables.
            Logger.log2file("Database", "ClearAnimalDataFromHDCDatabase", "start");
            // ClearHDCTransactionTable catches and logs its own exceptions, so the herd deletes
            // below still run when the event clear fails.
            ClearHDCTransactionTable(complete);

            SqlCeConnection connection = ConnControl.Connection;
            try {
                // One command object is reused and only its text is swapped, so each DELETE runs
                // on its own in the order shown.
                SqlCeCommand command = connection.CreateCommand();

                command.CommandType = CommandType.Text;
                command.CommandText = @"DELETE FROM [HDR_SOWS]";
                command.ExecuteNonQuery();

                command.CommandText = @"DELETE FROM [HDR_BOARS]";
                command.ExecuteNonQuery();

                command.CommandText = @"DELETE FROM [HDR_BOAR_GROUPS]";
                command.ExecuteNonQuery();

                command.CommandText = @"DELETE FROM [HDR_SEMEN_BATCHES]";
                command.ExecuteNonQuery();

                command.CommandText = @"DELETE FROM [PRODUCTION_SUMMARY]";
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Logger.log2file("Database", "ClearAnimalDataFromHDCDatabase", "Exception : " + e.Message, e.StackTrace);
                throw;
            }
            finally
            {
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////
        // Removes all setup tables from HDC database
        ////////////////////////////////////////////////////////////////////////////////////
        public static void ClearHeaderDataFromHDCDatabase()
        {
            // Empties the setup tables (locations, farm, lookups, data-entry items, supervisors)
            // one at a time, with each delete committed before the next one starts.
            SqlCeConnection connection = ConnControl.Connection;

            Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Start");
            

            // There is no catch, so a failing DELETE propagates to the caller and the tables after
            // it keep their rows.
            try
            {
                SqlCeCommand command = connection.CreateCommand();

                command.CommandType = CommandType.Text;
                command.CommandText = @"DELETE FROM [LOCATIONS]";
                command.ExecuteNonQuery();
                // Each log line is written only after its delete succeeds, so the last entry in
                // the log shows how far the clear got before any failure.
                Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Deleted from LOCATIONS");

                command.CommandText = @"DELETE FROM [FARM]";
                command.ExecuteNonQuery();
                Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Deleted from FARM");

                command.CommandText = @"DELETE FROM [COMMON_LOOKUPS]";
                command.ExecuteNonQuery();
                Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Deleted from COMMON_LOOKUPS");

                command.CommandText = @"DELETE FROM [DATA_ENTRY_ITEMS]";
                command.ExecuteNonQuery();
                Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Deleted from DATA_ENTRY_ITEMS");

                command.CommandText = @"DELETE FROM [SUPERVISORS]";
                command.ExecuteNonQuery();
                Logger.log2file("Database", "ClearHeaderDataFromHDCDatabase", "Deleted from SUPERVISORS");
            }
            finally
            {
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////
        // Removes event data from HDC database
        ////////////////////////////////////////////////////////////////////////////////////
        public static void ClearHDCTransactionTable(bool complete)
        {
            // Removes event rows from BH_EVENTS and CURRENT_EVENTS on the handheld connection.
            // Failures are logged and not rethrown, so callers always continue.
            SqlCeConnection connection = ConnControl.Connection;
            Logger.log2file("Database", "ClearHDCTransactionTable", "start");
            

            try
            {
                SqlCeCommand command = connection.CreateCommand();

                command.CommandType = CommandType.Text;
                command.CommandText = @"DELETE FROM [BH_EVENTS]";
                // With complete false the text becomes DELETE FROM [BH_EVENTS] WHERE status <> 3,
                // so rows whose status is 3 survive; with complete true every row goes.
                if (!complete) command.CommandText += " WHERE status <> 3";
                command.ExecuteNonQuery();

                // CURRENT_EVENTS is emptied without any filter in both modes; if the BH_EVENTS
                // delete throws, this delete is skipped.
                command.CommandText = @"DELETE FROM [CURRENT_EVENTS]";
                command.ExecuteNonQuery();

                Logger.log2file("Database", "ClearHDCTransactionTable", "emptied completely " + complete.ToString());
            }
            catch(Exception e)
            {
                // The local named StackTrace actually holds the exception's Message, read through
                // reflection, so the message appears twice in the log line; the real stack trace
                // goes in the last argument.
                string StackTrace = e.GetType().GetProperty("Message").GetValue(e, null).ToString();
                Logger.log2file("Database", "ClearHDCTransactionTable", "Exception : " + e.Message + " - " + StackTrace, e.StackTrace);
            }
            finally
            {

            }
            // Written whether or not the deletes succeeded, because the exception is caught above.
            Logger.log2file("Database", "ClearHDCTransactionTable", "end");
        }

        private void DropTable(SqlCommand cmd, string tableName)
        {
            string identifierName = (tableName ?? "").Replace("]", "]]");
            string literalName = identifierName.Replace("'", "''");
            cmd.CommandText = @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[" + literalName + @"]') AND type in (N'U'))
                                   DROP TABLE [dbo].[" + identifierName + "]";
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates or upgrades the PC SQL Server database named Handheld. The first line of
        /// dbstate.txt in the current directory decides between a full rebuild and an in-place
        /// upgrade, and the file is reset to 0 once a rebuild has committed.
        /// </summary>
        public void CreateHDMDatabase(){

            string strSubKey = strXPDBKey;
            object objVal = Microsoft.Win32.Registry.GetValue(strSubKey, "NewDB", 1);

            // When dbstate.txt is absent, objVal ends up 1 in every case, so the database is
            // dropped and rebuilt on each call; only a file whose first line is 0 keeps the data.
            if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + @"\dbstate.txt"))
            {
                System.IO.FileStream f = new System.IO.FileStream(System.IO.Directory.GetCurrentDirectory() + @"\dbstate.txt", System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
                System.IO.StreamReader r = new System.IO.StreamReader(f);
                // The first line must parse as a 16-bit integer when Convert.ToInt16 runs below;
                // an empty or non-numeric line makes it throw FormatException, which this method
                // does not catch.
                objVal = r.ReadLine();
                r.Close();
                f.Close();
                // ReadLine returns null only for an empty file, which is then treated like a
                // request to rebuild.
                if (objVal == null)
                {
                    objVal = 1;
                }
            }
            else
                objVal = 1;


            // The drop, the existence check and the create use the master connection string,
            // because the database being dropped cannot be the one connected to.
            SqlConnection dbConn = new SqlConnection();
            dbConn.ConnectionString = ConnControl.masterDBConnString;
            try
            {
                // Failing to open is logged with its stack trace and rethrown, so nothing below
                // runs without a server connection.
                dbConn.Open();
            }
            catch (SqlException ex)
            {
                Logger.log2file("Database", "CreateHDCDatabase", ex.Message, ex.StackTrace);
                throw ex;
            }


            try
            {
            // Example: a first line of 1 drops any existing database; the count then returns 0, so
            // it is created again and the tables are built.
            if ( Convert.ToInt16(objVal) == 1)
            {
                SqlCommand cmdDrop = new SqlCommand("IF EXISTS (SELECT * FROM MASTER.DBO.SYSDATABASES WHERE NAME = 'HandHeld') DROP DATABASE [HandHeld]",
                                                        dbConn);
                cmdDrop.ExecuteNonQuery();
            }

            // Checks whether the database is present regardless of the drop above, so a database
            // missing on a first run is also created.
            SqlCommand cmdCheck = new SqlCommand("SELECT COUNT(*) FROM MASTER.DBO.SYSDATABASES WHERE NAME = 'HandHeld'",
                                                    dbConn);
            object RecExists = cmdCheck.ExecuteScalar();
            if (RecExists == null || RecExists.ToString() == "0")
            {
                SqlCommand cmd = new SqlCommand(
                @"CREATE DATABASE Handheld ", dbConn);
                cmd.ExecuteNonQuery();
                // Setting objVal to 1 forces the table-building branch, because a freshly created
                // database is empty. Example: file says 0 but no database exists, so objVal
                // becomes 1 and the full schema is built.
                objVal = "1";
            }
            // The master connection is closed before any table work; everything after this uses
            // ConnControl.ExpressConnection.
            cmdCheck.Dispose();
            }
            finally
            {
                dbConn.Close();
                dbConn.Dispose();
            }

            // Any nonzero value builds the whole schema; only 0 runs the upgrade checks against
            // the existing database.
            if (Convert.ToInt16(objVal) != 0)
            {
                // BeginTransaction needs an open connection, so ExpressConnection has to hand back
                // one that is already open and pointed at the new database.
                SqlConnection connection = ConnControl.ExpressConnection;
                SqlCommand command = connection.CreateCommand();

                SqlTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Every statement is bound to the transaction, because SqlClient rejects
                    // commands on a connection with a pending transaction unless they are enlisted
                    // in it.
                    command.Transaction = transaction;

                    // Each table is created before its primary-key ALTER, and the PC event layout
                    // and its index are used instead of the handheld ones.
                    command.CommandText = createSowsTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createSowsTablePK;
                    command.ExecuteNonQuery();

                    command.CommandText = createBoarsTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createBoarsTablePK;
                    command.ExecuteNonQuery();

                    command.CommandText = createBoarGroupsTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createBoarGroupJoinTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createBoarGroupLeaveTable;
                    command.ExecuteNonQuery();

                    command.CommandText = createSemenBatchesTable;
                    command.ExecuteNonQuery();

                    command.CommandText = createHDMTransactionTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createTransactionTablePK;
                    command.ExecuteNonQuery();
                    command.CommandText = createHDMTransactionTableIndex;
                    command.ExecuteNonQuery();

                    command.CommandText = createDataEntryItemsTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createFarmTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createLookupItemsTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createLocationsTable;
                    command.ExecuteNonQuery();

                    command.CommandText = createProductionSummaryTable;
                    command.ExecuteNonQuery();
                    command.CommandText = createProductionSummaryTablePK;
                    command.ExecuteNonQuery();

                    command.CommandText = createOperatorsTable;
                    command.ExecuteNonQuery();

                    // EventLog is only built on the PC; eventDate defaults to GETDATE() when an
                    // insert omits it, and hhID is required.
                    command.CommandText = @"CREATE TABLE [dbo].[EventLog]( [eventID] [int] IDENTITY(1,1) NOT NULL, [eventDate] [datetime] NOT NULL CONSTRAINT [DF_EventLog_eventDate]  DEFAULT (GETDATE()), [eventType] [int] NOT NULL, [hsf_ID] [int] NOT NULL, [sync_ID] [int] NULL, [hhIP] [varchar](50) NULL, [hhID] [varchar](3) NOT NULL, [numTrans] [int] NULL, [message] [varchar](500) NULL ) ON [PRIMARY]";
                    command.ExecuteNonQuery();

                    // BH_ORIG_EVENTS has the PC event columns but no IDENTITY, so transaction_id
                    // must be supplied by whoever inserts, for example copied from BH_EVENTS.
                    command.CommandText = @"CREATE TABLE [BH_ORIG_EVENTS] (
				                        transaction_id [int] NOT NULL,
                                        identity_id [nvarchar](15) NULL,                        
	                                    is_female [bit] NOT NULL,
	                                    event_date [datetime] NOT NULL,
	                                    event_type [smallint] NOT NULL,
	                                    htf_filename [nvarchar](70) NULL, 
                                        status [tinyint] NOT NULL,
	                                    is_deleted [bit] NOT NULL,
	                                    is_updated [bit] NOT NULL,
	                                    creation_date [datetime] NOT NULL,
	                                    last_update_date [datetime] NULL,
	                                    xml_event_fields [ntext]  NOT NULL)";
                    command.ExecuteNonQuery();

                    // SQL Server runs DDL inside the transaction, so up to this commit any failure
                    // rolls back every table created so far and leaves the database empty.
                    transaction.Commit();

                    // The reset to 0 happens only when dbstate.txt already exists, after the
                    // commit, so the next call upgrades instead of rebuilding; with no file, every
                    // call rebuilds.
                    if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + @"\dbstate.txt"))
                    {
                        // FileMode.Truncate empties the file before the 0 is written, so no
                        // leftover characters from the old line remain.
                        System.IO.FileStream f = new System.IO.FileStream(System.IO.Directory.GetCurrentDirectory() + @"\dbstate.txt", System.IO.FileMode.Truncate, System.IO.FileAccess.ReadWrite);
                        System.IO.StreamWriter r = new System.IO.StreamWriter(f);
                        r.WriteLine(0);
                        r.Close();
                        f.Close();
                    }
                }
                catch (Exception ex)
                {
                    // The rollback undoes the partial schema, and the original exception is kept
                    // as the inner exception of the one thrown.
                    transaction.Rollback();
                    throw new ApplicationException("Problem creating the PC DataBase:", ex);
                }

                finally
                {
                    // The transaction object is disposed on both the commit and the failure paths.
                    if (transaction != null) transaction.Dispose();

                }
            }
            else
            {
                // check for existing DB and attempt modification to support data_type changes
                SqlConnection connection = ConnControl.ExpressConnection;
                // Each upgrade step gets a new command from ExpressConnection and its own try
                // block, so a failure in one step throws at once and the later steps do not run.
                SqlCommand command = connection.CreateCommand();

                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                try
                {
                    // The query returns one row when FARM.number exists and none when it does not,
                    // so a database without that column skips the conversion.
                    command.CommandText = "SELECT Data_Type FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='FARM' and COLUMN_NAME='number'";

                    dataAdapter = new SqlDataAdapter(command.CommandText, connection);
                    dataAdapter.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only a smallint column is converted, so running this step on an already
                        // upgraded database changes nothing; converting to nvarchar(4) keeps
                        // numbers of up to four digits as text.
                        if (ds.Tables[0].Rows[0]["Data_Type"].ToString() == "smallint")
                        {
                            command.CommandText = "ALTER TABLE FARM ALTER COLUMN number nvarchar(4)";
                            command.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Problem creating the PC DataBase:", ex);
                }
                finally
                {

                    // The adapter and dataset are disposed here, and fresh ones are made for the
                    // next step.
                    command.Dispose();
                    command = null;
                    dataAdapter.Dispose();
                    dataAdapter = null;
                    ds.Dispose();
                }

                connection = ConnControl.ExpressConnection;
                command = connection.CreateCommand();
                dataAdapter = new SqlDataAdapter();
                ds = new DataSet();
                try
                {
                    // Widens htf_filename to nvarchar(70) whenever the column exists; repeating
                    // the ALTER on a column already at that size leaves it unchanged.
                    command.CommandText = "SELECT Data_Type FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='BH_EVENTS' and COLUMN_NAME='htf_filename'";
                    dataAdapter = new SqlDataAdapter(command.CommandText, connection);
                    dataAdapter.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                      command.CommandText = "ALTER TABLE BH_EVENTS ALTER COLUMN htf_filename nvarchar(70)";
                      command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT Data_Type FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='BH_ORIG_EVENTS' and COLUMN_NAME='htf_filename'";
                    ds.Clear();
                    dataAdapter = new SqlDataAdapter(command.CommandText, connection);
                    dataAdapter.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                      command.CommandText = "ALTER TABLE BH_ORIG_EVENTS ALTER COLUMN htf_filename nvarchar(70)";
                      command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Problem creating the PC DataBase:", ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                    dataAdapter.Dispose();
                    dataAdapter = null;
                    ds.Dispose();
                }

                connection = ConnControl.ExpressConnection;
                command = connection.CreateCommand();

                try
                {
                    // TABLE_CATALOG limits the check to the database named Handheld. ExecuteScalar
                    // returns null when no row matches, which means the column is missing and is
                    // then added as nullable so existing rows stay valid.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='FARM' and COLUMN_NAME='hsf_count_guid' AND TABLE_CATALOG='Handheld'";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE farm ADD hsf_count_guid uniqueidentifier null";
                        command.ExecuteNonQuery();
                    }

                    // IF NOT EXISTS lets the server skip the CREATE when EventLog is already
                    // there, so this statement is safe to repeat on every upgrade.
                    command.CommandText = "IF NOT EXISTS ( SELECT 1 FROM INFORMATION_SCHEMA.TABLES  WHERE TABLE_TYPE='BASE TABLE' AND TABLE_NAME='EventLog') CREATE TABLE [dbo].[EventLog]( [eventID] [int] IDENTITY(1,1) NOT NULL, [eventDate] [datetime] NOT NULL CONSTRAINT [DF_EventLog_eventDate]  DEFAULT (GETDATE()), [eventType] [int] NOT NULL, [hsf_ID] [int] NOT NULL, [sync_ID] [int] NULL, [hhIP] [varchar](50) NULL, [hhID] [varchar](3) NOT NULL, [numTrans] [int] NULL, [message] [varchar](500) NULL ) ON [PRIMARY]";
                    command.ExecuteNonQuery();

                    // Creates the original-events table only for databases that predate it; an
                    // existing table is left as it is.
                    command.CommandText = @"IF NOT EXISTS ( SELECT 1 FROM INFORMATION_SCHEMA.TABLES  WHERE TABLE_TYPE='BASE TABLE' AND TABLE_NAME='BH_ORIG_EVENTS')CREATE TABLE [BH_ORIG_EVENTS] (
				                        transaction_id [int] NOT NULL,
                                        identity_id [nvarchar](15) NULL,                        
	                                    is_female [bit] NOT NULL,
	                                    event_date [datetime] NOT NULL,
	                                    event_type [smallint] NOT NULL,
	                                    htf_filename [nvarchar](70) NULL, 
                                        status [tinyint] NOT NULL,
	                                    is_deleted [bit] NOT NULL,
	                                    is_updated [bit] NOT NULL,
	                                    creation_date [datetime] NOT NULL,
	                                    last_update_date [datetime] NULL,
	                                    xml_event_fields [ntext]  NOT NULL)";
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Problem creating the PC DataBase:", ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                }


                connection = ConnControl.ExpressConnection;
                command = connection.CreateCommand();

                try
                {
                    // Each summary column is probed the same way: a null scalar means absent, and
                    // only then is the column added.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_off' AND TABLE_CATALOG='Handheld'";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        // Adding a NOT NULL column to a table that already holds rows needs a
                        // default; with default(0) every existing summary row reads 0 for the new
                        // count.
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD fostered_off [int] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }

                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_on' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD fostered_on [int] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='induced_farrowings' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD induced_farrowings [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    } 
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='assisted_farrowings' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD assisted_farrowings [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    } 
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='nurse_sows_complete_weaned' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD nurse_sows_complete_weaned [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    } 
                    
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='litters_weaned' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD litters_weaned [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }  
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='sows_complete_weaned_with_zero' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD sows_complete_weaned_with_zero [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    } 

                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='transfered_off' AND TABLE_CATALOG='Handheld'";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                        {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD transfered_off [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                        } 
                }
                catch (Exception ex)
                {
                    // The message comes from Language.GetString, so the caller sees a localized
                    // text with the real failure as the inner exception.
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                }
				

                connection = ConnControl.ExpressConnection;
                command = connection.CreateCommand();
                try
                {

                    // Adds synonym as nullable, so existing lookup rows keep working and simply
                    // read null.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='COMMON_LOOKUPS' and COLUMN_NAME='synonym' ";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE COMMON_LOOKUPS ADD synonym [nvarchar](5) null";
                        command.ExecuteNonQuery();
                    } 

                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.ExpressConnection;
                command = connection.CreateCommand();
                try
                {

                    // Runs on every upgrade without a check; altering to the type the column
                    // already has leaves it as it is, while an older column is changed to tinyint.
                    command.CommandText = "ALTER TABLE HDR_SOWS ALTER COLUMN died [tinyint]";
                    command.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                }
            }
        }

        /// <summary>
        /// Creates the handheld's compact file in dbSqlCePath when it is missing and builds the
        /// full schema, or else upgrades an existing file step by step. SetHardwareType must have
        /// set dbSqlCePath beforehand.
        /// </summary>
        public void CreateHDCDatabase()
        {
            // The folder has to exist before SqlCeEngine can create a file in it.
            if (!System.IO.Directory.Exists(dbSqlCePath))
                System.IO.Directory.CreateDirectory(dbSqlCePath);


            // The existence of the file alone chooses the branch: a missing file gets the full
            // schema, and a present file, even an empty one, gets the upgrade checks.
            if (!System.IO.File.Exists(dbSqlCePath + dbSqlCeFile))
            {
                // CreateDatabase writes an empty file at the given data source; the engine is
                // released before the shared connection opens that file.
                SqlCeEngine engine = new SqlCeEngine("Data Source=" + dbSqlCePath + dbSqlCeFile);
                engine.CreateDatabase();
                engine.Dispose();

                // ConnControl.Connection must point at the file that was just created, because the
                // tables below are built through it.
                SqlCeConnection connection = ConnControl.Connection;
                try
                {
                    SqlCeCommand command = connection.CreateCommand();

                    // The tables are built in a local transaction so that a failure part way
                    // through can be rolled back.
                    SqlCeTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        command.Transaction = transaction;
                        command.CommandText = createSowsTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createSowsTablePK;
                        command.ExecuteNonQuery();

                        command.CommandText = createBoarsTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createBoarsTablePK;
                        command.ExecuteNonQuery();

                        command.CommandText = createBoarGroupsTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createBoarGroupJoinTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createBoarGroupLeaveTable;
                        command.ExecuteNonQuery();

                        command.CommandText = createSemenBatchesTable;
                        command.ExecuteNonQuery();

                        // The handheld event layout is used here with its own single-column index;
                        // the primary-key ALTER is the same one the PC uses.
                        command.CommandText = createHDCTransactionTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createTransactionTablePK;
                        command.ExecuteNonQuery();
                        command.CommandText = createHDCTransactionTableIndex;
                        command.ExecuteNonQuery();

                        // CURRENT_EVENTS is built only on the handheld; an older file gets it in
                        // the upgrade branch and is filled from the existing events.
                        command.CommandText = createHDCCurrentTransactionsTable;
                        command.ExecuteNonQuery();

                        command.CommandText = createDataEntryItemsTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createFarmTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createLookupItemsTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createLocationsTable;
                        command.ExecuteNonQuery();

                        command.CommandText = createProductionSummaryTable;
                        command.ExecuteNonQuery();
                        command.CommandText = createProductionSummaryTablePK;
                        command.ExecuteNonQuery();

                        command.CommandText = createOperatorsTable;
                        command.ExecuteNonQuery();

                        // After the commit the schema is complete and its tables hold no rows.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // On failure the rollback runs and the localized creation-error message is
                        // thrown with the cause as its inner exception.
                        transaction.Rollback();
                        throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                    }
                    finally
                    {
                        if (transaction != null) transaction.Dispose();
                    }

                }
                finally
                {
                }
            }
            else
            {
                // check for existing DB and attempt modification to support data_type changes
                SqlCeConnection connection = ConnControl.Connection;
                // Each upgrade step runs as its own check followed by a change. SQL Server Compact
                // takes a single statement per command, so the existence test and the ALTER cannot
                // be merged the way the PC branch does with IF NOT EXISTS.
                SqlCeCommand command = connection.CreateCommand();

                SqlCeDataAdapter dataAdapter = new SqlCeDataAdapter();
                DataSet ds = new DataSet();
                try
                {
                    // Returns no row when FARM has no number column; only an existing smallint
                    // column is converted below.
                    command.CommandText = "SELECT Data_Type FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='FARM' and COLUMN_NAME='number'";

                    dataAdapter = new SqlCeDataAdapter(command.CommandText, connection);
                    dataAdapter.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        if (ds.Tables[0].Rows[0]["Data_Type"].ToString() == "smallint")
                        {
                            // Converts a smallint farm number to nvarchar(4), the same change the
                            // PC branch makes.
                            command.CommandText = "ALTER TABLE FARM ALTER COLUMN number [nvarchar](4)";
                            command.ExecuteNonQuery();
                        }  
                    }
                    
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Problem creating the PC DataBase:", ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                    dataAdapter.Dispose();
                    dataAdapter = null;
                    ds.Dispose();
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();

                try
                {
                    // There is no catalog filter here, because the compact connection sees only
                    // its own file; a null scalar means the column is absent.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='FARM' and COLUMN_NAME='hsf_count_guid' ";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE farm ADD hsf_count_guid uniqueidentifier null";
                        command.ExecuteNonQuery();
                    }
                    // Adds the language column to SUPERVISORS for files created before it existed;
                    // it is nullable, so current supervisor rows read null.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SUPERVISORS' and COLUMN_NAME='language' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE SUPERVISORS ADD language [nvarchar](10) null";
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {
                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();

                try
                {
                    // The same column checks as the PC upgrade: each missing count column is added
                    // with default(0), so existing summary rows read 0.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_off' ";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD fostered_off [int] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='fostered_on' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD fostered_on [int] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='induced_farrowings' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD induced_farrowings [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='assisted_farrowings' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD assisted_farrowings [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='nurse_sows_complete_weaned' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD nurse_sows_complete_weaned [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }

                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='litters_weaned' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD litters_weaned  [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    }

                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='sows_complete_weaned_with_zero' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD sows_complete_weaned_with_zero [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                    } 

                    // transfered_off is the last of the later columns; if any earlier ALTER in
                    // this block throws, this check is not reached.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='PRODUCTION_SUMMARY' and COLUMN_NAME='transfered_off' ";
                    RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                        {
                        command.CommandText = "ALTER TABLE PRODUCTION_SUMMARY ADD transfered_off [smallint] NOT NULL default(0)";
                        command.ExecuteNonQuery();
                        } 
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {
                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();

                try
                {
                    // Adds synonym as nullable when it is missing, as on the PC.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='COMMON_LOOKUPS' and COLUMN_NAME='synonym' ";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        command.CommandText = "ALTER TABLE COMMON_LOOKUPS ADD synonym [nvarchar](5) null";
                        command.ExecuteNonQuery();
                    } 
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {
                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();
                try
                {
                    
                    // Checks that the table exists rather than a column; a null result means an
                    // older file that has no CURRENT_EVENTS table yet.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='CURRENT_EVENTS'";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        // This text matches createHDCCurrentTransactionsTable, so a file upgraded
                        // here ends up with the same layout as a freshly created one.
                        command.CommandText = @"
                        CREATE TABLE [CURRENT_EVENTS] (
                        transaction_id [int] NOT NULL,
                        primary_identity [nvarchar](15) NOT NULL,
	                    event_type [smallint] NOT NULL, 				
	                    event_date [datetime] NOT NULL,              
                        creation_date [datetime] NOT NULL,
	                    last_update_date [datetime] NULL,
	                    is_female [bit] NOT NULL,
                        identity_id [nvarchar](15) NULL
                                     )";
                     
                        command.ExecuteNonQuery();
                        // Fills the new table from EventList.GetEventsNotSentToHDM, so events that
                        // are still pending are listed as current straight after the upgrade.
                        DataTable eventsNotSentToHDM = EventList.GetEventsNotSentToHDM();
                        command.CommandText = "select transaction_id , primary_identity , event_type, event_date, creation_date, last_update_date , is_female, identity_id from CURRENT_EVENTS";
                        command.CommandType = CommandType.Text;
                        // An updatable, scrollable result set over the eight columns lets rows be
                        // inserted directly; its column order defines the positions used below.
                        SqlCeResultSet resultset = command.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                        
                        // An empty DataTable skips the loop and leaves the new table empty.
                        for (int i = 0; i < eventsNotSentToHDM.Rows.Count; i++)
                        {
                            SqlCeUpdatableRecord record = resultset.CreateRecord();

                            // Values are copied by position, so the DataTable from
                            // GetEventsNotSentToHDM must list its columns in the same order as the
                            // select: transaction id, primary identity, type, date, creation date,
                            // update date, sex flag, identity id.
                            record.SetValue(0, eventsNotSentToHDM.Rows[i][0]);
                            record.SetValue(1, eventsNotSentToHDM.Rows[i][1]);
                            record.SetValue(2, eventsNotSentToHDM.Rows[i][2]);
                            record.SetValue(3, eventsNotSentToHDM.Rows[i][3]);
                            record.SetValue(4, eventsNotSentToHDM.Rows[i][4]);
                            record.SetValue(5, eventsNotSentToHDM.Rows[i][5]);
                            record.SetValue(6, eventsNotSentToHDM.Rows[i][6]);
                            record.SetValue(7, eventsNotSentToHDM.Rows[i][7]);

                            // Each Insert writes its row immediately; a failure part way through
                            // leaves the earlier rows in place and is rethrown below.
                            resultset.Insert(record);
                        }

                        // The result set is closed before the command is disposed in the finally
                        // block.
                        resultset.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {
                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();
                try
                {
                    // Existing files only get IDX_EVENT_TYPE here; a freshly created file has only
                    // the identity index.
                    command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.INDEXES  WHERE TABLE_NAME='BH_EVENTS' and INDEX_NAME = 'IDX_EVENT_TYPE'";
                    object RetVal = command.ExecuteScalar();
                    if (RetVal == null || RetVal.ToString() == "")
                    {
                        // Adds the index when the INDEXES view returns no row; the check stops a
                        // second creation from failing on a duplicate name.
                        command.CommandText = "CREATE INDEX [IDX_EVENT_TYPE] ON BH_EVENTS ([event_type])";
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {
                    command.Dispose();
                    command = null;
                }

                connection = ConnControl.Connection;
                command = connection.CreateCommand();
                try
                {

                    // Runs on every upgrade without a check and keeps died nullable as tinyint,
                    // the same type the sow table definition uses.
                    command.CommandText = "ALTER TABLE HDR_SOWS ALTER COLUMN died [tinyint] null";
                    command.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Language.GetString("IDSDBCreationError"), ex);
                }
                finally
                {

                    command.Dispose();
                    command = null;
                }
            }
        }

    }
}
