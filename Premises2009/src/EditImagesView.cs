/*
 * Shows the images in a list and edits the selected one in the Details tab, saving each field when
 * it is left or its tick changes. selImage is the shared selection: LoadImages rebuilds the list
 * and reselects it by reference, ShowImage copies its fields into the controls, and the add,
 * change and delete buttons act on it. LoadingData is set while the code itself fills controls, so
 * their handlers don't write back the values just loaded. Any ImageData passed in through
 * DoPassAction reloads the whole list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Lists the user images and edits the selected one: name, description, picture file and
	/// archived flag. A picture file chosen is copied into the Images folder by ImageData.SetFileName.
	/// </summary>
	public class EditImagesView : TabView
	{
		/// <summary>
		/// The image being edited, or null when the list is empty; it is kept across reloads so the
		/// same image stays selected.
		/// </summary>
		private ImageData selImage;
		private bool LoadingData;

		private Button btnClose;
		private TabControl tabControl1;
		private TabPage tabDetails;
		private Label lblTitle;
		private CWImageListBox lbImages;
		private Label label4;
		private TextBox tbName;
		private Label label2;
		private TextBox tbDescription;
		private CheckBox cbArchived;
		private Panel pnlImage;
		private Button btnChangeFile;
		private Button btnAddImage;
		private Button btnDelete;
		private System.ComponentModel.IContainer components = null;

		public EditImagesView(CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			this.ActionRequested += handler;
			// Add and Delete are shown only when the user's image rights allow creating and
			// deleting.
			btnAddImage.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;
			btnDelete.Visible = MainForm.DataSystem.User.ImageRights.CanDelete;
			LoadImages();
		}

		protected override void SetControls()
		{
			SetReadOnly(false);
		}

		protected override void SetControlsToReadOnly()
		{
			tbName.Enabled = false;
			tbDescription.Enabled = false;
			cbArchived.Enabled = false;
			btnChangeFile.Enabled = false;
		}
		protected override void SetControlsToReadWrite()
		{
			tbName.Enabled = true;
			tbDescription.Enabled = true;
			cbArchived.Enabled = true;
			btnChangeFile.Enabled = true;
		}

		private void LoadImages()
		{
			LoadingData = true;
			MainForm.DataSystem.Images.LoadIntoCWImageListBox(lbImages, false);
			lbImages.SelectedIndex = -1;
			for (int i = 0; i < lbImages.Items.Count; i++)
			{
				CWImageComboBoxItem item = lbImages.Items[i] as CWImageComboBoxItem;
				if (item != null && item.Tag == selImage) lbImages.SelectedIndex = i;
			}
			// If selImage was not found in the new list, or was null, the first image is selected
			// instead.
			if (lbImages.SelectedIndex == -1 && lbImages.Items.Count > 0) lbImages.SelectedIndex = 0;
			CWImageComboBoxItem selected = lbImages.SelectedItem as CWImageComboBoxItem;
			// selImage is re-read from the list, so it becomes null when the list is empty.
			selImage = selected == null ? null : selected.Tag as ImageData;
			LoadingData = false;
			ShowImage();
		}

		private void ShowImage()
		{
			LoadingData = true;
			tbName.Text = selImage == null ? "" : selImage.Name;
			tbDescription.Text = selImage == null ? "" : selImage.ImageDesc;
			cbArchived.Checked = selImage != null && selImage.Archived;
			// With nothing selected, the whole Details tab and the Delete button are disabled.
			btnDelete.Enabled = selImage != null;
			tabDetails.Enabled = selImage != null;
			pnlImage.Invalidate();
			LoadingData = false;
		}

		private string ChoosePictureFile()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Choose a picture";
			dlg.Filter = "Pictures (*.bmp;*.gif;*.ico;*.jpg;*.jpeg;*.png)|*.bmp;*.gif;*.ico;*.jpg;*.jpeg;*.png|All files (*.*)|*.*";
			// Returns null when the dialog is cancelled, and both callers then do nothing.
			if (dlg.ShowDialog() != DialogResult.OK) return null;
			return dlg.FileName;
		}

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
		{
		}

		public override bool CanKillSpecific(object Data)
		{
			// Only a null Data matches this view.
			return Data == null;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item is ImageData)
			{
				// Any ImageData reloads the whole list rather than one entry; every other item
				// returns false.
				LoadImages();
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
			this.lbImages = new CWImageListBox();
			this.label4 = new Label();
			this.tbName = new TextBox();
			this.label2 = new Label();
			this.tbDescription = new TextBox();
			this.cbArchived = new CheckBox();
			this.pnlImage = new Panel();
			this.btnChangeFile = new Button();
			this.btnAddImage = new Button();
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
			this.lbImages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lbImages.IntegralHeight = false;
			this.lbImages.Location = new Point(7, 30);
			this.lbImages.Name = "lbImages";
			this.lbImages.Size = new Size(200, 375);
			this.lbImages.TabIndex = 1;
			this.lbImages.SelectedIndexChanged += new EventHandler(this.lbImages_SelectedIndexChanged);
			this.btnAddImage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnAddImage.Location = new Point(7, 411);
			this.btnAddImage.Name = "btnAddImage";
			this.btnAddImage.Size = new Size(98, 23);
			this.btnAddImage.TabIndex = 2;
			this.btnAddImage.Text = "Add Image...";
			this.btnAddImage.UseVisualStyleBackColor = true;
			this.btnAddImage.Click += new EventHandler(this.btnAddImage_Click);
			this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnDelete.Location = new Point(109, 411);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(98, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "Delete Image";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tabDetails);
			this.tabControl1.Location = new Point(213, 30);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(390, 410);
			this.tabControl1.TabIndex = 4;
			this.tabDetails.Controls.Add(this.label4);
			this.tabDetails.Controls.Add(this.tbName);
			this.tabDetails.Controls.Add(this.label2);
			this.tabDetails.Controls.Add(this.tbDescription);
			this.tabDetails.Controls.Add(this.cbArchived);
			this.tabDetails.Controls.Add(this.pnlImage);
			this.tabDetails.Controls.Add(this.btnChangeFile);
			this.tabDetails.Location = new Point(4, 22);
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.Padding = new Padding(3);
			this.tabDetails.Size = new Size(382, 384);
			this.tabDetails.TabIndex = 0;
			this.tabDetails.Text = "Details";
			this.tabDetails.UseVisualStyleBackColor = true;
			this.label4.BackColor = Color.Transparent;
			this.label4.Location = new Point(6, 22);
			this.label4.Name = "label4";
			this.label4.Size = new Size(80, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "Name";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.tbName.Location = new Point(92, 25);
			this.tbName.MaxLength = 50;
			this.tbName.Name = "tbName";
			this.tbName.Size = new Size(280, 20);
			this.tbName.TabIndex = 1;
			this.tbName.Leave += new EventHandler(this.tbName_Leave);
			this.label2.BackColor = Color.Transparent;
			this.label2.Location = new Point(6, 52);
			this.label2.Name = "label2";
			this.label2.Size = new Size(80, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Description";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.tbDescription.Location = new Point(92, 55);
			this.tbDescription.MaxLength = 255;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Size = new Size(280, 20);
			this.tbDescription.TabIndex = 2;
			this.tbDescription.Leave += new EventHandler(this.tbDescription_Leave);
			this.cbArchived.AutoSize = true;
			this.cbArchived.Location = new Point(92, 84);
			this.cbArchived.Name = "cbArchived";
			this.cbArchived.Size = new Size(68, 17);
			this.cbArchived.TabIndex = 3;
			this.cbArchived.Text = "Archived";
			this.cbArchived.UseVisualStyleBackColor = true;
			this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
			this.pnlImage.BorderStyle = BorderStyle.FixedSingle;
			this.pnlImage.Location = new Point(92, 110);
			this.pnlImage.Name = "pnlImage";
			this.pnlImage.Size = new Size(130, 130);
			this.pnlImage.TabIndex = 17;
			this.pnlImage.Paint += new PaintEventHandler(this.pnlImage_Paint);
			this.btnChangeFile.Location = new Point(228, 110);
			this.btnChangeFile.Name = "btnChangeFile";
			this.btnChangeFile.Size = new Size(144, 23);
			this.btnChangeFile.TabIndex = 4;
			this.btnChangeFile.Text = "Change Picture...";
			this.btnChangeFile.UseVisualStyleBackColor = true;
			this.btnChangeFile.Click += new EventHandler(this.btnChangeFile_Click);
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(596, 20);
			this.lblTitle.TabIndex = 25;
			this.lblTitle.Text = "Images";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.lbImages);
			base.Controls.Add(this.btnAddImage);
			base.Controls.Add(this.btnDelete);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = "EditImagesView";
			base.Size = new Size(606, 442);
			base.Controls.SetChildIndex(this.pnlDrawing, 0);
			base.Controls.SetChildIndex(this.lblTitle, 0);
			base.Controls.SetChildIndex(this.tabControl1, 0);
			base.Controls.SetChildIndex(this.btnDelete, 0);
			base.Controls.SetChildIndex(this.btnAddImage, 0);
			base.Controls.SetChildIndex(this.lbImages, 0);
			base.Controls.SetChildIndex(this.btnClose, 0);
			this.tabControl1.ResumeLayout(false);
			this.tabDetails.ResumeLayout(false);
			this.tabDetails.PerformLayout();
			base.ResumeLayout(false);
		}
		#endregion

		private void btnClose_Click(object sender, EventArgs e)
		{
			RequestAction(this, "window.close");
		}

		private void lbImages_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (LoadingData) return;
			CWImageComboBoxItem item = lbImages.SelectedItem as CWImageComboBoxItem;
			selImage = item == null ? null : item.Tag as ImageData;
			ShowImage();
		}

		private void pnlImage_Paint(object sender, PaintEventArgs e)
		{
			if (selImage != null) selImage.Draw(e.Graphics, pnlImage.ClientRectangle);
		}

		private void btnAddImage_Click(object sender, EventArgs e)
		{
			string file = ChoosePictureFile();
			if (file == null) return;
			ImageData image = MainForm.DataSystem.CreateImageData();
			image.Name = Path.GetFileNameWithoutExtension(file);
			// Index ends one greater than every existing Index, because each existing Index at
			// least the current value bumps it past that one. For example, existing 3 then 1 with
			// a start of 0 give 4, and 1 is then below 4 and leaves it.
			for (int i = 0; i < MainForm.DataSystem.Images.Count; i++)
				if (MainForm.DataSystem.Images[i].Index >= image.Index) image.Index = MainForm.DataSystem.Images[i].Index + 1;
			MainForm.DataSystem.Images.Add(image);
			// selImage is set first so that the next LoadImages selects the new image.
			selImage = image;
			image.SetFileName(file);
		}

		private void btnChangeFile_Click(object sender, EventArgs e)
		{
			if (selImage == null) return;
			string file = ChoosePictureFile();
			if (file == null) return;
			selImage.SetFileName(file);
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (selImage == null) return;
			RequestAction(selImage, "data.image.delete");
		}

		private void tbName_Leave(object sender, EventArgs e)
		{
			if (LoadingData || selImage == null) return;
			// Nothing is saved when the text still equals the stored name, so tabbing through an
			// unchanged field writes nothing.
			if (tbName.Text == selImage.Name) return;
			selImage.Name = tbName.Text;
			selImage.Save("Name");
		}

		private void tbDescription_Leave(object sender, EventArgs e)
		{
			if (LoadingData || selImage == null) return;
			if (tbDescription.Text == selImage.ImageDesc) return;
			selImage.ImageDesc = tbDescription.Text;
			selImage.Save("ImageDesc");
		}

		private void cbArchived_CheckedChanged(object sender, EventArgs e)
		{
			if (LoadingData || selImage == null) return;
			selImage.Archived = cbArchived.Checked;
			// Unlike the text boxes, this saves on every change of the tick; ShowImage's own
			// changes are filtered out by LoadingData.
			selImage.Save("Archived");
		}
	}
}
