/*
 * Holds one customer class in a parent-child tree. It loads from a CustomerClass row, resolves its
 * parent through MainForm.DataSystem.CustomerClasses, answers named parameter lookups, and saves
 * or deletes its row, raising an action afterwards. Counts of future bookings and the nesting
 * depth both recurse through the tree.
 */
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for CustomerClassData.
	/// </summary>
	public class CustomerClassData : PremisesData
	{
		public CustomerClassData Parent;
		public int Index;


		/// <summary>
		/// Dotted names split at the first period, so "Parent.Name" asks the parent for "Name" and
		/// "Image.Name" asks the icon. A name starting with a period gives "(unknown field)", and
		/// any other prefix before the period gives "(null)".
		/// </summary>
		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "Index")
				return Index.ToString();
			if (ParamName == "Class")
			{
				if (this.Parent == null)
					return "ALL CUSTOMERS";
				return Parent.Name;
			}
			if (ParamName == "Image")
				return this.IconImage.Name;
			int periodpos = ParamName.IndexOf(".");
			if (periodpos > 0)
			{
				string branch = ParamName.Substring(0, periodpos);
				string leaf = ParamName.Substring(periodpos + 1);
				CWTabDropTreeData item = null;
				if (branch == "Parent")
				{
					if (this.Parent == null)
						return "ALL CUSTOMERS";
				   item = this.Parent;
				}
				if (branch == "Image")
					item = this.IconImage;
				if (item == null)
					return "(null)";
				return item.GetParam(leaf);
			}
			return "(unknown field)";
		}

		public CustomerClassData()
		{
			IconImage = MainForm.DataSystem.CreateImageData();
		}
        
		public CustomerClassData(int ID)
		{
			IconImage = MainForm.DataSystem.CreateImageData();
			this.ID = ID;
		}

		public CustomerClassData(DataRow row)
		{
			IconImage = MainForm.DataSystem.CreateImageData();
			LoadData(row);
		}

		public void Reload()
		{
			DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM CustomerClass WHERE CustomerClassID = " + ID.ToString());
			if (dataSet == null) return;
			if (dataSet.Tables[0].Rows.Count == 0) return;
			LoadData(dataSet.Tables[0].Rows[0]);
		}

		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "CustomerClassID");
			Name = CWDatabase.GetString(row, "CustomerClassName");
			Index = CWDatabase.GetInt(row, "CustomerClassIndex");
			Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
			// The parent is looked up in the shared collection as it stands at this moment, so
			// ParentID holds the stored value even when that lookup finds no Parent.
			SetParent(ParentID = CWDatabase.GetInt(row, "CustomerClassParentID"));
			ImageID = CWDatabase.GetInt(row, "CustomerClassImageID");
			SetImage(ImageID);
		}

		public override void SetParent(int ParentID)
		{
			this.ParentID = ParentID;
			Parent = MainForm.DataSystem.CustomerClasses.Find(this.ParentID);
		}

		public override void SetParent(CWTabDropTreeData Parent)
		{
			CustomerClassData data = Parent as CustomerClassData;
			this.Parent = data;
			if (Parent == null)
				ParentID = 0;
			else
				ParentID = Parent.ID;
		}

		public override void Save(string ActionData)
		{
			// An ID of -1 is never written. An ID of 0 saves as Added and a positive ID as
			// Updated, and the ID returned by Execute replaces the current one.
			if (ID == -1)
				return;

			CWTabDropTreeDataActionType actType = CWTabDropTreeDataActionType.Added;
			if (ID > 0)
				actType = CWTabDropTreeDataActionType.Updated;

			CWTabDropTreeDataSaveInfo saveInfo = new CWTabDropTreeDataSaveInfo("CustomerClass", "CustomerClassID", ID);
			saveInfo.AddField("CustomerClassParentID", this.Parent);
			saveInfo.AddField("CustomerClassName", this.Name);
			saveInfo.AddField("CustomerClassImageID", this.IconImage);
			saveInfo.AddField("CustomerClassIndex", this.Index);
			saveInfo.AddField("Archived", this.Archived);

			ID = saveInfo.Execute();
			
			if (ActionData != null)
				DoAction(actType, ActionData);
		}

		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			// Reloads for any Moved action, whichever item moved, as well as for any action on
			// this item itself.
			if (Item == this || Action == CWTabDropTreeDataActionType.Moved)
				Reload();
		}

		public override string ToSortString()
		{
			return this.Name;
		}

		public void Delete(CustomerClassDataCollection owner)
		{
			// An unsaved class with ID 0 skips the DELETE, but it is still removed from the owner
			// and still announced as Deleted.
			if (ID != 0)
				CWDatabase.ExecuteQuery ("DELETE FROM CustomerClass WHERE CustomerClassID = " + this.ID.ToString());
			owner.Remove(this);
			DoAction(CWTabDropTreeDataActionType.Deleted, "Deleted");
		}

		/// <summary>
		/// Sums recursively: the bookings of customers directly in this class, plus the totals of
		/// every subclass, which in turn include their own subclasses.
		/// </summary>
		public int CountFutureBookings()
		{
			//how many future bookings do all the people in this class have?
			
			int total = 0;
			
			CustomerDataCollection cdc = MainForm.DataSystem.Customers.GetInClass(this);
			int i;
			
			for (i = 0; i < cdc.Count; i++)
				total += cdc[i].CountFutureBookings();
				
			CustomerClassDataCollection ccdc = MainForm.DataSystem.CustomerClasses.GetSubClasses(this);

			for (i = 0; i < ccdc.Count; i++)
				total += ccdc[i].CountFutureBookings();
				
			return total;
				
		}

		/// <summary>
		/// Gives the depth below the top level: a class with no parent is 0, its child is 1 and a
		/// grandchild is 2.
		/// </summary>
		public int GetSubLevel()
		{
			if (this.Parent == null)
				return 0;
			
			return 1 + Parent.GetSubLevel();
		}
	}
}
