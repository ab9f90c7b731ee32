using System;
using System.Windows.Forms;

namespace HDM
{
    static class Program
    {
        /// <summary>
        /// Prepares the PC database (rebuilt unless dbstate.txt in the current directory says 0),
        /// then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            DataAccessLayer.Database db = new DataAccessLayer.Database();
            db.SetHardwareType();
            db.CreateHDMDatabase();
            Application.Run(new frmMain());
        }
    }
}
