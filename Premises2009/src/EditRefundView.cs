/*
 * A tab view that creates and edits one refund payment. SetData chooses what is shown: an existing
 * payment, or a new refund for a customer or for a booking's customer. SetControls then fills
 * every control from that refund, and for a new empty refund it first sums the ticked retainers.
 * Each control handler writes one field and calls SaveDataObject, which saves only a refund that
 * already has an ID; an unsaved refund keeps its edits in memory until Create saves it. Handlers
 * do nothing before the form has loaded or while events are suspended, which LoadBookings relies
 * on when it rebuilds the list.
 */
using System;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
    /// <summary>
    /// Pays money back to a customer: a PaymentData with IsRefund set. Its Amount is stored negative,
    /// so that the payment postings (HandlePaymentTransactions) debit the customer's account and credit
    /// the method's account. The bookings awaiting a refund of their retainer are listed; ticking one
    /// adds its retainer to the amount.
    /// </summary>
    public class EditRefundView : TabView
    {
        /// <summary>
        /// The payment being edited. It is never null: the constructor and SetData always assign
        /// one.
        /// </summary>
        public PaymentData refund;
        /// <summary>
        /// The booking the view was opened for, if any. LoadBookings ticks the row whose ID matches
        /// it, and SetData clears it.
        /// </summary>
        private BookingData SelectedBooking;

        #region form code
        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private Label lblTitle;
        private Label label5;
        private DateTimePicker dtDatePaid;
        private Label label4;
        private CWImageComboBox cbCustomer;
        private Label lblCustomerBalance;
        private Label label1;
        private CWImageComboBox cbMethod;
        private Label label6;
        private TextBox tbReference;
        private Label label7;
        private Label lblCurrency;
        private CWEdit tbAmount;
        private Label label3;
        private TextBox tbMemo;
        private Label label2;
        private CWImageComboBox cbStatus;
        private Label label8;
        private ListView lvBookings;
        private ColumnHeader chCheck;
        private ColumnHeader chBookingDate;
        private ColumnHeader chLocations;
        private ColumnHeader chRetainer;
        private Button btnCreate;
        private Button btnDelete;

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
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.dtDatePaid = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCustomer = new GarleLia.CWImageComboBox();
            this.lblCustomerBalance = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMethod = new GarleLia.CWImageComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbReference = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblCurrency = new System.Windows.Forms.Label();
            this.tbAmount = new GarleLia.CWEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMemo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbStatus = new GarleLia.CWImageComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lvBookings = new System.Windows.Forms.ListView();
            this.chCheck = new System.Windows.Forms.ColumnHeader();
            this.chBookingDate = new System.Windows.Forms.ColumnHeader();
            this.chLocations = new System.Windows.Forms.ColumnHeader();
            this.chRetainer = new System.Windows.Forms.ColumnHeader();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(606, 559);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(580, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 27;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(596, 527);
            this.tabControl1.TabIndex = 26;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.label5);
            this.tabDetails.Controls.Add(this.dtDatePaid);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.cbCustomer);
            this.tabDetails.Controls.Add(this.lblCustomerBalance);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbMethod);
            this.tabDetails.Controls.Add(this.label6);
            this.tabDetails.Controls.Add(this.tbReference);
            this.tabDetails.Controls.Add(this.label7);
            this.tabDetails.Controls.Add(this.lblCurrency);
            this.tabDetails.Controls.Add(this.tbAmount);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.tbMemo);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.cbStatus);
            this.tabDetails.Controls.Add(this.label8);
            this.tabDetails.Controls.Add(this.lvBookings);
            this.tabDetails.Controls.Add(this.btnCreate);
            this.tabDetails.Controls.Add(this.btnDelete);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(588, 501);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(570, 20);
            this.lblTitle.TabIndex = 25;
            this.lblTitle.Text = "Make refund [no customer selected]";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(11, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.Text = "Date Paid";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtDatePaid
            // 
            this.dtDatePaid.Location = new System.Drawing.Point(117, 6);
            this.dtDatePaid.Name = "dtDatePaid";
            this.dtDatePaid.Size = new System.Drawing.Size(200, 20);
            this.dtDatePaid.TabIndex = 1;
            this.dtDatePaid.ValueChanged += new System.EventHandler(this.dtDatePaid_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(11, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.Text = "Customer";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCustomer
            // 
            this.cbCustomer.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbCustomer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCustomer.ItemHeight = 20;
            this.cbCustomer.Location = new System.Drawing.Point(117, 32);
            this.cbCustomer.Name = "cbCustomer";
            this.cbCustomer.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomer.Size = new System.Drawing.Size(329, 26);
            this.cbCustomer.TabIndex = 2;
            this.cbCustomer.SelectedIndexChanged += new System.EventHandler(this.cbCustomer_SelectedIndexChanged);
            // 
            // lblCustomerBalance
            // 
            this.lblCustomerBalance.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.lblCustomerBalance.Location = new System.Drawing.Point(117, 60);
            this.lblCustomerBalance.Name = "lblCustomerBalance";
            this.lblCustomerBalance.Size = new System.Drawing.Size(329, 18);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.Text = "Refund Method";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbMethod
            // 
            this.cbMethod.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMethod.ItemHeight = 20;
            this.cbMethod.Location = new System.Drawing.Point(117, 83);
            this.cbMethod.Name = "cbMethod";
            this.cbMethod.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbMethod.Size = new System.Drawing.Size(329, 26);
            this.cbMethod.TabIndex = 3;
            this.cbMethod.SelectedIndexChanged += new System.EventHandler(this.cbMethod_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(11, 113);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.Text = "Reference";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbReference
            // 
            this.tbReference.Location = new System.Drawing.Point(117, 115);
            this.tbReference.Name = "tbReference";
            this.tbReference.Size = new System.Drawing.Size(120, 20);
            this.tbReference.TabIndex = 4;
            this.tbReference.Leave += new System.EventHandler(this.tbReference_Leave);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(11, 139);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.Text = "Amount";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCurrency
            // 
            this.lblCurrency.Location = new System.Drawing.Point(117, 139);
            this.lblCurrency.Name = "lblCurrency";
            this.lblCurrency.Size = new System.Drawing.Size(33, 23);
            this.lblCurrency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbAmount
            // 
            this.tbAmount.AllowBlank = false;
            this.tbAmount.AllowNegative = false;
            this.tbAmount.AllowPercent = false;
            this.tbAmount.ControlType = GarleLia.CWEditFormatCharType.ftNumber;
            this.tbAmount.DecimalPlaces = 2;
            this.tbAmount.Location = new System.Drawing.Point(156, 141);
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.SelectAllOnFocus = false;
            this.tbAmount.Size = new System.Drawing.Size(81, 20);
            this.tbAmount.TabIndex = 5;
            this.tbAmount.Text = "0.00";
            this.tbAmount.TextAlign = HorizontalAlignment.Right;
            this.tbAmount.Leave += new System.EventHandler(this.tbAmount_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(11, 165);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.Text = "Memo";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbMemo
            // 
            this.tbMemo.Location = new System.Drawing.Point(117, 167);
            this.tbMemo.MaxLength = 50;
            this.tbMemo.Name = "tbMemo";
            this.tbMemo.Size = new System.Drawing.Size(329, 20);
            this.tbMemo.TabIndex = 6;
            this.tbMemo.Leave += new System.EventHandler(this.tbMemo_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(11, 191);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.Text = "Refund Status";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbStatus
            // 
            this.cbStatus.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbStatus.ItemHeight = 20;
            this.cbStatus.Location = new System.Drawing.Point(117, 193);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbStatus.Size = new System.Drawing.Size(329, 26);
            this.cbStatus.TabIndex = 7;
            this.cbStatus.SelectedIndexChanged += new System.EventHandler(this.cbStatus_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(11, 225);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 23);
            this.label8.Text = "Retainers";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lvBookings
            // 
            this.lvBookings.CheckBoxes = true;
            this.lvBookings.Columns.AddRange(new ColumnHeader[] {
            this.chCheck,
            this.chBookingDate,
            this.chLocations,
            this.chRetainer});
            this.lvBookings.Location = new System.Drawing.Point(117, 225);
            this.lvBookings.Name = "lvBookings";
            this.lvBookings.Size = new System.Drawing.Size(465, 207);
            this.lvBookings.TabIndex = 8;
            this.lvBookings.UseCompatibleStateImageBehavior = false;
            this.lvBookings.View = System.Windows.Forms.View.Details;
            this.lvBookings.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvBookings_ItemChecked);
            // 
            // chCheck
            // 
            this.chCheck.Text = "";
            this.chCheck.Width = 24;
            // 
            // chBookingDate
            // 
            this.chBookingDate.Text = "Booking";
            this.chBookingDate.Width = 90;
            // 
            // chLocations
            // 
            this.chLocations.Text = "Locations";
            this.chLocations.Width = 230;
            // 
            // chRetainer
            // 
            this.chRetainer.Text = "Retainer";
            this.chRetainer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chRetainer.Width = 100;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(120, 472);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(141, 23);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "Create Refund";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(308, 472);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(141, 23);
            this.btnDelete.TabIndex = 11;
            this.btnDelete.Text = "Delete Refund";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // EditRefundView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditRefundView";
            this.Size = new System.Drawing.Size(606, 559);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        public EditRefundView()
        {
            // Created before the controls, so that every handler and SetControls can dereference
            // refund without a null check.
            refund = CreateRefund();
            InitializeComponent();
        }

        private PaymentData CreateRefund()
        {
            PaymentData data = MainForm.DataSystem.CreatePaymentData();
            data.IsRefund = true;
            return data;
        }

        /// <summary>
        /// Shows a refund, or a new refund to a customer or to a booking's customer
        /// </summary>
        public void SetData(CWTabDropTreeData data)
        {
            // Both are reset so that nothing from an earlier SetData carries over. For a
            // PaymentData the fresh refund is replaced, and any other kind of data leaves a blank
            // refund with no customer.
            SelectedBooking = null;
            refund = CreateRefund();
            if (data is PaymentData)
            {
                refund = data as PaymentData;
            }
            if (data is CustomerData)
            {
                refund.Customer = data as CustomerData;
            }
            if (data is BookingData)
            {
                SelectedBooking = data as BookingData;
                refund.Customer = SelectedBooking.Customer;
            }
            // Before the form has loaded, only the stored refund changes and the controls are left
            // alone.
            if (FormLoaded)
            {
                ReloadView();
            }
        }

        public void Reload()
        {
            ReloadView();
        }

        protected override void SetControls()
        {
            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomer, true, true, refund.Customer, true);
            MainForm.DataSystem.PaymentMethods.LoadIntoCWImageComboBox(cbMethod);
            cbStatus.Items.Clear();
            // Statuses are added in enum order, so a list index equals the ReceiptStatus value.
            // The casts here and in cbStatus_SelectedIndexChanged depend on this.
            for (int n = 0; n < ReceiptStatusString.GetCount(); n++)
            {
                cbStatus.Items.Add(new CWImageComboBoxItem(ReceiptStatusString.ToString((ReceiptStatus)n)));
            }

            dtDatePaid.Value = refund.PaymentDate;
            cbCustomer.SelectedIndex = cbCustomer.FindObject(refund.Customer);
            cbMethod.SelectedIndex = cbMethod.FindObject(refund.Method);
            tbReference.Text = refund.Reference;
            tbMemo.Text = refund.Name;
            cbStatus.SelectedIndex = (int)refund.Status;
            lblCurrency.Text = MainForm.Globals.CurrencySymbol;
            ShowCustomerBalance();

            LoadBookings();
            // Only a new refund with no amount is pre-filled. At this point only the
            // SelectedBooking row can be ticked: for example, a retainer of 50.00 gives Amount
            // -50.00 and the box shows 50.00. Nothing is saved, because ID is 0.
            if (refund.ID == 0 && refund.Amount == 0)
            {
                for (int n = 0; n < lvBookings.Items.Count; n++)
                {
                    if (lvBookings.Items[n].Checked)
                    {
                        refund.Amount -= (lvBookings.Items[n].Tag as BookingData).RetainerAmount;
                    }
                }
                refund.OriginalAmount = refund.Amount;
            }
            tbAmount.Text = (-refund.Amount).ToString("0.00");

            SetTitle();
            btnCreate.Visible = MainForm.DataSystem.User.PaymentRights.CanCreate;
            btnDelete.Visible = MainForm.DataSystem.User.PaymentRights.CanDelete;
            // Create applies only to an unsaved refund and Delete only to a saved one, so the two
            // buttons are never enabled together.
            btnCreate.Enabled = refund.ID == 0;
            btnDelete.Enabled = refund.ID > 0;
            SetReadOnly(false);
        }

        protected override void SaveDataObject(string ActionData)
        {
            // An unsaved refund (ID 0) is not written on each field change; its edits stay in
            // memory until CreateDataObject saves it as a whole.
            if (refund.ID > 0)
            {
                refund.Save(ActionData);
            }
        }

        protected override void CreateDataObject()
        {
            // Without a customer there is no account to post to, so the save is refused and the
            // buttons stay as they were.
            if (refund.Customer == null)
            {
                MessageBox.Show("Choose the customer to refund first.", "No customer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            refund.IsRefund = true;
            refund.Save("Create");
            // The buttons are switched straight after the save, so the same refund cannot be
            // created twice from this view.
            btnCreate.Enabled = false;
            btnDelete.Enabled = true;
            SetTitle();
        }

        protected override void SetControlsToReadOnly()
        {
            dtDatePaid.Enabled = false;
            cbCustomer.Enabled = false;
            cbMethod.Enabled = false;
            tbReference.Enabled = false;
            tbAmount.Enabled = false;
            tbMemo.Enabled = false;
            cbStatus.Enabled = false;
            lvBookings.Enabled = false;
        }

        protected override void SetControlsToReadWrite()
        {
            dtDatePaid.Enabled = true;
            cbCustomer.Enabled = true;
            cbMethod.Enabled = true;
            tbReference.Enabled = true;
            tbAmount.Enabled = true;
            tbMemo.Enabled = true;
            cbStatus.Enabled = true;
            lvBookings.Enabled = true;
        }

        /// <summary>
        /// Lists the customer's bookings whose retainer awaits a refund; a booking the view was opened for is ticked
        /// </summary>
        private void LoadBookings()
        {
            // Suspended so that setting Checked on the new rows does not fire
            // lvBookings_ItemChecked and add a retainer to the amount a second time.
            SuspendEvents();
            lvBookings.Items.Clear();
            if (refund.Customer != null)
            {
                BookingDataCollection bookings = new BookingDataCollection();
                bookings.LoadNeedingRetainerRefund(refund.Customer, refund);
                for (int n = 0; n < bookings.Count; n++)
                {
                    ListViewItem item = new ListViewItem("");
                    item.SubItems.Add(bookings[n].BookingStart.ToString("dd MMM yyyy"));
                    item.SubItems.Add(bookings[n].LocationText);
                    item.SubItems.Add(bookings[n].RetainerAmount.ToString("0.00"));
                    // The booking is kept in Tag for SetControls and lvBookings_ItemChecked, which
                    // read its RetainerAmount.
                    item.Tag = bookings[n];
                    // The match is by ID rather than by reference, so a freshly loaded copy of the
                    // same booking is still ticked.
                    item.Checked = SelectedBooking != null && bookings[n].ID == SelectedBooking.ID;
                    lvBookings.Items.Add(item);
                }
            }
            ResumeEvents();
        }

        private void ShowCustomerBalance()
        {
            lblCustomerBalance.Text = "";
            if (refund.Customer != null)
            {
                lblCustomerBalance.Text = "Customer balance " + MainForm.Globals.CurrencySymbol + " " + refund.Customer.Balance.ToString("0.00");
            }
        }

        private void SetTitle()
        {
            if (refund.Customer != null)
                lblTitle.Text = "Make refund [" + refund.Customer.Name + "]";
            else
                lblTitle.Text = "Make refund [no customer selected]";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing is requested through the action system rather than done here.
            RequestAction(refund, "window.close");
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // While the view is marked for editing, DoPassAction ignores incoming actions, so the
            // save cannot trigger a reload of this view halfway through.
            MarkForEditing(true);
            CreateDataObject();
            MarkForEditing(false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            RequestAction(refund, "data.refund.delete");
        }

        private void dtDatePaid_ValueChanged(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            MarkForEditing(true);
            // The refund is saved only when the date actually changed.
            if (dtDatePaid.Value != refund.PaymentDate)
            {
                refund.PaymentDate = dtDatePaid.Value;
                SaveDataObject("PaymentDate");
            }
            MarkForEditing(false);
        }

        private void cbCustomer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended || cbCustomer.SelectedIndex == -1)
                return;
            CWImageComboBoxItem item = cbCustomer.Items[cbCustomer.SelectedIndex] as CWImageComboBoxItem;
            // Entries whose Tag is not a customer, and a reselection of the current customer, are
            // ignored.
            if (item == null || !(item.Tag is CustomerData) || item.Tag == refund.Customer)
                return;
            MarkForEditing(true);
            refund.Customer = item.Tag as CustomerData;
            SaveDataObject("CustomerID");
            ShowCustomerBalance();
            // The retainer list is rebuilt for the new customer, and a row is still ticked only if
            // it matches SelectedBooking.
            LoadBookings();
            SetTitle();
            MarkForEditing(false);
        }

        private void cbMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended || cbMethod.SelectedIndex == -1)
                return;
            CWImageComboBoxItem item = cbMethod.Items[cbMethod.SelectedIndex] as CWImageComboBoxItem;
            if (item == null || !(item.Tag is PaymentMethodData))
                return;
            MarkForEditing(true);
            refund.Method = item.Tag as PaymentMethodData;
            SaveDataObject("Method");
            MarkForEditing(false);
        }

        private void cbStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended || cbStatus.SelectedIndex == -1)
                return;
            MarkForEditing(true);
            // The index casts straight to ReceiptStatus because the items were added in enum
            // order.
            refund.Status = (ReceiptStatus)cbStatus.SelectedIndex;
            SaveDataObject("Status");
            MarkForEditing(false);
        }

        private void tbReference_Leave(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            MarkForEditing(true);
            if (tbReference.Text != refund.Reference)
            {
                refund.Reference = tbReference.Text;
                SaveDataObject("Reference");
            }
            MarkForEditing(false);
        }

        private void tbMemo_Leave(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            MarkForEditing(true);
            if (tbMemo.Text != refund.Name)
            {
                refund.Name = tbMemo.Text;
                SaveDataObject("Memo");
            }
            MarkForEditing(false);
        }

        private void tbAmount_Leave(object sender, EventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            MarkForEditing(true);
            // The typed text is parsed, and SetAmount clamps the value, saves it if it changed and
            // reformats the box.
            SetAmount(CWString.StrToDouble(tbAmount.Text));
            MarkForEditing(false);
        }

        private void lvBookings_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!FormLoaded || EventsSuspended)
                return;
            BookingData booking = e.Item.Tag as BookingData;
            if (booking == null)
                return;
            MarkForEditing(true);
            // e.Item.Checked is the new state. With 50.00 shown, ticking a retainer of 30.00 calls
            // SetAmount(80.00); unticking it instead calls SetAmount(20.00).
            SetAmount(-refund.Amount + (e.Item.Checked ? booking.RetainerAmount : -booking.RetainerAmount));
            MarkForEditing(false);
        }

        /// <summary>
        /// Sets the amount paid back (shown positive, stored negative)
        /// </summary>
        private void SetAmount(double Amount)
        {
            // The amount is clamped at zero, so the refund never turns positive. With 20.00 shown,
            // unticking a retainer of 30.00 gives -10.00, which becomes 0.
            if (Amount < 0)
                Amount = 0;
            // A change is saved only when the stored value differs, and OriginalAmount is kept
            // equal to Amount.
            if (-Amount != refund.Amount)
            {
                refund.OriginalAmount = -Amount;
                refund.Amount = -Amount;
                SaveDataObject("Amount");
            }
            // The text is always rewritten, so input such as "5" is shown as "5.00" even when
            // nothing was saved.
            tbAmount.Text = Amount.ToString("0.00");
        }

        public override bool CanKillSpecific(object Data)
        {
            // An unsaved refund has ID 0, so it matches only by reference; a saved one also
            // matches any other PaymentData object with the same ID.
            return Data == refund || (refund.ID > 0 && Data is PaymentData && (Data as PaymentData).ID == refund.ID);
        }

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Actions are ignored while the user is changing a field or while events are
            // suspended.
            if (BeingEdited || EventsSuspended)
                return false;
            // The combo boxes show customers, customer classes and methods, so a change to any of
            // them reloads the view. It then falls through, and returns true only if the item is
            // this refund.
            if (Item is CustomerClassData || Item is CustomerData || Item is PaymentMethodData)
            {
                ReloadView();
            }
            if (Item == refund)
            {
                ReloadView();
                return true;
            }
            return false;
        }
    }
}
