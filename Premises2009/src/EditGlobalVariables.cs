/*
 * A dialog that copies the fields of MainForm.Globals into its controls in the constructor. When
 * OK is clicked it writes them all back and calls Save. Cancel is the form's CancelButton with
 * DialogResult.Cancel, so it closes without touching the globals. The controls are laid out in
 * code: AddField places a right-aligned label and its field on one row of a tab page. Combo values
 * read back are guarded, so an empty selection leaves the stored global unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Edits the global variables (MainForm.Globals) and saves them to the System table on OK.
	/// </summary>
	public class EditGlobalVariables : System.Windows.Forms.Form
	{
		private TabControl tabControl1;
		private TabPage tabCompany;
		private TabPage tabSalesTax;
		private TabPage tabGeneral;
		private TabPage tabInvoices;
		private TextBox tbCompanyName;
		private TextBox tbCompanyAddress;
		private TextBox tbCompanyTelephone;
		private TextBox tbCompanyEmail;
		private TextBox tbCompanyRegistrationNumber;
		private TextBox tbCurrencySymbol;
		private TextBox tbCurrencySymbolHTML;
		private TextBox tbSalesTaxName;
		private CheckBox cbSalesTaxRegistered;
		private TextBox tbSalesTaxRegistration;
		private CheckBox cbShowPricesInclusive;
		private CWImageComboBox cbHireSalesTaxRate;
		private CWImageComboBox cbRetainerSalesTaxRate;
		private DateTimePicker dtStartOfFinancialYear;
		private ComboBox cbFirstDayOfWeek;
		private CheckBox cbUsageRequired;
		private CheckBox cbCheckPostCodes;
		private ComboBox cbDefaultPostCodeCountry;
		private CheckBox cbEnableMultiUser;
		private TextBox tbInvoiceFooter;
		private TextBox tbSMTPHostName;
		private CWEdit tbSMTPPort;
		private TextBox tbSMTPUserName;
		private TextBox tbSMTPPassword;
		private Button btnOK;
		private Button btnCancel;
		private System.ComponentModel.IContainer components = null;

		public EditGlobalVariables()
		{
			InitializeComponent();
			GlobalVariables g = MainForm.Globals;

			tbCompanyName.Text = g.CompanyName;
			// The address is kept with bare \n breaks, but a multi-line TextBox needs \r\n;
			// btnOK_Click converts back.
			tbCompanyAddress.Text = g.CompanyAddress.Replace("\n", "\r\n");
			tbCompanyTelephone.Text = g.CompanyTelephone;
			tbCompanyEmail.Text = g.CompanyEmail;
			tbCompanyRegistrationNumber.Text = g.CompanyRegistrationNumber;

			tbCurrencySymbol.Text = g.CurrencySymbol;
			tbCurrencySymbolHTML.Text = g.CurrencySymbolHTML;
			tbSalesTaxName.Text = g.SalesTaxName;
			cbSalesTaxRegistered.Checked = g.SalesTaxRegistered;
			tbSalesTaxRegistration.Text = g.SalesTaxRegistration;
			cbShowPricesInclusive.Checked = g.ShowPricesInclusiveOfSalesTax;
			MainForm.DataSystem.SalesTaxRates.LoadIntoCWImageComboBox(cbHireSalesTaxRate, true);
			MainForm.DataSystem.SalesTaxRates.LoadIntoCWImageComboBox(cbRetainerSalesTaxRate, true);
			// Both lists come from the same collection and each selects the item FindObject
			// returns for the stored rate.
			cbHireSalesTaxRate.SelectedIndex = cbHireSalesTaxRate.FindObject(g.HireSalesTaxRate);
			cbRetainerSalesTaxRate.SelectedIndex = cbRetainerSalesTaxRate.FindObject(g.RetainerSalesTaxRate);

			// An unset date reads back as CWDateTime.UnassignedDate, which the picker cannot show.
			if (g.StartOfFinancialYear != CWDateTime.UnassignedDate) dtStartOfFinancialYear.Value = g.StartOfFinancialYear;
			// Names are added in DayOfWeek order (Sunday = 0), so the stored integer is the combo
			// index. Values outside 0 to 6 leave nothing selected.
			cbFirstDayOfWeek.Items.AddRange(Enum.GetNames(typeof(DayOfWeek)));
			if (g.FirstDayOfWeek >= 0 && g.FirstDayOfWeek < cbFirstDayOfWeek.Items.Count) cbFirstDayOfWeek.SelectedIndex = g.FirstDayOfWeek;
			cbUsageRequired.Checked = g.UsageRequired;
			cbCheckPostCodes.Checked = g.CheckPostCodes;
			// Underscores in the enum names are shown as spaces. The list keeps enum order, so the
			// selected index is cast back in btnOK_Click; that cast assumes consecutive values
			// from zero.
			foreach (string country in Enum.GetNames(typeof(CWPostcodeCheckType)))
				cbDefaultPostCodeCountry.Items.Add(country.Replace("_", " "));
			if ((int)g.DefaultPostCodeCountry >= 0 && (int)g.DefaultPostCodeCountry < cbDefaultPostCodeCountry.Items.Count) cbDefaultPostCodeCountry.SelectedIndex = (int)g.DefaultPostCodeCountry;
			cbEnableMultiUser.Checked = g.EnableMultiUser;

			tbInvoiceFooter.Text = g.InvoiceFooter;
			tbSMTPHostName.Text = g.SMTPHostName;
			tbSMTPPort.Text = g.SMTPPort.ToString();
			tbSMTPUserName.Text = g.SMTPUserName;
			tbSMTPPassword.Text = g.SMTPPassword;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The label is 150 wide at x 6 and the field is 250 wide at x 162 on row y. TabIndex is
		/// taken from the control count before both are added, so fields get 0, 2, 4 in call order
		/// and tab from top to bottom. Heights set beforehand, as for the multi-line boxes, are
		/// kept.
		/// </summary>
		private void AddField(TabPage page, string label, Control field, int y)
		{
			Label l = new Label();
			l.Location = new Point(6, y);
			l.Size = new Size(150, 20);
			l.Text = label;
			l.TextAlign = ContentAlignment.MiddleRight;
			field.Location = new Point(162, y);
			field.Width = 250;
			field.TabIndex = page.Controls.Count;
			page.Controls.Add(l);
			page.Controls.Add(field);
		}

		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			this.tabCompany = new TabPage();
			this.tabSalesTax = new TabPage();
			this.tabGeneral = new TabPage();
			this.tabInvoices = new TabPage();
			this.tbCompanyName = new TextBox();
			this.tbCompanyAddress = new TextBox();
			this.tbCompanyTelephone = new TextBox();
			this.tbCompanyEmail = new TextBox();
			this.tbCompanyRegistrationNumber = new TextBox();
			this.tbCurrencySymbol = new TextBox();
			this.tbCurrencySymbolHTML = new TextBox();
			this.tbSalesTaxName = new TextBox();
			this.cbSalesTaxRegistered = new CheckBox();
			this.tbSalesTaxRegistration = new TextBox();
			this.cbShowPricesInclusive = new CheckBox();
			this.cbHireSalesTaxRate = new CWImageComboBox();
			this.cbRetainerSalesTaxRate = new CWImageComboBox();
			this.dtStartOfFinancialYear = new DateTimePicker();
			this.cbFirstDayOfWeek = new ComboBox();
			this.cbUsageRequired = new CheckBox();
			this.cbCheckPostCodes = new CheckBox();
			this.cbDefaultPostCodeCountry = new ComboBox();
			this.cbEnableMultiUser = new CheckBox();
			this.tbInvoiceFooter = new TextBox();
			this.tbSMTPHostName = new TextBox();
			this.tbSMTPPort = new CWEdit();
			this.tbSMTPUserName = new TextBox();
			this.tbSMTPPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			this.tabControl1.Controls.Add(this.tabCompany);
			this.tabControl1.Controls.Add(this.tabSalesTax);
			this.tabControl1.Controls.Add(this.tabGeneral);
			this.tabControl1.Controls.Add(this.tabInvoices);
			this.tabControl1.Location = new Point(7, 7);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(440, 260);
			this.tabControl1.TabIndex = 0;
			this.tabCompany.Text = "Company";
			this.tabCompany.UseVisualStyleBackColor = true;
			this.tabSalesTax.Text = "Currency and Sales Tax";
			this.tabSalesTax.UseVisualStyleBackColor = true;
			this.tabGeneral.Text = "General";
			this.tabGeneral.UseVisualStyleBackColor = true;
			this.tabInvoices.Text = "Invoices and E-mail";
			this.tabInvoices.UseVisualStyleBackColor = true;
			this.tbCompanyAddress.Multiline = true;
			this.tbCompanyAddress.ScrollBars = ScrollBars.Vertical;
			this.tbCompanyAddress.Height = 80;
			AddField(this.tabCompany, "Company name", this.tbCompanyName, 12);
			AddField(this.tabCompany, "Address", this.tbCompanyAddress, 38);
			AddField(this.tabCompany, "Telephone", this.tbCompanyTelephone, 124);
			AddField(this.tabCompany, "E-mail", this.tbCompanyEmail, 150);
			AddField(this.tabCompany, "Registration number", this.tbCompanyRegistrationNumber, 176);
			this.cbSalesTaxRegistered.Text = "Registered";
			this.cbShowPricesInclusive.Text = "Show prices inclusive";
			this.cbHireSalesTaxRate.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbHireSalesTaxRate.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbHireSalesTaxRate.ItemHeight = 20;
			this.cbRetainerSalesTaxRate.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRetainerSalesTaxRate.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbRetainerSalesTaxRate.ItemHeight = 20;
			AddField(this.tabSalesTax, "Currency symbol", this.tbCurrencySymbol, 12);
			AddField(this.tabSalesTax, "Currency symbol (HTML)", this.tbCurrencySymbolHTML, 38);
			AddField(this.tabSalesTax, "Sales tax name", this.tbSalesTaxName, 64);
			AddField(this.tabSalesTax, "Sales tax", this.cbSalesTaxRegistered, 90);
			AddField(this.tabSalesTax, "Registration number", this.tbSalesTaxRegistration, 116);
			AddField(this.tabSalesTax, "Prices", this.cbShowPricesInclusive, 142);
			AddField(this.tabSalesTax, "Rate for hire charges", this.cbHireSalesTaxRate, 168);
			AddField(this.tabSalesTax, "Rate for retainers", this.cbRetainerSalesTaxRate, 198);
			this.dtStartOfFinancialYear.CustomFormat = "dd MMMM";
			this.dtStartOfFinancialYear.Format = DateTimePickerFormat.Custom;
			this.cbFirstDayOfWeek.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbUsageRequired.Text = "A usage is required on bookings";
			this.cbCheckPostCodes.Text = "Check postcodes";
			this.cbDefaultPostCodeCountry.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbEnableMultiUser.Text = "Enable multi-user";
			AddField(this.tabGeneral, "Start of financial year", this.dtStartOfFinancialYear, 12);
			AddField(this.tabGeneral, "First day of the week", this.cbFirstDayOfWeek, 38);
			AddField(this.tabGeneral, "Usages", this.cbUsageRequired, 64);
			AddField(this.tabGeneral, "Postcodes", this.cbCheckPostCodes, 90);
			AddField(this.tabGeneral, "Default postcode country", this.cbDefaultPostCodeCountry, 116);
			AddField(this.tabGeneral, "Multi-user", this.cbEnableMultiUser, 142);
			this.tbInvoiceFooter.Multiline = true;
			this.tbInvoiceFooter.ScrollBars = ScrollBars.Vertical;
			this.tbInvoiceFooter.Height = 80;
			this.tbSMTPPort.ControlType = CWEditFormatCharType.ftNumber;
			this.tbSMTPPort.AllowNegative = false;
			this.tbSMTPPassword.PasswordChar = '*';
			AddField(this.tabInvoices, "Invoice footer", this.tbInvoiceFooter, 12);
			AddField(this.tabInvoices, "SMTP server", this.tbSMTPHostName, 98);
			AddField(this.tabInvoices, "SMTP port", this.tbSMTPPort, 124);
			AddField(this.tabInvoices, "SMTP user name", this.tbSMTPUserName, 150);
			AddField(this.tabInvoices, "SMTP password", this.tbSMTPPassword, 176);
			this.btnOK.Location = new Point(291, 273);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(372, 273);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(454, 305);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditGlobalVariables";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Global Variables";
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			GlobalVariables g = MainForm.Globals;

			g.CompanyName = tbCompanyName.Text;
			g.CompanyAddress = tbCompanyAddress.Text.Replace("\r\n", "\n");
			g.CompanyTelephone = tbCompanyTelephone.Text;
			g.CompanyEmail = tbCompanyEmail.Text;
			g.CompanyRegistrationNumber = tbCompanyRegistrationNumber.Text;

			g.CurrencySymbol = tbCurrencySymbol.Text;
			g.CurrencySymbolHTML = tbCurrencySymbolHTML.Text;
			g.SalesTaxName = tbSalesTaxName.Text;
			g.SalesTaxRegistered = cbSalesTaxRegistered.Checked;
			g.SalesTaxRegistration = tbSalesTaxRegistration.Text;
			g.ShowPricesInclusiveOfSalesTax = cbShowPricesInclusive.Checked;
			CWImageComboBoxItem hire = cbHireSalesTaxRate.SelectedItem as CWImageComboBoxItem;
			// A null selection keeps the existing rate. Otherwise the Tag is cast to
			// SalesTaxRateData, and a null Tag passes the cast and is stored as null.
			if (hire != null) g.HireSalesTaxRate = (SalesTaxRateData)hire.Tag;
			CWImageComboBoxItem retainer = cbRetainerSalesTaxRate.SelectedItem as CWImageComboBoxItem;
			if (retainer != null) g.RetainerSalesTaxRate = (SalesTaxRateData)retainer.Tag;

			// Only the date part is stored, including the year, although the picker shows just day
			// and month. If the global was unassigned the picker was never set, so OK saves the
			// picker's default date.
			g.StartOfFinancialYear = dtStartOfFinancialYear.Value.Date;
			if (cbFirstDayOfWeek.SelectedIndex != -1) g.FirstDayOfWeek = cbFirstDayOfWeek.SelectedIndex;
			g.UsageRequired = cbUsageRequired.Checked;
			g.CheckPostCodes = cbCheckPostCodes.Checked;
			if (cbDefaultPostCodeCountry.SelectedIndex != -1) g.DefaultPostCodeCountry = (CWPostcodeCheckType)cbDefaultPostCodeCountry.SelectedIndex;
			g.EnableMultiUser = cbEnableMultiUser.Checked;

			g.InvoiceFooter = tbInvoiceFooter.Text;
			g.SMTPHostName = tbSMTPHostName.Text;
			// The port box accepts only non-negative numbers (ftNumber), and its text is converted
			// back with CWString.StrToInt.
			g.SMTPPort = CWString.StrToInt(tbSMTPPort.Text);
			g.SMTPUserName = tbSMTPUserName.Text;
			g.SMTPPassword = tbSMTPPassword.Text;

			// Every field is assigned before the single Save. Setting DialogResult lets a
			// ShowDialog caller see OK.
			g.Save();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
