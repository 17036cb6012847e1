/*
 * Dialog that collects a customer, first and last dates, a repeat period, a daily time range and
 * one or more locations for a periodic booking, then closes with OK or Cancel. The time range
 * lives in the bar control, and the two text boxes mirror it through SetTimes. LoadingData stops
 * the text boxes' Leave handlers from re-entering while the code itself rewrites them. Callers
 * read the choices through the public properties and getters after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009 {
	public class PeriodicBookingDialog : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		private DateTimePicker dtStartDate;
		private Label label1;
		private Label label2;
		private ComboBox cbHiresEvery;
		private DateTimePicker dtUntil;
		private Label label3;
		private Label label4;
		private CWTimeRangeControl cwTimes;
		private TextBox tbEndTime;
		private TextBox tbStartTime;
		private Label label23;
		private Label label24;
		private CheckedListBox lbLocations;
		private Label label5;
		private Button btnCreate;
		private Button btnCancel;
		private GarleLia.CWImageComboBox cbCustomer;
		private Label label6;
		private bool LoadingData;

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// The Create button starts disabled and is only enabled once a location is checked.
		/// </summary>
		private void InitializeComponent() {
			dtStartDate = new System.Windows.Forms.DateTimePicker();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			cbHiresEvery = new System.Windows.Forms.ComboBox();
			dtUntil = new System.Windows.Forms.DateTimePicker();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			cwTimes = new GarleLia.CWTimeRangeControl();
			tbEndTime = new System.Windows.Forms.TextBox();
			tbStartTime = new System.Windows.Forms.TextBox();
			label23 = new System.Windows.Forms.Label();
			label24 = new System.Windows.Forms.Label();
			lbLocations = new System.Windows.Forms.CheckedListBox();
			label5 = new System.Windows.Forms.Label();
			btnCreate = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			cbCustomer = new GarleLia.CWImageComboBox();
			label6 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// dtStartDate
			// 
			dtStartDate.Location = new System.Drawing.Point(118, 47);
			dtStartDate.Name = "dtStartDate";
			dtStartDate.Size = new System.Drawing.Size(200, 20);
			dtStartDate.TabIndex = 0;
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(12, 46);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(100, 23);
			label1.TabIndex = 1;
			label1.Text = "First hire date";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(12, 71);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(100, 23);
			label2.TabIndex = 2;
			label2.Text = "Hires every";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbHiresEvery
			// 
			cbHiresEvery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbHiresEvery.FormattingEnabled = true;
			cbHiresEvery.Items.AddRange( new object[] {
			"day",
			"week",
			"2 weeks",
			"month"} );
			cbHiresEvery.Location = new System.Drawing.Point(118, 73);
			cbHiresEvery.Name = "cbHiresEvery";
			cbHiresEvery.Size = new System.Drawing.Size(200, 21);
			cbHiresEvery.TabIndex = 3;
			// 
			// dtUntil
			// 
			dtUntil.Location = new System.Drawing.Point(118, 100);
			dtUntil.Name = "dtUntil";
			dtUntil.Size = new System.Drawing.Size(200, 20);
			dtUntil.TabIndex = 4;
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(12, 99);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(100, 23);
			label3.TabIndex = 5;
			label3.Text = "Until";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(12, 136);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(100, 23);
			label4.TabIndex = 6;
			label4.Text = "Times";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cwTimes
			// 
			cwTimes.BarColor = System.Drawing.Color.DarkGreen;
			cwTimes.BarColorInvalid = System.Drawing.Color.Red;
			cwTimes.BarColorWarning = System.Drawing.Color.Yellow;
			cwTimes.BarEnd = System.TimeSpan.Parse("17:00:00");
			cwTimes.BarStart = System.TimeSpan.Parse("09:00:00");
			cwTimes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			cwTimes.EndHour = 23;
			cwTimes.Invalid = false;
			cwTimes.Location = new System.Drawing.Point(118, 126);
			cwTimes.Name = "cwTimes";
			cwTimes.ReadOnly = false;
			cwTimes.ScaleBackColor = System.Drawing.Color.Silver;
			cwTimes.ShowTime = false;
			cwTimes.Size = new System.Drawing.Size(336, 42);
			cwTimes.StartHour = 8;
			cwTimes.SubLineColor = System.Drawing.Color.Gray;
			cwTimes.TabIndex = 7;
			cwTimes.Warning = false;
			cwTimes.TimesChanged += new System.EventHandler(this.cwTimes_TimesChanged);
			// 
			// tbEndTime
			// 
			tbEndTime.Location = new System.Drawing.Point(303, 173);
			tbEndTime.Name = "tbEndTime";
			tbEndTime.Size = new System.Drawing.Size(42, 20);
			tbEndTime.TabIndex = 44;
			tbEndTime.Text = "12:00";
			tbEndTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			tbEndTime.Leave += new System.EventHandler(this.tbEndTime_Leave);
			// 
			// tbStartTime
			// 
			tbStartTime.Location = new System.Drawing.Point(185, 173);
			tbStartTime.Name = "tbStartTime";
			tbStartTime.Size = new System.Drawing.Size(42, 20);
			tbStartTime.TabIndex = 43;
			tbStartTime.Text = "09:30";
			tbStartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			tbStartTime.Leave += new System.EventHandler(this.tbStartTime_Leave);
			// 
			// label23
			// 
			label23.Location = new System.Drawing.Point( 233, 171 );
			label23.Name = "label23";
			label23.Size = new System.Drawing.Size(64, 23);
			label23.TabIndex = 42;
			label23.Text = "End Time";
			label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label24
			// 
			label24.Location = new System.Drawing.Point( 115, 171 );
			label24.Name = "label24";
			label24.Size = new System.Drawing.Size(64, 23);
			label24.TabIndex = 41;
			label24.Text = "Start Time";
			label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbLocations
			// 
			lbLocations.CheckOnClick = true;
			lbLocations.FormattingEnabled = true;
			lbLocations.Location = new System.Drawing.Point(118, 199);
			lbLocations.Name = "lbLocations";
			lbLocations.Size = new System.Drawing.Size(200, 94);
			lbLocations.TabIndex = 45;
			lbLocations.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbLocations_ItemCheck);
			// 
			// label5
			// 
			label5.Location = new System.Drawing.Point(12, 199);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(100, 23);
			label5.TabIndex = 46;
			label5.Text = "Location(s)";
			label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCreate
			// 
			btnCreate.Enabled = false;
			btnCreate.Location = new System.Drawing.Point(118, 299);
			btnCreate.Name = "btnCreate";
			btnCreate.Size = new System.Drawing.Size(123, 23);
			btnCreate.TabIndex = 47;
			btnCreate.Text = "Create bookings";
			btnCreate.UseVisualStyleBackColor = true;
			btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnCancel
			// 
			btnCancel.Location = new System.Drawing.Point(380, 299);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(74, 23);
			btnCancel.TabIndex = 48;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cbCustomer
			// 
			cbCustomer.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			cbCustomer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbCustomer.FormattingEnabled = true;
			cbCustomer.ItemHeight = 20;
			cbCustomer.Location = new System.Drawing.Point(118, 12);
			cbCustomer.Name = "cbCustomer";
			cbCustomer.NonSelectableForeColor = System.Drawing.Color.Gray;
			cbCustomer.Size = new System.Drawing.Size(336, 26);
			cbCustomer.TabIndex = 49;
			// 
			// label6
			// 
			label6.Location = new System.Drawing.Point(12, 10);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(100, 23);
			label6.TabIndex = 50;
			label6.Text = "Customer";
			label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PeriodicBookingDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(459, 329);
			ControlBox = false;
			Controls.Add(label6);
			Controls.Add(cbCustomer);
			Controls.Add(btnCancel);
			Controls.Add(btnCreate);
			Controls.Add(label5);
			Controls.Add(lbLocations);
			Controls.Add(tbEndTime);
			Controls.Add(tbStartTime);
			Controls.Add(label23);
			Controls.Add(label24);
			Controls.Add(cwTimes);
			Controls.Add(label4);
			Controls.Add(label3);
			Controls.Add(dtUntil);
			Controls.Add(cbHiresEvery);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(dtStartDate);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Name = "PeriodicBookingDialog";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Add Periodic Booking";
			Load += new System.EventHandler(this.PeriodicBookingDialog_Load);
			ResumeLayout(false);
			PerformLayout();
		}

		public DateTime FirstDate {
			get { return dtStartDate.Value; }
		}
		public DateTime LastDate {
			get { return dtUntil.Value; }
		}
		public TimeSpan StartTime {
			get { return cwTimes.BarStart; }
		}
		public TimeSpan EndTime {
			get { return cwTimes.BarEnd; }
		}
		public PeriodBookingPeriod Period {
			get {
				try {
					// The index is cast straight to the enum, so the combo order day, week, 2
					// weeks, month must match the enum's order.
					return (PeriodBookingPeriod)cbHiresEvery.SelectedIndex;
				} catch( Exception ) {
					return PeriodBookingPeriod.daily;
				}
			}
		}

		public CustomerData GetCustomer() {
			// Returns null when nothing is selected or the item is not an image item; otherwise
			// the item's Tag as a customer.
			if( cbCustomer.SelectedIndex == -1 ) {
				return null;
			}
			CWImageComboBoxItem CItem = cbCustomer.Items[cbCustomer.SelectedIndex] as CWImageComboBoxItem;
			if( CItem == null ) {
				return null;
			}
			return CItem.Tag as CustomerData;
		}

		public LocationDataCollection GetLocations() {
			LocationDataCollection Res = new LocationDataCollection();
			for( int t = 0; t < lbLocations.CheckedIndices.Count; t++ ) {
				int i = lbLocations.CheckedIndices[t];
				// Only checked entries are collected, in list order.
				Res.Add( lbLocations.Items[i] as LocationData );
			}
			return Res;
		}

		public PeriodicBookingDialog() {
			InitializeComponent();
		}

		private void cwTimes_TimesChanged( object sender, EventArgs e ) {
			LoadingData = true;
			SetTimes();
			LoadingData = false;
		}
		private void btnCreate_Click( object sender, EventArgs e ) {
			DialogResult = DialogResult.OK;
			Close();
		}
		private void lbLocations_ItemCheck( object sender, ItemCheckEventArgs e ) {
			if( e.NewValue == CheckState.Checked ) {
				btnCreate.Enabled = true;
				return;
			}
			// ItemCheck fires before the state changes, so the item being unchecked is still
			// counted; with two checked and one being cleared the count is 2 and the button stays
			// enabled.
			btnCreate.Enabled = (lbLocations.CheckedIndices.Count > 1);
		}
		private void btnCancel_Click( object sender, EventArgs e ) {
			DialogResult = DialogResult.Cancel;
			Close();
		}
		private void PeriodicBookingDialog_Load( object sender, EventArgs e ) {
			LoadingData = true;
			LoadLocations();
			LoadCustomers();
			// Overwrites the designer's 09:30 and 12:00 text with the bar's 09:00 to 17:00.
			SetTimes();
			cbHiresEvery.SelectedIndex = 0;
			LoadingData = false;
		}
		private void LoadLocations() {
			lbLocations.Items.Clear();

			CWTabDropTreeDataCollection Sorted = MainForm.DataSystem.Locations.CreateSortedCopy( "Name", false, false );
			for( int t = 0; t < Sorted.Count; t++ ) {
				LocationData Location = Sorted[t] as LocationData;
				// Archived locations are left out of the list, which is sorted by name.
				if( (Location != null) && (!Location.Archived) ) {
					lbLocations.Items.Add( Location );
				}
			}
		}
		private void LoadCustomers() {
			MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox( cbCustomer, true, true, (CustomerData)null, true );
			if( cbCustomer.Items.Count > 0 ) {
				cbCustomer.SelectedIndex = 0;
			}
		}
		private void tbStartTime_Leave( object sender, EventArgs e ) {
			if( LoadingData ) {
				return;
			}
			LoadingData = true;
			try {
				// On text such as "abc" the parse fails, the bar keeps its time, and SetTimes puts
				// that time back in the box.
				TimeSpan TS = TimeSpan.Parse(tbStartTime.Text);
				cwTimes.BarStart = TS;
			} catch( Exception ) {
			}
			SetTimes();
			LoadingData = false;
		}
		private void tbEndTime_Leave( object sender, EventArgs e ) {
			if( LoadingData ) {
				return;
			}
			LoadingData = true;
			try {
				TimeSpan TS = TimeSpan.Parse(tbEndTime.Text);
				cwTimes.BarEnd = TS;
			} catch( Exception ) {
			}
			SetTimes();
			LoadingData = false;
		}
		private void SetTimes() {
			// Only hours and minutes are shown, so 09:05:30 becomes "09:05".
			tbStartTime.Text = string.Format( "{0:00}:{1:00}", cwTimes.BarStart.Hours, cwTimes.BarStart.Minutes );
			tbEndTime.Text = string.Format( "{0:00}:{1:00}", cwTimes.BarEnd.Hours, cwTimes.BarEnd.Minutes );
		}
	}
}
