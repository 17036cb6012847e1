namespace Premises2009
{
	/// <summary>Hit position on locations view</summary>
	public enum HitPosition
	{
		/// <summary>Missed anything</summary>
		Nowhere,
	
		/// <summary>Over the left tab of a location</summary>
		LeftTab,
	
		/// <summary>Over free space</summary>
		FreeSpace,
	
		/// <summary>Over a booking</summary>
		Booking,
	
		/// <summary>Over a closure</summary>
		Closure				
	}
}
