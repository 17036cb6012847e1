/*
 * Holds location charge records loaded from the LocationCharge table and picks the ones that apply
 * to a location, a booking or an hourly slot. LoadFromSQL replaces the contents and attaches a
 * shared action handler to each item. The selection methods each return a new collection or a
 * single item and leave this collection unchanged. The remaining methods fill combo boxes, list
 * boxes and list views from the items.
 */
using System;
using System.Data;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Summary description for LocationChargeDataCollection.
	/// </summary>
	public class LocationChargeDataCollection : CWTabDropTreeDataCollection
	{
		public LocationChargeDataCollection()
		{
			// Items are sorted by number, not as text.
			NumericSort = true;
		}

		public LocationChargeData this[int index]
		{
			get { return (LocationChargeData)List[index]; }
			set { List[index] = value; }
		}

		public void Add(LocationChargeData value)
		{
			List.Add(value);
		}

		public bool Contains(LocationChargeData value)
		{
			return List.Contains(value);
		}

		public int IndexOf(LocationChargeData value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, LocationChargeData value)
		{
			List.Insert(index, value);
		}

		public void Remove(LocationChargeData value)
		{
			List.Remove(value);
		}

		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			LoadFromSQL("SELECT * FROM LocationCharge", eventHandler);
		}

		/// <summary>
		/// If the query returns no data set, the current items are kept. Otherwise the list is
		/// cleared and rebuilt in row order, with eventHandler subscribed to every new item.
		/// </summary>
		public void LoadFromSQL(string SQL, CWTabDropTreeDataActionHandler eventHandler)
		{
			DataSet dataSet = CWDatabase.GetDataSet(SQL);
			if (dataSet == null)
				return;

			List.Clear();
			for (int i = 0 ; i < dataSet.Tables[0].Rows.Count ; i++)
			{
				LocationChargeData item = new LocationChargeData(dataSet.Tables[0].Rows[i]);
				item.Action += eventHandler;
				List.Add(item);
			}
		}

		/// <summary>
		/// A charge with no locations applies everywhere, so it is always included.
		/// </summary>
		public LocationChargeDataCollection GetChargesForLocation(LocationData Location)
		{
			LocationChargeDataCollection ret = new LocationChargeDataCollection();
			for (int i = 0 ; i < Count; i++)
			{
				if (this[i].Locations.Count == 0)
					ret.Add(this[i]);
				else if (this[i].Locations.Contains(Location))
					ret.Add(this[i]);
			}

			return ret;
		}

		/// <summary>
		/// Reads the application-wide charge list, not this instance. A charge with no locations
		/// always matches. With LocationsAND set, every one of its locations must be in Locations.
		/// Otherwise one shared location is enough. For example, a charge on A and B matches a
		/// booking on A alone only in the second mode.
		/// </summary>
		public static LocationChargeDataCollection GetChargesForBooking(LocationDataCollection Locations, CustomerData customer)
		{
			LocationChargeDataCollection ret = new LocationChargeDataCollection();

			for (int i = 0 ; i < MainForm.DataSystem.LocationCharges.Count ; i++)
			{
				LocationChargeData charge = MainForm.DataSystem.LocationCharges[i];

				if (charge == null)
					continue;

				// Check that we have all the locations in our list
				bool bMatches = true;
				if (charge.Locations.Count > 0)
				{
					if (charge.LocationsAND)
					{
						for (int j = 0 ; j < charge.Locations.Count ; j++)
						{
							if (!Locations.Contains(charge.Locations[j]))
							{
								bMatches = false;
							}
						}
					}
					else
					{
						bMatches = false;
						for (int j = 0 ; j < charge.Locations.Count ; j++)
						{
							if (Locations.Contains(charge.Locations[j]))
							{
								bMatches = true;
							}
						}
					}
				}
								
				if (bMatches)
					ret.Add(charge);
			}
			return ret;
		}

		/// <summary>
		/// Find the highest ID in use
		/// </summary>
		public int GetMaxID()
		{
			// Returns 0 for an empty collection.
			int  ID = 0;
			for (int i = 0 ; i < Count ; i++)
			{
				if (this[i].ID > ID)
					ID = this[i].ID;
			}
			return ID;
		}

		/// <summary>
		/// Using the specified ID, attempts to find an item in the collection.
		/// </summary>
		public LocationChargeData Find(int ID)
		{
			for (int i = 0 ; i < Count ; i++)
			{
				if (this[i].ID == ID)
					return this[i];
			}
			return null;
		}

		/// <summary>
		/// Load the combo box with all the items
		/// </summary>
		public void LoadIntoCWImageComboBox(CWImageComboBox combo)
		{
			combo.Items.Clear();
			for (int i = 0 ; i < Count ; i++)
			{
				combo.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]));
			}
		}

		/// <summary>
		/// Load the list box with all the items
		/// </summary>
		public void LoadIntoCWImageListBox(CWImageListBox listbox)
		{
			listbox.Items.Clear();
			for (int i = 0 ; i < Count ; i++)
			{
				listbox.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]));
			}
		}

		/// <summary>
		/// Load the list view with all the items
		/// </summary>
		public void LoadIntoListView(System.Windows.Forms.ListView lv, string ParentClassName)
		{
			LoadIntoListView(lv, ParentClassName, null);
		}

		/// <summary>
		/// selCharge is compared by reference, and only that item is checked. Passing null leaves
		/// every row unchecked.
		/// </summary>
		public void LoadIntoListView(System.Windows.Forms.ListView lv, string ParentClassName, LocationChargeData selCharge)
		{
			lv.Items.Clear();
			for (int i = 0 ; i < Count ; i++)
			{
				System.Windows.Forms.ListViewItem lvitem = new System.Windows.Forms.ListViewItem();
				this[i].LoadIntoListViewItem(lvitem, lv);
				lv.Items.Add(lvitem);
				if (selCharge == this[i])
					lv.Items[lv.Items.Count-1].Checked = true;
			}
		}

		/// <summary>
		/// The charge removes itself, with this collection passed as its owner.
		/// </summary>
		public void Delete(LocationChargeData charge)
		{
			charge.Delete(this);
		}

		/// <summary>
		/// Picks the cheapest hourly charge that is valid for the booking at the time of the given
		/// quarter. For example, valid rates of 12 and 9 give the 9 charge. On a tie the earlier
		/// item is kept, because the comparison is strict. Returns null if no charge is valid.
		/// </summary>
		public LocationChargeData GetBestHourlyRateForBooking(BookingData booking, int Quarter)
		{
			LocationChargeData found = null;
			TimeSpan time = LocationChargeData.GetTimeFromQuarter(Quarter);
			for (int i = 0 ; i < Count ; i ++)
			{
				if (this[i].RateType == LocationChargeType.Hourly	&&
					this[i].IsRateValid(booking, time))
				{
					if (found == null)
						found = this[i];
					else if (found.Charge > this[i].Charge)
						found = this[i];
				}
			}

			return found;
		}
	}
}
