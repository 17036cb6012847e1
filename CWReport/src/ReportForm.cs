/*
 * Runs a report described by a Report object and shows the result in a list view. CreateReport
 * works out a date range from the report's period and builds an SQL SELECT from the report's query
 * parts. It then fetches the rows, formats each column by its format code, drops rows that match
 * ignore conditions, and inserts subtotal and total rows. ParseFieldData resolves bracketed
 * pseudo-fields such as TEXT:, CR:, BAL:, FIRST: and LIST:, using ProcessText and ProcessCols to
 * fill in variables and <COL#n>/<COL:name> placeholders. Running totals live on the shared
 * ColumnData objects and are reset at the start of each run. Printing, print preview and saving to
 * CSV, Excel or text all read back from the finished list view.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

using CWSystem2;
using GarleLia;
using ColumnData = GarleLia.CWReportColumnData;
using DefinedLine = GarleLia.CWReportDefinedLine;
using IgnoreCondition = GarleLia.CWReportIgnoreCondition;
using PeriodEnum = GarleLia.CWReportPeriodEnum;

namespace CWReport
{
	///<summary>
	///This is the underlying class for most reports, it contains with the Windows Form that shows the report.
	///This class should not normally be created by is is by the Report class.
	///</summary>
	public class ReportForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
	
		///<summary>Produce a blank report</summary>
		public ReportForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}
		///<summary>Produce a report form based on the values in the report class - this is the normal constructor for a ReportForm</summary>
		public ReportForm(Report report)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// This is the report that every other method reads its columns, queries, variables and
			// header text from.
			this.report = report;
		}

		//=============================================================

		private Report report;
		/// <summary>
		/// Has a 500 ms interval. It is enabled on Load and disabled again in its first tick, so
		/// CreateReport runs once, after the form has been shown.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		/// <summary>
		/// Readable form of the date range. CreateReport rebuilds it on each run and copies it to
		/// report.DateRange.
		/// </summary>
		private string DateRange = "All dates";
		/// <summary>
		/// Formatted cell texts of the row being built, in column order. ProcessCols substitutes
		/// them for &lt;COL#n&gt; and &lt;COL:name&gt;, so a column can only refer to columns to
		/// its left in the same row.
		/// </summary>
		private System.Collections.ArrayList arrData;
		/// <summary>
		/// Set by the Closing handler. CreateReport checks it at each data row and stops building
		/// the report when it is true.
		/// </summary>
		private bool WantToClose = false;
		/// <summary>
		/// Printing state carried across PrintPage calls: the next list item to print, the current
		/// page, the page count worked out on the first page, and the line count set in BeginPrint.
		/// </summary>
		private int CurrentPrintLine = 0, PageNumber = 0, NumPages = 0, NumLines = 0;
		public string TemplateFolder = "";
		private System.Windows.Forms.ListView lvReport;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.Button btnPrintPreview;
		private System.Windows.Forms.Button btnreport;
		private System.Windows.Forms.Label lbSubTitle;
		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.Label lbStatus;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.Button btnSaveReport;
		private System.Windows.Forms.Panel pnlProgress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar pbProgress;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.Button btnPageSettings;
		/// <summary>
		/// Set by the CR:, DR:, AGO: and AHEAD: fields in ParseFieldData and cleared before each
		/// column is parsed. While it is set, a zero N, C or A value is shown as an empty cell.
		/// </summary>
		private bool BlankZeroAmounts = false;

		//Report Printing Fonts
		private Font printFont = new Font("Arial", 9);
		/// <summary>
		/// Bold font used for column headings, for bold rows (defined lines and totals), for FIRST
		/// group headings and for the page footer.
		/// </summary>
		private Font titleFont = new Font("Arial", 9, FontStyle.Bold);
		private Font header1Font = new Font("Arial", 12, FontStyle.Bold);
		private Font header2Font = new Font("Arial", 10, FontStyle.Bold);

		//=============================================================
        
		private void CreateReport()
		{
			lbStatus.Text = "Initialising...";
			// DoEvents lets the status label repaint before the long work below starts.
			Application.DoEvents();

			lvReport.Items.Clear();
			lvReport.Columns.Clear();
			// This parser, built with the currency symbol, is used only for the before-report
			// defined lines; after-report lines go through CWString.ParseText instead.
			CWString3 s2 = new CWString3(report.CurrencySymbol);

			// Each report column gets a list-view column at the same index, and hidden columns are
			// kept at width 0. This keeps SubItems[i] in line with report.Columns[i] everywhere
			// else in the form.
			for (int i=0;i<report.Columns.Count;i++)
			{
				ColumnData cd = (ColumnData)report.Columns[i];
				lvReport.Columns.Add(cd.Name);
				if (cd.ShowColumn=="Y")
				{
					lvReport.Columns[i].Width = cd.Width;
				}
				else
				{
					lvReport.Columns[i].Width = 0;
				}
				// Clear every running total and the FIRST previous value, so that a rerun after a
				// settings change or a refresh event starts from zero.
				cd.TotalDouble = 0;
				cd.TotalInt = 0;
				cd.SubTotalDouble = 0;
				cd.SubTotalInt = 0;
				cd.SumSubTotalDouble = 0;
				cd.SumSubTotalInt = 0;
				cd.PrevEntry = "";
				// Alignment codes are L, C and R; any other value keeps the list view's default
				// alignment.
				if (cd.Alignment=="L") lvReport.Columns[i].TextAlign = HorizontalAlignment.Left;
				if (cd.Alignment=="C") lvReport.Columns[i].TextAlign = HorizontalAlignment.Center;
				if (cd.Alignment=="R") lvReport.Columns[i].TextAlign = HorizontalAlignment.Right;
			}

			string DateRangeSQL = "";

			int m = DateTime.Today.Month;
			// First month of the current calendar quarter. For example, m=5 gives (7/3)*3-2 = 4
			// (April), and m=12 gives (14/3)*3-2 = 10 (October).
			int StartOfQtr = (((m + 2) / 3) * 3) - 2;
			// A period that matches none of these cases keeps the StartDate and EndDate the report
			// already holds.
			switch(report.Period)
			{
				case (PeriodEnum.ThisFY):
					report.StartDate = report.FYStart;
					// The end is the day before the start's anniversary, so a year starting on the
					// 1st of a month ends on the last day of the month before, one year later.
					report.EndDate = report.StartDate.AddYears(1).AddDays(-1);
					break;
				case (PeriodEnum.LastFY):
					report.StartDate = report.FYStart.AddYears(-1);
					report.EndDate = report.StartDate.AddYears(1).AddDays(-1);
					break;
				case (PeriodEnum.ThisQtr):
					report.StartDate = new DateTime(DateTime.Today.Year, StartOfQtr, 1,0,0,0,0);
					report.EndDate = report.StartDate.AddMonths(3).AddDays(-1);
					break;
				// Start of this quarter moved back three months. In January to March this rolls
				// into October of the previous year.
				case (PeriodEnum.LastQtr):
					report.StartDate = new DateTime(DateTime.Today.Year, StartOfQtr, 1,0,0,0,0);
					report.StartDate = report.StartDate.AddMonths(-3);
					report.EndDate = report.StartDate.AddMonths(3).AddDays(-1);
					break;
				case (PeriodEnum.ThisMonth):
					report.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1,0,0,0,0);
					report.EndDate = report.StartDate.AddMonths(1).AddDays(-1);
					break;
				case (PeriodEnum.LastMonth):
					report.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1,0,0,0,0);
					report.StartDate = report.StartDate.AddMonths(-1);
					report.EndDate = report.StartDate.AddMonths(1).AddDays(-1);
					break;
				// With both dates unassigned, no date filter is built and DateRange stays "All
				// dates".
				case (PeriodEnum.All):
					report.StartDate = CWDateTime.UnassignedDate;
					report.EndDate = CWDateTime.UnassignedDate;
					break;
			}
			DateRange = "All dates";

			if (report.StartDate!=CWDateTime.UnassignedDate)
			{
				// The date goes in as a #-delimited literal in MM/dd/yyyy, formatted with the
				// invariant culture so the SQL does not depend on the user's locale.
				DateRangeSQL = report.DateField + " >= #" + report.StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
				if (report.EndDate==CWDateTime.UnassignedDate)
				{
					DateRange = report.StartDate.ToString("dd-MMM-yyyy") + " onwards.";
				}
				else
				{
					DateRange = report.StartDate.ToString("dd-MMM-yyyy") + " to " + 
						report.EndDate.ToString("dd-MMM-yyyy");
				}
			}
			else
			{
				if (report.EndDate!=CWDateTime.UnassignedDate)
				{
					DateRange = "Up to " + 
						report.EndDate.ToString("dd-MMM-yyyy");
				}
			}
			if (report.EndDate!=CWDateTime.UnassignedDate)
			{
				if (DateRangeSQL!="") DateRangeSQL += " AND ";
				// The end bound includes 23:59:59, so records with a time of day on the last date
				// still fall inside the range.
				DateRangeSQL += report.DateField + " <= #" + 
					report.EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 23:59:59#";
			}
			// With no date field the SQL filter is dropped, although DateRange still describes the
			// chosen period.
			if (report.DateField=="") DateRangeSQL = "";

			report.DateRange = DateRange;
			// Both prefixed forms are stored on the report; each is empty when there is no filter.
			report.DateRangeSQL_AND = (DateRangeSQL == "") ? "" : " AND " + DateRangeSQL;
			report.DateRangeSQL_WHERE = (DateRangeSQL == "") ? "" : " WHERE " + DateRangeSQL;
			// An open end becomes DateTime.MaxValue only after the text and SQL above have treated
			// it as unassigned.
			if (report.EndDate==CWDateTime.UnassignedDate) report.EndDate = DateTime.MaxValue;
            
			// Set variables are refreshed before ProcessPostHeaders, so header text can use the
			// new values.
			ChangeSETVariables();

			report.ProcessPostHeaders();

			lbTitle.Text = report.Header_text_use1;
			lbSubTitle.Text = report.Header_text_use2;

			//preprocess the select statement
			//add the required where condition to the end of the sql script
			ListViewItem lvItem = null;
			// Defined lines flagged BeforeReport become bold rows above the data, one cell per
			// arrColData entry. ProcessText is called with no column data, so only report
			// variables are replaced.
			for (int i=0;i<report.DefinedLines.Count;i++)
			{
				DefinedLine dl = ((DefinedLine)report.DefinedLines[i]);
				if (dl.BeforeReport==true)
				{
					if ((dl.arrColData.Count>0))
					{
						for (int j=0;j<dl.arrColData.Count;j++)
						{
							ColumnData cd = (ColumnData)report.Columns[j];
							{
								if (j==0)
								{
                                    lvItem = new ListViewItem(s2.ParseText(ProcessText((string)dl.arrColData[0],null)));
								}
								else
								{
									lvItem.SubItems.Add( s2.ParseText(ProcessText((string)dl.arrColData[j],null)));
								}
							}
						}
						lvItem.Font = new Font(lvItem.Font,FontStyle.Bold);
						lvReport.Items.Add(lvItem);
					}
				}
			}

			string SQL = "";

			// A positive LimitResults adds TOP n, and the row loop below also stops after that
			// many rows.
			if (report.LimitResults>0)
			{
				SQL = "SELECT TOP " + report.LimitResults.ToString() + " " + report.Process(report.SELECT_query, true);
			}
			else
			{
				SQL = "SELECT " + report.Process(report.SELECT_query, true);
			}
			// The date filter is joined to the script's WHERE clause with AND, or becomes the
			// WHERE clause on its own.
			if (report.WHERE_query!="")
			{
				SQL += " WHERE " + report.Process(report.WHERE_query, true);
				if (DateRangeSQL!="") SQL += " AND " + DateRangeSQL;
			}
			else
			{
				if (DateRangeSQL!="") SQL += " WHERE " + DateRangeSQL;
			}
			if (report.GROUP_query!="") SQL += " GROUP BY " + report.Process(report.GROUP_query, true);
			if (report.HAVING_query!="")SQL += " HAVING " + report.Process(report.HAVING_query, true);
			if (report.ORDER_query!="") SQL += " ORDER BY " + report.Process(report.ORDER_query, true);

			lbStatus.Text = "Running query on database...";
			Application.DoEvents();
			// When the TestReport registry value is "Y", the final SQL and all report variables
			// are shown before the query runs.
			if (CWRegistry.GetRegValue("TestReport") == "Y")
			{
				string showvars = "Report file: " + report.Name + "\n\nSQL query: " + SQL + "\n\nVariables:\n";
				foreach (string key in report.Variables.Keys)
				{
                    string value;
					report.Variables.TryGetValue(key, out value);
					showvars += "   " + key + " = "+ value + "\n";
				}
				MessageBox.Show(showvars, "Test Report Script");
			}

			// Database errors are shown only for this query and then turned off again.
			CWDatabase.ShowErrors = true;
			System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
			CWDatabase.ShowErrors=false;
			// If there is no dataset the method stops here and the status keeps saying the query
			// is running.
			if (ds==null) return;
			ArrayList arrPrevColValue = new ArrayList();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
                int frontendIndex = i + 1;
                lbStatus.Text = "Formatting results - " + frontendIndex.ToString() + " of " + ds.Tables[0].Rows.Count;
				Application.DoEvents();

				// Holds each column's PrevEntry from before this row, so a row that is later
				// ignored can restore the FIRST state.
				arrPrevColValue.Clear();

				if (WantToClose) return;

				// Setting i to the row count ends the loop.
				if (i >= report.LimitResults && report.LimitResults > 0)  //limit results option (e.g. for dashboard reports)
					i = ds.Tables[0].Rows.Count;
				else
				{
				
					//Gather all data for one row of results into the arrData
					//arrData contains all the field data selected in order, after being formatted for £, dates, etc.
					//arrPrevColValue contains all fields as they are before formatting, in order, for returning to the correct value after a column break
					System.Data.DataRow row = ds.Tables[0].Rows[i];
					arrData = new System.Collections.ArrayList();
					// This row's additions to the totals, kept so an ignored row can subtract them
					// again.
					int[] rowInt = new int[report.Columns.Count];
					double[] rowDouble = new double[report.Columns.Count];
					for (int j=0;j<report.Columns.Count;j++)
					{
						BlankZeroAmounts = false;
						ColumnData cd = (ColumnData)report.Columns[j];
						
						string Data = "";
						arrPrevColValue.Add(cd.PrevEntry);

						// A FIRST: field may insert subtotal and spacer rows into the list view
						// here, before this row's own item is added.
						Data = ParseFieldData(cd.Field, cd, arrData, row);

						string dt = Data;
						string Format="T";
						string Mod = "";
						// The first character is the format code and the rest is a .NET format
						// string. For example, "N#,##0" gives code N and Mod "#,##0", while an
						// empty Format stays "T" and the text is shown unchanged.
						if (cd.Format.Length>0)
						{
							Format=cd.Format.Substring(0,1);
							if (cd.Format.Length>1)
								Mod=cd.Format.Substring(1);
						}
						// N parses an integer, formats it, and adds it to both the total and the
						// subtotal.
						if (Format=="N")
						{
							int val = CWString.StrToInt(Data);
							if (Mod=="")
								dt = val.ToString();
							else
								dt=val.ToString(Mod);
							if (BlankZeroAmounts && val==0) dt = "";
							cd.TotalInt += val;
							cd.SubTotalInt += val;
							rowInt[j] = val;
						}

						// With no Mod, C shows the symbol followed by two decimals, so 1234.5
						// becomes symbol + "1234.50". Inside Mod, {C} is replaced by the currency
						// symbol.
						if (Format=="C")
						{
							double val = CWString.StrToDouble(Data);
							if (Mod=="")
								dt = report.CurrencySymbol + val.ToString("0.00");
							else
							{
								Mod = Mod.Replace("{C}", report.CurrencySymbol);
								dt=val.ToString(Mod);
							}
							if (BlankZeroAmounts && val==0) dt = "";
							cd.TotalDouble += val;
							cd.SubTotalDouble += val;
							rowDouble[j] = val;
						}
						// A formats like C but wraps negative values in parentheses.
						if (Format=="A")
						{
							double val = CWString.StrToDouble(Data);
							if (Mod=="")
							{
								if (val<0)
									dt = "(" + report.CurrencySymbol + val.ToString("0.00") + ")";
								else
									dt = report.CurrencySymbol + val.ToString("0.00");
							}
							else
							{
								Mod = Mod.Replace("{C}", report.CurrencySymbol);
								if (val<0)
									dt="(" + val.ToString(Mod) + ")";
								else
									dt=val.ToString(Mod);
							}
							if (BlankZeroAmounts && val==0) dt = "";
							cd.TotalDouble += val;
							cd.SubTotalDouble += val;
							rowDouble[j] = val;
						}

						// An unassigned date gives an empty cell; otherwise the default format is
						// "dd MMM yyyy".
						if (Format=="D")
						{
							DateTime val = CWString.StrToDate(Data);
							if (val==CWDateTime.UnassignedDate)
								dt = "";
							else
							{
								if (Mod=="")
									dt = val.ToString("dd MMM yyyy");
								else
									dt=val.ToString(Mod);
							}
						}

						// H hides the value in data rows, but its amount has already gone into the
						// totals shown in the total rows.
						if (cd.TotalFlag == "H") dt = ""; 

						// The first column starts a new item and later columns add subitems, so
						// subitem indexes match column indexes.
						if (j==0)
						{
							lvItem = new ListViewItem(dt);
						}
						else
						{
							lvItem.SubItems.Add(dt);
						}

						arrData.Add(dt);
					}
					
					// Each ignore condition sees this row's formatted values through the column
					// placeholders. If any of them is true, the row is left out.
					bool Include=true;
					for (int j=0;j<report.IgnoreConditions.Count;j++)
					{
						IgnoreCondition ic = (IgnoreCondition)report.IgnoreConditions[j];
						string text = ProcessCols(ic.Condition,arrData);
						if (CWString2.ParseConditional(text,null,row,report.Variables)==true)
							Include = false;
					}
					// Undo this row's effect: restore each column's PrevEntry and subtract its
					// amounts from the totals and subtotals.
					if (Include==false)
					{
						//Exclude this row if "IGNORE IF <condition>" is in the script, and it appears true
						for (int j=0;j<report.Columns.Count;j++)
						{
							ColumnData cd = (ColumnData)report.Columns[j];
							cd.PrevEntry = (string)arrPrevColValue[j];
							cd.TotalInt -= rowInt[j];
							cd.SubTotalInt -= rowInt[j];
							cd.TotalDouble -= rowDouble[j];
							cd.SubTotalDouble -= rowDouble[j];
						}
					}
					else
					{
						if (lvItem!=null)
							lvReport.Items.Add(lvItem);
					}

					Application.DoEvents();
				}
			}
            
			//Displays the sub-total and totals (grand at the end)
			if (lvReport.Items.Count>0)
			{
				// Closing subtotal row for the last group. L shows "SubTotal", Y and H show the
				// subtotal, and P and S copy the last row's cell. A total is formatted only when
				// Format is exactly N, C or A; a code with a suffix leaves the cell empty. C and A
				// totals have no decimals, so 1234.56 shows as symbol + " 1,235".
				bool totalRowFlag = false;
				for (int j=0;j<report.Columns.Count;j++)
				{
					ColumnData cd = (ColumnData)report.Columns[j];
					string TotalText="";
					if (cd.TotalFlag=="L")  TotalText = "SubTotal";
					if (cd.TotalFlag=="Y" || cd.TotalFlag=="H")
					{
						totalRowFlag = true;
						if (cd.Format=="N") TotalText = cd.SubTotalInt.ToString();
						if (cd.Format=="C") TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd.SubTotalDouble);
						if (cd.Format=="A")
						{
							if (cd.SubTotalDouble<0)
								TotalText = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd.SubTotalDouble) + ")";
							else
								TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd.SubTotalDouble) + " ";
						}
					}

                    if (cd.TotalFlag == "P" || cd.TotalFlag == "S")
                    {
                        // P and S take the displayed text of the last list row. For S, that value
                        // is parsed back and added to the sum of subtotals, and a value in
                        // parentheses counts as negative.
                        TotalText = lvReport.Items[lvReport.Items.Count - 1].SubItems[j].Text;
                        if (cd.Format == "C")
                        {
                            double cdval = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol, ""));
                            cd.SumSubTotalDouble += cdval;
                        }
                        if (cd.Format == "A")
                        {
                            if (TotalText.IndexOf("(") > -1)
                            {
                                double cdval = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol, "").Replace("(", "").Replace(")", ""));
                                cd.SumSubTotalDouble -= cdval;
                            }
                            else
                            {
                                double cdval = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol, ""));
                                cd.SumSubTotalDouble += cdval;
                            }
                        }
                        if (cd.Format == "N")
                        {
                            int cdval = CWString.StrToInt(TotalText);
                            cd.SumSubTotalInt += cdval;
                        }
                    }

					if (j==0)
					{
						lvItem = new ListViewItem(TotalText);
					}
					else
					{
						lvItem.SubItems.Add(TotalText);
					}
					lvItem.Font = new Font(lvItem.Font,FontStyle.Bold);
				}
				// The subtotal row is added only when some column is Y or H, and it is followed by
				// an empty spacer row.
				if (totalRowFlag==true)
				{
					lvReport.Items.Add(lvItem);
					lvItem = new ListViewItem("");
					for (int j=1;j<report.Columns.Count;j++)
					{
						lvItem.SubItems.Add("");
					}
					lvReport.Items.Add(lvItem);
				}
                
				//SumSubTotalInt and SumSubTotalDouble cannot be correctly calculated until all SubTotalInt and SubTotalDouble are set
				bool sumTotalFlag = false;
				// Grand total row. Its sum of subtotals for S columns is only complete now that
				// the final group has been added above.
				for (int j=0;j<report.Columns.Count;j++)
				{
					ColumnData cd = (ColumnData)report.Columns[j];
					string TotalText="";
					if (cd.TotalFlag=="L")  TotalText = "TOTAL";
					// Y, T and H show the grand total; T has no subtotal of its own.
					if (cd.TotalFlag=="Y" || cd.TotalFlag=="T" || cd.TotalFlag=="H")
					{
						sumTotalFlag = true;
						if (cd.Format=="N") TotalText = cd.TotalInt.ToString();
						if (cd.Format=="C") TotalText = string.Format("{0} {1:#,###,##0}", report.CurrencySymbol, cd.TotalDouble);
						if (cd.Format=="A")
						{
							if (cd.TotalDouble<0)
								TotalText = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd.TotalDouble) + ")";
							else
								TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd.TotalDouble) + " ";
						}
					}

					// When the subtotal and spacer rows were added, Count-2 is the subtotal row,
					// whose P cell already holds the last data value. Otherwise, Count-1 is the
					// last data row.
					if (cd.TotalFlag=="P")  TotalText = lvReport.Items[lvReport.Items.Count - (totalRowFlag ? 2 : 1)].SubItems[j].Text;

					if (cd.TotalFlag=="S")
					{
						sumTotalFlag = true;
						if (cd.Format=="N") TotalText = cd.SumSubTotalInt.ToString();
						if (cd.Format=="C") TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd.SumSubTotalDouble);
						if (cd.Format=="A")
						{
							if (cd.SumSubTotalDouble<0)
								TotalText = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd.SumSubTotalDouble) + ")";
							else
								TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd.SumSubTotalDouble) + " ";
						}
					}

					if (j==0)
					{
						lvItem = new ListViewItem(TotalText);
					}
					else
					{
						lvItem.SubItems.Add(TotalText);
					}
					lvItem.Font = new Font(lvItem.Font,FontStyle.Bold);
				}
				// The total row is added only if some column is Y, T, H or S.
				if (sumTotalFlag==true)
				{
					lvReport.Items.Add(lvItem);
				}
				
			}

			// Defined lines not flagged BeforeReport follow the totals as bold rows.
			for (int i=0;i<report.DefinedLines.Count;i++)
			{
				DefinedLine dl = ((DefinedLine)report.DefinedLines[i]);
				if (dl.BeforeReport==false)
				{
					if ((dl.arrColData.Count>0))
					{
						for (int j=0;j<dl.arrColData.Count;j++)
						{
							if (j==0)
							{
								lvItem = new ListViewItem(CWString.ParseText(ProcessText((string)dl.arrColData[0],null)));
							}
							else
							{
								lvItem.SubItems.Add(CWString.ParseText(ProcessText((string)dl.arrColData[j],null)));
							}
						}
						lvItem.Font = new Font(lvItem.Font,FontStyle.Bold);
						lvReport.Items.Add(lvItem);
					}
				}
			}
			this.Refresh();
			// The preview dialog is pointed at the print document again once the report is
			// complete.
			printPreviewDialog1.Document = printDocument1;
			lbStatus.Text = "Report complete - " + ds.Tables[0].Rows.Count + " rows retrieved.";
			Application.DoEvents();
		}

		//---------------------------------------------------------

		private string ParseFieldData(string FieldData, ColumnData cd, System.Collections.ArrayList arrData, System.Data.DataRow row)
		{
			// A value in square brackets is a pseudo-field. The first and last characters are
			// removed, so "[TEXT:abc]" becomes "TEXT:abc". An unrecognised keyword ends at
			// "#Unknown#".
			string Data = "";
			if (FieldData.Substring(0,1)=="[")
			{
				//Not a direct SQL field, handle these cases here
				string sub = FieldData.Substring(1,FieldData.Length-2);
				if (CWString.StringStarts(sub,"ROWINDEX"))
				{
					// The count includes every row already in the list, including defined lines,
					// subtotal rows and spacer rows, plus one.
					int nextIndex = lvReport.Items.Count+1;
					return nextIndex.ToString();
				}

                if (CWString.StringStarts(sub,"TEXT:"))
				{
					return ProcessText(sub.Substring(5),arrData);
				}
				// Options are separated by @, and the first one that is not empty after processing
				// is used. For example, "<COL#1>@none" gives column 1's text, or "none" when that
				// is empty.
				if (CWString.StringStarts(sub,"TEXTOPT:"))
				{
					Data = sub.Substring(8);
					string[] options = Data.Split('@');
					for (int k=0;k<options.Length;k++)
					{
						Data = ProcessText(options[k],arrData);
						if (Data!="") k=options.Length;
					}
					return Data;
				}
				// CR keeps only non-negative values, and DR keeps only negative values as positive
				// numbers. So -12.5 gives CR "0" and DR "12.5", and a zero is shown blank under an
				// N, C or A format.
				if (CWString.StringStarts(sub,"CR:"))
				{
					string text = ProcessCols(sub.Substring(3),arrData);
					double val = CWString.StrToDouble(text.Replace(report.CurrencySymbol,""));
					if (val>=0)
						Data=val.ToString();
					else
						Data = "0";
					BlankZeroAmounts = true;
					return Data;
				}
				if (CWString.StringStarts(sub,"DR:"))
				{
					string text = ProcessCols(sub.Substring(3),arrData);
					double val = CWString.StrToDouble(text.Replace(report.CurrencySymbol,""));
					if (val<0)
					{
						val = -val;
						Data=val.ToString();
					}
					else
						Data = "0";
					BlankZeroAmounts = true;
					return Data;
				}
				// Number of whole days from the date to today. A date three days ago gives "3"; a
				// future date gives an empty string.
				if (CWString.StringStarts(sub,"AGO:"))
				{
					string text = ProcessCols(sub.Substring(4),arrData);
					DateTime dt = CWString.StrToDate(text);
					if (dt.Date<=DateTime.Today)
					{
						TimeSpan ts = DateTime.Today - dt.Date;
						return ts.Days.ToString();
					}
					else
					{
						BlankZeroAmounts = true;
						return "";
					}
				}
				// Whole days from today forward to the date; a past date gives an empty string.
				if (CWString.StringStarts(sub,"AHEAD:"))
				{
					string text = ProcessCols(sub.Substring(6),arrData);
					DateTime dt = CWString.StrToDate(text);
					if (dt.Date>=DateTime.Today)
					{
						TimeSpan ts = dt.Date-DateTime.Today;
						return ts.Days.ToString();
					}
					else
					{
						BlankZeroAmounts = true;
						return "";
					}
				}
				// Runs a single-value query for each row after placeholders and variables are
				// filled in, so it adds one database call per row.
				if (CWString.StringStarts(sub,"SQL:"))
				{
					string sql = sub.Substring(4);
					sql = ProcessText(sql,arrData);
					CWDatabase.ShowErrors = true;
					string res = CWDatabase.GetSingleString(sql);
					CWDatabase.ShowErrors = false;
					return res;
				}
				// Running total of another column at this point in the report, including the
				// current row if that column is to the left. C and N return a plain number, while
				// A returns text already formatted with the currency symbol and parentheses.
				if (CWString.StringStarts(sub,"BAL:"))//balance of the total column colnum
				{
					int n = GetColNum(sub.Substring(4));
					if (n==-1) return "#Error#";
					ColumnData cd2 = (ColumnData)report.Columns[n];
					if (cd2.Format=="C")
						Data = cd2.TotalDouble.ToString();
					if (cd2.Format=="A")
					{
						if (cd2.TotalDouble<0)
							Data = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd2.TotalDouble) + ")";
						else
							Data = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd2.TotalDouble) + " ";
					}
					if (cd2.Format=="N")
						Data = cd2.TotalInt.ToString();
					return Data;
				}
				
				// As BAL:, but with the sign of the total reversed.
				if (CWString.StringStarts(sub,"NEGBAL:"))//negativebalance of the total column colnum
				{
					int n = GetColNum(sub.Substring(7));
					if (n==-1) return "#Error#";
					ColumnData cd2 = (ColumnData)report.Columns[n];
					double TotalDouble = -cd2.TotalDouble;
					int TotalInt = -cd2.TotalInt;
					if (cd2.Format=="C")
						Data = TotalDouble.ToString();
					if (cd2.Format=="A")
					{
						if (TotalDouble<0)
							Data = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-TotalDouble) + ")";
						else
							Data = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,TotalDouble) + " ";
					}
					if (cd2.Format=="N")
						Data = TotalInt.ToString();
					return Data;
				}
				
				// As BAL:, but using the subtotal of the current FIRST group.
				if (CWString.StringStarts(sub,"SUBBAL:"))//balance of the subtotal column colnum
				{
					int n = GetColNum(sub.Substring(7));
					if (n==-1) return "#Error#";
					ColumnData cd2 = (ColumnData)report.Columns[n];
					if (cd2.Format=="C")
						Data = cd2.SubTotalDouble.ToString();
					if (cd2.Format=="A")
					{
						if (cd2.SubTotalDouble<0)
							Data = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd2.SubTotalDouble) + ")";
						else
							Data = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd2.SubTotalDouble) + " ";
					}
					if (cd2.Format=="N")
						Data = cd2.SubTotalInt.ToString();
					return Data;
				}
				
				// As SUBBAL:, but with the sign of the subtotal reversed.
				if (CWString.StringStarts(sub,"NEGSUBBAL:"))//negativebalance of the subtotal column colnum
				{
					int n = GetColNum(sub.Substring(10));
					if (n==-1) return "#Error#";
					ColumnData cd2 = (ColumnData)report.Columns[n];
					double SubTotalDouble = -cd2.SubTotalDouble;
					int SubTotalInt = -cd2.SubTotalInt;
					if (cd2.Format=="C")
						Data = SubTotalDouble.ToString();
					if (cd2.Format=="A")
					{
						if (SubTotalDouble<0)
							Data = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-SubTotalDouble) + ")";
						else
							Data = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,SubTotalDouble) + " ";
					}
					if (cd2.Format=="N")
						Data = SubTotalInt.ToString();
					return Data;
				}
				
				// Group break. The inner field is resolved, and if it equals the previous row's
				// value the cell is left blank, so each group value appears once. On a change, and
				// when the list is not empty, a subtotal row for the previous group is added.
				// Setting FIRSTcolumn also changes how printing and Excel lay out this column.
				if (CWString.StringStarts(sub,"FIRST:"))
				{
					string text = sub.Substring(6);
					string val = ParseFieldData(text, cd, arrData, row);
					cd.FIRSTcolumn = true;
					if (val==cd.PrevEntry)
					{
						val=""; 
					}
					else
					{
						if (lvReport.Items.Count>0)
						{ 
							ListViewItem lvItem=null;
							bool TotalRow = false;
							for (int j=0;j<report.Columns.Count;j++)
							{
								ColumnData cd2 = (ColumnData)report.Columns[j];
								string TotalText="";
								if (cd2.TotalFlag=="L") { TotalText = "SubTotal"; }
								if (cd2.TotalFlag=="Y" || cd2.TotalFlag=="H")
								{
									TotalRow = true;
									if (cd2.Format=="N") TotalText = cd2.SubTotalInt.ToString();
									if (cd2.Format=="C") TotalText = string.Format("{0} {1:#,###,##0}", report.CurrencySymbol, cd2.SubTotalDouble);
									if (cd2.Format=="A")
									{
										if (cd2.SubTotalDouble<0)
											TotalText = "(" + string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,-cd2.SubTotalDouble) + ")";
										else
											TotalText = string.Format("{0} {1:#,###,##0}",report.CurrencySymbol,cd2.SubTotalDouble) + " ";
									}
								}
								if (cd2.TotalFlag=="P" || cd2.TotalFlag=="S")
								{
                                    TotalRow = true;
									// No rows have been added since the previous group's last data
									// row, so these are that row's values. For S they are also
									// added to the sum of subtotals.
									TotalText = lvReport.Items[lvReport.Items.Count-1].SubItems[j].Text;
									if (cd2.Format=="C")
									{
										double cd2val = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol,""));
										cd2.SumSubTotalDouble += cd2val;
									}
									if (cd2.Format=="A")
									{
										if (TotalText.IndexOf("(")>-1)
										{
											double cd2val = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol,"").Replace("(","").Replace(")",""));
											cd2.SumSubTotalDouble -= cd2val;
										}
										else
										{
											double cd2val = CWString.StrToDouble(TotalText.Replace(report.CurrencySymbol,""));
											cd2.SumSubTotalDouble += cd2val;
										}
									}
									if (cd2.Format=="N")
									{
										int cd2val = CWString.StrToInt(TotalText);
										cd2.SumSubTotalInt += cd2val;
									}
								}
								if (j==0)
								{
									lvItem = new ListViewItem(TotalText);
								}
								else
								{
									lvItem.SubItems.Add(TotalText);
								}
								lvItem.Font = new Font(lvItem.Font,FontStyle.Bold);
								// Every column's subtotal is cleared after its cell is built, so
								// the next group starts from zero.
								cd2.SubTotalDouble = 0;
								cd2.SubTotalInt = 0;
							}
							// Unlike the end-of-report subtotal, P and S columns here also cause
							// the row to be added.
							if (TotalRow==true)
							{
								lvReport.Items.Add(lvItem);
								lvItem = new ListViewItem("");
								for (int j=1;j<report.Columns.Count;j++)
								{
									lvItem.SubItems.Add("");
								}
								lvReport.Items.Add(lvItem);
							}
							// else nothing at all
						}
						cd.PrevEntry = val;
						return val;
					}
					return "";
				}
				

				// Takes the form LIST:name:field. The field is resolved recursively, and its value
				// is looked up in the named list. A missing name (colon at position 0 or absent)
				// gives "#ERROR#".
				if (CWString.StringStarts(sub,"LIST:"))
				{
					string text = sub.Substring(5);
					int colonIndex = text.IndexOf(":");
					if (colonIndex<1) return("#ERROR#");
					string listname = text.Substring(0,colonIndex);
					string listitemname = text.Substring(colonIndex+1);
					string listitemvar = ParseFieldData(listitemname,cd,arrData,row);
					return FindListValue(listname,listitemvar);
				}
				
				// The inner field is resolved, parsed as a number and rounded.
				if (CWString.StringStarts(sub,"EVAL:")) //use with caution - this may be slow on large data sets
				{
					return CWNumeric.RoundOff(CWString.ParseNumber(ParseFieldData(sub.Substring(5),cd,arrData,row))).ToString();
				}
			}
			else
			{
				// Plain text that contains "<" is treated as a template; anything else is a column
				// name read from the data row.
				if (FieldData.IndexOf("<")!=-1)
				{
					return ProcessText(FieldData,arrData);
				}
				else
				{
					return CWDatabase.GetString(row, FieldData);
				}
			}
			return "#Unknown#";
		}

		//---------------------------------------------------------

		private string FindListValue(string ListName, string ListDataName)
		{
			// The first list with a matching name decides the result: its first matching item's
			// value, or "" if it has no such item. When no list matches, the result is "#No Such
			// List#".
			for (int i = 0; i<report.Lists.Count; i++)
			{
				ListData lv = (ListData)report.Lists[i];
				if (lv.ListName == ListName)
				{
					for (int j = 0; j<lv.arrValues.Count; j++)
					{
						CWReportListValueData lvv=(CWReportListValueData)lv.arrValues[j];
						if (lvv.LVName==ListDataName)
						{
							return lvv.LVValue;
						}
					}
					return "";
				}
			}
			return "#No Such List#";
		}

		//---------------------------------------------------------

		private string ProcessText(string text, System.Collections.ArrayList arrColumnData)
		{
			if (text=="") return "";

			string str = text;
			// Report variables are replaced first, then column placeholders if row data was given.
			str = report.Process(str, true);
			if (arrColumnData!=null) str = ProcessCols(str,arrColumnData);

			// Repeats until none are left: double spaces, ",," and ", ," are each collapsed. For
			// example, "a , , b" becomes "a , b".
			bool found = true;
			while (found==true)
			{
				found = false;
				if (str.IndexOf("  ")>-1)
				{
					str = str.Replace("  "," ");
					found = true;
				}
				if (str.IndexOf(",,")>-1)
				{
					str = str.Replace(",,",",");
					found = true;
				}
				if (str.IndexOf(", ,")>-1)
				{
					str = str.Replace(", ,",",");
					found = true;
				}
			}
			return str.Trim();
		}

		//---------------------------------------------------------

		private string ProcessCols(string inputtext, System.Collections.ArrayList arrDataCols)
		{
			// Replaces <COL#i> and <COL:name> for the first arrDataCols.Count columns;
			// placeholders for later columns stay as written.
			string result = inputtext;
			for (int i=0;i<arrDataCols.Count;i++)
			{
				string val = (string)arrDataCols[i];
				// Single quotes are doubled so a value can sit inside an SQL string literal.
				val = val.Replace("'","''");
				result = result.Replace("<COL#" + i.ToString() + ">", val);
				ColumnData cd = (ColumnData)report.Columns[i];
				result = result.Replace("<COL:" + cd.Name + ">", val);
			}
			return result;
		}

		//---------------------------------------------------------

		private int GetColNum(string inputtext)
		{
			// Each placeholder is turned into "C" plus its index and then parsed. For example,
			// "<COL:Amount>" for column 3 becomes "C3" and returns 3; text not starting with C
			// returns -1.
			if (inputtext=="") return -1;
			string result=inputtext;
			for (int i=0;i<report.Columns.Count;i++)
			{
				result = result.Replace("<COL#" + i.ToString() + ">", "C" + i.ToString());
				ColumnData cd = (ColumnData)report.Columns[i];
				result = result.Replace("<COL:" + cd.Name + ">", "C" + i.ToString());
			}
			if (result.Substring(0,1)=="C")
				return CWString.StrToInt(result.Substring(1));
			else
				return -1;
		}

		//=============================================================

		protected override void Dispose( bool disposing )
		{
			// The designer container owns the timer and is disposed only on an explicit dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//---------------------------------------------------------

		#region " Windows Form Designer generated code "
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
			this.timer1 = new System.Windows.Forms.Timer(components);
			this.btnPrint = new System.Windows.Forms.Button();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.lvReport = new System.Windows.Forms.ListView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.btnPrintPreview = new System.Windows.Forms.Button();
			this.btnreport = new System.Windows.Forms.Button();
			this.lbSubTitle = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.lbStatus = new System.Windows.Forms.Label();
			this.btnSaveReport = new System.Windows.Forms.Button();
			this.pnlProgress = new System.Windows.Forms.Panel();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.btnPageSettings = new System.Windows.Forms.Button();
			this.pnlProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(696, 0);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(88, 23);
			this.btnPrint.TabIndex = 1;
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// printDialog1
			// 
			this.printDialog1.AllowSomePages = true;
			this.printDialog1.Document = printDocument1;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument1_QueryPageSettings);
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			// 
			// lvReport
			// 
			this.lvReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.lvReport.ContextMenu = this.contextMenu1;
			this.lvReport.FullRowSelect = true;
			this.lvReport.Location = new System.Drawing.Point(0, 72);
			this.lvReport.Name = "lvReport";
			this.lvReport.Size = new System.Drawing.Size(792, 400);
			this.lvReport.TabIndex = 7;
			this.lvReport.UseCompatibleStateImageBehavior = false;
			this.lvReport.View = System.Windows.Forms.View.Details;
			this.lvReport.DoubleClick += new System.EventHandler(this.lvReport_DoubleClick);
			this.lvReport.Leave += new System.EventHandler(this.lvReport_Leave);
			// 
			// contextMenu1
			// 
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Document = printDocument1;
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.Visible = false;
			// 
			// btnPrintPreview
			// 
			this.btnPrintPreview.Location = new System.Drawing.Point(584, 0);
			this.btnPrintPreview.Name = "btnPrintPreview";
			this.btnPrintPreview.Size = new System.Drawing.Size(96, 23);
			this.btnPrintPreview.TabIndex = 8;
			this.btnPrintPreview.Text = "Print preview";
			this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
			// 
			// btnreport
			// 
			this.btnreport.Location = new System.Drawing.Point(0, 0);
			this.btnreport.Name = "btnreport";
			this.btnreport.Size = new System.Drawing.Size(96, 23);
			this.btnreport.TabIndex = 9;
			this.btnreport.Text = "Modify Settings";
			this.btnreport.Click += new System.EventHandler(this.btnreport_Click);
			// 
			// lbSubTitle
			// 
			this.lbSubTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbSubTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbSubTitle.Location = new System.Drawing.Point(0, 48);
			this.lbSubTitle.Name = "lbSubTitle";
			this.lbSubTitle.Size = new System.Drawing.Size(792, 16);
			this.lbSubTitle.TabIndex = 10;
			this.lbSubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbTitle
			// 
			this.lbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbTitle.Location = new System.Drawing.Point(0, 24);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(792, 24);
			this.lbTitle.TabIndex = 11;
			this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbStatus
			// 
			this.lbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbStatus.Location = new System.Drawing.Point(0, 472);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(792, 24);
			this.lbStatus.TabIndex = 12;
			this.lbStatus.Text = "Initialising...";
			this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSaveReport
			// 
			this.btnSaveReport.Location = new System.Drawing.Point(120, 0);
			this.btnSaveReport.Name = "btnSaveReport";
			this.btnSaveReport.Size = new System.Drawing.Size(96, 23);
			this.btnSaveReport.TabIndex = 13;
			this.btnSaveReport.Text = "Save Report...";
			this.btnSaveReport.Click += new System.EventHandler(this.btnSaveReport_Click);
			// 
			// pnlProgress
			// 
			this.pnlProgress.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.pnlProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlProgress.Controls.Add(this.pbProgress);
			this.pnlProgress.Controls.Add(this.label1);
			this.pnlProgress.Location = new System.Drawing.Point(264, 240);
			this.pnlProgress.Name = "pnlProgress";
			this.pnlProgress.Size = new System.Drawing.Size(272, 72);
			this.pnlProgress.TabIndex = 14;
			this.pnlProgress.Visible = false;
			// 
			// pbProgress
			// 
			this.pbProgress.Location = new System.Drawing.Point(8, 40);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(256, 24);
			this.pbProgress.Step = 1;
			this.pbProgress.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Saving report to file";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printDocument1;
			// 
			// btnPageSettings
			// 
			this.btnPageSettings.Location = new System.Drawing.Point(472, 0);
			this.btnPageSettings.Name = "btnPageSettings";
			this.btnPageSettings.Size = new System.Drawing.Size(96, 23);
			this.btnPageSettings.TabIndex = 15;
			this.btnPageSettings.Text = "Page Settings";
			this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
			// 
			// ReportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 493);
			this.Controls.Add(this.btnPageSettings);
			this.Controls.Add(this.pnlProgress);
			this.Controls.Add(this.btnSaveReport);
			this.Controls.Add(this.lbStatus);
			this.Controls.Add(this.lbTitle);
			this.Controls.Add(this.lbSubTitle);
			this.Controls.Add(this.btnreport);
			this.Controls.Add(this.btnPrintPreview);
			this.Controls.Add(this.lvReport);
			this.Controls.Add(this.btnPrint);
			this.Name = "ReportForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Report";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.ReportForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ReportForm_Closing);
			this.Resize += new System.EventHandler(this.ReportForm_Resize);
			this.pnlProgress.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		//=============================================================

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The timer is disabled first because CreateReport calls DoEvents, which could
			// otherwise let the timer tick again and start a second run.
			timer1.Enabled=false;
			CreateReport();
		}
		
		private void ReportForm_Load(object sender, System.EventArgs e)
		{
			// The report is built on the first timer tick, so the form is drawn before the query
			// starts.
			timer1.Enabled = true;
		}
		
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			if (printDialog1.ShowDialog() == DialogResult.OK)
				printDocument1.Print();
		}

		/// <summary>
		/// Called once per page. It prints the title lines, column headings, as many list rows as
		/// fit, and a "Page x of y" footer, carrying CurrentPrintLine forward to the next call.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			int c=0, y=0, count = 0;     //c = rows per page, y = pixel index, count = printed rows
			// Mono's printer pages (CUPS) are in points: scaled to the hundredths of an inch that the page is laid out in
			if (Type.GetType("Mono.Runtime") != null && !printDocument1.PrintController.IsPreview) e.Graphics.ScaleTransform(0.72f, 0.72f);
			// Sums the widths of all columns, hidden or not, counting each FIRST column as 16
			// units.
			int nLeftMargin = e.MarginBounds.Left;
			int nTopMargin = e.MarginBounds.Top;
			double Multiplier = 1;
			int totColumnWidth=0;
			for (int i=0;i<report.Columns.Count;i++)
			{
				ColumnData cd = (ColumnData)report.Columns[i];
                if (cd.FIRSTcolumn==true)
                {
                    totColumnWidth +=16;
                }
                else
				{
					totColumnWidth +=cd.Width;
				}
			}
			// Shrinks the layout only, never enlarges it. For example, columns totalling 1000 on a
			// page 750 wide give 0.75, so a 200-wide column prints 150 wide.
			if (totColumnWidth>e.MarginBounds.Width)
			{
				Multiplier = (double)(e.MarginBounds.Width) / (double)(totColumnWidth);
			}

			int fHeight = (int)printFont.GetHeight(e.Graphics);
			int hHeight=(int)header1Font.GetHeight(e.Graphics);
			int hHeight2=(int)header2Font.GetHeight(e.Graphics);
			// Lines per page are the height below the two title lines divided by the line height,
			// minus 4 for headings, gap and footer. For example, (1000-40-30)/15 = 62, giving 58.
			int printAreaHeight = e.MarginBounds.Height-(hHeight+hHeight2);
			c = printAreaHeight/fHeight;

			c-=4;
           
			StringFormat format1 = new StringFormat(StringFormatFlags.NoClip);
			format1.Alignment = StringAlignment.Center;
           
			PageNumber++;
			// Computed once, on the first page, as a ceiling division. For example, 130 lines at
			// 58 per page gives (130+57)/58 = 3 pages.
			if (NumPages==0) NumPages=((NumLines + (c-1))/c);

			e.Graphics.DrawString(report.Header_text_use1, header1Font, Brushes.Black, new Rectangle(nLeftMargin,nTopMargin,e.MarginBounds.Width,hHeight), format1);
			e.Graphics.DrawString(report.Header_text_use2, header2Font, Brushes.Black, new Rectangle(nLeftMargin,nTopMargin+hHeight,e.MarginBounds.Width,hHeight2), format1);

			int Left=nLeftMargin;
			y=nTopMargin+hHeight+hHeight2+fHeight;
			// Column headings skip hidden and zero-width columns, and FIRST columns get the narrow
			// 16-unit width.
			for (int i=0;i<report.Columns.Count;i++)
			{
				ColumnData cd = (ColumnData)report.Columns[i];
				if (cd.Width>0 && cd.ShowColumn=="Y")
				{
					int Width = (int)(cd.Width*Multiplier);
					if (cd.FIRSTcolumn==true)
					{
						Width=(int)Math.Floor(16*Multiplier);
					}
					StringFormat format = new StringFormat(StringFormatFlags.NoClip);
					if (cd.Alignment=="C")
						format.Alignment = StringAlignment.Center;
					if (cd.Alignment=="R")
						format.Alignment = StringAlignment.Far;

					e.Graphics.DrawString(cd.Name, titleFont, Brushes.Black, new Rectangle(Left,y,Width,fHeight), format);
					Left += Width;
				}
			}
			y+=(int)(fHeight*1.5f);
			// An empty list prints a single notice under the headings.
			if (lvReport.Items.Count==0)
			{
				e.Graphics.DrawString("There is no data to view in this report.", printFont, Brushes.Black, (float)4, (float)y);
			}

			while ((count<c) && (CurrentPrintLine < this.lvReport.Items.Count))
			{
				Font useFont = printFont;
				
				// Bold list rows, meaning defined lines and totals, print in the bold title font.
				if (lvReport.Items[CurrentPrintLine].Font.Bold == true)
				{
					useFont = titleFont;
				}

				Left=nLeftMargin;
				// This loops over the list-view columns but reads report.Columns at the same
				// index, so the two collections must stay the same length.
				for (int i=0;i<lvReport.Columns.Count;i++)
				{
					ColumnData cd = (ColumnData)report.Columns[i];
					if (cd.Width>0 && cd.ShowColumn=="Y")
					{
						string line =  this.lvReport.Items[CurrentPrintLine].SubItems[i].Text;
						bool FIRSTLine = false;
						// A non-empty FIRST cell is printed as a heading across the rest of the
						// page on its own line. The row then continues on the next line, indented
						// by one FIRST width, and that extra line counts toward the page's rows.
						if (cd.FIRSTcolumn==true && line!="")
						{
							FIRSTLine = true;
						}

						int Width = (int)(cd.Width*Multiplier);
						if (FIRSTLine)
						{
							Width=e.MarginBounds.Right-Left;
							useFont = titleFont;
						}
						// An empty FIRST cell only reserves the narrow indent.
						if (cd.FIRSTcolumn==true && line=="")
						{
							Width=(int)Math.Floor(16*Multiplier);
						}

						if (line !="")
						{
							StringFormat format = new StringFormat(StringFormatFlags.NoClip);
							if (cd.Alignment=="C")
								format.Alignment = StringAlignment.Center;
							if (cd.Alignment=="R")
								format.Alignment = StringAlignment.Far;

							e.Graphics.DrawString(line, useFont, Brushes.Black, new Rectangle(Left,y,Width,fHeight), format);
						}
						if (FIRSTLine==true)
						{
							y+=fHeight;
							count++;
							Left+=(int)Math.Floor(16*Multiplier);
							if (!lvReport.Items[CurrentPrintLine].Font.Bold)
							{
								useFont=printFont;
							}
						}
						else
						{
							Left += Width;
						}
					}
				}
				count++;
				y+=fHeight;
				CurrentPrintLine++;
			}
           
			// The footer goes at a fixed position below the full page of rows, so it does not move
			// up on a short last page.
			y=nTopMargin+hHeight+hHeight2+fHeight*(c+3);
			string Page="Page " + PageNumber.ToString() + " of " + NumPages.ToString();
			e.Graphics.DrawString(Page, titleFont, Brushes.Black, new Rectangle(nLeftMargin,y,e.MarginBounds.Width,fHeight), format1);
            
			if(CurrentPrintLine < lvReport.Items.Count)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Runs before each print or preview. NumLines adds one line for every non-empty FIRST
		/// cell, matching the extra lines PrintPage uses, so the page count is right.
		/// </summary>
		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			CurrentPrintLine=0;
			PageNumber=0;
			NumPages=0;
			NumLines=this.lvReport.Items.Count;

			for (int i = 0; i <report.Columns.Count; i++)
			{
				ColumnData cd = (ColumnData)report.Columns[i];
				if (cd.FIRSTcolumn==true)
				{
					//add extra lines for every FIRST insert
					for (int j=0;j<lvReport.Items.Count;j++)
					{
						ListViewItem lvitem = lvReport.Items[j];
						if (lvitem.SubItems[i].Text!="")
						{
							NumLines+=1;
						}
					}
				}
			}
		}


		private void btnPrintPreview_Click(object sender, System.EventArgs e)
		{
			// The preview shares printDocument1, so BeginPrint resets the print counters for it as
			// well.
			printPreviewDialog1.ShowDialog();
		}

		private void lvReport_Leave(object sender, System.EventArgs e)
		{
			// Column widths the user dragged are copied back to the report, so printing, saving
			// and reruns use them. A column shown at width 0 stores 0.
			for (int i=0;i<report.Columns.Count;i++)
			{
				ColumnData cd = (ColumnData)report.Columns[i];
				cd.Width = lvReport.Columns[i].Width;
			}
		}

		private void lvReport_DoubleClick(object sender, System.EventArgs e)
		{
			string ReportName = report.Click_through_report;
			string SQLvars = report.Click_through_vars;
            char[] charSeparators = new char[] { '|' };
            // Click-through variables are '|'-separated and passed on as an array.
            string[] through_vars = SQLvars.Split(charSeparators);

			ShowNewReport(ReportName, through_vars);
		}

		void ShowNewReport(string ReportName, string[] through_vars)
		{
			// Only shows a message; the report name and variables are not used.
			MessageBox.Show("Drill down reports are not available in this version of the application");
		}

        /// <summary>
        /// Raised for EVENT and EVENTREM right-click options; a handler sets Refresh on the
        /// arguments to make the report rerun.
        /// </summary>
        public event ReportActionEvent reportAction;
		private void ReportAction_Fired(object sender, CWCommandActionEventArgs e)
		{
			// Forwards only when something is subscribed, and reruns the report if the handler
			// asked for a refresh.
			if (reportAction != null)
			{
				reportAction(sender, e);
                if (e.Refresh)
                {
                    CreateReport();
                }
            }
		}

		private void btnreport_Click(object sender, EventArgs e)
		{
			CWReportSettingsDialog d = new CWReportSettingsDialog();
			d.reportSettings = report;
			if (d.ShowDialog() == DialogResult.OK)
			{
				// New widths are applied at once, but the report is rebuilt only when the dialog
				// reports a date change.
				for (int i = 0; i < report.Columns.Count; i++)
				{
					ColumnData cd = (ColumnData)report.Columns[i];
					if (cd.Width > 0 && cd.ShowColumn == "Y")
					{
						lvReport.Columns[i].Width = cd.Width;
					}
					else
					{
						lvReport.Columns[i].Width = 0;
					}
				}
				if (d.DateChanged)
					CreateReport();
			}
		}

		public void ChangeSETVariables()
		{
			for (int j = 0; j < report.RequiredVariables.Count; j++)
			{
				RequiredVariable rv = (RequiredVariable)report.RequiredVariables[j];
                string varvalue="";
                // Only "set" variables are recomputed from their SQL. A value replaces an existing
                // key by removal and re-adding; a name not already in Variables is not added.
                if (rv.VariableType == RequiredVariableType.set)
				{
					string sql = report.Process(rv.VarSQL, true);
					varvalue = CWDatabase.GetSingleString(sql);
					if (report.Variables.ContainsKey(rv.VarName))
					{
						report.Variables.Remove(rv.VarName);
						report.Variables.Add(rv.VarName,varvalue);
					}
				}			
			}
		}

		private void printDocument1_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Applied to every page before it is printed.
			e.PageSettings.Landscape = report.Landscape;
		}

		private void ReportForm_Closing(object sender, CancelEventArgs e)
		{
			// Closing is not cancelled; the flag only tells CreateReport's row loop to stop.
			WantToClose=true;
		}

		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			// With no options, the menu is left as it is; otherwise it is rebuilt from the
			// report's options on every popup.
			if (report.RClickOptions.Count == 0) return;
			contextMenu1.MenuItems.Clear();
			for (int j = 0; j < report.RClickOptions.Count; j++)
			{
				RClickOption rco = report.RClickOptions[j];
				MenuItem mi = new MenuItem(rco.Text, new EventHandler(contextMenu1_Click));
				contextMenu1.MenuItems.Add(mi);
			}
		}

		private void contextMenu1_Click(object sender, EventArgs e)
		{
			// Acts on the first selected row only; with no selection nothing happens.
			if (lvReport.SelectedIndices.Count == 0) return;
			ListViewItem lvItem = lvReport.Items[lvReport.SelectedIndices[0]];
			MenuItem mi = (MenuItem)sender;
			for (int j = 0; j < report.RClickOptions.Count; j++)
			{
				RClickOption rco = report.RClickOptions[j];
				// Options are matched by their text, so every option with the clicked text runs.
				if (rco.Text == mi.Text)
				{
					if (rco.OptType == "REPORT")
					{
						ShowNewReport(rco.Command, rco.Variables);
					}
					if (rco.OptType == "EVENT" || rco.OptType == "EVENTREM")
					{
                        if (reportAction != null)
						{
							CWCommandActionEventArgs raea = new CWCommandActionEventArgs();
							raea.Command = rco.Command;
							raea.Parameters = new string[rco.Variables.Length];
							for (int i = 0; i < rco.Variables.Length; i++)
							{
								string variable = rco.Variables[i];
								for (int j2 = 0; j2 < report.Columns.Count; j2++)
								{
									ColumnData cd = (ColumnData)report.Columns[j2];
									// Placeholders take the selected row's cell text as displayed,
									// without the quote doubling that ProcessCols applies.
									variable = variable.Replace("<COL#" + j2.ToString() + ">", lvItem.SubItems[j2].Text);
									variable = variable.Replace("<COL:" + cd.Name + ">", lvItem.SubItems[j2].Text);
								}
								raea.Parameters[i] = variable;
							}
							reportAction(this, raea);
							if (rco.OptType == "EVENTREM")
							{
								// EVENTREM removes the row from the view after the handler runs.
								lvReport.Items.Remove(lvItem);
							}
							if (raea.Refresh)
							{
								CreateReport();
							}
						}
					}
				}
			}
		}

		private void btnSaveReport_Click(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "Microsoft Excel File (*.xls)|*.xls|Comma-separated values (CSV) file (*.csv)|*.csv|Tab-delimited plain text (*.txt)|*.txt";
			sfd.FilterIndex = 0;
			sfd.OverwritePrompt = true;
			sfd.Title = "Select a file to save this report to";
			if (sfd.ShowDialog() == DialogResult.OK)
				SaveReport(sfd.FileName);
		}

		///<summary>Save the report as shown to a file: CSV, tab-delimited text or Excel, by the file's extension</summary>
		public void SaveReport(string SaveFileName)
		{
			{
				// A name without an extension returns at once. The extension is compared in upper
				// case, and any extension other than CSV, XLS or TXT writes nothing.
				int p = SaveFileName.LastIndexOf(".");
				if (p == -1) return;
				string Extension = SaveFileName.Substring(p + 1).ToUpper();
				// One more than the item count, so the bar never reaches its maximum during the
				// row loop.
				pbProgress.Maximum = lvReport.Items.Count + 1;
				pnlProgress.Visible = true;
				Application.DoEvents();
				if (Extension == "CSV")
				{
					//Use CSV export
					System.IO.StreamWriter csvfile = new System.IO.StreamWriter(SaveFileName, false);
					// Only visible columns with a width are written. Names containing a comma are
					// quoted, and each line ends with a trailing comma.
					string Row = "";
					for (int j = 0; j < report.Columns.Count; j++)
					{
						ColumnData cd = (ColumnData)report.Columns[j];
						if (cd.ShowColumn == "Y" && cd.Width > 0)
						{
							if (cd.Name.IndexOf(",") > -1)
							{
								Row += "\"" + cd.Name + "\",";
							}
							else
							{
								Row += cd.Name + ",";
							}
						}
					}
					csvfile.WriteLine(Row);
					for (int i = 0; i < lvReport.Items.Count; i++)
					{
						pbProgress.Value = i + 1;
						Application.DoEvents();
						Row = "";
						ListViewItem lvi = lvReport.Items[i];
						for (int j = 0; j < report.Columns.Count; j++)
						{
							ColumnData cd = (ColumnData)report.Columns[j];
							if (cd.ShowColumn == "Y" && cd.Width > 0)
							{
								// The literal pound sign is removed, not report.CurrencySymbol.
								// Values containing commas are quoted with inner quotes doubled.
								string data = lvi.SubItems[j].Text.Replace("£", "");
								if (data.IndexOf(",") > -1)
								{
									Row += "\"" + data.Replace("\"", "\"\"") + "\",";
								}
								else
								{
									Row += data + ",";
								}
							}
						}
						csvfile.WriteLine(Row);
					}
					csvfile.Flush();
					csvfile.Close();
				}
				if (Extension == "XLS")
				{
					//Use Excel Template
					if (System.IO.File.Exists(SaveFileName))
						System.IO.File.Delete(SaveFileName);
					CWExcelFile ef = new CWExcelFile();
					ef.NewFile(SaveFileName, Microsoft.Office.Interop.Excel.XlFileFormat.xlWK1, false);
					// The number of visible columns sets how far the title and subtitle cells are
					// merged.
					int cols = 0;
					for (int j = 0; j < report.Columns.Count; j++)
					{
						ColumnData cd = (ColumnData)report.Columns[j];
						if (cd.ShowColumn == "Y" && cd.Width > 0)
						{
							cols += 1;
						}
					}

					//Set sectional headings
					ef.SetCell(1, 1, report.Header_text_use1);
					ef.MergeCells(1, 1, 1, cols);
					ef.SetFontStyle(1, 1, true, false, false);
					ef.SetCellAlignment(1, 1, Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter);
					ef.SetFontSize(1, 1, "Arial", 24);
					ef.SetCell(2, 1, report.Header_text_use2);
					ef.MergeCells(2, 1, 1, cols);
					ef.SetFontStyle(2, 1, true, false, false);
					ef.SetCellAlignment(2, 1, Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter);
					ef.SetFontSize(2, 1, "Arial", 16);
					// Sheet rows 1 and 2 hold the title and subtitle, row 4 holds the headings,
					// and data starts at row 5. FIRST columns are 3 wide and others Width/6, so a
					// 120-wide column becomes 20.
					int k = 1;
					for (int j = 0; j < report.Columns.Count; j++)
					{
						ColumnData cd = (ColumnData)report.Columns[j];
						if (cd.ShowColumn == "Y" && cd.Width > 0)
						{
							ef.SetCell(4, k, cd.Name);
							if (cd.FIRSTcolumn)
							{
								ef.SetColumnWidth(k, 3);
							}
							else
							{
								ef.SetColumnWidth(k, cd.Width / 6);
							}
							ef.SetFontStyle(4, k, true, false, false);
							k+=1;
						}
					}
					int row = 5;
					for (int i = 0; i < lvReport.Items.Count; i++)
					{
						pbProgress.Value = i + 1;
						Application.DoEvents();
						ListViewItem lvi = lvReport.Items[i];
						k = 1;
						for (int j = 0; j < report.Columns.Count; j++)
						{
							ColumnData cd = (ColumnData)report.Columns[j];
							if (cd.ShowColumn == "Y" && cd.Width > 0)
							{
								
								// Empty cells are skipped entirely. The number format is chosen
								// only for an exact C, D or N code; anything else is stored as
								// text "@".
								string data = lvi.SubItems[j].Text.Replace("£", "").Trim();
								if (data!="")
								{
									ef.SetCell(row, k, data);
									string Format = "@";
									if (cd.Format == "C") Format = "£ #,##0.00";
									if (cd.Format == "D") Format = "dd-MMM-yyyy";
									if (cd.Format == "N") Format = "#,##0";
									ef.SetNumberFormat(row, k, Format);
									Microsoft.Office.Interop.Excel.XlHAlign haln = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
									if (cd.Alignment == "C") haln = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
									if (cd.Alignment == "R") haln = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
									ef.SetCellAlignment(row, k, haln);
									if (lvi.Font.Bold) ef.SetFontStyle(row, k, true, false, false);
								}
									
								// A non-empty FIRST cell takes a sheet row of its own, and the
								// rest of the item moves to the next row, mirroring the printed
								// layout.
								if (cd.FIRSTcolumn && data!="")
								{
									ef.SetFontStyle(row, k, true, false, false);
									row ++;
								}
								k+=1;
							}
						}
						row+=1;
					}
					ef.SaveFile();
					ef.CloseFile();
				}
				// Tab-delimited text writes every value as shown, with no quoting or symbol
				// removal, and a trailing tab on each line.
				if (Extension == "TXT")
				{
					//Use tab-delimited text
					System.IO.StreamWriter Txtfile = new System.IO.StreamWriter(SaveFileName, false);
					string Row = "";
					for (int j = 0; j < report.Columns.Count; j++)
					{
						ColumnData cd = (ColumnData)report.Columns[j];
						if (cd.ShowColumn == "Y" && cd.Width > 0)
						{
							Row += cd.Name + "\t";
						}
					}
					Txtfile.WriteLine(Row);
					for (int i = 0; i < lvReport.Items.Count; i++)
					{
						pbProgress.Value = i + 1;
						Application.DoEvents();
						Row = "";
						ListViewItem lvi = lvReport.Items[i];
						for (int j = 0; j < report.Columns.Count; j++)
						{
							ColumnData cd = (ColumnData)report.Columns[j];
							if (cd.ShowColumn == "Y" && cd.Width > 0)
							{
								string data = lvi.SubItems[j].Text;
								{
									Row += data + "\t";
								}
							}
						}
						Txtfile.WriteLine(Row);
					}
					Txtfile.Flush();
					Txtfile.Close();
				}
				pnlProgress.Visible = false;
				Application.DoEvents();
			}
		}

		private void ReportForm_Resize(object sender, EventArgs e)
		{
			// Keeps the progress panel centred in the form.
			pnlProgress.Location = new Point((this.Width - pnlProgress.Width) / 2, (this.Height - pnlProgress.Height) / 2);
		}

		private void btnPageSettings_Click(object sender, EventArgs e)
		{
			pageSetupDialog1.ShowDialog();
		}

		private void miRunReport_Click(object sender, EventArgs e)
		{

		}
	}
}
