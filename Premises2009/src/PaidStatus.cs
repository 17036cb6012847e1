namespace Premises2009
{
	/// <summary>Conditions of booking payment</summary>
	public enum PaidStatus
	{
		/// <summary>No payment here yet, not good </summary>
		Unknown,

		/// <summary>Has not paid yet, this is a problem for the accounts</summary>
		Unpaid,

		/// <summary>Has not paid the full deposit yet, should not be a problem but should be watched</summary>
		Part_paid_under_deposit,

		/// <summary>Had paid the deposit or more, no problem</summary>
		Part_paid_over_deposit,

		/// <summary>Has paid the full total amount</summary>
		Fully_paid,
	}
}
