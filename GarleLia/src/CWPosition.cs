/*
 * One coordinate of a template item, read from its text: "12" is 12 pixels (Absolute), "50%" is
 * half the width or height of the bounds (Percentage), and "-8" is 8 pixels short of the bounds'
 * width or height (Relative: an edge 8 pixels in from the far side, or a size that leaves 8 pixels
 * over). The relation tells which edge or size the value stands for: left, right and width are
 * measured against the bounds' width, top, bottom and height against its height. Parse returns
 * the value in pixels for the given bounds; the caller adds the bounds' left and top.
 */
using System.Drawing;
using CWSystem2;

namespace GarleLia
{
	public class CWPosition
	{
		public CWPositionType type = CWPositionType.Absolute;
		public CWPositionRelation relation = CWPositionRelation.left;
		/// <summary>
		/// Pixels, percent, or for Relative the pixels short of the full size.
		/// </summary>
		public int value = 0;

		public CWPosition()
		{
		}

		public CWPosition(string text, CWPositionRelation relation)
		{
			this.relation = relation;
			value = CWString.StrToInt(text);
			if (text.EndsWith("%"))
			{
				type = CWPositionType.Percentage;
			}
			else if (text.StartsWith("-"))
			{
				type = CWPositionType.Relative;
				value = -value;
			}
		}

		public int Parse(Rectangle bounds)
		{
			int size = bounds.Height;
			if (relation == CWPositionRelation.left || relation == CWPositionRelation.right || relation == CWPositionRelation.width)
				size = bounds.Width;
			switch (type)
			{
				case CWPositionType.Percentage:
					return size * value / 100;
				case CWPositionType.Relative:
					return size - value;
			}
			return value;
		}
	}
}
