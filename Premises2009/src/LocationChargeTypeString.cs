namespace Premises2009
{
	/// <summary>
	/// Summary description for LocationChargeTypeString.
	/// </summary>
	public class LocationChargeTypeString
	{
		public static string ToString(LocationChargeType type)
		{
			//we do not do the CW localisation, but that does not matter
			//because the customer will not see this string at any point

			string[] d = {"Hourly", "Period", "Surcharge", "Minimum", "Maximum", "Deposit %age", "Minimum Deposit", 
							 "Breakage Deposit", "Minimum Breakage Deposit"};
			return d[(int)type];
		}
	}
}
