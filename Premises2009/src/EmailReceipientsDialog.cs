/*
 * Collects the recipients, subject and body of an e-mail with at most one attached file, and
 * builds a MailMessage from them. The caller sets the address, subject and AttachmentFile before
 * showing the dialog. Send tries to build the message and closes with OK only if that succeeds,
 * after which GetMessage can be called again for the real message. From is always the company
 * e-mail and name in the global settings.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;

namespace Premises2009
{
    /// <summary>
    /// Asks for the receipients, subject and text of an e-mail that carries one attached file
    /// (an invoice or credit note); the sender is the company e-mail of the global variables.
    /// </summary>
    public class EmailReceipientsDialog : System.Windows.Forms.Form
    {
        private Label label1;
        private TextBox tbTo;
        private Label label2;
        private TextBox tbSubject;
        private Label label3;
        private TextBox tbMessage;
        private Label lblAttachment;
        private Button btnSend;
        private Button btnCancel;
        /// <summary>
        /// An empty string means no attachment.
        /// </summary>
        private string fAttachmentFile = "";

        public EmailReceipientsDialog()
        {
            InitializeComponent();
        }

        /// <summary>The file sent with the message</summary>
        public string AttachmentFile
        {
            get { return fAttachmentFile; }
            set
            {
                fAttachmentFile = value;
                // Only the file name is shown; the full path stays in the field.
                lblAttachment.Text = "Attached: " + Path.GetFileName(value);
            }
        }

        public void SetCustomerEmail(string Email)
        {
            tbTo.Text = Email;
        }

        public void SetSubject(string Subject)
        {
            tbSubject.Text = Subject;
        }

        /// <summary>
        /// Builds the message: several receipients may be given, separated by commas or semicolons
        /// </summary>
        public MailMessage GetMessage()
        {
            MailMessage message = new MailMessage();
            message.From = new MailAddress(MainForm.Globals.CompanyEmail, MainForm.Globals.CompanyName);
            message.To.Add(tbTo.Text.Replace(';', ','));
            message.Subject = tbSubject.Text;
            message.Body = tbMessage.Text;
            if (fAttachmentFile != "")
            {
                // Attachment opens the file by path, so a missing file throws here.
                message.Attachments.Add(new Attachment(fAttachmentFile));
            }
            return message;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The message is built and disposed at once only to test that the addresses and
                // attachment are accepted.
                GetMessage().Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("The e-mail cannot be sent: " + ex.Message + "\n\nCheck the addresses, and the company e-mail in Global Variables.", "E-mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The dialog stays open so the user can correct the addresses.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbTo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.lblAttachment = new System.Windows.Forms.Label();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "To";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbTo
            // 
            this.tbTo.Location = new System.Drawing.Point(74, 12);
            this.tbTo.Name = "tbTo";
            this.tbTo.Size = new System.Drawing.Size(350, 20);
            this.tbTo.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "Subject";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbSubject
            // 
            this.tbSubject.Location = new System.Drawing.Point(74, 40);
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.Size = new System.Drawing.Size(350, 20);
            this.tbSubject.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 20);
            this.label3.Text = "Message";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbMessage
            // 
            this.tbMessage.Location = new System.Drawing.Point(74, 68);
            this.tbMessage.Multiline = true;
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbMessage.Size = new System.Drawing.Size(350, 140);
            this.tbMessage.TabIndex = 2;
            // 
            // lblAttachment
            // 
            this.lblAttachment.Location = new System.Drawing.Point(74, 214);
            this.lblAttachment.Name = "lblAttachment";
            this.lblAttachment.Size = new System.Drawing.Size(350, 20);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(243, 240);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(88, 23);
            this.btnSend.TabIndex = 3;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(336, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // EmailReceipientsDialog
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(436, 274);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbSubject);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.lblAttachment);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailReceipientsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send by e-mail";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
