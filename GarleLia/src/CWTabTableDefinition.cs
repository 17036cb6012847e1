/*
 * Names the columns used to read a table as a tree of text items.
 */
namespace GarleLia
{
	public class CWTabTableDefinition
	{
		public string TableName = "";
		public string TextField = "";
		public string IDField = "";
		public string ParentField = "";
		public string IconField = "";
		public string DateField = "";

		public CWTabTableDefinition()
		{
		}

		/// <summary>
		/// Derives the column names by convention: "Client" gives ClientName, ClientID,
		/// ClientParentID and ClientIconID. DateField stays empty.
		/// </summary>
		public CWTabTableDefinition(string baseTableName)
		{
			TableName = baseTableName;
			TextField = baseTableName + "Name";
			IDField = baseTableName + "ID";
			ParentField = baseTableName + "ParentID";
			IconField = baseTableName + "IconID";
		}
	}
}
