/*
 * Keeps the closure classes in an in-memory list. LoadAll refills the list from the ClosureClass
 * table in ClosureClassIndex order and hooks each item's Action event to a given handler. Find
 * looks classes up by ID, and LoadIntoCWImageComboBox fills a combo box from them.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class LocationClosureClassDataCollection : CWTabDropTreeDataCollection
	{
		public new LocationClosureClassData this[int index]
		{
			get { return (LocationClosureClassData)List[index]; }
			set { List[index] = value; }
		}

		public void Add(LocationClosureClassData value)
		{
			List.Add(value);
		}

		public void Remove(LocationClosureClassData value)
		{
			List.Remove(value);
		}

		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			DataSet data = CWDatabase.GetDataSet("SELECT * FROM ClosureClass ORDER BY ClosureClassIndex");
			// A null result leaves the current items in place; otherwise the list is cleared
			// first, so a reload holds no duplicates.
			if (data == null)
				return;

			List.Clear();
			for (int i = 0; i < data.Tables[0].Rows.Count; i++)
			{
				LocationClosureClassData item = new LocationClosureClassData(data.Tables[0].Rows[i]);
				item.Action += eventHandler;
				List.Add(item);
			}
		}

		public LocationClosureClassData Find(int ID)
		{
			// Searches in order and returns the first item with the ID, or null if none has it.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ID == ID)
					return this[i];
			}
			return null;
		}

		public void Delete(LocationClosureClassData value)
		{
			value.Delete(this);
		}

		// each item shows the class's colour square
		public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IgnoreArchived)
		{
			combo.Items.Clear();
			for (int i = 0; i < Count; i++)
			{
				if (IgnoreArchived && this[i].Archived)
					continue;
				combo.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].ColorIconImage, this[i]));
			}
		}
	}
}
