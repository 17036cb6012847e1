/*
 * Modal warning shown before an item inside an archived group is edited. ShowDialog puts the
 * item's type and name into the label, then returns the DialogResult of the button that closed the
 * form: Yes for Activate Group, No for Reallocate, Cancel for View read-only. The control box is
 * hidden, so there is no title-bar close button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
public class EditingChildOfArchivedItemDialog : System.Windows.Forms.Form
{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.Button btnViewReadOnly;
        private System.Windows.Forms.Button btnReallocate;
        private System.Windows.Forms.Button btnActivateGroup;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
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
            this.lblDetails = new System.Windows.Forms.Label();
            this.btnViewReadOnly = new System.Windows.Forms.Button();
            this.btnReallocate = new System.Windows.Forms.Button();
            this.btnActivateGroup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDetails
            // 
            this.lblDetails.Location = new System.Drawing.Point(3, 4);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(382, 62);
            this.lblDetails.TabIndex = 0;
            this.lblDetails.Text = "label1";
            // 
            // btnViewReadOnly
            // 
            this.btnViewReadOnly.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnViewReadOnly.Location = new System.Drawing.Point(3, 69);
            this.btnViewReadOnly.Name = "btnViewReadOnly";
            this.btnViewReadOnly.Size = new System.Drawing.Size(120, 23);
            this.btnViewReadOnly.TabIndex = 1;
            this.btnViewReadOnly.Text = "View read-only";
            this.btnViewReadOnly.UseVisualStyleBackColor = true;
            // 
            // btnReallocate
            // 
            this.btnReallocate.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnReallocate.Location = new System.Drawing.Point(129, 69);
            this.btnReallocate.Name = "btnReallocate";
            this.btnReallocate.Size = new System.Drawing.Size(120, 23);
            this.btnReallocate.TabIndex = 2;
            this.btnReallocate.Text = "Reallocate";
            this.btnReallocate.UseVisualStyleBackColor = true;
            // 
            // btnActivateGroup
            // 
            this.btnActivateGroup.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnActivateGroup.Location = new System.Drawing.Point(255, 69);
            this.btnActivateGroup.Name = "btnActivateGroup";
            this.btnActivateGroup.Size = new System.Drawing.Size(120, 23);
            this.btnActivateGroup.TabIndex = 3;
            this.btnActivateGroup.Text = "Activate Group";
            this.btnActivateGroup.UseVisualStyleBackColor = true;
            // 
            // EditingChildOfArchivedItemDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 95);
            this.ControlBox = false;
            this.Controls.Add(this.btnActivateGroup);
            this.Controls.Add(this.btnReallocate);
            this.Controls.Add(this.btnViewReadOnly);
            this.Controls.Add(this.lblDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditingChildOfArchivedItemDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Warning: Parent is Archived";
            this.ResumeLayout(false);

		}
		#endregion

		public EditingChildOfArchivedItemDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// The inherited parameterless ShowDialog would leave lblDetails showing its designer text
        /// "label1", so callers use this overload to fill the label before the form is shown.
        /// </summary>
        public DialogResult ShowDialog(string DataType, string Name)
        {
            lblDetails.Text = "You have attempted to edit " + DataType + " \"" + Name + "\", which is within an archived group. Click on  \"Activate\" to re-activate the group, \"Reallocate\" to reallocate this " + DataType + " to a new group, or \"View read-only\" to view the " + DataType + " with editing disabled.";
            return base.ShowDialog();
        }

	}
}
