namespace Premises2009
{
	/// <summary>Location closure type enum</summary>
	public enum LocationClosureType
	{
        /// <summary>The location is open at the times the closure covers</summary>
        open,

        /// <summary>The Location is closed for the duration of the closure</summary>
        closed,

        /// <summary>a closure marked as 'Different Rate' and countains a call to a location that
        ///has a different rate.  \Care  must be  taken nit to reate a loop </summary>
        different_tariff,

        /// <summary>the Location is closed but can be booked for special circumstances</summary>
		restricted
	}
}
