using System;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Windows.Forms;
using DataAccessLayer;

// Windows under Mono belong to one UI thread, and the stand-ins read process-wide environment
// variables: test classes run one after another, all on one thread.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace Tests.Screens
{
    /// <summary>
    /// The handheld's database as HDC's start opens it (isPC false, the file in the handheld's
    /// folder, schema built by CreateHDCDatabase), plus the rows a screen test needs.
    /// </summary>
    static class HandheldDb
    {
        static HandheldDb()
        {
            Database.isPC = false;
            Database.dbSqlCePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS";
            new Database().CreateHDCDatabase();
        }

        /// <summary>Runs one statement with the values as @p0, @p1 ...; returns the first column of the first row.</summary>
        public static object Run(string sql, params object[] values)
        {
            SqlCeCommand cmd = ConnControl.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd.ExecuteScalar();
        }

        /// <summary>An identity no earlier run has used.</summary>
        public static string NewIdentity(string prefix)
        {
            return prefix + (DateTime.Now.Ticks / 10000 % 100000000).ToString();
        }

        /// <summary>
        /// Waits for the next second: a new animal's key holds the time to the second, so two
        /// animals saved in one second may clash.
        /// </summary>
        public static void NextSecond()
        {
            int second = DateTime.Now.Second;
            while (DateTime.Now.Second == second)
                System.Threading.Thread.Sleep(20);
        }

        /// <summary>Puts Configurations.txt back as it was when disposed.</summary>
        public static IDisposable KeepSettingsFile()
        {
            string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations.txt");
            string before = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : null;
            return new Restore(() => { if (before == null) System.IO.File.Delete(file); else System.IO.File.WriteAllText(file, before); });
        }

        class Restore : IDisposable
        {
            readonly Action action;
            public Restore(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Runs a screen's own event handler, as a click on its control would.</summary>
        public static void Call(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        public static void Click(object form, string menuItem)
        {
            Field<MenuItem>(form, menuItem).PerformClick();
        }
    }
}
