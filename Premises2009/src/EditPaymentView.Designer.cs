using System;
using System.Windows.Forms;
using CWReport;
using CWSystem2;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using GarleLia;

namespace Premises2009
{
    public partial class EditPaymentView : TabView
    {

        #region form code

        private IContainer components;
        private Button btnClose;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private CWImageComboBox cbCustomer;
        private Button btnDelete;
        private Label label1;
        private CWImageComboBox cbMethod;
        private TextBox tbMemo;
        private Label label4;
        private Label lblTitle;
        private Button btnCreate;
        private CWImageComboBox cbStatus;
        private Label label2;
        private Label label3;
        private DateTimePicker dtDateReceived;
        private Label label5;
        private Label label6;
        private TextBox tbReference;
        private Label lblCurrency;
        private Label label7;
        private CWEdit tbAmount;
        private Label lblCustomerBalance;
        private Label label8;
        private ListView lvInvoices;
        private ColumnHeader chInvoiceNum;
        private ColumnHeader chDueBy;
        private ColumnHeader columnHeader1;
        private ColumnHeader chBalance;
        private ColumnHeader chAllocation;
        private Label lblOverPayment;
        private TextBox tbAllocation;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.tbAllocation = new System.Windows.Forms.TextBox();
            this.lblOverPayment = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lvInvoices = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.chInvoiceNum = new System.Windows.Forms.ColumnHeader();
            this.chDueBy = new System.Windows.Forms.ColumnHeader();
            this.chBalance = new System.Windows.Forms.ColumnHeader();
            this.chAllocation = new System.Windows.Forms.ColumnHeader();
            this.lblCustomerBalance = new System.Windows.Forms.Label();
            this.tbAmount = new GarleLia.CWEdit();
            this.lblCurrency = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbReference = new System.Windows.Forms.TextBox();
            this.dtDateReceived = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbStatus = new GarleLia.CWImageComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.cbCustomer = new GarleLia.CWImageComboBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMethod = new GarleLia.CWImageComboBox();
            this.tbMemo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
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
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(596, 527);
            this.tabControl1.TabIndex = 26;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.tbAllocation);
            this.tabDetails.Controls.Add(this.lblOverPayment);
            this.tabDetails.Controls.Add(this.label8);
            this.tabDetails.Controls.Add(this.lvInvoices);
            this.tabDetails.Controls.Add(this.lblCustomerBalance);
            this.tabDetails.Controls.Add(this.tbAmount);
            this.tabDetails.Controls.Add(this.lblCurrency);
            this.tabDetails.Controls.Add(this.label7);
            this.tabDetails.Controls.Add(this.label6);
            this.tabDetails.Controls.Add(this.tbReference);
            this.tabDetails.Controls.Add(this.dtDateReceived);
            this.tabDetails.Controls.Add(this.label5);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.cbStatus);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.btnCreate);
            this.tabDetails.Controls.Add(this.cbCustomer);
            this.tabDetails.Controls.Add(this.btnDelete);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbMethod);
            this.tabDetails.Controls.Add(this.tbMemo);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(588, 501);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // tbAllocation
            // 
            this.tbAllocation.Location = new System.Drawing.Point(361, 257);
            this.tbAllocation.Name = "tbAllocation";
            this.tbAllocation.Size = new System.Drawing.Size(100, 20);
            this.tbAllocation.TabIndex = 9;
            this.tbAllocation.TextAlign = HorizontalAlignment.Right;
            this.tbAllocation.Visible = false;
            this.tbAllocation.Leave += new System.EventHandler(this.tbAllocation_Leave);
            // 
            // lblOverPayment
            // 
            this.lblOverPayment.Location = new System.Drawing.Point(117, 435);
            this.lblOverPayment.Name = "lblOverPayment";
            this.lblOverPayment.Size = new System.Drawing.Size(465, 23);
            this.lblOverPayment.TabIndex = 41;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(11, 225);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 23);
            this.label8.TabIndex = 40;
            this.label8.Text = "Allocate to";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lvInvoices
            // 
            this.lvInvoices.CheckBoxes = true;
            this.lvInvoices.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.chInvoiceNum,
            this.chDueBy,
            this.chBalance,
            this.chAllocation});
            this.lvInvoices.Location = new System.Drawing.Point(117, 225);
            this.lvInvoices.Name = "lvInvoices";
            this.lvInvoices.Size = new System.Drawing.Size(465, 207);
            this.lvInvoices.TabIndex = 8;
            this.lvInvoices.UseCompatibleStateImageBehavior = false;
            this.lvInvoices.View = System.Windows.Forms.View.Details;
            this.lvInvoices.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvInvoices_ItemChecked);
            this.lvInvoices.Leave += new System.EventHandler(this.lvInvoices_Leave);
            this.lvInvoices.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvInvoices_MouseDown);
            this.lvInvoices.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lvInvoices_ColumnWidthChanging);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 24;
            // 
            // chInvoiceNum
            // 
            this.chInvoiceNum.Text = "No.";
            this.chInvoiceNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chInvoiceNum.Width = 40;
            // 
            // chDueBy
            // 
            this.chDueBy.Text = "Due By";
            this.chDueBy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chDueBy.Width = 80;
            // 
            // chBalance
            // 
            this.chBalance.Text = "Balance";
            this.chBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chBalance.Width = 100;
            // 
            // chAllocation
            // 
            this.chAllocation.Text = "Allocated";
            this.chAllocation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chAllocation.Width = 100;
            // 
            // lblCustomerBalance
            // 
            this.lblCustomerBalance.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.lblCustomerBalance.Location = new System.Drawing.Point(117, 60);
            this.lblCustomerBalance.Name = "lblCustomerBalance";
            this.lblCustomerBalance.Size = new System.Drawing.Size(329, 18);
            this.lblCustomerBalance.TabIndex = 38;
            this.lblCustomerBalance.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbAmount
            // 
            this.tbAmount.AllowBlank = false;
            this.tbAmount.AllowNegative = false;
            this.tbAmount.AllowPercent = false;
            this.tbAmount.ControlType = GarleLia.CWEditFormatCharType.CurrencyFormat;
            this.tbAmount.DecimalPlaces = 2;
            this.tbAmount.Location = new System.Drawing.Point(156, 141);
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.SelectAllOnFocus = false;
            this.tbAmount.Size = new System.Drawing.Size(81, 20);
            this.tbAmount.TabIndex = 5;
            this.tbAmount.Text = "0.00";
            this.tbAmount.TextAlign = HorizontalAlignment.Right;
            this.tbAmount.Leave += new EventHandler(this.tbAmount_Leave);
            // 
            // lblCurrency
            // 
            this.lblCurrency.BackColor = System.Drawing.Color.Transparent;
            this.lblCurrency.Location = new System.Drawing.Point(117, 139);
            this.lblCurrency.Name = "lblCurrency";
            this.lblCurrency.Size = new System.Drawing.Size(33, 23);
            this.lblCurrency.TabIndex = 37;
            this.lblCurrency.Text = "US$";
            this.lblCurrency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(11, 139);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 36;
            this.label7.Text = "Amount";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(11, 113);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 34;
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
            // dtDateReceived
            // 
            this.dtDateReceived.Location = new System.Drawing.Point(117, 6);
            this.dtDateReceived.Name = "dtDateReceived";
            this.dtDateReceived.Size = new System.Drawing.Size(200, 20);
            this.dtDateReceived.TabIndex = 1;
            this.dtDateReceived.ValueChanged += new System.EventHandler(this.dtDateReceived_ValueChanged);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(11, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 31;
            this.label5.Text = "Date Received";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(11, 165);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 30;
            this.label3.Text = "Memo";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbStatus
            // 
            this.cbStatus.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbStatus.FormattingEnabled = true;
            this.cbStatus.ItemHeight = 20;
            this.cbStatus.Location = new System.Drawing.Point(117, 193);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbStatus.Size = new System.Drawing.Size(329, 26);
            this.cbStatus.TabIndex = 7;
            this.cbStatus.SelectedIndexChanged += new System.EventHandler(this.cbStatus_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 191);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 28;
            this.label2.Text = "Payment Status";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(120, 472);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(141, 23);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "Create Payment";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // cbCustomer
            // 
            this.cbCustomer.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbCustomer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCustomer.FormattingEnabled = true;
            this.cbCustomer.ItemHeight = 20;
            this.cbCustomer.Location = new System.Drawing.Point(117, 32);
            this.cbCustomer.Name = "cbCustomer";
            this.cbCustomer.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomer.Size = new System.Drawing.Size(329, 26);
            this.cbCustomer.TabIndex = 2;
            this.cbCustomer.SelectedIndexChanged += new System.EventHandler(this.cbCustomer_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(308, 472);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(141, 23);
            this.btnDelete.TabIndex = 11;
            this.btnDelete.Text = "Delete Payment";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(11, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 27;
            this.label1.Text = "Payment Method";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbMethod
            // 
            this.cbMethod.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMethod.FormattingEnabled = true;
            this.cbMethod.ItemHeight = 20;
            this.cbMethod.Location = new System.Drawing.Point(117, 83);
            this.cbMethod.Name = "cbMethod";
            this.cbMethod.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbMethod.Size = new System.Drawing.Size(329, 26);
            this.cbMethod.TabIndex = 3;
            this.cbMethod.SelectedIndexChanged += new System.EventHandler(this.cbMethod_SelectedIndexChanged);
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
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(11, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Customer";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, ((FontStyle)((FontStyle.Bold | FontStyle.Italic))), GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(596, 20);
            this.lblTitle.TabIndex = 25;
            this.lblTitle.Text = "Receive Payment [no customer selected]";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EditPaymentView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditPaymentView";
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
    }
}
