/*
 * Draws one row of a location availability list. The location's name, price and maximum occupants
 * are painted as text, and a CWTimeRangeControl shows the booking's own times as its bar, with
 * other bookings and part-day closures added as sections. A check box marks the row as selected.
 * Reload fills the display fields and caches the closure and booking lists it reads, and
 * SelectBackColor and the Paint handler then work from what Reload left. Changes to the check box
 * and the bar are passed out through the SelectChanged and TimeChanged events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CWAccounting;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class LocationTimeBarControl : System.Windows.Forms.UserControl
	{

        /// <summary>
        /// Fonts for the painted name text and for the price and occupancy text; the property
        /// setters below invalidate the control so a new font is drawn at once.
        /// </summary>
        private System.Drawing.Font fLocationNameFont = new System.Drawing.Font("Arial", 8);
        private System.Drawing.Font fLocationDataFont = new System.Drawing.Font("Arial", 8);
		
		#region "Designer"
		
		private System.ComponentModel.IContainer components;
		private GarleLia.CWTimeRangeControl cwTimes;
		private System.Windows.Forms.CheckBox cbSelected;
		private System.Windows.Forms.Label lblClosureReason;
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cwTimes = new GarleLia.CWTimeRangeControl();
			this.cbSelected = new System.Windows.Forms.CheckBox();
			this.lblClosureReason = new System.Windows.Forms.Label();

            this.SuspendLayout();

			//
			// cwTimes
			//
			this.cwTimes.BackColor = System.Drawing.Color.White;
			this.cwTimes.BarColor = System.Drawing.Color.DarkGreen;
			this.cwTimes.BarColorInvalid = System.Drawing.Color.Red;
			this.cwTimes.BarColorWarning = System.Drawing.Color.Yellow;
			this.cwTimes.BarEnd = System.TimeSpan.Parse("12:00:00");
			this.cwTimes.BarStart = System.TimeSpan.Parse("10:00:00");
			this.cwTimes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.cwTimes.EndHour = 23;
			this.cwTimes.Invalid = false;
			this.cwTimes.Location = new System.Drawing.Point(88, 2);
			this.cwTimes.Name = "cwTimes";
			this.cwTimes.ReadOnly = false;
			this.cwTimes.ScaleBackColor = System.Drawing.Color.Silver;
			this.cwTimes.ShowTime = false;
			this.cwTimes.Size = new System.Drawing.Size(426, 41);
			this.cwTimes.StartHour = 8;
			this.cwTimes.SubLineColor = System.Drawing.Color.Gray;
			this.cwTimes.TabIndex = 5;
			this.cwTimes.TabStop = false;
			this.cwTimes.Warning = false;
			this.cwTimes.TimesChanged += new System.EventHandler(this.cwTimes_TimesChanged);
			//
			// cbSelected
			//
			this.cbSelected.AutoSize = true;
			this.cbSelected.Location = new System.Drawing.Point(705, 17);
			this.cbSelected.Name = "cbSelected";
			this.cbSelected.Size = new System.Drawing.Size(15, 14);
			this.cbSelected.TabIndex = 8;
			this.cbSelected.UseVisualStyleBackColor = true;
			this.cbSelected.CheckedChanged += new System.EventHandler(this.cbSelected_CheckedChanged);
			//
			// lblClosureReason
			//
            this.lblClosureReason.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClosureReason.ForeColor = System.Drawing.Color.Red;
			this.lblClosureReason.Location = new System.Drawing.Point(85, 11);
			this.lblClosureReason.Name = "lblClosureReason";
			this.lblClosureReason.Size = new System.Drawing.Size(429, 22);
			this.lblClosureReason.TabIndex = 9;
			this.lblClosureReason.Text = "label1";
			this.lblClosureReason.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblClosureReason.Visible = false;
			//
			// LocationTimeBarControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.MintCream;
			this.Controls.Add(this.lblClosureReason);
			this.Controls.Add(this.cbSelected);
			this.Controls.Add(this.cwTimes);
			this.Name = "LocationTimeBarControl";
			this.Size = new System.Drawing.Size(727, 45);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LocationTimeBarControl_Paint);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public LocationTimeBarControl()
		{	
			InitializeComponent();
		}

		/// <summary>
		/// Both fields are set before Reload so that its null guards pass and the row is filled as
		/// soon as it is built. The parameterless constructor leaves the row empty until both
		/// properties are assigned.
		/// </summary>
		public LocationTimeBarControl(LocationData BookingLocation, BookingData Booking)
		{	
			InitializeComponent();
			fBookingLocation = BookingLocation;
			fBooking = Booking;
			Reload(true);		
		}
		
		private LocationData fBookingLocation;
		/// <summary>
		/// Assigning either property forces a full reload that refetches closures and bookings;
		/// while the other property is still null, Reload returns at once.
		/// </summary>
		public LocationData BookingLocation
		{
			get {return fBookingLocation;}
			set {fBookingLocation = value; Reload(true);}
		}
		
		public bool Selected
		{
			get {return cbSelected.Checked;}
			set
			{
				cbSelected.Checked = value;
				this.Invalidate();
			}
		}
		
		private BookingData fBooking;
		public BookingData Booking
		{
			get {return fBooking;}
			set {fBooking = value; Reload(true);}
		}

        public System.Drawing.Font LocationNameFont
        {
            get { return fLocationNameFont; }
            set { fLocationNameFont = value; this.Invalidate(); }
        }

        public System.Drawing.Font LocationDataFont
        {
            get { return fLocationDataFont; }
            set { fLocationDataFont = value; this.Invalidate(); }
        }
		
		/// <summary>
		/// Availability is simply the negation of the time control's Invalid flag as it stands
		/// after the last Reload or bar change.
		/// </summary>
		public bool IsAvailable()
		{
			return !cwTimes.Invalid;
		}
		
		/// <summary>
		/// Cached lists for the current location and booking day. They are fetched on first use or
		/// when Reload is called with true, so Reload(false) rebuilds the sections from the data
		/// already held.
		/// </summary>
		private LocationClosureDataCollection closures;
		private BookingDataCollection bookings;
		private bool AllDayClosure;
		
		/// <summary>
		/// Display strings filled by Reload and drawn by the Paint handler; they stay empty until
		/// the first Reload that has both a location and a booking.
		/// </summary>
		private string Price = "";
		private string MaxOccupants = "";
		private string LocationName = "";
		/// <summary>
		/// Returns without change unless both location and booking are set. Otherwise it refreshes
		/// the text fields, places the bar at the booking's times of day, and clears and re-adds
		/// every section. It then either shows the closure reason instead of the bar or marks the
		/// other bookings on it.
		/// </summary>
		public void Reload(bool ReloadAll)
		{
			if (fBookingLocation == null) return;
			if (fBooking == null) return;
			
			LocationName = fBookingLocation.Name;
			MaxOccupants = fBookingLocation.MaxOccupants.ToString();
			// The price is the currency symbol followed by two decimals: a price of 125.5 becomes
			// the symbol then "125.50". The global setting decides whether sales tax is included.
			Price = MainForm.Globals.CurrencySymbol + fBookingLocation.GetPrice(fBooking, MainForm.Globals.ShowPricesInclusiveOfSalesTax).ToString("0.00");
			
			cwTimes.BarStart = fBooking.BookingStart.TimeOfDay;
			cwTimes.BarEnd = fBooking.BookingEnd.TimeOfDay;
			
			cwTimes.ClearSections();

			if (closures == null || ReloadAll)
			{
				if (closures == null) closures = new LocationClosureDataCollection();
				closures.GetSubSet(fBookingLocation, Booking.BookingStart);
			}

			AllDayClosure = false;
			for (int i=0; i<closures.Count; i++)
			{
				LocationClosureData closure = closures[i];
				
				if (closures[i].AllDay)
				{
					AllDayClosure = true;
					lblClosureReason.Text = closures[i].Name;
					// Setting i to Count ends the loop, so the first all-day closure's name is the
					// one shown and no later closures are added.
					i = closures.Count;
				}
				else
				{
					cwTimes.AddSection(closure.StartDate, closure.EndDate, Color.Gray, true);
				}
			}
			
			// An all-day closure hides the bar behind the red reason label and disables selection
			// for this row.
			if (AllDayClosure)
			{
				cwTimes.Visible = false;
				lblClosureReason.Visible = true;
				
				cbSelected.Enabled = false;
			}
			else
			{
				cwTimes.Visible = true;
				lblClosureReason.Visible = false;
		
				if (bookings == null || ReloadAll)
				{
					if (bookings == null) bookings = new BookingDataCollection();
					bookings.LoadOneDay(Booking.BookingStart, fBookingLocation);
				}
				
				for (int i=0; i<bookings.Count; i++)
				{
					BookingData bookRef = bookings[i];
					
					// The booking being edited is skipped by ID so it is not drawn against itself.
					// Each other booking adds a yellow section widened by its set-up and strike
					// minutes, then a red section for the booked time. For example, a booking from
					// 10:00 to 12:00 with 30 set-up and 15 strike minutes gives yellow 09:30–12:15
					// and red 10:00–12:00.
					if (bookRef.ID != Booking.ID)
					{
						TimeSpan bookingStart = bookRef.BookingStart.TimeOfDay;
						TimeSpan bookingEnd = bookRef.BookingEnd.TimeOfDay;
						TimeSpan actualStart = bookingStart.Subtract(new TimeSpan(0,bookRef.GetSetUpMins(),0));
						TimeSpan actualEnd = bookingEnd.Add(new TimeSpan(0,bookRef.GetStrikeMins(),0));
						
						cwTimes.AddSection(actualStart, actualEnd, Color.Yellow, false);
						cwTimes.AddSection(bookingStart, bookingEnd, Color.Red, true);
					}
				}
				
				// A row whose bar is invalid cannot be newly ticked, but a row that is already
				// ticked stays enabled so it can still be unticked.
				cbSelected.Enabled = (!cwTimes.Invalid || this.Selected);
			}
			
			SelectBackColor();
			this.Invalidate();
		}

		public event LocationTimeBarEventHandler SelectChanged;
		public event LocationTimeBarEventHandler TimeChanged;

		/// <summary>
		/// Colour precedence: an all-day closure is silver; invalid and selected is red; invalid
		/// but not selected is silver; selected is lime; a warning is yellow; anything else is
		/// white.
		/// </summary>
		private void SelectBackColor()
		{
			if (AllDayClosure)
			{
				this.BackColor = Color.Silver;
				return;
			}
				
			if (cwTimes.Invalid)
			{
				if (this.Selected)
				{
					this.BackColor = Color.Red;
					return;
				}
				
				this.BackColor = Color.Silver;
				return;
			}			
			
			if (this.Selected) {this.BackColor = Color.Lime; return;}
			
			if (cwTimes.Warning) {this.BackColor = Color.Yellow; return;}
			
			this.BackColor = Color.White;
		}
		
		/// <summary>
		/// The text columns line up with LocationTimeBarsHeaderControl. The name is right-aligned
		/// in x 4–84, the price right-aligned in 554–654, and the occupants centred in 654–704.
		/// Each is vertically centred over the 45-pixel height and trimmed with an ellipsis.
		/// </summary>
		private void LocationTimeBarControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			StringFormat formatFar = new StringFormat();
			formatFar.Alignment = StringAlignment.Far;
			formatFar.LineAlignment = StringAlignment.Center;
			formatFar.Trimming = StringTrimming.EllipsisCharacter;
			
			StringFormat formatCenter = new StringFormat();
			formatCenter.Alignment = StringAlignment.Center;
			formatCenter.LineAlignment = StringAlignment.Center;
			formatCenter.Trimming = StringTrimming.EllipsisCharacter;
			
			Brush textBrush = new SolidBrush(this.ForeColor);
			
			g.DrawString(LocationName, fLocationNameFont, textBrush, new RectangleF(4,0,80,45), formatFar);
			g.DrawString(Price, fLocationDataFont, textBrush, new RectangleF(554,0,100,45), formatFar);
			g.DrawString(MaxOccupants, fLocationDataFont, textBrush, new RectangleF(654,0,50,45), formatCenter);
			
			textBrush.Dispose();
			formatFar.Dispose();
			formatCenter.Dispose();
		}
		
		/// <summary>
		/// Listeners can veto the change through args.Cancel. The box is then flipped back, which
		/// raises CheckedChanged again, so this handler and SelectChanged run once more with the
		/// restored value.
		/// </summary>
		private void cbSelected_CheckedChanged(object sender, EventArgs e)
		{
			if (this.SelectChanged != null)
			{
				LocationTimeBarEventArgs args = new LocationTimeBarEventArgs(this.BookingLocation, cbSelected.Checked);
				this.SelectChanged(this, args);
				
				if (args.Cancel) cbSelected.Checked = !cbSelected.Checked;
			}
			
			cbSelected.Enabled = (!cwTimes.Invalid || this.Selected);
			
			SelectBackColor();
			this.Invalidate();
		}
		
		/// <summary>
		/// Passes the bar's new start and end to TimeChanged listeners; nothing here writes the
		/// times back to the booking.
		/// </summary>
		private void cwTimes_TimesChanged(object sender, EventArgs e)
		{
			CWTimeRangeControl control = sender as CWTimeRangeControl;
			if (control == null) return;
			
			if (this.TimeChanged != null)
			{
				LocationTimeBarEventArgs args = new LocationTimeBarEventArgs(this.BookingLocation, control.BarStart, control.BarEnd);
				this.TimeChanged(this, args);
			}
		}
	}
}
