/*
 * Keeps the list of locations, loaded from the Location table in LocationIndex order, and provides
 * lookups, list and combo box filling, and queries that turn link-table rows into location
 * collections. The static GetLocationsFor* methods resolve each linked LocationID against the
 * shared MainForm.DataSystem.Locations collection, so they return the loaded instances and depend
 * on that collection having been filled. Because Add ignores null, link rows that point at an
 * unknown location are dropped silently.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class LocationDataCollection : CWTabDropTreeDataCollection
    {
        public new LocationData this[int index]
        {
            get { return (LocationData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(LocationData value)
        {
            // Skipping null keeps unresolved lookups out of the collection, for example a Find in
            // GetLocationsForBooking that matched no location.
            if (value == null) return;
            List.Add(value);
        }

        public bool Contains(LocationData value)
        {
            return List.Contains(value);
        }

        public int IndexOf(LocationData value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, LocationData value)
        {
            List.Insert(index, value);
        }

        public void Remove(LocationData value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Unlike the closure collection, the handler is not kept; it is only subscribed to each
        /// loaded location. A failed query returns before Clear and leaves the old list in place.
        /// </summary>
        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            string Query = "SELECT * FROM Location ORDER BY LocationIndex";
            DataSet data = CWDatabase.GetDataSet(Query);

            if (data == null) return;

            List.Clear();

            for (int n = 0; n < data.Tables[0].Rows.Count; n++)
            {
                LocationData location = new LocationData(data.Tables[0].Rows[n]);
                location.Action += eventHandler;
                List.Add(location);
            }
        }

        /// <summary>
        /// Linear search that returns the first location with this ID, or null.
        /// </summary>
        public LocationData Find(int LocationID)
        {
            for (int n = 0; n < Count; n++)
                if (this[n].ID == LocationID)
                    return this[n];

            return null;
        }

        /// <summary>
        /// Adds only the direct children of ParentID, one level deep and all at the same
        /// Indentation, in collection order. When IgnoreArchived is true, archived locations are
        /// skipped.
        /// </summary>
        public void LoadIntoCWImageComboBox(int ParentID, GarleLia.CWImageComboBox combo, int Indentation, bool IgnoreArchived)
        {
            for (int n = 0; n < Count; n++)
            {
                if (this[n].ParentID == ParentID)
                {
                    if (!IgnoreArchived || this[n].Archived == false)
                    {
                        CWImageComboBoxItem item = new CWImageComboBoxItem(this[n].Name, this[n].IconImage.InternalImage, this[n]);
                        item.ItemIndent = Indentation;
                        combo.Items.Add(item);
                    }
                }
            }
        }

        public void LoadIntoListView(System.Windows.Forms.ListView view)
        {
            LoadIntoListView(view, null, false);
        }

        /// <summary>
        /// Non-archived locations are always listed. An archived one is listed when HideArchived is
        /// false, or when it is in CheckedLocations, and is drawn in silver. For example, with
        /// HideArchived true, an archived location that is not checked is left out, while a checked
        /// one still shows. Check marks are set only when CheckedLocations is given.
        /// </summary>
        public void LoadIntoListView(System.Windows.Forms.ListView View, LocationDataCollection CheckedLocations, bool HideArchived)
        {
            View.Items.Clear();

            for (int n = 0; n < Count; n++)
            {
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(this[n].Name);
                // The image index is offset by the number of images in MainForm.SystemImages, so
                // ImageID 0 points at the first image after those.
                item.ImageIndex = this[n].ImageID + MainForm.SystemImages.Images.Count;
                item.Tag = this[n];

                bool addToList = false;

                // if we are not hiding archived locations, then add it to the list
                if (!HideArchived) addToList = true;

                // if it is archived, but it's checked, then add it to list
                if (this[n].Archived == true)
                {
                    if (CheckedLocations != null && CheckedLocations.Contains(this[n])) addToList = true;
                }
                else addToList = true;

                // if adding to list (respectng all above rules), then add it
                if (addToList)
                {
                    if (CheckedLocations != null)
                        item.Checked = CheckedLocations.Contains(this[n]);

                    if (this[n].Archived == true)
                        item.ForeColor = System.Drawing.Color.Silver;

                    View.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Always returns a collection, never null. It is empty if the query fails or finds no
        /// links. Order follows the rows as the link query returns them, since it has no ORDER BY.
        /// </summary>
        public static LocationDataCollection GetLocationsForBooking(int BookingID)
        {
            LocationDataCollection list = new LocationDataCollection();

            string SQLStatement = "SELECT * FROM BookingLocation WHERE BookingID = " + BookingID.ToString();
            DataSet links = CWDatabase.GetDataSet(SQLStatement);

            if (links != null)
            {
                for (int n = 0; n < links.Tables[0].Rows.Count; n++)
                {
                    list.Add(MainForm.DataSystem.Locations.Find(CWDatabase.GetInt(links.Tables[0].Rows[n], "LocationID")));
                }
            }

            return list;
        }

        /// <summary>
        /// Works like GetLocationsForBooking but reads the LocationChargeLocation link table by
        /// ChargeID.
        /// </summary>
        public static LocationDataCollection GetLocationsForCharge(int ChargeID)
        {
            LocationDataCollection list = new LocationDataCollection();

            string SQLStatement = "SELECT * FROM LocationChargeLocation WHERE ChargeID = " + ChargeID.ToString();
            DataSet links = CWDatabase.GetDataSet(SQLStatement);

            if (links != null)
            {
                for (int n = 0; n < links.Tables[0].Rows.Count; n++)
                {
                    list.Add(MainForm.DataSystem.Locations.Find(CWDatabase.GetInt(links.Tables[0].Rows[n], "LocationID")));
                }
            }

            return list;
        }

        /// <summary>
        /// Works like GetLocationsForBooking but reads the HireableItemLocation link table by
        /// HireableItemID.
        /// </summary>
        public static LocationDataCollection GetLocationsForHireableItem(int HireableItemID)
        {
            LocationDataCollection list = new LocationDataCollection();

            string SQLStatement = "SELECT * FROM HireableItemLocation WHERE HireableItemID = " + HireableItemID.ToString();
            DataSet links = CWDatabase.GetDataSet(SQLStatement);

            if (links != null)
            {
                for (int n = 0; n < links.Tables[0].Rows.Count; n++)
                {
                    list.Add(MainForm.DataSystem.Locations.Find(CWDatabase.GetInt(links.Tables[0].Rows[n], "LocationID")));
                }
            }

            return list;
        }

        /// <summary>
        /// Leaves all the work to the location's own Delete, passing this collection. Unlike
        /// LocationClosureDataCollection.Delete, it does not check membership first.
        /// </summary>
        public void Delete(LocationData location)
        {
            location.Delete(this);
        }

        /// <summary>
        /// Compares each location's Class with ParentClass using ==. Locations in classes below
        /// ParentClass are not counted.
        /// </summary>
        public int CountInClass(LocationClassData ParentClass)
        {
            int count = 0;
            for (int n = 0; n < Count; n++)
            {
                if (this[n].Class == ParentClass)
                    count++;
            }

            return count;
        }

        public override string ToString()
        {
            if (Count == 0)
                return "(no locations)";

            // Puts ", " before every name, then strips the first two characters. For example,
            // names A and B build ", A, B", which becomes "A, B".
            StringBuilder buf = new StringBuilder(100);
            for (int n = 0; n < Count; n++)
            {
                buf.Append(", ");
                buf.Append(this[n].Name);
            }
            buf.Remove(0, 2); // remove initial comma and space

            return buf.ToString();
        }
    }
}
