/*
 * Fills a CWDropForm drop-down for its parent control with three charge-list entries, passing 0, 1
 * and 2 in creation order.
 */
using System.Windows.Forms;

using GarleLia;

namespace Premises2009
{
	/// <summary>Charge button drop down menu</summary>
	public class ChargeDropDown : CWDropForm
	{
		/// <summary>Constructor</summary>
		/// <param name="parent">Parent control</param>
		public ChargeDropDown(Control parent)
			: base(parent)
		{
			this.CreateItem(0, "Charge Configurations", "Default");
			this.CreateItem(1, "Location Charge List", "Location");
			this.CreateItem(2, "Hireable Item Charge List", "Extra");
		}
	}
}
