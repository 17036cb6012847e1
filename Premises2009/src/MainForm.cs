/*
 * Routes dotted text commands such as "data.closure.edit" or "window.open.diary" to handlers on
 * the main form, and carries out the closure and closure-group commands itself. ParseCommand takes
 * the first dot-separated word off with GetFirstWord and passes the rest to a second-level parser,
 * which picks a handler from the next word and casts the data argument to the record type that
 * handler takes. Handlers check the current user's rights on DataSystem.User before acting; a
 * refusal is shown in a message box and the handler returns. Edit handlers keep one tab per kind,
 * found by its main title in cwTabPanelControl1, so opening another record of that kind points the
 * same tab at it. New handlers build a record and pass it to the matching Edit handler.
 */
#region Using directives

using System;
using System.Windows.Forms;

using GarleLia;
using CWReport;
using CWAccounting.UK;
using CWSystem2;
using System.Management;
#endregion

namespace Premises2009 {
 public partial class MainForm : System.Windows.Forms.Form {
  bool ForcedClosure;
  public static ImageList SystemImages;
  public static ImageList UserImages;
  public static GlobalVariables Globals;
  private CWTabSet cwTabSet1;
  private CWTabDropTree cwLocations;
  private CWTabDropColorTree cwClosures;
  private CWTabDropTree cwCustomers;
  private CWTabCalendar cwCalendar;
  private MenuStrip menuStrip1;
  private Button btnMainTools;
  private Panel pnlToolPanel;
  private ImageList userImageList;
  private ToolStripMenuItem mnuFileHeader;
  private ToolStripMenuItem mnuFileOpenDatabase;
  private ToolStripSeparator toolStripMenuItem2;
  private ToolStripMenuItem mnuFileExit;
  private ToolStripMenuItem mnuBookingsHeader;
  private ToolStripMenuItem mnuNewBooking;
  private CWTabPanelControl cwTabPanelControl1;
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.Timer tickTimer;
  private ContextMenuStrip SidebarMenu;
  private ToolStripMenuItem mnuAddDataItemToView;
  private ToolStripMenuItem mnuEditDataItem;
  private ToolStripMenuItem mnuAddDataItem;
  private ToolStripMenuItem mnuAddDataSubItem;
  private ToolStripMenuItem mnuDeleteDataItem;
  private ToolStripMenuItem mnuMarkArchived;
  private ToolStripMenuItem mnuMarkActive;
  private ToolStripSeparator mnuSideBarSeparator;
  private CWTabTemplateList cwBookings;
  private CWTemplateControl cwTemplate;
  int LastSynchCode;
  int SynchCounter;
  private CWTabDropTreeData ContextMenuItem;
  private BookingData ContextBookingItem;
  private ImageList systemImageList;
  private ToolStripMenuItem mnuLogOut;
  private CWTabDropTree cwUsers;
  private ToolStripMenuItem mnuBookingReports;
  private ToolStripMenuItem mnuCustomers;
  private ToolStripMenuItem mnuNewCustomer;
  private ToolStripMenuItem mnuCustomerReports;
  private ToolStripMenuItem mnuLocationsHeader;
  private ToolStripMenuItem mnuLocationsNewLocation;
  private ToolStripMenuItem mnuLocationsReports;
  private CWTabDropTree cwUsages;
  private CWTabDropTree cwSalesTaxRates;
  private CWTabDropTree cwExtras;
  private ToolStripMenuItem mnuCreateInvoices;
  private ToolStripMenuItem mnuLocationsNewLocationGroup;
  private ToolStripSeparator toolStripSeparator3;
  private CWTabTemplateList cwLog;
  private ToolStripMenuItem mnuLocationsClosures;
  private ToolStripMenuItem mnuClosureNewClosure;
  private ToolStripMenuItem mnuClosureNewClosureGroup;
  private ToolStripMenuItem mnuClosureReports;
  private ToolStripMenuItem mnuAddTopLevel;
  private ToolStripMenuItem mnuNewCustomerGroup;
  private ToolStripMenuItem mnuUsersHeader;
  private ToolStripMenuItem mnuNewUser;
  private ToolStripMenuItem mnuUsersReports;
  private ToolStripMenuItem mnuListsHeader;
  private ToolStripMenuItem mnuUsagesHeader;
  private ToolStripMenuItem mnuAddUsage;
  private ToolStripMenuItem mnuUsageReports;
  private ToolStripMenuItem mnuSalesTaxRatesHeader;
  private ToolStripMenuItem mnuAddSalesTaxRate;
  private ToolStripMenuItem mnuSalesTaxRateReports;
  private ToolStripMenuItem mnuExtrasHeader;
  private ToolStripMenuItem mnuNewExtra;
  private ToolStripMenuItem mnuNewExtraGroup;
  private ToolStripMenuItem mnuExtraReports;
  private ToolStripMenuItem xToolStripMenuItem;
  private ToolStripMenuItem xToolStripMenuItem1;
  private ToolStripMenuItem xToolStripMenuItem2;
  private ToolStripMenuItem xToolStripMenuItem3;
  private ToolStripMenuItem xToolStripMenuItem4;
  private ToolStripMenuItem xToolStripMenuItem7;
  private ToolStripMenuItem xToolStripMenuItem5;
  private ToolStripMenuItem xToolStripMenuItem6;
  private ToolStripMenuItem mnuGlobalVariables;
  private ToolStripMenuItem mnuChangePassword;
  private ToolStripMenuItem mnuNewPeriodBooking;
  private ToolStripMenuItem reportsToolStripMenuItem;
  private ToolStripMenuItem locationsToolStripMenuItem;
  private ToolStripMenuItem customersToolStripMenuItem;
  private ToolStripMenuItem miscellaneousToolStripMenuItem;
  private ToolStripMenuItem aboutToolStripMenuItem;
  private ToolStripMenuItem mnuViewManual;
  private ToolStripSeparator toolStripSeparator1;
  private ToolStripMenuItem mnuRegister;
  private ToolStripMenuItem mnuUpdateApplication;
  private ToolStripMenuItem mnuAbout;
  private ToolStripSeparator toolStripSeparator4;
  private BookingContextMenu bookingContextMenu1;
  private ToolStripMenuItem mnuReceivePayment;
  private ToolStripMenuItem mnuViewHeader;
  private ToolStripMenuItem mnuShowDiary;
  private ToolStripMenuItem mnuShowToDoList;
  private ToolStripMenuItem mnuCreateCreditNote;
  private ToolStripSeparator toolStripSeparator2;
  private ToolStripMenuItem mnuReceivePayment2;
  private ToolStripMenuItem mnuMakeRefund;
  public bool REGISTERED_VERSION = false;
  private ToolStripMenuItem mnuImages;
  private ToolStripMenuItem mnuPurchase;

  //                  COMMANDS
  //*******************************************************************
  public void ParseCommand(string command, object data) {
   // GetFirstWord shortens command in place, so for "data.booking.edit" FirstWord is "data" and
   // command becomes "booking.edit". An unknown first word throws ArgumentException.
   string FirstWord = GetFirstWord(ref command);
   // The "as" cast turns an argument of any other type into null, so the data handlers receive
   // null rather than a wrong-typed object.
   if (FirstWord == "data") ParseCommand_Data(command, data as CWTabDropTreeData);
   else if (FirstWord == "set") ParseCommand_Set(command, data);
   else if (FirstWord == "window") ParseCommand_Window(command, data);
   else throw new ArgumentException(FirstWord + " is not a valid command.");
  }//ParseCommand
  /// <summary>
  /// Second level of the data commands: the next word names the record kind, and the rest, for
  /// example "edit", is passed on whole. The per-kind parsers below compare that rest as one string
  /// and do not split it further.
  /// </summary>
  private void ParseCommand_Data(string command, CWTabDropTreeData data) {
   string FirstWord = GetFirstWord(ref command);
   if (FirstWord == "booking") ParseCommand_Data_Booking(command, data);
   else if (FirstWord == "closure") ParseCommand_Data_Closure(command, data);
   else if (FirstWord == "closureclass") ParseCommand_Data_ClosureClass(command, data);
   else if (FirstWord == "customer") ParseCommand_Data_Customer(command, data);
   else if (FirstWord == "customerclass") ParseCommand_Data_CustomerClass(command, data);
   else if (FirstWord == "location") ParseCommand_Data_Location(command, data);
   else if (FirstWord == "locationclass") ParseCommand_Data_LocationClass(command, data);
   else if (FirstWord == "image") ParseCommand_Data_Image(command, data);
   else if (FirstWord == "user") ParseCommand_Data_User(command, data);
   else if (FirstWord == "usage") ParseCommand_Data_Usage(command, data);
   else if (FirstWord == "vatrate") ParseCommand_Data_SalesTaxRate(command, data);
   else if (FirstWord == "extra") ParseCommand_Data_Extra(command, data);
   else if (FirstWord == "extraclass") ParseCommand_Data_ExtraClass(command, data);
   else if (FirstWord == "invoice") ParseCommand_Data_Invoice(command, data);
   else if (FirstWord == "payment") ParseCommand_Data_Payment(command, data);
   else if (FirstWord == "creditnote") ParseCommand_Data_CreditNote(command, data);
   else if (FirstWord == "refund") ParseCommand_Data_Refund(command, data);
   else if (FirstWord == "transaction") ParseCommand_Data_Transaction(command, data as TransactionData);
   else throw new ArgumentException("data." + FirstWord + " is not a valid command.");
  }//ParseCommand_Data
  /// <summary>
  /// "titles" is compared with the whole remaining command before any split, so only "set.titles"
  /// matches it. Any other command is split once more.
  /// </summary>
  private void ParseCommand_Set(string command, object data) {
   if (command=="titles") Set_Titles();
   else {
    // GetFirstWord splits only at the first dot, so everything after "diarydate." stays together
    // as the date text, including any dots it contains.
    string FirstWord = GetFirstWord(ref command);
    if (FirstWord=="diarydate") {
     try {
      // DateTime.Parse reads the text with the current culture's date rules.
      Set_DiaryDate(DateTime.Parse(command));
     }//try
     catch (Exception) {
      // Any parse failure is rethrown as ArgumentException, so callers deal with one exception
      // type for every bad set command.
      throw new ArgumentException("set.diarydate: A valid DateTime structure must be passed.");
     }//catch
    }//if
    else throw new ArgumentException("set." + command + " is not a valid command.");
   }//else
  }//ParseCommand_Set
  /// <summary>
  /// Moves an already open Diary tab to the given first date.
  /// </summary>
  private void Set_DiaryDate(DateTime DiaryDate) {
   DiaryView dayView=cwTabPanelControl1.FindTab("Diary") as DiaryView;
   // With no Diary tab open, the command does nothing, and no diary is opened.
   if (dayView==null) return;
   dayView.FirstDate=DiaryDate;
  }//Set_DiaryDate
  /// <summary>
  /// "close" and "show" are matched as the whole remaining command. Other commands are split, so
  /// "window.open.diary" reaches ParseCommand_Window_Open with "diary", and
  /// "window.receivepayments.open" opens a new payment for the data.
  /// </summary>
  private void ParseCommand_Window(string command, object data) {
   if (command=="close") Window_Close(data as CWTabDropTreeData);
   else if (command=="show") Window_Show(data as CWTabPanelViewBase);
   else {
    string FirstWord=GetFirstWord(ref command);
    if (FirstWord=="open") ParseCommand_Window_Open(command, data as CWTabDropTreeData );
    else if (FirstWord=="receivepayments" && command=="open") Data_Payment_New(data as CWTabDropTreeData);
    else throw new ArgumentException("window." + command + " is not a valid command.");
   }//else
  }//ParseCommand_Window
  /// <summary>
  /// Brings the given view's tab to the front.
  /// </summary>
  private void Window_Show(CWTabPanelViewBase tabView) {
   cwTabPanelControl1.SelectTab(tabView);
  }//Window_Show
  /// <summary>
  /// Booking commands. Apart from "new", which takes the data uncast, each handler receives it cast
  /// to BookingData. "viewinvoice" opens the booking's invoice in the invoice editor; data that is
  /// not a booking passes null there.
  /// </summary>
  private void ParseCommand_Data_Booking(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Booking_New( data );
   else if (command=="edit") Data_Booking_Edit( data as BookingData );
   else if (command=="delete") Data_Booking_Delete( data as BookingData );
   else if (command=="markprovisional") Data_Booking_MarkProvisional( data as BookingData );
   else if (command=="confirm") Data_Booking_Confirm( data as BookingData );
   else if (command=="archive") Data_Booking_Archive( data as BookingData );
   else if (command=="receivepayment") Data_Booking_ReceivePayment( data as BookingData );
   else if (command=="invoice") Data_Booking_Invoice( data as BookingData );
   else if (command=="cancel") Data_Booking_Cancel( data as BookingData );
   else if (command=="viewinvoice") Data_Invoice_Edit( data is BookingData ? ((BookingData)data).Invoice : null );
   else throw new ArgumentException("data.booking." + command + " is not a valid command.");
  }//ParseCommand_Data_Booking
  /// <summary>
  /// Closure commands. Here "activate" and "archive" use a direct cast instead of "as", so data of
  /// another type throws InvalidCastException, and null throws NullReferenceException.
  /// </summary>
  private void ParseCommand_Data_Closure(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Closure_New( data );
   else if (command=="edit") Data_Closure_Edit( data as LocationClosureData );
   else if (command=="delete") Data_Closure_Delete( data as LocationClosureData );
   else if (command=="activate" || command=="archive") ((LocationClosureData) data).SetArchived();
   else throw new ArgumentException("data.closure." + command + " is not a valid command.");
  }//ParseCommand_Data_Closure
  /// <summary>
  /// Closure group commands. "new" takes no data, and the new group is built from scratch.
  /// </summary>
  private void ParseCommand_Data_ClosureClass(string command, CWTabDropTreeData data) {
   if (command=="new") Data_ClosureClass_New();
   else if (command=="edit") Data_ClosureClass_Edit( data as LocationClosureClassData );
   else if (command=="delete") Data_ClosureClass_Delete( data as LocationClosureClassData );
   else if (command=="activate") Data_ClosureClass_Activate( data as LocationClosureClassData );
   else if (command=="archive") Data_ClosureClass_Archive( data as LocationClosureClassData );
   else throw new ArgumentException("data.closureclass." + command + " is not a valid command.");
  }//ParseCommand_Data_ClosureClass
  /// <summary>
  /// Customer commands. "new" receives the data as a customer group (CustomerClassData), while the
  /// other commands receive it as a single CustomerData.
  /// </summary>
  private void ParseCommand_Data_Customer(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Customer_New( data as CustomerClassData );
   else if (command=="edit") Data_Customer_Edit( data as CustomerData );
   else if (command=="delete") Data_Customer_Delete( data as CustomerData );
   else if (command=="activate") Data_Customer_Activate( data as CustomerData );
   else if (command=="archive") Data_Customer_Archive( data as CustomerData );
   else throw new ArgumentException("data.customer." + command + " is not a valid command.");
  }//ParseCommand_Data_Customer
  /// <summary>
  /// Customer group commands. Each of them, "new" included, receives the data cast to
  /// CustomerClassData.
  /// </summary>
  private void ParseCommand_Data_CustomerClass(string command, CWTabDropTreeData data) {
   if (command=="new") Data_CustomerClass_New( data as CustomerClassData );
   else if (command=="edit") Data_CustomerClass_Edit( data as CustomerClassData );
   else if (command=="delete") Data_CustomerClass_Delete( data as CustomerClassData );
   else if (command=="activate") Data_CustomerClass_Activate( data as CustomerClassData );
   else if (command=="archive") Data_CustomerClass_Archive( data as CustomerClassData );
   else throw new ArgumentException("data.customerclass." + command + " is not a valid command.");
  }//ParseCommand_Data_CustomerClass
  /// <summary>
  /// Location commands. "new" receives a location group and the others a single location, the same
  /// split as for customers.
  /// </summary>
  private void ParseCommand_Data_Location(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Location_New( data as LocationClassData );
   else if (command=="edit") Data_Location_Edit( data as LocationData );
   else if (command=="delete") Data_Location_Delete( data as LocationData );
   else if (command=="activate") Data_Location_Activate( data as LocationData );
   else if (command=="archive") Data_Location_Archive( data as LocationData );
   else throw new ArgumentException("data.location." + command + " is not a valid command.");
  }//ParseCommand_Data_Location
  /// <summary>
  /// Location group commands. Each of them receives the data cast to LocationClassData.
  /// </summary>
  private void ParseCommand_Data_LocationClass(string command, CWTabDropTreeData data) {
   if (command=="new") Data_LocationClass_New( data as LocationClassData);
   else if (command=="edit") Data_LocationClass_Edit( data as LocationClassData );
   else if (command=="delete") Data_LocationClass_Delete( data as LocationClassData );
   else if (command=="activate") Data_LocationClass_Activate( data as LocationClassData );
   else if (command=="archive") Data_LocationClass_Archive( data as LocationClassData );
   else throw new ArgumentException("data.locationclass." + command + " is not a valid command.");
  }//ParseCommand_Data_LocationClass
  /// <summary>
  /// Image commands only support new, edit and delete; there is no activate or archive for images.
  /// </summary>
  private void ParseCommand_Data_Image(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Image_New();
   else if (command=="edit") Data_Image_Edit( data as ImageData );
   else if (command=="delete") Data_Image_Delete( data as ImageData );
   else throw new ArgumentException("data.image." + command + " is not a valid command.");
  }//ParseCommand_Data_Image
  /// <summary>
  /// User commands. "new" takes no data.
  /// </summary>
  private void ParseCommand_Data_User(string command, CWTabDropTreeData data) {
   if (command=="new") Data_User_New();
   else if (command=="edit") Data_User_Edit( data as UserData );
   else if (command=="delete") Data_User_Delete( data as UserData );
   else if (command=="activate") Data_User_Activate( data as UserData );
   else if (command=="archive") Data_User_Archive( data as UserData );
   else throw new ArgumentException("data.user." + command + " is not a valid command.");
  }//ParseCommand_Data_User
  /// <summary>
  /// Usage commands. "new" takes no data.
  /// </summary>
  private void ParseCommand_Data_Usage(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Usage_New();
   else if (command=="edit") Data_Usage_Edit( data as UsageData );
   else if (command=="delete") Data_Usage_Delete( data as UsageData );
   else if (command=="activate") Data_Usage_Activate( data as UsageData );
   else if (command=="archive") Data_Usage_Archive( data as UsageData );
   else throw new ArgumentException("data.usage." + command + " is not a valid command.");
  }//ParseCommand_Data_Usage
  /// <summary>
  /// The command word for these is "vatrate" (see ParseCommand_Data), while the handlers are the
  /// SalesTaxRate ones.
  /// </summary>
  private void ParseCommand_Data_SalesTaxRate(string command, CWTabDropTreeData data) {
   if (command=="new") Data_SalesTaxRate_New();
   else if (command=="edit") Data_SalesTaxRate_Edit( data as SalesTaxRateData );
   else if (command=="delete") Data_SalesTaxRate_Delete( data as SalesTaxRateData );
   else if (command=="activate") Data_SalesTaxRate_Activate( data as SalesTaxRateData );
   else if (command=="archive") Data_SalesTaxRate_Archive( data as SalesTaxRateData );
   else throw new ArgumentException("data.vatrate." + command + " is not a valid command.");
  }//ParseCommand_Data_SalesTaxRate
  /// <summary>
  /// The "extra" command word maps to the HireableItem types. "new" receives the group
  /// (HireableItemClassData), and the others receive the item.
  /// </summary>
  private void ParseCommand_Data_Extra(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Extra_New(data as HireableItemClassData);
   else if (command=="edit") Data_Extra_Edit( data as HireableItemData );
   else if (command=="delete") Data_Extra_Delete( data as HireableItemData );
   else if (command=="activate") Data_Extra_Activate( data as HireableItemData );
   else if (command=="archive") Data_Extra_Archive( data as HireableItemData );
   else throw new ArgumentException("data.extra." + command + " is not a valid command.");
  }//ParseCommand_Data_Extra
  /// <summary>
  /// Extra group commands. Each of them, "new" included, receives a HireableItemClassData.
  /// </summary>
  private void ParseCommand_Data_ExtraClass(string command, CWTabDropTreeData data) {
   if (command=="new") Data_ExtraClass_New(data as HireableItemClassData);
   else if (command=="edit") Data_ExtraClass_Edit( data as HireableItemClassData );
   else if (command=="delete") Data_ExtraClass_Delete( data as HireableItemClassData );
   else if (command=="activate") Data_ExtraClass_Activate( data as HireableItemClassData );
   else if (command=="archive") Data_ExtraClass_Archive( data as HireableItemClassData );
   else throw new ArgumentException("data.extraclass." + command + " is not a valid command.");
  }//ParseCommand_Data_ExtraClass
  /// <summary>
  /// "view", "open" and "edit" all open the same invoice editor, while "new" receives the booking
  /// to invoice. A word that matches no branch is ignored and nothing is thrown, which also holds
  /// for the payment, credit note and refund parsers below.
  /// </summary>
  private void ParseCommand_Data_Invoice(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Invoice_New(data as BookingData);
   else if (command=="view") Data_Invoice_Edit(data as InvoiceData);
   else if (command=="open") Data_Invoice_Edit(data as InvoiceData);
   else if (command=="edit" ) Data_Invoice_Edit(data as InvoiceData);
   else if (command=="delete" ) Data_Invoice_Delete(data as InvoiceData);
   else if (command=="void" ) Data_Invoice_Void(data as InvoiceData);
   else if (command=="markassent" ) Data_Invoice_MarkAsSent(data as InvoiceData);
  }//ParseCommand_Data_Invoice
  /// <summary>
  /// Payment commands. "new" passes the data uncast, so the payment handler decides what kind of
  /// record it was given.
  /// </summary>
  private void ParseCommand_Data_Payment(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Payment_New( data );
   else if (command=="edit" ) Data_Payment_Edit( data as PaymentData);
   else if (command=="delete" ) Data_Payment_Delete( data as PaymentData );
   else if (command=="void" ) Data_Payment_Void( data as PaymentData );
  }//ParseCommand_Data_Payment
  /// <summary>
  /// Credit note commands take an InvoiceData, except "newretainercredit", which receives the data
  /// cast to PremisesData.
  /// </summary>
  private void ParseCommand_Data_CreditNote(string command, CWTabDropTreeData data) {
   if (command == "new") Data_CreditNote_New(data as InvoiceData);
   else if (command == "newretainercredit") Data_CreditNote_NewRetainerCredit(data as PremisesData);
   else if (command=="edit" ) Data_CreditNote_Edit(data as InvoiceData);
   else if (command=="void" ) Data_CreditNote_Void(data as InvoiceData);
   else if (command=="delete" ) Data_CreditNote_Delete(data as InvoiceData);
  }//ParseCommand_Data_CreditNote
  /// <summary>
  /// Refunds are PaymentData records. "void" goes straight to
  /// TransactionDataCollection.VoidPaymentTransactions instead of to a handler on this form.
  /// </summary>
  private void ParseCommand_Data_Refund(string command, CWTabDropTreeData data) {
   if (command=="new") Data_Refund_New(data);
   else if (command=="edit" ) Data_Refund_Edit(data as PaymentData);
   else if (command=="delete" ) Data_Refund_Delete(data as PaymentData );
   else if (command=="void" ) TransactionDataCollection.VoidPaymentTransactions( data as PaymentData );
  }//ParseCommand_Data_Refund
  /// <summary>
  /// Transaction commands. "void" keeps the record and neutralises it: a transaction "Rent" for 50
  /// becomes "VOID: Rent" for 0 and is saved with the reason "Voided". "delete" removes the record
  /// instead.
  /// </summary>
  private void ParseCommand_Data_Transaction(string command, TransactionData data) {
   if (command=="edit") ShowInfo(data);
   else if (command=="void") { data.Amount=0; data.Name="VOID: " + data.Name; data.Save("Voided"); }
   else if (command=="delete") data.Delete();
   else throw new ArgumentException("data.transaction." + command + " is not a valid command.");
  }//ParseCommand_Data_Transaction
  private void ParseCommand_Window_Open(string command, CWTabDropTreeData data) {
   if (command=="diary") Window_Open_Diary( data as ViewData );
   else if (command=="todolist") Window_Open_ToDoList();
   else throw new ArgumentException("window.open." + command + " is not a valid command.");
  }//ParseCommand_Window_Open

  //string manipulation methods
  private string GetFirstWord(ref string Text) {
   // Keeps the original text, because Text is overwritten below and the returned word is cut from
   // this copy.
   string OldText = Text;
   int Pos = OldText.IndexOf(".");
   // With no dot (Pos is -1) or a dot in the first position (Pos is 0), the whole text is the word
   // and nothing remains. So "new" returns "new" with Text "", and ".x" returns ".x" with Text "".
   if (Pos < 1 ) {
    Text = "";
    return OldText;
   }//if
   string NewText = OldText.Substring(0,Pos);
   // Text still equals OldText here. A trailing dot leaves nothing after it: for "abc.", Pos is 3
   // and the length is 4, so "abc" is returned and Text becomes "".
   if (Pos >= Text.Length - 1 ) Text = "";
   else Text = OldText.Substring(Pos+1);
   return NewText;
  }//GetFirstWord

  /// <summary>
  /// Asks the tab panel to redraw the titles of every tab, for example after records have been
  /// renamed.
  /// </summary>
  private void Set_Titles() {
   cwTabPanelControl1.SetTitles();
  }//Set_Titles


  //        TOOLBAR CLOSURE EVENTS
  //****************************************************
  private void Data_Closure_Delete(LocationClosureData locationClosureData) {
   // A missing closure is a caller error and throws, before the rights check or any question is
   // shown.
   if (locationClosureData==null) throw new ArgumentException("data.closure.delete: A valid LocationClosureData object must be given.");
   //confirm delete
   if (!DataSystem.User.ClosureRights.CanDelete) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to delete closures.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // A closure ending today or later needs a Yes answer before it is deleted. Past closures are
   // deleted without a question.
   if (locationClosureData.EndDate>=DateTime.Today) {
    DialogResult dR=System.Windows.Forms.MessageBox.Show( "This closure is in the future. Are you sure you want to delete the closure?", "Closure is in future", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
    if (dR != DialogResult.Yes) return;
   }//if
    // Closes the closure's tab, if one is open, before the record is removed from the collection.
    cwTabPanelControl1.KillTab( "Closure", locationClosureData );
    DataSystem.LocationClosures.Delete(locationClosureData);
  }//Data_Closure_Delete
  private void Data_Closure_Edit(LocationClosureData locationClosureData) {
   // Opens a closure in the single Closure tab, creating that tab on first use.
   if (locationClosureData==null) throw new ArgumentException("data.closure.edit: A valid LocationClosureData object must be given.");
   if (!DataSystem.User.ClosureRights.CanView) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to view closures.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // The tab is found by its main title, so there is only ever one Closure tab.
   EditClosureView EditControl=cwTabPanelControl1.FindTab("Closure") as EditClosureView;
   if (EditControl==null) {
    EditControl=new EditClosureView(locationClosureData);
    // The action handler is attached only when the tab is created, so reusing the tab does not
    // attach it a second time.
    EditControl.ActionRequested+=new CWTabDropTreeDataActionHandler(ActionRequested);
    EditControl.MainTitle="Closure";
    EditControl.SubTitle=locationClosureData.Name;
    // View-only mode follows the edit right, so users who can view but not edit get a read-only
    // form.
    EditControl.ViewOnlyRights = !DataSystem.User.ClosureRights.CanEdit;
    cwTabPanelControl1.AddTab("", "", EditControl);
   }//if
   else {
    // The rights are set again on reuse because the logged-in user may have changed since the tab
    // was made.
    EditControl.ViewOnlyRights = !DataSystem.User.ClosureRights.CanEdit;
    EditControl.closure = locationClosureData;
    EditControl.SubTitle=locationClosureData.Name;
    cwTabPanelControl1.SelectTab(EditControl);
   }//else
   // Reload runs on both paths, after the closure and rights are set, so the form shows the
   // current record.
   EditControl.Reload();
   // Refreshes this tab's titles to match the SubTitle set above.
   cwTabPanelControl1.SetTitles(EditControl);
  }//Data_Closure_Edit
  private void Data_Closure_New(CWTabDropTreeData data) {
   // data may be a closure group, a location or something else. A group is used as the parent
   // directly.
   LocationClosureClassData LocationClosureClassData=data as LocationClosureClassData;
   LocationData LocationData=null;
   if (LocationClosureClassData==null ) {
    // With no group given, the first active group is used, and the data is then tried as the
    // location to close.
    LocationClosureClassData=(LocationClosureClassData) DataSystem.LocationClosureClasses.GetFirstActive();
    if (LocationClosureClassData==null) {
     // This message appears before the create rights are checked, so it is shown even to users who
     // lack those rights.
     System.Windows.Forms.MessageBox.Show( "There are no active closure groups. Activate or create a closure group before creating a closure", "No closure groups", MessageBoxButtons.OK, MessageBoxIcon.Error );
     return;
    }//if
    LocationData=data as LocationData;
   }
   if (!DataSystem.User.ClosureRights.CanCreate) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to create closures.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // Parent, name and group are copied from the chosen group, so a new closure starts named after
   // its group.
   LocationClosureData NewLocationClosureData=DataSystem.CreateLocationClosureData();
   NewLocationClosureData.ParentID=LocationClosureClassData.ID;
   NewLocationClosureData.Name=LocationClosureClassData.Name;
   NewLocationClosureData.Class=LocationClosureClassData;
   // The closure defaults to today only, from midnight to 23:59, because adding one day and then
   // subtracting one minute to Today's midnight lands at 23:59.
   NewLocationClosureData.StartDate=DateTime.Today;
   if (LocationData!=null) NewLocationClosureData.SetLocation(LocationData);
   NewLocationClosureData.EndDate=DateTime.Today.AddDays(1).AddMinutes(-1);
   // The closure is handed to the editor, which opens it in the Closure tab.
   Data_Closure_Edit(NewLocationClosureData);
  }//Data_Closure_New

  //        CLOSURE CLASS EVENTS
  //------------------------------------------------------
  private void Data_ClosureClass_Archive(LocationClosureClassData locationClosureClassData) {
   // Archiving counts as an edit, so it uses the CanEdit right.
   if (!DataSystem.User.ClosureClassRights.CanEdit) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to modify closure types.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // A nonzero count from GetNumChildren(true) blocks archiving, and the group is left unchanged.
   if (locationClosureClassData.GetNumChildren(true)>0) {
    System.Windows.Forms.MessageBox.Show( "There are closures of this type in the future. You cannot archive a closure group with future closures", "Future closures exist", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // The flag is set and then saved, with "Archived" passed as the reason text.
   locationClosureClassData.Archived=true;
   locationClosureClassData.Save("Archived");
  }//Data_ClosureClass_Archive
  /// <summary>
  /// Reverses the archive flag. It needs the same CanEdit right as archiving, but makes no check on
  /// child closures.
  /// </summary>
  private void Data_ClosureClass_Activate(LocationClosureClassData locationClosureClassData) {
   if (!DataSystem.User.ClosureClassRights.CanEdit) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to modify closure types.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   locationClosureClassData.Archived=false;
   locationClosureClassData.Save("Archived");
  }//Data_ClosureClass_Activate
  private void Data_ClosureClass_Delete(LocationClosureClassData locationClosureClassData) {
   // Unlike Data_Closure_Delete, a null group is ignored here rather than thrown.
   if (locationClosureClassData==null) return;
   if (!DataSystem.User.ClosureClassRights.CanDelete) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to delete closure types.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   // A group with closures counted by GetNumChildren(true) cannot be deleted. Those closures must
   // be deleted first.
   if (locationClosureClassData.GetNumChildren(true)>0) {
    System.Windows.Forms.MessageBox.Show( "There are closures of this type in the future. Delete the closures first, then delete the closure group", "Future closures exist", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   DialogResult DR;
   DR = System.Windows.Forms.MessageBox.Show( "Are you sure you want to delete this closure type?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
   if (DR != DialogResult.Yes) return;
   // Steps run in order: rights check, child check, confirmation, then the group's tab is closed
   // and the group deleted.
   cwTabPanelControl1.KillTab("Closure Group", locationClosureClassData);
   DataSystem.LocationClosureClasses.Delete(locationClosureClassData);
  }//Data_ClosureClass_Delete
  private void Data_ClosureClass_Edit(LocationClosureClassData locationClosureClassData) {
   if (!DataSystem.User.ClosureClassRights.CanView) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to view closure types.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   EditClosureClassView EditControl=cwTabPanelControl1.FindTab( "Closure Group" ) as EditClosureClassView;
   if (EditControl==null ) {
    // Here the action handler goes to the constructor, while the closure view takes it as an event
    // after construction.
    EditControl=new EditClosureClassView(locationClosureClassData, new CWTabDropTreeDataActionHandler(ActionRequested));
    EditControl.MainTitle="Closure Group";
    EditControl.SubTitle=locationClosureClassData.Name;
    EditControl.ViewOnlyRights = !DataSystem.User.ClosureClassRights.CanEdit;
    cwTabPanelControl1.AddTab( "", "", EditControl );
   }//if
   else {
    EditControl.ViewOnlyRights = !DataSystem.User.ClosureClassRights.CanEdit;
    // On reuse, the existing Closure Group tab is pointed at the new group, then reloaded below.
    EditControl.closureClass=locationClosureClassData;
    EditControl.SubTitle=locationClosureClassData.Name;
    cwTabPanelControl1.SelectTab(EditControl);
   }//else
   EditControl.Reload();
   cwTabPanelControl1.SetTitles(EditControl);
  }//Data_ClosureClass_Edit
  /// <summary>
  /// Creates an empty group and opens it in the Closure Group tab through Data_ClosureClass_Edit.
  /// </summary>
  private void Data_ClosureClass_New() {
   if (!DataSystem.User.ClosureClassRights.CanCreate) {
    System.Windows.Forms.MessageBox.Show( "You have insufficient rights to create closure types.", "User " + DataSystem.User.Name + " rights", MessageBoxButtons.OK, MessageBoxIcon.Error );
    return;
   }//if
   LocationClosureClassData NewLocationClosureClassData=DataSystem.CreateLocationClosureClassData();
   Data_ClosureClass_Edit(NewLocationClosureClassData);
  }//Data_ClosureClass_New

 }//mainform
}//Premises2009
