/*
 * Represents a hireable item stored in the HireableItem table. It loads the item from a DataRow,
 * writes it back through a save-info field list, and keeps its allowed locations as link rows in
 * HireableItemLocation. Its class (the parent node), sales tax rate and locations are resolved
 * through MainForm.DataSystem. Pricing combines Charge and Basis with a booking's length or
 * occupants, then adds tax from the item's own rate or, failing that, its class's rate. DoGetParam
 * turns fields into display strings by name, and passes dotted names on to the class, image or tax
 * rate; Save and SaveLocations raise list notifications through DoAction when given ActionData.
 */
using System;
using System.Data;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Summary description for HireableItemData.
	/// </summary>
	public class HireableItemData : PremisesData
	{
        public double Charge;
        public ChargeBasis Basis;
        public int SetUpMins;
        public int StrikeMins;
        public HireableItemClassData Class;
        public SalesTaxRateData SalesTaxRate;
        /// <summary>
        /// Defaults to 1 for a new item; LoadData overwrites it from the NumAvailable column.
        /// </summary>
        public int NumAvailable = 1;
        public AvailabilityType Available;
        /// <summary>
        /// This default lets a new item be used at any location; see IncludesLocation.
        /// </summary>
        public MoveableType Moveable = MoveableType.moveable_anywhere;

        /// <summary>
        /// Starts empty so that LocationText and IncludesLocation work before LoadLocations
        /// replaces the collection with the stored list.
        /// </summary>
        public LocationDataCollection Locations = new LocationDataCollection();
        public string LocationText
        {
            get { return Locations.ToString(); }
        }

        /// <summary>
        /// Maps a parameter name to its display text; unmatched names fall through to the
        /// dotted-name split and then to "(unknown field)".
        /// </summary>
        protected override string DoGetParam(string ParamName)
        {
            // Uses a thousands separator and two decimals, so 1234.5 is shown as 1,234.50 with the
            // current culture's separators.
            if (ParamName == "Charge")
                return Charge.ToString("#,##0.00");
            if (ParamName == "ChargeBasis")
                return ChargeBasisString.ToString(Basis);
            if (ParamName == "SetUpMins")
                return SetUpMins.ToString();
            if (ParamName == "StrikeMins")
                return StrikeMins.ToString();
            if (ParamName == "Class")
                return Class.Name;
            if (ParamName == "Image")
                return IconImage.Name;
            if (ParamName == "Available")
                return AvailabilityTypeString.ToString(Available);
            if (ParamName == "NumAvailable")
                return NumAvailable.ToString();
            if (ParamName == "Moveable")
                return MoveableTypeString.ToString(Moveable);
            if (ParamName == "Locations")
                return LocationText;
            // Both spellings read the same field; a null rate means the item takes its rate from
            // its class.
            if (ParamName == "VATRate" || ParamName == "SalesTaxRate")
            {
                if (SalesTaxRate == null)
                    return "Inherit from parent";
                else
                    return SalesTaxRate.Name;
            }
            //---- Might contain dots
            int Pos = ParamName.IndexOf(".");
            // Pos > 0 requires text before the first dot: "Class.Name" gives Head "Class" and Tail
            // "Name" and returns Class.GetParam("Name"), and "Image.A.B" passes "A.B" on whole. A
            // leading dot or no dot gives "(unknown field)".
            if (Pos > 0)
            {
                string Head = ParamName.Substring(0, Pos);
                string Tail = ParamName.Substring(Pos + 1);

                CWTabDropTreeData Object = null;
                if (Head == "Class")
                    Object = Class;
                if (Head == "Image")
                    Object = IconImage;
                if (Head == "VATRate" || Head == "SalesTaxRate")
                {
                    if (SalesTaxRate == null)
                        return "Inherit from parent";
                    else
                        Object = SalesTaxRate;
                }

                // Reached when Head matches none of the three prefixes or the matched object is
                // null.
                if (Object == null)
                    return "(null)";
                return Object.GetParam(Tail);
            }

            return "(unknown field)";
        }

        protected override void BuildParamList()
        {
            AddParam("Class");
            AddParam("Image");
            AddParam("SalesTaxRate");

            AddParam("Charge");
            AddParam("ChargeBasis");
            AddParam("SetUpMins");
            AddParam("StrikeMins");
            AddParam("Available");
            AddParam("NumAvailable");
            AddParam("Moveable");
            AddParam("Locations");
        }

		/// <summary>
		/// Each constructor assigns a fresh class first, so DoGetParam and GetEffectiveSalesTaxRate
		/// have a class before any parent is set.
		/// </summary>
		public HireableItemData()
		{
			Class = MainForm.DataSystem.CreateHireableItemClassData();
		}

		public HireableItemData(int ID)
		{
			Class = MainForm.DataSystem.CreateHireableItemClassData();
			this.ID = ID;
		}

		public HireableItemData(DataRow row)
		{
			Class = MainForm.DataSystem.CreateHireableItemClassData();
			LoadData(row);
		}

		/// <summary>
		/// Re-reads this item's row by ID; if there is no dataset or no row, the current values are
		/// kept.
		/// </summary>
		public void Reload()
		{
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM HireableItem WHERE HireableItemID = " + ID.ToString());
			if (ds == null)
				return;
			if (ds.Tables[0].Rows.Count == 0)
				return;
			LoadData(ds.Tables[0].Rows[0]);
		}

		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "HireableItemID");
			Name = CWDatabase.GetString(row, "HireableItemName");
			Charge = CWDatabase.GetDouble(row, "Charge");
            SetUpMins = CWDatabase.GetInt(row, "SetupMins");
            StrikeMins = CWDatabase.GetInt(row, "StrikeMins");
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
            NumAvailable = CWDatabase.GetInt(row, "NumAvailable");

            // Image, parent class and tax rate are looked up by their stored IDs; a VATRate of 0
            // leaves SalesTaxRate null.
            SetImage(CWDatabase.GetInt(row, "HireableItemIconID"));
			SetParent(CWDatabase.GetInt(row, "HireableItemParentID"));
			SetSalesTaxRate(CWDatabase.GetInt(row, "VATRate"));
			// Any exception while reading the three enum columns is swallowed, and the enum fields
			// not yet assigned keep their previous values.
			try
			{
				Basis = (ChargeBasis) CWDatabase.GetInt(row, "ChargeBasis");
				Available = (AvailabilityType) CWDatabase.GetInt(row, "AvailabilityType");
				Moveable = (MoveableType) CWDatabase.GetInt(row, "MoveableType");
			}
			catch(Exception){;}

			// Runs last because it queries by the ID read above; it replaces the whole Locations
			// collection.
			LoadLocations();
		}

		public void LoadLocations()
		{
			Locations = LocationDataCollection.GetLocationsForHireableItem(ID);
		}

		/// <summary>
		/// Changes the in-memory list only. The Contains checks prevent duplicate entries, and the
		/// list is re-sorted after each change; SaveLocations writes the result to the database.
		/// </summary>
		public void SetLocation(LocationData Location, bool Include)
		{
			if (Include)
			{
				if (!Locations.Contains(Location))
				{
					Locations.Add(Location);
					Locations.Sort();
				}
			}
			else
			{
				if (Locations.Contains(Location))
				{
					Locations.Remove(Location);
					Locations.Sort();
				}
			}
		}

		/// <summary>
		/// Looks the parent up in ExtraClasses; if none matches, a new class is created and
		/// ParentID takes that class's ID instead of the requested one.
		/// </summary>
		public override void SetParent(int ParentID)
		{
			Class = MainForm.DataSystem.ExtraClasses.Find(ParentID);
			if (Class == null)
				Class = MainForm.DataSystem.CreateHireableItemClassData();
			this.ParentID = Class.ID;
		}

		public override void SetParent(CWTabDropTreeData Parent)
		{
			// A parent of any other type is treated like a missing one.
			Class = Parent as HireableItemClassData;
			if (Class == null)
				Class = MainForm.DataSystem.CreateHireableItemClassData();
			this.ParentID = Class.ID;
		}

		public void SetSalesTaxRate(int SalesTaxRateID)
		{
			// ID 0 means the item has no rate of its own, so the class's rate applies.
			if (SalesTaxRateID == 0)
			{
				SalesTaxRate = null;
				return;
			}
			SalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(SalesTaxRateID);
		}

		public void SetSalesTaxRate(SalesTaxRateData SalesTaxRate)
		{
			this.SalesTaxRate = SalesTaxRate;
		}

		/// <summary>
		/// Replaces the stored locations wholesale: every link row for this ID is deleted, then one
		/// row is inserted per entry in Locations. Passing null skips the notification, as Save
		/// does.
		/// </summary>
		public void SaveLocations(string ActionData)
		{
			//---- Delete the existing Locations
			CWDatabase.ExecuteQuery("DELETE FROM HireableItemLocation WHERE HireableItemID = " + ID.ToString());

			//---- Store the new ones 
			for (int i = 0; i < Locations.Count; i++)
				CWDatabase.ExecuteQuery("INSERT INTO HireableItemLocation (HireableItemID, LocationID) VALUES (" + ID.ToString() + ", " + Locations[i].ID.ToString() + ")");

            //---- send notification if required
            if (ActionData != null)
                DoAction(CWTabDropTreeDataActionType.List_ItemSaved, ActionData);
        }

		public override void Save(string ActionData)
		{
			CWTabDropTreeDataActionType Action = CWTabDropTreeDataActionType.List_ItemAdded;
			// A positive ID marks an existing row, so the notification is an update; otherwise it
			// is an add.
			if (ID > 0)
				Action = CWTabDropTreeDataActionType.List_ItemSaved;

			CWTabDropTreeDataSaveInfo info = new CWTabDropTreeDataSaveInfo("HireableItem", "HireableItemID", ID);
			info.AddField("HireableItemIconID", ImageID);
			info.AddField("HireableItemName", Name);
			info.AddField("HireableItemParentID", ParentID);
			info.AddField("Charge", Charge);
			info.AddField("ChargeBasis", (int) Basis);
			info.AddField("SetupMins", SetUpMins);
			info.AddField("StrikeMins", StrikeMins);
			info.AddField("Archived", Archived);
			info.AddField("VATRate", SalesTaxRate);
			info.AddField("AvailabilityType", (int) Available);
			info.AddField("NumAvailable", NumAvailable);
			info.AddField("MoveableType", (int) Moveable);

			// Execute returns the row's ID, which is newly assigned when the item is added.
			ID = info.Execute();

			// Only new items write their locations here, under the ID just assigned; existing
			// items depend on a separate SaveLocations call.
			if (Action == CWTabDropTreeDataActionType.List_ItemAdded)
				SaveLocations(null);

			if (ActionData != null)
				DoAction(Action, ActionData);
		}

		public override string ToSortString()
		{
			return Name;
		}

		/// <summary>
		/// Reloads from the database when the action concerns this item or the whole list is being
		/// rebuilt.
		/// </summary>
		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item == this || Action == CWTabDropTreeDataActionType.List_Rebuild)
				Reload();
		}

		/// <summary>
		/// Deletes the row, removes this item from the owner collection, then broadcasts the
		/// deletion.
		/// </summary>
		public void Delete(HireableItemDataCollection owner)
		{
			CWDatabase.ExecuteQuery("DELETE * FROM HireableItem WHERE HireableItemID = " + ID.ToString());
			owner.Remove(this);
			DoAction(CWTabDropTreeDataActionType.List_ItemDeleted, "Deleted");
		}

		/// <summary>
		/// True when at least one BookingHiredItem row refers to this item.
		/// </summary>
		public bool IsUsedOnBookings()
		{
			return (CWDatabase.GetSingleInt("SELECT COUNT(*) FROM BookingHiredItem WHERE HireableItemID = " + ID.ToString())>0);
		}

		public double GetPrice(BookingData booking)
		{
			return GetPrice(booking, true);
		}

		/// <summary>
		/// Gets the charge for a booking with this item INCLUSIVE of tax
		/// </summary>
		public double GetCharge()
		{
			return GetCharge(true);
		}

		/// <summary>
		/// Adds the rounded tax to the untaxed charge; Charge 50 at a 20% rate adds RoundOff(10.0).
		/// </summary>
		public double GetCharge(bool InclusiveOfSalesTax)
		{
			if (InclusiveOfSalesTax)
				return Charge + CWNumeric.RoundOff(Charge * GetSalesTaxRate());
			else
				return Charge;
		}

		/// <summary>
		/// The base price depends on Basis: Hourly multiplies Charge by the booking length in
		/// hours, PerHead by Occupants, and PerUse takes Charge as it is; any other Basis leaves 0.
		/// For example, Hourly with Charge 10 over a 2.5-hour booking gives RoundOff(25.0), and tax
		/// at 20% then adds RoundOff(Price × 0.2).
		/// </summary>
		public double GetPrice(BookingData booking, bool InclusiveOfSalesTax)
		{
			double Price = 0.0;
			switch (Basis)  
			{
				case ChargeBasis.Hourly:
					Price = CWNumeric.RoundOff(Charge * (booking.BookingEnd - booking.BookingStart).TotalHours);
					break;
				case ChargeBasis.PerHead:
					Price = CWNumeric.RoundOff(Charge * booking.Occupants);
					break;
				case ChargeBasis.PerUse:
					Price = Charge;
					break;
			}

			if (InclusiveOfSalesTax)
				Price = Price + CWNumeric.RoundOff(Price * GetSalesTaxRate());
			return Price;
		}

		/// <summary>
		/// Returns the tax alone, computed on the untaxed price.
		/// </summary>
		public double GetSalesTax(BookingData booking)
		{
			return CWNumeric.RoundOff(GetPrice(booking, false) * GetSalesTaxRate());
		}

		public double GetSalesTaxRate()
		{
			// Converts the percentage to a fraction, so a RatePercent of 20 gives 0.2.
			return GetEffectiveSalesTaxRate().RatePercent / 100.0;
		}

		/// <summary>
		/// Items that are not moveable, or are moveable anywhere, match every location; any other
		/// MoveableType matches only locations in Locations.
		/// </summary>
		public bool IncludesLocation(LocationData Location)
		{
			if (Moveable == MoveableType.None)
				return true;
			if (Moveable == MoveableType.moveable_anywhere)
				return true;
			return (Locations.Contains(Location));
		}

		/// <summary>
		/// Returns a new SalesTaxRateData when the business is not registered for sales tax.
		/// Otherwise the item's own rate wins, then the class's effective rate.
		/// </summary>
		public SalesTaxRateData GetEffectiveSalesTaxRate()
		{
			if (!MainForm.Globals.SalesTaxRegistered)
				return new SalesTaxRateData();
			if (SalesTaxRate != null)
				return SalesTaxRate;
			return Class.GetEffectiveSalesTaxRate();
		}
    }
}
