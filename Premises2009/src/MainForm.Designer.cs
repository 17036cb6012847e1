using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarleLia;
using System.Threading;
using System.Drawing;
using CWSystem2;
using System.IO;
using CWReport;
using Premises2009.Properties;

namespace Premises2009 {
    public partial class MainForm: Form {

    private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFileHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpenDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLogOut = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowDiary = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowToDoList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuListsHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtrasHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewExtra = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewExtraGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtraReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUsersHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewUser = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUsersReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUsagesHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddUsage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUsageReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSalesTaxRatesHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddSalesTaxRate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSalesTaxRateReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGlobalVariables = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImages = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingsHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewBooking = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewPeriodBooking = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookingReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCustomers = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewCustomer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewCustomerGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCreateInvoices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReceivePayment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMakeRefund = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCreateCreditNote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCustomerReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLocationsHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLocationsNewLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLocationsNewLocationGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLocationsClosures = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClosureNewClosure = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClosureNewClosureGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClosureReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLocationsReports = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.locationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miscellaneousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewManual = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPurchase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdateApplication = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlToolPanel = new System.Windows.Forms.Panel();
            this.cwTemplate = new GarleLia.CWTemplateControl();
            this.cwTabSet1 = new GarleLia.CWTabSet();
            this.cwLog = new GarleLia.CWTabTemplateList();
            this.cwLocations = new GarleLia.CWTabDropTree();
            this.SidebarMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddDataItemToView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddTopLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditDataItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddDataItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddDataSubItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMarkArchived = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMarkActive = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReceivePayment2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSideBarSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeleteDataItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cwExtras = new GarleLia.CWTabDropTree();
            this.cwSalesTaxRates = new GarleLia.CWTabDropTree();
            this.cwUsages = new GarleLia.CWTabDropTree();
            this.cwUsers = new GarleLia.CWTabDropTree();
            this.cwBookings = new GarleLia.CWTabTemplateList();
            this.bookingContextMenu1 = new BookingContextMenu();
            this.cwCalendar = new GarleLia.CWTabCalendar();
            this.cwCustomers = new GarleLia.CWTabDropTree();
            this.cwClosures = new GarleLia.CWTabDropColorTree();
            this.userImageList = new System.Windows.Forms.ImageList(this.components);
            this.tickTimer = new System.Windows.Forms.Timer(this.components);
            this.systemImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnMainTools = new System.Windows.Forms.Button();
            this.cwTabPanelControl1 = new GarleLia.CWTabPanelControl();
            this.menuStrip1.SuspendLayout();
            this.pnlToolPanel.SuspendLayout();
            this.cwTabSet1.SuspendLayout();
            this.SidebarMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileHeader,
            this.mnuViewHeader,
            this.mnuListsHeader,
            this.mnuBookingsHeader,
            this.mnuCustomers,
            this.mnuLocationsHeader,
            this.reportsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(941, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuFileHeader
            // 
            this.mnuFileHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileOpenDatabase,
            this.toolStripMenuItem2,
            this.mnuChangePassword,
            this.mnuLogOut,
            this.mnuFileExit});
            this.mnuFileHeader.Name = "mnuFileHeader";
            this.mnuFileHeader.Size = new System.Drawing.Size(35, 20);
            this.mnuFileHeader.Text = "&File";
            // 
            // mnuFileOpenDatabase
            // 
            this.mnuFileOpenDatabase.AutoToolTip = true;
            this.mnuFileOpenDatabase.Image = ((System.Drawing.Image)(resources.GetObject("mnuFileOpenDatabase.Image")));
            this.mnuFileOpenDatabase.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuFileOpenDatabase.Name = "mnuFileOpenDatabase";
            this.mnuFileOpenDatabase.Size = new System.Drawing.Size(183, 22);
            this.mnuFileOpenDatabase.Text = "&Open Database";
            this.mnuFileOpenDatabase.ToolTipText = "Open a booking database";
            this.mnuFileOpenDatabase.Click += new System.EventHandler(this.mnuFileOpenDatabase_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(180, 6);
            // 
            // mnuChangePassword
            // 
            this.mnuChangePassword.Image = global::Premises2009.Properties.Resources.key;
            this.mnuChangePassword.Name = "mnuChangePassword";
            this.mnuChangePassword.Size = new System.Drawing.Size(183, 22);
            this.mnuChangePassword.Text = "Change Password...";
            this.mnuChangePassword.Click += new System.EventHandler(this.mnuChangePassword_Click);
            // 
            // mnuLogOut
            // 
            this.mnuLogOut.Image = global::Premises2009.Properties.Resources.lock1;
            this.mnuLogOut.Name = "mnuLogOut";
            this.mnuLogOut.Size = new System.Drawing.Size(183, 22);
            this.mnuLogOut.Text = "Log Out";
            this.mnuLogOut.Click += new System.EventHandler(this.mnuLogOut_Click);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Image = global::Premises2009.Properties.Resources.cross;
            this.mnuFileExit.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(183, 22);
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.ToolTipText = "Exit Premises 2009";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuViewHeader
            // 
            this.mnuViewHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowDiary,
            this.mnuShowToDoList});
            this.mnuViewHeader.Name = "mnuViewHeader";
            this.mnuViewHeader.Size = new System.Drawing.Size(41, 20);
            this.mnuViewHeader.Text = "&View";
            this.mnuViewHeader.DropDownOpening += new System.EventHandler(this.mnuViewHeader_DropDownOpening);
            // 
            // mnuShowDiary
            // 
            this.mnuShowDiary.Image = global::Premises2009.Properties.Resources.appointment;
            this.mnuShowDiary.Name = "mnuShowDiary";
            this.mnuShowDiary.Size = new System.Drawing.Size(129, 22);
            this.mnuShowDiary.Text = "&Diary";
            this.mnuShowDiary.Click += new System.EventHandler(this.mnuShowDiary_Click);
            // 
            // mnuShowToDoList
            // 
            this.mnuShowToDoList.Image = global::Premises2009.Properties.Resources.ATTACH_2;
            this.mnuShowToDoList.Name = "mnuShowToDoList";
            this.mnuShowToDoList.Size = new System.Drawing.Size(129, 22);
            this.mnuShowToDoList.Text = "&To Do list";
            this.mnuShowToDoList.Click += new System.EventHandler(this.mnuShowToDoList_Click);
            // 
            // mnuListsHeader
            // 
            this.mnuListsHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExtrasHeader,
            this.mnuUsersHeader,
            this.mnuUsagesHeader,
            this.mnuSalesTaxRatesHeader,
            this.mnuGlobalVariables,
            this.mnuImages});
            this.mnuListsHeader.Name = "mnuListsHeader";
            this.mnuListsHeader.Size = new System.Drawing.Size(40, 20);
            this.mnuListsHeader.Text = "L&ists";
            // 
            // mnuExtrasHeader
            // 
            this.mnuExtrasHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewExtra,
            this.mnuNewExtraGroup,
            this.mnuExtraReports});
            this.mnuExtrasHeader.Image = global::Premises2009.Properties.Resources._0261;
            this.mnuExtrasHeader.Name = "mnuExtrasHeader";
            this.mnuExtrasHeader.Size = new System.Drawing.Size(204, 22);
            this.mnuExtrasHeader.Text = "Hireable Items / Services";
            // 
            // mnuNewExtra
            // 
            this.mnuNewExtra.Image = global::Premises2009.Properties.Resources._0261;
            this.mnuNewExtra.Name = "mnuNewExtra";
            this.mnuNewExtra.Size = new System.Drawing.Size(250, 22);
            this.mnuNewExtra.Text = "New Hireable Item / Service";
            this.mnuNewExtra.Click += new System.EventHandler(this.mnuNewExtra_Click);
            // 
            // mnuNewExtraGroup
            // 
            this.mnuNewExtraGroup.Image = global::Premises2009.Properties.Resources._0231;
            this.mnuNewExtraGroup.Name = "mnuNewExtraGroup";
            this.mnuNewExtraGroup.Size = new System.Drawing.Size(250, 22);
            this.mnuNewExtraGroup.Text = "New Hireable Item / Service Group";
            this.mnuNewExtraGroup.Click += new System.EventHandler(this.mnuNewExtraGroup_Click);
            // 
            // mnuExtraReports
            // 
            this.mnuExtraReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem2});
            this.mnuExtraReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuExtraReports.Name = "mnuExtraReports";
            this.mnuExtraReports.Size = new System.Drawing.Size(250, 22);
            this.mnuExtraReports.Text = "Reports";
            this.mnuExtraReports.DropDownOpening += new System.EventHandler(this.mnuExtraReports_DropDownOpening);
            // 
            // xToolStripMenuItem2
            // 
            this.xToolStripMenuItem2.Name = "xToolStripMenuItem2";
            this.xToolStripMenuItem2.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem2.Text = "x";
            // 
            // mnuUsersHeader
            // 
            this.mnuUsersHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewUser,
            this.mnuUsersReports});
            this.mnuUsersHeader.Image = global::Premises2009.Properties.Resources.user;
            this.mnuUsersHeader.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuUsersHeader.Name = "mnuUsersHeader";
            this.mnuUsersHeader.Size = new System.Drawing.Size(204, 22);
            this.mnuUsersHeader.Text = "&Users";
            // 
            // mnuNewUser
            // 
            this.mnuNewUser.Image = global::Premises2009.Properties.Resources.userfirstactive;
            this.mnuNewUser.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuNewUser.Name = "mnuNewUser";
            this.mnuNewUser.Size = new System.Drawing.Size(143, 22);
            this.mnuNewUser.Text = "&New User...";
            this.mnuNewUser.Click += new System.EventHandler(this.mnuNewUser_Click);
            // 
            // mnuUsersReports
            // 
            this.mnuUsersReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem6});
            this.mnuUsersReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuUsersReports.Name = "mnuUsersReports";
            this.mnuUsersReports.Size = new System.Drawing.Size(143, 22);
            this.mnuUsersReports.Text = "&Reports";
            this.mnuUsersReports.DropDownOpening += new System.EventHandler(this.mnuUsersReports_DropDownOpening);
            // 
            // xToolStripMenuItem6
            // 
            this.xToolStripMenuItem6.Name = "xToolStripMenuItem6";
            this.xToolStripMenuItem6.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem6.Text = "x";
            // 
            // mnuUsagesHeader
            // 
            this.mnuUsagesHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddUsage,
            this.mnuUsageReports});
            this.mnuUsagesHeader.Image = global::Premises2009.Properties.Resources.ATTACH_1;
            this.mnuUsagesHeader.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuUsagesHeader.Name = "mnuUsagesHeader";
            this.mnuUsagesHeader.Size = new System.Drawing.Size(204, 22);
            this.mnuUsagesHeader.Text = "&Usages";
            // 
            // mnuAddUsage
            // 
            this.mnuAddUsage.Image = global::Premises2009.Properties.Resources.ATTACH_2;
            this.mnuAddUsage.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAddUsage.Name = "mnuAddUsage";
            this.mnuAddUsage.Size = new System.Drawing.Size(148, 22);
            this.mnuAddUsage.Text = "&Add usage...";
            this.mnuAddUsage.Click += new System.EventHandler(this.mnuAddUsage_Click);
            // 
            // mnuUsageReports
            // 
            this.mnuUsageReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem});
            this.mnuUsageReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuUsageReports.Name = "mnuUsageReports";
            this.mnuUsageReports.Size = new System.Drawing.Size(148, 22);
            this.mnuUsageReports.Text = "&Reports";
            this.mnuUsageReports.DropDownOpening += new System.EventHandler(this.mnuUsageReports_DropDownOpening);
            // 
            // xToolStripMenuItem
            // 
            this.xToolStripMenuItem.Name = "xToolStripMenuItem";
            this.xToolStripMenuItem.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem.Text = "x";
            // 
            // mnuSalesTaxRatesHeader
            // 
            this.mnuSalesTaxRatesHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddSalesTaxRate,
            this.mnuSalesTaxRateReports});
            this.mnuSalesTaxRatesHeader.Image = global::Premises2009.Properties.Resources.vatrate1;
            this.mnuSalesTaxRatesHeader.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuSalesTaxRatesHeader.Name = "mnuSalesTaxRatesHeader";
            this.mnuSalesTaxRatesHeader.Size = new System.Drawing.Size(204, 22);
            this.mnuSalesTaxRatesHeader.Text = "&Sales Tax Rates";
            // 
            // mnuAddSalesTaxRate
            // 
            this.mnuAddSalesTaxRate.Image = global::Premises2009.Properties.Resources.vatrate_new;
            this.mnuAddSalesTaxRate.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAddSalesTaxRate.Name = "mnuAddSalesTaxRate";
            this.mnuAddSalesTaxRate.Size = new System.Drawing.Size(179, 22);
            this.mnuAddSalesTaxRate.Text = "Add Sales Tax Rate";
            this.mnuAddSalesTaxRate.Click += new System.EventHandler(this.mnuAddSalesTaxRate_Click);
            // 
            // mnuSalesTaxRateReports
            // 
            this.mnuSalesTaxRateReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem1});
            this.mnuSalesTaxRateReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuSalesTaxRateReports.Name = "mnuSalesTaxRateReports";
            this.mnuSalesTaxRateReports.Size = new System.Drawing.Size(179, 22);
            this.mnuSalesTaxRateReports.Text = "Reports";
            this.mnuSalesTaxRateReports.DropDownOpening += new System.EventHandler(this.mnuSalesTaxRateReports_DropDownOpening);
            // 
            // xToolStripMenuItem1
            // 
            this.xToolStripMenuItem1.Name = "xToolStripMenuItem1";
            this.xToolStripMenuItem1.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem1.Text = "x";
            // 
            // mnuGlobalVariables
            // 
            this.mnuGlobalVariables.Image = global::Premises2009.Properties.Resources._0298;
            this.mnuGlobalVariables.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuGlobalVariables.Name = "mnuGlobalVariables";
            this.mnuGlobalVariables.Size = new System.Drawing.Size(204, 22);
            this.mnuGlobalVariables.Text = "&Global Variables";
            this.mnuGlobalVariables.Click += new System.EventHandler(this.mnuGlobalVariables_Click);
            // 
            // mnuImages
            // 
            this.mnuImages.Image = global::Premises2009.Properties.Resources.BATCH__1;
            this.mnuImages.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuImages.Name = "mnuImages";
            this.mnuImages.Size = new System.Drawing.Size(204, 22);
            this.mnuImages.Text = "&Images";
            this.mnuImages.Click += new System.EventHandler(this.mnuImages_Click);
            // 
            // mnuBookingsHeader
            // 
            this.mnuBookingsHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewBooking,
            this.mnuNewPeriodBooking,
            this.mnuBookingReports});
            this.mnuBookingsHeader.Name = "mnuBookingsHeader";
            this.mnuBookingsHeader.Size = new System.Drawing.Size(61, 20);
            this.mnuBookingsHeader.Text = "&Bookings";
            // 
            // mnuNewBooking
            // 
            this.mnuNewBooking.Image = global::Premises2009.Properties.Resources.appointment;
            this.mnuNewBooking.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuNewBooking.Name = "mnuNewBooking";
            this.mnuNewBooking.Size = new System.Drawing.Size(186, 22);
            this.mnuNewBooking.Text = "&New Booking...";
            this.mnuNewBooking.Click += new System.EventHandler(this.mnuNewBooking_Click);
            // 
            // mnuNewPeriodBooking
            // 
            this.mnuNewPeriodBooking.Image = global::Premises2009.Properties.Resources.periodbooking_new;
            this.mnuNewPeriodBooking.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuNewPeriodBooking.Name = "mnuNewPeriodBooking";
            this.mnuNewPeriodBooking.Size = new System.Drawing.Size(186, 22);
            this.mnuNewPeriodBooking.Text = "New &Periodic Booking";
            this.mnuNewPeriodBooking.Click += new System.EventHandler(this.mnuNewPeriodBooking_Click);
            // 
            // mnuBookingReports
            // 
            this.mnuBookingReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem3});
            this.mnuBookingReports.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mnuBookingReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuBookingReports.Name = "mnuBookingReports";
            this.mnuBookingReports.Size = new System.Drawing.Size(186, 22);
            this.mnuBookingReports.Text = "Reports";
            this.mnuBookingReports.DropDownOpening += new System.EventHandler(this.mnuBookingReports_DropDownOpening);
            // 
            // xToolStripMenuItem3
            // 
            this.xToolStripMenuItem3.Name = "xToolStripMenuItem3";
            this.xToolStripMenuItem3.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem3.Text = "x";
            // 
            // mnuCustomers
            // 
            this.mnuCustomers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewCustomer,
            this.mnuNewCustomerGroup,
            this.mnuCreateInvoices,
            this.mnuReceivePayment,
            this.mnuMakeRefund,
            this.mnuCreateCreditNote,
            this.toolStripSeparator2,
            this.mnuCustomerReports});
            this.mnuCustomers.Name = "mnuCustomers";
            this.mnuCustomers.Size = new System.Drawing.Size(70, 20);
            this.mnuCustomers.Text = "&Customers";
            // 
            // mnuNewCustomer
            // 
            this.mnuNewCustomer.Image = global::Premises2009.Properties.Resources.Contact;
            this.mnuNewCustomer.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuNewCustomer.Name = "mnuNewCustomer";
            this.mnuNewCustomer.Size = new System.Drawing.Size(187, 22);
            this.mnuNewCustomer.Text = "&New Customer...";
            this.mnuNewCustomer.Click += new System.EventHandler(this.mnuNewCustomer_Click);
            // 
            // mnuNewCustomerGroup
            // 
            this.mnuNewCustomerGroup.Image = global::Premises2009.Properties.Resources.customergroup1bmp;
            this.mnuNewCustomerGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuNewCustomerGroup.Name = "mnuNewCustomerGroup";
            this.mnuNewCustomerGroup.Size = new System.Drawing.Size(187, 22);
            this.mnuNewCustomerGroup.Text = "New Customer Group";
            this.mnuNewCustomerGroup.Click += new System.EventHandler(this.mnuNewCustomerGroup_Click);
            // 
            // mnuCreateInvoices
            // 
            this.mnuCreateInvoices.Image = global::Premises2009.Properties.Resources.include_header;
            this.mnuCreateInvoices.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuCreateInvoices.Name = "mnuCreateInvoices";
            this.mnuCreateInvoices.Size = new System.Drawing.Size(187, 22);
            this.mnuCreateInvoices.Text = "&Create invoices...";
            this.mnuCreateInvoices.Click += new System.EventHandler(this.mnuCreateInvoices_Click);
            // 
            // mnuReceivePayment
            // 
            this.mnuReceivePayment.Image = global::Premises2009.Properties.Resources.money;
            this.mnuReceivePayment.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuReceivePayment.Name = "mnuReceivePayment";
            this.mnuReceivePayment.Size = new System.Drawing.Size(187, 22);
            this.mnuReceivePayment.Text = "&Receive payment...";
            this.mnuReceivePayment.Click += new System.EventHandler(this.mnuReceivePayment_Click);
            // 
            // mnuMakeRefund
            // 
            this.mnuMakeRefund.Image = global::Premises2009.Properties.Resources.money2;
            this.mnuMakeRefund.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuMakeRefund.Name = "mnuMakeRefund";
            this.mnuMakeRefund.Size = new System.Drawing.Size(187, 22);
            this.mnuMakeRefund.Text = "&Make refund...";
            this.mnuMakeRefund.Click += new System.EventHandler(this.mnuMakeRefund_Click);
            // 
            // mnuCreateCreditNote
            // 
            this.mnuCreateCreditNote.Image = global::Premises2009.Properties.Resources.include_header_green;
            this.mnuCreateCreditNote.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuCreateCreditNote.Name = "mnuCreateCreditNote";
            this.mnuCreateCreditNote.Size = new System.Drawing.Size(187, 22);
            this.mnuCreateCreditNote.Text = "Create cre&dit note...";
            this.mnuCreateCreditNote.Click += new System.EventHandler(this.mnuCreateCreditNote_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(184, 6);
            // 
            // mnuCustomerReports
            // 
            this.mnuCustomerReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem4});
            this.mnuCustomerReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuCustomerReports.Name = "mnuCustomerReports";
            this.mnuCustomerReports.Size = new System.Drawing.Size(187, 22);
            this.mnuCustomerReports.Text = "&Reports";
            this.mnuCustomerReports.DropDownOpening += new System.EventHandler(this.mnuCustomerReports_DropDownOpening);
            // 
            // xToolStripMenuItem4
            // 
            this.xToolStripMenuItem4.Name = "xToolStripMenuItem4";
            this.xToolStripMenuItem4.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem4.Text = "x";
            // 
            // mnuLocationsHeader
            // 
            this.mnuLocationsHeader.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLocationsNewLocation,
            this.mnuLocationsNewLocationGroup,
            this.mnuLocationsClosures,
            this.toolStripSeparator3,
            this.mnuLocationsReports});
            this.mnuLocationsHeader.Name = "mnuLocationsHeader";
            this.mnuLocationsHeader.Size = new System.Drawing.Size(64, 20);
            this.mnuLocationsHeader.Text = "&Locations";
            // 
            // mnuLocationsNewLocation
            // 
            this.mnuLocationsNewLocation.Image = global::Premises2009.Properties.Resources._0223;
            this.mnuLocationsNewLocation.Name = "mnuLocationsNewLocation";
            this.mnuLocationsNewLocation.Size = new System.Drawing.Size(193, 22);
            this.mnuLocationsNewLocation.Text = "&New Location...";
            this.mnuLocationsNewLocation.Click += new System.EventHandler(this.mnuLocationsNewLocation_Click);
            // 
            // mnuLocationsNewLocationGroup
            // 
            this.mnuLocationsNewLocationGroup.Image = global::Premises2009.Properties.Resources.locationgroup;
            this.mnuLocationsNewLocationGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuLocationsNewLocationGroup.Name = "mnuLocationsNewLocationGroup";
            this.mnuLocationsNewLocationGroup.Size = new System.Drawing.Size(193, 22);
            this.mnuLocationsNewLocationGroup.Text = "New Location &Group...";
            this.mnuLocationsNewLocationGroup.Click += new System.EventHandler(this.mnuLocationsNewLocationGroup_Click);
            // 
            // mnuLocationsClosures
            // 
            this.mnuLocationsClosures.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClosureNewClosure,
            this.mnuClosureNewClosureGroup,
            this.mnuClosureReports});
            this.mnuLocationsClosures.Image = global::Premises2009.Properties.Resources.closure;
            this.mnuLocationsClosures.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuLocationsClosures.Name = "mnuLocationsClosures";
            this.mnuLocationsClosures.Size = new System.Drawing.Size(193, 22);
            this.mnuLocationsClosures.Text = "&Closures";
            // 
            // mnuClosureNewClosure
            // 
            this.mnuClosureNewClosure.Image = global::Premises2009.Properties.Resources.closure;
            this.mnuClosureNewClosure.Name = "mnuClosureNewClosure";
            this.mnuClosureNewClosure.Size = new System.Drawing.Size(177, 22);
            this.mnuClosureNewClosure.Text = "&New Closure";
            this.mnuClosureNewClosure.Click += new System.EventHandler(this.mnuClosureNewClosure_Click);
            // 
            // mnuClosureNewClosureGroup
            // 
            this.mnuClosureNewClosureGroup.Image = global::Premises2009.Properties.Resources.closuregroup;
            this.mnuClosureNewClosureGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuClosureNewClosureGroup.Name = "mnuClosureNewClosureGroup";
            this.mnuClosureNewClosureGroup.Size = new System.Drawing.Size(177, 22);
            this.mnuClosureNewClosureGroup.Text = "New Closure &Group";
            this.mnuClosureNewClosureGroup.Click += new System.EventHandler(this.mnuClosureNewClosureGroup_Click);
            // 
            // mnuClosureReports
            // 
            this.mnuClosureReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem7});
            this.mnuClosureReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuClosureReports.Name = "mnuClosureReports";
            this.mnuClosureReports.Size = new System.Drawing.Size(177, 22);
            this.mnuClosureReports.Text = "&Reports";
            this.mnuClosureReports.DropDownOpening += new System.EventHandler(this.mnuClosureReports_DropDownOpening);
            // 
            // xToolStripMenuItem7
            // 
            this.xToolStripMenuItem7.Name = "xToolStripMenuItem7";
            this.xToolStripMenuItem7.Size = new System.Drawing.Size(91, 22);
            this.xToolStripMenuItem7.Text = "x";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(190, 6);
            // 
            // mnuLocationsReports
            // 
            this.mnuLocationsReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem5});
            this.mnuLocationsReports.Image = global::Premises2009.Properties.Resources._0259;
            this.mnuLocationsReports.Name = "mnuLocationsReports";
            this.mnuLocationsReports.Size = new System.Drawing.Size(193, 22);
            this.mnuLocationsReports.Text = "&Reports";
            this.mnuLocationsReports.DropDownOpening += new System.EventHandler(this.mnuLocationsReports_DropDownOpening);
            // 
            // xToolStripMenuItem5
            // 
            this.xToolStripMenuItem5.Name = "xToolStripMenuItem5";
            this.xToolStripMenuItem5.Size = new System.Drawing.Size(152, 22);
            this.xToolStripMenuItem5.Text = "x";
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.locationsToolStripMenuItem,
            this.customersToolStripMenuItem,
            this.miscellaneousToolStripMenuItem});
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            this.reportsToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.reportsToolStripMenuItem.Text = "&Reports";
            // 
            // locationsToolStripMenuItem
            // 
            this.locationsToolStripMenuItem.Image = global::Premises2009.Properties.Resources._0223;
            this.locationsToolStripMenuItem.Name = "locationsToolStripMenuItem";
            this.locationsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.locationsToolStripMenuItem.Text = "&Locations";
            this.locationsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.locationsToolStripMenuItem_DropDownOpening);
            // 
            // customersToolStripMenuItem
            // 
            this.customersToolStripMenuItem.Image = global::Premises2009.Properties.Resources.Contact;
            this.customersToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.customersToolStripMenuItem.Name = "customersToolStripMenuItem";
            this.customersToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.customersToolStripMenuItem.Text = "&Customers";
            this.customersToolStripMenuItem.DropDownOpening += new System.EventHandler(this.customersToolStripMenuItem_DropDownOpening);
            // 
            // miscellaneousToolStripMenuItem
            // 
            this.miscellaneousToolStripMenuItem.Image = global::Premises2009.Properties.Resources._0259;
            this.miscellaneousToolStripMenuItem.Name = "miscellaneousToolStripMenuItem";
            this.miscellaneousToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.miscellaneousToolStripMenuItem.Text = "&Miscellaneous";
            this.miscellaneousToolStripMenuItem.DropDownOpening += new System.EventHandler(this.miscellaneousToolStripMenuItem_DropDownOpening);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewManual,
            this.toolStripSeparator1,
            this.mnuPurchase,
            this.mnuRegister,
            this.mnuUpdateApplication,
            this.toolStripSeparator4,
            this.mnuAbout});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.aboutToolStripMenuItem.Text = "&Help";
            // 
            // mnuViewManual
            // 
            this.mnuViewManual.Image = global::Premises2009.Properties.Resources.book;
            this.mnuViewManual.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuViewManual.Name = "mnuViewManual";
            this.mnuViewManual.Size = new System.Drawing.Size(201, 22);
            this.mnuViewManual.Text = "&View manual";
            this.mnuViewManual.Click += new System.EventHandler(this.mnuViewManual_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
            // 
            // mnuPurchase
            // 
            this.mnuPurchase.Image = global::Premises2009.Properties.Resources.money;
            this.mnuPurchase.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuPurchase.Name = "mnuPurchase";
            this.mnuPurchase.Size = new System.Drawing.Size(201, 22);
            this.mnuPurchase.Text = "&Purchase Premises 2009";
            this.mnuPurchase.Click += new System.EventHandler(this.mnuPurchase_Click);
            // 
            // mnuRegister
            // 
            this.mnuRegister.Image = global::Premises2009.Properties.Resources._0252;
            this.mnuRegister.Name = "mnuRegister";
            this.mnuRegister.Size = new System.Drawing.Size(201, 22);
            this.mnuRegister.Text = "&Register Premises 2009";
            this.mnuRegister.Click += new System.EventHandler(this.mnuRegister_Click);
            // 
            // mnuUpdateApplication
            // 
            this.mnuUpdateApplication.Image = global::Premises2009.Properties.Resources._0297;
            this.mnuUpdateApplication.Name = "mnuUpdateApplication";
            this.mnuUpdateApplication.Size = new System.Drawing.Size(201, 22);
            this.mnuUpdateApplication.Text = "Update Premises 2009";
            this.mnuUpdateApplication.Click += new System.EventHandler(this.mnuUpdateApplication_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(198, 6);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Image = global::Premises2009.Properties.Resources._0228;
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(201, 22);
            this.mnuAbout.Text = "&About Premises 2009";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // pnlToolPanel
            // 
            this.pnlToolPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlToolPanel.Controls.Add(this.cwTemplate);
            this.pnlToolPanel.Controls.Add(this.cwTabSet1);
            this.pnlToolPanel.Location = new System.Drawing.Point(0, 27);
            this.pnlToolPanel.Name = "pnlToolPanel";
            this.pnlToolPanel.Size = new System.Drawing.Size(253, 500);
            this.pnlToolPanel.TabIndex = 7;
            this.pnlToolPanel.Visible = false;
            // 
            // cwTemplate
            // 
            this.cwTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cwTemplate.BackColor = System.Drawing.Color.White;
            this.cwTemplate.Location = new System.Drawing.Point(0, 361);
            this.cwTemplate.Name = "cwTemplate";
            this.cwTemplate.Selected = false;
            this.cwTemplate.SelectedColor = System.Drawing.Color.Yellow;
            this.cwTemplate.Size = new System.Drawing.Size(253, 136);
            this.cwTemplate.TabIndex = 1;
            // 
            // cwTabSet1
            // 
            this.cwTabSet1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.cwTabSet1.BarColorBottom = System.Drawing.Color.Blue;
            this.cwTabSet1.BarColorTop = System.Drawing.Color.DarkBlue;
            this.cwTabSet1.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwTabSet1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cwTabSet1.Controls.Add(this.cwLog);
            this.cwTabSet1.Controls.Add(this.cwLocations);
            this.cwTabSet1.Controls.Add(this.cwExtras);
            this.cwTabSet1.Controls.Add(this.cwSalesTaxRates);
            this.cwTabSet1.Controls.Add(this.cwUsages);
            this.cwTabSet1.Controls.Add(this.cwUsers);
            this.cwTabSet1.Controls.Add(this.cwBookings);
            this.cwTabSet1.Controls.Add(this.cwCalendar);
            this.cwTabSet1.Controls.Add(this.cwCustomers);
            this.cwTabSet1.Controls.Add(this.cwClosures);
            this.cwTabSet1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwTabSet1.ForeColor = System.Drawing.Color.White;
            this.cwTabSet1.ImageIndexOffset = 0;
            this.cwTabSet1.ImageList = this.userImageList;
            this.cwTabSet1.Location = new System.Drawing.Point(0, 0);
            this.cwTabSet1.Name = "cwTabSet1";
            this.cwTabSet1.SelectedTab = null;
            this.cwTabSet1.Size = new System.Drawing.Size(253, 361);
            this.cwTabSet1.TabIndex = 0;
            this.cwTabSet1.Reload += new GarleLia.CWTabSetReloadEventHandler(this.cwTabSet1_Reload);
            // 
            // cwLog
            // 
            this.cwLog.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwLog.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwLog.BarColorTop = System.Drawing.Color.Transparent;
            this.cwLog.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwLog.BarText = "Recent actions";
            this.cwLog.DBConnection = null;
            this.cwLog.Indent = 8;
            this.cwLog.Index = 9;
            this.cwLog.ItemHeight = 36;
            this.cwLog.Location = new System.Drawing.Point(0, 180);
            this.cwLog.MaxTabHeight = 1000;
            this.cwLog.MinTabHeight = 100;
            this.cwLog.Name = "cwLog";
            this.cwLog.SelectedColor = System.Drawing.Color.LawnGreen;
            this.cwLog.SelectedControl = null;
            this.cwLog.Size = new System.Drawing.Size(249, 20);
            this.cwLog.TabIndex = 15;
            this.cwLog.OptionChanged += new System.EventHandler(this.cwLog_OptionChanged);
            // 
            // cwLocations
            // 
            this.cwLocations.AddRootNode = true;
            this.cwLocations.AllowDrop = true;
            this.cwLocations.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.Items;
            this.cwLocations.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwLocations.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwLocations.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwLocations.BarColorTop = System.Drawing.Color.Transparent;
            this.cwLocations.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwLocations.BarText = "Locations";
            this.cwLocations.ClassForeColor = System.Drawing.Color.Black;
            this.cwLocations.ContextMenuStrip = this.SidebarMenu;
            this.cwLocations.DBConnection = null;
            this.cwLocations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwLocations.Indent = 8;
            this.cwLocations.Index = 1;
            this.cwLocations.ItemForeColor = System.Drawing.Color.Blue;
            this.cwLocations.Location = new System.Drawing.Point(0, 20);
            this.cwLocations.MaxTabHeight = 1000;
            this.cwLocations.MinTabHeight = 100;
            this.cwLocations.Name = "cwLocations";
            this.cwLocations.OnlyShowUsedNodes = false;
            this.cwLocations.RootNodeImageIndex = -9;
            this.cwLocations.RootNodeText = "ALL LOCATIONS";
            this.cwLocations.Size = new System.Drawing.Size(249, 20);
            this.cwLocations.SortNodes = true;
            this.cwLocations.TabIndex = 0;
            this.cwLocations.UpdateCollections = true;
            this.cwLocations.UpdateDatabase = false;
            this.cwLocations.ItemAdded += new GarleLia.CWTabItemAddedEventHandler(this.cwLocations_ItemAdded);
            this.cwLocations.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwLocations_AfterSelect);
            this.cwLocations.AfterItemMove += new GarleLia.CWTabDropTreeMovedEventHandler(this.cwLocations_AfterItemMove);
            // 
            // SidebarMenu
            // 
            this.SidebarMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddDataItemToView,
            this.mnuAddTopLevel,
            this.mnuEditDataItem,
            this.mnuAddDataItem,
            this.mnuAddDataSubItem,
            this.mnuMarkArchived,
            this.mnuMarkActive,
            this.mnuReceivePayment2,
            this.mnuSideBarSeparator,
            this.mnuDeleteDataItem});
            this.SidebarMenu.Name = "mnuLocationContextMenu";
            this.SidebarMenu.Size = new System.Drawing.Size(169, 208);
            this.SidebarMenu.Opening += new System.ComponentModel.CancelEventHandler(this.SidebarMenu_Opening);
            // 
            // mnuAddDataItemToView
            // 
            this.mnuAddDataItemToView.Enabled = false;
            this.mnuAddDataItemToView.Name = "mnuAddDataItemToView";
            this.mnuAddDataItemToView.Size = new System.Drawing.Size(168, 22);
            this.mnuAddDataItemToView.Text = "&Add to view";
            // 
            // mnuAddTopLevel
            // 
            this.mnuAddTopLevel.Image = global::Premises2009.Properties.Resources.cwbu_folder_some;
            this.mnuAddTopLevel.Name = "mnuAddTopLevel";
            this.mnuAddTopLevel.Size = new System.Drawing.Size(168, 22);
            this.mnuAddTopLevel.Text = "Add &top-level";
            this.mnuAddTopLevel.Click += new System.EventHandler(this.mnuAddTopLevel_Click);
            // 
            // mnuEditDataItem
            // 
            this.mnuEditDataItem.Image = ((System.Drawing.Image)(resources.GetObject("mnuEditDataItem.Image")));
            this.mnuEditDataItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuEditDataItem.Name = "mnuEditDataItem";
            this.mnuEditDataItem.Size = new System.Drawing.Size(168, 22);
            this.mnuEditDataItem.Text = "&Edit";
            this.mnuEditDataItem.Click += new System.EventHandler(this.mnuEditItem_Click);
            // 
            // mnuAddDataItem
            // 
            this.mnuAddDataItem.Image = ((System.Drawing.Image)(resources.GetObject("mnuAddDataItem.Image")));
            this.mnuAddDataItem.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAddDataItem.Name = "mnuAddDataItem";
            this.mnuAddDataItem.Size = new System.Drawing.Size(168, 22);
            this.mnuAddDataItem.Text = "&Add location";
            this.mnuAddDataItem.Click += new System.EventHandler(this.mnuAddItem_Click);
            // 
            // mnuAddDataSubItem
            // 
            this.mnuAddDataSubItem.Image = ((System.Drawing.Image)(resources.GetObject("mnuAddDataSubItem.Image")));
            this.mnuAddDataSubItem.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuAddDataSubItem.Name = "mnuAddDataSubItem";
            this.mnuAddDataSubItem.Size = new System.Drawing.Size(168, 22);
            this.mnuAddDataSubItem.Text = "Add &sub-group";
            this.mnuAddDataSubItem.Click += new System.EventHandler(this.mnuAddSubGroup_Click);
            // 
            // mnuMarkArchived
            // 
            this.mnuMarkArchived.Image = ((System.Drawing.Image)(resources.GetObject("mnuMarkArchived.Image")));
            this.mnuMarkArchived.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuMarkArchived.Name = "mnuMarkArchived";
            this.mnuMarkArchived.Size = new System.Drawing.Size(168, 22);
            this.mnuMarkArchived.Text = "&Mark as archived";
            this.mnuMarkArchived.Click += new System.EventHandler(this.mnuMarkArchived_Click);
            // 
            // mnuMarkActive
            // 
            this.mnuMarkActive.Image = ((System.Drawing.Image)(resources.GetObject("mnuMarkActive.Image")));
            this.mnuMarkActive.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuMarkActive.Name = "mnuMarkActive";
            this.mnuMarkActive.Size = new System.Drawing.Size(168, 22);
            this.mnuMarkActive.Text = "&Mark as active";
            this.mnuMarkActive.Click += new System.EventHandler(this.mnuMarkActive_Click);
            // 
            // mnuReceivePayment2
            // 
            this.mnuReceivePayment2.Image = global::Premises2009.Properties.Resources.money;
            this.mnuReceivePayment2.ImageTransparentColor = System.Drawing.Color.White;
            this.mnuReceivePayment2.Name = "mnuReceivePayment2";
            this.mnuReceivePayment2.Size = new System.Drawing.Size(168, 22);
            this.mnuReceivePayment2.Text = "&Receive Payment";
            this.mnuReceivePayment2.Click += new System.EventHandler(this.mnuReceivePayment2_Click);
            // 
            // mnuSideBarSeparator
            // 
            this.mnuSideBarSeparator.Name = "mnuSideBarSeparator";
            this.mnuSideBarSeparator.Size = new System.Drawing.Size(165, 6);
            // 
            // mnuDeleteDataItem
            // 
            this.mnuDeleteDataItem.Image = ((System.Drawing.Image)(resources.GetObject("mnuDeleteDataItem.Image")));
            this.mnuDeleteDataItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.mnuDeleteDataItem.Name = "mnuDeleteDataItem";
            this.mnuDeleteDataItem.Size = new System.Drawing.Size(168, 22);
            this.mnuDeleteDataItem.Text = "&Delete location";
            this.mnuDeleteDataItem.Click += new System.EventHandler(this.mnuDeleteDataItem_Click);
            // 
            // cwExtras
            // 
            this.cwExtras.AddRootNode = true;
            this.cwExtras.AllowDrop = true;
            this.cwExtras.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.Items;
            this.cwExtras.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwExtras.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwExtras.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwExtras.BarColorTop = System.Drawing.Color.Transparent;
            this.cwExtras.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cwExtras.BarText = "Hireable Items / Services";
            this.cwExtras.ClassForeColor = System.Drawing.Color.Black;
            this.cwExtras.ContextMenuStrip = this.SidebarMenu;
            this.cwExtras.DBConnection = null;
            this.cwExtras.Indent = 8;
            this.cwExtras.Index = 8;
            this.cwExtras.ItemForeColor = System.Drawing.Color.Blue;
            this.cwExtras.Location = new System.Drawing.Point(0, 160);
            this.cwExtras.MaxTabHeight = 1000;
            this.cwExtras.MinTabHeight = 100;
            this.cwExtras.Name = "cwExtras";
            this.cwExtras.OnlyShowUsedNodes = false;
            this.cwExtras.RootNodeImageIndex = -9;
            this.cwExtras.RootNodeText = "ALL ITEMS / SERVICES";
            this.cwExtras.Size = new System.Drawing.Size(249, 20);
            this.cwExtras.SortNodes = false;
            this.cwExtras.TabIndex = 14;
            this.cwExtras.UpdateCollections = true;
            this.cwExtras.UpdateDatabase = false;
            this.cwExtras.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwExtras_AfterSelect);
            this.cwExtras.AfterItemMove += new GarleLia.CWTabDropTreeMovedEventHandler(this.cwExtras_AfterItemMove);
            // 
            // cwSalesTaxRates
            // 
            this.cwSalesTaxRates.AddRootNode = false;
            this.cwSalesTaxRates.AllowDrop = true;
            this.cwSalesTaxRates.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.None;
            this.cwSalesTaxRates.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwSalesTaxRates.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwSalesTaxRates.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwSalesTaxRates.BarColorTop = System.Drawing.Color.Transparent;
            this.cwSalesTaxRates.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cwSalesTaxRates.BarText = "Sales Tax Rates";
            this.cwSalesTaxRates.ClassForeColor = System.Drawing.Color.Black;
            this.cwSalesTaxRates.ContextMenuStrip = this.SidebarMenu;
            this.cwSalesTaxRates.DBConnection = null;
            this.cwSalesTaxRates.Indent = 8;
            this.cwSalesTaxRates.Index = 7;
            this.cwSalesTaxRates.ItemForeColor = System.Drawing.Color.Blue;
            this.cwSalesTaxRates.Location = new System.Drawing.Point(0, 140);
            this.cwSalesTaxRates.MaxTabHeight = 1000;
            this.cwSalesTaxRates.MinTabHeight = 100;
            this.cwSalesTaxRates.Name = "cwSalesTaxRates";
            this.cwSalesTaxRates.OnlyShowUsedNodes = false;
            this.cwSalesTaxRates.RootNodeImageIndex = 0;
            this.cwSalesTaxRates.RootNodeText = "(ROOT)";
            this.cwSalesTaxRates.Size = new System.Drawing.Size(249, 20);
            this.cwSalesTaxRates.SortNodes = false;
            this.cwSalesTaxRates.TabIndex = 13;
            this.cwSalesTaxRates.UpdateCollections = true;
            this.cwSalesTaxRates.UpdateDatabase = false;
            this.cwSalesTaxRates.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwSalesTaxRates_AfterSelect);
            // 
            // cwUsages
            // 
            this.cwUsages.AddRootNode = false;
            this.cwUsages.AllowDrop = true;
            this.cwUsages.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.None;
            this.cwUsages.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwUsages.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwUsages.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwUsages.BarColorTop = System.Drawing.Color.Transparent;
            this.cwUsages.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cwUsages.BarText = "Usages";
            this.cwUsages.ClassForeColor = System.Drawing.Color.Black;
            this.cwUsages.ContextMenuStrip = this.SidebarMenu;
            this.cwUsages.DBConnection = null;
            this.cwUsages.Indent = 8;
            this.cwUsages.Index = 6;
            this.cwUsages.ItemForeColor = System.Drawing.Color.Blue;
            this.cwUsages.Location = new System.Drawing.Point(0, 120);
            this.cwUsages.MaxTabHeight = 1000;
            this.cwUsages.MinTabHeight = 100;
            this.cwUsages.Name = "cwUsages";
            this.cwUsages.OnlyShowUsedNodes = false;
            this.cwUsages.RootNodeImageIndex = 0;
            this.cwUsages.RootNodeText = "(ROOT)";
            this.cwUsages.Size = new System.Drawing.Size(249, 20);
            this.cwUsages.SortNodes = false;
            this.cwUsages.TabIndex = 12;
            this.cwUsages.UpdateCollections = true;
            this.cwUsages.UpdateDatabase = false;
            this.cwUsages.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwUsages_AfterSelect);
            // 
            // cwUsers
            // 
            this.cwUsers.AddRootNode = false;
            this.cwUsers.AllowDrop = true;
            this.cwUsers.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.None;
            this.cwUsers.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwUsers.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwUsers.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwUsers.BarColorTop = System.Drawing.Color.Transparent;
            this.cwUsers.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwUsers.BarText = "Users";
            this.cwUsers.ClassForeColor = System.Drawing.Color.Black;
            this.cwUsers.ContextMenuStrip = this.SidebarMenu;
            this.cwUsers.DBConnection = null;
            this.cwUsers.Indent = 8;
            this.cwUsers.Index = 4;
            this.cwUsers.ItemForeColor = System.Drawing.Color.Blue;
            this.cwUsers.Location = new System.Drawing.Point(0, 80);
            this.cwUsers.MaxTabHeight = 1000;
            this.cwUsers.MinTabHeight = 100;
            this.cwUsers.Name = "cwUsers";
            this.cwUsers.OnlyShowUsedNodes = false;
            this.cwUsers.RootNodeImageIndex = 0;
            this.cwUsers.RootNodeText = "(ROOT)";
            this.cwUsers.Size = new System.Drawing.Size(249, 20);
            this.cwUsers.SortNodes = true;
            this.cwUsers.TabIndex = 11;
            this.cwUsers.UpdateCollections = true;
            this.cwUsers.UpdateDatabase = false;
            this.cwUsers.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwUsers_AfterSelect);
            // 
            // cwBookings
            // 
            this.cwBookings.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwBookings.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwBookings.BarColorTop = System.Drawing.Color.Transparent;
            this.cwBookings.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwBookings.BarText = "Forthcoming Bookings";
            this.cwBookings.ContextMenuStrip = this.bookingContextMenu1;
            this.cwBookings.DBConnection = null;
            this.cwBookings.Indent = 8;
            this.cwBookings.Index = 5;
            this.cwBookings.ItemHeight = 36;
            this.cwBookings.Location = new System.Drawing.Point(0, 100);
            this.cwBookings.MaxTabHeight = 1000;
            this.cwBookings.MinTabHeight = 100;
            this.cwBookings.Name = "cwBookings";
            this.cwBookings.SelectedColor = System.Drawing.Color.LawnGreen;
            this.cwBookings.SelectedControl = null;
            this.cwBookings.Size = new System.Drawing.Size(249, 20);
            this.cwBookings.TabIndex = 10;
            this.cwBookings.OptionChanged += new System.EventHandler(this.cwBookings_OptionChanged);
            this.cwBookings.SelectedItemChanged += new System.EventHandler(this.cwBookings_SelectedItemChanged);
            // 
            // bookingContextMenu1
            // 
            this.bookingContextMenu1.Name = "contextMenuStrip1";
            this.bookingContextMenu1.Size = new System.Drawing.Size(183, 302);
            this.bookingContextMenu1.Action += new GarleLia.CWTabDropTreeDataActionHandler(this.bookingContextMenu1_Action);
            // 
            // cwCalendar
            // 
            this.cwCalendar.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwCalendar.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwCalendar.BarColorTop = System.Drawing.Color.Transparent;
            this.cwCalendar.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwCalendar.BarText = "Calendar";
            this.cwCalendar.DBConnection = null;
            this.cwCalendar.ForeColor = System.Drawing.Color.White;
            this.cwCalendar.Indent = 8;
            this.cwCalendar.Index = 0;
            this.cwCalendar.Location = new System.Drawing.Point(0, 0);
            this.cwCalendar.MaxTabHeight = 177;
            this.cwCalendar.MinTabHeight = 177;
            this.cwCalendar.Name = "cwCalendar";
            this.cwCalendar.Size = new System.Drawing.Size(249, 20);
            this.cwCalendar.TabIndex = 9;
            this.cwCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.cwCalendar_DateSelected);
            // 
            // cwCustomers
            // 
            this.cwCustomers.AddRootNode = true;
            this.cwCustomers.AllowDrop = true;
            this.cwCustomers.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.Items;
            this.cwCustomers.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwCustomers.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwCustomers.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwCustomers.BarColorTop = System.Drawing.Color.Transparent;
            this.cwCustomers.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwCustomers.BarText = "Customers";
            this.cwCustomers.ClassForeColor = System.Drawing.Color.Black;
            this.cwCustomers.ContextMenuStrip = this.SidebarMenu;
            this.cwCustomers.DBConnection = null;
            this.cwCustomers.Indent = 8;
            this.cwCustomers.Index = 3;
            this.cwCustomers.ItemForeColor = System.Drawing.Color.Blue;
            this.cwCustomers.Location = new System.Drawing.Point(0, 60);
            this.cwCustomers.MaxTabHeight = 1000;
            this.cwCustomers.MinTabHeight = 100;
            this.cwCustomers.Name = "cwCustomers";
            this.cwCustomers.OnlyShowUsedNodes = false;
            this.cwCustomers.RootNodeImageIndex = -9;
            this.cwCustomers.RootNodeText = "ALL CUSTOMERS";
            this.cwCustomers.Size = new System.Drawing.Size(249, 20);
            this.cwCustomers.SortNodes = false;
            this.cwCustomers.TabIndex = 8;
            this.cwCustomers.UpdateCollections = true;
            this.cwCustomers.UpdateDatabase = false;
            this.cwCustomers.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwCustomers_AfterSelect);
            this.cwCustomers.AfterItemMove += new GarleLia.CWTabDropTreeMovedEventHandler(this.cwCustomers_AfterItemMove);
            // 
            // cwClosures
            // 
            this.cwClosures.AddRootNode = true;
            this.cwClosures.AllowDrop = true;
            this.cwClosures.AllowDropType = GarleLia.CWTabDropTreeAllowDropType.Items;
            this.cwClosures.ArchivedItemForeColor = System.Drawing.Color.Gray;
            this.cwClosures.BarColorBDisabled = System.Drawing.Color.Gray;
            this.cwClosures.BarColorBottom = System.Drawing.Color.Transparent;
            this.cwClosures.BarColorTop = System.Drawing.Color.Transparent;
            this.cwClosures.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwClosures.BarText = "Closures";
            this.cwClosures.ClassForeColor = System.Drawing.Color.Black;
            this.cwClosures.ContextMenuStrip = this.SidebarMenu;
            this.cwClosures.DBConnection = null;
            this.cwClosures.Indent = 8;
            this.cwClosures.Index = 2;
            this.cwClosures.ItemForeColor = System.Drawing.Color.Blue;
            this.cwClosures.Location = new System.Drawing.Point(0, 40);
            this.cwClosures.MaxTabHeight = 1000;
            this.cwClosures.MinTabHeight = 100;
            this.cwClosures.Name = "cwClosures";
            this.cwClosures.OnlyShowUsedNodes = false;
            this.cwClosures.RootNodeImageIndex = 0;
            this.cwClosures.RootNodeText = "ALL CLOSURES";
            this.cwClosures.SecondaryColor = System.Drawing.Color.LightSeaGreen;
            this.cwClosures.SecondaryFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cwClosures.Size = new System.Drawing.Size(249, 20);
            this.cwClosures.SortNodes = true;
            this.cwClosures.SplitChars = " -- ";
            this.cwClosures.SplitLines = true;
            this.cwClosures.TabIndex = 4;
            this.cwClosures.UpdateCollections = true;
            this.cwClosures.UpdateDatabase = false;
            this.cwClosures.AfterSelect += new GarleLia.CWTabDropTreeEventHandler(this.cwClosures_AfterSelect);
            this.cwClosures.AfterItemMove += new GarleLia.CWTabDropTreeMovedEventHandler(this.cwClosures_AfterItemMove);
            // 
            // userImageList
            // 
            this.userImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.userImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.userImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tickTimer
            // 
            this.tickTimer.Interval = 500;
            this.tickTimer.Tick += new System.EventHandler(this.tickTimer_Tick);
            // 
            // systemImageList
            // 
            this.systemImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("systemImageList.ImageStream")));
            this.systemImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.systemImageList.Images.SetKeyName(0, "0733.ico");
            this.systemImageList.Images.SetKeyName(1, "Contact.ico");
            this.systemImageList.Images.SetKeyName(2, "appointment.ico");
            this.systemImageList.Images.SetKeyName(3, "finances.ico");
            this.systemImageList.Images.SetKeyName(4, "appointmentDisabled.ico");
            this.systemImageList.Images.SetKeyName(5, "appointmentfrozen.ico");
            this.systemImageList.Images.SetKeyName(6, "CLOCK02.ICO");
            this.systemImageList.Images.SetKeyName(7, "CLOCK04.ICO");
            this.systemImageList.Images.SetKeyName(8, "MISC18.ICO");
            this.systemImageList.Images.SetKeyName(9, "CIRC1.ICO");
            this.systemImageList.Images.SetKeyName(10, "CIRC3.ICO");
            this.systemImageList.Images.SetKeyName(11, "RAIN.ICO");
            this.systemImageList.Images.SetKeyName(12, "SNOW.ICO");
            this.systemImageList.Images.SetKeyName(13, "SUN.ICO");
            this.systemImageList.Images.SetKeyName(14, "FOLDNONE.ICO");
            this.systemImageList.Images.SetKeyName(15, "cheque.gif");
            this.systemImageList.Images.SetKeyName(16, "CW6176~1.gif");
            this.systemImageList.Images.SetKeyName(17, "TIMELINE.bmp");
            this.systemImageList.Images.SetKeyName(18, "tick_flash.gif");
            this.systemImageList.Images.SetKeyName(19, "tick_notdone.BMP");
            this.systemImageList.Images.SetKeyName(20, "tick.gif");
            this.systemImageList.Images.SetKeyName(21, "invoice_flash.gif");
            this.systemImageList.Images.SetKeyName(22, "invoice_notdone.gif");
            this.systemImageList.Images.SetKeyName(23, "invoice.gif");
            this.systemImageList.Images.SetKeyName(24, "EXCLAM~1.gif");
            this.systemImageList.Images.SetKeyName(25, "graph2.bmp");
            this.systemImageList.Images.SetKeyName(26, "ME9A23~1.gif");
            this.systemImageList.Images.SetKeyName(27, "MEAA2B~1.gif");
            this.systemImageList.Images.SetKeyName(28, "MEAA27~1.gif");
            this.systemImageList.Images.SetKeyName(29, "MEETIN~1.gif");
            this.systemImageList.Images.SetKeyName(30, "MEETIN~2.gif");
            this.systemImageList.Images.SetKeyName(31, "MEETIN~3.gif");
            this.systemImageList.Images.SetKeyName(32, "MEETIN~4.gif");
            this.systemImageList.Images.SetKeyName(33, "0850.bmp");
            this.systemImageList.Images.SetKeyName(34, "ATTACH~1.gif");
            this.systemImageList.Images.SetKeyName(35, "AUDIO.BMP");
            this.systemImageList.Images.SetKeyName(36, "CDROM02.gif");
            this.systemImageList.Images.SetKeyName(37, "client_base.BMP");
            this.systemImageList.Images.SetKeyName(38, "computer.gif");
            this.systemImageList.Images.SetKeyName(39, "cwme.gif");
            this.systemImageList.Images.SetKeyName(40, "ENTIRNET.BMP");
            // 
            // btnMainTools
            // 
            this.btnMainTools.Image = ((System.Drawing.Image)(resources.GetObject("btnMainTools.Image")));
            this.btnMainTools.Location = new System.Drawing.Point(0, 52);
            this.btnMainTools.Name = "btnMainTools";
            this.btnMainTools.Size = new System.Drawing.Size(23, 72);
            this.btnMainTools.TabIndex = 5;
            this.btnMainTools.UseVisualStyleBackColor = true;
            this.btnMainTools.Click += new System.EventHandler(this.btnMainTools_Click);
            // 
            // cwTabPanelControl1
            // 
            this.cwTabPanelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cwTabPanelControl1.BackImage0 = ((System.Drawing.Image)(resources.GetObject("cwTabPanelControl1.BackImage0")));
            this.cwTabPanelControl1.BackImage1 = ((System.Drawing.Image)(resources.GetObject("cwTabPanelControl1.BackImage1")));
            this.cwTabPanelControl1.BackImageSel0 = ((System.Drawing.Image)(resources.GetObject("cwTabPanelControl1.BackImageSel0")));
            this.cwTabPanelControl1.BackImageSel1 = ((System.Drawing.Image)(resources.GetObject("cwTabPanelControl1.BackImageSel1")));
            this.cwTabPanelControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cwTabPanelControl1.Location = new System.Drawing.Point(23, 27);
            this.cwTabPanelControl1.Name = "cwTabPanelControl1";
            this.cwTabPanelControl1.Size = new System.Drawing.Size(917, 499);
            this.cwTabPanelControl1.TabIndex = 8;
            this.cwTabPanelControl1.TextColor0 = System.Drawing.Color.White;
            this.cwTabPanelControl1.TextColor1 = System.Drawing.Color.Gold;
            this.cwTabPanelControl1.TextFont0 = new System.Drawing.Font("Arial", 10F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)))));
            this.cwTabPanelControl1.TextFont1 = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(941, 527);
            this.Controls.Add(this.cwTabPanelControl1);
            this.Controls.Add(this.pnlToolPanel);
            this.Controls.Add(this.btnMainTools);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Premises 2009 - [untitled]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnlToolPanel.ResumeLayout(false);
            this.cwTabSet1.ResumeLayout(false);
            this.SidebarMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
