/*
 * Keeps a typed list of TransactionData rows and turns invoices and payments into balanced sets of
 * ledger transactions in the database. For each document the Handle methods build the rows it
 * needs, load the rows already stored for it, and hand both to AdjustDatabaseTransactions. That
 * method reuses stored rows by account, adds missing ones, deletes leftovers, saves all of them,
 * and updates account and customer balances. The Void methods zero the stored amounts through the
 * same path, and the Delete methods pass an empty required set so every stored row is removed. The
 * rest of the class reads a customer's accounts-receivable history and balance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CWSystem2;
using CWAccounting.UK;

namespace Premises2009
{
    /// <summary>
    /// Typed wrapper over the base class's untyped List, so each item is cast to TransactionData
    /// when read.
    /// </summary>
    public class TransactionDataCollection : GarleLia.CWTabDropTreeDataCollection
    {
        public TransactionData this[int index]
        {
            get { return (TransactionData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(TransactionData value)
        { this.List.Add(value); }

        public bool Contains(TransactionData value)
        { return this.List.Contains(value); }

        public int IndexOf(TransactionData value)
        { return List.IndexOf(value); }

        public void Insert(int index, TransactionData value)
        { List.Insert(index, value); }

        public void Remove(TransactionData value)
        { List.Remove(value); }

        /// <summary>
        /// Gets the customer's balance from the sum of their accounts-receivable rows up to and
        /// including the end date, plus the customer's opening balance. A null customer or an
        /// unassigned date gives 0 with no query.
        /// </summary>
        public double GetARCustomerBalance(CustomerData customer, DateTime BalanceAtEndDate)
        {
            if (customer == null) return 0;
            if (BalanceAtEndDate == CWDateTime.UnassignedDate) return 0;

            int AccountID = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable).ID;

            // Dates are written as MM/dd/yyyy inside # delimiters using the invariant culture, so
            // the machine's locale cannot swap the day and the month.
            string SQL = "SELECT SUM(Amount) FROM Transaction WHERE CustomerID = " + customer.ID.ToString()
                + " AND AccountID = " + AccountID.ToString() + " AND TransDate <= #" + BalanceAtEndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                + "#";

            double AccountBalance = CWDatabase.GetSingleDouble(SQL);
            
            return AccountBalance + customer.OpeningBalance;
        }

        /// <summary>
        /// Appends the customer's accounts-receivable rows to this collection without clearing it
        /// first. An unassigned start or end date leaves that side of the range open.
        /// </summary>
        public void LoadARCustomer(CustomerData customer, DateTime StartDate, DateTime EndDate)
        {
            if (customer == null) return;

            int AccountID = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable).ID;

            string SQL = "SELECT * FROM Transaction WHERE CustomerID = " + customer.ID.ToString()
                + " AND AccountID = " + AccountID.ToString();
            if (StartDate != CWDateTime.UnassignedDate)
                SQL += " AND TransDate >= #" + StartDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
            if (EndDate != CWDateTime.UnassignedDate)
                SQL += " AND TransDate <= #" + EndDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";

            SQL += " ORDER BY TransDate, Amount DESC"; // Keep debits before credits, required for Trans Balance


            DataSet ds = CWDatabase.GetDataSet(SQL);
            this.LoadFromDataSet(ds);
        }

        /// <summary>
        /// Reads only the first table of the DataSet, adds one TransactionData per row in row
        /// order, and appends to whatever is already here.
        /// </summary>
        public void LoadFromDataSet(DataSet ds)
        {
            if (ds == null) return;

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                this.Add(new TransactionData(ds.Tables[0].Rows[i]));
            }
        }

        /// <summary>
        /// The next reference is one more than the largest reference stored in the Transaction
        /// table.
        /// </summary>
        public static int GetNextTransactionRef()
        {
            return 1 + CWDatabase.GetSingleInt("SELECT MAX(TransactionRef) FROM Transaction");
        }

        /// <summary>
        /// Builds one row for the given document and account and adds it to this collection. A zero
        /// amount adds nothing, so AdjustDatabaseTransactions deletes any stored row for that
        /// account. Invoice and payment fields are filled from whichever type the data is. For any
        /// other type, only the account, amount and tax box are set.
        /// </summary>
        private void AddRequiredTransaction(PremisesData data, AccountData account, double Amount, VATBox SalesTaxBox)
        {
            if (Amount == 0) return; // no transactions needed for $0 amounts

            TransactionData t = new TransactionData();
            t.Account = account;
            t.Amount = Amount;
            if (data is InvoiceData)
            {
                InvoiceData i = data as InvoiceData;
                t.InvoiceID = i.ID;
                t.Customer = i.Customer;
                if (i.IsCreditNote)
                {
                    if (i.IsRetainerCredit)
                        t.Name = "Retainer credit for booking";
                    else
                        t.Name = "Credit note " + i.InvoiceNum.ToString("0");
                }
                else
                    t.Name = "Invoice " + i.InvoiceNum.ToString("0");
                // Format "0" writes the invoice number with no decimal places.
                t.Reference = i.InvoiceNum.ToString("0");
                t.TransDate = i.InvoiceDate;
                if (i.IsCreditNote)
                    t.TransType = TransactionType.CreditNote;
                else
                    t.TransType = TransactionType.Invoice;
            }
            if (data is PaymentData)
            {
                PaymentData p = data as PaymentData;
                t.PaymentID = p.ID;
                t.Customer = p.Customer;
                t.Name = p.Name;
                t.Reference = p.Reference;
                t.TransDate = p.PaymentDate;
                if (p.IsRefund)
                    t.TransType = TransactionType.Refund;
                else
                    t.TransType = TransactionType.Payment;
            }

            t.SalesTaxType = SalesTaxBox;
            this.Add(t);
        }

        /// <summary>
        /// Retainer credits and ordinary invoices or credit notes get different sets of four rows.
        /// The rows are then reconciled against the ones already stored for this invoice or credit
        /// note.
        /// </summary>
        public static void HandleInvoiceTransactions(InvoiceData invoice)
        {
            TransactionDataCollection requiredTransactions = new TransactionDataCollection();

            // Create a list of required or "RequiredTransactions" based on data in this object
            // Do NOT populate the TransactionRef - that should be handled elsewhere so related
            // details (just TransactionRef) for linked transactions are handled all at once.
            if (invoice.IsRetainerCredit) // link to booking and fill in retainer info
            {
                AccountData theARAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable);
                AccountData theSalesTaxAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.SalesTaxControl);
                AccountData theRetainerWithheldAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.RetainersWithheld);
                AccountData theRetainerLiabilityAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.RetainerLiability);
                
                BookingData booking = MainForm.DataSystem.CreateBookingData(invoice.RetainerCreditInfo.BookingID);
                double RetainerSalesTaxPercentage = booking.GetRetainerSalesTaxPercentage();
                // Works out the tax contained in a tax-inclusive withheld amount. For example, 120
                // withheld at 20% gives 120 - round(120 / 1.2) = 120 - 100 = 20 of tax.
                double RetainerSalesTaxAmount = invoice.RetainerCreditInfo.AmountWithheld - CWNumeric.RoundOff(invoice.RetainerCreditInfo.AmountWithheld / (1.0 + RetainerSalesTaxPercentage / 100.0));

                // In this branch the four amounts sum to zero: G + (W - G) - (W - T) - T. With G =
                // 150, W = 120 and T = 20 the rows are 150, -30, -100 and -20.
                requiredTransactions.AddRequiredTransaction(invoice, theARAccount, invoice.GrandTotalAmount, VATBox.Standard1); // Credited to A/R
                requiredTransactions.AddRequiredTransaction(invoice, theRetainerLiabilityAccount, -invoice.GrandTotalAmount + invoice.RetainerCreditInfo.AmountWithheld, VATBox.Standard1);
                requiredTransactions.AddRequiredTransaction(invoice, theRetainerWithheldAccount, -(invoice.RetainerCreditInfo.AmountWithheld - RetainerSalesTaxAmount), VATBox.NonStandard);
                requiredTransactions.AddRequiredTransaction(invoice, theSalesTaxAccount, -RetainerSalesTaxAmount, VATBox.OutputTax);
            }
            else
            {
                AccountData theARAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable);
                AccountData theSalesTaxAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.SalesTaxControl);
                AccountData theHireAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.HireIncome);
                AccountData theRetainersLiabilityAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.RetainerLiability);

                double RetainerAmount = 0;
                double RetainerSalesTaxAmount = 0;
                // A credit note reverses the retainer split of its linked invoice by negating it.
                // A credit note with no linked invoice keeps both retainer figures at 0, so the
                // whole subtotal goes to hire income and the liability row is skipped as zero.
                if (invoice.IsCreditNote)
                {
                    if (invoice.LinkedInvoice != null)
                    {
                        RetainerAmount = -invoice.LinkedInvoice.GetRetainerAmount();
                        RetainerSalesTaxAmount = -invoice.LinkedInvoice.GetRetainerSalesTaxAmount();
                    }
                }
                else
                {
                    RetainerAmount = invoice.GetRetainerAmount();
                    RetainerSalesTaxAmount = invoice.GetRetainerSalesTaxAmount();
                }

                // The four rows sum to GrandTotal - SalesTax - SubTotal, which is zero whenever
                // the grand total is the subtotal plus tax. For example, with subtotal 500, tax
                // 100, grand 600, retainer 200 and retainer tax 40, the rows are 600, -60, -300
                // and -240.
                requiredTransactions.AddRequiredTransaction(invoice, theARAccount, invoice.GrandTotalAmount, VATBox.Standard1); // Credited to A/R
                requiredTransactions.AddRequiredTransaction(invoice, theSalesTaxAccount, -(invoice.SalesTaxAmount - RetainerSalesTaxAmount), VATBox.OutputTax);
                requiredTransactions.AddRequiredTransaction(invoice, theHireAccount, -(invoice.SubTotalAmount - RetainerAmount), VATBox.NonStandard);
                requiredTransactions.AddRequiredTransaction(invoice, theRetainersLiabilityAccount, -(RetainerAmount + RetainerSalesTaxAmount), VATBox.Standard1);
            }

            // Get the transactions that have been created for this invoice already, if any
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            // Stored rows are loaded by the same transaction type the required rows will carry, so
            // the matching by account compares like with like.
            if (invoice.IsCreditNote)
                currentTransactions.LoadTransactionsForCreditNote(invoice);
            else
                currentTransactions.LoadTransactionsForInvoice(invoice);

            currentTransactions.AdjustDatabaseTransactions(requiredTransactions);
        }

        /// <summary>
        /// A payment gives two opposite rows of equal size, which always balance. The credit to
        /// accounts receivable is negative and the debit to the payment method's account is
        /// positive.
        /// </summary>
        public static void HandlePaymentTransactions(PaymentData payment)
        {
            TransactionDataCollection requiredTransactions = new TransactionDataCollection();

            // Create a list of required or "RequiredTransactions" based on data in this object
            // Do NOT populate the TransactionRef - that should be handled elsewhere so related
            // details (just TransactionRef) for linked transactions are handled all at once.
            AccountData theARAccount = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable);
            AccountData thePaymentMethodAccount = payment.Method.Account;

            requiredTransactions.AddRequiredTransaction(payment, theARAccount, -payment.Amount, VATBox.Standard1); // Credited to A/R
            requiredTransactions.AddRequiredTransaction(payment, thePaymentMethodAccount, payment.Amount, VATBox.Standard1); // To the asset account like Bank / Cash etc.

            // Get the transactions that have been created for this payment already, if any
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            if (payment.IsRefund)
                currentTransactions.LoadTransactionsForRefund(payment);
            else
                currentTransactions.LoadTransactionsForPayment(payment);

            currentTransactions.AdjustDatabaseTransactions(requiredTransactions);
        }

        /// <summary>
        /// Called on the stored rows for one document, with the rows that document should now have.
        /// On return, this collection holds exactly the saved rows, and every stored row that was
        /// not replaced has been deleted from the database.
        /// </summary>
        private void AdjustDatabaseTransactions(TransactionDataCollection requiredTransactions)
        {
            // Usually there should only be one customer per transaction set, except when it's something
            // like a payment where even after payments are assigned to bookings, we still have to leave
            // a 1-sided credit or a 1-sided debit in A/R due to the way we currently treat refunds.
            CustomerData OldCustomer = null;
            CustomerData NewCustomer = null;

            // Every row in the set shares one reference. It is taken from the first stored row, or
            // is a new reference when nothing was stored yet.
            int newRef = 0; // Will use this ref # for all transactions in this transaction set
            if (this.Count == 0) // Got to find the next transaction ref for this set
                newRef = GetNextTransactionRef();
            else
            {
                newRef = this[0].TransactionRef; // use the same transaction ref for all in this set

                // Kept so that, if the document has moved to another customer, the previous
                // customer's balance is recalculated as well.
                OldCustomer = this[0].Customer; // For updating customer balance, which could have changed due to refunds
            }

            // Create new transactions as required, or delete extraneous ones, or reassign deleted ones...
            for (int i = 0; i < requiredTransactions.Count; i++)
            {
                // Only the first required row's customer is taken as the new customer. An empty
                // required set leaves it null.
                if (i == 0) 
                    NewCustomer = requiredTransactions[0].Customer;

                requiredTransactions[i].TransactionRef = newRef;
                requiredTransactions[i].Handled = true;

                // Matching is by account, using the first stored row with that account. A required
                // row that matches takes over the stored row's ID and slot, so the database row is
                // updated rather than inserted. Two required rows on the same account end up in
                // one slot, and the later one wins.
                int foundIndex = FindIndexOfAccount(requiredTransactions[i].Account);
                if (foundIndex > -1)
                {
                    requiredTransactions[i].ID = this[foundIndex].ID; // Just copy the ID straight across
                    this[foundIndex] = requiredTransactions[i];
                }
                else
                {
                    this.Add(requiredTransactions[i]);
                }
            }

            // Going backwards keeps the indexes of rows not yet visited valid after a Remove. The
            // account is read before removal, so its balance is still refreshed for a deleted row.
            for (int i = this.Count - 1; i >= 0; i--) // Loop in reverse to delete properly
            {
                AccountData TermsAccount = this[i].Account;

                // Delete current transactions that don't match required list
                if (!this[i].Handled)
                {
                    // Rows the first loop did not replace or append are the stored ones the
                    // document no longer needs. Any of those not flagged Handled are deleted here.
                    this[i].Delete();
                    Remove(this[i]);
                }
                
                // Whether the transaction is handled/saved or whether it gets deleted from collection & database
                // we want to update each account balance because it may have changed.
                TermsAccount.UpdateBalance();
            }

            // Save current transactions if changed (done after this loop to take advantade of dataset)
            for (int i = 0; i < this.Count; i++)
            {
                // Runs only after deletions, so only rows that remain are saved.
                this[i].Save("Amount");
            }

            // Update customer account balances if changed
            if (OldCustomer != null && OldCustomer != NewCustomer)
                OldCustomer.UpdateBalance(true);

            if (NewCustomer != null)
                NewCustomer.UpdateBalance(true);
        }

        /// <summary>
        /// Linear search that returns the first row whose account compares equal with ==, or -1 if
        /// there is none.
        /// </summary>
        private int FindIndexOfAccount(AccountData account)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Account == account)
                    return i;
            } 
            return -1;
        }

        // Generates a set of transactions where everything is 0 so that everything is voided
        public static void VoidInvoiceTransactions(InvoiceData invoice)
        {
            // The stored rows themselves are zeroed, prefixed with VOID and used as the required
            // set. Each one therefore finds itself by account in AdjustDatabaseTransactions and is
            // saved in place with amount 0. This path bypasses AddRequiredTransaction, so the zero
            // rows are kept, not deleted.
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            if (invoice.IsCreditNote)
                currentTransactions.LoadTransactionsForCreditNote(invoice);
            else
                currentTransactions.LoadTransactionsForInvoice(invoice);

            TransactionDataCollection newTransactions = new TransactionDataCollection();
            for (int i = 0; i < currentTransactions.Count; i++)
            {
                TransactionData t = currentTransactions[i];
                t.Amount = 0;
                t.Name = "VOID: " + t.Name;
                newTransactions.Add(t);
            }
            currentTransactions.AdjustDatabaseTransactions(newTransactions);
        }

        public static void DeleteInvoiceTransactions(InvoiceData invoice)
        {
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            if (invoice.IsCreditNote)
                currentTransactions.LoadTransactionsForCreditNote(invoice);
            else
                currentTransactions.LoadTransactionsForInvoice(invoice);

            // An empty required set means no stored row is handled, so every row for the invoice
            // is deleted and the affected account balances are recalculated.
            TransactionDataCollection newTransactions = new TransactionDataCollection();
            currentTransactions.AdjustDatabaseTransactions(newTransactions);
        }
        /// <summary>
        /// Appends this invoice's rows of type Invoice only, so a credit note's rows under the same
        /// invoice ID are not included.
        /// </summary>
        public void LoadTransactionsForInvoice(InvoiceData invoice)
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE InvoiceID = " + invoice.ID.ToString()
                + " AND TransactionType = " + ((int)TransactionType.Invoice).ToString());
            this.LoadFromDataSet(ds);
        }

        public void LoadTransactionsForCreditNote(InvoiceData creditNote)
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE InvoiceID = " + creditNote.ID.ToString()
                + " AND TransactionType = " + ((int)TransactionType.CreditNote).ToString());
            this.LoadFromDataSet(ds);
        }

        public static void VoidPaymentTransactions(PaymentData payment)
        {
            // Same zero-and-prefix approach as VoidInvoiceTransactions, using the payment or
            // refund rows chosen by the IsRefund flag.
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            if (payment.IsRefund)
                currentTransactions.LoadTransactionsForRefund(payment);
            else
                currentTransactions.LoadTransactionsForPayment(payment);

            TransactionDataCollection newTransactions = new TransactionDataCollection();
            for (int i = 0; i < currentTransactions.Count; i++)
            {
                TransactionData t = currentTransactions[i];
                t.Amount = 0;
                t.Name = "VOID: " + t.Name;
                newTransactions.Add(t);
            }
            currentTransactions.AdjustDatabaseTransactions(newTransactions);
        }

        public static void DeletePaymentTransactions(PaymentData payment)
        {
            TransactionDataCollection currentTransactions = new TransactionDataCollection();
            if (payment.IsRefund)
                currentTransactions.LoadTransactionsForRefund(payment);
            else
                currentTransactions.LoadTransactionsForPayment(payment);

            // Passing an empty required set deletes every stored row for this payment or refund.
            TransactionDataCollection newTransactions = new TransactionDataCollection();
            currentTransactions.AdjustDatabaseTransactions(newTransactions);
        }

        /// <summary>
        /// Appends rows linked to this payment ID that have type Payment. Refund rows are loaded
        /// separately by LoadTransactionsForRefund.
        /// </summary>
        public void LoadTransactionsForPayment(PaymentData payment)
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE PaymentID = " + payment.ID.ToString()
                + " AND TransactionType = " + ((int)TransactionType.Payment).ToString());
            this.LoadFromDataSet(ds);
        }

        public void LoadTransactionsForRefund(PaymentData refund)
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE PaymentID = " + refund.ID.ToString()
                + " AND TransactionType = " + ((int)TransactionType.Refund).ToString());
            this.LoadFromDataSet(ds);
        }
    }
}
