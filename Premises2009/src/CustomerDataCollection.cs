/*
 * Keeps an in-memory list of customers loaded from the Customer table and offers lookups over it.
 * LoadAll must run before the Find, count and filter methods see any data, since they scan only
 * what is already in the list. Counting by class can also add counts from the global customer
 * class tree through MainForm.DataSystem. Deletion and future-booking updates are handed on to
 * each CustomerData.
 */
namespace Premises2009
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using GarleLia;
	using CWSystem2;

	public class CustomerDataCollection : CWTabDropTreeDataCollection
	{
		public CustomerData this[int index]
		{
			get
			{
				return (CustomerData)(this.List[index]);
			}
			set
			{
				this.List[index] = value;
			}
		}

		public void Add(CustomerData value)
		{
			this.List.Add(value);
		}

		public bool Contains(CustomerData value)
		{
			return this.List.Contains(value);
		}

		public int IndexOf(CustomerData value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, CustomerData value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(CustomerData value)
		{
			this.List.Remove(value);
		}

		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string Command = "SELECT * FROM Customer ORDER BY CustomerName";

			// A null result leaves the current list untouched, so a failed query keeps the
			// previously loaded customers.
			DataSet dataSet = CWDatabase.GetDataSet(Command);
			if (dataSet == null)
			{
				return;
			}

			this.List.Clear();

			for (int Loop = 0; Loop < dataSet.Tables[0].Rows.Count; Loop++)
			{
				CustomerData CD = new CustomerData(dataSet.Tables[0].Rows[Loop]);
				// Each loaded customer raises its Action events to the caller's handler.
				CD.Action += eventHandler;
				this.List.Add(CD);
			}
		}

		/// <summary>
		/// Linear scan returning the first match, or null when no customer has that ID.
		/// </summary>
		public CustomerData Find(int ID)
		{
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				if (this[Loop].ID == ID)
				{
					return this[Loop];
				}
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive name match; the first match wins if names repeat.
		/// </summary>
		public CustomerData Find(string Name)
		{
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				if (this[Loop].Name == Name)
				{
					return this[Loop];
				}
			}
			return null;
		}

		public bool Delete(CustomerData value)
		{
			if (!Contains(value))
			{
				return false;
			}

			// The collection is passed in so the customer's own Delete can act on it.
			value.Delete(this);
			return true;
		}

		public int CountByClass(CustomerClassData Class, bool IncludeChildClasses)
		{
			int NumClasses = 0;
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				// Classes are compared by reference, so only customers holding that same class
				// object count.
				if (this[Loop].Class == Class)
				{
					NumClasses++;
				}
			}
			if (IncludeChildClasses)
			{
				// Adds the count that CustomerClasses gives for descendant classes on top of the
				// direct matches.
				NumClasses += MainForm.DataSystem.CustomerClasses.CountByClassRecurse(Class);
			}
			return NumClasses;
		}

		public CustomerDataCollection GetInClass(CustomerClassData classData)
		{
			CustomerDataCollection collection = new CustomerDataCollection();
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				if (this[Loop].Class == classData)
				{
					collection.Add(this[Loop]);
				}
			}
			return collection;
		}

		/// <summary>
		/// Adds only direct children of ParentID at one indent level without recursing. When
		/// IgnoreArchived is true, archived customers are skipped unless they are IncludeCustomer.
		/// </summary>
		public void LoadIntoCWImageComboBox(CWImageComboBox combo, int Indentation, int ParentID, bool IgnoreArchived, CustomerData IncludeCustomer)
		{
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				if (this[Loop].ParentID == ParentID)
				{
					if ((IgnoreArchived == false) || (this[Loop].Archived == false) || (this[Loop] == IncludeCustomer))
					{
						CWImageComboBoxItem item = new CWImageComboBoxItem(this[Loop].Name, this[Loop].IconImage.InternalImage, this[Loop]);
						item.ItemIndent = Indentation;

						combo.Items.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Asks every customer in the list to refresh its future bookings.
		/// </summary>
		public void SetFutureBookings()
		{
			for (int Loop = 0; Loop < this.Count; Loop++)
			{
				this[Loop].SetFutureBookings();
			}
		}
	}
}
