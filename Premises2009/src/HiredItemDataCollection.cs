/*
 * Holds the items hired for one booking, identified by BookingID, and wires each loaded or added
 * item to MainForm.DataSystem.DataSystemData_InternalAction. Items are matched by location,
 * hireable item and booking, priced through their own GetPrice, and saved by replacing all of the
 * booking's BookingHiredItem rows. LoadForItem instead gathers one hireable item's hires that
 * overlap a given booking.
 */
using CWSystem2;
using GarleLia;
using System.Data;
using System.Text;

namespace Premises2009
{
	public class HiredItemDataCollection : CWTabDropTreeDataCollection
	{
		public int BookingID;

		public HiredItemData this[int index]
		{
			get {return (HiredItemData)List[index];}
			set {List[index] = value;}
		}

		public void Add(HiredItemData value)
		{
			List.Add(value);
		}

		public bool Contains (HiredItemData value)
		{
			return (List.Contains(value));
		}

		public int IndexOf(HiredItemData value)
		{
			return (List.IndexOf(value));
		}

		public void Insert(int index, HiredItemData value)
		{
			List.Insert(index, value);
		}

		public void Remove(HiredItemData value)
		{
			List.Remove(value);
		}

		public void LoadForBooking(int BookingID)
		{
			// BookingID is set before the query runs, so it changes even when the query fails and
			// the old items stay in the list.
			this.BookingID = BookingID;
			string queryString = "SELECT * FROM BookingHiredItem WHERE BookingID = " + BookingID;
			DataSet dataSet = CWDatabase.GetDataSet (queryString);
			if (dataSet == null)
				return;
			List.Clear ();
			for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
			{
				HiredItemData data = new HiredItemData (dataSet.Tables[0].Rows[i]);
				data.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
				List.Add(data);
			}
		}

		/// <summary>
		/// Re-derives each item's rate from its hireable item's effective, possibly inherited,
		/// rate. It then copies that rate's percentage, takes the base rate from the item's Charge
		/// and recomputes the total with GetPrice, so the stored figures follow the current rates
		/// and charges.
		/// </summary>
		public void UpdatePrices(BookingData booking)
		{
			for (int i = 0; i < this.Count; i++)
			{
				HiredItemData item = this[i];

				item.SalesTaxRate = item.Extra.GetEffectiveSalesTaxRate();
				item.SalesTaxPercentage = item.SalesTaxRate.RatePercent;

				item.BaseRate = item.Extra.Charge;
				item.TotalRate = item.GetPrice(booking, false);
			}
		}

		public void Save()
		{
			// A collection with no booking, such as one built by GetByLocation, writes nothing.
			// Otherwise every existing row for the booking is deleted and one row is inserted per
			// item, so the table ends up matching the list. Each item is stamped with this
			// BookingID first.
			if (this.BookingID == 0)
				return;
			CWDatabase.ExecuteQuery("DELETE FROM BookingHiredItem WHERE BookingID = " + BookingID);
			for (int i = 0; i < Count; i++)
			{
				HiredItemData data = this[i];
				data.BookingID = this.BookingID;
				// Dates are written as #MM/dd/yyyy HH:mm:ss# literals in the invariant culture, so
				// the month always comes first whatever the machine's locale. Money and
				// percentages are written with two decimals.
				string queryStr = "INSERT INTO BookingHiredItem(BookingID, HireableItemID, LocationID, StartTime, EndTime, Qty, BaseRate, VATRateID, TotalRate, VATPercentage) VALUES ("
								  + BookingID.ToString() + ", " 
								  + data.Extra.ID.ToString() + ", " 
								  + data.Location.ID.ToString() + ", #" 
								  + data.StartTime.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#, #" 
								  + data.EndTime.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#, " 
								  + data.Qty.ToString() + ", " 
								  + data.BaseRate.ToString ("0.00") + ", " 
								  + data.SalesTaxRate.ID.ToString() + ", " 
								  + data.TotalRate.ToString ("0.00") + ", " 
								  + data.SalesTaxRate.RatePercent.ToString ("0.00") + ")";
				CWDatabase.ExecuteQuery(queryStr);
			}
		}


		/// <summary>
		/// A null Location sums every item; otherwise only items at that location, compared by
		/// reference, are added.
		/// </summary>
		public double GetHireFees(LocationData Location, BookingData Booking)
		{
			double total = 0;
			for (int i = 0; i < Count; i++)
				if (Location == null || this[i].Location == Location)
					total += this[i].GetPrice(Booking);
			return total;
		}

		public HiredItemData Find (LocationData Location, HireableItemData Extra, BookingData Booking)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Location and item are matched by reference, and the booking by ID.
				if (this[i].Location == Location && this[i].Extra == Extra && this[i].BookingID == Booking.ID)
					return this[i];
			}
			return null;
		}

		public bool Contains (LocationData Location, HireableItemData Extra, BookingData Booking)
		{
			return (Find(Location, Extra, Booking) != null);
		}

		public void Add (LocationData Location, HireableItemData Extra, BookingData Booking, 
			System.DateTime StartTime, System.DateTime EndTime)
		{
			// Adds or updates. An existing match keeps its quantity and gets new times and prices.
			// Otherwise a new item is created for the booking and wired for actions.
			HiredItemData item = Find (Location, Extra, Booking);
			if (item == null)
			{
				item = new HiredItemData (Location, Extra, Booking.ID);
				item.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
				this.Add (item);
			}
			item.StartTime = StartTime;
			item.EndTime = EndTime;
			item.SalesTaxRate = Extra.SalesTaxRate;
			item.BaseRate = Extra.GetPrice(Booking, false);
		}

		public void Remove (LocationData Location, HireableItemData Extra, BookingData Booking)
		{
			HiredItemData data = Find (Location, Extra, Booking);
			if (data != null)
				Remove(data);
		}

		public override string ToString()
		{
			return ToString (true);
		}

		public string ToString (bool ShowLocations)
		{
			// Each entry is prefixed with ", " and the first two characters are removed at the
			// end. Two items give "Projector (Hall), Screen (Hall)", and an empty list gives "(no
			// items)".
			StringBuilder builder = new StringBuilder (255);
			for (int i = 0 ; i < Count ; i++)
			{
				builder.Append (", ");
				builder.Append (this[i].Extra.Name);
				if (ShowLocations)
				{
					builder.Append (" (");
					builder.Append (this[i].Location.Name);
					builder.Append (")");
				}
			}
			if (builder.Length < 2)
				return "(no items)";
			builder.Remove (0,2);
			return builder.ToString();
		}
		
		//use this in the hire screen where location is null
		public string ToStringForLocation (LocationData Location)
		{
			StringBuilder builder = new StringBuilder (255);
			for (int i = 0 ; i < Count ; i++)
			{
				if (this[i].Location == Location)
				{
					builder.Append (", ");
					builder.Append (this[i].Extra.Name);
				
					// Quantities above one are shown as a suffix, as in "Chair x3, Table".
					if (this[i].Qty > 1)
					{
						builder.Append(" x");
						builder.Append(this[i].Qty.ToString());
					}
				}
			}
			if (builder.Length < 2)
				return "(no items)";
			builder.Remove (0,2);
			return builder.ToString();
		}

		/// <summary>
		/// Loads every hire of this item, then keeps only those overlapping the booking's span,
		/// with touching ends counting as overlap: a booking from 10:00 to 12:00 keeps a hire from
		/// 12:00 to 14:00. Fixed or non-moveable items must also be at the given location.
		/// BookingID is left unchanged.
		/// </summary>
		public void LoadForItem (HireableItemData Extra, BookingData Booking, LocationData Location)
		{
			string queryString = "SELECT * FROM BookingHiredItem WHERE HireableItemID = " + Extra.ID;
			DataSet dataSet = CWDatabase.GetDataSet (queryString);
			if (dataSet == null)
				return;
			List.Clear ();
			for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
			{
				HiredItemData data = new HiredItemData (dataSet.Tables[0].Rows[i]);
				data.Action += new CWTabDropTreeDataActionHandler(MainForm.DataSystem.DataSystemData_InternalAction);
				
				//is this record relevant?
				
				bool isok = true;
				
				//doesn't matter for moveable items what location they were hired from
				
				if (data.Extra.Moveable == MoveableType.fixed_listed || data.Extra.Moveable == MoveableType.not_moveable)
				{
					if (data.Location != Location)
						isok = false;
				}
				
				//outside the dates for the booking?
				
				if (data.StartTime > Booking.BookingEnd || data.EndTime < Booking.BookingStart)
					isok = false;

				if (isok)
					List.Add(data);
			}
		}

		public HiredItemDataCollection GetByLocation (LocationData Location)
		{
			// The new collection shares the same item objects and has BookingID 0, so its Save
			// does nothing.
			HiredItemDataCollection coll = new HiredItemDataCollection ();
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Location == Location)
					coll.Add (this[i]);
			}
			return coll;
		}
		
		public bool IncludesLocation (LocationData Location)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Location == Location)
					return true;
			}
			return false;
		}
	}
}
