/*
 * Shows one LocationTimeBarControl for each non-archived location of the current booking, stacked
 * vertically in a scrolling panel. Booking must be set before LoadLocations is called.
 * LoadLocations rebuilds the bars, marks those already in the booking as selected and wires their
 * events. Changes to Booking, the fonts and ReadOnly are pushed to every existing bar, and each
 * bar's SelectChanged and TimeChanged events are re-raised from this control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
	public class LocationTimeBarsControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Applied to each bar as it is created, and again whenever the matching font property
		/// changes.
		/// </summary>
		private	System.Drawing.Font fLocationNameFont = new Font("Arial", 8);
		private System.Drawing.Font fLocationDataFont = new Font("Arial", 8);
		private System.Drawing.Font fHeaderFont = new Font("Arial", 8, FontStyle.Bold);

		public LocationTimeBarsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		public event LocationTimeBarEventHandler SelectChanged;
		public event LocationTimeBarEventHandler TimeChanged;

		/// <summary>
		/// Check to see if all the selected locations are available
		/// </summary>
		public bool IsAvailable()
		{
			// Only selected bars are checked; with no bars, or none selected, the result is true.
			for (int i = 0; i < Controls.Count; i++)
			{
				LocationTimeBarControl ltbc = Controls[i] as LocationTimeBarControl;
				if (ltbc != null)
				{
						if (ltbc.Selected)
							if (!ltbc.IsAvailable())
								return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Loads the locations from the db and displays them
		/// </summary>
		public void LoadLocations()
		{
			// Old bars are removed first, so a missing booking or location list leaves the control
			// empty.
			DeleteControls();
			if (Booking == null)
				return;
			if (MainForm.DataSystem.Locations == null)
				return;

			// j counts only the bars actually added, so archived locations leave no gap: the third
			// shown bar (j = 2) sits at y = 16 + 2 × 45 = 106.
			int j = 0;
			for (int i = 0; i < MainForm.DataSystem.Locations.Count; i++)
			{
				LocationData ld = MainForm.DataSystem.Locations[i];
				if (ld.Archived)
					continue;
				LocationTimeBarControl ltbc = new LocationTimeBarControl(ld, fBooking);
				ltbc.Location = new System.Drawing.Point(0, 16 + j * 45);
				ltbc.Size = new System.Drawing.Size(this.Width - 24, 45);
				if (Booking.Locations.Contains(ld))
					ltbc.Selected = true;
				ltbc.Visible = true;
				ltbc.Name = "LocationTimeBarContol" + j.ToString();
				ltbc.LocationDataFont = fLocationDataFont;
				ltbc.LocationNameFont = fLocationNameFont;
				ltbc.TabIndex = j;
				ltbc.SelectChanged += new LocationTimeBarEventHandler(ltbc_SelectChanged);
				ltbc.TimeChanged += new LocationTimeBarEventHandler(ltbc_TimeChanged);
				// New bars pick up the current ReadOnly setting here, because SetReadOnly only
				// reaches bars that already exist.
				ltbc.Enabled = !fReadOnly;
				Controls.Add(ltbc);
				j++;
			}
			Invalidate();
		}

		private void SetReadOnly()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				LocationTimeBarControl ltbc = Controls[i] as LocationTimeBarControl;
				if (ltbc != null)
					ltbc.Enabled = !ReadOnly;
			}
		}

		/// <summary>
		/// Re-raises the child's event with this control as sender and the same args object, so a
		/// subscriber's changes to it, such as Cancel, land on the instance the child passed.
		/// </summary>
		private void ltbc_TimeChanged(object sender, LocationTimeBarEventArgs e)
		{
			if (TimeChanged != null)
				TimeChanged(this, e);
		}

		private void ltbc_SelectChanged(object sender, LocationTimeBarEventArgs e)
		{
			if (SelectChanged != null)
				SelectChanged(this, e);
		}

		private BookingData fBooking;
		public BookingData Booking
		{
			get{return fBooking;}
			set
			{
				// Passes the booking to the existing bars without rebuilding them; call
				// LoadLocations to change which bars are shown or selected.
				fBooking = value;
				SetBookings();
			}
		}

		private void SetBookings()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				LocationTimeBarControl ltbc = Controls[i] as LocationTimeBarControl;
				if (ltbc != null)
					ltbc.Booking = Booking;
			}
		}

		public System.Drawing.Font LocationNameFont { get => fLocationNameFont; set { fLocationNameFont = value; SetFonts(); Invalidate(); } }
		public System.Drawing.Font LocationDataFont { get => fLocationDataFont; set { fLocationDataFont = value; SetFonts(); Invalidate(); } }

		private void SetFonts()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				LocationTimeBarControl ltbc = Controls[i] as LocationTimeBarControl;
				if (ltbc != null)
				{
					ltbc.LocationDataFont = fLocationDataFont;
					ltbc.LocationNameFont = fLocationNameFont;
				}
			}
		}
		/// <summary>
		/// Changing this only repaints the control; it is not passed to the bars.
		/// </summary>
		public System.Drawing.Font HeaderFont { get => fHeaderFont; set { fHeaderFont = value; Invalidate(); } }

		private bool fReadOnly;
		public bool ReadOnly
		{
			get { return fReadOnly; }
			set 
			{
				fReadOnly = value;
				SetReadOnly();	
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LocationTimeBarsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Name = "LocationTimeBarsControl";
			this.Size = new System.Drawing.Size(750, 146);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Asks each bar to reload and passes ReloadAll through unchanged.
		/// </summary>
		public void BookingChanged(bool ReloadAll)
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				LocationTimeBarControl ltbc = Controls[i] as LocationTimeBarControl;
				if (ltbc != null)
					ltbc.Reload(ReloadAll);
			}
		}

		private void DeleteControls()
		{
			// Walks backwards because RemoveAt shifts later indexes down; each removed bar is
			// disposed after it leaves the collection.
			for (int i = Controls.Count - 1; i >= 0; i--)
			{
				if (Controls[i] is LocationTimeBarControl)
				{
					Control c = Controls[i];
					Controls.RemoveAt(i);
					c.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Carries either a selection change (Location and Selected) or a time change (Location,
	/// StartTime and EndTime), depending on the constructor used; both times default to zero.
	/// </summary>
	public class LocationTimeBarEventArgs
	{
		public LocationData Location;
		public bool Selected;
		public TimeSpan StartTime = new TimeSpan(0);
		public TimeSpan EndTime = new TimeSpan(0);
		/// <summary>
		/// Handlers can set this, and the bar that raised the event sees the change because the
		/// args object is shared.
		/// </summary>
		public bool Cancel;

		public LocationTimeBarEventArgs()
		{}

		public LocationTimeBarEventArgs(LocationData Location, bool Selected)
		{
			this.Location = Location;
			this.Selected = Selected;
		}

		public LocationTimeBarEventArgs(LocationData Location, TimeSpan StartTime, TimeSpan EndTime)
		{
			this.Location = Location;
			this.StartTime = StartTime;
			this.EndTime = EndTime;
		}
	}
}
