/*
 * Gives a list of BookingSlotChargeData items typed access on top of the untyped List held by the
 * CWTabDropTreeDataCollection base class. Each member casts or forwards straight to that List, so
 * order, duplicates and null entries follow whatever the base List allows.
 */
using System;
using System.Collections.Generic;

namespace Premises2009
{
    public class BookingSlotChargeDataCollection : GarleLia.CWTabDropTreeDataCollection
    {
        public BookingSlotChargeDataCollection()
        {
        }

        /// <summary>
        /// Hides the base indexer, so reads cast the stored object back to BookingSlotChargeData
        /// and throw InvalidCastException if some other type was put into List.
        /// </summary>
        public new BookingSlotChargeData this[int index]
        {
            get { return (BookingSlotChargeData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(BookingSlotChargeData value)
        {
            List.Add(value);
        }

        public bool Contains(BookingSlotChargeData value)
        {
            return List.Contains(value);
        }

        public int IndexOf(BookingSlotChargeData value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, BookingSlotChargeData value)
        {
            List.Insert(index, value);
        }

        public void Remove(BookingSlotChargeData value)
        {
            List.Remove(value);
        }
    }
}
