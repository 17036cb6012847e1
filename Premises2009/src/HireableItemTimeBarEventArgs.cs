using System;
using System.Windows.Forms;

namespace Premises2009
{
	/// <summary>Arguments of location event</summary>
	public delegate void HireableItemTimeBarEventHandler( object sender, HireableItemTimeBarEventArgs e );

	/// <summary>Arguments of location event</summary>
	public class HireableItemTimeBarEventArgs
	{
		/// <summary>Selected already?</summary>
        public bool Selected;

		/// <summary>Hireable item</summary>
		public HireableItemData Extra;

		/// <summary>Location</summary>
		public LocationData Location;

		/// <summary>StartTime of booking</summary>
		public TimeSpan StartTime = new TimeSpan(9,0,0);

		/// <summary>EndTime of booking</summary>
		public TimeSpan EndTime = new TimeSpan(17,0,0);

		/// <summary>Quantity to book</summary>
		public int Quantity = 1;

        /// <summary>Default constructor</summary>
        public HireableItemTimeBarEventArgs()
        {
        }
		/// <summary>Constructor</summary>
        public HireableItemTimeBarEventArgs(bool Selected, HireableItemData Extra, LocationData Location, TimeSpan StartTime, TimeSpan EndTime, int Quantity )
        {
            this.Selected = Selected;
            this.Extra = Extra;
            this.Location = Location;
            this.StartTime = StartTime;
            this.EndTime = EndTime;
            this.Quantity = Quantity;
        }
	}
}
