/*
 * Runs the master data rules in the live program through RunningProgram, starting it in each test
 * and stopping it in finally. Booking() builds the shared fixture through MainForm.DataSystem: a
 * customer, a location and a hireable item, each added to its collection and saved, then a
 * provisional booking that ties them together. RunningProgram.Answering runs an action while
 * dialogs are answered, either by a fixed button or by a callback, and returns strings the tests
 * compare with the expected message texts; an empty result means nothing was asked.
 */
using System;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// The master data rules: items booked stay, a closure over a booking asks first, a customer's postcode and
    /// e-mail address are checked.
    /// </summary>
    public class MasterDataRulesTests
    {
        [Fact]
        public void ClosureOverABookingIsSavedOnlyOnceTheBookingIsDeletedFromTheDialog()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                BookingData booking = Booking();
                LocationData location = booking.Locations[0];
                main.ParseCommand("data.location.edit", location);
                Control locationView = RunningProgram.Tab<Control>(main, "Location");
                // The closures tab is shown first, because a button on a hidden tab page cannot be
                // selected and PerformClick then does nothing.
                RunningProgram.Find<TabControl>(locationView, "tabControl1").SelectedTab = RunningProgram.Find<TabPage>(locationView, "tabClosures");
                RunningProgram.Find<Button>(locationView, "btnAddClosure").PerformClick();
                EditClosureView view = RunningProgram.Tab<EditClosureView>(main, "Closure");
                // A closure added from a location's view starts out tied to that location.
                Assert.Same(location, view.closure.Location);
                Button save = RunningProgram.Find<Button>(view, "btnSaveClosure");

                ClosureCoversBookingsDialog shown = null;
                // First save: the dialog lists the booking; with both buttons disabled, only
                // Cancel is left.
                RunningProgram.Answering(dialog =>
                {
                    shown = (ClosureCoversBookingsDialog)dialog;
                    // The group "Closed" shuts the location: its bookings cannot be ignored.
                    Assert.False(RunningProgram.Field<Button>(dialog, "btnIgnore").Enabled);
                    Assert.False(RunningProgram.Field<Button>(dialog, "btnOK").Enabled);
                    dialog.DialogResult = DialogResult.Cancel;
                }, () => save.PerformClick());
                Assert.Equal(booking.ID, shown.bookings[0].ID);
                // ID 0 means the cancelled save wrote no closure.
                Assert.Equal(0, view.closure.ID);

                RunningProgram.Answering(dialog =>
                {
                    // Confirmations raised by deleting the booking are answered Yes; only the
                    // closure dialog itself is worked through.
                    if (!(dialog is ClosureCoversBookingsDialog))
                    {
                        dialog.DialogResult = DialogResult.Yes;
                        return;
                    }
                    RunningProgram.Field<ListView>(dialog, "lvBookings").Items[0].Selected = true;
                    RunningProgram.Field<Button>(dialog, "btnDeleteBooking").PerformClick();
                    // OK is expected to work once the listed booking has been deleted.
                    RunningProgram.Field<Button>(dialog, "btnOK").PerformClick();
                }, () => save.PerformClick());
                Assert.Equal(0, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE BookingID = " + booking.ID));
                Assert.Equal(location.ID, CWDatabase.GetSingleInt("SELECT LocationID FROM Closure WHERE ClosureID = " + view.closure.ID));
                // The saved closure appears in the location's closure list.
                Assert.Equal(1, RunningProgram.Find<ListView>(locationView, "lvClosures").Items.Count);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void BookedCustomersLocationsAndTheirGroupsAreNotArchivedOrDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                BookingData booking = Booking();
                CustomerData customer = booking.Customer;
                LocationData location = booking.Locations[0];
                // Each refusal comes as one message answered OK, and nothing is changed.
                Assert.Equal(new[] { "Unable to delete customer" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.customer.delete", customer)));
                Assert.Equal(new[] { "Unable to archive customer" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.customer.archive", customer)));
                Assert.Equal(new[] { "Cannot delete customer class" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.customerclass.delete", customer.Class)));
                Assert.Equal(new[] { "Unable to delete location" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.location.delete", location)));
                Assert.Equal(new[] { "Unable to archive location" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.location.archive", location)));
                Assert.Equal(new[] { "Unable to archive location group" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.locationclass.archive", location.Class)));
                Assert.Equal(new[] { "Unable to delete location group" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.locationclass.delete", location.Class)));
                // Both rows are still present and not archived after every refusal.
                Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Customer WHERE Archived = 0 AND CustomerID = " + customer.ID));
                Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Location WHERE Archived = 0 AND LocationID = " + location.ID));
                // Answers No to any confirmation, so a refused action shows up as its message
                // rather than as a deletion.
                Action<Form> no = dialog => dialog.DialogResult = DialogResult.No;
                Assert.Equal(new[] { "Cannot delete hireable item / service." }, RunningProgram.Answering(no, () => main.ParseCommand("data.extra.delete", booking.HiredExtras[0].Extra)));

                // Sales-tax rates on an invoice: the item's (on the booking) and the invoice's own (MiscVATRate)
                SalesTaxRateData standard = booking.HiredExtras[0].SalesTaxRate, zero = MainForm.DataSystem.SalesTaxRates.Find(2);
                InvoiceData invoice = MainForm.DataSystem.CreateInvoiceData();
                invoice.Customer = customer;
                invoice.Status = InvoiceStatus.Not_printed;
                // The invoice refers to zero only through MiscSalesTaxRate, while the booking
                // keeps standard in use through its hired item.
                invoice.MiscSalesTaxRate = zero;
                invoice.Save("Create");
                booking.Invoice = invoice;
                booking.Save("InvoiceID");
                // Each VAT-rate refusal is one message.
                Assert.Equal(new[] { "Cannot delete VAT Rate" }, RunningProgram.Answering(no, () => main.ParseCommand("data.vatrate.delete", standard)));
                Assert.Equal(new[] { "Cannot archive VAT Rate" }, RunningProgram.Answering(no, () => main.ParseCommand("data.vatrate.archive", zero)));
                invoice.Status = InvoiceStatus.Unpaid;
                invoice.Save("Status");
                // With the invoice Unpaid instead of Not_printed, nothing is asked and zero is
                // archived.
                Assert.Empty(RunningProgram.Answering(no, () => main.ParseCommand("data.vatrate.archive", zero)));
                Assert.True(zero.Archived);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void CustomersPostcodeIsCheckedForTheDefaultCountryAndTheirEmailAddressAlways()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                // Postcode checking is turned on through the program's globals, which the checks
                // below depend on.
                MainForm.Globals.CheckPostCodes = true;
                MainForm.Globals.DefaultPostCodeCountry = CWPostcodeCheckType.United_Kingdom;
                RunningProgram.Menu(main, "mnuNewCustomer");
                EditCustomerView view = RunningProgram.Tab<EditCustomerView>(main, "Customer");
                // The customer is created before any typing; each typed field is then expected to
                // reach the row at once.
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                string row = "FROM Customer WHERE CustomerID = " + view.customer.ID;

                // "12345" fails the United Kingdom check, and the column stays empty.
                Assert.Equal(new[] { "Postcode invalid" }, RunningProgram.Answering("OK", () => RunningProgram.Type(view, "tbPostCode", "12345")));
                Assert.Equal("", CWDatabase.GetSingleString("SELECT CustomerPostCode " + row));
                RunningProgram.Type(view, "tbPostCode", "SW1A 1AA");
                Assert.Equal("SW1A 1AA", CWDatabase.GetSingleString("SELECT CustomerPostCode " + row));
                MainForm.Globals.DefaultPostCodeCountry = CWPostcodeCheckType.Germany;
                // Once the default country is Germany, the five-digit code passes with no message.
                Assert.Empty(RunningProgram.Answering("OK", () => RunningProgram.Type(view, "tbPostCode", "10115")));
                Assert.Equal("10115", CWDatabase.GetSingleString("SELECT CustomerPostCode " + row));

                // The e-mail check applies whatever country is set; the invalid text is not saved.
                Assert.Equal(new[] { "E-mail address invalid" }, RunningProgram.Answering("OK", () => RunningProgram.Type(view, "tbEmail", "not an address")));
                Assert.Equal("", CWDatabase.GetSingleString("SELECT CustomerEmail " + row));
                RunningProgram.Type(view, "tbEmail", "hall@example.org");
                Assert.Equal("hall@example.org", CWDatabase.GetSingleString("SELECT CustomerEmail " + row));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        // A provisional booking of a new customer in a new location, from 10:00 to 12:00 today, with chairs hired.
        private static BookingData Booking()
        {
            CustomerData customer = MainForm.DataSystem.CreateCustomerData();
            customer.Name = "Jones";
            // The first customer, location and hireable item groups serve as parents.
            customer.SetParent(MainForm.DataSystem.CustomerClasses[0]);
            // Each item is added to its collection before it is saved.
            MainForm.DataSystem.Customers.Add(customer);
            customer.Save("Create");
            LocationData location = MainForm.DataSystem.CreateLocationData();
            location.Name = "Small hall";
            location.SetParent(MainForm.DataSystem.LocationClasses[0]);
            MainForm.DataSystem.Locations.Add(location);
            location.Save("Create");
            HireableItemData chairs = MainForm.DataSystem.CreateHireableItemData();
            chairs.Name = "Chairs";
            chairs.SetParent(MainForm.DataSystem.ExtraClasses[0]);
            chairs.SetImage(MainForm.DataSystem.ExtraClasses[0].IconImage);
            MainForm.DataSystem.Extras.Add(chairs);
            chairs.Save("Create");

            BookingData booking = MainForm.DataSystem.CreateBookingData();
            booking.Customer = customer;
            booking.Locations.Add(location);
            booking.BookingStart = DateTime.Today.AddHours(10);
            booking.BookingEnd = DateTime.Today.AddHours(12);
            booking.BookingStatus = BookedStatus.Provisional;
            booking.SetExtra(location, chairs, true);
            // Saved with "Create" once customer, location, times, status and the hired chairs are
            // all set.
            booking.Save("Create");
            return booking;
        }
    }
}
