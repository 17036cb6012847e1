/*
 * Holds one variable that a report needs: its name, a command type, its SQL, which fields to show
 * and return, a prompt, and a format code that defaults to "T".
 */
using System.Data;

namespace GarleLia
{
    public class CWReportRequiredVariable
    {
        public string VarName = "";
        public string CommandType = "";
        public string VarSQL = "";
        public string ShowFields = "";
        public string ReturnFields = "";
        public string VarPrompt = "";
        public string Formatting = "T";

        public CWReportRequiredVariable(string Command, string VariableName, string VariableSQL, string FieldsToShow, string FieldsToReturn, string VariablePrompt, string Format)
        {
            VarName = VariableName;
            CommandType = Command;
            VarSQL = VariableSQL;
            VarPrompt = VariablePrompt;
            ShowFields = FieldsToShow;
            ReturnFields = FieldsToReturn;
            Formatting = Format;
        }

        /// <summary>
        /// This shorter form leaves ShowFields, ReturnFields and VarPrompt as empty strings.
        /// </summary>
        public CWReportRequiredVariable(string Command, string VariableName, string VariableSQL, string Format)
        {
            VarName = VariableName;
            CommandType = Command;
            VarSQL = VariableSQL;
            Formatting = Format;
        }

    }
}
