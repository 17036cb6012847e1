using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	partial class DiaryBookingControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.SuspendLayout();
            // 
            // TabPanelDiaryBooking
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "TabPanelDiaryBooking";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TabPanelDiaryBooking_Paint);
            this.Click += new System.EventHandler(this.TabPanelDiaryBooking_Click);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TabPanelDiaryBooking_MouseMove);
            this.Leave += new System.EventHandler(this.TabPanelDiaryBooking_Leave);
            this.Enter += new System.EventHandler(this.TabPanelDiaryBooking_Enter);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
