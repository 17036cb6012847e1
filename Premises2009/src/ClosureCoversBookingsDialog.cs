/*
 * Lists the bookings a closure overlaps and makes the user deal with them. The caller must set
 * bookings, and AllowIgnore if wanted, before the form loads. OK stays disabled until the list is
 * empty. Delete Booking removes the selected booking, requests its deletion and redraws the list.
 * View Booking closes with Retry and leaves selectedBooking for the caller. Ignore closes with OK
 * even while bookings remain, and Cancel closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
    public class ClosureCoversBookingsDialog : System.Windows.Forms.Form
    {
        public BookingDataCollection bookings;
        public bool AllowIgnore = false;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvBookings;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnViewBooking;
        private System.Windows.Forms.Button btnDeleteBooking;
        public BookingData selectedBooking;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.ComponentModel.IContainer components = null;

        public ClosureCoversBookingsDialog()
        {
            InitializeComponent();
            // Visibility follows the user's booking rights, while enabling follows the list
            // selection.
            btnViewBooking.Visible = MainForm.DataSystem.User.BookingRights.CanView;
            btnDeleteBooking.Visible = MainForm.DataSystem.User.BookingRights.CanDelete;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ClosureCoversBookingsDialog_Load(object sender, System.EventArgs e)
        {
            // AllowIgnore is read only here, so changing it after the form has loaded has no
            // effect.
            btnIgnore.Enabled = AllowIgnore;
            ShowList();
        }

        public void ShowList() {
            lvBookings.Items.Clear();
            // With no overlapping bookings left, nothing blocks the closure and OK can be pressed.
            if (bookings.Count == 0) {
                btnOK.Enabled = true;
                return;
            }
            btnOK.Enabled = false;
            for (int i = 0; i < bookings.Count; i++) {
                ListViewItem item = new ListViewItem(bookings[i].GetParam("Customer.Name"));
                item.SubItems.Add(bookings[i].LocationText);
                item.SubItems.Add(bookings[i].BookingStart.ToString("dd MMM yyyy"));
                item.SubItems.Add(bookings[i].BookingStart.ToString("HH:mm") + " - " + bookings[i].BookingEnd.ToString("HH:mm"));
                // The booking is kept in Tag so that a selected row maps back to its booking.
                item.Tag = bookings[i];
                lvBookings.Items.Add(item);
            }

            btnViewBooking.Enabled = false;
            btnDeleteBooking.Enabled = false;
        }

        private void lvBookings_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lvBookings.SelectedIndices.Count > 0) {
                // Only the first selected row is used, though multi-selection is not turned off.
                selectedBooking = lvBookings.Items[lvBookings.SelectedIndices[0]].Tag as BookingData;
                btnDeleteBooking.Enabled = true;
                btnViewBooking.Enabled = true;
            }
            else {
                selectedBooking = null;
                btnDeleteBooking.Enabled = false;
                btnViewBooking.Enabled = false;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Wired to the View Booking button; closing with Retry lets the caller open
        /// selectedBooking.
        /// </summary>
        private void btnViewClosure_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }

        private void btnDeleteBooking_Click(object sender, System.EventArgs e)
        {
            if (selectedBooking == null || lvBookings.SelectedIndices.Count == 0) return;
            // The booking is removed from the local list before deletion is requested, so ShowList
            // no longer shows it.
            bookings.Remove(selectedBooking);
            Program.RequestAction(selectedBooking, "data.booking.delete");
            // The list is rebuilt with nothing selected, so the selection is cleared to match.
            selectedBooking = null;
            ShowList();
        }

        private void btnIgnore_Click(object sender, EventArgs e)
        {
            // Same result as OK, but reachable only when AllowIgnore was set, and while bookings
            // still remain.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.label1 = new System.Windows.Forms.Label();
            this.lvBookings = new System.Windows.Forms.ListView();
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btnViewBooking = new System.Windows.Forms.Button();
            this.btnDeleteBooking = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(635, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "The closure dates you have entered cover one or more bookings. Please delete or m" +
                "odify these bookings to save the changes to the closure, or click \"Cancel\" to ig" +
                "nore changes made.";
            // 
            // lvBookings
            // 
            this.lvBookings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                          this.columnHeader4,
                                                                                          this.columnHeader1,
                                                                                          this.columnHeader2,
                                                                                          this.columnHeader3});
            this.lvBookings.FullRowSelect = true;
            this.lvBookings.Location = new System.Drawing.Point(7, 36);
            this.lvBookings.Name = "lvBookings";
            this.lvBookings.Size = new System.Drawing.Size(632, 192);
            this.lvBookings.TabIndex = 1;
            this.lvBookings.UseCompatibleStateImageBehavior = false;
            this.lvBookings.View = System.Windows.Forms.View.Details;
            this.lvBookings.SelectedIndexChanged += new System.EventHandler(this.lvBookings_SelectedIndexChanged);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Customer";
            this.columnHeader4.Width = 150;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Location(s)";
            this.columnHeader1.Width = 235;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Date";
            this.columnHeader2.Width = 87;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Times";
            this.columnHeader3.Width = 139;
            // 
            // btnViewBooking
            // 
            this.btnViewBooking.Enabled = false;
            this.btnViewBooking.Location = new System.Drawing.Point(7, 234);
            this.btnViewBooking.Name = "btnViewBooking";
            this.btnViewBooking.Size = new System.Drawing.Size(90, 23);
            this.btnViewBooking.TabIndex = 2;
            this.btnViewBooking.Text = "View Booking";
            this.btnViewBooking.UseVisualStyleBackColor = true;
            this.btnViewBooking.Click += new System.EventHandler(this.btnViewClosure_Click);
            // 
            // btnDeleteBooking
            // 
            this.btnDeleteBooking.Enabled = false;
            this.btnDeleteBooking.Location = new System.Drawing.Point(103, 234);
            this.btnDeleteBooking.Name = "btnDeleteBooking";
            this.btnDeleteBooking.Size = new System.Drawing.Size(90, 23);
            this.btnDeleteBooking.TabIndex = 3;
            this.btnDeleteBooking.Text = "Delete Booking";
            this.btnDeleteBooking.UseVisualStyleBackColor = true;
            this.btnDeleteBooking.Click += new System.EventHandler(this.btnDeleteBooking_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(549, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(357, 234);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnIgnore
            // 
            this.btnIgnore.Enabled = false;
            this.btnIgnore.Location = new System.Drawing.Point(453, 234);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(90, 23);
            this.btnIgnore.TabIndex = 6;
            this.btnIgnore.Text = "Ignore";
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
            // 
            // ClosureCoversBookingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 266);
            this.ControlBox = false;
            this.Controls.Add(this.btnIgnore);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDeleteBooking);
            this.Controls.Add(this.btnViewBooking);
            this.Controls.Add(this.lvBookings);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ClosureCoversBookingsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Closure covers booking(s)";
            this.Load += new System.EventHandler(this.ClosureCoversBookingsDialog_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
