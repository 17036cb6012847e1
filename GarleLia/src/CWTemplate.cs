/*
 * Draws a template file: one CWTemplateItem per TEXT, RECT, FILL, LINE or IMAGE line (the line
 * formats are in CWTemplateItem.cs), drawn in file order into the bounds DrawFromTemplate is given.
 * An optional line "SIZE|width|height" gives the size the template would like to be drawn at;
 * -1, or no SIZE line, means no preference. Any other line is ignored. Placeholders in texts and
 * image paths are filled when the file is loaded: from the data row if one is given, otherwise
 * from the data item; with neither, a blank row stands in, so field placeholders come out empty
 * and plain text draws as written. A file that cannot be read leaves the template empty.
 */
namespace GarleLia
{
	using System.Collections;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using CWSystem2;

	public class CWTemplate
	{
		private ArrayList items = new ArrayList();
		private int fRequestedWidth = -1;
		private int fRequestedHeight = -1;

		public int RequestedWidth { get { return fRequestedWidth; } }
		public int RequestedHeight { get { return fRequestedHeight; } }

		/// <summary>
		/// The item the caller ties this template to; loading does not set it.
		/// </summary>
		public CWTabDropTreeData LinkedItem { get; set; }

		public CWTemplate()
		{
		}

		public CWTemplate(string TemplateFile, CWTabDropTreeData item)
		{
			LoadTemplate(TemplateFile, null, item);
		}

		public void LoadTemplate(string TemplateFile)
		{
			LoadTemplate(TemplateFile, null, null);
		}

		public void LoadTemplate(string TemplateFile, DataRow row)
		{
			LoadTemplate(TemplateFile, row, null);
		}

		public void LoadTemplate(string TemplateFile, DataRow row, CWTabDropTreeData data)
		{
			Clear();
			string[] lines;
			try
			{
				lines = File.ReadAllLines(TemplateFile);
			}
			catch (System.Exception)
			{
				return;
			}
			foreach (string line in lines)
			{
				string[] sa = line.Split('|');
				if (sa[0] == "SIZE" && sa.Length == 3)
				{
					fRequestedWidth = CWString.StrToInt(sa[1], -1);
					fRequestedHeight = CWString.StrToInt(sa[2], -1);
					continue;
				}
				CWTemplateItem item = new CWTemplateItem();
				item.LoadItem(line, row, data);
				if (item.type != CWTemplateItemType.None)
					items.Add(item);
			}
		}

		public void DrawFromTemplate(Graphics g, Rectangle bounds)
		{
			foreach (CWTemplateItem item in items)
				item.Draw(g, bounds);
		}

		public void Clear()
		{
			items.Clear();
			fRequestedWidth = -1;
			fRequestedHeight = -1;
		}
	}
}
