/*
 * Builds a one-animal status report as Name and Value rows for a two-column grid. CheckEvent
 * validates the identity and, through CheckAnimalExist, finds whether it is a sow or a boar,
 * leaving tableName and sex set. RunReport depends on both, so CheckEvent must pass first.
 * RunReport reads the animal's header row, then calls CheckPigletsRemaining for sows or
 * getBoarLocation for boars, both of which borrow the command RunReport created. Every query
 * method ends in CleanUpFields, which drops the shared connection, command and adapter, so each
 * new query needs a freshly made command.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BusinessLayer.Pigs;
using CommonLibrary;
using static CommonLibrary.Enumerations;
using DataAccessLayer;

namespace BusinessLayer
{
    public class AnimalStatus : boReports
    {
        #region Fields
        string identity;
        /// <summary>
        /// Set only by CheckAnimalExist, to HDR_SOWS, HDR_BOARS or "", and inserted as the FROM
        /// table of RunReport's query.
        /// </summary>
        string tableName;
        /// <summary>
        /// Holds "S" for a sow found in HDR_SOWS, "B" for a boar in HDR_BOARS, and "" when neither
        /// matches. RunReport picks its query and its rows from this value.
        /// </summary>
        string sex;
        /// <summary>
        /// Shared by all query methods and set to null by CleanUpFields after each one.
        /// </summary>
        SqlCeDataAdapter da;
        SqlCeConnection cn;
        SqlCeCommand cmd;
        #endregion Fields
        #region Attributes
        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }
        #endregion Attributes
        #region Constructor
        public AnimalStatus()
        {
            // The command made here is the one CheckAnimalExist uses during CheckEvent.
            InitializeFields();
        }
        #endregion Constructor
        #region Methods
        void InitializeFields()
        {

            cn = ConnControl.Connection;
            cmd = cn.CreateCommand();
        }
        public override void CheckEvent()
        {
            // Checks run in order, so the existence query runs only for a non-empty identity with
            // no single quote. For example, "A12" reaches the lookup, while "O'B" stops at
            // IdentityInvalid.
            dictOfErrors.Clear();
            if (identity == "")
                dictOfErrors.Add("Identity", Language.GetString("IdentityMust"));
            else if (!(identity.IndexOf("'") < 0))
                dictOfErrors.Add("Identity", Language.GetString("IdentityInvalid"));
            else if (!CheckAnimalExist(identity))
                dictOfErrors.Add("Identity", Language.GetString("IdentiyNotExist"));
        }

        private bool CheckAnimalExist(string pIdentity)
        {
            object result;
            
            bool check = false;

            try
            {
                cn = ConnControl.Connection;
                cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Sows are searched first, so an identity present in both tables is treated as a
                // sow.
                cmd.CommandText = "Select primary_identity from HDR_SOWS where primary_identity=@identity";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@identity", pIdentity));
                // ExecuteScalar returns null when no row matches, which sends the search on to the
                // boar table.
                result = cmd.ExecuteScalar();

                tableName = "HDR_SOWS";
                sex = "S";
                if (result == null)
                {
                    // The @identity parameter added above stays on the command, so only the text
                    // changes for the second lookup.
                    cmd.CommandText = "Select primary_identity from HDR_BOARS where primary_identity=@identity";
                    result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        tableName = "HDR_BOARS";
                        sex = "B";
                        check = true;
                    }
                    else
                    {
                        tableName = "";
                        sex = "";
                    }
                }
                else
                    check = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The command is dropped here even on success, which is why RunReport creates its
                // own.
                CleanUpFields();

            }

            return check;
        }

        /// <summary>
        /// Counts the piglets a sow has now by replaying her events of types 170, 210, 220, 260 and
        /// 185, from the given date onward in date order, as a running total. RunReport passes
        /// identity_id and the last farrowing date as text. The method uses the command that
        /// RunReport left in cmd.
        /// </summary>
        private int CheckPigletsRemaining(string identity, string matingDate)
        {
            XmlDocument xmlControl;
            DataTable dt = new DataTable();
            Int32 remain = 0;
            
            // IsOffFromMovement turns on at the first 260 row and stays on, so 185 rows before it
            // are ignored. IsPigsOnOrOff comes from each 185 row's SingleIdentity flag.
            bool IsPigsOnOrOff = false;
            bool IsOffFromMovement = false;
            
            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"Select xml_event_fields,event_type from BH_EVENTS 
                                where identity_id = @identity And event_type in (170,210,220,260,185) 
                                And event_date >= @matingDate Order by event_date";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@identity", identity));
                cmd.Parameters.Add(new SqlCeParameter("@matingDate", matingDate));
                da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string strEvtType = dt.Rows[i][1].ToString();
                        xmlControl = new XmlDocument();
                        xmlControl.LoadXml(dt.Rows[i][0].ToString());
                        // Any row carrying an LB node resets the total to that value before its
                        // own type adjusts it. For example, LB 12 on a 170 row with ON 2 and OF 1
                        // gives 13, a later 210 row with PG 3 gives 10, and a 220 row with TW 10
                        // gives 0.
                        if (xmlControl.SelectSingleNode(".//LB") != null)
                        {
                            remain = Convert.ToInt32(xmlControl.SelectSingleNode(".//LB").InnerText);
                        }
                        
                        if (strEvtType == "170")
                        {
                            // ON and OF are read without a presence test, so a 170 row must carry
                            // both.
                            remain = remain + Convert.ToInt32(xmlControl.SelectSingleNode(".//ON").InnerText);
                            remain = remain - Convert.ToInt32(xmlControl.SelectSingleNode(".//OF").InnerText);
                        }

                        else if (strEvtType == "210")
                        {
                            if (xmlControl.SelectSingleNode(".//PG") != null)
                            {
                                remain = remain - Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText);
                            }
                        }

                        else if (strEvtType == "220")
                        {
                            if (xmlControl.SelectSingleNode(".//TW") != null)
                            {
                                remain = remain - Convert.ToInt32(xmlControl.SelectSingleNode(".//TW").InnerText);
                            }
                        }
                        else if (strEvtType == "260")
                        {
                            // A 260 row replaces the total with FO when present, otherwise keeps
                            // it. In both cases it enables 185 handling for later rows.
                            if (xmlControl.SelectSingleNode(".//FO") != null)
                                remain = Convert.ToInt32(xmlControl.SelectSingleNode(".//FO").InnerText);
                            IsOffFromMovement = true;
                        }

                        // Check for Location change
                        else if (strEvtType == "185" && IsOffFromMovement)
                        {

                            IsPigsOnOrOff = xmlControl.SelectSingleNode(".//SingleIdentity") != null &&
                                Convert.ToBoolean(xmlControl.SelectSingleNode(".//SingleIdentity").InnerText);

                            // To add, the row needs IdentityOn, or the single flag with a positive
                            // PG. This animal must then be IdentityOn, or IdentityOff when single,
                            // and PG is added.
                            if (xmlControl.SelectSingleNode(".//IdentityOn") != null ||
                                (IsPigsOnOrOff && xmlControl.SelectSingleNode(".//PG") != null && Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText) > 0))
                                if ((xmlControl.SelectSingleNode(".//IdentityOn") != null && xmlControl.SelectSingleNode(".//IdentityOn").InnerText == identity) ||
                                    (IsPigsOnOrOff && xmlControl.SelectSingleNode(".//IdentityOff") != null && xmlControl.SelectSingleNode(".//IdentityOff").InnerText == identity))
                                    remain = remain + Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText);

                            // To subtract, IdentityOff must be this animal, and either the row is
                            // not single or it is single with a negative PG.
                            if (xmlControl.SelectSingleNode(".//IdentityOff") != null)
                                if (!IsPigsOnOrOff ||
                                    (Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText) < 0 && IsPigsOnOrOff))
                                    if (xmlControl.SelectSingleNode(".//IdentityOff").InnerText == identity)
                                    {
                                        // Non-single rows subtract PG as it is, while single rows
                                        // first drop PG's leading character, its minus sign. The
                                        // subtraction is kept only when the result is not below
                                        // zero: with a total of 10 and PG "-4" the total becomes
                                        // 6, with a total of 4 it becomes 0, but with a total of
                                        // 3 it stays 3.
                                        remain = (remain - (!IsPigsOnOrOff ? Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText) : Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText.Substring(1)))) >= 0 ?
                                            (remain - (!IsPigsOnOrOff ? Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText) : Convert.ToInt32(xmlControl.SelectSingleNode(".//PG").InnerText.Substring(1)))) : remain;
                                    }

                        }

                        xmlControl = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CleanUpFields();
            }

            return remain;

        }
        /// <summary>
        /// Builds a boar's location from his latest BOAR_LOCATION_CHANGE row, joining
        /// Barn, Room and Pen with dashes in that order. For example, Barn "B1" and Room "2" with
        /// no Pen give "B1-2", and no rows give "".
        /// </summary>
        private String getBoarLocation(string identity)
        {

            XmlDocument xmlControl;
            DataTable dt = new DataTable();
            string boarLoc = "";
            try
            {
                cmd.CommandType = CommandType.Text;
                // The event type number comes from the EventCode enumeration and is written into
                // the SQL text, while the identity goes in as a parameter.
                cmd.CommandText = @"Select xml_event_fields from BH_EVENTS 
                                where identity_id=@identity And event_type = " + Convert.ToInt16(EventCode.BOAR_LOCATION_CHANGE) + " Order by event_date desc";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@identity", identity));
                da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {

                    xmlControl = new XmlDocument();

                    xmlControl.LoadXml(dt.Rows[0][0].ToString());

                    if (xmlControl.SelectSingleNode(".//Barn") != null)
                        boarLoc = boarLoc + xmlControl.SelectSingleNode(".//Barn").InnerText;

                    if (xmlControl.SelectSingleNode(".//Room") != null)
                        boarLoc = boarLoc + "-" + xmlControl.SelectSingleNode(".//Room").InnerText;

                    if (xmlControl.SelectSingleNode(".//Pen") != null)
                        boarLoc = boarLoc + "-" + xmlControl.SelectSingleNode(".//Pen").InnerText;

                    xmlControl = null;

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CleanUpFields();
            }

            return boarLoc;

        }
        /// <summary>
        /// Requires CheckEvent to have succeeded, since it reads dt.Rows[0] directly and takes its
        /// table and query shape from tableName and sex. Rows are added in a fixed order: Identity,
        /// Tattoo, Status, Genetics and Sex; then Parity and Piglets for sows; then Arrival date;
        /// then Pregnancy status for sows; then Location and Date of birth.
        /// </summary>
        public override DataView RunReport()
        {
            string stWNillPregnancyStatus = "";
            CommonLibrary.Enumerations.Status objStatus;
            DataTable dt = new DataTable();
            try
            {

                DataRow dvRow;
                DataTable dtReport = new DataTable("AnimalStatus");
                dtReport.Columns.Add("Name");
                dtReport.Columns.Add("Value");
                // A fresh connection reference and command are taken because CheckAnimalExist left
                // both fields null.
                cn = ConnControl.Connection;

                cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // The sow query adds parity, location, and farrow and wean dates that the boar
                // query lacks, so the rows built from them are skipped when sex is not "S". Sex
                // comes out as 'Gilt' when current_cycle is 0, otherwise 'Sow', or as 'Boar' from
                // the boar query.
                if (sex == "S")
                    cmd.CommandText = @"Select primary_identity, current_status, genetics, CASE WHEN current_cycle = 0 THEN 'Gilt' ELSE 'Sow' END as [Sex], 
                                               current_parity, date_arrived, 
                                               COALESCE(barn, '') as barn, 
                                               COALESCE(room, '') as  first_sub_level, 
                                               COALESCE(pen, '') as second_sub_level,
                                               date_of_birth as birth_date, 
                                               COALESCE(tattoo, '') as  tattoo, 
                                               date_last_served as cp_service_date, date_last_farrowed,date_last_weaned,
                                               identity_id 
                                          from " + tableName + " where primary_identity=@identity";
                else
                    cmd.CommandText = @"Select primary_identity, current_status, genetics, 
                                               'Boar' as [Sex],date_arrived, date_of_birth as birth_date, 
                                               COALESCE(tattoo, '') as  tattoo,
                                               identity_id
                                          from " + tableName + " where primary_identity=@identity";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@identity", identity));

                da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Identity");
                dvRow["Value"] = dt.Rows[0]["primary_identity"];
                dtReport.Rows.Add(dvRow);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Tattoo");
                dvRow["Value"] = dt.Rows[0]["tattoo"];
                dtReport.Rows.Add(dvRow);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Status");
                // The numeric status is cast to the Status enumeration, underscores in its member
                // name are replaced by spaces, and GetSowStatus maps that name to localized text.
                dvRow["Value"] = GetSowStatus(((CommonLibrary.Enumerations.Status)Convert.ToInt32(dt.Rows[0]["current_status"].ToString())).ToString().Replace("_", " "));
                dtReport.Rows.Add(dvRow);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Genetics");
                // Genetics is looked up as a language key built from "*" plus the value with
                // spaces turned into underscores, so "Large White" becomes "*Large_White".
                dvRow["Value"] = Language.GetString(("*" + dt.Rows[0]["genetics"]).Replace(" ", "_"));
                dtReport.Rows.Add(dvRow);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Sex");
                dvRow["Value"] = Language.GetString(dt.Rows[0]["Sex"].ToString());
                dtReport.Rows.Add(dvRow);
                if (sex == "S")
                {
                    dvRow = dtReport.NewRow();
                    dvRow["Name"] = Language.GetString("Parity");
                    dvRow["Value"] = dt.Rows[0]["current_parity"];
                    dtReport.Rows.Add(dvRow);

                    dvRow = dtReport.NewRow();
                    dvRow["Name"] = Language.GetString("Piglets");

                    // Each date test pairs a DBNull check with an empty-text check, so a null
                    // column counts as missing. Piglets are replayed when the sow has farrowed and
                    // not weaned, or when she has both dates and status 7 or 15; every other case
                    // shows "0".
                    if ((dt.Rows[0]["date_last_farrowed"] != DBNull.Value || dt.Rows[0]["date_last_farrowed"].ToString() != "") &&
                        (dt.Rows[0]["date_last_weaned"] == DBNull.Value || dt.Rows[0]["date_last_weaned"].ToString() == ""))
                        dvRow["Value"] = this.CheckPigletsRemaining(dt.Rows[0]["identity_id"].ToString(), dt.Rows[0]["date_last_farrowed"].ToString()).ToString();
                    else if ((dt.Rows[0]["date_last_farrowed"] != DBNull.Value || dt.Rows[0]["date_last_farrowed"].ToString() != "") &&
                             (dt.Rows[0]["date_last_weaned"] != DBNull.Value || dt.Rows[0]["date_last_weaned"].ToString() != "") &&
                             dt.Rows[0]["current_status"].ToString() == "7")
                        dvRow["Value"] = this.CheckPigletsRemaining(dt.Rows[0]["identity_id"].ToString(), dt.Rows[0]["date_last_farrowed"].ToString()).ToString();
                    else if ((dt.Rows[0]["date_last_farrowed"] != DBNull.Value || dt.Rows[0]["date_last_farrowed"].ToString() != "") &&
                             (dt.Rows[0]["date_last_weaned"] != DBNull.Value || dt.Rows[0]["date_last_weaned"].ToString() != "") &&
                             dt.Rows[0]["current_status"].ToString() == "15")
                        dvRow["Value"] = this.CheckPigletsRemaining(dt.Rows[0]["identity_id"].ToString(), dt.Rows[0]["date_last_farrowed"].ToString()).ToString();
                    else
                        dvRow["Value"] = "0";
                    dtReport.Rows.Add(dvRow);
                }


                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Arrivaldate");
                // date_arrived is cast straight to DateTime, so the row must hold a date there.
                dvRow["Value"] = Farm.DateToStr((DateTime)dt.Rows[0]["date_arrived"]);
                dtReport.Rows.Add(dvRow);


                if (sex == "S")
                {
                    objStatus = (CommonLibrary.Enumerations.Status)Convert.ToInt16(dt.Rows[0]["current_status"]);

                    // Pregnancy status is filled only for NotInHerd, MaidenGilt, RetainedGilt and
                    // AvailableGilt, using the same text as the Status row; every other status
                    // leaves it blank.
                    if (objStatus != CommonLibrary.Enumerations.Status.stNotInHerd &&
                        objStatus != CommonLibrary.Enumerations.Status.stMaidenGilt &&
                        objStatus != CommonLibrary.Enumerations.Status.stRetainedGilt &&
                        objStatus != CommonLibrary.Enumerations.Status.stAvailableGilt)
                    {
                        stWNillPregnancyStatus = "";
                    }
                    else
                        stWNillPregnancyStatus = GetSowStatus(((CommonLibrary.Enumerations.Status)Convert.ToInt32(dt.Rows[0]["current_status"].ToString())).ToString().Replace("_", " "));

                    dvRow = dtReport.NewRow();
                    dvRow["Name"] = Language.GetString("PregnancyStatus");
                    dvRow["Value"] = stWNillPregnancyStatus;
                    dtReport.Rows.Add(dvRow);
                }

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("Location");
                // Sow location joins non-blank barn, room and pen with dashes, so barn "B1", no
                // room and pen "4" give "B1-4". Boars take the text built by getBoarLocation.
                if (sex == "S")
                    dvRow["Value"] = (dt.Rows[0]["barn"].ToString() != "" ? dt.Rows[0]["barn"].ToString() : "") +
                        (dt.Rows[0]["first_sub_level"].ToString() != "" ? "-" + dt.Rows[0]["first_sub_level"].ToString() : "") +
                        (dt.Rows[0]["second_sub_level"].ToString() != "" ? "-" + dt.Rows[0]["second_sub_level"].ToString() : "");
                else if (sex == "B")
                    dvRow["Value"] = this.getBoarLocation(dt.Rows[0]["identity_id"].ToString());
                dtReport.Rows.Add(dvRow);

                dvRow = dtReport.NewRow();
                dvRow["Name"] = Language.GetString("DateofBirth");
                // A null birth date converts to "" and is shown as an empty value; otherwise the
                // raw date value is stored.
                if (dt.Rows[0]["birth_date"].ToString() != "")
                    dvRow["Value"] = dt.Rows[0]["birth_date"];
                else
                    dvRow["Value"] = "";
                dtReport.Rows.Add(dvRow);

                DataView dv = new DataView(dtReport);
                return dv;
            }
            catch (Exception errRep)
            {
                throw errRep;
            }
            finally
            {
                // This runs after the return value is built as well, leaving the shared fields
                // null for the next call.
                CleanUpFields();
            }
        }

        /// <summary>
        /// Matches the Status member name passed in against the cases below and returns the
        /// localized text. Any name without a case returns "".
        /// </summary>
        private string GetSowStatus(string stStatus)
        {
            string strReturn = "";

            try
            {
                switch (stStatus)
                {
                    case "stNotInHerd":
                        strReturn = Language.GetString("Notinherd");
                        break;
                    case "stMaidenGilt":
                        strReturn = Language.GetString("MaidenGilt");
                        break;
                    case "stRetainedGilt":
                        strReturn = Language.GetString("RetainedGilt");
                        break;
                    case "stAvailableGilt":
                        strReturn = Language.GetString("GiltMA");
                        break;
                    case "stInPig":
                        strReturn = Language.GetString("ServedIP");
                        break;
                    case "stAborted":
                        strReturn = Language.GetString("Aborted");
                        break;
                    case "stPregCheckNeg":
                        strReturn = Language.GetString("PregnancyCheckN");
                        break;
                    case "stLactating":
                        strReturn = Language.GetString("lactating");
                        break;
                    case "stDry":
                        strReturn = Language.GetString("WNDry");
                        break;
                    case "stDisposedSow":
                        strReturn = Language.GetString("DisposedSow");
                        break;
                    case "stDisposedBoar":
                        strReturn = Language.GetString("DisposedBoar");
                        break;
                    case "stUnworkedBoar":
                        strReturn = Language.GetString("UBoar");
                        break;
                    case "stWorkingBoar":
                        strReturn = Language.GetString("WBoar");
                        break;
                    case "stLactatingNurse":
                        strReturn = Language.GetString("LactatingNurse");
                        break;
                }
            }
            catch (Exception cmex)
            {
                throw cmex;
            }

            return strReturn;
        }




        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle tablestyle = new DataGridTableStyle();
            // MappingName matches the DataTable name set in RunReport, and the column mapping
            // names match its Name and Value columns. Widths of 143 and 80 are scaled by
            // screenHeightRatio, so 143 at a ratio of 2 gives 286.
            tablestyle.MappingName = "AnimalStatus";

            DataGridColumnStyle columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Name";
            columnstyle.HeaderText = Language.GetString("Name");
            columnstyle.Width = Convert.ToInt32(143 * Configurations.screenHeightRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            columnstyle = new DataGridTextBoxColumn();
            columnstyle.MappingName = "Value";
            columnstyle.HeaderText = Language.GetString("Value");
            columnstyle.Width = Convert.ToInt32(80 * Configurations.screenHeightRatio);
            tablestyle.GridColumnStyles.Add(columnstyle);

            return tablestyle;
        }

        /// <summary>
        /// Only the references are dropped; nothing is closed or disposed here.
        /// </summary>
        private void CleanUpFields()
        {
            cn = null;
            cmd = null;
            da = null;
        }

        #endregion Methods
    }
}
