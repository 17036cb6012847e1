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
	public class EditSalesTaxRateView : TabView
	{
		public SalesTaxRateData SalesTaxRate;
		private bool LoadingData;

		private Button btnClose;
		private TabControl tabControl1;
		private TabPage tabDetails;
		private Label lblTitle;
		private Label label4;
		private TextBox tbName;
		private Label label2;
		private CWEdit tbRate;
		private Label label1;
		private CWImageComboBox cbIcon;
		private Button btnNewIcon;
		private CheckBox cbArchived;
		private Button btnCreate;
		private Button btnDelete;
		private System.ComponentModel.IContainer components = null;

		public EditSalesTaxRateView(SalesTaxRateData SalesTaxRate, CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			this.SalesTaxRate = SalesTaxRate;
			this.ActionRequested += handler;
			label4.Text = string.Format("{0} Rate Name", MainForm.Globals.SalesTaxName);
			btnCreate.Text = string.Format("Create {0} Rate", MainForm.Globals.SalesTaxName);
			btnDelete.Text = string.Format("Delete {0} Rate", MainForm.Globals.SalesTaxName);
			Initialise();
		}

		protected override void SetControlsToReadOnly()
		{
			tbName.Enabled = false;
			tbRate.Enabled = false;
			cbIcon.Enabled = false;
			btnNewIcon.Enabled = false;
			cbArchived.Enabled = false;
		}
		protected override void SetControlsToReadWrite()
		{
			tbName.Enabled = true;
			tbRate.Enabled = true;
			cbIcon.Enabled = true;
			btnNewIcon.Enabled = true;
			cbArchived.Enabled = true;
		}

		public void Initialise()
		{
			LoadingData = true;
			LoadImages();
			LoadingData = false;
		}
		private void LoadImages()
		{
			MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
		}

		public void Reload()
		{
			LoadingData = true;
			lblTitle.Text = string.Format("{0} Rate: {1}", MainForm.Globals.SalesTaxName, SalesTaxRate.Name);

			btnCreate.Enabled = SalesTaxRate.ID == 0;
			btnDelete.Enabled = SalesTaxRate.ID != 0;
			SetReadOnly(false);

			btnCreate.Visible = MainForm.DataSystem.User.SalesTaxRateRights.CanCreate;
			btnDelete.Visible = MainForm.DataSystem.User.SalesTaxRateRights.CanDelete;
			btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;

			tbName.Text = SalesTaxRate.Name;
			tbRate.Text = SalesTaxRate.RatePercent.ToString("0.00");
			cbIcon.SelectedIndex = cbIcon.FindObject(SalesTaxRate.IconImage);
			cbArchived.Checked = SalesTaxRate.Archived;
			LoadingData = false;

			if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
		}

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
		{
		}

		public override bool CanKillSpecific(object Data)
		{
			return Data == SalesTaxRate;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item is ImageData)
			{
				LoadingData = true;
				LoadImages();
				cbIcon.SelectedIndex = cbIcon.FindObject(SalesTaxRate.IconImage);
				LoadingData = false;
				if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
			}
			if (Item == SalesTaxRate)
			{
				Reload();
				SubTitle = SalesTaxRate.Name;
				return true;
			}
			return false;
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnClose = new Button();
			this.tabControl1 = new TabControl();
			this.tabDetails = new TabPage();
			this.lblTitle = new Label();
			this.label4 = new Label();
			this.tbName = new TextBox();
			this.label2 = new Label();
			this.tbRate = new CWEdit();
			this.label1 = new Label();
			this.cbIcon = new CWImageComboBox();
			this.btnNewIcon = new Button();
			this.cbArchived = new CheckBox();
			this.btnCreate = new Button();
			this.btnDelete = new Button();
			this.tabControl1.SuspendLayout();
			this.tabDetails.SuspendLayout();
			base.SuspendLayout();
			this.pnlDrawing.Size = new Size(606, 442);
			this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnClose.Location = new Point(580, 2);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(23, 23);
			this.btnClose.TabIndex = 27;
			this.btnClose.Text = "X";
			this.btnClose.TextAlign = ContentAlignment.MiddleRight;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tabDetails);
			this.tabControl1.Location = new Point(7, 30);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(596, 410);
			this.tabControl1.TabIndex = 26;
			this.tabDetails.Controls.Add(this.label4);
			this.tabDetails.Controls.Add(this.tbName);
			this.tabDetails.Controls.Add(this.label2);
			this.tabDetails.Controls.Add(this.tbRate);
			this.tabDetails.Controls.Add(this.label1);
			this.tabDetails.Controls.Add(this.cbIcon);
			this.tabDetails.Controls.Add(this.btnNewIcon);
			this.tabDetails.Controls.Add(this.cbArchived);
			this.tabDetails.Controls.Add(this.btnCreate);
			this.tabDetails.Controls.Add(this.btnDelete);
			this.tabDetails.Location = new Point(4, 22);
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.Padding = new Padding(3);
			this.tabDetails.Size = new Size(588, 384);
			this.tabDetails.TabIndex = 0;
			this.tabDetails.Text = "Details";
			this.tabDetails.UseVisualStyleBackColor = true;
			this.label4.BackColor = Color.Transparent;
			this.label4.Location = new Point(11, 22);
			this.label4.Name = "label4";
			this.label4.Size = new Size(100, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "Rate Name";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.tbName.Location = new Point(117, 25);
			this.tbName.MaxLength = 50;
			this.tbName.Name = "tbName";
			this.tbName.Size = new Size(329, 20);
			this.tbName.TabIndex = 1;
			this.tbName.Leave += new EventHandler(this.tbName_Leave);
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
			this.label1.BackColor = Color.Transparent;
			this.label1.Location = new Point(11, 85);
			this.label1.Name = "label1";
			this.label1.Size = new Size(100, 23);
			this.label1.TabIndex = 27;
			this.label1.Text = "Image";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.cbIcon.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbIcon.FormattingEnabled = true;
			this.cbIcon.ItemHeight = 20;
			this.cbIcon.Location = new Point(117, 85);
			this.cbIcon.Name = "cbIcon";
			this.cbIcon.NonSelectableForeColor = Color.Gray;
			this.cbIcon.Size = new Size(329, 26);
			this.cbIcon.TabIndex = 3;
			this.cbIcon.SelectedIndexChanged += new EventHandler(this.cbIcon_SelectedIndexChanged);
			this.btnNewIcon.Location = new Point(452, 88);
			this.btnNewIcon.Name = "btnNewIcon";
			this.btnNewIcon.Size = new Size(130, 23);
			this.btnNewIcon.TabIndex = 4;
			this.btnNewIcon.Text = "Edit Images ...";
			this.btnNewIcon.UseVisualStyleBackColor = true;
			this.btnNewIcon.Click += new EventHandler(this.btnNewIcon_Click);
			this.cbArchived.AutoSize = true;
			this.cbArchived.Location = new Point(117, 120);
			this.cbArchived.Name = "cbArchived";
			this.cbArchived.Size = new Size(68, 17);
			this.cbArchived.TabIndex = 5;
			this.cbArchived.Text = "Archived";
			this.cbArchived.UseVisualStyleBackColor = true;
			this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
			this.btnCreate.Location = new Point(117, 147);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new Size(174, 23);
			this.btnCreate.TabIndex = 6;
			this.btnCreate.Text = "Create Rate";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
			this.btnDelete.Location = new Point(406, 147);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(176, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "Delete Rate";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(596, 20);
			this.lblTitle.TabIndex = 25;
			this.lblTitle.Text = "Rate: xxxx";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = "EditSalesTaxRateView";
			base.Size = new Size(606, 442);
			base.Controls.SetChildIndex(this.pnlDrawing, 0);
			base.Controls.SetChildIndex(this.lblTitle, 0);
			base.Controls.SetChildIndex(this.tabControl1, 0);
			base.Controls.SetChildIndex(this.btnClose, 0);
			this.tabControl1.ResumeLayout(false);
			this.tabDetails.ResumeLayout(false);
			this.tabDetails.PerformLayout();
			base.ResumeLayout(false);
		}
		#endregion

		private void btnClose_Click(object sender, EventArgs e)
		{
			RequestAction(SalesTaxRate, "window.close");
		}

		private void btnNewIcon_Click(object sender, EventArgs e)
		{
			RequestAction(null, "data.image.new");
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			RequestAction(SalesTaxRate, "data.vatrate.delete");
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			MainForm.DataSystem.SalesTaxRates.Add(SalesTaxRate);
			MainForm.DataSystem.SalesTaxRates.Sort();
			SalesTaxRate.Save("Create");
			btnCreate.Enabled = false;
			btnDelete.Enabled = true;
		}

		private void tbName_Leave(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (tbName.Text == SalesTaxRate.Name) return;
			SalesTaxRate.Name = tbName.Text;
			lblTitle.Text = string.Format("{0} Rate: {1}", MainForm.Globals.SalesTaxName, SalesTaxRate.Name);
			if (SalesTaxRate.ID > 0) SalesTaxRate.Save("Name");
		}

		private void tbRate_Leave(object sender, EventArgs e)
		{
			if (LoadingData) return;
			double rate = CWString.StrToDouble(tbRate.Text);
			if (rate == SalesTaxRate.RatePercent) return;
			SalesTaxRate.RatePercent = rate;
			if (SalesTaxRate.ID > 0) SalesTaxRate.Save("RatePercent");
		}

		private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (cbIcon.SelectedIndex == -1) return;
			CWImageComboBoxItem i = cbIcon.Items[cbIcon.SelectedIndex] as CWImageComboBoxItem;
			if (i == null) return;
			SalesTaxRate.SetImage(i.Tag as ImageData);
			if (SalesTaxRate.ID > 0) SalesTaxRate.Save("Image");
		}

		private void cbArchived_CheckedChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (SalesTaxRate.ID > 0)
				RequestAction(SalesTaxRate, cbArchived.Checked ? "data.vatrate.archive" : "data.vatrate.activate");
			else
				SalesTaxRate.Archived = cbArchived.Checked;
			LoadingData = true;
			cbArchived.Checked = SalesTaxRate.Archived;
			LoadingData = false;
		}
	}
}
