/*
 * Holds a booking together with an HTML string, both public fields that callers set directly.
 */
using CWSystem2;
using System.Windows.Forms;

namespace Premises2009 {
	public class InvoiceBookingData {
		public BookingData Booking;
		public string HTML = "";

		public InvoiceBookingData() {
		}
		public InvoiceBookingData( BookingData Booking, string HTML ) {
			this.Booking = Booking;
			this.HTML = HTML;
		}
	}
}
