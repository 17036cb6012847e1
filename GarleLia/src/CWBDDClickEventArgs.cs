/*
 * Describes a click on a button of a CWDropDownMenu: the button's index, text and image, and the
 * context object the menu was given.
 */
namespace GarleLia
{
	public class CWBDDClickEventArgs
	{
		public int Index;
		public string Name;
		public int ImageIndex;
		public object Context;
	}
}
