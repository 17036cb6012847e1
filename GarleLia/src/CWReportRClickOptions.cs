/*
 * Describes one right-click option: its type, displayed text, command and variables. The
 * constructor replaces every field default with the given values, including nulls.
 */
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Summary description for CWReportRClickOptions.
	/// </summary>
	public class CWReportRClickOptions
	{
		public string OptType="REPORT";
		public string Text="<open report>";
		public string Command="";
		public string[] Variables;
	public CWReportRClickOptions(string OptionType, string OptionText, string OptionCommand, string[] OptionVariables)
			{
			OptType=OptionType;
			Text=OptionText;
			Command=OptionCommand;
			Variables=OptionVariables;
		}
	}
}
