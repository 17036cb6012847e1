namespace Premises2009
{
	/// <summary>Charges for locations</summary>
	public enum LocationChargeType
	{
		// these ones are calculated

        /// <summary>the charge is the hourly charge for the booking</summary>
        Hourly,

        /// <summary>the charge is pro-rata of a period hire against the booking duration</summary>
        Period,

        /// <summary>the charge is a percentage of another was computed for this booking</summary>
        Surcharge,

        /// <summary>the charge is a minimum for this booking</summary>
        Minimum,
        /// <summary>the charge is a maximum for this booking</summary>
        Maximum,

        // these ones are taken for the computed booking from a totaliser

        /// <summary>the deposit is the computed deposit amount</summary>
        Deposit,

        /// <summary>the deposit may be our minimum deposit against the booking amount</summary>
        DepositMinimum,

        /// <summary>the retainer is the computed retainer amount</summary>
        Retainer,
		/// <summary>the retainer may be our minimum retainer against the booking amount</summary>
		RetainerMinimum,

		/// <summary>Another name the code uses for Hourly (the per-quarter slot rate)</summary>
		Rate = Hourly,
	}
}
