/*
 * Carries a named command, its string parameters and whether command buttons need a refresh.
 */
using System.Windows.Forms;

namespace GarleLia {
    public class CWCommandActionEventArgs {
        public string Command = "";
        public string [] Parameters;     // All parameters must be passed as strings
        public bool Refresh = false;        // Command buttons require a refresh or not
    
        public CWCommandActionEventArgs ()
        {
            // Starts with one empty parameter, so Parameters[0] can be read before any are set.
            Parameters = new string[1];
            Parameters[0] = "";
        }
    }

}
