using System.Windows.Forms;

namespace HDM
{
    /// <summary>
    /// Its menu item is hidden (Options, Visible=false), so it is not offered; an empty form.
    /// </summary>
    public class dlgEventFieldLayout : Form
    {
    }
}
