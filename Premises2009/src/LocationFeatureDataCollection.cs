/*
 * Typed list of LocationFeatureData with two roles: the full catalogue, filled by LoadAll from
 * LocationFeature in index order, and one location's feature set, filled by Load from
 * LocationFeatureMatrix. Load creates no items; it looks up each feature ID in
 * MainForm.DataSystem.LocationFeatures, so the catalogue must be loaded first and both lists share
 * the same objects. AddToMatrix and RemoveFromMatrix keep the in-memory set and the matrix table
 * in step.
 */
using System;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class LocationFeatureDataCollection : CWTabDropTreeDataCollection
    {
        public LocationFeatureData this[int index]
        {
            get { return ((LocationFeatureData)(List[index])); }
            set { List[index] = value; }
        }
        public void Add(LocationFeatureData value)
        {
            List.Add(value);
        }
        public bool Contains(LocationFeatureData value)
        {
            return List.Contains(value);
        }
        public int IndexOf(LocationFeatureData value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, LocationFeatureData value)
        {
            List.Insert(index, value);
        }
        public void Remove(LocationFeatureData value)
        {
            List.Remove(value);
        }
        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            string SQL = "SELECT * FROM LocationFeature ORDER BY LocationFeatureIndex";
            System.Data.DataSet ads = CWDatabase.GetDataSet(SQL);
            // A null data set keeps the current contents; otherwise the list is cleared so
            // repeated loads do not duplicate items.
            if (ads == null) return;
            List.Clear();
            for (int i = 0; i < ads.Tables[0].Rows.Count; i++)
            {
                LocationFeatureData item = new LocationFeatureData(ads.Tables[0].Rows[i]);
                item.Action += eventHandler;
                List.Add(item);
            }
        }
        /// <summary>
        /// Linear scan in load order that returns the first feature with this ID, or null.
        /// </summary>
        public LocationFeatureData Find(int ID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == ID)
                {
                    return this[i];
                }
            }
            return null;
        }
        /// <summary>
        /// The name match is exact and case-sensitive; the first match wins, and null comes back
        /// when nothing matches.
        /// </summary>
        public LocationFeatureData Find(string Name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == Name)
                {
                    return this[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Clears before querying, so a failed query leaves the list empty. Matrix rows whose
        /// feature ID is not in the catalogue are skipped.
        /// </summary>
        public void Load(int LocationID)
        {
            Clear();
            string SQL = "SELECT * FROM LocationFeatureMatrix WHERE LocationID = " + LocationID.ToString();
            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                int FeatureID = CWDatabase.GetInt(ds.Tables[0].Rows[i], "LocationFeatureID");
                LocationFeatureData item = MainForm.DataSystem.LocationFeatures.Find(FeatureID);
                if (item != null) { Add(item); }
            }
        }
        /// <summary>
        /// Adds only features whose Class is set and has this ClassID. The first column holds empty
        /// text, the name goes in a subitem, and ImageID is used directly as the view's image
        /// index.
        /// </summary>
        public void LoadIntoListViewGroup(ListView view, ListViewGroup group, int ClassID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Class != null && this[i].Class.ID == ClassID)
                {
                    ListViewItem item = new ListViewItem("", group);
                    item.SubItems.Add(this[i].Name);
                    item.ImageIndex = this[i].ImageID;
                    item.Tag = this[i];
                    view.Items.Add(item);
                }
            }
        }
        /// <summary>
        /// Avoids duplicates in both places: the feature is added to the list only if absent, and a
        /// matrix row is inserted only when the ID lookup gives 0.
        /// </summary>
        public void AddToMatrix(LocationData location, LocationFeatureData feature)
        {
            if (!Contains(feature))
            {
                Add(feature);
            }
            if (CWDatabase.GetSingleInt("SELECT LocationFeatureMatrixID FROM LocationFeatureMatrix WHERE LocationID = " + location.ID.ToString() + " AND LocationFeatureID = " + feature.ID.ToString()) == 0)
            {
                CWDatabase.ExecuteQuery("INSERT INTO LocationFeatureMatrix (LocationID, LocationFeatureID) VALUES (" + location.ID.ToString() + ", " + feature.ID.ToString() + ")");
            }
        }
        /// <summary>
        /// Removes the feature from memory if present, and deletes matching rows whatever the list
        /// held, so a feature missing from the list is still unlinked in the table.
        /// </summary>
        public void RemoveFromMatrix(LocationData location, LocationFeatureData feature)
        {
            if (Contains(feature))
            {
                Remove(feature);
            }
            CWDatabase.ExecuteQuery("DELETE FROM LocationFeatureMatrix WHERE LocationID = " + location.ID.ToString() + " AND LocationFeatureID = " + feature.ID.ToString());
        }
    }
}
