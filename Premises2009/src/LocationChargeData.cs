/*
 * Holds one location charge from the LocationCharge table, with its linked locations in
 * LocationChargeLocation, and decides whether the charge applies to a booking. LoadData fills the
 * fields from a row, then resolves the customer class, locations, icon and usage through
 * MainForm.DataSystem. Save writes the row back, and writes the location links only on the first
 * insert. IsRateValid and GetRateTimeSlots test a booking against the locations, customer class,
 * usage, date range and weekdays. GetRateTimeSlots also checks the sale window and turns the start
 * and end times of day into 15-minute slot numbers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class LocationChargeData:PremisesData
	{
		private CWWeekdayFlags fDaysOfWeek = new CWWeekdayFlags( "SMTWTFS" );
		/// <summary>
		/// The default end is 23:59 on the unassigned date and the default start is its midnight,
		/// so the default time window runs from 00:00 to 23:59; GetRateTimeSlots turns that into
		/// slots 0 to 94.
		/// </summary>
		private DateTime fEndDate = CWDateTime.UnassignedDate.Date.AddDays(1).AddMinutes(-1);
		private DateTime fStartDate = CWDateTime.UnassignedDate.Date;
		private double fCharge;
		private int fCustomerClassID;
		private int fLocationClassID;
		private int fLocationID;
		private LocationChargeType fRateType;
		private int fTariffSet;
		/// <summary>
		/// The Priority setter keeps this within 0 to 9; it stays 5 until it is set or loaded.
		/// </summary>
		private int fPriority = 5;
		private bool fChargeIsPercent;
		
		public CustomerClassData CustomerClass;
		public UsageData Usage;
		public DateTime FirstSaleDate = CWDateTime.UnassignedDate;
		public DateTime LastSaleDate = CWDateTime.UnassignedDate;
		/// <summary>
		/// An empty list means the charge is not limited to any location: GetLocations then returns
		/// every location, and both Is methods skip the location test.
		/// </summary>
		public LocationDataCollection Locations = new LocationDataCollection();
		public bool LocationsAND;
		
		
		public double Charge
		{
			get { return fCharge; }
			set { fCharge = value; }
		}

		public CWWeekdayFlags DaysOfWeek
		{
			get { return fDaysOfWeek; }
			set { fDaysOfWeek = value; }
		}

		public DateTime EndDate
		{
			get { return fEndDate; }
			set { fEndDate = value; }
		}
		
		public int LocationID
		{
			get { return fLocationID; }
		}

		public LocationChargeType RateType
		{
			get { return fRateType; }
			set { fRateType = value; }
		}

		public DateTime StartDate
		{
			get { return fStartDate; }
			set { fStartDate = value; }
		}

		public int TariffSet
		{
			get { return fTariffSet; }
			set { fTariffSet = value; }
		}

		public bool ChargeIsPercent
		{
			get { return fChargeIsPercent; }
			set { fChargeIsPercent = value; }	
		}

		public int Priority
		{
			get { return fPriority; }
			set
			{
				// LoadData goes through this setter, so a stored priority outside 0 to 9 makes
				// LoadData throw after the earlier fields have already been set.
				if( value <0 || value > 9 )
				{
					throw new ArgumentException( "Priority must be between 0 and 9 inclusive." );
				}
				
				fPriority = value;
			}
		}

		public LocationDataCollection GetLocations()
		{
			if( Locations.Count > 0 ) return this.Locations;
			return MainForm.DataSystem.Locations;
		}
		
		protected override string DoGetParam( string ParamName )
		{
			if( ParamName == "Charge" )
			{
				// For example, 12.5 shows as "12.50 %" when it is a percentage; otherwise it shows
				// as the currency symbol, a space and "12.50", with thousands separators from
				// 1,000 up.
				if( this.fChargeIsPercent ) return String.Format( "{0:0.00} %", Charge );
				return MainForm.Globals.CurrencySymbol + " " + Charge.ToString( "#,##0.00" );
			}
			if( ParamName == "CustomerClassID" ) return fCustomerClassID.ToString();
			if( ParamName == "DaysOfWeek" ) return fDaysOfWeek.ToFriendlyString();
			if( ParamName == "EndDate" ) return fEndDate.ToString( "dd MMM yyyy" );
			if( ParamName == "EndTime" ) return fEndDate.ToString( "HH:mm" );
			if( ParamName == "LocationClassID" ) return fLocationClassID.ToString();	
			if( ParamName == "LocationID" ) return fLocationID.ToString();
			if( ParamName == "RateType" ) return LocationChargeTypeString.ToString( fRateType );
			if( ParamName == "StartDate" ) return fStartDate.ToString( "dd MMM yyyy" );
			if( ParamName == "StartTime" ) return fStartDate.ToString( "HH:mm" );
			if( ParamName == "TariffSet" ) return fTariffSet.ToString();
			if( ParamName == "ChargeIsPercent" ) return CWString2.BoolToYesNo( fChargeIsPercent );
			if( ParamName == "Priority" ) return fPriority.ToString();
				// A dotted name such as "CustomerClass.Name" is split at its first dot and the
				// rest goes to that object's GetParam. Any other prefix, or a null object, gives
				// "(null)"; a leading dot gives "(unknown field)".
				int i = ParamName.IndexOf( "." );
				if( i > 0 )
				{
					string first = ParamName.Substring( 0, i );
					string second = ParamName.Substring( i+1 );
					CWTabDropTreeData obj = null;
					if( first == "CustomerClass" ) obj = this.CustomerClass;
					if( first == "Image" ) obj = this.IconImage;
					if( obj == null ) return "(null)";
					return obj.GetParam( second );
				}
				return "(unknown field)";
		}

		public LocationChargeData()
		{	
		}

		/// <summary>
		/// If the query returns null or no row has this ID, the object keeps its default values.
		/// </summary>
		public LocationChargeData( int ID )
		{
			DataSet ds;

			string sql = "SELECT * FROM LocationCharge WHERE ChargeID = " + ID.ToString();
			ds = CWDatabase.GetDataSet( sql );
			if( ds != null && ds.Tables[0].Rows.Count > 0 )
			{
				this.LoadData( ds.Tables[0].Rows[0] );
			}
		}

		public LocationChargeData( DataRow row )
		{
			LoadData( row );
		}
		
		public void Reload()
		{
			DataSet ds;

			string sql = "SELECT * FROM LocationCharge WHERE ChargeID = " + ID.ToString();
			ds = CWDatabase.GetDataSet( sql );
			if( ds == null ) return;
			if( ds.Tables[0].Rows.Count == 0 ) return;
			LoadData( ds.Tables[0].Rows[0] );
		}

		/// <summary>
		/// ID is read before SetLocations, because SetLocations loads the links by this ID.
		/// </summary>
		public void LoadData( DataRow row )
		{
			Charge = CWDatabase.GetDouble( row, "Charge" );
			ID = CWDatabase.GetInt( row, "ChargeID" );
			DaysOfWeek = new CWWeekdayFlags( CWDatabase.GetString( row, "DaysOfWeek" ) );
			EndDate = CWDatabase.GetDateTime( row, "EndDate" );
			StartDate = CWDatabase.GetDateTime( row, "StartDate" );
			Name = CWDatabase.GetString( row, "TariffName" );
			TariffSet = CWDatabase.GetInt( row, "TariffSet" );
			ChargeIsPercent = MainForm.StrToBool( CWDatabase.GetString( row, "ChargePercent" ) );
			LocationsAND = MainForm.StrToBool( CWDatabase.GetString( row, "LocationsAND" ) );
			Priority = CWDatabase.GetInt( row, "Priority" );
			FirstSaleDate = CWDatabase.GetDateTime( row, "FirstSaleDate" );
			LastSaleDate = CWDatabase.GetDateTime( row, "LastSaleDate" );
			

			SetCustomerClass( CWDatabase.GetInt( row, "CustomerClassID" ) );
			SetLocations();
			SetImage( CWDatabase.GetInt( row, "IconImageID" ) );
			SetUsage( CWDatabase.GetInt( row, "UsageID" ) );

			// Any exception while reading or converting RateType is swallowed, and RateType keeps
			// its earlier value.
			try
			{
				RateType = (LocationChargeType) CWDatabase.GetInt( row, "RateType" );
			}
			catch( Exception ) {}
		}

		public void SetUsage( int UsageID )
		{
			this.SetUsage( MainForm.DataSystem.Usages.Find( UsageID ) );
		}

		public void SetUsage( UsageData Usage )
		{
			this.Usage = Usage;
		}

		/// <summary>
		/// Keeps fCustomerClassID in step with CustomerClass: an ID that Find does not resolve
		/// stores 0, not the requested ID.
		/// </summary>
		public void SetCustomerClass( int CustomerClassID )
		{
			this.CustomerClass = MainForm.DataSystem.CustomerClasses.Find( CustomerClassID );
			if( CustomerClass == null )
			{
				this.fCustomerClassID = 0;
			}
			else
			{
				fCustomerClassID = CustomerClass.ID;
			}
		}

		public void SetCustomerClass( CustomerClassData CustomerClass )
		{
			this.CustomerClass = CustomerClass;
			if( CustomerClass == null )
			{
				this.fCustomerClassID = 0;
			}
			else
			{
				fCustomerClassID = CustomerClass.ID;
			}
		}
		
		public void SetLocations()
		{
			// Replaces the list with the stored links, which discards any unsaved SetLocation
			// changes.
			this.Locations = LocationDataCollection.GetLocationsForCharge( this.ID );
		}

		/// <summary>
		/// Changes only the in-memory list. Membership is checked first, so a location is never
		/// added twice, and the list is sorted again after each change.
		/// </summary>
		public void SetLocation( LocationData Location, bool Include )
		{
			if( Include )
			{
				if( !Locations.Contains( Location ) )
				{
					Locations.Add( Location );
					Locations.Sort();
				}
			}
			else
			{
				if( Locations.Contains( Location ) )
				{
					Locations.Remove( Location );
					Locations.Sort();
				}
			}
		}
		
		public void SaveLocations( string ActionData )
		{
			// Replaces every link for this charge: all existing rows are deleted, then one row is
			// inserted per listed location. A null ActionData skips the notification, as Save
			// does.
			CWDatabase.ExecuteQuery( "DELETE FROM LocationChargeLocation WHERE ChargeID = " + ID.ToString() );

			for( int i=0; i<Locations.Count; i++ )
			{
				CWDatabase.ExecuteQuery( "INSERT INTO LocationChargeLocation (ChargeID, LocationID) VALUES (" + ID.ToString() + ", " + Locations[i].ID.ToString() + ")" );
			}

			if( ActionData != null ) this.DoAction( CWTabDropTreeDataActionType.DatabaseRowUpdated, ActionData );
		}
		
		public override void Save( string ActionData )
		{
			CWTabDropTreeDataActionType action = CWTabDropTreeDataActionType.DatabaseRowInserted;
			// An ID above zero means the row already exists; the action is chosen before Execute's
			// result is stored in ID.
			if( ID > 0 ) action = CWTabDropTreeDataActionType.DatabaseRowUpdated;

			CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo( "LocationCharge", "ChargeID", ID );
			save.AddField( "Charge", Charge );
			save.AddField( "CustomerClassID", CustomerClass );
			save.AddField( "DaysOfWeek", DaysOfWeek.ToDatabaseString() );
			save.AddField( "EndDate", EndDate );
			save.AddField( "RateType", (int) RateType );
			save.AddField( "StartDate", StartDate );
			save.AddField( "TariffName", Name );
			save.AddField( "TariffSet", TariffSet );
			save.AddField( "ChargePercent", ChargeIsPercent );
			save.AddField( "IconImageID", ImageID );
			save.AddField( "UsageID", Usage );
			save.AddField( "Priority", Priority );
			save.AddField( "LocationsAND", LocationsAND );
			save.AddField( "FirstSaleDate", FirstSaleDate );
			save.AddField( "LastSaleDate", LastSaleDate );
			ID = save.Execute();

			// Links are written only on the first insert, after Execute has supplied the ID. After
			// an update, the caller must call SaveLocations to store location changes.
			if( action == CWTabDropTreeDataActionType.DatabaseRowInserted )
			{
				this.SaveLocations( null );
			}

			if( ActionData != null ) DoAction( action, ActionData );
		}

		public override string ToSortString()
		{
			return fDaysOfWeek.ToDatabaseString() + this.Name;
		}
		
		protected override void DoPassAction( CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data )
		{
			if( Item == this || Action == CWTabDropTreeDataActionType.ReloadJustThisItem )
			{
				Reload();
			}
		}

		public void LoadIntoListViewItem( ListViewItem lvi, ListView lv )
		{
			if( lvi == null ) return;
			lvi.SubItems.Clear();
			lvi.Text = Name;
			// The icon index is offset by the number of system images, so icon ID 0 maps to the
			// first index after them.
			lvi.ImageIndex = ImageID + MainForm.SystemImages.Images.Count;
			lvi.SubItems.Add( GetParam( "RateType" ) );
			lvi.SubItems.Add( GetParam( "Charge" ) );
			lvi.Tag = this;
		}


		public void Delete( LocationChargeDataCollection owner )
		{
			CWDatabase.ExecuteQuery( "DELETE FROM LocationCharge WHERE ChargeID = " + this.ID.ToString() );
			owner.Remove( this );
			DoAction( CWTabDropTreeDataActionType.DatabaseRowDeleted, "Deleted" );
		}

		public static int GetQuarterFromTime( TimeSpan time )
		{
			// Numbers the 15-minute slots of the day from midnight and drops leftover minutes and
			// seconds: 09:40 gives 9*4 + 40/15 = 36 + 2 = 38.
			return time.Hours * 4 + time.Minutes / 15;
		}

		public static TimeSpan GetTimeFromQuarter( int Quarter )
		{
			// The inverse, at slot starts: 38 gives 570 minutes, which is 09:30.
			return new TimeSpan( 0, Quarter * 15, 0 );
		}

		#region Is methods
		/// <summary>
		/// Passes only if every test passes. A time of TimeSpan.MaxValue means no single time is
		/// tested; instead, the booking's own span must overlap the charge's time window.
		/// </summary>
		public bool IsRateValid( BookingData booking, TimeSpan time )
		{
			int i;
			// In AND mode, every booking location must be in this charge's list, so a booking with
			// no locations passes. In OR mode, at least one must be, so a booking with none fails
			// unless the charge's list is empty.
			if( LocationsAND )
			{
				for( i=0; i<booking.Locations.Count; i++ )
				{
					if( !(this.Locations.Contains( booking.Locations[i] ) ) && this.Locations.Count > 0 ) return false;
				}
			}
			else
			{
				bool pass = false;
				for( i=0; i<booking.Locations.Count; i++ )
				{
					if( this.Locations.Contains( booking.Locations[i] ) ) pass = true;
				}
				if( !pass && this.Locations.Count > 0 ) return false;
			}
			
			
			
			// A set customer class needs a booking customer of that very class; a charge with no
			// class or no usage accepts any.
			if( CustomerClass != null && ( booking.Customer == null || CustomerClass != booking.Customer.Class ) ) return false;
			if( Usage != null && Usage != booking.Usage ) return false;

			DateTime tempDate;
			tempDate = this.StartDate;
			// An unassigned start date sets no lower bound. The end date is compared as a whole
			// day, so a booking that ends on the charge's end date still passes.
			if( tempDate.Date != CWDateTime.UnassignedDate.Date && tempDate.Date > booking.BookingStart.Date ) return false;
			tempDate = this.EndDate;
			if( tempDate.Date < booking.BookingEnd.Date ) return false;
			
			if( !this.DaysOfWeek.IsDaySet( booking.BookingStart.DayOfWeek ) ) return false;

			if( time != TimeSpan.MaxValue )
			{
				// A single time uses a half-open window: with 09:00 to 17:00, 09:00 passes and
				// 17:00 fails.
				if( time < this.StartDate.TimeOfDay ) return false;
				if( time >= this.EndDate.TimeOfDay ) return false;
			}
			else
			{
				// Without a time the test is for overlap, and touching times count: a booking from
				// 17:00 to 18:00 passes a 09:00 to 17:00 charge.
				if( booking.BookingStart.TimeOfDay > this.EndDate.TimeOfDay ) return false;
				if( booking.BookingEnd.TimeOfDay < this.StartDate.TimeOfDay ) return false;
			}
				
			return true;
		}

		

		/// <summary>
		/// Returns false without touching FirstSlot and LastSlot when the charge does not apply. On
		/// success they hold the first and last quarter slots of the time window, both inclusive.
		/// </summary>
		public bool GetRateTimeSlots( BookingData booking, ref int FirstSlot, ref int LastSlot )
		{
			if( this.FirstSaleDate != CWDateTime.UnassignedDate )
			{
				// The sale window is judged by today for an unsaved booking (ID 0) and by BookedOn
				// for a saved one; each bound applies only when it is assigned.
				if( booking.ID == 0 )
				{
					if( DateTime.Today < this.FirstSaleDate.Date ) return false;
				}
				else
				{
					if( booking.BookedOn < this.FirstSaleDate.Date ) return false;
				}
			}
			
			if( this.LastSaleDate != CWDateTime.UnassignedDate )
			{
				if( booking.ID == 0 )
				{
					if( DateTime.Today > this.LastSaleDate.Date ) return false;
				}
				else
				{
					if( booking.BookedOn > this.LastSaleDate.Date ) return false;
				}
			}
			
			int i;
			if( Locations.Count > 0 )
			{
				// In AND mode here, every charge location must be among the booking's, which is
				// the reverse of the test in IsRateValid.
				if( LocationsAND )
				{
					for( i=0; i<Locations.Count; i++ )
					{
						if( !booking.Locations.Contains( Locations[i] ) ) return false;
					}
				}
				else
				{
					bool passed = false;
					for( i=0; i<booking.Locations.Count; i++ )
					{
						if( this.Locations.Contains( booking.Locations[i] ) ) passed = true;
					}
					if( !passed ) return false;
				}
			}

			if( CustomerClass != null )
			{
				if( booking.Customer == null )
				{
					return false;
				}

				if( CustomerClass != booking.Customer.Class ) return false;
			}

			if( Usage != null && Usage != booking.Usage ) return false;

			if( this.StartDate.Date != CWDateTime.UnassignedDate.Date && this.StartDate.Date > booking.BookingStart.Date ) return false;
			// Here an unassigned end date also sets no bound.
			if( this.EndDate.Date != CWDateTime.UnassignedDate.Date && this.EndDate.Date < booking.BookingEnd.Date ) return false;

			if( !DaysOfWeek.IsDaySet( booking.BookingStart.DayOfWeek ) ) return false;

			// For a 09:00 to 17:00 charge, FirstSlot is 36 and LastSlot is 68 - 1 = 67, the slot
			// that starts at 16:45.
			FirstSlot = GetQuarterFromTime( StartDate.TimeOfDay );
			LastSlot = GetQuarterFromTime( EndDate.TimeOfDay ) - 1;

			return true;
		}
		#endregion
	}
}
