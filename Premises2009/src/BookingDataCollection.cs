/*
 * Typed list of BookingData that a family of Load methods fills from the Booking table. Each
 * loader builds an SQL string, fetches a data set and turns every row into a BookingData, with
 * dates written as invariant-culture text between # marks. Most loaders clear only after a data
 * set comes back, so a null result keeps the old contents; LoadFromSQL clears first, and
 * GetByCustomer never clears. Loaded items have Action wired either to MainForm.DataSystem's
 * internal handler or to a handler the caller passes. Static members run counts, date lookups and
 * status updates straight against the table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class BookingDataCollection : CWTabDropTreeDataCollection
    {
        public BookingData this[int index]
        {
            get { return ((BookingData)(List[index])); }
            set { List[index] = value; }
        }
        public void Add(BookingData value)
        {
            List.Add(value);
        }
        public bool Contains(BookingData value)
        {
            return List.Contains(value);
        }
        public int IndexOf(BookingData value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, BookingData value)
        {
            List.Insert(index, value);
        }
        public void Remove(BookingData value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// Covers the whole calendar day with no weekday filter; for example, 5 March 14:30 becomes
        /// 5 March 00:00 to 23:59.
        /// </summary>
        public void LoadOneDay(DateTime oneDay, LocationData location)
        {
            LoadByDateAndTime(oneDay.Date, oneDay.Date.AddDays(1).AddMinutes(-1), null, location);
        }
        /// <summary>
        /// Selects rows by date only, then filters them in memory by weekday, time of day and
        /// location.
        /// </summary>
        public void LoadByDateAndTime(DateTime StartDate, DateTime EndDate, CWWeekdayFlags daysofweek, LocationData location)
        {
            string SQL;
            System.Data.DataSet ds;
            BookingData item;
            bool keep;

            // The query compares whole dates only, with the end pushed to 23:59:59 and the start
            // set to 00:00:00. The clock times of StartDate and EndDate therefore play no part
            // here and are applied in the loop below.
            SQL = "SELECT * FROM Booking WHERE BookingStart <= #" + EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 23:59:59# AND BookingEnd >= #" + StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 00:00:00# ORDER BY BookingStart";
            ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            List.Clear();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                item = new BookingData(ds.Tables[0].Rows[i]);

                keep = true;

                // if we find any problems with this item, we do not keep it

                if (daysofweek != null)
                {
                    // check days of week
                    if (!daysofweek.IsDaySet(item.BookingStart))
                        keep = false;
                }

                //
                // the booking overlaps the start and end dates
                // however, that doesn't mean it actually intersects with the times we're interested in
                //

                if (item.BookingEnd.TimeOfDay < StartDate.TimeOfDay)
                    keep = false;

                // Together with the check above, this compares clock times only and ignores dates.
                // For a 09:00–12:00 window, a booking from 13:00 to 15:00 is dropped and one from
                // 08:00 to 10:00 is kept.
                if (item.BookingStart.TimeOfDay > EndDate.TimeOfDay)
                    keep = false;

                //
                // exclude the booking if the selected location is not part of this booking
                //

                if (location != null && !item.Locations.Contains(location))
                    keep = false;

                // Only kept bookings are hooked to the data system's handler and added.
                if (keep)
                {
                    item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                    List.Add(item);
                }
            }
        }
        /// <summary>
        /// Unlike LoadByDateAndTime, the query includes hours and minutes, so the overlap test uses
        /// the exact start and end times.
        /// </summary>
        public void Load(DateTime StartDate, DateTime EndDate, LocationDataCollection Locations)
        {
            string SQL;
            SQL = "SELECT * FROM Booking WHERE BookingStart <= #" + EndDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "# AND BookingEnd >= #" + StartDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "# ORDER BY BookingStart";
            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            List.Clear();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                BookingData item = new BookingData(ds.Tables[0].Rows[i]);

                // check locations
                bool keep = true;
                // A null Locations keeps every booking. Otherwise a booking is kept when at least
                // one of its locations is in Locations, and the inner loop stops at the first hit.
                if (Locations != null)
                {
                    keep = false;
                    for (int j = 0; j < item.Locations.Count && !keep; j++)
                    {
                        if (Locations.Contains(item.Locations[j]))
                        {
                            keep = true;
                        }
                    }
                }

                if (keep)
                {
                    item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                    List.Add(item);
                }
            }
        }
        public void LoadFromMasterBooking(int MasterBookingID)
        {
            string SQL;

            SQL = "SELECT * FROM Booking WHERE MasterBookingID = " + MasterBookingID.ToString() + " ORDER BY BookingStart";
            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            List.Clear();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                BookingData item = new BookingData(ds.Tables[0].Rows[i]);
                item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                List.Add(item);
            }
        }
        /// <summary>
        /// InvoiceID 0 marks a booking with no invoice. IncludeInvoiceID also brings in bookings
        /// already on that invoice, so they can stay selected.
        /// </summary>
        public void LoadUninvoicedForCustomer(CustomerData customer, int IncludeInvoiceID)
        {
            string SQL;

            SQL = "SELECT * FROM Booking WHERE CustomerID = " + customer.ID.ToString() + " AND (InvoiceID = 0 OR InvoiceID = " + IncludeInvoiceID.ToString() + ") ORDER BY BookingStart";
            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            List.Clear();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                BookingData item = new BookingData(ds.Tables[0].Rows[i]);
                item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                List.Add(item);
            }
        }
        /// <summary>
        /// Condition is appended after WHERE as it stands, so the caller must pass a complete and
        /// valid clause.
        /// </summary>
        public static int CountConditional(string Condition)
        {
            return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE " + Condition);
        }
        /// <summary>
        /// Adds to the current contents without clearing and wires the caller's handler rather than
        /// the data system's. Future includes today's bookings, and Past lists the newest first.
        /// </summary>
        public void GetByCustomer(CustomerData customer, BookingDataPeriod period, CWTabDropTreeDataActionHandler eventHandler)
        {
            string SQL = "SELECT * FROM Booking WHERE CustomerID = " + customer.ID;

            // Any other period value leaves the query with no ORDER BY.
            switch (period)
            {
                case BookingDataPeriod.All:
                    SQL = SQL + " ORDER BY BookingStart";
                    break;
                case BookingDataPeriod.Future:
                    SQL = SQL + " AND BookingStart >= #" + DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# ORDER BY BookingStart";
                    break;
                case BookingDataPeriod.Past:
                    SQL = SQL + " AND BookingStart < #" + DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# ORDER BY BookingStart DESC";
                    break;
            }

            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                BookingData item = new BookingData(ds.Tables[0].Rows[i]);
                item.Action += eventHandler;
                Add(item);
            }
        }
        /// <summary>
        /// Searches by whole date. Forward starts from the day after searchFrom, and backward takes
        /// the latest booking before searchFrom's date, so bookings on searchFrom's own day are
        /// skipped either way.
        /// </summary>
        public static DateTime FindNextBookingDate(DateTime searchFrom, bool Backwards)
        {
            string SQL;
            if (Backwards)
            {
                SQL = "SELECT TOP 1 BookingStart FROM Booking WHERE BookingStart < #" + searchFrom.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# ORDER BY BookingStart DESC";
            }
            else
            {
                SQL = "SELECT TOP 1 BookingStart FROM Booking WHERE BookingStart >= #" + searchFrom.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# ORDER BY BookingStart";
            }
            return CWDatabase.GetSingleDateTime(SQL);
        }
        /// <summary>
        /// An InvoiceID of 0 returns at once and leaves the current contents.
        /// </summary>
        public void LoadForInvoice(int InvoiceID)
        {
            if (InvoiceID == 0) { return; }
            string SQL = "SELECT * FROM Booking WHERE InvoiceID = " + InvoiceID.ToString() + " ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        /// <summary>
        /// Clears before querying, so a null data set leaves the collection empty, unlike the
        /// loaders above.
        /// </summary>
        private void LoadFromSQL(string SQL)
        {
            Clear();

            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                BookingData item = new BookingData(ds.Tables[0].Rows[i]);
                item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                Add(item);
            }
        }
        public void LoadToBeConfirmed()
        {
            int BookingStatus_ToBeConfirmed = 1;
            string SQL = "SELECT * FROM Booking WHERE BookingStatus = " + BookingStatus_ToBeConfirmed.ToString() + " ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        public void LoadToBeInvoiced()
        {
            int BookingStatus_Confirmed = 2;
            string SQL = "SELECT * FROM Booking WHERE BookingStatus = " + BookingStatus_Confirmed.ToString() + " AND InvoiceID = 0 ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        public void LoadOutstandingPayments()
        {
            string SQL = "SELECT * FROM Booking WHERE InvoiceID > 0 AND Balance > 0 ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        /// <summary>
        /// Starts from invoiced bookings with a positive balance and walks backwards, so RemoveAt
        /// does not shift indexes still to be visited. A booking paid below its deposit stays only
        /// if its deposit due date is before today; otherwise it stays only if its balance due date
        /// is before today.
        /// </summary>
        public void LoadOverduePayments()
        {
            LoadOutstandingPayments();
            for (int i = Count - 1; i >= 0; i--)
            {
                BookingData booking = this[i];
                // Worked example: total 500 and balance 400 give 100 paid. Against a deposit of
                // 150 that falls short, so the deposit due date decides.
                double amountpaid = booking.TotalAmount - booking.Balance;

                if (amountpaid < booking.DepositAmount)
                {
                    if (booking.GetDepositDueBy() >= DateTime.Today)
                    {
                        RemoveAt(i);
                    }
                }
                else if (booking.GetBalanceDueBy() >= DateTime.Today)
                {
                    RemoveAt(i);
                }
            }
        }
        public void LoadRequiringRetainerRepayment()
        {
            int BookingStatus_AwaitingPayment = 3;
            string SQL = "SELECT * FROM Booking WHERE BookingStatus = " + BookingStatus_AwaitingPayment.ToString() + " ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        /// <summary>
        /// Takes this customer's bookings with the awaiting-payment status, plus the booking with
        /// BookingID whatever its status.
        /// </summary>
        public void LoadRequiringRetainerRepayment(CustomerData customer, int BookingID)
        {
            int BookingStatus_AwaitingPayment = 3;
            string SQL = "SELECT * FROM Booking WHERE CustomerID = " + customer.ID.ToString() + " AND (BookingStatus = " + BookingStatus_AwaitingPayment.ToString() + " OR BookingID = " + BookingID.ToString() + ") ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        public void LoadReadyForArchive()
        {
            int BookingStatus_Completed = 4;
            string SQL = "SELECT * FROM Booking WHERE BookingStatus = " + BookingStatus_Completed.ToString() + " AND Balance = 0 ORDER BY BookingStart";
            LoadFromSQL(SQL);
        }
        /// <summary>
        /// Both updates touch only invoiced bookings that ended before now and have a zero balance.
        /// Those with no retainer, whether confirmed or awaiting payment, become completed;
        /// confirmed ones with a retainer become awaiting payment. The RetainerAmount tests split
        /// the two sets, so no row matches both updates.
        /// </summary>
        public static void SetCompletedBookings()
        {
            int BookingStatus_Completed = 4;
            int BookingStatus_AwaitingPayment = 3;
            int BookingStatus_Confirmed = 2;
            string SQL;

            SQL = "UPDATE Booking SET BookingStatus = " + BookingStatus_Completed + " WHERE (BookingStatus = " + BookingStatus_Confirmed + " OR BookingStatus = " + BookingStatus_AwaitingPayment + ") AND InvoiceID > 0 AND BookingEnd < #" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "# AND Balance = 0 AND RetainerAmount = 0";
            CWDatabase.ExecuteQuery(SQL);
            SQL = "UPDATE Booking SET BookingStatus = " + BookingStatus_AwaitingPayment + " WHERE BookingStatus = " + BookingStatus_Confirmed + " AND InvoiceID > 0 AND BookingEnd < #" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "# AND Balance = 0 AND RetainerAmount > 0";
            CWDatabase.ExecuteQuery(SQL);
        }
        public void LoadRetainersRefundedByRefund(PaymentData refund)
        {
            string SQL = "SELECT * FROM Booking WHERE RetainerRefundID = " + refund.ID.ToString();
            LoadFromSQL(SQL);
        }
        /// <summary>
        /// Returns awaiting-payment bookings for the customer that have no retainer refund yet
        /// (RetainerRefundID 0) or are already tied to includeRefund. Both arguments are
        /// dereferenced, so neither may be null.
        /// </summary>
        public void LoadNeedingRetainerRefund(CustomerData customer, PaymentData includeRefund)
        {
            int BookingStatus_AwaitingPayment = 3;
            string SQL;

            SQL = "SELECT * FROM Booking WHERE BookingStatus = " + BookingStatus_AwaitingPayment + " AND CustomerID = " + customer.ID.ToString() + " AND (RetainerRefundID = 0 OR RetainerRefundID = " + includeRefund.ID.ToString() + ")";
            LoadFromSQL(SQL);
        }
    }
}
