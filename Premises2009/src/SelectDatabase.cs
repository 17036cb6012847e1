/*
 * Dialog that picks the database file. It opens with the path stored in the registry value
 * "Database", and OK is enabled only while the text names an existing file. Browse fills the box
 * from an open dialog, and New creates the file through NewDatabase.Create first. OK writes the
 * path back to the registry and closes with DialogResult.OK; Cancel closes through the designer's
 * DialogResult.Cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CWSystem2;

namespace Premises2009
{
public class SelectDatabase : System.Windows.Forms.Form
{
		private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.TextBox tbDatabase;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.lblDetails = new System.Windows.Forms.Label();
            this.tbDatabase = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDetails
            // 
            this.lblDetails.Location = new System.Drawing.Point(3, 4);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(382, 30);
            this.lblDetails.TabIndex = 0;
            this.lblDetails.Text = "Choose the database file to open, or make a new one.";
            // 
            // tbDatabase
            // 
            this.tbDatabase.Location = new System.Drawing.Point(3, 37);
            this.tbDatabase.Name = "tbDatabase";
            this.tbDatabase.Size = new System.Drawing.Size(382, 20);
            this.tbDatabase.TabIndex = 1;
            this.tbDatabase.TextChanged += new System.EventHandler(this.tbDatabase_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(3, 63);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(99, 63);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(90, 23);
            this.btnNew.TabIndex = 3;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(214, 63);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 63);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelectDatabase
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(390, 92);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbDatabase);
            this.Controls.Add(this.lblDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDatabase";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Database";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public SelectDatabase()
		{
			InitializeComponent();
			// Setting the text fires TextChanged, so OK is enabled at once if the stored path
			// still exists.
			tbDatabase.Text = CWRegistry.GetRegValue("Database", "");
		}

        private void tbDatabase_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = File.Exists(tbDatabase.Text);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select database to open";
            dlg.Filter = "Premises database (*.mdb)|*.mdb";
            if (dlg.ShowDialog() == DialogResult.OK)
                tbDatabase.Text = dlg.FileName;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Make a new database";
            dlg.Filter = "Premises database (*.mdb)|*.mdb";
            dlg.DefaultExt = "mdb";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                NewDatabase.Create(dlg.FileName);
                // The text is set after Create, so File.Exists finds the new file and OK is
                // enabled.
                tbDatabase.Text = dlg.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            CWRegistry.SetRegValue("Database", tbDatabase.Text);
            this.DialogResult = DialogResult.OK;
        }

	}
}
