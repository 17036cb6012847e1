/*
 * Collects and checks a new password before handing it to UserData.SetPassword. The constructor
 * decides once whether the current password is required and hides that field when it isn't. The OK
 * handler checks the current password, then the confirmation, and only after both pass does it
 * save and close with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
	/// <summary>
	/// Sets a user's password. A user changing their own password must give the current one; an
	/// administrator resetting another user's password is not asked for it.
	/// </summary>
	public class ChangePasswordDialog : System.Windows.Forms.Form
	{
		private UserData user;
		/// <summary>
		/// Set in the constructor: true only for MainForm.DataSystem.User itself when it already
		/// has a password.
		/// </summary>
		private bool askOldPassword;

		private Label lblUser;
		private Label lblOldPassword;
		private TextBox tbOldPassword;
		private Label lblNewPassword;
		private TextBox tbNewPassword;
		private Label lblConfirmPassword;
		private TextBox tbConfirmPassword;
		private Button btnOK;
		private Button btnCancel;
		private System.ComponentModel.IContainer components = null;

		public ChangePasswordDialog(UserData user)
		{
			InitializeComponent();
			this.user = user;
			lblUser.Text = "User: " + user.Name;
			// A user without a password has no current password to give.
			askOldPassword = user == MainForm.DataSystem.User && user.PassHash != "";
			lblOldPassword.Visible = askOldPassword;
			tbOldPassword.Visible = askOldPassword;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblUser = new Label();
			this.lblOldPassword = new Label();
			this.tbOldPassword = new TextBox();
			this.lblNewPassword = new Label();
			this.tbNewPassword = new TextBox();
			this.lblConfirmPassword = new Label();
			this.tbConfirmPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblUser.Location = new Point(12, 9);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new Size(290, 20);
			this.lblUser.TabIndex = 0;
			this.lblUser.Text = "User:";
			this.lblOldPassword.Location = new Point(12, 35);
			this.lblOldPassword.Name = "lblOldPassword";
			this.lblOldPassword.Size = new Size(120, 20);
			this.lblOldPassword.TabIndex = 1;
			this.lblOldPassword.Text = "Current password";
			this.lblOldPassword.TextAlign = ContentAlignment.MiddleRight;
			this.tbOldPassword.Location = new Point(138, 35);
			this.tbOldPassword.Name = "tbOldPassword";
			this.tbOldPassword.PasswordChar = '*';
			this.tbOldPassword.Size = new Size(164, 20);
			this.tbOldPassword.TabIndex = 2;
			this.lblNewPassword.Location = new Point(12, 61);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new Size(120, 20);
			this.lblNewPassword.TabIndex = 3;
			this.lblNewPassword.Text = "New password";
			this.lblNewPassword.TextAlign = ContentAlignment.MiddleRight;
			this.tbNewPassword.Location = new Point(138, 61);
			this.tbNewPassword.Name = "tbNewPassword";
			this.tbNewPassword.PasswordChar = '*';
			this.tbNewPassword.Size = new Size(164, 20);
			this.tbNewPassword.TabIndex = 4;
			this.lblConfirmPassword.Location = new Point(12, 87);
			this.lblConfirmPassword.Name = "lblConfirmPassword";
			this.lblConfirmPassword.Size = new Size(120, 20);
			this.lblConfirmPassword.TabIndex = 5;
			this.lblConfirmPassword.Text = "Confirm new password";
			this.lblConfirmPassword.TextAlign = ContentAlignment.MiddleRight;
			this.tbConfirmPassword.Location = new Point(138, 87);
			this.tbConfirmPassword.Name = "tbConfirmPassword";
			this.tbConfirmPassword.PasswordChar = '*';
			this.tbConfirmPassword.Size = new Size(164, 20);
			this.tbConfirmPassword.TabIndex = 6;
			this.btnOK.Location = new Point(146, 120);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(227, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(314, 155);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.lblOldPassword);
			this.Controls.Add(this.tbOldPassword);
			this.Controls.Add(this.lblNewPassword);
			this.Controls.Add(this.tbNewPassword);
			this.Controls.Add(this.lblConfirmPassword);
			this.Controls.Add(this.tbConfirmPassword);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePasswordDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Change Password";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// btnOK has no DialogResult of its own, so the dialog stays open after a failed check. The
		/// field in error is cleared and focused so the user can retry.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (askOldPassword && !user.PasswordMatches(tbOldPassword.Text))
			{
				MessageBox.Show("The current password is incorrect.", "Change Password", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tbOldPassword.Text = "";
				tbOldPassword.Focus();
				return;
			}
			if (tbNewPassword.Text != tbConfirmPassword.Text)
			{
				MessageBox.Show("The new password and its confirmation do not match.", "Change Password", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tbConfirmPassword.Text = "";
				tbConfirmPassword.Focus();
				return;
			}
			user.SetPassword(tbNewPassword.Text);
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
