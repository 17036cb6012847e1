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

		/// <summary>
		/// Opens a document or a web page with the system's opener. Mono cannot shell-execute a
		/// document (Process.Start refuses it), so on Unix the desktop's opener, xdg-open, is given
		/// the document, its path with the system's separator.
		/// </summary>
		public static void OpenDocument(string document)
		{
			if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
				System.Diagnostics.Process.Start("xdg-open", "\"" + document.Replace('\\', '/') + "\"");
			else
				System.Diagnostics.Process.Start(document);
		}
	}
}
