using System;
using System.Drawing;

namespace Premises2009
{
	/// <summary>Routines for converting booking status to a string and to its bar colour</summary>
	public class BookedStatusString
	{
		/// <summary>The strings, one per BookedStatus value</summary>
		public static String[] values = { "Cancelled", "Provisional", "Confirmed", "Need refund", "Completed", "Archived", "Not booked" };

		/// <summary>The bar colours, one per BookedStatus value</summary>
		public static Color[] colors = { Color.Red, Color.SteelBlue, Color.Green, Color.Purple, Color.DarkGreen, Color.Gray, Color.Black };

		/// <summary>Converts from status to string</summary>
		public static String ToString(BookedStatus status)
		{
			return values[(int)status];
		}

		/// <summary>Converts from status to colour</summary>
		public static Color ToColor(BookedStatus status)
		{
			return colors[(int)status];
		}
	}
}
