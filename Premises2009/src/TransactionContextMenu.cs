/*
 * Provides a right-click menu for a single ledger transaction, set through the Transaction field
 * before the menu opens. On opening, it works out whether the transaction is an invoice, a credit
 * note, a payment, a refund or a plain transaction, then sets captions, visibility and enabled
 * state from the current user's rights. Clicks do not act directly: each handler loads the linked
 * invoice or payment and raises the Action event with a command string such as
 * "data.invoice.void", leaving the work to subscribers. The Reports submenu is filled lazily each
 * time it drops down.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	public class TransactionContextMenu : System.Windows.Forms.ContextMenuStrip
	{
		/// <summary>
		/// Must be assigned before the menu is shown; the Opening handler cancels the menu while it
		/// is null.
		/// </summary>
		public TransactionData Transaction;
		private System.Windows.Forms.ToolStripMenuItem mnuEditTransaction;
		private System.Windows.Forms.ToolStripMenuItem mnuReceivePaymentAgainstInvoice;
		private System.Windows.Forms.ToolStripMenuItem mnuRaiseCreditNote;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mnuTransactionReports;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem mnuVoidTransaction;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteTransaction;
		private System.Windows.Forms.ToolStripMenuItem noReportsFoundToolStripMenuItem;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;

		
		/// <summary>
		/// Backing delegate for the Action event; the explicit add and remove accessors only
		/// combine and detach handlers on it.
		/// </summary>
		CWTabDropTreeDataActionHandler actionHandlers;
		public event CWTabDropTreeDataActionHandler Action {
			add { actionHandlers += value;}
			remove {actionHandlers -= value;}
		}

		/// <summary>
		/// Every request uses the Edit action type, so subscribers must tell operations apart by
		/// the command string; when nothing is subscribed the request is dropped silently.
		/// </summary>
		void RequestAction(CWTabDropTreeData Item,string Command) {
			if (actionHandlers == null) {
                return;
            }
			actionHandlers(this,new CWTabDropTreeDataActionEventArgs(Item,CWTabDropTreeDataActionType.Edit,Command));
		}

		public TransactionContextMenu()
		{
			this.InitializeComponent();
			this.WireImages();
		}

		/// <summary>
		/// Indexes match the key order set in InitializeComponent, so index 4 ("exclamation.BMP")
		/// goes to the "No reports found" item and index 5 ("cross.gif") to Void. This must run
		/// after InitializeComponent, because the items and the image list are created there.
		/// </summary>
		public void WireImages() {
			this.mnuEditTransaction.Image = imageList1.Images[0];
			this.mnuReceivePaymentAgainstInvoice.Image = imageList1.Images[1];
			this.mnuRaiseCreditNote.Image = imageList1.Images[2];
			this.mnuTransactionReports.Image = imageList1.Images[3];
			this.mnuVoidTransaction.Image = imageList1.Images[5];
			this.mnuDeleteTransaction.Image = imageList1.Images[6];
			this.noReportsFoundToolStripMenuItem.Image = imageList1.Images[4];
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactionContextMenu));
			this.mnuEditTransaction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuReceivePaymentAgainstInvoice = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVoidTransaction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteTransaction = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRaiseCreditNote = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuTransactionReports = new System.Windows.Forms.ToolStripMenuItem();
			this.noReportsFoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// mnuEditTransaction
			// 
			this.mnuEditTransaction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuEditTransaction.Name = "mnuEditTransaction";
			this.mnuEditTransaction.Size = new System.Drawing.Size(247, 22);
			this.mnuEditTransaction.Text = "E&dit transaction";
			this.mnuEditTransaction.Click += new System.EventHandler(this.mnuEditTransaction_Click);
			// 
			// mnuReceivePaymentAgainstInvoice
			// 
			this.mnuReceivePaymentAgainstInvoice.ImageTransparentColor = System.Drawing.Color.White;
			this.mnuReceivePaymentAgainstInvoice.Name = "mnuReceivePaymentAgainstInvoice";
			this.mnuReceivePaymentAgainstInvoice.Size = new System.Drawing.Size(247, 22);
			this.mnuReceivePaymentAgainstInvoice.Text = "&Receive payment against invoice";
			this.mnuReceivePaymentAgainstInvoice.Click += new System.EventHandler(this.mnuReceivePaymentAgainstInvoice_Click);
			// 
			// mnuVoidTransaction
			// 
			this.mnuVoidTransaction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuVoidTransaction.Name = "mnuVoidTransaction";
			this.mnuVoidTransaction.Size = new System.Drawing.Size(247, 22);
			this.mnuVoidTransaction.Text = "&Void Transaction";
			this.mnuVoidTransaction.Click += new System.EventHandler(this.mnuVoidTransaction_Click);
			// 
			// mnuDeleteTransaction
			// 
			this.mnuDeleteTransaction.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuDeleteTransaction.Name = "mnuDeleteTransaction";
			this.mnuDeleteTransaction.Size = new System.Drawing.Size(247, 22);
			this.mnuDeleteTransaction.Text = "&Delete Transaction";
			this.mnuDeleteTransaction.Click += new System.EventHandler(this.mnuDeleteTransaction_Click);
			// 
			// mnuRaiseCreditNote
			// 
			this.mnuRaiseCreditNote.ImageTransparentColor = System.Drawing.Color.White;
			this.mnuRaiseCreditNote.Name = "mnuRaiseCreditNote";
			this.mnuRaiseCreditNote.Size = new System.Drawing.Size(247, 22);
			this.mnuRaiseCreditNote.Text = "Raise &Credit Note against Invoice";
			this.mnuRaiseCreditNote.Click += new System.EventHandler(this.mnuRaiseCreditNote_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(244, 6);
			// 
			// mnuTransactionReports
			// 
			this.mnuTransactionReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noReportsFoundToolStripMenuItem});
			this.mnuTransactionReports.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mnuTransactionReports.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuTransactionReports.Name = "mnuTransactionReports";
			this.mnuTransactionReports.Size = new System.Drawing.Size(247, 22);
			this.mnuTransactionReports.Text = "Reports";
			this.mnuTransactionReports.DropDownOpening += new System.EventHandler(this.mnuTransactionReports_DropDownOpening);
			// 
			// noReportsFoundToolStripMenuItem
			// 
			this.noReportsFoundToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.noReportsFoundToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
			this.noReportsFoundToolStripMenuItem.Name = "noReportsFoundToolStripMenuItem";
			this.noReportsFoundToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.noReportsFoundToolStripMenuItem.Text = "No reports found";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(244, 6);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "edit.gif");
			this.imageList1.Images.SetKeyName(1, "money.bmp");
			this.imageList1.Images.SetKeyName(2, "invoice.gif");
			this.imageList1.Images.SetKeyName(3, "graph2.bmp");
			this.imageList1.Images.SetKeyName(4, "exclamation.BMP");
			this.imageList1.Images.SetKeyName(5, "cross.gif");
			this.imageList1.Images.SetKeyName(6, "WASTE.BMP");
			// 
			// contextMenuStrip1
			// 
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditTransaction,
            this.mnuReceivePaymentAgainstInvoice,
            this.mnuRaiseCreditNote,
            this.toolStripSeparator1,
            this.mnuTransactionReports,
            this.toolStripSeparator2,
            this.mnuVoidTransaction,
            this.mnuDeleteTransaction});
			this.Name = "contextMenuStrip1";
			this.Size = new System.Drawing.Size(248, 148);
			// All per-transaction setup happens in this Opening handler, so each showing reflects
			// the current Transaction and rights.
			this.Opening += new System.ComponentModel.CancelEventHandler(this.transactionMenuStrip_Opening);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The invoice link is checked first, so a transaction with both InvoiceID and PaymentID
		/// above zero is edited as its invoice. Only when neither is set is the transaction object
		/// itself sent with "data.transaction.edit".
		/// </summary>
		private void mnuEditTransaction_Click(object sender, System.EventArgs e)
		{
			if (this.Transaction.InvoiceID>0) {
				InvoiceData Invoice = MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID);
				if (Invoice.IsCreditNote) {
					RequestAction(Invoice, "data.creditnote.edit");
					return;
				}
				this.RequestAction(Invoice,"data.invoice.edit");
				return;
			}
			if (Transaction.PaymentID > 0) {
				PaymentData Payment = MainForm.DataSystem.CreatePaymentData(this.Transaction.PaymentID);
				if (Payment.IsRefund) {
					RequestAction(Payment, "data.refund.edit");
					return;
				}
				this.RequestAction(Payment, "data.payment.edit");
				return;
			}
			RequestAction(this.Transaction,"data.transaction.edit");
		}

		/// <summary>
		/// Follows the same precedence as editing: invoice or credit note first, then payment or
		/// refund, then the bare transaction.
		/// </summary>
		private void mnuVoidTransaction_Click(object sender, System.EventArgs e)
		{
			if (Transaction.InvoiceID>0) {
				InvoiceData Invoice = MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID);
				if (Invoice.IsCreditNote) {
					RequestAction(Invoice, "data.creditnote.void");
					return;
				}
				this.RequestAction(Invoice,"data.invoice.void");
				return;
			}
			if (Transaction.PaymentID > 0) {
				PaymentData Payment = MainForm.DataSystem.CreatePaymentData(Transaction.PaymentID);
				if (Payment.IsRefund) {
					this.RequestAction(Payment, "data.refund.void");
					return;
				}
				this.RequestAction(Payment, "data.payment.void");
				return;
			}
			this.RequestAction(this.Transaction,"data.transaction.void");
		}

		/// <summary>
		/// Follows the same invoice-then-payment precedence as the edit and void handlers, ending
		/// in a "delete" command.
		/// </summary>
		private void mnuDeleteTransaction_Click(object sender, System.EventArgs e)
		{
			if (Transaction.InvoiceID>0) {
				InvoiceData Invoice = MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID);
				if (Invoice.IsCreditNote) {
					RequestAction(Invoice, "data.creditnote.delete");
					return;
				}
				this.RequestAction(Invoice,"data.invoice.delete");
				return;
			}
			if (Transaction.PaymentID > 0) {
				PaymentData Payment = MainForm.DataSystem.CreatePaymentData(Transaction.PaymentID);
				if (Payment.IsRefund) {
					this.RequestAction(Payment, "data.refund.delete");
					return;
				}
				this.RequestAction(Payment, "data.payment.delete");
				return;
			}
			this.RequestAction(this.Transaction,"data.transaction.delete");
		}

		/// <summary>
		/// Does nothing without a linked invoice; the invoice itself, not a credit note, is passed
		/// with "data.creditnote.new".
		/// </summary>
		private void mnuRaiseCreditNote_Click(object sender, System.EventArgs e)
		{
			if (this.Transaction.InvoiceID>0) {
				this.RequestAction(MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID),"data.creditnote.new");
			}
		}

		/// <summary>
		/// The invoice is the item passed, so subscribers create the new payment against it; a
		/// transaction without an invoice is ignored.
		/// </summary>
		private void mnuReceivePaymentAgainstInvoice_Click(object sender, System.EventArgs e)
		{
			if (Transaction.InvoiceID>0) {
				this.RequestAction(MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID),"data.payment.new");
			}
		}

		/// <summary>
		/// Returns early with Cancel set so that no handler below runs while Transaction is null.
		/// </summary>
		private void transactionMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.Transaction==null) {e.Cancel = true;return;}
			// The starting caption follows invoice edit rights; the payment branch below replaces
			// it with one based on payment rights.
			string actionCaption = "&Edit ";
			if (!MainForm.DataSystem.User.InvoiceRights.CanEdit) {
				actionCaption = "&View ";
			}
			string itemName = "Transaction";
			bool isInvoice = false;
			bool isPayment = false;
			bool isCreditNote = false;
			bool isRefund = false;


			InvoiceData invoice = null;
			if (Transaction.InvoiceID > 0) {
				invoice = MainForm.DataSystem.CreateInvoiceData(Transaction.InvoiceID);
				if (invoice.IsCreditNote) {
					itemName = "Credit Note";
					isCreditNote = true;
				} else {
					itemName = "Invoice";
					isInvoice = true;
				}
			}
			PaymentData payment = null;
			// Checked after the invoice, so when both IDs are set the item name and caption end up
			// describing the payment.
			if (Transaction.PaymentID > 0) {

				payment = MainForm.DataSystem.CreatePaymentData(Transaction.PaymentID);
				actionCaption = MainForm.DataSystem.User.PaymentRights.CanEdit ? "&Edit " : "&View ";
				if(payment.IsRefund) {
					itemName="Refund";
					isRefund = true;
				} else {
					itemName = "Payment";
					isPayment = true;
				}
			}
			// Void and Delete start hidden and are shown only for a known kind with the matching
			// right, so a plain transaction with neither ID never shows them.
			mnuVoidTransaction.Text = "&Void " + itemName;
			mnuVoidTransaction.Visible = false;
			if(isInvoice || isCreditNote)
				mnuVoidTransaction.Visible = MainForm.DataSystem.User.InvoiceRights.CanEdit;
			if(isPayment || isRefund)
				mnuVoidTransaction.Visible = MainForm.DataSystem.User.PaymentRights.CanEdit;
			mnuVoidTransaction.Enabled = true;

			this.mnuDeleteTransaction.Text = "&Delete " + itemName;
			this.mnuDeleteTransaction.Enabled = true;
			this.mnuDeleteTransaction.Visible = false;
			if(isInvoice || isCreditNote)
				mnuDeleteTransaction.Visible = MainForm.DataSystem.User.InvoiceRights.CanDelete;
			if(isPayment || isRefund)
				mnuDeleteTransaction.Visible = MainForm.DataSystem.User.PaymentRights.CanDelete;
			
			// Worked case: an unsent invoice with Balance 50, viewed by a user with every invoice
			// right, shows "&Edit Invoice" and enables receiving a payment. The credit note item
			// stays disabled because the invoice has not been sent.
			if (isInvoice) {
				this.mnuRaiseCreditNote.Visible = MainForm.DataSystem.User.InvoiceRights.CanCreate;
				this.mnuReceivePaymentAgainstInvoice.Visible = true;
				// Receiving a payment is offered only while money is still owed; a zero or
				// negative balance disables it.
				this.mnuReceivePaymentAgainstInvoice.Enabled = invoice.Balance > 0;
				// A credit note can be raised only against a sent invoice that has no linked
				// credit note yet.
				this.mnuRaiseCreditNote.Enabled = invoice.HasBeenSent && invoice.LinkedCreditNote==null;
				// Once sent, the invoice is shown as view-only, without a mnemonic, and void and
				// delete stay visible but disabled.
				if (invoice.HasBeenSent) {
					actionCaption = "View ";
					this.mnuDeleteTransaction.Enabled = false;
					this.mnuVoidTransaction.Enabled = false;
				}
			} else {
				this.mnuReceivePaymentAgainstInvoice.Visible = false;
				this.mnuRaiseCreditNote.Visible = false;
			}

			// Edit is hidden for a plain transaction with neither ID, because neither rights check
			// below applies to it.
			this.mnuEditTransaction.Text = actionCaption + itemName;
			this.mnuEditTransaction.Visible = false;
			if(isInvoice || isCreditNote)
				mnuEditTransaction.Visible = MainForm.DataSystem.User.InvoiceRights.CanView;
			if(isPayment || isRefund)
				mnuEditTransaction.Visible = MainForm.DataSystem.User.PaymentRights.CanView;

			// The Reports menu depends only on report rights, whatever the kind of transaction.
			this.mnuTransactionReports.Visible = MainForm.DataSystem.User.ReportRights.CanView;
		}

		/// <summary>
		/// Report categories are rebuilt on every drop-down. A transaction with InvoiceID 7 and
		/// PaymentID 0 yields {"transaction", "invoice"}, which LoadReports uses to fill the
		/// submenu.
		/// </summary>
		private void mnuTransactionReports_DropDownOpening(object sender, System.EventArgs e)
		{
			System.Collections.Generic.List<string> reports = new System.Collections.Generic.List<string>();
			reports.Add("transaction");
			if(this.Transaction.InvoiceID > 0)
				reports.Add("invoice");
			if(this.Transaction.PaymentID > 0)
				reports.Add("payment");
			MainForm.LoadReports(this.mnuTransactionReports, reports.ToArray());
		}
	}
}
