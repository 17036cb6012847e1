namespace Premises2009
{
	/// <summary>Charge Basis - used in listings of resources on invoices</summary>
	public enum ChargeBasis
	{
        /// <summary>Uses the duration of the booking as the measure for the quantity used</summary>
        Hourly,

        /// <summary>Uses the Quantity as the measure for the quantity used</summary>
        PerUse,

        /// <summary>Uses the Guests as the measure for the quantity used</summary>
        PerHead,
	}
}
