/*
 * Builds, shows and sends one customer invoice. SetDataObject picks either an existing invoice or
 * a fresh one for a customer, and SetControls fills the customer combo and the booking list. Each
 * later change (customer, date or ticked bookings) reruns CalculateTotals and RecreateInvoice,
 * which rebuild the lines list, the totals label and the HTML file shown in the browser. An
 * unsaved invoice (ID 0) keeps its choices only in ChosenBookings and the ticks until Create
 * invoice saves it and links the bookings; after that, each change is saved at once. The invoice's
 * Status decides which action buttons appear and, with CanBeAmended, whether the details stay
 * editable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
    /// <summary>
    /// Raises an invoice for some of a customer's uninvoiced bookings, shows its lines and sales tax,
    /// writes it as HTML from the invoice_*.txt templates into SharedDataPath\Invoices, and prints or e-mails it.
    /// The amounts are the bookings' own (hire, extras, retainer and sales tax); the lines are their saved charges.
    /// </summary>
    public class EditInvoiceView : TabView
    {
        /// <summary>
        /// The invoice being shown; a new one has ID 0 until CreateDataObject saves it.
        /// </summary>
        public InvoiceData invoice;
        /// <summary>
        /// IDs of bookings ticked before the invoice is saved; LoadBookings restores ticks from it
        /// only while invoice.ID is 0.
        /// </summary>
        private List<int> ChosenBookings = new List<int>();

        #region form code
        private System.ComponentModel.IContainer components;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private TabPage tabPage1;
        private Label lblTitle;
        private Button btnClose;
        private Label label1;
        private CWImageComboBox cbCustomers;
        private Label label4;
        private DateTimePicker dtInvoiceDate;
        private GroupBox gbBookings;
        private ListView lvBookings;
        private ColumnHeader colCheck;
        private ColumnHeader colDate;
        private ColumnHeader colLocations;
        private ColumnHeader colStatus;
        private ColumnHeader colTotal;
        private GroupBox gbLines;
        private ListView lvLines;
        private ColumnHeader colDescription;
        private ColumnHeader colRate;
        private ColumnHeader colQty;
        private ColumnHeader colLineTotal;
        private Label lblTotals;
        private Button btnCreateInvoice;
        private Button btnCancel;
        private Button btnMarkAsSent;
        private Button btnPageSettings;
        private Button btnPrintPreview;
        private Button btnPrint;
        private Button btnEmail;
        private WebBrowser wbInvoice;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbCustomers = new GarleLia.CWImageComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dtInvoiceDate = new System.Windows.Forms.DateTimePicker();
            this.gbBookings = new System.Windows.Forms.GroupBox();
            this.lvBookings = new System.Windows.Forms.ListView();
            this.colCheck = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colLocations = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colTotal = new System.Windows.Forms.ColumnHeader();
            this.gbLines = new System.Windows.Forms.GroupBox();
            this.lvLines = new System.Windows.Forms.ListView();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.colRate = new System.Windows.Forms.ColumnHeader();
            this.colQty = new System.Windows.Forms.ColumnHeader();
            this.colLineTotal = new System.Windows.Forms.ColumnHeader();
            this.lblTotals = new System.Windows.Forms.Label();
            this.btnCreateInvoice = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnMarkAsSent = new System.Windows.Forms.Button();
            this.btnPageSettings = new System.Windows.Forms.Button();
            this.btnPrintPreview = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnEmail = new System.Windows.Forms.Button();
            this.wbInvoice = new System.Windows.Forms.WebBrowser();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.gbBookings.SuspendLayout();
            this.gbLines.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(707, 654);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(7, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(697, 619);
            this.tabControl1.TabIndex = 19;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbCustomers);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.dtInvoiceDate);
            this.tabDetails.Controls.Add(this.gbBookings);
            this.tabDetails.Controls.Add(this.gbLines);
            this.tabDetails.Controls.Add(this.lblTotals);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(689, 593);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Invoice Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 26);
            this.label1.Text = "Customer";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCustomers
            // 
            this.cbCustomers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomers.ItemHeight = 20;
            this.cbCustomers.Location = new System.Drawing.Point(85, 6);
            this.cbCustomers.Name = "cbCustomers";
            this.cbCustomers.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomers.Size = new System.Drawing.Size(331, 26);
            this.cbCustomers.TabIndex = 1;
            this.cbCustomers.SelectedIndexChanged += new System.EventHandler(this.cbCustomers_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 21);
            this.label4.Text = "Invoice Date";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtInvoiceDate
            // 
            this.dtInvoiceDate.Location = new System.Drawing.Point(85, 38);
            this.dtInvoiceDate.Name = "dtInvoiceDate";
            this.dtInvoiceDate.Size = new System.Drawing.Size(135, 20);
            this.dtInvoiceDate.TabIndex = 3;
            this.dtInvoiceDate.ValueChanged += new System.EventHandler(this.dtInvoiceDate_ValueChanged);
            // 
            // gbBookings
            // 
            this.gbBookings.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gbBookings.Controls.Add(this.lvBookings);
            this.gbBookings.Location = new System.Drawing.Point(6, 64);
            this.gbBookings.Name = "gbBookings";
            this.gbBookings.Size = new System.Drawing.Size(677, 230);
            this.gbBookings.TabIndex = 4;
            this.gbBookings.TabStop = false;
            this.gbBookings.Text = "Bookings to invoice";
            // 
            // lvBookings
            // 
            this.lvBookings.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lvBookings.CheckBoxes = true;
            this.lvBookings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCheck,
            this.colDate,
            this.colLocations,
            this.colStatus,
            this.colTotal});
            this.lvBookings.FullRowSelect = true;
            this.lvBookings.Location = new System.Drawing.Point(6, 19);
            this.lvBookings.Name = "lvBookings";
            this.lvBookings.Size = new System.Drawing.Size(665, 205);
            this.lvBookings.TabIndex = 0;
            this.lvBookings.UseCompatibleStateImageBehavior = false;
            this.lvBookings.View = System.Windows.Forms.View.Details;
            this.lvBookings.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvBookings_ColumnWidthChanged);
            this.lvBookings.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvBookings_ItemChecked);
            // 
            // colCheck
            // 
            this.colCheck.Text = "";
            this.colCheck.Width = 24;
            // 
            // colDate
            // 
            this.colDate.Text = "Booking";
            this.colDate.Width = 130;
            // 
            // colLocations
            // 
            this.colLocations.Text = "Locations";
            this.colLocations.Width = 280;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 100;
            // 
            // colTotal
            // 
            this.colTotal.Text = "Total";
            this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colTotal.Width = 90;
            // 
            // gbLines
            // 
            this.gbLines.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gbLines.Controls.Add(this.lvLines);
            this.gbLines.Location = new System.Drawing.Point(6, 300);
            this.gbLines.Name = "gbLines";
            this.gbLines.Size = new System.Drawing.Size(677, 258);
            this.gbLines.TabIndex = 5;
            this.gbLines.TabStop = false;
            this.gbLines.Text = "Invoice lines";
            // 
            // lvLines
            // 
            this.lvLines.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lvLines.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDescription,
            this.colRate,
            this.colQty,
            this.colLineTotal});
            this.lvLines.Location = new System.Drawing.Point(6, 19);
            this.lvLines.Name = "lvLines";
            this.lvLines.Size = new System.Drawing.Size(665, 233);
            this.lvLines.TabIndex = 0;
            this.lvLines.UseCompatibleStateImageBehavior = false;
            this.lvLines.View = System.Windows.Forms.View.Details;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 350;
            // 
            // colRate
            // 
            this.colRate.Text = "Rate";
            this.colRate.Width = 100;
            // 
            // colQty
            // 
            this.colQty.Text = "Quantity";
            this.colQty.Width = 80;
            // 
            // colLineTotal
            // 
            this.colLineTotal.Text = "Total";
            this.colLineTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colLineTotal.Width = 100;
            // 
            // lblTotals
            // 
            this.lblTotals.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblTotals.Location = new System.Drawing.Point(6, 564);
            this.lblTotals.Name = "lblTotals";
            this.lblTotals.Size = new System.Drawing.Size(677, 23);
            this.lblTotals.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnCreateInvoice);
            this.tabPage1.Controls.Add(this.btnCancel);
            this.tabPage1.Controls.Add(this.btnMarkAsSent);
            this.tabPage1.Controls.Add(this.btnPageSettings);
            this.tabPage1.Controls.Add(this.btnPrintPreview);
            this.tabPage1.Controls.Add(this.btnPrint);
            this.tabPage1.Controls.Add(this.btnEmail);
            this.tabPage1.Controls.Add(this.wbInvoice);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(689, 593);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Invoice";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnCreateInvoice
            // 
            this.btnCreateInvoice.Location = new System.Drawing.Point(3, 3);
            this.btnCreateInvoice.Name = "btnCreateInvoice";
            this.btnCreateInvoice.Size = new System.Drawing.Size(100, 23);
            this.btnCreateInvoice.TabIndex = 5;
            this.btnCreateInvoice.Text = "Create invoice";
            this.btnCreateInvoice.UseVisualStyleBackColor = true;
            this.btnCreateInvoice.Click += new System.EventHandler(this.btnCreateInvoice_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(109, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel invoice";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnMarkAsSent
            // 
            this.btnMarkAsSent.Location = new System.Drawing.Point(215, 3);
            this.btnMarkAsSent.Name = "btnMarkAsSent";
            this.btnMarkAsSent.Size = new System.Drawing.Size(100, 23);
            this.btnMarkAsSent.TabIndex = 4;
            this.btnMarkAsSent.Text = "Mark as Sent";
            this.btnMarkAsSent.UseVisualStyleBackColor = true;
            this.btnMarkAsSent.Click += new System.EventHandler(this.btnMarkAsSent_Click);
            // 
            // btnPageSettings
            // 
            this.btnPageSettings.Location = new System.Drawing.Point(3, 32);
            this.btnPageSettings.Name = "btnPageSettings";
            this.btnPageSettings.Size = new System.Drawing.Size(100, 23);
            this.btnPageSettings.TabIndex = 3;
            this.btnPageSettings.Text = "Page Settings...";
            this.btnPageSettings.UseVisualStyleBackColor = true;
            this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.Location = new System.Drawing.Point(109, 32);
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.Size = new System.Drawing.Size(100, 23);
            this.btnPrintPreview.TabIndex = 2;
            this.btnPrintPreview.Text = "Print Preview";
            this.btnPrintPreview.UseVisualStyleBackColor = true;
            this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(215, 32);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 23);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Print ...";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnEmail
            // 
            this.btnEmail.Location = new System.Drawing.Point(321, 32);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(100, 23);
            this.btnEmail.TabIndex = 8;
            this.btnEmail.Text = "E-mail";
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            // 
            // wbInvoice
            // 
            this.wbInvoice.AllowWebBrowserDrop = false;
            this.wbInvoice.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.wbInvoice.IsWebBrowserContextMenuEnabled = false;
            this.wbInvoice.Location = new System.Drawing.Point(0, 61);
            this.wbInvoice.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbInvoice.Name = "wbInvoice";
            this.wbInvoice.Size = new System.Drawing.Size(686, 532);
            this.wbInvoice.TabIndex = 0;
            this.wbInvoice.WebBrowserShortcutsEnabled = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(670, 20);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Invoice: [new]";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(681, 1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // EditInvoiceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditInvoiceView";
            this.Size = new System.Drawing.Size(707, 654);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.gbBookings.ResumeLayout(false);
            this.gbLines.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public EditInvoiceView()
        {
            // Gives the view an unsaved invoice before any data object is set.
            invoice = MainForm.DataSystem.CreateInvoiceData();
            InitializeComponent();
            this.SubTitle = "TO PRINT";
            // Restores the booking column widths that lvBookings_ColumnWidthChanged saves.
            CWListView.LoadColumnWidths(lvBookings);
        }

        /// <summary>
        /// An InvoiceData shows that invoice; a booking or a customer starts a new invoice for the customer's
        /// uninvoiced bookings (the booking ticked)
        /// </summary>
        protected override void SetDataObject(PremisesData data)
        {
            // Ticks chosen for an earlier data object must not carry over.
            ChosenBookings.Clear();
            if (data is InvoiceData)
            {
                invoice = data as InvoiceData;
                // An existing invoice opens on the Invoice page (tab 1), and a new one on the
                // details page (tab 0).
                tabControl1.SelectedIndex = 1;
                return;
            }
            invoice = MainForm.DataSystem.CreateInvoiceData();
            tabControl1.SelectedIndex = 0;
            if (data is CustomerData)
            {
                invoice.Customer = data as CustomerData;
            }
            if (data is BookingData)
            {
                invoice.Customer = (data as BookingData).Customer;
                ChosenBookings.Add(data.ID);
            }
        }

        protected override void SetControls()
        {
            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomers, true, true, invoice.Customer, true);
            cbCustomers.SelectedIndex = cbCustomers.FindObject(invoice.Customer);
            dtInvoiceDate.Value = invoice.InvoiceDate;
            LoadBookings();
            // ReadOnly is settled here, before the totals step below reads it.
            SetReadOnly(!invoice.CanBeAmended());
            if (!ReadOnly)
            {
                // A locked invoice keeps its stored amounts; only an amendable one is recalculated
                // from the ticked bookings.
                CalculateTotals();
            }
            // The HTML file is regenerated on every load, even for a locked invoice.
            RecreateInvoice();
            SetTitle();
            SortButtons();
        }

        protected override void SaveDataObject(string ActionData)
        {
            // An unsaved invoice is not written field by field; CreateDataObject saves it whole.
            if (invoice.ID > 0)
            {
                invoice.Save(ActionData);
            }
        }

        /// <summary>
        /// Saves the invoice (numbered from System INVNUM), then links the ticked bookings to it and saves
        /// again, so that its postings see the bookings' retainers
        /// </summary>
        protected override void CreateDataObject()
        {
            if (invoice.Customer == null || CheckedBookings().Count == 0)
            {
                MessageBox.Show("Choose a customer and at least one booking to invoice.", "Nothing to invoice", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Set before CalculateTotals, which starts both due dates from InvoiceDate.
            invoice.InvoiceDate = dtInvoiceDate.Value;
            CalculateTotals();
            invoice.Status = InvoiceStatus.Not_printed;
            // The first save gives the invoice its ID, which LinkBooking stores on each booking
            // and InvoicePath uses for the file name.
            invoice.Save("Create");
            BookingDataCollection bookings = CheckedBookings();
            for (int i = 0; i < bookings.Count; i++)
            {
                LinkBooking(bookings[i], true);
            }
            invoice.Save("Bookings");
            SetReadOnly(!invoice.CanBeAmended());
            // Status is now Not_printed, so Create invoice is hidden and Cancel invoice is shown.
            SortButtons();
            SetTitle();
            RecreateInvoice();
        }

        protected override void SetControlsToReadOnly()
        {
            cbCustomers.Enabled = false;
            dtInvoiceDate.Enabled = false;
            lvBookings.Enabled = false;
        }

        protected override void SetControlsToReadWrite()
        {
            // The customer can be changed only while the invoice is unsaved, because a saved
            // invoice already has bookings linked to it.
            cbCustomers.Enabled = invoice.ID == 0;
            dtInvoiceDate.Enabled = true;
            lvBookings.Enabled = true;
        }

        /// <summary>
        /// Lists the customer's uninvoiced bookings and those on this invoice; the invoice's own are ticked
        /// </summary>
        private void LoadBookings()
        {
            // Events are suspended so that setting Checked below does not run
            // lvBookings_ItemChecked, which would relink and save bookings during a load.
            SuspendEvents();
            lvBookings.Items.Clear();
            if (invoice.Customer != null)
            {
                BookingDataCollection bookings = new BookingDataCollection();
                bookings.LoadUninvoicedForCustomer(invoice.Customer, invoice.ID);
                for (int i = 0; i < bookings.Count; i++)
                {
                    BookingData booking = bookings[i];
                    ListViewItem item = new ListViewItem("");
                    item.SubItems.Add(booking.BookingStart.ToString("dd MMM yyyy HH:mm"));
                    item.SubItems.Add(booking.LocationText);
                    item.SubItems.Add(BookedStatusString.ToString(booking.BookingStatus));
                    item.SubItems.Add(booking.TotalAmount.ToString("0.00"));
                    item.Tag = booking;
                    // A saved invoice ticks the bookings whose Invoice has its ID; a new one ticks
                    // those listed in ChosenBookings.
                    if (invoice.ID > 0)
                        item.Checked = booking.Invoice != null && booking.Invoice.ID == invoice.ID;
                    else
                        item.Checked = ChosenBookings.Contains(booking.ID);
                    lvBookings.Items.Add(item);
                }
            }
            ResumeEvents();
        }

        /// <summary>
        /// Returns the ticked bookings in list order, or an empty collection when none are ticked.
        /// </summary>
        private BookingDataCollection CheckedBookings()
        {
            BookingDataCollection bookings = new BookingDataCollection();
            for (int i = 0; i < lvBookings.Items.Count; i++)
            {
                if (lvBookings.Items[i].Checked)
                {
                    bookings.Add(lvBookings.Items[i].Tag as BookingData);
                }
            }
            return bookings;
        }

        /// <summary>
        /// The invoice's amounts are the sums of its bookings'; the deposit and the whole amount are due by
        /// the earliest of the bookings' dates
        /// </summary>
        private void CalculateTotals()
        {
            BookingDataCollection bookings = CheckedBookings();
            invoice.SubTotalAmount = 0;
            invoice.SalesTaxAmount = 0;
            invoice.GrandTotalAmount = 0;
            invoice.DepositAmount = 0;
            // Both due dates start at the invoice date, which is kept only when no booking is
            // ticked; the first booking (i == 0) always replaces them.
            invoice.DepositDueDate = invoice.InvoiceDate;
            invoice.FullDueDate = invoice.InvoiceDate;
            for (int i = 0; i < bookings.Count; i++)
            {
                BookingData booking = bookings[i];
                invoice.SubTotalAmount += booking.TotalAmountExSalesTax;
                invoice.SalesTaxAmount += booking.SalesTaxAmount;
                invoice.GrandTotalAmount += booking.TotalAmount;
                invoice.DepositAmount += booking.DepositAmount;
                // Keeps the earliest date. If two bookings have deposits due on day A and then day
                // B, with B earlier, the loop sets A and then replaces it with B.
                if (i == 0 || booking.GetDepositDueBy() < invoice.DepositDueDate)
                    invoice.DepositDueDate = booking.GetDepositDueBy();
                if (i == 0 || booking.GetBalanceDueBy() < invoice.FullDueDate)
                    invoice.FullDueDate = booking.GetBalanceDueBy();
            }
            // Balance is the full grand total; no payment is subtracted here.
            invoice.Balance = invoice.GrandTotalAmount;
        }

        /// <summary>
        /// Puts a booking on this invoice or takes it off; its balance is then the whole of it, unpaid
        /// </summary>
        private void LinkBooking(BookingData booking, bool Include)
        {
            // Include false clears the link but still resets the booking to unpaid at its full
            // total.
            booking.Invoice = Include ? invoice : null;
            booking.Balance = booking.TotalAmount;
            booking.PaymentStatus = PaidStatus.Unpaid;
            booking.Save("InvoiceID");
        }

        private string InvoicePath()
        {
            // For an invoice with ID 42 this gives SharedDataPath + "Invoices\invoice_42.html"; an
            // unsaved invoice uses invoice_0.html.
            return MainForm.Globals.SharedDataPath + "Invoices\\invoice_" + invoice.ID.ToString() + ".html";
        }

        /// <summary>
        /// Fills the lines list and writes the invoice's HTML file, then shows it
        /// </summary>
        private void RecreateInvoice()
        {
            string currency = MainForm.Globals.CurrencySymbolHTML;
            // These values fill the templates' placeholders. VATSUMMARY, VATLABEL and
            // InvoiceVATAmount are added further down, after the booking lines have already been
            // parsed.
            Dictionary<string, string> vars = new Dictionary<string, string>();
            vars.Add("CURRENCYSYMBOLHTML", currency);
            vars.Add("COMPANY_NAME", MainForm.Globals.CompanyName);
            vars.Add("INVOICE_FOOTER", MainForm.Globals.InvoiceFooter);
            // An unsaved invoice has no number yet, so TBC is shown.
            vars.Add("FriendlyInvoiceNumber", invoice.ID > 0 ? invoice.InvoiceNum.ToString() : "TBC");

            SalesTaxSummaryLineCollection stsc = new SalesTaxSummaryLineCollection();
            StringBuilder lines = new StringBuilder(4096);
            // Both the items and the groups are cleared, so each call rebuilds the list only from
            // the currently ticked bookings.
            lvLines.Items.Clear();
            lvLines.Groups.Clear();
            BookingDataCollection bookings = CheckedBookings();
            for (int i = 0; i < bookings.Count; i++)
            {
                BookingData booking = bookings[i];
                // Each booking adds its tax amounts into stsc, which is merged per percentage
                // after the loop.
                booking.AddSalesTaxSummary(stsc);
                // One list group per booking, headed by its start time and locations.
                ListViewGroup group = new ListViewGroup(booking.BookingStart.ToString("dd MMM yyyy HH:mm") + " " + booking.LocationText);
                lvLines.Groups.Add(group);
                lines.Append(ParseFile("invoice_booking.txt", booking, vars));

                ChargeSummaryDataCollection charges = ChargeSummaryDataCollection.LoadForBooking(booking);
                for (int j = 0; j < charges.Count; j++)
                {
                    ChargeSummaryData charge = charges[j];
                    // A charge tied to a hired item uses the item template and the item's own
                    // rate, quantity and total; other charges use the generic line template.
                    if (charge.HiredItem != null)
                    {
                        lines.Append(ParseFile("invoice_item_line.txt", charge.HiredItem, vars));
                        AddLine(group, charge.HiredItem.GetParam("Extra.Name"), charge.HiredItem.BaseRate.ToString("0.00"), charge.HiredItem.Qty.ToString(), charge.HiredItem.TotalRate.ToString("0.00"));
                    }
                    else if (charge.Section != 5) // section 5 holds the deposit, which is no charge
                    {
                        lines.Append(ParseFile("invoice_line.txt", charge, vars));
                        AddLine(group, charge.GetParam("Charge.Name") + " " + charge.DescriptionText, charge.RateText, charge.QtyText, charge.TotalText);
                    }
                }
            }
            stsc.SortAndMergeToPercentages();

            // When not registered for sales tax, the three VAT entries are empty strings, so the
            // templates still find every key.
            if (MainForm.Globals.SalesTaxRegistered)
            {
                StringBuilder sb = new StringBuilder(2048);
                sb.Append(ParseFile("invoice_VAT_breakdown_header.txt", null, vars));
                for (int i = 0; i < stsc.Count; i++)
                {
                    sb.Append(ParseFile("invoice_VAT_breakdown_line.txt", stsc[i], vars));
                }
                sb.Append(ParseFile("invoice_VAT_breakdown_footer.txt", null, vars));
                vars.Add("VATSUMMARY", sb.ToString());
                vars.Add("VATLABEL", MainForm.Globals.SalesTaxName + " Total");
                vars.Add("InvoiceVATAmount", currency + " " + invoice.SalesTaxAmount.ToString("#,##0.00"));
            }
            else
            {
                vars.Add("VATSUMMARY", "");
                vars.Add("VATLABEL", "");
                vars.Add("InvoiceVATAmount", "");
            }

            lblTotals.Text = "Sub-total " + MainForm.Globals.CurrencySymbol + invoice.SubTotalAmount.ToString("0.00")
                + "    " + MainForm.Globals.SalesTaxName + " " + MainForm.Globals.CurrencySymbol + invoice.SalesTaxAmount.ToString("0.00")
                + "    Total " + MainForm.Globals.CurrencySymbol + invoice.GrandTotalAmount.ToString("0.00");

            // If the file can't be opened, the method stops before writing or navigating. By then
            // lvLines and lblTotals are already updated, and the browser keeps what it last
            // showed.
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(InvoicePath());
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to write invoice to file.", "File write error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            sw.WriteLine(ParseFile("invoice_startHTML.txt", null, vars));
            sw.WriteLine(ParseFile("invoice_header.txt", invoice, vars));
            sw.WriteLine(lines.ToString());
            sw.WriteLine(ParseFile("invoice_footer.txt", invoice, vars));
            sw.WriteLine(ParseFile("invoice_endHTML.txt", invoice, vars));
            // The file is closed before Navigate so that the browser loads the complete file.
            sw.Close();

            Application.DoEvents();
            wbInvoice.Navigate(InvoicePath());
            Application.DoEvents();
        }

        private void AddLine(ListViewGroup group, string description, string rate, string qty, string total)
        {
            ListViewItem item = new ListViewItem(description, group);
            item.SubItems.Add(rate);
            item.SubItems.Add(qty);
            item.SubItems.Add(total);
            lvLines.Items.Add(item);
        }

        private string ParseFile(string FileName, CWTabDropTreeData data, Dictionary<string, string> vars)
        {
            try
            {
                // The template is read from SharedDataPath\Templates on every call.
                StreamReader sr = new StreamReader(MainForm.Globals.SharedDataPath + "Templates\\" + FileName);
                string template = sr.ReadToEnd();
                sr.Close();
                if (data == null)
                {
                    // With no data object, the template text is returned unchanged and no
                    // placeholder is replaced.
                    return template;
                }
                return data.ParseText(template, vars);
            }
            catch (Exception)
            {
            }
            // Any failure, not only a missing file, returns this text, which is then written into
            // the invoice in place of the template.
            return "Error - file '" + FileName + "' not found";
        }

        public void SetTitle()
        {
            // An unsaved invoice, or one with no customer, shows TBC in the title and TBA as the
            // subtitle.
            string number = "TBA";
            lblTitle.Text = "Create new invoice (number: TBC)";
            if (invoice.ID > 0 && invoice.Customer != null)
            {
                number = invoice.InvoiceNum.ToString();
                lblTitle.Text = "Invoice " + invoice.Customer.Name + " (number: " + number + ")";
            }
            SubTitle = number;
            if (owner != null)
            {
                // owner, when set, is asked to refresh the titles from this view.
                owner.SetTitles(this);
            }
        }

        private void SortButtons()
        {
            // Each status shows at most one of these three buttons. The output buttons below need
            // a saved invoice because InvoicePath uses its ID.
            btnCreateInvoice.Visible = invoice.Status == InvoiceStatus.Not_raised;
            btnCancel.Visible = invoice.Status == InvoiceStatus.Not_printed;
            btnMarkAsSent.Visible = invoice.Status == InvoiceStatus.Not_sent;
            btnPageSettings.Visible = invoice.ID > 0;
            btnPrintPreview.Visible = invoice.ID > 0;
            btnPrint.Visible = invoice.ID > 0;
            btnEmail.Visible = invoice.ID > 0;
        }

        private void cbCustomers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes made while the form loads, while events are suspended as in
            // LoadBookings, and when nothing is selected.
            if (!FormLoaded || EventsSuspended || cbCustomers.SelectedIndex == -1)
                return;
            CWImageComboBoxItem item = cbCustomers.Items[cbCustomers.SelectedIndex] as CWImageComboBoxItem;
            // Reselecting the current customer, or choosing an entry that is not a customer, does
            // nothing.
            if (item == null || !(item.Tag is CustomerData) || item.Tag == invoice.Customer)
                return;
            MarkForEditing(true);
            invoice.Customer = item.Tag as CustomerData;
            // Ticks from the previous customer's bookings are dropped.
            ChosenBookings.Clear();
            LoadBookings();
            CalculateTotals();
            RecreateInvoice();
            SetTitle();
            MarkForEditing(false);
        }

        private void dtInvoiceDate_ValueChanged(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            MarkForEditing(true);
            invoice.InvoiceDate = dtInvoiceDate.Value;
            CalculateTotals();
            // Saves only when the invoice already has an ID (see SaveDataObject).
            SaveDataObject("InvoiceDate");
            RecreateInvoice();
            MarkForEditing(false);
        }

        /// <summary>
        /// Ticking a booking puts it on the invoice; a saved invoice is amended at once
        /// </summary>
        private void lvBookings_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            BookingData booking = e.Item.Tag as BookingData;
            MarkForEditing(true);
            // Removing before adding keeps each ID in ChosenBookings at most once, whichever way
            // the tick went.
            ChosenBookings.Remove(booking.ID);
            if (e.Item.Checked)
                ChosenBookings.Add(booking.ID);
            // An unsaved invoice only records the tick in ChosenBookings.
            if (invoice.ID > 0)
                LinkBooking(booking, e.Item.Checked);
            CalculateTotals();
            SaveDataObject("Bookings");
            RecreateInvoice();
            MarkForEditing(false);
        }

        private void lvBookings_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWListView.SaveColumnWidths(lvBookings);
        }

        private void btnCreateInvoice_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            CreateDataObject();
            MarkForEditing(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            RequestAction(invoice, "data.invoice.delete");
        }

        private void btnMarkAsSent_Click(object sender, EventArgs e)
        {
            RequestAction(invoice, "data.invoice.markassent");
            SortButtons();
        }

        private void btnPageSettings_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(wbInvoice.ShowPageSetupDialog, InvoicePath());
        }

        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(wbInvoice.ShowPrintPreviewDialog, InvoicePath());
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Nothing changes if the print dialog returns false.
            if (!ShowBrowserDialog(wbInvoice.ShowPrintDialog, InvoicePath()))
            {
                return;
            }
            MarkForEditing(true);
            invoice.Printed = true;
            // Printed is set on every print, but only Not_printed moves on to Not_sent; later
            // statuses are left as they are.
            if (invoice.Status == InvoiceStatus.Not_printed)
            {
                invoice.Status = InvoiceStatus.Not_sent;
            }
            SaveDataObject("Status");
            SetReadOnly(!invoice.CanBeAmended());
            SortButtons();
            MarkForEditing(false);
        }

        /// <summary>
        /// Sends the invoice file through the SMTP server of the global variables; an invoice not yet sent is then unpaid
        /// </summary>
        private void btnEmail_Click(object sender, EventArgs e)
        {
            EmailReceipientsDialog er = new EmailReceipientsDialog();
            // The customer's address and the invoice number prefill the dialog, and the HTML file
            // from InvoicePath is offered as the attachment.
            er.SetCustomerEmail(invoice.Customer.Email);
            er.SetSubject("Invoice " + invoice.InvoiceNum.ToString() + " from " + MainForm.Globals.CompanyName);
            er.AttachmentFile = InvoicePath();
            if (er.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            MarkForEditing(true);
            SmtpClient smtpOut = new SmtpClient();
            smtpOut.Host = MainForm.Globals.SMTPHostName;
            smtpOut.Port = MainForm.Globals.SMTPPort;
            NetworkCredential cr = new NetworkCredential();
            cr.UserName = MainForm.Globals.SMTPUserName;
            cr.Password = MainForm.Globals.SMTPPassword;
            smtpOut.Credentials = cr;
            // Timeout is in milliseconds, so 15000 gives a 15 second limit.
            smtpOut.Timeout = 15000;
            try
            {
                // The message is disposed after sending.
                using (MailMessage mm = er.GetMessage())
                {
                    smtpOut.Send(mm);
                }
            }
            catch (Exception ex)
            {
                // On failure the status is left as it was and editing mode is ended before
                // returning.
                MessageBox.Show("The invoice could not be sent: " + ex.Message, "E-mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MarkForEditing(false);
                return;
            }
            // Only the first successful send moves the invoice to Unpaid; a repeat send leaves the
            // status as it is.
            if (!invoice.HasBeenSent)
            {
                invoice.Status = InvoiceStatus.Unpaid;
                SaveDataObject("Status");
            }
            SetReadOnly(!invoice.CanBeAmended());
            SortButtons();
            MarkForEditing(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            RequestAction(invoice, "window.close");
        }

        public override bool CanKill(object Data)
        {
            // Matches only this exact invoice object.
            return Data == invoice;
        }

        public override bool CanKillSpecific(object Data)
        {
            // Also matches another InvoiceData for the same saved invoice by ID; an unsaved
            // invoice matches only by reference.
            return Data == invoice || (invoice.ID > 0 && Data is InvoiceData && (Data as InvoiceData).ID == invoice.ID);
        }

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // While BeingEdited is set, no action reloads the view.
            if (BeingEdited)
            {
                return false;
            }
            // CustomerClassData, CustomerData and BookingData changes reload the view but still
            // return false.
            if (Item is CustomerClassData || Item is CustomerData || Item is BookingData)
            {
                ReloadView();
            }
            if (Item == invoice)
            {
                ReloadView();
                // Only a change to this invoice reports the action as handled.
                return true;
            }
            return false;
        }
    }
}
