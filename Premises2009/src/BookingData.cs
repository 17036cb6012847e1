/*
 * Holds one premises booking in memory and moves it to and from the Booking table and its
 * BookingLocation rows. A booking is built empty, from an ID or from a DataRow. LoadData copies
 * the columns into fields, then pulls in locations, extras, customer, invoice and usage, which
 * depend on ID already being set. Edits change fields and collections in memory. Save writes the
 * Booking row and, for a new booking, also writes its locations and priced extras once the new ID
 * is known; it then raises an Add or Edit action. Status rules, due dates, tax summaries and
 * display text are all derived from the loaded fields and the booking's locations.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using GarleLia;
using CWSystem2;
using System.Windows.Forms;
using System.Drawing;


namespace Premises2009
{
    public class BookingData : PremisesData
    {
        public CustomerData Customer = null;
        public DateTime BookingStart = DateTime.Today;
        public DateTime BookingEnd = DateTime.Today;
        public InvoiceData Invoice = null;
        public PaidStatus PaymentStatus = PaidStatus.Unpaid;
        /// <summary>
        /// Amount still owed; IsPaymentOverdue takes TotalAmount minus Balance as the amount
        /// already paid.
        /// </summary>
        public double Balance = 0;
        public BookedStatus BookingStatus = BookedStatus.NotBooked;
        /// <summary>
        /// LoadData fills only this ID; MasterBooking is a separate reference, and when it is null
        /// a chained "MasterBooking.x" parameter yields "(null)".
        /// </summary>
        public int MasterBookingID = 0;
        public BookingData MasterBooking = null;
        /// <summary>
        /// Rows whose MasterBookingID equals this booking's ID are the ones AnyBookingInvoiced and
        /// ChangeAllBookingStatus work on in the database.
        /// </summary>
        public BookingDataCollection SubBookings = new BookingDataCollection();
        /// <summary>
        /// LoadData sets this to true, because the amounts it reads were already stored.
        /// </summary>
        public bool ChargesCalculated = false;
        public double CalcAmount = 0;
        public double CalcAmountExSalesTax = 0;
        public double HireAmount = 0;
        public bool Available = true;
        public UsageData Usage = null;
        public LocationDataCollection Locations = new LocationDataCollection();
        public HiredItemDataCollection HiredExtras = new HiredItemDataCollection();
        public string Contact = "";
        public string Telephone = "";
        public string Email = "";
        public string Notes = "";
        /// <summary>
        /// Saved as a boolean and read back through MainForm.StrToBool on the column's string form.
        /// </summary>
        public bool UseCalcAmount = true;
        public DateTime BookedOn = DateTime.Today;
        public int SetupMins = 0;
        public int StrikeMins = 0;
        public int Occupants = 0;
        public double SalesTaxAmount = 0;
        public double ExtraAmount = 0;
        public double DepositAmount = 0;
        public double RetainerAmount = 0;
        public double DesiredAmount = 0;
        /// <summary>
        /// Reset to UnassignedDate when the booking goes back to provisional; SetAsConfirmed stamps
        /// it with the current time.
        /// </summary>
        public DateTime ConfirmedOn = CWDateTime.UnassignedDate;
        public UserData ConfirmedBy = null;
        public UserData BookingTakenBy = null;
        public int RetainerCreditNoteID = 0;
        public SavedLocationChargeDataCollection SavedLocationCharges = null;

        // Calculated values:
        public double TotalAmount { get { return HireAmount + ExtraAmount + RetainerAmount + SalesTaxAmount; } }
        /// <summary>
        /// Example: hire 300, extra 50, retainer 100, tax 90 gives TotalAmount 540, this 450, and
        /// the no-retainer total 350.
        /// </summary>
        public double TotalAmountExSalesTax { get { return HireAmount + ExtraAmount + RetainerAmount; } }
        public double TotalAmountNoRetainerExSalesTax { get { return HireAmount + ExtraAmount; } }
        public string LocationText { get { return Locations.ToString(); } }
        /// <summary>
        /// The flag is true when the booking spans more than one location.
        /// </summary>
        public string ExtraText { get { return HiredExtras.ToString(Locations.Count > 1); } }

        // Default constructor, usecase:
        // BookingData data = new BookingData();
        // data.Locations.Add(location);
        // data.Save();
        public BookingData() : base() 
        { 
        }
        // Specified ID constructor, usecase:
        // BookingData data = new BookingData(2);
        // Booking ID 2 will be loaded.
        public BookingData(int ID)
            : base()
        {
            // Load booking data:
            DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM Booking WHERE BookingID = " + ID.ToString());
            // If the query returns no data set or no matching row, the booking keeps its field
            // defaults.
            if (dataSet == null)
                return;
            if (dataSet.Tables[0].Rows.Count == 0)
                return;
            LoadData(dataSet.Tables[0].Rows[0]);

            HiredExtras.BookingID = ID;
        }
        // DataRow constructor, usecase:
        // DataSet dataSet = CWDatabase.GetDataSet("SELECT Booking.*, Customer.Name FROM Booking INNER JOIN Customer ON Booking.CustomerID = Customer.CustomerID");
        // BookingData data = new BookingData(dataSet.Tables[0].Rows[0]);
        // Booking data may not include customer name.
        public BookingData(DataRow row) 
            : base()
        {
            // LoadData reads only the named Booking columns, so extra joined columns such as a
            // customer name are not picked up.
            LoadData(row);
        }
        /// <summary>
        /// Re-reads the row for the current ID and replaces every in-memory field, including the
        /// locations, extras, customer, invoice and usage.
        /// </summary>
        public void Reload()
        {
            // Load booking data:
            DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM Booking WHERE BookingID = " + ID.ToString());
            if (dataSet == null)
                return;
            if (dataSet.Tables[0].Rows.Count == 0)
                return;
            LoadData(dataSet.Tables[0].Rows[0]);
        }
        /// <summary>
        /// ID is assigned first because the Set* calls below query child data by this booking's ID.
        /// </summary>
        public void LoadData(DataRow row)
        {
            ID = CWDatabase.GetInt(row, "BookingID");
            BookingStart = CWDatabase.GetDateTime(row, "BookingStart");
            BookingEnd = CWDatabase.GetDateTime(row, "BookingEnd");
            Balance = CWDatabase.GetDouble(row, "Balance");
            MasterBookingID = CWDatabase.GetInt(row, "MasterBookingID");
            CalcAmount = CWDatabase.GetDouble(row, "CalcAmount");
            HireAmount = CWDatabase.GetDouble(row, "HireAmount");
            Contact = CWDatabase.GetString(row, "Contact");
            Telephone = CWDatabase.GetString(row, "Telephone");
            Email = CWDatabase.GetString(row, "Email");
            // Line breaks are stored as "|" and restored here; Save does the reverse, so "a\r\nb"
            // is stored as "a|b".
            Notes = CWDatabase.GetString(row, "Notes").Replace("|", "\r\n");
            UseCalcAmount = MainForm.StrToBool(CWDatabase.GetString(row, "UseCalcAmount"));
            BookedOn = CWDatabase.GetDateTime(row, "BookedOn");
            SetupMins = CWDatabase.GetInt(row, "SetupMins");
            StrikeMins = CWDatabase.GetInt(row, "StrikeMins");
            Occupants = CWDatabase.GetInt(row, "Occupants");

            SalesTaxAmount = CWDatabase.GetDouble(row, "VATAmount");
            ExtraAmount = CWDatabase.GetDouble(row, "ExtraAmount");
            DepositAmount = CWDatabase.GetDouble(row, "DepositAmount");
            RetainerAmount = CWDatabase.GetDouble(row, "RetainerAmount");
            DesiredAmount = CWDatabase.GetDouble(row, "DesiredAmount");
            ConfirmedOn = CWDatabase.GetDateTime(row, "ConfirmedOn");
            // User columns are resolved against the cached user list rather than queried
            // separately.
            ConfirmedBy = MainForm.DataSystem.Users.Find(CWDatabase.GetInt(row, "ConfirmedBy"));
            BookingTakenBy = MainForm.DataSystem.Users.Find(CWDatabase.GetInt(row, "BookingTakenBy"));
            RetainerCreditNoteID = CWDatabase.GetInt(row, "RetainerCreditNoteID");
            
            ChargesCalculated = true;
            
            // Ties the extras collection to this booking before SetExtras loads it.
            HiredExtras.BookingID = ID;

            SetLocations();
            SetExtras();
            SetCustomer(CWDatabase.GetInt(row, "CustomerID"));
            SetInvoice(CWDatabase.GetInt(row, "InvoiceID"));
            SetUsage(CWDatabase.GetInt(row, "UsageID"));
            // If reading either status column throws, the exception is swallowed. A status that
            // was not read keeps its earlier value.
            try
            {
                PaymentStatus = (PaidStatus)CWDatabase.GetInt(row, "PaymentStatus");
                BookingStatus = (BookedStatus)CWDatabase.GetInt(row, "BookingStatus");
            }
            catch (Exception) { }
        }
        public void SetLocations()
        {
            // Replaces the collection outright, so locations added in memory and not yet saved are
            // discarded.
            Locations = LocationDataCollection.GetLocationsForBooking(ID);
        }
        public void SetExtras()
        {
            HiredExtras.LoadForBooking(ID);
        }
        /// <summary>
        /// A null location is ignored. Include adds the location only if it is absent, and removal
        /// happens only if it is present, so repeated calls never duplicate. Changes stay in memory
        /// until SaveLocations.
        /// </summary>
        public void SetLocation(LocationData Location, bool Include)
        {
            if (Location == null)
                return;

            if (Include)
            {
                if (!Locations.Contains(Location))
                    Locations.Add(Location);
            }
            else
            {
                if (Locations.Contains(Location))
                    Locations.Remove(Location);
            }
        }
        public void SetExtra(LocationData Location, HireableItemData Extra, bool Include)
        {
            // Uses the booking's current start and end as the hire period of the extra.
            SetExtra(Location, Extra, Include, BookingStart, BookingEnd);
        }
        /// <summary>
        /// A null extra or location is ignored. The change goes to HiredExtras only and reaches the
        /// database through SaveExtras.
        /// </summary>
        public void SetExtra(LocationData Location, HireableItemData Extra, bool Include, DateTime StartTime, DateTime EndTime)
        {
            if (Extra == null)
                return;
            if (Location == null)
                return;

            if (Include)
            {
                HiredExtras.Add(Location, Extra, this, StartTime, EndTime);
            }
            else
            {
                HiredExtras.Remove(Location, Extra, this);
            }
        }
        public void SetCustomer(int CustomerID)
        {
            Customer = MainForm.DataSystem.Customers.Find(CustomerID);
        }
        public void SetCustomer(CustomerData Customer)
        {
            this.Customer = Customer;
        }
        public void SetUsage(int UsageID)
        {
            SetUsage(MainForm.DataSystem.Usages.Find(UsageID));
        }
        /// <summary>
        /// A null usage is replaced by a fresh object from CreateUsageData, so after this call
        /// Usage is not null.
        /// </summary>
        public void SetUsage(UsageData Usage)
        {
            if (Usage == null)
            {
                this.Usage = MainForm.DataSystem.CreateUsageData();
                return;
            }
            this.Usage = Usage;
        }
        public void SetInvoice(int InvoiceID)
        {
            // An InvoiceID of 0 means the booking has no invoice.
            if (InvoiceID == 0)
            {
                Invoice = null;
                return;
            }
            Invoice = MainForm.DataSystem.CreateInvoiceData(InvoiceID);
        }

        /// <summary>
        /// Parameters are matched by exact name. Money is formatted as "0.00", and VAT-named
        /// aliases give the same values as the SalesTax names.
        /// </summary>
        protected override string DoGetParam(string ParamName)
        {
            int pos;
            string first, rest;
            CWTabDropTreeData chainobj;
            
            if (ParamName == "BookingStart") return BookingStart.ToString("dd/MM/yyyy HH:mm:ss");
            if (ParamName == "BookingEnd") return BookingEnd.ToString("dd/MM/yyyy HH:mm:ss");
            if (ParamName == "BookingStartDate") return BookingStart.ToString("dd MMM yyyy");
            if (ParamName == "BookingStartTime") return BookingStart.ToString("HH:mm");
            if (ParamName == "BookingEndDate") return BookingEnd.ToString("dd MMM yyyy");
            if (ParamName == "BookingEndTime") return BookingEnd.ToString("HH:mm");
            if (ParamName == "PaymentStatus") return PaidStatusString.ToString(PaymentStatus);
            if (ParamName == "Balance") return Balance.ToString("0.00");
            if (ParamName == "BookingStatus") return BookedStatusString.ToString(BookingStatus);
            if (ParamName == "MasterBookingID") return MasterBookingID.ToString();
            if (ParamName == "CalcAmount") return CalcAmount.ToString("0.00");
            if (ParamName == "HireAmount") return HireAmount.ToString("0.00");
            if (ParamName == "Locations") return LocationText;
            if (ParamName == "Contact") return Contact;
            if (ParamName == "Phone") return Telephone;
            if (ParamName == "Email") return Email;
            if (ParamName == "Notes") return Notes;
            if (ParamName == "BookedOn") return BookedOn.ToString("dd/MMM/yyyy HH:mm:ss");
            if (ParamName == "BookedOnDate") return BookedOn.ToString("dd MMM yyyy");
            
            if (ParamName == "SetupMins") return SetupMins.ToString();
            if (ParamName == "StrikeMins") return StrikeMins.ToString();
            if (ParamName == "Occupants") return Occupants.ToString();

            if (ParamName == "VATAmount") return SalesTaxAmount.ToString("0.00");
            if (ParamName == "SalesTaxAmount") return SalesTaxAmount.ToString("0.00");
            if (ParamName == "TotalAmount") return TotalAmount.ToString("0.00");
            if (ParamName == "TotalAmountExVAT") return TotalAmountExSalesTax.ToString("0.00");
            if (ParamName == "TotalAmountExSalesTax") return TotalAmountExSalesTax.ToString("0.00");
            if (ParamName == "TotalAmountNoRetainerExVAT") return TotalAmountNoRetainerExSalesTax.ToString("0.00");
            if (ParamName == "TotalAmountNoRetainerExSalesTax") return TotalAmountNoRetainerExSalesTax.ToString("0.00");
            if (ParamName == "ExtraAmount") return ExtraAmount.ToString("0.00");
            if (ParamName == "DesiredAmount") return DesiredAmount.ToString("0.00");
            if (ParamName == "DepositAmount") return DepositAmount.ToString("0.00");
            if (ParamName == "RetainerAmount") return RetainerAmount.ToString("0.00");
            if (ParamName == "ConfirmedOn") return ConfirmedOn.ToString("dd/MM/yyyy HH:mm:ss");
            if (ParamName == "ConfirmedOnDate") return ConfirmedOn.ToString("dd MMM yyyy");
            if (ParamName == "RetainerCreditNoteID") return RetainerCreditNoteID.ToString();

            // A dotted name such as "Customer.Name" splits at the first dot into "Customer" and
            // "Name". The remainder is passed to that object's GetParam, which can split further.
            // A leading dot (pos 0) is not treated as a chain.
            pos = ParamName.IndexOf(".");
            if (pos > 0)
            {
                first = ParamName.Substring(0, pos);
                rest = ParamName.Substring(pos + 1);

                chainobj = null;
                if (first == "Customer") chainobj = Customer;
                if (first == "Invoice") chainobj = Invoice;
                if (first == "MasterBooking") chainobj = MasterBooking;
                if (first == "Usage") chainobj = Usage;
                if (first == "ConfirmedBy") chainobj = ConfirmedBy;
                if (first == "BookingTakenBy") chainobj = BookingTakenBy;

                // A recognised prefix whose object is null, or an unrecognised prefix, both give
                // "(null)". Only undotted unknown names reach "(unknown field)".
                if (chainobj == null) return "(null)";
                return chainobj.GetParam(rest);
            }

            return "(unknown field)";
        }

        public void SetDate(DateTime date)
        {
            // Moves both ends to the given day and keeps their times of day; a start at 09:30
            // stays at 09:30 on the new date.
            BookingStart = date.Date.AddMinutes(BookingStart.TimeOfDay.TotalMinutes);
            BookingEnd = date.Date.AddMinutes(BookingEnd.TimeOfDay.TotalMinutes);
        }
        public void SetStartTime(TimeSpan time)
        {
            // Compares only the times of day. With an end at 17:00, a requested start of 18:00 is
            // clamped to 17:00.
            if (time > BookingEnd.TimeOfDay)
                time = BookingEnd.TimeOfDay;
            BookingStart = BookingStart.Date.AddMinutes(time.TotalMinutes);
        }
        public void SetEndTime(TimeSpan time)
        {
            // Mirror of SetStartTime: an end earlier in the day than the start is raised to the
            // start's time.
            if (time < BookingStart.TimeOfDay)
                time = BookingStart.TimeOfDay;
            BookingEnd = BookingEnd.Date.AddMinutes(time.TotalMinutes);
        }
        public override string ToSortString()
        {
            // The fixed-width year-first format makes string order match chronological order.
            return BookingStart.ToString("yyyyMMddHHmmss");
        }
        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, Object Data)
        {
            // Reloads when this booking itself is the item, or on any Refresh action.
            if (Item == this || Action == CWTabDropTreeDataActionType.Refresh)
                Reload();
        }
        public void SaveLocations(string ActionData)
        {
            // Deletes every link and then reinserts the current set, so the table ends up matching
            // Locations exactly. An empty collection leaves no links.
            CWDatabase.ExecuteQuery("DELETE FROM BookingLocation WHERE BookingID = " + ID.ToString());
            for (int i = 0; i < Locations.Count; i++)
            {
                CWDatabase.ExecuteQuery("INSERT INTO BookingLocation (BookingID, LocationID) VALUES (" + ID.ToString() + ", " + Locations[i].ID.ToString() + ")");
            }
            // A null ActionData suppresses the Edit notification; Save passes null so that it
            // raises only its own action.
            if (ActionData != null)
                DoAction(CWTabDropTreeDataActionType.Edit, ActionData);
        }
        public void SaveExtras(string ActionData)
        {
            HiredExtras.Save();
            if (ActionData != null)
                DoAction(CWTabDropTreeDataActionType.Edit, ActionData);
        }
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType doAction = CWTabDropTreeDataActionType.Add;
            // A positive ID means the row exists and is updated. Otherwise the booking is new and
            // is stamped with the current time and the current user.
            if (ID > 0)
                doAction = CWTabDropTreeDataActionType.Edit;
            else
            {
                BookedOn = DateTime.Now;
                BookingTakenBy = MainForm.DataSystem.User;
            }
            CWTabDropTreeDataSaveInfo saveInfo = new CWTabDropTreeDataSaveInfo("Booking", "BookingID", ID);
            saveInfo.AddField("CustomerID", Customer);
            saveInfo.AddField("BookingStart", BookingStart);
            saveInfo.AddField("BookingEnd", BookingEnd);
            saveInfo.AddField("InvoiceID", Invoice);
            saveInfo.AddField("PaymentStatus", (int)PaymentStatus);
            saveInfo.AddField("Balance", Balance);
            saveInfo.AddField("BookingStatus", (int)BookingStatus);
            saveInfo.AddField("MasterBookingID", MasterBookingID);
            saveInfo.AddField("CalcAmount", CalcAmount);
            saveInfo.AddField("HireAmount", HireAmount);
            saveInfo.AddField("UsageID", Usage);
            saveInfo.AddField("LocationText", LocationText);
            saveInfo.AddField("Contact", Contact);
            saveInfo.AddField("Telephone", Telephone);
            saveInfo.AddField("Email", Email);
            saveInfo.AddField("Notes", Notes.Replace("\r\n", "|"));
            saveInfo.AddField("UseCalcAmount", UseCalcAmount ? true : false);
            saveInfo.AddField("BookedOn", BookedOn);
            saveInfo.AddField("SetupMins", SetupMins);
            saveInfo.AddField("StrikeMins", StrikeMins);
            saveInfo.AddField("Occupants", Occupants);
            saveInfo.AddField("VATAmount", SalesTaxAmount);
            saveInfo.AddField("ExtraAmount", ExtraAmount);
            saveInfo.AddField("DepositAmount", DepositAmount);
            saveInfo.AddField("RetainerAmount", RetainerAmount);
            saveInfo.AddField("DesiredAmount", DesiredAmount);
            saveInfo.AddField("ConfirmedOn", ConfirmedOn);
            saveInfo.AddField("ConfirmedBy", ConfirmedBy);
            saveInfo.AddField("BookingTakenBy", BookingTakenBy);
            saveInfo.AddField("RetainerCreditNoteID", RetainerCreditNoteID);
            // Execute returns the row's ID, which for a new booking is the newly created one.
            ID = saveInfo.Execute();

            // Locations and extras are written here only for a new booking, because their rows
            // need the new ID. On an edit, SaveLocations and SaveExtras write them instead.
            if (doAction == CWTabDropTreeDataActionType.Add)
            {
                SaveLocations(null);

                HiredExtras.BookingID = ID;
                // Prices are updated after BookingID is set and before SaveExtras, so the saved
                // extras carry this booking's prices.
                HiredExtras.UpdatePrices(this);
                SaveExtras(null);
            }

            if (Customer != null)
            {
                // Lets the customer refresh its future-bookings data after this booking has been
                // written.
                Customer.SetFutureBookings();
            }
            if (ActionData != null)
                DoAction(doAction, ActionData);
        }

        public bool CanConfirm()
        {
            // Only a provisional booking can be confirmed.
            return BookingStatus == BookedStatus.Provisional;
        }
        public bool CanMakeProvisional()
        {
            // Same rule as CanSetAsProvisional: the booking must be confirmed and not invoiced.
            if (BookingStatus != BookedStatus.Confirmed)
                return false;
            if (Invoice != null)
                return false;
            return true;
        }
        public void Delete()
        {
            // Removes the Booking row and then raises a Delete action for this item.
            CWDatabase.ExecuteQuery("DELETE * FROM Booking WHERE BookingID = " + ID.ToString());
            DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
        }
        public bool AnyBookingInvoiced()
        {
            if (Invoice != null)
                return true;
            // True if this booking is invoiced, or if any booking whose MasterBookingID is this ID
            // has an InvoiceID above zero.
            return CWDatabase.GetSingleInt("SELECT COUNT(*) AS NumFound FROM Booking WHERE MasterBookingID = " + ID.ToString() + " AND InvoiceID > 0") > 0;
        }
        public void ChangeAllBookingStatus(BookedStatus status)
        {
            // Sets only this object's status in memory. The UPDATE changes the stored status of
            // the bookings whose MasterBookingID is this ID.
            BookingStatus = status;
            int s = (int)status;
            CWDatabase.ExecuteQuery("UPDATE Booking SET BookingStatus = " + s.ToString() + " WHERE MasterBookingID = " + ID.ToString());
        }
        public DateTime GetDepositDueBy()
        {
            // Starting at int.MaxValue means an empty location list leaves no after-booking limit.
            int dueAfterBooked = int.MaxValue;
            int dueBeforeHire = 0;

            // Takes the shortest days-after-booking and the longest days-before-hire across all
            // locations, giving the earliest deadline either rule allows.
            for (int i = 0; i < Locations.Count; i++)
            {
                if (Locations[i].DepositDaysAfterBooked < dueAfterBooked)
                    dueAfterBooked = Locations[i].DepositDaysAfterBooked;
                if (Locations[i].DepositDaysBeforeHire > dueBeforeHire)
                    dueBeforeHire = Locations[i].DepositDaysBeforeHire;
            }
            DateTime bookedDue = (dueAfterBooked == int.MaxValue) ? DateTime.MaxValue : BookedOn.Date.AddDays(dueAfterBooked);
            DateTime startDue = BookingStart.Date.AddDays(-dueBeforeHire);

            DateTime due;
            // Example: booked on day 0, start on day 20, limits of 7 days after and 30 days
            // before. That gives day 7 and day −10, the earlier is day −10, and the clamp below
            // lifts it to the booking time.
            if (bookedDue < startDue)
                due = bookedDue;
            else
                due = startDue;
            // A due date is never earlier than BookedOn. With no locations the result is the start
            // date, or BookedOn if that is later.
            if (due < BookedOn)
                due = BookedOn;
            return due;
        }
        /// <summary>
        /// Same calculation as GetDepositDueBy, but using the locations' full-payment day limits.
        /// </summary>
        public DateTime GetBalanceDueBy()
        {
            int dueAfterBooked = int.MaxValue;
            int dueBeforeHire = 0;

            for (int i = 0; i < Locations.Count; i++)
            {
                if (Locations[i].FullDaysAfterBooked < dueAfterBooked)
                    dueAfterBooked = Locations[i].FullDaysAfterBooked;
                if (Locations[i].FullDaysBeforeHire > dueBeforeHire)
                    dueBeforeHire = Locations[i].FullDaysBeforeHire;
            }
            DateTime bookedDue = (dueAfterBooked == int.MaxValue) ? DateTime.MaxValue : BookedOn.Date.AddDays(dueAfterBooked);
            DateTime startDue = BookingStart.Date.AddDays(-dueBeforeHire);

            DateTime due;
            if (bookedDue < startDue)
                due = bookedDue;
            else
                due = startDue;
            if (due < BookedOn)
                due = BookedOn;
            return due;
        }
        public bool CanSetAsProvisional()
        {
            // Can only make it provisional if the booking is confirmed AND it has no invoice
            if (Invoice != null) return false;
            // An invoiced booking cannot go back to provisional.
            return BookingStatus == BookedStatus.Confirmed;
        }
        public void SetAsProvisional()
        {
            if (!CanSetAsProvisional())
                return;

            // Clearing the confirmation stamp keeps a provisional booking free of a confirm date
            // and confirming user.
            BookingStatus = BookedStatus.Provisional;
            ConfirmedOn = CWDateTime.UnassignedDate;
            ConfirmedBy = null;

            // Save raises an Edit action tagged "BookingStatus", since the booking already has an
            // ID.
            Save("BookingStatus");
        }
        public bool CanSetAsConfirmed()
        {
            // Can only make it confirmed if the booking is provisional or archived
            return (BookingStatus == BookedStatus.Provisional || BookingStatus == BookedStatus.Archived);
        }
        public void SetAsConfirmed()
        {
            if (!CanSetAsConfirmed())
                return;

            BookingStatus = BookedStatus.Confirmed;
            // Records when and by whom the booking was confirmed before it is saved.
            ConfirmedOn = DateTime.Now;
            ConfirmedBy = MainForm.DataSystem.User;

            Save("BookingStatus"); 
        }
        public bool CanSetAsArchived()
        {
            // Can archive a Booking as long as its completed.
            return (BookingStatus == BookedStatus.Completed);
        }
        public void SetAsArchived()
        {
            if (!CanSetAsArchived())
                return;

            BookingStatus = BookedStatus.Archived;

            Save("BookingStatus"); 
        }
        public void AddSalesTaxSummary(SalesTaxSummaryLineCollection Summary)
        {
            // An unsaved booking has no BookingCharge rows, so hire and retainer use the global
            // rates, and only when the business is tax registered.
            if (ID == 0)
            {
                if (MainForm.Globals.SalesTaxRegistered)
                {
                   if (HireAmount > 0)
                       Summary.AddSalesTaxAmount(MainForm.Globals.HireSalesTaxRate, HireAmount);
                   if (RetainerAmount > 0)
                       Summary.AddSalesTaxAmount(MainForm.Globals.RetainerSalesTaxRate, RetainerAmount);
                }
            }
            else
            {
                // A saved booking uses the rates stored in its BookingCharge rows; amounts whose
                // rate is missing are left out.
                SalesTaxRateData taxRate;
                taxRate = GetHireSalesTaxRate();
                if (HireAmount > 0 && taxRate != null)
                    Summary.AddSalesTaxAmount(taxRate, HireAmount);
                taxRate = GetRetainerSalesTaxRate();
                if (RetainerAmount > 0 && taxRate != null)
                    Summary.AddSalesTaxAmount(taxRate, RetainerAmount);
            }
            // Each extra with a positive total adds its own rate and percentage, whatever the
            // booking's ID.
            for (int i = 0; i < HiredExtras.Count; i++)
            {
                HiredItemData item = HiredExtras[i];
                if (item.TotalRate > 0)
                    Summary.AddSalesTaxAmount(item.SalesTaxRate, item.TotalRate, item.SalesTaxPercentage);
            }
        }
        public string GetBarString(bool Abbreviated)
        {
            // For a confirmed, invoiced booking the invoice's payment state takes over from the
            // booking status as the bar text.
            if (BookingStatus == BookedStatus.Confirmed && Invoice != null)
            {
                if (Invoice.Status == InvoiceStatus.Fully_paid)
                    return "Paid";
                if (Abbreviated)
                    return "Inv";
                return "Invoiced";
            }
            return BookedStatusString.ToString(BookingStatus);
        }
        public Color GetBarColor()
        {
            // Same rule as GetBarString: a fully paid invoice shows lime green, any other invoice
            // orange, and otherwise the colour comes from the status.
            if (BookingStatus == BookedStatus.Confirmed && Invoice != null)
            {
                if (Invoice.Status == InvoiceStatus.Fully_paid)
                    return Color.LimeGreen;
                return Color.Orange;
            }
            return BookedStatusString.ToColor(BookingStatus);
        }
        public bool IsPaymentOverdue()
        {
            // A zero balance or a missing invoice is never overdue.
            if (Balance == 0)
                return false;
            if (Invoice == null)
                return false;

            if (DepositAmount > 0)
            {
                // Example: total 500 and balance 400 mean 100 paid. With a 150 deposit the deposit
                // is short, so the booking is overdue if today is past the deposit due date.
                double amountPaid = TotalAmount - Balance;
                if (amountPaid < DepositAmount)
                {
                    if (DateTime.Today > GetDepositDueBy())
                        return true;
                }
            }

            // The balance due date is checked even when the deposit has been met.
            if (DateTime.Today > GetBalanceDueBy())
                return true;
            return false;
        }
        public double GetRetainerSalesTaxPercentage()
        {
            // Without a retainer, no charge row is read and 0 is returned.
            if (RetainerAmount == 0)
                return 0;
            return CWDatabase.GetSingleDouble("SELECT VATPercentage FROM BookingCharge WHERE BookingID = " + ID.ToString() + " AND Section = 2");
        }
        public SalesTaxRateData GetRetainerSalesTaxRate()
        {
            if (RetainerAmount == 0)
                return null;
            // A rate ID of 0 means no rate is recorded, and null is returned.
            int id = CWDatabase.GetSingleInt("SELECT VATRateID FROM BookingCharge WHERE BookingID = " + ID.ToString() + " AND Section = 2");
            if (id == 0)
                return null;
            return MainForm.DataSystem.SalesTaxRates.Find(id);
        }
        public double GetHireSalesTaxPercentage()
        {
            // Unlike the retainer version, this reads the charge row whatever the hire amount is.
            return CWDatabase.GetSingleDouble("SELECT VATPercentage FROM BookingCharge WHERE BookingID = " + ID.ToString() + " AND Section = 0");
        }
        public SalesTaxRateData GetHireSalesTaxRate()
        {
            // No hire amount means there is no hire rate to report.
            if (HireAmount == 0)
                return null;
            int id = CWDatabase.GetSingleInt("SELECT VATRateID FROM BookingCharge WHERE BookingID = " + ID.ToString() + " AND Section = 0");
            if (id == 0)
                return null;
            return MainForm.DataSystem.SalesTaxRates.Find(id);
        }
        public int GetSetUpMins()
        {
            // Returns the largest default setup time across the locations, or 0 when there are
            // none.
            int setupMins = 0;
            for (int i = 0; i < Locations.Count; i++)
            {
                if (Locations[i].DefaultSetupMins > setupMins)
                    setupMins = Locations[i].DefaultSetupMins;
            }
            return setupMins;
        }
        public int GetStrikeMins()
        {
            // Returns the largest default strike time across the locations, or 0 when there are
            // none.
            int StrikeMins = 0;
            for (int i = 0; i < Locations.Count; i++)
            {
                if (Locations[i].DefaultStrikeMins > StrikeMins)
                    StrikeMins = Locations[i].DefaultStrikeMins;
            }
            return StrikeMins;
        }
    }
}
