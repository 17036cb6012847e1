/*
 * One report definition, read from a .rep file in the layout GarleLia's CWReportControl reads: three
 * lines of heading and instructions, then the SELECT (without the word), WHERE, GROUP BY, ORDER BY
 * and HAVING clauses, the click-through report and its variables, the two header texts, the date
 * field and the default period (a CWReportPeriodEnum name), one a line; then one command a line,
 * its parts split by '|': COL, SET, LET, COMBO, BLANK, IGNORE, SLINE, ELINE, LIST and OPT as there,
 * and SECTION|name, KEYWORDS|word|..., IMAGE|file (beside the .rep unless a full path), LIMIT|rows
 * and LANDSCAPE. Name is the file name without .rep. RunReport fills the variables the report asks
 * for and shows it in a ReportForm.
 */
namespace CWReport
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using CWSystem2;
	using GarleLia;

	public class Report : CWReportSettings
	{
		public string Name = "";
		public string Section = "";
		public string ImageFile = "";
		public string CurrencySymbol = "£";
		public DateTime FYStart = new DateTime(DateTime.Now.Year, 1, 1);
		public List<string> Keywords = new List<string>();
		public ArrayList DefinedLines = new ArrayList();
		public ArrayList Lists = new ArrayList();
		public List<RClickOption> RClickOptions = new List<RClickOption>();
		public Dictionary<string, string> Variables = new Dictionary<string, string>();

		public ArrayList Columns { get { return arrCols; } }
		public ArrayList RequiredVariables { get { return arrReqVars; } }
		public ArrayList IgnoreConditions { get { return arrConditions; } }

		public Report(ReportCollection owner, string fileName)
		{
			Name = Path.GetFileNameWithoutExtension(fileName);
			CurrencySymbol = owner.CurrencyChar;
			owner.CopyVariablesTo(Variables);

			StreamReader r = new StreamReader(fileName);
			r.ReadLine(); // heading and instructions
			r.ReadLine();
			r.ReadLine();
			SELECT_query = r.ReadLine() ?? "";
			WHERE_query = r.ReadLine() ?? "";
			GROUP_query = r.ReadLine() ?? "";
			ORDER_query = r.ReadLine() ?? "";
			HAVING_query = r.ReadLine() ?? "";
			Click_through_report = r.ReadLine() ?? "";
			Click_through_vars = r.ReadLine() ?? "";
			Header_text_1 = r.ReadLine() ?? "";
			Header_text_2 = r.ReadLine() ?? "";
			DateField = r.ReadLine() ?? "";
			DefaultPeriod = r.ReadLine() ?? "";
			string[] lines = r.ReadToEnd().Replace("\r", "").Split('\n');
			r.Close();

			foreach (string line in lines)
			{
				string[] bits = line.Split('|');
				switch (bits[0])
				{
					case "COL":
						if (bits.Length >= 8)
							Columns.Add(new CWReportColumnData(bits[1], CWString.StrToInt(bits[2]), bits[3], bits[4], bits[5], bits[6], bits[7]));
						break;
					case "SET":
						if (bits.Length >= 3)
							RequiredVariables.Add(new RequiredVariable(RequiredVariableType.set, bits[1], bits[2], bits.Length == 3 ? "T" : bits[3]));
						break;
					case "LET":
						if (bits.Length >= 3)
							RequiredVariables.Add(new RequiredVariable(RequiredVariableType.let, bits[1], bits[2], "T"));
						break;
					case "COMBO":
						if (bits.Length >= 6)
							RequiredVariables.Add(new RequiredVariable(RequiredVariableType.combo, bits[1], bits[2], bits[3], bits[4], bits[5], "T"));
						break;
					case "BLANK":
						RequiredVariables.Add(new RequiredVariable(RequiredVariableType.blank, "", "", "T"));
						break;
					case "IGNORE":
						if (bits.Length > 1)
							IgnoreConditions.Add(new CWReportIgnoreCondition(bits[1]));
						break;
					case "SLINE":
					case "ELINE":
						CWReportDefinedLine definedLine = new CWReportDefinedLine(bits[0] == "SLINE");
						for (int i = 1; i < bits.Length; i++)
							definedLine.arrColData.Add(bits[i]);
						DefinedLines.Add(definedLine);
						break;
					case "LIST":
						ListData list = new ListData(bits.Length > 1 ? bits[1] : "");
						for (int i = 2; i < bits.Length; i++)
						{
							string[] pair = bits[i].Split('=');
							if (pair.Length >= 2)
								list.arrValues.Add(new CWReportListValueData(pair[0], pair[1]));
						}
						if (list.arrValues.Count > 0)
							Lists.Add(list);
						break;
					case "OPT":
						if (bits.Length >= 4)
						{
							string[] vars = new string[Math.Max(1, bits.Length - 4)];
							vars[0] = "";
							Array.Copy(bits, 4, vars, 0, bits.Length - 4);
							RClickOptions.Add(new RClickOption(bits[1], bits[2], bits[3], vars));
						}
						break;
					case "SECTION":
						Section = bits.Length > 1 ? bits[1] : "";
						break;
					case "KEYWORDS":
						for (int i = 1; i < bits.Length; i++)
							Keywords.Add(bits[i]);
						break;
					case "IMAGE":
						if (bits.Length > 1)
							ImageFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), bits[1]);
						break;
					case "LIMIT":
						if (bits.Length > 1)
							LimitResults = CWString.StrToInt(bits[1]);
						break;
					case "LANDSCAPE":
						Landscape = true;
						break;
				}
			}
		}

		///<summary>Replace the report's date codes in text, and the report's variables if includeVariables</summary>
		public string Process(string text, bool includeVariables)
		{
			string result = text;
			result = result.Replace("<DATERANGE>", DateRange);
			result = result.Replace("<SQL_DATE_WHERE>", DateRangeSQL_WHERE);
			result = result.Replace("<SQL_DATE_AND>", DateRangeSQL_AND);
			result = result.Replace("<SQL_START_DATE>", "#" + StartDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#");
			result = result.Replace("<SQL_END_DATE>", "#" + EndDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#");
			result = result.Replace("<SHOW_START_DATE>", StartDate.ToString("dd-MMM-yyyy"));
			result = result.Replace("<SHOW_END_DATE>", EndDate.ToString("dd-MMM-yyyy"));
			if (includeVariables)
			{
				foreach (KeyValuePair<string, string> variable in Variables)
					result = result.Replace(variable.Key, variable.Value);
			}
			return result;
		}

		///<summary>Fill the header texts once the date range is known</summary>
		public void ProcessPostHeaders()
		{
			Header_text_use1 = Process(Header_text_1, true);
			Header_text_use2 = Process(Header_text_2, true);
		}

		///<summary>Ask for the variables the report needs that it was not given, set its period, and show it</summary>
		public void RunReport(string currencySymbol)
		{
			CurrencySymbol = currencySymbol;

			for (int i = 0; i < RequiredVariables.Count; i++)
			{
				RequiredVariable rv = (RequiredVariable)RequiredVariables[i];
				if (rv.VarName == "" || Variables.ContainsKey(rv.VarName))
					continue;
				string value = "";   // a SET variable is filled by ReportForm.ChangeSETVariables
				if (rv.VariableType == RequiredVariableType.let)
					value = CWString.ParseText(rv.VarSQL);
				if (rv.VariableType == RequiredVariableType.combo)
				{
					CWGetComboDialog dlg = new CWGetComboDialog();
					dlg.SQL = Process(rv.VarSQL, true);
					dlg.ShowFields = rv.ShowFields;
					dlg.ReturnFields = rv.ReturnFields;
					dlg.Prompt = rv.VarPrompt;
					dlg.ShowDialog();
					value = dlg.Result;
				}
				Variables.Add(rv.VarName, value);
			}

			DateTime date = CWString.StrToDate(Process("<STARTDATE>", true));
			if (date != CWDateTime.UnassignedDate)
				StartDate = date;
			date = CWString.StrToDate(Process("<ENDDATE>", true));
			if (date != CWDateTime.UnassignedDate)
				EndDate = date;
			string period = Process("<SHOWDATES>", true);
			if (period == "<SHOWDATES>")
				period = DefaultPeriod;
			if (Enum.IsDefined(typeof(CWReportPeriodEnum), period))
				Period = (CWReportPeriodEnum)Enum.Parse(typeof(CWReportPeriodEnum), period);

			new ReportForm(this).Show();
		}
	}
}
