/*
 * Shows one item in a tab, lets the user rename it, pick its image and archive it, and saves each
 * change as it is made. The constructor builds the controls, asking the kind for its extra row
 * through AddRow, and then fills the image list. Reload copies the item into the controls, and
 * DoPassAction calls it again when the item changes elsewhere. While LoadingData is set, the
 * handlers ignore control events, so values filled in by code are not saved back. An item whose ID
 * is 0 is only edited in memory until Create adds it to the kind's collection and saves it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a named item with an image and an archived flag: the layout and logic the kinds share
	/// (EditUsageView, EditSalesTaxRateView, and through EditGroupView the customer and location groups).
	/// A kind gives the item edited, its words, its command family, its rights and its collection, and may
	/// lay out a row of its own between the name and the image.
	/// </summary>
	public abstract class EditItemView : TabView
	{
		/// <summary>
		/// Set while code fills the controls; every change handler returns at once while it is
		/// true.
		/// </summary>
		protected bool LoadingData;

		private Button btnClose;
		private TabControl tabControl1;
		protected TabPage tabDetails;
		private Label lblTitle;
		protected Label label4;
		private TextBox tbName;
		private Label label1;
		private CWImageComboBox cbIcon;
		private Button btnNewIcon;
		private CheckBox cbArchived;
		private Button btnCreate;
		private Button btnDelete;
		private System.ComponentModel.IContainer components = null;

		protected EditItemView(CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			// Kind is read inside the base constructor, before the kind's own constructor body
			// runs, so it must not depend on fields that constructor sets.
			label4.Text = Kind + " Name";
			btnCreate.Text = "Create " + Kind;
			btnDelete.Text = "Delete " + Kind;
			lblTitle.Text = Kind + ": xxxx";
			this.ActionRequested += handler;
			Initialise();
		}

		/// <summary>The item edited: the kind's public field, which MainForm sets when it reuses the tab.</summary>
		protected abstract PremisesData Edited { get; }
		/// <summary>The kind's words, as "Usage" in the title "Usage: name" and the button "Create Usage".</summary>
		protected abstract string Kind { get; }
		/// <summary>The kind's command family, as "data.usage" in "data.usage.delete".</summary>
		protected abstract string Command { get; }
		protected abstract UserRightsActions Rights { get; }
		protected abstract CWTabDropTreeDataCollection Collection { get; }
		/// <summary>The action data a change of image is saved with.</summary>
		protected virtual string ImageField { get { return "Image"; } }

		/// <summary>Lays out the kind's own row below the name; returns the height it takes.</summary>
		protected virtual int AddRow() { return 0; }
		/// <summary>Called as Reload begins to show the item, before the controls are filled.</summary>
		protected virtual void CheckItem() { }
		/// <summary>Shows the item's value in the kind's row, while the data loads.</summary>
		protected virtual void ShowRow() { }
		/// <summary>Called once the data has loaded, before an image is chosen for an item that has none listed.</summary>
		protected virtual void RowShown() { }

		protected virtual void EnableControls(bool enabled)
		{
			tbName.Enabled = enabled;
			cbIcon.Enabled = enabled;
			btnNewIcon.Enabled = enabled;
			cbArchived.Enabled = enabled;
		}
		protected override void SetControlsToReadOnly()
		{
			EnableControls(false);
		}
		protected override void SetControlsToReadWrite()
		{
			EnableControls(true);
		}

		public virtual void Initialise()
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
			lblTitle.Text = Kind + ": " + Edited.Name;

			// An ID of 0 marks an item not yet saved, so only Create is offered; a saved item
			// offers only Delete.
			btnCreate.Enabled = Edited.ID == 0;
			btnDelete.Enabled = Edited.ID != 0;
			SetReadOnly(false);
			CheckItem();

			btnCreate.Visible = Rights.CanCreate;
			btnDelete.Visible = Rights.CanDelete;
			btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;

			tbName.Text = Edited.Name;
			ShowRow();
			cbIcon.SelectedIndex = cbIcon.FindObject(Edited.IconImage);
			cbArchived.Checked = Edited.Archived;
			// Cleared before the fallback below, so choosing the first image fires
			// cbIcon_SelectedIndexChanged. For a saved item with an image not in the list, the
			// first image is then set and saved under ImageField.
			LoadingData = false;

			RowShown();
			if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
		}

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
		{
		}

		/// <summary>
		/// Compares references: only a request for this exact item instance closes the tab.
		/// </summary>
		public override bool CanKillSpecific(object Data)
		{
			return Data == Edited;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item is ImageData)
			{
				// Another tab changed the images, so the list is rebuilt and the item's image
				// chosen again without saving.
				LoadingData = true;
				LoadImages();
				cbIcon.SelectedIndex = cbIcon.FindObject(Edited.IconImage);
				LoadingData = false;
				if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
			}
			if (Item == Edited)
			{
				Reload();
				SubTitle = Edited.Name;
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
			int row = AddRow();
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
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.tbName.Location = new Point(117, 25);
			this.tbName.MaxLength = 50;
			this.tbName.Name = "tbName";
			this.tbName.Size = new Size(329, 20);
			this.tbName.TabIndex = 1;
			this.tbName.Leave += new EventHandler(this.tbName_Leave);
			this.label1.BackColor = Color.Transparent;
			this.label1.Location = new Point(11, 57 + row);
			this.label1.Name = "label1";
			this.label1.Size = new Size(100, 23);
			this.label1.TabIndex = 27;
			this.label1.Text = "Image";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.cbIcon.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbIcon.FormattingEnabled = true;
			this.cbIcon.ItemHeight = 20;
			this.cbIcon.Location = new Point(117, 57 + row);
			this.cbIcon.Name = "cbIcon";
			this.cbIcon.NonSelectableForeColor = Color.Gray;
			this.cbIcon.Size = new Size(329, 26);
			this.cbIcon.TabIndex = 3;
			this.cbIcon.SelectedIndexChanged += new EventHandler(this.cbIcon_SelectedIndexChanged);
			this.btnNewIcon.Location = new Point(452, 60 + row);
			this.btnNewIcon.Name = "btnNewIcon";
			this.btnNewIcon.Size = new Size(130, 23);
			this.btnNewIcon.TabIndex = 4;
			this.btnNewIcon.Text = "Edit Images ...";
			this.btnNewIcon.UseVisualStyleBackColor = true;
			this.btnNewIcon.Click += new EventHandler(this.btnNewIcon_Click);
			this.cbArchived.AutoSize = true;
			this.cbArchived.Location = new Point(117, 92 + row);
			this.cbArchived.Name = "cbArchived";
			this.cbArchived.Size = new Size(68, 17);
			this.cbArchived.TabIndex = 5;
			this.cbArchived.Text = "Archived";
			this.cbArchived.UseVisualStyleBackColor = true;
			this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
			this.btnCreate.Location = new Point(117, 119 + row);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new Size(174, 23);
			this.btnCreate.TabIndex = 6;
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
			this.btnDelete.Location = new Point(406, 119 + row);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(176, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(596, 20);
			this.lblTitle.TabIndex = 25;
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = GetType().Name;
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
			RequestAction(Edited, "window.close");
		}

		private void btnNewIcon_Click(object sender, EventArgs e)
		{
			RequestAction(null, "data.image.new");
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			RequestAction(Edited, Command + ".delete");
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			((IList)Collection).Add(Edited);
			Collection.Sort();
			Edited.Save("Create");
			btnCreate.Enabled = false;
			btnDelete.Enabled = true;
		}

		private void tbName_Leave(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (tbName.Text == Edited.Name) return;
			Edited.Name = tbName.Text;
			lblTitle.Text = Kind + ": " + Edited.Name;
			// A new item keeps the name in memory only; it is stored when Create saves the whole
			// item.
			if (Edited.ID > 0) Edited.Save("Name");
		}

		private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (cbIcon.SelectedIndex == -1) return;
			CWImageComboBoxItem i = cbIcon.Items[cbIcon.SelectedIndex] as CWImageComboBoxItem;
			if (i == null) return;
			Edited.SetImage(i.Tag as ImageData);
			if (Edited.ID > 0) Edited.Save(ImageField);
		}

		private void cbArchived_CheckedChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			// A saved item changes through an archive or activate request rather than directly.
			if (Edited.ID > 0)
				RequestAction(Edited, cbArchived.Checked ? Command + ".archive" : Command + ".activate");
			else
				Edited.Archived = cbArchived.Checked;
			// Sets the box back to the item's actual state, so it reverts if the request did not
			// change the flag. LoadingData stops this from starting another request.
			LoadingData = true;
			cbArchived.Checked = Edited.Archived;
			LoadingData = false;
		}
	}
}
