namespace Premises2009
{
    partial class EditCustomerView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.cbNoSalesTax = new System.Windows.Forms.CheckBox();
            this.tbOpeningBalance = new GarleLia.CWEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.cbNoRetainer = new System.Windows.Forms.CheckBox();
            this.cbNoDeposit = new System.Windows.Forms.CheckBox();
            this.cbNoCharge = new System.Windows.Forms.CheckBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.tbTelephone = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbPostCode = new System.Windows.Forms.TextBox();
            this.tbTownCity = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbContact = new System.Windows.Forms.TextBox();
            this.btnNewClass = new System.Windows.Forms.Button();
            this.cbClass = new GarleLia.CWImageComboBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNewIcon = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbIcon = new GarleLia.CWImageComboBox();
            this.cbArchived = new System.Windows.Forms.CheckBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tabBookings = new System.Windows.Forms.TabPage();
            this.cbShowBookings = new System.Windows.Forms.ComboBox();
            this.cwBookings = new GarleLia.CWTemplateListBox();
            this.bookingContextMenu1 = new Premises2009.BookingContextMenu();
            this.tabStatement = new System.Windows.Forms.TabPage();
            this.label10 = new System.Windows.Forms.Label();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.cbDates = new System.Windows.Forms.ComboBox();
            this.lvStatement = new System.Windows.Forms.ListView();
            this.colTransDate = new System.Windows.Forms.ColumnHeader();
            this.colRef = new System.Windows.Forms.ColumnHeader();
            this.colMemo = new System.Windows.Forms.ColumnHeader();
            this.colCharges = new System.Windows.Forms.ColumnHeader();
            this.colPayments = new System.Windows.Forms.ColumnHeader();
            this.colBalance = new System.Windows.Forms.ColumnHeader();
            this.transactionContextMenu1 = new Premises2009.TransactionContextMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tbCountry = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.tabBookings.SuspendLayout();
            this.tabStatement.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(633, 524);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(588, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 24;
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
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabBookings);
            this.tabControl1.Controls.Add(this.tabStatement);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(604, 478);
            this.tabControl1.TabIndex = 23;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.tbCountry);
            this.tabDetails.Controls.Add(this.label12);
            this.tabDetails.Controls.Add(this.cbNoSalesTax);
            this.tabDetails.Controls.Add(this.tbOpeningBalance);
            this.tabDetails.Controls.Add(this.label11);
            this.tabDetails.Controls.Add(this.cbNoRetainer);
            this.tabDetails.Controls.Add(this.cbNoDeposit);
            this.tabDetails.Controls.Add(this.cbNoCharge);
            this.tabDetails.Controls.Add(this.btnCreate);
            this.tabDetails.Controls.Add(this.label9);
            this.tabDetails.Controls.Add(this.label8);
            this.tabDetails.Controls.Add(this.tbEmail);
            this.tabDetails.Controls.Add(this.tbTelephone);
            this.tabDetails.Controls.Add(this.label7);
            this.tabDetails.Controls.Add(this.tbPostCode);
            this.tabDetails.Controls.Add(this.tbTownCity);
            this.tabDetails.Controls.Add(this.label6);
            this.tabDetails.Controls.Add(this.label5);
            this.tabDetails.Controls.Add(this.tbAddress);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.tbContact);
            this.tabDetails.Controls.Add(this.btnNewClass);
            this.tabDetails.Controls.Add(this.cbClass);
            this.tabDetails.Controls.Add(this.btnDelete);
            this.tabDetails.Controls.Add(this.btnNewIcon);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbIcon);
            this.tabDetails.Controls.Add(this.cbArchived);
            this.tabDetails.Controls.Add(this.tbName);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(596, 452);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // cbNoSalesTax
            // 
            this.cbNoSalesTax.AutoSize = true;
            this.cbNoSalesTax.Location = new System.Drawing.Point(116, 360);
            this.cbNoSalesTax.Name = "cbNoSalesTax";
            this.cbNoSalesTax.Size = new System.Drawing.Size(90, 17);
            this.cbNoSalesTax.TabIndex = 57;
            this.cbNoSalesTax.Text = "No Sales Tax";
            this.cbNoSalesTax.UseVisualStyleBackColor = true;
            this.cbNoSalesTax.CheckedChanged += new System.EventHandler(this.cbNoSalesTax_CheckedChanged);
            // 
            // tbOpeningBalance
            // 
            this.tbOpeningBalance.AllowBlank = false;
            this.tbOpeningBalance.AllowNegative = false;
            this.tbOpeningBalance.AllowPercent = true;
            this.tbOpeningBalance.ControlType = GarleLia.CWEditFormatCharType.Currency;
            this.tbOpeningBalance.DecimalPlaces = 2;
            this.tbOpeningBalance.Location = new System.Drawing.Point(117, 307);
            this.tbOpeningBalance.Name = "tbOpeningBalance";
            this.tbOpeningBalance.SelectAllOnFocus = true;
            this.tbOpeningBalance.Size = new System.Drawing.Size(72, 20);
            this.tbOpeningBalance.TabIndex = 56;
            this.tbOpeningBalance.Text = "0.00";
            this.tbOpeningBalance.Leave += new System.EventHandler(this.tbOpeningBalance_Leave);
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(11, 305);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 23);
            this.label11.TabIndex = 54;
            this.label11.Text = "Opening Balance";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbNoRetainer
            // 
            this.cbNoRetainer.AutoSize = true;
            this.cbNoRetainer.Location = new System.Drawing.Point(346, 339);
            this.cbNoRetainer.Name = "cbNoRetainer";
            this.cbNoRetainer.Size = new System.Drawing.Size(83, 17);
            this.cbNoRetainer.TabIndex = 15;
            this.cbNoRetainer.Text = "No Retainer";
            this.cbNoRetainer.UseVisualStyleBackColor = true;
            this.cbNoRetainer.CheckedChanged += new System.EventHandler(this.cbNoRetainer_CheckedChanged);
            // 
            // cbNoDeposit
            // 
            this.cbNoDeposit.AutoSize = true;
            this.cbNoDeposit.Location = new System.Drawing.Point(232, 339);
            this.cbNoDeposit.Name = "cbNoDeposit";
            this.cbNoDeposit.Size = new System.Drawing.Size(79, 17);
            this.cbNoDeposit.TabIndex = 14;
            this.cbNoDeposit.Text = "No Deposit";
            this.cbNoDeposit.UseVisualStyleBackColor = true;
            this.cbNoDeposit.CheckedChanged += new System.EventHandler(this.cbNoDeposit_CheckedChanged);
            // 
            // cbNoCharge
            // 
            this.cbNoCharge.AutoSize = true;
            this.cbNoCharge.Location = new System.Drawing.Point(116, 339);
            this.cbNoCharge.Name = "cbNoCharge";
            this.cbNoCharge.Size = new System.Drawing.Size(77, 17);
            this.cbNoCharge.TabIndex = 13;
            this.cbNoCharge.Text = "No Charge";
            this.cbNoCharge.UseVisualStyleBackColor = true;
            this.cbNoCharge.CheckedChanged += new System.EventHandler(this.cbNoCharge_CheckedChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(117, 405);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(141, 23);
            this.btnCreate.TabIndex = 17;
            this.btnCreate.Text = "Create Customer";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(11, 246);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 23);
            this.label9.TabIndex = 48;
            this.label9.Text = "E-mail";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(229, 219);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(69, 23);
            this.label8.TabIndex = 47;
            this.label8.Text = "Telephone";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(117, 248);
            this.tbEmail.MaxLength = 50;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(329, 20);
            this.tbEmail.TabIndex = 8;
            this.tbEmail.Leave += new System.EventHandler(this.tbEmail_Leave);
            // 
            // tbTelephone
            // 
            this.tbTelephone.Location = new System.Drawing.Point(302, 221);
            this.tbTelephone.MaxLength = 20;
            this.tbTelephone.Name = "tbTelephone";
            this.tbTelephone.Size = new System.Drawing.Size(144, 20);
            this.tbTelephone.TabIndex = 7;
            this.tbTelephone.Leave += new System.EventHandler(this.tbTelephone_Leave);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(11, 219);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 44;
            this.label7.Text = "Postcode";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbPostCode
            // 
            this.tbPostCode.Location = new System.Drawing.Point(117, 221);
            this.tbPostCode.MaxLength = 10;
            this.tbPostCode.Name = "tbPostCode";
            this.tbPostCode.Size = new System.Drawing.Size(87, 20);
            this.tbPostCode.TabIndex = 6;
            this.tbPostCode.Leave += new System.EventHandler(this.tbPostCode_Leave);
            // 
            // tbTownCity
            // 
            this.tbTownCity.Location = new System.Drawing.Point(117, 170);
            this.tbTownCity.MaxLength = 50;
            this.tbTownCity.Name = "tbTownCity";
            this.tbTownCity.Size = new System.Drawing.Size(329, 20);
            this.tbTownCity.TabIndex = 5;
            this.tbTownCity.Leave += new System.EventHandler(this.tbTownCity_Leave);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(11, 168);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 41;
            this.label6.Text = "Town / City";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(11, 115);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 40;
            this.label5.Text = "Address";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbAddress
            // 
            this.tbAddress.Location = new System.Drawing.Point(117, 115);
            this.tbAddress.MaxLength = 255;
            this.tbAddress.Multiline = true;
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(329, 49);
            this.tbAddress.TabIndex = 4;
            this.tbAddress.Leave += new System.EventHandler(this.tbAddress_Leave);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(11, 89);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 38;
            this.label3.Text = "Contact";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbContact
            // 
            this.tbContact.Location = new System.Drawing.Point(117, 89);
            this.tbContact.MaxLength = 50;
            this.tbContact.Name = "tbContact";
            this.tbContact.Size = new System.Drawing.Size(329, 20);
            this.tbContact.TabIndex = 3;
            this.tbContact.Leave += new System.EventHandler(this.tbContact_Leave);
            // 
            // btnNewClass
            // 
            this.btnNewClass.Location = new System.Drawing.Point(452, 60);
            this.btnNewClass.Name = "btnNewClass";
            this.btnNewClass.Size = new System.Drawing.Size(138, 23);
            this.btnNewClass.TabIndex = 2;
            this.btnNewClass.Text = "Add Customer Group...";
            this.btnNewClass.UseVisualStyleBackColor = true;
            this.btnNewClass.Click += new System.EventHandler(this.btnNewClass_Click);
            // 
            // cbClass
            // 
            this.cbClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.ItemHeight = 20;
            this.cbClass.Location = new System.Drawing.Point(117, 57);
            this.cbClass.Name = "cbClass";
            this.cbClass.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbClass.Size = new System.Drawing.Size(329, 26);
            this.cbClass.TabIndex = 1;
            this.cbClass.SelectedIndexChanged += new System.EventHandler(this.cbClass_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(305, 405);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(141, 23);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete Customer";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewIcon
            // 
            this.btnNewIcon.Location = new System.Drawing.Point(452, 277);
            this.btnNewIcon.Name = "btnNewIcon";
            this.btnNewIcon.Size = new System.Drawing.Size(138, 23);
            this.btnNewIcon.TabIndex = 10;
            this.btnNewIcon.Text = "Edit images...";
            this.btnNewIcon.UseVisualStyleBackColor = true;
            this.btnNewIcon.Click += new System.EventHandler(this.btnNewIcon_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(11, 274);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 27;
            this.label1.Text = "Image";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbIcon
            // 
            this.cbIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIcon.FormattingEnabled = true;
            this.cbIcon.ItemHeight = 20;
            this.cbIcon.Location = new System.Drawing.Point(117, 274);
            this.cbIcon.Name = "cbIcon";
            this.cbIcon.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbIcon.Size = new System.Drawing.Size(329, 26);
            this.cbIcon.TabIndex = 9;
            this.cbIcon.SelectedIndexChanged += new System.EventHandler(this.cbIcon_SelectedIndexChanged);
            // 
            // cbArchived
            // 
            this.cbArchived.AutoSize = true;
            this.cbArchived.Location = new System.Drawing.Point(116, 382);
            this.cbArchived.Name = "cbArchived";
            this.cbArchived.Size = new System.Drawing.Size(68, 17);
            this.cbArchived.TabIndex = 16;
            this.cbArchived.Text = "Archived";
            this.cbArchived.UseVisualStyleBackColor = true;
            this.cbArchived.CheckedChanged += new System.EventHandler(this.cbArchived_CheckedChanged);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(117, 25);
            this.tbName.MaxLength = 50;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(329, 20);
            this.tbName.TabIndex = 0;
            this.tbName.Leave += new System.EventHandler(this.tbName_Leave);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 16;
            this.label2.Text = "Customer Group";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(11, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Name";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabBookings
            // 
            this.tabBookings.Controls.Add(this.cbShowBookings);
            this.tabBookings.Controls.Add(this.cwBookings);
            this.tabBookings.Location = new System.Drawing.Point(4, 22);
            this.tabBookings.Name = "tabBookings";
            this.tabBookings.Size = new System.Drawing.Size(596, 452);
            this.tabBookings.TabIndex = 1;
            this.tabBookings.Text = "Bookings";
            this.tabBookings.UseVisualStyleBackColor = true;
            // 
            // cbShowBookings
            // 
            this.cbShowBookings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbShowBookings.FormattingEnabled = true;
            this.cbShowBookings.Items.AddRange(new object[] {
            "Future bookings",
            "Past bookings",
            "All bookings"});
            this.cbShowBookings.Location = new System.Drawing.Point(3, 3);
            this.cbShowBookings.Name = "cbShowBookings";
            this.cbShowBookings.Size = new System.Drawing.Size(165, 21);
            this.cbShowBookings.TabIndex = 1;
            this.cbShowBookings.SelectedIndexChanged += new System.EventHandler(this.cbShowBookings_SelectedIndexChanged);
            // 
            // cwBookings
            // 
            this.cwBookings.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cwBookings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cwBookings.ContextMenuStrip = this.bookingContextMenu1;
            this.cwBookings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cwBookings.FormattingEnabled = true;
            this.cwBookings.Location = new System.Drawing.Point(3, 29);
            this.cwBookings.Name = "cwBookings";
            this.cwBookings.Size = new System.Drawing.Size(590, 417);
            this.cwBookings.TabIndex = 0;
            this.cwBookings.TemplateFile = "";
            this.cwBookings.SelectedIndexChanged += new System.EventHandler(this.cwBookings_SelectedIndexChanged);
            // 
            // bookingContextMenu1
            // 
            this.bookingContextMenu1.Name = "contextMenuStrip1";
            this.bookingContextMenu1.Size = new System.Drawing.Size(183, 302);
            this.bookingContextMenu1.Action += new GarleLia.CWTabDropTreeDataActionHandler(this.bookingContextMenu1_Action);
            // 
            // tabStatement
            // 
            this.tabStatement.Controls.Add(this.label10);
            this.tabStatement.Controls.Add(this.dtEndDate);
            this.tabStatement.Controls.Add(this.dtStartDate);
            this.tabStatement.Controls.Add(this.cbDates);
            this.tabStatement.Controls.Add(this.lvStatement);
            this.tabStatement.Location = new System.Drawing.Point(4, 22);
            this.tabStatement.Name = "tabStatement";
            this.tabStatement.Size = new System.Drawing.Size(596, 452);
            this.tabStatement.TabIndex = 2;
            this.tabStatement.Text = "Statement";
            this.tabStatement.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(333, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(23, 23);
            this.label10.TabIndex = 4;
            this.label10.Text = "to";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dtEndDate
            // 
            this.dtEndDate.Enabled = false;
            this.dtEndDate.Location = new System.Drawing.Point(362, 4);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(159, 20);
            this.dtEndDate.TabIndex = 3;
            this.dtEndDate.ValueChanged += new System.EventHandler(this.dtEndDate_ValueChanged);
            // 
            // dtStartDate
            // 
            this.dtStartDate.Enabled = false;
            this.dtStartDate.Location = new System.Drawing.Point(177, 4);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(150, 20);
            this.dtStartDate.TabIndex = 2;
            this.dtStartDate.ValueChanged += new System.EventHandler(this.dtStartDate_ValueChanged);
            // 
            // cbDates
            // 
            this.cbDates.FormattingEnabled = true;
            this.cbDates.Items.AddRange(new object[] {
            "All",
            "This financial year",
            "This quarter",
            "This month",
            "This week",
            "Last financial year",
            "Last quarter",
            "Last month",
            "Last week",
            "Custom"});
            this.cbDates.Location = new System.Drawing.Point(3, 3);
            this.cbDates.Name = "cbDates";
            this.cbDates.Size = new System.Drawing.Size(159, 21);
            this.cbDates.TabIndex = 1;
            this.cbDates.SelectedIndexChanged += new System.EventHandler(this.cbDates_SelectedIndexChanged);
            // 
            // lvStatement
            // 
            this.lvStatement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvStatement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTransDate,
            this.colRef,
            this.colMemo,
            this.colCharges,
            this.colPayments,
            this.colBalance});
            this.lvStatement.ContextMenuStrip = this.transactionContextMenu1;
            this.lvStatement.FullRowSelect = true;
            this.lvStatement.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvStatement.Location = new System.Drawing.Point(3, 29);
            this.lvStatement.Name = "lvStatement";
            this.lvStatement.Size = new System.Drawing.Size(590, 368);
            this.lvStatement.TabIndex = 0;
            this.lvStatement.UseCompatibleStateImageBehavior = false;
            this.lvStatement.View = System.Windows.Forms.View.Details;
            this.lvStatement.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvStatement_ColumnWidthChanged);
            this.lvStatement.SelectedIndexChanged += new System.EventHandler(this.lvStatement_SelectedIndexChanged);
            // 
            // colTransDate
            // 
            this.colTransDate.Text = "Date";
            this.colTransDate.Width = 83;
            // 
            // colRef
            // 
            this.colRef.Text = "Ref";
            this.colRef.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colMemo
            // 
            this.colMemo.Text = "Memo";
            this.colMemo.Width = 212;
            // 
            // colCharges
            // 
            this.colCharges.Text = "Charges";
            this.colCharges.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colCharges.Width = 69;
            // 
            // colPayments
            // 
            this.colPayments.Text = "Payments";
            this.colPayments.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colPayments.Width = 68;
            // 
            // colBalance
            // 
            this.colBalance.Text = "Balance";
            this.colBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colBalance.Width = 68;
            // 
            // transactionContextMenu1
            // 
            this.transactionContextMenu1.Name = "contextMenuStrip1";
            this.transactionContextMenu1.Size = new System.Drawing.Size(246, 148);
            this.transactionContextMenu1.Action += new GarleLia.CWTabDropTreeDataActionHandler(this.transactionContextMenu1_Action);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(604, 20);
            this.lblTitle.TabIndex = 22;
            this.lblTitle.Text = "Customer: xxxx";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbCountry
            // 
            this.tbCountry.Location = new System.Drawing.Point(117, 196);
            this.tbCountry.MaxLength = 50;
            this.tbCountry.Name = "tbCountry";
            this.tbCountry.Size = new System.Drawing.Size(329, 20);
            this.tbCountry.TabIndex = 58;
            this.tbCountry.Leave += new System.EventHandler(this.tbCountry_Leave);
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(11, 194);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 23);
            this.label12.TabIndex = 59;
            this.label12.Text = "Country";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // EditCustomerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditCustomerView";
            this.Size = new System.Drawing.Size(614, 510);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.tabBookings.ResumeLayout(false);
            this.tabStatement.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDetails;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnNewIcon;
        private System.Windows.Forms.Label label1;
        private GarleLia.CWImageComboBox cbIcon;
        private System.Windows.Forms.CheckBox cbArchived;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox tbPostCode;
        private System.Windows.Forms.TextBox tbTownCity;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbContact;
        private System.Windows.Forms.Button btnNewClass;
        private GarleLia.CWImageComboBox cbClass;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.TextBox tbTelephone;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.CheckBox cbNoRetainer;
        private System.Windows.Forms.CheckBox cbNoDeposit;
        private System.Windows.Forms.CheckBox cbNoCharge;
        private System.Windows.Forms.Label label11;
        private GarleLia.CWEdit tbOpeningBalance;
        private System.Windows.Forms.CheckBox cbNoSalesTax;
        private System.Windows.Forms.TabPage tabBookings;
        private GarleLia.CWTemplateListBox cwBookings;
        private System.Windows.Forms.ComboBox cbShowBookings;
        private System.Windows.Forms.TabPage tabStatement;
        private System.Windows.Forms.ListView lvStatement;
        private System.Windows.Forms.ColumnHeader colTransDate;
        private System.Windows.Forms.ColumnHeader colRef;
        private System.Windows.Forms.ColumnHeader colMemo;
        private System.Windows.Forms.ColumnHeader colCharges;
        private System.Windows.Forms.ColumnHeader colPayments;
        private System.Windows.Forms.ColumnHeader colBalance;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DateTimePicker dtEndDate;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.ComboBox cbDates;
        private BookingContextMenu bookingContextMenu1;
        private TransactionContextMenu transactionContextMenu1;
        private System.Windows.Forms.TextBox tbCountry;
        private System.Windows.Forms.Label label12;
    }
}
