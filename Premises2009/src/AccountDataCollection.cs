/*
 * Typed list of AccountData kept in the base collection's List, filled from the Account table and
 * then searched by linear scans. LoadAll replaces the contents with one item per row, sorted by
 * account type and then by name, and hooks the given handler to each item's Action event. Find,
 * GetMaxID and GetSpecialAccount walk the loaded list in order and never touch the database.
 */
using System;
using System.Collections.Generic;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class AccountDataCollection : CWTabDropTreeDataCollection
    {
        public AccountData this[int index]
        {
            get { return (AccountData)List[index]; }
            set { List[index] = value; }
        }
        public void Add(AccountData value)
        {
            List.Add(value);
        }
        public bool Contains(AccountData value)
        {
            return List.Contains(value);
        }
        public int IndexOf(AccountData value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, AccountData value)
        {
            List.Insert(index, value);
        }
        public void Remove(AccountData value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// A null data set leaves the current contents untouched. Otherwise the list is cleared
        /// first, so repeated calls do not duplicate items, and every loaded item raises Action
        /// into the caller's handler.
        /// </summary>
        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            string SQL = "SELECT * FROM Account ORDER BY AccountType, AccountName";
            System.Data.DataSet ds = CWDatabase.GetDataSet(SQL);
            if (ds == null) { return; }
            List.Clear();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                AccountData item = new AccountData(ds.Tables[0].Rows[i]);
                item.Action += eventHandler;
                List.Add(item);
            }
        }
        /// <summary>
        /// Returns 0 for an empty list or when no ID is positive; for example, IDs 3, 7 and 5 give
        /// 7.
        /// </summary>
        public int GetMaxID()
        {
            int result = 0;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID > result)
                {
                    result = this[i].ID;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the first match in load order, or null when no item has this ID.
        /// </summary>
        public AccountData Find(int ID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == ID)
                {
                    return this[i];
                }
            }
            return null;
        }
        /// <summary>
        /// The item does its own removal and is given this collection as its owner.
        /// </summary>
        public void Delete(AccountData item)
        {
            item.Delete(this);
        }
        /// <summary>
        /// Returns the first account with this special type in load order, or null when none has
        /// it.
        /// </summary>
        public AccountData GetSpecialAccount(SpecialAccountType SpecialType)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].SpecialType == SpecialType)
                {
                    return this[i];
                }
            }
            return null;
        }
    }
}
