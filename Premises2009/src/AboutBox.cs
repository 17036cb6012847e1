/*
 * An About dialog that fills its title and labels from MainForm's program name and version; OK is
 * both the accept and the cancel button, so Enter and Escape both close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
	/// <summary>
	/// Shows the program's name and version.
	/// </summary>
	public class AboutBox : System.Windows.Forms.Form
	{
		private Label lblProductName;
		private Label lblVersion;
		private Button btnOK;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Must run after InitializeComponent so these texts replace the designer's placeholder
		/// texts.
		/// </summary>
		public AboutBox()
		{
			InitializeComponent();
			Text = "About " + MainForm.PROGRAM_NAME;
			lblProductName.Text = MainForm.PROGRAM_NAME;
			lblVersion.Text = "Version " + MainForm.PROGRAM_VERSION.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblProductName = new Label();
			this.lblVersion = new Label();
			this.btnOK = new Button();
			this.SuspendLayout();
			this.lblProductName.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblProductName.Location = new Point(12, 12);
			this.lblProductName.Name = "lblProductName";
			this.lblProductName.Size = new Size(260, 24);
			this.lblProductName.TabIndex = 0;
			this.lblProductName.Text = "Product Name";
			this.lblVersion.Location = new Point(12, 40);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size(260, 20);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(197, 70);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(284, 105);
			this.Controls.Add(this.lblProductName);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
