/*
 * Handles the booking, user, usage, sales-tax-rate, hireable item and hireable group commands on
 * the main form. Most handlers follow one pattern: a null argument throws ArgumentException, and a
 * missing right of DataSystem.User shows a message box and returns. A business check may then
 * block the action; otherwise the item's fields are changed and saved by field name. Edit handlers
 * keep one tab per kind, found by its title, and either create it or repoint and reselect it. New
 * handlers create an item and pass it to the matching edit step, so that step's rights check still
 * applies.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Management;
using CWSystem2;
using GarleLia;
using CWReport;
using CWAccounting.UK;

namespace Premises2009
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// A booking that is already invoiced opens its existing invoice through data.invoice.open
		/// instead of getting a second one. Otherwise data.invoice.new is issued with the booking.
		/// </summary>
		private void Data_Booking_Invoice(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.invoice: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.InvoiceRights.CanCreate))
			{
				MessageBox.Show("You have insufficient rights to invoice bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (bookingData.Invoice != null)
			{
				MessageBox.Show("The booking has already been invoiced.","Booking already invoiced", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.ParseCommand("data.invoice.open", bookingData.Invoice);
				return;
			}
			this.ParseCommand("data.invoice.new", bookingData);
		}

		/// <summary>
		/// Needs invoice edit rights rather than booking rights, plus an existing invoice, because
		/// the payments window is opened on the invoice and not on the booking.
		/// </summary>
		private void Data_Booking_ReceivePayment(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.receivepayment: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.InvoiceRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to receive payments for bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (bookingData.Invoice == null)
			{
				MessageBox.Show("Payment cannot be received until a booking is invoiced.", "Booking not invoiced" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			else
            {
                this.ParseCommand("window.receivepayments.open", bookingData.Invoice);
            }
		}

		/// <summary>
		/// Archiving persists only the BookingStatus field and asks for no confirmation.
		/// </summary>
		private void Data_Booking_Archive(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.archive: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.BookingRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to archive bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			bookingData.BookingStatus = BookedStatus.Archived;
			bookingData.Save("BookingStatus");
		}

		/// <summary>
		/// CanConfirm decides eligibility, SetAsConfirmed changes the status in memory, and
		/// Save("BookingStatus") persists just that field.
		/// </summary>
		private void Data_Booking_Confirm(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.confirm: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.BookingRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to confirm bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (bookingData.CanConfirm() == false)
			{
				MessageBox.Show("The booking cannot be confirmed.", "Unable to confirm booking", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			bookingData.SetAsConfirmed();
			bookingData.Save("BookingStatus");
		}

		/// <summary>
		/// Works like Data_Booking_Confirm, using CanMakeProvisional and SetAsProvisional for the
		/// check and the status change.
		/// </summary>
		private void Data_Booking_MarkProvisional(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.markprovisional: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.BookingRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to make bookings provisional.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (bookingData.CanMakeProvisional() == false)
			{
				MessageBox.Show("The booking cannot be made provisional.", "Unable to make booking provisional", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			bookingData.SetAsProvisional();
			bookingData.Save("BookingStatus");
		}

		/// <summary>
		/// After confirmation, any Booking tab holding this booking is closed before the booking is
		/// deleted, so no open editor is left on the removed record.
		/// </summary>
		private void Data_Booking_Delete(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.delete: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.BookingRights.CanDelete))
			{
				MessageBox.Show("You have insufficient rights to delete bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (MessageBox.Show("Are you sure you want to delete this booking?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.cwTabPanelControl1.KillTab("Booking", bookingData);
			bookingData.Delete();
		}

		/// <summary>
		/// View rights are enough to open the tab; edit rights only set ViewOnlyRights at the
		/// moment the tab is built or reused. A single Booking tab is shared: a new view is
		/// reloaded before it is added, while an existing view is given the new booking, reloaded
		/// and brought to the front. Titles are refreshed in both cases.
		/// </summary>
		private void Data_Booking_Edit(BookingData bookingData)
		{
			if (bookingData == null)
			{
				throw new ArgumentException("data.booking.edit: A valid BookingData object is required.");
			}
			if (!(DataSystem.User.BookingRights.CanView))
			{
				MessageBox.Show("You have insufficient rights to view booking.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			EditBookingView editView = (this.cwTabPanelControl1.FindTab("Booking") as EditBookingView);
			if (editView == null)
			{
				editView = new EditBookingView(bookingData);
				editView.ActionRequested += ActionRequested;
				editView.MainTitle = "Booking";
				editView.SubTitle = "TODO";
				editView.ViewOnlyRights = !(DataSystem.User.BookingRights.CanEdit);
				editView.Reload();
				this.cwTabPanelControl1.AddTab("","",editView);
			}
			else
			{
				editView.ViewOnlyRights = !(DataSystem.User.BookingRights.CanEdit);
				editView.mainBooking = bookingData;
				editView.Reload();
				this.cwTabPanelControl1.SelectTab(editView);
			}
			cwTabPanelControl1.SetTitles(editView);
		}

		/// <summary>
		/// The source item seeds the new booking. A customer sets Customer, a location calls
		/// SetLocation, and a BookingClickData copies whichever of customer, location, start and
		/// end it holds, skipping dates equal to CWDateTime.UnassignedDate. Any other type leaves
		/// the booking as created, and it is then routed through data.booking.edit.
		/// </summary>
		private void Data_Booking_New(CWTabDropTreeData data)
		{
			if (!(DataSystem.User.BookingRights.CanCreate))
			{
				MessageBox.Show("You have insufficient rights to create bookings.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			
			BookingData bookingData = DataSystem.CreateBookingData();

			if (data is CustomerData) {
				bookingData.Customer = data as CustomerData;
			}
			if (data is LocationData) {
				bookingData.SetLocation(data as LocationData, true);
			}
			if (data is BookingClickData) {
				BookingClickData bookingClick = data as BookingClickData;
				if (bookingClick.customer != null) {
					bookingData.Customer = bookingClick.customer;
				}
				if (bookingClick.location != null) {
					bookingData.SetLocation(bookingClick.location, true);
				}
				if (bookingClick.bookingStart != CWDateTime.UnassignedDate) {
					bookingData.BookingStart = bookingClick.bookingStart;
				}
				if (bookingClick.bookingEnd != CWDateTime.UnassignedDate) {
					bookingData.BookingEnd = bookingClick.bookingEnd;
				}
			}

			this.ParseCommand("data.booking.edit", bookingData);
		}

		/// <summary>
		/// User handlers require the logged-in user to be an administrator and refuse to act when
		/// the target is the logged-in user's own record.
		/// </summary>
		private void Data_User_Archive(UserData userData)
		{
			if (userData == null)
			{
				throw new ArgumentException("data.user.archive: A valid UserData object is required.");
			}
			if (!(DataSystem.User.IsAdministrator))
			{
				MessageBox.Show("You must be an adminstrator to alter users.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (userData == DataSystem.User)
			{
				MessageBox.Show("You cannot archive your own profile.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			userData.Archived = true;
			userData.Save("Archived");
		}
		
		private void Data_User_Activate(UserData userData)
		{
			if (userData == null)
			{
				throw new ArgumentException("data.user.activate: A valid UserData object is required.");
			}
			if (!(DataSystem.User.IsAdministrator))
			{
				MessageBox.Show("You must be an adminstrator to alter users.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (userData == DataSystem.User)
			{
				MessageBox.Show("You cannot activate your own profile.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			userData.Archived = false;
			userData.Save("Activated");
		}
		
		/// <summary>
		/// After confirmation, any User tab showing this user is closed before DataSystem.Users
		/// deletes it.
		/// </summary>
		private void Data_User_Delete(UserData userData)
		{
			if (userData == null)
			{
				throw new ArgumentException("data.user.delete: A valid UserData object is required.");
			}
			if (!(DataSystem.User.IsAdministrator))
			{
				MessageBox.Show("You must be an adminstrator to delete users.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (userData == DataSystem.User)
			{
				MessageBox.Show("You cannot delete your own profile.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (MessageBox.Show("Are you sure you want to delete this user?", "Confirm delete", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
			this.cwTabPanelControl1.KillTab("User", userData);
			DataSystem.Users.Delete(userData);
		}

		/// <summary>
		/// Opening a user needs administrator rights rather than a view right, and no read-only
		/// mode is set. The single User tab is either created with ActionRequested passed in or
		/// repointed to this user; both paths then reload the view and refresh the titles.
		/// </summary>
		private void Data_User_Edit(UserData userData)
		{
			if (userData == null)
			{
				throw new ArgumentException("data.user.edit: A valid UserData object is required.");
			}
			if (!(DataSystem.User.IsAdministrator))
			{
				MessageBox.Show("You must be an adminstrator to alter users.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			EditUserView editView = (this.cwTabPanelControl1.FindTab("User") as EditUserView);
			if (editView == null)
			{
				editView = new EditUserView(userData, ActionRequested);
				editView.MainTitle = "User";
				editView.SubTitle = userData.Name;
				this.cwTabPanelControl1.AddTab("","",editView);
			}
			else
			{
				editView.user = userData;
				editView.SubTitle = userData.Name;
				this.cwTabPanelControl1.SelectTab(editView);
			}
			editView.Reload();
			cwTabPanelControl1.SetTitles(editView);
		}

		/// <summary>
		/// New users start with the name "New User" and go through data.user.edit, whose
		/// administrator check runs again.
		/// </summary>
		private void Data_User_New()
		{
			if (!(DataSystem.User.IsAdministrator))
			{
				MessageBox.Show("You must be an adminstrator to add users.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			UserData userData = DataSystem.CreateUserData();
			userData.Name = "New User";
			this.ParseCommand("data.user.edit", userData);
		}

		
		/// <summary>
		/// Archiving is blocked only while the usage is on future bookings, whereas deletion below
		/// is blocked if the usage appears on any booking.
		/// </summary>
		private void Data_Usage_Archive(UsageData Usage)
		{
			if (Usage == null)
			{
				throw new ArgumentException("data.usage.archive: A valid Usage item is required.");
			}
			if (!(DataSystem.User.UsageRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to edit usages.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (Usage.UsedOnFutureBookings())
			{
				MessageBox.Show("This usage has been used on one or more future bookings. You cannot archive usages that are in use.", "Cannot delete usage", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			Usage.Archived = true;
			Usage.Save("Archived");
		}
		
		private void Data_Usage_Activate(UsageData Usage)
		{
			if (Usage == null)
			{
				throw new ArgumentException("data.usage.activate: A valid Usage item is required.");
			}
			if (!(DataSystem.User.UsageRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to edit usages.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			Usage.Archived = false;
			Usage.Save("Archived");
		}
		
		/// <summary>
		/// Steps run in this order: rights, in-use check, confirmation, closing any Usage tab, then
		/// deletion from DataSystem.Usages.
		/// </summary>
		private void Data_Usage_Delete(UsageData Usage)
		{
			if (Usage == null)
			{
				throw new ArgumentException("data.usage.delete: A valid Usage item is required.");
			}
			if (!(DataSystem.User.UsageRights.CanDelete))
			{
				MessageBox.Show("You have insufficient rights to delete usages.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (Usage.UsedOnBookings())
			{
				MessageBox.Show("This usage has been used on one or more bookings. You cannot delete usages that are in use.", "Cannot delete usage", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (MessageBox.Show("Are you sure you want to delete this usage?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.cwTabPanelControl1.KillTab("Usage", Usage);
			DataSystem.Usages.Delete(Usage);

		}

		/// <summary>
		/// Reuses the single Usage tab like the other edit handlers. ViewOnlyRights follows the
		/// usage edit right, and Reload and the title refresh run after either branch.
		/// </summary>
		private void Data_Usage_Edit(UsageData Usage)
		{
			if (Usage == null)
			{
				throw new ArgumentException("data.usage.edit: A valid Usage item is required.");
			}
			if (!(DataSystem.User.UsageRights.CanView))
			{
				MessageBox.Show("You have insufficient rights to view usages.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			EditUsageView editView = (this.cwTabPanelControl1.FindTab("Usage") as EditUsageView);
			if (editView == null)
			{
				editView = new EditUsageView(Usage, ActionRequested);
				editView.MainTitle = "Usage";
				editView.SubTitle = Usage.Name;
				editView.ViewOnlyRights = !(DataSystem.User.UsageRights.CanEdit);
				this.cwTabPanelControl1.AddTab("","",editView);
			}
			else
			{
				editView.Usage = Usage;
				editView.SubTitle = Usage.Name;
				editView.ViewOnlyRights = !(DataSystem.User.UsageRights.CanEdit);
				this.cwTabPanelControl1.SelectTab(editView);
			}
			editView.Reload();
			cwTabPanelControl1.SetTitles(editView);
		}

		/// <summary>
		/// The new usage is shown through data.usage.edit with whatever fields CreateUsageData
		/// gives it.
		/// </summary>
		private void Data_Usage_New()
		{
			if (!(DataSystem.User.UsageRights.CanCreate))
			{
				MessageBox.Show("You have insufficent rights to add usages.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			UsageData usageData = DataSystem.CreateUsageData();
			this.ParseCommand("data.usage.edit", usageData);
		}

		
		/// <summary>
		/// Globals.SalesTaxName is formatted into every message and into the tab title, so a name
		/// of "VAT" gives "VAT Rate". Archiving is refused while the rate is on any open invoice.
		/// </summary>
		private void Data_SalesTaxRate_Archive(SalesTaxRateData SalesTaxRate)
		{
			if (SalesTaxRate == null)
			{
				throw new ArgumentException("data.vatrate.archive: A valid SalesTaxRate item is required.");
			}
			if (!(DataSystem.User.SalesTaxRateRights.CanEdit))
			{
				MessageBox.Show(string.Format("You have insufficient rights to edit {0} Rates.", Globals.SalesTaxName), ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (SalesTaxRate.UsedOnOpenInvoices())
			{
				MessageBox.Show(string.Format("This {0} Rate has been used on one or more open invoices. You cannot archive {0} Rates that are in use.", Globals.SalesTaxName), string.Format("Cannot archive {0} Rate", Globals.SalesTaxName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Archiving is also refused when either the extra classes or the extras return a count
			// above zero from CountUsesSalesTaxRate(rate, true).
			if (DataSystem.ExtraClasses.CountUsesSalesTaxRate(SalesTaxRate, true) > 0
			    || DataSystem.Extras.CountUsesSalesTaxRate(SalesTaxRate, true) > 0)
			{
			    MessageBox.Show(string.Format("This {0} Rate has been used on one or more active hireable item / service items or groups. You cannot archive {0} Rates that are in use.", Globals.SalesTaxName), string.Format("Cannot archive {0} Rate", Globals.SalesTaxName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			    return;
			}
			SalesTaxRate.Archived = true;
			SalesTaxRate.Save("Archived");

		}
		
		private void Data_SalesTaxRate_Activate(SalesTaxRateData SalesTaxRate)
		{
			if (SalesTaxRate == null)
			{
				throw new ArgumentException("data.vatrate.activate: A valid SalesTaxRate item is required.");
			}
			if (!(DataSystem.User.SalesTaxRateRights.CanEdit))
			{
				MessageBox.Show(string.Format("You have insufficient rights to edit {0} Rates.", Globals.SalesTaxName), ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			SalesTaxRate.Archived = false;
			SalesTaxRate.Save("Archived");
		}
		
		/// <summary>
		/// Deletion is refused if the rate is on any invoice, open or not. The tab to close is
		/// found by the same "{0} Rate" title the edit handler gives it, so the two formats must
		/// stay identical.
		/// </summary>
		private void Data_SalesTaxRate_Delete(SalesTaxRateData SalesTaxRate)
		{
			if (SalesTaxRate == null)
			{
				throw new ArgumentException("data.vatrate.delete: A valid SalesTaxRate item is required.");
			}
			if (!(DataSystem.User.SalesTaxRateRights.CanDelete))
			{
				MessageBox.Show(string.Format("You have insufficient rights to delete {0} Rates.", Globals.SalesTaxName), ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (SalesTaxRate.UsedOnInvoices())
			{
					MessageBox.Show(string.Format("This {0} Rate has been used on one or more invoices. You cannot delete {0} Rates that are in use.", Globals.SalesTaxName), string.Format("Cannot delete {0} Rate", Globals.SalesTaxName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
			}
			if (MessageBox.Show(string.Format("Are you sure you want to delete this {0} Rate?", Globals.SalesTaxName), "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.cwTabPanelControl1.KillTab(string.Format("{0} Rate", Globals.SalesTaxName), SalesTaxRate);
			DataSystem.SalesTaxRates.Delete(SalesTaxRate);
	
		}

		private void Data_SalesTaxRate_Edit(SalesTaxRateData SalesTaxRate)
		{
			if (SalesTaxRate == null)
			{
				throw new ArgumentException("data.vatrate.edit: A valid SalesTaxRate item is required.");
			}
			if (!(DataSystem.User.SalesTaxRateRights.CanView))
			{
				MessageBox.Show(string.Format("You have insufficient rights to view {0} Rates.", Globals.SalesTaxName), ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			EditSalesTaxRateView editView = (this.cwTabPanelControl1.FindTab(string.Format("{0} Rate", Globals.SalesTaxName)) as EditSalesTaxRateView);
			if (editView == null)
			{
				editView = new EditSalesTaxRateView(SalesTaxRate, ActionRequested);
				editView.MainTitle = string.Format("{0} Rate", Globals.SalesTaxName);
				editView.SubTitle = SalesTaxRate.Name;
				editView.ViewOnlyRights = !(DataSystem.User.SalesTaxRateRights.CanEdit);
				this.cwTabPanelControl1.AddTab("","",editView);
			}
			else
			{
				editView.SalesTaxRate = SalesTaxRate;
				editView.SubTitle = SalesTaxRate.Name;
				editView.ViewOnlyRights = !(DataSystem.User.SalesTaxRateRights.CanEdit);
				this.cwTabPanelControl1.SelectTab(editView);
			}
			editView.Reload();
			cwTabPanelControl1.SetTitles(editView);
		}

		/// <summary>
		/// Calls Data_SalesTaxRate_Edit directly rather than through ParseCommand; that method's
		/// view-rights check still applies to the new rate.
		/// </summary>
		private void Data_SalesTaxRate_New()
		{
			if (!(DataSystem.User.SalesTaxRateRights.CanCreate))
			{
				MessageBox.Show(string.Format("You have insufficient rights to add {0} Rates.", Globals.SalesTaxName), ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			SalesTaxRateData salesTaxRateData = DataSystem.CreateSalesTaxRateData();
			this.Data_SalesTaxRate_Edit(salesTaxRateData);
		}

		/// <summary>
		/// Archiving an item changes only its own flag, asks for no confirmation, and leaves its
		/// group as it is.
		/// </summary>
		private void Data_Extra_Archive(HireableItemData hireableItemData)
		{
			if (hireableItemData == null)
			{
				throw new ArgumentException("data.extra.archive: A valid HireableItemData item is required.");
			}
			if (!(DataSystem.User.HireableItemRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to archive hireable items / services.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			hireableItemData.Archived = true;
			hireableItemData.Save("Archived");
		}
		
		/// <summary>
		/// Reactivating an item whose group is archived first asks for confirmation; answering No
		/// leaves everything unchanged.
		/// </summary>
		private void Data_Extra_Activate(HireableItemData hireableItemData)
		{
			if (hireableItemData == null)
			{
				throw new ArgumentException("data.extra.activate: A valid HireableItemData item is required.");
			}
			if (!(DataSystem.User.HireableItemRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to activate hireable items / services.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (hireableItemData.Class.Archived) {
                if (MessageBox.Show("This hireable item / service is part of an archived group. Activating this hireable item / service will also activate the group.\n\nAre you sure you want to activate this hireable item / service?", "Confirm activation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;
                // Walks from the item's group up through each Parent, clearing Archived on every
                // archived ancestor, and saves only those with a positive ID. For example, with
                // groups A > B > C where A and C are archived, both C and A are unarchived and B
                // is left as it is.
                for (HireableItemClassData toActivate = hireableItemData.Class; toActivate != null; toActivate = toActivate.Parent) {
                    if (toActivate.Archived) {
					    toActivate.Archived = false;
                        if (toActivate.ID > 0) {
					        toActivate.Save("Archived");
                        }
                    }
                }
			}
			hireableItemData.Archived = false;
			hireableItemData.Save("Archived");
		}
		
		private void Data_Extra_Delete(HireableItemData hireableItemData)
		{
			if (hireableItemData == null)
			{
				throw new ArgumentException("data.extra.delete: A valid HireableItemData object is required.");
			}
			if (!(DataSystem.User.HireableItemRights.CanDelete))
			{
				MessageBox.Show("You have insufficient rights to delete hireable items / services.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// An item used on any booking cannot be deleted, whatever its archived state.
			if (hireableItemData.IsUsedOnBookings())
			{
				MessageBox.Show("This hireable item / service is used on one or more bookings. You cannot delete items / services that have been used on bookings.", "Cannot delete hireable item / service.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (MessageBox.Show("Are you sure you want to delete this hireable item / service?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.cwTabPanelControl1.KillTab("Hireable Item", hireableItemData);
			DataSystem.Extras.Delete(hireableItemData);
		}

		/// <summary>
		/// SubTitle is set after either branch, so a reused tab shows the new item's name before
		/// Reload and the title refresh.
		/// </summary>
		private void Data_Extra_Edit(HireableItemData hireableItemData)
		{
			if (hireableItemData == null)
			{
				throw new ArgumentException("data.extra.edit: A valid HireableItemData object is required.");
			}
			if (!(DataSystem.User.HireableItemRights.CanView))
			{
				MessageBox.Show("You have insufficient rights to view hireable items / services.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			EditHireableItemView editView = (this.cwTabPanelControl1.FindTab("Hireable Item") as EditHireableItemView);
			if (editView == null)
			{
				editView = new EditHireableItemView(hireableItemData);
				editView.ActionRequested += ActionRequested;
				editView.MainTitle = "Hireable Item";
				editView.ViewOnlyRights = !(DataSystem.User.HireableItemRights.CanEdit);
				this.cwTabPanelControl1.AddTab("","",editView);
			}
			else
			{
				editView.Extra = hireableItemData;
				editView.ViewOnlyRights = !(DataSystem.User.HireableItemRights.CanEdit);
				this.cwTabPanelControl1.SelectTab(editView);
			}
			editView.SubTitle = hireableItemData.Name;
			editView.Reload();
			cwTabPanelControl1.SetTitles(editView);
		}

		/// <summary>
		/// The new item takes the parent group and that group's icon image, then is shown via
		/// Data_Extra_Edit directly, which checks view rights and reloads.
		/// </summary>
		private void Data_Extra_New(HireableItemClassData ParentClass)
		{
			if (ParentClass == null)
			{
				throw new ArgumentException("data.extra.new: A valid HireableItemClassData object is required.");
			}
			if (!(DataSystem.User.HireableItemRights.CanCreate))
			{
				MessageBox.Show("You have insufficient rights to create hireable items / services.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			HireableItemData hireableItemData = DataSystem.CreateHireableItemData();
			hireableItemData.SetParent(ParentClass);
			hireableItemData.Name = "New hireable item / service";
			hireableItemData.SetImage(ParentClass.IconImage);
			this.Data_Extra_Edit(hireableItemData);
		}
		
		/// <summary>
		/// A group can be archived only once HasChildren(true) reports none, so archiving has to
		/// proceed from the bottom of the tree upward.
		/// </summary>
		private void Data_ExtraClass_Archive(HireableItemClassData hireableItemClassData)
		{
			if (hireableItemClassData == null)
			{
				throw new ArgumentException("data.extraclass.archive: A valid HireableItemClassData item is required.");
			}
			if (!(DataSystem.User.HireableItemClassRights.CanEdit))
			{
				MessageBox.Show("You have insufficient rights to archive hireable groups.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (hireableItemClassData.HasChildren(true))
			{
				MessageBox.Show("This Hireable Item / Service Group has active items or sub-groups. You cannot archive a Hireable Item / Service Group unless all child items are already archived.", "Unable to archive group", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
				
			}
			hireableItemClassData.Archived = true;
			hireableItemClassData.Save("Archived");
		}
		
		/// <summary>
		/// The prompt and the ancestor walk run only when the direct parent is archived. The walk
		/// then starts at that parent, clears every archived ancestor, and saves those with a
		/// positive ID before the group itself is activated.
		/// </summary>
		private void Data_ExtraClass_Activate(HireableItemClassData hireableItemClassData)
		{
			if (hireableItemClassData == null)
			{
				throw new ArgumentException("data.extraclass.activate: A valid HireableItemClassData item is required.");
			}
			if (!(DataSystem.User.HireableItemClassRights.CanEdit))
			{
				MessageBox.Show("You 6have insufficient rights to activate hireable groups.", ("User " + DataSystem.User.Name) + " rights", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (hireableItemClassData.Parent != null && hireableItemClassData.Parent.Archived) {
	
				if (MessageBox.Show("This hireable item / service group is part of an archived group. Activating this hireable item / service group will also activate the parental group.\n\nAre you sure you want to activate this hireable item / service group?", "Confirm activation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;

				for (HireableItemClassData toActivate = hireableItemClassData.Parent; toActivate != null; toActivate = toActivate.Parent) {
					if (toActivate.Archived) {
						toActivate.Archived = false;
						if (toActivate.ID > 0) {
							toActivate.Save("Archived");
						}
					}
				}
			}
			hireableItemClassData.Archived = false;
			hireableItemClassData.Save("Archived");
		}
	}
}
