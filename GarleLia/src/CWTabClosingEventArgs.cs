/*
 * Raised before a tab's page is closed; a handler sets Cancel to keep it open.
 */
using System.Windows.Forms;

namespace GarleLia
{
	public class CWTabClosingEventArgs
	{
		public Control Tab;
		public bool Cancel = false;

		public CWTabClosingEventArgs()
		{
		}

		public CWTabClosingEventArgs(Control Tab)
		{
			this.Tab = Tab;
		}
	}
}
