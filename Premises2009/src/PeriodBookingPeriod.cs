namespace Premises2009
{
	/// <summary>Bookings period types</summary>
	public enum PeriodBookingPeriod
	{
        /// <summary>For many days</summary>
		daily,
		
        /// <summary>The period starts at the time of day needed and lasts for any number of weeks</summary>
        weekly,
		
        /// <summary>The period starts at the time of day needed and lasts for any number of fortnights</summary>
        fortnightly,
		
        /// <summary>This booking is for many months</summary>
        monthly
	}
}
