/*
 * The images this assembly's screens show in their headers, read from the embedded resource set
 * ControlLibrary.Properties.Resources. Each read gives a new image, so a screen may dispose the
 * one it was given.
 */
using System.Drawing;
using System.Resources;

namespace ControlLibrary.Properties
{
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ControlLibrary.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap data_entry_title
        {
            get { return (Bitmap)ResourceManager.GetObject("data_entry_title"); }
        }

        internal static Bitmap edit_delete_title
        {
            get { return (Bitmap)ResourceManager.GetObject("edit_delete_title"); }
        }

        internal static Bitmap reports_title
        {
            get { return (Bitmap)ResourceManager.GetObject("reports_title"); }
        }
    }
}
