/*
 * Edits one customer payment and how it is split across that customer's open invoices.
 * SetDataObject builds the payment from a payment, booking, invoice or customer, and SetControls
 * then fills the fields and the invoice list and ticks the rows the payment already covers. Each
 * field handler writes its value into payment and calls SaveDataObject, which stores only payments
 * that already have an ID; a new payment is stored once, by CreateDataObject. Until
 * WriteAllocationToPaymentData rebuilds the payment's stored allocation, the allocation lives in
 * the list's Allocated column plus UnallocatedAmount. Handlers return early while events are
 * suspended, and they suspend events themselves while changing ticks or text so that their own
 * changes do not re-enter them.
 */
using System;
using System.Windows.Forms;
using CWReport;
using CWSystem2;
using System.Drawing;
using GarleLia;

namespace Premises2009
{
    public partial class EditPaymentView : TabView
    {
		#region class locals
		/// <summary>
		/// Starts as an empty payment from the constructor and is replaced by SetDataObject; it is
		/// the object every handler edits and saves.
		/// </summary>
		public PaymentData payment;
		/// <summary>
		/// The part of payment.Amount that sits in no row's Allocated column. AutoAllocatePayments,
		/// lvInvoices_ItemChecked and tbAllocation_Leave each keep the Allocated total plus this
		/// value equal to payment.Amount; a positive value is written as an allocation entry with
		/// no invoice.
		/// </summary>
		private double UnallocatedAmount;
		/// <summary>
		/// The row whose Allocated cell is open in the tbAllocation overlay. lvInvoices_MouseDown
		/// sets it and tbAllocation_Leave clears it.
		/// </summary>
		private ListViewItem ItemBeingEdited;
		/// <summary>
		/// Set whenever the list's allocation changes; SaveDataObject rebuilds the stored
		/// allocation only while this is set, then clears it.
		/// </summary>
		private bool AllocationAmended;
		#endregion

		#region initialise

		public EditPaymentView()
		{
			// Created before InitializeComponent so that payment is never null, even before
			// SetDataObject runs.
			payment = MainForm.DataSystem.CreatePaymentData();
			InitializeComponent();
		}
		#endregion

		#region setup the data object

		protected override void SetDataObject( PremisesData data )
		{
		    // A fresh payment is made first, so booking, invoice and customer inputs all start
		    // from a new, unsaved payment; only a PaymentData input is edited in place.
		    payment = MainForm.DataSystem.CreatePaymentData();
		    if (data is PaymentData) {
		        payment = (data as PaymentData);
		    }
		    if (data is BookingData) {
		        BookingData Booking = (data as BookingData);
		        payment.Customer = Booking.Customer;
		        payment.Amount = Booking.Balance;
                // The booking's whole balance becomes the payment amount and is allocated to the
                // booking's invoice. AllocationLoaded is then set so SetControls skips
                // LoadAllocation and keeps this prebuilt entry.
                PaymentAllocationData PAD = new PaymentAllocationData(payment, Booking.Invoice, payment.Amount);
		        payment.Allocation.Add(PAD);
		        payment.AllocationLoaded = true;
		    }
		    if (data is InvoiceData) {
		        InvoiceData Invoice = (data as InvoiceData);
		        payment.Customer = Invoice.Customer;
		        payment.Amount = Invoice.Balance;
                PaymentAllocationData PAD = new PaymentAllocationData(payment, Invoice, payment.Amount);
		        payment.Allocation.Add(PAD);
		        payment.AllocationLoaded = true;
		    }
		    if (data is CustomerData) {
		        CustomerData Customer = (data as CustomerData);
		        payment.Customer = Customer;
		    }
		}

		#endregion

		#region setup the controls

		protected override void SetControls()
		{
			LoadCustomers();
			LoadMethods();
			LoadStati();
			
			dtDateReceived.Value = payment.PaymentDate;
			cbCustomer.SelectedIndex = cbCustomer.FindObject(payment.Customer);
			cbMethod.SelectedIndex = cbMethod.FindObject(payment.Method);
			tbReference.Text = payment.Reference;
			tbAmount.Text = payment.Amount.ToString("0.00");
			tbMemo.Text = payment.Name;
			// The combo index is used as the ReceiptStatus value; this holds because LoadStati
			// adds one item per status in enum order from 0.
			cbStatus.SelectedIndex = (int)payment.Status;
			lblCurrency.Text = MainForm.Globals.CurrencySymbol;

			if(!payment.AllocationLoaded) {
				payment.LoadAllocation();
			}
			
			LoadInvoiceList();

			// An entry with no invoice is the overpayment and restores UnallocatedAmount; if
			// several exist, the last one wins. Every other entry ticks its invoice's row and
			// shows its amount.
			for(int n=0; n<payment.Allocation.Count; n++) {
				PaymentAllocationData PaymentAllocationData = payment.Allocation[n];
				if(PaymentAllocationData.Invoice == null) {
					UnallocatedAmount = PaymentAllocationData.Amount;
				} else {
					CheckBooking(PaymentAllocationData.Invoice, PaymentAllocationData.Amount);
				}
			}

			HandleUnallocatedAmount();
			
			SetTitle();

			btnCreate.Visible = MainForm.DataSystem.User.PaymentRights.CanCreate;
			btnDelete.Visible = MainForm.DataSystem.User.PaymentRights.CanDelete;
			// An ID of 0 marks a payment that has not been stored yet, so only Create is offered;
			// a stored payment offers only Delete.
			if(payment.ID == 0) {
				btnDelete.Enabled = false;
				btnCreate.Enabled = true;
			} else {
				btnDelete.Enabled = true;
				btnCreate.Enabled = false;
			}

			SetReadOnly(false);
		}

		
		protected override void SaveDataObject(string ActionData) 
		{
			SuspendEvents();
			// A payment without an ID is not stored here, so edits made before Create only change
			// the object; AllocationAmended is still cleared, which loses nothing because
			// CreateDataObject always writes the allocation.
			if(payment.ID > 0) {
				if(AllocationAmended) {
					WriteAllocationToPaymentData();
				}
				payment.Save(ActionData);
			}
			AllocationAmended = false;
			ResumeEvents();
		}

		protected override void CreateDataObject()
		{
			SuspendEvents();
			// The payment is stored before its allocation entries are rebuilt and saved against
			// it.
			payment.Save("Create");
			WriteAllocationToPaymentData();
			AllocationAmended = false;
			btnCreate.Enabled = false;
			btnDelete.Enabled = true;
			ResumeEvents();
		}
	
		
		
		protected override void SetControlsToReadOnly()
		{
			dtDateReceived.Enabled = false;
			cbCustomer.Enabled = false;
			cbMethod.Enabled = false;
			tbReference.Enabled = false;
			tbAmount.Enabled = false;
			tbMemo.Enabled = false;
			cbStatus.Enabled = false;
			lvInvoices.Enabled = false;
		}

		protected override void SetControlsToReadWrite()
		{
			dtDateReceived.Enabled = true;
			cbCustomer.Enabled = true;
			cbMethod.Enabled = true;
			tbReference.Enabled = true;
			tbAmount.Enabled = true;
			tbMemo.Enabled = true;
			cbStatus.Enabled = true;
			lvInvoices.Enabled = true;
		}
		#endregion

		#region loading and checking lists
		/// <summary>
		/// Matches rows by invoice ID, not by object. If no row carries that ID, the allocation is
		/// not shown in the list.
		/// </summary>
		private void CheckBooking(InvoiceData Invoice, double Amount)
		{
			for(int n=0; n<lvInvoices.Items.Count; n++) {
				InvoiceData thisInvoice = lvInvoices.Items[n].Tag as InvoiceData;
				if(Invoice.ID == thisInvoice.ID) {
					lvInvoices.Items[n].Checked = true;
					lvInvoices.Items[n].SubItems[4].Text = Amount.ToString("0.00");
					return;
				}
			}
		}

		
		private void LoadCustomers() 
		{
			MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomer, true, true, payment.Customer, true); 
		}

		private void LoadMethods() 
		{
			MainForm.DataSystem.PaymentMethods.LoadIntoCWImageComboBox(cbMethod); 
		}
		private void LoadStati()
		{
		    // Adds statuses in enum order so that an item's index equals its ReceiptStatus value;
		    // cbStatus_SelectedIndexChanged casts the index straight back.
		    for (int n = 0; n < ReceiptStatusString.GetCount(); n++) {
		        cbStatus.Items.Add(new CWImageComboBoxItem(ReceiptStatusString.ToString((ReceiptStatus)n)));
		    }
		}
		#endregion
		
		private void SetTitle()
		{
			if (payment.Customer != null)
				lblTitle.Text = "Receive payment [" + payment.Customer.Name + "]";
			else
				lblTitle.Text = "Receive payment [no customer selected]";
		}

        #region general events
        private void btnClose_Click(object sender, EventArgs e)
		{
			RequestAction(payment, "window.close");
		}

		private void btnDelete_Click(object sender, EventArgs e) 
		{
			RequestAction(payment, "data.payment.delete");
		}
		#endregion
		
		private void tbMemo_Leave(object sender, System.EventArgs e) 
		{
			// Leave handlers save only when the text really differs, so tabbing through a field
			// causes no save.
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			if(tbMemo.Text != payment.Name) {
				payment.Name = tbMemo.Text;
				SaveDataObject("Memo");
			}
			MarkForEditing(false);
		}
		
		private void cbCustomer_SelectedIndexChanged(object sender, EventArgs e) 
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			if(cbCustomer.SelectedIndex == -1) {
				MarkForEditing(false);
				return;
			}
			
			GarleLia.CWImageComboBoxItem Item = (cbCustomer.Items[cbCustomer.SelectedIndex] as GarleLia.CWImageComboBoxItem);
			if(Item == null) {
				MarkForEditing(false);
				return;
			}
			
			// The tag is read with an as-cast, so a non-customer tag sets the customer to null and
			// leaves the balance label as it was.
			payment.Customer = (Item.Tag as CustomerData);
			SaveDataObject("CustomerID");
			
			if(payment.Customer != null) {
				lblCustomerBalance.Text = "Customer balance " + MainForm.Globals.CurrencySymbol + " " + payment.Customer.Balance.ToString("0.00"); 
			}
			// Rebuilds the rows for the newly chosen customer, each unticked with 0.00 allocated.
			LoadInvoiceList();
			

			MarkForEditing(false);
		}
		
		private void cbMethod_SelectedIndexChanged(object sender, EventArgs e) 
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			if(cbMethod.SelectedIndex == -1) {
				MarkForEditing(false);
				return;
			}

			GarleLia.CWImageComboBoxItem Item = (cbMethod.Items[cbMethod.SelectedIndex] as GarleLia.CWImageComboBoxItem);
			if(Item == null) {
				MarkForEditing(false);
				return;
			}
			
			payment.Method = (Item.Tag as PaymentMethodData);
			SaveDataObject("Method");

			MarkForEditing(false);
		}

		public override bool CanKillSpecific(object Data) 
		{
			// Reference comparison: the view claims only the exact payment object it is editing.
			return (Data == payment);
		}

		protected override bool DoPassAction(object Item, GarleLia.CWTabDropTreeDataActionType Action, object Data)
		{
			// Refreshes are skipped while a field is being edited or events are suspended, and the
			// method returns true only when the whole view was reloaded.
			if(!BeingEdited && !EventsSuspended) {
				if(Item is CustomerClassData || Item is CustomerData) {
					SuspendEvents();	// refilling the list is no change of customer: no save
					LoadCustomers();
					cbCustomer.SelectedIndex = cbCustomer.FindObject(payment.Customer);
					ResumeEvents();
					// This runs after ResumeEvents, so falling back to the first customer passes
					// through cbCustomer_SelectedIndexChanged and saves that customer.
					if(cbCustomer.SelectedIndex == -1 && cbCustomer.Items.Count > 0) {
						cbCustomer.SelectedIndex = 0;
					}
				}
				if(Item is PaymentMethodData) {
					LoadMethods();
					// Events are not suspended here, so restoring the selection can run
					// cbMethod_SelectedIndexChanged and save the method again.
					cbMethod.SelectedIndex = cbMethod.FindObject(payment.Method);
				}
				if(Item == payment || (((Item is TransactionData) || (Item is PaymentData)) && Action == GarleLia.CWTabDropTreeDataActionType.dataAdd)) {
					ReloadView();
					SetTitle();
					return true;
				}
			}
			return false;
		}

		private void WriteAllocationToPaymentData()
		{
			// Replaces the stored allocation rather than merging it. For example, a 150.00 payment
			// with ticked rows at 100.00 and 30.00 and UnallocatedAmount 20.00 becomes three
			// entries: 100, 30, and 20 with no invoice.
			payment.Allocation.DeleteAll();

			for(int n=0; n<lvInvoices.Items.Count; n++) {
				if(lvInvoices.Items[n].Checked) {
					InvoiceData Invoice = lvInvoices.Items[n].Tag as InvoiceData;
					if(Invoice != null) {
						PaymentAllocationData PaymentAllocationData = MainForm.DataSystem.CreatePaymentAllocationData();
						PaymentAllocationData.Payment = payment;
						PaymentAllocationData.Invoice = Invoice;
						PaymentAllocationData.Amount = CWString.StrToDouble(lvInvoices.Items[n].SubItems[4].Text);
						payment.Allocation.Add(PaymentAllocationData);
					}
				}
			}

			if(UnallocatedAmount > 0) {
				PaymentAllocationData PaymentAllocationData = MainForm.DataSystem.CreatePaymentAllocationData();
				PaymentAllocationData.Payment = payment;
				PaymentAllocationData.Invoice = null;
				PaymentAllocationData.Amount = UnallocatedAmount;
				payment.Allocation.Add(PaymentAllocationData);
			}

			payment.Allocation.SaveAll("Allocation");
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			CreateDataObject();
		}

		private void cbStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			
			if (cbStatus.SelectedIndex == -1) {
				MarkForEditing(false);
				return;
			}
			
			payment.Status = (Premises2009.ReceiptStatus)cbStatus.SelectedIndex;
			SaveDataObject("Status");

			MarkForEditing(false);
		}

		private void dtDateReceived_ValueChanged(object sender, EventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			
			if (dtDateReceived.Value != payment.PaymentDate) {
				payment.PaymentDate = dtDateReceived.Value;
				SaveDataObject("PaymentDate");
			}
			
			MarkForEditing(false);
		}

		/// <summary>
		/// Columns are: blank checkbox column, invoice number, due date, balance, and allocated.
		/// The due date is the deposit date while an unpaid invoice has a deposit. For a saved
		/// payment that already paid 60.00 on an invoice now owing 40.00, the balance shows 100.00,
		/// so that payment can be re-spread over it.
		/// </summary>
		private void LoadInvoiceList()
		{
			InvoiceDataCollection Invoices = new InvoiceDataCollection();
			Invoices.LoadActiveForCustomer(payment.Customer, payment);
			lvInvoices.Items.Clear();

			for(int n=0; n<Invoices.Count; n++) {
				ListViewItem item = new ListViewItem("");
				InvoiceData Invoice = Invoices[n];
				item.SubItems.Add(Invoice.InvoiceNum.ToString());
				if(Invoice.DepositAmount > 0 && Invoice.Status == InvoiceStatus.Unpaid)
					item.SubItems.Add(Invoice.DepositDueDate.ToString("dd MMM yyyy"));
				else
					item.SubItems.Add(Invoice.FullDueDate.ToString("dd MMM yyyy"));
				double Amount = Invoice.Balance;
				if(payment.ID > 0) {
					Amount += payment.Allocation.GetAmountPaidOnInvoice(Invoice);
				}
				item.SubItems.Add(Amount.ToString("0.00"));	//balance plus any allocation FROM this payment
				item.SubItems.Add("0.00");
				item.Tag = Invoice;

				lvInvoices.Items.Add(item);
			}
		}

		private void tbReference_Leave(object sender, System.EventArgs e) 
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			if(tbReference.Text != payment.Reference) {
				payment.Reference = tbReference.Text;
				SaveDataObject("Reference");
			}
			MarkForEditing(false);
		}

		private void tbAmount_Leave(object sender, EventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			
			MarkForEditing(true);
			
			// The parsed amount is written back formatted even when it is unchanged. A changed
			// amount discards any manual split and reallocates from scratch before saving, so the
			// save also rewrites the allocation.
			double Amount = CWString.StrToDouble(tbAmount.Text);
			if(Amount != payment.Amount) {
				payment.OriginalAmount = Amount;
				payment.Amount = Amount;
				AutoAllocatePayments();
				SaveDataObject("Amount");
			}
			tbAmount.Text = Amount.ToString("0.00");

			MarkForEditing(false);
		}

		/// <summary>
		/// Fills rows in list order, each up to its displayed balance, until the amount runs out.
		/// With 150.00 and balances 100, 80 and 30, the rows get 100, 50 and an unticked 0, leaving
		/// 0 unallocated; with 250.00 they get 100, 80 and 30, leaving 40. Events are suspended so
		/// that ticking rows here does not also run lvInvoices_ItemChecked and deduct a second
		/// time.
		/// </summary>
		private void AutoAllocatePayments()
		{
			SuspendEvents();
			UnallocatedAmount = payment.Amount;
			for(int n=0; n<lvInvoices.Items.Count; n++) {
				ListViewItem item = lvInvoices.Items[n];
				if(UnallocatedAmount == 0) {
					item.Checked = false;
					item.SubItems[4].Text = "0.00";
				} else {
					item.Checked = true;
					InvoiceData Invoice = item.Tag as InvoiceData;
					double Balance = CWString.StrToDouble(item.SubItems[3].Text);
					if(UnallocatedAmount >= Balance) {
						item.SubItems[4].Text = Balance.ToString("0.00");
						UnallocatedAmount -= Balance;
					} else {
						item.SubItems[4].Text = UnallocatedAmount.ToString("0.00");
						UnallocatedAmount = 0;
					}
				}
			}
			HandleUnallocatedAmount();
			AllocationAmended = true;
			ResumeEvents();
		}

		private void HandleUnallocatedAmount()
		{
			if(UnallocatedAmount > 0)
				lblOverPayment.Text = "An overpayment of " + MainForm.Globals.CurrencySymbol + " " + UnallocatedAmount.ToString("0.00") + " will be credited to the customer's account.";
			else
				lblOverPayment.Text = "";
		}

		/// <summary>
		/// Ticking a row allocates the smaller of its balance and the pool, and unticking returns
		/// its amount to the pool. With 50.00 unallocated, ticking a row with an 80.00 balance
		/// allocates 50.00 and empties the pool; when the pool is already 0, the row is ticked at
		/// 0.00.
		/// </summary>
		private void lvInvoices_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			SuspendEvents();
			InvoiceData Invoice = e.Item.Tag as InvoiceData;
			if(Invoice != null) {
				if(e.Item.Checked) {
					double Balance = CWString.StrToDouble(e.Item.SubItems[3].Text);
					if(Balance > UnallocatedAmount) {
						e.Item.SubItems[4].Text = UnallocatedAmount.ToString("0.00");
						UnallocatedAmount = 0;
					} else {
						e.Item.SubItems[4].Text = Balance.ToString("0.00");
						UnallocatedAmount -= Balance;
					}
				} else {
					UnallocatedAmount += CWString.StrToDouble(e.Item.SubItems[4].Text);
					e.Item.SubItems[4].Text = "0.00";
				}
				HandleUnallocatedAmount();
			}
			AllocationAmended = true;
			ResumeEvents();
		}

		private void lvInvoices_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			// Keeps the overlay over the Allocated column: its x position is the list's left edge
			// plus the widths of the first four columns, which is 117 + 24 + 40 + 80 + 100 = 361
			// with the designer widths.
			int Offset = lvInvoices.Left + lvInvoices.Columns[0].Width + lvInvoices.Columns[1].Width + lvInvoices.Columns[2].Width + lvInvoices.Columns[3].Width;
			tbAllocation.Location = new Point(Offset, tbAllocation.Location.Y);
			tbAllocation.Size = new Size(lvInvoices.Columns[4].Width, tbAllocation.Size.Height);
		}

		private void lvInvoices_MouseDown(object sender, MouseEventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			SuspendEvents();
			ListViewHitTestInfo HitTest = lvInvoices.HitTest(e.X, e.Y);
			// Only a click on the Allocated cell of a ticked row opens the overlay, sized to that
			// cell. Any other click hides it.
			if(HitTest.Location == ListViewHitTestLocations.Label) {
				if(HitTest.Item != null && HitTest.Item.Checked && HitTest.SubItem == HitTest.Item.SubItems[4]) {
					ItemBeingEdited = HitTest.Item;
					Rectangle rect = lvInvoices.GetItemRect(ItemBeingEdited.Index);
					int Offset = lvInvoices.Left + lvInvoices.Columns[0].Width + lvInvoices.Columns[1].Width + lvInvoices.Columns[2].Width + lvInvoices.Columns[3].Width;
					// tbAllocation and the list share a parent, so the row's top is offset by the
					// list's own top.
					tbAllocation.Location = new Point(Offset, rect.Top + lvInvoices.Top);
					tbAllocation.Size = new Size(lvInvoices.Columns[4].Width, rect.Height);
					tbAllocation.Text = ItemBeingEdited.SubItems[4].Text;
					tbAllocation.Visible = true;
					ResumeEvents();
					return;
				}
			}
			tbAllocation.Visible = false;
			ResumeEvents();
		}

		private void tbAllocation_Leave(object sender, EventArgs e)
		{
			if(!FormLoaded || EventsSuspended) 
				return;
			SuspendEvents();
			if(ItemBeingEdited != null) {
				double NewAmount = CWString.StrToDouble(tbAllocation.Text);
				double OldAmount = CWString.StrToDouble(ItemBeingEdited.SubItems[4].Text);
				// A lower amount goes back to the pool. A higher amount draws from the pool, and
				// if it exceeds the old amount plus the pool, the user can raise the payment. For
				// example, with a 150.00 payment, an old amount of 50.00 and 20.00 unallocated,
				// entering 100.00 exceeds 70.00, so OK makes the payment 180.00 and empties the
				// pool.
				if(NewAmount < OldAmount) {
					ItemBeingEdited.SubItems[4].Text = NewAmount.ToString("0.00");
					UnallocatedAmount += (OldAmount - NewAmount);
				}
				if(NewAmount > OldAmount) {
					if(NewAmount > (UnallocatedAmount + OldAmount)) {
						DialogResult Result = MessageBox.Show("The amount entered results in a total greater than the total payment amount entered." +
																"\n\nClick 'OK' to increase the total payment amount to reflect this, " + 
																"or 'Cancel' to revert to the previous amount", 
																"Total payment amount exceeded", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						// Cancel leaves the row as it was and returns without marking or saving
						// anything.
						if(Result == DialogResult.Cancel) {
							ItemBeingEdited = null;
							tbAllocation.Visible = false;
							ResumeEvents();
							return;
						}
						payment.Amount = payment.Amount + NewAmount - (UnallocatedAmount + OldAmount);
						tbAmount.Text = payment.Amount.ToString("0.00");
						ItemBeingEdited.SubItems[4].Text = NewAmount.ToString("0.00");
						UnallocatedAmount = 0;
					} else {
						ItemBeingEdited.SubItems[4].Text = NewAmount.ToString("0.00");
						UnallocatedAmount += (OldAmount - NewAmount);
					}
				}
				HandleUnallocatedAmount();
				ItemBeingEdited = null;
				tbAllocation.Visible = false;
				AllocationAmended = true;
				// This save runs even when the amount was unchanged, and it rewrites the stored
				// allocation for a payment that already has an ID.
				SaveDataObject("Amendment");
			}
			ResumeEvents();
		}

		private void lvInvoices_Leave(object sender, EventArgs e)
		{
			// Commits an open cell edit when focus leaves the list for anywhere other than the
			// overlay itself; with no row being edited, the call does nothing.
			if(!tbAllocation.Focused)	tbAllocation_Leave(sender, e);
		}
	}
}
