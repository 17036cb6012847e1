using System.Windows.Forms;
using CWAccounting.UK;
using GarleLia;
using CWReport;
using CWSystem2;

namespace Premises2009
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		public static string PROGRAM_NAME = "Premises 2009";
		public static CWProgramVersion PROGRAM_VERSION = new CWProgramVersion( "2009.2" );
		
		public static int DATABASE_VERSION = 2;
		
		public static DataSystemData DataSystem = null;
		
		public static string ApplicationFilePath = "";
		public static string UserDataFilePath = "";
	}
}
