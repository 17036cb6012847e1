/*
 * Builds, shows and tracks one credit note, held in creditNote as an InvoiceData with IsCreditNote
 * set, whose money fields are stored as negative numbers. The user picks a customer and a date,
 * then either types an amount with a sales tax rate or links an existing invoice so the note
 * credits its full value. Each change goes through an event handler that updates creditNote and
 * saves it only once the note has an ID. The handler then calls RecreateCreditNote, which fills
 * text templates into an HTML file and shows it in the embedded browser. The note's Status moves
 * from Not_raised to Not_printed on create, to Not_sent on first print, and to Unpaid on e-mail or
 * mark-as-sent; SortButtons uses that status to decide which action buttons are visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GarleLia;
using System.IO;
using System.Net;
using CWSystem2;
using System.Net.Mail;
using CWReport;

namespace Premises2009
{
    /// <summary>
    /// Tab view that edits a single credit note; the base TabView supplies the event suspension,
    /// editing flags, owner and action-request plumbing used below.
    /// </summary>
    public class EditCreditNoteView : TabView
    {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDetails;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnPageSettings;
        private System.Windows.Forms.Button btnPrintPreview;
        private System.Windows.Forms.WebBrowser wbInvoice;
        private System.Windows.Forms.Button btnMarkAsSent;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnEmail;
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// The note being edited; the constructor gives it a new unsaved record, and SetDataObject
        /// replaces it when an existing InvoiceData is passed in.
        /// </summary>
        public InvoiceData creditNote;
        private System.Windows.Forms.DateTimePicker dtCreditNoteDate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbDetails;
        private System.Windows.Forms.GroupBox gbFullInvoice;
        private System.Windows.Forms.RadioButton rbSpecific;
        private System.Windows.Forms.RadioButton rbCreditInvoice;
        private ListView lvInvoices;
        private ColumnHeader colInvoiceNum;
        private ColumnHeader colInvoiceDate;
        private ColumnHeader colInvoiceDue;
        private ColumnHeader colInvoiceAmount;
        private ColumnHeader colInvoiceBalance;
        private Label label8;
        private CWImageComboBox cbSalesTaxRate;
        private Label lblSalesTaxRateLabel;
        private CWEdit tbAmount;
        private Label label2;
        private CheckBox cbIncludesSalesTax;
        private TextBox tbMemo;
        private Button btnCreateCreditNote;
        private CWImageComboBox cbCustomers;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Designer layout. rbSpecific starts checked and gbFullInvoice disabled, so free-amount
        /// mode is the default. tbAmount accepts only non-negative decimals with two places; the
        /// code negates the value before storing it.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.cbIncludesSalesTax = new System.Windows.Forms.CheckBox();
            this.tbMemo = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbSalesTaxRate = new GarleLia.CWImageComboBox();
            this.lblSalesTaxRateLabel = new System.Windows.Forms.Label();
            this.tbAmount = new GarleLia.CWEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.rbSpecific = new System.Windows.Forms.RadioButton();
            this.gbFullInvoice = new System.Windows.Forms.GroupBox();
            this.lvInvoices = new System.Windows.Forms.ListView();
            this.colInvoiceNum = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceDate = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceDue = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceAmount = new System.Windows.Forms.ColumnHeader();
            this.colInvoiceBalance = new System.Windows.Forms.ColumnHeader();
            this.rbCreditInvoice = new System.Windows.Forms.RadioButton();
            this.dtCreditNoteDate = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCustomers = new GarleLia.CWImageComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnEmail = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreateCreditNote = new System.Windows.Forms.Button();
            this.btnMarkAsSent = new System.Windows.Forms.Button();
            this.btnPageSettings = new System.Windows.Forms.Button();
            this.btnPrintPreview = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.wbInvoice = new System.Windows.Forms.WebBrowser();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.gbDetails.SuspendLayout();
            this.gbFullInvoice.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(707, 654);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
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
            this.tabDetails.Controls.Add(this.gbDetails);
            this.tabDetails.Controls.Add(this.rbSpecific);
            this.tabDetails.Controls.Add(this.gbFullInvoice);
            this.tabDetails.Controls.Add(this.rbCreditInvoice);
            this.tabDetails.Controls.Add(this.dtCreditNoteDate);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.cbCustomers);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(689, 593);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Credit Note Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // gbDetails
            // 
            this.gbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDetails.Controls.Add(this.cbIncludesSalesTax);
            this.gbDetails.Controls.Add(this.tbMemo);
            this.gbDetails.Controls.Add(this.label8);
            this.gbDetails.Controls.Add(this.cbSalesTaxRate);
            this.gbDetails.Controls.Add(this.lblSalesTaxRateLabel);
            this.gbDetails.Controls.Add(this.tbAmount);
            this.gbDetails.Controls.Add(this.label2);
            this.gbDetails.Location = new System.Drawing.Point(84, 480);
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.Size = new System.Drawing.Size(586, 107);
            this.gbDetails.TabIndex = 48;
            this.gbDetails.TabStop = false;
            this.gbDetails.Text = "Details";
            // 
            // cbIncludesSalesTax
            // 
            this.cbIncludesSalesTax.AutoSize = true;
            this.cbIncludesSalesTax.Location = new System.Drawing.Point(181, 20);
            this.cbIncludesSalesTax.Name = "cbIncludesSalesTax";
            this.cbIncludesSalesTax.Size = new System.Drawing.Size(128, 17);
            this.cbIncludesSalesTax.TabIndex = 6;
            this.cbIncludesSalesTax.Text = "Amount includes Sales Tax";
            this.cbIncludesSalesTax.UseVisualStyleBackColor = true;
            this.cbIncludesSalesTax.CheckedChanged += new System.EventHandler(this.cbIncludesSalesTax_CheckedChanged);
            // 
            // tbMemo
            // 
            this.tbMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMemo.Location = new System.Drawing.Point(92, 76);
            this.tbMemo.Name = "tbMemo";
            this.tbMemo.Size = new System.Drawing.Size(488, 20);
            this.tbMemo.TabIndex = 5;
            this.tbMemo.Leave += new System.EventHandler(this.tbMemo_Leave);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 23);
            this.label8.TabIndex = 4;
            this.label8.Text = "Memo";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbSalesTaxRate
            // 
            this.cbSalesTaxRate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSalesTaxRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSalesTaxRate.FormattingEnabled = true;
            this.cbSalesTaxRate.ItemHeight = 20;
            this.cbSalesTaxRate.Location = new System.Drawing.Point(92, 44);
            this.cbSalesTaxRate.Name = "cbSalesTaxRate";
            this.cbSalesTaxRate.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbSalesTaxRate.Size = new System.Drawing.Size(216, 26);
            this.cbSalesTaxRate.TabIndex = 3;
            this.cbSalesTaxRate.SelectedIndexChanged += new System.EventHandler(this.cbSalesTaxRate_SelectedIndexChanged);
            // 
            // lblSalesTaxRateLabel
            // 
            this.lblSalesTaxRateLabel.Location = new System.Drawing.Point(6, 47);
            this.lblSalesTaxRateLabel.Name = "lblSalesTaxRateLabel";
            this.lblSalesTaxRateLabel.Size = new System.Drawing.Size(80, 23);
            this.lblSalesTaxRateLabel.TabIndex = 2;
            this.lblSalesTaxRateLabel.Text = "Sales Tax Rate";
            this.lblSalesTaxRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbAmount
            // 
            this.tbAmount.AllowBlank = false;
            this.tbAmount.AllowNegative = false;
            this.tbAmount.AllowPercent = false;
            this.tbAmount.ControlType = GarleLia.CWEditFormatCharType.Decimal;
            this.tbAmount.DecimalPlaces = 2;
            this.tbAmount.Location = new System.Drawing.Point(92, 18);
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.SelectAllOnFocus = false;
            this.tbAmount.Size = new System.Drawing.Size(66, 20);
            this.tbAmount.TabIndex = 1;
            this.tbAmount.Text = "0.00";
            this.tbAmount.Leave += new System.EventHandler(this.tbAmount_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Amount";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbSpecific
            // 
            this.rbSpecific.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbSpecific.AutoSize = true;
            this.rbSpecific.Checked = true;
            this.rbSpecific.Location = new System.Drawing.Point(67, 457);
            this.rbSpecific.Name = "rbSpecific";
            this.rbSpecific.Size = new System.Drawing.Size(257, 17);
            this.rbSpecific.TabIndex = 47;
            this.rbSpecific.TabStop = true;
            this.rbSpecific.Text = "Raise credit note for selected amount and reason";
            this.rbSpecific.UseVisualStyleBackColor = true;
            this.rbSpecific.CheckedChanged += new System.EventHandler(this.rbSpecific_CheckedChanged);
            // 
            // gbFullInvoice
            // 
            this.gbFullInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFullInvoice.Controls.Add(this.lvInvoices);
            this.gbFullInvoice.Enabled = false;
            this.gbFullInvoice.Location = new System.Drawing.Point(84, 85);
            this.gbFullInvoice.Name = "gbFullInvoice";
            this.gbFullInvoice.Size = new System.Drawing.Size(586, 366);
            this.gbFullInvoice.TabIndex = 46;
            this.gbFullInvoice.TabStop = false;
            this.gbFullInvoice.Text = "Invoice for which credit note is to be raised";
            // 
            // lvInvoices
            // 
            this.lvInvoices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInvoices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colInvoiceNum,
            this.colInvoiceDate,
            this.colInvoiceDue,
            this.colInvoiceAmount,
            this.colInvoiceBalance});
            this.lvInvoices.FullRowSelect = true;
            this.lvInvoices.HideSelection = false;
            this.lvInvoices.Location = new System.Drawing.Point(6, 19);
            this.lvInvoices.MultiSelect = false;
            this.lvInvoices.Name = "lvInvoices";
            this.lvInvoices.Size = new System.Drawing.Size(574, 341);
            this.lvInvoices.TabIndex = 0;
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
            this.colInvoiceDate.Text = "Invoice Date";
            this.colInvoiceDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colInvoiceDate.Width = 80;
            // 
            // colInvoiceDue
            // 
            this.colInvoiceDue.Text = "Due By";
            this.colInvoiceDue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colInvoiceDue.Width = 80;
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
            // rbCreditInvoice
            // 
            this.rbCreditInvoice.AutoSize = true;
            this.rbCreditInvoice.Location = new System.Drawing.Point(67, 64);
            this.rbCreditInvoice.Name = "rbCreditInvoice";
            this.rbCreditInvoice.Size = new System.Drawing.Size(238, 17);
            this.rbCreditInvoice.TabIndex = 45;
            this.rbCreditInvoice.Text = "Raise credit note for full amount of an invoice";
            this.rbCreditInvoice.UseVisualStyleBackColor = true;
            this.rbCreditInvoice.CheckedChanged += new System.EventHandler(this.rbCreditInvoice_CheckedChanged);
            // 
            // dtCreditNoteDate
            // 
            this.dtCreditNoteDate.Location = new System.Drawing.Point(85, 38);
            this.dtCreditNoteDate.Name = "dtCreditNoteDate";
            this.dtCreditNoteDate.Size = new System.Drawing.Size(135, 20);
            this.dtCreditNoteDate.TabIndex = 3;
            this.dtCreditNoteDate.ValueChanged += new System.EventHandler(this.dtCreditNoteDate_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 21);
            this.label4.TabIndex = 41;
            this.label4.Text = "Credit Date";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCustomers
            // 
            this.cbCustomers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomers.FormattingEnabled = true;
            this.cbCustomers.ItemHeight = 20;
            this.cbCustomers.Location = new System.Drawing.Point(85, 6);
            this.cbCustomers.Name = "cbCustomers";
            this.cbCustomers.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomers.Size = new System.Drawing.Size(331, 26);
            this.cbCustomers.TabIndex = 1;
            this.cbCustomers.SelectedIndexChanged += new System.EventHandler(this.cbCustomers_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 26);
            this.label1.TabIndex = 36;
            this.label1.Text = "Customer";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnEmail);
            this.tabPage1.Controls.Add(this.btnCancel);
            this.tabPage1.Controls.Add(this.btnCreateCreditNote);
            this.tabPage1.Controls.Add(this.btnMarkAsSent);
            this.tabPage1.Controls.Add(this.btnPageSettings);
            this.tabPage1.Controls.Add(this.btnPrintPreview);
            this.tabPage1.Controls.Add(this.btnPrint);
            this.tabPage1.Controls.Add(this.wbInvoice);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(689, 593);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Credit Note";
            this.tabPage1.UseVisualStyleBackColor = true;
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
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(109, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel c/note";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnCreateCreditNote
            // 
            this.btnCreateCreditNote.Location = new System.Drawing.Point(3, 3);
            this.btnCreateCreditNote.Name = "btnCreateCreditNote";
            this.btnCreateCreditNote.Size = new System.Drawing.Size(100, 23);
            this.btnCreateCreditNote.TabIndex = 5;
            this.btnCreateCreditNote.Text = "Create c/note";
            this.btnCreateCreditNote.UseVisualStyleBackColor = true;
            this.btnCreateCreditNote.Click += new System.EventHandler(this.btnCreateCreditNote_Click);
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
            // wbInvoice
            // 
            this.wbInvoice.AllowWebBrowserDrop = false;
            this.wbInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(697, 20);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Credit Note: [new]";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(681, 1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // EditCreditNoteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditCreditNoteView";
            this.Size = new System.Drawing.Size(707, 654);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.gbDetails.ResumeLayout(false);
            this.gbDetails.PerformLayout();
            this.gbFullInvoice.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The note is created and flagged before the controls exist, so SetControls always has an
        /// object to read. Until CreateDataObject saves it, its ID is not positive and
        /// SaveDataObject ignores it.
        /// </summary>
        public EditCreditNoteView()
        {
            creditNote = MainForm.DataSystem.CreateInvoiceData();
            creditNote.IsCreditNote = true;

            this.InitializeComponent();

            // Both tax labels use the configured sales tax name rather than fixed text.
            cbIncludesSalesTax.Text = String.Format("Amount includes {0}", MainForm.Globals.SalesTaxName);
            lblSalesTaxRateLabel.Text = String.Format("{0} Rate", MainForm.Globals.SalesTaxName);

            this.SubTitle = "TO PRINT";

            // Restores widths saved by lvInvoices_ColumnWidthChanged.
            CWListView.LoadColumnWidths(lvInvoices);

        }


        /// <summary>
        /// A CustomerData only presets the customer on the current new note. An InvoiceData
        /// replaces the note entirely, locks the view unless the status is one of the three
        /// pre-send states, and switches to the Credit Note tab (index 1).
        /// </summary>
        protected override void SetDataObject(PremisesData data)
        {
            if (data is CustomerData)
            {
                this.creditNote.Customer = data as CustomerData;
            }
            if (data is InvoiceData)
            {
                this.creditNote = data as InvoiceData;
                this.SetReadOnly(this.creditNote.Status != InvoiceStatus.Not_raised &&
                                 this.creditNote.Status != InvoiceStatus.Not_printed &&
                                 this.creditNote.Status != InvoiceStatus.Not_sent);
                this.tabControl1.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Order matters here: both combo lists are filled before anything is selected, and
        /// LoadInvoices runs after the customer is selected so the list and any preselection match
        /// that customer.
        /// </summary>
        protected override void SetControls()
        {
            LoadCustomers();
            LoadSalesTaxRates();
            cbCustomers.SelectedIndex = cbCustomers.FindObject(this.creditNote.Customer);
            LoadInvoices();

            if (MainForm.Globals.SalesTaxRegistered)
            {
                cbIncludesSalesTax.Visible = true;
                cbSalesTaxRate.Visible = true;
                lblSalesTaxRateLabel.Visible = true;
            }
            else
            {
                cbIncludesSalesTax.Visible = false;
                cbSalesTaxRate.Visible = false;
                lblSalesTaxRateLabel.Visible = false;
            }

            // With no linked invoice the note is in free-amount mode, otherwise in full-invoice
            // mode. When the view is read-only, neither radio is ticked by these lines and the
            // free-amount group stays disabled.
            if (this.creditNote.LinkedInvoice == null)
            {
                this.rbSpecific.Checked = this.ReadOnly ? false: true;
                this.gbDetails.Enabled = this.ReadOnly ? false : true;
                this.gbFullInvoice.Enabled = false;
            }
            else
            {
                this.rbCreditInvoice.Checked = this.ReadOnly ? false : true;
                this.gbDetails.Enabled = false;
                this.gbFullInvoice.Enabled = true;
            }

            tbMemo.Text = creditNote.Name;
            cbIncludesSalesTax.Checked = creditNote.ShowIncSalesTax;

            // Stored amounts are negative, so they are negated back for display; the total shown
            // matches the includes-tax checkbox. For example, GrandTotalAmount -120 with
            // ShowIncSalesTax shows "120.00".
            double Amount = 0;

            if (creditNote.ShowIncSalesTax)
            {
                Amount = -creditNote.GrandTotalAmount;
            }
            else
            {
                Amount = -creditNote.SubTotalAmount;
            }

            tbAmount.Text = Amount.ToString("0.00");
            
            cbSalesTaxRate.SelectedIndex = cbSalesTaxRate.FindObject(creditNote.MiscSalesTaxRate);

            this.SetReadOnly(this.creditNote.Status != InvoiceStatus.Not_raised &&
                             this.creditNote.Status != InvoiceStatus.Not_printed &&
                             this.creditNote.Status != InvoiceStatus.Not_sent);

            this.dtCreditNoteDate.Value = this.creditNote.InvoiceDate;

            // The HTML is rebuilt only after every control holds the note's values, then the title
            // and buttons follow the loaded status.
            RecreateCreditNote();
            SetTitle();
            SortButtons();

        }

        /// <summary>
        /// Save the credit note
        /// The save should only be called if the creditNote is already saved i.e. it HAS an ID
        /// </summary>
        /// <param name="ActionData">As this is temporal data, the ActionData parameter should be sent to define what 
        /// item has changed</param>
        protected override void SaveDataObject(string ActionData)
        {
            // Edits made before the note is created stay in memory only; they reach the database
            // through the "Create" save in CreateDataObject.
            if (this.creditNote.ID > 0)
            {
                this.creditNote.Save(ActionData);
            }
        }

        /// <summary>
        ///  Creates the credit note record and links it to its invoice, if any
        /// </summary>
        protected override void CreateDataObject()
        {
            // The balance starts at the (negative) grand total, and both the due date and the note
            // date take the picked credit date. Status Not_printed makes SortButtons offer print,
            // e-mail and cancel.
            this.creditNote.Balance = this.creditNote.GrandTotalAmount;
            this.creditNote.FullDueDate = this.dtCreditNoteDate.Value;
            this.creditNote.InvoiceDate = this.dtCreditNoteDate.Value;
            this.creditNote.Status = InvoiceStatus.Not_printed;
            this.creditNote.IsCreditNote = true;
            this.creditNote.Save("Create");

            // The back-link is written to the invoice only after the note itself has been saved
            // with "Create".
            if (creditNote.LinkedInvoice != null)
            {
                this.creditNote.LinkedInvoice.LinkedCreditNote = this.creditNote;
                this.creditNote.LinkedInvoice.Save("LinkedCreditNote");
            }

            // The HTML file name includes the note's ID, so regenerating after the save writes the
            // file that print, preview and e-mail open.
            this.SortButtons();
            this.SetTitle();
            this.RecreateCreditNote();
        }

        /// <summary>
        /// Used to deal with disabling the fields once the database holds the data
        /// </summary>
        protected override void SetControlsToReadOnly()
        {
            this.cbCustomers.Enabled = false;
            this.dtCreditNoteDate.Enabled = false;
            this.rbCreditInvoice.Enabled = false;
            this.rbSpecific.Enabled = false;
            this.gbFullInvoice.Enabled = false;
            this.gbDetails.Enabled = false;
        }

        /// <summary>
        /// Used to allow writing into the fields
        /// </summary>
        protected override void SetControlsToReadWrite()
        {
            this.cbCustomers.Enabled = true;
            this.dtCreditNoteDate.Enabled = true;
            this.rbCreditInvoice.Enabled = true;
            this.rbSpecific.Enabled = true;
            this.gbFullInvoice.Enabled = true;
            this.gbDetails.Enabled = true;
        }


        /// <summary>
        /// Events are suspended so that clearing the list and re-selecting a row do not run
        /// lvInvoices_SelectedIndexChanged, which would copy amounts and save. With no customer the
        /// list is left empty.
        /// </summary>
        private void LoadInvoices()
        {
            SuspendEvents();
            lvInvoices.Items.Clear();
            if( creditNote.Customer != null )
            {
                InvoiceDataCollection ic = new InvoiceDataCollection();
                // The credit note itself is passed to the loader along with the customer.
                ic.LoadCreditableForCustomer(creditNote.Customer, creditNote);
                for (int i = 0; i < ic.Count; i++)
                {
                    InvoiceData invoice = ic[i];
                    ListViewItem lvi = new ListViewItem(invoice.InvoiceNum.ToString());
                    lvi.SubItems.Add( invoice.InvoiceDate.ToString("dd MMM yyyy") );
                    lvi.SubItems.Add(invoice.FullDueDate.ToString("dd MMM yyyy"));
                    lvi.SubItems.Add(invoice.GrandTotalAmount.ToString("0.00"));
                    lvi.SubItems.Add(invoice.Balance.ToString("0.00"));
                    // Each row carries its InvoiceData in Tag; CheckChanged and the selection
                    // handler read the link back from there.
                    lvi.Tag = ic[i];
                    lvInvoices.Items.Add(lvi);
                    // The linked invoice is matched by ID, not by reference, and row index i
                    // equals list index because the list was cleared first.
                    if( ( creditNote.LinkedInvoice != null ) && (ic[i].ID == creditNote.LinkedInvoice.ID) )
                    {
                        lvInvoices.SelectedIndices.Add(i);
                    }
                }
            }
            ResumeEvents();
        }

        public void LoadSalesTaxRates()
        {
            MainForm.DataSystem.SalesTaxRates.LoadIntoCWImageComboBox(cbSalesTaxRate, true);
        }

        public void LoadCustomers()
        {
            // The list is refilled first, then the note's customer is selected in it.
            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomers,true,true,creditNote.Customer,true);
            cbCustomers.SelectedIndex = cbCustomers.FindObject(creditNote.Customer);
        }

        /// <summary>
        /// A saved note with a customer shows its name and number. Otherwise the title reads "TBC"
        /// while SubTitle is set to "TBA". The owner, when present, is told so it can refresh its
        /// tab titles.
        /// </summary>
        public void SetTitle()
        {
            string txt = "";
            string number = "";
            if ((this.creditNote.ID > 0) && (this.creditNote.Customer != null))
            {
                number = creditNote.InvoiceNum.ToString();
                txt = "Credit note " + creditNote.Customer.Name + " (number: " + number + ")";
            }
            else
            {
                number = "TBA";
                txt = "Create new credit note (number: TBC)";
            }
            this.lblTitle.Text = txt;
            this.SubTitle = number;
            if (owner != null)
            {
                this.owner.SetTitles(this);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing is requested from the host through RequestAction rather than done here.
            this.RequestAction(this.creditNote, "window.close");
        }

        /// <summary>
        /// Uses reference equality, so it only matches this exact note object.
        /// </summary>
        public override bool CanKillSpecific(object Data)
        {
            return Data == this.creditNote;
        }
        /// <summary>
        /// Nothing is reloaded while the user is mid-edit. A customer or customer class change
        /// reloads the view but still returns false; a change to this note, or the deletion of any
        /// invoice, reloads it and returns true.
        /// </summary>
        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (BeingEdited)
            {
                return false;
            }
            if ((Item is CustomerClassData) || (Item is CustomerData))
            {
                ReloadView();
            }
            if ((Item == this.creditNote) || ((Item is InvoiceData) && (Action == CWTabDropTreeDataActionType.delete)))
            {
                ReloadView();
                return true;
            }
            return false;
        }




        /// <summary>
        /// Every early exit calls MarkForEditing(false) to match the MarkForEditing(true) above it.
        /// Invoices are reloaded and "CustomerID" is saved only when a different customer is
        /// picked, but the title and HTML are refreshed either way.
        /// </summary>
        private void cbCustomers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!EventsSuspended)
            {
                MarkForEditing(true);
                if (cbCustomers.SelectedIndex == -1)
                {
                    MarkForEditing(false);
                    return;
                }
                CWImageComboBoxItem cwCbi = cbCustomers.Items[cbCustomers.SelectedIndex] as CWImageComboBoxItem;
                if (cwCbi == null)
                {
                    MarkForEditing(false);
                    return;
                }
                CustomerData cd = cwCbi.Tag as CustomerData;
                if (cd == null)
                {
                    MarkForEditing(false);
                    return;
                }
                if (cd != creditNote.Customer)
                {
                    this.creditNote.Customer = cd;
                    LoadInvoices();
                    if (this.creditNote.ID > 0)
                    {
                        SaveDataObject("CustomerID");
                    }

                }
                SetTitle();
                RecreateCreditNote();
                MarkForEditing(false);
            }
        }

        /// <summary>
        /// The tax breakdown comes from one of two sources. In full-invoice mode it is built from
        /// the linked invoice's bookings, and Name is overwritten with the invoice reference.
        /// Otherwise it is one line of the negated subtotal at the chosen rate, or at a newly
        /// created rate object when nothing is selected.
        /// </summary>
        private void RecreateCreditNote()
        {
            SalesTaxSummaryLineCollection stsc = new SalesTaxSummaryLineCollection();
            if ((rbCreditInvoice.Checked) && (creditNote.LinkedInvoice != null))
            {
                this.creditNote.Name = "Credit note against invoice " + creditNote.LinkedInvoice.InvoiceNum.ToString();
                BookingDataCollection bc = creditNote.LinkedInvoice.GetBookings();
                for (int i = 0; i < bc.Count; i++)
                {
                    bc[i].AddSalesTaxSummary(stsc);
                }
            }
            else
            {
                SalesTaxRateData vatr = MainForm.DataSystem.CreateSalesTaxRateData();
                if (cbSalesTaxRate.SelectedIndex > -1)
                {
                    CWImageComboBoxItem cbi = cbSalesTaxRate.Items[cbSalesTaxRate.SelectedIndex] as CWImageComboBoxItem;
                    if (cbi != null)
                    {
                        vatr = cbi.Tag as SalesTaxRateData;
                    }
                }
                stsc.Add(new SalesTaxSummaryLine(-creditNote.SubTotalAmount, vatr));
            }

            // Lines are sorted and merged by percentage before they are turned into breakdown
            // rows.
            stsc.SortAndMergeToPercentages();

            Dictionary<string, string> vars = new Dictionary<string, string>();

            vars.Add("CURRENCYSYMBOLHTML", MainForm.Globals.CurrencySymbolHTML);
            if (creditNote.InvoiceNum > 0) vars.Add("FriendlyCreditNoteNumber", this.creditNote.InvoiceNum.ToString());
            else vars.Add("FriendlyCreditNoteNumber", "TBC");
            // Values are negated so the document shows positive figures; for example, SubTotal
            // -100 and SalesTax -20 give "100.00" and the currency symbol followed by " 20.00".
            double CRSubTotalAmount = -creditNote.SubTotalAmount;
            double CRSalesTaxAmount = -creditNote.SalesTaxAmount;
            double CRGrandTotalAmount = -creditNote.GrandTotalAmount;

            vars.Add("CRSubTotalAmount", CRSubTotalAmount.ToString("0.00"));
            vars.Add("CRGrandTotalAmount", CRGrandTotalAmount.ToString("0.00"));

            // The VAT breakdown is rendered only for a registered business. Otherwise all three
            // VAT keys are set to empty strings, so those placeholders render as nothing.
            if (MainForm.Globals.SalesTaxRegistered)
            {
                StringBuilder sb = new StringBuilder(2048);

                // The breakdown header and footer are passed no data object, so ParseFile returns
                // them as raw text without applying vars; only the per-line rows are parsed.
                string s = ParseFile("creditNote_VAT_breakdown_header.txt", null, vars);
                sb.Append(s);

                for (int i = 0; i < stsc.Count; i++)
                {
                    s = ParseFile("creditNote_VAT_breakdown_line.txt", stsc[i], vars);
                    sb.Append(s);
                }

                s = ParseFile("creditNote_VAT_breakdown_footer.txt", null, vars);
                sb.Append(s);

                vars.Add("VATSUMMARY", sb.ToString());
                vars.Add("VATLABEL", "VAT Total");

                vars.Add("CRVATAmount", MainForm.Globals.CurrencySymbolHTML + " " + CRSalesTaxAmount.ToString("0.00"));
            }
            else
            {
                vars.Add("VATSUMMARY", "");
                vars.Add("VATLABEL", "");
                vars.Add("CRVATAmount", "");
            }

            // This path, built from the note's ID, is rebuilt the same way by the print, preview,
            // page setup and e-mail handlers.
            string path = MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + this.creditNote.ID.ToString() + ".html";

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(path);
            }
            catch (Exception)
            {
                // If the file cannot be opened, the browser keeps whatever it showed before.
                MessageBox.Show("Unable to write credit note to file.", "File write error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Write the start of the file
            string s2 = ParseFile("creditNote_startHTML.txt", null, vars);
            sw.WriteLine(s2);

            // Write the invoice header
            string s3 = ParseFile("creditNote_header.txt", this.creditNote, vars);
            sw.WriteLine(s3);

            string s5 = ParseFile("creditNote_footer.txt", this.creditNote, vars);
            sw.WriteLine(s5);

            string s6 = ParseFile("creditNote_endHTML.txt", this.creditNote, vars);
            sw.WriteLine(s6);

            sw.Flush();
            sw.Close();
            sw.Dispose();
            sw = null;
            try
            {
                // DoEvents calls around Navigate and the full Refresh let the browser process the
                // reload, so the newly written file is shown and not a cached copy.
                Application.DoEvents();
                this.wbInvoice.Navigate(path);
                Application.DoEvents();
                this.wbInvoice.Refresh(WebBrowserRefreshOption.Completely);
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Reads a template from the Templates folder under the shared data path. With null data
        /// the text is returned unchanged and vars are ignored. Any exception, from a missing file
        /// or from ParseText, produces an error string that ends up inside the HTML instead of
        /// propagating.
        /// </summary>
        private string ParseFile(string FileName, CWTabDropTreeData data, Dictionary<string, string> vars)
        {
            string template;
            try
            {
                StreamReader fs = new StreamReader(MainForm.Globals.SharedDataPath + "Templates\\" + FileName);
                template = fs.ReadToEnd();
                fs.Close();
                if (data == null)
                {
                    return template;
                }
                else
                {
                    return data.ParseText(template, vars);
                }
            }
            catch (Exception)
            {
            }
            return "Error - file '" + FileName + "' not found";
        }




        /// <summary>
        /// Also skipped while BeingEdited or before the form is loaded, so setting the value from
        /// SetControls does not write back. "InvoiceDate" is saved only for a note that already has
        /// an ID.
        /// </summary>
        private void dtCreditNoteDate_ValueChanged(object sender, EventArgs e)
        {
            if (!EventsSuspended && !BeingEdited && FormLoaded)
            {
                MarkForEditing(true);
                this.creditNote.InvoiceDate = dtCreditNoteDate.Value;
                if (this.creditNote.ID > 0)
                {
                    SaveDataObject("InvoiceDate");
                }
                RecreateCreditNote();
                MarkForEditing(false);
            }
        }

        private void btnCreateCreditNote_Click(object sender, EventArgs e)
        {
            this.CreateDataObject();
        }

        /// <summary>
        /// Once the dialog returns, a note still Not_printed becomes Not_sent, which adds Mark as
        /// Sent to the visible buttons.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            if (this.creditNote == null)
            {
                return;
            }
            ShowBrowserDialog(this.wbInvoice.ShowPrintDialog, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + this.creditNote.ID.ToString() + ".html");
            if (this.creditNote.Status == InvoiceStatus.Not_printed)
            {
                this.creditNote.Status = InvoiceStatus.Not_sent;
                SaveDataObject("Status");
            }
            SortButtons();
            MarkForEditing(false);
        }

        /// <summary>
        /// The recipients dialog is prefilled with the customer's address and a subject, and the
        /// generated HTML file is set as the attachment.
        /// </summary>
        private void btnEmail_Click(object sender, EventArgs e)
        {

            MarkForEditing(true);


            EmailReceipientsDialog er = new EmailReceipientsDialog();

            er.SetCustomerEmail(this.creditNote.Customer != null ? this.creditNote.Customer.Email : "");
            er.SetSubject("Credit Note " + this.creditNote.InvoiceNum.ToString() + " from " + MainForm.Globals.CompanyName);
            er.AttachmentFile = MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + this.creditNote.ID.ToString() + ".html";

            if (er.ShowDialog() != DialogResult.OK)
            {
                MarkForEditing(false);
                return;
            }


            MailMessage mm = er.GetMessage();


            // SMTP host, port and credentials come from the global settings, with a 15000 ms (15
            // second) send timeout.
            SmtpClient smtpOut = new SmtpClient();
            smtpOut.Host = MainForm.Globals.SMTPHostName;
            smtpOut.Port = MainForm.Globals.SMTPPort;

            NetworkCredential cr = new NetworkCredential();
            cr.UserName = MainForm.Globals.SMTPUserName;
            cr.Password = MainForm.Globals.SMTPPassword;

            smtpOut.Credentials = cr;
            smtpOut.Timeout = 15000;
            try
            {
                smtpOut.Send(mm);
            }
            catch (Exception ex)
            {
                // A failed send or a cancelled dialog leaves the status unchanged.
                MessageBox.Show("The credit note could not be sent: " + ex.Message, "E-mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MarkForEditing(false);
                return;
            }
            // A successful send moves the note straight to Unpaid, skipping Not_sent.
            creditNote.Status = InvoiceStatus.Unpaid;
            SaveDataObject("Status");
            SortButtons();
            MarkForEditing(false);
        }


        private void btnPageSettings_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(this.wbInvoice.ShowPageSetupDialog, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + this.creditNote.ID.ToString() + ".html");
        }

        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(this.wbInvoice.ShowPrintPreviewDialog, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + this.creditNote.ID.ToString() + ".html");
        }

        /// <summary>
        /// Deletion is requested through RequestAction with "data.creditnote.delete" rather than
        /// done here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            RequestAction(creditNote, "data.creditnote.delete");
        }

        /// <summary>
        /// Calls Save directly, with no ID check. The button is only shown in the Not_sent state,
        /// which a note reaches after creation.
        /// </summary>
        private void btnMarkAsSent_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            this.creditNote.Status = InvoiceStatus.Unpaid;
            this.creditNote.Save("Status");
            SortButtons();
            MarkForEditing(false);
        }

        /// <summary>
        /// All buttons are hidden first, then re-shown by status: Not_raised shows only Create;
        /// Not_printed shows cancel, print, preview, page setup and e-mail; Not_sent adds Mark as
        /// Sent; the paid and unpaid states match Not_printed. Any other status leaves everything
        /// hidden.
        /// </summary>
        private void SortButtons()
        {
            btnCreateCreditNote.Visible = false;
            btnCancel.Visible = false;
            btnPageSettings.Visible = false;
            btnPrint.Visible = false;
            btnPrintPreview.Visible = false;
            btnEmail.Visible = false;
            btnMarkAsSent.Visible = false;
            if (this.creditNote == null)
            {
                return;
            }
            switch (this.creditNote.Status)
            {
                case InvoiceStatus.Not_raised:
                    {
                        btnCreateCreditNote.Visible = true;
                        break;
                    }
                case InvoiceStatus.Not_printed:
                    {
                        btnCancel.Visible = true;
                        btnPageSettings.Visible = true;
                        btnPrintPreview.Visible = true;
                        btnPrint.Visible = true;
                        btnEmail.Visible = true;
                        break;
                    }
                case InvoiceStatus.Not_sent:
                    {
                        btnCancel.Visible = true;
                        btnPageSettings.Visible = true;
                        btnPrintPreview.Visible = true;
                        btnPrint.Visible = true;
                        btnEmail.Visible = true;
                        btnMarkAsSent.Visible = true;
                        btnCancel.Visible = true;
                        break;
                    }
                case InvoiceStatus.Unpaid:
                case InvoiceStatus.Part_paid:
                case InvoiceStatus.Deposit_paid:
                case InvoiceStatus.Fully_paid:
                    {
                        btnCancel.Visible = true;
                        btnPageSettings.Visible = true;
                        btnPrintPreview.Visible = true;
                        btnPrint.Visible = true;
                        btnEmail.Visible = true;
                        break;
                    }
            }
        }

        public override bool CanKill(object Data)
        {
            return Data == creditNote;
        }

        /// <summary>
        /// Both radios sit on the same tab page, so switching modes raises CheckedChanged on each
        /// and CheckChanged may run twice; every run reads the current Checked state.
        /// </summary>
        private void rbCreditInvoice_CheckedChanged(object sender, EventArgs e)
        {
            CheckChanged();
        }

        private void rbSpecific_CheckedChanged(object sender, EventArgs e)
        {
            CheckChanged();
        }

        /// <summary>
        /// In full-invoice mode the first row is picked when none is selected. Adding that
        /// selection fires lvInvoices_SelectedIndexChanged, which copies the invoice totals. With
        /// no invoices the code falls back to free-amount mode; setting rbSpecific re-enters this
        /// method, which clears the link.
        /// </summary>
        private void CheckChanged()
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
            
                this.gbFullInvoice.Enabled = this.rbCreditInvoice.Checked;
                this.gbDetails.Enabled = !this.rbCreditInvoice.Checked;
                if (rbCreditInvoice.Checked)
                {
                    if (lvInvoices.SelectedIndices.Count == 0)
                    {
                        if (lvInvoices.Items.Count > 0)
                        {
                            lvInvoices.SelectedIndices.Add( 0 );
                        }
                        else
                        {
                            rbSpecific.Checked = true;
                            return;
                        }
                    }
                    ListViewItem lvi = lvInvoices.Items[lvInvoices.SelectedIndices[0]];
                    creditNote.LinkedInvoice = lvi.Tag as InvoiceData;
                }
                else
                {
                    // Leaving full-invoice mode drops the link but keeps the amounts already on
                    // the note.
                    creditNote.LinkedInvoice = null;
                }
                RecreateCreditNote();
                MarkForEditing(false);
            }
        }

        /// <summary>
        /// A selection copies the invoice totals negated: subtotal 100, tax 20 and total 120 become
        /// -100, -20 and -120. Changing rows can first raise an empty selection, which clears only
        /// the link. "LinkedInvoice" is saved only when the note has an ID.
        /// </summary>
        private void lvInvoices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);

                if (lvInvoices.SelectedIndices.Count == 0)
                {
                    creditNote.LinkedInvoice = null;
                }
                else
                {
                    ListViewItem lvi = lvInvoices.Items[lvInvoices.SelectedIndices[0]];
                    creditNote.LinkedInvoice = lvi.Tag as InvoiceData;
                    creditNote.SubTotalAmount = -creditNote.LinkedInvoice.SubTotalAmount;
                    creditNote.SalesTaxAmount = -creditNote.LinkedInvoice.SalesTaxAmount;
                    creditNote.GrandTotalAmount = -creditNote.LinkedInvoice.GrandTotalAmount;
                }
                RecreateCreditNote();
                SaveDataObject("LinkedInvoice");
                MarkForEditing(false);
            }
        }

        /// <summary>
        /// CalculateAmount reads the amount text itself.
        /// </summary>
        private void tbAmount_Leave(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                double amount = CWString.StrToDouble(this.tbAmount.Text);

                CalculateAmount();

                RecreateCreditNote();

                MarkForEditing(false);
            }
        }

        /// <summary>
        /// The user enters a positive amount and the note stores it negated. When it includes tax,
        /// 120 at 20% gives grand -120, subtotal -round(120/1.2) = -100 and tax -20. When it
        /// excludes tax, 100 at 20% gives subtotal -100, grand -120 and tax -20. Tax is always the
        /// difference of the two totals, so it is 0 when no rate is set.
        /// </summary>
        private void CalculateAmount()
        {
            double amount = CWString.StrToDouble(this.tbAmount.Text);
            double vatRate = 0;

            // The rate comes from the note's MiscSalesTaxRate, which
            // cbSalesTaxRate_SelectedIndexChanged sets, not directly from the combo box.
            if (creditNote.MiscSalesTaxRate != null)
            {
                vatRate = creditNote.MiscSalesTaxRate.RatePercent;
            }

            if (cbIncludesSalesTax.Checked)
            {
                creditNote.GrandTotalAmount = -amount;
                creditNote.SubTotalAmount = -CWNumeric.RoundOff(amount / (1.0d + vatRate / 100.0d));
                creditNote.SalesTaxAmount = creditNote.GrandTotalAmount - creditNote.SubTotalAmount;
            }
            else
            {
                creditNote.SubTotalAmount = -amount;
                creditNote.GrandTotalAmount = -CWNumeric.RoundOff(amount * (1.0d + vatRate / 100.0d));
                creditNote.SalesTaxAmount = creditNote.GrandTotalAmount - creditNote.SubTotalAmount;
            }

            // The key is "GrandTotalAmount" whichever branch ran, and the save is skipped for an
            // unsaved note.
            SaveDataObject("GrandTotalAmount");
        }


        /// <summary>
        /// Persists widths so the constructor can restore them next time.
        /// </summary>
        private void lvInvoices_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWListView.SaveColumnWidths(lvInvoices);
        }

        /// <summary>
        /// The rate is stored on the note before CalculateAmount, which reads it from there, then
        /// recalculates from the current amount text.
        /// </summary>
        private void cbSalesTaxRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                if (cbSalesTaxRate.SelectedIndex == -1)
                {
                    MarkForEditing(false);
                    return;
                }
                CWImageComboBoxItem cwCbi = cbSalesTaxRate.Items[cbSalesTaxRate.SelectedIndex] as CWImageComboBoxItem;
                if (cwCbi != null)
                {
                    creditNote.MiscSalesTaxRate = cwCbi.Tag as SalesTaxRateData;
                }
                
                CalculateAmount();
                RecreateCreditNote();

                MarkForEditing(false);
            }
        }

        /// <summary>
        /// Flipping the box changes how the same figure is read: 120 at 20% checked gives a grand
        /// total of 120, unchecked gives a subtotal of 120 and a grand total of 144.
        /// </summary>
        private void cbIncludesSalesTax_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                
                creditNote.ShowIncSalesTax = cbIncludesSalesTax.Checked;
                
                CalculateAmount();
                RecreateCreditNote();

                MarkForEditing(false);
            }
        }

        /// <summary>
        /// Saves only when the text actually changed. In full-invoice mode RecreateCreditNote
        /// replaces Name with the invoice reference, so a typed memo only lasts in free-amount
        /// mode.
        /// </summary>
        private void tbMemo_Leave(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                if (creditNote.Name != tbMemo.Text)
                {
                    creditNote.Name = tbMemo.Text;
                    SaveDataObject("Memo");
                    RecreateCreditNote();
                }
                MarkForEditing(false);
            }
        }

    }
}
