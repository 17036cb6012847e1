namespace Premises2009 {
    public partial class EditHireableItemClassView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.btnAddSalesTaxRate = new System.Windows.Forms.Button();
            this.lblSalesTaxRate = new System.Windows.Forms.Label();
            this.cbSalesTaxRate = new GarleLia.CWImageComboBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.cbClass = new GarleLia.CWImageComboBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNewIcon = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbIcon = new GarleLia.CWImageComboBox();
            this.cbArchived = new System.Windows.Forms.CheckBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(606, 442);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(580, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 27;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(596, 410);
            this.tabControl1.TabIndex = 26;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.btnAddSalesTaxRate);
            this.tabDetails.Controls.Add(this.lblSalesTaxRate);
            this.tabDetails.Controls.Add(this.cbSalesTaxRate);
            this.tabDetails.Controls.Add(this.btnCreate);
            this.tabDetails.Controls.Add(this.cbClass);
            this.tabDetails.Controls.Add(this.btnDelete);
            this.tabDetails.Controls.Add(this.btnNewIcon);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbIcon);
            this.tabDetails.Controls.Add(this.cbArchived);
            this.tabDetails.Controls.Add(this.tbName);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(588, 384);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            this.tabDetails.Paint += new System.Windows.Forms.PaintEventHandler(this.tabDetails_Paint);
            // 
            // btnAddSalesTaxRate
            // 
            this.btnAddSalesTaxRate.Location = new System.Drawing.Point(452, 124);
            this.btnAddSalesTaxRate.Name = "btnAddSalesTaxRate";
            this.btnAddSalesTaxRate.Size = new System.Drawing.Size(130, 23);
            this.btnAddSalesTaxRate.TabIndex = 6;
            this.btnAddSalesTaxRate.Text = "Add Sales Tax Rate...";
            this.btnAddSalesTaxRate.UseVisualStyleBackColor = true;
            this.btnAddSalesTaxRate.Click += new System.EventHandler(this.btnAddSalesTaxRate_Click);
            // 
            // lblSalesTaxRate
            // 
            this.lblSalesTaxRate.BackColor = System.Drawing.Color.Transparent;
            this.lblSalesTaxRate.Location = new System.Drawing.Point(11, 121);
            this.lblSalesTaxRate.Name = "lblSalesTaxRate";
            this.lblSalesTaxRate.Size = new System.Drawing.Size(100, 23);
            this.lblSalesTaxRate.TabIndex = 30;
            this.lblSalesTaxRate.Text = "Default Sales Tax Rate";
            this.lblSalesTaxRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbSalesTaxRate
            // 
            this.cbSalesTaxRate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSalesTaxRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSalesTaxRate.FormattingEnabled = true;
            this.cbSalesTaxRate.ItemHeight = 20;
            this.cbSalesTaxRate.Location = new System.Drawing.Point(117, 121);
            this.cbSalesTaxRate.Name = "cbSalesTaxRate";
            this.cbSalesTaxRate.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbSalesTaxRate.Size = new System.Drawing.Size(329, 26);
            this.cbSalesTaxRate.TabIndex = 5;
            this.cbSalesTaxRate.SelectedIndexChanged += new System.EventHandler(this.cbSalesTaxRate_SelectedIndexChanged);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(117, 175);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(174, 23);
            this.btnCreate.TabIndex = 8;
            this.btnCreate.Text = "Create Item / Service Group";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // cbClass
            // 
            this.cbClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.ItemHeight = 20;
            this.cbClass.Location = new System.Drawing.Point(117, 57);
            this.cbClass.Name = "cbClass";
            this.cbClass.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbClass.Size = new System.Drawing.Size(329, 26);
            this.cbClass.TabIndex = 2;
            this.cbClass.SelectedIndexChanged += new System.EventHandler(this.cbClass_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(406, 175);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(176, 23);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Delete Item / Service Group";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewIcon
            // 
            this.btnNewIcon.Location = new System.Drawing.Point(452, 92);
            this.btnNewIcon.Name = "btnNewIcon";
            this.btnNewIcon.Size = new System.Drawing.Size(130, 23);
            this.btnNewIcon.TabIndex = 4;
            this.btnNewIcon.Text = "Edit Images ...";
            this.btnNewIcon.UseVisualStyleBackColor = true;
            this.btnNewIcon.Click += new System.EventHandler(this.btnNewIcon_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(11, 89);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 27;
            this.label1.Text = "Image";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbIcon
            // 
            this.cbIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIcon.FormattingEnabled = true;
            this.cbIcon.ItemHeight = 20;
            this.cbIcon.Location = new System.Drawing.Point(117, 89);
            this.cbIcon.Name = "cbIcon";
            this.cbIcon.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbIcon.Size = new System.Drawing.Size(329, 26);
            this.cbIcon.TabIndex = 3;
            this.cbIcon.SelectedIndexChanged += new System.EventHandler(this.cbIcon_SelectedIndexChanged);
            // 
            // cbArchived
            // 
            this.cbArchived.AutoSize = true;
            this.cbArchived.Location = new System.Drawing.Point(117, 152);
            this.cbArchived.Name = "cbArchived";
            this.cbArchived.Size = new System.Drawing.Size(68, 17);
            this.cbArchived.TabIndex = 7;
            this.cbArchived.Text = "Archived";
            this.cbArchived.UseVisualStyleBackColor = true;
            this.cbArchived.CheckedChanged += new System.EventHandler(this.cbArchived_CheckedChanged);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(117, 25);
            this.tbName.MaxLength = 50;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(329, 20);
            this.tbName.TabIndex = 1;
            this.tbName.Leave += new System.EventHandler(this.tbName_Leave);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 16;
            this.label2.Text = "Sub-group of";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(11, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Group Name";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(596, 20);
            this.lblTitle.TabIndex = 25;
            this.lblTitle.Text = "Hireable item / service group: xxxx";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditHireableItemClassView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditHireableItemClassView";
            this.Size = new System.Drawing.Size(606, 442);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDetails;
        private GarleLia.CWImageComboBox cbClass;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnNewIcon;
        private System.Windows.Forms.Label label1;
        private GarleLia.CWImageComboBox cbIcon;
        private System.Windows.Forms.CheckBox cbArchived;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnAddSalesTaxRate;
        private System.Windows.Forms.Label lblSalesTaxRate;
        private GarleLia.CWImageComboBox cbSalesTaxRate;
    }
}
