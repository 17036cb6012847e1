/*
 * Holds one Excel data request: a command, the variable it fills, its SQL query, extra data, and
 * whether the result is a single cell. The constructor only stores these values.
 */
namespace GarleLia
{
    public class CWExcelDataItem
    {
        public string SQL_query = "";
        public bool SingleCell = true;
        public string Variable_Name = "";
        public string Extended_data = "";
        public string Command = "";

        public CWExcelDataItem(string theCommand, string VariableName, string SQLquery, string Ext_data, bool IsSingleCell)
        {
            Variable_Name = VariableName;
            SQL_query = SQLquery;
            SingleCell = IsSingleCell;
            Extended_data = Ext_data;
            Command = theCommand;
        }
    }
}
