/*
 * Drives the booking screens of the running program: the booking tab, the periodic booking dialog,
 * the diary, the To Do list and the bookings side bar. Every test calls Open, which starts the
 * program and adds two locations with their charges, a customer and a projector, and stops the
 * program in a finally block. Book and Invoice write rows directly, while Fill and Tick work the
 * booking tab as a user would. Protected handlers such as mouse-down and menu opening are raised
 * by reflection through Call. Results are read back from the database or from the views' fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// Bookings, the diary and the to-do list, run in the program behind the licence on a new database
    /// with two locations (Hall: 20 an hour; Room: 30 an hour or 100 a day), a customer and a projector.
    /// </summary>
    public class BookingTests
    {
        /// <summary>
        /// These fields are set by Open at the start of each test.
        /// </summary>
        private MainForm main;
        private DataSystemData data;
        private LocationData hall, room;
        private CustomerData customer;
        private HireableItemData projector;
        /// <summary>
        /// Midnight three days ahead. Every booking is timed in hours from it.
        /// </summary>
        private readonly DateTime day = DateTime.Today.AddDays(3);

        /// <summary>The locations, charges, customer and projector, made and saved as their views do.</summary>
        private void Open()
        {
            main = RunningProgram.Start();
            data = MainForm.DataSystem;
            hall = NewLocation("Hall");
            room = NewLocation("Room");
            // no validity dates: the location view writes the times on the unassigned date
            NewCharge(hall, LocationChargeType.Hourly, 20, CWDateTime.UnassignedDate.Date.AddHours(7), CWDateTime.UnassignedDate.Date.AddHours(21));
            NewCharge(room, LocationChargeType.Hourly, 30, day.AddDays(-7).AddHours(8), day.AddDays(7).AddHours(22));
            NewCharge(room, LocationChargeType.Period, 100, day.AddDays(-7).AddHours(8), day.AddDays(7).AddHours(22));
            customer = data.CreateCustomerData();
            customer.Name = "Smith";
            customer.SetParent(data.CustomerClasses[0]);
            data.Customers.Add(customer);
            customer.Save("Create");
            projector = data.CreateHireableItemData();
            projector.Name = "Projector";
            projector.Charge = 10;
            projector.Basis = ChargeBasis.PerUse;
            // The projector is an asset, a single item that one booking at a time can hire; the
            // conflict test relies on this.
            projector.Available = AvailabilityType.Asset;
            projector.SetParent(data.ExtraClasses[0]);
            projector.SetImage(data.ExtraClasses[0].IconImage);
            data.Extras.Add(projector);
            projector.Save("Create");
        }

        /// <summary>
        /// The location is added to the collection before it is saved.
        /// </summary>
        private LocationData NewLocation(string name)
        {
            LocationData location = data.CreateLocationData();
            location.Name = name;
            location.SetParent(data.LocationClasses[0]);
            data.Locations.Add(location);
            location.Save("Create");
            return location;
        }

        /// <summary>
        /// The charge's name is the location name followed by the charge type.
        /// </summary>
        private void NewCharge(LocationData location, LocationChargeType type, double charge, DateTime from, DateTime to)
        {
            LocationChargeData rate = data.CreateLocationChargeData();
            rate.Name = location.Name + " " + type;
            rate.RateType = type;
            rate.Charge = charge;
            rate.StartDate = from;
            rate.EndDate = to;
            rate.Locations.Add(location);
            rate.Save("Create");
            data.LocationCharges.Add(rate);
        }

        /// <summary>A booking saved as the periodic booking does, with no charges worked out.</summary>
        private BookingData Book(int fromHour, int toHour, BookedStatus status, params LocationData[] locations)
        {
            BookingData booking = data.CreateBookingData();
            booking.Customer = customer;
            booking.BookingStart = day.AddHours(fromHour);
            booking.BookingEnd = day.AddHours(toHour);
            booking.BookingStatus = status;
            foreach (LocationData location in locations)
                booking.Locations.Add(location);
            booking.Save("Create");
            return booking;
        }

        /// <summary>An invoice for the booking, saved and linked as the invoice view does.</summary>
        private InvoiceData Invoice(BookingData booking)
        {
            InvoiceData invoice = data.CreateInvoiceData();
            invoice.Customer = customer;
            invoice.InvoiceDate = DateTime.Today;
            invoice.Status = InvoiceStatus.Not_printed;
            invoice.Save("Create");
            booking.Invoice = invoice;
            booking.Save("InvoiceID");
            invoice.Save("Bookings");
            return invoice;
        }

        private CWTabPanelControl Tabs { get { return RunningProgram.Field<CWTabPanelControl>(main, "cwTabPanelControl1"); } }

        /// <summary>
        /// Clicks the main menu item, then finds the tab it opened by its title.
        /// </summary>
        private EditBookingView NewBookingView()
        {
            RunningProgram.Field<ToolStripMenuItem>(main, "mnuNewBooking").PerformClick();
            return (EditBookingView)Tabs.FindTab("Booking");
        }

        /// <summary>Sets the booking's day and times and ticks its locations on the view, as a user does.</summary>
        private void Fill(EditBookingView view, int fromHour, int toHour, params LocationData[] locations)
        {
            // The customer must be in the combo; FindObject gives its index.
            CWImageComboBox customers = RunningProgram.Field<CWImageComboBox>(view, "cbCustomer");
            customers.SelectedIndex = customers.FindObject(customer);
            RunningProgram.Field<DateTimePicker>(view, "dtpDate").Value = day;
            RunningProgram.Field<DateTimePicker>(view, "dtpEnd").Value = day.AddHours(toHour);
            RunningProgram.Field<DateTimePicker>(view, "dtpStart").Value = day.AddHours(fromHour);
            // Only bars whose location is in the list are ticked, and only when they can be.
            foreach (LocationTimeBarControl bar in RunningProgram.Field<LocationTimeBarsControl>(view, "locationBars").Controls)
                if (Array.IndexOf(locations, bar.BookingLocation) >= 0)
                    Tick(bar);
        }

        /// <summary>Ticks a location's or item's row on the booking view if it can be ticked.</summary>
        private static bool Tick(Control row)
        {
            // The tick box must lie within its row's width, or the test fails.
            CheckBox box = RunningProgram.Find<CheckBox>(row, "cbSelected");
            Assert.True(box.Right <= row.Width, "the tick box lies outside its row");
            if (box.Enabled) box.Checked = true;
            // False when the box is disabled, as it is for a location or item that cannot be
            // booked at those times.
            return box.Enabled;
        }

        /// <summary>
        /// Reflection reaches protected handlers such as OnMouseDown. If no non-public instance
        /// method has that name, GetMethod returns null and Invoke throws.
        /// </summary>
        private static object Call(object owner, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>Whether the booking menu, opened as a right-click does, offers an item.</summary>
        private static bool Offers(BookingContextMenu menu, string item)
        {
            // Raising the opening event lets the menu show or hide its items and enable them for
            // the current booking first.
            Call(menu, typeof(ToolStripDropDown), "OnOpening", new CancelEventArgs());
            ToolStripMenuItem choice = RunningProgram.Field<ToolStripMenuItem>(menu, item);
            return choice.Available && choice.Enabled;
        }

        private static void Choose(BookingContextMenu menu, string item)
        {
            // Fails unless the item is both shown and enabled, then clicks it.
            Assert.True(Offers(menu, item), item + " is not offered");
            RunningProgram.Field<ToolStripMenuItem>(menu, item).PerformClick();
        }

        /// <summary>
        /// Reads the status stored in the database, not the one held by the object.
        /// </summary>
        private static BookedStatus Status(BookingData booking)
        {
            return (BookedStatus)CWDatabase.GetSingleInt("SELECT BookingStatus FROM Booking WHERE BookingID = " + booking.ID);
        }

        private ArrayList DiaryBookings(DiaryView diary)
        {
            return RunningProgram.Field<ArrayList>(diary, "bookingControls");
        }

        /// <summary>The diary's booking menu, given the booking under the mouse by a right-click.</summary>
        private BookingContextMenu RightClick(DiaryView diary, BookingData booking)
        {
            // Raises a right mouse-down on the diary control for the booking. The diary then gives
            // that booking to its shared menu, which is returned.
            foreach (DiaryBookingControl control in DiaryBookings(diary))
                if (control.booking.ID == booking.ID)
                    Call(control, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            return RunningProgram.Field<BookingContextMenu>(diary, "bookingContextMenu1");
        }

        [Fact]
        public void NewBookingWithTwoLocationsAndAnItemSavesItsChargesFromTheLocationCharges()
        {
            Open();
            try
            {
                EditBookingView view = NewBookingView();
                // Both locations from 10:00 to 14:00.
                Fill(view, 10, 14, hall, room);
                // The first extras location is chosen, and every item bar must be tickable.
                RunningProgram.Field<ComboBox>(view, "cbExtrasLocation").SelectedIndex = 0;
                foreach (HireableItemTimeBarControl bar in RunningProgram.Field<HireableItemTimeBarsControl>(view, "extraBars").Controls)
                    Assert.True(Tick(bar));
                RunningProgram.Click(view, "btnSave");
                // the Charges page shows what was saved: the projector's sales tax too
                Assert.Contains(RunningProgram.Field<ListView>(view, "lvCharges").Items.Cast<ListViewItem>(), row => row.SubItems[1].Text == "VAT" && row.SubItems[4].Text == "£28.50");

                BookingData saved = data.CreateBookingData(view.mainBooking.ID);
                Assert.True(saved.ID > 0);
                Assert.Equal(BookedStatus.Provisional, saved.BookingStatus);
                Assert.Equal(customer.ID, saved.Customer.ID);
                Assert.Equal(day.AddHours(10), saved.BookingStart);
                Assert.Equal(day.AddHours(14), saved.BookingEnd);
                Assert.Equal("Hall, Room", saved.LocationText);
                Assert.Equal(projector.ID, saved.HiredExtras[0].Extra.ID);
                // Hall 4 hours at 20; Room's day rate 100 is less than 4 hours at 30; the projector 10; 15% sales tax
                Assert.Equal(180, saved.HireAmount);
                Assert.Equal(10, saved.ExtraAmount);
                Assert.Equal(28.5, saved.SalesTaxAmount);
                Assert.Equal(218.5, saved.TotalAmount);
                // Section 0 rows are the location charges at 15%, summed over the booking.
                Assert.Equal(180, CWDatabase.GetSingleDouble("SELECT SUM(Total) FROM BookingCharge WHERE Section = 0 AND VATPercentage = 15 AND BookingID = " + saved.ID));
                // the saved charges, shown and saved again, are written back
                ChargeSummaryDataCollection.LoadForBooking(saved).ShowInListView(new ListView(), saved, true);
                Assert.Equal(180, CWDatabase.GetSingleDouble("SELECT SUM(Total) FROM BookingCharge WHERE Section = 0 AND VATPercentage = 15 AND BookingID = " + saved.ID));
                Assert.Equal("BOOKING " + saved.ID, RunningProgram.Field<Label>(view, "lblTitle").Text);
                // Closing the tab removes it from the panel.
                RunningProgram.Click(view, "btnClose");
                Assert.Null(Tabs.FindTab("Booking"));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void LocationPriceForABookingPeriodIsTheCheapestOfItsCharges()
        {
            Open();
            try
            {
                BookingData booking = data.CreateBookingData();
                booking.Customer = customer;
                booking.BookingStart = day.AddHours(10);
                booking.BookingEnd = day.AddHours(12);
                // 10:00 to 12:00: the room is 2 hours at 30 = 60, under its day rate of 100. With
                // true, the hall's 2 hours at 20 come to 46, which is 40 plus 15%.
                Assert.Equal(60, room.GetPrice(booking, false));
                Assert.Equal(46, hall.GetPrice(booking, true));
                booking.BookingEnd = day.AddHours(15);
                // At 5 hours, 150 at the hourly rate is more than the day rate of 100, so 100 is
                // taken.
                Assert.Equal(100, room.GetPrice(booking, false));
                // outside the room charges' validity dates nothing is charged; the hall's have none
                booking.SetDate(day.AddDays(8));
                // Eight days ahead lies past the room charges' end, so the room costs 0. The
                // hall's undated charge still gives 5 hours at 20 = 100.
                Assert.Equal(0, room.GetPrice(booking, false));
                Assert.Equal(100, hall.GetPrice(booking, false));
                // a period charge outside its validity dates is not picked over one that applies
                NewCharge(hall, LocationChargeType.Period, 50, day.AddDays(-7).AddHours(8), day.AddDays(7).AddHours(22));
                NewCharge(hall, LocationChargeType.Period, 80, CWDateTime.UnassignedDate.Date.AddHours(7), CWDateTime.UnassignedDate.Date.AddHours(21));
                // The dated 50 has expired, so the undated 80 applies, and it is less than the
                // hourly 100.
                Assert.Equal(80, hall.GetPrice(booking, false));
                // an hourly item is charged for the hours booked, over midnight too
                projector.Basis = ChargeBasis.Hourly;
                booking.BookingStart = day.AddHours(23);
                booking.BookingEnd = day.AddDays(1).AddHours(1);
                // 23:00 to 01:00 the next day is 2 hours at 10.
                Assert.Equal(20, projector.GetPrice(booking, false));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void PeriodicBookingMakesAProvisionalBookingForEachDateOfThePattern()
        {
            Open();
            try
            {
                TimeSpan from = TimeSpan.Zero, to = TimeSpan.Zero;
                // The dialog callback fills the form, and the dialog is answered with "Create
                // bookings".
                RunningProgram.Answering("Create bookings", () => RunningProgram.Field<ToolStripMenuItem>(main, "mnuNewPeriodBooking").PerformClick(), dialog =>
                {
                    // the times it shows
                    from = TimeSpan.Parse(RunningProgram.Find<TextBox>(dialog, "tbStartTime").Text);
                    to = TimeSpan.Parse(RunningProgram.Find<TextBox>(dialog, "tbEndTime").Text);
                    RunningProgram.Find<DateTimePicker>(dialog, "dtStartDate").Value = day;
                    RunningProgram.Find<DateTimePicker>(dialog, "dtUntil").Value = day.AddDays(20);
                    // Entry 1 repeats weekly, as the 7-day spacing checked below shows.
                    RunningProgram.Find<ComboBox>(dialog, "cbHiresEvery").SelectedIndex = 1;
                    CheckedListBox locations = RunningProgram.Find<CheckedListBox>(dialog, "lbLocations");
                    locations.SetItemChecked(locations.Items.IndexOf(room), true);
                    CWImageComboBox customers = RunningProgram.Find<CWImageComboBox>(dialog, "cbCustomer");
                    customers.SelectedIndex = customers.FindObject(customer);
                });

                BookingDataCollection made = new BookingDataCollection();
                // From day to day + 20 a weekly pattern gives three dates: day, day + 7 and day +
                // 14.
                made.Load(day, day.AddDays(30), null);
                Assert.Equal(3, made.Count);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(day.AddDays(7 * i).Add(from), made[i].BookingStart);
                    Assert.Equal(day.AddDays(7 * i).Add(to), made[i].BookingEnd);
                    Assert.Equal("Room", made[i].LocationText);
                    Assert.Equal(BookedStatus.Provisional, made[i].BookingStatus);
                    // The first booking is the master, with MasterBookingID 0. The others point to
                    // its ID.
                    Assert.Equal(i == 0 ? 0 : made[0].ID, made[i].MasterBookingID);
                }
                // The first of the series is opened in the booking tab.
                Assert.Equal(made[0].ID, ((EditBookingView)Tabs.FindTab("Booking")).mainBooking.ID);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void DiaryShowsTheChosenDaysBookingsByLocationAndOpensOneOnAClick()
        {
            Open();
            try
            {
                BookingData both = Book(10, 12, BookedStatus.Provisional, hall, room);
                Book(13, 14, BookedStatus.Confirmed, room);
                // This booking falls the next day and has no customer.
                BookingData other = data.CreateBookingData();
                other.BookingStart = day.AddDays(1).AddHours(10);
                other.BookingEnd = day.AddDays(1).AddHours(11);
                other.Locations.Add(hall);
                other.Save("Create");

                DiaryView diary = (DiaryView)Tabs.FindTab("Diary");
                Tabs.SelectTab(diary);
                CWTabCalendar calendarBar = RunningProgram.Field<CWTabCalendar>(main, "cwCalendar");
                MonthCalendar calendar = RunningProgram.Field<MonthCalendar>(calendarBar, "calendar");
                // the calendar shows the booked days in bold, as the side bars load them
                Assert.True(calendarBar.LoadFromDatabase());
                Assert.Equal(new[] { day, day.AddDays(1) }, calendar.BoldedDates);
                // Raising the date selection moves the diary to day.
                Call(calendar, typeof(MonthCalendar), "OnDateSelected", new DateRangeEventArgs(day, day));
                Assert.Equal(day, diary.FirstDate);
                // Three controls for the two bookings of that day, since the first books two
                // locations; the next day's booking is left out.
                Assert.Equal(3, DiaryBookings(diary).Count);
                foreach (DiaryBookingControl control in DiaryBookings(diary))
                    Assert.Equal(day, control.booking.BookingStart.Date);

                DiaryBookingControl first = (DiaryBookingControl)DiaryBookings(diary)[0];
                // A left click on a booking control opens that booking in the booking tab.
                Call(first, typeof(Control), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(both.ID, ((EditBookingView)Tabs.FindTab("Booking")).mainBooking.ID);

                // a timeline view shows its name and a row for each location
                ViewData timeLineView = data.CreateViewData();
                timeLineView.Name = "Timeline";
                timeLineView.ViewType = ViewFormatType.TimeLine;
                diary.SetViewSpec(timeLineView);
                TimeLineView timeLine = RunningProgram.Field<TimeLineView>(diary, "timeLine");
                Assert.Equal("Timeline", RunningProgram.Find<Label>(timeLine, "lbViewName").Text);
                // The timeline's panel holds one row per location, two here.
                Assert.Equal(2, RunningProgram.Find<Panel>(timeLine, "panel1").Controls.Count);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void DiaryBookingMenuConfirmsMakesProvisionalCancelsAndDeletes()
        {
            Open();
            try
            {
                BookingData booking = Book(10, 12, BookedStatus.Provisional, hall);
                DiaryView diary = (DiaryView)Tabs.FindTab("Diary");
                // Setting the first date loads the day's bookings so their controls can be
                // right-clicked.
                diary.FirstDate = day;

                Choose(RightClick(diary, booking), "mnuBookingConfirmed");
                Assert.Equal(BookedStatus.Confirmed, Status(booking));
                // Confirming records the current user as the one who confirmed.
                Assert.Equal(data.User.ID, CWDatabase.GetSingleInt("SELECT ConfirmedBy FROM Booking WHERE BookingID = " + booking.ID));
                Choose(RightClick(diary, booking), "mnuBookingProvisional");
                Assert.Equal(BookedStatus.Provisional, Status(booking));
                // Cancelling asks for confirmation; the dialog text is returned and checked, and
                // the dialog is answered Yes.
                Assert.Contains("Confirm cancellation", RunningProgram.Answering("Yes", () => Choose(RightClick(diary, booking), "mnuBookingCancel")));
                Assert.Equal(BookedStatus.Cancelled, Status(booking));
                // A cancelled booking is no longer offered for cancellation.
                Assert.False(Offers(RightClick(diary, booking), "mnuBookingCancel"));
                Assert.Contains("Confirm delete", RunningProgram.Answering("Yes", () => Choose(RightClick(diary, booking), "mnuDeleteBooking")));
                // After deletion no booking row is left, and the diary drops its control.
                Assert.Equal(0, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking"));
                Assert.Empty(DiaryBookings(diary));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void ToDoListListsBookingsToActOnWithTheirMenu()
        {
            Open();
            try
            {
                BookingData toConfirm = Book(10, 12, BookedStatus.Provisional, hall);
                BookingData done = Book(13, 14, BookedStatus.Completed, room);
                InvoiceData invoice = Invoice(Book(15, 16, BookedStatus.Confirmed, room));
                // an invoiced booking with a balance but no location has its payments listed
                BookingData unplaced = Book(17, 18, BookedStatus.Confirmed);
                unplaced.Balance = 50;
                Invoice(unplaced);
                RunningProgram.Field<ToolStripMenuItem>(main, "mnuShowToDoList").PerformClick();
                ToDoListView todo = (ToDoListView)Tabs.FindTab("TO DO");
                ListView list = RunningProgram.Field<ListView>(todo, "lvBookings");
                // The group header of the list row for the booking, or null when it is not listed.
                Func<BookingData, string> group = b =>
                {
                    foreach (ListViewItem item in list.Items)
                        if (((BookingData)item.Tag).ID == b.ID) return item.Group.Header;
                    return null;
                };
                Assert.Equal("Bookings to be confirmed", group(toConfirm));
                Assert.Equal("Bookings ready to archive", group(done));
                Assert.Equal("Bookings with outstanding payments", group(unplaced));

                // Selects only that booking's row, then returns the To Do tab's booking menu.
                Func<BookingData, BookingContextMenu> select = b =>
                {
                    foreach (ListViewItem item in list.Items)
                        item.Selected = ((BookingData)item.Tag).ID == b.ID;
                    return RunningProgram.Field<BookingContextMenu>(todo, "bookingContextMenu1");
                };
                Choose(select(done), "mnuBookingArchived");
                Assert.Equal(BookedStatus.Archived, Status(done));
                // Once archived, the booking drops off the list.
                Assert.Null(group(done));
                Choose(select(toConfirm), "mnuBookingConfirmed");
                // Once confirmed, a booking with no invoice moves to the to-be-invoiced group.
                Assert.Equal("Bookings to be invoiced", group(toConfirm));
                Choose(select(toConfirm), "mnuBookingCustomer");
                Assert.NotNull(Tabs.FindTab("Customer"));

                // Page 1 lists invoices. The new invoice is still Not_printed, so it sits under
                // invoices to be printed.
                RunningProgram.Field<TabControl>(todo, "tabControl1").SelectedIndex = 1;
                ListView invoices = RunningProgram.Field<ListView>(todo, "lvInvoices");
                Assert.Equal("Invoices to be printed", invoices.Items[0].Group.Header);
                invoices.Items[0].Selected = true;
                // Selecting the row hands its invoice to the invoice menu.
                Assert.Equal(invoice.ID, RunningProgram.Field<InvoiceContextMenu>(todo, "invoiceContextMenu1").Invoice.ID);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void BookingsSideBarListsNewBookingsAndItsMenuActsOnTheBookingUnderTheMouse()
        {
            Open();
            try
            {
                CWTabTemplateList bookings = RunningProgram.Field<CWTabTemplateList>(main, "cwBookings");
                // Entry 2 shows the next 7 days, which takes in day, three days ahead.
                bookings.combo.SelectedIndex = 2;
                Assert.Equal("Next 7 days", bookings.SelectedOption.ToString());
                Book(9, 10, BookedStatus.Provisional, room);
                BookingData booking = Book(10, 12, BookedStatus.Provisional, hall);
                CWTemplateControl under = null;
                // Each template's Tag holds its booking's ID.
                foreach (CWTemplateControl control in RunningProgram.Field<IEnumerable>(bookings, "Templates"))
                    if ((int)control.Tag == booking.ID)
                        under = control;
                // this side bar and Recent actions draw their items from the short templates (34 pixels high)
                Assert.Equal(34, under.RequestedHeight);
                Assert.Equal(34, RunningProgram.Field<IEnumerable>(RunningProgram.Field<CWTabTemplateList>(main, "cwLog"), "Templates").Cast<CWTemplateControl>().First().RequestedHeight);
                // A right mouse-down on the template gives its booking to the main window's
                // booking menu.
                Call(under, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Choose(RunningProgram.Field<BookingContextMenu>(main, "bookingContextMenu1"), "mnuBookingEdit");

                // the provisional booking is edited and saved again with its charges: 3 hours at 20
                EditBookingView view = (EditBookingView)Tabs.FindTab("Booking");
                Assert.Equal(booking.ID, view.mainBooking.ID);
                // Moving the end to 13:00 makes 3 hours at 20, so saving recalculates hire as 60
                // and writes charge rows totalling 60.
                RunningProgram.Field<DateTimePicker>(view, "dtpEnd").Value = day.AddHours(13);
                RunningProgram.Click(view, "btnSave");
                BookingData saved = data.CreateBookingData(booking.ID);
                Assert.Equal(day.AddHours(13), saved.BookingEnd);
                Assert.Equal(60, saved.HireAmount);
                Assert.Equal(60, CWDatabase.GetSingleDouble("SELECT SUM(Total) FROM BookingCharge WHERE BookingID = " + booking.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void CancellingAnInvoicedBookingStartsACreditNoteAgainstItsInvoice()
        {
            Open();
            try
            {
                BookingData booking = Book(10, 12, BookedStatus.Confirmed, hall);
                InvoiceData invoice = Invoice(booking);
                DiaryView diary = (DiaryView)Tabs.FindTab("Diary");
                diary.FirstDate = day;

                // After the cancellation is confirmed, a credit note tab opens with a credit note
                // linked to the booking's invoice.
                Assert.Contains("Confirm cancellation", RunningProgram.Answering("Yes", () => Choose(RightClick(diary, booking), "mnuBookingCancel")));
                Assert.Equal(BookedStatus.Cancelled, Status(booking));
                InvoiceData creditNote = RunningProgram.Field<InvoiceData>(Tabs.FindTab("Credit"), "creditNote");
                Assert.True(creditNote.IsCreditNote);
                Assert.Equal(invoice.ID, creditNote.LinkedInvoice.ID);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void BookingsOverAnotherBookingAClosureOrAHiredAssetAreRefused()
        {
            Open();
            try
            {
                // Studio has no charges, bookings or closures.
                LocationData studio = NewLocation("Studio");
                BookingData first = Book(10, 12, BookedStatus.Confirmed, hall);
                // The first booking hires the projector with the hall, and its prices and extras
                // are saved.
                first.SetExtra(hall, projector, true);
                first.HiredExtras.UpdatePrices(first);
                first.SaveExtras(null);
                LocationClosureData closure = data.CreateLocationClosureData();
                closure.SetParent(data.LocationClosureClasses[0]);
                closure.Name = "Repairs";
                closure.SetLocation(room);
                // The closure covers day until one minute before midnight.
                closure.StartDate = day;
                closure.EndDate = day.AddDays(1).AddMinutes(-1);
                data.LocationClosures.Add(closure);
                closure.Save("Create");

                // the hall is booked till 12 and the room closed all day: neither can be ticked
                EditBookingView view = NewBookingView();
                // The hall is taken until 12:00 and the room is closed, so only the studio is
                // ticked.
                Fill(view, 11, 13, hall, room, studio);
                Assert.Equal("Studio", view.mainBooking.LocationText);
                // From 12:00 the hall is free, so it is added beside the studio.
                Fill(view, 12, 13, hall);
                Assert.Equal("Studio, Hall", view.mainBooking.LocationText);
                // moved back over the hall's booking
                RunningProgram.Field<DateTimePicker>(view, "dtpStart").Value = day.AddHours(11);
                // The start is moved back to 11:00, over the hall's booking, and the view reports
                // a conflict.
                Assert.Equal("Conflict", RunningProgram.Field<Label>(view, "lblAvailability").Text);
                // Saving is refused with a dialog, answered OK, and only the first booking is
                // stored.
                Assert.Contains("Booking not available", RunningProgram.Answering("OK", () => RunningProgram.Click(view, "btnSave")));
                Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking"));

                foreach (LocationTimeBarControl bar in RunningProgram.Field<LocationTimeBarsControl>(view, "locationBars").Controls)
                    if (bar.BookingLocation == hall) bar.Selected = false;
                Assert.Equal("Available", RunningProgram.Field<Label>(view, "lblAvailability").Text);
                // the one projector is an asset hired by the first booking at that time
                Assert.False(Tick(RunningProgram.Field<HireableItemTimeBarsControl>(view, "extraBars").Controls[0]));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }
    }
}
