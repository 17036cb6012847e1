/*
 * Fills and drives the main form's side bars and its shared detail pane. LoadSideBars binds each
 * side bar to its data collection only when the logged-in user's rights allow it, and LoadViews
 * then opens the diary and starts the timer. Every data change passes through ActionEvent, which
 * writes audit rows to the Log table, hands the change to the data system, tab set and tab panel,
 * and then refreshes the log bar. Each timer tick counts SynchCounter down, and at zero
 * Synchronise replays the Synch table rows newer than LastSynchCode. ShowDetails picks the most
 * specific template file for the selected item.
 */
using Premises2009.Properties;

namespace Premises2009
{
    using System;
    using System.Windows.Forms;
    using GarleLia;

    public partial class MainForm : Form {

        /// <summary>
        /// Represents the method that will handle an Action event.
        /// </summary>
        public void ActionRequested(object sender, CWTabDropTreeDataActionEventArgs e) {
            // Only string payloads are treated as commands, and any other Data value is ignored;
            // the item travels with the command to ParseCommand.
            string Command = e.Data as string;
            if( Command != null )
                ParseCommand( Command, e.Item );
        }

        /// <summary>
        /// Loads the side bars.
        /// </summary>
        private void LoadSideBars() {
            // The calendar is loaded for every user without a rights check, and it reads booking
            // dates from the BookingStart column of the Booking table.
            this.cwCalendar.DBConnection = new CWTabDatabaseDefinition();
            this.cwCalendar.DBConnection.Items.TableName = "Booking";
            this.cwCalendar.DBConnection.Items.DateField = "BookingStart";
            this.cwCalendar.LoadFromDatabase();

            // Each bar from here on needs the matching view rights, both class and item rights
            // where the bar shows a tree of groups; without them the bar is disabled and never
            // gets a connection or data.
            if( DataSystem.User.LocationRights.CanView && DataSystem.User.LocationClassRights.CanView )
            {
                this.cwLocations.Enabled = true;
                this.cwLocations.DBConnection = new CWTabDatabaseDefinition( "Location", "TabDropTreeItem" );
                this.cwLocations.DBConnection.ClassCollection = DataSystem.LocationClasses;
                this.cwLocations.DBConnection.ItemCollection = DataSystem.Locations;
                // The root node is a fresh class object, so all groups hang under one top-level
                // node.
                this.cwLocations.RootNodeObject = DataSystem.CreateLocationClassData();
                this.cwLocations.LoadFromDatabase();
                // Locations is the only tree that is fully expanded after loading.
                this.cwLocations.tree.ExpandAll();
            }
            else
                this.cwLocations.Enabled = false;

            if( DataSystem.User.ClosureRights.CanView && DataSystem.User.ClosureClassRights.CanView )
            {
                this.cwClosures.Enabled = true;
                // Closure rows are drawn at 32 pixels high, taller than the other trees.
                this.cwClosures.tree.ItemHeight = 32;
                this.cwClosures.DBConnection = new CWTabDatabaseDefinition( "Closure", "TabDropTreeItem" );
                this.cwClosures.DBConnection.ClassCollection = DataSystem.LocationClosureClasses;
                this.cwClosures.DBConnection.ItemCollection = DataSystem.LocationClosures;
                // The closures root is named and coloured here instead of keeping the defaults of
                // a fresh class object.
                LocationClosureClassData ClosuresRoot = DataSystem.CreateLocationClosureClassData();
                ClosuresRoot.ColorName = "White";
                ClosuresRoot.Name = "ALL CLOSURES";
                this.cwClosures.RootNodeObject = ClosuresRoot;
                this.cwClosures.LoadFromDatabase();
            }
            else
                this.cwClosures.Enabled = false;

            if( DataSystem.User.CustomerRights.CanView && DataSystem.User.CustomerClassRights.CanView )
            {
                this.cwCustomers.Enabled = true;
                this.cwCustomers.DBConnection = new CWTabDatabaseDefinition( "Customer", "TabDropTreeItem" );
                this.cwCustomers.DBConnection.ClassCollection = DataSystem.CustomerClasses;
                this.cwCustomers.DBConnection.ItemCollection = DataSystem.Customers;
                this.cwCustomers.RootNodeObject = DataSystem.CreateCustomerClassData();
                this.cwCustomers.LoadFromDatabase();
            }
            else
                this.cwCustomers.Enabled = false;

            // The users bar, like the log bar further down, is shown only to administrators,
            // whatever their per-area rights are.
            if( DataSystem.User.IsAdministrator )
            {
                this.cwUsers.Enabled = true;
                this.cwUsers.DBConnection = new CWTabDatabaseDefinition( "Users", "TabDropTreeItem" );
                this.cwUsers.DBConnection.ClassCollection = DataSystem.Users;
                this.cwUsers.LoadFromDatabase();
            }
            else
                this.cwUsers.Enabled = false;

            if( DataSystem.User.BookingRights.CanView )
            {
                this.cwBookings.Enabled = true;
                this.cwBookings.DBConnection = new CWTabDatabaseDefinition( "Bookings", "TabDropTreeItem" );
                // LoadFromDatabase sets the bar up, and LoadBookings then fills it; a null option
                // selects today only.
                this.cwBookings.LoadFromDatabase();
                LoadBookings();
            }
            else
                this.cwBookings.Enabled = false;

            if( DataSystem.User.UsageRights.CanView )
            {
                this.cwUsages.Enabled = true;
                this.cwUsages.DBConnection = new CWTabDatabaseDefinition( "Usages", "TabDropTreeItem" );
                this.cwUsages.DBConnection.ClassCollection = DataSystem.Usages;
                this.cwUsages.LoadFromDatabase();
            }
            else
                this.cwUsages.Enabled = false;

            if( DataSystem.User.SalesTaxRateRights.CanView)
            {
                this.cwSalesTaxRates.Enabled = true;
                this.cwSalesTaxRates.DBConnection = new CWTabDatabaseDefinition( "VATRates", "TabDropTreeItem" );
                this.cwSalesTaxRates.DBConnection.ClassCollection = DataSystem.SalesTaxRates;
                this.cwSalesTaxRates.LoadFromDatabase();
            }
            else
                this.cwSalesTaxRates.Enabled = false;

            if( DataSystem.User.HireableItemClassRights.CanView && DataSystem.User.HireableItemRights.CanView )
            {
                this.cwExtras.Enabled = true;
                this.cwExtras.DBConnection = new CWTabDatabaseDefinition( "Extras", "TabDropTreeItem" );
                this.cwExtras.DBConnection.ClassCollection = DataSystem.ExtraClasses;
                this.cwExtras.DBConnection.ItemCollection = DataSystem.Extras;
                this.cwExtras.RootNodeObject = DataSystem.CreateHireableItemClassData();
                this.cwExtras.LoadFromDatabase();
            }
            else
                this.cwExtras.Enabled = false;

            if( DataSystem.User.IsAdministrator )
            {
                this.cwLog.Enabled = true;
                this.cwLog.DBConnection = new CWTabDatabaseDefinition("Log", "TabDropTreeItem");
                this.cwLog.LoadFromDatabase();
                // The log bar is filled from the entries for its currently selected option.
                LoadLog();
            }
            else
                this.cwLog.Enabled = false;

            // The detail pane shows the startup template until an item is selected.
            this.cwTemplate.SetTemplate("startup.txt");
        }

        /// <summary>
        /// Loads the views.
        /// </summary>
        private void LoadViews() {
            // The timer is enabled only after the diary command has run; from then on
            // tickTimer_Tick drives view ticks and synchronisation.
            ParseCommand( "window.open.diary", null );
            this.tickTimer.Enabled = true;
        }

        private void DataSystem_Action(object sender, CWTabDropTreeDataActionEventArgs e) {
            // Both the data system and the global variables raise this event (they are wired up in
            // LoadDatabase); the item is cast, so an item that is not tree data reaches
            // ActionEvent as null and LogChange skips it.
            ActionEvent( e.Item as CWTabDropTreeData, e.EventType, e.Data );
        }

        public void LogChange(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, string Data ) {
            if( Item == null )
                return;	// Nothing to log
            // Loads from the database are never logged, including the GetFromDatabase events that
            // Synchronise raises, so replaying other machines' changes adds no Log rows.
            if( Action == CWTabDropTreeDataActionType.GetFromDatabase )
                return;	// Nothing to log
            if( Action == CWTabDropTreeDataActionType.Unknown )
                return;	// Nothing to log
            // A modified member is logged as one field row; neither the Delete branch nor the New
            // branch matches afterwards, so nothing else is written.
            if( Action == CWTabDropTreeDataActionType.MemberModified )
                LogModification( Item, Data );
            string SQL;
            // Deletion and creation each add one row naming the item's type and ID with a fixed
            // LogField text and LogLatest false, so the row never counts as a field's latest
            // value. The type name loses its namespace prefix, so Premises2009.LocationData is
            // stored as LocationData, and the date is a #-delimited literal in invariant
            // MM/dd/yyyy HH:mm:ss form.
            if( Action == CWTabDropTreeDataActionType.Delete )
            {
                SQL = "INSERT INTO Log (LogDate, LogUserID, LogDataType, LogDataID, LogField, LogLatest) VALUES (#" + DateTime.Now.ToString( "MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture ) + "#, " + DataSystem.User.ID.ToString() + ", '" + Item.GetType().ToString().Replace( "Premises2009.", "" ) + "', " + Item.ID.ToString() + ", 'OBJECT DELETED', false)";
                CWSystem2.CWDatabase.ExecuteQuery( SQL );
            }
            if( Action == CWTabDropTreeDataActionType.New )
            {
                SQL = "INSERT INTO Log (LogDate, LogUserID, LogDataType, LogDataID, LogField, LogLatest) VALUES (#" + DateTime.Now.ToString( "MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture ) + "#, " + DataSystem.User.ID.ToString() + ", '" + Item.GetType().ToString().Replace( "Premises2009.", "" ) + "', " + Item.ID.ToString() + ", 'OBJECT CREATED', false)";
                CWSystem2.CWDatabase.ExecuteQuery( SQL );
                // After the creation row, every parameter the item reports gets its own value row
                // through LogModification, so a new object's starting values appear in the log; a
                // null list skips this step.
                string[] Members = Item.GetParamList();
                if( Members != null )
                    foreach( string S in Members )
                        LogModification( Item, S );
            }
        }

        /// <summary>
        /// Of the methods shown, only this one inserts rows with LogLatest true, and it first
        /// clears that flag on older rows with the same type, item ID and field, so each triple
        /// keeps one latest row. Quotes are doubled before the names and the value are placed in
        /// the SQL text.
        /// </summary>
        private void LogModification(CWTabDropTreeData Item, string Data ) {
            string TableName = Item.GetType().ToString().Replace( "Premises2009.", "" ).Replace( "'", "''" );
            string OptionName = Data.Replace( "'", "''" );
            string SQL = "UPDATE Log SET LogLatest = false WHERE LogDataType = '" + TableName + "' AND LogDataID = " + Item.ID.ToString() + " AND LogField = '" + OptionName + "'";
            CWSystem2.CWDatabase.ExecuteQuery( SQL );
            // The stored value is read from the item by member name through GetParam at the moment
            // of logging.
            SQL = "INSERT INTO Log (LogDate, LogUserID, LogDataType, LogDataID, LogField, LogNewValue, LogLatest) VALUES (#" + DateTime.Now.ToString( "MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture ) + "#, " + DataSystem.User.ID.ToString() + ", '" + TableName + "', " + Item.ID.ToString() + ", '" + Data.Replace( "'", "''" ) + "', '" + Item.GetParam( Data ).Replace( "'", "''" ) + "', true)";
            CWSystem2.CWDatabase.ExecuteQuery( SQL );
        }

        /// <summary>
        /// Every change takes the same route: logging first, then the image list is rebuilt for
        /// image changes, then the data system and both tab containers are told, and the log bar is
        /// reloaded last so it shows the rows just written. Data that is not a string skips logging
        /// altogether.
        /// </summary>
        public void ActionEvent(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data ) {
            if( Data is string ){
                LogChange( Item, Action, (string )Data );
            }
            if( Item is ImageData )
                this.LoadImageList();
            DataSystem.PassAction( Item, Action, Data );
            // When the changed object is the logged-in user, that user's rights are applied again
            // straight away.
            if( Item == DataSystem.User )
                this.SetUserRights();
            this.cwTabSet1.PassAction( Item, Action, Data );
            this.cwTabPanelControl1.PassAction( Item, Action, Data );
            this.LoadLog();
        }

        private void LoadBookings()
        {
            // With a null option the bookings bar shows today only.
            LoadBookings( null );
        }

        private void LoadLog()
        {
            // The reload uses whatever option the log bar currently has selected.
            this.LoadLog( this.cwLog.SelectedOption );
        }


        private void LoadLog( CWTabDropTreeOption option )
        {
            string marker = "";
            // If not passed any option, get the All Changes block.
            if( (option!=null) && ( option.MatchValue != "" ) )
                marker = "WHERE Log.LogDataType = '" + option.MatchValue.Replace( "'", "''" ) + "' ";

            // Only the 20 newest entries by LogID are fetched, joined to the user table for the
            // user name; a null data set returns and leaves the bar as it was.
            var Entries = CWSystem2.CWDatabase.GetDataSet( "SELECT TOP 20 Log.*, User.UserName " +
                "FROM Log INNER JOIN [User] ON Log.LogUserID = User.UserID " + marker + "ORDER BY Log.LogID DESC" );
            if( Entries == null ) return;

            this.cwLog.Clear();
            // Every row is added between the paired suspend and resume calls on the bar.
            this.cwLog.SuspendResetControls();
            for( var i = 0; i < Entries.Tables[ 0 ].Rows.Count; i++ )
            {
                System.Data.DataRow r = Entries.Tables[ 0 ].Rows[ i ];
                CWTemplateControl c = new CWTemplateControl();

                int dataID = CWSystem2.CWDatabase.GetInt( r, "LogDataID" );
                string dataType = CWSystem2.CWDatabase.GetString(r, "LogDataType");

                // Red marks an entry whose object can no longer be found by its type and ID, and
                // yellow marks the latest recorded value of a field on an object that still
                // exists; all other rows keep the default colour. A missing object wins over
                // LogLatest.
                if( DataSystem.GetObject( dataType, dataID ) == null )
                {
                    c.BackColor = System.Drawing.Color.Red;
                }
                else if( StrToBool( CWSystem2.CWDatabase.GetString( r, "LogLatest" ) ) )
                {
                    c.BackColor = System.Drawing.Color.Yellow;
                }
                c.SetTemplate( Globals.SharedDataPath + @"\Templates\log_short.txt", r );
                // The tag holds the row's LogID.
                c.Tag = CWSystem2.CWDatabase.GetInt( Entries.Tables[ 0 ].Rows[ i ], "LogID" );
                this.cwLog.Add( c );
            }
            this.cwLog.ResumeResetControls();
        }

        /// <summary>
        /// Turns the option's MatchCondition and MatchValue into a date range for
        /// BookingDataCollection.Load. Forward ranges start today at 00:00, and backward ranges end
        /// yesterday at 23:59:59. NEXTWEEKS with 2 gives today up to midnight 14 days ahead;
        /// LASTDAYS with 3 gives the day three days back up to yesterday 23:59:59. An unknown
        /// condition leaves DateTo at DateTime.MaxValue, so every booking from today onward is
        /// listed.
        /// </summary>
        private void LoadBookings(CWTabDropTreeOption option)
        {
            var DateFrom = DateTime.Today;
            var DateTo = DateTime.MaxValue;

            if( option != null )
            {
                // MatchValue is converted once here; only the NEXT and LAST conditions use it.
                var Amount = CWSystem2.CWString.StrToInt( option.MatchValue );
                if( option.MatchCondition == "TODAY" )
                {
                    DateTo = System.DateTime.Today.AddDays( 1 ).AddSeconds( -1 );
                }
                if( option.MatchCondition == "TOMORROW" )
                {
                    DateFrom = System.DateTime.Today.AddDays( 1 );
                    DateTo = System.DateTime.Today.AddDays( 2 ).AddSeconds( -1 );
                }
                if( option.MatchCondition == "NEXTDAYS" )
                {
                    DateTo = System.DateTime.Today.AddDays( Amount );
                }
                if( option.MatchCondition == "NEXTWEEKS" )
                {
                    DateTo = System.DateTime.Today.AddDays( Amount * 7 );
                }
                if( option.MatchCondition == "NEXTMONTHS" )
                {
                    DateTo = System.DateTime.Today.AddMonths( Amount );
                }
                if( option.MatchCondition == "NEXTYEARS" )
                {
                    DateTo = System.DateTime.Today.AddYears( Amount );
                }
                if( option.MatchCondition == "YESTERDAY" )
                {
                    DateFrom = System.DateTime.Today.AddDays( -1 );
                    DateTo = System.DateTime.Today.AddSeconds( -1 );
                }
                if( option.MatchCondition == "LASTDAYS" )
                {
                    DateFrom = System.DateTime.Today.AddDays( -Amount );
                    DateTo = System.DateTime.Today.AddSeconds( -1 );
                }
                if( option.MatchCondition == "LASTWEEKS" )
                {
                    DateFrom = System.DateTime.Today.AddDays( -Amount * 7 );
                    DateTo = System.DateTime.Today.AddSeconds( -1 );
                }
                if( option.MatchCondition == "LASTMONTHS" )
                {
                    DateFrom = System.DateTime.Today.AddMonths( -Amount );
                    DateTo = System.DateTime.Today.AddSeconds( -1 );
                }
                if( option.MatchCondition == "LASTYEARS" )
                {
                    DateFrom = System.DateTime.Today.AddYears( -Amount );
                    DateTo = System.DateTime.Today.AddSeconds( -1 );
                }
            }
            else
                DateTo = DateFrom.AddDays( 1 ).AddMinutes( -1 );

            this.cwBookings.Clear();
            // DoEvents lets the cleared bar repaint before the load starts.
            System.Windows.Forms.Application.DoEvents();

            var Selection = new BookingDataCollection();
            Selection.Load( DateFrom, DateTo, null );
            this.cwBookings.SuspendResetControls();
            for( var i = 0; i < Selection.Count; i++ )
            {
                CWTemplateControl c = new CWTemplateControl();

                c.SetTemplate( Globals.SharedDataPath + @"\Templates\booking_short.txt", null, Selection[ i ] );
                // Each row's tag holds its booking ID.
                c.Tag = Selection[ i ].ID;

                this.cwBookings.Add( c );
            }
            this.cwBookings.ResumeResetControls();
        }

        public void ShowInfo(object sender, ShowInfoEventArgs e ) {
            // Every ShowInfo overload ends in ShowDetails, where null clears the pane.
            this.ShowDetails( e.data );
        }

        public void ShowInfo(CWTabDropTreeData data ) {
            this.ShowDetails( data );
        }

        public void ShowInfo(CWTabTag tag ) {
            // A null tag clears the detail pane instead of showing details.
            if( tag==null )
            {
                this.ShowDetails( null );
                return;
            }
            this.ShowDetails( tag.Data );
        }

        private void LoadImageList()
        {
            // Rebuilds the shared image list: the system images first, in reverse order, then one
            // entry for each image ID from 0 to the highest ID. With 5 system images, image ID 3
            // sits at index 5 + 3 = 8, which is why ImageIndexOffset is set to the system count.
            this.userImageList.Images.Clear();
            MainForm.UserImages = this.userImageList;
            this.cwTabSet1.ImageIndexOffset = this.systemImageList.Images.Count;
            for( var i = this.systemImageList.Images.Count - 1; i >= 0; i-- )
                this.userImageList.Images.Add( this.systemImageList.Images[ i ] );
            var MaxID = DataSystem.Images.GetMaxID();
            for( var i = 0; i <= MaxID; i++ )
            {
                // Gaps in the ID range and images with no data both get system image 0, so every
                // ID keeps its slot.
                var D = DataSystem.Images.Find( i );
                if( D == null )
                    this.userImageList.Images.Add( this.systemImageList.Images[ 0 ] );
                else if( D.InternalImage == null )
                    this.userImageList.Images.Add( this.systemImageList.Images[ 0 ] );
                else
                    this.userImageList.Images.Add( D.InternalImage );
            }
        }
        
        private void cwLocations_ItemAdded( object sender, CWTabItemAddedEventArgs e )
        {
            var Node = e.objectAdded as TreeNode;
            if( Node == null ) return;
            // Nodes added from rows with a non-empty LocationClassName are expanded as soon as
            // they are added.
            if( CWSystem2.CWDatabase.GetString( e.row, "LocationClassName" ) != "" )
                Node.Expand();
        }

        private void btnMainTools_Click( object sender, EventArgs e )
        {
            // The button's X position holds the panel state: at 0 the tool panel is hidden, and
            // this click shows it.
            var Loc = this.btnMainTools.Location;
            if( Loc.X == 0 )
            {
                // The tab panel moves to the right of the tool panel plus 23 pixels, and its width
                // is recomputed so that its right edge stays one pixel inside the client area.
                this.cwTabPanelControl1.Location = new System.Drawing.Point( this.pnlToolPanel.Width + 23, this.cwTabPanelControl1.Location.Y );
                this.cwTabPanelControl1.Size = new System.Drawing.Size( ClientSize.Width - this.cwTabPanelControl1.Location.X - 1, this.cwTabPanelControl1.Size.Height );
                this.btnMainTools.Location = new System.Drawing.Point( this.pnlToolPanel.Width, this.btnMainTools.Location.Y );
                this.pnlToolPanel.Visible = true;
                this.btnMainTools.Image = Resources.TOOLS__2;
            }
            else
            {
                // Hiding reverses the layout: the button returns to X 0 and the tab panel to X 23,
                // with its width recomputed the same way.
                this.pnlToolPanel.Visible = false;
                this.btnMainTools.Location = new System.Drawing.Point( 0, this.btnMainTools.Location.Y );
                this.cwTabPanelControl1.Location = new System.Drawing.Point( 23, this.cwTabPanelControl1.Location.Y );
                this.cwTabPanelControl1.Size = new System.Drawing.Size( ClientSize.Width - this.cwTabPanelControl1.Location.X - 1, this.cwTabPanelControl1.Size.Height );
                this.btnMainTools.Image = Resources.TOOLS__1;
            }
        }

        private void cwLocations_AfterSelect( object sender, CWTabDropTreeEventArgs e )
        {
            this.ShowInfo( e.Node.Tag as CWTabTag );
        }

        /// <summary>
        /// Picks the most specific template for the item: first by item ID, then by image ID, then
        /// by parent ID, then by type, and finally NotFound.txt. The type name is the full name
        /// with its namespace, so a LocationData with ID 12 first tries
        /// Templates\Premises2009.LocationData_ITEM_12.txt.
        /// </summary>
        private void ShowDetails(CWTabDropTreeData data )
        {
            if( data == null )
            {
                this.cwTemplate.Clear();
                return;
            }

            var Type = data.GetType().ToString();
            string usfn, sfn = Globals.SharedDataPath + "Templates\\" + Type;
            string FileName = "";

            usfn = "_ITEM_" + data.ID;
            if( this.TryFileName( sfn + usfn + ".txt" ) != "" )
                FileName = sfn + usfn + ".txt";

            if( FileName == "" )
            {
                usfn = "_IMAGE_" + data.ImageID;
                if( this.TryFileName( sfn + usfn + ".txt" ) != "" )
                    FileName = sfn + usfn + ".txt";
            }

            if( FileName == "" )
            {
                usfn = "_PARENT_" + data.ParentID;
                if( this.TryFileName( sfn + usfn + ".txt" ) != "" )
                    FileName = sfn + usfn + ".txt";
            }

            if( FileName == "" )
            {
                usfn = "";
                if( this.TryFileName( sfn + ".txt" ) != "" )
                    FileName = sfn + ".txt";
            }

            if( FileName == "" )
                FileName = Globals.SharedDataPath + "Templates\\NotFound.txt";

            this.cwTemplate.SetTemplate( FileName, null, data );
        }

        /// <summary>
        /// Tries the name of the file.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <returns></returns>
        private string TryFileName(string FileName)
        {
            // Returns the name when the file exists and an empty string otherwise, which is why
            // callers compare the result with "".
            if( System.IO.File.Exists( FileName ) )
                return FileName;
            return "";
        }

        private void cwCalendar_DateSelected( object sender, DateRangeEventArgs e )
        {
            // Only a diary tab follows the calendar; when any other tab is selected the chosen
            // date is ignored.
            DiaryView View = this.cwTabPanelControl1.GetSelectedTab() as DiaryView;
            if( View == null )
                return;
            View.FirstDate = e.Start;
        }

        private void cwCustomers_AfterSelect( object sender, CWTabDropTreeEventArgs e )
        {
            this.ShowInfo( e.Node.Tag as CWTabTag );
        }

		/// <summary>
		/// Handles the Tick event of the tickTimer control.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void tickTimer_Tick( object sender, EventArgs e ) {
            // The timer is stopped while a tick is handled so that ticks cannot overlap, and the
            // finally block restarts it even if Tick or Synchronise throws.
            this.tickTimer.Enabled = false;
            try {
				var View = this.cwTabPanelControl1.GetSelectedTab() as TabView;
                if( View != null )
                {
                    View.Tick();
                    // The synch countdown moves only while a TabView tab is selected. At zero it
                    // synchronises and resets the count from the SynchPeriod registry value, which
                    // is 60 ticks when unset.
                    this.SynchCounter--;
                    if( this.SynchCounter <= 0 )
                    {
                        this.Synchronise();
                        this.SynchCounter = CWSystem2.CWString.StrToInt( CWSystem2.CWRegistry.GetRegValue( "SynchPeriod", "60" ) );
                    }
				}
            }
            finally {
                this.tickTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Replays each Synch row newer than LastSynchCode, in code order, as a GetFromDatabase
        /// action on a fresh object of the named type. LogChange skips these actions, and they are
        /// still passed on to the data system and the views. GlobalVars rows reload the global
        /// variables instead, and unknown types are ignored. LastSynchCode then moves to the last
        /// row's code, so 41 with rows 42 and 43 becomes 43.
        /// </summary>
        private void Synchronise() {
            if( Globals.EnableMultiUser )
            {
                var Changes = CWSystem2.CWDatabase.GetDataSet( "SELECT * FROM Synch WHERE SynchCode > " + this.LastSynchCode.ToString() + " ORDER BY SynchCode" );
                // A failed query returns before LastSynchCode moves, so the same rows are read
                // again on the next call.
                if( Changes == null )
                    return;
                var Rows = Changes.Tables[ 0 ].Rows.Count;
                for( var i = 0; i < Rows; i++ )
                {
                    var Type = CWSystem2.CWDatabase.GetString( Changes.Tables[ 0 ].Rows[ i ], "SynchType" );
                    if( Type == "BookingData" )
                        this.ActionEvent( DataSystem.CreateBookingData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "CustomerClassData" )
                        this.ActionEvent( DataSystem.CreateCustomerClassData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "CustomerData" )
                        this.ActionEvent( DataSystem.CreateCustomerData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "GlobalVars" )
                        Globals.LoadVariablesFromDatabase();
                    if( Type == "HireableItemClassData" )
                        this.ActionEvent( DataSystem.CreateHireableItemClassData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "HireableItemData" )
                        this.ActionEvent( DataSystem.CreateHireableItemData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "ImageData" )
                        this.ActionEvent( DataSystem.CreateImageData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "InvoiceData" )
                        this.ActionEvent( DataSystem.CreateInvoiceData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "LocationChargeData" )
                        this.ActionEvent( DataSystem.CreateLocationChargeData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "LocationClassData" )
                        this.ActionEvent( DataSystem.CreateLocationClassData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "LocationClosureClassData" )
                        this.ActionEvent( DataSystem.CreateLocationClosureClassData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "LocationClosureData" )
                        this.ActionEvent( DataSystem.CreateLocationClosureData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "LocationData" )
                        this.ActionEvent( DataSystem.CreateLocationData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "PaymentAllocationData" )
                        this.ActionEvent( DataSystem.CreatePaymentAllocationData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "PaymentData" )
                        this.ActionEvent( DataSystem.CreatePaymentData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "TransactionData" )
                        this.ActionEvent( DataSystem.CreateTransactionData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "UsageData" )
                        this.ActionEvent( DataSystem.CreateUsageData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "UserData" )
                        this.ActionEvent( DataSystem.CreateUserData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                    if( Type == "VATRateData" )
                        this.ActionEvent( DataSystem.CreateSalesTaxRateData(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE" );
                }
                if( Rows > 0 )
                    this.LastSynchCode = CWSystem2.CWDatabase.GetInt( Changes.Tables[ 0 ].Rows[ Rows - 1 ], "SynchCode" );
            }
            // Completed bookings are updated on every call, whether or not multi-user is enabled.
            BookingDataCollection.SetCompletedBookings();
        }

        private void cwLocations_AfterItemMove( object sender, CWTabDropTreeMovedEventArgs e )
        {
            // Only a moved location item is handled: moving a class node throws, and for an item
            // its current parent is set again and saved under the "Class" member before the move
            // is allowed.
            if( e.fromNode != null )
            {
                var T = e.fromNode.Tag as CWTabTag;
                if( T != null )
                {
                    if( T.ClassNode )
                        throw new NotImplementedException( "Class nodes cannot be moved yet!" );
                    var D = T.Data as LocationData;
                    if( D != null )
                    {
                        D.SetParent( D.ParentID );
                        D.Save( "Class" );	// This forces AfterItemMove to remove the item from its old parent
                    }
                }
            }
            // Once no exception has been thrown, the move is always allowed.
            e.Cancel = false;
        }

		#region Context Menu Click Handlers

		private void mnuEditItem_Click( object sender, EventArgs e ) {
            // Each context menu item passes a command word to the command helpers; the top-level
            // add passes an explicit null as its second argument, and the sub-group add does not.
            CreateAndRunCommand( "edit" );
        }
        private void mnuAddSubGroup_Click( object sender, EventArgs e ) {
            CreateAndRunCommand( "new" );
        }
        private void mnuAddTopLevel_Click( object sender, EventArgs e ) {
            CreateAndRunCommand( "new", null );
        }
        private void mnuAddItem_Click( object sender, EventArgs e ) {
            CreateAndRunClassItemCommand( "new" );
        }
		#endregion
	}
}
