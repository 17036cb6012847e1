using System;
using System.Windows.Forms;

using GarleLia;

namespace Premises2009
{
	static class Program
	{
		static MainForm theMainForm;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Licence theLicence = new Licence();
			// If the app is not registered (for whichever reason), check if the licensing info now passes
			// If it does, show the main window; else quit the application
			if (!theLicence.IsRegistered() && theLicence.ShowDialog() != DialogResult.OK)
				return;

			theMainForm = new MainForm();
			theMainForm.REGISTERED_VERSION = (theLicence.IntCode != "");
			Application.Run(theMainForm);
		}

		public static void RequestAction(Object data, string command)
		{
			theMainForm.ParseCommand(command, data);
		}
	}
}
