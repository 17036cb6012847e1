/*
 * A tab view that edits one LocationClosureClassData object in place. The constructor builds the
 * controls, stores the object, hooks the supplied handler to ActionRequested and fills the type
 * and colour lists through Initialise. Reload copies the object's fields into the controls; within
 * this class it runs from DoPassAction whenever an action concerns this same object. Each change
 * handler writes its edit straight onto the object. The object is saved under a field label only
 * once its ID is above zero; before that, Create adds it to the shared list, sorts that list and
 * saves it. LoadingData is raised while code fills controls, so the handlers ignore those changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a closure group: name, closure type, colour and archived flag.
	/// </summary>
	public class EditClosureClassView : TabView
	{
		public LocationClosureClassData closureClass;
		/// <summary>
		/// True while controls are filled in code, so every change handler returns at once instead
		/// of writing back to closureClass or saving.
		/// </summary>
		private bool LoadingData;

		private Button btnClose;
		private TabControl tabControl1;
		private TabPage tabDetails;
		private Label lblTitle;
		private Label label4;
		private TextBox tbName;
		private Label label2;
		private ComboBox cbType;
		private Label label1;
		private ComboBox cbColor;
		private Panel pnlColor;
		private CheckBox cbArchived;
		private Button btnCreate;
		private Button btnDelete;
		private System.ComponentModel.IContainer components = null;

		public EditClosureClassView(LocationClosureClassData closureClass, CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			this.closureClass = closureClass;
			this.ActionRequested += handler;
			Initialise();
		}

		/// <summary>
		/// Only the four editable fields are toggled; the create and delete buttons are set by
		/// Reload instead.
		/// </summary>
		protected override void SetControlsToReadOnly()
		{
			tbName.Enabled = false;
			cbType.Enabled = false;
			cbColor.Enabled = false;
			cbArchived.Enabled = false;
		}
		protected override void SetControlsToReadWrite()
		{
			tbName.Enabled = true;
			cbType.Enabled = true;
			cbColor.Enabled = true;
			cbArchived.Enabled = true;
		}

		public void Initialise()
		{
			LoadingData = true;
			// Items are added in enum value order, so a combo index is cast straight to
			// LocationClosureType and back; this holds only while the enum's values run
			// consecutively from zero.
			foreach (LocationClosureType t in Enum.GetValues(typeof(LocationClosureType)))
				cbType.Items.Add(LocationClosureTypeString.ToString(t));
			// Only named colours that are not system colours and are fully opaque (alpha 255) are
			// listed, so a stored ColorName outside this set finds no item in Reload and the combo
			// is left with no selection (IndexOf gives -1).
			foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
			{
				Color c = Color.FromKnownColor(k);
				if (!c.IsSystemColor && c.A == 255) cbColor.Items.Add(c.Name);
			}
			LoadingData = false;
		}

		public void Reload()
		{
			LoadingData = true;
			lblTitle.Text = "Closure Group: " + closureClass.Name;

			// An ID of zero marks a group not yet saved: then only Create is enabled, and once it
			// has an ID only Delete is.
			btnCreate.Enabled = closureClass.ID == 0;
			btnDelete.Enabled = closureClass.ID != 0;
			SetReadOnly(false);
			// Visibility comes from the user's rights and is set apart from Enabled, so a button
			// can be enabled yet hidden.
			btnCreate.Visible = MainForm.DataSystem.User.ClosureClassRights.CanCreate;
			btnDelete.Visible = MainForm.DataSystem.User.ClosureClassRights.CanDelete;

			tbName.Text = closureClass.Name;
			cbType.SelectedIndex = (int)closureClass.ClassType;
			cbColor.SelectedIndex = cbColor.Items.IndexOf(closureClass.ColorName);
			pnlColor.BackColor = closureClass.ClosureColor;
			cbArchived.Checked = closureClass.Archived;
			LoadingData = false;
		}

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
		{
		}

		public override bool CanKillSpecific(object Data)
		{
			// A reference comparison, so this returns true only for this exact object.
			return Data == closureClass;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			// Actions for any other item are left unhandled and return false.
			if (Item == closureClass)
			{
				Reload();
				SubTitle = closureClass.Name;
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
			this.cbType = new ComboBox();
			this.label1 = new Label();
			this.cbColor = new ComboBox();
			this.pnlColor = new Panel();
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
			this.tabDetails.Controls.Add(this.cbType);
			this.tabDetails.Controls.Add(this.label1);
			this.tabDetails.Controls.Add(this.cbColor);
			this.tabDetails.Controls.Add(this.pnlColor);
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
			this.label2.Location = new Point(11, 53);
			this.label2.Name = "label2";
			this.label2.Size = new Size(100, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Closure Type";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbType.FormattingEnabled = true;
			this.cbType.Location = new Point(117, 55);
			this.cbType.Name = "cbType";
			this.cbType.Size = new Size(329, 21);
			this.cbType.TabIndex = 2;
			this.cbType.SelectedIndexChanged += new EventHandler(this.cbType_SelectedIndexChanged);
			this.label1.BackColor = Color.Transparent;
			this.label1.Location = new Point(11, 83);
			this.label1.Name = "label1";
			this.label1.Size = new Size(100, 23);
			this.label1.TabIndex = 27;
			this.label1.Text = "Colour";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.cbColor.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbColor.FormattingEnabled = true;
			this.cbColor.Location = new Point(117, 85);
			this.cbColor.Name = "cbColor";
			this.cbColor.Size = new Size(300, 21);
			this.cbColor.TabIndex = 3;
			this.cbColor.SelectedIndexChanged += new EventHandler(this.cbColor_SelectedIndexChanged);
			this.pnlColor.BorderStyle = BorderStyle.FixedSingle;
			this.pnlColor.Location = new Point(425, 85);
			this.pnlColor.Name = "pnlColor";
			this.pnlColor.Size = new Size(21, 21);
			this.pnlColor.TabIndex = 28;
			this.cbArchived.AutoSize = true;
			this.cbArchived.Location = new Point(117, 116);
			this.cbArchived.Name = "cbArchived";
			this.cbArchived.Size = new Size(68, 17);
			this.cbArchived.TabIndex = 4;
			this.cbArchived.Text = "Archived";
			this.cbArchived.UseVisualStyleBackColor = true;
			this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
			this.btnCreate.Location = new Point(117, 143);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new Size(174, 23);
			this.btnCreate.TabIndex = 5;
			this.btnCreate.Text = "Create Closure Group";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
			this.btnDelete.Location = new Point(406, 143);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(176, 23);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.Text = "Delete Closure Group";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(596, 20);
			this.lblTitle.TabIndex = 25;
			this.lblTitle.Text = "Closure Group: xxxx";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = "EditClosureClassView";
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
			RequestAction(closureClass, "window.close");
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			RequestAction(closureClass, "data.closureclass.delete");
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			// The new group joins the shared list and the list is re-sorted before the first save.
			// Reload is not called here, so the button states are swapped by hand.
			MainForm.DataSystem.LocationClosureClasses.Add(closureClass);
			MainForm.DataSystem.LocationClosureClasses.Sort();
			closureClass.Save("Create");
			btnCreate.Enabled = false;
			btnDelete.Enabled = true;
		}

		private void tbName_Leave(object sender, EventArgs e)
		{
			if (LoadingData) return;
			// Unchanged text returns early, so merely leaving the box does not cause a save.
			if (tbName.Text == closureClass.Name) return;
			closureClass.Name = tbName.Text;
			lblTitle.Text = "Closure Group: " + closureClass.Name;
			// An unsaved group (ID 0) keeps the new name in memory until Create saves it.
			if (closureClass.ID > 0) closureClass.Save("Name");
		}

		private void cbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			// -1 means no selection, and casting it would give a value outside the listed types.
			if (cbType.SelectedIndex == -1) return;
			closureClass.ClassType = (LocationClosureType)cbType.SelectedIndex;
			if (closureClass.ID > 0) closureClass.Save("Type");
		}

		private void cbColor_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			if (cbColor.SelectedIndex == -1) return;
			closureClass.SetColor((string)cbColor.SelectedItem);
			pnlColor.BackColor = closureClass.ClosureColor;
			if (closureClass.ID > 0) closureClass.Save("Color");
		}

		private void cbArchived_CheckedChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			// A saved group is archived or activated through the action handler rather than the
			// setter. Afterwards the box is reset from closureClass.Archived, so if the handler
			// leaves the flag alone the tick reverts; LoadingData stops that reset from
			// re-entering this handler.
			if (closureClass.ID > 0)
				RequestAction(closureClass, cbArchived.Checked ? "data.closureclass.archive" : "data.closureclass.activate");
			else
				closureClass.Archived = cbArchived.Checked;
			LoadingData = true;
			cbArchived.Checked = closureClass.Archived;
			LoadingData = false;
		}
	}
}
