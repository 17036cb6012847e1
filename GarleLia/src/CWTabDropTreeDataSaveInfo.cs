/*
 * Writes one data item's row: the table, its ID column and the item's ID are given first, then
 * each column and value through AddField. Every value is kept as a string in the save items and
 * passed to the database as a parameter: numbers in invariant form, Yes/No as 1 or 0, dates as
 * yyyy-MM-dd HH:mm:ss, a data item as its ID (0 for none). Execute inserts a new row when the ID
 * is 0 or less and reads back the highest ID of the table as the new one; otherwise it updates
 * the row with that ID. It returns the row's ID, or the ID it was given when an insert fails.
 */
using System;
using System.Globalization;
using System.Linq;
using CWSystem2;

namespace GarleLia
{
	public class CWTabDropTreeDataSaveInfo
	{
		private string TableName;
		private string IDFieldName;
		private int ID;
		private CWTabDropTreeDataSaveItemCollection Fields = new CWTabDropTreeDataSaveItemCollection();

		public CWTabDropTreeDataSaveInfo(string TableName, string IDFieldName, int ID)
		{
			this.TableName = TableName;
			this.IDFieldName = IDFieldName;
			this.ID = ID;
		}

		public void AddField(string FieldName, string Value)
		{
			Fields.Add(new CWTabDropTreeDataSaveItem(FieldName, Value ?? ""));
		}

		/// <summary>
		/// Enumerations are passed cast to int.
		/// </summary>
		public void AddField(string FieldName, int Value)
		{
			AddField(FieldName, Value.ToString(CultureInfo.InvariantCulture));
		}

		public void AddField(string FieldName, double Value)
		{
			AddField(FieldName, Value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void AddField(string FieldName, bool Value)
		{
			AddField(FieldName, Value ? "1" : "0");
		}

		public void AddField(string FieldName, DateTime Value)
		{
			AddField(FieldName, Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		}

		public void AddField(string FieldName, CWTabDropTreeData Value)
		{
			AddField(FieldName, (Value == null) ? 0 : Value.ID);
		}

		public int Execute()
		{
			string[] names = new string[Fields.Count];
			string[] values = new string[Fields.Count];
			for (int i = 0; i < Fields.Count; i++)
			{
				names[i] = Fields[i].Fieldname;
				values[i] = Fields[i].Value;
			}

			if (ID <= 0)
			{
				string insert = "INSERT INTO " + TableName + " (" + String.Join(", ", names) + ") VALUES (" +
					String.Join(", ", Enumerable.Repeat("?", names.Length)) + ")";
				if (CWDatabase.ExecuteQuery(insert, values) == 0)
					return ID;
				return CWDatabase.GetSingleInt("SELECT MAX(" + IDFieldName + ") FROM " + TableName);
			}

			string update = "UPDATE " + TableName + " SET " + String.Join(" = ?, ", names) + " = ? WHERE " + IDFieldName + " = ?";
			CWDatabase.ExecuteQuery(update, values.Concat(new string[] { ID.ToString(CultureInfo.InvariantCulture) }).ToArray());
			return ID;
		}
	}
}
