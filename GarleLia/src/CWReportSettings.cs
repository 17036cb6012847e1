/*
 * Holds one report's definition as public fields: separate SQL clause pieces, drill-down target
 * and variables, header texts, and the period or date range. It also keeps column,
 * required-variable and condition lists. Dates start at CWDateTime.UnassignedDate and the period
 * at ThisFY until set.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWReportSettings
	{
		/// <summary>
		/// Each clause is kept on its own so they can be combined into a query.
		/// </summary>
		public string SELECT_query = "";
		public string WHERE_query = "";
		public string GROUP_query = "";
		public string ORDER_query = "";
		public string HAVING_query = "";
		public string Click_through_report = "";
		public string Click_through_vars = "";
		public string Header_text_use1 = "";
		public string Header_text_use2 = "";
		public string Header_text_1 = "";
		public string Header_text_2 = "";
		public string DefaultPeriod = "";
		public int LimitResults;
		public bool Landscape;
		public CWReportPeriodEnum Period = CWReportPeriodEnum.ThisFY;
		public DateTime StartDate = CWDateTime.UnassignedDate;
		public DateTime EndDate = CWDateTime.UnassignedDate;
		public ArrayList arrCols = new ArrayList();
		public ArrayList arrReqVars = new ArrayList();
		public ArrayList arrConditions = new ArrayList();
		public string DateField = "";
		public bool FitTo1PageWide = true;
		public bool Loaded;
		/// <summary>
		/// Starts as "All", with both SQL date fragments empty.
		/// </summary>
		public string DateRange = "All";
		public string DateRangeSQL_WHERE = "";
		public string DateRangeSQL_AND = "";

		public CWReportSettings()
		{
		}

		#region Serialization
		public void SaveReport(string reportname)
		{
		}
		#endregion
	}
}
