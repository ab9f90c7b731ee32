/*
 * Validates a sow identity, then builds a four-column table ("Name", "cParity", "pParity",
 * "lParity"). Its rows hold the sow's header details, followed by current-parity, last-parity and
 * lifetime-average figures. CheckEvent must run first, because it is the only place that creates
 * the sow object RunReport reads. RunReport refreshes that object before reading any of its
 * properties, and routes every day count through ReturnDateDifference. SetDataGridStyle builds a
 * grid style keyed to the same table and column names, so those names must match in both methods.
 */
using System;
using System.Data;

using DataAccessLayer;
using CommonLibrary;

namespace BusinessLayer
{
	/// <summary>
	/// Summary description for SowStatus.
	/// </summary>
	public class SowStatus : boReports
	{
		#region Fields (2)

		/// <summary>
		/// Sow identity entered by the user; checked in CheckEvent and shown as the first row of
		/// the report.
		/// </summary>
		private string identity;
		/// <summary>
		/// Set only in CheckEvent once the identity passes the text checks; RunReport uses it
		/// without a null check, so it relies on CheckEvent having run.
		/// </summary>
		private BusinessLayer.Pigs.Sow sow;

		#endregion Fields 

		#region Properties (1)

		public string Identity
		{
			get { return identity; }
			set { identity = value; }
		}

		#endregion Properties 

		#region Constructors (1)

		public SowStatus()
		{
		}

		#endregion Constructors 

		#region Methods (4)

		// Public Methods (2) 

		public override void CheckEvent()
		{
			// Errors from an earlier check are dropped so each call reports only on the current
			// identity.
			dictOfErrors.Clear();
			// The branches are exclusive, so at most one "Identity" error is added, and the
			// database lookup happens only after the empty and apostrophe checks pass.
			if (identity == "")
				dictOfErrors.Add("Identity", Language.GetString("EnterSowID"));
			else if (identity.IndexOf("\'") >= 0)
				dictOfErrors.Add("Identity", Language.GetString("EnterValidSowID"));
			else
			{
				// The object stays in the field even when Exists reports false; only the error
				// entry marks it as not usable.
				sow = new BusinessLayer.Pigs.Sow(identity);
				if (!sow.Exists())
					dictOfErrors.Add("Identity", Language.GetString("FemaleIDNotExist"));
			}
		}

		/// <summary>
		/// Every row fills all four columns, using "" for cells that do not apply, so the grid
		/// shows blanks instead of DBNull.
		/// </summary>
		public override DataView RunReport()
			{
			string dueFarrowDate = "";
			DataTable dt = new DataTable();
			DataTable dt1 = new DataTable("SowDetails");

			// Reloads the sow's stored details so the rows reflect the latest data, not what was
			// read during CheckEvent.
			sow.RefreshHeaderDetails();
			try
			{
				DataView dv;
				DataRow dr;
				// All four columns are strings, so numbers assigned later (parities, totals) are
				// stored as their text form.
				DataColumn col = (new DataColumn());
				col.DataType = System.Type.GetType("System.String");
				col.ColumnName = "Name";
				dt1.Columns.Add(col);
				DataColumn col1 = (new DataColumn());
				col1.DataType = System.Type.GetType("System.String");
				col1.ColumnName = "cParity";
				dt1.Columns.Add(col1);
				DataColumn col2 = (new DataColumn());
				col2.DataType = System.Type.GetType("System.String");
				col2.ColumnName = "pParity";
				dt1.Columns.Add(col2);
				DataColumn col3 = (new DataColumn());
				col3.DataType = System.Type.GetType("System.String");
				col3.ColumnName = "lParity";
				dt1.Columns.Add(col3);

				//1st Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Identity");
				dr["cParity"] = identity;
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//2nd Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Tattoo");
				dr["cParity"] = sow.tattoo;
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//3rd Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Genetics");
				// The genetics text becomes a resource key by prefixing "*" and replacing spaces
				// with underscores, e.g. "Line One" is looked up as "*Line_One".
				dr["cParity"] = Language.GetString("*" + sow.genetics.Replace(" ", "_"));
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//4th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("LastEvent");
				dr["cParity"] =  sow.LastMajorEvent;
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//5th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("LastEventDate");
				// DateTime.MinValue means no date is recorded and shows as blank; the same
				// sentinel is tested for every date below.
				if (sow.LastMajorEventDate != DateTime.MinValue)
					dr["cParity"] = Farm.DateToStr(sow.LastMajorEventDate);
				else
					dr["cParity"] = "";

				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//6th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("ServiceDate");

				if (sow.CurrentParityLastServiceDate != DateTime.MinValue)
					dr["cParity"] = Farm.DateToStr(sow.CurrentParityLastServiceDate);
				else
					dr["cParity"] = "";
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//7th Row
				if (sow.CurrentParityLastServiceDate != DateTime.MinValue &&
					sow.Status == CommonLibrary.Enumerations.Status.stInPig)
				{
					// The due farrow date is the last service date plus 115 days, and is computed
					// only while the status is Serviced; e.g. a service on day 10 of a year gives
					// day 125.
					DateTime calcuDate = Convert.ToDateTime(sow.CurrentParityLastServiceDate.ToString());
					calcuDate = calcuDate.AddDays(115);
					dueFarrowDate = calcuDate.ToString();
				}
				else
					dueFarrowDate = "";

				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("DueFarrowDate");
				// An empty string here means no due date applies, so the cell stays blank.
				if (dueFarrowDate != "")
					dr["cParity"] = Farm.DateToStr(Convert.ToDateTime(dueFarrowDate));
				else
					dr["cParity"] = "";
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//8th Row
				dr = dt1.NewRow();
				// Blank spacer row; the next row serves as the header for the three parity
				// columns.
				dr["Name"]   = "";
				dr["cParity"] = "";
				dr["pParity"] = "";
				dr["lParity"] = "";
				dt1.Rows.Add(dr);

				//9th Row
				dr = dt1.NewRow();
				dr["Name"]   = "";
				dr["cParity"] = Language.GetString("CurrentParity");
				dr["pParity"] = Language.GetString("LastParity");
				dr["lParity"] = Language.GetString("LifetimeAverage");
				dt1.Rows.Add(dr);

				//10th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Parity");
				int currentParity = 0;
				// A service with no farrow in the current parity means the pregnancy is not yet
				// counted in Parity, so the current parity is Parity + 1. E.g. Parity 3, serviced
				// but not farrowed, shows 4 / 3 / 4; otherwise Parity 3 shows 3 / 2 / 3, and
				// Parity 1 shows "0" as last parity.
				if (sow.CurrentParityLastServiceDate != DateTime.MinValue &&
					sow.CurrentParityLastFarrowedDate == DateTime.MinValue)
				{
					currentParity = (sow.Parity + 1);
					dr["cParity"] = currentParity ;
					dr["pParity"] = sow.Parity;
					dr["lParity"] = currentParity;
				}
				else
				{
					dr["cParity"] = sow.Parity;
					if (sow.Parity-1 > 0)
					dr["pParity"] = Convert.ToString(sow.Parity-1);
					else
						dr["pParity"] = "0";

					dr["lParity"] = sow.Parity;
					// currentParity is kept because the lifetime services row divides by it.
					currentParity = sow.Parity;
				}
				dt1.Rows.Add(dr);

				//11th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("BoarSemenGenetics");
				dr["cParity"]= sow.CurrentParityMaleGeneticsUsed;
				dr["pParity"]= sow.PastParityMaleGeneticsUsed;
				dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//12th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("FarrowingInterval");
				// The interval is shown only when Parity is above 2; at Parity 2 or less all three
				// cells stay blank even if two farrow dates exist.
				if (sow.Parity > 2)
				{
				// The current interval is the number of days from the previous parity's farrow to
				// this one; ReturnDateDifference takes the later date first.
				if (sow.CurrentParityLastFarrowedDate != DateTime.MinValue &&
					sow.PastParityLastFarrowedDate != DateTime.MinValue)
					dr["cParity"]= this.ReturnDateDifference(Convert.ToString(sow.CurrentParityLastFarrowedDate),
															   Convert.ToString(sow.PastParityLastFarrowedDate));
				else
					dr["cParity"]= "";
				if (sow.PastParityFarrowingInterval > 0)
					dr["pParity"]= sow.PastParityFarrowingInterval;
				else
					dr["pParity"]= "";
				if (sow.AvFarrowingInterval > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvFarrowingInterval, 2));
				else
					dr["lParity"]= "";
				}
				else
				{
					dr["cParity"]= "";
					dr["pParity"]= "";
					dr["lParity"]= "";
				}
				dt1.Rows.Add(dr);

				//13th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("ServicesMatings");
				// Shown as "service number/ mating number", e.g. "2/ 3".
				dr["cParity"]= sow.CurrentParityLastServiceNumber.ToString() + "/ " + sow.MatingNumber.ToString();
				dr["pParity"]= sow.PastParityLastServiceNumber.ToString() + "/ " + sow.PastParityMatingNumber.ToString();
				// Lifetime services per parity is total services divided by currentParity, rounded
				// to two places; e.g. 7 services at parity 3 gives 2.33. The cell is blank when
				// either value is zero, which also avoids dividing by zero.
				if (sow.LifeParityLastServiceNumber > 0 &&
					currentParity > 0)
					dr["lParity"]= Convert.ToString(Math.Round((sow.LifeParityLastServiceNumber*1.0)/(currentParity*1.0),2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//14th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Flags");
				dr["cParity"]= sow.CurrentParityFemaleFlag;
				dr["pParity"]= sow.PastParityFemaleFlag;
				dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//15th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("GestationLength");
				// Gestation length is the farrow date minus the service date of the same parity,
				// in whole days.
				if (sow.CurrentParityLastFarrowedDate != DateTime.MinValue &&
					sow.CurrentParityLastServiceDate != DateTime.MinValue)
					dr["cParity"]= this.ReturnDateDifference(Convert.ToString(sow.CurrentParityLastFarrowedDate),
															  Convert.ToString(sow.CurrentParityLastServiceDate));
				else
					dr["cParity"]= "";
				if (sow.PastParityLastFarrowedDate != DateTime.MinValue &&
					sow.PastParityLastServiceDate != DateTime.MinValue)
					dr["pParity"]= this.ReturnDateDifference(Convert.ToString(sow.PastParityLastFarrowedDate),
															   Convert.ToString(sow.PastParityLastServiceDate));
				else
					dr["pParity"]= "";
				// Here and in the rows below, lifetime averages are rounded to two places and left
				// blank unless positive, so an average of exactly 0 shows as blank.
				if (sow.AvGestationLength > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvGestationLength, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//16th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Liveborn");
				dr["cParity"]= sow.CurrentParityTotalLiveborn;
				dr["pParity"]= sow.PastParityTotalLiveborn;
				if (sow.AvLiveborn > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvLiveborn, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//17th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Stillborn");
				dr["cParity"]= sow.CurrentParityTotalStillborn;
				dr["pParity"]= sow.PastParityTotalStillborn;
				if (sow.AvStillborn > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvStillborn, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//18th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Mummified");
				dr["cParity"]= sow.CurrentParityTotalMummified;
				dr["pParity"]= sow.PastParityTotalMummified;
				if (sow.AvMummified > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvMummified, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//19th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("FosteredOnOff");
				// Shown as "on/off", e.g. 2 fostered on and 1 off gives "2/1".
				dr["cParity"]= Convert.ToString(sow.CurrentParityFosteredON) + "/" + Convert.ToString(sow.CurrentParityFosteredOFF);
				dr["pParity"]= Convert.ToString(sow.PastParityFosteredON) + "/" + Convert.ToString(sow.PastParityFosteredOFF);
				dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//20th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("PigletLosses");

				dr["cParity"]= sow.CurrentParityTotalPigletLosses;
				dr["pParity"]= sow.PastParityTotalPigletLosses;
				if (sow.AvPigletLosses > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvPigletLosses, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//21th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("PigletsWeaned");
				dr["cParity"]= sow.CurrentParityTotalWeaned;
				dr["pParity"]= sow.PastParityTotalWeaned;
				if (sow.AvWeaned > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvWeaned, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//22th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("Nursesowyn");
				// The nurse-sow flag is shown as "y" or "n" for each of the two parities.
				if (sow.CurrentParityNurseSow)
					dr["cParity"]= "y";
				else
					dr["cParity"]= "n";
				if (sow.PastParityNurseSow)
					dr["pParity"]= "y";
				else
					dr["pParity"]= "n";
				dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//23th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("SubStandard");

				dr["cParity"]= sow.CurrentParityTotalSubStandard;
				dr["pParity"]= sow.PastParityTotalSubStandard;
				if (sow.AvSubStandard > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvSubStandard, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				//24th Row
				dr = dt1.NewRow();
				dr["Name"]   = Language.GetString("LactationLength");
				// Lactation length is the weaned date minus the farrow date of the same parity, in
				// days.
				if (sow.CurrentParityLastWeanedDate != DateTime.MinValue &&
					sow.CurrentParityLastFarrowedDate != DateTime.MinValue)
					dr["cParity"]= this.ReturnDateDifference(Convert.ToString(sow.CurrentParityLastWeanedDate),
															   Convert.ToString(sow.CurrentParityLastFarrowedDate));
				else
					dr["cParity"]= "";
				if (sow.PastParityLastWeanedDate != DateTime.MinValue)
					dr["pParity"]= this.ReturnDateDifference(Convert.ToString(sow.PastParityLastWeanedDate),
															   Convert.ToString(sow.PastParityLastFarrowedDate));
				else
					dr["pParity"]= "";
				if (sow.AvLactationLength > 0)
					dr["lParity"]= Convert.ToString(Math.Round(sow.AvLactationLength, 2));
				else
					dr["lParity"]= "";
				dt1.Rows.Add(dr);

				// The view keeps the table name "SowDetails", which the grid style matches by
				// MappingName.
				dv = new DataView(dt1);

				return dv;
				}
				catch(Exception e)
				{
					throw e;
				}
			}

		// Private Methods (2) 

		private int ReturnFosteredOn(string identity, string lLastFarrowedDate, string lLastWeanedDate)
		{
			// Sums the piglets fostered onto an identity between two dates. It reads the XML of
			// EditSowGroup events in that range that contain "IdentityOn" followed by the
			// identity, then adds PG only where the IdentityOn element equals the identity
			// exactly.
			System.Data.SqlServerCe.SqlCeDataAdapter dataAdapter;
			System.Data.SqlServerCe.SqlCeConnection dbConnection;
			System.Data.SqlServerCe.SqlCeCommand command;
			System.Xml.XmlDocument eventXml;
			DataTable dataTable = new DataTable();
			int totalFostered=0;

			dbConnection = ConnControl.Connection;
			command = dbConnection.CreateCommand();
			try
			{
				command.CommandType = CommandType.Text;
				// The LIKE pattern is a coarse filter: identity "12" also matches text containing
				// "123", so the exact comparison in the loop decides what is counted.
				command.CommandText = @"Select xml_event_fields from BH_EVENTS 
                                where event_type = " + Convert.ToInt16(CommonLibrary.Enumerations.EventCode.FOSTERING) + @" And event_date >= @lastFarrowedDate 
                                    And event_date <= @lastWeanedDate And 
                                    xml_event_fields like '%IdentityOn%' + @identity + '%'";
				// Null arguments are replaced by empty strings so each parameter always has a
				// value.
				command.Parameters.AddWithValue("@lastFarrowedDate", lLastFarrowedDate ?? "");
				command.Parameters.AddWithValue("@lastWeanedDate", lLastWeanedDate ?? "");
				command.Parameters.AddWithValue("@identity", identity ?? "");

				dataAdapter = new System.Data.SqlServerCe.SqlCeDataAdapter(command);
				dataAdapter.Fill(dataTable);
				if (dataTable.Rows.Count > 0)
				{
					for (int index =0; index < dataTable.Rows.Count; index++)
					{
						eventXml = new System.Xml.XmlDocument();
						eventXml.LoadXml(dataTable.Rows[index][0].ToString());
						if (eventXml.SelectSingleNode(".//IdentityOn")!=null)
							if (eventXml.SelectSingleNode(".//IdentityOn").InnerText == identity)
								totalFostered += Convert.ToInt32(eventXml.SelectSingleNode(".//PG").InnerText);
						eventXml = null;
					}
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				// Only the command is disposed; the connection comes from ConnControl and is not
				// closed here.
				command.Dispose();
			}
			return totalFostered;
		}

		/// <summary>
		/// Parses both strings with Convert.ToDateTime and returns (first minus second).Days as
		/// text; e.g. a farrow on day 120 and a service on day 5 gives "115". The first argument
		/// must be the later date or the result is negative, and Days drops any partial day.
		/// </summary>
		private string ReturnDateDifference(string farrowDate, string serviceDate)
			{
			string daysDiff = "";
			DateTime day1;
			try
			{
				day1 = new DateTime();
				day1 = Convert.ToDateTime(serviceDate);
				System.TimeSpan tsDateDiff = Convert.ToDateTime(farrowDate).Subtract(day1);
				daysDiff = tsDateDiff.Days.ToString();

				return daysDiff;
			}
			catch(Exception e)
			{
				throw e;
			}
			}

		#endregion Methods 

		// New Methods (1) 

		public static System.Windows.Forms.DataGridTableStyle SetDataGridStyle()
		{
			System.Windows.Forms.DataGridTableStyle sowDetailsDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			// Must equal the DataTable name set in RunReport, or the grid will not apply this
			// style.
			sowDetailsDataGridTableStyle.MappingName = "SowDetails";

			// Name
			System.Windows.Forms.DataGridColumnStyle NameColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			NameColumn.MappingName =  "Name";
			// Header texts are the raw column names.
			NameColumn.HeaderText = "Name";
			// Widths scale with Configurations.screenHeightRatio; e.g. a ratio of 2 gives 286 for
			// Name and 140 for each parity column.
			NameColumn.Width = Convert.ToInt32(143 * Configurations.screenHeightRatio);
			sowDetailsDataGridTableStyle.GridColumnStyles.Add(NameColumn);

			// cParity
			NameColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			NameColumn.MappingName =  "cParity";
			NameColumn.HeaderText = "cParity";
			NameColumn.Width = Convert.ToInt32(70 * Configurations.screenHeightRatio);
			sowDetailsDataGridTableStyle.GridColumnStyles.Add(NameColumn);

			// pParity
			NameColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			NameColumn.MappingName =  "pParity";
			NameColumn.HeaderText = "pParity";
			NameColumn.Width = Convert.ToInt32(70 * Configurations.screenHeightRatio);
			sowDetailsDataGridTableStyle.GridColumnStyles.Add(NameColumn);

			// lParity
			NameColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			NameColumn.MappingName =  "lParity";
			NameColumn.HeaderText = "lParity";
			NameColumn.Width = Convert.ToInt32(70 * Configurations.screenHeightRatio);
			sowDetailsDataGridTableStyle.GridColumnStyles.Add(NameColumn);

			return sowDetailsDataGridTableStyle;
		}
	}
}
