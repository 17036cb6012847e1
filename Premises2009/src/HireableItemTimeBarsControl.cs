/*
 * Shows one HireableItemTimeBarControl row for each non-archived extra that applies to the
 * booking's location, stacked 45 pixels apart. LoadExtras clears the old rows and builds new ones.
 * A hired item already on the booking is reused and shown as selected; otherwise an unselected
 * default spanning the whole booking is created. Each row's select, quantity and times events are
 * raised again with this control as sender. Availability checks and fee totals walk the child
 * rows, while ReadOnly, Booking and BookingChanged push state down to them; changing Booking or
 * BookingLocation never adds or removes rows, only LoadExtras does.
 */
using Premises2009;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
    public class HireableItemTimeBarsControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds designer components and is disposed only when Dispose is called with disposing
        /// true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public HireableItemTimeBarsControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Child rows in Controls are released by the base UserControl dispose, so only components
        /// needs handling here.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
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
        /// Booking whose extras are listed; while it is null, LoadExtras leaves the control with no
        /// rows.
        /// </summary>
        BookingData fBooking = null;
        public BookingData Booking
        {
            get { return fBooking; }
            // Only relinks rows already built, through SetBookings; rows are not rebuilt until
            // LoadExtras runs.
            set
            {
                fBooking = value;
                SetBookings();
            }
        }

        bool fReadOnly = false;
        public bool ReadOnly
        {
            get { return fReadOnly; }
            // Applies the new value to every existing row at once; rows built later read ReadOnly
            // in LoadExtras.
            set
            {
                fReadOnly = value;
                SetReadOnly();
            }
        }

        LocationData fBookingLocation = null;
        public LocationData BookingLocation
        {
            get { return fBookingLocation; }
            set
            {
                fBookingLocation = value;
                SetBookings();
            }
        }

        /// <summary>
        /// Handed to each row when it is created, so a later change repaints this control but does
        /// not reach rows already built.
        /// </summary>
        System.Drawing.Font fExtraNameFont = new Font("Arial", 8);
        public System.Drawing.Font ExtraNameFont
        {
            get { return fExtraNameFont; }
            set
            {
                fExtraNameFont = value;
                Invalidate();
            }
        }

        System.Drawing.Font fExtraDataFont = new Font("Arial", 8);
        public System.Drawing.Font ExtraDataFont
        {
            get { return fExtraDataFont; }
            set
            {
                fExtraDataFont = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Forwarded from a child row with the row's event args passed on unchanged.
        /// </summary>
        public event HireableItemTimeBarEventHandler SelectChanged;
        public event HireableItemTimeBarEventHandler QuantityChanged;
        public event HireableItemTimeBarEventHandler TimesChanged;

        /// <summary>
        /// Stops at the first selected row that reports itself unavailable; unselected rows are
        /// ignored, and with no rows the result is true.
        /// </summary>
        public bool IsAvailable()
        {
            //make sure all are available
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl ltbc = (Controls[i] as HireableItemTimeBarControl);
                if (ltbc != null)
                {
                    if (ltbc.Selected)
                        if (ltbc.IsAvailable() == false)
                            return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the fields directly rather than through the setters, so SetBookings does not run on
        /// rows that are about to be removed.
        /// </summary>
        public void LoadExtras(BookingData Booking, LocationData BookingLocation)
        {
            fBooking = Booking;
            fBookingLocation = BookingLocation;
            LoadExtras();
        }

        public void LoadExtras()
        {
            // Old rows go first so that a reload never shows an extra twice.
            DeleteControls();
            if (Booking == null)
                return;

            int row = 0;
            for (int i = 0; i < MainForm.DataSystem.Extras.Count; i++)
            {
                HireableItemData ext = MainForm.DataSystem.Extras[i];
                if (!ext.Archived)
                {
                    if (ext.IncludesLocation(BookingLocation))
                    {
                        // The hired item is looked up by location, extra and booking; the selected
                        // flag records whether it already belonged to the booking.
                        HiredItemData hid = fBooking.HiredExtras.Find(fBookingLocation, ext, fBooking);
                        if(hid == null)
                        {
                            hid = MainForm.DataSystem.CreateHiredItemData(fBookingLocation, ext, fBooking.ID);
                            hid.StartTime = fBooking.BookingStart;
                            hid.EndTime = fBooking.BookingEnd;
                            hid.Qty = 1;
                            hid.Selected = false;
                        }
                        else
                        {
                            hid.Selected = true;
                        }
                        HireableItemTimeBarControl hitbc = new HireableItemTimeBarControl(hid, fBooking);
                        // Row counts only extras that were added, so skipped extras leave no gaps:
                        // the third row sits at y = 90 and is 24 pixels narrower than this
                        // control.
                        hitbc.Location = new System.Drawing.Point(0, ((row) * 45));
                        hitbc.Size = new System.Drawing.Size(Width - 24, 45);
                        hitbc.Visible = true;
                        hitbc.Name = "HireableItemTimeBarContol" + row.ToString();
                        hitbc.ExtraDataFont = fExtraDataFont;
                        hitbc.ExtraNameFont = fExtraNameFont;
                        hitbc.TabIndex = row;
                        // The shown hour range rounds the end up to a whole hour: a booking from
                        // 09:15 to 17:30 shows hours 9 to 18, and one ending at 17:00 shows up to
                        // 17.
                        hitbc.ShowStartHour = Booking.BookingStart.Hour;
                        if (Booking.BookingEnd.Minute > 0)
                            hitbc.ShowEndHour = Booking.BookingEnd.Hour + 1;
                        else
                            hitbc.ShowEndHour = Booking.BookingEnd.Hour;

                        hitbc.Selected = hid.Selected;
                        hitbc.SelectChanged += new HireableItemTimeBarEventHandler(hitbc_SelectChanged);
                        hitbc.QuantityChanged += new HireableItemTimeBarEventHandler(hitbc_QuantityChanged);
                        hitbc.TimesChanged += new HireableItemTimeBarEventHandler(hitbc_TimesChanged);
                        // In read-only mode rows are still built but disabled.
                        hitbc.Enabled = !ReadOnly;
                        Controls.Add(hitbc);
                        row = row+1;
                    }
                }
            }
            Invalidate();
        }

        private void SetReadOnly()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl ltbc = (Controls[i] as HireableItemTimeBarControl);
                if (ltbc != null)
                {
                    ltbc.Enabled = !ReadOnly;
                }
            }
        }

        /// <summary>
        /// All three handlers re-raise the child event only when someone has subscribed.
        /// </summary>
        void hitbc_TimesChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (TimesChanged != null)
                TimesChanged(this, e);
        }

        void hitbc_QuantityChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (QuantityChanged != null)
                QuantityChanged(this, e);
        }

        void hitbc_SelectChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (SelectChanged != null)
                SelectChanged(this, e);
        }

        /// <summary>
        /// Gives every existing row the current Booking, which may be null.
        /// </summary>
        private void SetBookings()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl hitbc = (Controls[i] as HireableItemTimeBarControl);
                if (hitbc != null)
                {
                    hitbc.LinkedBooking = Booking;
                }
            }
        }

        /// <summary>
        /// Passes ReloadAll unchanged to each row's Reload; how much a row reloads is decided by
        /// the row itself.
        /// </summary>
        public void BookingChanged(bool ReloadAll)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl hitbc = (Controls[i] as HireableItemTimeBarControl);
                if (hitbc != null)
                {
                    hitbc.Reload(ReloadAll);
                }
            }
        }

        private void DeleteControls()
        {
            // Walks backwards because RemoveAt moves later controls down one index, and going
            // forwards would skip the control right after each one removed.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                // Controls that are not time bar rows are left in place.
                if (Controls[i] is HireableItemTimeBarControl)
                {
                    Control removed = Controls[i];
                    Controls.RemoveAt(i);
                    // Disposed only after it has been taken out of Controls, since removing a
                    // control does not free it.
                    removed.Dispose();
                }
            }
        }

        public string GetAvailableString()
        {
            // Text form of GetAvailable, which uses the same selected-rows check as IsAvailable.
            if (GetAvailable())
                return "Available";
            else
                return "Conflict";
        }

        public bool GetAvailable()
        {
            //make sure all are available
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl hitbc = (Controls[i] as HireableItemTimeBarControl);
                if (hitbc != null)
                {
                    if (hitbc.Selected)
                        if (hitbc.IsAvailable() == false)
                            return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds BookedPrice from every row, whether selected or not; with no rows the total is 0.
        /// </summary>
        public double GetExtraFees()
        {
            double total = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                HireableItemTimeBarControl hitbc = (Controls[i] as HireableItemTimeBarControl);
                if (hitbc != null)
                {
                    total += hitbc.BookedPrice;
                }
            }
            return total;
        }
    }
}
