namespace Premises2009
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using GarleLia;
    using CWSystem2;

	public class ToDoListView : TabView
    {
        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private TabControl tabControl1;
        private Label lblTitle;
        private ListView lvBookings;
        private TabPage tabInvoices;
        private ListView lvInvoices;
        private ColumnHeader colBookingID;
        private ColumnHeader colBookingDate;
        private ColumnHeader colBookingCustomer;
        private ColumnHeader colBookingDetails;
        private ColumnHeader colBookedOn;

        private ColumnHeader colInvoiceNum;
        private ColumnHeader colInvoiceDate;
        private ColumnHeader colInvoiceCustomer;
        private ColumnHeader colInvoiceAmount;
        private ColumnHeader colInvoiceBalance;
        private BookingContextMenu bookingContextMenu1;
        private InvoiceContextMenu invoiceContextMenu1;


        /// <summary>
        /// Fills both lists at construction; no ActionRequested handler is attached by this
        /// constructor.
        /// </summary>
        public ToDoListView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            Initialise();
            Reload();
        }

        #region Constructors

        /// <summary>
        /// The caller's handler is subscribed to ActionRequested before the lists are loaded.
        /// </summary>
        public ToDoListView( CWTabDropTreeDataActionHandler handler ): base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.ActionRequested+=new CWTabDropTreeDataActionHandler( handler );
			Initialise();
            Reload();
		}
		#endregion
		
        #region Private Methods

        protected override void SetDataObject(PremisesData data)
		{
		}
		protected override void SetControls()
		{
		}
		
		protected override void SaveDataObject(string ActionData)
		{
		}
        protected override void CreateDataObject()
		{
		}
		
		protected override void SetControlsToReadOnly()
		{
		}
        protected override void SetControlsToReadWrite()
		{
		}
		#endregion

        #region Public Methods
        public void Initialise()
        {

        }

        /// <summary>
        /// Widths are restored before any rows are added; the ColumnWidthChanged handlers save them
        /// again after every resize.
        /// </summary>
        public void Reload()
        {
            CWListView.LoadColumnWidths(lvBookings);
            CWListView.LoadColumnWidths(lvInvoices);

            LoadBookingToDos();
            LoadInvoiceToDos();
        }

        /// <summary>
        /// One collection object serves every category, so each Load call must be followed at once
        /// by the add call that copies its current contents into rows, before the next Load runs.
        /// </summary>
        private void LoadBookingToDos()
        {
            BookingDataCollection bookings = new BookingDataCollection();

            lvBookings.Groups.Clear();
            lvBookings.Items.Clear();

            bookings.LoadToBeConfirmed();
            AddBookingToDoItems(bookings, "Bookings to be confirmed");

            bookings.LoadToBeInvoiced();
            AddBookingToDoItems(bookings, "Bookings to be invoiced");

            bookings.LoadOutstandingPayments();
            AddBookingToDoItems(bookings, "Bookings with outstanding payments");

            bookings.LoadOverduePayments();
            AddBookingToDoItems(bookings, "Bookings with overdue payments");

            bookings.LoadOneDay(DateTime.Today, null);
            AddBookingToDoItems(bookings, "Bookings today");

            bookings.LoadRequiringRetainerRepayment();
            AddBookingToDoItems(bookings, "Bookings requiring retainer repayment");

            bookings.LoadReadyForArchive();
            AddBookingToDoItems(bookings, "Bookings ready to archive");
        }

        /// <summary>
        /// A new group is created and added on every call, even when the collection is empty, so
        /// the group order matches the order of calls in LoadBookingToDos.
        /// </summary>
        private void AddBookingToDoItems(BookingDataCollection bookings, string GroupName)
        {
            ListViewGroup group = null;

            // Create Bookings Group and add to list....
            group = new ListViewGroup(GroupName);
            lvBookings.Groups.Add(group);

            for (int i=0; i<bookings.Count; i++)
            {
                BookingData booking = bookings[i];

                ListViewItem lvi = new ListViewItem(booking.ID.ToString());

                lvi.SubItems.Add(booking.BookingStart.ToString("dd MMM yyyy"));
                lvi.SubItems.Add(booking.GetParam("Customer.Name"));
                // Joins the location with start and end times, e.g. a booking in "Hall" from 09:00
                // to 17:30 shows "Hall (09:00 - 17:30)".
                lvi.SubItems.Add(booking.LocationText + " (" + booking.BookingStart.ToString("HH:mm") + " - " + booking.BookingEnd.ToString("HH:mm") + ")");
                lvi.SubItems.Add(booking.BookedOn.ToString("dd MMM yyyy"));
              
                // The selection handler reads this tag back to give the booking to the context
                // menu.
                lvi.Tag = booking;
                lvi.Group = group;

                lvBookings.Items.Add(lvi);
            }
        }


        /// <summary>
        /// Follows the same pattern as LoadBookingToDos: one reused collection, loaded and then
        /// appended once per category.
        /// </summary>
        private void LoadInvoiceToDos()
        {
            InvoiceDataCollection invoices = new InvoiceDataCollection();

            lvInvoices.Groups.Clear();
            lvInvoices.Items.Clear();

            invoices.LoadToBePrinted();
            AddInvoicesToDoItems(invoices, "Invoices to be printed");

            invoices.LoadToBeSent();
            AddInvoicesToDoItems(invoices, "Invoices to be sent");

            invoices.LoadOutstanding();
            AddInvoicesToDoItems(invoices, "Invoices with outstanding amounts");

            invoices.LoadOverdue();
            AddInvoicesToDoItems(invoices, "Invoices with overdue amounts");
        }

        /// <summary>
        /// As with bookings, each call adds its group even when empty, and the rows keep their
        /// InvoiceData in the Tag.
        /// </summary>
        private void AddInvoicesToDoItems(InvoiceDataCollection invoices, string GroupName)
        {
            ListViewGroup group = null;

            // Create Invoices Group and add to list....
            group = new ListViewGroup(GroupName);
            lvInvoices.Groups.Add(group);

            for (int i=0; i< invoices.Count; i++)
            {
                InvoiceData invoice = invoices[i];

                ListViewItem lvi = new ListViewItem(invoice.InvoiceNum.ToString());

                lvi.SubItems.Add(invoice.InvoiceDate.ToString("dd MMM yyyy"));
                lvi.SubItems.Add(invoice.GetParam("Customer.Name"));
                // Amounts get two decimals after the global currency symbol and a space, e.g. a
                // total of 120.5 with "£" shows "£ 120.50".
                lvi.SubItems.Add(MainForm.Globals.CurrencySymbol + " " + invoice.GrandTotalAmount.ToString("0.00"));
                lvi.SubItems.Add(MainForm.Globals.CurrencySymbol + " " + invoice.Balance.ToString("0.00"));

                lvi.Tag = invoice;
                lvi.Group = group;

                lvInvoices.Items.Add(lvi);
            }
        }

        #endregion

        #region Overrides

        protected override void DoPaint(Rectangle ClipRectangle, System.Drawing.Graphics g)
        {
        }

        public override bool CanKillSpecific(object Data)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds only the lists whose rows can depend on the item: bookings for BookingData,
        /// invoices for InvoiceData, and both for CustomerData, because both lists show the
        /// customer name. Any other type returns false with no reload.
        /// </summary>
        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (Item is BookingData)
            {
                this.LoadBookingToDos();
                return (true);
            }
            else if (Item is InvoiceData)
            {
                this.LoadInvoiceToDos();
                return (true);
            }
            else if (Item is CustomerData)
            {
                this.LoadBookingToDos();
                this.LoadInvoiceToDos();
                return (true);
            }
            else
            {
                return(false);
            }
        }
        #endregion

        /// <summary>
        /// Saving on each resize lets the next Reload restore the last widths.
        /// </summary>
        private void lvBookings_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWSystem2.CWListView.SaveColumnWidths(lvBookings);
        }

        private void lvInvoices_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWListView.SaveColumnWidths(lvInvoices);
        }

        /// <summary>
        /// With no selection the menu's Booking is set to null; otherwise the first selected row is
        /// used. The as-cast gives null if its tag is not a BookingData.
        /// </summary>
        private void lvBookings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvBookings.SelectedIndices.Count == 0)
            {
                bookingContextMenu1.Booking = null;
            }
            else
            {
                ListViewItem lvi = lvBookings.Items[lvBookings.SelectedIndices[0]];
                bookingContextMenu1.Booking = lvi.Tag as BookingData;
            }
        }

        /// <summary>
        /// Forwards the menu's item and data, then rebuilds the bookings list so the rows reflect
        /// any change the action made.
        /// </summary>
        private void bookingContextMenu1_Action(object sender, CWTabDropTreeDataActionEventArgs e)
        {
            RequestAction(e.Item, e.Data);
            LoadBookingToDos();
        }

        /// <summary>
        /// Mirrors the bookings handler: the first selected row's InvoiceData, or null, is given to
        /// the invoice menu.
        /// </summary>
        private void lvInvoices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvInvoices.SelectedIndices.Count == 0)
            {
                invoiceContextMenu1.Invoice = null;
            }
            else
            {
                ListViewItem lvi = lvInvoices.Items[lvInvoices.SelectedIndices[0]];
                invoiceContextMenu1.Invoice = lvi.Tag as InvoiceData;
            }
        }

        /// <summary>
        /// The invoice list is rebuilt after the request so its groups and balances reflect the
        /// action.
        /// </summary>
        private void invoiceContextMenu1_Action(object sender, CWTabDropTreeDataActionEventArgs e)
        {
            RequestAction(e.Item, e.Data);
            LoadInvoiceToDos();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Raises a "window.close" request with this view as the item; the view does not close
            // itself here.
            RequestAction(this, "window.close");
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvBookings = new System.Windows.Forms.ListView();
            this.colBookingID = new System.Windows.Forms.ColumnHeader();
            this.colBookingDate = new System.Windows.Forms.ColumnHeader();
            this.colBookingCustomer = new System.Windows.Forms.ColumnHeader();
            this.colBookingDetails = new System.Windows.Forms.ColumnHeader();
            this.colBookedOn = new System.Windows.Forms.ColumnHeader();
            this.bookingContextMenu1 = new Premises2009.BookingContextMenu();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabInvoices = new System.Windows.Forms.TabPage();
            this.lvInvoices = new System.Windows.Forms.ListView();
            this.colInvoiceNum = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceDate = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceCustomer = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceAmount = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceBalance = new System.Windows.Forms.ColumnHeader();
            this.invoiceContextMenu1 = new Premises2009.InvoiceContextMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            System.Windows.Forms.TabPage tabBookings = new System.Windows.Forms.TabPage();
            tabBookings.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabInvoices.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(606, 442);
            // 
            // tabUninvoiced
            // 
           tabBookings.Controls.Add(this.lvBookings);
            tabBookings.Location = new System.Drawing.Point(4, 22);
            tabBookings.Name = "tabUninvoiced";
            tabBookings.Padding = new System.Windows.Forms.Padding(3);
            tabBookings.Size = new System.Drawing.Size(588, 384);
            tabBookings.TabIndex = 0;
            tabBookings.Text = "Bookings";
            tabBookings.UseVisualStyleBackColor = true;
            // 
            // lvBookings
            // 
            this.lvBookings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvBookings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colBookingID,
            this.colBookingDate,
            this.colBookingCustomer,
            this.colBookingDetails,
            this.colBookedOn});
            this.lvBookings.ContextMenuStrip = this.bookingContextMenu1;
            this.lvBookings.FullRowSelect = true;
            this.lvBookings.Location = new System.Drawing.Point(6, 6);
            this.lvBookings.Name = "lvBookings";
            this.lvBookings.Size = new System.Drawing.Size(576, 372);
            this.lvBookings.TabIndex = 0;
            this.lvBookings.UseCompatibleStateImageBehavior = false;
            this.lvBookings.View = System.Windows.Forms.View.Details;
            this.lvBookings.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvBookings_ColumnWidthChanged);
            this.lvBookings.SelectedIndexChanged += new System.EventHandler(this.lvBookings_SelectedIndexChanged);
            // 
            // colBookingID
            // 
            this.colBookingID.Text = "ID";
            this.colBookingID.Width = 40;
            // 
            // colBookingDate
            // 
            this.colBookingDate.Text = "Hire Date";
            this.colBookingDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colBookingDate.Width = 80;
            // 
            // colBookingCustomer
            // 
            this.colBookingCustomer.Text = "Customer";
            this.colBookingCustomer.Width = 200;
            // 
            // colBookingDetails
            // 
            this.colBookingDetails.Text = "Booking Details";
            this.colBookingDetails.Width = 200;
            // 
            // colBookedOn
            // 
            this.colBookedOn.Text = "Booked On";
            this.colBookedOn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colBookedOn.Width = 80;
            // 
            // bookingContextMenu1
            // 
            this.bookingContextMenu1.Name = "contextMenuStrip1";
            this.bookingContextMenu1.Size = new System.Drawing.Size(167, 192);
            this.bookingContextMenu1.Action += new GarleLia.CWTabDropTreeDataActionHandler(this.bookingContextMenu1_Action);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(580, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 27;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(tabBookings);
            this.tabControl1.Controls.Add(this.tabInvoices);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(596, 410);
            this.tabControl1.TabIndex = 26;
            // 
            // tabInvoices
            // 
            this.tabInvoices.Controls.Add(this.lvInvoices);
            this.tabInvoices.Location = new System.Drawing.Point(4, 22);
            this.tabInvoices.Name = "tabInvoices";
            this.tabInvoices.Size = new System.Drawing.Size(588, 384);
            this.tabInvoices.TabIndex = 1;
            this.tabInvoices.Text = "Invoices";
            this.tabInvoices.UseVisualStyleBackColor = true;
            // 
            // lvInvoices
            // 
            this.lvInvoices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInvoices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colInvoiceNum,
            this.colInvoiceDate,
            this.colInvoiceCustomer,
            this.colInvoiceAmount,
            this.colInvoiceBalance});
            this.lvInvoices.ContextMenuStrip = this.invoiceContextMenu1;
            this.lvInvoices.FullRowSelect = true;
            this.lvInvoices.Location = new System.Drawing.Point(6, 6);
            this.lvInvoices.Name = "lvInvoices";
            this.lvInvoices.Size = new System.Drawing.Size(576, 372);
            this.lvInvoices.TabIndex = 1;
            this.lvInvoices.UseCompatibleStateImageBehavior = false;
            this.lvInvoices.View = System.Windows.Forms.View.Details;
            this.lvInvoices.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvInvoices_ColumnWidthChanged);
            this.lvInvoices.SelectedIndexChanged += new System.EventHandler(this.lvInvoices_SelectedIndexChanged);
            // 
            // colInvoiceNum
            // 
            this.colInvoiceNum.Text = "Num";
            this.colInvoiceNum.Width = 50;
            // 
            // colInvoiceDate
            // 
            this.colInvoiceDate.Text = "Date";
            this.colInvoiceDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colInvoiceDate.Width = 80;
            // 
            // colInvoiceCustomer
            // 
            this.colInvoiceCustomer.Text = "Customer";
            this.colInvoiceCustomer.Width = 200;
            // 
            // colInvoiceAmount
            // 
            this.colInvoiceAmount.Text = "Amount";
            this.colInvoiceAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colInvoiceAmount.Width = 80;
            // 
            // colInvoiceBalance
            // 
            this.colInvoiceBalance.Text = "Balance";
            this.colInvoiceBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colInvoiceBalance.Width = 80;
            // 
            // invoiceContextMenu1
            // 
            this.invoiceContextMenu1.Name = "contextMenuStrip1";
            this.invoiceContextMenu1.Size = new System.Drawing.Size(248, 148);
            this.invoiceContextMenu1.Action += new GarleLia.CWTabDropTreeDataActionHandler(this.invoiceContextMenu1_Action);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(596, 20);
            this.lblTitle.TabIndex = 25;
            this.lblTitle.Text = "TO DO LIST";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ToDoListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "ToDoListView";
            this.Size = new System.Drawing.Size(606, 442);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            tabBookings.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabInvoices.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
