/*
 * Checks for a newer program version and can download and run an update. Load only enables the
 * timer, so the check starts on the first tick after the form has loaded. The tick stops the
 * timer, downloads a version string and compares it with PROGRAM_VERSION. Any difference marks an
 * update as available and turns the button into Update. The button either downloads and launches
 * the update file, closing with Abort, or just closes with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Premises2009
{
    public class UpdateDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblUpdate;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Timer timer1;
        private System.Net.WebClient webClient1;
        private System.ComponentModel.IContainer components;

        public UpdateDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Replaces any background set by the designer code with the shortback resource.
            this.BackgroundImage = Properties.Resources.shortback;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
            this.lblUpdate = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.webClient1 = new System.Net.WebClient();
            this.SuspendLayout();
            // 
            // lblUpdate
            // 
            this.lblUpdate.BackColor = System.Drawing.Color.Transparent;
            this.lblUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUpdate.Location = new System.Drawing.Point(8, 8);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(272, 64);
            this.lblUpdate.TabIndex = 0;
            this.lblUpdate.Text = "Checking for updates...";
            this.lblUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Location = new System.Drawing.Point(88, 80);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(112, 32);
            this.btnUpdate.TabIndex = 1;
            this.btnUpdate.Text = "Close";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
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
            // Update
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(282, 122);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.lblUpdate);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Update";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update Premises 2009";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Update_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set only by the version check and cleared if the download fails; it decides what the
        /// button does.
        /// </summary>
        private bool UpdateAvailable = false;

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            if (UpdateAvailable) {
                
                // The update file is written under the Program Files folder, and the download
                // fails if that folder is not writable.
                string FileName = string.Format("{0}\\Contoso\\Premises 2009\\update.exe", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                try {
                    webClient1.DownloadFile("http://www.contoso.example/Files/p2009.upd", FileName);
                } catch (Exception) {
                    // After a failed download the dialog returns to its plain Close state, so a
                    // second click closes with OK instead of retrying.
                    lblUpdate.Text = "Unable to download update file.\n\nPlease try again later.";
                    UpdateAvailable = false;
                    btnUpdate.Text = "Close";
                    return;
                }

                System.Diagnostics.Process.Start(FileName);
                
                // Abort tells the caller that an update was launched, as distinct from the OK of a
                // plain close.
                DialogResult = DialogResult.Abort;
                Close();
            }
            else {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void Update_Load(object sender, System.EventArgs e)
        {
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped first so the check runs only once.
            timer1.Enabled = false;
            try {
                byte[] b = webClient1.DownloadData("http://www.contoso.example/Software/getversion.asp?PV=11");
                string strVersion = System.Text.Encoding.ASCII.GetString(b);

                // This is an exact text comparison, so any difference counts as an update,
                // including an older server version or extra characters in the response.
                if (strVersion != MainForm.PROGRAM_VERSION.ToString()) {
                    UpdateAvailable = true;
                    btnUpdate.Text = "Update";
                    lblUpdate.Text = "Your current version is " + MainForm.PROGRAM_VERSION.ToString() + "\nThe latest version is " + strVersion + "\nTHERE IS AN UPDATE AVAILABLE";
                }
                else {
                    lblUpdate.Text = "Your current version is " + MainForm.PROGRAM_VERSION.ToString() + "\nThe latest version is " + strVersion + "\nYOUR COPY IS UP TO DATE";
                }
                lblUpdate.TextAlign = ContentAlignment.MiddleLeft;
            } catch (System.Exception) {
                lblUpdate.Text = "Unable to access Contoso website.\nPlease try again later.";
            }
            // The button is enabled after every outcome, so the user can always close the dialog.
            btnUpdate.Enabled = true;
        }

    }
}
