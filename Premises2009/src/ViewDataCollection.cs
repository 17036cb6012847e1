/*
 * Keeps the saved views as ViewData objects with typed list access. LoadAll rebuilds the whole
 * list from the View table, and two linear Find lookups search by ID or by name.
 */
using System;
using GarleLia;
using System.Data;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// A database of views.
	/// </summary>
	public class ViewDataCollection : CWTabDropTreeDataCollection
	{
		/// <summary>
		/// Gets or sets the ViewData object at a given index.
		/// </summary>
		public ViewData this[int index]
		{
			get
			{
				return (ViewData)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a given ViewData object to the collection.
		/// </summary>
		public void Add(ViewData value)
		{
			List.Add(value);
		}
		/// <summary>
		/// Indicates whether a given ViewData object is contained within the collection.
		/// </summary>
		public bool Contains(ViewData value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Returns the index of a given ViewData object within the collection.
		/// </summary>
		public int IndexOf(ViewData value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a given ViewData object into the collection at a given position.
		/// </summary>
		public void Insert(int index, ViewData value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Removes a given ViewData object from the collection.
		/// </summary>
		public void Remove(ViewData value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Refreshes all views in the collection from the database.
		/// </summary>
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string SelectSQL = "SELECT * FROM View ORDER BY ViewIndex";
			DataSet ds = CWDatabase.GetDataSet(SelectSQL);
			// A failed query returns before List.Clear, so the views already loaded stay in place.
			if (ds == null)
				return;

			List.Clear();
			// Rows arrive ordered by ViewIndex, so collection positions follow that column. Each
			// view gets the caller's handler on its Action event before it is added.
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				ViewData vd = new ViewData(ds.Tables[0].Rows[i]);
				vd.Action += eventHandler;
				List.Add(vd);
			}
		}

		/// <summary>
		/// Locates the view with the specified ID.
		/// </summary>
		public ViewData Find(int ViewID)
		{
			// Linear scan that returns the first view whose ID matches, or null when none does.
			for (int i = 0; i < Count; i++)
				if (this[i].ID == ViewID)
					return this[i];
			return null;
		}

		/// <summary>
		/// Locates the view with the specified name.
		/// </summary>
		public ViewData Find(string ViewName)
		{
			// The name comparison uses string equality, so it is exact and case-sensitive.
			for (int i = 0; i < Count; i++)
				if (this[i].Name == ViewName)
					return this[i];
			return null;
		}
	}
}
