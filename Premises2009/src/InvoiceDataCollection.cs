/*
 * Holds a typed list of invoices loaded from the Invoice table by a set of fixed queries. Each
 * load empties the list and refills it through one private loader, which wraps every row in
 * InvoiceData and hooks its Action event to the main form's data system. The static count runs a
 * caller's condition over a union of invoice IDs, statuses and VAT rate IDs. The overdue load
 * reuses the outstanding load and then prunes the list in place.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class InvoiceDataCollection : CWTabDropTreeDataCollection
    {
        /// <summary>
        /// Hides the base indexer so callers get InvoiceData directly; the cast throws if the
        /// underlying list holds any other type.
        /// </summary>
        public new InvoiceData this[int index]
        {
            get { return ((InvoiceData)(List[index])); }
            set { List[index] = value; }
        }
        public void Add(InvoiceData value)
        {
            List.Add(value);
        }
        // an invoice carries its sales-tax rates (VATRateID) in MiscVATRate and in its bookings' charges and hired items
        public static int CountConditional(string Condition)
        {
            // UNION drops duplicate rows, so one invoice yields one row per distinct (InvoiceID,
            // Status, VATRateID): with MiscVATRate 1 and a charge at rate 2 it counts twice.
            // Condition is appended verbatim after WHERE and may use only those three columns.
            return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM (SELECT InvoiceID, Status, MiscVATRate AS VATRateID FROM Invoice"
                + " UNION SELECT i.InvoiceID, i.Status, r.VATRateID FROM (Invoice i INNER JOIN Booking b ON b.InvoiceID = i.InvoiceID)"
                + " INNER JOIN (SELECT BookingID, VATRateID FROM BookingCharge UNION SELECT BookingID, VATRateID FROM BookingHiredItem) r ON r.BookingID = b.BookingID) WHERE " + Condition);
        }
        private void LoadFromSQL(string SQL, params string[] values)
        {
            // Clearing before the query means a null dataset leaves an empty list rather than the
            // previous rows.
            Clear();

            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL, values);
            if (ds == null) { return; }

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                InvoiceData item = new InvoiceData(ds.Tables[0].Rows[i]);
                // Every loaded item reports its actions to the one shared data-system handler.
                item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
                Add(item);
            }
        }
        // invoices the customer still owes on, and those this payment is already allocated to
        public void LoadActiveForCustomer(CustomerData customer, PaymentData payment)
        {
            // Clearing here too means a null customer yields an empty list without querying.
            Clear();
            if (customer == null) { return; }
            string SQL = "SELECT * FROM Invoice WHERE CustomerID = ? AND IsCreditNote = false AND (Balance > 0 OR InvoiceID IN (SELECT InvoiceID FROM PaymentAllocation WHERE PaymentID = ?)) ORDER BY InvoiceNum";
            // The ? placeholders are filled in order: customer ID first, then payment ID.
            LoadFromSQL(SQL, customer.ID.ToString(), payment.ID.ToString());
        }
        // the customer's invoices that no other credit note credits
        public void LoadCreditableForCustomer(CustomerData customer, InvoiceData creditNote)
        {
            Clear();
            if (customer == null) { return; }
            string SQL = "SELECT * FROM Invoice WHERE CustomerID = ? AND IsCreditNote = false AND (CreditNoteID = 0 OR CreditNoteID = ?) ORDER BY InvoiceNum";
            LoadFromSQL(SQL, customer.ID.ToString(), creditNote.ID.ToString());
        }
        public void LoadToBePrinted()
        {
            string SQL = "SELECT * FROM Invoice WHERE Status = ? AND IsCreditNote = false ORDER BY InvoiceNum";
            // The status is passed as the enum's integer value, written as a string.
            LoadFromSQL(SQL, ((int)InvoiceStatus.Not_printed).ToString());
        }
        public void LoadToBeSent()
        {
            string SQL = "SELECT * FROM Invoice WHERE Status = ? AND IsCreditNote = false ORDER BY InvoiceNum";
            LoadFromSQL(SQL, ((int)InvoiceStatus.Not_sent).ToString());
        }
        // sent invoices with something left to pay
        public void LoadOutstanding()
        {
            // The >= test takes every status whose enum value is at or above Unpaid.
            string SQL = "SELECT * FROM Invoice WHERE Status >= ? AND Balance > 0 AND IsCreditNote = false ORDER BY InvoiceNum";
            LoadFromSQL(SQL, ((int)InvoiceStatus.Unpaid).ToString());
        }
        public void LoadOverdue()
        {
            LoadOutstanding();
            // Walks backwards so that RemoveAt never shifts an item that has not been visited yet.
            for (int i = Count - 1; i >= 0; i--)
            {
                InvoiceData invoice = this[i];
                // Amount paid is derived, e.g. total 500 and balance 350 give 150; with a deposit
                // of 200 the deposit due date decides, otherwise the full due date does.
                double amountpaid = invoice.GrandTotalAmount - invoice.Balance;

                if (amountpaid < invoice.DepositAmount)
                {
                    // An invoice stays only when its relevant due date is before today; one due
                    // today is removed as not yet overdue.
                    if (invoice.DepositDueDate.Date >= DateTime.Today)
                    {
                        RemoveAt(i);
                    }
                }
                else if (invoice.FullDueDate.Date >= DateTime.Today)
                {
                    RemoveAt(i);
                }
            }
        }
    }
}
