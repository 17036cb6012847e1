/*
 * Holds location closures, loaded either as the full set from the Closure table or as a filtered
 * subset for one location and date range, and shows them in a ListView. LoadAll builds fresh
 * closure objects and remembers the action handler that DoCreateItem later wires to new items.
 * GetSubSet does not build new objects. It looks each matching ClosureID up in the shared
 * MainForm.DataSystem.LocationClosures collection, so a subset holds the same instances as the
 * master list, and LoadAll must already have filled that master list. LoadIntoListView then groups
 * closures by class colour for icons and formats each one's time span as text.
 */
using System;
using System.Collections.Generic;
using GarleLia;
using CWSystem2;
using System.Data;
using System.Windows.Forms;

namespace Premises2009
{
    public class LocationClosureDataCollection : CWTabDropTreeDataCollection
    {
        /// <summary>
        /// Saved by LoadAll and attached to every item made by DoCreateItem. It stays null until
        /// LoadAll runs.
        /// </summary>
        private CWTabDropTreeDataActionHandler eventHandler;

        public new LocationClosureData this[int index]
        {
            get { return (LocationClosureData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(LocationClosureData value)
        {
            List.Add(value);
        }

        public bool Contains(LocationClosureData value)
        {
            return List.Contains(value);
        }

        public int IndexOf(LocationClosureData value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, LocationClosureData value)
        {
            List.Insert(index, value);
        }

        public void Remove(LocationClosureData value)
        {
            List.Remove(value);
        }

        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            this.eventHandler = eventHandler;

            // Rows come back ordered by start time, and closures with the same start come highest
            // priority first.
            string Query = "SELECT * FROM Closure ORDER BY ClosureStart, ClosurePriority DESC";
            DataSet data = CWDatabase.GetDataSet(Query);

            // A failed query returns before Clear, so the items already loaded stay in place.
            if (data == null) return;

            List.Clear();

            for (int n = 0; n < data.Tables[0].Rows.Count; n++)
            {
                LocationClosureData Closure = new LocationClosureData(data.Tables[0].Rows[n]);
                Closure.Action += eventHandler;
                List.Add(Closure);
            }
        }


        /// <summary>
        /// Covers the whole of the given day, from midnight to 23:59. For example, 10:30 on any day
        /// gives 00:00 to 23:59 on that day. The same 23:59 end is what LoadIntoListView reads as a
        /// whole day.
        /// </summary>
        public void GetSubSet(LocationData Location, DateTime oneDay)
        {
            GetSubSet(Location, oneDay.Date, oneDay.Date.AddDays(1).AddMinutes(-1), new TimeSpan(0, 0, 1));
        }

        public void GetSubSet(LocationData Location, DateTime StartDate, DateTime EndDate)
        {
            GetSubSet(Location, StartDate, EndDate, new TimeSpan(0, 0, 1));
        }

        /// <summary>
        /// A closure is kept only when it overlaps the range in the query, its LocationID is 0 (all
        /// locations) or this location's ID, any LocationGroup it has contains the location's
        /// class, IsInRange accepts it, and the span from StartDate to EndDate is at least
        /// minClosure.
        /// </summary>
        public void GetSubSet(LocationData Location, DateTime StartDate, DateTime EndDate, TimeSpan minClosure)
        {
            // Dates are formatted with the invariant culture and wrapped in # as SQL date
            // literals, so month and day order does not depend on the machine's locale. The
            // overlap test (start <= EndDate and end >= StartDate) picks up closures that only
            // partly cover the range.
            string SQLStatement = "SELECT Closure.*, ClosureClass.* FROM Closure INNER JOIN ClosureClass ON Closure.ClosureClassID = ClosureClass.ClosureClassID " +
                "WHERE Closure.ClosureStart <= #" + EndDate.ToString("MM/dd/yy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "# AND Closure.ClosureEnd >= #" +  StartDate.ToString("MM/dd/yy HH:mm", System.Globalization.CultureInfo.InvariantCulture) +
                "# AND (Closure.LocationID = 0 OR Closure.LocationID = " + Location.ID.ToString() + ") ORDER By Closure.ClosurePriority";

            DataSet data = CWDatabase.GetDataSet(SQLStatement);
            if (data == null) return;

            // Clearing happens only after a successful query, so a failed query leaves the
            // previous subset untouched.
            List.Clear();

            for (int n = 0; n < data.Tables[0].Rows.Count; n++)
            {
                // Takes the shared instance from the master collection rather than building a new
                // one from the joined row. A ClosureID that the master list doesn't have gives
                // null and is skipped.
                LocationClosureData closure = MainForm.DataSystem.LocationClosures.Find(CWDatabase.GetInt(data.Tables[0].Rows[n], "ClosureID"));
                // A closure with a LocationGroup applies only if the location's class is a
                // subclass of that group. Closures without a group apply to every location the SQL
                // already matched.
                if (closure != null && closure.LocationGroup != null && !Location.Class.IsSubClassOf(closure.LocationGroup))
                    closure = null;


                // only keep closures that fall within the requested range
                if (closure != null && closure.IsInRange(StartDate, EndDate))
                {
                    // and only when the requested range is at least the minimum closure length
                    if ((EndDate - StartDate) >= minClosure)
                    {
                        List.Add(closure);
                        
                    }
                }
                    
            }

        }

        /// <summary>
        /// Linear search that returns the first closure with a matching ID, or null if there is
        /// none.
        /// </summary>
        public LocationClosureData Find(int ID)
        {
            for (int n = 0; n < List.Count; n++)
            {
                if (this[n].ID == ID) return this[n];
            }

            return null;
        }

        /// <summary>
        /// Compares names by exact, case-sensitive string equality and returns the first match or
        /// null.
        /// </summary>
        public LocationClosureData Find(string Name)
        {
            for (int n = 0; n < Count; n++)
            {
                if (this[n].Name == Name) return this[n];
            }

            return null;
        }

        /// <summary>
        /// Images are keyed by the colour's ARGB value written as text. IndexOfKey returns -1 when
        /// no image has that key.
        /// </summary>
        private int FindImageIndex(ImageList image, System.Drawing.Color findColor)
        {
            return image.Images.IndexOfKey(findColor.ToArgb().ToString());
        }

        /// <summary>
        /// Fills the view from the current contents of this collection, so call LoadAll or
        /// GetSubSet first. Closures for other locations, or whose group excludes this location,
        /// are left out.
        /// </summary>
        public void LoadIntoListView(LocationData Location, ListView view)
        {
            view.Items.Clear();

            // A new ImageList is built on every call and replaces the view's SmallImageList below.
            System.Windows.Forms.ImageList images = new System.Windows.Forms.ImageList();

            // Closures that share a colour share one image. For example, red, blue, red gives two
            // images, and both red closures get index 0. Every item in the collection gets an
            // index here, including those the second loop filters out.
            for (int n = 0; n < Count; n++)
            {
                // add the color of the closure class into a list iamge, but ensure there are no duplcates
                this[n].ImageIndex = FindImageIndex(images, this[n].Class.ClosureColor);
                if (this[n].ImageIndex == -1)
                {
                    images.Images.Add(this[n].Class.ClosureColor.ToArgb().ToString(), this[n].Class.ColorIconImage);
                    this[n].ImageIndex = images.Images.Count - 1;
                }
            }
            view.SmallImageList = images;

            for (int n = 0; n < Count; n++)
            {
                // LocationID 0 marks a closure that applies to every location.
                if (this[n].LocationID == Location.ID || this[n].LocationID == 0)
                {
                    // check that the location is in the closures group
                    bool groupOk = true;
                    // The group check runs only when both the location's class and the closure's
                    // group are set. Otherwise the closure is shown.
                    if (Location.Class != null && this[n].LocationGroup != null)
                        groupOk = Location.Class.IsSubClassOf(this[n].LocationGroup);

                    if (groupOk)
                    {
                        // the closure qualifies, so create a new list view item
                        ListViewItem item = new ListViewItem(this[n].Name);
                        item.ImageIndex = this[n].ImageIndex;

                        // build up date/time info
                        string DateString = "";
                        // A time of 00:00 to 23:59 on one day counts as a whole day and shows the
                        // date only. Any other same-day span shows the date with both times, for
                        // example a closure from 09:00 to 12:30 shows the date followed by "09:00
                        // - 12:30".
                        if (this[n].StartDate.Date == this[n].EndDate.Date)
                        {
                            // start and end date are the same
                            if (this[n].StartDate.TimeOfDay == new TimeSpan(0, 0, 0) &&
                                this[n].EndDate.TimeOfDay == new TimeSpan(23, 59, 0))
                            {
                                // whole days
                                DateString = this[n].StartDate.ToString("dd MMM yyyy");
                            }
                            else
                            {
                                // only allows for part day
                                DateString = this[n].StartDate.ToString("dd MMM yyyy HH:mm") + " - " + this[n].EndDate.ToString("HH:mm");
                            }
                        }
                        else
                        {
                            // start and end dates are different
                            if (this[n].StartDate.TimeOfDay == new TimeSpan(0, 0, 0))
                                DateString = this[n].StartDate.ToString("dd MMM yyyy") + " - ";
                            else
                                DateString = this[n].StartDate.ToString("dd MMM yyyy HH:mm") + " - ";

                            // An end time of 23:59 is treated as the end of that day, so only the
                            // end date is shown.
                            if (this[n].EndDate.TimeOfDay == new TimeSpan(23, 59,0))
                                DateString = DateString + this[n].EndDate.ToString("dd MMM yyyy");
                            else
                                DateString = DateString + this[n].EndDate.ToString("dd MMM yyyy HH:mm");
                        }

                        // Closures limited to certain weekdays get the friendly day list added
                        // after the dates.
                        if (!this[n].DaysOfWeek.AllDaysSet)
                        {
                            // not all days set, so add the days in the string too
                            DateString = DateString + " - " + this[n].DaysOfWeek.ToFriendlyString();
                        }

                        item.SubItems.Add(DateString);
                        // The second column shows the location name, as resolved by the closure's
                        // own GetParam.
                        item.SubItems.Add(this[n].GetParam("Location.Name"));
                        // Tag keeps the closure object, so code that handles a selected row can
                        // get back to the item itself.
                        item.Tag = this[n];

                        view.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, doing nothing, when the closure isn't in this collection. Otherwise it
        /// hands the work to the closure's own Delete, passing this collection.
        /// </summary>
        public bool Delete(LocationClosureData value)
        {
            if (!Contains(value)) return false;

            value.Delete(this);
            return true;
        }

        /// <summary>
        /// Every new closure is wired to the handler saved by the last LoadAll. When
        /// AddToCollection is true it is saved before being added. When it is false it is returned
        /// unsaved and not added.
        /// </summary>
        protected override CWTabDropTreeData DoCreateItem(bool AddToCollection)
        {
            LocationClosureData S = MainForm.DataSystem.CreateLocationClosureData();
            S.Action += eventHandler;
            if (AddToCollection)
            {
                S.Save();
                Add(S);
            }
            return S;
        }

        /// <summary>
        /// Calls SetArchived on every closure currently in the collection.
        /// </summary>
        public void SetArchived()
        {
            for (int n = 0; n < Count; n++)
                this[n].SetArchived();
        }
    }
}
