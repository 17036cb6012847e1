/*
 * Holds one closure class, loaded from a ClosureClass row, with a named colour, a closure type, a
 * tariff set, a criteria string and a sort index. Setting the colour also repaints a 16 by 16
 * swatch bitmap. Save and Delete raise actions, DoPassAction reloads on a change to itself or on
 * any move, and the class sorts by Index.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for LocationClosureClassData.
	/// </summary>
	public class LocationClosureClassData : PremisesData
	{
		public System.Drawing.Color ClosureColor = System.Drawing.Color.Red;
		public string ColorName = "Red";
		public LocationClosureType ClassType = LocationClosureType.closed;

		public int TariffSet;
		public string Criteria = "";
		public int Index;
		
		public System.Drawing.Bitmap ColorIconImage = new System.Drawing.Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

		public LocationClosureClassData()
		{
			Name = "New Closure Group";
		}

		/// <summary>
		/// Loads from the database at once, so the object is filled only if a row with this ID
		/// exists.
		/// </summary>
		public LocationClosureClassData(int ID)
		{
			this.ID = ID;
			Reload();
		}
		
		public LocationClosureClassData(DataRow row)
		{
			LoadData(row);
		}

		public void Reload()
		{
			DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM ClosureClass WHERE ClosureClassID = " + ID.ToString());
			if (dataSet == null)
				return;
			if (dataSet.Tables[0].Rows.Count == 0)
				return;
			LoadData(dataSet.Tables[0].Rows[0]);
		}

		public void LoadData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "ClosureClassID");
			Name = CWDatabase.GetString(row, "ClosureClassName");
			TariffSet = CWDatabase.GetInt(row, "ClosureClassTariffSet");
			Criteria = CWDatabase.GetString(row, "ClosureClassCriteria");

			Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
			
			Index = CWDatabase.GetInt(row, "ClosureClassIndex");
			
			// SetColor runs first so the swatch is drawn. The type is read inside the try, so a
			// failure there keeps the previous ClassType, which is closed by default.
			SetColor(CWDatabase.GetString(row, "ClosureClassColor"));
			try
			{
				ClosureColor = System.Drawing.Color.FromName(ColorName);
				ClassType = (LocationClosureType)CWDatabase.GetInt(row, "ClosureClassType");
			}
			catch (System.Exception)
			{
				//nothing
			}
		}

		public void SetColor(string ColorName)
		{
			this.ColorName = ColorName;
			// Any exception from the name lookup resets both the colour and its name to White,
			// keeping the saved name and the drawn colour in step.
			try
			{
				ClosureColor = System.Drawing.Color.FromName(ColorName);
			}
			catch (System.Exception)
			{
				ClosureColor = System.Drawing.Color.White;
				this.ColorName = "White";
			}

			// Draws a one-pixel black border around the edge and fills the inner 14 by 14 pixels
			// with the closure colour.
			for (int x = 0; x < 16; x++)
				for (int y = 0; y < 16; y++)
				{
					if (x == 0 || y == 0 || x == 15 || y == 15)
						ColorIconImage.SetPixel(x, y, System.Drawing.Color.Black);
					else
						ColorIconImage.SetPixel(x, y, ClosureColor);
				}
		}

		protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item == this || Action == CWTabDropTreeDataActionType.Moved)
				Reload();
		}

		public override string ToSortString()
		{
			return Index.ToString();
		}

		protected override void BuildParamList()
		{
			AddParam("Color");
			AddParam("Type");
			AddParam("TariffSet");
			AddParam("Criteria");
			AddParam("Archived");
			AddParam("Index");
		}

		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "Color")
				return this.ColorName;
			if (ParamName == "Type")
				return LocationClosureTypeString.ToString(ClassType);
			if (ParamName == "TariffSet")
				return TariffSet.ToString();
			if (ParamName == "Criteria")
				return Criteria;
			if (ParamName == "Index")
				return Index.ToString();

			return "(unknown field)";
		}

		/// <summary>
		/// A zero or negative ID saves as Added and a positive ID as Updated. The type is stored as
		/// its integer value, and the ID from Execute replaces the current one.
		/// </summary>
		public override void Save(string ActionData)
		{
			CWTabDropTreeDataActionType actType = CWTabDropTreeDataActionType.Added;
			if (ID > 0)
				actType = CWTabDropTreeDataActionType.Updated;

			CWTabDropTreeDataSaveInfo saveInfo = new CWTabDropTreeDataSaveInfo("ClosureClass", "ClosureClassID", ID);
			saveInfo.AddField("ClosureClassName", Name);

			saveInfo.AddField("ClosureClassColor", ColorName);
			saveInfo.AddField("ClosureClassType", (int)ClassType);
			saveInfo.AddField("ClosureClassTariffSet", TariffSet);
			saveInfo.AddField("ClosureClassCriteria", Criteria);

			saveInfo.AddField("Archived", Archived);
			saveInfo.AddField("ClosureClassIndex", Index);

			ID = saveInfo.Execute();
			
			if (!(ActionData == null))
				DoAction(actType, ActionData);
		}

		public int GetNumChildren()
		{
			return GetNumChildren(false);
		}

		/// <summary>
		/// Scans every closure in MainForm.DataSystem.LocationClosures for ones in this class. With
		/// FutureOnly set, a closure ending today still counts.
		/// </summary>
		public int GetNumChildren(bool FutureOnly)
		{
			int count = 0;
			for (int i = 0; i < MainForm.DataSystem.LocationClosures.Count; i++)
				if (MainForm.DataSystem.LocationClosures[i].Class == this)
				{
					if (FutureOnly)
					{
						if (MainForm.DataSystem.LocationClosures[i].EndDate >= System.DateTime.Today)
							count++;
					}
					else
						count++;

				}
			return count;
		}

		public void Delete(LocationClosureClassDataCollection owner)
		{
			// An unsaved class with ID 0 skips the DELETE, but it is still removed from its owner
			// and announced as Deleted.
			if (ID != 0)
				CWDatabase.ExecuteQuery("DELETE FROM ClosureClass WHERE ClosureClassID = " + ID);
			owner.Remove(this);
			DoAction(CWTabDropTreeDataActionType.Deleted, "Deleted");
		}

		public override System.Drawing.Color ToColor()
		{
			return this.ClosureColor;
		}
	}
}
