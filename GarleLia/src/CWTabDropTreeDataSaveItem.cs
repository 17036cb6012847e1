/*
 * Pairs a field name with a value, both kept as strings.
 */
using CWSystem2;

namespace GarleLia
{
    public class CWTabDropTreeDataSaveItem
    {
        public string Fieldname = "";
        public string Value = "";

        public CWTabDropTreeDataSaveItem(string Fieldname, string Value)
        {
            this.Fieldname = Fieldname;
            this.Value = Value;
        }
    }


}
