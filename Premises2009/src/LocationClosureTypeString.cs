using System;

namespace Premises2009
{
	/// <summary>Routines for converting location closure type to a string</summary>
	public class LocationClosureTypeString
	{
		/// <summary>The strings, one per LocationClosureType value</summary>
		public static String[] values = { "Open", "Closed", "Different tariff", "Restricted" };

		/// <summary>Converts from closure type to string</summary>
		public static String ToString(LocationClosureType type)
		{
			return values[(int)type];
		}
	}
}
