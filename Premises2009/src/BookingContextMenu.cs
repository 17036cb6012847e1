/*
 * Context menu for a single booking. Each time it opens, it reads the assigned Booking and the
 * current user's rights to decide which items are shown, which are enabled and what they are
 * labelled. Each click becomes an Action event that carries a command string and the booking, its
 * invoice or its customer. The menu never changes the data itself; whoever handles Action carries
 * out the command. Booking must be set before the menu is shown, otherwise opening is cancelled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarleLia;

namespace Premises2009 {
    public class BookingContextMenu : System.Windows.Forms.ContextMenuStrip {
        /// <summary>
        /// Set by the owner before showing the menu. Opening is cancelled while it is null, but
        /// several click handlers pass it on without checking.
        /// </summary>
        public BookingData Booking;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingProvisional;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingConfirmed;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingArchived;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingPayment;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingInvoice;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingMarkInvoiceAsSent;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingRefund;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingCreditRetainer;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingCustomer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuBookingCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuBookingReports;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ImageList imageList1;
		private ToolStripMenuItem noReportsFoundToolStripMenuItem;
        private ToolStripMenuItem mnuDeleteBooking;

        #region Action Event

        /// <summary>
        /// Raised for every menu command. A handler must inspect the command string, and the item
        /// it receives may be the booking, its invoice or its customer.
        /// </summary>
        public event CWTabDropTreeDataActionHandler Action;

        /// <summary>
        /// Wraps the item and command in event args with action type TabDelegate. With no
        /// subscriber, the click is silently dropped.
        /// </summary>
        private void RequestAction(CWTabDropTreeData Item,
            string Command) {
            if (Action == null) return;

            Action(this, new CWTabDropTreeDataActionEventArgs(Item, CWTabDropTreeDataActionType.TabDelegate, Command));
            }
        #endregion

        #region Constructors

        public BookingContextMenu() {
			InitializeComponent();
            // Must run after InitializeComponent, because it reads imageList1 and the menu items
            // that method creates.
            WireImages();
        }
        #endregion

        #region Control Mambo

        /// <summary>
        /// Takes icons by position in imageList1, so each index must match the order of the
        /// SetKeyName calls in InitializeComponent. Reordering the image list changes the icons.
        /// Because this runs after InitializeComponent, the delete item's resource image set there
        /// is replaced here.
        /// </summary>
        public void WireImages() {
            this.mnuBookingEdit.Image = this.imageList1.Images[0];                      //edit.gif
            this.mnuBookingProvisional.Image = this.imageList1.Images[2];               //question.bmp
            this.mnuBookingConfirmed.Image = this.imageList1.Images[3];                 //tick.gif
            this.mnuBookingArchived.Image = this.imageList1.Images[4];                  //archive.BMP
            this.mnuBookingPayment.Image = this.imageList1.Images[5];                   //money.bmp
            this.mnuBookingRefund.Image = this.imageList1.Images[12];                   //money2.bmp
            this.mnuBookingInvoice.Image = this.imageList1.Images[6];                   //invoice.gif
            this.mnuBookingMarkInvoiceAsSent.Image = this.imageList1.Images[13];        //cwme.gif
            this.mnuBookingCreditRetainer.Image = this.imageList1.Images[6];            //invoice.gif
            this.mnuBookingCustomer.Image = this.imageList1.Images[7];                  //groupbuiltin.BMP
            this.mnuBookingReports.Image = this.imageList1.Images[8];                   //graph2.bmp
            this.mnuBookingCancel.Image = this.imageList1.Images[10];                   //cross.gif
            this.mnuDeleteBooking.Image = this.imageList1.Images[11];                   //WASTE.BMP
            }
        #endregion

        #region Windows Control Mambo

        /// <summary>
        /// Builds the items, wires each Click handler and loads imageList1 from the resource
        /// stream. Items are added to the strip in display order, which differs from field order.
        /// </summary>
        public void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookingContextMenu));
            this.mnuBookingEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingProvisional = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingConfirmed = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingArchived = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingPayment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingRefund = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingInvoice = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingMarkInvoiceAsSent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingCreditRetainer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingCustomer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBookingReports = new System.Windows.Forms.ToolStripMenuItem();
            this.noReportsFoundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBookingCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteBooking = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // mnuBookingEdit
            // 
            this.mnuBookingEdit.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingEdit.Name = "mnuBookingEdit";
            this.mnuBookingEdit.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingEdit.Text = "E&dit booking";
            this.mnuBookingEdit.Click += new System.EventHandler(this.mnuBookingEdit_Click);
            // 
            // mnuBookingProvisional
            // 
            this.mnuBookingProvisional.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuBookingProvisional.Name = "mnuBookingProvisional";
            this.mnuBookingProvisional.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingProvisional.Text = "Make provisional";
            this.mnuBookingProvisional.Click += new System.EventHandler(this.mnuBookingProvisional_Click);
            // 
            // mnuBookingConfirmed
            // 
            this.mnuBookingConfirmed.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingConfirmed.Name = "mnuBookingConfirmed";
            this.mnuBookingConfirmed.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingConfirmed.Text = "Confirm booking";
            this.mnuBookingConfirmed.Click += new System.EventHandler(this.mnuBookingConfirm_Click);
            // 
            // mnuBookingArchived
            // 
            this.mnuBookingArchived.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingArchived.Name = "mnuBookingArchived";
            this.mnuBookingArchived.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingArchived.Text = "Archive booking";
            this.mnuBookingArchived.Click += new System.EventHandler(this.mnuBookingArchive_Click);
            // 
            // mnuBookingPayment
            // 
            this.mnuBookingPayment.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuBookingPayment.Name = "mnuBookingPayment";
            this.mnuBookingPayment.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingPayment.Text = "&Receive payment";
            this.mnuBookingPayment.Click += new System.EventHandler(this.mnuBookingPayment_Click);
            // 
            // mnuBookingRefund
            // 
            this.mnuBookingRefund.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuBookingRefund.Name = "mnuBookingRefund";
            this.mnuBookingRefund.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingRefund.Text = "&Make refund";
            this.mnuBookingRefund.Click += new System.EventHandler(this.mnuBookingRefund_Click);
            // 
            // mnuBookingInvoice
            // 
            this.mnuBookingInvoice.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingInvoice.Name = "mnuBookingInvoice";
            this.mnuBookingInvoice.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingInvoice.Text = "&Invoice booking";
            this.mnuBookingInvoice.Click += new System.EventHandler(this.mnuBookingInvoice_Click);
            // 
            // mnuBookingMarkInvoiceAsSent
            // 
            this.mnuBookingMarkInvoiceAsSent.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingMarkInvoiceAsSent.Name = "mnuBookingMarkInvoiceAsSent";
            this.mnuBookingMarkInvoiceAsSent.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingMarkInvoiceAsSent.Text = "&Mark invoice as sent";
            this.mnuBookingMarkInvoiceAsSent.Click += new System.EventHandler(this.mnuBookingMarkInvoiceAsSent_Click);
            // 
            // mnuBookingCreditRetainer
            // 
            this.mnuBookingCreditRetainer.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingCreditRetainer.Name = "mnuBookingCreditRetainer";
            this.mnuBookingCreditRetainer.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingCreditRetainer.Text = "&Credit retainer";
            this.mnuBookingCreditRetainer.Click += new System.EventHandler(this.mnuBookingCreditRetainer_Click);
            // 
            // mnuBookingCustomer
            // 
            this.mnuBookingCustomer.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuBookingCustomer.Name = "mnuBookingCustomer";
            this.mnuBookingCustomer.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingCustomer.Text = "View &customer";
            this.mnuBookingCustomer.Click += new System.EventHandler(this.mnuBookingCustomer_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(162, 6);
            // 
            // mnuBookingReports
            // 
            this.mnuBookingReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noReportsFoundToolStripMenuItem});
            this.mnuBookingReports.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mnuBookingReports.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingReports.Name = "mnuBookingReports";
            this.mnuBookingReports.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingReports.Text = "Reports";
            this.mnuBookingReports.DropDownOpening += new System.EventHandler(this.mnuBookingReports_DropDownOpening);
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
            this.toolStripSeparator2.Size = new System.Drawing.Size(162, 6);
            // 
            // mnuBookingCancel
            // 
            this.mnuBookingCancel.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuBookingCancel.Name = "mnuBookingCancel";
            this.mnuBookingCancel.Size = new System.Drawing.Size(165, 22);
            this.mnuBookingCancel.Text = "Cancel booking";
            this.mnuBookingCancel.Click += new System.EventHandler(this.mnuBookingCancel_Click);
            // 
            // mnuDeleteBooking
            // 
            this.mnuDeleteBooking.Image = global::Premises2009.Properties.Resources.cross;
            this.mnuDeleteBooking.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuDeleteBooking.Name = "mnuDeleteBooking";
            this.mnuDeleteBooking.Size = new System.Drawing.Size(165, 22);
            this.mnuDeleteBooking.Text = "&Delete booking";
            this.mnuDeleteBooking.Click += new System.EventHandler(this.mnuDeleteBooking_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "edit.gif");
            this.imageList1.Images.SetKeyName(1, "progress.gif");
            this.imageList1.Images.SetKeyName(2, "question.bmp");
            this.imageList1.Images.SetKeyName(3, "tick.gif");
            this.imageList1.Images.SetKeyName(4, "archive.BMP");
            this.imageList1.Images.SetKeyName(5, "money.bmp");
            this.imageList1.Images.SetKeyName(6, "invoice.gif");
            this.imageList1.Images.SetKeyName(7, "groupbuiltin.BMP");
            this.imageList1.Images.SetKeyName(8, "graph2.bmp");
            this.imageList1.Images.SetKeyName(9, "exclamation.BMP");
            this.imageList1.Images.SetKeyName(10, "cross.gif");
            this.imageList1.Images.SetKeyName(11, "WASTE.BMP");
            this.imageList1.Images.SetKeyName(12, "money2.bmp");
            this.imageList1.Images.SetKeyName(13, "cwme.gif");
            // 
            // contextMenuStrip1
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBookingEdit,
            this.mnuBookingProvisional,
            this.mnuBookingConfirmed,
            this.mnuBookingInvoice,
            this.mnuBookingMarkInvoiceAsSent,
            this.mnuBookingPayment,
            this.mnuBookingRefund,
            this.mnuBookingCreditRetainer,
            this.mnuBookingArchived,
            this.mnuBookingCustomer,
            this.toolStripSeparator1,
            this.mnuBookingReports,
            this.toolStripSeparator2,
            this.mnuBookingCancel,
            this.mnuDeleteBooking});
            this.Name = "contextMenuStrip1";
            this.Size = new System.Drawing.Size(166, 280);
            this.Opening += new System.ComponentModel.CancelEventHandler(this.bookingMenuStrip_Opening);
            this.ResumeLayout(false);

		}
		#endregion

        #region menu commands

        private void mnuDeleteBooking_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.delete");
            }

        private void mnuBookingEdit_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.edit");
            }

        private void mnuBookingProvisional_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.markprovisional");
            }

        private void mnuBookingConfirm_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.confirm");
            }

        private void mnuBookingArchive_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.archive");
            }

        private void mnuBookingPayment_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.payment.new");
            }

        private void mnuBookingRefund_Click(object sender, System.EventArgs e) {
            this.RequestAction(Booking, "data.refund.new");
        }

        /// <summary>
        /// With no invoice yet, it asks for one to be created from the booking. Otherwise it asks
        /// to view the existing invoice, matching the label chosen in the opening handler.
        /// </summary>
        private void mnuBookingInvoice_Click(object sender, System.EventArgs e) {
            if (this.Booking == null) return;

            if (this.Booking.Invoice == null) {
                this.RequestAction(this.Booking, "data.booking.invoice");
                } else {
                this.RequestAction(this.Booking.Invoice, "data.invoice.view");
                }
            }

        /// <summary>
        /// Passes the invoice, not the booking, and does nothing if either is missing.
        /// </summary>
        private void mnuBookingMarkInvoiceAsSent_Click(object sender, System.EventArgs e) {
            if (this.Booking == null) return;
            if (this.Booking.Invoice == null) return;

            this.RequestAction(this.Booking.Invoice, "data.invoice.markassent");
            }

        private void mnuBookingCreditRetainer_Click(object sender, System.EventArgs e) {
            if (this.Booking == null) return;

            this.RequestAction(this.Booking, "data.creditnote.newretainercredit");
            }

        /// <summary>
        /// Passes the customer object and does nothing when the booking or its customer is null.
        /// </summary>
        private void mnuBookingCustomer_Click(object sender, System.EventArgs e) {
            if (this.Booking == null) return;
            if (this.Booking.Customer == null) return;

            this.RequestAction(Booking.Customer, "data.customer.edit");
            }

        private void mnuBookingCancel_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.cancel");
            }

        private void mnuBookingDelete_Click(object sender, System.EventArgs e) {
            this.RequestAction(this.Booking, "data.booking.delete");
            }

        #endregion

        /// <summary>
        /// Recomputes visibility, enabled state and labels on every opening, so changes to the
        /// booking since the last showing are picked up.
        /// </summary>
        private void bookingMenuStrip_Opening(object sender, CancelEventArgs e) {
            if (Booking == null) {
                e.Cancel = true;
                return;
                }

            // booking

            if (MainForm.DataSystem.User.BookingRights.CanEdit) {
                // Only provisional bookings are labelled editable. For any other status, the same
                // item and command are offered as View.
                if (Booking.BookingStatus == BookedStatus.Provisional) {
                    mnuBookingEdit.Text = "Edit booking";
                } else {
                    mnuBookingEdit.Text = "View booking";
                }
                mnuBookingEdit.Visible = true;
                mnuBookingProvisional.Enabled = Booking.CanSetAsProvisional();
                mnuBookingConfirmed.Enabled = Booking.CanSetAsConfirmed();
                mnuBookingArchived.Enabled = Booking.CanSetAsArchived();
                } else {
                // CanEdit is false in this branch, so the status items are hidden rather than
                // disabled.
                mnuBookingEdit.Text = "View booking";
                mnuBookingEdit.Visible = MainForm.DataSystem.User.BookingRights.CanView;
                mnuBookingProvisional.Visible = MainForm.DataSystem.User.BookingRights.CanEdit;
                mnuBookingConfirmed.Visible = MainForm.DataSystem.User.BookingRights.CanEdit;
                mnuBookingArchived.Visible = MainForm.DataSystem.User.BookingRights.CanEdit;
                }

            // invoice

            if (Booking.Invoice == null) {
                // An invoice can be created only for a confirmed booking. For example, a
                // provisional booking with no invoice shows this item greyed out.
                mnuBookingInvoice.Enabled = (Booking.BookingStatus == BookedStatus.Confirmed);
                mnuBookingInvoice.Visible = MainForm.DataSystem.User.InvoiceRights.CanCreate;
                mnuBookingInvoice.Text = "&Invoice booking";
                } else {
                mnuBookingInvoice.Enabled = true;
                mnuBookingInvoice.Visible = MainForm.DataSystem.User.InvoiceRights.CanView;
                mnuBookingInvoice.Text = "View &invoice";
                }



            // payments and refunds

            mnuBookingPayment.Visible = MainForm.DataSystem.User.PaymentRights.CanEdit;
            mnuBookingRefund.Visible = MainForm.DataSystem.User.PaymentRights.CanEdit;
            mnuBookingMarkInvoiceAsSent.Visible = MainForm.DataSystem.User.InvoiceRights.CanEdit;

            if (Booking.Invoice == null) {

                // Payments, refunds and marking as sent all require an existing invoice.
                mnuBookingPayment.Enabled = false;
                mnuBookingRefund.Enabled = false;
                mnuBookingMarkInvoiceAsSent.Enabled = false;
            } else {
                // Payment needs a sent invoice and a booking that is neither fully paid nor
                // cancelled. Refund needs a sent invoice and some payment already made. For
                // example, a sent invoice on an Unpaid, Confirmed booking enables Payment and
                // disables Refund.
                mnuBookingPayment.Enabled = (Booking.Invoice.HasBeenSent
                    && (Booking.PaymentStatus != PaidStatus.Fully_paid)
                    && !(Booking.BookingStatus == BookedStatus.Cancelled));
                mnuBookingRefund.Enabled = (Booking.Invoice.HasBeenSent
                    && (Booking.PaymentStatus != PaidStatus.Unpaid)
                    && !(Booking.BookingStatus == BookedStatus.Cancelled));
                mnuBookingMarkInvoiceAsSent.Enabled = (Booking.Invoice.Status == InvoiceStatus.Not_sent);
                }

            // crednotes

            this.mnuBookingCreditRetainer.Visible = MainForm.DataSystem.User.InvoiceRights.CanCreate;
            // Retainer credit is enabled only for bookings in NeedRefund status.
            this.mnuBookingCreditRetainer.Enabled = (this.Booking.BookingStatus == BookedStatus.NeedRefund);

            // customer

            if (MainForm.DataSystem.User.CustomerRights.CanEdit) {
                mnuBookingCustomer.Visible = true;
                mnuBookingCustomer.Text = "Edit customer";
                } else {
                mnuBookingCustomer.Visible = MainForm.DataSystem.User.CustomerRights.CanView;
                mnuBookingCustomer.Text = "View customer";
                }

            // cancel delete

            mnuBookingCancel.Visible = MainForm.DataSystem.User.BookingRights.CanDelete &&
                (Booking.BookingStatus != BookedStatus.Cancelled);
            // Cancel and Delete are never visible together: a booking must be cancelled before
            // Delete appears, and both need delete rights.
            mnuDeleteBooking.Visible = MainForm.DataSystem.User.BookingRights.CanDelete
                && (Booking.BookingStatus == BookedStatus.Cancelled);

            }

        private void mnuBookingReports_DropDownOpening(object sender, System.EventArgs e) {
            // Refills the Reports submenu from the "booking" category on each opening.
            MainForm.LoadReports(this.mnuBookingReports, "booking");
            
            }
        }
    }
