/*
 * Writes a new spreadsheet through Excel's object model, one cell at a time: NewFile starts Excel
 * with an empty workbook, the Set members address a cell of its first sheet by 1-based row and
 * column, SaveFile saves it under the name and format given to NewFile, and CloseFile closes the
 * workbook and quits Excel. MakeColNumber turns a column number into its letters (1 is A, 27 is
 * AA), for building cell references. Report exports (CWReportControl, CWReport's ReportForm) use it.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace GarleLia
{
	public class CWExcelFile
	{
		private Excel.Application excelApp;
		private Excel.Workbook excelWorkbook;
		private Excel.Worksheet excelWorksheet;
		private string fileName = "";
		private Excel.XlFileFormat fileFormat;

		public static string MakeColNumber(int col)
		{
			string letters = "";
			for (; col > 0; col = (col - 1) / 26)
				letters = (char)('A' + (col - 1) % 26) + letters;
			return letters;
		}

		public void NewFile(string FileName, Excel.XlFileFormat FileFormat, bool Visible)
		{
			excelApp = new Excel.ApplicationClass();
			excelApp.Visible = Visible;
			excelWorkbook = excelApp.Workbooks.Add(null);
			excelWorksheet = (Excel.Worksheet)excelWorkbook.Worksheets[1];
			fileName = FileName;
			fileFormat = FileFormat;
		}

		private Excel.Range Cell(int row, int col)
		{
			return (Excel.Range)excelWorksheet.Cells[row, col];
		}

		public void SetCell(int row, int col, string text)
		{
			Cell(row, col).Value2 = text;
		}

		/// <summary>
		/// Merges the block of rows x cols cells whose top-left cell is (row, col).
		/// </summary>
		public void MergeCells(int row, int col, int rows, int cols)
		{
			excelWorksheet.get_Range(MakeColNumber(col) + row, MakeColNumber(col + cols - 1) + (row + rows - 1)).Merge(false);
		}

		public void SetCellAlignment(int row, int col, Excel.XlHAlign alignment)
		{
			Cell(row, col).HorizontalAlignment = alignment;
		}

		public void SetFontStyle(int row, int col, bool bold, bool italic, bool underline)
		{
			Excel.Font font = Cell(row, col).Font;
			font.Bold = bold;
			font.Italic = italic;
			font.Underline = underline;
		}

		public void SetFontSize(int row, int col, string fontName, int size)
		{
			Excel.Font font = Cell(row, col).Font;
			font.Name = fontName;
			font.Size = size;
		}

		/// <summary>
		/// The width is in characters, as Excel counts it.
		/// </summary>
		public void SetColumnWidth(int col, int width)
		{
			Cell(1, col).ColumnWidth = width;
		}

		public void SetNumberFormat(int row, int col, string format)
		{
			Cell(row, col).NumberFormat = format;
		}

		public void SaveFile()
		{
			excelWorkbook.SaveAs(fileName, fileFormat, null, null, false, false, Excel.XlSaveAsAccessMode.xlShared, false, false, null, null, null);
		}

		public void CloseFile()
		{
			excelWorkbook.Close(false, null, null);
			excelApp.Workbooks.Close();
			excelApp.Quit();
			excelWorksheet = null;
			excelWorkbook = null;
			excelApp = null;
		}
	}
}
