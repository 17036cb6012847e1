namespace Premises2009
{
	/// <summary>Booking data period?</summary>
	public enum BookingDataPeriod
	{
		/// <summary>Bookings from now until the end of loaded events or from today onwards</summary>
		Future,
		/// <summary>Bookings that started in the past</summary>
		Past,
		/// <summary>All bookings</summary>
		All,
	}
}
