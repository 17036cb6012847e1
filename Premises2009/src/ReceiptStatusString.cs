using System;

namespace Premises2009
{
	/// <summary>Routines for converting payment receipt status to a string</summary>
	public class ReceiptStatusString
	{
		/// <summary>The strings, one per ReceiptStatus value</summary>
		public static String[] values = { "Not received", "Not banked", "Not cleared", "Cleared", "Returned to drawer", "Represented", "Failed to clear", "Cancelled", "Returned to customer" };

		/// <summary>Converts from status to string</summary>
		public static String ToString(ReceiptStatus status)
		{
			return values[(int)status];
		}

		/// <summary>The number of statuses</summary>
		public static int GetCount()
		{
			return values.Length;
		}
	}
}
