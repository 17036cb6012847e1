/*
 * Wraps the base collection's untyped List so it can be read and written as InvoiceBookingData,
 * with each method forwarding directly to List. The class has no access modifier, so it is
 * internal to its assembly.
 */
using System;
using System.Collections.Generic;

namespace Premises2009
{
    class InvoiceBookingDataCollection : GarleLia.CWTabDropTreeDataCollection
    {
        public new InvoiceBookingData this[int index]
        {
            // The cast fails at run time if List holds anything other than InvoiceBookingData.
            get { return (InvoiceBookingData)List[index]; }
            set { List[index] = value; }
        }

        public void Add(InvoiceBookingData value)
        {
            List.Add(value);
        }

        public bool Contains(InvoiceBookingData value)
        {
            return List.Contains(value);
        }

        public int IndexOf(InvoiceBookingData value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, InvoiceBookingData value)
        {
            List.Insert(index, value);
        }

        public void Remove(InvoiceBookingData value)
        {
            List.Remove(value);
        }
    }
}
