/*
 * Holds one right-click menu option as public fields; the only constructor sets all four, so the
 * field defaults never survive construction.
 */
namespace CWReport
{
    using System.Windows.Forms;
    
    
    public class RClickOption
    {
        public string OptType = "REPORT";
        public string Text = "<open report>";
        public string Command = "";
        public string[] Variables;

        public RClickOption(string OptionType, string OptionText, string OptionCommand, string[] OptionVariables) {
            OptType = OptionType;
            Text = OptionText;
            Command = OptionCommand;
            Variables = OptionVariables;
        }
    }
}
