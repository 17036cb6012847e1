using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Premises2009
{
	/// <summary>
	/// Summary description for CWGraphics2.
	/// </summary>
	class CWGraphics2
	{
		public static void DrawStringAtAngle(Graphics g, string s, Font font, Brush brush, Rectangle rect, StringFormat format, double angle)
		//For a discussion on rotating text refer to the thread  "Rotating text with Graphics.DrawString" in the  microsoft.public.dotnet.framework.drawing newsgroup
		//angle is in radians, positive angles are clockwise, negative anti-clockwise
		{
			Bitmap bitmap=new Bitmap(rect.Width,rect.Height);
			Graphics bitmapGraphics=Graphics.FromImage(bitmap);
			double a=Math.Cos(angle);
			double b=Math.Sin(angle);
			double rotateCenterX=a*rect.Width/2-b*rect.Height/2;
			double rotateCenterY=b*rect.Width/2+a*rect.Height/2;
			//Transform the coordinate space
			double transX=rect.Width/2-rotateCenterX;
			double transY=rect.Height/2-rotateCenterY;
			bitmapGraphics.MultiplyTransform(new Matrix((float)a,(float)b,(float)-b,(float)a,(float)transX,(float)transY));
			bitmapGraphics.DrawString(s,font,brush,new Rectangle(0,0,rect.Width,rect.Height),format);
			g.DrawImage(bitmap,rect.Left,rect.Top);
			bitmapGraphics.Dispose();
			bitmap.Dispose();
		}

		public static void DrawStringDiagonally(Graphics g, string s, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			double angle=Math.Atan(rect.Height/(double)rect.Width);
			DrawStringAtAngle(g,s,font,brush,rect,format,-angle);
		}
	}
}
