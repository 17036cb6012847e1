/*
 * Defines two database-backed records, a location feature class and a location feature, each
 * loaded from a DataRow, re-read by its ID, and written back with a save-info object. A feature
 * links to its class and to an optional upgrade feature by looking their stored IDs up in the
 * shared DataSystem collections. Both answer named parameter requests, and a dotted name passes
 * the rest of the name on to a linked object.
 */
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class LocationFeatureClassData:PremisesData
	{
		/// <summary>
		/// Read as an integer column and cast. If reading it throws, the previous value is kept,
		/// which for a new object is the enum's zero value.
		/// </summary>
		public LocationFeatureClassType ClassType;
		public int Index;
		
		public LocationFeatureClassData()
		{
			IconImage = MainForm.DataSystem.CreateImageData();
		}
		
		public LocationFeatureClassData(int ID)
		{
			IconImage = MainForm.DataSystem.CreateImageData();
			this.ID = ID;
			// If no row matches, the object keeps this ID with default fields.
			Reload();
		}

		public LocationFeatureClassData( DataRow row )
		{
			LoadData( row );
		}

		public void Reload()
		{
			// Returns early, leaving every field unchanged, when the query gives no DataSet or no
			// rows.
			DataSet ds = CWDatabase.GetDataSet( "SELECT * FROM LocationFeatureClass WHERE LocationFeatureClassID = " + ID.ToString() );
			if( ds == null ) return;
			if( ds.Tables[0].Rows.Count == 0 ) return;
			LoadData( ds.Tables[0].Rows[0] );
		}

		public void LoadData( DataRow row )
		{
			ID = CWDatabase.GetInt( row, "LocationFeatureClassID" );
			Name = CWDatabase.GetString( row, "LocationFeatureClassName" );
			Index = CWDatabase.GetInt( row, "LocationFeatureClassIndex" );
			Archived = MainForm.StrToBool( CWDatabase.GetString( row, "Archived" ) );

			ImageID = CWDatabase.GetInt( row, "LocationFeatureClassIconID" );
			SetImage( ImageID );
			
			// Any exception while reading the type column is swallowed here, so the other fields
			// still load.
			try
			{
				ClassType = (LocationFeatureClassType) CWDatabase.GetInt( row, "LocationFeatureClassType" );
			}
			catch( System.Exception ) {}
		}

		public override string ToSortString()
		{
			return Index.ToString();
		}

		protected override void DoPassAction( CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data )
		{
			// Reloads when this object is the target, and also for any ReloadJustThisItem action
			// whatever the item.
			if( Item == this || Action == CWTabDropTreeDataActionType.ReloadJustThisItem )
			{
				Reload();
			}
		}
		
		protected override string DoGetParam( string ParamName )
		{
			if( ParamName == "Type" ) return LocationFeatureClassTypeString.ToString( ClassType );
			if( ParamName == "Index" ) return Index.ToString();
			// A name such as "Image.X.Y" splits at the first dot into "Image" and "X.Y". The
			// remainder goes to the linked object's GetParam, so deeper paths chain. A leading dot
			// (i == 0) or no dot gives "(unknown field)", and an unrecognised prefix gives
			// "(null)".
			int i = ParamName.IndexOf( "." );
			if( i > 0 )
			{
				string first = ParamName.Substring( 0, i );
				string second = ParamName.Substring( i+1 );
				CWTabDropTreeData obj = null;
				if( first == "Image" ) obj = this.IconImage;
				if( obj == null ) return "(null)";
				return obj.GetParam( second );
			}
			return "(unknown field)";
		}

		public override void Save( string ActionData )
		{
			// An ID above zero means the row exists and is updated. Zero or below inserts, and ID
			// then takes the value returned by Execute.
			CWTabDropTreeDataActionType action = CWTabDropTreeDataActionType.DatabaseRowInserted;
			if( ID > 0 ) action = CWTabDropTreeDataActionType.DatabaseRowUpdated;

			CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo( "LocationFeatureClass", "LocationFeatureClassID", ID );
			save.AddField( "LocationFeatureClassName", Name );
			save.AddField( "LocationFeatureClassType", (int) ClassType );
			save.AddField( "LocationFeatureClassIconID", IconImage );
			save.AddField( "LocationFeatureClassIndex", Index );
			save.AddField( "Archived", Archived );
			ID = save.Execute();
			// Listeners are only notified when ActionData is non-null.
			if( ActionData != null ) DoAction( action, ActionData );
		}
	}

	public class LocationFeatureData:PremisesData
	{
		/// <summary>
		/// Replaced in LoadData by the entry found in LocationFeatureGroups, so the instance
		/// created in the constructors is not kept after loading.
		/// </summary>
		public LocationFeatureClassData Class;
		/// <summary>
		/// Another feature this one upgrades to, resolved from LocationFeatures by ID.
		/// </summary>
		public LocationFeatureData UpgradeTo;
		public int Index;

		public LocationFeatureData()
		{
			Class = MainForm.DataSystem.CreateLocationFeatureClassData();
			IconImage = MainForm.DataSystem.CreateImageData();
		}
		
		public LocationFeatureData(int ID)
		{
			Class = MainForm.DataSystem.CreateLocationFeatureClassData();
			IconImage = MainForm.DataSystem.CreateImageData();
			this.ID = ID;
			Reload();
		}

		public LocationFeatureData( DataRow row )
		{
			Class = MainForm.DataSystem.CreateLocationFeatureClassData();
			IconImage = MainForm.DataSystem.CreateImageData();
			LoadData( row );
		}

		public void Reload()
		{
			DataSet ds = CWDatabase.GetDataSet( "SELECT * FROM LocationFeature WHERE LocationFeatureID = " + ID.ToString() );
			if( ds == null ) return;
			if( ds.Tables[0].Rows.Count == 0 ) return;
			LoadData( ds.Tables[0].Rows[0] );
		}

		public void LoadData( DataRow row )
		{
			ID = CWDatabase.GetInt( row, "LocationFeatureID" );
			Name = CWDatabase.GetString( row, "LocationFeatureName" );
			Index = CWDatabase.GetInt( row, "LocationFeatureIndex" );
			Archived = MainForm.StrToBool( CWDatabase.GetString( row, "Archived" ) );

			// The class ID is kept in ParentID as well as being resolved into Class.
			ParentID = CWDatabase.GetInt( row, "LocationFeatureClassID" );
			SetGroup( ParentID );

			ImageID = CWDatabase.GetInt( row, "LocationFeatureIconID" );
			SetImage( ImageID );

			// The upgrade ID is not stored separately; only the object returned by Find is kept.
			SetUpgradeTo( CWDatabase.GetInt( row, "LocationFeatureUpgradeID" ) );
		}

		public void SetGroup( int GroupID )
		{
			Class = MainForm.DataSystem.LocationFeatureGroups.Find( GroupID );
		}

		public void SetUpgradeTo( int UpgradeToID )
		{
			UpgradeTo = MainForm.DataSystem.LocationFeatures.Find( UpgradeToID );
		}
		
		public override string ToSortString()
		{
			return Index.ToString();
		}

		protected override void DoPassAction( CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data )
		{
			if( Item == this || Action == CWTabDropTreeDataActionType.ReloadJustThisItem )
			{
				Reload();
			}
		}
		
		protected override string DoGetParam( string ParamName )
		{
			if( ParamName == "Index" ) return Index.ToString();
			int i = ParamName.IndexOf( "." );
			if( i > 0 )
			{
				string first = ParamName.Substring( 0, i );
				string second = ParamName.Substring( i+1 );
				CWTabDropTreeData obj = null;
				// Accepts "Class.", "Image." and "Upgrade." prefixes, so "Upgrade.Class.Index"
				// walks two links.
				if( first == "Class" ) obj = this.Class;
				if( first == "Image" ) obj = this.IconImage;
				if( first == "Upgrade" ) obj = this.UpgradeTo;
				if( obj == null ) return "(null)";
				return obj.GetParam( second );
			}
			return "(unknown field)";
		}

		public override void Save( string ActionData )
		{
			CWTabDropTreeDataActionType action = CWTabDropTreeDataActionType.DatabaseRowInserted;
			if( ID > 0 ) action = CWTabDropTreeDataActionType.DatabaseRowUpdated;

			CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo( "LocationFeature", "LocationFeatureID", ID );
			save.AddField( "LocationFeatureName", Name );
			// The linked objects are passed to AddField rather than their IDs.
			save.AddField( "LocationFeatureClassID", Class );
			save.AddField( "LocationFeatureIconID", IconImage );
			save.AddField( "LocationFeatureUpgradeID", UpgradeTo );
			save.AddField( "LocationFeatureIndex", Index );
			save.AddField( "Archived", Archived );
			ID = save.Execute();
			if( ActionData != null ) DoAction( action, ActionData );
		}
	}
}
