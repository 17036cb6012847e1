/*
 * Tab view for editing one user: name, image, administrator and disabled flags, and
 * view/edit/create/delete rights per data area. Most control handlers write the new value into the
 * user object and call user.Save with a key naming the change. Name, image and administrator saves
 * wait until user.ID is above zero. A user with ID 0 is saved through the Create button instead.
 * LoadingData is raised while code fills the controls, so their change handlers skip writing back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for EditUserView.
	/// </summary>
	public class EditUserView : TabView
	{
		/// <summary>
		/// Compared by reference with MainForm.DataSystem.User to detect users editing their own
		/// account.
		/// </summary>
		public UserData user;
		/// <summary>
		/// While true, change handlers return before touching user. Every block that sets it must
		/// clear it afterwards, or later edits are silently ignored.
		/// </summary>
		private bool LoadingData;

		private TabControl tabControl1;
		private TabPage tabDetails;
		private TextBox tbUserName;
		private Label label4;
		private Label lblTitle;
		private Button btnDeleteUser;
		private Button btnClose;
		private Button btnSaveUser;
		private CheckBox cbAdministrator;
		private Button btnNewIcon;
		private Label label3;
		private CWImageComboBox cbIcon;
		private GroupBox gbRights;
		private CheckBox cbCanDelete;
		private CheckBox cbCanCreate;
		private CheckBox cbCanEdit;
		private CheckBox cbCanView;
		private ComboBox cbRightsList;
		private CheckBox cbDisabled;
		private Button btnResetPassword;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Starts from a user object created by the data system. Reload then uses its ID to choose
		/// between Create and Delete.
		/// </summary>
		public EditUserView()
		{
			user=MainForm.DataSystem.CreateUserData();
			InitializeComponent();
			// Item 14 is the last rights entry. Its text is rebuilt from the configured tax name,
			// and because that text later becomes the save key, a name of "VAT" gives the key
			// "VATRateRights". This must follow InitializeComponent, which adds the items.
			cbRightsList.Items[14]=string.Format("{0} Rate Rights",MainForm.Globals.SalesTaxName);
			Initialise();
			Reload();
		}
		public EditUserView(UserData user,CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();
			cbRightsList.Items[14]=string.Format("{0} Rate Rights",MainForm.Globals.SalesTaxName);
			this.user=user;
			// The caller's handler is subscribed before Initialise and Reload run.
			this.ActionRequested+=handler;
			Initialise();
			Reload();
		}

		protected override void SetDataObject(PremisesData data)
		{
		}
		protected override void SetControls()
		{
		}
		protected override void SaveDataObject(string ActionData)
		{
			// Only existing users are saved here; CreateDataObject saves with "Create" whatever
			// the ID.
			if(user.ID>0) user.Save(ActionData);
		}
		protected override void CreateDataObject()
		{
			user.Save("Create");
		}
		protected override void SetControlsToReadOnly()
		{
		}
		protected override void SetControlsToReadWrite()
		{
		}

		public void Initialise()
		{
			LoadingData=true;
			LoadImages();
			LoadingData=false;
			// Set after the guard is cleared so cbRightsList_SelectedIndexChanged runs and fills
			// the rights boxes from BookingRights.
			cbRightsList.SelectedIndex=0;
		}
		private void LoadImages()
		{
			MainForm.DataSystem.Images.LoadIntoCWImageComboBox(this.cbIcon,true,true);
		}

		public void Reload()
		{
			LoadingData=true;
			lblTitle.Text="User: "+user.Name;

            // An ID of 0 means the user has not been created yet, so only Create is usable;
            // otherwise only Delete is.
            if (user.ID==0)
            {
                btnSaveUser.Enabled=true;
                btnDeleteUser.Enabled=false;
            }
            else
            {
                btnSaveUser.Enabled=false;
                btnDeleteUser.Enabled=true;
            }

			btnSaveUser.Visible=MainForm.DataSystem.User.IsAdministrator;
			// Delete is hidden from non-administrators and from anyone viewing their own account.
			btnDeleteUser.Visible=MainForm.DataSystem.User.IsAdministrator && (user!=MainForm.DataSystem.User);
			
			tbUserName.Text=user.Name;
            cbAdministrator.Checked = user.IsAdministrator;
            cbAdministrator.Enabled = !(MainForm.DataSystem.User == user);//do not allow person to unset own admin rights

			cbIcon.SelectedIndex=cbIcon.FindObject(user.IconImage);
			cbDisabled.Checked=user.IsDisabled;
			LoadingData=false;
            // This runs after the guard is cleared. When the user's image is not in the list,
            // selecting the first one fires cbIcon_SelectedIndexChanged, which assigns that image
            // to the user.
            if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
		}
		
        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
        }

        /// <summary>
        /// The rights object for the area chosen in cbRightsList. The four checkbox handlers set
        /// its flags and then save the user.
        /// </summary>
        private UserRightsActions selRights = new UserRightsActions();

        #region Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			this.tabDetails = new TabPage();
			this.btnResetPassword = new Button();
			this.cbDisabled = new CheckBox();
			this.cbRightsList = new ComboBox();
			this.gbRights = new GroupBox();
			this.cbCanDelete = new CheckBox();
			this.cbCanCreate = new CheckBox();
			this.cbCanEdit = new CheckBox();
			this.cbCanView = new CheckBox();
			this.cbAdministrator = new CheckBox();
			this.btnNewIcon = new Button();
			this.label3 = new Label();
			this.cbIcon = new CWImageComboBox();
			this.btnSaveUser = new Button();
			this.btnDeleteUser = new Button();
			this.tbUserName = new TextBox();
			this.label4 = new Label();
			this.lblTitle = new Label();
			this.btnClose = new Button();
			this.tabControl1.SuspendLayout();
			this.tabDetails.SuspendLayout();
			this.gbRights.SuspendLayout();
			base.SuspendLayout();
			this.pnlDrawing.Size = new Size(635, 654);
			this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tabDetails);
			this.tabControl1.Location = new Point(7, 29);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(592, 619);
			this.tabControl1.TabIndex = 19;
			this.tabDetails.Controls.Add(this.btnResetPassword);
			this.tabDetails.Controls.Add(this.cbDisabled);
			this.tabDetails.Controls.Add(this.cbRightsList);
			this.tabDetails.Controls.Add(this.gbRights);
			this.tabDetails.Controls.Add(this.cbAdministrator);
			this.tabDetails.Controls.Add(this.btnNewIcon);
			this.tabDetails.Controls.Add(this.label3);
			this.tabDetails.Controls.Add(this.cbIcon);
			this.tabDetails.Controls.Add(this.btnSaveUser);
			this.tabDetails.Controls.Add(this.btnDeleteUser);
			this.tabDetails.Controls.Add(this.tbUserName);
			this.tabDetails.Controls.Add(this.label4);
			this.tabDetails.Location = new Point(4, 22);
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.Padding = new Padding(3);
			this.tabDetails.Size = new Size(584, 593);
			this.tabDetails.TabIndex = 0;
			this.tabDetails.Text = "Details";
			this.tabDetails.UseVisualStyleBackColor = true;
			this.btnResetPassword.Location = new Point(117, 217);
			this.btnResetPassword.Name = "btnResetPassword";
			this.btnResetPassword.Size = new Size(122, 23);
			this.btnResetPassword.TabIndex = 36;
			this.btnResetPassword.Text = "Reset Password";
			this.btnResetPassword.UseVisualStyleBackColor = true;
			this.btnResetPassword.Click += new EventHandler(this.btnResetPassword_Click);
			this.cbDisabled.AutoSize = true;
			this.cbDisabled.Location = new Point(117, 194);
			this.cbDisabled.Name = "cbDisabled";
			this.cbDisabled.Size = new Size(118, 17);
			this.cbDisabled.TabIndex = 11;
			this.cbDisabled.Text = "Account is disabled";
			this.cbDisabled.UseVisualStyleBackColor = true;
			this.cbDisabled.CheckedChanged += new EventHandler(this.cbDisabled_CheckedChanged);
			this.cbRightsList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRightsList.FormattingEnabled = true;
			this.cbRightsList.Items.AddRange(new object[] {
				"Booking Rights", "Closure Type Rights", "Closure Rights", "Customer Group Rights", "Customer Rights", "Hireable Item Group Rights", "Hireable Item Rights", "Image Rights", "Invoice Rights", "Location Group Rights", 
				"Location Rights", "Payment Rights", "Report Rights", "Usage Rights", "Sales Tax Rate Rights"
			 });
			this.cbRightsList.Location = new Point(118, 110);
			this.cbRightsList.Name = "cbRightsList";
			this.cbRightsList.Size = new Size(259, 21);
			this.cbRightsList.TabIndex = 5;
			this.cbRightsList.SelectedIndexChanged += new EventHandler(this.cbRightsList_SelectedIndexChanged);
			this.gbRights.Controls.Add(this.cbCanDelete);
			this.gbRights.Controls.Add(this.cbCanCreate);
			this.gbRights.Controls.Add(this.cbCanEdit);
			this.gbRights.Controls.Add(this.cbCanView);
			this.gbRights.Location = new Point(117, 137);
			this.gbRights.Name = "gbRights";
			this.gbRights.Size = new Size(260, 39);
			this.gbRights.TabIndex = 6;
			this.gbRights.TabStop = false;
			this.gbRights.Text = "Booking Rights";
			this.cbCanDelete.AutoSize = true;
			this.cbCanDelete.Location = new Point(193, 16);
			this.cbCanDelete.Name = "cbCanDelete";
			this.cbCanDelete.Size = new Size(57, 17);
			this.cbCanDelete.TabIndex = 10;
			this.cbCanDelete.Text = "Delete";
			this.cbCanDelete.UseVisualStyleBackColor = true;
			this.cbCanDelete.CheckedChanged += new EventHandler(this.cbCanDelete_CheckedChanged);
			this.cbCanCreate.AutoSize = true;
			this.cbCanCreate.Location = new Point(130, 16);
			this.cbCanCreate.Name = "cbCanCreate";
			this.cbCanCreate.Size = new Size(57, 17);
			this.cbCanCreate.TabIndex = 9;
			this.cbCanCreate.Text = "Create";
			this.cbCanCreate.UseVisualStyleBackColor = true;
			this.cbCanCreate.CheckedChanged += new EventHandler(this.cbCanCreate_CheckedChanged);
			this.cbCanEdit.AutoSize = true;
			this.cbCanEdit.Location = new Point(78, 16);
			this.cbCanEdit.Name = "cbCanEdit";
			this.cbCanEdit.Size = new Size(44, 17);
			this.cbCanEdit.TabIndex = 8;
			this.cbCanEdit.Text = "Edit";
			this.cbCanEdit.UseVisualStyleBackColor = true;
			this.cbCanEdit.CheckedChanged += new EventHandler(this.cbCanEdit_CheckedChanged);
			this.cbCanView.AutoSize = true;
			this.cbCanView.Location = new Point(16, 16);
			this.cbCanView.Name = "cbCanView";
			this.cbCanView.Size = new Size(49, 17);
			this.cbCanView.TabIndex = 7;
			this.cbCanView.Text = "View";
			this.cbCanView.UseVisualStyleBackColor = true;
			this.cbCanView.CheckedChanged += new EventHandler(this.cbCanView_CheckedChanged);
			this.cbAdministrator.AutoSize = true;
			this.cbAdministrator.Location = new Point(117, 83);
			this.cbAdministrator.Name = "cbAdministrator";
			this.cbAdministrator.Size = new Size(86, 17);
			this.cbAdministrator.TabIndex = 4;
			this.cbAdministrator.Text = "Administrator";
			this.cbAdministrator.UseVisualStyleBackColor = true;
			this.cbAdministrator.CheckedChanged += new EventHandler(this.cbAdministrator_CheckedChanged);
			this.btnNewIcon.Location = new Point(452, 54);
			this.btnNewIcon.Name = "btnNewIcon";
			this.btnNewIcon.Size = new Size(131, 23);
			this.btnNewIcon.TabIndex = 3;
			this.btnNewIcon.Text = "Edit Images ...";
			this.btnNewIcon.UseVisualStyleBackColor = true;
			this.btnNewIcon.Click += new EventHandler(this.btnNewIcon_Click);
			this.label3.BackColor = Color.Transparent;
			this.label3.Location = new Point(11, 51);
			this.label3.Name = "label3";
			this.label3.Size = new Size(100, 23);
			this.label3.TabIndex = 35;
			this.label3.Text = "Image";
			this.label3.TextAlign = ContentAlignment.MiddleRight;
			this.cbIcon.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbIcon.FormattingEnabled = true;
			this.cbIcon.ItemHeight = 20;
			this.cbIcon.Location = new Point(117, 51);
			this.cbIcon.Name = "cbIcon";
			this.cbIcon.NonSelectableForeColor = Color.Gray;
			this.cbIcon.Size = new Size(329, 26);
			this.cbIcon.TabIndex = 2;
			this.cbIcon.SelectedIndexChanged += new EventHandler(this.cbIcon_SelectedIndexChanged);
			this.btnSaveUser.Location = new Point(117, 255);
			this.btnSaveUser.Name = "btnSaveUser";
			this.btnSaveUser.Size = new Size(122, 23);
			this.btnSaveUser.TabIndex = 12;
			this.btnSaveUser.Text = "Create User";
			this.btnSaveUser.UseVisualStyleBackColor = true;
			this.btnSaveUser.Click += new EventHandler(this.btnSaveUser_Click);
			this.btnDeleteUser.Location = new Point(452, 255);
			this.btnDeleteUser.Name = "btnDeleteUser";
			this.btnDeleteUser.Size = new Size(131, 23);
			this.btnDeleteUser.TabIndex = 13;
			this.btnDeleteUser.Text = "Delete User";
			this.btnDeleteUser.UseVisualStyleBackColor = true;
			this.btnDeleteUser.Click += new EventHandler(this.btnDelete_Click);
			this.tbUserName.Location = new Point(117, 25);
			this.tbUserName.MaxLength = 50;
			this.tbUserName.Name = "tbUserName";
			this.tbUserName.Size = new Size(187, 20);
			this.tbUserName.TabIndex = 1;
			this.tbUserName.TextChanged += new EventHandler(this.tbUserName_TextChanged);
			this.tbUserName.Leave += new EventHandler(this.tbUserName_Leave);
			this.label4.BackColor = Color.Transparent;
			this.label4.Location = new Point(11, 22);
			this.label4.Name = "label4";
			this.label4.Size = new Size(100, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "User Name";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(3, 6);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(592, 20);
			this.lblTitle.TabIndex = 18;
			this.lblTitle.Text = "User: xxxx";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnClose.Location = new Point(576, 1);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(23, 23);
			this.btnClose.TabIndex = 20;
			this.btnClose.Text = "X";
			this.btnClose.TextAlign = ContentAlignment.MiddleRight;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.lblTitle);
			base.Name = "EditUserView";
			base.Size = new Size(602, 654);
			base.Controls.SetChildIndex(this.pnlDrawing, 0);
			base.Controls.SetChildIndex(this.lblTitle, 0);
			base.Controls.SetChildIndex(this.tabControl1, 0);
			base.Controls.SetChildIndex(this.btnClose, 0);
			this.tabControl1.ResumeLayout(false);
			this.tabDetails.ResumeLayout(false);
			this.tabDetails.PerformLayout();
			this.gbRights.ResumeLayout(false);
			this.gbRights.PerformLayout();
			base.ResumeLayout(false);
		}
		#endregion
		#endregion

		private void btnDelete_Click(object sender, EventArgs e)
		{
            RequestAction(user,"data.user.delete");
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			RequestAction(user,"window.close");
		}

		/// <summary>
		/// Matches only this view's user, by reference.
		/// </summary>
		public override bool CanKillSpecific(object Data)
		{
			return Data==user;
		}

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // The image list is reloaded under the guard, so re-selecting the user's image does
            // not trigger a save.
            if (Item is ImageData)
            {
                LoadingData = true;
                LoadImages();
                cbIcon.SelectedIndex = cbIcon.FindObject(user.IconImage);
                LoadingData = false;
            }

            // A change to this user, or any deleted LocationClosureData, reloads the view and
            // renames the tab. Returning true reports that the action was handled here.
            if (Item == user || (Item is LocationClosureData && Action == CWTabDropTreeDataActionType.Delete))
            {
                Reload();
                SubTitle = user.Name;
                return true;
            }
            return false;
        }

		#region Event Handlers

		private void btnSaveUser_Click(object sender, EventArgs e)
		{
			// The new user is added and the list re-sorted before the "Create" save. The buttons
			// then switch to the same state Reload gives an existing user.
			MainForm.DataSystem.Users.Add(user);
			MainForm.DataSystem.Users.Sort();
			user.Save("Create");
			btnDeleteUser.Enabled=true;
			btnSaveUser.Enabled=false;
		}

		private void tbUserName_Leave(object sender, EventArgs e)
		{
			if(LoadingData) return;
			if(tbUserName.Text!=user.Name)
			{
				// The name is checked only when focus leaves the box; typing alone changes
				// nothing.
				UserData ud=MainForm.DataSystem.Users.Find(tbUserName.Text,false);
				if(ud!=null && ud!=user)
				{
					RequestAction(this,"window.show");
					// Pending messages are processed before the modal warning appears. The user's
					// name stays unchanged and focus returns to the box.
					Application.DoEvents();
					MessageBox.Show("There is already a user with this name","Duplicate user name",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					tbUserName.Focus();
				}
				else
				{
					user.Name=tbUserName.Text;
                    // An uncreated user keeps the new name in memory until Create saves it.
                    if (user.ID > 0) user.Save("Name");
				}
			}
		}

		private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			// No selection, or an item that is not a CWImageComboBoxItem, leaves the user's image
			// as it was.
			if(cbIcon.SelectedIndex==-1) return;
			CWImageComboBoxItem cbi=cbIcon.Items[cbIcon.SelectedIndex] as CWImageComboBoxItem;
			if(cbi==null) return;
			user.SetImage(cbi.Tag as ImageData);
            if (user.ID > 0) user.Save("Image");
		}

		private void cbAdministrator_CheckedChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			user.IsAdministrator=cbAdministrator.Checked;
            if (user.ID > 0) user.Save("IsAdministrator");
		}

		private void cbRightsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(user==null) return;
			// Indexes follow the order of the items added in InitializeComponent, from 0 "Booking
			// Rights" to 14 for sales tax rates.
			if(cbRightsList.SelectedIndex==0) selRights=user.BookingRights;
			else if(cbRightsList.SelectedIndex==1) selRights=user.ClosureClassRights;
			else if(cbRightsList.SelectedIndex==2) selRights=user.ClosureRights;
			else if(cbRightsList.SelectedIndex==3) selRights=user.CustomerClassRights;
			else if(cbRightsList.SelectedIndex==4) selRights=user.CustomerRights;
			else if(cbRightsList.SelectedIndex==5) selRights=user.HireableItemClassRights;
			else if(cbRightsList.SelectedIndex==6) selRights=user.HireableItemRights;
			else if(cbRightsList.SelectedIndex==7) selRights=user.ImageRights;
			else if(cbRightsList.SelectedIndex==8) selRights=user.InvoiceRights;
			else if(cbRightsList.SelectedIndex==9) selRights=user.LocationClassRights;
			else if(cbRightsList.SelectedIndex==10) selRights=user.LocationRights;
			else if(cbRightsList.SelectedIndex==11) selRights=user.PaymentRights;
			else if(cbRightsList.SelectedIndex==12) selRights=user.ReportRights;
			else if(cbRightsList.SelectedIndex==13) selRights=user.UsageRights;
			else if(cbRightsList.SelectedIndex==14) selRights=user.SalesTaxRateRights;
			// The item text becomes both the group title and the save key.
			this.gbRights.Text=cbRightsList.Items[cbRightsList.SelectedIndex].ToString();
			LoadingData=true;
			cbCanView.Checked=selRights.CanView;
			cbCanEdit.Checked=selRights.CanEdit;
			cbCanCreate.Checked=selRights.CanCreate;
			cbCanDelete.Checked=selRights.CanDelete;
			LoadingData=false;
		}

		private void cbCanView_CheckedChanged(object sender, EventArgs e)
		{
			// Visibility is updated before the guard check so it also follows loaded values.
			// Unchecking View hides the other three boxes but keeps their flags.
			cbCanEdit.Visible=cbCanView.Checked;
			cbCanCreate.Visible=cbCanView.Checked;
			cbCanDelete.Visible=cbCanView.Checked;
			if(LoadingData) return;
			selRights.CanView=cbCanView.Checked;
			// The save key is the group title with spaces removed, e.g. "Booking Rights" gives
			// "BookingRights". Unlike name or image, rights are saved whatever the ID.
			user.Save(gbRights.Text.Replace(" ",""));
		}

		private void cbCanEdit_CheckedChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			selRights.CanEdit=cbCanEdit.Checked;
			user.Save(gbRights.Text.Replace(" ",""));
		}

		private void cbCanCreate_CheckedChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			selRights.CanCreate=cbCanCreate.Checked;
			user.Save(gbRights.Text.Replace(" ",""));
		}

		private void cbCanDelete_CheckedChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			selRights.CanDelete=cbCanDelete.Checked;
			user.Save(gbRights.Text.Replace(" ",""));
		}

		#endregion

		private void cbDisabled_CheckedChanged(object sender, EventArgs e)
		{
			if(LoadingData) return;
			user.IsDisabled=cbDisabled.Checked;
            // Saved at once, even for a user with ID 0.
            user.Save("IsDisabled");
		}

		private void btnNewIcon_Click(object sender, EventArgs e)
		{
			RequestAction(null,"data.image.edit");
		}

		private void tbUserName_TextChanged(object sender, EventArgs e)
		{
		}

		private void btnResetPassword_Click(object sender, EventArgs e)
		{
			// The using block disposes the dialog once it closes.
			using(ChangePasswordDialog cpd=new ChangePasswordDialog(user))
			{
				cpd.ShowDialog();
			}
		}
	}
}
