/*
 * Reads payment methods from the PaymentMethod table into a typed collection and writes single
 * records back to it. LoadAll rebuilds the list with one PaymentMethodData per row and hooks each
 * item's Action event to the handler it is given. Items can then be found by ID, shown in an image
 * combo box, saved or deleted. Each item looks up its Account in MainForm.DataSystem.Accounts
 * while loading.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CWAccounting;
using Premises2009;
using GarleLia;
using System.Collections.Generic;
using CWSystem2;

namespace Premises2009
{	
	public class PaymentMethodDataCollection : CWTabDropTreeDataCollection
	{
		public PaymentMethodData this[int index]
		{
			get
			{
				return (PaymentMethodData)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		public void Add(PaymentMethodData value)
		{
			this.List.Add(value);
		}
		
		public bool Contains(PaymentMethodData value)
		{
			return this.List.Contains(value);
		}
		
		public int IndexOf(PaymentMethodData value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, PaymentMethodData value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(PaymentMethodData value)
		{
			this.List.Remove(value);
		}
		
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string sql = "SELECT * FROM PaymentMethod";
			
			DataSet ds = CWDatabase.GetDataSet(sql);
			// If the query fails, the method returns before clearing, so the current items stay in
			// place.
			if (ds == null) return;
			
			List.Clear();
			
			for (int i=0; i<ds.Tables[0].Rows.Count; i++)
			{
				PaymentMethodData item = new PaymentMethodData(ds.Tables[0].Rows[i]);
				// Hooks each new item to the caller's handler so that actions the item raises
				// reach the caller.
				item.Action += eventHandler;
				
				List.Add(item);
			}
		}
		
		/// <summary>
		/// Scans the list in order and returns the first item with a matching ID, or null if none
		/// matches.
		/// </summary>
		public PaymentMethodData Find(int ID)
		{
			for (int i=0; i<this.Count; i++)
				if (this[i].ID == ID)
					return this[i];
			
			return null;
			
		}
		
		public void Delete(PaymentMethodData PaymentMethod)
		{
			PaymentMethod.Delete(this);
		}
		
		public void LoadIntoCWImageComboBox(CWImageComboBox combo)
		{
			for (int i=0; i<this.Count; i++)
			{
				PaymentMethodData method = this[i];
				// The PaymentMethodData is passed in as the third argument along with the name and
				// icon.
				combo.Items.Add(new CWImageComboBoxItem(method.Name, method.IconImage.InternalImage, method));
			}
		}	
	}
	
	public class PaymentMethodData : PremisesData
	{
		public AccountData Account;
		
		public PaymentMethodData()
		:base()
		{
		}
		
		public PaymentMethodData(int ID)
		{
			// If the query fails or finds no row, LoadData is skipped and the fields keep their
			// defaults.
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM PaymentMethod WHERE PaymentMethodID = " + ID.ToString());
			if (ds == null) return;
			if (ds.Tables[0].Rows.Count == 0) return;
			
			LoadData(ds.Tables[0].Rows[0]);
		}
		
		public PaymentMethodData(DataRow row)
		{
			LoadData(row);
		}
		
		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "PaymentMethodID");
			Name = CWDatabase.GetString(row, "PaymentMethodName");
			Account = MainForm.DataSystem.Accounts.Find(CWDatabase.GetInt(row, "AccountID"));
			SetImage(CWDatabase.GetInt(row, "ImageID"));
		}
		
		public void Reload()
		{
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM PaymentMethod WHERE PaymentMethodID = " + ID.ToString());
			if (ds == null) return;
			if (ds.Tables[0].Rows.Count == 0) return;
			
			LoadData(ds.Tables[0].Rows[0]);
		}
		
		protected override string DoGetParam(string ParamName)
		{
			return "(unknown field)";
		}
		
		public override void Save(string ActionData)
		{
			CWTabDropTreeDataActionType action = CWTabDropTreeDataActionType.Updated;
			// An ID of zero or less means the record has never been stored, so the action is
			// reported as Added.
			if (ID <= 0) action = CWTabDropTreeDataActionType.Added;
			
			CWTabDropTreeDataSaveInfo info = new CWTabDropTreeDataSaveInfo("PaymentMethod", "PaymentMethodID", ID);
			info.AddField("PaymentMethodName", Name);
			info.AddField("AccountID", Account);
            info.AddField("ImageID", ImageID);

			// ID takes the value that Execute returns.
			ID = info.Execute();
			
			// A null ActionData saves the record without raising any action.
			if (ActionData != null) this.DoAction(action, ActionData);
		}
		
		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			// Reloads from the database when the action is about this item or when any item is
			// deleted.
			if (Item == this || Action == CWTabDropTreeDataActionType.Deleted)
			{
				Reload();
				return;
			}
		}
		
		public override string ToSortString()
		{
			return Name;
		}

		public void Delete(PaymentMethodDataCollection owner)
		{
			// Items that were never saved have no database row to delete, but they are still
			// removed from the collection.
			if (ID > 0) CWDatabase.ExecuteQuery("DELETE FROM PaymentMethod WHERE PaymentMethodID = " + ID.ToString());
			if (owner.Contains(this)) owner.Remove(this);
		}
	}
}
