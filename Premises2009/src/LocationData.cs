/*
 * Holds one row of the Location table with its class, icon and features, and loads, reloads, saves
 * and deletes it. LoadData takes the columns from a row, then resolves the parent class and icon
 * and loads the features by the location's ID. Save writes the columns back and raises Created or
 * Modified. GetPrice prices this location alone, with a booking's details, through
 * CalculateBookingFees, and the two count methods query BookingLocation.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class LocationData : PremisesData
    {
        public LocationClassData Class;
        public LocationFeatureDataCollection Features = new LocationFeatureDataCollection();
        public int MaxOccupants;
        public int DepositDaysAfterBooked;
        public int DepositDaysBeforeHire;
        public int FullDaysAfterBooked;
        public int FullDaysBeforeHire;
        public int DefaultSetupMins;
        public int DefaultStrikeMins;
        public int Index;

        /// <summary>
        /// Both constructors start with a fresh class and icon object from DataSystem, so Class and
        /// IconImage are set before any lookup runs.
        /// </summary>
        public LocationData()
        {
            Class = MainForm.DataSystem.CreateLocationClassData();
            IconImage = MainForm.DataSystem.CreateImageData();
        }

        public LocationData(DataRow row)
        {
            Class = MainForm.DataSystem.CreateLocationClassData();
            IconImage = MainForm.DataSystem.CreateImageData();
            LoadData(row);
        }

        //
        // Reloads the location from the database
        //
        public void Reload()
        {
            // The ID is passed as a query parameter; a null result or a missing row leaves the
            // loaded values as they are.
            DataSet set = CWDatabase.GetDataSet("SELECT * FROM Location WHERE LocationID = ?", new string[] { ID.ToString() });
            if (set == null)
                return;
            if (set.Tables[0].Rows.Count == 0)
                return;

            LoadData(set.Tables[0].Rows[0]);
        }

        public void LoadData(DataRow row)
        {
            // ID is read first, because Features.Load at the end loads by it.
            ID = CWDatabase.GetInt(row, "LocationID");
            Name = CWDatabase.GetString(row, "LocationName");
            Index = CWDatabase.GetInt(row, "LocationIndex");
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
            MaxOccupants = CWDatabase.GetInt(row, "MaxOccupants");
            DepositDaysAfterBooked = CWDatabase.GetInt(row, "DepositDaysAfterBooked");
            DepositDaysBeforeHire = CWDatabase.GetInt(row, "DepositDaysBeforeHire");
            FullDaysAfterBooked = CWDatabase.GetInt(row, "FullDaysAfterBooked");
            FullDaysBeforeHire = CWDatabase.GetInt(row, "FullDaysBeforeHire");
            DefaultSetupMins = CWDatabase.GetInt(row, "DefaultSetupMins");
            DefaultStrikeMins = CWDatabase.GetInt(row, "DefaultStrikeMins");

            SetParent(CWDatabase.GetInt(row, "LocationParentID"));
            SetImage(CWDatabase.GetInt(row, "LocationIconID"));

            Features.Load(ID);
        }

        public override void SetParent(CWTabDropTreeData Parent)
        {
            // Any parent that is not a LocationClassData, including null, is ignored, so Class and
            // ParentID keep their values.
            LocationClassData myParent = Parent as LocationClassData;
            if (myParent == null)
                return;
            Class = myParent;
            ParentID = Class.ID;
        }

        public override void SetParent(int ParentID)
        {
            this.ParentID = ParentID;
            // An ID that Find does not resolve gives a new default class, and ParentID is then
            // reset to that class's ID, not the requested one.
            Class = MainForm.DataSystem.LocationClasses.Find(ParentID);
            if (Class == null)
            {
                Class = MainForm.DataSystem.CreateLocationClassData();
                this.ParentID = Class.ID;
            }
        }

        // Sets the location icon
        public void SetLocationImage(ImageData LocationImage)
        {
            SetImage(LocationImage);
        }

        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.Created;

            // Created or Modified is decided from ID before Execute's result is stored in ID.
            if (ID > 0)
                ActionType = CWTabDropTreeDataActionType.Modified;

            CWTabDropTreeDataSaveInfo SaveInfo = new CWTabDropTreeDataSaveInfo("Location", "LocationID", ID);
            SaveInfo.AddField("LocationName", Name);
            SaveInfo.AddField("LocationParentID", Class);
            SaveInfo.AddField("LocationIconID", IconImage);
            SaveInfo.AddField("Archived", Archived);
            SaveInfo.AddField("MaxOccupants", MaxOccupants);
            SaveInfo.AddField("DepositDaysAfterBooked", DepositDaysAfterBooked);
            SaveInfo.AddField("DepositDaysBeforeHire", DepositDaysBeforeHire);
            SaveInfo.AddField("FullDaysAfterBooked", FullDaysAfterBooked);
            SaveInfo.AddField("FullDaysBeforeHire", FullDaysBeforeHire);
            SaveInfo.AddField("DefaultSetupMins", DefaultSetupMins);
            SaveInfo.AddField("DefaultStrikeMins", DefaultStrikeMins);
            SaveInfo.AddField("LocationIndex", Index);

            ID = SaveInfo.Execute();

            if (ActionData != null)
                DoAction(ActionType, ActionData);
        }

        public override string ToSortString()
        {
            return Name;
        }

        protected override string DoGetParam(string ParamName)
        {
            switch (ParamName)
            {
                case "LocationName": return Name;
                // "Class" and "Image" on their own return the name of the class or of the icon.
                case "Class": return Class.Name;
                case "Image": return IconImage.Name;
                case "MaxOccupants": return MaxOccupants.ToString();
                case "DepositDaysAfterBooked": return DepositDaysAfterBooked.ToString();
                case "DepositDaysBeforeHire": return DepositDaysBeforeHire.ToString();
                case "FullDaysAfterBooked": return FullDaysAfterBooked.ToString();
                case "FullDaysBeforeHire": return FullDaysBeforeHire.ToString();
                case "DefaultSetupMins": return DefaultSetupMins.ToString();
                case "DefaultStrikeMins": return DefaultStrikeMins.ToString();
                case "Index": return Index.ToString();
            }

            // The text after the first dot goes to the Class or Image object's GetParam. Any other
            // prefix gives "(null)"; a name with no dot, or with a leading dot, gives "(unknown
            // field)".
            int o = ParamName.IndexOf(".");
            if (o > 0)
            {
                string FirstPart = ParamName.Substring(0, o);
                string SecondPart = ParamName.Substring(o + 1);

                CWTabDropTreeData ExtraItem = null;
                if (FirstPart == "Class")
                    ExtraItem = Class;
                if (FirstPart == "Image")
                    ExtraItem = IconImage;

                if (ExtraItem == null)
                    return "(null)";

                return ExtraItem.GetParam(SecondPart);
            }
            return "(unknown field)";
        }

        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Reloads on its own action, or on any ReloadRequest whichever item it came from.
            if (Item == this || Action == CWTabDropTreeDataActionType.ReloadRequest)
            {
                // We are being asked to reload our data - from a forwarded action
                Reload();
            }
        }

        public int GetNumBookings()
        {
            // Counts link rows, so bookings of every status are included; GetNumUnarchivedBookings
            // joins Booking to leave out archived ones.
            return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM BookingLocation WHERE LocationID = ?", new string[] { ID.ToString() });
        }

        public int GetNumUnarchivedBookings()
        {
            return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM BookingLocation INNER JOIN Booking ON BookingLocation.BookingID = Booking.BookingID WHERE BookingLocation.LocationID = ? AND Booking.BookingStatus <> ?", new string[] { ID.ToString(), ((int)BookedStatus.Archived).ToString() });
        }

        //
        // What hiring this location alone would cost for the booking's times, customer and usage,
        // through the booking fee calculation (hire charges, surcharges and minimum/maximum; no deposits or retainers)
        //
        public double GetPrice(BookingData booking, bool InclusiveOfSalesTax)
        {
            // A copy that carries this location only, so the fee calculation prices it without the
            // booking's other locations. ID and BookedOn are kept, matching the fields that
            // LocationChargeData.GetRateTimeSlots reads for sale windows.
            BookingData alone = new BookingData();
            alone.ID = booking.ID;
            alone.Customer = booking.Customer;
            alone.Usage = booking.Usage;
            alone.BookingStart = booking.BookingStart;
            alone.BookingEnd = booking.BookingEnd;
            alone.BookedOn = booking.BookedOn;
            alone.Locations.Add(this);

            BookingCharges charges = CalculateBookingFees.Execute(alone);
            // If the calculation gives no result, the price is 0.
            if (charges == null)
                return 0;

            // The total, with or without sales tax as asked, is rounded by CWNumeric.RoundOff.
            return CWNumeric.RoundOff(charges.GetChargeSummary(alone).GetTotal(InclusiveOfSalesTax));
        }

        public void Delete(LocationDataCollection owner)
        {
            // An unsaved location (ID 0 or less) has no row to delete, but it is still removed
            // from owner and the Deleted action is still raised.
            if (ID > 0)
                CWDatabase.ExecuteQuery("DELETE FROM Location WHERE LocationID = ?", new string[] { ID.ToString() });

            //we don't want to be anywhere in the collection now
            owner.Remove(this);

            // Let everybody know that this location is no longer available
            DoAction(CWTabDropTreeDataActionType.Deleted, "Deleted");
        }
    }
}
