using System;
using System.Data;
using System.Data.SqlTypes;

namespace Premises2009
{
    /// <summary>
    /// A collection of CustomerClassData objects.
    /// </summary>
    public class CustomerClassDataCollection : GarleLia.CWTabDropTreeDataCollection
    {
        /// <summary>
        /// Gets the CustomerClassData object at the given index.
        /// </summary>
        public CustomerClassData this[int index]
        {
            get { return (CustomerClassData)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds a CustomerClassData object to the end of the collection.
        /// </summary>
        public void Add(CustomerClassData value) { List.Add(value); }

        /// <summary>
        /// Determines if there is a CustomerClassData object in the collection that has the same ID value as the CustomerClassData object passed.
        /// </summary>
        public bool Contains(CustomerClassData value) { return List.Contains(value); }

        /// <summary>
        /// Gets the index of the entry in the collection that has the same ID value as the CustomerClassData object passed.
        /// </summary>
        public int IndexOf(CustomerClassData value) { return List.IndexOf(value); }

        /// <summary>
        /// Inserts a CustomerClassData object at the given index.
        /// </summary>
        public void Insert(int index, CustomerClassData value) { List.Insert(index, value); }

        /// <summary>
        /// Removes all entries in the collection that have the same ID value as the CustomerClassData object passed.
        /// </summary>
        public void Remove(CustomerClassData value) { List.Remove(value); }

        /// <summary>
        /// Loads all CustomerClassData objects from the database into this collection.
        /// </summary>
        public void LoadAll(GarleLia.CWTabDropTreeDataActionHandler eventHandler)
        {
            string strSQL = "SELECT * FROM CustomerClass ORDER BY CustomerClassParentID, CustomerClassIndex, CustomerClassName";

            DataSet ds;

            ds = CWSystem2.CWDatabase.GetDataSet(strSQL);

            if (ds == null) return;

            List.Clear();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                CustomerClassData customerClass = new CustomerClassData(ds.Tables[0].Rows[i]);
                customerClass.Action += eventHandler;
                List.Add(customerClass);
            }
        }

        /// <summary>
        /// Finds a CustomerClassData object with a particular ID in this collection.
        /// </summary>
        public CustomerClassData Find(int ID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == ID) return this[i];
            }
            return null;
        }

        /// <summary>
        /// Finds a CustomerClassData object with a particular name in this collection.
        /// </summary>
        public CustomerClassData Find(string Name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == Name) return this[i];
            }
            return null;
        }

        /// <summary>
        /// Loads all CustomerClassData objects from this collection into a CWImageComboBox.
        /// </summary>
        public void LoadIntoCWImageComboBox(GarleLia.CWImageComboBox combo)
        {
            LoadIntoCWImageComboBox(combo, false, false);
        }

        /// <summary>
        /// Loads all CustomerClassData objects from this collection into a CWImageComboBox.
        /// </summary>
        public void LoadIntoCWImageComboBox(GarleLia.CWImageComboBox combo, bool IgnoreArchived)
        {
            LoadIntoCWImageComboBox(combo, IgnoreArchived, false);
        }

        /// <summary>
        /// Loads all CustomerClassData objects from this collection into a CWImageComboBox.
        /// </summary>
        public void LoadIntoCWImageComboBox(GarleLia.CWImageComboBox combo, bool IgnoreArchived, bool AddCustomers)
        {
            LoadIntoCWImageComboBox(combo, IgnoreArchived, AddCustomers, null, false);
        }

        /// <summary>
        /// Loads all CustomerClassData objects from this collection into a CWImageComboBox.
        /// </summary>
        public void LoadIntoCWImageComboBox(GarleLia.CWImageComboBox combo, bool IgnoreArchived, bool AddCustomers, CustomerData IncludeCustomer, bool DisableParents)
        {
            combo.Items.Clear();

            LoadIntoCWImageComboBoxRecurse(combo, 0, 0, IgnoreArchived, AddCustomers, IncludeCustomer, DisableParents);
        }

        private void LoadIntoCWImageComboBoxRecurse(GarleLia.CWImageComboBox combo, int ParentID, int Indentation, bool IgnoreArchived, bool AddCustomers, CustomerData IncludeCustomer, bool DisableParents)
        {
            CustomerClassData includeCustomerClassData = null;

            if (IncludeCustomer != null) includeCustomerClassData = IncludeCustomer.Class;

            for (int i = 0; i < Count; i++)
            {
                if (this[i].ParentID == ParentID)
                {
                    if (IgnoreArchived == false || this[i].Archived == false || includeCustomerClassData == this[i])
                    {
                        GarleLia.CWImageComboBoxItem item = new GarleLia.CWImageComboBoxItem(this[i].Name,
                                                                                                   this[i].IconImage.InternalImage,
                                                                                                   this[i]);

                        item.ItemIndent = Indentation;
                        item.Selectable = !DisableParents;

                        combo.Items.Add(item);

                        if (AddCustomers)
                        {
                            MainForm.DataSystem.Customers.LoadIntoCWImageComboBox(combo, Indentation + 10, this[i].ID, IgnoreArchived, IncludeCustomer);
                        }

                        LoadIntoCWImageComboBoxRecurse(combo, this[i].ID, Indentation + 20, IgnoreArchived, AddCustomers, IncludeCustomer, DisableParents);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the supplied customer class from both this collection and the database. Returns true if the delete succeeded; otherwise false.
        /// </summary>
        public bool Delete(CustomerClassData value)
        {
            if (!Contains(value)) return false;

            value.Delete(this);

            return true;
        }

        /// <summary>
        /// Counts the number of customers in the child classes of a particular class, including their own child classes.
        /// </summary>
        public int CountByClassRecurse(CustomerClassData Class)
        {
            int intCustomerCount = 0;

            for (int i = 0; i < Count; i++)
            {
                if (this[i].ParentID == Class.ID)
                {
                    intCustomerCount += MainForm.DataSystem.Customers.CountByClass(this[i], false);
                    intCustomerCount += CountByClassRecurse(this[i]);
                }
            }

            return intCustomerCount;
        }

        public CustomerClassDataCollection GetSubClasses(CustomerClassData classData)
        {
            CustomerClassDataCollection subClasses = new CustomerClassDataCollection();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Parent == classData) subClasses.Add(this[i]);
            }

            return subClasses;
        }
    }
}
