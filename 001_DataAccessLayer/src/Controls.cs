/*
 * Declares an empty public class with no members, fields or behavior.
 */
using System.Windows.Forms;
using CommonLibrary;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public class Controls
    {

    }
}
