/*
 * Keeps one database row in memory as a list of values in the same order as the parent table's
 * field list. A second list holds the values as last loaded or saved, so changed fields can be
 * found. Reads look up the field by name on the table and fall back to a default when the value is
 * missing or has the wrong type. Writes go through the table's OnBeforeSetProperty hook and set
 * Modified. SaveRecord sends an INSERT when the ID is 0 and otherwise an UPDATE of only the
 * changed fields, then treats the current values as the new originals.
 */
using System;
using System.Collections;

namespace CWSystem2 
{
	public class CWRecord
	{
		/// <summary>
		/// Indexed by FieldDefinition.Index; the constructor fills it with each field's Default.
		/// </summary>
		public ArrayList arrValues = new ArrayList();
		/// <summary>
		/// Compared with arrValues by SaveRecord's UPDATE and by CWTable.CallTrackChanges to tell
		/// which fields changed.
		/// </summary>
		public ArrayList arrOriginalValues = new ArrayList();

		/// <summary>
		/// CWTable.Save saves only records with this set; Load clears it again because LoadFromRow
		/// fills values through SetProperty.
		/// </summary>
		public bool Modified = false;
		
		private CWTable table = null;

		public object User = null;

		public CWRecord()
		{
		}

		public CWRecord(CWTable parentTable)
		{
			this.table = parentTable;
			// With no field list, both arrays stay empty and every indexed read returns null.
			if (this.table.arrFields == null) return;
			//Preallocate space in arrays.
			for (int n = 0; n < this.table.arrFields.Count; n++)
			{
				FieldDefinition def = (FieldDefinition)this.table.arrFields[n];
				this.arrValues.Add(def.Default);
				this.arrOriginalValues.Add(null);
			}
		}

		/// <summary>
		/// Returns 0 when there is no key field, or when the key value is not a boxed int, such as
		/// null on an unsaved record; SaveRecord reads 0 as "not yet inserted".
		/// </summary>
		public int GetID()
		{
			if (this.table.PrimaryKey == "") return 0;
			try
			{
				return (int)GetProperty(this.table.PrimaryKey);
			}
			catch (Exception ex)
			{
				return 0;
			}
		}

		public object GetProperty(string FieldName)
		{
			FieldDefinition def = this.table.GetField(FieldName);
			if (def == null) return null;

			if (def.Index < 0 || def.Index >= arrValues.Count) return null;
			return arrValues[def.Index];
		}

		/// <summary>
		/// Returns CWDateTime.UnassignedDate when the value is null or not a DateTime.
		/// </summary>
		public DateTime GetDateTime(string FieldName)
		{
			object value = GetProperty(FieldName);
			try
			{
				return (DateTime)value;
			}
			catch (Exception ex)
			{
				return CWDateTime.UnassignedDate;
			}
		}

		public int GetInt(string FieldName)
		{
			object value = GetProperty(FieldName);
			try
			{
				return (int)value;
			}
			catch (Exception ex)
			{
				return 0;
			}
		}

		/// <summary>
		/// The value must be a boxed decimal; a boxed double or int fails the unbox and gives 0.
		/// </summary>
		public double GetCurrency(string FieldName)
		{
			object value = GetProperty(FieldName);
			try
			{
				return (double)(decimal)value;
			}
			catch (Exception ex)
			{
				return 0;
			}
		}

		public string GetString(string FieldName)
		{
			object value = GetProperty(FieldName);
			if (value == null) return "";
			return value.ToString();
		}

		/// <summary>
		/// The key field is refused, so only SaveRecord assigns the ID; the table hook may veto,
		/// given the current and proposed value.
		/// </summary>
		public bool SetProperty(string FieldName, object value)
		{
			if (FieldName == this.table.PrimaryKey) return false;
			FieldDefinition def = this.table.GetField(FieldName);
			if (def == null) return false;

			if (def.Index < 0 || def.Index >= arrValues.Count) return false;

			if (!table.OnBeforeSetProperty(FieldName, GetProperty(FieldName), value)) return false;
			arrValues[def.Index] = value;
			Modified = true;
			return true;
		}

		/// <summary>
		/// Sets the baseline only; Modified is left as it was.
		/// </summary>
		public void SetOriginalProperty(string FieldName, object value)
		{
			if (FieldName == this.table.PrimaryKey) return;
			FieldDefinition def = this.table.GetField(FieldName);
			if (def == null) return;

			if (def.Index < 0 || def.Index >= arrValues.Count) return;
			arrOriginalValues[def.Index] = value;
		}

		/// <summary>
		/// The copy keeps both arrays, so it reports the same pending changes; if OnRecordLoaded
		/// rejects it, it is taken off the table's list and null is returned.
		/// </summary>
		public CWRecord Clone()
		{
			CWRecord newRecord = new CWRecord(this.table);
			newRecord.arrValues.Clear();
			newRecord.arrOriginalValues.Clear();
			for (int N = 0; N < this.arrValues.Count; N++)
			{
				newRecord.arrValues.Add(this.arrValues[N]);
			}
			for (int N = 0; N < this.arrOriginalValues.Count; N++)
			{
				newRecord.arrOriginalValues.Add(this.arrOriginalValues[N]);
			}
			//Note that the new record must NOT alter the original values; the changes must be detectable.
			this.table.arrRecords.Add(newRecord);
			//See if the record should not be loaded based on some validation rules.
			if (!this.table.OnRecordLoaded(newRecord))
			{
				this.table.arrRecords.Remove(newRecord);
				return null;
			}
			return newRecord;
		}

		/// <summary>
		/// Deletes from the database only when the ID is above 0 and change tracking allows it; the
		/// record leaves the table's list whenever tracking does not veto.
		/// </summary>
		public bool DeleteRecord()
		{
			int CurrentID = 0;
			try
			{
				CurrentID = (int)GetProperty(this.table.PrimaryKey);
			}
			catch (Exception ex)
			{
			}

			bool deleted = false;
			if (CurrentID > 0) 
			{
				if (!this.table.CallTrackChanges(this, ChangeType.Deleted)) return false;

				CWDatabase.ExecuteQuery("DELETE FROM " + this.table.UseTableName
					+ " WHERE " + this.table.PrimaryKey + " = " + CurrentID.ToString());
				deleted = true;
			}

			//Note that a nonzero ID is not a prerequisite; the record could be in the collection
			//but not yet in the underlying data table of the database.
			table.DeleteFromArray(this);
			return deleted;
		}

		public bool SaveRecord()
		{
			if (this.table.PrimaryKey == "") return false;

			int CurrentID = GetID();
			if (CurrentID == 0)
			{
				if (!this.table.CallTrackChanges(this, ChangeType.Added)) return false;

				//INSERT record.
				if (!this.table.PrimaryKeyAutoIncrement)
				{
					//Create a new unique key by incrementing the highest ID value in the table.
					if (this.table.ReusePrimaryKeyValues)
					{
						// Probes upward from 1 for the first unused key: with rows 1, 2 and 4, the
						// probes for 1 and 2 find rows and 3 returns 0, so 3 is used.
						CurrentID = 1;
						bool repeat = false;
						while (!repeat)
						{
							if (CWDatabase.GetSingleInt("SELECT " + this.table.PrimaryKey + " FROM " + this.table.UseTableName
								+ " WHERE " + this.table.PrimaryKey + " = " + CurrentID) == 0)
							{
								repeat = true;
							}
							else
							{
								CurrentID++;
							}
						}
					}
					else
					{
						// With keys 1 to 7 present, MAX returns 7 and the new key is 8.
						CurrentID = 1 + CWDatabase.GetSingleInt("SELECT MAX(" + this.table.PrimaryKey + ") AS MaxID FROM " + this.table.UseTableName);
					}
				}

				String SQL = "INSERT INTO " + this.table.UseTableName + " (";
				// Here "first" means at least one column has already been written.
				bool first = false;
				for (int N = 0; N < this.table.arrFields.Count; N++)
				{
					FieldDefinition def = (FieldDefinition)this.table.arrFields[N];
					//The PrimaryKey field may be an autonumber, so it is excluded from the INSERT statement.
					if (def.FieldName != this.table.PrimaryKey || !this.table.PrimaryKeyAutoIncrement)
					{
						if (first)
						{
							SQL = SQL + ", ";
						}
						else
						{
							first = true;
						}
						SQL = SQL + def.FieldName;
					}
				}

				SQL = SQL + ") VALUES (";

				first = false;
				for (int N = 0; N < this.table.arrFields.Count; N++)
				{
					FieldDefinition def = (FieldDefinition)this.table.arrFields[N];
					object value = GetProperty(def.FieldName);
					string txt = "";
					// The key gets CurrentID unless it auto-increments, in which case txt stays
					// empty and the key is left out.
					if (def.FieldName == this.table.PrimaryKey)
					{
						if (!this.table.PrimaryKeyAutoIncrement)
						{
							txt = CurrentID.ToString();
						}
					}
					else
					{
						txt = this.table.GetQualifiedValue(value, def.DataType);
					}

					if (txt != "")
					{
						if (first)
						{
							SQL = SQL + ", ";
						}
						else
						{
							first = true;
						}
						SQL = SQL + txt;
					}
				}

				SQL = SQL + ")";

				CWDatabase.ExecuteQuery(SQL);

				// The new key is read back as the highest key in the table after the insert.
				if (this.table.PrimaryKeyAutoIncrement)
				{
					//Find the choosen autonumber as the next highest for this instance only.
					CurrentID = CWDatabase.GetSingleInt("SELECT MAX(" + this.table.PrimaryKey + ") AS MaxID FROM " + this.table.UseTableName);
				}
				FieldDefinition keyDef = this.table.GetField(this.table.PrimaryKey);
				if (keyDef != null && keyDef.Index >= 0 && keyDef.Index < this.arrValues.Count) this.arrValues[keyDef.Index] = CurrentID;
			}
			else
			{
				if (!this.table.CallTrackChanges(this, ChangeType.Modified)) return false;

				String SQL = "UPDATE " + this.table.UseTableName + " SET ";
				// "first" stays true when no field differs, and then the UPDATE at the end is not
				// sent.
				bool first = true;
				for (int N = 0; N < this.table.arrFields.Count; N++)
				{
					FieldDefinition def = (FieldDefinition)this.table.arrFields[N];
					// Uses the list position N as the value index; LoadHeaders sets Index to the
					// column position, so the two match.
					if (!object.Equals(this.arrValues[N], arrOriginalValues[N]) && def.FieldName != this.table.PrimaryKey)
					{
						if (first)
						{
							first = false;
						}
						else
						{
							SQL = SQL + ", ";
						}
						SQL = SQL + def.FieldName + " = " + table.GetQualifiedValue(this.arrValues[N], def.DataType);
					}
				}
				SQL = SQL + " WHERE " + this.table.PrimaryKey + " = " + CurrentID;

				if (!first) CWDatabase.ExecuteQuery(SQL);
			}

			//Reset
			Modified = false;
			// After this, the next save sends only the changes made from here on.
			for (int N = 0; N < this.table.arrFields.Count; N++)
			{
				this.arrOriginalValues[N] = this.arrValues[N];
			}

			return true;
		}

		public string ParseParameters(string ParameterText)
		//Parses the database fields embedded within the specified text after replacing the current value.
		{
			// Builds one "FieldName=value" entry per field in field order for
			// CWDatabase.ParseFieldText.
			System.Collections.ArrayList arrFields = new ArrayList();
			for (int n = 0; n < this.table.arrFields.Count; n++)
			{
				FieldDefinition def = (FieldDefinition)this.table.arrFields[n];
				arrFields.Add(def.FieldName + "=" + Convert.ToString(arrValues[n]));
			}

			return CWDatabase.ParseFieldText(ParameterText, arrFields);
		}
	}
}
