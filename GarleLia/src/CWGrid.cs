/*
 * Paints a one-pixel dot at each grid point inside the area being repainted, then raises
 * AfterPaint with the same Graphics so owners can draw on top. Changing the size, colour or
 * visibility repaints the control.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWGrid : System.Windows.Forms.UserControl
	{
		#region Initialize
		public CWGrid()
			{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			}
		#endregion

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Grid Drawing
		protected void Grid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
			{
			// When the grid is hidden, AfterPaint is not raised either.
			if (!fShowGrid){return;}
			Pen GridLine=new Pen(fGridColor,1);
			Graphics g=e.Graphics;
			Rectangle clip=e.ClipRectangle;
			// minx holds the first x column and miny the first y row: each clip edge is rounded up
			// to the next grid multiple, so a Left of 20 with width 16 gives (20+15)/16*16=32.
			int minx=(clip.Left+fGridSize.Width-1) /fGridSize.Width*fGridSize.Width;
			int miny=(clip.Top+fGridSize.Height-1) /fGridSize.Height*fGridSize.Height;
			for (int x=minx;x<clip.Right;x+=fGridSize.Width)
				{
				for (int y=miny;y<clip.Bottom;y+=fGridSize.Height)
					{
					// A line one pixel long draws a single dot.
					g.DrawLine(GridLine,x,y,x+1,y);
					}
				}
			GridLine.Dispose();
			if (AfterPaint!=null)
				{
				CWGridPaintEventArgs args=new CWGridPaintEventArgs();
				args.graphics=g;
				AfterPaint(this,args);
				}
			}
		#endregion

		#region Events
		public event CWGridPaintEventHandler AfterPaint;			//Called after the grid is painted
		#endregion

		#region Properties
		private Size fGridSize=new Size(16,16);
		public Size GridSize
			{
			get {return fGridSize;}
			set 
				{
				fGridSize=value;
				Invalidate();
				}
			}
		private Color fGridColor=Color.Black;
		public Color GridColor
			{
			get {return fGridColor;}
			set 
				{
				fGridColor=value;
				Invalidate();
				}
			}
		private bool fShowGrid=true;
		public bool ShowGrid
			{
			get {return fShowGrid;}
			set 
				{
				fShowGrid=value;
				Invalidate();
				}
			}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components=null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			// 
			// CWGrid
			// 
			this.Name = "Grid";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Grid_Paint);
			}
		#endregion
	}
}
