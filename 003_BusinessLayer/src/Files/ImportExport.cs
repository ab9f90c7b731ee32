/*
 * Moves event data between the SQL Express tables and text files in both directions. ExportHTFFile
 * tags pending BH_EVENTS rows with the target file name and turns deleted rows of four event types
 * into short lines, then deletes those rows. It then builds one comma-separated line from the
 * stored XML of each remaining tagged row, adds user-defined fields through
 * GenerateCustomFieldHtf, and writes the lines unless the path is marked ftp. ImportHSFFile reads
 * a sectioned text file, empties the local tables when #Farm starts, and inserts header and event
 * rows through SqlValue, SqlValues and EscapeSqlText. Both methods need
 * ConnControl.ExpressConnection to be open already.
 */
#region Using directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;

using DataAccessLayer;
using BusinessLayer.Events;

using CommonLibrary;
using static CommonLibrary.Enumerations;

#endregion

namespace BusinessLayer.Files
{
    /************************************************************************/
    /// <summary>
    /// Class that handles import and export of BH data stored in SQL Express
    /// </summary>
    /************************************************************************/
    public static class ImportExport
    {
        #region ExportHTFFile

        /************************************************************************/
        /// <summary>
        /// This function collects all the transactions in BH_Events, 
        /// constructs the string(s) and outputs them to a file. With these lines 
        /// finally a horizon file is created at the export medium path
        /// </summary>
        /// <param name="filePath">The filepath to export the horizon transaction file</param>
        /// <param name="events">Receives the generated transaction lines</param>
        /// <returns>
        /// Integer exportCount with following values:
        /// a) #rows  > 0  : number of transactions generated
        /// b) 0           : nothing to export 
        /// </returns>
        /************************************************************************/
        public static int ExportHTFFile(string filePath, ref List<string> events )
        {
            /* Step 1. Update the BH_EVENTS with the newly created transactions  */

            // Create an XmlDocument to import the values in XmlEventFields 
            // column in the BH_EVENTS table.
            XmlDocument xdoc = new XmlDocument();
			// Collects every output line in the order it is built: the short lines for deleted
			// rows, then the main pass, then the 185/260 pass. The same list is written to the
			// file and handed back through events, so list order is file order.
			List<string> txnsToExport = new List<string>();
			// filePath carries two parts joined by '|': a prefix and the real path. Index 1 must
			// exist, so a path with no '|' throws IndexOutOfRangeException here, before any
			// database work. Example: "disk|out/a.htf" gives the prefix "disk" and the file name
			// "a.htf".
			string[] actArr = filePath.Split('|');
			// Only the bare file name is stored in htf_filename, not its folder. Every later query
			// filtered by @htfFile therefore matches all rows stamped with that name, whichever
			// folder they were written to.
			string htfFile = Path.GetFileName(actArr[1]);
			Logger.log2file("ImportExport", "ExportHTFFile", "Exporting transactions to " + htfFile);

            // Nothing here opens the connection, so it must already be open when it is returned.
            // ExecuteNonQuery on a closed SqlConnection throws InvalidOperationException.
            SqlConnection cn = ConnControl.ExpressConnection;
            //Create command
            SqlCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The parameter is added once and stays on cmd for every later CommandText in this
            // method. The UPDATE and the two selects of this file's rows use it, and the other
            // statements leave it unused.
            cmd.Parameters.AddWithValue("@htfFile", htfFile);

            // Claims the pending work. Each row with no file name and status 1 moves to status 2
            // and is stamped with this file name. Rows stamped by an earlier export keep their old
            // name, so the later @htfFile queries don't pick them up again.
            cmd.CommandText = @"UPDATE [BH_EVENTS] 
                                   SET htf_filename = @htfFile
                                      ,status = 2
                                 WHERE htf_filename IS NULL
                                   and status = 1";

            // This count of claimed rows is only logged. The next Fill reassigns
            // exportedTransCount, so from then on the variable counts rows read rather than rows
            // updated.
            int exportedTransCount = cmd.ExecuteNonQuery();
            Logger.log2file("ImportExport", "ExportHTFFile", "total new transactions #" + exportedTransCount);

			// Fetch list of those farrowings which are deleted but processed already 
			//or those sow trasfer and group weaning are deleted but processed

            cmd.CommandText = @"SELECT xml_event_fields
                                      ,identity_id
                                      ,event_type
                                      ,event_date 
                                  FROM [BH_EVENTS] 
                                 WHERE (status = 2 or status=3) and is_deleted=1
                                   and event_type IN (270,298,300,295)
                                 ORDER BY event_date, identity_id, event_type";

			// Reads deleted rows of types 270, 298, 300 and 295 at status 2 or 3, whatever their
			// htf_filename. Rows stamped by earlier exports are included, and so are rows that
			// ImportHSFFile wrote with status 3. The ORDER BY on date, identity and type fixes the
			// order of these lines in the file.
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			DataTable dt = new DataTable();
			// From here each row read in the three passes adds exactly one line to txnsToExport.
			// This count is then increased by each later Fill, so at the end it equals
			// txnsToExport.Count.
			exportedTransCount = da.Fill(dt);
			// Each deleted row becomes a short line in which a fixed code replaces the event type:
			// 61 for type 270 and 62 for the other three. Example: identity S1, type 270, BS "N2",
			// BK "K5" gives "S1,61,D,N2|K5", where D is the event date in yyyyMMdd form.
			foreach (DataRow dr in dt.Rows)
            {
                string htfFarrowLine;
                // One XmlDocument is reused for every row, and LoadXml replaces its previous
                // content. Text that isn't well-formed XML throws XmlException, which ends the
                // export after the UPDATE has already stamped the rows.
                xdoc.LoadXml(dr[0].ToString());
                htfFarrowLine = dr[1].ToString();

                // Going through ToString and ToInt32 accepts any integer column type. The cast to
                // short used later, when custom fields are appended, is stricter.
                int eType = System.Convert.ToInt32(dr[2].ToString());
                switch (eType)
                {
                    case 270:
                        htfFarrowLine = htfFarrowLine + "," + 61;
                        // The cast needs event_date to hold a DateTime; a DBNull value throws
                        // InvalidCastException. The yyyyMMdd pattern always gives eight digits
                        // with no separators.
                        htfFarrowLine = htfFarrowLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd");
                        XmlNodeList nodes = xdoc.GetElementsByTagName("BS");
                        // GetElementsByTagName searches the whole document, so the first BS
                        // element at any depth is used. A missing element writes an empty field
                        // instead of failing.
                        htfFarrowLine = htfFarrowLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        string phase = nodes.Count == 0 ? "" : nodes[0].InnerText;
                        // phase is empty when BS is missing, and an empty string doesn't start
                        // with "N", so no BK part is added in that case.
                        if (phase.StartsWith("N"))
                        {
                            nodes = xdoc.GetElementsByTagName("BK");
                            // BK is joined with '|' inside the same comma field as BS, so readers
                            // that split on commas see BS and BK as one column.
                            htfFarrowLine = htfFarrowLine + "|" + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        }
                        break;
                    case 295:
                    case 298:
                    case 300:
                        htfFarrowLine = htfFarrowLine + "," + 62;
                        htfFarrowLine = htfFarrowLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd");
                        break;
                }
                // The unboxing cast (short)dr[2] only succeeds when event_type comes back as
                // Int16; any other column type throws InvalidCastException. Custom fields are also
                // appended to the short lines, so they carry user-defined values.
                GenerateCustomFieldHtf(xdoc, (short)dr[2], ref htfFarrowLine);
                // changeBackToSpecialCharacter runs on the finished line, after the custom fields
                // are added, so the whole line passes through it, custom part included.
                txnsToExport.Add(commonFunctions.changeBackToSpecialCharacter(htfFarrowLine));
            }

            //All transactions processed and moved to HDM
            cmd.CommandText = @"DELETE FROM [BH_EVENTS] 
                                 WHERE (status = 2 or status=3) and is_deleted=1
                                   and event_type IN (270,298,300,295)";

            // The DELETE repeats the WHERE clause of the preceding SELECT, so it removes the rows
            // just turned into short lines. From here those lines exist only in txnsToExport until
            // the file is written at the end of the method.
            int totalPastFarrowingsDeleted = cmd.ExecuteNonQuery();
            Logger.log2file("ImportExport", "ExportHTFFile", "Total Past Deleted From HDM #" + totalPastFarrowingsDeleted.ToString());

            /* Step 2.  Collect all the transactions & construct the horizon lines 
             *  and append them to the list */

            // This query sorts females and dates into the out text file
             cmd.CommandText = @"SELECT xml_event_fields
                                      ,identity_id
                                      ,event_type
                                      ,event_date 
                                      ,status
                                      ,is_deleted  
                                  FROM [BH_EVENTS] 
                                 WHERE (htf_filename = @htfFile and status = 2 and event_type NOT IN (185, 260))
                                 ORDER BY is_female, event_date, event_type, identity_id";

			// Step 2 selects this file's rows at status 2, leaving out types 185 and 260, which
			// get their own pass afterwards. Ordering by is_female first puts all rows of one
			// is_female value before the other, then sorts by date, type and identity.
			da = new SqlDataAdapter(cmd);
			dt = new DataTable();	
			// += adds the main rows to the count of deleted rows, so the total stays in step with
			// the number of lines built.
			exportedTransCount += da.Fill(dt);
            Logger.log2file("ImportExport", "ExportHTFFile", "total transactions including past excluding foster #" + exportedTransCount );

			// Every line starts as "identity,type,date" and each case appends its fields in a
			// fixed order. Text fields are wrapped in double quotes and numbers are left bare. A
			// missing element gives an empty field, so all lines of one type keep the same column
			// count. Types with no case keep just the three leading fields plus any custom fields.
			foreach (DataRow dr in dt.Rows)
            {
                // Create and construct array
				string htfLine;
				// The document is reloaded for each row, so element lookups never see data from
				// the previous row.
				xdoc.LoadXml(dr[0].ToString());
				// This Identity lookup is never read: each case replaces nodes before using it,
				// and the default case doesn't use it.
				XmlNodeList nodes = xdoc.GetElementsByTagName("Identity");
                
				// Column positions follow the SELECT list: 0 is the XML, 1 the identity, 2 the
				// type, 3 the date, 4 the status and 5 is_deleted. Only the 298, 300, 295 and 270
				// cases read positions 4 and 5.
				htfLine = dr[1].ToString() + ","
                      + dr[2].ToString() + ","
                      + ((DateTime)dr[3]).ToString(@"yyyyMMdd");

                int eType = System.Convert.ToInt32(dr[2].ToString());
                switch (eType)
                {
                    #region respective lines

                    // Type 55 adds one quoted NewIdentity field.
                    case 55:
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Types 100 and 105 share a 23-field layout. It opens with VI and the animal's
                    // details, then ConditionScore and the Barn/Room/Pen/Supervisor block, and
                    // ends with Transponder. Eight of the fields are quoted and the rest are bare.
                    case 100:
                    case 105:
                        // Each lookup takes only the first matching element's InnerText, so a
                        // repeated element contributes just its first value.
                        nodes = xdoc.GetElementsByTagName("VI");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Genetics");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("DateOfBirth");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Tattoo");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("DamIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("SireIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("HerdCategory");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("EBV");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Halothane");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Notch");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Name");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID1");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID2");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID3");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Transponder");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Type 110 uses the first 22 fields of the 100/105 layout. It then adds
                    // Parity, DateLastServed, DateLastWeaned and the three Previous counts before
                    // Transponder, 29 fields in all.
                    case 110:
                        nodes = xdoc.GetElementsByTagName("VI");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Genetics");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("DateOfBirth");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Tattoo");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("DamIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("SireIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("HerdCategory");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("EBV");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Halothane");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Notch");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Name");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID1");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID2");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID3");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Parity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("DateLastServed");
                        // Date elements are copied as stored text; nothing here parses or
                        // reformats them, unlike the event date at the start of the line.
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("DateLastWeaned");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PreviousLiveborn");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PreviousStillborn");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PreviousWeaned");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Transponder");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Type 150 uses the same first 22 fields as 100/105, then Vasectomized, then
                    // Transponder, 24 fields in all.
                    case 150:
                        nodes = xdoc.GetElementsByTagName("VI");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Genetics");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("DateOfBirth");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Tattoo");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("DamIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("SireIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("HerdCategory");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("EBV");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Halothane");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Notch");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Name");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID1");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID2");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AlternateID3");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Vasectomized");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Transponder");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Type 155 has its own short layout with VI, Genetics, Doses, ExpiryDate,
                    // Origin and Cost, and no Supervisor field.
                    case 155:
                        nodes = xdoc.GetElementsByTagName("VI");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Genetics");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Doses");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ExpiryDate");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Type 299 writes CN quoted, NewIdentity bare, then Barn, Room, Pen,
                    // Supervisor and Destroyed, all quoted.
                    case 299:

                        nodes = xdoc.GetElementsByTagName("CN");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Destroyed");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // A bit column converts to the text "True" or "False", which is what dr[5] is
                    // compared with. For a row at status 2 or 3 flagged as deleted, the line built
                    // so far is thrown away and rebuilt in the short form "identity,62,date". Any
                    // other row uses the same seven fields as type 299.
                    case 298:
                        if ((dr[4].ToString()=="2" || dr[4].ToString()=="3") && dr[5].ToString()=="True")
                        {
                           
                           // Reassigning htfLine drops the event type written at the start, so the
                           // fixed code 62 takes its place.
                           htfLine = dr[1].ToString(); 
                           htfLine = htfLine + "," + 62;
                           htfLine = htfLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd"); 
                        }
                        else
                        {
                        
                        nodes = xdoc.GetElementsByTagName("CN");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Destroyed");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        }
                    
                        break;

                    // Type 301 writes CN and Origin quoted, NewIdentity and Cost bare, and
                    // Supervisor quoted.
                    case 301:

                        nodes = xdoc.GetElementsByTagName("CN");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 300 follows the same deleted-row rule as 298, giving
                    // "identity,62,date". Otherwise it uses the five-field layout of type 301.
                    case 300:
                        if ((dr[4].ToString()=="2" || dr[4].ToString()=="3") && dr[5].ToString()=="True")
                        {
                        	htfLine = dr[1].ToString(); 
                           htfLine = htfLine + "," + 62;
                           htfLine = htfLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd");
                        }
                        else
                        { 
                        nodes = xdoc.GetElementsByTagName("CN");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Origin");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        }
                        break;

                    // Type 295 also becomes "identity,62,date" when it is deleted at status 2 or
                    // 3. Otherwise it adds Origin, ConditionScore and Supervisor, all quoted.
                    case 295:
                        if ((dr[4].ToString() == "2" || dr[4].ToString() == "3") && dr[5].ToString() == "True")
                        {
                            htfLine = dr[1].ToString();
                            htfLine = htfLine + "," + 62;
                            htfLine = htfLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd");
                        }
                        else
                        {
                            nodes = xdoc.GetElementsByTagName("Origin");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("ConditionScore");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Supervisor");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        }
                        break;

                    // Types 281 and 280 have identical layouts: quoted ConditionScore, then quoted
                    // Supervisor.
                    case 281:

                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    case 280:

                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // When a 270 row is deleted at status 2 or 3, it is rebuilt as
                    // "identity,61,date,BS". Unlike the short lines of the deleted pass, this
                    // branch never appends the BK part.
                    case 270:
                        if ((dr[4].ToString() == "2" || dr[4].ToString() == "3") && dr[5].ToString()=="True")
                        {
                         	htfLine = dr[1].ToString();
                            htfLine = htfLine + "," + 61;
                            htfLine = htfLine + "," + ((DateTime)dr[3]).ToString(@"yyyyMMdd");
							nodes = xdoc.GetElementsByTagName("BS");
							htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        }
                        else
                        {
                            // A normal 270 line writes the quoted location block with
                            // ConditionScore and Supervisor, then bare BS with an optional "|BK".
                            // Six quoted fields follow, from TimeOfDay to StandingReflex, and bare
                            // Weight comes last.
                            nodes = xdoc.GetElementsByTagName("Barn");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Room");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Pen");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("ConditionScore");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Supervisor");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("BS");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                            // The same rule applies as in the deleted pass: only a BS value
                            // starting with "N" pulls in BK. Example: BS "N1" with BK "B3" gives
                            // ",N1|B3", while BS "P1" gives ",P1".
                            string phase = nodes.Count == 0 ? "" : nodes[0].InnerText;
                            if (phase.StartsWith("N"))
                            {
                                nodes = xdoc.GetElementsByTagName("BK");
                                htfLine = htfLine + "|" + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                            }
                            nodes = xdoc.GetElementsByTagName("TimeOfDay");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("ServiceGroup");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            // For Data Vesioning
                            nodes = xdoc.GetElementsByTagName("Lock");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Leakage");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Quality");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("StandingReflex");
                            htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                            nodes = xdoc.GetElementsByTagName("Weight");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        }
                        break;

                    // Type 272 writes Induced bare, then the quoted Barn, Room, Pen,
                    // ConditionScore and Supervisor fields.
                    case 272:
                        nodes = xdoc.GetElementsByTagName("Induced");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // The count field comes from TW only when exactly one TW element exists. With
                    // none or with several, the WeanedBoar and WeanedGilt counts are joined with
                    // '-' and a missing one counts as "0". Example: WeanedBoar 4 with no
                    // WeanedGilt gives ",4-0".
                    case 265:
                        // If piglet weights are NOT captured, the transfered weighned piglet 
                        // counts and the batch weight will be captured instead. E.g. WeanedPigs.
                        nodes = xdoc.GetElementsByTagName("TW");
                        if (nodes.Count == 1) // i.e. weighned piglets were captured
                            htfLine = htfLine + "," + nodes[0].InnerText;
                        else
                        {
                            nodes = xdoc.GetElementsByTagName("WeanedBoar");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                            nodes = xdoc.GetElementsByTagName("WeanedGilt");
                            htfLine = htfLine + "-" + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                        }
                        // After the count, type 265 writes SS, Destination, Transportation and
                        // WeanedWeight, then the quoted piglet, group and location fields, and a
                        // trailing bare Weight. Type 220 puts Weight where 265 puts WeanedWeight
                        // and has no trailing Weight, so the two layouts differ.
                        nodes = xdoc.GetElementsByTagName("SS");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Destination");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Transportation");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("WeanedWeight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("WeanedGroup");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Types 160, 200, 274 and 275 share the five-field quoted block: Barn, Room,
                    // Pen, ConditionScore, Supervisor.
                    case 160:
                    case 200:
                    case 274:
                    case 275:
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 130 puts quoted Result and TestType in front of the common five-field
                    // block.
                    case 130:
                        nodes = xdoc.GetElementsByTagName("Result");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("TestType");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 250 writes bare VI, then Barn, Room, Pen and Supervisor quoted. It has
                    // no ConditionScore field.
                    case 250:
                        nodes = xdoc.GetElementsByTagName("VI");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Types 252 and 254 have the same layout: bare BoarGroup, then quoted
                    // Supervisor.
                    case 252:
                        nodes = xdoc.GetElementsByTagName("BoarGroup");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    case 254:
                        nodes = xdoc.GetElementsByTagName("BoarGroup");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 157 writes BatchIdentity, Doses, ExpiryDate and Cost bare, then quoted
                    // Supervisor.
                    case 157:
                        nodes = xdoc.GetElementsByTagName("BatchIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Doses");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ExpiryDate");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // The live-born field uses LB only when exactly one LB element exists.
                    // Otherwise the LBB and LBG counts are joined with '-' and a missing one
                    // counts as "0". Example: LBB 5 and LBG 7 give ",5-7"; neither present gives
                    // ",0-0".
                    case 170:
                        nodes = xdoc.GetElementsByTagName("LB");
                        if (nodes.Count == 1) // i.e. individual piglets were captured
                            htfLine = htfLine + "," + nodes[0].InnerText;
                        else
                        {
                            nodes = xdoc.GetElementsByTagName("LBB");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                            nodes = xdoc.GetElementsByTagName("LBG");
                            htfLine = htfLine + "-" + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                        }
                        // The remaining 170 fields are SB, MU, LitterWeight, LitterIdentity,
                        // Induced and Assisted, all bare. The quoted location block, quoted
                        // PigletIdentities and bare Weight follow.
                        nodes = xdoc.GetElementsByTagName("SB");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("MU");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("LitterWeight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("LitterIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        // For versioning
                        nodes = xdoc.GetElementsByTagName("Induced");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Assisted");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);

                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;

                    // Type 220 uses the same single-TW-or-split-counts rule as 265 for its first
                    // added field.
                    case 220:
                        // If piglet weights are NOT captured, the transfered weighned piglet 
                        // counts and the batch weight will be captured instead. E.g. WeanedPigs.
                        nodes = xdoc.GetElementsByTagName("TW");
                        if (nodes.Count == 1) // i.e. weighned piglets were captured
                            htfLine = htfLine + "," + nodes[0].InnerText;
                        else
                        {
                            nodes = xdoc.GetElementsByTagName("WeanedBoar");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                            nodes = xdoc.GetElementsByTagName("WeanedGilt");
                            htfLine = htfLine + "-" + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                        }
                        // After the count, type 220 writes SS and Destination, Transportation,
                        // Weight, PigletIdentities, ConditionScore and WeanedGroup, then Barn,
                        // Room, Pen and Supervisor. It has no trailing Weight, unlike 265.
                        nodes = xdoc.GetElementsByTagName("SS");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Destination");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Transportation");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("WeanedGroup");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 210 writes bare PG, quoted RN, bare Weight, then quoted ConditionScore,
                    // PigletIdentities and the location fields with Supervisor.
                    case 210:
                        nodes = xdoc.GetElementsByTagName("PG");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("RN");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 211 writes bare PG, quoted Defect and PigletIdentities, then the quoted
                    // Barn, Room, Pen and Supervisor fields.
                    case 211:
                        nodes = xdoc.GetElementsByTagName("PG");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Defect");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Types 240 and 241 share one 12-field layout. Treatment details come first
                    // (ConditionTreated, Drug, Doses, AdminRoute, BrokenNeedle), then Weight and
                    // Cost, and the quoted ConditionScore and location block last.
                    case 240:
                        nodes = xdoc.GetElementsByTagName("ConditionTreated");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Drug");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Doses");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AdminRoute");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("BrokenNeedle");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    case 241:
                        nodes = xdoc.GetElementsByTagName("ConditionTreated");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Drug");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Doses");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AdminRoute");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("BrokenNeedle");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 175 puts bare PG in front of the 12-field 240 layout and ends with
                    // quoted PigletIdentities, 14 fields in all.
                    case 175:
                        nodes = xdoc.GetElementsByTagName("PG");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionTreated");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Drug");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Doses");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AdminRoute");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("BrokenNeedle");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Cost");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Types 230 and 231 have the same layout: bare NewIdentity, then quoted
                    // Supervisor.
                    case 230:
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";

                        break;

                    case 231:
                        nodes = xdoc.GetElementsByTagName("NewIdentity");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 215 writes quoted Note, ConditionScore and Supervisor. Types 287 and
                    // 288 below use the same three fields.
                    case 215:
                        nodes = xdoc.GetElementsByTagName("Note");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;
                    
                    case 287:
                    case 288:
                        nodes = xdoc.GetElementsByTagName("Note");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
						htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";	                       
						
						nodes = xdoc.GetElementsByTagName("Supervisor");
						htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;
                    // Types 285 and 286 have the layout of 215 with Flag in place of Note.
                    case 285:
						nodes = xdoc.GetElementsByTagName("Flag");
						htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						nodes=xdoc.GetElementsByTagName("ConditionScore");
						htfLine=htfLine+",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						nodes=xdoc.GetElementsByTagName("Supervisor");
						htfLine=htfLine+",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						break;
					
					case 286:
						nodes = xdoc.GetElementsByTagName("Flag");
						htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						nodes=xdoc.GetElementsByTagName("ConditionScore");
						htfLine=htfLine+",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						nodes=xdoc.GetElementsByTagName("Supervisor");
						htfLine=htfLine+",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
						break;

                    // Types 282 and 283 have the same layout: quoted ConditionScore and
                    // LesionScore, bare Backfat and Weight, then quoted Supervisor.
                    case 282:
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("LesionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Backfat");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    case 283:
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("LesionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Backfat");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;
                    #endregion

                    // Type 9965 doesn't follow the comma layout. The line is replaced by free
                    // text, "[Note] on D by S, N", holding the event date, Supervisor and Note, so
                    // identity and type don't appear in it. Custom fields are still appended after
                    // it.
                    case 9965:
                        htfLine = "[Note] on " + ((DateTime)dr[3]).ToString(@"yyyyMMdd") + " by ";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + (nodes.Count == 0 ? "" : nodes[0].InnerText) + ", ";
                        nodes = xdoc.GetElementsByTagName("Note");
                        htfLine += (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;


                    //+===================================================================+
                    //|                                                                   |
                    //|        !!! G E N E R I C     C O D E   ALWAYS AT THE END !!!      |
                    //|                                                                   |
                    //+===================================================================+

                    default:
                        // No specific code?, then generate default sf-daily-activities-line!
                        break;
                }

                // Read UDF values & attach to the line
                GenerateCustomFieldHtf(xdoc, (short)dr[2], ref htfLine);

                // Add this line to the list
                txnsToExport.Add(commonFunctions.changeBackToSpecialCharacter(htfLine));
			}

            // get Historical data
            cmd.CommandText = @"SELECT xml_event_fields
                                      ,identity_id
                                      ,event_type
                                      ,event_date 
                                  FROM [BH_EVENTS] 
                                 WHERE htf_filename = @htfFile 
                                   and status = 2
                                   and event_type IN (185, 260)
                                 ORDER BY is_female, event_date, identity_id, event_type";


			// The third pass reads this file's 185 and 260 rows at status 2, so their lines follow
			// every line of the main pass. Rows are sorted by identity before type, unlike step 2.
			da = new SqlDataAdapter(cmd);
			dt = new DataTable();
			// foster holds only this pass's row count. It is logged on its own and also added to
			// the running total.
			int foster = da.Fill(dt);
            exportedTransCount += foster;
            Logger.log2file("ImportExport", "ExportHTFFile", "total transactions only foster #" + foster);

            
			// Lines again start as "identity,type,date". The WHERE clause admits only types 185
			// and 260, so the switch below needs no default case.
			foreach (DataRow dr in dt.Rows)
            {
                // Create and construct array
				string htfLine;
				xdoc.LoadXml(dr[0].ToString());

				htfLine = dr[1].ToString() + ","
					  + dr[2].ToString() + ","
					  + ((DateTime)dr[3]).ToString(@"yyyyMMdd");

                int eType = Convert.ToInt32(dr[2].ToString());
                switch (eType)
                {
                    case 185:
                        // Type 185 writes PG, IdentityOff, IdentityOn and Weight bare, then quoted
                        // PigletIdentities and Supervisor.
                        XmlNodeList nodes = xdoc.GetElementsByTagName("PG");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("IdentityOff");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("IdentityOn");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Weight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        break;

                    // Type 260 uses the same single-TW-or-split-counts rule as 220 and 265 for its
                    // first added field.
                    case 260:
                        // If piglet weights are NOT captured, the transfered weighned piglet 
                        // counts and the batch weight will be captured instead. E.g. WeanedPigs.
                        nodes = xdoc.GetElementsByTagName("TW");
                        if (nodes.Count == 1) // i.e. weighned piglets were captured
                        {
                            htfLine = htfLine + "," + nodes[0].InnerText;
                        }
                        else
                        {
                            nodes = xdoc.GetElementsByTagName("WeanedBoar");
                            htfLine = htfLine + "," + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                            nodes = xdoc.GetElementsByTagName("WeanedGilt");
                            htfLine = htfLine + "-" + (nodes.Count == 0 ? "0" : nodes[0].InnerText);
                        }
                        // The rest of 260 follows the 220 layout but writes AverageWeight in place
                        // of Weight. It then adds bare FO, SourceSow, FosteredWeight and AgeOn at
                        // the end.
                        nodes = xdoc.GetElementsByTagName("SS");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("Destination");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Transportation");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("AverageWeight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("PigletIdentities");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("ConditionScore");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("WeanedGroup");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Barn");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Room");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Pen");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("Supervisor");
                        htfLine = htfLine + ",\"" + (nodes.Count == 0 ? "" : nodes[0].InnerText) + "\"";
                        nodes = xdoc.GetElementsByTagName("FO");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("SourceSow");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("FosteredWeight");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        nodes = xdoc.GetElementsByTagName("AgeOn");
                        htfLine = htfLine + "," + (nodes.Count == 0 ? "" : nodes[0].InnerText);
                        break;
                }

                // Read UDF values & attach to the line
                GenerateCustomFieldHtf(xdoc, (short)dr[2], ref htfLine);

                // Add this line to the list
                txnsToExport.Add(commonFunctions.changeBackToSpecialCharacter(htfLine));
			}

			// If there is some data, then write the values to a file
			if (exportedTransCount != 0 && filePath.Split('|')[0] != "ftp")
			{
                // Write the file
                using (FileStream fout = new FileStream(filePath.Split('|')[1], FileMode.Create, FileAccess.Write))
				using (StreamWriter sw = new StreamWriter(fout))
                {
                // The file is written only when at least one line was built and the prefix before
                // '|' is not exactly "ftp". FileMode.Create overwrites an existing file of that
                // path. Lines go out in list order, each followed by the writer's newline, using
                // StreamWriter's default UTF-8 encoding without a byte order mark.
                foreach (string htfLine in txnsToExport)
                {
                    sw.WriteLine(htfLine);
                }
                // Close flushes the buffered text; the later disposal by the using blocks has no
                // further effect on already-closed streams.
                sw.Close();
                fout.Close();
                }
                // The logged total equals the number of lines just written, because each row read
                // added exactly one line.
                Logger.log2file("ImportExport", "ExportHTFFile", "Total trans written to HTF file #" + exportedTransCount.ToString());
            }
            // events is replaced only when something was exported; with a zero count the caller's
            // list is left as it was. For an "ftp" prefix this list is the only output of the
            // export.
            if (exportedTransCount != 0)
                events = txnsToExport;
            // Only the command is disposed; the connection from ConnControl.ExpressConnection is
            // left as it was.
            cmd.Dispose();
            // The result is the number of lines produced. Example: 2 deleted rows, 10 main rows
            // and 1 row of type 185 or 260 return 13, the same as the number of lines in the file
            // and in events.
            return exportedTransCount;
        }

        /************************************************************************/
        /// <summary>
        ///  Read all the custom data values of this event and append them
        ///  to the original string line.
        ///  The custom fields are written as one quoted column,
        ///  multi custom field separator is "|"
        /// </summary>
        /// <param name="xdoc">The event fields of the transaction</param>
        /// <param name="EventCode">The event type of the transaction</param>
        /// <param name="evline"></param>
        /************************************************************************/
        private static void GenerateCustomFieldHtf(XmlDocument xdoc, short EventCode, ref string evline)
        {
            // Control definitions come from DynamicControls.GetEventControls. The LIKE filter on
            // the first table's DefaultView keeps only rows whose data_item_key starts with "udf",
            // and iterating the view instead of the table applies that filter.
            DataSet ds = DynamicControls.GetEventControls((CommonLibrary.Enumerations.EventCode)EventCode);
            ds.Tables[0].DefaultView.RowFilter = "data_item_key like 'udf%'";
            XmlNodeList nodes;
            ControlType UDFType;

            // The opening quote is added only when at least one custom field exists, so events
            // without any get no extra column at all.
            if (ds.Tables[0].DefaultView.Count > 0)
            {
                evline = evline + ",\"";
            }
            for (int iDataEntryitem = 0; iDataEntryitem < ds.Tables[0].DefaultView.Count; iDataEntryitem++)
            {
                // Column 2 of each view row is cast to ControlType, and column 0 supplies both the
                // XML tag looked up and the label written before '='.
                UDFType = (ControlType)ds.Tables[0].DefaultView[iDataEntryitem][2];
                nodes = xdoc.GetElementsByTagName(ds.Tables[0].DefaultView[iDataEntryitem][0].ToString());
                // Each custom field becomes "key=value", and fields are joined with '|' inside one
                // quoted column; a missing element gives "key=". Example: udf1 holding A and udf2
                // absent append ,"udf1=A|udf2=". A date field is parsed as yyyyMMdd with
                // Language.provider, and a value equal to DateTime.MinValue is written empty.
                // ParseExact throws FormatException on other text, including an empty string,
                // which stops the export.
                evline = evline + ( iDataEntryitem > 0 ? "|" : "" )
                                    + ds.Tables[0].DefaultView[iDataEntryitem][0].ToString()
                                    + "=" 
                                    + (nodes.Count == 0 ? "" : 
                                      ( UDFType == ControlType.date 
                                     && DateTime.ParseExact(nodes[0].InnerText, "yyyyMMdd", Language.provider) == DateTime.MinValue )
                                      ? "" 
                                      : nodes[0].InnerText);
                }
                if (ds.Tables[0].DefaultView.Count > 0)
                {
                    // The closing quote pairs with the opening one added above, under the same
                    // count test, so the column is always balanced.
                    evline = evline + "\"";
                }
        }

        #endregion

        #region ImportHSFFile

        /************************************************************************/
        /// <summary>
        /// This function imports all the .TXTs type of data files into the 
        /// local tables and returns when complete
        /// </summary>
        /// <param name="file">The filepath of TXT data file for import</param>
        /// <returns></returns>
        /************************************************************************/
        public static int ImportHSFFile(string file)
        {
            // As in the export, the shared connection must already be open, because every
            // statement here runs through one command created on it.
            SqlConnection cn = ConnControl.ExpressConnection;

            //Create command
            SqlCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;

			// flag to inform the import result to the Import Form is completed
			int iReturn = 0;

		    Logger.log2file("ImportExport", "ImportHSFFile", "Importing "+file );
		
		    // Establish the count now using the existing control in the Farm table
		    int farmCount = 0;
		    // hsf_count is read before any table is truncated, and the value plus one is stored in
		    // the new FARM row. Example: a stored count of 4 makes the new row 5; an empty FARM
		    // table makes ExecuteScalar return null, so the new row gets 1. With several FARM
		    // rows, ExecuteScalar takes the first row returned.
		    cmd.CommandText = @"SELECT hsf_count FROM [FARM]";
		    Object RrmCnt = cmd.ExecuteScalar();
		    if (RrmCnt != null) farmCount = (int)RrmCnt;
		    farmCount++;
		    
		    // Read the file line by line.
		    StreamReader ostrm;
		    // OpenText reads the file as UTF-8. The reader is closed in the finally block, on
		    // normal completion, on the early version break and on any exception.
		    ostrm = System.IO.File.OpenText(file);

			try
			{
        		string ln;
        		// tableName keeps the last section seen, so each data line is handled by the
        		// section whose header came before it. Lines before the first header match no
        		// branch and are skipped.
        		string tableName = "";
        		
        		string[] csvdata;
        		// currentSow holds the identity from the latest #Sow, #Boar, #BoarGroup or #Semen
        		// header line. The event lines that follow a sow or boar header are stored under
        		// that identity.
        		string currentSow="";
        		// masterFileVersion stays 0 until a data line of the #Version section sets it,
        		// which matters for the check made when #Farm arrives.
        		int masterFileVersion=0;
			    while ((ln = ostrm.ReadLine()) != null)
			    {
			    	// DoEvents processes pending Windows messages once per line so a calling form
			    	// can keep repainting. It only has this effect when the import runs on the UI
			    	// thread.
			    	Application.DoEvents();
                    // A line starting with a known tag switches the section, then falls through to
                    // that section's handling below. #BoarGroup is tested before #Boar because
                    // "#BoarGroup" also starts with "#Boar". A line with an unknown tag leaves
                    // tableName unchanged and is treated as data of the current section.
                    if (ln.StartsWith("#Version"))
			    		tableName = "Version";
			    	else if (ln.StartsWith("#Farm"))
			    	{
			    		// If #Farm arrives while the version read so far is below 253, including
			    		// when no #Version data line came first, the import stops with result 1
			    		// and nothing is truncated.
			    		if(masterFileVersion<253)
			    		{
			    			iReturn=1;
			    			break;
			    		}
			    		
			    		/* Clean all the tables before import ------------------------*/
            			cmd.CommandText= "TRUNCATE TABLE [FARM]";
            			// The truncates run after the version check and again at every #Farm
            			// header. All eleven tables are emptied, BH_EVENTS included, so events not
            			// yet exported are removed, as are rows inserted by any section that came
            			// before #Farm.
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [HDR_SOWS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [HDR_BOARS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [HDR_BOAR_GROUPS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [HDR_SEMEN_BATCHES]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [DATA_ENTRY_ITEMS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [BH_EVENTS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [PRODUCTION_SUMMARY]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [COMMON_LOOKUPS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [SUPERVISORS]";
            			cmd.ExecuteNonQuery();
            			
            			cmd.CommandText= "TRUNCATE TABLE [LOCATIONS]";
            			cmd.ExecuteNonQuery();

			    		// The section name is set only after the tables are emptied, so the #Farm
			    		// data lines insert into a fresh FARM table.
			    		tableName = "Farm";
			    	}
			    	else if (ln.StartsWith("#Sow"))
			    		tableName = "Sow";
			    	else if (ln.StartsWith("#BoarGroup"))
			    		tableName = "BoarGroup";
			    	else if (ln.StartsWith("#Boar"))
			    		tableName = "Boar";
			    	else if (ln.StartsWith("#Semen"))
        				tableName = "Semen";
        			else if (ln.StartsWith("#ProductionSummary")) 
        				tableName = "ProductionSummary";
        			else if (ln.StartsWith("#Locations")) 
        				tableName = "Locations";
        			else if (ln.StartsWith("#Lookups")) 
        				tableName = "Lookups";
        			else if (ln.StartsWith("#DataEntryItems")) 
        				tableName = "DataEntryItems";
        			else if (ln.StartsWith("#Operators")) 
        				tableName = "Operators";
      		    
      		    if(tableName == "Version")
      		    {
      		    	if (!ln.StartsWith("#Version"))
      		    	{
						csvdata = ln.Split(',');
						// The version is the fourth comma field of the #Version data line.
						// Convert.ToInt32 throws FormatException on non-numeric text, which is
						// logged and rethrown by the catch blocks below.
						masterFileVersion = Convert.ToInt32(csvdata[3]);
      		    	}
      		    }
      		    else if(tableName == "Sow")
      		    {
      		    	if (ln.StartsWith("#Sow"))
      		    	{
      		    		csvdata = ln.Split(',');
      		    		// The sow header needs at least 30 comma fields (0 to 29); a shorter line
      		    		// throws IndexOutOfRangeException. Field 1 is the identity, kept in
      		    		// currentSow for the event lines that follow.
      		    		currentSow = csvdata[1];
						
						// Field 23 goes to date_disposed and field 24 to died. When a disposal
						// value is present but field 24 is exactly "null", died is stored as 0,
						// and SqlValue turns "0" into the integer 0. In every other case field 24
						// passes through unchanged.
						string query_date = (csvdata[23] != "null" && csvdata[24] == "null") ? "0" : csvdata[24];
						
						// Clearing the parameters makes SqlValue's names restart at @p0 and keeps
						// the previous statement's values from being sent again.
						cmd.Parameters.Clear();
						// Fields 1 to 7 are placed inline as quoted literals after EscapeSqlText
						// doubles their single quotes. Fields 8 to 29 are bound as parameters, and
						// the operands are evaluated left to right, so field 8 becomes @p0, field
						// 9 @p1 and so on.
						cmd.CommandText = 
							@"INSERT INTO [HDR_SOWS]
                                                         (identity_id
                                                         ,primary_identity
                                                         ,transponder
                                                         ,tattoo
                                                         ,alt_id_1
                                                         ,alt_id_2
                                                         ,alt_id_3
                                                         ,genetics
                                                         ,herd_category
                                                         ,name
                                                         ,origin
                                                         ,date_of_birth
                                                         ,current_parity
                                                         ,current_cycle                                                       
                                                         ,current_status
                                                         ,date_last_served
                                                         ,date_last_farrowed
                                                         ,date_last_weaned
                                                         ,date_last_event
                                                         ,date_arrived
                                                         ,date_gilt_arrived
                                                         ,date_gilt_service
                                                         ,date_disposed
                                                         ,died
                                                         ,barn
                                                         ,room
                                                         ,pen
                                                         ,is_marked_for_cull
                                                         ,gilt_heat_checks
                                                         )
                                                  VALUES ('" 
														 + EscapeSqlText(currentSow) + @"'
                                                         ,'" + EscapeSqlText(csvdata[2]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[3]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[4]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[5]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[6]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[7]) + @"'
                                                         ," + SqlValue(cmd, csvdata[8]) + @"
                                                         ," + SqlValue(cmd, csvdata[9]) + @"
                                                         ," + SqlValue(cmd, csvdata[10]) + @"
                                                         ," + SqlValue(cmd, csvdata[11]) + @"
                                                         ," + SqlValue(cmd, csvdata[12]) + @"
                                                         ," + SqlValue(cmd, csvdata[13]) + @"
                                                         ," + SqlValue(cmd, csvdata[14]) + @"
                                                         ," + SqlValue(cmd, csvdata[15]) + @"
                                                         ," + SqlValue(cmd, csvdata[16]) + @"
                                                         ," + SqlValue(cmd, csvdata[17]) + @"
                                                         ," + SqlValue(cmd, csvdata[18]) + @"
                                                         ," + SqlValue(cmd, csvdata[19]) + @"
                                                         ," + SqlValue(cmd, csvdata[20]) + @"
                                                         ," + SqlValue(cmd, csvdata[21]) + @"
                                                         ," + SqlValue(cmd, csvdata[22]) + @"
                                                         ," + SqlValue(cmd, csvdata[23]) + @"
                                                         ," + SqlValue(cmd, query_date) + @"
                                                         ," + SqlValue(cmd, csvdata[25]) + @"
                                                         ," + SqlValue(cmd, csvdata[26]) + @"
                                                         ," + SqlValue(cmd, csvdata[27]) + @"
                                                         ," + SqlValue(cmd, csvdata[28]) + @"
                                                         ," + SqlValue(cmd, csvdata[29]) + @"
                                                         )";
                                                  
            			// One HDR_SOWS row is inserted per #Sow header line; a repeated identity
            			// is inserted again with no check made here.
            			cmd.ExecuteNonQuery();
      		    	}
      		    	else
      		    	{
						// A non-header line in the sow section is an event of the current sow.
						// Field 0 is the event date, field 1 the event type and field 2 the XML;
						// any further comma fields are ignored. Rows are stored with is_female 1,
						// status 3 and both flags 0, so step 1 of the export, which claims only
						// status 1, never stamps them.
						csvdata = ln.Split(',');
						cmd.Parameters.Clear();
						cmd.CommandText= 
							@"INSERT INTO [BH_EVENTS]
                                                         (identity_id
                                                         ,is_female
                                                         ,event_type
                                                         ,event_date
                                                         ,status
                                                         ,is_deleted
                                                         ,is_updated
                                                         ,creation_date
                                                         ,xml_event_fields
                                                         )
                                                  VALUES ('" + EscapeSqlText(currentSow) + @"'                                                          
                                                         ,1
                                                         ," + SqlValue(cmd, csvdata[1]) + @"
                                                         ," + SqlValue(cmd, csvdata[0]) + @"
                                                         ,3
                                                         ,0
                                                         ,0
                                                         ,getdate()
                                                         ," + SqlValue(cmd, commonFunctions.replaceSpecialCharacterInGivenText(csvdata[2])) + @"
                                                         )";
                                        
		            	// creation_date comes from the server's getdate(), not from the file, so
		            	// it records the time of import.
		            	cmd.ExecuteNonQuery();
				}
      		    }
      		    else if(tableName == "Boar")
      		    {
      		    	if (ln.StartsWith("#Boar"))
      		    	{
						csvdata = ln.Split(',');
						// The boar identity goes into currentSow as well, so the boar's event
						// lines attach to it the same way sow events attach to a sow.
						currentSow=csvdata[1];
						cmd.Parameters.Clear();
						// The boar header needs at least 19 fields (0 to 18). Fields 2 to 7 are
						// inline literals and fields 8 to 18 are parameters, following the same
						// pattern as the sow insert.
						cmd.CommandText= 
							@"INSERT INTO [HDR_BOARS]
                                                         (identity_id
                                                         ,primary_identity
                                                         ,transponder
                                                         ,tattoo
                                                         ,alt_id_1
                                                         ,alt_id_2
                                                         ,alt_id_3
                                                         ,genetics
                                                         ,herd_category
                                                         ,name
                                                         ,origin
                                                         ,date_of_birth
                                                         ,current_status
                                                         ,date_arrived
                                                         ,date_disposed
                                                         ,died
                                                         ,is_marked_for_cull
                                                         ,vasectomized
                                                         )
                                                  VALUES ('" + EscapeSqlText(currentSow) + @"'
                                                         ,'" + EscapeSqlText(csvdata[2]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[3]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[4]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[5]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[6]) + @"'
                                                         ,'" + EscapeSqlText(csvdata[7]) + @"'
                                                         ," + SqlValue(cmd, csvdata[8]) + @"
                                                         ," + SqlValue(cmd, csvdata[9]) + @"
                                                         ," + SqlValue(cmd, csvdata[10]) + @"
                                                         ," + SqlValue(cmd, csvdata[11]) + @"
                                                         ," + SqlValue(cmd, csvdata[12]) + @"
                                                         ," + SqlValue(cmd, csvdata[13]) + @"
                                                         ," + SqlValue(cmd, csvdata[14]) + @"
                                                         ," + SqlValue(cmd, csvdata[15]) + @"
                                                         ," + SqlValue(cmd, csvdata[16]) + @"
                                                         ," + SqlValue(cmd, csvdata[17]) + @"
                                                         ," + SqlValue(cmd, csvdata[18]) + @"
                                                         )";
                                         
            			cmd.ExecuteNonQuery();
      		    	}
      		    	else
      		    	{
						// Boar events are stored like sow events except that is_female is 0, which
						// puts them in the other is_female group when the export orders its lines.
						csvdata = ln.Split(',');
						
                        cmd.Parameters.Clear();
                        cmd.CommandText= 
							@"INSERT INTO [BH_EVENTS]
                                                         (identity_id
                                                         ,is_female
                                                         ,event_type
                                                         ,event_date
                                                         ,status
                                                         ,is_deleted
                                                         ,is_updated
                                                         ,creation_date
                                                         ,xml_event_fields
                                                         )
                                                  VALUES ('" + EscapeSqlText(currentSow) + @"'                                                          
                                                         ,0
                                                         ," + SqlValue(cmd, csvdata[1]) + @"
                                                         ," + SqlValue(cmd, csvdata[0]) + @"
                                                         ,3
                                                         ,0
                                                         ,0
                                                         ,getdate()
                                                         ," + SqlValue(cmd, commonFunctions.replaceSpecialCharacterInGivenText(csvdata[2])) + @"
                                                         )";
                                        
		            	cmd.ExecuteNonQuery();
				}
      		    }
      		    else if(tableName == "BoarGroup")
      		    {
      		    	if (ln.StartsWith("#BoarGroup"))
      		    	{
        			// Only the #BoarGroup header line is stored, using fields 1 to 4. Other lines
        			// in this section are read and ignored.
        			csvdata = ln.Split(',');
        			currentSow=csvdata[1];
        			cmd.Parameters.Clear();
        			cmd.CommandText= 
						@"INSERT INTO [HDR_BOAR_GROUPS]
                                                         (identity_id
                                                         ,primary_identity
                                                         ,date_arrived
                                                         ,date_disposed
                                                         )
                                                  VALUES ('" + EscapeSqlText(currentSow) + @"'
                                                         ,'" + EscapeSqlText(csvdata[2]) + @"'
                                                         ," + SqlValue(cmd, csvdata[3]) + @"
                                                         ," + SqlValue(cmd, csvdata[4]) + @"
                                                         )";
                                                           
            		cmd.ExecuteNonQuery();
      		    	}
      		    }
      		    else if(tableName == "Semen")
      		    {
      		    	if (ln.StartsWith("#Semen"))
      		    	{
        			// Only the #Semen header line is stored, using fields 1 to 7. Other lines in
        			// this section are ignored.
        			csvdata = ln.Split(',');
        			currentSow=csvdata[1];
        			cmd.Parameters.Clear();
        			cmd.CommandText= 
						@"INSERT INTO [HDR_SEMEN_BATCHES]
                                                         (identity_id
                                                         ,primary_identity
                                                         ,genetics
                                                         ,date_collected
                                                         ,date_expires
                                                         ,doses_collected
                                                         ,doses_used
                                                         )
                                                  VALUES ('" + EscapeSqlText(currentSow) + @"'
                                                         ,'" + EscapeSqlText(csvdata[2]) + @"'
                                                         ," + SqlValue(cmd, csvdata[3]) + @"
                                                         ," + SqlValue(cmd, csvdata[4]) + @"
                                                         ," + SqlValue(cmd, csvdata[5]) + @"
                                                         ," + SqlValue(cmd, csvdata[6]) + @"
                                                         ," + SqlValue(cmd, csvdata[7]) + @"
                                                         )";
                                                  
            		cmd.ExecuteNonQuery();
      		    	}
      		    }
      		    else if(tableName == "ProductionSummary")
      		    {
      		    	if (!ln.StartsWith("#ProductionSummary")) 
      		    	{
	            		// Each data line must supply exactly 22 comma-separated values in the
	            		// listed column order; SqlValues binds them and a count mismatch raises
	            		// SqlException.
	            		cmd.CommandText= @"INSERT INTO PRODUCTION_SUMMARY
                                                            ( summary_date
                                                            , total_services
                                                            , repeat_services
                                                            , gilt_services
                                                            , total_matings 
                                                            , farrowings
                                                            , liveborns
                                                            , stillborns 
                                                            , mummifieds 
                                                            , total_losses
                                                            , sows_complete_weaned
                                                            , nurse_sows_complete_weaned
                                                            , piglets_weaned
                                                            , sub_standard_weaned
                                                            , fostered_off
                                                            , fostered_on
                                                            , nurse_sows_weaned
                                                            , induced_farrowings
                                                            , assisted_farrowings
                                                            , litters_weaned
                                                            , sows_complete_weaned_with_zero
                                                            , transfered_off
                                                            ) 
                                                     VALUES (" + SqlValues(cmd, ln) + @")";
            			cmd.ExecuteNonQuery();
					}
      		    }
      		    else if(tableName == "Lookups")
      		    {
      		    	if (!ln.StartsWith("#Lookups"))
      		    	{
            			// Each lookup line supplies four values: long name, type, sex and synonym,
            			// in that order.
            			cmd.CommandText= @"INSERT INTO COMMON_LOOKUPS ([long_name], [lookup_type], [sex], [synonym]) VALUES (" + SqlValues(cmd, ln) + @")";
            			cmd.ExecuteNonQuery();
      		    	}
      		    }
      		    else if(tableName =="Locations")
      		    {
      		    	if (!ln.StartsWith("#Locations")) 
      		    	{
            			// Each location line supplies three values: barn, room and pen.
            			cmd.CommandText= @"INSERT INTO LOCATIONS ([barn], [room], [pen]) VALUES (" + SqlValues(cmd, ln) + @")";
            			cmd.ExecuteNonQuery();
      		    	}
      		    }
      		    else if(tableName == "Farm")
      		    {
      		    	if (!ln.StartsWith("#Farm")) 
      		    	{
            			// Each farm line supplies four values; the incremented count is appended
            			// as a literal integer and newID() generates the guid on the server.
            			// Several farm lines would each get the same count.
            			cmd.CommandText = 
							@"INSERT INTO FARM ([number], [name], [guid], [zerodate], [hsf_count],[hsf_count_guid]) VALUES (" + SqlValues(cmd, ln) + @"," + farmCount + @",newID())";
            			cmd.ExecuteNonQuery();
            		}
      		    }
      		    else if(tableName == "DataEntryItems")
      		    {
      		    	if (!ln.StartsWith("#DataEntryItems")) 
      		    	{
            			// Each data entry line must supply fifteen values in the listed column
            			// order, from data_item_key through default_value.
            			cmd.CommandText= @"INSERT INTO DATA_ENTRY_ITEMS (data_item_key,event_code,data_type,lookup_code,label,userdefined,position,must_show,must_fill,number_chars,number_decs,min_value,max_value,options,default_value) VALUES (" + SqlValues(cmd, ln) + @")";
           				cmd.ExecuteNonQuery();
           			}
      		    }
      		    else if(tableName == "Operators")
      		    {
      		    	if (!ln.StartsWith("#Operators")) 
      		    	{
            			// Each operator line supplies three values: name, password and
            			// allow_delete.
            			cmd.CommandText= @"INSERT INTO SUPERVISORS (operator_name, password, allow_delete) VALUES (" + SqlValues(cmd, ln) + @")";
           				cmd.ExecuteNonQuery();
           			}
      		    }
		    	
			    }
			    
			    Logger.log2file("ImportExport", "Import", "Import complete");
			}
            catch (SqlException oex)
            {
                // perhaps the data is invalid!!!
                Logger.log2file("ImportExport", "Import", "SqlException " + oex.Message, oex.StackTrace);
                // Rows inserted before the failure stay in the tables, because no transaction
                // wraps the import. The exception is logged with its stack trace and then passed
                // to the caller.
                throw oex;
            }
            catch (Exception ex)
            {
                // perhaps the data is invalid!!!
                Logger.log2file("ImportExport", "Import", "Exception " + ex.GetType().GetProperty("Message").GetValue(ex,null).ToString(), ex.StackTrace);
                // Other failures, such as a short line's IndexOutOfRangeException or a bad
                // number's FormatException, are logged the same way and rethrown.
                throw ex;
            }
			finally 
			{
                // The finally block disposes the command and closes the reader on every path,
                // including the early version break.
                cmd.Dispose();
                ostrm.Close();
            }
			
			// Returns 0 when the whole file was read, and 1 only when the version check stopped
			// the import at #Farm.
			return iReturn;
        }

        /// <summary>
        /// Binds one value of the file, written as T-SQL would write it ('text' or N'text' with
        /// doubled quotes, null, or a number), to a new parameter of cmd and returns its name.
        /// </summary>
        private static string SqlValue(SqlCommand cmd, string literal)
        {
            // Trimming first means spaces around a comma-separated value don't affect how it is
            // recognised.
            string text = literal.Trim();
            object value = text;
            int number;
            // A leading N before a quote is dropped, so "N'abc'" is handled like "'abc'".
            if (text.StartsWith("N'"))
                text = text.Substring(1);
            // "null" matches in any letter case and is stored as DBNull. Quoted text loses its
            // outer quotes and has doubled quotes reduced, so "'it''s'" becomes it's. Unquoted
            // integers become int values, and anything else, such as "3.5" or an empty field,
            // stays a string.
            if (text.Equals("null", StringComparison.OrdinalIgnoreCase))
                value = DBNull.Value;
            else if (text.Length > 1 && text.StartsWith("'") && text.EndsWith("'"))
                value = text.Substring(1, text.Length - 2).Replace("''", "'");
            else if (int.TryParse(text, out number))
                value = number;
            // The name is built from the current parameter count, so the first call after
            // Parameters.Clear gives @p0 and each later call gives the next free number.
            string name = "@p" + cmd.Parameters.Count;
            // AddWithValue infers the SQL type from the CLR value, so strings are sent as nvarchar
            // and parsed integers as int.
            cmd.Parameters.AddWithValue(name, value);
            return name;
        }

        /// <summary>
        /// Binds each value of a line of the file (values separated by commas outside quotes) in
        /// place of cmd's earlier parameters, and returns the parameter names as a values list.
        /// </summary>
        private static string SqlValues(SqlCommand cmd, string line)
        {
            // Clearing first means every value of the line starts at @p0. Nothing bound before
            // this call, such as a SqlValue made earlier for the same statement, survives.
            cmd.Parameters.Clear();
            List<string> names = new List<string>();
            bool quoted = false;
            int start = 0;
            // The loop runs one step past the last character so the final field is flushed. An
            // empty line therefore yields one empty-string value, and a trailing comma adds an
            // empty last field.
            for (int i = 0; i <= line.Length; i++)
            {
                // A comma splits fields only outside single quotes. Each quote flips the quoted
                // flag, so a doubled quote flips it twice and leaves it unchanged. Example:
                // "'a,b',null,5" binds "a,b", DBNull and 5 as @p0, @p1 and @p2.
                if (i == line.Length || (line[i] == ',' && !quoted))
                {
                    names.Add(SqlValue(cmd, line.Substring(start, i - start)));
                    start = i + 1;
                }
                else if (line[i] == '\'')
                    quoted = !quoted;
            }
            // Returns the parameter names joined by commas, ready to drop inside a VALUES ( )
            // list. Example: "@p0,@p1,@p2".
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// Prepares text to sit inside a single-quoted SQL literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Every single quote is doubled, so "it's" becomes "it''s". A null value is returned
            // as null, and concatenating it between the quotes gives an empty literal.
            return value == null ? value : value.Replace("'", "''");
        }

        #endregion
    } // end of class
}
