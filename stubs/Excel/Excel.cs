/*
 * STAND-IN for Microsoft Excel's COM interop assembly (Microsoft.Office.Interop.Excel). Excel
 * itself cannot be had here, so this plain assembly offers only the members the project calls
 * (001 CWExcelReport and CWExcelFile, 003 ExcelReport) and does their work in memory: each
 * workbook keeps its worksheets' cells in this process, and no Excel process is started.
 * Workbook.SaveAs writes a real file in SpreadsheetML 2003 (the "XML Spreadsheet" format, which
 * Excel and LibreOffice open) whatever file format is asked for: values, formulas (written as
 * R1C1), bold/italic/underline, font name and size, horizontal alignment, number format, merged
 * areas and column widths. Workbooks.Open reads such a file back (values and formulas only);
 * formatting can be set but not read. Values are kept as given: text that looks like a number
 * stays text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlPlatform { xlWindows = 2 }
	public enum XlFileFormat { xlWK1 = 5, xlWorkbookNormal = -4143 }
	public enum XlSaveAsAccessMode { xlShared = 2 }
	public enum XlInsertShiftDirection { xlShiftDown = -4121 }
	public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131, xlHAlignRight = -4152 }

	public class Application
	{
		private Workbooks fWorkbooks = new Workbooks();
		public Workbooks Workbooks { get { return fWorkbooks; } }
		/// <summary>
		/// Setting this shows nothing in this stub; in Excel it shows or hides the application
		/// window.
		/// </summary>
		public bool Visible { get; set; }

		public void Quit()
		{
			fWorkbooks.Close();
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks
	{
		private ArrayList books = new ArrayList();

		/// <summary>
		/// Template is ignored and the workbook always has one sheet named Sheet1. Excel uses the
		/// template when one is given and otherwise creates Application.SheetsInNewWorkbook sheets.
		/// </summary>
		public Workbook Add(object Template)
		{
			Workbook book = new Workbook(this);
			book.Worksheets.Add(new Worksheet("Sheet1"));
			books.Add(book);
			return book;
		}

		/// <summary>
		/// Every argument but Filename is ignored here, so ReadOnly, Password and the rest have no
		/// effect, unlike in Excel.
		/// </summary>
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
		{
			Workbook book = new Workbook(this);
			book.Load(Filename);
			books.Add(book);
			return book;
		}

		public void Close()
		{
			books.Clear();
		}

		internal void Remove(Workbook book)
		{
			books.Remove(book);
		}
	}

	public class Workbook
	{
		private Workbooks owner;
		private Sheets fWorksheets = new Sheets();
		public Sheets Worksheets { get { return fWorksheets; } }

		internal Workbook(Workbooks owner)
		{
			this.owner = owner;
		}

		/// <summary>Closing never saves: the project always passes false.</summary>
		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			owner.Remove(this);
		}

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
			object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
			object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
		{
			const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
			var styles = new Dictionary<string, string>();
			foreach (Worksheet sheet in fWorksheets)
				foreach (Cell c in sheet.cells.Values)
					if (c.StyleKey() != "" && !styles.ContainsKey(c.StyleKey()))
						styles[c.StyleKey()] = "s" + (styles.Count + 1);

			var settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter w = XmlWriter.Create((string)Filename, settings))
			{
				w.WriteStartDocument();
				w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				w.WriteStartElement("Workbook", ss);
				w.WriteAttributeString("xmlns", "ss", null, ss);
				w.WriteStartElement("Styles", ss);
				foreach (var style in styles)
				{
					w.WriteStartElement("Style", ss);
					w.WriteAttributeString("ID", ss, style.Value);
					string[] f = style.Key.Split('\u0001');
					if (f[5] != "")
					{
						w.WriteStartElement("Alignment", ss);
						w.WriteAttributeString("Horizontal", ss, f[5]);
						w.WriteEndElement();
					}
					w.WriteStartElement("Font", ss);
					if (f[0] != "") w.WriteAttributeString("FontName", ss, f[0]);
					if (f[1] != "") w.WriteAttributeString("Size", ss, f[1]);
					if (f[2] == "1") w.WriteAttributeString("Bold", ss, "1");
					if (f[3] == "1") w.WriteAttributeString("Italic", ss, "1");
					if (f[4] == "1") w.WriteAttributeString("Underline", ss, "Single");
					w.WriteEndElement();
					if (f[6] != "")
					{
						w.WriteStartElement("NumberFormat", ss);
						w.WriteAttributeString("Format", ss, f[6]);
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				w.WriteEndElement();
				foreach (Worksheet sheet in fWorksheets)
				{
					w.WriteStartElement("Worksheet", ss);
					w.WriteAttributeString("Name", ss, sheet.Name);
					w.WriteStartElement("Table", ss);
					var widths = new List<int>(sheet.widths.Keys);
					widths.Sort();
					foreach (int col in widths)
					{
						w.WriteStartElement("Column", ss);
						w.WriteAttributeString("Index", ss, col.ToString());
						// Excel's column width counts characters; the file wants points.
						w.WriteAttributeString("Width", ss, (sheet.widths[col] * 5.25 + 5).ToString(CultureInfo.InvariantCulture));
						w.WriteEndElement();
					}
					int row = 0;
					foreach (Cell c in sheet.cells.Values)
					{
						if (c.Row != row)
						{
							if (row != 0) w.WriteEndElement();
							row = c.Row;
							w.WriteStartElement("Row", ss);
							w.WriteAttributeString("Index", ss, row.ToString());
						}
						w.WriteStartElement("Cell", ss);
						w.WriteAttributeString("Index", ss, c.Col.ToString());
						if (c.StyleKey() != "") w.WriteAttributeString("StyleID", ss, styles[c.StyleKey()]);
						if (c.MergeAcross > 0) w.WriteAttributeString("MergeAcross", ss, c.MergeAcross.ToString());
						if (c.MergeDown > 0) w.WriteAttributeString("MergeDown", ss, c.MergeDown.ToString());
						if (c.Formula != null) w.WriteAttributeString("Formula", ss, Cell.ToR1C1(c.Formula));
						if (c.Value != null)
						{
							bool number = c.Value is double || c.Value is int || c.Value is decimal;
							w.WriteStartElement("Data", ss);
							w.WriteAttributeString("Type", ss, number ? "Number" : "String");
							w.WriteString(Convert.ToString(c.Value, CultureInfo.InvariantCulture));
							w.WriteEndElement();
						}
						w.WriteEndElement();
					}
					if (row != 0) w.WriteEndElement();
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndDocument();
			}
		}

		internal void Load(string fileName)
		{
			var doc = new XmlDocument();
			doc.Load(fileName);
			var ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
			foreach (XmlElement ws in doc.SelectNodes("/ss:Workbook/ss:Worksheet", ns))
			{
				Worksheet sheet = new Worksheet(ws.GetAttribute("Name", ns.LookupNamespace("ss")));
				fWorksheets.Add(sheet);
				int row = 0;
				foreach (XmlElement r in ws.SelectNodes("ss:Table/ss:Row", ns))
				{
					row = IndexOf(r, row + 1);
					int col = 0;
					foreach (XmlElement x in r.SelectNodes("ss:Cell", ns))
					{
						col = IndexOf(x, col + 1);
						Cell c = sheet.GetCell(row, col, true);
						string formula = x.GetAttribute("Formula", ns.LookupNamespace("ss"));
						if (formula != "") c.Formula = Cell.FromR1C1(formula);
						XmlElement data = (XmlElement)x.SelectSingleNode("ss:Data", ns);
						if (data != null)
						{
							if (data.GetAttribute("Type", ns.LookupNamespace("ss")) == "Number")
								c.Value = double.Parse(data.InnerText, CultureInfo.InvariantCulture);
							else
								c.Value = data.InnerText;
						}
						string across = x.GetAttribute("MergeAcross", ns.LookupNamespace("ss"));
						if (across != "") col += int.Parse(across);
					}
				}
			}
		}

		private static int IndexOf(XmlElement e, int next)
		{
			string index = e.GetAttribute("Index", "urn:schemas-microsoft-com:office:spreadsheet");
			return index == "" ? next : int.Parse(index);
		}
	}

	public class Sheets : IEnumerable
	{
		private ArrayList sheets = new ArrayList();

		public int Count { get { return sheets.Count; } }

		/// <summary>By 1-based number or by name.</summary>
		public object this[object Index]
		{
			get
			{
				if (Index is string)
				{
					foreach (Worksheet s in sheets)
						if (s.Name == (string)Index) return s;
					// An unknown name gives null here, where Excel throws.
					return null;
				}
				return sheets[Convert.ToInt32(Index) - 1];
			}
		}

		internal void Add(Worksheet sheet)
		{
			sheets.Add(sheet);
		}

		public IEnumerator GetEnumerator()
		{
			return sheets.GetEnumerator();
		}
	}

	public class Worksheet
	{
		internal const int MaxRows = 65536;
		internal const int MaxColumns = 256;
		/// <summary>Keyed by row * 65536 + column, so they sort row by row.</summary>
		internal SortedDictionary<long, Cell> cells = new SortedDictionary<long, Cell>();
		internal Dictionary<int, double> widths = new Dictionary<int, double>();
		public string Name;

		internal Worksheet(string name)
		{
			Name = name;
		}

		public Range Cells { get { return new Range(this, 1, 1, MaxRows, MaxColumns, 0); } }
		public Range Rows { get { return new Range(this, 1, 1, MaxRows, MaxColumns, MaxRows); } }
		public Range Columns { get { return new Range(this, 1, 1, MaxRows, MaxColumns, MaxColumns); } }

		/// <summary>Two corners in A1 style, e.g. ("A5", "IV5"); Cell2 may be null.</summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			// Cell1 must be a single A1 address here. Excel also takes an area such as "A1:B5" or
			// a Range object, both of which this stub throws on.
			int r1, c1, r2, c2;
			Cell.ParseA1((string)Cell1, out r1, out c1);
			if (Cell2 is string)
				Cell.ParseA1((string)Cell2, out r2, out c2);
			else
			{
				r2 = r1;
				c2 = c1;
			}
			return new Range(this, Math.Min(r1, r2), Math.Min(c1, c2), Math.Abs(r2 - r1) + 1, Math.Abs(c2 - c1) + 1, 0);
		}

		internal Cell GetCell(int row, int col, bool create)
		{
			Cell c;
			if (cells.TryGetValue(row * 65536L + col, out c) || !create) return c;
			c = new Cell(row, col);
			cells[row * 65536L + col] = c;
			return c;
		}

		/// <summary>Moves the cells at or below row in columns col..col+cols-1 down by rows.</summary>
		internal void ShiftDown(int row, int col, int rows, int cols)
		{
			var moved = new List<Cell>();
			foreach (Cell c in cells.Values)
				if (c.Row >= row && c.Col >= col && c.Col < col + cols) moved.Add(c);
			foreach (Cell c in moved)
				cells.Remove(c.Row * 65536L + c.Col);
			foreach (Cell c in moved)
			{
				c.Row += rows;
				// Cells pushed past the last row are dropped silently, and formulas are not
				// adjusted. Excel refuses to shift non-blank cells off the sheet and rewrites
				// references to moved cells.
				if (c.Row <= MaxRows) cells[c.Row * 65536L + c.Col] = c;
			}
		}
	}

	public class Range
	{
		private Worksheet sheet;
		private int row, col, rows, cols, count;

		/// <summary>count 0 = the number of cells; Rows and Columns count rows or columns.</summary>
		internal Range(Worksheet sheet, int row, int col, int rows, int cols, int count)
		{
			this.sheet = sheet;
			this.row = row;
			this.col = col;
			this.rows = rows;
			this.cols = cols;
			this.count = count == 0 ? rows * cols : count;
		}

		public int Count { get { return count; } }

		/// <summary>1-based, relative to the range's top-left cell.</summary>
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(sheet, row + Convert.ToInt32(RowIndex) - 1, col + Convert.ToInt32(ColumnIndex) - 1, 1, 1, 0); }
		}

		/// <summary>Reads the top-left cell; writing sets every cell, and "" empties them.</summary>
		public object Value2
		{
			get
			{
				// For a range of more than one cell Excel returns a 1-based object[,] of all
				// values; this stub returns the top-left value only.
				Cell c = sheet.GetCell(row, col, false);
				return c == null ? null : c.Value;
			}
			set
			{
				// An array is stored whole in each cell here, where Excel spreads a 2-D array
				// across the range.
				foreach (Cell c in EachCell())
				{
					c.Value = (value is string && (string)value == "") ? null : value;
					c.Formula = null;
				}
			}
		}

		public object Formula
		{
			set
			{
				foreach (Cell c in EachCell())
				{
					c.Formula = Convert.ToString(value, CultureInfo.InvariantCulture);
					c.Value = null;
				}
			}
		}

		public Font Font { get { return new Font(this); } }

		public object HorizontalAlignment
		{
			set { foreach (Cell c in EachCell()) c.HAlign = (XlHAlign)value; }
		}

		public object NumberFormat
		{
			set { foreach (Cell c in EachCell()) c.NumberFormat = (string)value; }
		}

		/// <summary>Sets the width of every column the range covers, in characters.</summary>
		public object ColumnWidth
		{
			set
			{
				for (int c = col; c < col + cols; c++)
					sheet.widths[c] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
		}

		public void Merge(object Across)
		{
			// Across is ignored: the whole range becomes one merged area, where Excel with Across
			// true merges each row separately.
			Cell c = sheet.GetCell(row, col, true);
			c.MergeAcross = cols - 1;
			c.MergeDown = rows - 1;
		}

		/// <summary>Only shifting down is offered: the cells below move down by the range's height.</summary>
		public object Insert(object Shift, object CopyOrigin)
		{
			sheet.ShiftDown(row, col, rows, cols);
			return true;
		}

		internal IEnumerable<Cell> EachCell()
		{
			for (int r = row; r < row + rows; r++)
				for (int c = col; c < col + cols; c++)
					yield return sheet.GetCell(r, c, true);
		}
	}

	public class Font
	{
		private Range range;

		internal Font(Range range)
		{
			this.range = range;
		}

		public object Bold
		{
			set { foreach (Cell c in range.EachCell()) c.Bold = Convert.ToBoolean(value); }
		}

		public object Italic
		{
			set { foreach (Cell c in range.EachCell()) c.Italic = Convert.ToBoolean(value); }
		}

		public object Underline
		{
			set { foreach (Cell c in range.EachCell()) c.Underline = Convert.ToBoolean(value); }
		}

		public object Name
		{
			set { foreach (Cell c in range.EachCell()) c.FontName = (string)value; }
		}

		public object Size
		{
			set { foreach (Cell c in range.EachCell()) c.FontSize = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
		}
	}

	/// <summary>One cell as kept in memory.</summary>
	internal class Cell
	{
		public int Row, Col;
		public object Value;
		public string Formula;
		public bool Bold, Italic, Underline;
		public string FontName = "";
		public double FontSize;
		public XlHAlign? HAlign;
		public string NumberFormat = "";
		public int MergeAcross, MergeDown;

		public Cell(int row, int col)
		{
			Row = row;
			Col = col;
		}

		/// <summary>"" for a cell with no formatting; otherwise its fields joined, one style each.</summary>
		public string StyleKey()
		{
			string align = HAlign == XlHAlign.xlHAlignCenter ? "Center" : HAlign == XlHAlign.xlHAlignRight ? "Right" : HAlign == XlHAlign.xlHAlignLeft ? "Left" : "";
			string size = FontSize > 0 ? FontSize.ToString(CultureInfo.InvariantCulture) : "";
			string key = string.Join("\u0001", new string[] { FontName, size, Bold ? "1" : "", Italic ? "1" : "", Underline ? "1" : "", align, NumberFormat });
			return key.Replace("\u0001", "") == "" ? "" : key;
		}

		public static string ColumnName(int col)
		{
			string name = "";
			for (; col > 0; col = (col - 1) / 26)
				name = (char)('A' + (col - 1) % 26) + name;
			return name;
		}

		public static void ParseA1(string address, out int row, out int col)
		{
			Match m = Regex.Match(address.ToUpperInvariant(), @"^\$?([A-Z]{1,3})\$?([0-9]+)$");
			if (!m.Success) throw new ArgumentException("Not a cell address: " + address);
			col = 0;
			foreach (char ch in m.Groups[1].Value)
				col = col * 26 + (ch - 'A' + 1);
			row = int.Parse(m.Groups[2].Value);
		}

		/// <summary>"=B3*2" becomes "=R3C2*2": SpreadsheetML keeps formulas in R1C1 style.</summary>
		public static string ToR1C1(string formula)
		{
			return Regex.Replace(formula, @"(?<![A-Za-z0-9_""])\$?([A-Z]{1,3})\$?([0-9]+)(?![A-Za-z0-9_(])", delegate (Match m)
			{
				int row, col;
				ParseA1(m.Value, out row, out col);
				return "R" + row + "C" + col;
			});
		}

		public static string FromR1C1(string formula)
		{
			// Only absolute references such as R3C2 are converted; relative forms like R[-1]C,
			// which Excel writes, are left as they are.
			return Regex.Replace(formula, @"R([0-9]+)C([0-9]+)", m => ColumnName(int.Parse(m.Groups[2].Value)) + m.Groups[1].Value);
		}
	}
}
