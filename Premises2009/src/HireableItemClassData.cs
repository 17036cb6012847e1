/*
 * Holds one class of hireable items in a parent-child tree, loaded from a HireableItemClass row.
 * Its optional sales tax rate, when unset, is inherited from the nearest ancestor that has one.
 * Parent and rate are resolved through MainForm.DataSystem.ExtraClasses and SalesTaxRates. After
 * Save or Delete an action is raised, and DoPassAction reloads the class on a change to itself or
 * on any move.
 */
using System.Data;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Summary description for HireableItemClassData.
	/// </summary>
	public class HireableItemClassData : PremisesData
	{
		public HireableItemClassData Parent;
		public SalesTaxRateData SalesTaxRate;

		protected override void BuildParamList()
		{
			base.AddParam ("Parent");
			base.AddParam ("Image");
			base.AddParam ("SalesTaxRate");
		}

		/// <summary>
		/// VATRate and SalesTaxRate are aliases, and a null rate reads as "Inherit from parent".
		/// For dotted names such as "SalesTaxRate.Name", the part after the first period goes to
		/// the parent, icon or rate, and an unrecognised prefix gives "(null)".
		/// </summary>
		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "Parent")
			{
				if (Parent == null)
					return "ALL ITEMS";
				return Parent.Name;
			}
			if (ParamName == "Image")
				return IconImage.Name;
			
			if (ParamName == "VATRate" || ParamName == "SalesTaxRate")
			{
				if (this.SalesTaxRate == null)
					return "Inherit from parent";
				return this.SalesTaxRate.Name;
			}
			
			int periodpos = ParamName.IndexOf(".");
			if (periodpos > 0)
			{
				string branch = ParamName.Substring (0, periodpos);
				string leaf = ParamName.Substring (periodpos + 1);
				CWTabDropTreeData item = null;
				if (branch == "Parent")
				{
					if (Parent == null)
						return "ALL ITEMS";
					item = Parent;
				}
				if (branch == "Image")
					item = IconImage;

				if (branch == "VATRate" || branch == "SalesTaxRate")
				{
					if (this.SalesTaxRate == null)
						return "Inherit from parent";
					item = SalesTaxRate;
				}
				
				if (item == null)
					return "(null)";
					
				return(item.GetParam(leaf));
			}
			
			return "(unknown field)";
		}


		public HireableItemClassData()
		{
		}

		public HireableItemClassData(int ID)
		{
			this.ID = ID;
		}

		public HireableItemClassData(DataRow row)
		{
			LoadData (row);
		}

		public void Reload()
		{
			DataSet dataSet = CWDatabase.GetDataSet ("SELECT * FROM HireableItemClass WHERE HireableItemClassID = " + ID.ToString());
			if (dataSet == null) return;
			if (dataSet.Tables[0].Rows.Count == 0) return;
			LoadData (dataSet.Tables[0].Rows[0]);
		}

		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "HireableItemClassID");
			Name = CWDatabase.GetString(row, "HireableItemClassName");

			Archived = MainForm.StrToBool (CWDatabase.GetString(row, "Archived"));
			
			SetParent(CWDatabase.GetInt(row, "HireableItemClassParentID"));
			SetImage(CWDatabase.GetInt(row, "HireableItemClassIconID"));
			SetSalesTaxRate(CWDatabase.GetInt(row, "VATRate"));
		}

		
		public override void SetParent (int ParentID)
		{
			this.ParentID = ParentID;
			this.Parent = MainForm.DataSystem.ExtraClasses.Find(this.ParentID);
		}

		public override void SetParent (CWTabDropTreeData Parent)
		{
			// An argument of another type leaves Parent null and ParentID 0, the same as a
			// top-level class.
			HireableItemClassData data = Parent as HireableItemClassData;
			this.Parent = data;
			if (this.Parent == null)
				ParentID = 0;
			else
				ParentID = this.Parent.ID;
		}

		public void SetSalesTaxRate (int SalesTaxID)
		{
			// 0 marks a class with no rate of its own; any other ID is looked up in the shared
			// SalesTaxRates collection.
			if (SalesTaxID == 0)
				SalesTaxRate = null;
			else
				SalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find (SalesTaxID);
		}

		public void SetSalesTaxRate (SalesTaxRateData SalesTaxRate)
		{
			this.SalesTaxRate = SalesTaxRate;
		}

		public override void Save(string ActionData)
		{
			// A zero or negative ID saves as Added and a positive ID as Updated, and the ID from
			// Execute then replaces the current one. ParentID and ImageID are written as numbers,
			// while the rate is passed as its object.
			CWTabDropTreeDataActionType actType = CWTabDropTreeDataActionType.Added;
			if (ID > 0)
				actType = CWTabDropTreeDataActionType.Updated;
			CWTabDropTreeDataSaveInfo saveInfo = new CWTabDropTreeDataSaveInfo("HireableItemClass", "HireableItemClassID", ID);
			saveInfo.AddField("HireableItemClassIconID", this.ImageID);
			saveInfo.AddField("HireableItemClassName", this.Name);
			saveInfo.AddField("HireableItemClassParentID", this.ParentID);
			saveInfo.AddField("Archived", this.Archived);
			saveInfo.AddField("VATRate", this.SalesTaxRate);

			ID = saveInfo.Execute();
			
			if (ActionData != null)
				DoAction(actType, ActionData);
		}

		public override string ToSortString()
		{
			return Name;
		}

		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item == this || Action == CWTabDropTreeDataActionType.Moved)
				Reload();
		}

		public void Delete(HireableItemClassDataCollection owner)
		{
			CWDatabase.ExecuteQuery ("DELETE * FROM HireableItemClass WHERE HireableItemClassID = " + ID.ToString());
			owner.Remove(this);
			DoAction (CWTabDropTreeDataActionType.Deleted, "Deleted");
		}

		public bool HasChildren()
		{
			return HasChildren(false);
		}

		/// <summary>
		/// True if the class directly contains an item or a subclass; ActiveOnly is handed to both
		/// counts.
		/// </summary>
		public bool HasChildren(bool ActiveOnly)
		{
			if (MainForm.DataSystem.Extras.CountInClass(this, ActiveOnly) > 0)
				return true;
			if (MainForm.DataSystem.ExtraClasses.CountSubClasses(this, ActiveOnly) > 0)
				return true;
			return false;
		}

		/// <summary>
		/// Walks up the tree to the first class with its own rate. If C and its parent B have none
		/// but grandparent A has rate X, X is returned. When no ancestor has a rate, the result of
		/// CreateSalesTaxRateData is returned instead of null.
		/// </summary>
		public SalesTaxRateData GetEffectiveSalesTaxRate()
		{
			if (this.SalesTaxRate != null)
				return this.SalesTaxRate;
				
			if (this.Parent != null)
				return Parent.GetEffectiveSalesTaxRate();
				
			return MainForm.DataSystem.CreateSalesTaxRateData();
		}
	}
}
