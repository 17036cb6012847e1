/*
 * Maps each TimeLineSpan value to a fixed label through one shared array, and fills a combo box
 * with the same labels.
 */
using System.Windows.Forms;
namespace Premises2009
{
	public class TimeLineSpanString
	{
		/// <summary>
		/// ToString uses the enum's integer value as the index here, so entry i labels value i, and
		/// FillCombo adds the entries in this same order.
		/// </summary>
		static string[] results = {"6 hours to view",
									  "12 hours to view",
									  "1 day to view",
									  "2 days to view",
									  "4 days to view",
									  "1 week to view",
									  "2 weeks to view",
									  "1 month to view",
									  "2 months to view",
									  "3 months to view",
									  "6 months to view",
									  "1 year to view"};
		public static string ToString(TimeLineSpan timeSpan)
		{
			return results[(int)timeSpan];
		}

		public static void FillCombo(ComboBox combo)
		{
			for (int i=0; i<results.Length; i++)
			{
				// Items are appended, not replaced.
				combo.Items.Add(results[i]);
			
			}
		} 


	}
}
