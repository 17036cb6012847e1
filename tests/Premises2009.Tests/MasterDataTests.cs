/*
 * Takes each master data kind through its life in the running program and checks each step in the
 * database. A test starts the program, opens an edit view from a menu or side-bar entry, types
 * with RunningProgram.Type and creates the item. It then archives, reactivates, moves by drag and
 * drop and deletes the item, reading columns back with Read and finding tree nodes with Node.
 * SideBar and Drag reach a side bar's tree and combo by reflection through Part and raise the
 * handlers a mouse would. ChooseFile, LogOn and EnterPassword answer the file dialog and log-on
 * form; each test stops the program in finally.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// The master data jobs as a user runs them, behind the licence on a new database: from the menu or
    /// the side bar's context menu, through MainForm.ParseCommand, to the rows saved and read back.
    /// </summary>
    public class MasterDataTests
    {
        [Fact]
        public void CustomerCreatedEditedArchivedActivatedMovedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuNewCustomer");
                EditCustomerView view = RunningProgram.Tab<EditCustomerView>(main, "Customer");
                // The name is typed before Create; later fields are typed into the created
                // customer and read back from its row at once.
                RunningProgram.Type(view, "tbName", "Smith");
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                CustomerData customer = view.customer;
                RunningProgram.Type(view, "tbTelephone", "0123 456");
                Assert.Equal("0123 456", Read("Customer", "CustomerTelephone", customer.ID));
                RunningProgram.Type(view, "tbOpeningBalance", "50");
                // Picking the date choice refreshes the statement; its last row's sixth column is
                // expected to show the balance as "50.00 ", trailing space included.
                RunningProgram.Find<ComboBox>(view, "cbDates").SelectedIndex = 0;
                ListView statement = RunningProgram.Find<ListView>(view, "lvStatement");
                Assert.Equal("50.00 ", statement.Items[statement.Items.Count - 1].SubItems[5].Text);
                Assert.Equal("Smith", Node(main, "cwCustomers", customer).Text);
                // Creating the customer writes exactly one OBJECT CREATED entry to the Log.
                Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Log WHERE LogDataType = 'CustomerData' AND LogField = 'OBJECT CREATED' AND LogDataID = " + customer.ID));

                // A customer who owes money is not archived.
                Assert.Equal(new[] { "Unable to archive customer" }, RunningProgram.Answering("OK", () => SideBar(main, "cwCustomers", customer, "mnuMarkArchived")));
                Assert.Equal("False", Read("Customer", "Archived", customer.ID));
                RunningProgram.Type(view, "tbOpeningBalance", "0");
                SideBar(main, "cwCustomers", customer, "mnuMarkArchived");
                Assert.Equal("True", Read("Customer", "Archived", customer.ID));
                SideBar(main, "cwCustomers", customer, "mnuMarkActive");
                Assert.Equal("False", Read("Customer", "Archived", customer.ID));

                CustomerClassData other = MainForm.DataSystem.CreateCustomerClassData();
                other.Name = "Regulars";
                MainForm.DataSystem.CustomerClasses.Add(other);
                other.Save("Create");
                // Dropping the customer on the new group moves it there, which shows in
                // CustomerClassID.
                Drag(main, "cwCustomers", customer, other);
                Assert.Equal(other.ID.ToString(), Read("Customer", "CustomerClassID", customer.ID));

                Assert.Equal(new[] { "Confirm delete" }, RunningProgram.Answering("Yes", () => SideBar(main, "cwCustomers", customer, "mnuDeleteDataItem")));
                // COUNT(*) passes through Read as the column, so "0" means the row is gone.
                Assert.Equal("0", Read("Customer", "COUNT(*)", customer.ID));
                Assert.Null(Node(main, "cwCustomers", customer));
                // Deleting also closes the customer's edit tab.
                Assert.Null(RunningProgram.Tab<Control>(main, "Customer"));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void CustomerGroupWithSubGroupCreatedArchivedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuNewCustomerGroup");
                EditCustomerClassView view = RunningProgram.Tab<EditCustomerClassView>(main, "Customer Group");
                RunningProgram.Type(view, "tbName", "Schools");
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                CustomerClassData group = view.customerClass;
                Assert.Equal("Schools", Read("CustomerClass", "CustomerClassName", group.ID));

                // The sub-item entry reuses the open group view, so view.customerClass is the new
                // subgroup from here on.
                SideBar(main, "cwCustomers", group, "mnuAddDataSubItem");
                CustomerClassData sub = view.customerClass;
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                Assert.Equal(group.ID.ToString(), Read("CustomerClass", "CustomerClassParentID", sub.ID));
                // A group dropped onto its own subgroup stays where it is.
                string parent = Read("CustomerClass", "CustomerClassParentID", group.ID);
                // Expanded so the subgroup's node has real bounds to drop on.
                Part<TreeView>(main, "cwCustomers", "tree").ExpandAll();
                Drag(main, "cwCustomers", group, sub);
                // The tree still shows the subgroup under the group, and the row's parent is
                // unchanged.
                Assert.Same(Node(main, "cwCustomers", group), Node(main, "cwCustomers", sub).Parent);
                Assert.Equal(parent, Read("CustomerClass", "CustomerClassParentID", group.ID));

                SideBar(main, "cwCustomers", sub, "mnuMarkArchived");
                Assert.Equal("True", Read("CustomerClass", "Archived", sub.ID));
                SideBar(main, "cwCustomers", sub, "mnuMarkActive");
                Assert.Equal("False", Read("CustomerClass", "Archived", sub.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwCustomers", sub, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("CustomerClass", "COUNT(*)", sub.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void LocationWithChargeAndImageSavedLoadedBackArchivedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                // Saved directly through DataSystem so it can be picked as the location's icon.
                ImageData image = MainForm.DataSystem.CreateImageData();
                image.Name = "Hall picture";
                MainForm.DataSystem.Images.Add(image);
                image.Save("Create");

                RunningProgram.Menu(main, "mnuLocationsNewLocation");
                EditLocationView view = RunningProgram.Tab<EditLocationView>(main, "Location");
                RunningProgram.Type(view, "tbLocationName", "Main hall");
                RunningProgram.Type(view, "udMaxOccupants", "80");
                RunningProgram.Find<Button>(view, "btnSaveLocation").PerformClick();
                LocationData location = view.location;
                RunningProgram.Type(view, "udSetupMins", "30");
                CWImageComboBox icons = RunningProgram.Find<CWImageComboBox>(view, "cbIcon");
                // Selects the image by the index the combo reports for it.
                icons.SelectedIndex = icons.FindObject(image);

                // The charges tab is shown so its buttons can be clicked.
                RunningProgram.Find<TabControl>(view, "tabControl1").SelectedTab = RunningProgram.Find<TabPage>(view, "tabCharges");
                RunningProgram.Find<Button>(view, "btnNewCharge").PerformClick();
                RunningProgram.Type(view, "tbChargeName", "Evening rate");
                RunningProgram.Type(view, "tbRateCharge", "25");
                RunningProgram.Find<DateTimePicker>(view, "dtStartTime").Value = DateTime.Today.AddHours(8);
                RunningProgram.Find<DateTimePicker>(view, "dtEndTime").Value = DateTime.Today.AddHours(22);
                RunningProgram.Find<Button>(view, "btnSaveCharge").PerformClick();
                // without validity dates the times are kept on the unassigned date's day
                Assert.Equal(CWDateTime.UnassignedDate.Date.AddHours(8), CWDatabase.GetSingleDateTime("SELECT StartDate FROM LocationCharge WHERE TariffName = 'Evening rate'"));
                Assert.Equal(CWDateTime.UnassignedDate.Date.AddHours(22), CWDatabase.GetSingleDateTime("SELECT EndDate FROM LocationCharge WHERE TariffName = 'Evening rate'"));
                Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM LocationChargeLocation WHERE LocationID = " + location.ID));
                Assert.Equal(25, CWDatabase.GetSingleDouble("SELECT Charge FROM LocationCharge WHERE TariffName = 'Evening rate'"));

                // A new collection loaded from the database, so the checks read saved values
                // rather than the live object's.
                LocationDataCollection loaded = new LocationDataCollection();
                loaded.LoadAll(null);
                LocationData back = loaded.Find(location.ID);
                Assert.Equal("Main hall", back.Name);
                Assert.Equal(80, back.MaxOccupants);
                Assert.Equal(30, back.DefaultSetupMins);
                Assert.Equal(location.ParentID, back.ParentID);
                Assert.Equal(image.ID, back.ImageID);

                LocationClassData annexe = MainForm.DataSystem.CreateLocationClassData();
                annexe.Name = "Annexe";
                MainForm.DataSystem.LocationClasses.Add(annexe);
                annexe.Save("Create");
                Drag(main, "cwLocations", location, annexe);
                Assert.Equal(annexe.ID.ToString(), Read("Location", "LocationParentID", location.ID));
                // The image is in use as the location's icon, so deleting it is refused.
                Assert.Equal(new[] { "Unable to delete image" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.image.delete", image)));
                SideBar(main, "cwLocations", location, "mnuMarkArchived");
                Assert.Equal("True", Read("Location", "Archived", location.ID));
                SideBar(main, "cwLocations", location, "mnuMarkActive");
                Assert.Equal("False", Read("Location", "Archived", location.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwLocations", location, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("Location", "COUNT(*)", location.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void LocationGroupCreatedArchivedActivatedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuLocationsNewLocationGroup");
                EditLocationClassView view = RunningProgram.Tab<EditLocationClassView>(main, "Location Group");
                RunningProgram.Type(view, "tbName", "Annexe");
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                LocationClassData group = view.locationClass;
                Assert.Equal("Annexe", Read("LocationClass", "LocationClassName", group.ID));
                SideBar(main, "cwLocations", group, "mnuMarkArchived");
                Assert.Equal("True", Read("LocationClass", "Archived", group.ID));
                SideBar(main, "cwLocations", group, "mnuMarkActive");
                Assert.Equal("False", Read("LocationClass", "Archived", group.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwLocations", group, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("LocationClass", "COUNT(*)", group.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void ClosureGroupAndClosureCreatedArchivedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuClosureNewClosureGroup");
                EditClosureClassView groupView = RunningProgram.Tab<EditClosureClassView>(main, "Closure Group");
                RunningProgram.Type(groupView, "tbName", "Holidays");
                RunningProgram.Find<Button>(groupView, "btnCreate").PerformClick();
                LocationClosureClassData group = groupView.closureClass;
                Assert.Equal("Holidays", Read("ClosureClass", "ClosureClassName", group.ID));

                SideBar(main, "cwClosures", group, "mnuAddDataItem");
                EditClosureView view = RunningProgram.Tab<EditClosureView>(main, "Closure");
                RunningProgram.Type(view, "tbClosureText", "Christmas");
                RunningProgram.Find<Button>(view, "btnSaveClosure").PerformClick();
                LocationClosureData closure = view.closure;
                Assert.Equal("Christmas", Read("Closure", "ClosureText", closure.ID));
                Assert.Equal(group.ID.ToString(), Read("Closure", "ClosureClassID", closure.ID));
                // A group dropped onto its own closure stays where it is.
                Part<TreeView>(main, "cwClosures", "tree").ExpandAll();
                Drag(main, "cwClosures", group, closure);
                // The closure stays under its group.
                Assert.Same(Node(main, "cwClosures", group), Node(main, "cwClosures", closure).Parent);

                // A closure's archived flag follows its dates: one that has not ended is active.
                main.ParseCommand("data.closure.archive", closure);
                Assert.Equal("False", Read("Closure", "Archived", closure.ID));
                // The group is refused while it holds a closure that has not ended.
                Assert.Equal(new[] { "Future closures exist" }, RunningProgram.Answering("OK", () => SideBar(main, "cwClosures", group, "mnuMarkArchived")));
                LocationClosureClassData closed = MainForm.DataSystem.LocationClosureClasses[0];
                // The closure is moved into the first closure group; the group is archived only
                // after the closure has been deleted.
                Drag(main, "cwClosures", closure, closed);
                Assert.Equal(closed.ID.ToString(), Read("Closure", "ClosureClassID", closure.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwClosures", closure, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("Closure", "COUNT(*)", closure.ID));
                SideBar(main, "cwClosures", group, "mnuMarkArchived");
                Assert.Equal("True", Read("ClosureClass", "Archived", group.ID));
                SideBar(main, "cwClosures", group, "mnuMarkActive");
                RunningProgram.Answering("Yes", () => SideBar(main, "cwClosures", group, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("ClosureClass", "COUNT(*)", group.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void HireableItemGroupAndItemCreatedArchivedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuNewExtraGroup");
                EditHireableItemClassView groupView = RunningProgram.Tab<EditHireableItemClassView>(main, "Hireable Group");
                RunningProgram.Type(groupView, "tbName", "Catering");
                RunningProgram.Find<Button>(groupView, "btnCreate").PerformClick();
                HireableItemClassData group = groupView.ExtraClass;
                Assert.Equal("Catering", Read("HireableItemClass", "HireableItemClassName", group.ID));

                SideBar(main, "cwExtras", group, "mnuAddDataItem");
                EditHireableItemView view = RunningProgram.Tab<EditHireableItemView>(main, "Hireable Item");
                RunningProgram.Type(view, "tbName", "Urn");
                // Charged again after no charge, at 10 where the box held nothing.
                RunningProgram.Find<CheckBox>(view, "cbNoCharge").Checked = true;
                RunningProgram.Find<CheckBox>(view, "cbNoCharge").Checked = false;
                RunningProgram.Leave(RunningProgram.Find<Control>(view, "tbRateCharge"));
                RunningProgram.Find<Button>(view, "btnCreate").PerformClick();
                HireableItemData item = view.Extra;
                // 10 is stored once the rate box loses focus after No charge is unticked.
                Assert.Equal(10, CWDatabase.GetSingleDouble("SELECT Charge FROM HireableItem WHERE HireableItemID = " + item.ID));
                RunningProgram.Type(view, "tbRateCharge", "12.50");
                // Typing after Create updates the row straight away.
                Assert.Equal(12.5, CWDatabase.GetSingleDouble("SELECT Charge FROM HireableItem WHERE HireableItemID = " + item.ID));
                Assert.Equal(group.ID.ToString(), Read("HireableItem", "HireableItemParentID", item.ID));
                RunningProgram.Find<Button>(view, "btnClose").PerformClick();
                Assert.Null(RunningProgram.Tab<Control>(main, "Hireable Item"));
                // The item is moved to the first group and back, so it ends in its own group
                // again.
                Drag(main, "cwExtras", item, MainForm.DataSystem.ExtraClasses[0]);
                Assert.Equal(MainForm.DataSystem.ExtraClasses[0].ID.ToString(), Read("HireableItem", "HireableItemParentID", item.ID));
                Drag(main, "cwExtras", item, group);

                // A group with an active item cannot be archived; the item is archived first, and
                // then the group can be.
                Assert.Equal(new[] { "Unable to archive group" }, RunningProgram.Answering("OK", () => SideBar(main, "cwExtras", group, "mnuMarkArchived")));
                SideBar(main, "cwExtras", item, "mnuMarkArchived");
                SideBar(main, "cwExtras", group, "mnuMarkArchived");
                Assert.Equal("True", Read("HireableItemClass", "Archived", group.ID));
                // Activating an item of an archived group activates the group too, once asked.
                RunningProgram.Answering("Yes", () => SideBar(main, "cwExtras", item, "mnuMarkActive"));
                Assert.Equal("False", Read("HireableItem", "Archived", item.ID));
                Assert.Equal("False", Read("HireableItemClass", "Archived", group.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwExtras", item, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("HireableItem", "COUNT(*)", item.ID));
                RunningProgram.Answering("Yes", () => SideBar(main, "cwExtras", group, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("HireableItemClass", "COUNT(*)", group.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void UsageAndSalesTaxRateCreatedArchivedAndDeleted()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuAddUsage");
                EditUsageView usageView = RunningProgram.Tab<EditUsageView>(main, "Usage");
                RunningProgram.Type(usageView, "tbName", "Wedding");
                RunningProgram.Find<Button>(usageView, "btnCreate").PerformClick();
                UsageData usage = usageView.Usage;
                Assert.Equal("Wedding", Read("Usage", "UsageName", usage.ID));
                SideBar(main, "cwUsages", usage, "mnuMarkArchived");
                Assert.Equal("True", Read("Usage", "Archived", usage.ID));
                SideBar(main, "cwUsages", usage, "mnuMarkActive");
                RunningProgram.Answering("Yes", () => SideBar(main, "cwUsages", usage, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("Usage", "COUNT(*)", usage.ID));

                RunningProgram.Menu(main, "mnuAddSalesTaxRate");
                EditSalesTaxRateView rateView = RunningProgram.Tab<EditSalesTaxRateView>(main, "VAT Rate");
                RunningProgram.Type(rateView, "tbName", "Reduced");
                RunningProgram.Type(rateView, "tbRate", "5");
                RunningProgram.Find<Button>(rateView, "btnCreate").PerformClick();
                SalesTaxRateData rate = rateView.SalesTaxRate;
                // The VATRate table and the "VAT Rate" tab hold the sales-tax rate.
                Assert.Equal(5, CWDatabase.GetSingleDouble("SELECT RatePercent FROM VATRate WHERE VATRateID = " + rate.ID));
                SideBar(main, "cwSalesTaxRates", rate, "mnuMarkArchived");
                Assert.Equal("True", Read("VATRate", "Archived", rate.ID));
                SideBar(main, "cwSalesTaxRates", rate, "mnuMarkActive");
                RunningProgram.Answering("Yes", () => SideBar(main, "cwSalesTaxRates", rate, "mnuDeleteDataItem"));
                Assert.Equal("0", Read("VATRate", "COUNT(*)", rate.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void ImageAddedFromAPictureFileIntoTheImagesFolderRenamedAndDeleted()
        {
            // in a folder of its own: the file dialog makes thumbnails of every picture in the folder it shows
            string folder = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "pictures"), picture = Path.Combine(folder, "logo.png");
            Directory.CreateDirectory(folder);
            using (Bitmap bitmap = new Bitmap(8, 6))
                bitmap.Save(picture, ImageFormat.Png);
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuImages");
                EditImagesView view = RunningProgram.Tab<EditImagesView>(main, "Images");
                // The file dialog opened by Add image is answered with ChooseFile.
                RunningProgram.Answering(dialog => ChooseFile(dialog, picture), () => RunningProgram.Find<Button>(view, "btnAddImage").PerformClick());
                // The added image is expected as the last entry in Images.
                ImageData image = MainForm.DataSystem.Images[MainForm.DataSystem.Images.Count - 1];
                Assert.Equal("logo.png", Read("Image", "ImageFileName", image.ID));
                // The picture is copied under the user data folder's Images folder, with the path
                // compared using forward slashes.
                Assert.True(File.Exists(Path.Combine(MainForm.UserDataFilePath.Replace('\\', '/'), "Images", "logo.png")));
                Assert.Equal(8, image.InternalImage.Width);
                RunningProgram.Type(view, "tbName", "Logo");
                Assert.Equal("Logo", Read("Image", "ImageName", image.ID));
                RunningProgram.Find<Button>(view, "btnDelete").PerformClick();
                Assert.Equal("0", Read("Image", "COUNT(*)", image.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void UserCreatedWithRightsThatApplyAtTheNextLogOn()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Menu(main, "mnuNewUser");
                EditUserView view = RunningProgram.Tab<EditUserView>(main, "User");
                RunningProgram.Type(view, "tbUserName", "Clerk");
                RunningProgram.Find<Button>(view, "btnSaveUser").PerformClick();
                UserData user = view.user;
                // Entry 4 of the rights list edits CustomerRights, as the reload below shows.
                RunningProgram.Find<ComboBox>(view, "cbRightsList").SelectedIndex = 4;
                RunningProgram.Find<CheckBox>(view, "cbCanCreate").Checked = true;
                // Reloaded from the database, so the rights checked are the saved ones.
                UserDataCollection users = new UserDataCollection();
                users.LoadAll(null);
                Assert.True(users.Find(user.ID).CustomerRights.CanCreate);
                Assert.False(users.Find(user.ID).CustomerRights.CanDelete);

                SideBar(main, "cwUsers", user, "mnuMarkArchived");
                // Archiving a user sets Disabled, and reactivating clears it.
                Assert.Equal("True", Read("User", "Disabled", user.ID));
                SideBar(main, "cwUsers", user, "mnuMarkActive");
                Assert.Equal("False", Read("User", "Disabled", user.ID));
                // The logged-on administrator cannot be deleted.
                Assert.Equal(new[] { "User Administrator rights" }, RunningProgram.Answering("OK", () => main.ParseCommand("data.user.delete", MainForm.DataSystem.User)));

                // An administrator resets another user's password without giving that user's current one.
                RunningProgram.Answering(dialog =>
                {
                    Assert.False(RunningProgram.Field<TextBox>(dialog, "tbOldPassword").Visible);
                    RunningProgram.Field<TextBox>(dialog, "tbNewPassword").Text = "clerk";
                    RunningProgram.Field<TextBox>(dialog, "tbConfirmPassword").Text = "clerk";
                    RunningProgram.Field<Button>(dialog, "btnOK").PerformClick();
                }, () => RunningProgram.Find<Button>(view, "btnResetPassword").PerformClick());

                // Logging out brings up the log-on form, which is answered as the new user with
                // the password just set.
                RunningProgram.Answering(dialog => LogOn(dialog, "Clerk", "clerk"), () => RunningProgram.Menu(main, "mnuLogOut"));
                Assert.Equal("Clerk", MainForm.DataSystem.User.Name);
                // The new user can create customers but not customer groups, and sees no Users
                // menu.
                Assert.True(RunningProgram.Field<ToolStripMenuItem>(main, "mnuNewCustomer").Available);
                Assert.False(RunningProgram.Field<ToolStripMenuItem>(main, "mnuNewCustomerGroup").Available);
                Assert.False(RunningProgram.Field<ToolStripMenuItem>(main, "mnuUsersHeader").Available);
                // No password is given for Administrator, so no password step is taken.
                RunningProgram.Answering(dialog => LogOn(dialog, "Administrator", null), () => RunningProgram.Menu(main, "mnuLogOut"));
                // Node matches tree tags by reference, so the user is taken from the current Users
                // collection after the log-on.
                RunningProgram.Answering("Yes", () => SideBar(main, "cwUsers", MainForm.DataSystem.Users.Find(user.ID), "mnuDeleteDataItem"));
                Assert.Equal("0", Read("User", "COUNT(*)", user.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        // Reads a column of a kind's row by its ID.
        private static string Read(string table, string column, int id)
        {
            // Builds the key column by adding "ID" to the table name; the table is bracketed for
            // names such as User, and the column may be an expression such as COUNT(*).
            return CWDatabase.GetSingleString("SELECT " + column + " FROM [" + table + "] WHERE " + table + "ID = " + id);
        }

        // A side bar's tree and its view options (a CWTabDropTree or, for closures, a CWTabDropColorTree).
        private static T Part<T>(MainForm main, string bar, string part) where T : Control
        {
            CWTabBase tab = RunningProgram.Field<CWTabBase>(main, bar);
            // Reads the property by name on the tab's runtime type; a wrong name makes GetProperty
            // return null and this line throw.
            return (T)tab.GetType().GetProperty(part).GetValue(tab);
        }

        private static TreeNode Node(MainForm main, string bar, CWTabDropTreeData item)
        {
            return Node(Part<TreeView>(main, bar, "tree").Nodes, item);
        }

        /// <summary>
        /// Depth-first search, a node before its children; the first node whose tag holds this
        /// exact object wins, and null is returned when none does.
        /// </summary>
        private static TreeNode Node(TreeNodeCollection nodes, CWTabDropTreeData item)
        {
            foreach (TreeNode node in nodes)
            {
                CWTabTag tag = node.Tag as CWTabTag;
                if (tag != null && tag.Data == item)
                    return node;
                TreeNode found = Node(node.Nodes, item);
                if (found != null)
                    return found;
            }
            return null;
        }

        // Selects an item in a side bar (in the view of all items when the active ones don't list it), opens
        // the side bar's context menu on it and clicks one of its entries.
        private static void SideBar(MainForm main, string bar, CWTabDropTreeData item, string entry)
        {
            // The side bar's tab is selected first so its tree is the one on show.
            RunningProgram.Field<CWTabSet>(main, "cwTabSet1").SelectedTab = RunningProgram.Field<CWTabBase>(main, bar);
            if (Node(main, bar, item) == null)
                Part<ComboBox>(main, bar, "combo").SelectedIndex = 1;
            // The context menu acts on the selected node.
            Part<TreeView>(main, bar, "tree").SelectedNode = Node(main, bar, item);
            ContextMenuStrip menu = RunningProgram.Field<ContextMenuStrip>(main, "SidebarMenu");
            // The menu is shown so its entries reflect the selected item before Available and
            // Enabled are checked.
            menu.Show(RunningProgram.Field<CWTabBase>(main, bar), Point.Empty);
            ToolStripMenuItem clicked = RunningProgram.Field<ToolStripMenuItem>(main, entry);
            Assert.True(clicked.Available && clicked.Enabled, entry + " is not offered");
            // The menu is closed before the click, so it is not left open under any dialog the
            // entry raises.
            menu.Close();
            clicked.PerformClick();
        }

        // Drags an item of a side bar onto a group of the same side bar.
        private static void Drag(MainForm main, string bar, CWTabDropTreeData item, CWTabDropTreeData group)
        {
            RunningProgram.Field<CWTabSet>(main, "cwTabSet1").SelectedTab = RunningProgram.Field<CWTabBase>(main, bar);
            TreeView tree = Part<TreeView>(main, bar, "tree");
            // A collapsed node's bounds are empty, which is why the tests expand the tree before
            // dragging onto a child.
            Rectangle target = Node(tree.Nodes, group).Bounds;
            // DragEventArgs carries screen coordinates; the point lies 2 pixels inside the target
            // node.
            Point drop = tree.PointToScreen(new Point(target.X + 2, target.Y + 2));
            // The dragged node travels in the Serializable format.
            DataObject dragged = new DataObject(DataFormats.Serializable, Node(tree.Nodes, item));
            // OnDragDrop is protected, so it is invoked by reflection with a Move drop and no keys
            // held.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree,
                new object[] { new DragEventArgs(dragged, 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move) });
        }

        // Types a file's folder into a file dialog and goes there, as a user does (the folder the dialog last
        // showed may be gone), then types the file's path and opens (or saves) it.
        internal static void ChooseFile(Form dialog, string path)
        {
            // The folder is typed first, then the full path.
            foreach (string text in new[] { Path.GetDirectoryName(path), path })
            {
                // Mono's file dialog makes thumbnails of the folder's pictures on a thread that waits for this one:
                // let it finish before the dialog moves on or closes, or the two wait for each other.
                for (int i = 0; i < 25; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                foreach (Control control in dialog.Controls)
                    if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                        control.Text = text;
                foreach (Control control in dialog.Controls)
                    if (control is Button && (control.Text.Contains("Open") || control.Text.Contains("Save")))
                        ((Button)control).PerformClick();
            }
        }

        // Logs on in the log-on form as the named user, giving the password when one is asked.
        internal static void LogOn(Form dialog, string user, string password)
        {
            Button button;
            // Buttons are numbered from 0 until Find returns null; each one's Tag holds its user,
            // and every button whose user has the given name is clicked.
            for (int i = 0; (button = RunningProgram.Find<Button>(dialog, "cwxpLoginButton" + i)) != null; i++)
                if (((UserData)button.Tag).Name == user)
                    button.PerformClick();
            if (password != null)
                EnterPassword(dialog, password);
        }

        // Types a password in the log-on form once it asks for one, and logs on.
        internal static void EnterPassword(Form dialog, string password)
        {
            Panel panel = RunningProgram.Field<Panel>(dialog, "pnlPassword");
            // Waits up to 200 × 20 ms for the password panel; after that the password is typed and
            // Login is clicked even if the panel never showed.
            for (int i = 0; i < 200 && !panel.Visible; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            RunningProgram.Field<TextBox>(dialog, "tbPassword").Text = password;
            RunningProgram.Field<Button>(dialog, "btnLogin").PerformClick();
        }
    }
}
