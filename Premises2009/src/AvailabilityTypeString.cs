/*
 * Maps an AvailabilityType to its display name by enum position, returning "unknown" for
 * out-of-range values.
 */
namespace Premises2009
{
	using System;

	public class AvailabilityTypeString
	{
		public static string[] values = { "Infinite", "Asset", "Stock" };

		public static string ToString(AvailabilityType type)
		{
			try
			{
				return values[(int)type];
			}
			catch (Exception)
			{
			}
			return "unknown";
		}

	}
}
