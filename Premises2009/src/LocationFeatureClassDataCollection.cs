/*
 * Loads every row of the LocationFeatureClass table, ordered by LocationFeatureClassIndex, into
 * typed items. It can then fill a ListView with one group per class, leaving each group's feature
 * items to MainForm.DataSystem.LocationFeatures.
 */
using System;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class LocationFeatureClassDataCollection : CWTabDropTreeDataCollection
    {
        public new LocationFeatureClassData this[int index]
        {
            get { return ((LocationFeatureClassData)(List[index])); }
            set { List[index] = value; }
        }
        /// <summary>
        /// If GetDataSet returns null, the current items are kept unchanged. Otherwise the list is
        /// cleared and rebuilt from the first table, with the given handler attached to each new
        /// item's Action event.
        /// </summary>
        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            string SQL = "SELECT * FROM LocationFeatureClass ORDER BY LocationFeatureClassIndex";
            System.Data.DataSet ads = CWDatabase.GetDataSet(SQL);
            if (ads == null) return;
            List.Clear();
            for (int i = 0; i < ads.Tables[0].Rows.Count; i++)
            {
                LocationFeatureClassData item = new LocationFeatureClassData(ads.Tables[0].Rows[i]);
                item.Action += eventHandler;
                List.Add(item);
            }
        }
        /// <summary>
        /// Linear search by ID that returns the first matching item, or null when no item has that
        /// ID or the collection is empty.
        /// </summary>
        public LocationFeatureClassData Find(int ID)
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
        // one group per feature class (its Tag is the class), holding that class's features
        public void LoadIntoListView(ListView view)
        {
            view.Items.Clear();
            view.Groups.Clear();
            for (int i = 0; i < Count; i++)
            {
                ListViewGroup group = new ListViewGroup(this[i].Name);
                group.Tag = this[i];
                view.Groups.Add(group);
                MainForm.DataSystem.LocationFeatures.LoadIntoListViewGroup(view, group, this[i].ID);
            }
        }
    }
}
