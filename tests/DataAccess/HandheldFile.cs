using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using DataAccessLayer;

namespace Tests.DataAccess
{
    /// <summary>
    /// Gives a test its own handheld folder (ApplicationData\DorriLix IDS, ApplicationData taken
    /// from XDG_CONFIG_HOME) and drops ConnControl's shared connection, so the handheld's Care.sdf
    /// starts missing. Disposing puts the folder and the connection back as they were.
    /// </summary>
    sealed class HandheldFile : IDisposable
    {
        readonly string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "dataaccess-" + Guid.NewGuid().ToString("N"));

        public HandheldFile()
        {
            Directory.CreateDirectory(Folder);
            // Logger fixes its handheld log path from ApplicationData once: let it do so before.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Logger).TypeHandle);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            DropConnection();
            // What the handheld start sets (SetHardwareType's handheld branch).
            Database.isPC = false;
            Database.dbSqlCePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS";
        }

        public string SdfPath => Path.Combine(Folder, "DorriLix IDS", "Care.sdf");

        static void DropConnection()
        {
            FieldInfo field = typeof(ConnControl).GetField("connection", BindingFlags.NonPublic | BindingFlags.Static);
            (field.GetValue(null) as SqlCeConnection)?.Close();
            field.SetValue(null, null);
        }

        public static int Run(string sql, params object[] values) => Command(sql, values).ExecuteNonQuery();

        public static DataTable Query(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            new SqlCeDataAdapter(Command(sql, values)).Fill(dt);
            return dt;
        }

        static SqlCeCommand Command(string sql, object[] values)
        {
            SqlCeCommand cmd = ConnControl.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>A sow header with the NOT NULL columns filled.</summary>
        public static void AddSow(string identityId, string primaryIdentity, string lastServed, string disposed = null, string transponder = null)
        {
            Run("INSERT INTO HDR_SOWS (identity_id, primary_identity, transponder, date_last_served, date_disposed, current_parity, current_cycle, current_status, is_marked_for_cull)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, 1, 1, 4, 0)", identityId, primaryIdentity, transponder, lastServed, disposed);
        }

        /// <summary>A handheld BH_EVENTS row; returns its transaction_id (@@identity).</summary>
        public static int AddEvent(string identityId, bool female, string date, short type, byte status, bool deleted = false)
        {
            Run("INSERT INTO BH_EVENTS (identity_id, is_female, event_date, event_type, status, is_deleted, is_updated, creation_date, xml_event_fields)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0, GETDATE(), '<E/>')", identityId, female, date, type, status, deleted);
            return Convert.ToInt32(Query("select @@identity").Rows[0][0]);
        }

        public void Dispose()
        {
            DropConnection();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
