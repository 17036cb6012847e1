/*
 * Paints a dataset's first table as a list grouped by header bands, with every row 14 px high.
 * showText holds '|'-separated column templates and groupBy one template; CWString.ParseText
 * resolves each against a row. Nothing repaints when the fields change, so callers must Invalidate
 * after setting data. There is no scrolling; rows beyond the height are drawn outside the visible
 * area.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWTabDropGridList : System.Windows.Forms.UserControl
	{
		#region VS Generated
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CWTabDropGridList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CWTabDropGridList";
			this.Size = new System.Drawing.Size(349, 227);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CWTabDropGridList_Paint);
			this.ResumeLayout(false);

		}
		#endregion
		
		public DataSet data;
		public string showText = "";
		public string groupBy = "";

		public CWTabDropGridList()
		{
			InitializeComponent();
		}

		private void CWTabDropGridList_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (data == null) return;
			// An empty showText still splits into one element, so there is always at least one
			// column and the width divisor is never zero.
			string[] fields = showText.Split('|');
			int curPos = 0;
			int colWidth = (ClientRectangle.Width - 4) / fields.Length;
			Brush head = new SolidBrush(Color.LightBlue);
			Brush body = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			// A sentinel that forces a header before the first row, unless the first group text is
			// itself "$$$".
			string curGroup = "$$$";
			for (int i = 0; i < data.Tables[0].Rows.Count; i++)
			{
				DataRow row = data.Tables[0].Rows[i];
				string groupNew = CWString.ParseText(groupBy, null, null, null, null, row);
				// A new header appears whenever consecutive rows differ, so rows must be sorted by
				// the group text or the same group repeats.
				if (groupNew != curGroup)
				{
					g.FillRectangle(head, new Rectangle(0, curPos, this.ClientRectangle.Width, 14));
					g.DrawString(groupNew, this.Font, body, new Rectangle(10, curPos, this.ClientRectangle.Width - 2, 14), format);
					curGroup = groupNew;
					curPos += 14;
				}
				int curLeft = 2;
				for (int fieldNum = 0; fieldNum < fields.Length; fieldNum++)
				{
					string val = CWString.ParseText(fields[fieldNum], null, null, null, null, row);
					g.DrawString(val, this.Font, body, new Rectangle(curLeft, curPos, colWidth, 14), format);
					curLeft += colWidth;
				}
				curPos += 14;
			}
			head.Dispose();
			body.Dispose();
			format.Dispose();
		}
	}

}
