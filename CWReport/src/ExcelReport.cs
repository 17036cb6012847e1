/*
 * Fills an Excel workbook template with database results and opens a saved copy. LoadReport reads
 * a ".rpx" text file: three skipped lines, then the template path, the date field, the period
 * keyword, and then one CELL, QUERY, TABLE or COPY command per line. Each command is kept as a
 * CWExcelDataItem. CreateReport turns the period into date-range text and SQL fragments, then
 * opens the template read-only. It scans every sheet for cells whose text equals a command's
 * variable name and replaces them with query results, inserting rows as needed. Process,
 * ProcessCols and ProcessText do the placeholder substitution shared by paths, queries and column
 * specs, so LoadReport must run before CreateReport.
 */
namespace CWReport
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using CWSystem2;
    using GarleLia;
    using System.Collections;
    using Excel = Microsoft.Office.Interop.Excel;

    using PeriodEnum = GarleLia.CWReportPeriodEnum;
    
    public class ExcelReport
    {
        /// <summary>
        /// Entries of the form "name=value", applied by Process as plain text replacements, where
        /// "==" stands for a literal "=".
        /// </summary>
        private string[] Variables;
        /// <summary>
        /// Stays Custom when the period line matches none of the keywords; in that case
        /// CreateReport keeps whatever dates LoadReport found.
        /// </summary>
        private PeriodEnum Period = PeriodEnum.Custom;
        private string ExcelFileName = "";
        private string ReportName = "";
        /// <summary>
        /// UnassignedDate marks a missing bound, both here and in EndDate; it drops that side of
        /// the range from the SQL and the display text.
        /// </summary>
        private DateTime StartDate = CWDateTime.UnassignedDate;
        private DateTime EndDate = CWDateTime.UnassignedDate;
        /// <summary>
        /// Set by CreateReport and substituted for &lt;DATERANGE&gt;, &lt;SQL_DATE_AND&gt; and
        /// &lt;SQL_DATE_WHERE&gt;; all three are empty until CreateReport has run with a non-empty
        /// DateField.
        /// </summary>
        private string DateRange = "";
        private string DateRangeSQL_AND = "";
        private string DateRangeSQL_WHERE = "";
        /// <summary>
        /// An empty value makes CreateReport skip the date-range calculation entirely.
        /// </summary>
        private string DateField = "";
        /// <summary>
        /// Commands in file order; when several share a variable name, each of them runs in that
        /// order against the same marker cell.
        /// </summary>
        private ArrayList arrCellItems = new ArrayList();
        /// <summary>
        /// Defaults to 1 January of the current year; ThisFY and LastFY are derived from it, so
        /// callers set it before CreateReport.
        /// </summary>
        public DateTime FYStart = new DateTime(DateTime.Now.Year, 1, 1);
        
        /// <summary>
        /// Folder part of ReportName including the trailing backslash, or empty; it replaces "@" in
        /// the template path and is cut from the saved file name.
        /// </summary>
        private string ReportPath = "";

        public ExcelReport()
        {

        }

        /// <summary>
        /// ReportName is given without the ".rpx" extension; returns true when parsed, or false
        /// after showing any exception in a message box.
        /// </summary>
        public bool LoadReport(string _ReportName, string[] _Variables)
        {
            Application.DoEvents();

            ReportName = _ReportName;
            Variables = _Variables;

            ReportPath = "";
            // A backslash at index 0 or 1 leaves ReportPath empty; for "C:\Rep\Sales" the last
            // backslash is at 6, giving "C:\Rep\".
            int i = ReportName.LastIndexOf("\\");
            if (i > 1)
                ReportPath = ReportName.Substring(0, i + 1);

            StreamReader r = null;
            try
            {
                r = new StreamReader(ReportName + ".rpx");

                r.ReadLine(); // skip heading and instructions
                r.ReadLine(); // skip heading and instructions
                r.ReadLine(); // skip heading and instructions

                // The fourth line is the template path; placeholders are resolved with the current
                // field values, which are empty on a fresh instance, and "@" becomes the report
                // folder.
                ExcelFileName = ProcessText(r.ReadLine(), null).Replace("@", ReportPath);
                DateField = r.ReadLine();
                
                // Matching is exact and case-sensitive; later checks don't undo an earlier match
                // because the keywords are distinct.
                string strPeriod = r.ReadLine();
                if (strPeriod == "ThisFY")
                    Period = PeriodEnum.ThisFY;
                
                if (strPeriod == "LastFY")
                    Period = PeriodEnum.LastFY;
                
                if (strPeriod == "ThisQtr")
                    Period = PeriodEnum.ThisQtr;

                if (strPeriod == "LastQtr")
                    Period = PeriodEnum.LastQtr;

                if (strPeriod == "ThisMonth")
                    Period = PeriodEnum.ThisMonth;

                if (strPeriod == "LastMonth")
                    Period = PeriodEnum.LastMonth;

                if (strPeriod == "Custom")
                    Period = PeriodEnum.Custom;
                
                if (strPeriod == "All")
                    Period = PeriodEnum.All;

                // The caller can supply a custom range through variables named <STARTDATE> and
                // <ENDDATE>; a field changes only when the parsed value differs from
                // UnassignedDate.
                DateTime _StartDate = CWString.StrToDate(Process("<STARTDATE>"));
                if (_StartDate != CWDateTime.UnassignedDate)
                    StartDate = _StartDate;
                DateTime _EndDate = CWString.StrToDate(Process("<ENDDATE>"));
                if (_EndDate != CWDateTime.UnassignedDate)
                    EndDate = _EndDate;

                // Carriage returns are removed so that files with CRLF line endings split into
                // clean lines.
                string EntireReportText = r.ReadToEnd().Replace("\r", "");
                string[] Sections = EntireReportText.Split('\n');
                Application.DoEvents();

                for (int i1 = 0; i1 < Sections.Length; i1++)
                {
                    string ArrayText = Sections[i1];
                    // Line format is COMMAND|variable|query[|extra...]; lines with fewer than
                    // three fields or an unrecognised command are ignored.
                    string[] ArrayItems = ArrayText.Split('|');
                    if ((ArrayItems[0] == "CELL") && (ArrayItems.Length >= 3)) {
                        arrCellItems.Add(new CWExcelDataItem("CELL", ArrayItems[1], ArrayItems[2], "", true));
                    }
                    if ((ArrayItems[0] == "QUERY") && (ArrayItems.Length >= 3))
                    {
                        arrCellItems.Add(new CWExcelDataItem("QUERY", ArrayItems[1], ArrayItems[2], "", false));
                    }
                    if ((ArrayItems[0] == "TABLE") && (ArrayItems.Length >= 3))
                    {
                        // Fields after the query are rejoined with "|" to form the column spec, so
                        // "TABLE|<X>|SELECT ...|Name|[TEXT:a]" gives "Name|[TEXT:a]".
                        string _EXT = "";
                        for (int i2 = 3; i2 < ArrayItems.Length; i2++)
                            _EXT += ArrayItems[i2] + "|";
                        if (_EXT != "")
                            _EXT = _EXT.Substring(0, _EXT.Length - 1);
                        arrCellItems.Add(new CWExcelDataItem("TABLE", ArrayItems[1], ArrayItems[2], _EXT, false));
                    }
                    // The fourth field is the formula template; any fields beyond it are dropped.
                    if ((ArrayItems[0] == "COPY") && (ArrayItems.Length >= 3))
                        arrCellItems.Add(new CWExcelDataItem("COPY", ArrayItems[1], ArrayItems[2], ArrayItems.Length > 3 ? ArrayItems[3] : "", false));

                }
                r.Close();
                Application.DoEvents();
                return true;
            }
            catch (System.Exception exc)
            {
                if (r != null)
                    r.Close();
                System.Windows.Forms.MessageBox.Show("An error ocurred whilst processing the report:\n\n" + exc.Message, "Error processing report");
                Application.DoEvents();
                return false;
            }
        }

        /// <summary>
        /// Replaces &lt;COL#n&gt; with entry n, counting from 0; in TABLE rows the entries are
        /// values already written to earlier columns, so a column can only refer to columns on its
        /// left.
        /// </summary>
        private string ProcessCols (string inputtext, ArrayList arrDataCols) {
            if (arrDataCols == null) {
                return (inputtext);
            }
            string result = inputtext;
            for (int i = 0; i < arrDataCols.Count; i++) {
              result = result.Replace("<COL#" +i.ToString() +">", (string)arrDataCols[i]);
            }
            return (result);
        }

        /// <summary>
        /// Substitutes variables, then column values, then collapses empty separators, so that
        /// blank fields leave no gaps; this applies to SQL text as well as cell text.
        /// </summary>
        private string ProcessText(string text, ArrayList arrData) {
            string result = text;
            result = this.Process(result);
            result = this.ProcessCols(result, arrData);

            // remove 'double spaces'
            bool found = true;
            // Repeats until no pattern remains, because a single Replace can leave a new pair:
            // "a,, ,b" becomes "a, ,b" and then "a,b", and three spaces need two passes.
            while (found) {
                found = false;
                if (result.IndexOf("  ") > -1) {
                    result = result.Replace("  ", " ");
                    found = true;
                }
                if (result.IndexOf(",,") > -1) {
                    result = result.Replace(",,", ",");
                    found = true;
                }
                if (result.IndexOf(", ,") > -1) {
                    result = result.Replace(", ,", ",");
                    found = true;
                }
            }
            return result.Trim();
        }
        
        /// <summary>
        /// The date placeholders are replaced first, then the variables in array order. A variable
        /// value containing &lt;DATERANGE&gt; therefore stays literal, and a later variable can
        /// rewrite text produced by an earlier one.
        /// </summary>
        private string Process(string text)
        {
            string result = text;
            result = result.Replace("<DATERANGE>", this.DateRange);
            result = result.Replace("<SQL_DATE_WHERE>", this.DateRangeSQL_WHERE);
            result = result.Replace("<SQL_DATE_AND>", this.DateRangeSQL_AND);

            if (Variables != null)
            {
              for (int j = 0; j < Variables.Length; j++)
              {
                  string MyVariable = Variables[j];
                  // Protects "==" so that it survives the split on "=": "a==b=c" replaces "a=b"
                  // with "c"; entries without "=" are ignored, and text after a second "=" is
                  // dropped.
                  MyVariable = MyVariable.Replace("==", "$$$CWEQ$$$");
                  string[] ParamArray = MyVariable.Split('=');
                  if (ParamArray.Length > 1)
                  {
                      string OldText = ParamArray[0].Replace("$$$CWEQ$$$", "=");
                      string NewText = ParamArray[1].Replace("$$$CWEQ$$$", "=");
                      result = result.Replace(OldText, NewText);
                  }
              }
            }
            return result;
        }

        /// <summary>
        /// SaveAsPath is joined directly to the file name, so it needs its trailing separator. A
        /// failure while filling sheets quits Excel and rethrows, while a failure to open the
        /// template only shows a message.
        /// </summary>
        public void CreateReport(string SaveAsPath)
        {
            Application.DoEvents();
            string SQLDateRangeString = "";

            // do the date range stuff
            if (DateField != "")
            {
                int m = DateTime.Today.Month;
                // First month of the current quarter: for m=5, (7/3)*3-2 = 4 (April); for m=12,
                // (14/3)*3-2 = 10.
                int StartOfQtr = ((m + 2) / 3) * 3 - 2;
                switch (Period)
                {
                    // Runs from FYStart to the day before its anniversary, so 1 January gives 31
                    // December of the same year.
                    case PeriodEnum.ThisFY:
                        StartDate = FYStart;
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    case PeriodEnum.LastFY:
                        StartDate = FYStart.AddYears(-1);
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    case PeriodEnum.ThisQtr:
                        StartDate = new DateTime(DateTime.Today.Year, StartOfQtr, 1, 0, 0, 0, 0);
                        EndDate = StartDate.AddMonths(3).AddDays(-1);
                        break;
                    case PeriodEnum.LastQtr:
                        StartDate = new DateTime(DateTime.Today.Year, StartOfQtr, 1, 0, 0, 0, 0);
                        // Stepping back three months from a January quarter start moves into
                        // October of the previous year.
                        StartDate = StartDate.AddMonths(-3);
                        EndDate = StartDate.AddMonths(3).AddDays(-1);
                        break;
                    case PeriodEnum.ThisMonth:
                        StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0, 0);
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    case PeriodEnum.LastMonth:
                        StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0, 0);
                        StartDate = StartDate.AddMonths(-1);
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    // Clears both bounds, giving "All dates" and empty SQL fragments; Custom has
                    // no case here, so it keeps the dates from LoadReport.
                    case PeriodEnum.All:
                        StartDate = CWDateTime.UnassignedDate;
                        EndDate = CWDateTime.UnassignedDate;
                        break;
                }
                DateRange = "All dates";
                if (StartDate != CWDateTime.UnassignedDate) {
                    // Dates in SQL are written as #MM/dd/yyyy# with the invariant culture, so the
                    // literal does not depend on the machine's regional settings.
                    SQLDateRangeString = DateField + " >= #" + StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                    if (EndDate == CWDateTime.UnassignedDate) {
                        // Display text uses the current culture's month abbreviations.
                        DateRange = StartDate.ToString("dd-MMM-yyyy") + " onwards.";
                    }
                    else {
                        DateRange = StartDate.ToString("dd-MMM-yyyy") + " to " + EndDate.ToString("dd-MMM-yyyy");
                    }
                }
                else if (EndDate != CWDateTime.UnassignedDate) {
                    DateRange = "Up to " + EndDate.ToString("dd-MMM-yyyy");
                }

                // end of date range stuff
                if (EndDate != CWDateTime.UnassignedDate) {
                    if (SQLDateRangeString != "") {
                        SQLDateRangeString += " AND ";
                    }
                    SQLDateRangeString = SQLDateRangeString + DateField + " <= #" + EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
                }
                // With DateField "D" and both bounds set, the AND form is " AND D >= #...# AND D
                // <= #...#", and the WHERE form starts with " WHERE " instead.
                DateRangeSQL_AND = (SQLDateRangeString != "") ? " AND " + SQLDateRangeString : "";
                DateRangeSQL_WHERE = (SQLDateRangeString != "") ? " WHERE " + SQLDateRangeString : "";
            }

            // The result of the first call decides whether the user is asked before the second
            // call; Cancel returns with only the date fields updated.
            if (CWCore.KillProcess("EXCEL", true))
            {
                if (MessageBox.Show("To create this report, the program needs to shut Excel.\n\nIf you have any spreadsheets open, you should save any changes before continuing.\n\nPress OK to continue, or Cancel to stop the process."
                    , "Confirm shut-down of Excel", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
                CWCore.KillProcess("EXCEL", false);
            }
            Application.DoEvents();

            Excel.Application xlApp = new Excel.ApplicationClass();
            // Open the Workbook:
            Excel.Workbook xlWB = null;
            try {
                // The third argument opens the template read-only, so it is never changed; the
                // filled copy is saved under a new name later.
                xlWB = xlApp.Workbooks.Open(ExcelFileName, 0, true, 5, "", "", false, Excel.XlPlatform.xlWindows, "\t", true, false, 0, false, null, null);
            } catch (Exception){
                // Cannot open excel, or file not found
                MessageBox.Show("Unable to start Microsoft Excel, or file '" + ExcelFileName + "' not found.", "Error creating report");
                xlApp.Quit();
                return;
            }
            Application.DoEvents();

            try {
            foreach (Excel.Worksheet sheet in xlWB.Worksheets)
            {
                // A row is scanned until 10 consecutive empty cells are found. A row whose first
                // such run contains no content counts as blank, and 10 blank rows in a row end the
                // scan of the sheet.
                int _BlankRowCount = 0;
                for (int i = 1; i <= sheet.Rows.Count; i++)
                {
                    int _BlankColumnCount = 0;
                    bool _IsBlankRow = true;
                    for (int j = 1; j < sheet.Columns.Count; j++)
                    {
                        Excel.Range cell = (Excel.Range)sheet.Cells[i, j];
                        object o = cell.Value2;
                        if (o == null)
                        {
                            _BlankColumnCount++;
                            if (_BlankColumnCount == 10)
                            {
                                // Setting the counters to their limits ends the loops after the
                                // next increment: this line ends the column scan, and the one
                                // below ends the row scan of this sheet.
                                j = sheet.Columns.Count; // force end of loop
                                if (_IsBlankRow)
                                {
                                    _BlankRowCount++;
                                    if (_BlankRowCount == 10)
                                    {
                                        i = sheet.Rows.Count; // force end of inner loop
                                    }
                                }
                                else
                                    _BlankRowCount = 0;
                            }
                        }
                        else
                        {
                            // The cell text must equal a command's variable name exactly. Rows
                            // inserted by QUERY or TABLE lie below the current row, so the scan
                            // later passes over the values written into them.
                            string _CellReference = o.ToString();
                            for (int arrIndex = 0; arrIndex < arrCellItems.Count; arrIndex++)
                            {
                                CWExcelDataItem CellInfo = (CWExcelDataItem)(arrCellItems[arrIndex]);
                                if (CellInfo.Variable_Name == _CellReference)
                                {
                                    if (CellInfo.Command == "CELL")
                                        cell.Value2 = CWDatabase.GetSingleString(ProcessText(CellInfo.SQL_query, null));
                                    if (CellInfo.Command == "QUERY")
                                    {
                                        DataSet ds = CWDatabase.GetDataSet(ProcessText(CellInfo.SQL_query, null));
                                        if (ds != null)
                                        {
                                            // Inserts one full row (columns A to IV) below the
                                            // marker for each result row after the first, so that
                                            // results push existing content down; for 4 rows, 3
                                            // inserts are made.
                                            int _ExtraRow = i + 1;
                                            for (int q = 1; q < ds.Tables[0].Rows.Count; q++)
                                            {
                                                Excel.Range r = sheet.get_Range("A" + _ExtraRow.ToString(), "IV" + _ExtraRow.ToString());
                                                r.Insert(Excel.XlInsertShiftDirection.xlShiftDown, null);
                                            }
                                            for (int row = 0; row < ds.Tables[0].Rows.Count; row++)
                                            {
                                                System.Data.DataRow dr = ds.Tables[0].Rows[row];
                                                for (int col = 0; col < dr.ItemArray.Length; col++)
                                                {
                                                    // Results fill a block whose top-left cell is the
                                                    // marker, one column per field; an empty result
                                                    // clears the marker, and a null DataSet leaves it as
                                                    // it is.
                                                    Excel.Range q1 = (Excel.Range)sheet.Cells[i + row, j + col];
                                                    q1.Value2 = dr.ItemArray[col].ToString();
                                                }
                                            }
                                            if (ds.Tables[0].Rows.Count == 0)
                                            {
                                                Excel.Range q1 = (Excel.Range)sheet.Cells[i, j];
                                                q1.Value2 = "";
                                            }
                                        }
                                    }
                                    // Makes the same row insertions as QUERY, but the columns come
                                    // from the spec split on "|". Each column goes through
                                    // ParseFieldData, and arrData collects each row's values for
                                    // <COL#n> references.
                                    if (CellInfo.Command == "TABLE") {  // repeat lines of formula
                                        DataSet ds = CWDatabase.GetDataSet(ProcessText(CellInfo.SQL_query, null));
                                        if (ds != null) {
                                            int _ExtraRow = i + 1;
                                            for (int q = 1; q < ds.Tables[0].Rows.Count; q++) {
                                                Excel.Range r = sheet.get_Range("A" + _ExtraRow.ToString(), "IV" + _ExtraRow.ToString());
                                                r.Insert(Excel.XlInsertShiftDirection.xlShiftDown, null);
                                            }
                                            for (int row = 0; row < ds.Tables[0].Rows.Count; row++) {
                                                ArrayList arrData = new ArrayList();
                                                DataRow dr = ds.Tables[0].Rows[row];
                                                string[] cols = CellInfo.Extended_data.Split('|');
                                                for (int col = 0; col < cols.Length; col++) {
                                                    Excel.Range q1 = (Excel.Range)sheet.Cells[i + row, j + col];
                                                    string _NewData = ParseFieldData(cols[col], arrData, dr);
                                                    q1.Value2 = _NewData;
                                                    arrData.Add(_NewData);
                                                }
                                            }
                                            if (ds.Tables[0].Rows.Count == 0) {
                                                Excel.Range q1 = (Excel.Range)sheet.Cells[i, j];
                                                q1.Value2 = "";
                                            }
                                        }
                                    }
                                    if (CellInfo.Command == "COPY")
                                    {
                                        // Writes the formula Qty times down the column starting at
                                        // the marker, overwriting the cells below without
                                        // inserting rows; a Qty of 0 clears the marker.
                                        int Qty = CWDatabase.GetSingleInt(ProcessText(CellInfo.SQL_query, null));
                                        for (int row = 0; row < Qty; row++)
                                        {
                                            int destrow = i + row;
                                            Excel.Range q1 = (Excel.Range)sheet.Cells[destrow, j];
                                            // Row and column tags are resolved against each
                                            // destination cell, so each copy's references move
                                            // down with it.
                                            string s = MakeCellReferences(CellInfo.Extended_data, destrow, j);
                                            q1.Formula = s;
                                        }
                                        if (Qty == 0)
                                        {
                                            Excel.Range q1 = (Excel.Range)sheet.Cells[i, j];
                                            q1.Value2 = "";
                                        }
                                    }
                                }
                            }
                            // Any non-empty cell restarts the empty-cell run and marks the row as
                            // not blank.
                            _BlankColumnCount = 0;
                            _IsBlankRow = false;
                        }
                    }
                }


            } // end of for each excel sheet
            } catch (Exception) {
                xlApp.Quit();
                throw;
            }

            Application.DoEvents();
            // Saved as SaveAsPath + report name without its folder + "_" + timestamp + ".xls".
            string _NewFileName = SaveAsPath + ReportName.Substring(ReportPath.Length) + "_" +
                DateTime.Now.ToString("yyyyMMddhhmmss") + ".xls";
            // Saved in the xlWorkbookNormal format with shared access mode.
            xlWB.SaveAs(_NewFileName, Excel.XlFileFormat.xlWorkbookNormal,
                null, null, false, false, Excel.XlSaveAsAccessMode.xlShared, false, false, null, null, null);
            // Close the workbook
            xlWB.Close(false, null, null);
            // release excel workbook from memory
            xlWB = null;
            Application.DoEvents();
            
            // Close and quit Excel:
            xlApp.Workbooks.Close();
            // After Quit, the remaining EXCEL processes are ended and a garbage collection is
            // forced to release COM references; Process.Start then opens the saved file with its
            // associated program.
            xlApp.Quit();

            // release COM objects from memory
            xlApp = null;

            // then kill excel instance
            CWCore.KillProcess("EXCEL", false);
            // collect remaining
            GC.Collect();

            // Show in Excel
            System.Diagnostics.Process.Start(_NewFileName);
        }

        /// <summary>
        /// Replaces each [ROW:n] with rownum+n and each [COL:n] with MakeColNumber(colnum+n),
        /// looping until none are left. At row 5, "=A[ROW:-1]" becomes "=A4".
        /// </summary>
        private string MakeCellReferences(string baseformula, int rownum, int colnum) {
            string result = baseformula;
            bool Finished = false;
            while (!Finished) {
                Finished = true;
                // The search for the tag ignores case, but the closing "]" is searched in the
                // original text; a tag without "]" is left in place.
                int startidx = result.ToUpper().IndexOf("[ROW:");
                if (startidx > -1) {
                    int endidx = result.IndexOf("]", startidx);
                    if (endidx > -1) {
                        // The text between "[ROW:" and "]" is parsed by StrToInt as a signed
                        // offset.
                        int newrownum = rownum + CWString.StrToInt(result.Substring(startidx + 5, endidx - startidx - 5));
                        string newresult = "";
                        if (startidx > 0)
                            newresult = result.Substring(0, startidx);
                        newresult += newrownum;
                        if (endidx < result.Length -1)
                            newresult += result.Substring(endidx + 1);
                        result = newresult;
                        Finished = false;
                    }
                }
                startidx = result.ToUpper().IndexOf("[COL:");
                if (startidx > -1) {
                    int endidx = result.IndexOf("]", startidx);
                    if (endidx > -1) {
                        int newcolnum = colnum + CWString.StrToInt(result.Substring(startidx + 5, endidx - startidx - 5));
                        string newresult = "";
                        if (startidx > 0)
                            newresult = result.Substring(0, startidx);
                        newresult += CWExcelFile.MakeColNumber(newcolnum);
                        if (endidx < result.Length - 1)
                            newresult += result.Substring(endidx + 1);
                        result = newresult;
                        Finished = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves one TABLE column spec. An empty spec gives "", a spec starting with "[" is a
        /// directive whose last character is dropped as the closing bracket, and anything else is a
        /// field name read from the row.
        /// </summary>
        private string ParseFieldData(string FieldData, ArrayList arrData, DataRow row) {
            string result = "";
            if (FieldData == "")
                return (result);
            if (FieldData.Substring(0, 1) == "[") {
                string MyQuery = FieldData.Substring(1, FieldData.Length - 2);
                if (CWString.StringStarts(MyQuery, "TEXT:")) {
                    return (ProcessText(MyQuery.Substring(5), arrData));
                }

                // Alternatives are separated by "@", and the first one that is non-empty after
                // substitution wins. "[TEXTOPT:<COL#2>@<COL#1>]" gives column 2's value, or column
                // 1's value when column 2 is blank.
                if (CWString.StringStarts(MyQuery, "TEXTOPT:")) {  // use first non-blank
                    result = MyQuery.Substring(8);
                    string[] tests = result.Split('@');
                    for (int i = 0; i < tests.Length; i++) {
                        result = ProcessText(tests[i], arrData);
                        if (result != "")
                            i = tests.Length;
                    }
                    return (result);
                }
                // CR keeps only positive amounts after "£" is stripped, so "£12.50" gives "12.5"
                // while "-3" and zero give "".
                if (CWString.StringStarts(MyQuery, "CR:")) {  // process as CR
                    string exp = ProcessText(MyQuery.Substring(3), arrData);
                    double amt = CWString.StrToDouble(exp.Replace("£", ""));
                    if (amt > 0.0)
                        result = amt.ToString();
                    else
                        result = "";
                    return (result);
                }
                // DR keeps only negative amounts, without their sign, so "-3" gives "3" while zero
                // and positive amounts give "".
                if (CWString.StringStarts(MyQuery, "DR:")) {  // process as DR
                    string exp = ProcessText(MyQuery.Substring(3), arrData);
                    double amt = CWString.StrToDouble(exp.Replace("£", ""));
                    if (amt < 0.0) {
                        amt = -amt;
                        result = amt.ToString();
                    }
                    else
                        result = "";
                    return (result);
                }
                // Gives the whole days from the date to today, so yesterday gives "1"; dates after
                // today give "". AHEAD below is the mirror image for future dates.
                if (CWString.StringStarts(MyQuery, "AGO:")) {  // process as an interval in the past -
                    string exp = ProcessText(MyQuery.Substring(4), arrData);
                    DateTime _Date = CWString.StrToDate(exp);
                    if (_Date.Date <= DateTime.Today) {
                        TimeSpan sp = DateTime.Today - (_Date.Date);
                        result = (sp.Days).ToString();
                        return (result);
                    }
                    else
                        return ("");
                }
                if (CWString.StringStarts(MyQuery, "AHEAD:")) {  // process as an interval in the future -
                    string exp = ProcessText(MyQuery.Substring(6), arrData);
                    DateTime _Date = CWString.StrToDate(exp);
                    if (_Date.Date >= DateTime.Today) {
                        TimeSpan sp = (_Date.Date) - DateTime.Today;
                        return (sp.Days).ToString();
                    }
                    else
                        return ("");
                }
                // Error display is switched on only for this query and switched off again after
                // it.
                if (CWString.StringStarts(MyQuery, "SQL:")) {  // process as SQL
                    string myquery = MyQuery.Substring(4);
                    myquery = ProcessText(myquery, arrData);
                    CWDatabase.ShowErrors = true;
                    string newresult = CWDatabase.GetSingleString(myquery);
                    CWDatabase.ShowErrors = false;
                    return (newresult);
                }
                // Unrecognised directives are written into the cell as "#Unknown#".
                return ("#Unknown#");
            }
            else {
                return (CWDatabase.GetString(row, FieldData));
            }
        }

    }
}
