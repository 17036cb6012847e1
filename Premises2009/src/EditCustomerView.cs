/*
 * Edits one customer record in a tabbed view and shows that customer's bookings and account
 * statement. The constructors bind the customer, build the controls, fill the group and image
 * combo boxes through Initialise, and then copy every field into the controls through Reload. Each
 * edit handler writes one field back to the customer and saves just that field, but only once the
 * customer has a positive ID; a new customer is written in one go by the create button. The shared
 * LoadingData flag is raised while controls are filled from code, so that the handlers ignore the
 * change events this fires. DoPassAction refreshes the view when other views report changes to
 * groups, images, bookings, transactions or customers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;
using CWAccounting.UK;
using CWReport;

namespace Premises2009
{
    public partial class EditCustomerView : TabView
    {
        /// <summary>
        /// The customer being edited. An ID of 0 marks a record that has not been created yet, and
        /// Reload enables the create button rather than delete in that case.
        /// </summary>
        public CustomerData customer;

        /// <summary>
        /// While true, the edit handlers return at once. Initialise, Reload,
        /// cbDates_SelectedIndexChanged and DoPassAction raise it around changes they make from
        /// code.
        /// </summary>
        private bool LoadingData;
        /// <summary>
        /// Unassigned start and end dates mean the statement has no bound on that side. cbDates
        /// sets both, and the date pickers can each set one.
        /// </summary>
        private DateTime StatementStartDate = CWDateTime.UnassignedDate;
        private DateTime StatementEndDate = CWDateTime.UnassignedDate;
        /// <summary>
        /// The ID of the selected booking, or 0 for none. It is kept so that LoadBookings can
        /// select the same booking again after it rebuilds the list.
        /// </summary>
        private int SelBookingID;

        // public methods ///////////////////////////////////////////

        public EditCustomerView()
        {
            // The customer has to exist before Initialise and Reload run, because Reload reads
            // every one of its fields.
            customer = MainForm.DataSystem.CreateCustomerData();
            InitializeComponent();
            // This must follow InitializeComponent, which creates the check box and sets its
            // designer text; this line replaces that text with the configured tax name.
            this.cbNoSalesTax.Text = "No " + MainForm.Globals.SalesTaxName;
            Initialise();
            Reload();
        }

        /// <summary>
        /// Takes an existing customer and subscribes the caller's handler to ActionRequested before
        /// the controls are built. Requests raised while the view loads, such as activating an
        /// archived group, then already reach that handler.
        /// </summary>
        public EditCustomerView(CustomerData customer, CWTabDropTreeDataActionHandler handler)
        {
            this.customer = customer;
            base.ActionRequested += handler;
            InitializeComponent();
            this.cbNoSalesTax.Text = "No " + MainForm.Globals.SalesTaxName;
            Initialise();
            Reload();
        }

        // protected base class methods /////////////////////////////

        protected override void SetDataObject(PremisesData data)
        {
        }

        /// <summary>
        /// Left empty, since Reload fills the controls itself.
        /// </summary>
        protected override void SetControls()
        {
        }

        /// <summary>
        /// Customers that have not been created yet are skipped here; btnCreate_Click and
        /// CreateDataObject write them with the "Create" action.
        /// </summary>
        protected override void SaveDataObject(string ActionData)
        {
            if (customer.ID > 0)
                customer.Save(ActionData);
        }

        protected override void CreateDataObject()
        {
            customer.Save("Create");
        }

        /// <summary>
        /// Disables only the Details tab editors. The create and delete buttons, the bookings list
        /// and the statement keep their state.
        /// </summary>
        protected override void SetControlsToReadOnly()
        {
            tbName.Enabled = false;
            cbClass.Enabled = false;
            btnNewClass.Enabled = false;
            tbContact.Enabled = false;
            tbAddress.Enabled = false;
            tbTownCity.Enabled = false;
            tbPostCode.Enabled = false;
            tbTelephone.Enabled = false;
            tbEmail.Enabled = false;
            cbIcon.Enabled = false;
            btnNewIcon.Enabled = false;
            tbOpeningBalance.Enabled = false;
            cbNoCharge.Enabled = false;
            cbNoDeposit.Enabled = false;
            cbNoRetainer.Enabled = false;
            cbNoSalesTax.Enabled = false;
            cbArchived.Enabled = false;
            this.tbCountry.Enabled = false;
        }

        protected override void SetControlsToReadWrite()
        {
            tbName.Enabled = true;
            cbClass.Enabled = true;
            btnNewClass.Enabled = true;
            tbContact.Enabled = true;
            tbAddress.Enabled = true;
            tbTownCity.Enabled = true;
            tbPostCode.Enabled = true;
            tbTelephone.Enabled = true;
            tbEmail.Enabled = true;
            cbIcon.Enabled = true;
            btnNewIcon.Enabled = true;
            tbOpeningBalance.Enabled = true;
            cbNoCharge.Enabled = true;
            cbNoDeposit.Enabled = true;
            cbNoRetainer.Enabled = true;
            cbNoSalesTax.Enabled = true;
            cbArchived.Enabled = true;
            this.tbCountry.Enabled = true;
        }

        /// <summary>
        /// Loads the two image combo boxes under LoadingData, so filling them does not fire the
        /// selection handlers that assign a group or image to the customer.
        /// </summary>
        public void Initialise()
        {
            LoadingData = true;
            LoadImages();
            LoadClasses();
            LoadingData = false;
        }

        private void LoadImages()
        {
            MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
        }

        private void LoadClasses()
        {
            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbClass, true);
        }

        /// <summary>
        /// Copies the customer into every control under LoadingData. It then picks the statement
        /// period and, if needed, a default group and image once the flag is cleared, so those last
        /// steps do run their handlers.
        /// </summary>
        public void Reload()
        {
            LoadingData = true;
            // Restores the saved statement column widths; lvStatement_ColumnWidthChanged stores
            // them again whenever the user resizes a column.
            CWSystem2.CWListView.LoadColumnWidths(this.lvStatement);
            SetTitle();
            if (customer.ID == 0)
            {
                btnDelete.Enabled = false;
                btnCreate.Enabled = true;
            }
            else
            {
                // If the customer's group is archived and the view is editable, the user is asked
                // what to do. No leaves everything as it is. Cancel shrinks the group list to just
                // the current group and makes the view read-only. Yes asks for the group to be
                // activated and reloads the list. The create and delete buttons are not changed in
                // this branch.
                if (customer.Class.Archived)
                {
                    if (IsReadOnly == false)
                    {
                        EditingChildOfArchivedItemDialog dlg = new EditingChildOfArchivedItemDialog();
                        DialogResult result = dlg.ShowDialog("customer", customer.Name);
                        switch (result)
                        {
                            case DialogResult.No:
                                break;
                            case DialogResult.Cancel:
                                cbClass.Items.Clear();
                                cbClass.Items.Add(new GarleLia.CWImageComboBoxItem(customer.Class.Name, customer.Class.IconImage.InternalImage, customer.Class));
                                SetReadOnly(true);
                                break;
                            case DialogResult.Yes:
                                RequestAction(customer.Class, "data.customerclass.activate");
                                LoadClasses();
                                break;
                        }
                    }
                }
                else
                {
                    SetReadOnly(false);
                    btnDelete.Enabled = true;
                    btnCreate.Enabled = false;
                }
            }
            // Button visibility comes from the current user's rights, separately from the enabled
            // state set above.
            btnCreate.Visible = MainForm.DataSystem.User.CustomerRights.CanCreate;
            btnDelete.Visible = MainForm.DataSystem.User.CustomerRights.CanDelete;
            btnNewClass.Visible = MainForm.DataSystem.User.CustomerClassRights.CanCreate;
            btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;
            tbName.Text = customer.Name;
            cbClass.SelectedIndex = cbClass.FindObject(customer.Class);
            tbContact.Text = customer.Contact;
            // The customer's address is stored with "|" between lines. Each "|" is shown as a line
            // break, so "1 High St|Flat 2" shows as two lines.
            tbAddress.Text = customer.Address.Replace("|", "\r\n");
            tbTownCity.Text = customer.TownCity;
            tbPostCode.Text = customer.PostCode;
            tbTelephone.Text = customer.Telephone;
            tbEmail.Text = customer.Email;
            cbIcon.SelectedIndex = cbIcon.FindObject(customer.IconImage);
            cbArchived.Checked = customer.Archived;
            cbNoCharge.Checked = customer.NoCharge;
            cbNoDeposit.Checked = customer.NoDeposit;
            cbNoRetainer.Checked = customer.NoRetainer;
            cbNoSalesTax.Checked = customer.NoSalesTax;
            tbOpeningBalance.Text = customer.OpeningBalance.ToString("0.00");
            this.tbCountry.Text = customer.Country;
            // The period list is cast straight to BookingDataPeriod in LoadBookings, so index 0,
            // the first entry, must match that enum's first value.
            cbShowBookings.SelectedIndex = 0;
            LoadBookings();
            LoadStatement();
            LoadingData = false;
            // This is set after LoadingData is cleared. If the index changes, it runs
            // cbDates_SelectedIndexChanged, which fixes the current financial year as the
            // statement range and reloads the statement.
            cbDates.SelectedIndex = 1;
            // A group or image that is not in its list leaves the index at -1; choosing the first
            // entry then runs the selection handler, which assigns that entry to the customer and
            // saves it if the customer exists.
            if (cbClass.SelectedIndex == -1 && cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
            if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the bookings list for the period chosen in cbShowBookings, using a shared
        /// template file for the layout. It then selects the booking stored in SelBookingID again.
        /// </summary>
        private void LoadBookings()
        {
            cwBookings.Items.Clear();
            cwBookings.TemplateFile = MainForm.Globals.SharedDataPath + @"Templates\booking_by_customer.txt";
            BookingDataCollection bs = MainForm.DataSystem.GetBookingsByCustomer(customer, (BookingDataPeriod)cbShowBookings.SelectedIndex);
            for (int i = 0; i < bs.Count; i++) cwBookings.AddItem(bs[i]);
            cwBookings.SetSelectedItem(SelBookingID);
        }

        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
        }

        
        private void btnClose_Click(object sender, EventArgs e)
        {
            RequestAction(customer, "window.close");
        }

        private void btnNewClass_Click(object sender, EventArgs e)
        {
            RequestAction(null, "data.customerclass.new");
        }

        private void btnNewIcon_Click(object sender, EventArgs e)
        {
            RequestAction(null, "data.image.new");
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            RequestAction(customer, "data.customer.delete");
        }

        /// <summary>
        /// Leaving the name box with a changed name also sorts the customer collection again and
        /// updates the title. The save runs only for an existing customer.
        /// </summary>
        private void tbName_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbName.Text != customer.Name)
            {
                customer.Name = tbName.Text;
                MainForm.DataSystem.Customers.Sort();
                SetTitle();
                if (customer.ID > 0) customer.Save("Name");
            }
        }

        private void SetTitle()
        {
            lblTitle.Text = "Customer: " + customer.Name;
        }

        /// <summary>
        /// Moves the customer to the selected group through SetParent. It returns early for no
        /// selection, or for an item that is not a CWImageComboBoxItem.
        /// </summary>
        private void cbClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (cbClass.SelectedIndex == -1) return;
            CWImageComboBoxItem item = cbClass.Items[cbClass.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;
            customer.SetParent(item.Tag as CustomerClassData);
            if (customer.ID > 0) customer.Save("Class");
        }

        private void tbContact_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbContact.Text != customer.Contact)
            {
                customer.Contact = tbContact.Text;
                if (customer.ID > 0) customer.Save("Contact");
            }
        }

        private void tbAddress_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbAddress.Text != customer.Address)
            {
                customer.Address = tbAddress.Text;
                if (customer.ID > 0) customer.Save("Address");
            }
        }

        private void tbTownCity_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbTownCity.Text != customer.TownCity)
            {
                customer.TownCity = tbTownCity.Text;
                if (customer.ID > 0) customer.Save("TownCity");
            }
        }

        /// <summary>
        /// When postcode checking is on and the box is not empty, the postcode is checked against a
        /// country. If it fails, the view is brought forward with a warning and focus goes back to
        /// the box; the method returns without changing the customer, so the old postcode stays
        /// stored.
        /// </summary>
        private void tbPostCode_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbPostCode.Text != customer.PostCode)
            {
                if (tbPostCode.Text != "" && MainForm.Globals.CheckPostCodes)
                {
                    string CountryName = this.tbCountry.Text;
                    // With the country box empty, the default check country is used. Its enum name
                    // has underscores turned into spaces, so a member named A_B is passed as "A
                    // B". If the default is None, the country stays empty and no check runs.
                    if (CountryName == "" && MainForm.Globals.DefaultPostCodeCountry != CWPostcodeCheckType.None)
                    {
                        CountryName = MainForm.Globals.DefaultPostCodeCountry.ToString().Replace("_", " ");
                    }
                    if (CountryName != "" && CWPostcodes.CheckPostCode(tbPostCode.Text, CountryName) == false)
                    {
                        // The view is brought forward and pending messages are processed before
                        // the message box appears, so the warning is shown over this view's own
                        // tab.
                        RequestAction(this, "window.show");
                        Application.DoEvents();
                        MessageBox.Show("The postcode is not valid.", "Postcode invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        tbPostCode.Focus();
                        return;
                    }
                }
                customer.PostCode = tbPostCode.Text;
                if (customer.ID > 0) customer.Save("PostCode");
            }
        }

        private void tbTelephone_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbTelephone.Text != customer.Telephone)
            {
                customer.Telephone = tbTelephone.Text;
                if (customer.ID > 0) customer.Save("Telephone");
            }
        }

        private void tbEmail_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbEmail.Text != customer.Email)
            {
                // An empty address is allowed. Any other text must pass IsValidEmail, or the old
                // address is kept and focus returns to the box.
                if (tbEmail.Text != "" && CWInternet2.IsValidEmail(tbEmail.Text) == false)
                {
                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The e-mail address is not valid.", "E-mail address invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbEmail.Focus();
                    return;
                }
                customer.Email = tbEmail.Text;
                if (customer.ID > 0) customer.Save("Email");
            }
        }

        /// <summary>
        /// Works like the group handler, but assigns the selected image through SetImage.
        /// </summary>
        private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (cbIcon.SelectedIndex == -1) return;
            CWImageComboBoxItem item = cbIcon.Items[cbIcon.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;
            customer.SetImage(item.Tag as ImageData);
            if (customer.ID > 0) customer.Save("Image");
        }

        /// <summary>
        /// Asks for the archive or activate action that matches the new check state, and then saves
        /// the Archived field for an existing customer.
        /// </summary>
        private void cbArchived_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (cbArchived.Checked) RequestAction(customer, "data.customer.archive");
            else RequestAction(customer, "data.customer.activate");
            if (customer.ID > 0) customer.Save("Archived");
        }

        /// <summary>
        /// Returns true only when Data is this same customer object, by reference.
        /// </summary>
        public override bool CanKillSpecific(object Data)
        {
            return (Data == customer);
        }

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // When a group changes elsewhere, the group list is reloaded under LoadingData so the
            // saved group stays selected and nothing is saved. If that group has gone, the first
            // group is chosen after the flag is cleared, which reassigns the customer, and the
            // user is warned.
            if (Item is CustomerClassData)
            {
                LoadingData = true;
                MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbClass);
                cbClass.SelectedIndex = cbClass.FindObject(customer.Class);
                LoadingData = false;
                if (cbClass.SelectedIndex == -1)
                {
                    if (cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The customer group assigned to the customer has been deleted. The customer has been re-assigned automatically.", "Customer group deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            if (Item is ImageData)
            {
                LoadingData = true;
                MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
                cbIcon.SelectedIndex = cbIcon.FindObject(customer.IconImage);
                LoadingData = false;
                if (cbIcon.SelectedIndex == -1)
                {
                    if (cbIcon.Items.Count > 0) cbIcon.SelectedIndex = 0;
                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The icon assigned to the customer has been deleted. The customer has been re-assigned automatically.", "Icon deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // A booking change reloads the list if the booking belongs to this customer, or if it
            // is still listed here, for example after it has moved to another customer.
            BookingData b = Item as BookingData;
            if (b != null)
            {
                if (b.Customer == customer) LoadBookings();
                else if (cwBookings.FindLinkedItem(b) != null) LoadBookings();
            }
            TransactionData t = Item as TransactionData;
            if (t != null)
            {
                if (t.Customer == customer) LoadStatement();
            }
            // Reload runs for a change to this customer, or for any customer while it is changing.
            // Only then does the method return true.
            if (Item == customer || (Item is CustomerData && Action == CWTabDropTreeDataActionType.Changing))
            {
                Reload();
                SubTitle = customer.Name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks that a group and an image are selected, then adds the customer to the shared
        /// collection, sorts it, and saves it with "Create". The buttons are switched over so that
        /// delete becomes the available action.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (cbClass.SelectedIndex == -1)
            {
                MessageBox.Show("You must select a valid customer group before saving.", "Invalid customer group", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (cbIcon.SelectedIndex == -1)
            {
                MessageBox.Show("You must select a valid image before saving.", "Invalid image", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            MainForm.DataSystem.Customers.Add(customer);
            MainForm.DataSystem.Customers.Sort();
            customer.Save("Create");
            btnCreate.Enabled = false;
            btnDelete.Enabled = true;
        }

        private void cbNoCharge_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            // The wait cursor, together with Refresh and DoEvents, makes the check box show its
            // new state before the save runs. The same pattern is used for the other flag check
            // boxes.
            this.Cursor = Cursors.WaitCursor;
            cbNoCharge.Refresh();
            Application.DoEvents();
            customer.NoCharge = cbNoCharge.Checked;
            if (customer.ID > 0) customer.Save("NoCharge");
            this.Cursor = Cursors.Default;
        }

        private void cbNoDeposit_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            this.Cursor = Cursors.WaitCursor;
            cbNoDeposit.Refresh();
            Application.DoEvents();
            customer.NoDeposit = cbNoDeposit.Checked;
            if (customer.ID > 0) customer.Save("NoDeposit");
            this.Cursor = Cursors.Default;
        }

        private void cbNoRetainer_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            this.Cursor = Cursors.WaitCursor;
            cbNoRetainer.Refresh();
            Application.DoEvents();
            customer.NoRetainer = cbNoRetainer.Checked;
            if (customer.ID > 0) customer.Save("NoRetainer");
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Parses the text as a currency value and stops if it is unchanged. Otherwise it stores
        /// the new value and calls UpdateBalance(false) before saving the field.
        /// </summary>
        private void tbOpeningBalance_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            double val = CWString.StrToDouble(tbOpeningBalance.Text);
            if (customer.OpeningBalance == val) return;
            customer.OpeningBalance = val;
            customer.UpdateBalance(false);
            if (customer.ID > 0) customer.Save("OpeningBalance");
        }

        private void cbNoSalesTax_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            this.Cursor = Cursors.WaitCursor;
            cbNoSalesTax.Refresh();
            Application.DoEvents();
            customer.NoSalesTax = cbNoSalesTax.Checked;
            // The field key passed to Save is "NoVAT", whatever SalesTaxName is configured for the
            // label.
            if (customer.ID > 0) customer.Save("NoVAT");
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Has no LoadingData guard, so it also reloads bookings when Reload sets the index from
        /// code.
        /// </summary>
        private void cbShowBookings_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadBookings();
        }

        /// <summary>
        /// Builds the statement. It shows an opening balance row, one row per transaction with a
        /// running balance, and a final balance row in bold.
        /// </summary>
        private void LoadStatement()
        {
            lvStatement.Items.Clear();
            if (customer == null) return;

            TransactionDataCollection tcol = new TransactionDataCollection();
            tcol.LoadARCustomer(customer, StatementStartDate, StatementEndDate);
            double balance = 0;
            // With a start date, the opening balance is the account balance at the end of the day
            // before it; with no start date, it is the customer's stored opening balance.
            if (StatementStartDate != CWDateTime.UnassignedDate)
            {
                balance = tcol.GetARCustomerBalance(customer, StatementStartDate.AddDays(-1));
            }
            else balance = customer.OpeningBalance;

            ListViewItem item = new ListViewItem(StatementStartDate.ToString("dd MMM yyyy"));
            item.SubItems.Add("");
            item.SubItems.Add("Opening balance");
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add(balance.ToString("0.00") + " ");
            item.Font = new Font(lvStatement.Font, FontStyle.Bold);
            lvStatement.Items.Add(item);
            for (int i = 0; i < tcol.Count; i++)
            {
                TransactionData t = tcol[i];
                item = new ListViewItem(t.TransDate.ToString("dd MMM yyyy"));
                item.SubItems.Add(t.Reference);
                item.SubItems.Add(t.Name);
                // A positive amount goes in Charges, and any other amount is negated into
                // Payments. For example, an opening balance of 100.00, a charge of 50 and a
                // payment of -30 show running balances of 150.00 and then 120.00, with 30.00 in
                // the Payments column.
                if (t.Amount > 0)
                {
                    item.SubItems.Add(t.Amount.ToString("0.00"));
                    item.SubItems.Add("");
                }
                else
                {
                    double d = -t.Amount;
                    item.SubItems.Add("");
                    item.SubItems.Add(d.ToString("0.00"));
                }
                balance += t.Amount;
                item.SubItems.Add(balance.ToString("0.00") + " ");
                // The tag lets lvStatement_SelectedIndexChanged pass the transaction to its
                // context menu. The two balance rows have no tag.
                item.Tag = t;
                lvStatement.Items.Add(item);
            }
            // With no end date, the last row is labelled "Open balance" and has no date. Otherwise
            // it is labelled "Closing balance" and shows the end date.
            if (StatementEndDate == CWDateTime.UnassignedDate)
            {
                item = new ListViewItem("");
                item.SubItems.Add("");
                item.SubItems.Add("Open balance");
            }
            else
            {
                item = new ListViewItem(StatementEndDate.ToString("dd MMM yyyy"));
                item.SubItems.Add("");
                item.SubItems.Add("Closing balance");
            }
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add(balance.ToString("0.00") + " ");
            item.Font = new Font(lvStatement.Font, FontStyle.Bold);
            lvStatement.Items.Add(item);
        }

        private void cwBookings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the context menu's booking and SelBookingID in step with the selection. Either
            // can be cleared to null or 0.
            CWTemplate t = cwBookings.SelectedTemplate;
            if (t == null)
            {
                bookingContextMenu1.Booking = null;
                SelBookingID = 0;
                return;
            }
            BookingData b = t.LinkedItem as BookingData;
            bookingContextMenu1.Booking = b;
            SelBookingID = b != null ? b.ID : 0;
        }

        private void cbDates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 9 is Custom, which keeps whatever dates the pickers set. The date handlers
            // select it themselves, and this early return stops that from running the code below.
            if (cbDates.SelectedIndex == 9) return;
            LoadingData = true;
            switch (cbDates.SelectedIndex)
            {
                case 0: // ALL
                    StatementStartDate = CWDateTime.UnassignedDate;
                    StatementEndDate = CWDateTime.UnassignedDate;
                    break;
                case 1: // This fy
                    MainForm.Globals.GetFYDates(ref StatementStartDate, ref StatementEndDate, 0);
                    break;
                case 2: // This fq
                    MainForm.Globals.GetFQDates(ref StatementStartDate, ref StatementEndDate, 0);
                    break;
                case 3: // This m
                    StatementStartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // This month runs from day 1 to the day before the first of next month, which
                    // is the month's last day, for example 1 to 30 in a 30-day month.
                    StatementEndDate = StatementStartDate.AddMonths(1).AddDays(-1);
                    break;
                case 4: // This w
                    MainForm.Globals.GetTWDates(ref StatementStartDate, ref StatementEndDate, 0);
                    break;
                case 5: // Last fy
                    MainForm.Globals.GetFYDates(ref StatementStartDate, ref StatementEndDate, -1);
                    break;
                case 6: // Last fq
                    MainForm.Globals.GetFQDates(ref StatementStartDate, ref StatementEndDate, -1);
                    break;
                case 7: // Last m
                    // Last month starts from day 1 of the current month, so the end is the day
                    // before it, the last day of the previous month. The start then moves back one
                    // month to day 1 of that previous month.
                    StatementStartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    StatementEndDate = StatementStartDate.AddDays(-1);
                    StatementStartDate = StatementStartDate.AddMonths(-1);
                    break;
                case 8: // Last w
                    MainForm.Globals.GetTWDates(ref StatementStartDate, ref StatementEndDate, -1);
                    break;
            }
            // The fields are set before the pickers, so the picker ValueChanged handlers find
            // equal values and return without switching to Custom. An unassigned date leaves its
            // picker unchanged.
            if (StatementStartDate != CWDateTime.UnassignedDate) this.dtStartDate.Value = StatementStartDate;
            if (StatementEndDate != CWDateTime.UnassignedDate) this.dtEndDate.Value = StatementEndDate;
            LoadingData = false;
            LoadStatement();
        }

        /// <summary>
        /// A picker change stores the new bound, switches the period list to Custom, and reloads
        /// the statement. These handlers do not check LoadingData.
        /// </summary>
        private void dtStartDate_ValueChanged(object sender, EventArgs e)
        {
            if (dtStartDate.Value == StatementStartDate) return;
            StatementStartDate = dtStartDate.Value;
            cbDates.SelectedIndex = 9;
            LoadStatement();
        }

        private void dtEndDate_ValueChanged(object sender, EventArgs e)
        {
            if (dtEndDate.Value == StatementEndDate) return;
            StatementEndDate = dtEndDate.Value;
            cbDates.SelectedIndex = 9;
            LoadStatement();
        }

        private void lvStatement_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWSystem2.CWListView.SaveColumnWidths(this.lvStatement);
        }

        private void bookingContextMenu1_Action(object sender, CWTabDropTreeDataActionEventArgs e)
        {
            this.RequestAction(e.Item, e.Data);
        }

        private void lvStatement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a row gives its transaction to the context menu. A balance row gives null,
            // and clearing the selection leaves the previous transaction in place.
            if (lvStatement.SelectedIndices.Count == 0) return;
            ListViewItem item = lvStatement.Items[lvStatement.SelectedIndices[0]];
            transactionContextMenu1.Transaction = item.Tag as TransactionData;
        }

        private void transactionContextMenu1_Action(object sender, CWTabDropTreeDataActionEventArgs e)
        {
            this.RequestAction(e.Item, e.Data);
        }

        /// <summary>
        /// Stores the country as typed, with no check. tbPostCode_Leave reads this box to decide
        /// which country's postcode rules to apply.
        /// </summary>
        private void tbCountry_Leave(object sender, EventArgs e)
        {
            if (LoadingData == true) return;
            if (tbCountry.Text != customer.Country)
            {
                customer.Country = tbCountry.Text;
                if (customer.ID > 0) customer.Save("Country");
            }
        }
    }
}
