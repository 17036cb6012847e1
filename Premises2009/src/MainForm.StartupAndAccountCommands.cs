/*
 * Starts the application and handles the account commands for hireable item groups, invoices,
 * credit notes, payments and refunds. The constructor prepares per-user folders and the registry
 * key. The Load handler then runs LoadDatabase, which opens the connection, reads the globals,
 * loads all data, checks program and database versions and logs in before it fills the side bars
 * and views; it closes the form when a step is refused. Each Data_ method checks its argument and
 * the user's rights and returns after a message on refusal. Otherwise it opens, reuses or closes
 * the single shared edit tab for its kind, or changes and saves the record.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;

using CWSystem2;
using GarleLia;

using System.Management;

#endregion

namespace Premises2009
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Startup
        /// <summary>
        /// The data system object is created before anything else, because LoadDatabase and every
        /// command work through it.
        /// </summary>
        public MainForm()
        {
            // Set up data system object
            DataSystem = new DataSystemData ();

            // Set up application file path
            CWCore.SaveCWD();
            // The application path is the working directory at startup, and the per-user data path
            // sits under local application data.
            ApplicationFilePath = CWCore.GetCWD();
            UserDataFilePath = string.Format ( "{0}\\Company Works\\Premises 2009" , Environment.GetFolderPath ( Environment.SpecialFolder.LocalApplicationData ) );
            // Each user folder is created if needed and seeded from the matching application
            // folder; the root folder itself receives no copies.
            this.ForceExist ( UserDataFilePath , "" );
            this.ForceExist ( UserDataFilePath + "\\Images" , ApplicationFilePath + "\\Images" );
            this.ForceExist ( UserDataFilePath + "\\Invoices" , ApplicationFilePath + "\\Invoices" );
            this.ForceExist ( UserDataFilePath + "\\Reports" , ApplicationFilePath + "\\Reports" );
            this.ForceExist ( UserDataFilePath + "\\Templates" , ApplicationFilePath + "\\Templates" );
            // Set up registry default
            CWRegistry.DefaultRegistryKey = "Company Works\\Premises";
            CWRegistry.SetRegValue ( "Test" , "0" );

            // Standard initialization
            InitializeComponent();
            // SortControls runs after InitializeComponent, once the designer has built the tab
            // set.
            this.cwTabSet1.SortControls();

            // Save the image lists
            MainForm.SystemImages = systemImageList;
        }

        /// <summary>
        /// Runs last in LoadDatabase, after the views are open: it archives closures and refreshes
        /// the customers' future bookings.
        /// </summary>
        private void DoHouseKeeping() 
        {
            DataSystem.LocationClosures.SetArchived();
            DataSystem.Customers.SetFutureBookings();
        }

        /// <summary>
        /// LoadDatabase can close the form when the database choice is cancelled, an update is
        /// refused or login disposes it; the IsDisposed test then skips the text setup.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Check database
            this.LoadDatabase();
            if ( this.IsDisposed )
            {
                // Closed while loading: Mono would still show a maximized window once Load returns
                this.WindowState = FormWindowState.Normal;
                return;
            }

            // Load text parameters
            this.LoadGlobalTexts();
        }

        /// <summary>
        /// Menu and bar captions use the configured sales tax name, so the name VAT gives "&amp;VAT
        /// Rates", "Add VAT Rate" and "VAT Rates". Globals must already be loaded, so this runs
        /// only after LoadDatabase.
        /// </summary>
        private void LoadGlobalTexts()
        {
            this.mnuSalesTaxRatesHeader.Text = string.Format ( "&{0} Rates" , MainForm.Globals.SalesTaxName );
            this.mnuAddSalesTaxRate.Text = string.Format ( "Add {0} Rate" , MainForm.Globals.SalesTaxName );

            this.cwSalesTaxRates.BarText = string.Format ( "{0} Rates" , MainForm.Globals.SalesTaxName );
        }
        #endregion

        #region Load database
        /// <summary>
        /// The steps run in a fixed order. Globals must exist before the version checks, the data
        /// must be loaded before the image list, and the user must be logged in before
        /// LoadSideBars, which reads DataSystem.User's rights. A false from OpenDatabase or from
        /// either version check ends the load with the form closed.
        /// </summary>
        private void LoadDatabase()
        {
            if (! this.OpenDatabase()) return;

            int SynchCode;

            // Record last synch code
            SynchCode = CWDatabase.GetSingleInt ( "SELECT SynchCode FROM Synch WHERE SynchType = 'NEXT'" );
            // LastSynchCode starts one below the NEXT code, so the first Synchronise fetches codes
            // from NEXT upward; with NEXT at 100 it asks for codes above 99.
            this.LastSynchCode = SynchCode - 1;
            // The countdown starts at the SynchPeriod registry value, which is 60 ticks when
            // unset.
            this.SynchCounter = CWString.StrToInt ( CWRegistry.GetRegValue ( "SynchPeriod" , "60" ) );

            // Load global variables from registry
            GlobalVariables Globals = new GlobalVariables();
            MainForm.Globals = Globals;
            // Registry values are loaded first, and database values overlay them further down.
            MainForm.Globals.LoadVariablesFromRegistry();

            // Load data
            DataSystem.ClearAll();
            // ClearAll empties the collections before loading, and the handler is attached before
            // LoadAll so that actions raised while loading reach ActionEvent.
            DataSystem.Action += new CWTabDropTreeDataActionHandler ( this.DataSystem_Action );
            DataSystem.LoadAll();

            // Load variables from database
            MainForm.Globals.Action += new CWTabDropTreeDataActionHandler ( this.DataSystem_Action );
            // The global variables' own actions go through the same handler before their database
            // values are read.
            MainForm.Globals.LoadVariablesFromDatabase();
            MainForm.Globals.SetSystemVariables();
            // Setting CompanyFileName also changes the window title.
            this.CompanyFileName = MainForm.Globals.CompanyName;

            // Check for program update
            if ( !this.CheckProgramUpdate() )
            {
                // A refused program version closes the form and stops loading.
                this.Close();
                return;
            }

            // Check for database update
            if ( !this.CheckDatabaseUpdate() )
            {
                // A declined database update closes the form in the same way.
                this.Close();
                return;
            }

            // Load images for hireable items
            this.LoadImageList();

            // Log in
            this.LogIn();
            // Login may dispose the form, and nothing else runs after that.
            if ( this.IsDisposed ) return;

            // Load side bars
            this.LoadSideBars();

            // Load views (invoices, etc)
            this.LoadViews();

            // House keeping
            this.DoHouseKeeping ();
        }

        /// <summary>
        /// Acts only when this build's DATABASE_VERSION is above the stored version. After
        /// confirmation it applies the step for stored version 1, which adds Customer.Country, and
        /// records the new version as DBVERS. From stored 1 to code 2 that means one ALTER, then
        /// "2" is saved. A stored version equal to or above the code version passes unchanged, and
        /// declining returns false so the caller closes the form.
        /// </summary>
        private bool CheckDatabaseUpdate()
        {
            if ( MainForm.DATABASE_VERSION > Globals.DatabaseVersion )
            {
                if ( MessageBox.Show ( "The database structure needs to be updated to be used with this version of Premises 2009.\n\nAfter updating the structure, the database will no longer be usable with previous versions of Premises 2009.\n\nClick YES to update the database structure, or NO to close this application without updating the strucutre" , "Confirm update to database" , MessageBoxButtons.YesNo , MessageBoxIcon.Warning ) != DialogResult.Yes )
                {
                    return false;
                }

                if ( Globals.DatabaseVersion == 1 )
                {
                    // Changes for database structure version 1 to 2
                    CWDatabase.ExecuteQuery ( "ALTER TABLE Customer ADD Country VARCHAR(50) NULL" );
                }
                // Both the in-memory value and the stored system string are updated, so later
                // checks in this run see the new version.
                Globals.DatabaseVersion = MainForm.DATABASE_VERSION;
                Globals.SetSystemString ( "DBVERS" , MainForm.DATABASE_VERSION.ToString() );
            }
            return true;
        }

        /// <summary>
        /// Compares this build's PROGRAM_VERSION with the latest version recorded in the database
        /// globals. An older build is blocked with false only when the database structure is newer
        /// than this build supports; otherwise it is warned and allowed. A newer build asks for
        /// other machines to be updated and overwrites PRVERS with its own version. An equal
        /// version, or any other Compare result, passes.
        /// </summary>
        private bool CheckProgramUpdate()
        {
            int Check;

            Check = MainForm.PROGRAM_VERSION.Compare ( MainForm.Globals.LatestProgramVersion );

            if ( Check == 0 )
            {
                // Same version - no need to request any updates
                return true;
            }

            if ( Check == -1 )
            {
                // Version less than the last used version - prompt to update
                if ( MainForm.DATABASE_VERSION < Globals.DatabaseVersion )
                {
                    MessageBox.Show ( "A later version of the software has updated the database structure, and this version of the software doesn't support the amended database structure. Please update the version of Premises 2009 on this computer." , "Update required" , MessageBoxButtons.OK , MessageBoxIcon.Warning );
                    return false;
                }
                MessageBox.Show ( "A later version of the software has been used on this database. Although this version of the software will work with the database, some features may not be available or may work differently to the later version. It is highly recommended that you update the version of Premises 2009 on this computer" , "Update recommended" , MessageBoxButtons.OK , MessageBoxIcon.Warning );
                return true;
            }

            if ( Check == 1 )
            {
                // Later version - save version info
                MessageBox.Show ( "The version of Premises 2009 has been updated. Please ensure that all other computers running the software are updated to use this version as well." , "Software updated" , MessageBoxButtons.OK , MessageBoxIcon.Information );
                // Only a newer build writes PRVERS, so the recorded value never moves back to an
                // older version through this method.
                Globals.SetSystemString ( "PRVERS" , MainForm.PROGRAM_VERSION.ToString() );
                return true;
            }
            return true;
        }

        /// <summary>
        /// The connection string comes from the Database registry value. When it is empty, the
        /// selection dialog is shown and the value is read again after it closes; cancelling closes
        /// the form and returns false. Otherwise the connection is opened with fixed account
        /// details.
        /// </summary>
        private bool OpenDatabase()
        {
            string DBConnection;

            // Get database connection settings
            DBConnection = CWRegistry.GetRegValue ( "Database" , "" );
            if ( DBConnection == "" )
            {
                SelectDatabase FormObj = new SelectDatabase();
                if ( FormObj.ShowDialog() == DialogResult.Cancel )
                {
                    this.Close();
                    return false;
                }
                // The setting is read again after the dialog closes, because the dialog itself
                // returns only a result.
                DBConnection = CWRegistry.GetRegValue ( "Database" , "" );
            }

            // Connect to database
            CWDatabase.OpenConnection ( DBConnection , "admin" , "DATABASE_PASSWORD_PLACEHOLDER" );
            return true;
        }
        #endregion

        #region Company filename settings
        /// <summary>
        /// Setting the value changes the window title and adds an unregistered marker when
        /// REGISTERED_VERSION is false.
        /// </summary>
        public string CompanyFileName
        {
            get { return fCompanyFileName; }
            set
            {
                fCompanyFileName = value;
                if ( REGISTERED_VERSION )
                {
                    this.Text = "Premises 2009 - [" + fCompanyFileName + "]";
                }
                else
                {
                    this.Text = "Premises 2009 - [" + fCompanyFileName + "] - UNREGISTERED COPY";
                }
            }
        }

        /// <summary>
        /// Makes sure FolderName exists and, when CopyFrom is not empty, copies each file directly
        /// inside CopyFrom, without subfolders and without overwriting. The target keeps the name
        /// relative to CopyFrom, so a file a.png in the source becomes FolderName + "\a.png". Every
        /// copy error, including a file that already exists, is swallowed, so files already in the
        /// user folder are kept.
        /// </summary>
        private void ForceExist ( string FolderName , string CopyFrom )
        {
            string[] FileList;

            if (! System.IO.Directory.Exists ( FolderName ))
            {
                // Create directory if it doesn't exist
                System.IO.Directory.CreateDirectory ( FolderName );
            }

            if (CopyFrom != "")
            {
                // Copy default files to ensure at least one copy
                FileList = System.IO.Directory.GetFiles ( CopyFrom );
                string ToPath;
                foreach ( string FilePath in FileList )
                {
                    try
                    {
                        // Substring removes the source folder prefix and keeps the leading
                        // backslash, so the result joins directly onto FolderName.
                        ToPath = FolderName + FilePath.Substring ( CopyFrom.Length );
                        System.IO.File.Copy ( FilePath , ToPath , false );
                    }
                    catch ( System.Exception )
                    {}
                }
            }
        }

         /// <summary>
         /// This is the title text until LoadDatabase sets the company name.
         /// </summary>
         private string fCompanyFileName = "untitled";
        #endregion

        #region extraclass
        /// <summary>
        /// A null group throws. Missing delete rights, a group that still has sub-groups or items,
        /// or a declined confirmation each stop the deletion with a message. The group's edit tab
        /// is closed before the group is deleted.
        /// </summary>
        private void Data_ExtraClass_Delete ( HireableItemClassData hireableItemClassData )
        {
            #region Validation
            if ( hireableItemClassData == null )
            {
                throw new System.ArgumentException ( "data.extraclass.delete: A valid HireableItemClassData object is required." );
            }

            if ( ! DataSystem.User.HireableItemClassRights.CanDelete )
            {
                MessageBox.Show ( "You have insufficient rights to delete hireable item groups." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( hireableItemClassData.HasChildren() )
            {
                MessageBox.Show ( "This hireable item / service group has one or more sub-groups or items / services. You cannot " +
                    " delete hireable item / service groups with sub-groups or items / services." ,
                    "Unable to delete hireable item / service." , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( MessageBox.Show ( "Are you sure you want to delete this hireable item group?" , "Confirm delete" ,
                MessageBoxButtons.YesNo , MessageBoxIcon.Question ) != DialogResult.Yes ) return;
            #endregion

            // Kill any open edit tabs
            this.cwTabPanelControl1.KillTab ( "Hireable Group" , hireableItemClassData );

            // Delete from database
            DataSystem.ExtraClasses.Delete ( hireableItemClassData );

            return;
        }

        private void Data_ExtraClass_Edit ( HireableItemClassData hireableItemClassData )
        {
            #region Validation
            if ( hireableItemClassData == null )
            {
                throw new System.ArgumentException ( "data.extraclass.edit: A valid HireableItemClassData object is required." );
            }

            if ( ! DataSystem.User.HireableItemClassRights.CanView )
            {
                MessageBox.Show ( "You have insufficient rights to view hireable item groups" , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            // Only one group editor tab exists. The first use builds it with the event hook and
            // rights; later calls point it at the new group, reload it and select it.
            EditHireableItemClassView NewView = this.cwTabPanelControl1.FindTab ( "Hireable Group" ) as EditHireableItemClassView;
            if ( NewView == null )
            {
                NewView = new EditHireableItemClassView ( hireableItemClassData );
                NewView.MainTitle = "Hireable Group";
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.ViewOnlyRights = !DataSystem.User.HireableItemClassRights.CanEdit;
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ExtraClass = hireableItemClassData;
                NewView.Reload();
                NewView.ViewOnlyRights = ! DataSystem.User.HireableItemClassRights.CanEdit;
                this.cwTabPanelControl1.SelectTab ( NewView );
            }

            // Subtitle, reload and titles are applied on both paths once the view holds the group.
            NewView.SubTitle = hireableItemClassData.Name;
            NewView.Reload();
            this.cwTabPanelControl1.SetTitles ( NewView );
            return;
        }

        /// <summary>
        /// A null parent is allowed, and the new group then copies no icon. The group is named and
        /// parented, then opened in the editor, which applies the view and edit rights.
        /// </summary>
        private void Data_ExtraClass_New ( HireableItemClassData hireableItemClassData )
        {
            #region Validation
            if ( !DataSystem.User.HireableItemClassRights.CanCreate )
            {
                MessageBox.Show ( "You have insufficient rights to create hireable item groups." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion
       
            HireableItemClassData NewItem = DataSystem.CreateHireableItemClassData();
            NewItem.SetParent ( hireableItemClassData );
            NewItem.Name = "New group";
            if ( hireableItemClassData != null ) NewItem.SetImage ( hireableItemClassData.IconImage );
            this.Data_ExtraClass_Edit ( NewItem );
        }
        #endregion

        #region invoice
        /// <summary>
        /// Uses the single shared Invoice tab: the first use builds it with NewView, and later
        /// calls swap the invoice in with ReuseView. View-only is set from edit rights on both
        /// paths.
        /// </summary>
        private void Data_Invoice_Edit ( InvoiceData invoiceData )
        {
            #region Validation
            if ( invoiceData == null )
            {
                throw new System.ArgumentException ( "data.invoice.edit: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanView )
            {
                MessageBox.Show ( "You have insufficient rights to view invoices." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditInvoiceView NewView = this.cwTabPanelControl1.FindTab ( "Invoice" ) as EditInvoiceView;
            if ( NewView == null )
            {
                NewView = new EditInvoiceView();
                NewView.NewView ( invoiceData );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Invoice";
                NewView.SubTitle = invoiceData.InvoiceNum.ToString();
                NewView.ViewOnlyRights = !DataSystem.User.InvoiceRights.CanEdit;
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ViewOnlyRights = !DataSystem.User.InvoiceRights.CanEdit;
                NewView.ReuseView ( invoiceData );
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            this.cwTabPanelControl1.SetTitles ( NewView );
            return;
        }

        /// <summary>
        /// Starts an invoice from a booking in the same Invoice tab, with the subtitle fixed to TO
        /// PRINT.
        /// </summary>
        private void Data_Invoice_New ( BookingData bookingData )
        {
            #region Validation
            if ( !DataSystem.User.InvoiceRights.CanCreate )
            {
                MessageBox.Show ( "You have insufficient rights to create invoices." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditInvoiceView NewView = this.cwTabPanelControl1.FindTab ( "Invoice" ) as EditInvoiceView;
            if ( NewView == null )
            {
                NewView = new EditInvoiceView();
                NewView.NewView ( bookingData );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Invoice";
                NewView.SubTitle = "TO PRINT";
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ReuseView ( bookingData );
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            return;
        }

        /// <summary>
        /// Needs delete rights, and only invoices still Not_printed or Not_raised can be deleted.
        /// </summary>
        private void Data_Invoice_Delete ( InvoiceData invoiceData )
        {
            #region Validation
            if ( invoiceData == null )
            {
                throw new System.ArgumentException ( "data.invoice.delete: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanDelete )
            {
                MessageBox.Show ( "You have insufficient rights to delete invoices." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( invoiceData.Status != InvoiceStatus.Not_printed && invoiceData.Status != InvoiceStatus.Not_raised )
            {
                MessageBox.Show ( "This invoice has been sent to a client, and cannot be deleted. You should create a credit note against this invoice"
                    , "Invoice cannot be deleted" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            // Bookings that point at the invoice are unlinked first by setting InvoiceID to 0;
            // then the tab is closed and the record deleted.
            CWDatabase.ExecuteQuery ( "UPDATE Booking SET InvoiceID = 0 WHERE InvoiceID = " + invoiceData.ID.ToString() );
            this.cwTabPanelControl1.KillTab ( "Invoice" , invoiceData );
            invoiceData.Delete();
            return;
        }

        /// <summary>
        /// Voiding follows the same status rule as deletion but needs edit rights. Bookings are
        /// unlinked, totals and balance are set to zero, the status becomes Fully_paid and the name
        /// gets a VOID prefix, and the result is saved under the "Voided" member.
        /// </summary>
        private void Data_Invoice_Void ( InvoiceData invoiceData )
        {
            #region Validation
            if ( invoiceData == null )
            {
                throw new System.ArgumentException ( "data.invoice.void: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanEdit )
            {
                MessageBox.Show ( "You have insufficient rights to void invoices." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( invoiceData.Status != InvoiceStatus.Not_printed && invoiceData.Status != InvoiceStatus.Not_raised )
            {
                MessageBox.Show ( "This invoice has been sent to a client, and cannot be voided. You should create a credit note against this invoice"
                    , "Invoice cannot be voided" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            CWDatabase.ExecuteQuery ( "UPDATE Booking SET InvoiceID = 0 WHERE InvoiceID = " + invoiceData.ID.ToString() );
            this.cwTabPanelControl1.KillTab ( "Invoice" , invoiceData );

            invoiceData.SubTotalAmount = 0;
            invoiceData.SalesTaxAmount = 0;
            invoiceData.GrandTotalAmount = 0;
            invoiceData.Balance = 0;
            invoiceData.Status = InvoiceStatus.Fully_paid;
            invoiceData.Name = "VOID: " + invoiceData.Name;
            invoiceData.Save("Voided");
            return;
        }

        /// <summary>
        /// Moves an invoice from Not_sent to Unpaid, and any other status is refused.
        /// </summary>
        private void Data_Invoice_MarkAsSent ( InvoiceData invoiceData )
        {
            #region Validation
            if ( invoiceData == null )
            {
                throw new System.ArgumentException ( "data.invoice.markassent: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanEdit )
            {
                MessageBox.Show ( "You have insufficient rights to edit invoices." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( invoiceData.Status != InvoiceStatus.Not_sent )
            {
                MessageBox.Show ( "This invoice is either already sent, or has not yet been printed"
                    , "Invoice cannot be marked as sent" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            invoiceData.Status = InvoiceStatus.Unpaid;
            invoiceData.Save ( "Status" );
            return;
        }
        #endregion

        #region credit note
        /// <summary>
        /// Retainer credits and ordinary credit notes use separate shared tabs, Retainer Credit and
        /// Credit. Either tab is reloaded and retitled after it is built or reused.
        /// </summary>
        private void Data_CreditNote_Edit ( InvoiceData creditNote )
        {
            #region Validation
            if ( creditNote == null )
            {
                throw new System.ArgumentException ( "data.creditnote.edit: A valid InvoiceData item is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanView )
            {
                MessageBox.Show ( "You have insufficient rights to view credit notes." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            if ( creditNote.IsRetainerCredit )
            {
                EditRetainerCreditView NewView = this.cwTabPanelControl1.FindTab ( "Retainer Credit" ) as EditRetainerCreditView;
                if ( NewView == null )
                {
                    NewView = new EditRetainerCreditView();
                    NewView.NewView ( creditNote );
                    NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                    NewView.MainTitle = "Retainer Credit";
                    NewView.SubTitle = creditNote.InvoiceNum.ToString();
                    this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
                }
                else
                {
                    NewView.ReuseView ( creditNote );
                    this.cwTabPanelControl1.SelectTab ( NewView );
                }
                // Rights are applied after NewView or ReuseView, on both paths.
                NewView.ViewOnlyRights = ! DataSystem.User.InvoiceRights.CanEdit;
                NewView.ReloadView();
                this.cwTabPanelControl1.SetTitles ( NewView );
            }
            else
            {
                EditCreditNoteView NewView = this.cwTabPanelControl1.FindTab ( "Credit" ) as EditCreditNoteView;
                if ( NewView == null )
                {
                    NewView = new EditCreditNoteView();
                    NewView.creditNote = creditNote;
                    NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                    NewView.MainTitle = "Credit";
                    NewView.SubTitle = creditNote.InvoiceNum.ToString();
                    NewView.ViewOnlyRights = ! DataSystem.User.InvoiceRights.CanEdit;
                    this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
                }
                else
                {
                    NewView.creditNote = creditNote;
                    NewView.ViewOnlyRights = ! DataSystem.User.InvoiceRights.CanEdit;
                    this.cwTabPanelControl1.SelectTab ( NewView );
                }
                NewView.ReloadView();
                this.cwTabPanelControl1.SetTitles ( NewView );
            }
            return;
        }

        /// <summary>
        /// Builds a credit note, linked to and filled from the invoice when one is given, then
        /// opens it through Data_CreditNote_Edit.
        /// </summary>
        private void Data_CreditNote_New ( InvoiceData invoice )
        {
            #region Validation
            if ( !DataSystem.User.InvoiceRights.CanCreate )
            {
                MessageBox.Show ( "You do not have sufficient rights to create credit notes." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            InvoiceData creditNote = DataSystem.CreateInvoiceData();
            creditNote.IsCreditNote = true;
            if ( invoice != null )
            {
                creditNote.LinkedInvoice = invoice;
                // as choosing the invoice in the view does: its customer, and the whole invoice credited
                creditNote.Customer = invoice.Customer;
                // The amounts are negated, so an invoice with subtotal 100, tax 20 and total 120
                // gives -100, -20 and -120.
                creditNote.SubTotalAmount = -invoice.SubTotalAmount;
                creditNote.SalesTaxAmount = -invoice.SalesTaxAmount;
                creditNote.GrandTotalAmount = -invoice.GrandTotalAmount;
            }
            this.Data_CreditNote_Edit ( creditNote );
            return;
        }

        /// <summary>
        /// Opens the Retainer Credit tab for a new retainer credit built from data; rights, reload
        /// and titles follow on both paths.
        /// </summary>
        private void Data_CreditNote_NewRetainerCredit ( PremisesData data )
        {
            #region Validation
            if ( ! DataSystem.User.InvoiceRights.CanCreate )
            {
                MessageBox.Show ( "You do not have sufficient rights to create credit notes." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditRetainerCreditView NewView = this.cwTabPanelControl1.FindTab ( "Retainer Credit" ) as EditRetainerCreditView;
            if ( NewView == null )
            {
                NewView = new EditRetainerCreditView();
                NewView.NewView ( data );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Retainer Credit";
                NewView.SubTitle = "";
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ReuseView ( data );
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            NewView.ViewOnlyRights = ! DataSystem.User.InvoiceRights.CanEdit;
            NewView.ReloadView();
            this.cwTabPanelControl1.SetTitles ( NewView );
            return;
        }

        /// <summary>
        /// Uses the same rights and status rules as invoice deletion. The linked invoice's
        /// back-reference is cleared and saved before the tab is closed and the credit note
        /// deleted.
        /// </summary>
        private void Data_CreditNote_Delete ( InvoiceData creditNote )
        {
            #region Validation
            if ( creditNote == null )
            {
                throw new System.ArgumentException ( "data.creditnote.delete: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanDelete )
            {
                MessageBox.Show ( "You have insufficient rights to delete credit notes." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( creditNote.Status != InvoiceStatus.Not_printed && creditNote.Status != InvoiceStatus.Not_raised )
            {
                MessageBox.Show ( "This credit note has been sent to a client, and cannot be deleted." , "Credit note cannot be deleted" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            if ( creditNote.LinkedInvoice != null )
            {
                creditNote.LinkedInvoice.LinkedCreditNote = null;
                creditNote.LinkedInvoice.Save ( "LinkedCreditNote" );
            }
            this.cwTabPanelControl1.KillTab ( "Credit" , creditNote );
            creditNote.Delete();
            return;
        }

        /// <summary>
        /// Closes the tab, clears the linked invoice's back-reference, sets the totals to zero and
        /// marks the credit note Fully_paid before saving it under "Voided".
        /// </summary>
        private void Data_CreditNote_Void ( InvoiceData creditNote )
        {
            #region Validation
            if ( creditNote == null )
            {
                throw new System.ArgumentException ( "data.creditnote.void: A valid InvoiceData object is required." );
            }

            if ( ! DataSystem.User.InvoiceRights.CanEdit )
            {
                MessageBox.Show ( "You have insufficient rights to void credit notes." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }

            if ( creditNote.Status != InvoiceStatus.Not_printed && creditNote.Status != InvoiceStatus.Not_raised )
            {
                MessageBox.Show ( "This credit note has been sent to a client, and cannot be voided." , "Credit note cannot be voided" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            this.cwTabPanelControl1.KillTab ( "Credit" , creditNote );
            if ( creditNote.LinkedInvoice != null )
            {
                creditNote.LinkedInvoice.LinkedCreditNote = null;
                creditNote.LinkedInvoice.Save ( "LinkedCreditNote" );
            }

            creditNote.SubTotalAmount = 0;
            creditNote.SalesTaxAmount = 0;
            creditNote.GrandTotalAmount = 0;
            creditNote.Status = InvoiceStatus.Fully_paid;
            creditNote.Save ( "Voided" );
            return;
        }
        #endregion

        #region payment
        /// <summary>
        /// The payment's tab is closed, and its allocations are loaded and deleted before the
        /// payment itself is deleted.
        /// </summary>
        private void Data_Payment_Delete ( PaymentData paymentData )
        {
            #region Validation
            if ( paymentData == null )
            {
                throw new System.ArgumentException ( "data.payment.delete: A valid PaymentData object is required." );
            }

            if ( ! DataSystem.User.PaymentRights.CanDelete )
            {
                MessageBox.Show ( "You have insufficient rights to delete payments." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            this.cwTabPanelControl1.KillTab ( "Payment" , paymentData );
            PaymentAllocationDataCollection Allocations = new PaymentAllocationDataCollection();
            Allocations.LoadAllForPayment ( paymentData );
            Allocations.DeleteAll();
            paymentData.Delete();
            return;
        }

        private void Data_Payment_Void ( PaymentData paymentData )
        {
            // its postings kept at zero and marked VOID; the invoices it paid are owed again
            PaymentAllocationDataCollection Allocations = new PaymentAllocationDataCollection();
            Allocations.LoadAllForPayment ( paymentData );
            Allocations.DeleteAll();
            // The transactions are voided only after the allocations have been deleted.
            TransactionDataCollection.VoidPaymentTransactions ( paymentData );
            return;
        }

        /// <summary>
        /// Opens the shared Payment tab with the customer's name as subtitle, so
        /// paymentData.Customer must be set when the tab is first built.
        /// </summary>
        private void Data_Payment_Edit ( PaymentData paymentData )
        {
            #region Validation
            if ( paymentData == null )
            {
                throw new System.ArgumentException ( "data.payment.view: A valid PaymentData object is required." );
            }

            if ( ! DataSystem.User.PaymentRights.CanView )
            {
                MessageBox.Show ( "You have insufficient rights to view payments." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditPaymentView NewView = this.cwTabPanelControl1.FindTab ( "Payment" ) as EditPaymentView;
            if ( NewView == null )
            {
                NewView = new EditPaymentView();
                NewView.NewView ( paymentData );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Payment";
                NewView.SubTitle = paymentData.Customer.Name;
                NewView.ViewOnlyRights = ! DataSystem.User.PaymentRights.CanEdit;
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ViewOnlyRights = ! DataSystem.User.PaymentRights.CanEdit;
                NewView.ReuseView ( paymentData );
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            this.cwTabPanelControl1.SetTitles ( NewView );
            return;
        }

        /// <summary>
        /// data is cast to PremisesData, and any other type reaches the view as null.
        /// </summary>
        private void Data_Payment_New ( CWTabDropTreeData data )
        {
            #region Validation
            if ( ! DataSystem.User.PaymentRights.CanCreate )
            {
                MessageBox.Show ( "You have insufficient rights to receive payments." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditPaymentView NewView = this.cwTabPanelControl1.FindTab ( "Payment" ) as EditPaymentView;
            if ( NewView == null )
            {
                NewView = new EditPaymentView();
                NewView.NewView ( data as PremisesData );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Payment";
                NewView.SubTitle = "";
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.ReuseView ( data as PremisesData );
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            return;
        }
        #endregion

        #region refund
        /// <summary>
        /// Needs delete rights, then closes the Refund tab and deletes the record.
        /// </summary>
        private void Data_Refund_Delete ( PaymentData paymentData )
        {
            #region Validation
            if ( paymentData == null )
            {
                throw new System.ArgumentException ( "data.refund.delete: A valid PaymentData object is required." );
            }

            if ( ! DataSystem.User.PaymentRights.CanDelete )
            {
                MessageBox.Show ( "You have insufficient rights to delete refund." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            this.cwTabPanelControl1.KillTab ( "Refund" , paymentData );
            paymentData.Delete();
            return;
        }

        /// <summary>
        /// Follows the same tab pattern as payments but uses SetData on both paths; Customer must
        /// be set when the tab is first built.
        /// </summary>
        private void Data_Refund_Edit ( PaymentData paymentData )
        {
            #region Validation
            if ( paymentData == null )
            {
                throw new System.ArgumentException ( "data.refund.view: A valid PaymentData object is required." );
            }

            if ( ! DataSystem.User.PaymentRights.CanView )
            {
                MessageBox.Show ( "You have insufficient rights to view refunds." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditRefundView NewView = this.cwTabPanelControl1.FindTab ( "Refund" ) as EditRefundView;
            if ( NewView == null )
            {
                NewView = new EditRefundView();
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Refund";
                NewView.SubTitle = paymentData.Customer.Name;
                NewView.SetData ( paymentData );
                NewView.ViewOnlyRights = ! DataSystem.User.PaymentRights.CanEdit;
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.SetData ( paymentData );
                NewView.ViewOnlyRights = ! DataSystem.User.PaymentRights.CanEdit;
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            this.cwTabPanelControl1.SetTitles ( NewView );
            return;
        }

        /// <summary>
        /// A reused Refund tab is reloaded after SetData, while a newly built one is not.
        /// </summary>
        private void Data_Refund_New ( CWTabDropTreeData data )
        {
            #region Validation
            if ( ! DataSystem.User.PaymentRights.CanCreate )
            {
                MessageBox.Show ( "You have insufficient rights to create refunds." , "User " + DataSystem.User.Name + " rights" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return;
            }
            #endregion

            EditRefundView NewView = this.cwTabPanelControl1.FindTab ( "Refund" ) as EditRefundView;
            if ( NewView == null )
            {
                NewView = new EditRefundView();
                NewView.SetData ( data );
                NewView.ActionRequested  += new CWTabDropTreeDataActionHandler ( this.ActionRequested );
                NewView.MainTitle = "Refund";
                NewView.SubTitle = "";
                this.cwTabPanelControl1.AddTab ( "" , "" , NewView );
            }
            else
            {
                NewView.SetData ( data );
                NewView.Reload();
                this.cwTabPanelControl1.SelectTab ( NewView );
            }
            return;
        }
        #endregion
    }
}
