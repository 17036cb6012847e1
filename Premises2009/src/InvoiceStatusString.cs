using System;

namespace Premises2009
{
	/// <summary>Routines for converting invoice status to a string</summary>
	public class InvoiceStatusString
	{
		/// <summary>The strings</summary>
        public static String[] values = { "Not raised", "Not printed", "Not sent", "Unpaid", "Part paid", "Deposit paid", "Fully paid" };
		
		/// <summary>Converts from status to string</summary>
		public static String ToString(InvoiceStatus status)
		{
			return values[(int)status];
		}
	}
}
