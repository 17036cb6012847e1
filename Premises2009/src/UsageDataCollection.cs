/*
 * Typed list of UsageData loaded from the Usage table in UsageIndex order, with each item's Action
 * hooked to a handler the caller gives. It finds items by ID, deletes through the item, and fills
 * a CWImageComboBox with each item's name, icon and the item itself.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class UsageDataCollection : CWTabDropTreeDataCollection
    {
        public new UsageData this[int index]
        {
            get { return (UsageData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(UsageData value)
        {
            List.Add(value);
        }

        public void Remove(UsageData value)
        {
            List.Remove(value);
        }

        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            DataSet data = CWDatabase.GetDataSet("SELECT * FROM Usage ORDER BY UsageIndex");
            // A failed query keeps the current items.
            if (data == null) return;

            List.Clear();
            for (int i = 0; i < data.Tables[0].Rows.Count; i++)
            {
                UsageData item = new UsageData(data.Tables[0].Rows[i]);
                item.Action += eventHandler;
                List.Add(item);
            }
        }

        public UsageData Find(int ID)
        {
            for (int i = 0; i < Count; i++)
            {
                // Linear search: the first match wins, and null means no item has that ID.
                if (this[i].ID == ID) return this[i];
            }
            return null;
        }

        public void Delete(UsageData value)
        {
            value.Delete(this);
        }

        public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IgnoreArchived)
        {
            combo.Items.Clear();
            for (int i = 0; i < Count; i++)
            {
                // With IgnoreArchived set, archived items are left out, so combo positions need
                // not match collection indexes.
                if (IgnoreArchived && this[i].Archived) continue;
                combo.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]));
            }
        }
    }
}
