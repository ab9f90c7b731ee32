/*
 * Writes timestamped diagnostic lines to a text log file and inserts sync and error events into
 * the server's EventLog table. Both log2file overloads pick the file by Database.isPC and append
 * one tab-separated entry per call, opening and closing the file each time. log2DB runs its insert
 * over the shared ConnControl.ExpressConnection and derives the hsf_Id and sync_id numbers from
 * the table's current maximums.
 */
using System;
using System.IO;
using System.Reflection;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public static class Logger
    {
        static String fileName = @"\MobileLog.txt";
        /// <summary>
        /// When false, both log2file overloads return without touching the file; log2DB does not
        /// check it.
        /// </summary>
        static bool isLogEnable = true;
        static String filePathMobilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DorriLix IDS"+fileName;
        /// <summary>
        /// The log sits beside the running assembly: the directory of the CodeBase URI with its
        /// file:\ (file: on Unix) prefix removed.
        /// </summary>
        static String filePathPCPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "").Replace("file:", "") + fileName;

        public static void log2file(String className, String routine, String actionPerformed)
        {
            StreamWriter sw;

            // Any failure opening or writing the file is caught and discarded, so this overload
            // never throws to its caller.
            if (isLogEnable)
                try
                {
                    if (Database.isPC) // is pc

                        sw = File.AppendText(filePathPCPath);
                    else   // is pda
                        sw = File.AppendText(filePathMobilePath);

                    sw.Write(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t");
                    sw.Write("(" + className + "/" + routine + ")" + "\t");
                    sw.WriteLine(actionPerformed);
                    sw.Close();
                }
                catch (Exception)
                {
                }
        }

        /// <summary>
        /// Ids come from the table itself. On an empty table ISNULL yields 0, so the first
        /// HH_BeforeSenderStart row gets hsf_Id 1. If the maximum is 4, a start row gets 5, and
        /// later finish and exception rows reuse 5.
        /// </summary>
        public static void log2DB(HDMEventType eType, String hhId, String hhIP, int numTrans, String message, bool isNewSync)
        {
            SqlConnection conn = ConnControl.ExpressConnection;
            SqlCommand cmd = conn.CreateCommand();

            if (eType == HDMEventType.Import)
            {
                cmd.CommandText = "INSERT INTO EventLog (eventType,hsf_Id,hhIP,hhID,message) SELECT " + ((int)eType) + ",ISNULL((SELECT max(hsf_Id) FROM EventLog),0)+1,@hhIP,@hhId,@message";
            }
            else
                if (eType == HDMEventType.Sync)
            { // sync event create new sync_id
                    // A new sync takes the next sync_id, so a maximum of 7 becomes 8. A finish row
                    // that is not a new sync reuses the current sync_id and records numTrans.
                    if (isNewSync)
                        cmd.CommandText = "INSERT INTO EventLog (eventType,hsf_Id,sync_id,hhIP,hhID,message) SELECT " + ((int)eType)
                                            + ",ISNULL((SELECT max(hsf_Id) FROM EventLog),0),ISNULL((SELECT max(sync_id) FROM EventLog),0)+1,@hhIP,@hhId,@message";
                    else
                        cmd.CommandText = "INSERT INTO EventLog (eventType,hsf_Id,sync_id,hhIP,hhID,message,numTrans) SELECT " + ((int)eType)
                                            + ",ISNULL((SELECT max(hsf_Id) FROM EventLog),0),ISNULL((SELECT max(sync_id) FROM EventLog),0)"
                                            + ",@hhIP,@hhId,@message" + "," + numTrans;
                }
                else
                    if (eType == HDMEventType.Export)
                    {
                        cmd.CommandText = "INSERT INTO EventLog (eventType,hsf_Id,hhIP,hhID,message,numTrans) SELECT " + ((int)eType) + ",ISNULL((SELECT max(hsf_Id) FROM EventLog),0),@hhIP,@hhId,@message," + numTrans;
                    }

            // Null strings are stored as empty text; the event code and numTrans are concatenated
            // into the SQL as integers.
            cmd.Parameters.AddWithValue("@hhIP", hhIP ?? String.Empty);
            cmd.Parameters.AddWithValue("@hhId", hhId ?? String.Empty);
            cmd.Parameters.AddWithValue("@message", message ?? String.Empty);

            cmd.ExecuteNonQuery();

            cmd.Dispose();
        }

        public static void log2file(String className, String routine, String exception, String stacktrace)
        {
            StreamWriter sw;

            // This overload has no try block, so file errors reach the caller. The message is
            // prefixed with Exception: and the stack trace follows on its own line.
            if (isLogEnable)
            {
                if (Database.isPC) // is pc
                    sw = File.AppendText(filePathPCPath);
                else
                {
                    sw = File.AppendText(filePathMobilePath); // is pda
                }
                    sw.Write(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t");
                    sw.Write("(" + className + "/" + routine + ")" + "\t");
                    sw.WriteLine("Exception: " + exception);
                    sw.WriteLine(stacktrace);
                    sw.Close();
            }
        }

    }


}
