/*
 * Drives the main form's sidebar context menu, the commands it sends, and which main menu entries
 * show for the logged-in user. When the sidebar menu opens, the selected node's data is stored in
 * ContextMenuItem. Each menu item's text, visibility and enabled state is then set from that
 * item's type, its archived state and the rights of DataSystem.User. The Click handlers turn the
 * chosen action into a dotted command such as "data.customer.archive" and pass it to ParseCommand.
 * Logging in or out swaps DataSystem.User, after which SetUserRights reapplies menu visibility and
 * tree drop permission. Report submenus, tree moves and tab reload requests are also handled here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Rebuilds the sidebar menu for the node selected in the current tab. One block per data
        /// type sets the text, visibility and enabled state of the shared menu items. An item the
        /// matching block does not touch keeps whatever the previous opening left on it, and so
        /// does every item when no block matches. The Click handlers later read ContextMenuItem,
        /// which is set here.
        /// </summary>
        private void SidebarMenu_Opening(object sender, CancelEventArgs e)
        {
            // Starts cancelled so that every early return below suppresses the menu; only the
            // final step lets it open.
            e.Cancel = true;
            // With no selected tab there is nothing to act on, so the menu stays cancelled.
            if (cwTabSet1.SelectedTab == null) { return; }

            CWTabTag tag = cwTabSet1.SelectedTab.GetSelectedTag() as CWTabTag;

            if (tag == null) { return; }

            // Kept in a form field because the Click handlers, CreateAndRunCommand and
            // CreateAndRunClassItemCommand read it after the menu has closed. It is assigned
            // before the null check below, so a tag without data still replaces the previous item.
            ContextMenuItem = tag.Data;

            CWTabPanelViewBase panel = cwTabPanelControl1.GetSelectedTab() as CWTabPanelViewBase;

            // Disabled up front; every type block below also hides this item.
            mnuAddDataItemToView.Enabled = false;

            if (ContextMenuItem == null) { return; }

            // An ID of zero marks the class item. The group blocks show their top-level add entry
            // only when this is true. The customer-group block shows its sub-group entry only when
            // it is false.
            bool ClassItem = ContextMenuItem.ID == 0;

            // The type checks are separate ifs, not an else chain, so an object passing more than
            // one test ends with the settings of the last matching block. ContextMenuItem and
            // tag.Data are the same object here.
            if (ContextMenuItem is LocationData)
            {
                LocationData locationItem = tag.Data as LocationData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                // Edit and View share one item. With edit rights it reads Edit and is shown;
                // otherwise it reads View and is shown only with view rights. For example, CanEdit
                // false and CanView true gives a visible "&View location".
                if (DataSystem.User.LocationRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit location", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View location", DataSystem.User.LocationRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "", false, false);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                // Mark-active shows only for an archived item and mark-archived only for an active
                // one, both needing edit rights, so at most one of the pair is visible.
                SetMenuItem(mnuMarkActive, "&Mark location as active", DataSystem.User.LocationRights.CanEdit && locationItem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark location as archived", DataSystem.User.LocationRights.CanEdit && !locationItem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete location", DataSystem.User.LocationRights.CanDelete, true);
                // Hidden with its text cleared; only the customer block can show Receive payment.
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is LocationClassData)
            {
                LocationClassData locationClassItem = tag.Data as LocationClassData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                // Offered only on the class item (ID zero), and only with rights to create
                // location groups.
                SetMenuItem(mnuAddTopLevel, "Add &top-level location group", ClassItem && DataSystem.User.LocationClassRights.CanCreate, true);
                if (DataSystem.User.LocationClassRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit location group", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View location group", DataSystem.User.LocationClassRights.CanView, true); }
                // Visibility follows the rights to create locations, not groups. An archived group
                // keeps the entry visible but disabled.
                SetMenuItem(mnuAddDataItem, "&Add location", DataSystem.User.LocationRights.CanCreate, !locationClassItem.Archived);
                // Needs group create rights and, like adding a location, is disabled on an
                // archived group.
                SetMenuItem(mnuAddDataSubItem, "&Add sub-group", DataSystem.User.LocationClassRights.CanCreate, !locationClassItem.Archived);
                SetMenuItem(mnuMarkActive, "&Mark location group as active", DataSystem.User.LocationClassRights.CanEdit && locationClassItem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark location group as archived", DataSystem.User.LocationClassRights.CanEdit && !locationClassItem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete location group", DataSystem.User.LocationClassRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is LocationClosureData)
            {
                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                if (DataSystem.User.ClosureRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit closure", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View closure", DataSystem.User.ClosureRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "", false, false);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, "", false, false);
                SetMenuItem(mnuMarkArchived, "", false, false);
                SetMenuItem(mnuDeleteDataItem, "&Delete closure", DataSystem.User.ClosureRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is LocationClosureClassData)
            {
                LocationClosureClassData locationClosureClassItem = tag.Data as LocationClosureClassData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                // Same class-item gate as the top-level location group entry, using closure group
                // rights.
                SetMenuItem(mnuAddTopLevel, "Add &closure group", DataSystem.User.ClosureClassRights.CanCreate && ClassItem, true);
                if (DataSystem.User.ClosureClassRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit closure group", DataSystem.User.ClosureClassRights.CanEdit, true); }
                else { SetMenuItem(mnuEditDataItem, "&View closure group", DataSystem.User.ClosureClassRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "&Add closure", DataSystem.User.ClosureRights.CanCreate, !locationClosureClassItem.Archived);
                // Closure groups offer no sub-group entry.
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, "&Mark closure group as active", DataSystem.User.ClosureClassRights.CanEdit && locationClosureClassItem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark closure group as archived", DataSystem.User.ClosureClassRights.CanEdit && !locationClosureClassItem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete closure group", DataSystem.User.ClosureClassRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is CustomerData)
            {
                CustomerData customerItem = tag.Data as CustomerData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                if (DataSystem.User.CustomerRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit customer", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View customer", DataSystem.User.CustomerRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "", false, false);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, "&Mark customer as active", DataSystem.User.CustomerRights.CanEdit && customerItem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark customer as archived", DataSystem.User.CustomerRights.CanEdit && !customerItem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete customer", DataSystem.User.CustomerRights.CanDelete, true);
                // The only block that can show Receive payment, gated by payment create rights.
                SetMenuItem(mnuReceivePayment2, "&Receive payment", DataSystem.User.PaymentRights.CanCreate, true);
            }
            if (tag.Data is CustomerClassData)
            {
                CustomerClassData customerClassItem = tag.Data as CustomerClassData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "Add &top-level customer group", DataSystem.User.CustomerClassRights.CanCreate && ClassItem, true);
                if (DataSystem.User.CustomerClassRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit customer group", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View customer group", DataSystem.User.CustomerClassRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "&Add customer", DataSystem.User.CustomerRights.CanCreate, !customerClassItem.Archived);
                // Unlike the location group, this sub-group entry is shown only on groups other
                // than the class item. Like the add-customer entry, it is disabled when the group
                // is archived.
                SetMenuItem(mnuAddDataSubItem, "Add sub-&group", DataSystem.User.CustomerClassRights.CanCreate && !ClassItem, !customerClassItem.Archived);
                SetMenuItem(mnuMarkActive, "&Mark customer group as active", DataSystem.User.CustomerClassRights.CanEdit && customerClassItem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark customer group as archived", DataSystem.User.CustomerClassRights.CanEdit && !customerClassItem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete customer group", DataSystem.User.CustomerClassRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            // User entries are gated on the administrator flag alone rather than on a rights
            // object.
            if (tag.Data is UserData)
            {
                UserData userItem = tag.Data as UserData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                SetMenuItem(mnuEditDataItem, "&Edit user", DataSystem.User.IsAdministrator, true);
                // Administrators get Add user on every user entry.
                SetMenuItem(mnuAddDataItem, "&Add user", DataSystem.User.IsAdministrator, true);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                // Activate, disable and delete stay visible to administrators. They are disabled
                // when the selected user is the object held in DataSystem.User, the one logged in.
                SetMenuItem(mnuMarkActive, "&Activate user", DataSystem.User.IsAdministrator && userItem.Archived, userItem != DataSystem.User);
                SetMenuItem(mnuMarkArchived, "&Disable user", DataSystem.User.IsAdministrator && !userItem.Archived, userItem != DataSystem.User);
                SetMenuItem(mnuDeleteDataItem, "&Delete user", DataSystem.User.IsAdministrator, userItem != DataSystem.User);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is UsageData)
            {
                UsageData usageitem = tag.Data as UsageData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                if (DataSystem.User.UsageRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit usage", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View usage", DataSystem.User.UsageRights.CanView, true); }
                // Add usage sits on each usage entry, gated by usage create rights.
                SetMenuItem(mnuAddDataItem, "&Add usage", DataSystem.User.UsageRights.CanCreate, true);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, "&Mark usage as active", DataSystem.User.UsageRights.CanEdit && usageitem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark usage as archived", DataSystem.User.UsageRights.CanEdit && !usageitem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete usage", DataSystem.User.UsageRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is SalesTaxRateData)
            {
                SalesTaxRateData vatrateitem = tag.Data as SalesTaxRateData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                // Labels embed Globals.SalesTaxName, so a name of "VAT" yields "&Edit VAT Rate".
                // Receive payment is hidden here with an empty label.
                if (DataSystem.User.SalesTaxRateRights.CanEdit) { SetMenuItem(mnuEditDataItem, String.Format("&Edit {0} Rate", Globals.SalesTaxName), true, true); }
                else { SetMenuItem(mnuEditDataItem, String.Format("&View {0} Rate", Globals.SalesTaxName), DataSystem.User.SalesTaxRateRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, String.Format("&Add {0} Rate", Globals.SalesTaxName), DataSystem.User.SalesTaxRateRights.CanCreate, true);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, String.Format("&Mark {0} Rate as active", Globals.SalesTaxName), DataSystem.User.SalesTaxRateRights.CanEdit && vatrateitem.Archived, true);
                SetMenuItem(mnuMarkArchived, String.Format("&Mark {0} Rate as archived", Globals.SalesTaxName), DataSystem.User.SalesTaxRateRights.CanEdit && !vatrateitem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, String.Format("&Delete {0} Rate", Globals.SalesTaxName), DataSystem.User.SalesTaxRateRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "", false, false);
            }
            if (tag.Data is HireableItemClassData)
            {
                HireableItemClassData extraclassitem = tag.Data as HireableItemClassData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "Add &top-level Hireable Item / Service Group", DataSystem.User.HireableItemClassRights.CanCreate && ClassItem, true);
                if (DataSystem.User.HireableItemClassRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit Hireable Item / Service Group", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View Hireable Item / Service Group", DataSystem.User.HireableItemClassRights.CanView, true); }
                // Unlike the location, closure and customer groups, adding items and sub-groups
                // here stays enabled whatever the group's archived state.
                SetMenuItem(mnuAddDataItem, "&Add Hireable Item / Service", DataSystem.User.HireableItemRights.CanCreate, true);
                SetMenuItem(mnuAddDataSubItem, "&Add Sub-group", DataSystem.User.HireableItemClassRights.CanCreate, true);
                SetMenuItem(mnuMarkActive, "&Mark Hireable Item / Service Group as active", DataSystem.User.HireableItemClassRights.CanEdit && extraclassitem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark Hireable Item / Service Group as archived", DataSystem.User.HireableItemClassRights.CanEdit && !extraclassitem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete Hireable Item / Service Group", DataSystem.User.HireableItemClassRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }
            if (tag.Data is HireableItemData)
            {
                HireableItemData extraitem = tag.Data as HireableItemData;

                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuAddTopLevel, "", false, false);
                if (DataSystem.User.HireableItemRights.CanEdit) { SetMenuItem(mnuEditDataItem, "&Edit Hireable Item / Service", true, true); }
                else { SetMenuItem(mnuEditDataItem, "&View Hireable Item / Service", DataSystem.User.HireableItemRights.CanView, true); }
                SetMenuItem(mnuAddDataItem, "", false, false);
                SetMenuItem(mnuAddDataSubItem, "", false, false);
                SetMenuItem(mnuMarkActive, "&Mark Hireable Item / Service as active", DataSystem.User.HireableItemRights.CanEdit && extraitem.Archived, true);
                SetMenuItem(mnuMarkArchived, "&Mark Hireable Item / Service as archived", DataSystem.User.HireableItemRights.CanEdit && !extraitem.Archived, true);
                SetMenuItem(mnuDeleteDataItem, "&Delete Hireable Item / Service", DataSystem.User.HireableItemRights.CanDelete, true);
                SetMenuItem(mnuReceivePayment2, "&Receive payment", false, false);
            }


            // A node ID of -1 overrides the type block and hides most items. mnuAddTopLevel and
            // mnuAddDataSubItem are left as the type block set them, so a top-level or sub-group
            // entry can still appear.
            if (tag.NodeID == -1)
            {
                SetMenuItem(mnuAddDataItemToView, "", false, false);
                SetMenuItem(mnuEditDataItem, "", false, false);
                SetMenuItem(mnuAddDataItem, "", false, false);
                SetMenuItem(mnuMarkActive, "", false, false);
                SetMenuItem(mnuMarkArchived, "", false, false);
                SetMenuItem(mnuDeleteDataItem, "", false, false);
                SetMenuItem(mnuReceivePayment2, "", false, false);
            }

            // Reached only with a non-null ContextMenuItem; lets the menu open with the settings
            // above.
            e.Cancel = false;

        }

        /// <summary>
        /// Applies text, visibility and enabled state in one call. The separator shares the delete
        /// item's visibility, so whenever delete is hidden the separator goes too. Every call with
        /// empty text also passes Visible false, so blank entries are never shown.
        /// </summary>
        private void SetMenuItem(ToolStripMenuItem item, string Text, bool Visible, bool Enabled)
        {
            item.Text = Text;
            item.Visible = Visible;
            item.Enabled = Enabled;

            if (item == mnuDeleteDataItem) { mnuSideBarSeparator.Visible = Visible; }
        }

        private void CreateAndRunCommand(string CommandName)
        {
            // Runs the command against the item stored when the menu opened.
            CreateAndRunCommand(CommandName, ContextMenuItem);
        }

        /// <summary>
        /// Builds the command name from the type of ContextMenuItem, not of data, and runs it with
        /// data. For example, a CustomerData item and "archive" give "data.customer.archive". A
        /// type with no prefix here leaves CommandBase empty and nothing runs.
        /// </summary>
        private void CreateAndRunCommand(string CommandName, CWTabDropTreeData data)
        {
            string CommandBase = "";

            if (ContextMenuItem is LocationData) { CommandBase = "data.location."; }
            if (ContextMenuItem is LocationClassData) { CommandBase = "data.locationclass."; }
            if (ContextMenuItem is LocationClosureData) { CommandBase = "data.closure."; }
            if (ContextMenuItem is LocationClosureClassData) { CommandBase = "data.closureclass."; }
            if (ContextMenuItem is CustomerData) { CommandBase = "data.customer."; }
            if (ContextMenuItem is CustomerClassData) { CommandBase = "data.customerclass."; }
            if (ContextMenuItem is UserData) { CommandBase = "data.user."; }
            if (ContextMenuItem is UsageData) { CommandBase = "data.usage."; }
            // Sales tax rates and hireable items use the command prefixes vatrate and extra, which
            // differ from their type names.
            if (ContextMenuItem is SalesTaxRateData) { CommandBase = "data.vatrate."; }
            if (ContextMenuItem is HireableItemData) { CommandBase = "data.extra."; }
            if (ContextMenuItem is HireableItemClassData) { CommandBase = "data.extraclass."; }

            if (CommandBase == "") { return; }

            this.ParseCommand(CommandBase + CommandName, data);
        }

        /// <summary>
        /// Maps a group to the command family of the items it holds, so a LocationClassData with
        /// "new" runs "data.location.new" with the group as data. Users, usages and sales tax rates
        /// map to their own prefix; other types run nothing.
        /// </summary>
        private void CreateAndRunClassItemCommand(string CommandName)
        {
            string CommandBase = "";

            if (ContextMenuItem is LocationClassData) { CommandBase = "data.location."; }
            if (ContextMenuItem is LocationClosureClassData) { CommandBase = "data.closure."; }
            if (ContextMenuItem is CustomerClassData) { CommandBase = "data.customer."; }
            if (ContextMenuItem is HireableItemClassData) { CommandBase = "data.extra."; }
            if (ContextMenuItem is UserData) { CommandBase = "data.user."; }
            if (ContextMenuItem is UsageData) { CommandBase = "data.usage."; }
            if (ContextMenuItem is SalesTaxRateData) { CommandBase = "data.vatrate."; }

            if (CommandBase == "") { return; }

            this.ParseCommand(CommandBase + CommandName, ContextMenuItem);
        }

        private void mnuMarkActive_Click(object sender, EventArgs e)
        {
            // The prefix comes from ContextMenuItem, so a usage selected at opening gives
            // "data.usage.activate".
            CreateAndRunCommand("activate");
        }

        private void mnuMarkArchived_Click(object sender, EventArgs e)
        {
            CreateAndRunCommand("archive");
        }

        private void mnuDeleteDataItem_Click(object sender, EventArgs e)
        {
            CreateAndRunCommand("delete");
        }

        private void mnuReceivePayment2_Click(object sender, EventArgs e)
        {
            // Bypasses CreateAndRunCommand and always sends ContextMenuItem; the opening handler
            // shows this item only for customers.
            this.ParseCommand("data.payment.new", ContextMenuItem);
        }

        /// <summary>
        /// Decides whether a tab reloads after an item changes: the calendar never does, and each
        /// tree tab named here reloads only for the data types it lists. Tabs not named, and the
        /// bookings tab, leave e.Reload as it arrived. The bookings tab instead reloads itself when
        /// a booking changed and it is enabled, using its current option.
        /// </summary>
        private void cwTabSet1_Reload(object sender, CWTabSetReloadEventArgs e)
        {
            if (e.Tab == cwCalendar)
            {
                e.Reload = false;
            }
            else if (e.Tab == cwLocations)
            {
                e.Reload = e.Item is LocationData || e.Item is LocationClassData;
            }
            else if (e.Tab == cwClosures)
            {
                e.Reload = e.Item is LocationClosureData || e.Item is LocationClosureClassData;
            }
            else if (e.Tab == cwCustomers)
            {
                e.Reload = e.Item is CustomerData || e.Item is CustomerClassData;
            }
            else if (e.Tab == cwUsers)
            {
                e.Reload = e.Item is UserData;
            }
            else if (e.Tab == cwBookings && e.Item is BookingData && cwBookings.Enabled)
            {
                LoadBookings(cwBookings.SelectedOption);
            }
        }

        /// <summary>
        /// Ignores the event while no option is selected.
        /// </summary>
        private void cwBookings_OptionChanged(object sender, EventArgs e)
        {
            if (cwBookings.SelectedOption == null) { return; }

            LoadBookings(cwBookings.SelectedOption);

        }

        /// <summary>
        /// The node's Tag arrives as null when it is not a CWTabTag.
        /// </summary>
        private void cwClosures_AfterSelect(object sender, CWTabDropTreeEventArgs e)
        {
            ShowInfo(e.Node.Tag as CWTabTag);
        }

        /// <summary>
        /// The selected control's Tag must hold a boxed int booking ID; the unboxing cast throws on
        /// null or on any other type. The booking is handed to the booking context menu before the
        /// info pane shows it.
        /// </summary>
        private void cwBookings_SelectedItemChanged(object sender, EventArgs e)
        {
            ContextBookingItem = DataSystem.GetBookingByID((int)cwBookings.SelectedControl.Tag);
            bookingContextMenu1.Booking = ContextBookingItem;
            ShowInfo(ContextBookingItem);
        }

        /// <summary>
        /// Replaces the current user with a new object from CreateUserData before the log-on dialog
        /// runs, so the previous user is dropped even if the dialog is cancelled. LogIn closes the
        /// form on cancel; once that has disposed the form, the reload of tabs, sidebars and views
        /// is skipped.
        /// </summary>
        private void mnuLogOut_Click(object sender, EventArgs e)
        {
            DataSystem.User = DataSystem.CreateUserData();
            LogIn();
            if (IsDisposed) return;
            this.cwTabPanelControl1.CloseAllTabs();
            LoadSideBars();
            LoadViews();
        }

        /// <summary>
        /// Hides the form while the log-on dialog runs. A new dialog is created on each pass, and a
        /// Retry result shows it again; the selected user is read before each dialog is disposed.
        /// Only OK shows the form and sets DataSystem.User, while any other result closes the form.
        /// SetUserRights runs in both cases, using whatever DataSystem.User then holds.
        /// </summary>
        public void LogIn()
        {
            this.Visible = false;

            DialogResult Result = DialogResult.Cancel;
            UserData selecteduser = null;
            bool again = true;

            while (again == true)
            {
                LogOnForm logonform = new LogOnForm();
                Result = logonform.ShowDialog();
                again = Result == DialogResult.Retry;
                selecteduser = logonform.SelectedUser;
                logonform.Dispose();
                logonform = null;
            }


            if (Result == DialogResult.OK)
            {
                this.Visible = true;
                DataSystem.User = selecteduser;
            }
            else
            {
                Close();
            }

            this.SetUserRights();
        }

        /// <summary>
        /// Shows or hides main menu entries from the rights of DataSystem.User, which must already
        /// be set; LogIn calls this after assigning it. It also sets whether items can be dropped
        /// into the location, closure, customer and hireable item trees.
        /// </summary>
        public void SetUserRights()
        {

            // Global variables and the users menu are administrator-only; every report submenu
            // follows the single ReportRights.CanView flag.
            this.mnuGlobalVariables.Visible = DataSystem.User.IsAdministrator;

            this.mnuCustomers.Visible = DataSystem.User.CustomerRights.CanView;
            this.mnuNewCustomer.Visible = DataSystem.User.CustomerRights.CanCreate;
            this.mnuNewCustomerGroup.Visible = DataSystem.User.CustomerClassRights.CanCreate;
            this.mnuCreateInvoices.Visible = DataSystem.User.InvoiceRights.CanCreate;
            this.mnuCreateCreditNote.Visible = DataSystem.User.InvoiceRights.CanCreate;
            this.mnuReceivePayment.Visible = DataSystem.User.PaymentRights.CanCreate;
            this.mnuMakeRefund.Visible = DataSystem.User.PaymentRights.CanCreate;
            this.mnuCustomerReports.Visible = DataSystem.User.ReportRights.CanView;

            this.mnuNewBooking.Visible = DataSystem.User.BookingRights.CanCreate;
            this.mnuNewPeriodBooking.Visible = DataSystem.User.BookingRights.CanCreate;

            this.mnuLocationsHeader.Visible = DataSystem.User.LocationRights.CanView;
            this.mnuLocationsNewLocation.Visible = DataSystem.User.LocationRights.CanCreate;
            this.mnuLocationsNewLocationGroup.Visible = DataSystem.User.LocationClassRights.CanCreate;
            this.mnuLocationsReports.Visible = DataSystem.User.ReportRights.CanView;

            this.mnuLocationsClosures.Visible = DataSystem.User.ClosureRights.CanView;
            this.mnuClosureNewClosure.Visible = DataSystem.User.ClosureRights.CanCreate;
            this.mnuClosureNewClosureGroup.Visible = DataSystem.User.ClosureClassRights.CanCreate;
            this.mnuClosureReports.Visible = DataSystem.User.ReportRights.CanView;

            this.mnuUsagesHeader.Visible = DataSystem.User.UsageRights.CanView;
            this.mnuAddUsage.Visible = DataSystem.User.UsageRights.CanCreate;
            this.mnuUsageReports.Visible = DataSystem.User.ReportRights.CanView;

            this.mnuUsersHeader.Visible = DataSystem.User.IsAdministrator;

            this.mnuSalesTaxRatesHeader.Visible = DataSystem.User.SalesTaxRateRights.CanView;
            this.mnuAddSalesTaxRate.Visible = DataSystem.User.SalesTaxRateRights.CanCreate;
            this.mnuSalesTaxRateReports.Visible = DataSystem.User.ReportRights.CanView;

            this.mnuExtrasHeader.Visible = DataSystem.User.HireableItemRights.CanView;
            this.mnuNewExtra.Visible = DataSystem.User.HireableItemRights.CanCreate;
            this.mnuNewExtraGroup.Visible = DataSystem.User.HireableItemClassRights.CanCreate;
            this.mnuExtraReports.Visible = DataSystem.User.ReportRights.CanView;

            // Dropping onto a tree is allowed entirely or not at all, following the edit rights
            // for that tree's item type.
            if (DataSystem.User.LocationRights.CanEdit) { this.cwLocations.AllowDropType = CWTabDropTreeAllowDropType.All; }
            else { this.cwLocations.AllowDropType = CWTabDropTreeAllowDropType.None; }

            if (DataSystem.User.ClosureRights.CanEdit) { this.cwClosures.AllowDropType = CWTabDropTreeAllowDropType.All; }
            else { this.cwClosures.AllowDropType = CWTabDropTreeAllowDropType.None; }

            if (DataSystem.User.CustomerRights.CanEdit) { this.cwCustomers.AllowDropType = CWTabDropTreeAllowDropType.All; }
            else { this.cwCustomers.AllowDropType = CWTabDropTreeAllowDropType.None; }
            
            if (DataSystem.User.HireableItemRights.CanEdit) { this.cwExtras.AllowDropType = CWTabDropTreeAllowDropType.All; }
            else { this.cwExtras.AllowDropType = CWTabDropTreeAllowDropType.None; }

            // Register and Purchase appear only when REGISTERED_VERSION is false.
            this.mnuRegister.Visible = !REGISTERED_VERSION;
            this.mnuPurchase.Visible = !REGISTERED_VERSION;
        }

        /// <summary>
        /// Case-insensitive match against "true" with no trimming: "TRUE" gives true, while " true"
        /// and "1" give false. ToLower uses the current culture, and null text throws because
        /// ToLower is called on it.
        /// </summary>
        public static bool StrToBool(string text)
        {
            return text.ToLower() == "true";
        }

        private void cwUsers_AfterSelect(object sender, CWTabDropTreeEventArgs e)
        {
            ShowInfo(e.Node.Tag as CWTabTag);
        }

        /// <summary>
        /// A new invoice is started without a selected item.
        /// </summary>
        private void mnuCreateInvoices_Click(object sender, EventArgs e)
        {
            ParseCommand("data.invoice.new", null);
        }

        /// <summary>
        /// The new location gets the first active location group as its parent. The cast throws if
        /// that call returns another type, and a null result silently does nothing.
        /// </summary>
        private void mnuLocationsNewLocation_Click(object sender, EventArgs e)
        {
            LocationClassData LocationClass = (LocationClassData)DataSystem.LocationClasses.GetFirstActive();

            if (LocationClass == null) { return; }

            this.ParseCommand("data.location.new", LocationClass);
        }

        private void mnuLocationsNewLocationGroup_Click(object sender, EventArgs e)
        {
            this.ParseCommand("data.locationclass.new", null);
        }

        private void cwLog_OptionChanged(object sender, EventArgs e)
        {
            if (cwLog.SelectedOption == null) { return; }

            LoadLog(cwLog.SelectedOption);
        }

        private void mnuClosureNewClosure_Click(object sender, EventArgs e)
        {
            // A closure needs an active closure group, so with none the user is warned and no
            // command runs; otherwise the command gets no data.
            if (DataSystem.LocationClosureClasses.CountActive() == 0)
            {
                MessageBox.Show("There are no active closure groups. Please create or active a closure group before adding a closure", "Unable to create closure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ParseCommand("data.closure.new", null);
        }

        private void mnuClosureNewClosureGroup_Click(object sender, EventArgs e)
        {
            ParseCommand("data.closureclass.new", null);
        }

        /// <summary>
        /// Handles a move within the closure tree. Moving a class node throws
        /// NotImplementedException. For a closure node, SetParent is called with the closure's
        /// ParentID and the closure is saved with "Class". Nodes without a CWTabTag or without
        /// closure data are ignored.
        /// </summary>
        private void cwClosures_AfterItemMove(object sender, CWTabDropTreeMovedEventArgs e)
        {
            if (e.fromNode != null)
            {
                CWTabTag tag = e.fromNode.Tag as CWTabTag;   

                if (tag != null)
                {
                    if (tag.ClassNode) { throw new NotImplementedException("Class nodes cannot be moved yet!"); }

                    LocationClosureData closure =  tag.Data as LocationClosureData;

                    if (closure != null) 
                    {
                        closure.SetParent(closure.ParentID);
                        closure.Save("Class");
                    }
                }
            }
            

            // Accepts the move whether or not anything was saved.
            e.Cancel = false;

        }

        private void mnuNewCustomerGroup_Click(object sender, EventArgs e)
        {
            ParseCommand("data.customerclass.new", null);
        }

        private void mnuNewCustomer_Click(object sender, EventArgs e)
        {
            // Same guard as for closures but shown as an error: a customer needs an active
            // customer class, and the first active one is passed with the command.
            if (DataSystem.CustomerClasses.CountActive() == 0)
            {
                MessageBox.Show("There are no active customer classes. At least one active customer class must exist before a customer can be created", "No active customer classes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ParseCommand("data.customer.new", DataSystem.CustomerClasses.GetFirstActive());
        }

        /// <summary>
        /// Customer counterpart of the closure move handler, with the same class-node exception and
        /// the same SetParent and Save("Class") steps.
        /// </summary>
        private void cwCustomers_AfterItemMove(object sender, CWTabDropTreeMovedEventArgs e)
        {
            if (e.fromNode != null)
            {
                CWTabTag tag = e.fromNode.Tag as CWTabTag;

                if (tag != null)
                {
                    if (tag.ClassNode) { throw new NotImplementedException("Class nodes cannot be moved yet!"); }

                    CustomerData customer = tag.Data as CustomerData;

                    if (customer != null) 
                    {
                        customer.SetParent(customer.ParentID);
                        customer.Save("Class");
                    }
                }
            }

            e.Cancel = false;

        }

        private void mnuNewUser_Click(object sender, EventArgs e)
        {
            this.ParseCommand("data.user.new", null);
        }

        private void cwUsages_AfterSelect(object sender, CWTabDropTreeEventArgs e)
        {
            ShowInfo(e.Node.Tag as CWTabTag);
        }

        private void mnuAddUsage_Click(object sender, EventArgs e)
        {
            ParseCommand("data.usage.new", null);
        }

        /// <summary>
        /// Report submenus are rebuilt on every drop-down, so reports added or removed in the
        /// shared folder show up the next time the submenu opens.
        /// </summary>
        private void mnuUsageReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuUsageReports, "usage");
        }

        /// <summary>
        /// Wraps a single report type in a one-element array for the overload below.
        /// </summary>
        public static void LoadReports(ToolStripMenuItem mnuHeader, string ReportType)
        {
            LoadReports(mnuHeader, new string[] {ReportType});
        }

        /// <summary>
        /// Clears the submenu, loads the reports of the given types from the Reports folder under
        /// Globals.SharedDataPath, and adds them through AddToDropDown with image 25 of
        /// SystemImages and mnuReport_Click as their handler. When nothing was added, a placeholder
        /// item with no handler is added, so the submenu never opens empty.
        /// </summary>
        public static void LoadReports(ToolStripMenuItem mnuHeader, string[] ReportTypes)
        {
            mnuHeader.DropDownItems.Clear();

            CWReport.ReportCollection reportCollection = new CWReport.ReportCollection();

            reportCollection.Load(Globals.SharedDataPath + "\\Reports", "", ReportTypes);

            reportCollection.AddToDropDown(mnuHeader, SystemImages.Images[25], new EventHandler(mnuReport_Click));

            if (mnuHeader.DropDownItems.Count == 0)
            {
                ToolStripMenuItem noReportsItem = new ToolStripMenuItem("No reports found");
                mnuHeader.DropDownItems.Add(noReportsItem);
            }
        }

        /// <summary>
        /// Static so that the static LoadReports can attach it. It runs the report stored in the
        /// clicked item's Tag, passing the currency symbol. A sender that is not a menu item, or a
        /// Tag without a report, does nothing.
        /// </summary>
        public static void mnuReport_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem reportItem = sender as ToolStripMenuItem;

            if (reportItem != null)
            {
                CWReport.Report report = reportItem.Tag as CWReport.Report;

                if (report != null)
                {
                    report.RunReport(Globals.CurrencySymbol);
                }
            }

        }

        private void mnuUsersReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuUsersReports, "user");
        }

        private void mnuLocationsReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuLocationsReports, "location");
        }

        private void mnuClosureReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuClosureReports, "closure");
        }

        private void mnuCustomerReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuCustomerReports, "customer");
        }

        private void mnuBookingReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuBookingReports, "booking");
        }

        private void cwSalesTaxRates_AfterSelect(object sender, CWTabDropTreeEventArgs e)
        {
            ShowInfo(e.Node.Tag as CWTabTag);
        }

        private void mnuSalesTaxRateReports_DropDownOpening(object sender, EventArgs e)
        {
            // Sales tax reports are filed under the report type "VATRate".
            LoadReports(mnuSalesTaxRateReports, "VATRate");
        }

        private void mnuAddSalesTaxRate_Click(object sender, EventArgs e)
        {
            ParseCommand("data.vatrate.new", null);
        }

        private void cwExtras_AfterSelect(object sender, CWTabDropTreeEventArgs e)
        {
            ShowInfo(e.Node.Tag as CWTabTag);
        }

        private void mnuExtraReports_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(mnuExtraReports, "extra");
        }

        private void mnuNewExtra_Click(object sender, EventArgs e)
        {
            // Hireable items are created under the first active group from
            // DataSystem.ExtraClasses. The cast throws on any other type, and a null result does
            // nothing.
            HireableItemClassData hireableitem = (HireableItemClassData)DataSystem.ExtraClasses.GetFirstActive();

            if (hireableitem == null) { return; }

            ParseCommand("data.extra.new", hireableitem);
        }
    }
}
