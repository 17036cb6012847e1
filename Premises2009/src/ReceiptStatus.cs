namespace Premises2009
{
	/// <summary>Status of a payment receipt</summary>
	public enum ReceiptStatus
	{
        /// <summary>Have told the payee that the payment is due but we have not had the contents of it yet</summary>
        Not_received,

        /// <summary>Have seen the money in the payment but have not yet dispatched it to the bank</summary>
        Not_banked,

		/// <summary>The cheque or order have been sent to the bank but we are awaiting acceptance</summary>
		Not_cleared,

		/// <summary>The cheque or order are in our bank and are accepted as good</summary>
		Cleared,

		/// <summary>The payment has been returned to the drawer and has been destroyed or returned to the customer</summary>
		Returned_to_drawer,

        /// <summary>The paying bank sent the payment back to be re-processed. Usually this is due to the drawer having
        ///insufficient funds at the time.  The payee</summary>
        Represented,

		/// <summary>As with represented, this is because the drawer does not have sufficient funds</summary>
		Failed_to_clear,

		/// <summary>Nothing relates to this receipt so it has been cancelled</summary>
		Cancelled,

		/// <summary>The item has been returned to the drawer because the invoice needed correcting before payment</summary>
		Returned_to_customer
	}
}
