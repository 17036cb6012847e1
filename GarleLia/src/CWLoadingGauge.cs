/*
 * Draws a ring of circles around the control's centre, filling the circle at Position darkest and
 * the two circles behind it in lighter shades, so stepping Position animates a spinning busy
 * indicator. Nothing here advances Position; the caller has to change it. Every property setter
 * clamps or wraps its value and calls Invalidate. The Paint handler then rebuilds all the geometry
 * from the current Width and Height on each repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWLoadingGauge : System.Windows.Forms.UserControl
	{
		#region Constructor
		public CWLoadingGauge()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.BackColor=Color.Transparent;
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

		#region Form Painting
		private void CWLoadingGauge_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int CircleIndex;
			int DrawIndex;

			Graphics g=e.Graphics;

			//Draw each circle
			for (CircleIndex=0;CircleIndex<fNumCircles;CircleIndex++)
				{
				// DrawIndex counts how many steps this circle trails behind Position, wrapped into
				// 0..NumCircles-1; with 6 circles and Position 1, circle 3 gets 1-3+6=4 and is
				// left unfilled.
				DrawIndex=Position-CircleIndex;
				if (DrawIndex<0){DrawIndex+=fNumCircles;}

				Brush BackBrush=null;
				// Only the three circles nearest the head get a fill; all the others are drawn as
				// outlines only.
				switch (DrawIndex)
					{
					case 0: BackBrush=new SolidBrush(fFillColor0);break;
					case 1: BackBrush=new SolidBrush(fFillColor1);break;
					case 2: BackBrush=new SolidBrush(fFillColor2);break;
					}


				double angle=2*Math.PI*CircleIndex/fNumCircles;
				// PCX and PCY are the circle's half-width and half-height as a fraction of the
				// control size. SCX and SCY are the ring radii, pulled in by that much so that
				// circles touch the edge without crossing it. For example, Width 100 and radius
				// 0.1 give PCX 10 and SCX 40, so circle 0 at angle 0 gets left 50+30=80 and width
				// 20.
				double PCX=Width*fCircleRadius;
				double PCY=Height*fCircleRadius;
				double SCX=Width/2.0-PCX;
				double SCY=Height/2.0-PCY;
				double x=Math.Cos(angle)*SCX;
				double y=Math.Sin(angle)*SCY;
				Rectangle r=new Rectangle(Width/2+(int)(x-PCX),Height/2+(int)(y-PCY),(int)(PCX*2),(int)(PCY*2));
				if (BackBrush!=null)
					{
					g.FillEllipse(BackBrush,r);
					BackBrush.Dispose();
					}
				using (Pen CirclePen=new Pen(fPenColor)){g.DrawEllipse(CirclePen,r);}
				}
		}
		#endregion

		#region Form Data
		private int fNumCircles=6;
		public int Position
			{
			get {return fPosition;}
			set 
				{
				fPosition=value;
				// Wraps any value into range, so -1 with 6 circles becomes 5.
				while (fPosition<0){fPosition+=fNumCircles;}
				while (fPosition>=fNumCircles){fPosition-=fNumCircles;}
				Invalidate();
				}
			}
		private int fPosition;
		public int NumCircles
			{
			get {return fNumCircles;}
			set 
				{
				fNumCircles=value;
				// Position goes back to 0 because the old value may not fit the new count; the
				// floor of three circles keeps room for the three shades.
				fPosition=0;
				if (fNumCircles<3){fNumCircles=3;}
				Invalidate();
				}
			}

		private Color fFillColor0=Color.Black;
		private Color fFillColor1=Color.FromArgb(128,128,128);
		private Color fFillColor2=Color.FromArgb(192,192,192);
		public Color FillColor
			{
			get {return fFillColor0;}
			set 
				{
				fFillColor0=value;
				// Moves the colour halfway toward white, and a quarter of the way for the next
				// shade; the largest results are 128+127 and 192+63, both 255, so the channels
				// stay in byte range.
				fFillColor1=Color.FromArgb((128+fFillColor0.R/2),(128+fFillColor0.G/2),(128+fFillColor0.B/2));
				fFillColor2=Color.FromArgb((192+fFillColor0.R/4),(192+fFillColor0.G/4),(192+fFillColor0.B/4));
				Invalidate();
				}
			}
		private double fCircleRadius=0.1;
		public double CircleRadius
			{
			get {return fCircleRadius;}
			set 
				{
				fCircleRadius=value;
				// Clamped to 0.0001..0.5; at 0.5 the ring radius is zero, so every circle lands on
				// the centre.
				if (fCircleRadius<0.0001){fCircleRadius=.0001;}
				if (fCircleRadius>0.5){fCircleRadius=.5;}
				Invalidate();
				}
			}

		private Color fPenColor=Color.Black;
		public Color PenColor
			{
			get {return fPenColor;}
			set 
				{
				fPenColor=value;
				Invalidate();
				}
			}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CWLoadingGauge
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CWLoadingGauge";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CWLoadingGauge_Paint);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
