using System;
using System.Data;
using System.Data.SqlTypes;

namespace Premises2009
{
    /// <summary>
    /// A collection of SavedLocationChargeData objects.
    /// </summary>
    public class SavedLocationChargeDataCollection : GarleLia.CWTabDropTreeDataCollection
    {
        /// <summary>
        /// Gets the SavedLocationChargeData object at the given index.
        /// </summary>
        public SavedLocationChargeData this[int index]
        {
            get { return (SavedLocationChargeData)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds a SavedLocationChargeData object to the end of the collection.
        /// </summary>
        public void Add(SavedLocationChargeData value) { List.Add(value); }

        /// <summary>
        /// Determines if there is a SavedLocationChargeData object in the collection that has the same ID value as the SavedLocationChargeData object passed.
        /// </summary>
        public bool Contains(SavedLocationChargeData value) { return List.Contains(value); }

        /// <summary>
        /// Gets the index of the entry in the collection that has the same ID value as the SavedLocationChargeData object passed.
        /// </summary>
        public int IndexOf(SavedLocationChargeData value) { return List.IndexOf(value); }

        /// <summary>
        /// Inserts a SavedLocationChargeData object at the given index.
        /// </summary>
        public void Insert(int index, SavedLocationChargeData value) { List.Insert(index, value); }

        /// <summary>
        /// Removes all entries in the collection that have the same ID value as the SavedLocationChargeData object passed.
        /// </summary>
        public void Remove(SavedLocationChargeData value) { List.Remove(value); }

        public static SavedLocationChargeDataCollection LoadForBooking(BookingData booking)
        {
            SavedLocationChargeDataCollection data = new SavedLocationChargeDataCollection();

            if (booking == null) return data;

            DataSet ds = CWSystem2.CWDatabase.GetDataSet("SELECT * FROM BookingCharge WHERE BookingID = " + booking.ID + " ORDER BY Section, Index");

            if (ds == null) return data;

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                data.Add(new SavedLocationChargeData(ds.Tables[0].Rows[i]));
            }

            return data;
        }
    }
}
