using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>Status of an invoice</summary>
	public enum InvoiceStatus
	{
		/// <summary>Not raised an invoice yet, usually new and not had time to produce it yet</summary>
        Not_raised,

        /// <summary>Another name the code uses for Not_raised</summary>
        Not_saved = Not_raised,

		/// <summary>Not printed the invoice yet</summary>
		Not_printed,

		/// <summary>Printed the invoice but not sent it</summary>
		Not_sent,

        /// <summary>Column sent, that customer has the invoice but we are awaiting full payment</summary>
        Unpaid,
		
        ///<summary>Some payments have been made but not towards the deposit so still awaiting full payment</summary>
        Part_paid,
		
        /// <summary>Customer has sent payment for deposit so only awaiting full payment before the event</summary>
        Deposit_paid,
		
        /// <summary>Paid in full and awaiting the event</summary>
        Fully_paid
	}
}
