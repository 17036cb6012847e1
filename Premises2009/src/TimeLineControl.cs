/*
 * Draws one timeline block with clipped corners. A left drag moves it and any other button
 * stretches its right edge. MouseDown records the start bounds, MouseMove adds up raw pointer
 * movement, clamps it to the grid area and snaps it to the step sizes of the shared TimeLineView,
 * and MouseUp either restores the start bounds or raises PositionChanged. Subclasses report
 * clashes and real changes through IsOverlapping and ControlHasChanged, and ValidPosition picks
 * the green or red outline.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Premises2009
{
	public delegate void TimeLineControlEventHandler(object sender, TimeLineControlEventArgs e);

	/// <summary>
	/// Says which kind of drag ended, and for RequestScroll which direction. LeftScroll true means
	/// the block hit the left limit.
	/// </summary>
	public class TimeLineControlEventArgs
	{
		public bool SizeChanged;
		public bool LocationChanged;
		public bool LeftScroll;
	}

	
	public class TimeLineControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Shared by every block, and read on each mouse step for step sizes and row count, so it
		/// has to be set before any drag.
		/// </summary>
		static public TimeLineView timeLine;
		


		/// <summary>
		/// None when idle. Move for a left drag, MoveEnd for any other button. Set in MouseDown and
		/// cleared in MouseUp.
		/// </summary>
		private MouseAction mouseAction;
		/// <summary>
		/// Last pointer position in parent coordinates (offset plus control location), so deltas
		/// stay correct while the control itself moves.
		/// </summary>
		private Point mousePos = new Point(0,0);
		public bool ControlLocked;


		private System.Drawing.Bitmap fBackBmp; 
		public System.Drawing.Bitmap BackBmp
		{
			get { return fBackBmp; }
			// A null bitmap falls back to a plain white fill. Otherwise the bitmap is tiled across
			// the block.
			set
			{
				fBackBmp = value; 
				if (fBackBrush != null)
					fBackBrush.Dispose();
				if(fBackBmp == null)
				{
					fBackBrush = new SolidBrush(Color.White);
				}
				else
				{
					fBackBrush = new TextureBrush(fBackBmp, System.Drawing.Drawing2D.WrapMode.Tile);
				}
				Invalidate();
			}
		}
		Brush fBackBrush = new SolidBrush(Color.White);

		// boolean members
		public bool ValidPosition = true;
		
		// Point members
		Point rawLocation = new Point(0,0);
		/// <summary>
		/// rawLocation and rawSize hold the unsnapped total of pointer movement, so small moves
		/// build up until they cross a snap threshold.
		/// </summary>
		Size rawSize = new Size(0, 0);
		/// <summary>
		/// Bounds at drag start, put back when a drop is invalid or unchanged.
		/// </summary>
		Point prevLocation = new Point(0,0);
		Size prevSize = new Size(0, 0);
		
		// Colours
		protected Color LeftBarColour = Color.Transparent;


		public TimeLineControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && fBackBrush != null)
				fBackBrush.Dispose();
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// TimeLineControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "TimeLineControl";
			this.Size = new System.Drawing.Size(296, 112);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TimeLineControl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DoPaint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TimeLineControl_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TimeLineControl_MouseDown);

		}
		#endregion

		protected virtual void DoPaint(object sender, PaintEventArgs e)
		{
			int MaxWidth = this.Width-1;
			int MaxHeight = this.Height-1;

			
			Graphics g = e.Graphics;
			Pen outlinePen = null;

			// Idle blocks get a 2-pixel blue outline when locked and a 1-pixel black one
			// otherwise. During a drag the outline is green while ValidPosition holds and red on a
			// clash.
			if (mouseAction == MouseAction.None)
			{
				if (ControlLocked)
					outlinePen = new Pen(Color.Blue, 2);
				else
					outlinePen = new Pen(Color.Black, 1);
			}
			else
			{
				if (ValidPosition)
					outlinePen = new Pen(Color.Green, 2);
				else
					outlinePen = new Pen(Color.Red, 2);
			}


			// Gives 0 for the 1-pixel pen and 1 for the 2-pixel pen, shifting the top and left
			// edges in by one pixel for the thicker outline.
			int edgeOffset = (int)outlinePen.Width-1;

				
			// The eight points trace the bounds with each corner cut by a 4-pixel diagonal.
			Point p1 = new Point(edgeOffset, 4);
			Point p2 = new Point(4, edgeOffset);
			Point p3 = new Point(MaxWidth-4+edgeOffset, edgeOffset);
			Point p4 = new Point(MaxWidth, 4);
			Point p5 = new Point(MaxWidth, MaxHeight-4+edgeOffset);
			Point p6 = new Point(MaxWidth-4, MaxHeight);
			Point p7 = new Point(4, MaxHeight);
			Point p8 = new Point(edgeOffset, MaxHeight-4);
			Point p1b = new Point(12, edgeOffset);
			Point p2b = new Point(12, MaxHeight);
			Point[] myPoints = {p1,p2,p3,p4,p5,p6,p7,p8};
			g.FillPolygon(this.fBackBrush, myPoints, System.Drawing.Drawing2D.FillMode.Alternate);

			// A non-transparent LeftBarColour fills a 12-pixel strip on the left and draws a
			// divider at x 12.
			if (LeftBarColour != Color.Transparent)
			{
				Brush leftBrush = new SolidBrush(LeftBarColour);
				Point[] myPointsB = {p1,p2,p1b, p2b, p7, p8};
				g.FillPolygon(leftBrush, myPointsB, System.Drawing.Drawing2D.FillMode.Alternate);
				leftBrush.Dispose();
				g.DrawLine(outlinePen, 12,0, 12, MaxHeight);
			}
			
			 
			g.DrawPolygon(outlinePen, myPoints);
			outlinePen.Dispose();

		}

		private void TimeLineControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			// Locked blocks ignore every button.
			if (ControlLocked)
				return;

			if (e.Button == MouseButtons.Left)	
			{
		
				mouseAction = MouseAction.Move;
				mousePos = new Point(e.X+Location.X, e.Y+Location.Y);
				rawLocation = new Point(Location.X, Location.Y);
				

				prevLocation = new Point(Location.X, Location.Y);
			}
			else	// right mouse click
			{
				
				// Only the width changes in this mode. The height is kept.
				mouseAction = MouseAction.MoveEnd;
				mousePos = new Point(e.X+Location.X, e.Y+Location.Y);
				rawSize = new Size(Size.Width, Size.Height);
				
				
				prevSize = new Size(Size.Width, Size.Height);
				
			}
			// Keeps the dragged block above its neighbours.
			BringToFront();
			Invalidate();
		}

		private void TimeLineControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (mouseAction != MouseAction.None)
			{
				TimeLineControlEventArgs args = new TimeLineControlEventArgs();

				if (mouseAction == MouseAction.Move)
					args.LocationChanged = true;
				
				if (mouseAction == MouseAction.MoveEnd)
					args.SizeChanged = true;

				// An invalid drop restores the start bounds, calls ControlHasChanged once more and
				// raises no event.
				if (ValidPosition == false)
				{
					switch(mouseAction)
					{
						case MouseAction.Move:
							Location = new Point(prevLocation.X, prevLocation.Y);
							break;
						case MouseAction.MoveEnd:
							Size = new Size(prevSize.Width, prevSize.Height);
							break;
						default:
							break;
					}
					mouseAction = MouseAction.None;
					ControlHasChanged();
					Invalidate();
					return;  // don't allow this action, invalid place
				}

				// A drop that ControlHasChanged reports as unchanged also restores the start
				// bounds and raises nothing.
				if (ControlHasChanged() == false)
				{
					switch(mouseAction)
					{
						case MouseAction.Move:
							Location = new Point(prevLocation.X, prevLocation.Y);
							break;
						case MouseAction.MoveEnd:
							Size = new Size(prevSize.Width, prevSize.Height);
							break;
						default:
							break;
					}
					Invalidate();
					mouseAction = MouseAction.None;
					return;
				}
				
				mouseAction = MouseAction.None;
				// Fires with mouseAction already back to None. LocationChanged or SizeChanged in
				// the args tells handlers which drag ended.
				if (PositionChanged != null)
						PositionChanged(this, args);

				
			}
			Invalidate();
		}
		private void TimeLineControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			if (mouseAction == MouseAction.None)
				return;

			Point newMousePos = new Point(e.X+Location.X, e.Y+Location.Y);
			
			Rectangle FullCtrlRect = new Rectangle(Location, Size);



			bool ok = true;

			float widthStep = timeLine.WidthStep;
			int heightStep = timeLine.HeightStep;
			int ItemCount = timeLine.arrLocationsInView.Count;
			
			if (mouseAction == MouseAction.Move)
			{
				rawLocation = new Point(rawLocation.X+(newMousePos.X-mousePos.X), rawLocation.Y+(newMousePos.Y-mousePos.Y));
				int newX = rawLocation.X;
				int newY = rawLocation.Y;
				
				// Limits are x 196 on the left, 24 pixels inside the parent's right edge, and y 64
				// at the top. Hitting the left or right limit also asks the owner to scroll on
				// every mouse step.
				if (rawLocation.X < (196))	// left
				{
					newX = 196;
					if (RequestScroll != null)
					{
						TimeLineControlEventArgs args = new TimeLineControlEventArgs();
						args.LeftScroll = true;
						RequestScroll(this, args);
					}
				}
				if (rawLocation.X+Size.Width > (Parent.Width-24))
				{
					newX = (Parent.Width-24)-Size.Width;
					if (RequestScroll != null)
					{
						TimeLineControlEventArgs args = new TimeLineControlEventArgs();
						args.LeftScroll = false;
						RequestScroll(this, args);
					}
				}
				if (rawLocation.Y < (64))		// top
				{
					newY = (64);
				}
				// The last row starts at 64+heightStep*(ItemCount-1), for example 144 with
				// heightStep 20 and 5 rows.
				if (rawLocation.Y >= (64+(heightStep)*(ItemCount-1)))	// bottom
				{
					newY = (64+(heightStep)*(ItemCount-1));
				}
				// Reset on every move step. IsOverlapping below can set it false again.
				ValidPosition = true;

				// align to exact cutoff
				
				int xMod = floatmod(newX-196, widthStep);
				// floatmod gives the signed offset from the nearest column boundary. A block snaps
				// only when that offset lies strictly inside half a step; otherwise ok is false
				// and it stays put for this event. Example: widthStep 30 and newX 258 give
				// floatmod(62, 30) = 2, so newX snaps to 256.
				int halfWidthStep = (int)(widthStep/2);
				if (xMod > -(halfWidthStep) && xMod < halfWidthStep)
				{
					newX = newX - xMod;
				}
				else
				{
					ok = false;
				}

				int yMod = floatmod(newY-64, heightStep);
				int halfHeightStep = heightStep/2;
				if (yMod > -(halfHeightStep) && yMod < halfHeightStep)
				{
					newY = newY - yMod;
				}
				else
				{
					ok = false;
				}

				if (ok)
					Location = new Point(newX, newY);


			}

			if (mouseAction == MouseAction.MoveEnd)
			{
				// Only horizontal movement counts when resizing.
				rawSize = new Size(rawSize.Width+(newMousePos.X-mousePos.X), rawSize.Height);
				int newWidth = rawSize.Width;
				ValidPosition = true;

				// A raw width below one column step is rejected for this event.
				if (rawSize.Width < widthStep)		// too small
				{
					ok = false;
					
				}
				Point location = this.Location;
				if (location.X+rawSize.Width > (Parent.Width-24))	// limit right side of resize to edge of visible parent area
				{
					newWidth = (Parent.Width-24)-Location.X;
					if (RequestScroll != null)
					{
						TimeLineControlEventArgs args = new TimeLineControlEventArgs();
						args.LeftScroll = false;
						RequestScroll(this, args);
					}
				}
				
				// align to exact cutoff
				int xMod = floatmod(newWidth+(Location.X)-196, widthStep);

				
				// The right edge, Location.X+newWidth measured from x 196, snaps the same way as a
				// move, so the block ends on a column boundary.
				int halfWidthStep = (int)(widthStep/2);
				if (xMod > -(halfWidthStep) && xMod < halfWidthStep)
				{
					newWidth = newWidth - xMod;
				}
				else
				{
					ok = false;
				}
				if (ok)
					Size = new Size(newWidth, Size.Height);
			}

			// Runs with the control already at its new bounds.
			if (IsOverlapping())
			{
				ValidPosition = false;
			}
			
			if (ok)
			{
				ControlHasChanged();
				Rectangle newFullCtrlRect = new Rectangle(this.Location, this.Size);
				// Repaints the union of the old and new bounds so the old outline is cleared.
				Parent.Invalidate(UnionRect(newFullCtrlRect, FullCtrlRect), true);
			}
			// Updated even when the step was rejected. The movement is kept in rawLocation or
			// rawSize.
			mousePos = new Point(newMousePos.X, newMousePos.Y);
		}

		/// <summary>
		/// Smallest rectangle covering both. For example, (0,0,10,10) and (5,5,10,10) give
		/// (0,0,15,15).
		/// </summary>
		public static Rectangle UnionRect(Rectangle a, Rectangle b)
		{
			int left = a.Left < b.Left ? a.Left: b.Left;
			int right = a.Right > b.Right ? a.Right: b.Right;
			int top = a.Top < b.Top ? a.Top: b.Top;
			int bottom = a.Bottom > b.Bottom ? a.Bottom: b.Bottom;
			return new Rectangle(left, top, right-left, bottom-top);
		}


		/// <summary>
		/// Subtracts the modulus until the value drops below half of it. For 62 with 30 the value
		/// goes 62, 32, 2 and the result is 2. For 50 it goes 50, 20, -10. Values already below
		/// modulus/2 come back unchanged, truncated toward zero.
		/// </summary>
		public static int floatmod(int numerator, float modulus)
		{
			float orignumerator = (float)numerator;
			for (; orignumerator >= modulus/2; orignumerator -= modulus)
			{ }
			return (int)orignumerator;
		}
		/// <summary>
		/// Base blocks never clash. An override returning true turns the outline red and makes the
		/// drop revert.
		/// </summary>
		public virtual bool IsOverlapping()
		{
			return false;
		}

		/// <summary>
		/// Base blocks always count as changed. An override returning false makes MouseUp restore
		/// the start bounds.
		/// </summary>
		public virtual bool ControlHasChanged()
		{
			return true;
		}
		
		#region Events

		public event TimeLineControlEventHandler PositionChanged;
		public event TimeLineControlEventHandler RequestScroll;

		#endregion
	}

}
