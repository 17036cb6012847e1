namespace GarleLia
{
	#region CWReportListValueData

	// **** CWReportListValueData Class ****

	// This contains a single name/value pair that is held in an arraylist
	// in the ReportData class.  These name/value pairs can be individually 
    // placed on a report page.

	public class CWReportListValueData
	{
		public string LVName="";
		public string LVValue="";

		public CWReportListValueData(string lvName, string lvData)
		{
			this.LVName=lvName;
			this.LVValue=lvData;
		}
	}
	#endregion
}
