/*
 * Fills an Excel workbook template with database results described by a .rpx report definition,
 * saves the result as a new time-stamped .xls file and opens it. LoadReport must run first: it
 * reads the template path, an optional date field and period, and a list of CELL, QUERY, TABLE and
 * COPY items keyed by the text of marker cells. CreateReport then works out the date range and its
 * SQL fragments, opens the template through Excel interop and scans every sheet, replacing each
 * matching marker cell with query results. All text, queries included, passes through Process and
 * ProcessText, which substitute date placeholders, caller variables and per-row column values.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using CWSystem2;
using System.Diagnostics;


namespace GarleLia
{
    /// <summary>
    /// One instance holds the state of one report; the date fields set by CreateReport are read
    /// back by Process whenever later text is substituted, so their order matters.
    /// </summary>
    public class CWExcelReport
    {
        /// <summary>
        /// Caller-supplied "name=value" pairs; each name is replaced literally by its value
        /// wherever it appears in processed text, and a literal '=' inside a name or value is
        /// written as "==".
        /// </summary>
        private string[] Variables = null;
        /// <summary>
        /// Taken from the sixth line of the .rpx file; an unrecognised option leaves it unchanged.
        /// </summary>
        private CWReportPeriodEnum Period;
        //default start of financial year is April 1st
        private DateTime fSOFY = new DateTime(DateTime.Today.Year, 4, 1);
        /// <summary>
        /// CreateReport steps this date back one year only when it lies after today, so a value set
        /// more than a year in the past is used as the ThisFY start unchanged.
        /// </summary>
        public DateTime SOFY
        {   //gets/sets the start-of-financial-year date.
            get { return fSOFY; }
            set { fSOFY = value; }
        }

        private string ExcelFileName = "";
        private string ReportName = "";

        /// <summary>
        /// UnassignedDate marks an open end, so either side can be missing and give a one-sided
        /// range.
        /// </summary>
        private DateTime StartDate = CWDateTime.UnassignedDate;
        private DateTime EndDate = CWDateTime.UnassignedDate;
        /// <summary>
        /// Text for &lt;DATERANGE&gt;; it stays empty unless CreateReport runs with a date field,
        /// so until then the placeholder is simply removed.
        /// </summary>
        private string DateRange = "";
        /// <summary>
        /// AND-prefixed and WHERE-prefixed forms of the same date comparison, used for
        /// &lt;SQL_DATE_AND&gt; and &lt;SQL_DATE_WHERE&gt;; both are empty when there is no date
        /// limit.
        /// </summary>
        private string DateRangeSQL_AND = "";
        private string DateRangeSQL_WHERE = "";
        /// <summary>
        /// Column used in the date comparison; an empty value turns off all date handling in
        /// CreateReport.
        /// </summary>
        private string DateField = "";

        /// <summary>
        /// Items in file order; CreateReport tests every item against every non-blank cell, so
        /// several items with the same marker text all apply, in this order.
        /// </summary>
        private ArrayList arrCellItems = new ArrayList();
        /// <summary>
        /// Folder of the report definition with its trailing backslash, or empty; it replaces "@"
        /// in the template path and is cut off the report name when saving.
        /// </summary>
        private String ReportPath = "";


        public CWExcelReport()
        {
        }

        /// <summary>
        /// ReportName is given without extension and ".rpx" is appended. Returns true once the
        /// whole file is read; any exception, such as a missing file, is shown in a message box and
        /// gives false.
        /// </summary>
        public bool LoadReport(String _ReportName, String[] _Variables)
        {
            Application.DoEvents();
            this.ReportName = _ReportName;
            this.Variables = _Variables;
            ReportPath = "";
            // Example: "C:\Reports\Sales" gives pos 10 and ReportPath "C:\Reports\"; with no
            // backslash after index 1 the path stays empty.
            int pos = ReportName.LastIndexOf("\\");
            if (pos > 1) ReportPath = ReportName.Substring(0, pos + 1);

            StreamReader sr = null;
            bool ok;

            try
            {
                // read data file
                sr = new StreamReader(ReportName + ".rpx");
                sr.ReadLine();     //CWReport
                sr.ReadLine();     // Unused title
                sr.ReadLine();     // Version number
                // A file with fewer than four lines makes ReadLine return null here, and Process
                // throws on it, which ends in the catch below. "@Sales.xls" with the path above
                // becomes "C:\Reports\Sales.xls".
                ExcelFileName = ProcessText(sr.ReadLine(), null).Replace("@", ReportPath); // Excel file name
                DateField = sr.ReadLine();  // Date field
                String DateText = sr.ReadLine();  // Date options
                if (DateText == "ThisFY") Period = CWReportPeriodEnum.ThisFY;
                if (DateText == "LastFY") Period = CWReportPeriodEnum.LastFY;
                if (DateText == "ThisQtr") Period = CWReportPeriodEnum.ThisQtr;
                if (DateText == "LastQtr") Period = CWReportPeriodEnum.LastQtr;
                if (DateText == "ThisMonth") Period = CWReportPeriodEnum.ThisMonth;
                if (DateText == "LastMonth") Period = CWReportPeriodEnum.LastMonth;
                if (DateText == "Custom") Period = CWReportPeriodEnum.Custom;
                if (DateText == "All") Period = CWReportPeriodEnum.All;

                // Only a caller variable whose name occurs in "<STARTDATE>" or "<ENDDATE>" can
                // turn the placeholder into a date string; the parsed value replaces the default
                // only when it differs from UnassignedDate. These dates are what the Custom period
                // keeps.
                DateTime td = CWString.StrToDate(Process("<STARTDATE>"));
                if (td != CWDateTime.UnassignedDate) StartDate = td;

                td = CWString.StrToDate(Process("<ENDDATE>"));
                if (td != CWDateTime.UnassignedDate) EndDate = td;

                // The remaining lines are item definitions with '|'-separated fields: the command
                // first, then at least two more. Blank lines, shorter lines and unknown commands
                // are skipped. Carriage returns are removed first so CRLF files split cleanly on
                // '\n'.
                String rpxData = sr.ReadToEnd();
                rpxData = rpxData.Replace("\r", "");
                foreach (String tt in rpxData.Split('\n'))
                {
                    String[] data = tt.Split('|');
                    if (data[0] == "CELL" && data.Length >= 3)
                        arrCellItems.Add(new CWExcelDataItem("CELL", data[1], data[2], "", true));
                    if (data[0] == "QUERY" && data.Length >= 3)
                        arrCellItems.Add(new CWExcelDataItem("QUERY", data[1], data[2], "", false));
                    // TABLE keeps every field after the third, rejoined with '|', as its column
                    // list; a line with fields TABLE, a marker, a query, Name and Town stores
                    // "Name|Town".
                    if (data[0] == "TABLE" && data.Length >= 3)
                    {
                        String extdata = "";
                        for (int i = 3; i < data.Length; i++)
                            extdata += data[i] + "|";
                        if (extdata != "") extdata = extdata.Substring(0, extdata.Length - 1);
                        arrCellItems.Add(new CWExcelDataItem("TABLE", data[1], data[2], extdata, false));
                    }
                    // The optional fourth field is the formula template later passed to
                    // MakeCellReferences; without it the template is empty.
                    if (data[0] == "COPY" && data.Length >= 3)
                        arrCellItems.Add(new CWExcelDataItem("COPY", data[1], data[2], data.Length > 3 ? data[3] : "", false));
                }
                sr.Close();
                ok = true;
            }
            catch (Exception er)
            {
                // Closing here as well as in the try releases the file even when parsing fails
                // partway through.
                if (sr != null) sr.Close();
                MessageBox.Show("An error ocurred whilst processing the report:\n\n" + er.Message, "Error processing report");
                Application.DoEvents();
                ok = false;
            }

            return (ok);
        }

        /// <summary>
        /// Replaces "&lt;COL#0&gt;", "&lt;COL#1&gt;" and so on with the matching entries of
        /// arrDataCols, the values already written to earlier columns of the current TABLE row;
        /// null leaves the text unchanged. The closing '&gt;' stops "&lt;COL#1&gt;" from matching
        /// inside "&lt;COL#10&gt;".
        /// </summary>
        private String ProcessCols(String inputtext, ArrayList arrDataCols)
        {
            if (arrDataCols == null) return inputtext;

            String currentcell = inputtext;
            for (int i = 0; i < arrDataCols.Count; i++)
                currentcell = currentcell.Replace("<COL#" + i.ToString() + ">", (String)arrDataCols[i]);

            return (currentcell);
        }

        /// <summary>
        /// Substitutes placeholders and variables first, then column values, then collapses double
        /// spaces, ",," and ", ," and trims, so empty values in joined text leave no gaps: "A, , B"
        /// becomes "A, B". The same cleanup applies to queries and the template path sent through
        /// here.
        /// </summary>
        private String ProcessText(String text, ArrayList arrData)
        {
            String currentcell = text;

            currentcell = Process(currentcell);
            currentcell = ProcessCols(currentcell, arrData);

            // Repeating is needed because one Replace pass can leave a new pair; three spaces
            // become two after the first pass and one after the second.
            bool more = true;
            while (more)
            {
                more = false;
                if (currentcell.IndexOf("  ") > -1) { currentcell = currentcell.Replace("  ", " "); more = true; }
                if (currentcell.IndexOf(",,") > -1) { currentcell = currentcell.Replace(",,", ","); more = true; }
                if (currentcell.IndexOf(", ,") > -1) { currentcell = currentcell.Replace(", ,", ","); more = true; }
            }

            return (currentcell.Trim());
        }

        /// <summary>
        /// Date placeholders are replaced first, then each variable in array order, so a later
        /// variable also acts on text inserted by an earlier one.
        /// </summary>
        private String Process(String text)
        {
            String currentcell = text;

            currentcell = currentcell.Replace("<DATERANGE>", DateRange);
            currentcell = currentcell.Replace("<SQL_DATE_WHERE>", DateRangeSQL_WHERE);
            currentcell = currentcell.Replace("<SQL_DATE_AND>", DateRangeSQL_AND);

            if (Variables != null)
                for (int i = 0; i < Variables.Length; i++)
                {
                    String varitem = Variables[i];
                    // "==" is escaped before splitting so it survives as '='; "<A>==1=x" replaces
                    // "<A>=1" with "x". Only the parts around the first remaining '=' are used,
                    // and entries without '=' are ignored.
                    varitem = varitem.Replace("==", "$$$CWEQ$$$");
                    String[] vardetails = varitem.Split('=');
                    if (vardetails.Length > 1)
                    {
                        String varname = vardetails[0].Replace("$$$CWEQ$$$", "=");
                        String varvalue = vardetails[1].Replace("$$$CWEQ$$$", "=");
                        currentcell = currentcell.Replace(varname, varvalue);
                    }
                }

            return (currentcell);
        }

        /// <summary>
        /// SaveAsPath is prefixed as is, so it needs its trailing separator. The date strings are
        /// built before anything else because every query is processed after them. The user can
        /// stop at the Excel prompt, an open failure shows a message and returns, and a failure
        /// while filling closes Excel and is rethrown.
        /// </summary>
        public void CreateReport(String SaveAsPath)
        {
            if (DateField != "")
            {
                // adds '#' for MS Access date query.
                String datecomparison = "";
                int month = DateTime.Today.Month;
                // First month of the current calendar quarter: for May, (5 + 2) / 3 = 2, and 2 * 3
                // - 2 = 4, April; for December it gives 10.
                int startquartermonth = ((month + 2) / 3) * 3 - 2;
                // Custom and any other value have no case here, so StartDate and EndDate from
                // LoadReport are kept.
                switch (Period)
                {
                    // If this year's start is still ahead, the year began last year: on 10
                    // February with a 1 April start the range runs from 1 April last year to 31
                    // March this year.
                    case CWReportPeriodEnum.ThisFY:
                        StartDate = fSOFY;
                        if (StartDate > DateTime.Today) StartDate = StartDate.AddYears(-1);
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    // One year before the ThisFY range, with the same step back when the start is
                    // still ahead.
                    case CWReportPeriodEnum.LastFY:
                        StartDate = fSOFY.AddYears(-1);
                        if (fSOFY > DateTime.Today) StartDate = StartDate.AddYears(-1);
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    case CWReportPeriodEnum.ThisQtr:
                        StartDate = new DateTime(DateTime.Today.Year, startquartermonth, 1, 0, 0, 0, 0); ;
                        EndDate = StartDate.AddMonths(3).AddDays(-1);
                        break;
                    // Three months back from January's quarter start lands on 1 October of the
                    // previous year, because AddMonths crosses years.
                    case CWReportPeriodEnum.LastQtr:
                        StartDate = new DateTime(DateTime.Today.Year, startquartermonth, 1, 0, 0, 0, 0); ;
                        StartDate = StartDate.AddMonths(-3);
                        EndDate = StartDate.AddMonths(3).AddDays(-1);
                        break;
                    case CWReportPeriodEnum.ThisMonth:
                        StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0, 0);
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    case CWReportPeriodEnum.LastMonth:
                        StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0, 0);
                        StartDate = StartDate.AddMonths(-1);
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    case CWReportPeriodEnum.All:
                        StartDate = CWDateTime.UnassignedDate;
                        EndDate = CWDateTime.UnassignedDate;
                        break;
                }

                // Labels use dd-MMM-yyyy in the current culture, with one of four forms depending
                // on which ends are set.
                DateRange = "All dates";
                if (StartDate != CWDateTime.UnassignedDate)
                {
                    // Dates are wrapped in '#' and written as MM/dd/yyyy in the invariant culture,
                    // which is the literal form Access SQL reads regardless of the user's locale.
                    datecomparison = DateField + " >= #" + StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                    if (EndDate == CWDateTime.UnassignedDate)
                        DateRange = StartDate.ToString("dd-MMM-yyyy") + " onwards.";
                    else
                        DateRange = StartDate.ToString("dd-MMM-yyyy") + " to " + EndDate.ToString("dd-MMM-yyyy");
                }
                else
                    if (EndDate != CWDateTime.UnassignedDate) DateRange = "Up to " + EndDate.ToString("dd-MMM-yyyy");


                if (EndDate != CWDateTime.UnassignedDate)
                {
                    if (datecomparison != "") datecomparison += " AND ";
                    datecomparison += DateField + " <= #" + EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                }
                // With no dates both fragments are empty, so queries using these placeholders run
                // unfiltered.
                DateRangeSQL_AND = datecomparison == "" ? "" : " AND " + datecomparison;
                DateRangeSQL_WHERE = datecomparison == "" ? "" : " WHERE " + datecomparison;
            }

            // The first call, with true, decides whether the prompt appears; the call with false
            // happens only after OK, and Cancel leaves without opening the template.
            if (CWCore.KillProcess("EXCEL", true))
            {
                if (MessageBox.Show("To create this report, the program needs to shut Excel.\n\nIf you have any spreadsheets open, you should save any changes before continuing.\n\nPress OK to continue, or Cancel to stop the process.", "Confirm shut-down of Excel", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

                CWCore.KillProcess("EXCEL", false);
            }

            Excel.Application excelApp = new Excel.ApplicationClass();
            Excel.Workbook excelWorkbook = null;

            try
            {
                // The third argument opens the template read-only and the second turns off link
                // updates, so the template file is left as it was; the result is written with
                // SaveAs below.
                excelWorkbook = excelApp.Workbooks.Open(ExcelFileName, 0, true, 5, "", "", false, Excel.XlPlatform.xlWindows, "\t", true, false, 0, false, null, null);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to start Microsoft Excel, or file '" + ExcelFileName + "' not found.", "Error creating report");
                excelApp.Quit();
                return;
            }

            try
            {
            foreach (Excel.Worksheet excelWorksheet in excelWorkbook.Worksheets)
            {
                int blankrowcount = 0;
                for (int row = 1; row <= excelWorksheet.Rows.Count; row++)
                {
                    int blankcount = 0;
                    bool onlycollumns = true;
                    for (int col = 1; col < excelWorksheet.Columns.Count; col++)
                    {
                        Excel.Range rCell = (Excel.Range)excelWorksheet.Cells[row, col];
                        Object item = rCell.Value2;
                        if (item == null)
                        {
                            blankcount++;
                            // A row is abandoned after 10 consecutive empty cells. If nothing was
                            // found in it before that, it counts as a blank row, and 10 blank rows
                            // in a row end the sheet; a row with content resets the count. Markers
                            // past such runs are never seen.
                            if (blankcount == 10)
                            {
                                col = excelWorksheet.Columns.Count; // Quick way to end this loop
                                if (onlycollumns)
                                {
                                    blankrowcount++;
                                    // Quick way to end this loop
                                    if (blankrowcount == 10) row = excelWorksheet.Rows.Count;
                                }
                                else
                                    blankrowcount = 0;
                            }
                        }
                        else
                        {
                            String currentcell = item.ToString();
                            // The cell's text, with numbers converted by ToString, must equal an
                            // item's Variable_Name exactly.
                            for (int i = 0; i < arrCellItems.Count; i++)
                            {
                                CWExcelDataItem it = (CWExcelDataItem)arrCellItems[i];
                                if (it.Variable_Name == currentcell)
                                {
                                    // CELL replaces the marker with the single value returned by
                                    // the processed query.
                                    if (it.Command == "CELL")
                                        rCell.Value2 = CWDatabase.GetSingleString(ProcessText(it.SQL_query, null));

                                    // QUERY writes the whole result set with its top-left at the
                                    // marker, one column per result column; a null DataSet leaves
                                    // the marker in place.
                                    if (it.Command == "QUERY")
                                    {
                                        DataSet ds = CWDatabase.GetDataSet(ProcessText(it.SQL_query, null));
                                        if (ds != null)
                                        {
                                            int rownum = row + 1;
                                            // One full-width row, columns A to IV, is inserted
                                            // below the marker for each result row after the
                                            // first, so template content below moves down instead
                                            // of being overwritten; 3 rows insert 2. Inserting at
                                            // the same spot each time works because each insert
                                            // pushes the earlier ones down.
                                            for (int i2 = 1; i2 < ds.Tables[0].Rows.Count; i2++)
                                            {
                                                Excel.Range rCell2 = excelWorksheet.get_Range("A" + rownum.ToString(), "IV" + rownum.ToString());
                                                rCell2.Insert(Excel.XlInsertShiftDirection.xlShiftDown, null);
                                            }
                                            for (int i2 = 0; i2 < ds.Tables[0].Rows.Count; i2++)
                                            {
                                                DataRow row1 = ds.Tables[0].Rows[i2];
                                                for (int i3 = 0; i3 < row1.ItemArray.Length; i3++)
                                                {
                                                    Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[row + i2, col + i3];
                                                    rCell2.Value2 = row1.ItemArray[i3].ToString();
                                                }
                                            }
                                            // An empty result only clears the marker.
                                            if (ds.Tables[0].Rows.Count == 0)
                                            {
                                                Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[row, col];
                                                rCell2.Value2 = "";
                                            }
                                        }
                                    }

                                    // TABLE inserts rows like QUERY, but its columns come from the
                                    // item's field list instead of from every result column.
                                    if (it.Command == "TABLE")
                                    {
                                        DataSet ds = CWDatabase.GetDataSet(ProcessText(it.SQL_query, null));
                                        if (ds != null)
                                        {
                                            int rownum = row + 1;
                                            for (int i2 = 1; i2 < ds.Tables[0].Rows.Count; i2++)
                                            {
                                                Excel.Range rCell2 = excelWorksheet.get_Range("A" + rownum.ToString(), "IV" + rownum.ToString());
                                                rCell2.Insert(Excel.XlInsertShiftDirection.xlShiftDown, null);
                                            }
                                            for (int i2 = 0; i2 < ds.Tables[0].Rows.Count; i2++)
                                            {
                                                ArrayList arrData = new ArrayList();
                                                DataRow row1 = ds.Tables[0].Rows[i2];
                                                // Fields are parsed left to right and each value is
                                                // added to arrData, so a field can use <COL#n> for
                                                // an earlier column of the same row;
                                                // "Name|Town|[TEXT:<COL#0>, <COL#1>]" makes the
                                                // third column join the first two.
                                                String[] fields = it.Extended_data.Split('|');
                                                for (int i3 = 0; i3 < fields.Length; i3++)
                                                {
                                                    Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[row + i2, col + i3];
                                                    String fielddata = ParseFieldData(fields[i3], arrData, row1);
                                                    rCell2.Value2 = fielddata;
                                                    arrData.Add(fielddata);
                                                }
                                            }
                                            if (ds.Tables[0].Rows.Count == 0)
                                            {
                                                Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[row, col];
                                                rCell2.Value2 = "";
                                            }
                                        }
                                    }
                                    // COPY writes a formula into the marker cell and the cells
                                    // below it, one per row of the count query, without inserting
                                    // rows, so it overwrites what is there; a count of zero clears
                                    // the marker and a negative count leaves it.
                                    if (it.Command == "COPY")
                                    {
                                        int rows = CWDatabase.GetSingleInt(ProcessText(it.SQL_query, null));
                                        for (int i2 = 0; i2 < rows; i2++)
                                        {
                                            int currentrow = row + i2;
                                            Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[currentrow, col];
                                            String formula2 = MakeCellReferences(it.Extended_data, currentrow, col);
                                            rCell2.Formula = formula2;
                                        }
                                        if (rows == 0)
                                        {
                                            Excel.Range rCell2 = (Excel.Range)excelWorksheet.Cells[row, col];
                                            rCell2.Value2 = "";
                                        }
                                    }
                                }
                            }
                            blankcount = 0;
                            onlycollumns = false;
                        }

                    }
                }
            }
            }
            catch (Exception)
            {
                // Closing unsaved and quitting before rethrowing keeps a half-filled workbook from
                // staying open in a running Excel.
                excelWorkbook.Close(false, null, null);
                excelApp.Quit();
                throw;
            }

            // ReportName "C:\Reports\Sales" with SaveAsPath "D:\Out\" gives "D:\Out\Sales_"
            // followed by a yyyyMMddhhmmss stamp and ".xls".
            String returnpath = SaveAsPath + ReportName.Substring(ReportPath.Length) + "_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".xls";
            excelWorkbook.SaveAs(returnpath, Excel.XlFileFormat.xlWorkbookNormal, null, null, false, false, Excel.XlSaveAsAccessMode.xlShared, false, false, null, null, null);
            excelWorkbook.Close(false, null, null);
            excelWorkbook = null;
            excelApp.Workbooks.Close();
            excelApp.Quit();
            excelApp = null;
            CWCore.KillProcess("EXCEL", false);

            // Collecting after dropping the references lets the COM wrappers for the Excel objects
            // be released.
            GC.Collect();


            // Starting the saved path opens the finished report for the user.
            Process cmdprocess = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            cmdprocess.StartInfo = startInfo;
            startInfo.FileName = returnpath;
            cmdprocess.Start();
        }

        /// <summary>
        /// Replaces the first "[ROW:n]" with rownum + n and the first "[COL:n]" with
        /// CWExcelFile.MakeColNumber(colnum + n) on each pass, until a pass changes nothing. Tags
        /// are found case-insensitively, and a tag without a closing ']' is left as is. For
        /// "=[COL:-1][ROW:0]*2" at row 5, column 3, the result is MakeColNumber(2) followed by
        /// "5*2".
        /// </summary>
        private String MakeCellReferences(String baseformula, int rownum, int colnum)
        {
            String currentformula = baseformula;
            bool done = false;

            while (!done)
            {
                done = true;
                int pos = currentformula.ToUpper().IndexOf("[ROW:");
                if (pos > -1)
                {
                    int endpos = currentformula.IndexOf("]", pos);
                    if (endpos > -1)
                    {
                        // The text between the tag and ']' is the offset; pos + 5 skips the five
                        // characters of "[ROW:".
                        int newrow = rownum + CWString.StrToInt(currentformula.Substring(pos + 5, endpos - pos - 5));
                        String newformula = "";
                        if (pos > 0) newformula = currentformula.Substring(0, pos);
                        newformula += newrow.ToString();
                        if (endpos < currentformula.Length - 1) newformula += currentformula.Substring(endpos + 1);
                        currentformula = newformula;
                        done = false;
                    }
                }

                pos = currentformula.ToUpper().IndexOf("[COL:");
                if (pos > -1)
                {
                    int endpos = currentformula.IndexOf("]", pos);
                    if (endpos > -1)
                    {
                        int newcol = colnum + CWString.StrToInt(currentformula.Substring(pos + 5, endpos - pos - 5));
                        String newformula = "";
                        if (pos > 0) newformula = currentformula.Substring(0, pos);
                        newformula += CWExcelFile.MakeColNumber(newcol);
                        if (endpos < currentformula.Length - 1) newformula += currentformula.Substring(endpos + 1);
                        currentformula = newformula;
                        done = false;
                    }
                }
            }

            return (currentformula);
        }
        /// <summary>
        /// Produces one TABLE cell value. A plain spec is a column name read from the DataRow; a
        /// bracketed spec loses its first and last characters and is handled by its prefix. An
        /// empty spec gives "", and an unknown prefix gives "#Unknown#".
        /// </summary>
        private String ParseFieldData(String FieldData, ArrayList arrData, DataRow row)
        {
            String returnvalue = "";

            if (FieldData == "") return returnvalue;
            if (FieldData.Substring(0, 1) == "[")
            {
                String realdata = FieldData.Substring(1, FieldData.Length - 2);

                // TEXT: runs the rest through ProcessText, so variables, date placeholders and
                // <COL#n> values all apply.
                if (CWString.StringStarts(realdata, "TEXT:")) return (ProcessText(realdata.Substring(5), arrData));

                // TEXTOPT: tries '@'-separated alternatives and keeps the first that processes to
                // non-empty text; "[TEXTOPT:<COL#1>@<COL#0>]" gives column 1 unless it is empty,
                // then column 0. If all are empty the result is "".
                if (CWString.StringStarts(realdata, "TEXTOPT:"))
                {
                    returnvalue = realdata.Substring(8);
                    String[] colvariables = returnvalue.Split('@');
                    for (int i = 0; i < colvariables.Length; i++)
                    {
                        returnvalue = ProcessText(colvariables[i], arrData);
                        if (returnvalue != "") i = colvariables.Length;
                    }
                    return (returnvalue);
                }


                // CR: keeps only positive amounts, with any "£" removed before parsing; zero and
                // negatives give "". "£12.50" gives "12.5" when StrToDouble reads 12.5.
                if (CWString.StringStarts(realdata, "CR:"))
                {
                    String doublevalue = ProcessText(realdata.Substring(3), arrData);
                    double d = CWString.StrToDouble(doublevalue.Replace("£", ""));
                    if (d > 0) returnvalue = d.ToString();
                    else returnvalue = "";

                    return (returnvalue);
                }


                // DR: keeps only negative amounts and shows them as positive, so "-£8" gives "8";
                // zero and positives give "".
                if (CWString.StringStarts(realdata, "DR:"))
                {
                    String doublevalue = ProcessText(realdata.Substring(3), arrData);
                    double d = CWString.StrToDouble(doublevalue.Replace("£", ""));
                    if (d < 0) { d = -d; returnvalue = d.ToString(); }
                    else returnvalue = "";

                    return (returnvalue);
                }


                // AGO: gives the whole days from the date to today, ignoring time of day; a future
                // date gives "" and today gives "0".
                if (CWString.StringStarts(realdata, "AGO:"))
                {
                    String datevalue = ProcessText(realdata.Substring(4), arrData);
                    DateTime d = CWString.StrToDate(datevalue);
                    String returnvalue2 = "";
                    if (d.Date <= DateTime.Today)
                    {
                        TimeSpan ts = DateTime.Today - d.Date;
                        returnvalue2 = ts.Days.ToString();
                    }

                    return (returnvalue2);
                }


                // AHEAD: gives the whole days from today to the date; a past date gives "" and
                // today gives "0".
                if (CWString.StringStarts(realdata, "AHEAD:"))
                {
                    String datevalue = ProcessText(realdata.Substring(6), arrData);
                    DateTime d = CWString.StrToDate(datevalue);
                    String returnvalue2 = "";
                    if (d.Date >= DateTime.Today)
                    {
                        TimeSpan ts = d.Date - DateTime.Today;
                        returnvalue2 = ts.Days.ToString();
                    }

                    return (returnvalue2);
                }


                // SQL: returns one value from a query; database errors are shown only during this
                // call, and ShowErrors is left false afterwards whatever it was before.
                if (CWString.StringStarts(realdata, "SQL:"))
                {
                    String arg = realdata.Substring(4);
                    arg = ProcessText(arg, arrData);
                    CWDatabase.ShowErrors = true;
                    String result = CWDatabase.GetSingleString(arg);
                    CWDatabase.ShowErrors = false;
                    return (result);
                }
            }
            else
            {
                return CWDatabase.GetString(row, FieldData);
            }
            return "#Unknown#";
        }
    };

}
