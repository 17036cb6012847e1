/*
 * Keeps the loaded hireable item classes as a flat list and rebuilds their tree from each class's
 * ParentID when filling a combo box. It also offers lookups by ID, and counts of subclasses and of
 * classes using a rate, over the flat list.
 */
using System;
using CWSystem2;
using GarleLia;
using System.Data;

namespace Premises2009
{
	public class HireableItemClassDataCollection : CWTabDropTreeDataCollection
	{
		public HireableItemClassDataCollection()
		{
			NumericSort = true;
		}

		public HireableItemClassData this[int index]
		{
			get {return (HireableItemClassData)List[index];}
			set {List[index] = value;}
		}

		public void Add(HireableItemClassData value)
		{
			List.Add(value);
		}

		public bool Contains (HireableItemClassData value)
		{
			return (List.Contains(value));
		}

		public int IndexOf(HireableItemClassData value)
		{
			return (List.IndexOf(value));
		}

		public void Insert(int index, HireableItemClassData value)
		{
			List.Insert(index, value);
		}

		public void Remove(HireableItemClassData value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// A failed query leaves the current list untouched. Otherwise the list is cleared and
		/// refilled in name order, with eventHandler attached to every class.
		/// </summary>
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string queryString = "SELECT * FROM HireableItemClass ORDER BY HireableItemClassName";
			DataSet dataSet = CWDatabase.GetDataSet (queryString);
			if (dataSet == null)
				return;
			List.Clear ();
			for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
			{
				HireableItemClassData data = new HireableItemClassData (dataSet.Tables[0].Rows[i]);
				data.Action += eventHandler;
				List.Add(data);
			}
		}

		/// <summary>
		/// Returns 0 for an empty list or when no ID is above 0.
		/// </summary>
		public int GetMaxID()
		{
			int max = 0;
			for (int i = 0; i < Count; i++)
				if (this[i].ID > max)
					max = this[i].ID;
			return max;
		}

		/// <summary>
		/// Linear search that returns the first class with this ID, or null.
		/// </summary>
		public HireableItemClassData Find (int ID)
		{
			for (int i = 0; i < Count; i++)
				if (this[i].ID == ID)
					return this[i];
			return null;
		}

		public void LoadIntoCWImageListBox(CWImageListBox listbox)
		{
			listbox.Items.Clear();
			for (int i = 0; i < Count; i++)
			{
				listbox.Items.Add (new CWImageComboBoxItem (this[i].Name, this[i].IconImage.InternalImage, this[i]));
			}
		}

		public void LoadIntoCWImageComboBox(CWImageComboBox combo)
		{
			LoadIntoCWImageComboBox (combo, false, false);
		}

		public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IgnoreArchived)
		{
			LoadIntoCWImageComboBox (combo, IgnoreArchived, false);
		}

		public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IgnoreArchived, bool AddItems)
		{
			combo.Items.Clear();
			LoadIntoCWImageComboBoxRecurse(combo, 0, 0, IgnoreArchived, AddItems);
		}

		/// <summary>
		/// Works depth-first. Classes whose ParentID equals ParentID are added, each followed by
		/// its items at Indentation + 10 when AddItems is set, then by its subclasses at
		/// Indentation + 20. From 0, a top-level class sits at 0, its items at 10, a subclass at 20
		/// and that subclass's items at 30. An archived class skipped under IgnoreArchived hides
		/// its whole subtree, and a class whose ParentID names no loaded class is never reached.
		/// </summary>
		void LoadIntoCWImageComboBoxRecurse(CWImageComboBox combo, int ParentID, int Indentation, bool IgnoreArchived, bool AddItems)
		{
			for (int i = 0; i < Count; i++)
			{
				HireableItemClassData item = this[i];
				if (item.ParentID == ParentID)
				{
					if (!(IgnoreArchived && item.Archived))
					{
						CWImageComboBoxItem it = new CWImageComboBoxItem (item.Name, item.IconImage.InternalImage, item);
						it.ItemIndent = Indentation;
						combo.Items.Add(it);
						
						if (AddItems)
							MainForm.DataSystem.Extras.LoadIntoCWImageComboBox(combo, Indentation + 10, item.ID, IgnoreArchived);
		
						LoadIntoCWImageComboBoxRecurse(combo, item.ID, Indentation + 20, IgnoreArchived, AddItems);
					}
				}
			}
		}

		public void Delete(HireableItemClassData item)
		{
			item.Delete(this);
		}

		public int CountSubClasses (HireableItemClassData Class)
		{
			return CountSubClasses(Class, false);
		}

		/// <summary>
		/// Counts direct children only, matched by Parent reference. With ActiveOnly false,
		/// archived children are counted too.
		/// </summary>
		public int CountSubClasses (HireableItemClassData Class, bool ActiveOnly)
		{
			int count = 0;
			for (int i = 0; i < Count; i++)
				if (this[i].Parent == Class)
					if(!this[i].Archived || !ActiveOnly)
						count++;
			return count;
		}

		/// <summary>
		/// Matches each class's own rate by reference, so passing null counts the classes that
		/// inherit their rate.
		/// </summary>
		public int CountUsesSalesTaxRate(SalesTaxRateData SalesTaxRate, bool ActiveOnly)
		{
			int count = 0;
			for (int i = 0; i < Count; i++)
				if (this[i].SalesTaxRate == SalesTaxRate)
					if(!this[i].Archived || !ActiveOnly)
						count++;
			return count;
		}
	}
}
