/*
 * Pairs a list name with its values.
 */
using System.Collections;

namespace GarleLia
{
	public class CWReportListData
	{
		public string ListName = "";
		public ArrayList arrValues = new ArrayList();

		public CWReportListData(string listName)
		{
			ListName = listName;
		}
	}
}
