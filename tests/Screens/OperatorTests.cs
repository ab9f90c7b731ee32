/*
 * Inserts a supervisor with a known password. A wrong password must be refused. Signing on through
 * the operator dialog with the right one must then close it with OK and make that name the
 * signed-on operator.
 */
using System.Windows.Forms;
using ControlLibrary;
using DataAccessLayer;
using Xunit;

namespace Tests.Screens
{
    [Collection("Handheld database")]
    public class OperatorTests
    {
        [Fact]
        public void SupervisorSignsOnAndWrongPasswordIsRefused()
        {
            string name = HandheldDb.NewIdentity("op");
            HandheldDb.Run("insert into SUPERVISORS (operator_name, password, allow_delete, language) values (@p0, @p1, 1, 'en-US')", name, "pw1");

            Assert.False(Operator.IsPasswordCorrect(name, "wrong"));

            // Configurations.txt is put back to its earlier content after the dialog is closed.
            using (HandheldDb.KeepSettingsFile())
            using (dlgOperator dlg = new dlgOperator())
            {
                dlg.Show();
                ComboBox operators = HandheldDb.Field<ComboBox>(dlg, "cboxOperators");
                // The dialog's list is bound to a List of operator names, which must include the
                // new supervisor.
                Assert.Contains(name, (System.Collections.Generic.List<string>)operators.DataSource);
                operators.SelectedItem = name;
                dlg.Password = "pw1";
                HandheldDb.Click(dlg, "mnuiSave");

                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(name, Operator.SignOnOperator);
            }
        }
    }
}
