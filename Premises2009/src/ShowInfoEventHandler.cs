using System.Windows.Forms;

namespace Premises2009
{
	/// <summary>Arguments of btn Toggle event</summary>
	public delegate void ShowInfoEventHandler( object sender, ShowInfoEventArgs e );
}
