/*
 * Provides the right-click menu for one invoice. The owner sets Invoice, and each time the menu
 * opens the menu is either cancelled (no invoice) or its items are shown, hidden, enabled and
 * relabelled from the current user's rights and whether the invoice has been sent. Each item click
 * becomes a command string passed with Invoice to RequestAction, which raises the Action event for
 * subscribers to carry out. Clicks do nothing when Action has no subscribers.
 */
using System;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
		public class InvoiceContextMenu : ContextMenuStrip 
		{
			/// <summary>
			/// Must be set before the menu opens, because a null value cancels the opening.
			/// </summary>
			public InvoiceData Invoice;

			private ToolStripMenuItem mnuEditInvoice;
			private ToolStripMenuItem mnuMarkInvoiceAsSent;
			private ToolStripMenuItem mnuRaiseCreditNote;
			private ToolStripSeparator toolStripSeparator1;
			private ToolStripMenuItem mnuInvoiceReports;
			private ToolStripMenuItem noReportsFoundToolStripMenuItem;
			private ToolStripSeparator toolStripSeparator2;
			private ToolStripMenuItem mnuVoidInvoice;
			private ToolStripMenuItem mnuDeleteInvoice;
			private System.ComponentModel.IContainer components;
			private ImageList imageList1;

			private CWTabDropTreeDataActionHandler actionHandler;

			public event CWTabDropTreeDataActionHandler Action
			{
				add
				{
					actionHandler += value;
				}
				remove
				{
					actionHandler -= value;
				}
			}
			/// <summary>
			/// Raises Action as ActionRequested with the item and command, and returns quietly when
			/// no handler is attached.
			/// </summary>
			private void RequestAction(CWTabDropTreeData Item, string Command)
			{
				if (actionHandler == null)
				{
					return;
				}
				actionHandler(this, new CWTabDropTreeDataActionEventArgs(Item, CWTabDropTreeDataActionType.ActionRequested, Command));
			}
			public InvoiceContextMenu()
			{
				this.InitializeComponent();
				this.WireImages();
			}
			/// <summary>
			/// Needs InitializeComponent to have filled imageList1 first. The indices are
			/// positional, so reordering the image list changes which icon each item gets.
			/// </summary>
			public void WireImages()
			{
				this.mnuEditInvoice.Image = this.imageList1.Images[0];
				this.mnuMarkInvoiceAsSent.Image = this.imageList1.Images[1];
				this.mnuRaiseCreditNote.Image = this.imageList1.Images[2];
				this.mnuInvoiceReports.Image = this.imageList1.Images[3];
				this.mnuVoidInvoice.Image = this.imageList1.Images[5];
				this.mnuDeleteInvoice.Image = this.imageList1.Images[6];
				this.noReportsFoundToolStripMenuItem.Image = this.imageList1.Images[4];
			}

		#region Component Designer generated code
			/// <summary> 
			/// Required method for Designer support - do not modify 
			/// the contents of this method with the code editor.
			/// </summary>
			public void InitializeComponent() 
			{
				this.components = new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactionContextMenu));
				this.mnuEditInvoice = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuMarkInvoiceAsSent = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuVoidInvoice = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuDeleteInvoice = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuRaiseCreditNote = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
				this.mnuInvoiceReports = new System.Windows.Forms.ToolStripMenuItem();
				this.noReportsFoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
				this.imageList1 = new System.Windows.Forms.ImageList(this.components);
				this.SuspendLayout();
				// 
				// mnuEditInvoice
				// 
				this.mnuEditInvoice.ImageTransparentColor = System.Drawing.Color.Fuchsia;
				this.mnuEditInvoice.Name = "mnuEditInvoice";
				this.mnuEditInvoice.Size = new System.Drawing.Size(247, 22);
				this.mnuEditInvoice.Text = "E&dit invoice";
				this.mnuEditInvoice.Click += new System.EventHandler(this.mnuEditInvoice_Click);
				// 
				// mnuMarkInvoiceAsSent
				// 
				this.mnuMarkInvoiceAsSent.ImageTransparentColor = System.Drawing.Color.White;
				this.mnuMarkInvoiceAsSent.Name = "mnuMarkInvoiceAsSent";
				this.mnuMarkInvoiceAsSent.Size = new System.Drawing.Size(247, 22);
				this.mnuMarkInvoiceAsSent.Text = "&Mark invoice as sent";
				this.mnuMarkInvoiceAsSent.Click += new System.EventHandler(this.mnuMarkInvoiceAsSent_Click);
				// 
				// mnuVoidInvoice
				// 
				this.mnuVoidInvoice.ImageTransparentColor = System.Drawing.Color.Fuchsia;
				this.mnuVoidInvoice.Name = "mnuVoidInvoice";
				this.mnuVoidInvoice.Size = new System.Drawing.Size(247, 22);
				this.mnuVoidInvoice.Text = "&Void invoice";
				this.mnuVoidInvoice.Click += new System.EventHandler(this.mnuVoidInvoice_Click);
				// 
				// mnuDeleteInvoice
				// 
				this.mnuDeleteInvoice.ImageTransparentColor = System.Drawing.Color.Fuchsia;
				this.mnuDeleteInvoice.Name = "mnuDeleteInvoice";
				this.mnuDeleteInvoice.Size = new System.Drawing.Size(247, 22);
				this.mnuDeleteInvoice.Text = "&Delete invoice";
				this.mnuDeleteInvoice.Click += new System.EventHandler(this.mnuDeleteInvoice_Click);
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
				// mnuInvoiceReports
				// 
				this.mnuInvoiceReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noReportsFoundToolStripMenuItem});
				this.mnuInvoiceReports.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.mnuInvoiceReports.ImageTransparentColor = System.Drawing.Color.Fuchsia;
				this.mnuInvoiceReports.Name = "mnuInvoiceReports";
				this.mnuInvoiceReports.Size = new System.Drawing.Size(247, 22);
				this.mnuInvoiceReports.Text = "Reports";
				this.mnuInvoiceReports.DropDownOpening += new System.EventHandler(this.mnuInvoiceReports_DropDownOpening);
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
				// InvoiceContextMenu
				// 
				this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditInvoice,
            this.mnuMarkInvoiceAsSent,
            this.mnuRaiseCreditNote,
            this.toolStripSeparator1,
            this.mnuInvoiceReports,
            this.toolStripSeparator2,
            this.mnuVoidInvoice,
            this.mnuDeleteInvoice});
				this.Name = "contextMenuStrip1";
				this.Size = new System.Drawing.Size(248, 148);
				this.Opening += new System.ComponentModel.CancelEventHandler(this.transactionMenuStrip_Opening);
				this.ResumeLayout(false);

			}
			#endregion

			private void mnuEditInvoice_Click(object sender, EventArgs e)
			{
				this.RequestAction(this.Invoice, "data.invoice.edit");
			}

			private void mnuVoidInvoice_Click(object sender, EventArgs e)
			{
				this.RequestAction(this.Invoice, "data.invoice.void");
			}

			private void mnuDeleteInvoice_Click(object sender, EventArgs e)
			{
				this.RequestAction(this.Invoice, "data.invoice.delete");
			}

			private void mnuRaiseCreditNote_Click(object sender, EventArgs e)
			{
				this.RequestAction(this.Invoice, "data.creditnote.new");
			}

			private void mnuMarkInvoiceAsSent_Click(object sender, EventArgs e)
			{
				this.RequestAction(this.Invoice, "data.invoice.markassent");
			}

			private void transactionMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
			{
				if (this.Invoice == null)
				{
					e.Cancel = true;
					return;
				}
				// The label starts as "&Edit Invoice" and becomes "&View Invoice" without edit
				// rights. A sent invoice always gets "View Invoice", whatever the rights.
				string Prefix = "&Edit ";

				if (!MainForm.DataSystem.User.InvoiceRights.CanEdit)
				{
					Prefix = "&View ";
				}
				mnuVoidInvoice.Visible = MainForm.DataSystem.User.InvoiceRights.CanEdit;
				// Enabled is reset on every opening because an earlier sent invoice may have
				// disabled these items.
				mnuVoidInvoice.Enabled = true;
				mnuDeleteInvoice.Visible = MainForm.DataSystem.User.InvoiceRights.CanDelete;
				mnuDeleteInvoice.Enabled = true;
				mnuRaiseCreditNote.Visible = MainForm.DataSystem.User.InvoiceRights.CanCreate;
				// A credit note can be raised only once the invoice is sent and has no linked
				// credit note yet.
				mnuRaiseCreditNote.Enabled = Invoice.HasBeenSent && Invoice.LinkedCreditNote == null;
				mnuMarkInvoiceAsSent.Enabled = Invoice.Status == InvoiceStatus.Not_sent;

				if (Invoice.HasBeenSent)
				{
					Prefix = "View ";
					mnuDeleteInvoice.Enabled = false;
					mnuVoidInvoice.Enabled = false;
				}
				mnuEditInvoice.Text = Prefix + "Invoice";

				mnuEditInvoice.Visible = MainForm.DataSystem.User.InvoiceRights.CanView;
				mnuInvoiceReports.Visible = MainForm.DataSystem.User.ReportRights.CanView;
			}

			private void mnuInvoiceReports_DropDownOpening(object sender, EventArgs e)
			{
				// Runs on every drop-down opening, passing the submenu and the key "invoice".
				MainForm.LoadReports(this.mnuInvoiceReports, "invoice");
			}
		}
	}
