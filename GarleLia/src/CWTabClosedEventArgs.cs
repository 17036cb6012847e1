/*
 * Raised after a tab's page has been closed.
 */
using System.Windows.Forms;

namespace GarleLia
{
	public class CWTabClosedEventArgs
	{
		public Control Tab;

		public CWTabClosedEventArgs()
		{
		}

		public CWTabClosedEventArgs(Control Tab)
		{
			this.Tab = Tab;
		}
	}
}
