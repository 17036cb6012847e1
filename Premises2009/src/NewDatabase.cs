/*
 * Makes a new database file: the tables and the rows the program expects to find in them, from
 * Database\schema.sql beside the program, run through CWDatabase one statement at a time (a
 * statement ends with ';' at the end of a line; lines starting with -- are comments). The file
 * keeps the .mdb name, but the driver behind the Access driver's name here is the SQLite stand-in
 * of stubs/jetodbc, which takes an empty file as an empty database. The connection is left open on
 * the new file. Statement errors are swallowed as everywhere in CWDatabase unless ShowErrors is set.
 */
using System;
using System.IO;
using System.Text;
using CWSystem2;

namespace Premises2009
{
	public class NewDatabase
	{
		public static string SchemaFile
		{
			get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database"), "schema.sql"); }
		}

		/// <summary>
		/// Makes databaseFile a new database (an existing file is replaced) and opens it. Returns
		/// false if the file cannot be opened.
		/// </summary>
		public static bool Create(string databaseFile)
		{
			string[] lines = File.ReadAllLines(SchemaFile, Encoding.UTF8);

			File.Create(databaseFile).Close();
			if (!CWDatabase.OpenConnection(databaseFile))
				return false;

			StringBuilder statement = new StringBuilder();
			foreach (string line in lines)
			{
				string text = line.Trim();
				if (text == "" || text.StartsWith("--"))
					continue;
				statement.AppendLine(line);
				if (text.EndsWith(";"))
				{
					CWDatabase.ExecuteQuery(statement.ToString().Trim().TrimEnd(';'));
					statement.Length = 0;
				}
			}
			return true;
		}
	}
}
