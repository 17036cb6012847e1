/*
 * Carries the Graphics surface for a grid paint event; the parameterless constructor leaves it
 * null.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GarleLia
{
	/// <summary>
	/// Summary description for CWGridPaintEventArgs.
	/// </summary>
	public class CWGridPaintEventArgs
	{
		public Graphics graphics;
		public CWGridPaintEventArgs()
		{
		}
		public CWGridPaintEventArgs(Graphics graphics)
		{
			this.graphics=graphics;
		}

					}
}
