using System;
using System.Collections;
using System.Data.OleDb;	// for OleDb Access databases
using System.Data.SqlClient;	// for MS SQL Server databases
using System.Data;
using System.Windows.Forms;

namespace CWSystem2 
{
	public class CWTable
	{
		public System.Collections.ArrayList arrRecords = new ArrayList();

		public System.Collections.ArrayList arrFields = new ArrayList();
		
		public string PrimaryKey
		{
			get
			{
				return fPrimaryKey;
			}
		}

		public string UseTableName
		{
			get
			{
				return fUseTableName;
			}
		}

		public bool PrimaryKeyAutoIncrement
		{
			get
			{
				return fPrimaryKeyAutoIncrement;
			}
		}

		public string SortOrder
		{
			get
			{
				return fSortOrder;
			}
		}

		public bool SortOrderDesc
		{
			get
			{
				return fSortOrderDesc;
			}
		}

		private string fUseTableName = "";
		private string fPrimaryKey = "";
		private bool fPrimaryKeyAutoIncrement = false;
		private string fSortOrder = "";
		private bool fSortOrderDesc = false;

		public bool ReusePrimaryKeyValues = false;

		public CWTable()
		{
		}

		public bool SetDefault(string FieldName, object DefaultValue)
		{
			FieldDefinition def = GetField(FieldName);
			if (def == null) return false;
			def.Default = DefaultValue;
			return true;
		}

		public int Load()
		{
			return Load("", true);
		}

		public int Load(string Where_clause, bool ClearArray)
		{
			string sql = "SELECT * FROM " + fUseTableName;
			if (Where_clause != "") sql = sql + " WHERE " + Where_clause;
			if (fSortOrder != "")
			{
				sql = sql + " ORDER BY " + fSortOrder;
				if (fSortOrderDesc) sql = sql + " DESC";
			}

			DataSet dataSet = CWDatabase.GetDataSet(sql);
			if (dataSet == null) return -1;

			if (ClearArray) arrRecords.Clear();

			DataTable table = dataSet.Tables[0];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				bool createRecord = true;
				
				if (!ClearArray)
				{
					int ID = CWDatabase.GetInt(table.Rows[i], fPrimaryKey);
					CWRecord newRecord0 = FindInstanceFromID(ID);
					if (newRecord0 != null) createRecord = false;
				}
				if (createRecord)
				{
					DataRow row = table.Rows[i];

					CWRecord newRecord = LoadFromRow(row);
					if (newRecord != null) newRecord.Modified = false;
				}
			}

			dataSet = null;
			return arrRecords.Count;
		}

		//Overridden by the descendant class.
		public virtual bool OnRecordLoaded(CWRecord record)
		{
			return true;
		}

		public bool LoadHeaders(string TableName, string PrimaryKeyField, bool AutoIncrement)
		{
			fUseTableName = TableName;
			fPrimaryKey = PrimaryKeyField;
			fPrimaryKeyAutoIncrement = AutoIncrement;

			DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM " + TableName);
			if (dataSet == null) return false;
			arrRecords.Clear();

			DataTable table = dataSet.Tables[0];
			LoadHeaders(table);
			return true;
		}

		private void LoadHeaders(DataTable table)
		{
			arrFields.Clear();

			for (int i = 0; i < table.Columns.Count; i++)
			{
				FieldDefinition def = new FieldDefinition();
				def.FieldName = table.Columns[i].ColumnName;
				def.DataType = table.Columns[i].DataType;
				def.Index = i;
				arrFields.Add(def);
			}
		}

		///<summary>Returns the instance of the record with the given ID, loading it from the
		///database first if it was not already in memory.</summary>
		public CWRecord LoadSingleRecord(int ID, bool AddToArray)
		{
			CWRecord existingRecord = FindInstanceFromID(ID);
			if (existingRecord != null) return existingRecord;

			if (fPrimaryKey == "") return null;

			DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM " + this.UseTableName + " WHERE "
				+ fPrimaryKey + " = " + GetQualifiedValue(ID, GetDataType(fPrimaryKey)));
			if (dataSet == null) return null;

			if (dataSet.Tables[0].Rows.Count == 0) return null;
			CWRecord newRecord = LoadFromRow(dataSet.Tables[0].Rows[0]);
			if (!AddToArray) arrRecords.Remove(newRecord);
			return newRecord;
		}

		public string GetQualifiedValue(object RawValue, Type DataType)
		{
			if (RawValue == null) return "";
			if (DataType == Type.GetType("System.String"))
			{
				string txtval = RawValue.ToString();
				return "'" + txtval.Replace("'", "''") + "'";
			}
			else if (DataType == Type.GetType("System.DateTime"))
			{
				DateTime datval = (DateTime)RawValue;
				return "#" + datval.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
			}
			else
			{
				return RawValue.ToString();
			}
		}

		public System.Type GetDataType(string FieldName)
		{
			FieldDefinition def = GetField(FieldName);
			if (def == null) return null;
			return def.DataType;
		}

		public FieldDefinition GetField(string FieldName)
		{
			for (int i = 0; i < this.arrFields.Count; i++)
			{
				FieldDefinition def = (FieldDefinition)this.arrFields[i];
				if (def.FieldName == FieldName) return def;
			}

			return null;
		}

		public int SetAllProperty(string FieldName, object value)
		{
			//Set the property of each record to the specified value.
			int I = 0;
			for (int N = 0; N < this.arrRecords.Count; N++)
			{
				CWRecord rec = (CWRecord)this.arrRecords[N];
				if (rec.SetProperty(FieldName, value)) I++;
			}

			return I;
		}

		public virtual bool OnBeforeSetProperty(string FieldName, object CurrentValue, object ProposedValue)
		{
			return true;
		}

		public void SortRecords(string FieldName, bool Descending)
		{
			//Sorts data in arrRecords array.

			bool I = true;
			while (I)
			{
				I = false;
				for (int N = 0; N < this.arrRecords.Count - 1; N++)
				{
					CWRecord rec0 = (CWRecord)this.arrRecords[N];
					CWRecord rec1 = (CWRecord)this.arrRecords[N + 1];
					object value0 = rec0.GetProperty(FieldName);
					object value1 = rec1.GetProperty(FieldName);
					int comp = CompareValues(value0, value1, GetDataType(FieldName));

					if ((comp == -1 && !Descending) || (comp == 1 && Descending == true))
					{
						arrRecords[N] = rec1;
						arrRecords[N + 1] = rec0;
						I = true;
					}
				}
			}
		}

		///<summary>Compares two values. The DataType indicates whether the values are to
		///be compared as string, datetime, or numeric. Return value is 1 (if value0 is less than value1),
		///0 (if they are equal), or -1 (if value1 is less than value0).</summary>
		public int CompareValues(object value0, object value1, System.Type DataType)
		{
			if (DataType == Type.GetType("System.String"))
			{
				try
				{
					string strvalue0 = (string)value0;
					string strvalue1 = (string)value1;
					return -Math.Sign(String.Compare(strvalue0, strvalue1));
				}
				catch (Exception ex)
				{
					return -2;
				}
			}

			if (DataType == Type.GetType("System.DateTime"))
			{
				try
				{
					DateTime datvalue0 = (DateTime)value0;
					DateTime datvalue1 = (DateTime)value1;
					if (datvalue0 < datvalue1) return 1;
					if (datvalue1 < datvalue0) return -1;
					return 0;
				}
				catch (Exception ex)
				{
					return -2;
				}
			}

			try
			{
				double dbl0 = CWString.StrToDouble(value0.ToString());
				double dbl1 = CWString.StrToDouble(value1.ToString());
				if (dbl0 < dbl1) return 1;
				if (dbl1 < dbl0) return -1;
				return 0;
			}
			catch (Exception ex)
			{
				return -2;
			}
		}

		private CWRecord FindInstanceFromID(int ID)
		{
			//Attempts to find a record in arrRecords by its ID.
			for (int i = 0; i < arrRecords.Count; i++)
			{
				CWRecord rec = (CWRecord)arrRecords[i];
				int recID = rec.GetID();
				if (recID == ID) return rec;
			}

			return null;
		}

		private CWRecord LoadFromRow(DataRow row)
		{
			//Loads a record from a row in a data table.
			CWRecord record = new CWRecord(this);

			for (int N = 0; N < row.ItemArray.Length; N++)
			{
				//Load each field from the row that is also defined in the fields array.
				if (N < this.arrFields.Count)
				{
					FieldDefinition def = (FieldDefinition)this.arrFields[N];
					record.arrValues[N] = row.ItemArray[N];
					record.arrOriginalValues[N] = row.ItemArray[N];
					record.SetProperty(def.FieldName, row.ItemArray[N]);
					record.SetOriginalProperty(def.FieldName, row.ItemArray[N]);
				}
			}

			this.arrRecords.Add(record);
			//See if the record should not be loaded based on some validation rules.
			if (!OnRecordLoaded(record))
			{
				this.arrRecords.Remove(record);
				return null;
			}

			return record;
		}

		public bool SetSortOrder(string FieldName, bool Descending)
		{
			//Sets the sort order of the table records so that Load()-ed records do not need to be explicitly sorted.
			if (FieldName == fSortOrder && Descending == fSortOrderDesc) return true;

			FieldDefinition def = GetField(FieldName);
			if (def == null) return false;

			//Bubblesort the data in arrRecords array.
			bool I = true;
			while (I)
			{
				I = false;
				for (int N = 0; N < this.arrRecords.Count - 1; N++)
				{
					CWRecord rec0 = (CWRecord)this.arrRecords[N];
					CWRecord rec1 = (CWRecord)this.arrRecords[N + 1];
					object value0 = rec0.GetProperty(FieldName);
					object value1 = rec1.GetProperty(FieldName);
					int comp = CompareValues(value0, value1, def.DataType);

					if ((comp == -1 && !Descending) || (comp == 1 && Descending == true))
					{
						arrRecords[N] = rec1;
						arrRecords[N + 1] = rec0;
						I = true;
					}
				}
			}

			fSortOrder = FieldName;
			fSortOrderDesc = Descending;

			return true;
		}

		//***** Record level methods

		///<summary>Creates a new record and calls OnRecordLoaded(). Returns null if record
		///should not be loaded.</summary>
		public CWRecord AddRecord()
		{
			CWRecord record = new CWRecord(this);
			this.arrRecords.Add(record);
			//See if the record should not be loaded based on some validation rules.
			if (!OnRecordLoaded(record))
			{
				this.arrRecords.Remove(record);
				return null;
			}
			return record;
		}

		///<summary>Extension function which adds an existing record to the table.
		///Can be used, for example, to clone a record.</summary>
		public CWRecord AddRecord(CWRecord newrecord)
		//extension function
		{
			this.arrRecords.Add(newrecord);
			//See if the record should not be loaded based on some validation rules.
			if (!OnRecordLoaded(newrecord))
			{
				this.arrRecords.Remove(newrecord);
				return null;
			}
			return newrecord;
		}

		public int Save()
		{
			int result = 0;
			for (int i = 0; i < arrRecords.Count; i++)
			{
				CWRecord record = (CWRecord)arrRecords[i];
				if (record.Modified)
				{
					if (record.SaveRecord()) result++;
				}
			}

			return result;
		}

		public void DeleteFromArray(CWRecord rec)
		{
			this.arrRecords.Remove(rec);
		}

		//Overridable method used when a record is added or modified or deleted. The record
		//could call this upon adding, deleting, etc.
		public bool CallTrackChanges(CWRecord record, ChangeType changeType)
		{
			CWTableChanges report = new CWTableChanges();
			report.changeType = changeType;

			int Count = 0;
			for (int I = 0; I < arrFields.Count; I++)
			{
				if (!object.Equals(record.arrValues[I], record.arrOriginalValues[I])) Count++;
			}

			if (Count == 0)
			{
				report.changeList = null;
			}
			else
			{
				report.changeList = new CWTableChange[Count];
				int N = 0;
				for (int I = 0; I < arrFields.Count; I++)
				{
					FieldDefinition def = (FieldDefinition)arrFields[I];
					if (!object.Equals(record.arrValues[I], record.arrOriginalValues[I]))
					{
						report.changeList[N] = new CWTableChange();
						report.changeList[N].FieldName = def.FieldName;
						report.changeList[N].OriginalValue = record.arrOriginalValues[I];
						report.changeList[N].NewValue = record.arrValues[I];
						N++;
					}
				}
			}

			return OnTrackChanges(report);
		}

		public CWRecord[] GetRecords()
		{
			return GetRecords("");
		}

		public CWRecord[] GetRecords(string criteria)
		{
			//Returns CWRecord object(s) based on the specified criteria.
			String[] critsplit = criteria.Split('&');
			CWRecord[] recordarray = null;

			int subtotal = 0;
			if (criteria == "")
			{
				subtotal = this.arrRecords.Count;
			}
			else
			{
				for (int J = 0; J < this.arrRecords.Count; J++)
				{
					CWRecord record = (CWRecord)this.arrRecords[J];
					System.Collections.ArrayList arrVars = new ArrayList();
					for (int I = 0; I < this.arrFields.Count; I++)
					{
						FieldDefinition def = (FieldDefinition)this.arrFields[I];
						arrVars.Add("{" + def.FieldName + "}=" + record.arrValues[I]);
					}
					if (MatchesCriteria(critsplit, arrVars)) subtotal++;
				}
			}

			if (subtotal == 0)
			{
				return null;
			}

			recordarray = new CWRecord[subtotal];
			int SavedCount = 0;
			for (int N = 0; N < this.arrRecords.Count; N++)
			{
				if (criteria == "")
				{
					recordarray[N] = (CWRecord)this.arrRecords[N];
				}
				else
				{
					CWRecord record = (CWRecord)this.arrRecords[N];
					System.Collections.ArrayList arrVars = new ArrayList();
					for (int I = 0; I < this.arrFields.Count; I++)
					{
						FieldDefinition def = (FieldDefinition)this.arrFields[I];
						arrVars.Add("{" + def.FieldName + "}=" + record.arrValues[I]);
					}
					if (MatchesCriteria(critsplit, arrVars))
					{
						recordarray[SavedCount] = record;
						SavedCount++;
					}
				}
			}
	
			return recordarray;
		}

		public CWRecord GetRecord()
		{
			return GetRecord("");
		}

		public CWRecord GetRecord(string criteria)
		{
			if (criteria == "")
			{
				if (this.arrRecords.Count == 0) return null;
				return (CWRecord)this.arrRecords[0];
			}

			//Returns first CWRecord object based on the specified criteria.
			String[] critsplit = criteria.Split('&');
			for (int J = 0; J < this.arrRecords.Count; J++)
			{
				CWRecord record = (CWRecord)this.arrRecords[J];
				System.Collections.ArrayList arrVars = new ArrayList();
				for (int I = 0; I < this.arrFields.Count; I++)
				{
					FieldDefinition def = (FieldDefinition)this.arrFields[I];
					arrVars.Add("{" + def.FieldName + "}=" + record.arrValues[I]);
				}
				if (MatchesCriteria(critsplit, arrVars)) return record;
			}

			return null;
		}

		///<summary>Gets the first record found. Only loads from the array in memory,
		///not a query on the database.</summary>
		public CWRecord GetRecordByID(int ID)
		{
			return FindInstanceFromID(ID);
		}

		private bool MatchesCriteria(string[] critsplit, System.Collections.ArrayList arrVars)
		{
			//Checks for match on all criterion.
			for (int I = 0; I < critsplit.Length; I++)
			{
				if (!CWString.ParseConditional(critsplit[I], null, null, arrVars)) return false;
			}

			return true;
		}

		//******* Methods for populating interface controls with CWRecord parameter texts.

		public void LoadIntoComboBox(ComboBox comboBox, string ParameterFormat, ArrayList arrRecords)
		//Loads items from a formatted parameter set in a user-specified array.
		{
			if (arrRecords == null) return;
			
			for (int I = 0; I < arrRecords.Count; I++)
			{
				try
				{
					CWRecord record = (CWRecord)arrRecords[I];
					comboBox.Items.Add(record.ParseParameters(ParameterFormat));
				}
				catch (Exception e)
				{
				}
			}
		}

		public void LoadIntoComboBox(ComboBox comboBox, string ParameterFormat)
		//Loads items from a formatted parameter set in existing arrRecords.
		{
			LoadIntoComboBox(comboBox, ParameterFormat, "");
		}

		public void LoadIntoComboBox(ComboBox comboBox, string ParameterFormat, string criteria)
		//Loads items from a formatted parameter set in existing arrRecords.
		{
			//Get CWRecord items that match the criteria.
			CWRecord[] recordarray = GetRecords(criteria);
			if (recordarray == null) return;

			for (int I = 0; I < recordarray.Length; I++)
			{
				comboBox.Items.Add(recordarray[I].ParseParameters(ParameterFormat));
			}
		}

		public void LoadIntoListView(ListView listView, string[] ParameterFormats, bool SetColumns, ArrayList arrRecords)
		//Loads items from one or more formatted parameter sets in a user-specified array.
		//SetColumns indicates whether you want the listView cleared and its columns created automatically.
		{
			if (arrRecords == null) return;

			if (SetColumns)
			{
				listView.Clear();
				for (int I = 0; I < ParameterFormats.Length; I++)
				{
					string txt = ParameterFormats[I];
					txt = txt.Replace("{", "");
					txt = txt.Replace("}", "");
					listView.Columns.Add(txt, 100, System.Windows.Forms.HorizontalAlignment.Left);
				}
			}
			
			for (int N = 0; N < arrRecords.Count; N++)
			{
				try
				{
					CWRecord record = (CWRecord)arrRecords[N];
					ListViewItem item = null;

					for (int I = 0; I < ParameterFormats.Length; I++)
					{
						//This for subsequent columns, add to existing ListViewItem instance.
						if (I == 0)
						{
							item = new ListViewItem(record.ParseParameters(ParameterFormats[I]));
						}
						else
						{
							item.SubItems.Add(record.ParseParameters(ParameterFormats[I]));
						}
					}

					listView.Items.Add(item);
				}
				catch (Exception e)
				{
				}
			}
		}

		public void LoadIntoListView(ListView listView, string[] ParameterFormats, bool SetColumns)
		//Loads items from one or more formatted parameter sets in existing arrRecords.
		{
			LoadIntoListView(listView, ParameterFormats, SetColumns, "");
		}

		public void LoadIntoListView(ListView listView, string[] ParameterFormats, bool SetColumns, string criteria)
		//Loads items from one or more formatted parameter sets in existing arrRecords.
		{
			if (SetColumns)
			{
				listView.Clear();
				for (int I = 0; I < ParameterFormats.Length; I++)
				{
					string txt = ParameterFormats[I];
					txt = txt.Replace("{", "");
					txt = txt.Replace("}", "");
					listView.Columns.Add(txt, 100, System.Windows.Forms.HorizontalAlignment.Left);
				}
			}
			
			//Get records that match the criteria.
			CWRecord[] recordarray = GetRecords(criteria);
			if (recordarray == null) return;

			for (int N = 0; N < recordarray.Length; N++)
			{
				ListViewItem item = null;

				for (int I = 0; I < ParameterFormats.Length; I++)
				{
					//This for subsequent columns, add to existing ListViewItem instance.
					if (I == 0)
					{
						item = new ListViewItem(recordarray[N].ParseParameters(ParameterFormats[I]));
					}
					else
					{
						item.SubItems.Add(recordarray[N].ParseParameters(ParameterFormats[I]));
					}
				}

				listView.Items.Add(item);
			}
		}

		public void LoadIntoListBox(ListBox listBox, string ParameterFormat, ArrayList arrRecords)
		//Loads items from a formatted parameter set in a user-specified array.
		{
			if (arrRecords == null) return;
			
			for (int I = 0; I < arrRecords.Count; I++)
			{
				try
				{
					CWRecord record = (CWRecord)arrRecords[I];
					listBox.Items.Add(record.ParseParameters(ParameterFormat));
				}
				catch (Exception e)
				{
				}
			}
		}

		public void LoadIntoListBox(ListBox listBox, string ParameterFormat)
		//Loads items from a formatted parameter set in existing arrRecords.
		{
			LoadIntoListBox(listBox, ParameterFormat, "");
		}

		public void LoadIntoListBox(ListBox listBox, string ParameterFormat, string criteria)
		//Loads items from a formatted parameter set in existing arrRecords.
		{
			//Get CWRecord items that match the criteria.
			CWRecord[] recordarray = GetRecords(criteria);
			if (recordarray == null) return;

			for (int I = 0; I < recordarray.Length; I++)
			{
				listBox.Items.Add(recordarray[I].ParseParameters(ParameterFormat));
			}
		}

		public void LoadIntoTreeView(TreeView treeView, string ParameterFormat, string ChildOfFieldName)
		//Loads a treeView control by recursive descent.
		{
			//Top level records represent root node.
			CWRecord[] recordarray = GetRecords("{" + ChildOfFieldName + "}=0");
			if (recordarray == null) return;

			for (int N = 0; N < recordarray.Length; N++)
			{
				TreeNode node = treeView.Nodes.Add(recordarray[N].ParseParameters(ParameterFormat));
				LoadIntoTreeViewRecurse(treeView, node, recordarray[N].GetID(), ParameterFormat, ChildOfFieldName);
			}
		}

		private void LoadIntoTreeViewRecurse
			(TreeView treeView, TreeNode parentNode, int parentID, string ParameterFormat, string ChildOfFieldName)
		{
			CWRecord[] recordarray = GetRecords("{" + ChildOfFieldName + "}=" + parentID);
			if (recordarray == null) return;

			for (int N = 0; N < recordarray.Length; N++)
			{
				TreeNode node = parentNode.Nodes.Add(recordarray[N].ParseParameters(ParameterFormat));
				LoadIntoTreeViewRecurse(treeView, node, recordarray[N].GetID(), ParameterFormat, ChildOfFieldName);
			}
		}

		virtual protected bool OnTrackChanges(CWTableChanges changes)
		{
			return true;
		}
	}
}
