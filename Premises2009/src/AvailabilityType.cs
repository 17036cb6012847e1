namespace Premises2009
{
	/// <summary>Availability type enum</summary>
	public enum AvailabilityType
	{
		/// <summary>unlimited versions, no maintenance</summary>
		Infinite,
		/// <summary>asset type - can only book one at a time, used for maintenance</summary>
		Asset,
		/// <summary>stock type - has a quantity that can be reduced by hiring out</summary>
		Stock,
	}
}
