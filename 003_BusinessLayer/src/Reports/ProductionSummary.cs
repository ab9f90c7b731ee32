/*
 * Builds a two-column Name/Value table of farm statistics for the period StartDate to EndDate,
 * with both days included. RunReport fills dtFemaleInventory from HDR_SOWS and dtMaleInventory
 * from HDR_BOARS and sums the PRODUCTION_SUMMARY rows in the period. It then calls
 * GetFemaleInventory and GetMaleInventory, which read those two tables and return counts through
 * ref parameters. Average inventories are animal-days inside the period divided by the period's
 * length in days. RunReport does not check the dates itself, so the period must satisfy
 * CheckEvent's rules before it runs; SetDataGridStyle gives the grid layout.
 */
using  System;
using  System.Collections.Generic;
using  System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using CommonLibrary;
using DataAccessLayer;

namespace BusinessLayer.Reports
{
    public class ProductionSummary : boReports
    {
        private DateTime startDate;
        private DateTime endDate;

        public DateTime StartDate
        {
            set { startDate = value; }
            get { return startDate; }
        }

        public DateTime EndDate
        {
            set { endDate = value; }
            get { return endDate; }
        }

        /// <summary>
        /// Filled by RunReport and read by the inventory methods, which index columns by position,
        /// so the column order of the SELECT statements must stay in step with the indexes used
        /// there.
        /// </summary>
        DataTable dtFemaleInventory = new DataTable();
        DataTable dtMaleInventory = new DataTable();

        public ProductionSummary()
        {  }

        /// <summary>
        /// Earlier errors are cleared first because Dictionary.Add throws on a duplicate key and
        /// both checks use the key Period. An unset date (DateTime.MinValue) is reported before the
        /// order is checked, so at most one Period error is recorded.
        /// </summary>
        public override void CheckEvent()
        {
            dictOfErrors.Clear();
            if (startDate == DateTime.MinValue || endDate == DateTime.MinValue)
                dictOfErrors.Add("Period", Language.GetString("EnterValidDate"));
            else if (startDate.CompareTo(endDate) > 0)
                dictOfErrors.Add("Period", Language.GetString("StartBeforeEnd"));
        }

        /// <summary>
        /// Arrivals and disposals dated within the period are counted, with disposals split by the
        /// died flag. The days each boar was present in the period are added to barCount. Presence
        /// runs from the later of arrival and StartDate up to, but not including, the earlier of
        /// disposal and the day after EndDate.
        /// </summary>
        private void GetMaleInventory(ref int avBoars, ref int boarsArrived, ref int boarsDied, ref int boarsCulled)
        {
            avBoars = 0;
            boarsArrived = 0;
            boarsCulled = 0;
            boarsDied = 0;
            int barCount = 0;
            for (int i = 0; i < dtMaleInventory.Rows.Count; i++)
            {
                // Boars with a null date_arrived are skipped entirely and add nothing to any count
                // or to the average.
                if (!dtMaleInventory.Rows[i][0].Equals(DBNull.Value))
                {
                    DateTime AD = (DateTime)dtMaleInventory.Rows[i][0]; // date_arrived
                    // Both period bounds are inclusive, so an arrival on StartDate or on EndDate
                    // counts.
                    if (AD >= StartDate && AD <= EndDate)
                        boarsArrived = boarsArrived + 1;
                    DateTime DD = DateTime.MaxValue; // date_disposed
                    if (!dtMaleInventory.Rows[i][1].Equals(DBNull.Value))
                    {
                        DD = (DateTime)dtMaleInventory.Rows[i][1];
                        if (DD >= StartDate && DD <= EndDate) // date_disposed
                        {
                            if ((Boolean)dtMaleInventory.Rows[i][2]) // died
                                boarsDied = boarsDied + 1;
                            else
                                boarsCulled = boarsCulled + 1;
                        }
                    }
                    // Worked example for a period from day 1 to day 10: a boar arriving on day 4
                    // and still present gives limitStart day 4 and limitEnd day 11, so 7 days. A
                    // boar that arrived before the period and was disposed on day 6 gives day 1 to
                    // day 6, so 5 days. A date_arrived equal to DateTime.MinValue starts counting
                    // one day after StartDate.
                    DateTime limitStart = StartDate;
                    if (AD != DateTime.MinValue && AD > limitStart)
                        limitStart = AD;
                    else if (AD == DateTime.MinValue)
                        limitStart = StartDate.AddDays(1);
                    // limitEnd is exclusive, so it is set to the day after EndDate for the last
                    // day of the period to be counted.
                    DateTime limitEnd = EndDate.AddDays(1);
                    if (DD != DateTime.MaxValue && DD < limitEnd)
                        limitEnd = DD;

                    // Zero or negative spans, such as a boar disposed before the period began, add
                    // nothing.
                    TimeSpan ts = limitEnd.Subtract(limitStart);
                    if (ts.Days > 0)
                        barCount = barCount + ts.Days;
                }
            }
            // Divides by the period length counting both ends: day 1 to day 10 gives rts.Days 9,
            // so the divisor is 10. With barCount 12 from the example above, the average is 1.2
            // before commonFunctions.RoundNum rounds it to zero places.
            TimeSpan rts = EndDate.Subtract(StartDate);
            avBoars = (int)commonFunctions.RoundNum((double)barCount / (rts.Days + 1), 0);
        }

        /// <summary>
        /// Each sow row can contribute two spans: a gilt span when date_gilt_arrived is set, and a
        /// sow span when current_cycle is above zero. Column indexes follow the HDR_SOWS select in
        /// RunReport: 0 date_arrived, 1 date_gilt_arrived, 2 date_gilt_service, 3 date_disposed, 4
        /// died, 6 current_cycle. Gilt days go to gltCount and sow days to sowCount, and both
        /// become averages the same way as the boars.
        /// </summary>
        private void GetFemaleInventory(ref int avSows, ref int avGilts, ref int giltsArrived
                                      , ref int sowsCulled, ref int sowsDied, ref int sowsAdded
                                      , ref int sowsTransfered)
        {
            avSows = 0; avGilts = 0; sowsCulled = 0; sowsDied = 0; sowsAdded = 0;
            giltsArrived = 0; sowsTransfered = 0;
            int gltCount = 0;
            int sowCount = 0;
            int sowplane = 0; // by default start as a gilt
            for (int i = 0; i < dtFemaleInventory.Rows.Count; i++)
            {
                sowplane = 0;
                if (!dtFemaleInventory.Rows[i][1].Equals(DBNull.Value)) // Date when gilt arrived not null
                {
                    DateTime AD = (DateTime)dtFemaleInventory.Rows[i][1];
                    // A gilt arrival counts only when it lies in the period and not before
                    // date_arrived. date_arrived is cast directly here, so it must be non-null.
                    if (AD >= StartDate && AD <= EndDate && AD >= (DateTime)dtFemaleInventory.Rows[i][0])
                        giltsArrived = giltsArrived + 1;
                    // The gilt span ends at the gilt service date when there is one, otherwise at
                    // disposal; with neither, it runs to the end of the period.
                    DateTime DD = DateTime.MaxValue;
                    if (!dtFemaleInventory.Rows[i][2].Equals(DBNull.Value)) // Date Gilt service not null
                        DD = (DateTime)dtFemaleInventory.Rows[i][2];
                    else if (!dtFemaleInventory.Rows[i][3].Equals(DBNull.Value)) // date_disposed not null
                    {
                        sowplane = 1; // if gilt has an disposed date its a sow
                        DD = (DateTime)dtFemaleInventory.Rows[i][3];
                        if (DD >= StartDate && DD <= EndDate) // date_disposed
                        {
                            // For a disposal inside the period, died code 2 (pregnancy terminated,
                            // per the comment) leaves DD unchanged and is counted neither as died
                            // nor as culled. Any other code moves the end one day later so the
                            // disposal day itself counts as present; code 1 counts as died and the
                            // rest as culled. Example: a sow disposed on day 5 with code 1 gets
                            // limitEnd day 6 and is present days 1 to 5.
                            if (!(Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 2))
                                DD = DD.AddDays(1);
                            if (Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 1) // died
                                sowsDied = sowsDied + 1;
                            else if (!(Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 2)) // 2-pregnancy terminated
                                sowsCulled = sowsCulled + 1;
                        }
                    }
                    // Example for a period from day 1 to day 10: a gilt arriving on day 3 and
                    // served on day 7 is counted from day 3 up to day 7, giving 4 gilt days. The
                    // service day itself belongs to the sow span.
                    DateTime limitStart = StartDate;
                    if (AD > limitStart)
                        limitStart = AD;
                    DateTime limitEnd = EndDate.AddDays(1);
                    if (DD != DateTime.MaxValue && DD < limitEnd)
                        limitEnd = DD;
                    TimeSpan ts = limitEnd.Subtract(limitStart);
                    if (ts.Days > 0)
                        gltCount = gltCount + ts.Days;
                }

                // Only rows with a current_cycle above zero have a sow span; a gilt not yet in a
                // cycle is counted in the gilt span alone.
                if (Convert.ToInt16(dtFemaleInventory.Rows[i][6].ToString()) > 0) // current cycle is greater than zero
                {
                    // The sow span starts at the gilt service date, moved forward to date_arrived
                    // if the service date is earlier, or at date_arrived when there is no gilt
                    // service date. A gilt service date inside the period and not before
                    // date_arrived counts the animal as a sow added.
                    DateTime AdDate = DateTime.MinValue;

                    if (!dtFemaleInventory.Rows[i][2].Equals(DBNull.Value)) // date_gilt_service column is not null or empty
                    {
                        AdDate = (DateTime)dtFemaleInventory.Rows[i][2]; // date_gilt_service
                        if (AdDate >= StartDate && AdDate <= EndDate && AdDate >= (DateTime)dtFemaleInventory.Rows[i][0])
                            sowsAdded = sowsAdded + 1;
                        if (AdDate < (DateTime)dtFemaleInventory.Rows[i][0])
                            AdDate = (DateTime)dtFemaleInventory.Rows[i][0];
                    }
                    else
                        AdDate = (DateTime)dtFemaleInventory.Rows[i][0];
                    
                    // Disposal handling repeats the gilt branch: inside the period, codes other
                    // than 2 include the disposal day and are counted as died for code 1 or as
                    // culled otherwise.
                    DateTime DD = DateTime.MaxValue;
                    if (!dtFemaleInventory.Rows[i][3].Equals(DBNull.Value)) // date_disposed
                    {
                        sowplane = 1; // if the sow has an disposed date its a sow
                        DD = (DateTime)dtFemaleInventory.Rows[i][3]; // date_disposed
                        if (DD >= StartDate && DD <= EndDate) // date_disposed
                        {
                            if (!(Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 2))
                                DD = DD.AddDays(1);
                            if (Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 1) // died
                                sowsDied = sowsDied + 1;
                            else if (!(Convert.ToInt16(dtFemaleInventory.Rows[i][4]) == 2)) // 2-pregnancy terminated
                                sowsCulled = sowsCulled + 1;
                        }
                    }
                    // Continuing the gilt example, the sow span runs from day 7 up to day 11 and
                    // adds 4 sow days. That animal therefore contributes 4 gilt days and 4 sow
                    // days over the 10-day period.
                    DateTime limitStart = StartDate;
                    if (AdDate != DateTime.MinValue && AdDate > limitStart)
                        limitStart = AdDate;
                    else if (AdDate == DateTime.MinValue)
                        limitStart = StartDate.AddDays(1);

                    DateTime limitEnd = EndDate.AddDays(1);
                    if (DD != DateTime.MaxValue && DD < limitEnd)
                        limitEnd = DD;
                    TimeSpan ts = limitEnd.Subtract(limitStart);
                    if (ts.Days > 0)
                        sowCount = sowCount + ts.Days;
                }
            }
            // Both averages use the same inclusive day count; in the example, that animal adds 0.4
            // to each average before rounding.
            TimeSpan rts = EndDate.Subtract(StartDate);
            avSows = (int)commonFunctions.RoundNum((double)sowCount / (rts.Days + 1), 0);
            avGilts = (int)commonFunctions.RoundNum((double)gltCount / (rts.Days + 1), 0);
        }

        public override DataView RunReport()
        {
            try
            {
                // The output table is named ProductionSummary to match the MappingName in
                // SetDataGridStyle, and it has string Name and Value columns.
                DataTable PStatistics = new DataTable("ProductionSummary");
                DataColumn DataColumn1 = new DataColumn();
                DataColumn1.DataType = System.Type.GetType("System.String");
                DataColumn1.ColumnName = "Name";
                PStatistics.Columns.Add(DataColumn1);
                DataColumn1 = new DataColumn();
                DataColumn1.DataType = System.Type.GetType("System.String");
                DataColumn1.ColumnName = "Value";
                PStatistics.Columns.Add(DataColumn1);

                int rows;
                using (SqlCeCommand SQLCmd = ConnControl.Connection.CreateCommand())
                {
                    SQLCmd.CommandType = CommandType.Text;
                    // One command object is reused for all three queries. The first two take no
                    // parameters; the date parameters are added only before the third.
                    SQLCmd.CommandText = "SELECT date_arrived\r\n" +
                                     @"             , date_gilt_arrived
                                             , date_gilt_service
                                             , date_disposed
                                             , died
                                             , current_parity
                                             , current_cycle
                                             , primary_identity
                                             , date_last_served
                                          FROM HDR_SOWS";
                    SqlCeDataAdapter DataAdapter = new SqlCeDataAdapter(SQLCmd);
                    dtFemaleInventory.Clear();
                    rows = DataAdapter.Fill(dtFemaleInventory);
                    SQLCmd.CommandText = "SELECT date_arrived\r\n" +
                                     @"             , date_disposed
                                             , died
                                             , primary_identity
                                          FROM HDR_BOARS";
                    DataAdapter = new SqlCeDataAdapter(SQLCmd);
                    dtMaleInventory.Clear();
                    rows = DataAdapter.Fill(dtMaleInventory);

                    // A SUM query without GROUP BY yields one row even when no PRODUCTION_SUMMARY
                    // row matches, and in that case every sum is NULL.
                    SQLCmd.CommandText = "SELECT SUM(total_services) as total_services\r\n" +
                                     @"             , SUM(repeat_services) as repeat_services
                                             , SUM(gilt_services) as gilt_services
                                             , SUM(total_matings) as total_matings
                                             , SUM(farrowings) as farrowings
                                             , SUM(liveborns) as liveborns
                                             , SUM(stillborns) as stillborns
                                             , SUM(mummifieds) as mummifieds
                                             , SUM(total_losses) as total_losses
                                             , SUM(sows_complete_weaned) as sows_complete_weaned
                                             , SUM(nurse_sows_weaned) as nurse_sows_weaned
                                             , SUM(piglets_weaned) as piglets_weaned
                                             , SUM(sub_standard_weaned) as sub_standard_weaned
                                             , SUM(fostered_off) as fostered_off
                                             , SUM(fostered_on) as fostered_on
                                             , SUM(induced_farrowings) as induced_farrowings
                                             , SUM(assisted_farrowings) as assisted_farrowings
                                             , SUM(nurse_sows_complete_weaned) as nurse_sows_complete_weaned
                                             , SUM(litters_weaned) as litters_weaned
                                             , SUM(sows_complete_weaned_with_zero) as sows_complete_weaned_with_zero
                                             , SUM(transfered_off) as transfered_off
                                          FROM PRODUCTION_SUMMARY 
                                         WHERE summary_date BETWEEN @startDate and @endDate";
                    // summary_date is compared as text. Fixed-width year-month-day strings sort in
                    // date order, so BETWEEN includes both end days.
                    SQLCmd.Parameters.Add("@startDate", SqlDbType.NVarChar).Value = StartDate.ToString("yyyyMMdd");
                    SQLCmd.Parameters.Add("@endDate", SqlDbType.NVarChar).Value = EndDate.ToString("yyyyMMdd");

                    DataTable dtAux = new DataTable();
                    DataAdapter = new SqlCeDataAdapter(SQLCmd);
                    Dictionary<string, string> dAux = new Dictionary<string, string>();
                    int itmp = 0;
                    // Each result column is summed over all returned rows with NULLs skipped and
                    // stored as a string under its column name, so a period with no summary rows
                    // shows 0 for every figure. When Fill returns no rows, each column in the
                    // schema is still given the value 0.
                    if (DataAdapter.Fill(dtAux) > 0)
                    {
                        for (int c = 0; c < dtAux.Columns.Count; c++)
                        {
                            dAux.Add(dtAux.Columns[c].ColumnName, "");
                            itmp = 0;
                            for (int i = 0; i < dtAux.Rows.Count; i++)
                                if (!dtAux.Rows[i][dtAux.Columns[c].ColumnName].Equals(DBNull.Value))
                                    itmp = itmp + Convert.ToInt32(dtAux.Rows[i][dtAux.Columns[c].ColumnName]);
                            dAux[dtAux.Columns[c].ColumnName] = itmp.ToString();
                        }
                    }
                    else
                    {
                        for (int c = 0; c < dtAux.Columns.Count; c++)
                            dAux.Add(dtAux.Columns[c].ColumnName, "0");
                    }

                    // Section header rows carry an empty Value, and detail rows are indented with
                    // leading spaces in Name. A detail Value is left empty when its key is absent
                    // from dAux.
                    DataRow DRow = PStatistics.NewRow();
                    DRow["Name"] = Language.GetString("Servicedetails");
                    DRow["Value"] = "";
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "   " + Language.GetString("TotalServices");
                    if (dAux.ContainsKey("total_services"))
                        DRow["Value"] = dAux["total_services"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("RepeatServices");
                    if (dAux.ContainsKey("repeat_services"))
                        DRow["Value"] = dAux["repeat_services"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("GiltServices");
                    if (dAux.ContainsKey("gilt_services"))
                        DRow["Value"] = dAux["gilt_services"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("TotalMatings");
                    if (dAux.ContainsKey("total_matings"))
                        DRow["Value"] = dAux["total_matings"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = Language.GetString("Farrowingdetails");
                    DRow["Value"] = "";
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("Farrowings");
                    if (dAux.ContainsKey("farrowings"))
                        DRow["Value"] = dAux["farrowings"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("Liveborn");
                    if (dAux.ContainsKey("liveborns"))
                        DRow["Value"] = dAux["liveborns"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("Stillborn");
                    if (dAux.ContainsKey("stillborns"))
                        DRow["Value"] = dAux["stillborns"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("Mummified");
                    if (dAux.ContainsKey("mummifieds"))
                        DRow["Value"] = dAux["mummifieds"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("FosteredOff");
                    if (dAux.ContainsKey("fostered_off"))
                        DRow["Value"] = dAux["fostered_off"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("FosteredOn");
                    if (dAux.ContainsKey("fostered_on"))
                        DRow["Value"] = dAux["fostered_on"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("InducedFarrowing");
                    if (dAux.ContainsKey("induced_farrowings"))
                        DRow["Value"] = dAux["induced_farrowings"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("AssistedFarrowing");
                    if (dAux.ContainsKey("assisted_farrowings"))
                        DRow["Value"] = dAux["assisted_farrowings"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = Language.GetString("PigletLossdetails");
                    DRow["Value"] = "";
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("TotalLosses");
                    if (dAux.ContainsKey("total_losses"))
                        DRow["Value"] = dAux["total_losses"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = Language.GetString("Weaningdetails");
                    DRow["Value"] = "";
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SowsCompletedWeaned");
                    if (dAux.ContainsKey("sows_complete_weaned"))
                        DRow["Value"] = dAux["sows_complete_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("NurseSowsWeaned");
                    if (dAux.ContainsKey("nurse_sows_weaned"))
                        DRow["Value"] = dAux["nurse_sows_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("PigletsWeaned");
                    if (dAux.ContainsKey("piglets_weaned"))
                        DRow["Value"] = dAux["piglets_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SubstandardWeaned");
                    if (dAux.ContainsKey("sub_standard_weaned"))
                        DRow["Value"] = dAux["sub_standard_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("NurseSowsCompleteWeaned");
                    if (dAux.ContainsKey("nurse_sows_complete_weaned"))
                        DRow["Value"] = dAux["nurse_sows_complete_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("LittersWeaned");
                    if (dAux.ContainsKey("litters_weaned"))
                        DRow["Value"] = dAux["litters_weaned"];
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SowsCompletedWeanedWithZero");
                    if (dAux.ContainsKey("sows_complete_weaned_with_zero"))
                        DRow["Value"] = dAux["sows_complete_weaned_with_zero"];
                    PStatistics.Rows.Add(DRow);

                    // The ref variables match GetFemaleInventory's parameters by position: itmp3
                    // is average sows, itmp2 average gilts, itmp1 gilts arrived, itmp4 culled,
                    // itmp5 died and itmp6 sows added.
                    int itmp1 = 0;
                    int itmp2 = 0;
                    int itmp3 = 0;
                    int itmp4 = 0;
                    int itmp5 = 0;
                    int itmp6 = 0;
                    int itmp7 = 0;
                    // The inventory methods run here, after both Fill calls, because they read the
                    // tables those calls populate.
                    GetFemaleInventory(ref itmp3, ref itmp2, ref itmp1, ref itmp4, ref itmp5, ref itmp6, ref itmp7);
                    int itmp8 = 0;
                    int itmp9 = 0;
                    int itmp10 = 0;
                    int itmp11 = 0;
                    // GetMaleInventory takes died before culled, so itmp11 receives the died count
                    // and itmp10 the culled count, with itmp8 the average and itmp9 the arrivals.
                    GetMaleInventory(ref itmp8, ref itmp9, ref itmp11, ref itmp10);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = Language.GetString("Inventorydetails");
                    DRow["Value"] = "";
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("TotalGilts");
                    DRow["Value"] = itmp2;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "        " + Language.GetString("GiltsArrived");
                    DRow["Value"] = itmp1;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("TotalSows");
                    DRow["Value"] = itmp3;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "        " + Language.GetString("SowsAdded");
                    DRow["Value"] = itmp6;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SowsGiltsCulledSold");
                    DRow["Value"] = itmp4;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SowsGiltsDied");
                    DRow["Value"] = itmp5;
                    PStatistics.Rows.Add(DRow);

                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("SowsTransferredOffFfarm");
                    // Transfers off the farm come from the summed PRODUCTION_SUMMARY column and
                    // are read without a ContainsKey check, so dAux must hold the transfered_off
                    // key.
                    DRow["Value"] = dAux["transfered_off"];
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("TotalBoars");
                    DRow["Value"] = itmp8;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "        " + Language.GetString("BoarsArrived");
                    DRow["Value"] = itmp9;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("BoarsCulledSold");
                    DRow["Value"] = itmp10;
                    PStatistics.Rows.Add(DRow);
                    DRow = PStatistics.NewRow();
                    DRow["Name"] = "    " + Language.GetString("BoarsDied");
                    DRow["Value"] = itmp11;
                    PStatistics.Rows.Add(DRow);
                }
                return new DataView(PStatistics);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Widths are base sizes scaled by Configurations.screenHeightRatio, and MappingName ties
        /// the style to the table built in RunReport.
        /// </summary>
        public static DataGridTableStyle SetDataGridStyle()
        {
            DataGridTableStyle DTableStyle = new DataGridTableStyle();
            DTableStyle.MappingName = "ProductionSummary";

            DataGridColumnStyle DColumnStyle1 = new DataGridTextBoxColumn();
            DColumnStyle1.MappingName = "Name";
            DColumnStyle1.HeaderText = Language.GetString("Name");
            DColumnStyle1.Width = Convert.ToInt32(143.0 * Configurations.screenHeightRatio);
            DTableStyle.GridColumnStyles.Add(DColumnStyle1);

            DataGridColumnStyle DColumnStyle = new DataGridTextBoxColumn();
            DColumnStyle.MappingName = "Value";
            DColumnStyle.HeaderText = Language.GetString("Value");
            DColumnStyle.Width = Convert.ToInt32(80.0 * Configurations.screenHeightRatio);
            DTableStyle.GridColumnStyles.Add(DColumnStyle);

            return DTableStyle;
       }

    }
}
