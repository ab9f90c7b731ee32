using System.Data;
using System.IO;
using System.Windows.Forms;

namespace HDM
{
    /// <summary>
    /// The handheld list file beside the exe, written by DataSet.WriteXml with its schema.
    /// </summary>
    public static class XmlSettings
    {
        public static string hhIPsAndIdentsFile = Application.StartupPath + "\\hhIPsAndIdents.xml";

        public static bool CheckFileExistence()
        {
            return File.Exists(hhIPsAndIdentsFile);
        }

        public static void LoadDataSet(DataSet ds)
        {
            ds.ReadXml(hhIPsAndIdentsFile);
        }

        public static void CreateXMLFile(DataSet ds)
        {
            ds.WriteXml(hhIPsAndIdentsFile, XmlWriteMode.WriteSchema);
        }
    }
}
