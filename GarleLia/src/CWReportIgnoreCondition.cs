/*
 * Holds one report condition's text, stored exactly as given.
 */
namespace GarleLia
{
    public class CWReportIgnoreCondition
    {
        public string Condition = "";

        public CWReportIgnoreCondition(string conditionText)
        {
            Condition = conditionText;
        }
    }
}
