/*
 * Builds a tabular report in a ListView from a '|'-delimited .rep template. LoadReport stores the
 * caller's name=value variables, and DoLoadReport reads the template's query clauses, headers and
 * records, asking for any variables still missing. CreateReport works out the date range, fills
 * placeholders through Process, runs the assembled SELECT and turns each row into list items
 * through ParseFieldData. Along the way it keeps per-column totals, group subtotals and IGNORE
 * filters. The finished list is the one source for paged printing, export to CSV, tab-separated
 * text or Excel, and drill-down through the DrillDown and reportAction events. lvReport columns
 * and reportSettings.arrCols share indexes throughout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

using CWSystem2;
using GarleLia;

namespace GarleLia
{
	public class CWReportControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Start of the financial year used by the ThisFY and LastFY periods; it defaults to April
		/// 1 of the current year. Those periods step back a year only when this date lies after
		/// today, so a value in an earlier year is used as it stands.
		/// </summary>
		public DateTime SOFY
		{ 
			get
			{
				return fSOFY;
			}
			set
			{ 
				fSOFY = value; 
			}
		}
		private DateTime fSOFY = new DateTime(DateTime.Today.Year,4,1);

		/// <summary>
		/// Queries, headers, dates, columns and variable requests for the loaded template.
		/// DoLoadReport recreates it, and it is shared by reference with the settings dialog, so
		/// edits made there apply directly.
		/// </summary>
		private CWReportSettings reportSettings;

		/// <summary>
		/// Raised by ShowNewReport with the drill-down report name and its expanded variables, for
		/// the subscriber to act on.
		/// </summary>
		public event CWReportDrillDownEventHandler DrillDown;

		private System.Windows.Forms.Timer timer1;

		string ReportName = "";
		/// <summary>
		/// Substitutions as "name=value" strings, where "==" stands for a literal "=" inside a name
		/// or value. DoLoadReport appends answers to template requests, and ChangeSETVariables
		/// rewrites SET entries in place.
		/// </summary>
		string[] Variables;
		string DateRange = "All dates";

		/// <summary>
		/// These three lists are filled from the template: LIST lookup tables for [LIST:...]
		/// fields, right-click OPT entries, and SLINE/ELINE fixed lines drawn before the data and
		/// after the totals.
		/// </summary>
		ArrayList arrLists = new ArrayList();
		ArrayList arrRClickOptions = new ArrayList();
		ArrayList arrDefinedLines = new ArrayList();
		/// <summary>
		/// Displayed texts of the row being built, in column order, replaced for each result row.
		/// Because it is filled column by column, &lt;COL#n&gt; and &lt;COL:Name&gt; tokens in
		/// later columns and in IGNORE conditions see only cells already computed.
		/// </summary>
		ArrayList arrData = new ArrayList();

		/// <summary>
		/// Folder holding the .rep templates. A trailing backslash is added when missing, so
		/// DoLoadReport can append the file name directly. A value shorter than two characters
		/// leaves the folder unchanged.
		/// </summary>
		public string TemplateFolder
		{
			get
			{
				return fTemplateFolder;
			}
			set
			{
				if (value.Length>1)
				{
					if (value.Substring(value.Length-1,1)=="\\")
						fTemplateFolder = value;
					else
						fTemplateFolder = value + "\\";
				}
			}
		}
		string fTemplateFolder = "";

		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.ListView lvReport;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.Button btnPrintPreview;
		private System.Windows.Forms.Button btnReportSettings;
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
		/// Set by the CR:, DR:, AGO: and AHEAD: fields while one column is evaluated, and cleared
		/// before the next column. When it is set, a zero N, C or A value is shown as an empty cell
		/// but is still added to the totals.
		/// </summary>
		private bool BlankZeroAmounts;

		/// <summary>
		/// Fonts for printing: body rows, bold rows and column titles, and the two header lines.
		/// </summary>
		Font printFont = new Font("Arial",9);
		Font titleFont = new Font("Arial",9,FontStyle.Bold);
		Font header1Font = new Font("Arial",12,FontStyle.Bold);
		Font header2Font = new Font("Arial",10,FontStyle.Bold);

		#region report creation
		
		public CWReportControl()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Adds the column to the ListView and its settings to reportSettings.arrCols together, so
		/// both lists give a column the same index. Rows, totals, printing and export all rely on
		/// SubItems[c] matching arrCols[c]. The alignment codes are "C" and "R"; anything else is
		/// left-aligned.
		/// </summary>
		void AddColumn(string Header, int Width, string FieldName, string Format, 
			string Alignment, string Default, string Total)
		{
			HorizontalAlignment a = HorizontalAlignment.Left;
			if (Alignment == "C")
				a = HorizontalAlignment.Center;
			if (Alignment == "R")
				a = HorizontalAlignment.Right;
			lvReport.Columns.Add(Header,Width,a);
			reportSettings.arrCols.Add(new GarleLia.CWReportColumnData(Header,Width,
				FieldName,Format,Alignment,Default,Total));
		}
		/// <summary>
		/// Expands placeholders in template text in three passes, in this order: fixed clause, date
		/// and date-range tokens first, then each &lt;RELDATE:...&gt; token, then every name=value
		/// pair in Variables as a plain text replacement. Variables are applied last, so a
		/// variable's value is inserted as it is and is not itself expanded.
		/// </summary>
		private string Process(string text)
		{
			string ProcessText = text;
			ProcessText = ProcessText.Replace ("<SELECT_CLAUSE>",reportSettings.SELECT_query);
			ProcessText = ProcessText.Replace ("<WHERE_CLAUSE>",reportSettings.WHERE_query);
			ProcessText = ProcessText.Replace ("<GROUP_CLAUSE>",reportSettings.GROUP_query);
			ProcessText = ProcessText.Replace ("<ORDER_CLAUSE>",reportSettings.ORDER_query);
			ProcessText = ProcessText.Replace ("<HAVING_CLAUSE>",reportSettings.HAVING_query);
			ProcessText = ProcessText.Replace("<DATERANGE>",reportSettings.DateRange);
			ProcessText = ProcessText.Replace("<SQL_DATE_WHERE>",reportSettings.DateRangeSQL_WHERE);
			ProcessText = ProcessText.Replace("<SQL_DATE_AND>",reportSettings.DateRangeSQL_AND);
			// SQL date tokens use invariant MM/dd/yyyy between # signs, the same literal form
			// CreateReport uses for its date filter, so the query text does not depend on regional
			// settings. The SHOW tokens use dd-MMM-yyyy in the current culture for display.
			ProcessText = ProcessText.Replace("<SQL_START_DATE>","#" + reportSettings.StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#");
			ProcessText = ProcessText.Replace("<SQL_END_DATE>","#" + reportSettings.EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#");
			ProcessText = ProcessText.Replace("<SHOW_START_DATE>",reportSettings.StartDate.ToString("dd-MMM-yyyy"));
			ProcessText = ProcessText.Replace("<SHOW_END_DATE>",reportSettings.EndDate.ToString("dd-MMM-yyyy"));
			// A one-character sentinel is appended here and removed again once the <RELDATE:...>
			// loop ends.
			ProcessText += "$";
			bool Looking = false;
			// Despite its name, Looking becomes true when no further token can be replaced, which
			// ends the loop.
			while (!Looking)
			{
				int start = ProcessText.IndexOf("<RELDATE:");
				if (start == -1)
				{
					Looking = true;
				}
				else
				{
					int end = ProcessText.IndexOf(">",start);
					if (end == -1)
					{
						Looking = true;
					}
					else
					{
						// The last character before '>' is the unit, and the text between the
						// colon and that unit is the count. So <RELDATE:-3M> gives fval -3 and
						// unit M, and is replaced by the date three months before today in
						// MM/dd/yyyy form. The units are D, W (seven days each), M and Y, in
						// either case; any other unit gives today's date.
						string funit = ProcessText.Substring(end-1,1).ToUpper();
						int fval = CWString.StrToInt(ProcessText.Substring(start+9,end-start-10));
						DateTime td = DateTime.Today;
						if (funit == "D")
							td = td.AddDays((double)fval);
						if (funit == "W")
							td = td.AddDays((double)(7*fval));
						if (funit == "M")
							td = td.AddMonths(fval);
						if (funit == "Y")
							td = DateTime.Today.AddYears(fval);

						// Only the first remaining token is replaced on each pass and the search
						// restarts from the beginning, so several tokens in one text are handled
						// one at a time.
						ProcessText=ProcessText.Substring(0,start) + 
							td.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + ProcessText.Substring(end+1);
					}
				}
			}
			ProcessText = ProcessText.Substring(0,ProcessText.Length-1);
			if (Variables != null)
			{
				for (int ivar=0; ivar < Variables.Length; ivar++)
				{
					string vv = Variables[ivar];
					// Swaps "==" for a marker so the split on '=' separates name from value, then
					// turns the marker back into a single "=". For "<X>=a==b" the name is <X> and
					// the value is a=b. Anything after a second plain '=' is dropped.
					vv = vv.Replace("==","$$$CWEQ$$$");
					string[] bits = vv.Split('=');
					if (bits.Length > 1)
					{
						string varname = bits[0].Replace("$$$CWEQ$$$","=");
						string varval = bits[1].Replace("$$$CWEQ$$$","=");
						// Entries with an empty name, such as those added for BLANK requests, are
						// skipped, because String.Replace rejects an empty search string.
						if (varname != "")
							ProcessText = ProcessText.Replace(varname,varval);
					}
				}
			}
			return ProcessText;
		}
		/// <summary>
		/// Rebuilds the whole list in order: it resets column widths and totals, derives the date
		/// range, refreshes SET variables, writes the headers and SLINE rows, and runs the query.
		/// It then adds one item per accepted row (plus group subtotals from FIRST: fields),
		/// followed by the subtotal and total rows and the ELINE rows. The Application.DoEvents
		/// calls between steps keep the status label painted during a long run.
		/// </summary>
		private void CreateReport()
		{
			lbStatus.Text = "Initialising...";
			Application.DoEvents();

			// Hidden columns get width 0, which is also how printing and export recognise them.
			// Every total and PrevEntry is cleared so a rerun starts from zero and a first
			// nonempty FIRST: value counts as a new group.
			for (int c=0; c < reportSettings.arrCols.Count; c++)
			{
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[c];
				if (cd.ShowColumn == "Y")
					lvReport.Columns[c].Width = cd.Width;
				else
					lvReport.Columns[c].Width = 0;
				cd.TotalDouble = 0;
				cd.TotalInt = 0;
				cd.SubTotalDouble = 0;
				cd.SubTotalInt = 0;
				cd.SumSubTotalDouble = 0;
				cd.SumSubTotalInt = 0;
				cd.PrevEntry = "";
			}
			lvReport.Items.Clear();

			DateTime start_date = DateTime.Today;
			int cur_month = start_date.Month;
			// First month of the calendar quarter that holds today. Month 5 gives (7/3)*3-2 = 4,
			// and month 12 gives (14/3)*3-2 = 10.
			int qtr_month = ((cur_month+2)/3)*3-2;
			switch (reportSettings.Period)
			{
				// The year runs from SOFY, stepped back a year when SOFY is still ahead, to the
				// day before the next start. With SOFY in April and today in February, it runs
				// from April of last year to the end of March this year.
				case CWReportPeriodEnum.ThisFY:
					reportSettings.StartDate = SOFY;
					if (reportSettings.StartDate > DateTime.Today) reportSettings.StartDate = reportSettings.StartDate.AddYears(-1);
					reportSettings.EndDate = reportSettings.StartDate.AddYears(1).AddDays(-1);
					break;
				// One year before ThisFY: SOFY minus a year, minus one more when SOFY lies after
				// today, ending the day before the following start.
				case CWReportPeriodEnum.LastFY:
					reportSettings.StartDate = SOFY.AddYears(-1);
					if (SOFY > DateTime.Today) reportSettings.StartDate = reportSettings.StartDate.AddYears(-1);
					reportSettings.EndDate = reportSettings.StartDate.AddYears(1).AddDays(-1);
					break;
				case CWReportPeriodEnum.ThisQtr:
					reportSettings.StartDate = new DateTime(DateTime.Today.Year,qtr_month,1,0,0,0,0);
					reportSettings.EndDate = reportSettings.StartDate.AddMonths(3).AddDays(-1);
					break;
				// LastQtr and LastMonth step back from the first day of the current period, so in
				// January they start in October or December of the previous year.
				case CWReportPeriodEnum.LastQtr:
					reportSettings.StartDate = new DateTime(DateTime.Today.Year,qtr_month,1,0,0,0,0);
					reportSettings.StartDate = reportSettings.StartDate.AddMonths(-3);
					reportSettings.EndDate = reportSettings.StartDate.AddMonths(3).AddDays(-1);
					break;
				case CWReportPeriodEnum.ThisMonth:
					reportSettings.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month,1,0,0,0,0);
					reportSettings.EndDate = reportSettings.StartDate.AddMonths(1).AddDays(-1);
					break;
				case CWReportPeriodEnum.LastMonth:
					reportSettings.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month,1,0,0,0,0);
					reportSettings.StartDate = reportSettings.StartDate.AddMonths(-1);
					reportSettings.EndDate = reportSettings.StartDate.AddMonths(1).AddDays(-1);
					break;
				// All leaves both dates unassigned, so no date filter is built below. Custom has
				// no case and keeps the dates already stored, which come from the
				// <STARTDATE>/<ENDDATE> variables or the settings dialog.
				case CWReportPeriodEnum.All:
					reportSettings.StartDate = CWSystem2.CWDateTime.UnassignedDate;
					reportSettings.EndDate = CWSystem2.CWDateTime.UnassignedDate;
					break;
				}
			
			// Builds the display text and the SQL date filter from whichever dates are set. With
			// DateField D and both dates set, the filter reads "D >= #start# AND D <= #end#". With
			// only a start date, the filter has just the first half and the text ends " onwards.".
			DateRange = "All dates";
			string DateRangeSQL = "";
			if (reportSettings.StartDate != CWSystem2.CWDateTime.UnassignedDate)
			{
				DateRangeSQL = reportSettings.DateField + " >= #" + reportSettings.StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
				if (reportSettings.EndDate == CWSystem2.CWDateTime.UnassignedDate)
					DateRange = reportSettings.StartDate.ToString("dd-MMM-yyyy") + " onwards.";
				else
					DateRange = reportSettings.StartDate.ToString("dd-MMM-yyyy") + 
						" to " + reportSettings.EndDate.ToString("dd-MMM-yyyy");
			}
			else if (reportSettings.EndDate != CWSystem2.CWDateTime.UnassignedDate)
				DateRange = "Up to " + reportSettings.EndDate.ToString("dd-MMM-yyyy");
			if (reportSettings.EndDate != CWSystem2.CWDateTime.UnassignedDate)
			{
				if (DateRangeSQL != "")
					DateRangeSQL += " AND ";
				DateRangeSQL = DateRangeSQL + reportSettings.DateField + " <= #" + 
					reportSettings.EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
			}
			// A template without a date field gets no filter even when dates are set; the display
			// text is still kept.
			if (reportSettings.DateField == "")
				DateRangeSQL = "";
			reportSettings.DateRange = DateRange;
			// These are stored with a leading AND or WHERE for the <SQL_DATE_AND> and
			// <SQL_DATE_WHERE> tokens, or as empty text when there is no filter, so templates can
			// place them without checking.
			reportSettings.DateRangeSQL_AND = (DateRangeSQL == "") ? "" : " AND " + DateRangeSQL;
			reportSettings.DateRangeSQL_WHERE = (DateRangeSQL == "") ? "" : " WHERE " + DateRangeSQL;
			// From here on, an open-ended range runs to DateTime.MaxValue, which the
			// <SQL_END_DATE> and <SHOW_END_DATE> tokens then show. The SQL filter above was built
			// before this change and has no upper bound.
			if (reportSettings.EndDate == CWSystem2.CWDateTime.UnassignedDate)
				reportSettings.EndDate = DateTime.MaxValue;
			// SET variables are re-read here, after the date fields are ready, so their queries
			// can use the date tokens. CompareVars copies the result for the IGNORE conditions.
			ChangeSETVariables();
			ArrayList CompareVars = new ArrayList();
			for (int i=0; i < Variables.Length; i++)
			{
				CompareVars.Add(Variables[i]);
			}

			// Headers are expanded on each run because they may contain date and variable tokens.
			// The expanded copies are what printing and export use.
			reportSettings.Header_text_use1 = Process(reportSettings.Header_text_1);
			reportSettings.Header_text_use2 = Process(reportSettings.Header_text_2);

			lbTitle.Text = reportSettings.Header_text_use1;
			lbSubTitle.Text = reportSettings.Header_text_use2;

			ListViewItem thisItem = null;
			// Each field of a before-report line is expanded with no column data, so <COL> tokens
			// stay as written, and is then passed to CWString.ParseText. The row is made bold,
			// which printing and Excel export use to pick a bold font.
			for (int i=0; i < arrDefinedLines.Count; i++)
			{
				CWReportDefinedLine drawLine = (CWReportDefinedLine)arrDefinedLines[i];
				if (drawLine.BeforeReport && drawLine.arrColData.Count>0)
				{
					for (int j=0; j < drawLine.arrColData.Count; j++)
					{
						CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[j];

						if (j == 0)
							thisItem = new ListViewItem(CWString.ParseText(ProcessText((string)drawLine.arrColData[0],null)));
						else
							thisItem.SubItems.Add(
								CWString.ParseText(ProcessText((string)drawLine.arrColData[j],null)));
					}
					thisItem.Font = new Font(thisItem.Font,FontStyle.Bold);
					this.lvReport.Items.Add(thisItem);
				}
			}

			// Assembles the SELECT from the stored clauses, each expanded again by Process. A
			// positive LimitResults adds TOP n. The date filter joins an existing WHERE with AND
			// or forms the WHERE on its own, separate from any date tokens the clauses use.
			string SQL = "";
			if (reportSettings.LimitResults > 0)
				SQL = "SELECT TOP " + reportSettings.LimitResults.ToString() + " " + Process(reportSettings.SELECT_query);
			else
				SQL = "SELECT " + Process(reportSettings.SELECT_query);

			if (reportSettings.WHERE_query != "")
			{
				SQL = SQL + " WHERE " + Process(reportSettings.WHERE_query);
				if (DateRangeSQL != "")
					SQL = SQL + " AND " + DateRangeSQL;
			}
			else if (DateRangeSQL != "")
			{
				SQL = SQL + " WHERE " + DateRangeSQL;
			}
			if (reportSettings.GROUP_query!="")
				SQL = SQL + " GROUP BY " + Process(reportSettings.GROUP_query);
			if (reportSettings.HAVING_query!="")
				SQL = SQL + " HAVING " + Process(reportSettings.HAVING_query);
			if (reportSettings.ORDER_query!="")
				SQL = SQL + " ORDER BY " + Process(reportSettings.ORDER_query);

			lbStatus.Text = "Running query on database...";
			Application.DoEvents();
			// When the TestReport registry value is Y, the final query and all variables are shown
			// before the query runs.
			if (CWSystem2.CWRegistry.GetRegValue("TestReport")=="Y")
			{
				string vars = "Report file: " + this.ReportName + "\n\nSQL query: " + SQL + "\n\nVariables:\n";
				for (int iVar = 0; iVar < Variables.Length; iVar++)
				{
					vars += "   " + Variables[iVar] + "\n";
				}
				MessageBox.Show(vars,"Test Report Script");
			}
			// Database errors are shown only while this query runs. A null data set ends the run
			// with no rows added and the status still showing the query message.
			CWSystem2.CWDatabase.ShowErrors = true;
			DataSet ds = CWSystem2.CWDatabase.GetDataSet(SQL);
			CWSystem2.CWDatabase.ShowErrors = false;

			if (ds == null)
				return;

			// Holds the PrevEntry of every column as it stood before this row, so a row rejected
			// by an IGNORE condition can restore the FIRST: group state.
			System.Collections.ArrayList arrLast = new System.Collections.ArrayList();
			for (int iRow=0; iRow < ds.Tables[0].Rows.Count; iRow++)
			{
				int irownum = iRow + 1;
				lbStatus.Text = "Formatting results - " + irownum.ToString() + " of " + ds.Tables[0].Rows.Count;
				Application.DoEvents();
				arrLast.Clear();
				// WantToClose stops the run between rows.
				if (WantToClose) return;
				// Rows past LimitResults end the loop by moving iRow to the row count.
				if (iRow >= reportSettings.LimitResults && reportSettings.LimitResults>0)
				{
					iRow = ds.Tables[0].Rows.Count;
				}
				else
				{
					DataRow row = ds.Tables[0].Rows[iRow];
					arrData = new ArrayList();
					int[] rowInt = new int[reportSettings.arrCols.Count];
					double[] rowDouble = new double[reportSettings.arrCols.Count];
					for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
					{
						// Reset for each column, so only the field just evaluated decides whether
						// its zero is blanked.
						BlankZeroAmounts = false;
						CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
						string entry = "";
						arrLast.Add(cd.PrevEntry);
						// Columns are evaluated left to right and each displayed text is appended
						// to arrData. A field can therefore use the displayed values and running
						// totals of the columns to its left, including this row's.
						entry = ParseFieldData(cd.Field,cd,arrData,row);
						string totentry = entry;

						// Format N parses the text as an integer and adds it to the total and
						// subtotal. C parses a currency amount with £ signs removed and shows it
						// in the current culture's currency format. rowInt and rowDouble keep the
						// amounts so a rejected row can be subtracted again.
						if (cd.Format == "N")
						{
							int ientry = CWString.StrToInt(entry);
							totentry = ientry.ToString();
							if (BlankZeroAmounts && ientry==0)
								totentry = "";
							cd.TotalInt += ientry;
							cd.SubTotalInt += ientry;
							rowInt[colnum] = ientry;
						}
						if (cd.Format == "C")
						{
							double fentry = CWString.StrToDouble(entry.Replace("£",""));
							totentry = String.Format("{0:C}", fentry);
							if (BlankZeroAmounts && fentry==0)
								totentry = "";
							cd.TotalDouble += fentry;
							cd.SubTotalDouble += fentry;
							rowDouble[colnum] = fentry;
						}
						// In accounting format, -12.5 shows as the currency text of 12.5 in
						// brackets, and positives end in a space where negatives end in ')'. The
						// totals take the signed amount.
						if (cd.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							double fentry = CWString.StrToDouble(entry.Replace("£",""));
							if (fentry < 0)
								totentry = "(" + String.Format("{0:C}", -fentry) + ")";
							else
								totentry = String.Format("{0:C}", fentry) + " ";
							if (BlankZeroAmounts && fentry==0)
								totentry = "";
							cd.TotalDouble += fentry;
							cd.SubTotalDouble += fentry;
							rowDouble[colnum] = fentry;
						}
						// Dates show as dd-MMM-yyyy; text that parses to UnassignedDate shows as
						// empty.
						if (cd.Format == "D")
						{
							DateTime dentry = CWString.StrToDate(entry);
							if (dentry == CWSystem2.CWDateTime.UnassignedDate)
								totentry = "";
							else
								totentry = dentry.ToString("dd-MMM-yyyy");
						}

						// H hides the cell text, but the amount above is already in the totals and
						// the total rows still show it.
						if (cd.TotalFlag == "H")
							totentry = "";
						if (colnum == 0)
							thisItem = new ListViewItem(totentry);
						else
							thisItem.SubItems.Add(totentry);
						// arrData holds the displayed text, so after formatting a C column holds
						// currency text rather than the raw field value.
						arrData.Add(totentry);

					}
					bool addRow = true;
					// Each IGNORE condition has this row's displayed column values substituted and
					// is then checked against the data row and the variables. Any condition that
					// holds drops the row.
					for (int ic = 0; ic < reportSettings.arrConditions.Count; ic++)
					{
						CWReportIgnoreCondition ic_this = (CWReportIgnoreCondition)reportSettings.arrConditions[ic];
						string newCond = ProcessCols(ic_this.Condition,arrData);
						if (CWString.ParseConditional(newCond,null,row,CompareVars))
							addRow = false;
					}
					if (addRow)
					{
						if (thisItem!=null)
							this.lvReport.Items.Add(thisItem);
					}
					else
					{
						// Restore previous derived column values
						for (int iCol=0;iCol<reportSettings.arrCols.Count;iCol++)
						{
							// Undoes the dropped row's effect: FIRST: group values go back to
							// arrLast, and the row's amounts are taken out of the totals and
							// subtotals.
							CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[iCol];
							cd.PrevEntry = (string)arrLast[iCol];
							cd.TotalInt -= rowInt[iCol];
							cd.SubTotalInt -= rowInt[iCol];
							cd.TotalDouble -= rowDouble[iCol];
							cd.SubTotalDouble -= rowDouble[iCol];
						}
					}
					Application.DoEvents();
				}
			}

			// Closing rows are added only when the list holds at least one item. The first is a
			// subtotal row for the last group: L columns say SubTotal, and Y and H columns show
			// their subtotal. P and S columns copy the last item's cell, and S also adds it into
			// its sum of subtotals.
			if (lvReport.Items.Count>0)
			{
				bool allproc = false;
				for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
					string totentry = "";
					if (cd.TotalFlag == "L")
					{
						totentry = "SubTotal";
					}
					if (cd.TotalFlag == "Y" || cd.TotalFlag == "H")
					{
						allproc = true;
						if (cd.Format == "N")
							totentry = cd.SubTotalInt.ToString();
						if (cd.Format == "C")
							totentry = String.Format("{0:C}", cd.SubTotalDouble);
						if (cd.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (cd.SubTotalDouble < 0)
								totentry = "(" + String.Format("{0:C}", -cd.SubTotalDouble) + ")";
							else
								totentry = String.Format("{0:C}", cd.SubTotalDouble) + " ";
						}
					}
					if (cd.TotalFlag == "P" || cd.TotalFlag == "S")
					{
						// Reads the last item's cell text and parses it back: the £ sign is
						// stripped and a bracketed A value counts as negative, so "(£5.00)"
						// subtracts 5.
						totentry = lvReport.Items[lvReport.Items.Count-1].SubItems[colnum].Text;
						if (cd.Format == "C")
							cd.SumSubTotalDouble += CWString.StrToDouble(totentry.Replace("£",""));
						if (cd.Format == "A")
							if (totentry.IndexOf("(")>-1)
							{
								cd.SumSubTotalDouble -= CWString.StrToDouble(totentry.Replace("£","").Replace("(","").Replace(")",""));
							}
							else
							{
								cd.SumSubTotalDouble += CWString.StrToDouble(totentry.Replace("£",""));
							}
						if (cd.Format == "N")
							cd.SumSubTotalInt += CWString.StrToInt(totentry);
					}
					if (colnum == 0)
						thisItem = new ListViewItem(totentry);
					else
						thisItem.SubItems.Add(totentry);
					thisItem.Font = new Font(thisItem.Font,FontStyle.Bold);
				}
				// The subtotal row and a blank spacer row are added only if some column is Y or H.
				if (allproc)
				{
					lvReport.Items.Add(thisItem);
					thisItem = new ListViewItem("");
					for (int colnum = 1; colnum < reportSettings.arrCols.Count; colnum++)
						thisItem.SubItems.Add("");
					lvReport.Items.Add(thisItem);
				}
				// Grand total row: L columns say TOTAL, Y, T and H columns show the full total,
				// and S columns the sum of all group subtotals. P columns copy the item above the
				// spacer, which is the subtotal row when one was added. The row is added only if
				// some column is Y, T, H or S.
				bool didTotal = false;
				for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
					string totentry = "";
					if (cd.TotalFlag == "L")
					{
						totentry = "TOTAL";
					}
					if (cd.TotalFlag == "Y" || cd.TotalFlag == "T" || cd.TotalFlag == "H")
					{
						didTotal = true;
						if (cd.Format == "N")
							totentry = cd.TotalInt.ToString();
						if (cd.Format == "C")
							totentry = String.Format("{0:C}", cd.TotalDouble);
						if (cd.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (cd.TotalDouble < 0)
								totentry = "(" + String.Format("{0:C}", -cd.TotalDouble) + ")";
							else
								totentry = String.Format("{0:C}", cd.TotalDouble) + " ";
						}
					}
					if (cd.TotalFlag == "P")
					{
						totentry = lvReport.Items[lvReport.Items.Count - (allproc ? 2 : 1)].SubItems[colnum].Text;
					}
					if (cd.TotalFlag == "S")
					{
						didTotal = true;
						if (cd.Format == "N")
							totentry = cd.SumSubTotalInt.ToString();
						if (cd.Format == "C")
							totentry = String.Format("{0:C}", cd.SumSubTotalDouble);
						if (cd.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (cd.SumSubTotalDouble < 0)
								totentry = "(" + String.Format("{0:C}", -cd.SumSubTotalDouble) + ")";
							else
								totentry = String.Format("{0:C}", cd.SumSubTotalDouble) + " ";
						}
					}
					if (colnum == 0)
						thisItem = new ListViewItem(totentry);
					else
						thisItem.SubItems.Add(totentry);
					thisItem.Font = new Font(thisItem.Font,FontStyle.Bold);
				}
				if (didTotal)
					lvReport.Items.Add(thisItem);
			}
			// After-report fixed lines, built the same way as the before-report lines.
			for (int i=0; i < arrDefinedLines.Count; i++)
			{
				CWReportDefinedLine drawLine = (CWReportDefinedLine)arrDefinedLines[i];
				if (!drawLine.BeforeReport && drawLine.arrColData.Count>0)
				{
					for (int j=0; j < drawLine.arrColData.Count; j++)
					{
						if (j == 0)
							thisItem = new ListViewItem(
								CWString.ParseText(ProcessText((string)drawLine.arrColData[0],null)));
						else
							thisItem.SubItems.Add(
								CWString.ParseText(ProcessText((string)drawLine.arrColData[j],null)));
					}
					thisItem.Font = new Font(thisItem.Font,FontStyle.Bold);
					this.lvReport.Items.Add(thisItem);
				}
			}
			this.Refresh();
			// Points the preview dialog at the print document again after each build.
			printPreviewDialog1.Document = printDocument1;
			lbStatus.Text = "Report complete - " + ds.Tables[0].Rows.Count + " rows retrieved.";
			Application.DoEvents();
		}
		/// <summary>
		/// Turns one column's field definition into its text for the current row. A field in square
		/// brackets is a command, whose body may itself be a field that is evaluated recursively.
		/// Other text containing '&lt;' is expanded as template text with column tokens, and
		/// anything else is read as a column of the data row. Unrecognised commands give
		/// "#Unknown#".
		/// </summary>
		private string ParseFieldData(string FieldData, CWReportColumnData cd, 
			ArrayList arrData, DataRow row)
		{
			string entry = "";
			if (FieldData.Substring(0,1) == "[")
			{
				// Drops the first and last characters, so "[ROWINDEX]" gives the command ROWINDEX.
				string cmd = FieldData.Substring(1,FieldData.Length-2);
				int start;
				if (CWString.StringStarts(cmd,"ROWINDEX"))
				{
					// ROWINDEX gives the number of items already in the list, including fixed
					// lines and subtotal rows, plus one.
					start = this.lvReport.Items.Count+1;
					return start.ToString();
				}
				if (CWString.StringStarts(cmd,"TEXT:"))
				{
					return ProcessText(cmd.Substring(5),arrData);
				}
				// TEXTOPT: alternatives are separated by '@'. Each is expanded in turn and the
				// first that expands to nonempty text is used; if all are empty the result is
				// empty.
				if (CWString.StringStarts(cmd,"TEXTOPT:"))
				{
					// ProcessText until something returned
					entry = cmd.Substring(8);
					string[] options = entry.Split('@');
					for (int o=0; o < options.Length; o++)
					{
						entry = ProcessText(options[o],arrData);
						if (entry != "")
							o = options.Length;
					}
					return entry;
				}
				// CR: and DR: split a signed amount built from column tokens into two columns: -40
				// gives CR 0 and DR 40, and 25 gives CR 25 and DR 0. Both set BlankZeroAmounts, so
				// the zero side shows empty in numeric formats.
				if (CWString.StringStarts(cmd,"CR:"))
				{
					string tent = ProcessCols(cmd.Substring(3),arrData);
					double fentry = CWString.StrToDouble(tent.Replace("£",""));
					if (fentry >= 0)
						entry = fentry.ToString();
					else
						entry = "0";
					BlankZeroAmounts = true;
					return entry;
				}
				if (CWString.StringStarts(cmd,"DR:"))
				{
					string tent = ProcessCols(cmd.Substring(3),arrData);
					double fentry = CWString.StrToDouble(tent.Replace("£",""));
					if (fentry < 0)
					{
						fentry = -fentry;
						entry = fentry.ToString();
					}
					else
						entry = "0";
					BlankZeroAmounts = true;
					return entry;
				}
				// AGO: gives the whole days from the date to today, 0 for today. A future date
				// gives empty text with zeros blanked. AHEAD: below is the mirror image for dates
				// from today onwards.
				if (CWString.StringStarts(cmd,"AGO:"))
				{
					string tent = ProcessCols(cmd.Substring(4),arrData);
					DateTime date_earlier = CWString.StrToDate(tent);
					if (date_earlier.Date <= DateTime.Today)
					{
						TimeSpan ts = DateTime.Today - date_earlier.Date;
						int days_ago = ts.Days;
						return days_ago.ToString();
					}
					else
					{
						BlankZeroAmounts = true;
						return "";
					}
				}
				if (CWString.StringStarts(cmd,"AHEAD:"))
				{
					string tent = ProcessCols(cmd.Substring(6),arrData);
					DateTime date_later = CWString.StrToDate(tent);
					if (date_later.Date >= DateTime.Today)
					{
						TimeSpan ts = date_later.Date - DateTime.Today;
						int days_ahead = ts.Days;
						return days_ahead.ToString();
					}
					else
					{
						BlankZeroAmounts = true;
						return "";
					}
				}
				// SQL: runs a single-value query after expanding placeholders and the cells to its
				// left, whose single quotes ProcessCols doubles. The query's result becomes the
				// cell text.
				if (CWString.StringStarts(cmd,"SQL:"))
				{
					string subsql = cmd.Substring(4);
					subsql = ProcessText(subsql,arrData);
					CWSystem2.CWDatabase.ShowErrors = true;
					string qval = CWSystem2.CWDatabase.GetSingleString(subsql);
					CWSystem2.CWDatabase.ShowErrors = false;
					return qval;
				}
				// BAL: shows the running total of the column named by <COL#n> or <COL:Name>; for a
				// column to the left, this already includes the current row. A C target gives the
				// plain number so it can be parsed again, an A target gives bracketed currency
				// text, and a bad reference gives "#Error#".
				if (CWString.StringStarts(cmd,"BAL:"))
				{
					int colnum = GetColNum(cmd.Substring(4));
					if (colnum == -1)
						entry = "#Error#";
					else
					{
						CWReportColumnData coldata = (CWReportColumnData)reportSettings.arrCols[colnum];
						if (coldata.Format == "C")
							entry = coldata.TotalDouble.ToString();
						if (coldata.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (coldata.TotalDouble < 0)
								entry = "(" + String.Format("{0:C}", -coldata.TotalDouble) + ")";
							else
								entry = String.Format("{0:C}", coldata.TotalDouble) + " ";
						}
						if (coldata.Format == "N")
							entry = coldata.TotalInt.ToString();
					}
					return entry;
				}
				// Works like BAL: with the sign of the total reversed. SUBBAL: and NEGSUBBAL:
				// below use the subtotal of the current FIRST: group instead.
				if (CWString.StringStarts(cmd,"NEGBAL:"))
				{
					int colnum = GetColNum(cmd.Substring(7));
					if (colnum == -1)
						entry = "#Error#";
					else
					{
						CWReportColumnData coldata = (CWReportColumnData)reportSettings.arrCols[colnum];
						double dbl_val = -coldata.TotalDouble;
						int int_val = -coldata.TotalInt;
						if (coldata.Format == "C")
							entry = dbl_val.ToString();
						if (coldata.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (dbl_val < 0)
								entry = "(" + String.Format("{0:C}", -dbl_val) + ")";
							else
								entry = String.Format("{0:C}", dbl_val) + " ";
						}
						if (coldata.Format == "N")
							entry = int_val.ToString();
					}
					return entry;
				}
				if (CWString.StringStarts(cmd,"SUBBAL:"))
				{
					int colnum = GetColNum(cmd.Substring(7));
					if (colnum == -1)
						entry = "#Error#";
					else
					{
						CWReportColumnData coldata = (CWReportColumnData)reportSettings.arrCols[colnum];
						if (coldata.Format == "C")
							entry = coldata.SubTotalDouble.ToString();
						if (coldata.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (coldata.SubTotalDouble < 0)
								entry = "(" + String.Format("{0:C}", -coldata.SubTotalDouble) + ")";
							else
								entry = String.Format("{0:C}", coldata.SubTotalDouble) + " ";
						}
						if (coldata.Format == "N")
							entry = coldata.SubTotalInt.ToString();
					}
					return entry;
				}
				if (CWString.StringStarts(cmd,"NEGSUBBAL:"))
				{
					int colnum = GetColNum(cmd.Substring(10));
					if (colnum == -1)
						entry = "#Error#";
					else
					{
						CWReportColumnData coldata = (CWReportColumnData)reportSettings.arrCols[colnum];
						double dbl_val = -coldata.SubTotalDouble;
						int int_val = -coldata.SubTotalInt;
						if (coldata.Format == "C")
							entry = dbl_val.ToString();
						if (coldata.Format == "A")
						{
							// Accounting numbers have negatives in brackets
							if (dbl_val < 0)
								entry = "(" + String.Format("{0:C}", -dbl_val) + ")";
							else
								entry = String.Format("{0:C}", dbl_val) + " ";
						}
						if (coldata.Format == "N")
							entry = int_val.ToString();
					}
					return entry;
				}
				// FIRST: marks a grouping column. When the inner value differs from the previous
				// row's, a subtotal row and a blank spacer row are added for the group just ended
				// (unless the list is empty), every column's subtotal is cleared, and the new
				// value is shown. While the value stays the same the cell is empty, so each group
				// value appears once.
				if (CWString.StringStarts(cmd,"FIRST:"))
				{
					string rest_of_cmd = cmd.Substring(6);
					string try_result = ParseFieldData(rest_of_cmd,cd,arrData,row);
					// FIRSTcolumn makes printing and Excel export put a nonempty value of this
					// column on a line of its own across the page.
					cd.FIRSTcolumn = true;
					if (try_result != cd.PrevEntry)
					{
						if (lvReport.Items.Count>0)
						{
							ListViewItem thisItem = null;
							bool allproc = false;
							for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
							{
								CWReportColumnData cd2 = (CWReportColumnData)reportSettings.arrCols[colnum];
								string totentry = "";
								if (cd2.TotalFlag == "L")
								{
									totentry = "SubTotal";
								}
								if (cd2.TotalFlag == "Y" || cd2.TotalFlag == "H")
								{
									allproc = true;
									if (cd2.Format == "N")
										totentry = cd2.SubTotalInt.ToString();
									if (cd2.Format == "C")
										totentry = String.Format("{0:C}", cd2.SubTotalDouble);
									if (cd2.Format == "A")
									{
										// Accounting numbers have negatives in brackets
										if (cd2.SubTotalDouble < 0)
											totentry = "(" + String.Format("{0:C}", -cd2.SubTotalDouble) + ")";
										else
											totentry = String.Format("{0:C}", cd2.SubTotalDouble) + " ";
									}
								}
								// Unlike the closing subtotal row, P and S columns here also cause
								// the rows to be added.
								if (cd2.TotalFlag == "P" || cd2.TotalFlag == "S")
								{
									allproc = true;
									totentry = lvReport.Items[lvReport.Items.Count-1].SubItems[colnum].Text;
									if (cd2.Format == "C")
										cd2.SumSubTotalDouble += CWString.StrToDouble(totentry.Replace("£",""));
									if (cd2.Format == "A")
										if (totentry.IndexOf("(")>-1)
										{
											cd2.SumSubTotalDouble -= CWString.StrToDouble(totentry.Replace("£","").Replace("(","").Replace(")",""));
										}
										else
										{
											cd2.SumSubTotalDouble += CWString.StrToDouble(totentry.Replace("£",""));
										}
									if (cd2.Format == "N")
										cd2.SumSubTotalInt += CWString.StrToInt(totentry);
								}
								if (colnum == 0)
									thisItem = new ListViewItem(totentry);
								else
									thisItem.SubItems.Add(totentry);
								thisItem.Font = new Font(thisItem.Font,FontStyle.Bold);
								// Each column's subtotal is cleared as this row is built, so the
								// next group starts from zero.
								cd2.SubTotalDouble = 0;
								cd2.SubTotalInt = 0;
							}
							if (allproc)
							{
								lvReport.Items.Add(thisItem);
								thisItem = new ListViewItem("");
								for (int colnum = 1; colnum < reportSettings.arrCols.Count; colnum++)
									thisItem.SubItems.Add("");
								lvReport.Items.Add(thisItem);
							}
						}
						// The new group value is remembered for the next row's comparison.
						cd.PrevEntry = try_result;
						return try_result;
					}
					else
						return "";
				}
				// LIST:name:field evaluates the field, then looks its value up in the template's
				// LIST table of that name. A missing entry gives empty text, a missing table gives
				// "#No Such List#", and no name before the colon gives "#ERROR#".
				if (CWString.StringStarts(cmd,"LIST:"))
				{
					string rest_of_cmd = cmd.Substring(5);
					int colon_index = rest_of_cmd.IndexOf(":");
					if (colon_index < 1)
						return "#ERROR#";
					string list_name = rest_of_cmd.Substring(0,colon_index);
					string colname = rest_of_cmd.Substring(colon_index+1);
					string list_val = ParseFieldData(colname,cd,arrData,row);
					return FindListValue(list_name,list_val);
				}
				// EVAL: evaluates the inner field, reads the result as a number with
				// CWString.ParseNumber and rounds it with CWNumeric.RoundOff.
				if (CWString.StringStarts(cmd,"EVAL:"))
				{
					return CWNumeric.RoundOff(
						CWString.ParseNumber(ParseFieldData(cmd.Substring(5),cd,arrData,row))).ToString();
				}
			}
			else
			{ 
				// Text containing '<' is template text, in which placeholders, variables and the
				// columns to the left are expanded. Plain text is a column name of the data row.
				if (FieldData.IndexOf("<") > -1)
					return ProcessText(FieldData,arrData);
				else
					return CWSystem2.CWDatabase.GetString(row,FieldData);
			}
			return "#Unknown#";
		}		
		/// <summary>
		/// Searches the tables in load order. The first table with the given name decides the
		/// result, and within it the first matching entry.
		/// </summary>
		string FindListValue (string ListName, string ListDataName)
		{
			for (int lnum=0; lnum<arrLists.Count; lnum++)
			{
				CWReportListData lnd = 	(CWReportListData)arrLists[lnum];
				if (lnd.ListName == ListName)
				{
					for (int lvnum=0; lvnum<lnd.arrValues.Count; lvnum++)
					{
						CWReportListValueData lvd = (CWReportListValueData)lnd.arrValues[lvnum];
						if (lvd.LVName == ListDataName)
							return lvd.LVValue;
					}
					return "";
				}
			}
			return "#No Such List#";
		}
		/// <summary>
		/// Process fills placeholders and variables, and column tokens follow when column data is
		/// given. Then doubled spaces, ",," and ", ," are collapsed repeatedly until none remain,
		/// so "Smith, , London" becomes "Smith, London" when a field expands to nothing. Empty
		/// input returns empty at once.
		/// </summary>
		private string ProcessText(string text, ArrayList arrColumnData)
		{
			if (text == "")
				return "";
			string ProcessText = text;

			ProcessText = Process(ProcessText);

			if (arrColumnData!=null)
				ProcessText = ProcessCols(ProcessText,arrColumnData);

			bool foundDoubleSpace = true;
			while (foundDoubleSpace)
			{
				foundDoubleSpace = false;
				if (ProcessText.IndexOf("  ")>-1)
				{
					ProcessText = ProcessText.Replace("  "," ");
					foundDoubleSpace = true;
				}
				if (ProcessText.IndexOf(",,")>-1)
				{
					ProcessText = ProcessText.Replace(",,",",");
					foundDoubleSpace = true;
				}
				if (ProcessText.IndexOf(", ,")>-1)
				{
					ProcessText = ProcessText.Replace(", ,",",");
					foundDoubleSpace = true;
				}
			}
			return ProcessText.Trim();
		}
		/// <summary>
		/// Replaces &lt;COL#n&gt; and &lt;COL:Name&gt; with the displayed cell texts, doubling
		/// single quotes so a value can sit inside an SQL string literal. Only columns present in
		/// arrDataCols are replaced, so while a row is being built, tokens for the current column
		/// and those to its right stay as written.
		/// </summary>
		private string ProcessCols(string inputtext, ArrayList arrDataCols)
		{
			if (inputtext == "")
				return "";
			string ProcessCols = inputtext;
			int maxnum = arrDataCols.Count;
			for (int c=0; c<maxnum; c++)
			{
				string repVal = (string)arrDataCols[c];
				repVal = repVal.Replace("'","''");
				ProcessCols = ProcessCols.Replace("<COL#" + c.ToString() + ">",repVal);
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[c];
				ProcessCols = ProcessCols.Replace("<COL:" + cd.Name + ">",repVal);
			}
			return ProcessCols;
		}
		/// <summary>
		/// Turns a column reference into its index: &lt;COL#3&gt; or &lt;COL:Name&gt; is rewritten
		/// as C followed by the index, and then the digits are read. Text that does not then start
		/// with C gives -1, as does empty input.
		/// </summary>
		private int GetColNum(string inputtext)
		{
			if (inputtext == "")
				return -1;
			string findname = inputtext;
			int maxnum = reportSettings.arrCols.Count;
			for (int c=0; c<maxnum; c++)
			{
				findname = findname.Replace("<COL#" + c.ToString() + ">","C" + c.ToString());
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[c];
				findname = findname.Replace("<COL:" + cd.Name + ">","C" + c.ToString());
			}
			if (findname.Substring(0,1)=="C")
				return CWSystem2.CWString.StrToInt(findname.Substring(1));
			else
				return -1;
		}
		#endregion

		#region ReportForm methods
		/// <summary>
		/// Entry point: stores the template name and the caller's variables, then loads and runs
		/// the report.
		/// </summary>
		public void LoadReport(string ReportName, string[] Variables)
		{
			this.ReportName = ReportName;
			this.Variables = Variables;
			DoLoadReport();
		}
		/// <summary>
		/// Reads the template from TemplateFolder plus the name plus ".rep", resolves the requested
		/// variables, sets the period and runs CreateReport. Any exception is shown in a message
		/// box and returns false; the reader is closed in every case.
		/// </summary>
		private bool DoLoadReport()
		{
			reportSettings = new CWReportSettings();
			StreamReader streamReader = null;
			try
			{
				string fileName = fTemplateFolder + ReportName + ".rep";				
				streamReader = new StreamReader(fileName);
				if (streamReader == null)
				{
					// FILE NOT FOUND
					MessageBox.Show("The template file '" + fileName + "' was not found",
						"FILE NOT FOUND",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return false;
				}

				
				// The first three lines are skipped. The next twelve come in a fixed order: the
				// SELECT, WHERE, GROUP BY, ORDER BY and HAVING clauses, click-through report,
				// click-through variables, two header lines, date field name and default period.
				streamReader.ReadLine();
				streamReader.ReadLine();
				streamReader.ReadLine();
				// The clauses are expanded now with the caller's variables, and again in
				// CreateReport after the requested variables are added.
				reportSettings.SELECT_query = Process(streamReader.ReadLine());
				reportSettings.WHERE_query = Process(streamReader.ReadLine());
				reportSettings.GROUP_query = Process(streamReader.ReadLine());
				reportSettings.ORDER_query = Process(streamReader.ReadLine());
				reportSettings.HAVING_query = Process(streamReader.ReadLine());
				reportSettings.Click_through_report = Process(streamReader.ReadLine());
				reportSettings.Click_through_vars = streamReader.ReadLine();
				reportSettings.Header_text_1 = streamReader.ReadLine();
				reportSettings.Header_text_2 = streamReader.ReadLine();
				reportSettings.DateField = streamReader.ReadLine();
				reportSettings.DefaultPeriod = streamReader.ReadLine();
				// <STARTDATE>, <ENDDATE> and <DATEPERIOD> come from Variables, and a token that is
				// not supplied stays as written. The dates are kept only when the result is not
				// UnassignedDate, and the period only when the text changed.
				DateTime sd = CWString.StrToDate(Process("<STARTDATE>"));
				if (sd != CWDateTime.UnassignedDate)
					reportSettings.StartDate = sd;
				DateTime ed = CWString.StrToDate(Process("<ENDDATE>"));
				if (ed != CWDateTime.UnassignedDate)
					reportSettings.EndDate = ed;
				string getDP = Process("<DATEPERIOD>");
				if (getDP != "<DATEPERIOD>")
					reportSettings.DefaultPeriod = getDP;
				
				// The remaining lines are records of '|'-separated fields, named by the first
				// field. Lines matching no known name, or with too few fields, are ignored.
				string inputtext = streamReader.ReadToEnd();
				inputtext = inputtext.Replace("\r","");
				string[] bits = inputtext.Split('\n');
				bool allCols = false;

				// If the 'ShowAll' registry entry has been set to 'Y' then 
				// don't let the column widths be less than 80 pixels

				if (CWSystem2.CWRegistry.GetRegValue("ShowAll","N")=="Y")
					allCols = true;
				for (int i=0; i < bits.Length; i++)
				{
					string[] colBits = bits[i].Split('|');
					// COL|name|width|field|format|alignment|show|total adds a column; extra fields
					// are ignored.
					if (colBits[0]=="COL" && colBits.Length >= 8)
					{
						int width = CWString.StrToInt(colBits[2]);
						if (width < 80)
						{
							if (allCols)
								width = 80;
						}
						AddColumn(colBits[1],width,colBits[3],colBits[4],colBits[5],colBits[6],colBits[7]);
					}
					// Allow user to set the required report value (e.g. from setting the start time) 
					// if the registry table has the required entry set
					if (colBits[0]=="SET" && colBits.Length >= 3 && Process(colBits[1])==colBits[1])
					{
						// A SET is recorded only when Process leaves its name unchanged, that is,
						// when the caller has not supplied it. The optional fourth field is passed
						// on, with "T" when it is absent.
						if (colBits.Length==3)
							reportSettings.arrReqVars.Add(new CWReportRequiredVariable("SET",colBits[1],colBits[2],"T"));
						else
							reportSettings.arrReqVars.Add(new CWReportRequiredVariable("SET",colBits[1],colBits[2],colBits[3]));
					}
					if (colBits[0]=="LET" && colBits.Length >= 3)
					{
						reportSettings.arrReqVars.Add(new CWReportRequiredVariable("LET",colBits[1],colBits[2],"T"));
					}
					// COMBO passes five fields on. BLANK needs six fields but records an entry
					// with no name.
					if (colBits[0]=="COMBO" && colBits.Length >= 6)
					{
						reportSettings.arrReqVars.Add(new CWReportRequiredVariable(
							"COMBO",colBits[1],colBits[2],colBits[3],colBits[4],colBits[5],"T"));
					}
					if (colBits[0]=="BLANK" && colBits.Length >= 6)
					{
						reportSettings.arrReqVars.Add(new CWReportRequiredVariable(
							"BLANK","","","T"));
					}
					// IGNORE|condition adds a row filter that CreateReport checks.
					if (colBits[0]=="IGNORE" && colBits.Length > 1)
					{
						reportSettings.arrConditions.Add(new CWReportIgnoreCondition(colBits[1]));
					}
					// SLINE and ELINE keep each following field as the text of one column, by
					// position.
					if (colBits[0]=="SLINE")
					{
						CWReportDefinedLine reportLine = new GarleLia.CWReportDefinedLine(true);
						for (int j=1; j < colBits.Length; j++)
							reportLine.arrColData.Add(colBits[j]);
						arrDefinedLines.Add(reportLine);
					}
					if (colBits[0]=="ELINE")
					{
						CWReportDefinedLine reportLine = new GarleLia.CWReportDefinedLine(false);
						for (int j=1; j < colBits.Length; j++)
							reportLine.arrColData.Add(colBits[j]);
						arrDefinedLines.Add(reportLine);
					}
					// LIST|name|value=text|... builds a lookup table. Pairs without '=' are
					// skipped, and a table with no pairs is not kept.
					if (colBits[0]=="LIST" && colBits.Length >= 2)
					{
						CWReportListData lnew = new CWReportListData(colBits[1]);
						for (int j=2; j < colBits.Length; j++)
						{
							string[] lvbits = colBits[j].Split('=');
							if (lvbits.Length>=2)
								lnew.arrValues.Add(new CWReportListValueData(lvbits[0],lvbits[1]));
						}
						if (lnew.arrValues.Count>0)
							arrLists.Add(lnew);
					}
					// OPT needs four fields. Any fields after the fourth are variables for the
					// option; with none, a single empty string is passed.
					if (colBits[0]=="OPT" && colBits.Length >= 4)
					{
						string[] varsToPassToNextReport;
						if (colBits.Length==4)
						{
							varsToPassToNextReport = new string[1];
							varsToPassToNextReport[0] = "";
						}
						else
						{
							varsToPassToNextReport = new string[colBits.Length - 4];
							for (int j=4; j < colBits.Length; j++)
								varsToPassToNextReport[j-4] = colBits[j];
						}
						arrRClickOptions.Add(new CWReportRClickOptions(
							colBits[1],colBits[2],colBits[3],varsToPassToNextReport));
					}
				}
				streamReader.Close();

				// Resolves each request whose name Process leaves unchanged or expands to empty,
				// appending name=value to Variables. SET adds an empty value that
				// ChangeSETVariables later fills by running its query, and LET takes the parsed
				// text. COMBO asks the user through a pick-list dialog built from the request's
				// query and fields, and BLANK adds an entry with empty name and value. Except for
				// SET, the value is also substituted straight into the stored clauses and headers.
				for (int i=0; i < reportSettings.arrReqVars.Count; i++)
				{
					CWReportRequiredVariable rv = (CWReportRequiredVariable)reportSettings.arrReqVars[i];
					string vname = Process(rv.VarName).Trim();
					bool dontChangeQuery = false;
					if (vname == "" || vname == rv.VarName)
					{
						// No such variable
						string resultVal = "";
						if (rv.CommandType == "SET")
						{
							// Call the 'check & change' procedure later
							resultVal = "";
							dontChangeQuery = true;
						}
						if (rv.CommandType == "LET")
						{
							resultVal = CWSystem2.CWString.ParseText(rv.VarSQL);
						}
						if (rv.CommandType == "COMBO")
						{
							CWGetComboDialog dlg = new CWGetComboDialog();
							dlg.SQL = Process(rv.VarSQL);
							dlg.ShowFields = rv.ShowFields;
							dlg.ReturnFields = rv.ReturnFields;
							dlg.Prompt = rv.VarPrompt;
							dlg.ShowDialog();
							resultVal = dlg.Result;
						}
						if (rv.CommandType == "BLANK")
						{
							resultVal = "";
						}

						string[] vars;
						// Variables grows by one entry each time, by copying into a new array.
						if (Variables==null)
							vars = new string[1];
						else
						{
							vars = new string[Variables.Length + 1];
							Variables.CopyTo(vars,0);
						}
						vars[vars.Length-1] = rv.VarName + "=" + resultVal;

						Variables = vars;

						if (!dontChangeQuery && rv.VarName != "")
						{
							reportSettings.SELECT_query = reportSettings.SELECT_query.Replace(rv.VarName,resultVal);
							reportSettings.WHERE_query = reportSettings.WHERE_query.Replace(rv.VarName,resultVal);
							reportSettings.GROUP_query = reportSettings.GROUP_query.Replace(rv.VarName,resultVal);
							reportSettings.ORDER_query = reportSettings.ORDER_query.Replace(rv.VarName,resultVal);
							reportSettings.HAVING_query = reportSettings.HAVING_query.Replace(rv.VarName,resultVal);
							reportSettings.Header_text_1 = reportSettings.Header_text_1.Replace(rv.VarName,resultVal);
							reportSettings.Header_text_2 = reportSettings.Header_text_2.Replace(rv.VarName,resultVal);
						}
					}
				}
				
				// The period comes from a <SHOWDATES> variable when one is supplied, otherwise
				// from the template line or <DATEPERIOD>. Text matching none of the names keeps
				// the period already stored in the settings.
				string DefaultPeriod = Process("<SHOWDATES>");

				if (DefaultPeriod == "<SHOWDATES>")
					DefaultPeriod = reportSettings.DefaultPeriod;
				if (DefaultPeriod == "ThisFY")
					reportSettings.Period = CWReportPeriodEnum.ThisFY; 
				if (DefaultPeriod == "LastFY")
					reportSettings.Period = CWReportPeriodEnum.LastFY; 
				if (DefaultPeriod == "ThisQtr")
					reportSettings.Period = CWReportPeriodEnum.ThisQtr; 
				if (DefaultPeriod == "LastQtr")
					reportSettings.Period = CWReportPeriodEnum.LastQtr; 
				if (DefaultPeriod == "ThisMonth")
					reportSettings.Period = CWReportPeriodEnum.ThisMonth; 
				if (DefaultPeriod == "LastMonth")
					reportSettings.Period = CWReportPeriodEnum.LastMonth; 
				if (DefaultPeriod == "Custom")
					reportSettings.Period = CWReportPeriodEnum.Custom; 
				if (DefaultPeriod == "All")
					reportSettings.Period = CWReportPeriodEnum.All; 

				// CreateReport runs inside the try, so its exceptions also end in the message box.
				CreateReport();
				return true;
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message);
				return false;
			}
			finally
			{
				if (streamReader != null)
					streamReader.Close();
			}
		}
		#endregion
		#region Windows.Forms Designer-generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CWReportControl));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnPrint = new System.Windows.Forms.Button();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.lvReport = new System.Windows.Forms.ListView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.btnPrintPreview = new System.Windows.Forms.Button();
			this.btnReportSettings = new System.Windows.Forms.Button();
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
			this.printDialog1.Document = this.printDocument1;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument1_QueryPageSettings);
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			// 
			// lvReport
			// 
			this.lvReport.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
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
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Enabled = true;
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
			// btnReportSettings
			// 
			this.btnReportSettings.Location = new System.Drawing.Point(0, 0);
			this.btnReportSettings.Name = "btnReportSettings";
			this.btnReportSettings.Size = new System.Drawing.Size(96, 23);
			this.btnReportSettings.TabIndex = 9;
			this.btnReportSettings.Text = "Modify Settings";
			this.btnReportSettings.Click += new System.EventHandler(this.btnReportSettings_Click);
			// 
			// lbSubTitle
			// 
			this.lbSubTitle.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lbSubTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbSubTitle.Location = new System.Drawing.Point(0, 48);
			this.lbSubTitle.Name = "lbSubTitle";
			this.lbSubTitle.Size = new System.Drawing.Size(792, 16);
			this.lbSubTitle.TabIndex = 10;
			this.lbSubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbTitle
			// 
			this.lbTitle.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lbTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbTitle.Location = new System.Drawing.Point(0, 24);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(792, 24);
			this.lbTitle.TabIndex = 11;
			this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbStatus
			// 
			this.lbStatus.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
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
			this.ClientSize = new System.Drawing.Size(792, 493);
			this.Controls.Add(this.btnPageSettings);
			this.Controls.Add(this.pnlProgress);
			this.Controls.Add(this.btnSaveReport);
			this.Controls.Add(this.lbStatus);
			this.Controls.Add(this.lbTitle);
			this.Controls.Add(this.lbSubTitle);
			this.Controls.Add(this.btnReportSettings);
			this.Controls.Add(this.btnPrintPreview);
			this.Controls.Add(this.lvReport);
			this.Controls.Add(this.btnPrint);
			this.Name = "ReportForm";
			this.Text = "xxxx";
			this.Load += new System.EventHandler(this.ReportForm_Load);
			this.Resize += new System.EventHandler(this.ReportForm_Resize);
			this.pnlProgress.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
		}

		private void ReportForm_Load(object sender, System.EventArgs e)
		{
			
		}
	
		#region printing methods
		
		/// <summary>
		/// Prints only when the dialog is confirmed; printDialog1 shares printDocument1, so its
		/// choices apply to this print.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			if (printDialog1.ShowDialog() == DialogResult.OK)
				printDocument1.Print();
		}

		/// <summary>
		/// Print state shared across the PrintPage calls of one job. printDocument1_BeginPrint
		/// resets it, and NumLines counts the lines the list takes on paper.
		/// </summary>
		int CurrentPrintLine = 0;
		int PageNumber = 0;
		int NumPages = 0;
		int NumLines = 0;
		/// <summary>
		/// Draws one page: both headers centred, a row of column titles, then up to maxlines list
		/// items starting at CurrentPrintLine, and a page footer at a fixed height. HasMorePages
		/// stays true while items remain.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			int maxlines = 0;
			int y_pos = 0;
			int count = 0;
			int x_pos = 0;
			int total_width = 0;
			// Column widths are scaled down together when their sum, with FIRST: columns counted
			// as 16 pixels, exceeds the margin width. For example, 1200 pixels of columns on an
			// 800-pixel margin gives a scaler of 2/3.
			for (int i=0; i < reportSettings.arrCols.Count; i++)
			{
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
				if (cd.FIRSTcolumn)
					total_width += 16;
				else
					total_width += cd.Width;
			}
			double scaler = 1;
			if (total_width > e.MarginBounds.Width)
				scaler = (double)e.MarginBounds.Width / (double)total_width;

			int tHeight = (int)printFont.GetHeight(e.Graphics);
			int header1Height = (int)header1Font.GetHeight(e.Graphics);
			int header2Height = (int)header2Font.GetHeight(e.Graphics);

			// The line budget is the height left under the headers divided by the body line
			// height, less four lines for the title row, its spacing and the footer. With 1000
			// pixels of margin height, 40 pixels of headers and 15-pixel lines, 960/15 = 64, so
			// maxlines is 60.
			int numberOfLinesPerPage = e.MarginBounds.Height - header1Height - header2Height;
			maxlines = numberOfLinesPerPage / tHeight;
			maxlines = maxlines - 3 - 1;
			StringFormat topRightFormat = new StringFormat();

			topRightFormat.Alignment = StringAlignment.Center;
			
			PageNumber++;
			// The page count is fixed on the first page as NumLines divided by maxlines, rounded
			// up: 95 lines at 40 per page gives (95+39)/40 = 3.
			if (NumPages==0)
				NumPages = ((NumLines+(maxlines-1)) / maxlines);

			e.Graphics.DrawString(reportSettings.Header_text_use1,header1Font,Brushes.Black,
				new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top,e.MarginBounds.Width,header1Height),topRightFormat);
			e.Graphics.DrawString(reportSettings.Header_text_use2,header2Font,Brushes.Black,
				new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top + header1Height,e.MarginBounds.Width,header2Height),topRightFormat);

			x_pos = e.MarginBounds.Left;
			y_pos = e.MarginBounds.Top + header1Height + header2Height + tHeight;

			for (int i=0; i < reportSettings.arrCols.Count; i++)
			{
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
				if (cd.Width>0 && cd.ShowColumn=="Y")
				{
					int theWidth = (int)((double)cd.Width*scaler);
					if (cd.FIRSTcolumn)
						theWidth = (int)((double)16 * scaler);
					StringFormat topRightFormat2 = new StringFormat();
					if (cd.Alignment == "C")
						topRightFormat2.Alignment = StringAlignment.Center;
					if (cd.Alignment == "R")
						topRightFormat2.Alignment = StringAlignment.Far;

					e.Graphics.DrawString(cd.Name,titleFont,Brushes.Black,
						new Rectangle(x_pos,y_pos,theWidth,tHeight),topRightFormat2);
					x_pos += theWidth;
				}
			}
			y_pos += tHeight * 3 / 2;

			if (this.lvReport.Items.Count == 0)
				e.Graphics.DrawString("There is no data to view in this report.",printFont,Brushes.Black,4,y_pos);
			while (count < maxlines && CurrentPrintLine < lvReport.Items.Count) 
			{
				Font thisFont = printFont;
				// Bold items (fixed lines, subtotals and totals) print in the bold title font.
				if (lvReport.Items[CurrentPrintLine].Font.Bold)
					thisFont = titleFont;
				x_pos = e.MarginBounds.Left;

				for (int i=0; i < this.lvReport.Columns.Count; i++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
					if (cd.Width > 0 && cd.ShowColumn=="Y")
					{
						string thisEntry = lvReport.Items[CurrentPrintLine].SubItems[i].Text;
						bool foundFirstColumn = false;
						// A nonempty FIRST: cell is drawn bold from its column to the right margin
						// and takes a line of its own. The rest of the item continues on the next
						// line, starting 16 scaled pixels to the right of where the group value
						// began, and counts as a further line.
						if (cd.FIRSTcolumn && thisEntry != "")
							foundFirstColumn = true;
						int theWidth = (int)((double)cd.Width*scaler);
						if (foundFirstColumn)
						{
							theWidth = e.MarginBounds.Right - x_pos;
							thisFont = titleFont;
						}
						if (cd.FIRSTcolumn && thisEntry == "")
							theWidth = (int)((double)16 * scaler);
						if (thisEntry != "") 
						{
							StringFormat topRightFormat2 = new StringFormat();
							if (cd.Alignment == "C")
								topRightFormat2.Alignment = StringAlignment.Center;
							if (cd.Alignment == "R")
								topRightFormat2.Alignment = StringAlignment.Far;
							e.Graphics.DrawString(thisEntry,thisFont,Brushes.Black,
								new Rectangle(x_pos,y_pos,theWidth,tHeight),topRightFormat2);
						}
						if (foundFirstColumn)
						{
							y_pos += tHeight;
							++count;
							x_pos += (int)((double)16 * scaler);
							if (!lvReport.Items[CurrentPrintLine].Font.Bold)
								thisFont = printFont;
						}
						else
							x_pos += theWidth;
					}
				}
				++count;
				y_pos += tHeight;
				CurrentPrintLine++;
			}
			// The footer sits at the same height on every page, however many lines were drawn.
			y_pos = e.MarginBounds.Top + header1Height + header2Height + tHeight * (maxlines + 3);
			string footertext = "Page " + PageNumber.ToString() + " of " + NumPages.ToString();
			e.Graphics.DrawString(footertext,titleFont,Brushes.Black,
				new Rectangle(e.MarginBounds.Left,y_pos,e.MarginBounds.Width,
				tHeight),topRightFormat);
			if (CurrentPrintLine < lvReport.Items.Count) 
				e.HasMorePages = true;
			else 
				e.HasMorePages = false;
		}

		/// <summary>
		/// Runs before each print or preview job, so page numbering and the line position restart.
		/// Each nonempty FIRST: cell adds one line to NumLines, matching the extra line PrintPage
		/// uses for it.
		/// </summary>
		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			CurrentPrintLine = 0;
			PageNumber = 0;
			NumPages = 0;
			NumLines = lvReport.Items.Count;
			for (int col = 0; col < reportSettings.arrCols.Count; col++)
			{
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[col];
				if (cd.FIRSTcolumn)
				{
					for (int row = 0; row < lvReport.Items.Count; row++)
					{
						ListViewItem li = lvReport.Items[row];
						if (li.SubItems[col].Text != "")
							NumLines++;
					}
				}
			}
		}

		/// <summary>
		/// The preview runs BeginPrint and then PrintPage for every page of printDocument1.
		/// </summary>
		private void btnPrintPreview_Click(object sender, System.EventArgs e)
		{
			printPreviewDialog1.ShowDialog();
		}
		#endregion

		/// <summary>
		/// Copies the ListView's current column widths back into the settings, so widths the user
		/// dragged are used by printing, export and the settings dialog. Hidden columns store their
		/// width of 0.
		/// </summary>
		private void lvReport_Leave(object sender, System.EventArgs e)
		{
			for (int i=0; i < reportSettings.arrCols.Count; i++)
			{
				CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
				cd.Width = this.lvReport.Columns[i].Width;
			}
		}

		#region drilldown reports

		/// <summary>
		/// Double-clicking opens the template's click-through report, passing the click-through
		/// variables split on '|'.
		/// </summary>
		private void lvReport_DoubleClick(object sender, System.EventArgs e)
		{
			string through_report = reportSettings.Click_through_report;
			string[] through_vars = reportSettings.Click_through_vars.Split('|');
			ShowNewReport(through_report,through_vars);
		}

		/// <summary>
		/// Builds the variables for a drill-down: the given variables come first, then this
		/// report's own. In each name=value entry the value is expanded by Process, and &lt;COL&gt;
		/// tokens are replaced by the selected row's cell texts with single quotes doubled. Nothing
		/// happens without a selection or a report name.
		/// </summary>
		private void ShowNewReport(string ReportName, string[] through_vars)
		{
			if (this.lvReport.SelectedIndices.Count==0)
				return;
			ListViewItem thisLine = this.lvReport.Items[this.lvReport.SelectedIndices[0]];
			if (ReportName != "")
			{
				string varString = "";
				for (int i = 0; i < through_vars.Length; i++)
				{
					varString += through_vars[i] + "|";
				}
				for (int i=0; i < this.Variables.Length; i++)
				{
					varString += this.Variables[i] + "|";
				}
				// Listing the given variables before the current ones lets them take precedence,
				// because the next report's Process replaces a name with the first matching entry.
				// The trailing '|' leaves an empty last entry, which has no '=' and passes
				// unchanged.
				string[] varArray = varString.Split('|');
				for (int i=0; i < varArray.Length; i++)
				{
					string vv = varArray[i];
					vv = vv.Replace("==","$$$CWEQ$$$");
					string[] bits = vv.Split('=');
					if (bits.Length > 1)
					{
						// The escape is restored as "==" rather than "=", keeping each entry in
						// the escaped form the next report will split again.
						string varname = bits[0].Replace("$$$CWEQ$$$","==");
						string varval = bits[1].Replace("$$$CWEQ$$$","==");
						varval = Process(varval);
						for (int c=0; c < reportSettings.arrCols.Count; c++)
						{
							CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[c];
							varval = varval.Replace("<COL#" + c.ToString() + ">",thisLine.SubItems[c].Text.Replace("'","''"));
							varval = varval.Replace("<COL:" + cd.Name + ">",thisLine.SubItems[c].Text.Replace("'","''"));
						}
						varArray[i] = varname + "=" + varval;
					}
				}

				if (DrillDown != null)
				{
					DrillDown(this,new CWReportDrillDownEventArgs(ReportName, varArray));
				}
			}
		}
		
		#endregion

		#region Data change method

		/// <summary>
		/// For each SET request, runs its expanded query and writes the single result into that
		/// variable's existing name=value entry, stopping at the first match. A SET variable with
		/// no entry in Variables gets none added. CreateReport calls this on every run, so SET
		/// values follow the current date range.
		/// </summary>
		public void ChangeSETVariables()
		{
			for (int i = 0; i < reportSettings.arrReqVars.Count; i++)
			{
				CWReportRequiredVariable rv = (CWReportRequiredVariable)reportSettings.arrReqVars[i];
				string CorrectSetting = "";
				if (rv.CommandType == "SET")
				{
					string sql = Process(rv.VarSQL);
					CorrectSetting = CWSystem2.CWDatabase.GetSingleString(sql);
					for (int c = 0; c < Variables.Length; c++)
					{
						string[] bits = Variables[c].Split('=');
						if (bits.Length>1 && bits[0] == rv.VarName)
						{
							Variables[c] = rv.VarName + "=" + CorrectSetting;
							c = Variables.Length; // quit.
						}
					}
				}
			}
		}
		#endregion

	 	/// <summary>
	 	/// Applies the orientation stored in the settings to each page.
	 	/// </summary>
	 	private void printDocument1_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
	 	{
	 		e.PageSettings.Landscape = reportSettings.Landscape;
	 	}
		#region Variables
		
		/// <summary>
		/// Set when the form closes; CreateReport checks it before each row and stops.
		/// </summary>
		bool WantToClose = false;

		#endregion

		private void ReportForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			WantToClose = true;
		}

		#region Right-click popup

		/// <summary>
		/// Rebuilds the menu from the template's OPT entries each time it opens; with none, the
		/// menu is left as it was.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			if (arrRClickOptions.Count==0)
			{
				return;
			}
			this.contextMenu1.MenuItems.Clear();
			for (int rc=0; rc < arrRClickOptions.Count; rc++)
			{
				CWReportRClickOptions popup = (CWReportRClickOptions)arrRClickOptions[rc];
				MenuItem miNew = new MenuItem(popup.Text,new System.EventHandler(contextMenu1_Click));
				this.contextMenu1.MenuItems.Add(miNew);
			}
		}

		/// <summary>
		/// Matches the clicked item to options by their text, so every option with that text runs.
		/// REPORT options drill down like a double-click, using the option's variables. EVENT and
		/// EVENTREM raise reportAction with the option's variables as parameters, after their
		/// &lt;COL&gt; tokens are filled from the selected row; quotes are not doubled here.
		/// </summary>
		private void contextMenu1_Click(object sender, System.EventArgs e)
		{
			if (this.lvReport.SelectedIndices.Count==0)
				return;
			ListViewItem thisLine = this.lvReport.Items[this.lvReport.SelectedIndices[0]];
			MenuItem miClicked = (MenuItem)sender;
			for (int rc=0; rc < arrRClickOptions.Count; rc++)
			{
				CWReportRClickOptions popup = (CWReportRClickOptions)arrRClickOptions[rc];
				if (popup.Text == miClicked.Text)
				{
					if (popup.OptType == "REPORT")
						ShowNewReport(popup.Command,popup.Variables);
					if (popup.OptType == "EVENT" || popup.OptType == "EVENTREM")
					{
						if (reportAction != null)
						{
							CWCommandActionEventArgs sendArgs = new CWCommandActionEventArgs();
							sendArgs.Command = popup.Command;
							sendArgs.Parameters = new string[popup.Variables.Length];
							for (int i=0; i < popup.Variables.Length; i++)
							{
								string varval = popup.Variables[i];
								for (int c=0; c < reportSettings.arrCols.Count; c++)
								{
									CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[c];
									varval = varval.Replace("<COL#" + c.ToString() + ">",thisLine.SubItems[c].Text);
									varval = varval.Replace("<COL:" + cd.Name + ">",thisLine.SubItems[c].Text);
								}
								sendArgs.Parameters[i] = varval;
							}
							reportAction(this,sendArgs);
							// EVENTREM then removes the selected row from the list, and when the
							// handler sets Refresh, the report is rebuilt.
							if (popup.OptType == "EVENTREM")
								this.lvReport.Items.Remove(thisLine);
							if (sendArgs.Refresh)
								CreateReport();
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes an action on to reportAction subscribers and rebuilds the report when they set
		/// Refresh.
		/// </summary>
		private void ReportAction_Fired(object sender, CWCommandActionEventArgs e)
		{
			if (reportAction != null)
			{
				reportAction(sender,e);
				if (e.Refresh)
					CreateReport();
			}
		}

		/// <summary>
		/// Raised for EVENT and EVENTREM menu options and by ReportAction_Fired; a handler sets
		/// Refresh to ask for a rebuild.
		/// </summary>
		public event CWReportActionEvent reportAction;

		#endregion

		/// <summary>
		/// The dialog edits reportSettings itself, so column changes take effect at once. After OK
		/// the ListView widths are reapplied, and the query reruns only when the dialog reports a
		/// date change.
		/// </summary>
		private void btnReportSettings_Click(object sender, System.EventArgs e)
		{
			CWReportSettingsDialog od = new CWReportSettingsDialog();
			od.reportSettings = reportSettings;
			if (od.ShowDialog()==DialogResult.OK )
			{
				for (int i=0; i < reportSettings.arrCols.Count; i++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
					if (cd.Width > 0 && cd.ShowColumn=="Y")
						lvReport.Columns[i].Width = cd.Width;
					else
						lvReport.Columns[i].Width = 0;
				}
				if (od.DateChanged)
					CreateReport();
			}
		}

		/// <summary>
		/// Saves the list as shown, choosing the format from the file extension: CSV, XLS or TXT,
		/// in any case. A name without an extension, or with any other extension, writes nothing.
		/// Hidden and zero-width columns are left out of every format.
		/// </summary>
		private void btnSaveReport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Microsoft Excel File (*.xls)|*.xls|Comma-separated values (CSV) file (*.csv)|*.csv|Tab-delimited plain text (*.txt)|*.txt";
			dlg.FilterIndex = 0;
			dlg.OverwritePrompt = true;
			dlg.Title = "Select a file to save this report to";
			if (dlg.ShowDialog()!=DialogResult.OK)
				return;

			string OpenSaveFile = dlg.FileName;
			int posFinalDot = OpenSaveFile.LastIndexOf(".");
			if (posFinalDot==-1)
				return;
			string fileType = OpenSaveFile.Substring(posFinalDot+1).ToUpper();
			// csv, xls, txt
			pbProgress.Maximum = lvReport.Items.Count+1;
			pnlProgress.Visible = true;
			Application.DoEvents();
			
			// Headers and cells containing a comma are quoted, and quoted cells also double their
			// inner quotes. £ signs are dropped from cells, and each line ends with a comma.
			if (fileType == "CSV")
			{
				StreamWriter writer = new StreamWriter(OpenSaveFile,false);
				string thisLine = "";
				for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
					if (cd.ShowColumn == "Y" && cd.Width>0)
					{
						if (cd.Name.IndexOf(",")>-1)
							thisLine = thisLine + "\"" + cd.Name + "\",";
						else
							thisLine = thisLine + cd.Name + ",";
					}
				}
				writer.WriteLine(thisLine);
				for (int rownum = 0; rownum < lvReport.Items.Count; rownum++)
				{
					pbProgress.Value = rownum+1;
					Application.DoEvents();
					thisLine = "";
					ListViewItem thisListItem = lvReport.Items[rownum];
					for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
					{
						CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
						if (cd.ShowColumn == "Y" && cd.Width>0)
						{
							string celltext = thisListItem.SubItems[colnum].Text.Replace("£","");
							if (celltext.IndexOf(",")>-1)
								thisLine = thisLine + "\"" + celltext.Replace("\"","\"\"") + "\",";
							else
								thisLine = thisLine + celltext + ",";
						}
					}
					writer.WriteLine(thisLine);
				}
				writer.Flush();
				writer.Close();
			}

			if (fileType == "XLS")
			{
				// An existing file is deleted before Excel saves a new workbook under the same
				// name.
				if (File.Exists(OpenSaveFile))
					File.Delete(OpenSaveFile);
				CWExcelFile excel = new CWExcelFile();
				// Excel runs hidden, and the workbook is saved in the xlWK1 format named here.
				excel.NewFile(OpenSaveFile,Excel.XlFileFormat.xlWK1,false);
				// The two header rows are merged across as many columns as are visible, so they
				// span the exported table.
				int numberOfVisibleColumns = 0;
				for (int iColLast=0; iColLast < reportSettings.arrCols.Count; iColLast++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[iColLast];
					if (cd.ShowColumn == "Y" && cd.Width>0)
						numberOfVisibleColumns++;
				}
				excel.SetCell(1,1,reportSettings.Header_text_use1);
	 			excel.MergeCells(1,1,1,numberOfVisibleColumns);
	 			excel.SetFontStyle(1,1,true,false,false);
	 			excel.SetCellAlignment(1,1,Excel.XlHAlign.xlHAlignCenter);
	 			
	 			excel.SetFontSize(1,1,"Arial",24);
	 			excel.SetCell(2,1,reportSettings.Header_text_use2);
	 			excel.MergeCells(2,1,1,numberOfVisibleColumns);
	 			excel.SetFontStyle(2,1,true,false,false);
	 			excel.SetCellAlignment(2,1,Excel.XlHAlign.xlHAlignCenter);
	 			excel.SetFontSize(2,1,"Arial",16);

				int newcol = 1;
				for (int iCol=0; iCol < reportSettings.arrCols.Count; iCol++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[iCol];
					if (cd.ShowColumn == "Y" && cd.Width>0)
					{
						// Column titles go in row 4, leaving row 3 empty. Widths divide pixels by
						// 6 to get Excel's character units, and FIRST: columns get 3.
						excel.SetCell(4,newcol,cd.Name);
						if (cd.FIRSTcolumn)
							excel.SetColumnWidth(newcol,3);
						else
							excel.SetColumnWidth(newcol,cd.Width/6);
						excel.SetFontStyle(4,newcol,true,false,false);
						newcol++;
					}
				}
				// Data starts in row 5. Empty cells are not written; other cells get a number
				// format from the column format, the column's alignment, and a bold font for bold
				// items.
				int newrow = 5;
				for (int irow = 0; irow < lvReport.Items.Count; irow++)
				{
					pbProgress.Value = irow+1;
					Application.DoEvents();
					ListViewItem thisLine = lvReport.Items[irow];
					newcol = 1;
					for (int iCol=0; iCol < reportSettings.arrCols.Count; iCol++)
					{
						CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[iCol];
						if (cd.ShowColumn == "Y" && cd.Width>0)
						{
							string celldata = thisLine.SubItems[iCol].Text.Replace("£","").Trim();
							if (celldata != "")
							{
								excel.SetCell(newrow,newcol,celldata);
								string numFormat = "@";
								if (cd.Format == "C")
									numFormat = "£ #,##0.00";
								if (cd.Format == "D")
									numFormat = "dd-MMM-yyyy";
								if (cd.Format == "N")
									numFormat = "#,##0";
								excel.SetNumberFormat(newrow,newcol,numFormat);
								Excel.XlHAlign xAllign = Excel.XlHAlign.xlHAlignLeft;
								if (cd.Alignment == "C")
									xAllign = Excel.XlHAlign.xlHAlignCenter;
								if (cd.Alignment == "R")
									xAllign = Excel.XlHAlign.xlHAlignRight;
								excel.SetCellAlignment(newrow,newcol,xAllign);

								if (thisLine.Font.Bold)
									excel.SetFontStyle(newrow,newcol,true,false,false);
							}
							// A nonempty FIRST: value takes a sheet row of its own, as on paper:
							// the row counter moves on, and the item's remaining cells continue on
							// the next row.
							if (cd.FIRSTcolumn && celldata != "")
							{
								excel.SetFontStyle(newrow,newcol,true,false,false);
								newrow++;
							}
							newcol++;
						}
					}
					newrow++;
				}
				// Saving and then closing quits the Excel instance that NewFile started.
				excel.SaveFile();
				excel.CloseFile();
			}

			// Tab-separated text keeps cells as displayed, £ signs included, with no quoting and a
			// tab after every cell.
			if (fileType == "TXT")
			{
				StreamWriter writer = new StreamWriter(OpenSaveFile,false);
				string thisLine = "";
				for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
					if (cd.ShowColumn == "Y" && cd.Width>0)
					{
						thisLine = thisLine + cd.Name + "\t";
					}
				}
				writer.WriteLine(thisLine);
				for (int rownum = 0; rownum < lvReport.Items.Count; rownum++)
				{
					pbProgress.Value = rownum+1;
					Application.DoEvents();
					thisLine = "";
					ListViewItem thisListItem = lvReport.Items[rownum];
					for (int colnum = 0; colnum < reportSettings.arrCols.Count; colnum++)
					{
						CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[colnum];
						if (cd.ShowColumn == "Y" && cd.Width>0)
						{
							string celltext = thisListItem.SubItems[colnum].Text;
							thisLine = thisLine + celltext + "\t";
						}
					}
					writer.WriteLine(thisLine);
				}
				writer.Flush();
				writer.Close();
			}
			pnlProgress.Visible = false;
			Application.DoEvents();
		}

		/// <summary>
		/// Keeps the progress panel centred in the control.
		/// </summary>
		private void ReportForm_Resize(object sender, System.EventArgs e)
		{
			pnlProgress.Location = new System.Drawing.Point(
				(this.Width - pnlProgress.Width)/2,(this.Height - pnlProgress.Height)/2);
		}

		private void btnPageSettings_Click(object sender, System.EventArgs e)
		{
			pageSetupDialog1.ShowDialog();
		}

		private void miRunReport_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Gets and sets the control's Text.
		/// </summary>
		public string WindowText
		{
			get 
			{ 
				return this.Text; 
			}
			set 
			{ 
				this.Text = value; 
			}
		}}
}
