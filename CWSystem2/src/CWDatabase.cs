/*
 * Keeps one shared ODBC connection to an Access .mdb file behind static helpers for queries,
 * scalar lookups, field extraction, template text and a System key/value table. InstanceCount
 * works as a reference count: StartInstance opens the connection on first use and EndInstance
 * closes it when the count reaches zero. Each query method brackets its work with the two calls,
 * so nested calls reuse one connection. When the driver reports "Cannot open any more tables",
 * CheckReopen rebuilds the connection, and the caller releases its instance and retries itself
 * recursively. Schema listing opens its own OLE DB connection on each call.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace CWSystem2
{
	public class CWDatabase
	{
		private static OdbcConnection theConn = null;
		private static string SavedFileName = "";
		public static bool ShowErrors = false;

		/// <summary>
		/// The reconnect budget used by CheckReopen; ResetReOpenCount sets it back to 10 after each
		/// successful operation and open.
		/// </summary>
		private static int ReOpenCount = 10;
		private static int InstanceCount = 0;
		public static string DatabaseFileName = "";

		public CWDatabase()
		{
		}

		/// <summary>
		/// The first caller triggers OpenConnection, which itself sets the count to 1, so only
		/// later callers increment it. Returns false only when that open fails.
		/// </summary>
		public static bool StartInstance()
		{
			if (InstanceCount == 0) 
				return OpenConnection(DatabaseFileName);
			else
				InstanceCount ++;
			return true;
		}

		public static bool EndInstance()
		{
			if (InstanceCount == 0) return false;
			InstanceCount --;
			if (InstanceCount == 0)
				if (CloseConnection() == false) return false;
			return true;
		}


		private static bool CheckReopen(string ErrMess)
		{
			if (ErrMess.IndexOf("Cannot open any more tables") > -1)
			{
				if (ReOpenCount > 0) 
				{
					ReOpenCount--;
					// InstanceCount is saved and restored because CloseConnection zeroes it and
					// OpenConnection sets it to 1. The callers up the stack still hold their
					// instances and will each call EndInstance.
					int x = InstanceCount;
					CloseConnection();
					OpenConnection(SavedFileName);
					InstanceCount = x;
					return true;
				}
				// Answering Yes closes the connection and zeroes the count. The caller's
				// EndInstance then returns false, and the StartInstance in its retry opens a new
				// connection from DatabaseFileName.
				if (System.Windows.Forms.MessageBox.Show("No more tables can be opened. If you see this message, please ensure that you install JET Service Pack 8 or higher onto this machine.\nWould you like to re-try the connection?", "Unable to open any more tables", System.Windows.Forms.MessageBoxButtons.YesNo)==System.Windows.Forms.DialogResult.Yes)
				{
					CloseConnection();
					return true;
				}
			}
			return false;
		}

		public static bool OpenConnection(string filename)
		{
			return OpenConnection(filename, "", "");
		}

		public static bool OpenConnection(string filename, string username, string password)
		{
			// Any connection that is not closed is discarded first, so an open always starts from
			// a fresh object.
			if (theConn == null) theConn = new OdbcConnection(); //better be safe than sorry
			if (theConn.State != ConnectionState.Closed) 
			{
				CloseConnection();
				theConn = new OdbcConnection(); //better be safe than sorry
			}


			string c;
			try
			{
				c="";

				// Credentials are added to the driver string only when either one is non-empty;
				// otherwise the string holds just the driver and the DBQ file path.
				if (password=="" && username == "")
				{
					c="Driver={Microsoft Access Driver (*.mdb)};DBQ=" + filename + ";;";
				} 
				else 
				{
					c="Driver={Microsoft Access Driver (*.mdb)};DBQ=" + filename + ";UserID=" + username + ";pwd=" + password + ";";
				}
				theConn.ConnectionString= c;
				theConn.Open();
				// Remembers the file for CheckReopen and GetSingleDouble, and gives the caller
				// that opened the connection a count of 1.
				SavedFileName = filename;
				ResetReOpenCount();
				InstanceCount = 1;
				return true;
			}
			catch (System.Exception e) 
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
				return false;
			}
		}

		private static void ResetReOpenCount()
		{
			ReOpenCount = 10;
		}

		public static bool CloseConnection()
		{
			// Returns false only when no connection object exists. Otherwise it closes, disposes
			// and forgets the connection and zeroes the count, whatever instances are still held.
			if (theConn == null) return false; //better be safe than sorry
			theConn.Close();
			theConn.Dispose();
			theConn = null;
			InstanceCount = 0;
			return true;
		}

		public static DataSet GetDataSet(string SQLString)
		{
			return GetDataSet(SQLString, new string[0]);
		}

		public static DataSet GetDataSet(string SQLString, string[] values)
		{
			// Returns null on failure, so callers can tell an error from an empty result. A reopen
			// retries the whole query after releasing this call's instance.
			StartInstance();
			DataSet ds = new DataSet();
			try
			{
				OdbcCommand myCommand = CreateCommand(SQLString, values);
				OdbcDataAdapter myDataAdaptor = new OdbcDataAdapter();
				myDataAdaptor.SelectCommand = myCommand;           
				myDataAdaptor.Fill(ds);
				ResetReOpenCount();
			}
			catch (Exception e)
			{
				if (CheckReopen(e.Message)) 
				{
					EndInstance();
					return GetDataSet(SQLString, values);
				}

				if (ShowErrors == true)
					ShowError(SQLString, e.Message);


				EndInstance();
				return null;
			}
			EndInstance();
			return ds;  
		}

		private static void ShowError(string SQL, string message)
		{
			System.Windows.Forms.MessageBox.Show(message+"\n\nThe error occurred in the following SQL:\n\n"+SQL,"Error in SQL");
		}
		
		/// <summary>
		/// Each value is bound in array order to the next ? placeholder, since ODBC parameters are
		/// positional. Commands time out after 30 seconds.
		/// </summary>
		private static OdbcCommand CreateCommand(string SQLString, string[] values)
		{
			OdbcCommand myCommand = new OdbcCommand(SQLString, theConn);
			myCommand.CommandTimeout = 30; 
			foreach (string v in values)
				myCommand.Parameters.AddWithValue("?", v);
			return myCommand;
		}

		public static int ExecuteQuery(string SQLString)
		{
			return ExecuteQuery(SQLString, new string[0]);
		}

		/// <summary>
		/// Returns the number of affected rows, or 0 on failure, which callers cannot tell apart
		/// from a statement that touched no rows.
		/// </summary>
		public static int ExecuteQuery(string SQLString, string[] values)
		{
			StartInstance();
			try 
			{
				OdbcCommand myCommand = CreateCommand(SQLString, values);
				int val = myCommand.ExecuteNonQuery();
				ResetReOpenCount();
				EndInstance();
				return val;
			}
			catch (Exception e)
			{
				if (CheckReopen(e.Message)) 
				{
					EndInstance();
					return ExecuteQuery(SQLString, values);
				}
				if (ShowErrors == true)
					ShowError(SQLString, e.Message);

				EndInstance();
				return 0;  
			}
		}

		public static string GetString(DataRow row, string fieldName)
		{
			try 
			{
				return row[fieldName].ToString();
			} 
			catch (Exception) 
			{
				return "";
			}
		}

		/// <summary>
		/// Unboxing to int succeeds only when the column holds an Int32; other numeric types,
		/// DBNull or a missing column all give 0.
		/// </summary>
		public static int GetInt(DataRow row, string fieldName)
		{
			int val = 0;
			try 
			{
				val = (int) row[fieldName];
			} 
			catch (Exception) 
			{
			}
			return val;
		}

		/// <summary>
		/// Converts the value's text with CWString.StrToDouble, then passes it through
		/// CWNumeric.RoundOff. Any exception is traced and gives 0.
		/// </summary>
		public static double GetDouble(DataRow row, string fieldName)
		{
			try 
			{
				return CWNumeric.RoundOff(CWString.StrToDouble(row[fieldName].ToString(), 0));
			} 
			catch (Exception e) 
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
				return 0;
			}
		}

		/// <summary>
		/// A missing column, DBNull (which prints as an empty string) and unparsable text all give
		/// the UnassignedDate sentinel.
		/// </summary>
		public static DateTime GetDateTime(DataRow row, string fieldName)
		{
			try 
			{
				return Convert.ToDateTime(row[fieldName].ToString());
			} 
			catch (Exception) 
			{
				return CWDateTime.UnassignedDate;
			}
		}

		public static int GetSingleInt(string SQLString)
		{
			return (int) GetSingleDouble(SQLString);
		}

		public static int GetSingleInt(string SQLString, ref bool Success)
		{
			return (int) GetSingleDouble(SQLString, ref Success);
		}

		public static int GetSingleInt(string SQLString, string[] values)
		{
			bool Success = true;
			return (int) GetSingleDouble(SQLString, values, ref Success);
		}

		public static string GetSingleString(string SQLString)
		{
			bool Success = true;
			return GetSingleString(SQLString, ref Success);
		}

		public static string GetSingleString(string SQLString, ref bool Success)
		{
			return GetSingleString(SQLString, new string[0], ref Success);
		}

		/// <summary>
		/// ExecuteScalar yields null when the query returns no rows, which gives "" and leaves
		/// Success untouched. A DBNull first column prints as "". Errors are traced before the
		/// reopen check.
		/// </summary>
		private static string GetSingleString(string SQLString, string[] values, ref bool Success)
		{
			StartInstance();
			try 
			{
				OdbcCommand myCommand = CreateCommand(SQLString, values);
				object result = myCommand.ExecuteScalar();
				if (result == null) 
				{
					return "";
				} 
				else 
				{
					ResetReOpenCount();
					EndInstance();
					Success = true;
					return result.ToString();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(SQLString);
				System.Diagnostics.Trace.WriteLine(e.Message);
				if (CheckReopen(e.Message)) 
				{
					EndInstance();
					return GetSingleString(SQLString, values, ref Success);
				}
				
				if (ShowErrors == true)
					ShowError(SQLString, e.Message);

				EndInstance();
				Success = false;
				return "";  
			}
		}

		public static DateTime GetSingleDateTime(string SQLString)
		{
			StartInstance();
			object result;
			try 
			{
				// Builds its command directly rather than through CreateCommand, so this query
				// takes no parameters.
				OdbcCommand myCommand = new OdbcCommand(SQLString, theConn);
				myCommand.CommandTimeout = 30; 
				result = myCommand.ExecuteScalar();
				if (result == null) 
				{
					EndInstance();
					return CWDateTime.UnassignedDate;
				} 
			}
			catch (Exception e)
			{
				if (CheckReopen(e.Message)) 
				{
					EndInstance();
					return GetSingleDateTime(SQLString);
				}

				if (ShowErrors == true)
					ShowError(SQLString, e.Message);

				EndInstance();
				return CWDateTime.UnassignedDate;  
			}
			// The scalar's text is converted only after the query has succeeded. An unparsable
			// value still releases the instance and returns UnassignedDate.
			ResetReOpenCount();
			try 
			{
				EndInstance();
				return Convert.ToDateTime(result.ToString());
			}
			catch 
			{
				EndInstance();
				return CWDateTime.UnassignedDate;
			}
		}

		public static double GetSingleDouble(string SQLString)
		{
			bool Success = true;
			return GetSingleDouble(SQLString, ref Success);
		}

		public static double GetSingleDouble(string SQLString, ref bool Success)
		{
			return GetSingleDouble(SQLString, new string[0], ref Success);
		}

		private static double GetSingleDouble(string SQLString, string[] values, ref bool Success)
		{
			StartInstance();
			if (theConn.State == ConnectionState.Closed) 
			{
				OpenConnection(SavedFileName);
			}
			try 
			{
				OdbcCommand myCommand = CreateCommand(SQLString, values);
				object result = myCommand.ExecuteScalar();
				if (result == null) 
				{
					return 0;
				} 
				else 
				{
					ResetReOpenCount();
					EndInstance();
					Success = true;
					return CWNumeric.RoundOff(CWString.StrToDouble(result.ToString(), 0));
				}
			}
			catch (System.Data.Odbc.OdbcException e)
			{
				if (CheckReopen(e.Message)) 
				{
					EndInstance();
					return GetSingleDouble(SQLString, values, ref Success);
				}

				if (ShowErrors == true)
					ShowError(SQLString, e.Message);

				EndInstance();
				Success = false;
				return 0;  
			}
			catch (System.Exception)
			{
				EndInstance();
				Success = false;
				return 0;  
			}
		}

		public static void FillComboBox(System.Windows.Forms.ComboBox combo, string SQLQuery, bool AllowNone)
		{
			// Holds an instance across the fill, so the nested GetDataSet reuses the open
			// connection instead of opening and closing its own.
			StartInstance();
			combo.Items.Clear();
			if (AllowNone == true) 
			{
				combo.Items.Add("(none)");
			}
			DataSet ds = GetDataSet(SQLQuery);
			if (ds == null)
			{
				EndInstance();
				return;
			}
			// Only the first column of each row is added. The first item is then selected, and
			// that item is "(none)" when AllowNone is set.
			for (int x=0; x<ds.Tables[0].Rows.Count; x++)
			{
				DataRow row = ds.Tables[0].Rows[x] ;
				combo.Items.Add(row.ItemArray[0].ToString());
			}
			if (combo.Items.Count > 0)
			{
				combo.SelectedIndex = 0;
			}
			EndInstance();
		}

		public static string ParseFieldText(string text, DataRow row)
		{
			return ParseFieldText(text, row, null);
		}
		public static string ParseFieldText(string text, DataSet dataset)
		{
			return ParseFieldText(text, null, dataset);
		}
		/// <summary>
		/// Replaces each {token} in turn, always searching from the start of the updated text,
		/// until no '{' remains or the '{' has no closing '}'. For example, "Qty: {N:Qty}" with a
		/// row whose Qty converts to 5 becomes "Qty: 5". With no row and no dataset the text is
		/// returned unchanged.
		/// </summary>
		public static string ParseFieldText(string text, DataRow row, DataSet ds)
		{
			bool AllDone=false;
			if (row == null && ds == null)
			{
				return text;
			}

			string result = text;
			while (AllDone == false)
			{
				int i=result.IndexOf("{");
				if (i==-1)
				{
					AllDone=true;
				}
				else
				{
					int j=result.IndexOf("}", i);
					if (j==-1)
					{
						AllDone=true;
					}
					else
					{
						string fieldname=result.Substring(i+1, j-i-1);

						string formattedfield = GetFormattedField(row, ds, fieldname);

						string str="";
						if (i>0)
						{
							str=result.Substring(0, i);
						}
						str+=formattedfield;

						if (j<result.Length-1)
						{
							str+=result.Substring(j+1);
						} 
						result=str;								
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Runs the same substitution loop as the DataRow overload, but token values come from
		/// name=value strings in arrValues.
		/// </summary>
		public static string ParseFieldText(string text, System.Collections.ArrayList arrValues)
		{
			bool AllDone=false;
			if (arrValues == null)
			{
				return text;
			}

			string result = text;
			while (AllDone == false)
			{
				int i=result.IndexOf("{");
				if (i==-1)
				{
					AllDone=true;
				}
				else
				{
					int j=result.IndexOf("}", i);
					if (j==-1)
					{
						AllDone=true;
					}
					else
					{
						string fieldname=result.Substring(i+1, j-i-1);

						string formattedfield = GetFormattedField(arrValues, fieldname);

						string str="";
						if (i>0)
						{
							str=result.Substring(0, i);
						}
						str+=formattedfield;

						if (j<result.Length-1)
						{
							str+=result.Substring(j+1);
						} 
						result=str;								
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A token has the form [-]letter[format]:field. The letter N, C or D picks integer,
		/// currency or date output. Any text after the letter is a .NET format string; without it
		/// the defaults apply. A leading '-' negates only the default N and C outputs. Tokens
		/// shorter than two characters give "", and any other malformed shape gives "#ERROR#".
		/// </summary>
		private static string GetFormattedField(DataRow row, DataSet dataset, string fieldname)
		{
			if (fieldname.Length<2) return "";
			string[] ff=fieldname.Split(':');
			if (ff.Length != 2) return "#ERROR#";
			if (ff[0]=="") return "#ERROR#";
			if (ff[1]=="") return "#ERROR#";
			
			//Is it neg?
			bool bNeg=false;
			if (ff[0].Substring(0, 1)=="-") 
			{
				if (ff[0].Length<2) return "#ERROR#";
				bNeg = true;
				ff[0] = ff[0].Substring(1);
			}

			//Get the value
			string strVal="";
			if (row != null)
			{
				strVal = GetString(row, ff[1]);
			}
			else 
			{
				//must be a dataset
				double val = 0;
				// When a dataset is given instead of a row, the field is summed over every row of
				// the first table, so {C:Amount} shows a column total.
				for (int x=0; x<dataset.Tables[0].Rows.Count; x++)
				{
					val += GetDouble(dataset.Tables[0].Rows[x], ff[1]);
				}
				strVal = val.ToString();
			}

			string bits = ff[0].Substring(0, 1);
			if (ff[0].Length==1) 
			{
				//default format
				if (bits=="N")  //number
				{
					int intValue = CWString.StrToInt(strVal);
					if (bNeg == true) intValue = -intValue;
					return intValue.ToString();
				}
				else if (bits=="C") //currency
				{
					double val = CWString.StrToDouble(strVal);
					if (bNeg == true) val =-val;
					return string.Format("{0:C}", val);
				}
				else if (bits=="D") //date
				{
					return CWString.StrToDate(strVal).ToString("dd-MMM-yyyy");
				}

			} 
			else 
			{
				// With a custom format such as "N000", a value of 5 renders as "005"; the '-'
				// prefix has no effect in this branch.
				string str=ff[0].Substring(1);
				if (bits=="N")  //number
				{
					return CWString.StrToInt(strVal).ToString(str);
				}
				else if (bits=="C") //currency
				{
					return CWString.StrToDouble(strVal).ToString(str);
				}
				else if (bits=="D") //date
				{
					return CWString.StrToDate(strVal).ToString(str);
				}
			}

			return strVal;
		}

		private static string GetFormattedField(System.Collections.ArrayList arrValues, string fieldname)
		{
			if (fieldname.Length<2) return "";
			string[] ff=fieldname.Split(':');
			// A token without exactly one colon is handed whole to CWString.ParseText instead of
			// being reported as an error.
			if (ff.Length != 2) 
			{
				return CWString.ParseText(fieldname, arrValues);
			}
			if (ff[0]=="") return "#ERROR#";
			if (ff[1]=="") return "#ERROR#";
			
			//Is it neg?
			bool bNeg=false;
			if (ff[0].Substring(0, 1)=="-") 
			{
				if (ff[0].Length<2) return "#ERROR#";
				bNeg = true;
				ff[0] = ff[0].Substring(1);
			}

			//Get the value
			string strVal=fieldname;
			// Takes the first entry whose text before '=' equals the field name, and setting x to
			// Count ends the loop at that match. Entries with no '=' or an empty name are skipped.
			// If nothing matches, the token text itself is formatted.
			for (int x=0; x<arrValues.Count; x++)
			{
				string line = arrValues[x].ToString();
				int m = line.IndexOf("=");
				if (m > 0) 
				{
					string name = line.Substring(0, m);
					if (name == ff[1])
					{
						if (m < line.Length -1) // if there's something after the '='
						{
							strVal = line.Substring(m + 1);
						}
						else 
						{
							strVal = "";
						}
						x=arrValues.Count;
					}
				}
			}

			string bits = ff[0].Substring(0, 1);
			if (ff[0].Length==1) 
			{
				//default format
				if (bits=="N")  //number
				{
					int intValue = CWString.StrToInt(strVal);
					if (bNeg == true) intValue = -intValue;
					return intValue.ToString();
				}
				else if (bits=="C") //currency
				{
					double val = CWString.StrToDouble(strVal);
					if (bNeg == true) val =-val;
					return string.Format("{0:C}", val);
				}
				else if (bits=="D") //date
				{
					return CWString.StrToDate(strVal).ToString("dd-MMM-yyyy");
				}

			} 
			else 
			{
				string str=ff[0].Substring(1);
				if (bits=="N")  //number
				{
					return CWString.StrToInt(strVal).ToString(str);
				}
				else if (bits=="C") //currency
				{
					return CWString.StrToDouble(strVal).ToString(str);
				}
				else if (bits=="D") //date
				{
					return CWString.StrToDate(strVal).ToString(str);
				}
			}

			return strVal;
		}

		public static bool OpenDatabase(bool GetFromRegistry)
		{
			// A path stored in the registry is used directly. Otherwise the user picks a file,
			// which is saved back to the registry only when GetFromRegistry is set. Cancelling the
			// dialog returns false without opening anything.
			string filename ="";

			if (GetFromRegistry == true)
				filename = CWRegistry.GetRegValue("database");
			
			if (filename == "")
			{
				System.Windows.Forms.OpenFileDialog ofd2 = new System.Windows.Forms.OpenFileDialog();
				ofd2.Title = "Select database to open";
				ofd2.Filter = "Microsoft Access Database (*.mdb)|*.mdb";
				System.Windows.Forms.DialogResult dr2 = ofd2.ShowDialog();
				if (dr2 != System.Windows.Forms.DialogResult.OK )
				{
					return false;
				}
				filename = ofd2.FileName;
				if (GetFromRegistry == true)
					CWRegistry.SetRegValue("database", filename);
			}
			
			return OpenConnection(filename);

		}

		public static string[] GetDBTables(string filename)
		{
			string tables = "";
			string sProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filename;

			System.Data.DataTable tbl;

			System.Data.OleDb.OleDbConnection conn = null;
			try
			{
				conn = new System.Data.OleDb.OleDbConnection(sProvider);
				conn.Open();
				// The restriction array filters on TABLE_TYPE and keeps only rows of type TABLE.
				tbl = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] {null, null, null, "TABLE"});

				foreach ( System.Data.DataRow row in tbl.Rows )
				{
					 tables += GetString(row, "TABLE_NAME") + "|";
				}
				// Every name is followed by '|', so tables A and B give {"A", "B", ""}. On failure
				// the result is a single empty string.
				return tables.Split('|');
			}
			catch (System.Exception)
			{
				return "".Split('|');
			}
			finally 
			{
				conn.Close();
			}

		}

		public static string[] GetTableSchema(string filename, string table)
		{
			string tables = "";
			string sProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filename;

			System.Data.DataTable tbl;

			System.Data.OleDb.OleDbConnection conn = null;
			try
			{
				conn = new System.Data.OleDb.OleDbConnection(sProvider);
				conn.Open();
				// Restricts the column schema to the named table. Every schema field of each row
				// is traced, but only COLUMN_NAME is returned, split on '|' in the same way as
				// GetDBTables.
				tbl = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] {null, null, table, null});

				string line;
				foreach ( System.Data.DataRow row in tbl.Rows )
				{
					line = "";
					for (int x=0; x<row.ItemArray.Length; x++)
					{
						line = line + row.Table.Columns[x].ColumnName + " = " + row.ItemArray[x].ToString() + "\n";
					}
					System.Diagnostics.Trace.WriteLine(line);
					tables += GetString(row, "COLUMN_NAME") + "|";
				}
				return tables.Split('|');
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
				return "".Split('|');
			}
			finally 
			{
				conn.Close();
			}

		}

		public static string GetSystemData(string ident)
		{			
			string ss = "SELECT SystemValue FROM System WHERE SystemID = ?";
			bool Success = true;
			return GetSingleString(ss, new string[] { ident }, ref Success);
		}

		public static void SetSystemData(string ident, string SystemValue, bool Create)
		{
			StartInstance();
			// The row count for ident decides between INSERT and UPDATE. Single quotes are doubled
			// because these statements embed the strings directly.
			if (GetSingleInt("SELECT COUNT(*) FROM System WHERE SystemID = '" + ident.Replace("'", "''") + "'") == 0)
			{
				string sql="INSERT INTO System (SystemID, SystemValue) VALUES ('" + ident.Replace("'", "''") + "', '" + SystemValue.Replace("'", "''") + "')";
				ExecuteQuery(sql);
				return;
			}
			else 
			{
				string sql="UPDATE System SET SystemValue = ? WHERE SystemID = ?";		
				ExecuteQuery(sql, new string[] { SystemValue, ident });
			}

		}

		public static string GetNextSystemData(string ident)
		{			
			string curr = GetSystemData(ident);
			if (curr == "") return "";
			string alpha="";
			string numeric="";
			// Walks back from the end collecting digits. At the first non-digit, alpha takes
			// everything up to and including it, and setting x to -1 ends the loop.
			for (int x= curr.Length-1; x>=0; x--)
			{
				if (curr[x]>='0' && curr[x]<='9')
				{
					numeric = curr.Substring(x, 1) + numeric;
				}
				else
				{
					alpha=curr.Substring(0, x+1);
					x= -1;
				}
			}

			if (numeric=="") return "";
			int NoOfDigits = numeric.Length;
			// Increments the number and left-pads it to its original width, keeping the last
			// digits: "INV0099" gives "INV0100", while "INV99" wraps to "INV00". A missing entry,
			// or a value without trailing digits, gives "".
			int val = 1 + CWString.StrToInt(numeric, 0);
			numeric = "0000000000000000000000000" + val.ToString();
			numeric = numeric.Substring(numeric.Length-NoOfDigits, NoOfDigits);
			return alpha + numeric;
		}



	}
}
