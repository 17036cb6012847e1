/*
 * One entry for CWImageComboBox. It holds the text, an optional image given directly or loaded
 * from a file, the indent, whether it can be selected, the text color, and a Tag that FindObject
 * matches by reference. ToString returns the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Summary description for ComboBoxImageItem.
	/// </summary>
	public class CWImageComboBoxItem
	{
		public String ItemText="";
		public Image  ItemImage;
		public int	  ItemIndent;
		public bool   Selectable=true;
		/// <summary>
		/// Transparent means the box's normal foreground color is used.
		/// </summary>
		public Color  TextColor=Color.Transparent;
		public object Tag;
		public int	  ImageIndex=-1;
		public CWImageComboBoxItem()
		{
		}

		public CWImageComboBoxItem(String ItemText)
		{
			this.ItemText=ItemText;
		}

		public CWImageComboBoxItem(String ItemText, String ImageFileName)
		{
			this.ItemText=ItemText;
			// Any failure to load the image is swallowed, so ItemImage stays null and the item
			// draws without an image.
			try
			{
				this.ItemImage=new Bitmap(ImageFileName);
			}
			catch (Exception) {}
		
		}
		public CWImageComboBoxItem(String ItemText, String ImageFileName, object Tag)
		{
			this.ItemText=ItemText;
			try
			{
				this.ItemImage=new Bitmap(ImageFileName);
			}
			catch (Exception) {}
			this.Tag=Tag;
		}

		public CWImageComboBoxItem(String ItemText, Image ItemImage, object Tag)
		{
			this.ItemText=ItemText;
			this.ItemImage=ItemImage;
			this.Tag=Tag;
		}

		public override String ToString()
		{
			return ItemText;
		}
	}
}
