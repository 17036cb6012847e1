/*
 * Shows enabled users as picture buttons with name labels and lets one of them log on. Clicking a
 * user with no password hash closes at once with OK. Otherwise the other entries are removed, and
 * timer1 slides the chosen button to the panel's top-left over 12 ticks before showing the
 * password box. btnLogin_Click checks the password and puts the timer into one-second message
 * mode; timer1_Tick then either records the log-on and closes with OK, or counts the failure and
 * closes with Cancel on the third.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Summary description for LogOnForm.
	/// </summary>
	public class LogOnForm : Form
	{
		/// <summary>
		/// A collection of users to log on.
		/// </summary>
		private UserDataCollection Users = new UserDataCollection();
		/// <summary>
		/// The selected user.
		/// </summary>
		public UserData SelectedUser;
		/// <summary>
		/// The selected control, if any.
		/// </summary>
		Control SelectedControl;
		/// <summary>
		/// Whether a log-in result message is being shown.
		/// </summary>
		bool ShowText;
		/// <summary>
		/// Whether the login attempt was successful.
		/// </summary>
		bool SuccessfulLogin;
		/// <summary>
		/// The starting point of the selected button.
		/// </summary>
		Point fromPoint;
		/// <summary>
		/// The countdown to introduce the password area.
		/// </summary>
		int CountDown;


		private CWScrollPanel pnlScroller;
		private System.Windows.Forms.Panel pnlPassword;
		private System.Windows.Forms.Button btnLogin;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label lblPasswordIncorrect;
		private System.Windows.Forms.Label lblLoadingProfile;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// A default constructor for the LogOnForm class.
		/// </summary>
		public LogOnForm()
		{
			//
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Closes the form, accepting the log-on.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Loads the users into the form.
		/// </summary>
		private void LogOnForm_Load(object sender, System.EventArgs e)
		{
			LoadUsers();
		}

		/// <summary>
		/// Loads the available users into the log-on form.
		/// </summary>
		private void LoadUsers()
		{
			Users = MainForm.DataSystem.Users.GetEnabled();

			// Users are laid out two per row, 64 pixels apart, so the row count rounds up. For
			// example, five users need (5 + 1) / 2 = 3 rows, a 192-pixel page.
			int Rows = (Users.Count + 1) / 2;
			pnlScroller.SetPageSize(-1, Rows * 64);

			// create buttons
			int ColX = 0;
			for (int i = 0; i < Users.Count; i++)
			{
				CWXPLoginButton NewButton = new CWXPLoginButton();
				NewButton.CentralImage = Users[i].IconImage.InternalImage;
				NewButton.ImageDown = Properties.Resources.loginbutton_down;
				NewButton.ImageNormal = Properties.Resources.loginbutton;
				NewButton.ImageOver = Properties.Resources.loginbutton_over;
				NewButton.Location = new Point(ColX, (i / 2) * 64);
				NewButton.Name = "cwxpLoginButton" + i.ToString();
				NewButton.Size = new System.Drawing.Size(48, 48);
				NewButton.TabIndex = i;
				NewButton.Click += new EventHandler(btnUser_Click);
				NewButton.Tag = Users[i];
				pnlScroller.Controls_Add(NewButton);

				// Equally create a label with the obvious caption
				Label NewLabel = new Label();
				NewLabel.AutoSize = false;
				NewLabel.BackColor = Color.Transparent;
				NewLabel.Font = new Font("Arial", 14.25F, ((System.Drawing.FontStyle)(FontStyle.Bold | FontStyle.Italic)), GraphicsUnit.Point, ((System.Byte)(0)));
				NewLabel.Location = new Point(ColX + 54, (i / 2) * 64);
				NewLabel.Name = "label" + i.ToString();
				NewLabel.Size = new Size(242, 48);
				NewLabel.TextAlign = ContentAlignment.MiddleLeft;
				NewLabel.TabIndex = 999;
				NewLabel.Text = Users[i].Name;
				// The user's Tag holds its label, so the click handler can keep that label and the
				// timer can move and resize it along with the button.
				Users[i].Tag = NewLabel;
				pnlScroller.Controls_Add(NewLabel);

				// The column alternates between x = 0 and x = 300, while i / 2 picks the row; each
				// label sits 54 pixels to the right of its 48-pixel button.
				ColX = 300 - ColX;
			}
		}

		/// <summary>
		/// Chooses a given user.
		/// </summary>
		private void btnUser_Click(object sender, EventArgs e)
		{
			SelectedControl = sender as Control;
			if (SelectedControl == null)
				return;
			SelectedUser = SelectedControl.Tag as UserData;
			if (SelectedUser == null)
				return;

			// A user without a password hash is accepted straight away, with no animation.
			if (SelectedUser.PassHash == "")
			{
				DialogResult = DialogResult.OK;
				Close();
				return;
			}

			// delete the rest of them
			for (int i = 0; i < pnlScroller.Controls[0].Controls.Count; i++)
				if (pnlScroller.Controls[0].Controls[i] != SelectedControl && pnlScroller.Controls[0].Controls[i] != SelectedUser.Tag as Label)
				{
					// The index is stepped back after each removal so the control that shifts into
					// that slot is still examined; only the chosen button and its label remain.
					pnlScroller.Controls_Remove(pnlScroller.Controls[0].Controls[i]);
					i--;
				}

			// make it bigger
			fromPoint = new Point(SelectedControl.Location.X, SelectedControl.Location.Y);
			// The slide takes 12 steps at 40 ms each, about half a second, starting from the
			// button's original position stored in fromPoint.
			CountDown = 12;

			timer1.Interval = 40;
			timer1.Enabled = true;
		}

		/// <summary>
		/// Close the form, exiting the application.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Advance the window by one step
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// ShowText means a log-in result has just been on screen for one second, so this tick
			// resolves that result instead of animating.
			if (ShowText)
			{
				timer1.Enabled = false;
				ShowText = false;

				if (SuccessfulLogin)
				{
					SelectedUser.LastLogIn = DateTime.Now;
					SelectedUser.IncorrectCount = 0;
					SelectedUser.Save("LogIn");
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					// The failure is counted and saved before the limit check. With a count of 2,
					// this attempt reaches 3 and the form closes with Cancel; only a successful
					// log-on resets the count.
					SelectedUser.IncorrectCount++;
					SelectedUser.Save("IncorrectCount");

					lblPasswordIncorrect.Visible = false;
					pnlPassword.Visible = true;

					if (SelectedUser.IncorrectCount >= 3)
					{
						DialogResult = DialogResult.Cancel;
						Close();
						return;
					}
				}
			}
			else
			{
				CountDown--;
				if (CountDown < 0)
				{
					timer1.Enabled = false;
					if (SelectedUser.PassHash == "")
					{
						lblLoadingProfile.Visible = true;
						timer1.Interval = 1000;
						timer1.Enabled = true;
					}
					else
					{
						pnlPassword.Visible = true;
						tbPassword.Focus();
					}
				}
				else
				{
					// Position and label height shrink linearly with CountDown, and multiplying
					// before dividing keeps integer precision. For example, from (300, 128) at
					// CountDown 6 the button moves to (150, 64) and the label height becomes 24 +
					// 12 = 36, reaching (0, 0) and 24 at zero.
					int newX = fromPoint.X * CountDown / 12;
					int newY = fromPoint.Y * CountDown / 12;
					int newSize = 24 + 24 * CountDown / 12;
					SelectedControl.Location = new Point(newX, newY);
					Label SelectedLabel = SelectedUser.Tag as Label;
					if (SelectedLabel != null)
					{
						SelectedLabel.Location = new Point(newX + 54, newY);
						SelectedLabel.Size = new Size(SelectedLabel.Size.Width, newSize);
					}
				}
			}
		}

		/// <summary>
		/// Login to a specified account.
		/// </summary>
		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			pnlPassword.Visible = false;
			// A wrong password clears the box and shows the red message; in either case the panel
			// stays hidden until the next tick handles the result.
			if (!SelectedUser.PasswordMatches(tbPassword.Text))
			{
				lblPasswordIncorrect.Visible = true;
				SuccessfulLogin = false;
				tbPassword.Text = "";
			}
			else
			{
				lblLoadingProfile.Visible = true;
				SuccessfulLogin = true;
			}
			ShowText = true;

			// The result stays on screen for 1000 ms before timer1_Tick acts on it.
			timer1.Interval = 1000;
			timer1.Enabled = true;
		}

		/// <summary>
		/// Cancel the log-in attempt and stay back on the Windows log-in screen.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Retry;
			Close();
		}

		/// <summary>
		/// Disposes of resources used by the log-on form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.pnlPassword = new System.Windows.Forms.Panel();
			this.btnLogin = new System.Windows.Forms.Button();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lblPasswordIncorrect = new System.Windows.Forms.Label();
			this.lblLoadingProfile = new System.Windows.Forms.Label();
			this.pnlScroller = new GarleLia.CWScrollPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlPassword.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPassword
			// 
			this.pnlPassword.BackColor = System.Drawing.Color.Transparent;
			this.pnlPassword.Controls.Add(this.btnCancel);
			this.pnlPassword.Controls.Add(this.btnLogin);
			this.pnlPassword.Controls.Add(this.tbPassword);
			this.pnlPassword.Location = new System.Drawing.Point(102, 122);
			this.pnlPassword.Name = "pnlPassword";
			this.pnlPassword.Size = new System.Drawing.Size(247, 27);
			this.pnlPassword.TabIndex = 8;
			this.pnlPassword.Visible = false;
			// 
			// btnLogin
			// 
			this.btnLogin.Location = new System.Drawing.Point(128, 1);
			this.btnLogin.Name = "btnLogin";
			this.btnLogin.Size = new System.Drawing.Size(56, 24);
			this.btnLogin.TabIndex = 5;
			this.btnLogin.Text = "Log In";
			this.btnLogin.UseVisualStyleBackColor = true;
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(3, 3);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.Size = new System.Drawing.Size(125, 20);
			this.tbPassword.TabIndex = 4;
			this.tbPassword.UseSystemPasswordChar = true;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(605, 12);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(23, 23);
			this.btnClose.TabIndex = 28;
			this.btnClose.Text = "X";
			this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 40;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblPasswordIncorrect
			// 
			this.lblPasswordIncorrect.BackColor = System.Drawing.Color.Transparent;
			this.lblPasswordIncorrect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPasswordIncorrect.ForeColor = System.Drawing.Color.Red;
			this.lblPasswordIncorrect.Location = new System.Drawing.Point(102, 122);
			this.lblPasswordIncorrect.Name = "lblPasswordIncorrect";
			this.lblPasswordIncorrect.Size = new System.Drawing.Size(187, 27);
			this.lblPasswordIncorrect.TabIndex = 29;
			this.lblPasswordIncorrect.Text = "Password incorrect.";
			this.lblPasswordIncorrect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPasswordIncorrect.Visible = false;
			// 
			// lblLoadingProfile
			// 
			this.lblLoadingProfile.BackColor = System.Drawing.Color.Transparent;
			this.lblLoadingProfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLoadingProfile.ForeColor = System.Drawing.Color.DarkGreen;
			this.lblLoadingProfile.Location = new System.Drawing.Point(102, 122);
			this.lblLoadingProfile.Name = "lblLoadingProfile";
			this.lblLoadingProfile.Size = new System.Drawing.Size(247, 27);
			this.lblLoadingProfile.TabIndex = 30;
			this.lblLoadingProfile.Text = "Loading user profile...";
			this.lblLoadingProfile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblLoadingProfile.Visible = false;
			// 
			// pnlScroller
			// 
			this.pnlScroller.AutoScroll = true;
			this.pnlScroller.BackColor = System.Drawing.Color.Transparent;
			this.pnlScroller.DoubleBuffered = false;
			this.pnlScroller.Location = new System.Drawing.Point(48, 101);
			this.pnlScroller.Name = "pnlScroller";
			this.pnlScroller.PageHeight = 0;
			this.pnlScroller.PageWidth = 0;
			this.pnlScroller.Size = new System.Drawing.Size(574, 367);
			this.pnlScroller.TabIndex = 5;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(188, 1);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// LogOnForm
			// 
			this.AcceptButton = this.btnLogin;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Premises2009.Properties.Resources.login_background;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.lblLoadingProfile);
			this.Controls.Add(this.lblPasswordIncorrect);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.pnlPassword);
			this.Controls.Add(this.pnlScroller);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "LogOnForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LogOnForm";
			this.Load += new System.EventHandler(this.LogOnForm_Load);
			this.pnlPassword.ResumeLayout(false);
			this.pnlPassword.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
