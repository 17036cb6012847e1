/*
 * Lets the user pick one row of a database query from a drop-down and returns a code for that row.
 * The caller sets SQL, Prompt, ShowFields and ReturnFields before showing the form. On Load the
 * query fills the combo with display text and arrResults with return codes at matching indexes,
 * and each selection change copies the matching code into Result. The OK button closes the dialog
 * with DialogResult.OK, after which the caller reads Result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using CWSystem2;

namespace GarleLia
{
    /// <summary>
    /// Summary description for CWGetComboDialog.
    /// </summary>
    public class CWGetComboDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.ComboBox cbData;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// sql statement to use
        /// </summary>
        public String SQL = "";
        /// <summary>
        /// The return code of the selected entry, or "" when nothing is selected.
        /// </summary>
        public String Result = "";
        public String Prompt = "";
        /// <summary>
        /// fields to display
        /// </summary>
        public String ShowFields = "";
        /// <summary>
        /// fields to return
        /// </summary>
        public String ReturnFields = "";
        /// <summary>
        /// Kept parallel to cbData.Items, so a combo index maps straight to its return code.
        /// </summary>
        private ArrayList arrResults = new ArrayList();

        public CWGetComboDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbText = new System.Windows.Forms.Label();
            this.cbData = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbText
            // 
            this.lbText.Location = new System.Drawing.Point(0, 0);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(272, 23);
            this.lbText.TabIndex = 0;
            this.lbText.Text = "label1";
            this.lbText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbData
            // 
            this.cbData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbData.Location = new System.Drawing.Point(8, 24);
            this.cbData.Name = "cbData";
            this.cbData.Size = new System.Drawing.Size(256, 21);
            this.cbData.TabIndex = 1;
            this.cbData.SelectedIndexChanged += new System.EventHandler(this.cbData_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button1.Location = new System.Drawing.Point(88, 56);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 32);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            // 
            // GetComboDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(272, 95);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cbData);
            this.Controls.Add(this.lbText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetComboDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report selection";
            this.Load += new System.EventHandler(this.GetComboDialog_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void GetComboDialog_Load(object sender, System.EventArgs e)
        {
            // The query runs on every Load, so SQL must be set before the form is shown.
            DataSet ds = CWDatabase.GetDataSet(SQL);

            cbData.Items.Clear();
            arrResults.Clear();

            if (ds == null)
            {
                return;
            }

            // Only the first table is read; a data set without tables throws here.
            for (int i= 0;i<ds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = ds.Tables[0].Rows[i];

                string ShowText = CWDatabase.ParseFieldText(ShowFields, dr);
                string RetCode = CWDatabase.ParseFieldText(ReturnFields, dr);
                cbData.Items.Add(ShowText);
                arrResults.Add(RetCode);
            }
            if (cbData.Items.Count > 0)
            {
                // Setting index 0 fires SelectedIndexChanged, so Result already holds the first
                // row's code if the user accepts the default.
                cbData.SelectedIndex = 0;
            }
            lbText.Text = this.Prompt;
        }

        private void cbData_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cbData.SelectedIndex == -1)
            {
                Result = "";
                return;
            }
            // Both lists are filled in the same loop, so any valid combo index is also valid here.
            Result = (string) arrResults[cbData.SelectedIndex];
        }
    }
}
