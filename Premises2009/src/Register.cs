/*
 * Collects a registration code from the user and sends it, with the Machine and Serial fields, to
 * a web service whose reply can replace the code. Machine and Serial are read only when the button
 * is clicked, so they must be set before then. RegistrationCode holds the result once the dialog
 * closes with OK.
 */
namespace Premises2009
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Net;

	public class Register : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbRegister;
		private System.Windows.Forms.Button btnRegister;
		private System.ComponentModel.Container components = null;

		public string RegistrationCode="";
		public string Machine="";
		public string Serial="";

        private System.Net.WebClient webClient1;

		public Register()
		{
			InitializeComponent();
            string Install="";
            Install = Application.StartupPath;
            Install = Install.ToLower();
            Install = Install.Replace( "\\bin", "" );
            Install = Install.Replace( "\\debug", "" );
            Install = Install.Replace( "\\release", "" );
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Register));
            this.label1 = new System.Windows.Forms.Label();
            this.tbRegister = new System.Windows.Forms.TextBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.webClient1 = new System.Net.WebClient();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(352, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter the registration code given to you on purchase:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbRegister
            // 
            this.tbRegister.Font = new System.Drawing.Font("Arial Narrow", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRegister.Location = new System.Drawing.Point(40, 32);
            this.tbRegister.Name = "tbRegister";
            this.tbRegister.Size = new System.Drawing.Size(272, 25);
            this.tbRegister.TabIndex = 4;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(128, 64);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(104, 32);
            this.btnRegister.TabIndex = 5;
            this.btnRegister.Text = "Register";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // webClient1
            // 
            this.webClient1.BaseAddress = "";
            this.webClient1.CachePolicy = null;
            this.webClient1.Credentials = null;
            this.webClient1.Encoding = ((System.Text.Encoding)(resources.GetObject("webClient1.Encoding")));
            this.webClient1.Headers = ((System.Net.WebHeaderCollection)(resources.GetObject("webClient1.Headers")));
            this.webClient1.QueryString = ((System.Collections.Specialized.NameValueCollection)(resources.GetObject("webClient1.QueryString")));
            this.webClient1.UseDefaultCredentials = false;
            // 
            // Register
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
            this.BackgroundImage = global::Premises2009.Properties.Resources.shortback;
            this.ClientSize = new System.Drawing.Size(370, 103);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.tbRegister);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial Narrow", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register Premises 2009";
            this.Load += new System.EventHandler(this.Register_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			// Dashes are removed and letters upper-cased, so "ab-12-cd" becomes "AB12CD" before it
			// is sent.
			RegistrationCode=tbRegister.Text.Replace("-","").ToUpper();
            string Cmd;
            byte[] bOut;
            Cmd = "http://www.vendor-site.example/software/conv.asp?PV=11&PC="
                + RegistrationCode + "&MC=" + Machine + "&Ser=" + Serial;
            
            try
            {
                bOut = webClient1.DownloadData(Cmd);
            }
            catch
            {
                // Any download failure gives a one-byte array, which fails the length test below
                // and keeps the typed code.
                bOut = new byte[1];
            }
            // Only a reply of exactly 16 bytes replaces the code, read as ASCII text.
            if (bOut.Length == 16)
            {
                RegistrationCode = System.Text.Encoding.ASCII.GetString(bOut);
            }
            // Set in every case, so the dialog closes with OK even when the service could not be
            // reached.
            DialogResult = DialogResult.OK;
		}

		private void Register_Load(object sender, EventArgs e)
		{
		}
	}
}
