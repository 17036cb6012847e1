using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a location group: name, parent group, image and archived flag.
	/// </summary>
	public class EditLocationClassView : TabView
	{
		public LocationClassData locationClass;
		private bool LoadingData;

		private Button btnClose;
		private TabControl tabControl1;
		private TabPage tabDetails;
		private Label lblTitle;
		private Label label4;
		private TextBox tbName;
		private Label label2;
		private CWImageComboBox cbClass;
		private Label label1;
		private CWImageComboBox cbIcon;
		private Button btnNewIcon;
		private CheckBox cbArchived;
		private Button btnCreate;
		private Button btnDelete;
		private System.ComponentModel.IContainer components = null;

		public EditLocationClassView(LocationClassData locationClass, CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			this.locationClass = locationClass;
			this.ActionRequested += handler;
			Initialise();
		}

		protected override void SetControlsToReadOnly()
		{
			tbName.Enabled = false;
			cbClass.Enabled = false;
			cbIcon.Enabled = false;
			btnNewIcon.Enabled = false;
			cbArchived.Enabled = false;
		}
		protected override void SetControlsToReadWrite()
		{
			tbName.Enabled = true;
			cbClass.Enabled = true;
			cbIcon.Enabled = true;
			btnNewIcon.Enabled = true;
			cbArchived.Enabled = true;
		}

		public void Initialise()
		{
			LoadingData = true;
			LoadImages();
			LoadClasses();
			LoadingData = false;
		}
		private void LoadImages()
		{
			MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
		}
		private void LoadClasses()
		{
			MainForm.DataSystem.LocationClasses.LoadIntoCWImageComboBox(cbClass, false, false, true);
			cbClass.Items.Insert(0, new CWImageComboBoxItem("ALL LOCATIONS", MainForm.SystemImages.Images[14], null));
		}

		public void Reload()
		{
			LoadingData = true;
			lblTitle.Text = "Location Group: " + locationClass.Name;

			btnCreate.Enabled = locationClass.ID == 0;
			btnDelete.Enabled = locationClass.ID != 0;
			SetReadOnly(false);
			if (locationClass.ID != 0 && locationClass.Parent != null && locationClass.Parent.Archived && !ReadOnly)
			{
				EditingChildOfArchivedItemDialog d = new EditingChildOfArchivedItemDialog();
				switch (d.ShowDialog("location group", locationClass.Name))
				{
					case DialogResult.Cancel:
						cbClass.Items.Clear();
						cbClass.Items.Add(new CWImageComboBoxItem(locationClass.Parent.Name, locationClass.Parent.IconImage.InternalImage, locationClass.Parent));
						SetReadOnly(true);
						break;
					case DialogResult.Yes:
						RequestAction(locationClass.Parent, "data.locationclass.activate");
						LoadClasses();
						break;
				}
			}

			btnCreate.Visible = MainForm.DataSystem.User.LocationClassRights.CanCreate;
			btnDelete.Visible = MainForm.DataSystem.User.LocationClassRights.CanDelete;
			btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;

			tbName.Text = locationClass.Name;
			cbClass.SelectedIndex = cbClass.FindObject(locationClass.Parent);
			cbIcon.SelectedIndex = cbIcon.FindObject(locationClass.IconImage);
			cbArchived.Checked = locationClass.Archived;
			LoadingData = false;

			if (cbClass.SelectedIndex == -1 && cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
			if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
		}

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
		{
		}

		public override bool CanKillSpecific(object Data)
		{
			return Data == locationClass;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item is LocationClassData)
			{
				LoadingData = true;
				LoadClasses();
				cbClass.SelectedIndex = cbClass.FindObject(locationClass.Parent);
				LoadingData = false;
				if (cbClass.SelectedIndex == -1)
				{
					if (cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
					RequestAction(this, "window.show");
					Application.DoEvents();
					MessageBox.Show("The group this location group belonged to has been deleted. The location group has been re-assigned automatically.", "Location group deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			if (Item is ImageData)
			{
				LoadingData = true;
				LoadImages();
				cbIcon.SelectedIndex = cbIcon.FindObject(locationClass.IconImage);
				LoadingData = false;
				if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
			}
			if (Item == locationClass)
			{
				Reload();
				SubTitle = locationClass.Name;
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
			this.cbClass = new CWImageComboBox();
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
			this.tabDetails.Controls.Add(this.cbClass);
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
			this.label4.Text = "Group Name";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.tbName.Location = new Point(117, 25);
			this.tbName.MaxLength = 50;
			this.tbName.Name = "tbName";
			this.tbName.Size = new Size(329, 20);
			this.tbName.TabIndex = 1;
			this.tbName.Leave += new EventHandler(this.tbName_Leave);
			this.label2.BackColor = Color.Transparent;
			this.label2.Location = new Point(11, 55);
			this.label2.Name = "label2";
			this.label2.Size = new Size(100, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Sub-group of";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.cbClass.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbClass.FormattingEnabled = true;
			this.cbClass.ItemHeight = 20;
			this.cbClass.Location = new Point(117, 57);
			this.cbClass.Name = "cbClass";
			this.cbClass.NonSelectableForeColor = Color.Gray;
			this.cbClass.Size = new Size(329, 26);
			this.cbClass.TabIndex = 2;
			this.cbClass.SelectedIndexChanged += new EventHandler(this.cbClass_SelectedIndexChanged);
			this.label1.BackColor = Color.Transparent;
			this.label1.Location = new Point(11, 89);
			this.label1.Name = "label1";
			this.label1.Size = new Size(100, 23);
			this.label1.TabIndex = 27;
			this.label1.Text = "Image";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.cbIcon.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbIcon.FormattingEnabled = true;
			this.cbIcon.ItemHeight = 20;
			this.cbIcon.Location = new Point(117, 89);
			this.cbIcon.Name = "cbIcon";
			this.cbIcon.NonSelectableForeColor = Color.Gray;
			this.cbIcon.Size = new Size(329, 26);
			this.cbIcon.TabIndex = 3;
			this.cbIcon.SelectedIndexChanged += new EventHandler(this.cbIcon_SelectedIndexChanged);
			this.btnNewIcon.Location = new Point(452, 92);
			this.btnNewIcon.Name = "btnNewIcon";
			this.btnNewIcon.Size = new Size(130, 23);
			this.btnNewIcon.TabIndex = 4;
			this.btnNewIcon.Text = "Edit Images ...";
			this.btnNewIcon.UseVisualStyleBackColor = true;
			this.btnNewIcon.Click += new EventHandler(this.btnNewIcon_Click);
			this.cbArchived.AutoSize = true;
			this.cbArchived.Location = new Point(117, 124);
			this.cbArchived.Name = "cbArchived";
			this.cbArchived.Size = new Size(68, 17);
			this.cbArchived.TabIndex = 5;
			this.cbArchived.Text = "Archived";
			this.cbArchived.UseVisualStyleBackColor = true;
			this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
			this.btnCreate.Location = new Point(117, 151);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new Size(174, 23);
			this.btnCreate.TabIndex = 6;
			this.btnCreate.Text = "Create Location Group";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
			this.btnDelete.Location = new Point(406, 151);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(176, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "Delete Location Group";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(596, 20);
			this.lblTitle.TabIndex = 25;
			this.lblTitle.Text = "Location Group: xxxx";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = "EditLocationClassView";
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
			RequestAction(locationClass, "window.close");
		}

		private void btnNewIcon_Click(object sender, EventArgs e)
		{
			RequestAction(null, "data.image.new");
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			RequestAction(locationClass, "data.locationclass.delete");
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			MainForm.DataSystem.LocationClasses.Add(locationClass);
			MainForm.DataSystem.LocationClasses.Sort();
			locationClass.Save("Create");
			btnCreate.Enabled = false;
			btnDelete.Enabled = true;
		}

		private void tbName_Leave(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (tbName.Text == locationClass.Name) return;
			locationClass.Name = tbName.Text;
			lblTitle.Text = "Location Group: " + locationClass.Name;
			if (locationClass.ID > 0) locationClass.Save("Name");
		}

		private void cbClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (cbClass.SelectedIndex == -1) return;
			CWImageComboBoxItem i = cbClass.Items[cbClass.SelectedIndex] as CWImageComboBoxItem;
			if (i == null) return;
			locationClass.SetParent(i.Tag as LocationClassData);
			if (locationClass.ID > 0) locationClass.Save("Parent.Name");
		}

		private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (cbIcon.SelectedIndex == -1) return;
			CWImageComboBoxItem i = cbIcon.Items[cbIcon.SelectedIndex] as CWImageComboBoxItem;
			if (i == null) return;
			locationClass.SetImage(i.Tag as ImageData);
			if (locationClass.ID > 0) locationClass.Save("Image.Name");
		}

		private void cbArchived_CheckedChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (locationClass.ID > 0)
				RequestAction(locationClass, cbArchived.Checked ? "data.locationclass.archive" : "data.locationclass.activate");
			else
				locationClass.Archived = cbArchived.Checked;
			LoadingData = true;
			cbArchived.Checked = locationClass.Archived;
			LoadingData = false;
		}
	}
}
