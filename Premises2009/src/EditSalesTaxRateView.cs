/*
 * Shows and edits one sales tax rate inside the shared item editor, adding a percentage box to the
 * details tab that the base view creates. The overrides give the base view the record, its
 * caption, command name, user rights and collection. AddRow builds the box, ShowRow fills it from
 * the record, and leaving the box writes the new rate back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Edits a sales tax rate: name, rate, image and archived flag.
	/// </summary>
	public class EditSalesTaxRateView : EditItemView
	{
		/// <summary>
		/// The record being edited, given to the constructor and returned by Edited.
		/// </summary>
		public SalesTaxRateData SalesTaxRate;

		private Label label2;
		private CWEdit tbRate;

		public EditSalesTaxRateView(SalesTaxRateData SalesTaxRate, CWTabDropTreeDataActionHandler handler) : base(handler)
		{
			this.SalesTaxRate = SalesTaxRate;
		}

		protected override PremisesData Edited { get { return SalesTaxRate; } }
		/// <summary>
		/// Follows the global sales tax name, so a name of "VAT" gives the caption "VAT Rate".
		/// </summary>
		protected override string Kind { get { return string.Format("{0} Rate", MainForm.Globals.SalesTaxName); } }
		protected override string Command { get { return "data.vatrate"; } }
		protected override UserRightsActions Rights { get { return MainForm.DataSystem.User.SalesTaxRateRights; } }
		protected override CWTabDropTreeDataCollection Collection { get { return MainForm.DataSystem.SalesTaxRates; } }

		protected override void EnableControls(bool enabled)
		{
			base.EnableControls(enabled);
			tbRate.Enabled = enabled;
		}

		protected override void ShowRow()
		{
			// Shown to two decimals, so a rate of 17.5 appears as "17.50".
			tbRate.Text = SalesTaxRate.RatePercent.ToString("0.00");
		}

		protected override int AddRow()
		{
			// The rate controls are added to the base view's tabDetails page, so that page must
			// exist before this runs.
			this.label2 = new Label();
			this.tbRate = new CWEdit();
			this.tabDetails.Controls.Add(this.label2);
			this.tabDetails.Controls.Add(this.tbRate);
			this.label2.BackColor = Color.Transparent;
			this.label2.Location = new Point(11, 53);
			this.label2.Name = "label2";
			this.label2.Size = new Size(100, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Rate (%)";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.tbRate.AllowBlank = false;
			this.tbRate.AllowNegative = false;
			this.tbRate.ControlType = CWEditFormatCharType.ftNumber;
			this.tbRate.DecimalPlaces = 2;
			this.tbRate.Location = new Point(117, 55);
			this.tbRate.Name = "tbRate";
			this.tbRate.SelectAllOnFocus = true;
			this.tbRate.Size = new Size(72, 20);
			this.tbRate.TabIndex = 2;
			this.tbRate.Text = "0.00";
			this.tbRate.Leave += new EventHandler(this.tbRate_Leave);
			return 28;
		}

		/// <summary>
		/// Writes the typed rate back to the record when focus leaves the box.
		/// </summary>
		private void tbRate_Leave(object sender, EventArgs e)
		{
			// ShowRow setting the text during a load must not count as an edit.
			if (LoadingData) return;
			double rate = CWString.StrToDouble(tbRate.Text);
			// An unchanged rate causes no write.
			if (rate == SalesTaxRate.RatePercent) return;
			SalesTaxRate.RatePercent = rate;
			// Only a record that already has a database ID saves just this field; a new record
			// keeps the rate in memory.
			if (SalesTaxRate.ID > 0) SalesTaxRate.Save("RatePercent");
		}
	}
}
