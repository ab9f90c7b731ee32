/*
 * Runs the main form's message loop; if an exception escapes it, both messages and the stack trace
 * are logged, exit is requested and the error text is shown.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using DataAccessLayer;

namespace HDC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            try
            {
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
                string theErr = ex.GetType().GetProperty("Message").GetValue(ex, null).ToString();
                Logger.log2file("Application", "Application", ex.Message + " - " + theErr, ex.StackTrace);
                // Exit is requested before the message box is shown.
                Application.Exit();
                MessageBox.Show(ex.Message, "Dorrilix Mobile");
            }
        }
    }
}
