/*
 * Describes one variable a report needs: its name, kind, SQL, fields to show and return, prompt
 * and a formatting code that defaults to "T".
 */
namespace CWReport
{
    using System.Windows.Forms;
    using CWSystem2;

    public class RequiredVariable
    {
        public string VarName = "";
        public RequiredVariableType VariableType = RequiredVariableType.blank;
        public string VarSQL = "";
        public string ShowFields = "";
        public string ReturnFields = "";
        public string VarPrompt = "";
        public string Formatting = "T";

        public RequiredVariable(RequiredVariableType VariableType, string VariableName, string VariableSQL, string FieldsToShow, string FieldsToReturn, string VariablePrompt, string Format)
        {
            VarName = VariableName;
            this.VariableType = VariableType;
            VarSQL = VariableSQL;
            VarPrompt = VariablePrompt;
            ShowFields = FieldsToShow;
            ReturnFields = FieldsToReturn;
            Formatting = Format;
        }

        /// <summary>
        /// This shorter constructor leaves ShowFields, ReturnFields and VarPrompt as empty strings.
        /// </summary>
        public RequiredVariable(RequiredVariableType VariableType, string VariableName, string VariableSQL, string Format)
        {
            VarName = VariableName;
            this.VariableType = VariableType;
            VarSQL = VariableSQL;
            Formatting = Format;
        }
    }
}
