/*
 * The base of every collection of data items, over CollectionBase. Derived collections add their
 * typed Add, Find and loaders; this base passes actions on to each item, sorts in place by each
 * item's ToSortString (as numbers when NumericSort is set), makes sorted shallow copies for the
 * trees, and answers the questions asked of a whole list: which item uses an image, the first
 * active item and how many are active. Sorting is stable: equal keys keep their order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CWSystem2;

namespace GarleLia
{
	public class CWTabDropTreeDataCollection : CollectionBase
	{
		public bool NumericSort = false;

		public CWTabDropTreeData this[int index]
		{
			get { return (CWTabDropTreeData)List[index]; }
		}

		public void PassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType ActionType, object Data)
		{
			for (int i = 0; i < Count; i++)
				this[i].PassAction(Item, ActionType, Data);
		}

		public void Sort()
		{
			object[] sorted = SortedItems("", NumericSort, false);
			InnerList.Clear();
			InnerList.AddRange(sorted);
		}

		/// <summary>
		/// The copy holds the same items, ordered by GetParam(SortBy), or by ToSortString when
		/// SortBy is empty.
		/// </summary>
		public CWTabDropTreeDataCollection CreateSortedCopy(string SortBy, bool Numeric, bool Descending)
		{
			CWTabDropTreeDataCollection copy = new CWTabDropTreeDataCollection();
			copy.InnerList.AddRange(SortedItems(SortBy, Numeric, Descending));
			return copy;
		}

		private object[] SortedItems(string SortBy, bool Numeric, bool Descending)
		{
			string[] keys = new string[Count];
			for (int i = 0; i < Count; i++)
				keys[i] = (SortBy == null || SortBy == "") ? this[i].ToSortString() : this[i].GetParam(SortBy);

			IEnumerable<int> indexes = Enumerable.Range(0, Count);
			IOrderedEnumerable<int> order;
			if (Numeric)
			{
				Func<int, double> number = i => CWString.StrToDouble(keys[i]);
				order = Descending ? indexes.OrderByDescending(number) : indexes.OrderBy(number);
			}
			else
			{
				Func<int, string> text = i => keys[i];
				order = Descending ? indexes.OrderByDescending(text, StringComparer.CurrentCultureIgnoreCase)
					: indexes.OrderBy(text, StringComparer.CurrentCultureIgnoreCase);
			}
			return order.Select(i => InnerList[i]).ToArray();
		}

		public bool UsesImage(int ImageID)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ImageID == ImageID)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The first item not archived, or null.
		/// </summary>
		public CWTabDropTreeData GetFirstActive()
		{
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Archived)
					return this[i];
			}
			return null;
		}

		public int CountActive()
		{
			int n = 0;
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Archived)
					n++;
			}
			return n;
		}

		/// <summary>
		/// A derived collection makes its own kind of item here, adding and saving it when asked.
		/// </summary>
		protected virtual CWTabDropTreeData DoCreateItem(bool AddToCollection)
		{
			return null;
		}
	}
}
