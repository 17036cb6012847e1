/*
 * The ListBox twin of CWImageComboBox: a list drawn by the control itself, 20 pixels a row, that
 * paints each CWImageComboBoxItem with its optional 16x16 image, indent and text colour (items
 * that cannot be selected in NonSelectableForeColor). Other objects are drawn as plain text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWImageListBox : ListBox
	{
		private Color fNonSelectableForeColor = Color.Gray;

		public Color NonSelectableForeColor
		{
			get { return fNonSelectableForeColor; }
			set { fNonSelectableForeColor = value; Invalidate(); }
		}

		public CWImageListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.ItemHeight = 20;
			this.DrawItem += new DrawItemEventHandler(this.CWImageListBox_DrawItem);
		}

		private void CWImageListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count) return;

			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.Character;
			CWImageComboBoxItem it = Items[e.Index] as CWImageComboBoxItem;
			int indent = it == null ? 0 : it.ItemIndent;
			Color color = e.ForeColor;
			string text = Items[e.Index] == null ? "(null)" : Items[e.Index].ToString();
			if (it != null)
			{
				if (it.TextColor != Color.Transparent) color = it.TextColor;
				if (!it.Selectable) color = fNonSelectableForeColor;
				if (it.ItemImage != null) e.Graphics.DrawImage(it.ItemImage, new Rectangle(e.Bounds.Left + 2 + indent, e.Bounds.Top + 2, 16, 16));
			}
			Rectangle r = new Rectangle(e.Bounds.Left + 20 + indent, e.Bounds.Top, e.Bounds.Width - (20 + indent), e.Bounds.Height);
			e.Graphics.DrawString(text, e.Font, new SolidBrush(color), r, format);
			e.DrawFocusRectangle();
		}
	}
}
