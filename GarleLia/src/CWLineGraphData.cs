/*
 * Holds a list of graph amounts with minimum and maximum bounds; both bounds start at zero and the
 * list starts empty.
 */
using System.Collections;
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Summary description for CWLineGraphData.
	/// </summary>
	public class CWLineGraphData
	{
		public double maxAmount;
		public double minAmount;
		public ArrayList arrAmounts;
		public CWLineGraphData()
		{
			minAmount = 0;
			maxAmount = 0;
			arrAmounts = new ArrayList();
		}
	}
}
