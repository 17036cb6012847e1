/*
 * Edits one BookingData in place. Each change handler writes its value straight into mainBooking,
 * and most then recalculate charges and availability, so the Charges page and the
 * Available/Conflict label follow the edits. Reload fills the controls from the booking with
 * LoadingData raised, and every change handler checks that flag so the filling is not read back as
 * edits. Save requires a customer, a location and availability, then creates or saves the booking
 * with events suspended, and reloads afterwards. DoPassAction reloads the tab when a change to the
 * same saved booking is passed in.
 */
namespace Premises2009
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using GarleLia;
    using CWSystem2;

    /// <summary>
    /// The Booking tab: the customer, contact, date and times, locations, hireable items, set-up
    /// and strike minutes, occupants, usage, notes and charges of one booking. Changes are kept in
    /// the booking until Save (Create for a new booking) writes it with its locations, hired items
    /// and charges. Only new and provisional bookings can be changed.
    /// </summary>
    public class EditBookingView : TabView
    {
        /// <summary>
        /// Holds the object passed to the constructor, so edits show in every other holder of that
        /// booking before Save.
        /// </summary>
        public BookingData mainBooking;
        /// <summary>
        /// The last charge summary: read from the database by Reload for a saved booking, otherwise
        /// set by CalculateCharges. It is null when the calculation returns nothing.
        /// </summary>
        private ChargeSummaryDataCollection charges;
        /// <summary>
        /// True while code sets the controls; the change handlers return at once so those sets are
        /// not taken as user edits.
        /// </summary>
        private bool LoadingData;

        private System.ComponentModel.IContainer components;
        private Label lblTitle;
        private Button btnClose;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private TabPage tabLocations;
        private TabPage tabExtras;
        private TabPage tabCharges;
        private Label label1;
        private CWImageComboBox cbCustomer;
        private Label label2;
        private TextBox tbContact;
        private Label label3;
        private TextBox tbTelephone;
        private Label label4;
        private TextBox tbEmail;
        private Label label5;
        private DateTimePicker dtpDate;
        private Label label6;
        private DateTimePicker dtpStart;
        private Label label7;
        private DateTimePicker dtpEnd;
        private Label label8;
        private CWImageComboBox cbUsage;
        private Label label9;
        private NumericUpDown udSetup;
        private Label label10;
        private NumericUpDown udStrike;
        private Label label11;
        private NumericUpDown udOccupants;
        private Label label12;
        private Label lblStatus;
        private Label label13;
        private TextBox tbNotes;
        private LocationTimeBarsHeaderControl locationHeader;
        private LocationTimeBarsControl locationBars;
        private Label label14;
        private ComboBox cbExtrasLocation;
        private HireableItemTimeBarsHeaderControl extraHeader;
        private HireableItemTimeBarsControl extraBars;
        private ListView lvCharges;
        private ColumnHeader colItem;
        private ColumnHeader colDetails;
        private ColumnHeader colRate;
        private ColumnHeader colQty;
        private ColumnHeader colTotal;
        private CheckBox cbUseCalcAmount;
        private Label label15;
        private TextBox tbDesiredAmount;
        private Label lblAvailability;
        private Button btnSave;

        #region Constructors

        public EditBookingView(BookingData booking)
        {
            mainBooking = booking;
            // The controls stay empty until Reload is called.
            InitializeComponent();
            lvCharges.SmallImageList = MainForm.UserImages;
        }
        #endregion

        #region Protected base class methods

        protected override void SetDataObject(PremisesData data)
        {
        }

        protected override void SetControls()
        {
        }

        /// <summary>
        /// Writes an existing booking: its locations, hired items, charges and then the booking row.
        /// </summary>
        protected override void SaveDataObject(string ActionData)
        {
            mainBooking.SaveLocations(null);
            // Hired item prices are updated before the items are written. The charges are then
            // worked out from the booking as it now stands and written as rows, and the booking
            // row is written last with the action text.
            mainBooking.HiredExtras.UpdatePrices(mainBooking);
            mainBooking.SaveExtras(null);
            CalculateCharges(true);
            mainBooking.Save(ActionData);
        }

        /// <summary>
        /// Writes a new booking as provisional (the booking's own Save adds its locations and hired
        /// items), then its charges.
        /// </summary>
        protected override void CreateDataObject()
        {
            // A new booking is always written as provisional.
            mainBooking.BookingStatus = BookedStatus.Provisional;
            // Without writing, this sets the booking's amounts before the row is saved. After Save
            // the charges are worked out again and written as rows.
            CalculateCharges(false);
            mainBooking.Save("Create");
            CalculateCharges(true);
        }

        protected override void SetControlsToReadOnly()
        {
            cbCustomer.Enabled = false;
            tbContact.Enabled = false;
            tbTelephone.Enabled = false;
            tbEmail.Enabled = false;
            dtpDate.Enabled = false;
            dtpStart.Enabled = false;
            dtpEnd.Enabled = false;
            cbUsage.Enabled = false;
            udSetup.Enabled = false;
            udStrike.Enabled = false;
            udOccupants.Enabled = false;
            tbNotes.Enabled = false;
            locationBars.ReadOnly = true;
            extraBars.ReadOnly = true;
            cbUseCalcAmount.Enabled = false;
            tbDesiredAmount.Enabled = false;
            btnSave.Enabled = false;
        }

        protected override void SetControlsToReadWrite()
        {
            cbCustomer.Enabled = true;
            tbContact.Enabled = true;
            tbTelephone.Enabled = true;
            tbEmail.Enabled = true;
            dtpDate.Enabled = true;
            dtpStart.Enabled = true;
            dtpEnd.Enabled = true;
            cbUsage.Enabled = true;
            udSetup.Enabled = true;
            udStrike.Enabled = true;
            udOccupants.Enabled = true;
            tbNotes.Enabled = true;
            locationBars.ReadOnly = false;
            extraBars.ReadOnly = false;
            cbUseCalcAmount.Enabled = true;
            // The agreed total can only be typed in when the calculated amount is not used;
            // cbUseCalcAmount_CheckedChanged applies the same rule.
            tbDesiredAmount.Enabled = !mainBooking.UseCalcAmount;
            btnSave.Enabled = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Reloads the controls from the booking.
        /// </summary>
        public void Reload()
        {
            // Raised for the whole reload, so the combo, text, picker and up-down changes below
            // neither write back into the booking nor recalculate.
            LoadingData = true;
            SetTitle();

            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomer, true, true, mainBooking.Customer, true);
            cbCustomer.SelectedIndex = cbCustomer.FindObject(mainBooking.Customer);
            MainForm.DataSystem.Usages.LoadIntoCWImageComboBox(cbUsage, true);
            cbUsage.SelectedIndex = cbUsage.FindObject(mainBooking.Usage);

            tbContact.Text = mainBooking.Contact;
            tbTelephone.Text = mainBooking.Telephone;
            tbEmail.Text = mainBooking.Email;
            tbNotes.Text = mainBooking.Notes;
            // This picker holds only the date; the times are in separate pickers.
            dtpDate.Value = mainBooking.BookingStart.Date;
            SetTimeControls();
            // The up-downs allow 0 to 10000 minutes and 0 to 100000 occupants, as set in
            // InitializeComponent; NumericUpDown throws on a value outside its range.
            udSetup.Value = mainBooking.SetupMins;
            udStrike.Value = mainBooking.StrikeMins;
            udOccupants.Value = mainBooking.Occupants;
            lblStatus.Text = mainBooking.GetParam("BookingStatus");
            cbUseCalcAmount.Checked = mainBooking.UseCalcAmount;
            tbDesiredAmount.Text = mainBooking.DesiredAmount.ToString("0.00");

            locationBars.Booking = mainBooking;
            locationBars.LoadLocations();
            LoadExtraLocations();

            // A saved booking shows its stored charges. A new booking has none stored, so its
            // charges are worked out without being written.
            if (mainBooking.ID > 0)
            {
                charges = ChargeSummaryDataCollection.LoadForBooking(mainBooking);
                charges.ShowInListView(lvCharges, mainBooking, false);
            }
            else
            {
                CalculateCharges(false);
            }
            ShowAvailability();

            if (mainBooking.ID == 0)
                btnSave.Text = "Create";
            else
                btnSave.Text = "Save";
            // SetReadOnly gets true for every status other than NotBooked and Provisional.
            SetReadOnly(mainBooking.BookingStatus != BookedStatus.NotBooked && mainBooking.BookingStatus != BookedStatus.Provisional);
            LoadingData = false;
        }
        #endregion

        #region Private Methods

        private void SetTitle()
        {
            // Throughout this class, ID 0 marks a booking that has not been saved.
            if (mainBooking.ID == 0)
                lblTitle.Text = "NEW BOOKING";
            else
                lblTitle.Text = "BOOKING " + mainBooking.ID.ToString();
            SubTitle = mainBooking.BookingStart.ToString("dd MMM yyyy");
            if (owner != null) owner.SetTitles(this);
        }

        private void SetTimeControls()
        {
            // The flag is saved and restored rather than cleared, so this works inside Reload and
            // from a handler. Either way, the pickers' own ValueChanged handlers do nothing.
            bool loading = LoadingData;
            LoadingData = true;
            // Both pickers carry today's date with the booking's times, since only the time part
            // is read back.
            dtpStart.Value = DateTime.Today.Add(mainBooking.BookingStart.TimeOfDay);
            dtpEnd.Value = DateTime.Today.Add(mainBooking.BookingEnd.TimeOfDay);
            LoadingData = loading;
        }

        /// <summary>
        /// Fills the location choice of the hireable items page with the booking's locations.
        /// </summary>
        private void LoadExtraLocations()
        {
            bool loading = LoadingData;
            LoadingData = true;
            // The previous selection is kept while it still exists. If a location was removed and
            // the index is past the end, it moves to the last location. If nothing was selected,
            // the first is chosen. With no locations it stays -1.
            int index = cbExtrasLocation.SelectedIndex;
            cbExtrasLocation.Items.Clear();
            for (int i = 0; i < mainBooking.Locations.Count; i++)
                cbExtrasLocation.Items.Add(mainBooking.Locations[i].Name);
            if (index >= cbExtrasLocation.Items.Count) index = cbExtrasLocation.Items.Count - 1;
            if (index == -1 && cbExtrasLocation.Items.Count > 0) index = 0;
            cbExtrasLocation.SelectedIndex = index;
            LoadingData = loading;
            // Called after the flag is restored, because the combo's own handler was blocked
            // during the refill.
            LoadExtras();
        }

        private void LoadExtras()
        {
            // Combo index i is location i of the booking; with nothing selected the bars are
            // cleared with nulls.
            if (cbExtrasLocation.SelectedIndex == -1)
                extraBars.LoadExtras(null, null);
            else
                extraBars.LoadExtras(mainBooking, mainBooking.Locations[cbExtrasLocation.SelectedIndex]);
        }

        /// <summary>
        /// Works out the booking's charges, shows them and sets the booking's amounts from them;
        /// SaveToDatabase also writes them as the booking's BookingCharge rows.
        /// </summary>
        private void CalculateCharges(bool SaveToDatabase)
        {
            BookingCharges bookingCharges = CalculateBookingFees.Execute(mainBooking);
            // A null result clears the summary and the list but leaves the booking's amounts as
            // they were.
            if (bookingCharges == null)
            {
                charges = null;
                lvCharges.Items.Clear();
                return;
            }
            charges = bookingCharges.GetChargeSummary(mainBooking);
            mainBooking.CalcAmount = charges.GetCalcAmount(true);
            charges.ShowInListView(lvCharges, mainBooking, SaveToDatabase);
            mainBooking.HireAmount = charges.GetHireAmount();
            mainBooking.ExtraAmount = charges.GetExtraAmount();
            mainBooking.RetainerAmount = charges.GetRetainer();
            mainBooking.DepositAmount = charges.GetDeposit();
            mainBooking.SalesTaxAmount = charges.GetSalesTax();
            // Only set when a summary was produced.
            mainBooking.ChargesCalculated = true;
        }

        private void ShowAvailability()
        {
            // Stored on the booking as well as shown, because btnSave_Click reads it from there.
            // Both the locations and the hired items must be free.
            mainBooking.Available = locationBars.IsAvailable() && extraBars.IsAvailable();
            if (mainBooking.Available)
            {
                lblAvailability.Text = "Available";
                lblAvailability.ForeColor = Color.DarkGreen;
            }
            else
            {
                lblAvailability.Text = "Conflict";
                lblAvailability.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Sets both times of the booking; the booking keeps its start before its end, so the
        /// order of the two calls depends on the way the times move.
        /// </summary>
        private void SetTimes(TimeSpan start, TimeSpan end)
        {
            // If the new start is after the current end (10:00-12:00 to 13:00-14:00), the end is
            // set first so the start never passes it. Otherwise the start goes first (10:00-12:00
            // to 08:00-09:00), so the end never falls before it.
            if (start > mainBooking.BookingEnd.TimeOfDay)
            {
                mainBooking.SetEndTime(end);
                mainBooking.SetStartTime(start);
            }
            else
            {
                mainBooking.SetStartTime(start);
                mainBooking.SetEndTime(end);
            }
            BookingChanged(false);
        }

        private void BookingChanged(bool ReloadAll)
        {
            // ShowAvailability reads the bars, so the pickers, location bars and hired items are
            // refreshed before charges and availability.
            SetTimeControls();
            locationBars.BookingChanged(ReloadAll);
            LoadExtras();
            CalculateCharges(false);
            ShowAvailability();
        }

        private void ExtrasChanged()
        {
            // Used when only hired items or occupants change; the time pickers and location bars
            // are left as they are.
            CalculateCharges(false);
            ShowAvailability();
        }

        private bool IsMainBooking(object Data)
        {
            BookingData booking = Data as BookingData;
            if (booking == null) return false;
            // Matches by reference, or by ID for a saved booking held in a different object. An
            // unsaved booking only matches itself.
            return (booking == mainBooking || (booking.ID > 0 && booking.ID == mainBooking.ID));
        }
        #endregion

        #region Overrides

        public override bool CanKill(object Data)
        {
            // Both overrides answer true only for this tab's own booking.
            return IsMainBooking(Data);
        }

        public override bool CanKillSpecific(object Data)
        {
            return IsMainBooking(Data);
        }

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Returns false while btnSave_Click has events suspended; that handler reloads after
            // the write.
            if (EventsSuspended) return false;
            // Only a saved booking reacts, and only to items that are the same booking.
            if (mainBooking.ID == 0 || !IsMainBooking(Item)) return false;

            // A different object with the same ID causes mainBooking to be reread before the
            // controls are refilled.
            if (Item != mainBooking) mainBooking.Reload();
            mainBooking.SavedLocationCharges = null;
            Reload();
            return true;
        }
        #endregion

        #region Event Handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            RequestAction(mainBooking, "window.close");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The checks run in order: customer, at least one location, then availability, which
            // is worked out again here from the bars.
            if (mainBooking.Customer == null)
            {
                MessageBox.Show("You must select a customer before saving the booking.", "No customer", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (mainBooking.Locations.Count == 0)
            {
                MessageBox.Show("You must select at least one location before saving the booking.", "No location", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            ShowAvailability();
            if (!mainBooking.Available)
            {
                MessageBox.Show("The booking clashes with a closure or another booking. Change its times, locations or hireable items before saving.", "Booking not available", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Events stay suspended for the whole write and are resumed in finally even if it
            // throws, so DoPassAction returns false throughout.
            SuspendEvents();
            try
            {
                if (mainBooking.ID == 0)
                    CreateDataObject();
                else
                    SaveDataObject("Booking");
                mainBooking.SavedLocationCharges = null;
            }
            finally
            {
                ResumeEvents();
            }
            // Runs after events resume and refreshes the parts that depend on the ID: the title,
            // the button text and the stored charges.
            Reload();
        }

        private void cbCustomer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData || cbCustomer.SelectedIndex == -1) return;
            CWImageComboBoxItem item = cbCustomer.Items[cbCustomer.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;
            CustomerData customer = item.Tag as CustomerData;
            // An entry whose tag is not a CustomerData is ignored, and the customer stays as it
            // was.
            if (customer == null) return;
            mainBooking.SetCustomer(customer);
            CalculateCharges(false);
        }

        private void cbUsage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData || cbUsage.SelectedIndex == -1) return;
            CWImageComboBoxItem item = cbUsage.Items[cbUsage.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;
            // Unlike the customer, the usage is set even when the tag is not a UsageData; SetUsage
            // then gets null.
            mainBooking.SetUsage(item.Tag as UsageData);
            CalculateCharges(false);
        }

        private void tbContact_TextChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            // Contact, telephone, e-mail and notes only update the booking, with no recalculation.
            mainBooking.Contact = tbContact.Text;
        }

        private void tbTelephone_TextChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.Telephone = tbTelephone.Text;
        }

        private void tbEmail_TextChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.Email = tbEmail.Text;
        }

        private void tbNotes_TextChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.Notes = tbNotes.Text;
        }

        private void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            DateTime day = dtpDate.Value.Date;
            // the hired items move with the booking
            for (int i = 0; i < mainBooking.HiredExtras.Count; i++)
            {
                HiredItemData item = mainBooking.HiredExtras[i];
                // Each item keeps its times of day and moves to the new date. This runs before
                // SetDate.
                mainBooking.SetExtra(item.Location, item.Extra, true, day.Add(item.StartTime.TimeOfDay), day.Add(item.EndTime.TimeOfDay));
            }
            mainBooking.SetDate(day);
            SetTitle();
            // true is passed on to the location bars as ReloadAll, unlike time edits, which pass
            // false.
            BookingChanged(true);
        }

        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            TimeSpan start = dtpStart.Value.TimeOfDay;
            TimeSpan end = mainBooking.BookingEnd.TimeOfDay;
            // A start after the end pulls the end up to it: a start of 13:00 with an end of 12:00
            // makes both 13:00.
            if (end < start) end = start;
            SetTimes(start, end);
        }

        private void dtpEnd_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            TimeSpan end = dtpEnd.Value.TimeOfDay;
            TimeSpan start = mainBooking.BookingStart.TimeOfDay;
            // An end before the start pulls the start down to it.
            if (start > end) start = end;
            SetTimes(start, end);
        }

        private void udSetup_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            // Set-up and strike only update the booking; charges and availability are not
            // recalculated here.
            mainBooking.SetupMins = (int)udSetup.Value;
        }

        private void udStrike_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.StrikeMins = (int)udStrike.Value;
        }

        private void udOccupants_ValueChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.Occupants = (int)udOccupants.Value;
            // A change of occupants also refreshes the hired-item bars before charges and
            // availability.
            extraBars.BookingChanged(false);
            ExtrasChanged();
        }

        private void locationBars_SelectChanged(object sender, LocationTimeBarEventArgs e)
        {
            if (LoadingData) return;
            mainBooking.SetLocation(e.Location, e.Selected);
            if (!e.Selected)
            {
                // items hired at a location leave with it
                for (int i = mainBooking.HiredExtras.Count - 1; i >= 0; i--)
                {
                    if (mainBooking.HiredExtras[i].Location == e.Location)
                        mainBooking.SetExtra(e.Location, mainBooking.HiredExtras[i].Extra, false);
                }
            }
            // Rebuilt because the booking's locations have changed.
            LoadExtraLocations();
            ExtrasChanged();
        }

        private void locationBars_TimeChanged(object sender, LocationTimeBarEventArgs e)
        {
            if (LoadingData) return;
            // A bar drag sets both times through SetTimes, which orders the two calls.
            SetTimes(e.StartTime, e.EndTime);
        }

        private void cbExtrasLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            LoadExtras();
        }

        private void extraBars_SelectChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (LoadingData) return;
            DateTime day = mainBooking.BookingStart.Date;
            // The bar's times of day are placed on the booking's date.
            mainBooking.SetExtra(e.Location, e.Extra, e.Selected, day.Add(e.StartTime), day.Add(e.EndTime));
            HiredItemData item = mainBooking.HiredExtras.Find(e.Location, e.Extra, mainBooking);
            // The quantity is set only if the item is still in HiredExtras after SetExtra.
            if (item != null) item.Qty = e.Quantity;
            ExtrasChanged();
        }

        private void extraBars_QuantityChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (LoadingData) return;
            HiredItemData item = mainBooking.HiredExtras.Find(e.Location, e.Extra, mainBooking);
            // Quantity changes for items that are not hired are ignored.
            if (item == null) return;
            item.Qty = e.Quantity;
            ExtrasChanged();
        }

        private void extraBars_TimesChanged(object sender, HireableItemTimeBarEventArgs e)
        {
            if (LoadingData) return;
            // Time drags on an item that is not hired are ignored.
            if (!mainBooking.HiredExtras.Contains(e.Location, e.Extra, mainBooking)) return;
            DateTime day = mainBooking.BookingStart.Date;
            mainBooking.SetExtra(e.Location, e.Extra, true, day.Add(e.StartTime), day.Add(e.EndTime));
            ExtrasChanged();
        }

        private void cbUseCalcAmount_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;
            mainBooking.UseCalcAmount = cbUseCalcAmount.Checked;
            tbDesiredAmount.Enabled = !cbUseCalcAmount.Checked;
            CalculateCharges(false);
        }

        private void tbDesiredAmount_Leave(object sender, EventArgs e)
        {
            if (LoadingData) return;
            double amount;
            // Text that does not parse is discarded and the box shows the booking's current amount
            // again: "abc" reverts to the previous value, and "12.5" is shown back as 12.50.
            if (double.TryParse(tbDesiredAmount.Text, out amount))
                mainBooking.DesiredAmount = amount;
            tbDesiredAmount.Text = mainBooking.DesiredAmount.ToString("0.00");
            CalculateCharges(false);
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(…, 0) moves the next control to the front, so btnSave ends frontmost
        /// and pnlDrawing, sized to the whole tab, sits behind the other five.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.tabLocations = new System.Windows.Forms.TabPage();
            this.tabExtras = new System.Windows.Forms.TabPage();
            this.tabCharges = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.cbCustomer = new GarleLia.CWImageComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbContact = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTelephone = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.cbUsage = new GarleLia.CWImageComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.udSetup = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.udStrike = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.udOccupants = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbNotes = new System.Windows.Forms.TextBox();
            this.locationHeader = new Premises2009.LocationTimeBarsHeaderControl();
            this.locationBars = new Premises2009.LocationTimeBarsControl();
            this.label14 = new System.Windows.Forms.Label();
            this.cbExtrasLocation = new System.Windows.Forms.ComboBox();
            this.extraHeader = new Premises2009.HireableItemTimeBarsHeaderControl();
            this.extraBars = new Premises2009.HireableItemTimeBarsControl();
            this.lvCharges = new System.Windows.Forms.ListView();
            this.colItem = new System.Windows.Forms.ColumnHeader();
            this.colDetails = new System.Windows.Forms.ColumnHeader();
            this.colRate = new System.Windows.Forms.ColumnHeader();
            this.colQty = new System.Windows.Forms.ColumnHeader();
            this.colTotal = new System.Windows.Forms.ColumnHeader();
            this.cbUseCalcAmount = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbDesiredAmount = new System.Windows.Forms.TextBox();
            this.lblAvailability = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.tabLocations.SuspendLayout();
            this.tabExtras.SuspendLayout();
            this.tabCharges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSetup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStrike)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOccupants)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(780, 540);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(600, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "BOOKING";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(754, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabLocations);
            this.tabControl1.Controls.Add(this.tabExtras);
            this.tabControl1.Controls.Add(this.tabCharges);
            this.tabControl1.Location = new System.Drawing.Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(770, 470);
            this.tabControl1.TabIndex = 1;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbCustomer);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.tbContact);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.tbTelephone);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.tbEmail);
            this.tabDetails.Controls.Add(this.label5);
            this.tabDetails.Controls.Add(this.dtpDate);
            this.tabDetails.Controls.Add(this.label6);
            this.tabDetails.Controls.Add(this.dtpStart);
            this.tabDetails.Controls.Add(this.label7);
            this.tabDetails.Controls.Add(this.dtpEnd);
            this.tabDetails.Controls.Add(this.label8);
            this.tabDetails.Controls.Add(this.cbUsage);
            this.tabDetails.Controls.Add(this.label9);
            this.tabDetails.Controls.Add(this.udSetup);
            this.tabDetails.Controls.Add(this.label10);
            this.tabDetails.Controls.Add(this.udStrike);
            this.tabDetails.Controls.Add(this.label11);
            this.tabDetails.Controls.Add(this.udOccupants);
            this.tabDetails.Controls.Add(this.label12);
            this.tabDetails.Controls.Add(this.lblStatus);
            this.tabDetails.Controls.Add(this.label13);
            this.tabDetails.Controls.Add(this.tbNotes);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(762, 444);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.Text = "Customer";
            // 
            // cbCustomer
            // 
            this.cbCustomer.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomer.FormattingEnabled = true;
            this.cbCustomer.ItemHeight = 20;
            this.cbCustomer.Location = new System.Drawing.Point(110, 8);
            this.cbCustomer.Name = "cbCustomer";
            this.cbCustomer.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomer.Size = new System.Drawing.Size(330, 26);
            this.cbCustomer.TabIndex = 0;
            this.cbCustomer.SelectedIndexChanged += new System.EventHandler(this.cbCustomer_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.Text = "Contact";
            // 
            // tbContact
            // 
            this.tbContact.Location = new System.Drawing.Point(110, 41);
            this.tbContact.Name = "tbContact";
            this.tbContact.Size = new System.Drawing.Size(220, 20);
            this.tbContact.TabIndex = 1;
            this.tbContact.TextChanged += new System.EventHandler(this.tbContact_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.Text = "Telephone";
            // 
            // tbTelephone
            // 
            this.tbTelephone.Location = new System.Drawing.Point(110, 67);
            this.tbTelephone.Name = "tbTelephone";
            this.tbTelephone.Size = new System.Drawing.Size(220, 20);
            this.tbTelephone.TabIndex = 2;
            this.tbTelephone.TextChanged += new System.EventHandler(this.tbTelephone_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 16);
            this.label4.Text = "E-mail";
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(110, 93);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(220, 20);
            this.tbEmail.TabIndex = 3;
            this.tbEmail.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 16);
            this.label5.Text = "Date";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            this.dtpDate.Location = new System.Drawing.Point(110, 122);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(200, 20);
            this.dtpDate.TabIndex = 4;
            this.dtpDate.ValueChanged += new System.EventHandler(this.dtpDate_ValueChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 152);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.Text = "Start";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "HH:mm";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(110, 148);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.Size = new System.Drawing.Size(70, 20);
            this.dtpStart.TabIndex = 5;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(200, 152);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 16);
            this.label7.Text = "End";
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "HH:mm";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(240, 148);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.ShowUpDown = true;
            this.dtpEnd.Size = new System.Drawing.Size(70, 20);
            this.dtpEnd.TabIndex = 6;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 182);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 16);
            this.label8.Text = "Usage";
            // 
            // cbUsage
            // 
            this.cbUsage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUsage.FormattingEnabled = true;
            this.cbUsage.ItemHeight = 20;
            this.cbUsage.Location = new System.Drawing.Point(110, 178);
            this.cbUsage.Name = "cbUsage";
            this.cbUsage.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbUsage.Size = new System.Drawing.Size(330, 26);
            this.cbUsage.TabIndex = 7;
            this.cbUsage.SelectedIndexChanged += new System.EventHandler(this.cbUsage_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 214);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 16);
            this.label9.Text = "Set-up (mins)";
            // 
            // udSetup
            // 
            this.udSetup.Location = new System.Drawing.Point(110, 211);
            this.udSetup.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.udSetup.Name = "udSetup";
            this.udSetup.Size = new System.Drawing.Size(70, 20);
            this.udSetup.TabIndex = 8;
            this.udSetup.ValueChanged += new System.EventHandler(this.udSetup_ValueChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(200, 214);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 16);
            this.label10.Text = "Strike (mins)";
            // 
            // udStrike
            // 
            this.udStrike.Location = new System.Drawing.Point(290, 211);
            this.udStrike.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.udStrike.Name = "udStrike";
            this.udStrike.Size = new System.Drawing.Size(70, 20);
            this.udStrike.TabIndex = 9;
            this.udStrike.ValueChanged += new System.EventHandler(this.udStrike_ValueChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(6, 240);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 16);
            this.label11.Text = "Occupants";
            // 
            // udOccupants
            // 
            this.udOccupants.Location = new System.Drawing.Point(110, 237);
            this.udOccupants.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.udOccupants.Name = "udOccupants";
            this.udOccupants.Size = new System.Drawing.Size(70, 20);
            this.udOccupants.TabIndex = 10;
            this.udOccupants.ValueChanged += new System.EventHandler(this.udOccupants_ValueChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(6, 266);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 16);
            this.label12.Text = "Status";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(110, 266);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(200, 16);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(6, 292);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 16);
            this.label13.Text = "Notes";
            // 
            // tbNotes
            // 
            this.tbNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNotes.Location = new System.Drawing.Point(110, 289);
            this.tbNotes.Multiline = true;
            this.tbNotes.Name = "tbNotes";
            this.tbNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbNotes.Size = new System.Drawing.Size(640, 145);
            this.tbNotes.TabIndex = 11;
            this.tbNotes.TextChanged += new System.EventHandler(this.tbNotes_TextChanged);
            // 
            // tabLocations
            // 
            this.tabLocations.Controls.Add(this.locationHeader);
            this.tabLocations.Controls.Add(this.locationBars);
            this.tabLocations.Location = new System.Drawing.Point(4, 22);
            this.tabLocations.Name = "tabLocations";
            this.tabLocations.Size = new System.Drawing.Size(762, 444);
            this.tabLocations.TabIndex = 1;
            this.tabLocations.Text = "Locations";
            this.tabLocations.UseVisualStyleBackColor = true;
            // 
            // locationHeader
            // 
            this.locationHeader.Location = new System.Drawing.Point(0, 0);
            this.locationHeader.Name = "locationHeader";
            this.locationHeader.Size = new System.Drawing.Size(750, 16);
            this.locationHeader.TabIndex = 0;
            // 
            // locationBars
            // 
            this.locationBars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.locationBars.Location = new System.Drawing.Point(0, 16);
            this.locationBars.Name = "locationBars";
            this.locationBars.Size = new System.Drawing.Size(762, 428);
            this.locationBars.TabIndex = 1;
            this.locationBars.SelectChanged += new Premises2009.LocationTimeBarEventHandler(this.locationBars_SelectChanged);
            this.locationBars.TimeChanged += new Premises2009.LocationTimeBarEventHandler(this.locationBars_TimeChanged);
            // 
            // tabExtras
            // 
            this.tabExtras.Controls.Add(this.label14);
            this.tabExtras.Controls.Add(this.cbExtrasLocation);
            this.tabExtras.Controls.Add(this.extraHeader);
            this.tabExtras.Controls.Add(this.extraBars);
            this.tabExtras.Location = new System.Drawing.Point(4, 22);
            this.tabExtras.Name = "tabExtras";
            this.tabExtras.Size = new System.Drawing.Size(762, 444);
            this.tabExtras.TabIndex = 2;
            this.tabExtras.Text = "Hireable items";
            this.tabExtras.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 9);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 16);
            this.label14.Text = "Location";
            // 
            // cbExtrasLocation
            // 
            this.cbExtrasLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExtrasLocation.Location = new System.Drawing.Point(110, 6);
            this.cbExtrasLocation.Name = "cbExtrasLocation";
            this.cbExtrasLocation.Size = new System.Drawing.Size(220, 21);
            this.cbExtrasLocation.TabIndex = 0;
            this.cbExtrasLocation.SelectedIndexChanged += new System.EventHandler(this.cbExtrasLocation_SelectedIndexChanged);
            // 
            // extraHeader
            // 
            this.extraHeader.Location = new System.Drawing.Point(0, 32);
            this.extraHeader.Name = "extraHeader";
            this.extraHeader.Size = new System.Drawing.Size(760, 16);
            this.extraHeader.TabIndex = 1;
            // 
            // extraBars
            // 
            this.extraBars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extraBars.Location = new System.Drawing.Point(0, 48);
            this.extraBars.Name = "extraBars";
            this.extraBars.Size = new System.Drawing.Size(762, 396);
            this.extraBars.TabIndex = 2;
            this.extraBars.SelectChanged += new Premises2009.HireableItemTimeBarEventHandler(this.extraBars_SelectChanged);
            this.extraBars.QuantityChanged += new Premises2009.HireableItemTimeBarEventHandler(this.extraBars_QuantityChanged);
            this.extraBars.TimesChanged += new Premises2009.HireableItemTimeBarEventHandler(this.extraBars_TimesChanged);
            // 
            // tabCharges
            // 
            this.tabCharges.Controls.Add(this.lvCharges);
            this.tabCharges.Controls.Add(this.cbUseCalcAmount);
            this.tabCharges.Controls.Add(this.label15);
            this.tabCharges.Controls.Add(this.tbDesiredAmount);
            this.tabCharges.Location = new System.Drawing.Point(4, 22);
            this.tabCharges.Name = "tabCharges";
            this.tabCharges.Size = new System.Drawing.Size(762, 444);
            this.tabCharges.TabIndex = 3;
            this.tabCharges.Text = "Charges";
            this.tabCharges.UseVisualStyleBackColor = true;
            // 
            // lvCharges
            // 
            this.lvCharges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvCharges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colDetails,
            this.colRate,
            this.colQty,
            this.colTotal});
            this.lvCharges.FullRowSelect = true;
            this.lvCharges.Location = new System.Drawing.Point(6, 6);
            this.lvCharges.Name = "lvCharges";
            this.lvCharges.Size = new System.Drawing.Size(750, 400);
            this.lvCharges.TabIndex = 0;
            this.lvCharges.UseCompatibleStateImageBehavior = false;
            this.lvCharges.View = System.Windows.Forms.View.Details;
            // 
            // colItem
            // 
            this.colItem.Text = "Item";
            this.colItem.Width = 160;
            // 
            // colDetails
            // 
            this.colDetails.Text = "Details";
            this.colDetails.Width = 280;
            // 
            // colRate
            // 
            this.colRate.Text = "Rate";
            this.colRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colRate.Width = 90;
            // 
            // colQty
            // 
            this.colQty.Text = "Qty";
            this.colQty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colQty.Width = 90;
            // 
            // colTotal
            // 
            this.colTotal.Text = "Total";
            this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colTotal.Width = 100;
            // 
            // cbUseCalcAmount
            // 
            this.cbUseCalcAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbUseCalcAmount.AutoSize = true;
            this.cbUseCalcAmount.Location = new System.Drawing.Point(6, 416);
            this.cbUseCalcAmount.Name = "cbUseCalcAmount";
            this.cbUseCalcAmount.Size = new System.Drawing.Size(160, 17);
            this.cbUseCalcAmount.TabIndex = 1;
            this.cbUseCalcAmount.Text = "Use the calculated amount";
            this.cbUseCalcAmount.UseVisualStyleBackColor = true;
            this.cbUseCalcAmount.CheckedChanged += new System.EventHandler(this.cbUseCalcAmount_CheckedChanged);
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label15.Location = new System.Drawing.Point(240, 418);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 16);
            this.label15.Text = "Agreed total";
            // 
            // tbDesiredAmount
            // 
            this.tbDesiredAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbDesiredAmount.Location = new System.Drawing.Point(320, 414);
            this.tbDesiredAmount.Name = "tbDesiredAmount";
            this.tbDesiredAmount.Size = new System.Drawing.Size(100, 20);
            this.tbDesiredAmount.TabIndex = 2;
            this.tbDesiredAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbDesiredAmount.Leave += new System.EventHandler(this.tbDesiredAmount_Leave);
            // 
            // lblAvailability
            // 
            this.lblAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAvailability.Location = new System.Drawing.Point(10, 510);
            this.lblAvailability.Name = "lblAvailability";
            this.lblAvailability.Size = new System.Drawing.Size(300, 20);
            this.lblAvailability.TabIndex = 2;
            this.lblAvailability.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(690, 507);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(85, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // EditBookingView
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblAvailability);
            this.Controls.Add(this.btnSave);
            this.Name = "EditBookingView";
            this.Size = new System.Drawing.Size(780, 540);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.lblAvailability, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.tabLocations.ResumeLayout(false);
            this.tabExtras.ResumeLayout(false);
            this.tabCharges.ResumeLayout(false);
            this.tabCharges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udSetup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStrike)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOccupants)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
