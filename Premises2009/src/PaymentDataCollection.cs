/*
 * Holds PaymentData objects in the list inherited from CWTabDropTreeDataCollection. Its typed add,
 * insert, remove, search and indexed access all pass straight through to that list.
 */
using System;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// A collection of PaymentData objects.
	/// </summary>
	public class PaymentDataCollection : CWTabDropTreeDataCollection
	{
		/// <summary>
		/// Gets or sets the PaymentData object at a given index.
		/// </summary>
		public PaymentData this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the entry at this index is not a
				// PaymentData.
				return (PaymentData)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a given PaymentData object to the collection.
		/// </summary>
		public void Add(PaymentData value)
		{
			List.Add(value);
		}
		/// <summary>
		/// Indicates whether a given PaymentData object is contained within the collection.
		/// </summary>
		public bool Contains(PaymentData value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Returns the index of a given PaymentData object within the collection.
		/// </summary>
		public int IndexOf(PaymentData value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a given PaymentData object into the collection at a given position.
		/// </summary>
		public void Insert(int index, PaymentData value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Removes a given PaymentData object from the collection.
		/// </summary>
		public void Remove(PaymentData value)
		{
			List.Remove(value);
		}
	}
}
