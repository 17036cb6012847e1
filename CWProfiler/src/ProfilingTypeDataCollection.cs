using System;
using System.Collections.Generic;

namespace CWProfiler
{
	public class ProfilingTypeDataCollection : ProfilingBaseDataCollection
	{
		// Get or Set a ProfilingTypeData at the specific index
		public ProfilingTypeData this[int index] 
		{
			get
			{
				return (ProfilingTypeData)List[index];
			}
			set 
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Adds an item to the list. 
		/// </summary>
		/// <param name="value"> The item to add to the list.</param>
		public void Add(ProfilingTypeData value)
		{
			List.Add(value);
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the specified value.
		/// </summary>
		/// <param name="value">The value to locate.</param>
		/// <returns>true if the value is found in the collection; otherwise, false.</returns>
		public bool Contains(ProfilingTypeData value) 
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the entire list.
		/// </summary>
		/// <param name="value">The value to locate in the List.</param>
		public int IndexOf(ProfilingTypeData value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		///Inserts the element at the specified index of the list.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The object to insert. The value can be null.</param>
		public void Insert(int index, ProfilingTypeData value) 
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object to the list.
		/// </summary>
		/// <param name="value">The object to remove.</param>
		public void Remove(ProfilingTypeData value) 
		{
			List.Remove(value);
		}
	}
}
