namespace Premises2009
{
	/// <summary>Status of the booking</summary>
	public enum BookedStatus
	{
		/// <summary>Cancelled by the customer since taking the booking. They may have paid something as deposit or in full</summary>
        Cancelled,

		/// <summary>Booking not confirmed but no deposit or full payment or no automatic, irreversible consequences. The booking is almost certain to turn into a confirmed one(just awaiting details of car parking, for instance). Booking will get cancelled if nothing happens by estimated booking date but a note will stay in the system</summary>
		Provisional,			

		/// <summary>Booking or event is confirmed - customers has paid a deposit or in full or there are irreversible consequences (such as a special order for goods which is now coming in or its already been placed)</summary>
		Confirmed,				// some item is already being purchased or part payment has been received

		/// <summary>Booking has been cancelled since a deposit or part payment was made and the booking and items have been removed from the diary but the booking is still available for refund and is marked as needed refund on this list</summary>
		NeedRefund,				

		/// <summary>Booking is in the past, the event has gone ahead and payment has been finished offf. It is now kept only for a record of past business. A booking can be moved into this state from cancelled or confirmed subject to rules below</summary>
		Completed,

		/// <summary>Booking is old and never going to be used again - its not removed from the system because that would corrupt information in other reports</summary>
		Archived,

		/// <summary>Not actually a valid parameter - one is required to book, however</summary>
		NotBooked,
	}
}
