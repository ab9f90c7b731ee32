using System.Windows.Forms;

namespace HDM
{
    /// <summary>
    /// Its menu item is hidden (Digital Certificate, Visible=false), so it is not offered; an empty
    /// form.
    /// </summary>
    public class Form1 : Form
    {
    }
}
