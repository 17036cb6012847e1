/*
 * One view option of a side-bar tab, read from a row of the tab definitions table: the text shown
 * in the tab's combo, a where clause for trees filled from SQL, a match test, the heading and item
 * templates, the grouping, whether archived items are hidden, and how groups and items are sorted.
 * The match test names an item parameter (MatchParam), a condition and a value. With no condition
 * the parameter must equal the value; a date condition (TODAY, TOMORROW, YESTERDAY, NEXTDAYS,
 * NEXTWEEKS, NEXTMONTHS, NEXTYEARS, LASTDAYS, LASTWEEKS, LASTMONTHS, LASTYEARS, the value giving
 * the count) takes the parameter as a date that must fall in that window, which runs from today
 * onwards when the condition names none of these.
 */
using System;
using CWSystem2;

namespace GarleLia
{
	public class CWTabDropTreeOption
	{
		public string OptionText;
		public string WhereClause;
		public string MatchParam;
		public string MatchCondition;
		public string MatchValue;
		public string HeadingText;
		public string ShowText;
		public string groupBy;
		public bool ActiveOnly;
		public string SortItemBy;
		public bool SortItemDesc;
		public bool SortItemNumeric;
		public string SortGroupBy;
		public bool SortGroupDesc;
		public bool SortGroupNumeric;

		public CWTabDropTreeOption(string OptionText, string WhereClause, string Param, string Condition, string Value,
			string HeadingText, string ShowText, string GroupBy, bool ActiveOnly,
			string SortItemBy, bool SortItemDesc, bool SortItemNumeric,
			string SortGroupBy, bool SortGroupDesc, bool SortGroupNumeric)
		{
			this.OptionText = OptionText;
			this.WhereClause = WhereClause;
			this.MatchParam = Param;
			this.MatchCondition = Condition;
			this.MatchValue = Value;
			this.HeadingText = HeadingText;
			this.ShowText = ShowText;
			this.groupBy = GroupBy;
			this.ActiveOnly = ActiveOnly;
			this.SortItemBy = SortItemBy;
			this.SortItemDesc = SortItemDesc;
			this.SortItemNumeric = SortItemNumeric;
			this.SortGroupBy = SortGroupBy;
			this.SortGroupDesc = SortGroupDesc;
			this.SortGroupNumeric = SortGroupNumeric;
		}

		/// <summary>
		/// A combo that holds the option itself shows this text.
		/// </summary>
		public override string ToString()
		{
			return OptionText;
		}

		/// <summary>
		/// True when no parameter is named.
		/// </summary>
		public bool Matches(CWTabDropTreeData item)
		{
			if (MatchParam == "") return true;
			string value = item.GetParam(MatchParam);
			if (MatchCondition == "")
				return String.Compare(value, MatchValue, true) == 0;

			DateTime date;
			if (!DateTime.TryParse(value, out date)) return false;

			int count = CWString.StrToInt(MatchValue);
			DateTime today = DateTime.Today;
			DateTime from = today;
			DateTime to = DateTime.MaxValue;
			switch (MatchCondition)
			{
				case "TODAY": to = today.AddDays(1).AddSeconds(-1); break;
				case "TOMORROW": from = today.AddDays(1); to = today.AddDays(2).AddSeconds(-1); break;
				case "NEXTDAYS": to = today.AddDays(count); break;
				case "NEXTWEEKS": to = today.AddDays(count * 7); break;
				case "NEXTMONTHS": to = today.AddMonths(count); break;
				case "NEXTYEARS": to = today.AddYears(count); break;
				case "YESTERDAY": from = today.AddDays(-1); to = today.AddSeconds(-1); break;
				case "LASTDAYS": from = today.AddDays(-count); to = today.AddSeconds(-1); break;
				case "LASTWEEKS": from = today.AddDays(-count * 7); to = today.AddSeconds(-1); break;
				case "LASTMONTHS": from = today.AddMonths(-count); to = today.AddSeconds(-1); break;
				case "LASTYEARS": from = today.AddYears(-count); to = today.AddSeconds(-1); break;
			}
			return (date >= from) && (date <= to);
		}
	}
}
