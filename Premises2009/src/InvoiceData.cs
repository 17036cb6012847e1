/*
 * Holds one invoice or credit note, loads it from the Invoice table and saves it back, keeping the
 * invoice number, totals, deposit, balance and status. LoadData also resolves the customer, sales
 * tax rate, retainer credit and, unless turned off, the linked invoice and credit note. SetBalance
 * spreads the amount paid over the invoice's bookings in order, saves each booking, and recomputes
 * the status once the invoice has been sent. Save assigns a new invoice number from the global
 * counter for new records and then updates the invoice's transactions. Database columns keep their
 * VAT names while the fields use SalesTax names.
 */
namespace Premises2009 {
	using System;
	using GarleLia;
	using CWSystem2;
	using System.Data;

	public class InvoiceData : PremisesData {
		public int InvoiceNum;
		public CustomerData Customer;
		public System.DateTime InvoiceDate = System.DateTime.Today;
		public double SubTotalAmount;
		public double SalesTaxAmount;
		public double GrandTotalAmount;
		public System.DateTime DepositDueDate = System.DateTime.Today;
		public double DepositAmount;
		public System.DateTime FullDueDate = System.DateTime.Today;
		public InvoiceStatus Status;
		private double fBalance;
		public bool Printed;
		public bool IsCreditNote;
		public InvoiceData LinkedCreditNote;
		public InvoiceData LinkedInvoice;
		public SalesTaxRateData MiscSalesTaxRate;
		public bool ShowIncSalesTax;
		public RetainerCreditInfoData RetainerCreditInfo;

		/// <summary>
		/// When false, LoadData skips loading the linked invoice and credit note.
		/// </summary>
		private bool LoadLinks = true;

		public double Balance {
			get {
				return fBalance;
			}
			set {
				fBalance = value;
			}
		}

		public bool IsRetainerCredit {
			get {
				return RetainerCreditInfo != null;
			}
		}

		/// <summary>
		/// False for the three statuses before sending and true for every other one, the opposite
		/// of CanBeAmended.
		/// </summary>
		public bool HasBeenSent {
			get {
				if (this.Status == Premises2009.InvoiceStatus.Not_printed) {
					return false;
				} else if (this.Status == Premises2009.InvoiceStatus.Not_saved) {
					return false;
				} else if (this.Status == Premises2009.InvoiceStatus.Not_sent) {
					return false;
				} else {
					return true;
				}
			}
		}

		public InvoiceData() {

		}

		public InvoiceData(int ID) {
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Invoice WHERE InvoiceID = " + ID);
			if (ds == null) {
				return;
			}
			if (ds.Tables[0].Rows.Count == 0) {
				return;
			}
			this.LoadData(ds.Tables[0].Rows[0]);
		}

		/// <summary>
		/// The flag is stored before LoadData runs, since LoadData reads it.
		/// </summary>
		public InvoiceData(int ID, bool LoadLinks) {
			this.LoadLinks = LoadLinks;
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Invoice WHERE InvoiceID = " + ID);
			if (ds == null) {
				return;
			}
			if (ds.Tables[0].Rows.Count == 0) {
				return;
			}
			this.LoadData(ds.Tables[0].Rows[0]);
		}

		public InvoiceData(DataRow row) {
			LoadData(row);
		}

		public void LoadData(DataRow row) {
			this.ID = CWDatabase.GetInt(row, "InvoiceID");
			this.InvoiceDate = CWDatabase.GetDateTime(row, "InvoiceDate");
			this.InvoiceNum = CWDatabase.GetInt(row, "InvoiceNum");
			this.SubTotalAmount = CWDatabase.GetDouble(row, "SubTotalAmount");
			this.SalesTaxAmount = CWDatabase.GetDouble(row, "VATAmount");
			this.GrandTotalAmount = CWDatabase.GetDouble(row, "GrandTotalAmount");
			this.DepositDueDate = CWDatabase.GetDateTime(row, "DepositDueDate");
			this.DepositAmount = CWDatabase.GetDouble(row, "DepositAmount");
			this.FullDueDate = CWDatabase.GetDateTime(row, "FullDueDate");
			this.fBalance = CWDatabase.GetDouble(row, "Balance");
			this.Printed = MainForm.StrToBool(CWDatabase.GetString(row, "Printed"));
			this.IsCreditNote = MainForm.StrToBool(CWDatabase.GetString(row, "IsCreditNote"));
			if (this.LoadLinks) {
				// Linked records are asked for with false, so they are loaded without their own
				// links; a result with ID 0 is taken as no link.
				this.LinkedCreditNote = MainForm.DataSystem.CreateInvoiceData(CWDatabase.GetInt(row, "CreditNoteID"), false);
				if (this.LinkedCreditNote.ID == 0) {
					this.LinkedCreditNote = null;
				}
				this.LinkedInvoice = MainForm.DataSystem.CreateInvoiceData(CWDatabase.GetInt(row, "LinkedInvoiceID"), false);
				if (this.LinkedInvoice.ID == 0) {
					this.LinkedInvoice = null;
				}
			}
			this.MiscSalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(CWDatabase.GetInt(row, "MiscVATRate"));
			this.Name = CWDatabase.GetString(row, "Memo");
			this.ShowIncSalesTax = MainForm.StrToBool(CWDatabase.GetString(row, "ShowIncVAT"));

			this.SetCustomer(CWDatabase.GetInt(row, "CustomerID"));

			this.RetainerCreditInfo = RetainerCreditInfoData.LoadForInvoice(this.ID);

			// If Status cannot be read, the previous value is kept.
			try {
				this.Status = (InvoiceStatus)CWDatabase.GetInt(row, "Status");
			} catch (Exception) {
			}
		}

		public void Reload() {
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Invoice WHERE InvoiceID = " + this.ID);
			if (ds == null) {
				return;
			}
			if (ds.Tables[0].Rows.Count == 0) {
				return;
			}
			this.LoadData(ds.Tables[0].Rows[0]);
		}

		public void SetCustomer(int CustomerID) {
			this.Customer = MainForm.DataSystem.Customers.Find(CustomerID);
		}

		/// <summary>
		/// Turns a field name into display text for templates, with amounts as "#,##0.00" and dates
		/// as "dd MMM yyyy". Both the old VAT names and the SalesTax names are accepted.
		/// </summary>
		protected override string DoGetParam(string ParamName) {
			if (ParamName == "InvoiceDate") {
				return this.InvoiceDate.ToString("dd MMM yyyy");
			} else if (ParamName == "InvoiceNum") {
				return this.InvoiceNum.ToString();
			} else if (ParamName == "SubTotalAmount") {
				return this.SubTotalAmount.ToString("#,##0.00");
			} else if (ParamName == "VATAmount") {
				return this.SalesTaxAmount.ToString("#,##0.00");
			} else if (ParamName == "SalesTaxAmount") {
				return this.SalesTaxAmount.ToString("#,##0.00");
			} else if (ParamName == "GrandTotalAmount") {
				return this.GrandTotalAmount.ToString("#,##0.00");
			} else if (ParamName == "DepositDueDate") {
				return this.DepositDueDate.ToString("dd MMM yyyy");
			} else if (ParamName == "DepositAmount") {
				return this.DepositAmount.ToString("#,##0.00");
			} else if (ParamName == "FullDueDate") {
				return this.FullDueDate.ToString("dd MMM yyyy");
			} else if (ParamName == "Status") {
				return Premises2009.InvoiceStatusString.ToString(this.Status);
			} else if (ParamName == "Balance") {
				return this.Balance.ToString("#,##0.00");
			} else if (ParamName == "Printed") {
				return CWString2.BoolToYesNo(this.Printed);
			} else if (ParamName == "IsCreditNote") {
				return CWString2.BoolToYesNo(this.IsCreditNote);
			} else if (ParamName == "Memo") {
				return this.Name;
			} else if (ParamName == "ShowIncVAT") {
				return CWString2.BoolToYesNo(this.ShowIncSalesTax);
			} else if (ParamName == "ShowIncSalesTax") {
				return CWString2.BoolToYesNo(this.ShowIncSalesTax);
			}
			// A dotted name goes to a linked record: "Customer.Name" passes "Name" to the
			// customer, and the rest may hold further dots. A name with no dot, or starting with
			// one, gives "(unknown field)".
			int i = ParamName.IndexOf(".");
			if (i > 0) {

				string fieldname = ParamName.Substring(0, i);
				string rest = ParamName.Substring(i + 1);

				CWTabDropTreeData item = null;
				if (fieldname == "Customer") {
					item = this.Customer;
				}
				if (fieldname == "LinkedCreditNote") {
					item = this.LinkedCreditNote;
				}
				if (fieldname == "LinkedInvoice") {
					item = this.LinkedInvoice;
				}
				if (fieldname == "MiscVATRate") {
					item = this.MiscSalesTaxRate;
				}
				if (fieldname == "MiscSalesTaxRate") {
					item = this.MiscSalesTaxRate;
				}
				if (fieldname == "RetainerCreditInfo") {
					item = this.RetainerCreditInfo;
				}
				// An unknown prefix or a missing link both give "(null)".
				if (item == null) {
					return "(null)";
				}
				return item.GetParam(rest);

			}

			return "(unknown field)";

		}

		/// <summary>
		/// Saves every column; the ActionType is chosen from whether the invoice already has an ID.
		/// </summary>
		public override void Save(string ActionData) {

			CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.ItemAdded;

			if (this.ID > 0) {
				ActionType = CWTabDropTreeDataActionType.ItemUpdated;
			} else {
				// The global lock makes reading and incrementing INVNUM one step, so two new
				// invoices cannot take the same number; the invoice takes the stored value and the
				// next one is stored.
				MainForm.Globals.LockGlobals();
				this.InvoiceNum = CWString.StrToInt(MainForm.Globals.GetSystemString("INVNUM"));
				int NewInvoiceNum = this.InvoiceNum + 1;
				MainForm.Globals.SetSystemString("INVNUM", NewInvoiceNum.ToString());
				MainForm.Globals.UnlockGlobals();
			}

			CWTabDropTreeDataSaveInfo sInfo = new CWTabDropTreeDataSaveInfo("Invoice", "InvoiceID", this.ID);
			sInfo.AddField("InvoiceDate", this.InvoiceDate);
			sInfo.AddField("InvoiceNum", this.InvoiceNum);
			sInfo.AddField("CustomerID", this.Customer);
			sInfo.AddField("SubTotalAmount", this.SubTotalAmount);
			sInfo.AddField("VATAmount", this.SalesTaxAmount);
			sInfo.AddField("GrandTotalAmount", this.GrandTotalAmount);
			sInfo.AddField("DepositDueDate", this.DepositDueDate);
			sInfo.AddField("DepositAmount", this.DepositAmount);
			sInfo.AddField("FullDueDate", this.FullDueDate);
			sInfo.AddField("Status", (int)this.Status);
			sInfo.AddField("Balance", this.Balance);
			sInfo.AddField("Printed", this.Printed);
			sInfo.AddField("IsCreditNote", this.IsCreditNote);
			sInfo.AddField("CreditNoteID", this.LinkedCreditNote);
			sInfo.AddField("MiscVATRate", this.MiscSalesTaxRate);
			sInfo.AddField("LinkedInvoiceID", this.LinkedInvoice);
			sInfo.AddField("Memo", this.Name);
			sInfo.AddField("ShowIncVAT", this.ShowIncSalesTax);

			// The ID must be set before the transactions are handled, since a new invoice gets it
			// only here.
			this.ID = sInfo.Execute();

			TransactionDataCollection.HandleInvoiceTransactions(this);

			// A null ActionData saves without raising an action.
			if (ActionData != null) {
				this.DoAction(ActionType, ActionData);
			}

		}

		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data) {

			// Reloads from the database when this invoice changes or when any status change is
			// passed on.
			if ((Item == this) | (Action == CWTabDropTreeDataActionType.StatusChanged)) {
				this.Reload();
			}

		}

		/// <summary>
		/// Invoices sort by their number.
		/// </summary>
		public override string ToSortString() {
			return this.InvoiceNum.ToString();
		}

		public void Delete() {
			// Transactions go first; the invoice row is deleted only if it was ever saved.
			TransactionDataCollection.DeleteInvoiceTransactions(this);
			if (this.ID > 0) {
				CWDatabase.ExecuteQuery("DELETE FROM Invoice WHERE InvoiceID = " + this.ID);
			}
		}

		public BookingDataCollection GetBookings() {
			BookingDataCollection Bookings = new BookingDataCollection();
			Bookings.LoadForInvoice(this.ID);
			return Bookings;
		}

		public bool CanBeAmended() {
			if (this.Status == InvoiceStatus.Not_saved) {
				return true;
			} else if (this.Status == Premises2009.InvoiceStatus.Not_printed) {
				return true;
			} else if (this.Status == Premises2009.InvoiceStatus.Not_sent) {
				return true;
			} else {
				return false;
			}
		}

		public void UpdateBalance() {

			string sql = "SELECT SUM(Amount) AS Balance FROM PaymentAllocation WHERE InvoiceID = " + this.ID;
			// The balance is the grand total minus all payments allocated to this invoice.
			double fBalance = this.GrandTotalAmount - CWDatabase.GetSingleDouble(sql);

			this.SetBalance(fBalance);
		}

		/// <summary>
		/// Sets the balance and, when it changes, shares the amount paid (GrandTotalAmount minus
		/// Balance) out across the bookings in order, filling each one before the next. With a
		/// total of 300, a balance of 100 and two bookings of 150 with deposits of 50, 200 is paid:
		/// the first booking is fully paid with 50 left, and the second gets balance 100 and part
		/// paid over deposit, since 50 is not below its deposit.
		/// </summary>
		public void SetBalance(double Balance) {

			if (this.Balance == Balance) {
				return;
			}

			this.Balance = Balance;
			
			BookingDataCollection Bookings = GetBookings();
			double BalanceLeft = this.GrandTotalAmount - this.Balance;

			for (int i = 0; i < Bookings.Count; i++) {
				BookingData Booking = Bookings[i];
				if (BalanceLeft > 0) {
					if (BalanceLeft < Booking.TotalAmount) {
						Booking.Balance = Booking.TotalAmount - BalanceLeft;
						if (BalanceLeft >= Booking.DepositAmount) {
							Booking.PaymentStatus = Premises2009.PaidStatus.Part_paid_over_deposit;
						} else {
							Booking.PaymentStatus = Premises2009.PaidStatus.Part_paid_under_deposit;
						}
						BalanceLeft = 0;
					} else {
						Booking.Balance = 0;
						Booking.PaymentStatus = Premises2009.PaidStatus.Fully_paid;
						BalanceLeft -= Booking.TotalAmount;
					}
				} else {
					// Once the paid amount is used up, every later booking is unpaid again.
					Booking.Balance = Booking.TotalAmount;
					Booking.PaymentStatus = Premises2009.PaidStatus.Unpaid;
				}
				Booking.Save("Balance");
			}

			// Before sending, the status stays as it is.
			if (this.Status == Premises2009.InvoiceStatus.Not_printed) {
			} else if (this.Status == Premises2009.InvoiceStatus.Not_saved) {
			} else if (this.Status == Premises2009.InvoiceStatus.Not_sent) {
			} else {

				//Update the status too, but only once the invoice has been sent.

				this.Status = Premises2009.InvoiceStatus.Unpaid;
				if (this.Balance == 0) {
					this.Status = Premises2009.InvoiceStatus.Fully_paid;
				}
				// The later tests override the earlier ones; in the example above, 200 paid
				// against a deposit of 50 gives Deposit_paid.
				if (this.Balance != 0 && (this.GrandTotalAmount - this.Balance) >= this.DepositAmount) {
					this.Status = Premises2009.InvoiceStatus.Deposit_paid;
				}
				if (this.Balance != 0 && this.Balance < this.GrandTotalAmount && (this.GrandTotalAmount - this.Balance) < this.DepositAmount) {
					this.Status = Premises2009.InvoiceStatus.Part_paid;
				}
			}

			// A new invoice has no row yet, so only saved invoices are written back.
			if (ID > 0) {
				this.Save("Balance");
			}
		}

		public double GetRetainerAmount() {
			double amt = 0;
			BookingDataCollection Bookings = GetBookings();
			for (int i = 0; i < Bookings.Count; i++) {
				amt += Bookings[i].RetainerAmount;
			}
			return amt;
		}

		/// <summary>
		/// Rounds each booking's tax before adding, so the sum can differ from taxing the whole
		/// retainer; 100.50 at 20% gives 20.10 for that booking.
		/// </summary>
		public double GetRetainerSalesTaxAmount() {
			double amt = 0;
			BookingDataCollection Bookings = GetBookings();
			for (int i = 0; i < Bookings.Count; i++) {
				amt += CWNumeric.RoundOff(Bookings[i].RetainerAmount * Bookings[i].GetRetainerSalesTaxPercentage() / 100);
			}
			return amt;
		}

		/// <summary>
		/// Only runs once the invoice has an ID, which the retainer record then takes as its
		/// InvoiceID.
		/// </summary>
		public void SaveRetainerCreditInfo() {
			if (this.ID > 0 && this.RetainerCreditInfo != null) {
				RetainerCreditInfo.InvoiceID = this.ID;
				RetainerCreditInfo.Save();
			}
		}
	}
}
