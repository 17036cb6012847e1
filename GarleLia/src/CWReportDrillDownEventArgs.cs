/*
 * Names the report to open and the variables passed to it.
 */
using System.Windows.Forms;

namespace GarleLia
{
	public class CWReportDrillDownEventArgs
	{
		public string ReportName = "";
		public string[] vars;

		public CWReportDrillDownEventArgs()
		{
		}

		public CWReportDrillDownEventArgs(string ReportName, string[] vars)
		{
			this.ReportName = ReportName;
			this.vars = vars;
		}
	}
}
