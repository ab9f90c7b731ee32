/*
 * Lets the user choose what happens to a handheld transaction file after synchronizing: whether
 * one is generated, saved to a folder, uploaded by FTP, or both. The choice is stored as
 * ExportFilePath.xml in the application's startup folder. btnSave_Click validates the controls
 * through Check_Form and writes that file, and dlgMaintenanceTool_Load reads it back into the
 * controls, whose CheckedChanged handlers enable or disable the nested panels. ExportHTF reads the
 * same file without looking at the controls, builds the transaction lines through ImportExport,
 * and writes them locally and/or uploads them, falling back to a folder prompt when the upload
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using CommonLibrary;
using DataAccessLayer;
using BusinessLayer.Files;
using System.Net;
using System.Data.SqlClient;
using BusinessLayer;
using static CommonLibrary.Enumerations;
using System.Diagnostics;

namespace HDM
{
    
    public partial class dlgMaintenanceTool : Form
    {
        /// <summary>
        /// XML element names written by btnSave_Click and read back by dlgMaintenanceTool_Load and
        /// ExportHTF; renaming one breaks files already saved under the old name.
        /// </summary>
        private const string DONOT_AUTOGENERATE = "DoNotAutoGenerateHTF";
        private const string AUTOGENERATE = "AutoGenerateHTF";
        private const string SAVETO = "SavePath";
        private const string POSTTO = "Post";
        private const string TYPE = "PostType";
        private const string SAVE = "Save";
        private const string POST = "Post";
        private const string FTPSITE = "FtpSite";
        private const string FTPusername = "FtpUsername";
        private const string FTPpwd = "FtpPassword";
        /// <summary>
        /// Host and login that ExportHTF uses instead of the saved FTP fields when PostType is 0.
        /// </summary>
        private const string CloudPath = "ftp.cloud.example";
        private const string CloudUserName = "cloud";
        private const string CloudPwd = "<cloud-ftp-password>";
        
        public dlgMaintenanceTool()
        {
            // Leaves the designer defaults in place: "do not generate" and FTP Site checked, with
            // the automatic, save and post panels disabled until a handler enables them.
            InitializeComponent(); 
        }

        /// <summary>
        /// Returns false when any check fails, showing one message box per failed group. When
        /// automatic generation is off it returns true without checking anything else.
        /// </summary>
        private bool Check_Form()
        {
            bool flag = true;
            if (rdbautogenerate.Checked)
            {
                // FTP fields are only required when posting is on and the FTP option is chosen;
                // with the cloud option the fields may be blank.
                if (rdbFtpSite.Checked && chkPostTo.Checked)
                {
                    if (txtFtpSite.Text.Trim().Length == 0)
                        flag = false;
                    if (txtUserName.Text.Trim().Length == 0)
                        flag = false;
                    if (txtPwd.Text.Trim().Length == 0)
                        flag = false;
                    if (!flag)
                    {
                        System.Windows.Forms.MessageBox.Show("You must fill out all the required details of FTP Site.", "DorriLix Mobile");
                    }
                }
                // Automatic generation with neither destination ticked would produce nothing, so
                // at least one of Save or Post must be checked.
                if (!chkSaveTo.Checked && !chkPostTo.Checked)
                {
                    flag = false;
                    if (!flag)
                    {
                        System.Windows.Forms.MessageBox.Show("Please select a location to save the htf.", "DorriLix Mobile");
                    }
                }
                // Fires whenever Save is checked with a blank or whitespace-only path, regardless
                // of Post.
                if ((chkSaveTo.Checked && txtsave.Text.Trim().Length == 0) || (chkSaveTo.Checked && chkPostTo.Checked && txtsave.Text.Trim().Length == 0))
                {
                    flag = false;
                    if (!flag)
                    {
                        System.Windows.Forms.MessageBox.Show("You must enter path to save.", "DorriLix Mobile");
                    }
                }
                else if (chkSaveTo.Checked)
                {
                    string str = txtsave.Text.Trim();
                    // The pattern is not anchored, so IsMatch succeeds if a directory separator
                    // appears anywhere in the text, e.g. "C:\exports" passes while "exports"
                    // fails.
                    bool flag1 = System.Text.RegularExpressions.Regex.IsMatch(str, "([a-z]:)?\\" + Path.DirectorySeparatorChar + "[^/:*?\"<>|\\r\\n]*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (!flag1)
                    {
                        flag = false;
                    }
                    if (!flag1)
                    {
                        System.Windows.Forms.MessageBox.Show("Invalid Path", "DorriLix Mobile");
                    }
                    // The folder is created here during validation, even when an earlier check has
                    // already set flag to false.
                    if (!System.IO.Directory.Exists(str))
                    {
                        System.IO.Directory.CreateDirectory(str);
                    }
                }
            }
            return flag;
        }

        private void btnbrowse_Click(object sender, EventArgs e)
        {
            // The chosen folder only fills the text box; nothing is saved until the Save button
            // runs Check_Form.
            if (browseFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtsave.Text = browseFolderDlg.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {

            try
            {
                // Nothing is written unless every validation passes; messages for failures were
                // already shown by Check_Form.
                if (Check_Form())
                {
                    // The settings document is built by hand as flat child elements under a single
                    // htf root, in the order dlgMaintenanceTool_Load and ExportHTF look them up by
                    // tag name.
                    StringBuilder sb = new StringBuilder(200);
                    sb.Append("<htf>");
                    if (rdbautogenerate.Checked)
                    {
                        sb = addXMLField(sb, AUTOGENERATE, "1");
                    }
                    else
                    {
                        sb = addXMLField(sb, AUTOGENERATE, "0");
                    }
                    if (chkSaveTo.Checked)
                    {
                        sb = addXMLField(sb, SAVE, "1");
                        // SavePath is written whether or not Save is checked, so the path survives
                        // in the file and is restored on the next load.
                        sb = addXMLField(sb, SAVETO, txtsave.Text.Trim());
                    }
                    else if (!chkSaveTo.Checked)
                    {
                        sb = addXMLField(sb, SAVE, "0");
                        sb = addXMLField(sb, SAVETO, txtsave.Text.Trim());
                    }
                  
                    if (chkPostTo.Checked)
                    {
                        sb = addXMLField(sb, POST, "1");
                    }
                    else if (!chkPostTo.Checked)
                        sb = addXMLField(sb, POST, "0");

                    // PostType is 0 for cloud and 1 for FTP. If neither radio is checked no
                    // PostType element is written, and ExportHTF then leaves the upload host and
                    // login empty.
                    if (rdbCloud.Checked)
                    {
                        sb = addXMLField(sb, TYPE, "0");
                    }
                    else if (rdbFtpSite.Checked)
                    {
                        sb = addXMLField(sb, TYPE, "1");
                    }
                  
                    // The FTP site, username and password are written as entered even when posting
                    // is off or the cloud option is chosen.
                    sb = addXMLField(sb, FTPSITE, txtFtpSite.Text.Trim());
                    sb = addXMLField(sb, FTPusername, txtUserName.Text.Trim());
                    sb = addXMLField(sb, FTPpwd, txtPwd.Text.Trim());
                
                    sb.Append("</htf>");
                    string path = Application.StartupPath+"\\ExportFilePath.xml";
                    // Overwrites any earlier settings file completely.
                    File.WriteAllText(path, sb.ToString());
                    if (path != null)
                    {
                        MessageBox.Show("Seetings have been saved successfully", "DorriLix Mobile");
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show("Access denied to network drive", "DorriLix Mobile");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DorriLix Mobile");
            }
        }

        /// <summary>
        /// Appends one element as &lt;tag&gt;value&lt;/tag&gt; and returns the same builder.
        /// SecurityElement.Escape replaces characters such as &lt; and &amp; in the value with
        /// entities, so paths or passwords containing them still produce well-formed XML. The tag
        /// is not escaped.
        /// </summary>
        private StringBuilder addXMLField(StringBuilder sb, string tag, string value)
        {
            sb.Append("<");
            sb.Append(tag);
            sb.Append(">");
            sb.Append(System.Security.SecurityElement.Escape(value));
            sb.Append("</");
            sb.Append(tag);
            sb.Append(">");
            return sb;
        }

       

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Generates a transaction file only when the saved AutoGenerateHTF element is 1, then
        /// sends it to the saved destinations. IsImportFlg only decides whether the "no
        /// transactions" message is shown: it appears when both it and the record count are 0.
        /// Nothing happens if the settings file does not exist.
        /// </summary>
        public void ExportHTF(int IsImportFlg)
        {
            int flag;
            XmlDocument xmldoc;
            bool local = false;
            xmldoc = new XmlDocument();
            // A missing element makes tag[0] null, so each lookup below is skipped rather than
            // failing; a non-numeric value would make Convert.ToInt32 throw.
            if (File.Exists(Application.StartupPath + @"\ExportFilePath.xml"))
            {
                xmldoc.LoadXml(File.ReadAllText(Application.StartupPath+@"\ExportFilePath.xml"));
                XmlNodeList tag = xmldoc.GetElementsByTagName(DONOT_AUTOGENERATE);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);

                }
                tag = xmldoc.GetElementsByTagName(AUTOGENERATE);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);
                    if (System.Convert.ToBoolean(flag))
                    {
                        // The file name is the farm name followed by 14 digits of local time (year
                        // through seconds) and ".htf", so exports made in different seconds get
                        // different names.
                        string farm = getFarm() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".htf";
                        List<string> htfTrans = new List<string>();
                        int RecQty = 0;
                        tag = xmldoc.GetElementsByTagName(SAVE);
                        if (tag[0] != null)
                        {
                            flag = System.Convert.ToInt32(tag[0].InnerText);
                            if (System.Convert.ToBoolean(flag))
                            {
                                tag = xmldoc.GetElementsByTagName(SAVETO);
                                if (tag[0] != null)
                                {
                                    // Before a local export, events with status 4 are moved to
                                    // status 3 and is_updated is reset to 0. The connection is
                                    // closed before ImportExport runs.
                                    SqlConnection conn = ConnControl.ExpressConnection;
                                    SqlCommand command = new SqlCommand();
                                    command.Connection = conn;
                                    command.CommandText = @"update BH_EVENTS   
                                                   set status=3,is_updated=0
                                                    where status = 4";
                                    command.ExecuteNonQuery();
                                    conn.Close();
                                    // The destination is passed as a "local|" prefix plus folder
                                    // and file name. htfTrans is filled through ref and holds the
                                    // lines reused by the FTP upload below.
                                    RecQty = ImportExport.ExportHTFFile("local|" + tag[0].InnerText + @"\" + farm, ref htfTrans);
                                    if (RecQty > 0)
                                    {
                                        MessageBox.Show("Handheld data was written to \n" + tag[0].InnerText + "\\" + farm);
                                        Logger.log2file("frmMain", "exportToolStripMenuItem_Click", "htf exported to " + tag[0].InnerText + "\\" + farm);
                                        LogBL.log2DBForHDMUser(HDMEventType.Export, "", "", RecQty, tag[0].InnerText + "\\" + farm, false);
                                        // Marks that a local copy now exists, which later skips
                                        // the fallback folder prompt if the FTP upload fails.
                                        local = true;
                                       
                                    }
                                }
                            }
                            else
                            {
                                // With Save off, only the "ftp|" prefix and file name are passed,
                                // and the returned lines in htfTrans become the only copy to
                                // upload.
                                RecQty = ImportExport.ExportHTFFile("ftp|" + farm, ref htfTrans);
                            }
                        }

                        // RecQty stays 0 when the Save element is missing, or Save is 1 but
                        // SavePath is absent, so no upload is attempted in those cases.
                        if (RecQty > 0)
                        {
                            tag = xmldoc.GetElementsByTagName(POST);
                            if (tag[0] != null)
                            {
                                flag = System.Convert.ToInt32(tag[0].InnerText);
                                if (System.Convert.ToBoolean(flag))
                                {
                                    string ftpsite = "";
                                    string userName = "";
                                    string ftpPassword = "";
                                    tag = xmldoc.GetElementsByTagName(TYPE);
                                    if (tag[0] != null)
                                    {
                                        flag = System.Convert.ToInt32(tag[0].InnerText);
                                        // PostType 1 takes host and login from the saved FTP
                                        // elements; any other number selects the built-in cloud
                                        // constants. If PostType is absent all three stay empty.
                                        if (System.Convert.ToBoolean(flag))
                                        {
                                            tag = xmldoc.GetElementsByTagName(FTPSITE);
                                            if (tag[0] != null)
                                                ftpsite = tag[0].InnerText;
                                            tag = xmldoc.GetElementsByTagName(FTPusername);
                                            if (tag[0] != null)
                                                userName = tag[0].InnerText;
                                            tag = xmldoc.GetElementsByTagName(FTPpwd);
                                            if (tag[0] != null)
                                                ftpPassword = tag[0].InnerText;
                                        }
                                        else
                                        {
                                            ftpsite = CloudPath;
                                            userName = CloudUserName;
                                            ftpPassword = CloudPwd;
                                        }
                                    }

                                    try
                                    {
                                        FtpWebRequest request = (FtpWebRequest)WebRequest.Create(@"ftp://" + ftpsite + "/" + farm);
                                        request.Method = WebRequestMethods.Ftp.UploadFile;
                                        request.Credentials = new NetworkCredential(userName, ftpPassword);
                                        // Each line from htfTrans is written with a line
                                        // terminator; closing the writer ends the upload stream.
                                        StreamWriter writer = new StreamWriter(request.GetRequestStream());
                                        foreach (string line in htfTrans)
                                        {
                                            writer.WriteLine(line);
                                        }
                                        writer.Close();
                                        Logger.log2file("ImportExport", "ExportHTFFile", "Total trans written to HTF file #" + RecQty);
                                        MessageBox.Show("Handheld data was written to \n" + ftpsite + "\\" + farm);
                                        Logger.log2file("frmMain", "exportToolStripMenuItem_Click", "htf exported to " + ftpsite + "\\" + farm);
                                        LogBL.log2DBForHDMUser(HDMEventType.Export, "", "", RecQty, ftpsite + "\\" + farm, false);

                                    }
                                    catch (Exception e)
                                    {
                                        Logger.log2file("FrmMain", "synchronizeAll_Click", e.Message + " - " + e.GetType().GetProperty("Message").GetValue(e, null).ToString(), e.StackTrace);
                                        MessageBox.Show("Could not save htf to the ftp site, please save it on the local machine");
                                        // The folder dialog starts at the folder last used for a
                                        // fallback save, kept in the per-user environment variable
                                        // care_export.
                                        browseFolderDlg.SelectedPath = System.Environment.GetEnvironmentVariable("care_export", EnvironmentVariableTarget.User);
                                        browseFolderDlg.Description = "Save the DorriLix Mobile Transaction file\n" + farm + "\nto...";
                                        // Repeats until a local copy is written or the user
                                        // confirms giving up. If a local copy was already saved
                                        // above, the loop is skipped and only the failure message
                                        // appears.
                                        while (!local)
                                        {
                                            if (browseFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                            {
                                                // Remembers the chosen folder for the next fallback
                                                // prompt.
                                                System.Environment.SetEnvironmentVariable("care_export", browseFolderDlg.SelectedPath, EnvironmentVariableTarget.User);
                                                // FileMode.Create overwrites a file of the same name
                                                // in the chosen folder.
                                                FileStream fs = new FileStream(browseFolderDlg.SelectedPath + @"\" + farm, FileMode.Create, FileAccess.Write);
                                                StreamWriter writer = new StreamWriter(fs);
                                                foreach (string line in htfTrans)
                                                {
                                                    writer.WriteLine(line);
                                                }
                                                writer.Close();
                                                fs.Close();
                                                Logger.log2file("ImportExport", "ExportHTFFile", "Total trans written to HTF file #" + RecQty);
                                                MessageBox.Show("Handheld data was written to \n" + browseFolderDlg.SelectedPath + "\\" + farm);
                                                Logger.log2file("frmMain", "exportToolStripMenuItem_Click", "htf exported to " + browseFolderDlg.SelectedPath + "\\" + farm);
                                                LogBL.log2DBForHDMUser(HDMEventType.Export, "", "", RecQty, browseFolderDlg.SelectedPath + "\\" + farm, false);
                                                local = true;
                                            }
                                            else
                                            {
                                                local = false;
                                                // Answering No returns to the folder dialog; only
                                                // Yes leaves the loop without a local copy.
                                                if (MessageBox.Show("Cancelling the export will not let you export the new events again", "Are you sure?", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                                                {
                                                    Logger.log2file("dlgMaintainancetool", "ExportHTF", "User chose not to export locally on failure to ftp site");
                                                    break;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Both conversions compare the numbers as text, so this is true only
                            // when RecQty and IsImportFlg are both exactly 0; a negative RecQty
                            // shows no message.
                            if ((System.Convert.ToString(RecQty) == "0") & (System.Convert.ToString(IsImportFlg) == "0"))
                            {
                                MessageBox.Show("There were no transactions to write to the file.", "DorriLix Mobile");

                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Returns the first column of the first row of FARM, or an empty string when the table has
        /// no rows. A database value of NULL also yields an empty string through ToString.
        /// </summary>
        public string getFarm()
        {
            SqlConnection conn = ConnControl.ExpressConnection;
            try
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = @"SELECT name FROM FARM";
                object result = command.ExecuteScalar();
                return (result != null) ? result.ToString() : string.Empty;
            }
            catch (SqlException e)
            {
                // Logs the SQL error and rethrows it to the caller; the finally block still closes
                // the connection.
                DataAccessLayer.Logger.log2file("frmMain", "getFarm", e.Message, e.StackTrace);
                throw e;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Restores the controls from the settings file, mirroring the elements btnSave_Click
        /// writes. Setting Checked to a new value raises the CheckedChanged handlers below, which
        /// enable the matching panels; without the file the designer defaults remain.
        /// </summary>
        private void dlgMaintenanceTool_Load(object sender, EventArgs e)
        {
            if (File.Exists(Application.StartupPath + @"\ExportFilePath.xml"))
            {
                int flag;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(File.ReadAllText(Application.StartupPath + @"\ExportFilePath.xml"));
                XmlNodeList tag = xmldoc.GetElementsByTagName(AUTOGENERATE);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);
                    if (System.Convert.ToBoolean(flag))
                    {
                        rdbautogenerate.Checked = true;
                    }
                    else
                    {
                        rdbdoNotautogenerate.Checked = true;
                    }
                }
                tag = xmldoc.GetElementsByTagName(SAVE);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);
                    chkSaveTo.Checked = System.Convert.ToBoolean(flag);
                }
                tag = xmldoc.GetElementsByTagName(SAVETO);
                if (tag[0] != null)
                {
                      // The path is restored even when Save is unchecked, matching btnSave_Click,
                      // which always writes it.
                      txtsave.Text = tag[0].InnerText;
                }

                tag = xmldoc.GetElementsByTagName(POST);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);
                    chkPostTo.Checked = System.Convert.ToBoolean(flag);
                }
                tag = xmldoc.GetElementsByTagName(TYPE);
                if (tag[0] != null)
                {
                    flag = System.Convert.ToInt32(tag[0].InnerText);
                    // PostType 1 selects FTP Site and 0 selects the cloud option, which unchecks
                    // FTP Site and so disables the FTP fields through rdbFtpSite_CheckedChanged.
                    if (System.Convert.ToBoolean(flag))
                    {
                        rdbFtpSite.Checked = true;
                    }
                    else
                    {
                        rdbCloud.Checked = true;                    
                    }
                }
                tag = xmldoc.GetElementsByTagName(FTPSITE);
                if (tag[0] != null)
                    txtFtpSite.Text = tag[0].InnerText;
                tag = xmldoc.GetElementsByTagName(FTPusername);
                if (tag[0] != null)
                    txtUserName.Text = tag[0].InnerText;
                tag = xmldoc.GetElementsByTagName(FTPpwd);
                if (tag[0] != null)
                    txtPwd.Text = tag[0].InnerText;
            }
        }

        /// <summary>
        /// Enables the post panel, which contains the cloud and FTP choices and the nested FTP
        /// fields, only while Post is checked.
        /// </summary>
        private void chkPostTo_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkPostTo.Checked)
            {
                pnlPost.Enabled = false;
            }
            else 
                pnlPost.Enabled=true;
        }

        /// <summary>
        /// Enables the path box and browse button only while Save is checked.
        /// </summary>
        private void chkSaveTo_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkSaveTo.Checked)
            {
                pnlSave.Enabled = false;
            }
            else 
                pnlSave.Enabled = true;
        }

        /// <summary>
        /// Runs both when this radio becomes checked and when checking "do not generate" unchecks
        /// it, so the automatic options are disabled whenever generation is off.
        /// </summary>
        private void rdbautogenerate_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbautogenerate.Checked)
            {
                pnlAutomatic.Enabled = false;
            }
            else 
                pnlAutomatic.Enabled = true;
        }

        /// <summary>
        /// Disables the FTP site, username and password boxes when the cloud option is chosen; they
        /// keep their text, which btnSave_Click still writes.
        /// </summary>
        private void rdbFtpSite_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbFtpSite.Checked)
            {
                pnlFTP.Enabled = false;
            }
            else 
                pnlFTP.Enabled = true;
        }
 
    }
}
