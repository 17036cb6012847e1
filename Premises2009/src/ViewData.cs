/*
 * Holds a saved diary or timeline view setup: its layout, hours, colours and which locations it
 * shows. LoadData reads a row from the View table and then calls SetLocationsInView, which reads
 * ShowLocations and ID. For "all locations" it copies the non-archived locations from the shared
 * list; otherwise it reads the view's own ViewLocation links in order. Save writes the fields back
 * and raises an action, and DoPassAction reloads when this view or RefreshAll is signalled.
 */
using System;
using System.Text;
using System.Data;
using CWSystem2;
using GarleLia;
using CWReport;
using System.Windows.Forms;

namespace Premises2009
{
    class ViewFormatTypeString
    {
        /// <summary>
        /// Uses the enum's integer value as the index into five labels; a value outside 0 to 4
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string ToString(ViewFormatType type)
        {
            String[] values = { "1 day diary", "2 day diary", "7 day diary", "1 month diary", "timeline" };
            return values[(int)type];
        }
    }

    public class ViewData : PremisesData
    {
        // main fields
        public ViewFormatType ViewType;
        /// <summary>
        /// These starting values apply only to a view created with the parameterless constructor.
        /// LoadData replaces them all.
        /// </summary>
        public int NumRows = 3;
        public int NumCols = 2;
        public int StartHour = 9;
        public int EndHour = 22;
        public ViewShowLocationsType ShowLocations;
        /// <summary>
        /// The default is a template that contains only the location name token.
        /// </summary>
        public string LocationNameFormat = "{T:LocationName}";
        public int Index;
        public TimeLineSpan ViewTimeSpan = TimeLineSpan.hours24;
        public LocationDataCollection LocationsInView = new LocationDataCollection();
        public int BookingColor; // used on 7,2,1 day diaries
        public int LocationColor = 1; // location slots, used on timeline views
        public int FreeTimeColor = 2; // free time, used on timeline views

        /// <summary>
        /// Fills LocationsInView straight away using whatever ShowLocations holds when the object
        /// is created.
        /// </summary>
        public ViewData()
        {
            // when a new view data is created then it needs to report all the currently active locations
            SetLocationsInView();
        }

        /// <summary>
        /// Loads from the database at construction. If the row is missing, the defaults stay in
        /// place.
        /// </summary>
        public ViewData(int ID)
        {
            this.ID = ID;
            Reload();
        }

        public ViewData(DataRow row)
        {
            LoadData(row);
        }

        public void Reload()
        {
            DataSet data = CWDatabase.GetDataSet("SELECT * FROM View WHERE ViewID = " + ID.ToString());
            if (data == null) return;

            if (data.Tables[0].Rows.Count == 0) return;

            LoadData(data.Tables[0].Rows[0]);
        }

        public void LoadData(DataRow row)
        {
            #region LoadFields
            ID = CWDatabase.GetInt(row, "ViewID");
            Name = CWDatabase.GetString(row, "ViewName");
            NumRows = CWDatabase.GetInt(row, "ViewNumRows");
            NumCols = CWDatabase.GetInt(row, "ViewNumCols");
            StartHour = CWDatabase.GetInt(row, "ViewStartHour");
            EndHour = CWDatabase.GetInt(row, "ViewEndHour");
            LocationNameFormat = CWDatabase.GetString(row, "ViewLocationNameFormat");
            BookingColor = CWDatabase.GetInt(row, "ViewBookingColor");
            LocationColor = CWDatabase.GetInt(row, "ViewLocationColor");
            FreeTimeColor = CWDatabase.GetInt(row, "ViewFreeTimeColor");
            Index = CWDatabase.GetInt(row, "ViewIndex");
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));

            try
            {
                // If a read in this block throws, the exception is swallowed and any of the three
                // fields not yet set keep their earlier values.
                ViewType = (ViewFormatType)CWDatabase.GetInt(row, "ViewType");
                ShowLocations = (ViewShowLocationsType)CWDatabase.GetInt(row, "ViewShowLocations");
                ViewTimeSpan = (TimeLineSpan)CWDatabase.GetInt(row, "ViewTimeSpan");
            }
            catch (Exception)
            {
            }
            #endregion

            // Runs last because the location list depends on the ShowLocations and ID just loaded.
            SetLocationsInView();
        }

        /// <summary>
        /// Produces a snapshot, not a live view. Locations added or archived later are not
        /// reflected until this runs again.
        /// </summary>
        public void SetLocationsInView()
        {
            if (ShowLocations == ViewShowLocationsType.AllLocations)
            {
                // Clears and refills the same collection object, so anyone holding a reference to
                // it sees the new contents.
                LocationsInView.Clear();
                // generate a static list from all the locations
                for (int n = 0; n < MainForm.DataSystem.Locations.Count; n++)
                {
                    if (MainForm.DataSystem.Locations[n].Archived == false)
                        LocationsInView.Add(MainForm.DataSystem.Locations[n]);
                }
            }
            else
            {
                // This branch replaces the collection object, unlike the branch above. If the
                // query fails, the view is left with an empty list.
                LocationsInView = new LocationDataCollection();
                DataSet links = CWDatabase.GetDataSet("SELECT * FROM ViewLocation WHERE ViewID = " + ID.ToString() + " ORDER BY ViewLocationIndex");
                if (links == null) return;

                for (int n = 0; n < links.Tables[0].Rows.Count; n++)
                {
                    // Links to unknown or archived locations are skipped, and ViewLocationIndex
                    // order is kept.
                    LocationData location = MainForm.DataSystem.Locations.Find(CWDatabase.GetInt(links.Tables[0].Rows[n], "LocationID"));
                    if (location != null && location.Archived == false)
                        LocationsInView.Add(location);
                }
            }
        }

        #region CWTabDropTreeData
        public override string ToSortString()
        {
            // Sorts by Index, turned into a string, rather than by name.
            return Index.ToString();
        }

        protected override string DoGetParam(string ParamName)
        {
            if (ParamName == "Type") return ViewFormatTypeString.ToString(ViewType);
            if (ParamName == "NumRows") return NumRows.ToString();
            if (ParamName == "NumCols") return NumCols.ToString();
            if (ParamName == "StartHour") return StartHour.ToString();
            if (ParamName == "EndHour") return EndHour.ToString();
            if (ParamName == "ShowLocations") return ViewShowLocationsTypeString.ToString(ShowLocations);
            if (ParamName == "LocationNameFormat") return LocationNameFormat;
            if (ParamName == "Index") return Index.ToString();
            if (ParamName == "TimeSpan") return TimeLineSpanString.ToString(ViewTimeSpan);
            if (ParamName == "BookingColor") return BookingColor.ToString();
            if (ParamName == "FreeTimeColor") return FreeTimeColor.ToString();
            if (ParamName == "LocationColor") return LocationColor.ToString();

            return "(unknown field)";
        }

        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if ((object)Item == this || Action == CWTabDropTreeDataActionType.RefreshAll)
            {
                // reload
                Reload();
            }
        }

        /// <summary>
        /// As in UsageData, the action type is fixed before Execute returns the new ID. The
        /// location links in LocationsInView are not written by this method.
        /// </summary>
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.Save;
            if (ID > 0) ActionType = CWTabDropTreeDataActionType.SaveExisting;

            CWTabDropTreeDataSaveInfo Save = new CWTabDropTreeDataSaveInfo("View", "ViewID", ID);
            Save.AddField("ViewName", Name);
            Save.AddField("ViewType", (int)ViewType);
            Save.AddField("ViewNumRows", NumRows);
            Save.AddField("ViewNumCols", NumCols);
            Save.AddField("ViewStartHour", StartHour);
            Save.AddField("ViewEndHour", EndHour);
            Save.AddField("ViewShowLocations", (int)ShowLocations);
            Save.AddField("ViewLocationNameFormat", LocationNameFormat);
            Save.AddField("ViewIndex", Index);
            Save.AddField("ViewTimeSpan", (int)ViewTimeSpan);
            Save.AddField("ViewBookingColor", BookingColor);
            Save.AddField("ViewFreeTimeColor", FreeTimeColor);
            Save.AddField("ViewLocationColor", LocationColor);
            Save.AddField("Archived", Archived);

            ID = Save.Execute();

            if (ActionData != null)
                DoAction(ActionType, ActionData);
        }
        #endregion
    }
}
