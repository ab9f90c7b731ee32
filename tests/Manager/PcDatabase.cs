using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataAccessLayer;

namespace Tests.Manager
{
    /// <summary>
    /// Helpers of the HDM tests. The PC database is the SQL Server stand-in of the collection
    /// "SQL Server stand-in" (tests/SqlServer), built by HDM's own start code.
    /// </summary>
    public static class PcDatabase
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hdmtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static object Scalar(string sql)
        {
            SqlCommand cmd = ConnControl.ExpressConnection.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }

        public static void Execute(string sql)
        {
            SqlCommand cmd = ConnControl.ExpressConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static T Call<T>(object owner, string method)
        {
            return (T)owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, null);
        }

        /// <summary>Runs a form's event handler, as its button or menu item would.</summary>
        public static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs code that ends with an information box (MessageBox.Show blocks under Mono): a
        /// timer on this thread closes every modal form as soon as it opens. Returns the titles of
        /// the forms it closed.
        /// </summary>
        public static List<string> ClosingMessageBoxes(Action action)
        {
            List<Form> closed = new List<Form>();
            List<string> titles = new List<string>();
            using (Timer timer = new Timer() { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        if (!closed.Contains(f))
                        {
                            closed.Add(f);
                            titles.Add(f.Text);
                        }
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return titles;
        }
    }

    /// <summary>
    /// Puts back what HDM's start changes for the whole process (Database.isPC, the shared PC
    /// connection), for the tests of the handheld that share this process.
    /// </summary>
    public abstract class HdmTest : IDisposable
    {
        readonly bool isPC = Database.isPC;
        /// <summary>A temporary folder of the test's own, removed afterwards.</summary>
        protected readonly string folder = PcDatabase.NewFolder();

        public virtual void Dispose()
        {
            Database.isPC = isPC;
            ConnControl.CloseSqlExpressConnection();
            Directory.Delete(folder, true);
        }
    }
}
