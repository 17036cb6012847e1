using System;
using System.Data;
using System.Drawing;

using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for LocationClosureData.
	/// </summary>
	public class LocationClosureData : PremisesData
	{
		// Closure begins at the start of this date
		public DateTime StartDate = System.DateTime.Today;
		// Closure ends at the end of this date 
		public DateTime EndDate = System.DateTime.Today;
		// The days of the week that closure affects
		public CWWeekdayFlags DaysOfWeek = new CWWeekdayFlags("SMTWTFS");
		public int ImageIndex = -1;
		public int Priority = 0;
		// Helper flags for display purpose
		public bool OneDay = true;
		public bool AllDay = true;

		public LocationData Location = null;
		public int LocationID
		{
			get
			{
				if (Location == null)
					return 0;
				else
					return Location.ID;
			}
		}

		public LocationClassData LocationGroup = null;
		public int LocationGroupID
		{
			get
			{
				if (LocationGroup == null)
					return 0;
				else
					return LocationGroup.ID;
			}
		}

		public LocationClosureClassData Class = null;

		public Color colorA0 = Color.White;
		public Color colorA1 = Color.Black;
		public Color colorB0 = Color.White;
		public Color colorB1 = Color.Black;

		/// <summary>
		/// Allocate structure with reasonable defaults.
		/// </summary>
		public LocationClosureData()
		{
		}

		/// <summary>
		/// Allocate structure with database ID.
		/// </summary>
		public LocationClosureData(int ID)
		{
			this.ID = ID;
		}

		/// <summary>
		/// Creates a LocationClosure with data from row.
		/// This is used by the constructor
		/// </summary>
		/// <param name="row">Database row containing the data.</param>
		public LocationClosureData(System.Data.DataRow row)
		{
			LoadData(row);
		}

		/// <summary>
		/// Reload the closure data from SQL.
		/// </summary>
		public void Reload()
		{
			DataSet data = CWDatabase.GetDataSet("SELECT * FROM Closure WHERE ClosureID = " + this.ID.ToString());
			if (data == null)
				return;
			if (data.Tables[0].Rows.Count == 0)
				return;
			LoadData(data.Tables[0].Rows[0]);
		}

		public override void SetParent(int ParentID)
		{
			this.ParentID = ParentID;
			Class = MainForm.DataSystem.LocationClosureClasses.Find(ParentID);
			if (Class == null)
				Class = MainForm.DataSystem.CreateLocationClosureClassData();
			this.ParentID = Class.ID;
			ImageID = Class.ImageID;
			SetColours();
		}

		public override void SetParent(CWTabDropTreeData Parent)
		{
			LocationClosureClassData cc = Parent as LocationClosureClassData;
			if (cc == null)
				return;
			this.Class = cc;
			ParentID = Class.ID;
			ImageID = Class.ImageID;
			SetColours();
		}

		private void SetColours()	
		{
			Color c = Class.ClosureColor;
			colorA0 = Color.FromArgb(128 + (c.R/2), 128 + (c.G/2), 128 + (c.B/2));
			colorA1 = Color.FromArgb(240 + (c.R/16), 240 + (c.G/16), 240 + (c.B/16));
			colorB0 = Color.FromArgb(64 + (c.R*3/4), 64 + (c.G*3/4), 64 + (c.B*3/4));
			colorB1 = Color.FromArgb(240 + (c.R/16), 224 + (c.G/8), 224 + (c.B/8));
		}

		// Set the location for the closure
		public void SetLocation(int LocationID)
		{
			if (LocationID == 0)
				Location = null;
			else
				Location = MainForm.DataSystem.Locations.Find(LocationID);
		}

		public void SetLocation(LocationData Location)
		{
			this.Location = Location;
		}

		// Set the location group for the closure
		public void SetLocationGroup(int LocationGroupID)
		{
			if (LocationGroupID == 0)
				LocationGroup = null;
			else
				LocationGroup = MainForm.DataSystem.LocationClasses.Find(LocationGroupID);
		}

		public void SetLocationGroup(LocationClassData LocationGroup)
		{
			this.LocationGroup = LocationGroup;
		}

		/// <summary>
		/// Checks that the closure times are properly set given the
		/// StartDate and EndDate. They are checked for 
		/// OneDay and AllDay flags
		/// </summary>
		public void CheckDates()
		{
			OneDay = (StartDate.Date == EndDate.Date);
			AllDay = StartDate.TimeOfDay == new TimeSpan(0, 0, 0) && EndDate.TimeOfDay == new TimeSpan(23, 59, 59);
		}

		// Load the closure data from SQL table row
		public void LoadData(System.Data.DataRow row)
		{
			ID = CWDatabase.GetInt(row, "ClosureID");
			
			StartDate = CWDatabase.GetDateTime(row, "ClosureStart");
			EndDate = CWDatabase.GetDateTime(row, "ClosureEnd");
			Name = CWDatabase.GetString(row, "ClosureText");
			DaysOfWeek = new CWWeekdayFlags(CWDatabase.GetString(row, "ClosureDays"));
			Priority = CWDatabase.GetInt(row, "ClosurePriority");
			Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
			CheckDates();

			SetParent(CWDatabase.GetInt(row, "ClosureClassID"));
			SetLocation(CWDatabase.GetInt(row, "LocationID"));
			SetLocationGroup(CWDatabase.GetInt(row, "LocationClassID"));
		}

		/// <summary>
		/// Returns if the date inside of our date ranges (using dates only).
		/// </summary>
		public bool IsInRange(DateTime startDate)
		{
			return IsInRange(startDate.Date, startDate.Date.AddDays(1).AddSeconds(-1));
		}

		/// <summary>
		/// Returns if the specified date range is within the ranges specified by this closure using dates
		/// and assert that the day of week is recured.
		/// </summary>
		public bool IsInRange(DateTime startTime, DateTime endTime)
		{
			if (StartDate > endTime) return false;
			if (EndDate < startTime) return false;

			for (DateTime day = (startTime > StartDate ? startTime : StartDate).Date; day <= (endTime < EndDate ? endTime : EndDate).Date; day = day.AddDays(1))
			{
				if (DaysOfWeek.IsDaySet((int)day.DayOfWeek))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a list of bookings that fall into the range
		/// </summary>
		public BookingDataCollection GetBookingsInRange()
		{
			BookingDataCollection booking = new BookingDataCollection();
			booking.LoadByDateAndTime(StartDate, EndDate, DaysOfWeek, Location);
			return booking;
		}

		/// <summary>
		/// Convert this closure to a string that compares correctly for days
		/// yyyyMMddHHmmss (sort as string)
		/// </summary>
		public override string ToSortString()
		{
			return StartDate.ToString("yyyyMMddHHmmss");
		}

		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			// If we get an action for ourselves, or the list has changed,
			// then we must re-load ourselves from the database (this will reload our the Class object as well)
			if (Item == this || Action == CWTabDropTreeDataActionType.List_Changed)
				Reload();
		}

		protected override void BuildParamList()
		{
			AddParam("Dates");
			AddParam("Priority");
			AddParam("Days.FriendlyString");
		}

		/// <summary>
		/// Returns a human readable string showing this closure's dates
		/// 
		/// Returns as follows:
		/// StartDate == EndDate: "StartDate"
		/// Same Year & Month: "ss to ee Mmm YYYY"
		/// Same Year: "ss Mmm to ee Mmm YYYY"
		/// else "ss Mmm YYYY to ee Mmm YYYY"
		/// </summary>
		/// <returns>Human readable string</returns>
		public string GetFriendlyDates()
		{
			string retval = "";
			if (StartDate.Date == EndDate.Date)
				retval = StartDate.ToString("dd MMM yyyy");
			else if (StartDate.Year == EndDate.Year)
				if (StartDate.Month == EndDate.Month)
					retval = StartDate.ToString("dd") + " to " + EndDate.ToString("dd MMM yyyy");
				else
					retval = StartDate.ToString("dd MMM") + " to " + EndDate.ToString("dd MMM yyyy");
			else
				retval = StartDate.ToString("dd MMM yyyy") + " to " + EndDate.ToString("dd MMM yyyy");

			return retval;
		}

		protected override String DoGetParam(String ParamName)
		{
			// Implement built in types

			// dd MMM yyyy HH:mm
			if (ParamName == "Start")
				return StartDate.ToString("dd MMM yyyy HH:mm");
			// dd MMM yyyy
			else if (ParamName == "StartDate")
				return StartDate.ToString("dd MMM yyyy");
			// HH:mm
			else if (ParamName == "StartTime")
				return StartDate.ToString("HH:mm");
			// dd MMM yyyy HH:mm
			else if (ParamName == "End")
				return EndDate.ToString("dd MMM yyyy HH:mm");
			// dd MMM yyyy
			else if (ParamName == "EndDate")
				return EndDate.ToString("dd MMM yyyy");
			// HH:mm
			else if (ParamName == "EndTime")
				return EndDate.ToString("HH:mm");
			// count
			else if (ParamName == "Priority")
				return Priority.ToString();
			// dd MMM yyyy - dd MMM yyyy, HH:mm - HH:mm
			else if (ParamName == "Dates")
				return StartDate.ToString("dd MMM yyyy") + " - " + EndDate.ToString("dd MMM yyyy") + ", " + StartDate.ToString("HH:mm") + " - " + EndDate.ToString("HH:mm");
			else if (ParamName == "FriendlyDates")
				return GetFriendlyDates();
			else if (ParamName == "Days")
				return DaysOfWeek.ToFriendlyString();

			// Look through the sub fields for the field name we are interested in
			int i = ParamName.IndexOf(".");
			if (i > 0)
			{
				string sPrefix = ParamName.Substring(0, i);
				string sPostfix = ParamName.Substring(i + 1);

				CWTabDropTreeData o = null;
				if (sPrefix == "Location")
				{
					if (Location == null)
					{
						if (LocationGroup == null)
							return "All locations";
						else
							o = LocationGroup;
					}
					else
						o = Location;
				}
				if (sPrefix == "Class")
					o = Class;
				if (sPrefix == "Days")
					o = DaysOfWeek;

				if (o == null)
					return "(null)";
				return o.GetParam(sPostfix);
			}

			return "(unknown field)";
		}

		/// <summary>
		/// Save the data to the database
		/// </summary>
		public override void Save(String ActionData)
		{
			CWTabDropTreeDataActionType action = CWTabDropTreeDataActionType.Item_Added;
			if (ID > 0)
				action = CWTabDropTreeDataActionType.Item_Changed;

			CWTabDropTreeDataSaveInfo info = new CWTabDropTreeDataSaveInfo("Closure", "ClosureID", ID);
			info.AddField("LocationID", Location);
			info.AddField("LocationClassID", LocationGroup);
			info.AddField("ClosureClassID", Class);
			info.AddField("ClosureText", Name);
			info.AddField("ClosureStart", StartDate);
			info.AddField("ClosureEnd", EndDate);
			info.AddField("ClosurePriority", Priority);
			info.AddField("ClosureDays", DaysOfWeek.ToDatabaseString());
			info.AddField("Archived", Archived);

			ID = info.Execute();

			if (ActionData != null)
				DoAction(action, ActionData);
		}

		public void Delete(LocationClosureDataCollection owner)
		{
			if (ID != 0)
				CWDatabase.ExecuteQuery("DELETE FROM Closure WHERE ClosureID = " + ID.ToString());
			
			owner.Remove(this);

			DoAction(CWTabDropTreeDataActionType.Item_Deleted, "Deleted");
		}

		public override System.Drawing.Color ToColor() 
		{
			if (Class == null)
				return Color.White;
			else
				return Class.ClosureColor;
		}

		/// <summary>
		/// Update the archived flag showing if we are in the past or not
		/// </summary>
		public void SetArchived()
		{
			bool Value = (EndDate < System.DateTime.Today);
			if (Value != Archived)
			{
				Archived = Value;
				if (ID > 0)
					Save("Archived");
			}
		}
	}
}
